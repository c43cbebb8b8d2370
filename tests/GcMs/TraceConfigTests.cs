/*
 * Exercises ConfigHelper and SendReceiveHelper on Trace1300Config objects. A default configuration
 * is obtained, altered and round-tripped through a host XML document. It is also compared against
 * an altered clone to collect audit messages, and carried inside a serialized SendReceiveRequest.
 * Every test starts from GetDefaultConfiguration, so the checks on the front inlet, oven, column,
 * single FID detector and Helium gas all rest on that default.
 */
using System.Collections.Generic;
using System.Linq;
using GcUtils.ConfigurationHelper;
using Mivotor.Torrerix.Symbols;
using Trace1300Utils;
using Xunit;

namespace GcMs.Tests
{
    // The TRACE 1300 configuration library (009): the default configuration, its host document and its comparison
    // with the configuration found on the GC.
    public class TraceConfigTests
    {
        /// <summary>
        /// SetConfiguration receives this text and returns a new document text, and
        /// ExtractConfiguration reads the configuration back from that new text; the constant
        /// itself is never changed.
        /// </summary>
        private const string HostDocument = "<Configuration><Driver><Device name=\"TRACE1300Series\"></Device></Driver></Configuration>";

        [Fact]
        public void DefaultConfigurationIsWrittenIntoTheHostDocumentAndReadBack()
        {
            var helper = new ConfigHelper();
            string defaultXml;
            // The out parameter also hands back the default as XML text, which this test does not
            // use.
            Trace1300Config config = helper.GetDefaultConfiguration(typeof(Trace1300Config), out defaultXml);
            config.IpAddress = "127.0.0.1";
            config.TCPPort = 4100;

            string document = helper.SetConfiguration(HostDocument, config);
            Trace1300Config read = helper.ExtractConfiguration(document);

            Assert.Equal(4100, read.TCPPort);
            Assert.IsType<FIDConfig>(read.InstalledDetectorConfigs.Single());
            Assert.Equal(new[] { "Front inlet", "Oven", "Front column", "Front detector" },
                helper.GetModulesFromConfiguration(read, true).Select(module => module.ModuleName));
            Assert.True(ConfigHelper.IsValveConfigSupported(read));
        }

        [Fact]
        public void ComparisonReportsEveryDifferenceOfTheFoundHardware()
        {
            string xml;
            Trace1300Config expected = new ConfigHelper().GetDefaultConfiguration(typeof(Trace1300Config), out xml);
            // The clone is altered independently of expected, because the comparison reports FID
            // against TCD; only the inlet serial number is set on both sides.
            var found = (Trace1300Config)expected.Clone();
            found.InstalledDetectorConfigs[0].Type = DetectorType.TCD;
            found.InstalledInletConfigs[0].SerialNumber = "B";
            expected.InstalledInletConfigs[0].SerialNumber = "A";
            found.PowerlineFrequency = 60;

            List<KeyValuePair<AuditLevel, string>> messages;
            // Three differences are made, and the checks below count two errors (detector type and
            // powerline frequency) and a warning naming the front inlet for the serial number.
            Assert.False(expected.IsMatch(found, out messages));

            Assert.Equal(2, messages.Count(message => message.Key == AuditLevel.Error));
            Assert.Contains(messages, message => message.Key == AuditLevel.Error && message.Value.Contains("Front: expected FID, found TCD"));
            Assert.Contains(messages, message => message.Key == AuditLevel.Error && message.Value.Contains("Expected 50, found 60"));
            Assert.Contains(messages, message => message.Key == AuditLevel.Warning && message.Value.Contains("Front inlet"));
            // An unaltered clone matches, and this call overwrites messages through its out
            // parameter.
            Assert.True(expected.IsMatch(expected.Clone() as Trace1300Config, out messages));
        }

        [Fact]
        public void RequestCarriesTheConfigurationAndItsErrorText()
        {
            var helper = new SendReceiveHelper();
            string xml;
            var request = new SendReceiveRequest
            {
                RequestType = SendReceiveRequestType.SendConfigurataion,
                ErrorId = "FailedToConnect",
                Config = new ConfigHelper().GetDefaultConfiguration(typeof(Trace1300Config), out xml),
            };

            // Serialize turns the request into text and Deserialize reads it back; ErrorId names
            // the error, and ErrorMessage carries its text after the round trip.
            SendReceiveRequest read = helper.Deserialize(helper.Serialize(request));

            Assert.Equal(SendReceiveRequestType.SendConfigurataion, read.RequestType);
            Assert.Equal("Helium", read.Config.InstalledInletConfigs[0].UsedGasType.ToString());
            Assert.Contains("NOT_CONNECTED", read.ErrorMessage);
            // An empty text does not throw here; Deserialize reports the failure through Success
            // on the request it returns.
            Assert.False(helper.Deserialize(string.Empty).Success);
        }
    }
}
