using Mivotor.FLD3000.ConfigHelper;
using Xunit;

namespace ChargedAerosol.Tests
{
    // The FLD-3000 configuration model (026): defaults, XML round trip and the version upgrade.
    public class FLD3000ConfigurationTests
    {
        // A stored version-1 configuration goes through every upgrade step to the newest version: the debug
        // options, the dump directory and the 3D field are filled in from the defaults.
        [Fact]
        public void Upgrade_FromVersion1_ReachesTheNewestVersion()
        {
            var stored = new FLD3000Configuration
            {
                Driver = new Driver { ConfigVersion = 1, BaseVersion = 1, Detector = new Detector { Name = "FLD", Type = DetectorType.FLD3100 } },
            };

            FLD3000Configuration upgraded = XmlSerializerDeserializer.UpdateConfiguration(stored);

            Assert.Equal(XmlSerializerDeserializer.DefaultVersion, upgraded.Driver.ConfigVersion);
            Assert.Equal(6, upgraded.Driver.ConfigVersion);
            Assert.Equal(100, upgraded.Driver.DebugOption.FFT_FiltPos);
            Assert.Equal("C:\\temp", upgraded.Driver.DebugOption.DumpDirectory);
            Assert.Equal("FLField", upgraded.Driver.Signal3D.Name);
            Assert.Equal("mV", upgraded.Driver.Signal3D.Unit);
        }

        // Error path: a version that no step knows ends the upgrade and keeps its version.
        [Fact]
        public void Upgrade_OfAnUnknownVersion_StopsUnchanged()
        {
            var stored = new FLD3000Configuration { Driver = new Driver { ConfigVersion = 0 } };

            Assert.Equal(0, XmlSerializerDeserializer.UpdateConfiguration(stored).Driver.ConfigVersion);
            Assert.Null(stored.Driver.DebugOption);
        }

        // The defaults are written without namespaces as UTF-16 XML, read back whole, and
        // elements this version does not know survive the round trip; the detector types have their names.
        [Fact]
        public void Defaults_SurviveTheXmlRoundTrip_WithUnknownElements()
        {
            string xml = XmlSerializerDeserializer.Serialize(XmlSerializerDeserializer.GetDefaultConfiguration());
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-16\"?><Configuration><Driver configversion=\"6\" baseversion=\"6\">", xml);
            Assert.DoesNotContain("xmlns", xml);

            var back = XmlSerializerDeserializer.Deserialize<FLD3000Configuration>(xml.Replace("</Driver>", "<Lamp>Xenon</Lamp></Driver>"));

            Assert.Equal(new[] { "Emission_1", "Emission_2", "Emission_3", "Emission_4" }, System.Array.ConvertAll(back.Driver.Signals, s => s.Name));
            Assert.Equal(DetectorType.FLD3100 | DetectorType.FLD3400RS, back.Driver.Signals[0].SupportedType);
            Assert.Equal("mV", back.Driver.Signal3D.Unit);
            Assert.Contains("<Lamp>Xenon</Lamp>", XmlSerializerDeserializer.Serialize(back));
            Assert.Equal("FLD-3400RS", DetectorTypeMap.GetPropertyString(DetectorType.FLD3400RS));
            Assert.Equal("FLD3100, FLD3400RS", DetectorTypeMap.GetFriendlyString(DetectorType.FLD3100 | DetectorType.FLD3400RS));
        }
    }
}
