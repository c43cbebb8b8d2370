using System.Text;
using System.Xml;
using ConfigHelpers;
using Mivotor.Pump4000Utils;
using Xunit;

namespace PumpConfiguration.Tests
{
    // The configuration parser the dialogs and the link read the pump driver's configuration with, and the
    // configuration-side pieces of 010 that need no window.
    public class PumpUtilsTests
    {
        private const string Configuration =
            "<Configuration><Driver timebase=\"6\">" +
            "<Parameter name=\"DriverType\">NCS_3400</Parameter><Parameter name=\"Demo Mode\">False</Parameter>" +
            "<Parameter name=\"Additional Debug Info\">False</Parameter>" +
            "<Communication><Parameter name=\"Address\">SN0042</Parameter></Communication>" +
            "<Device name=\"Pump1\"><Parameter name=\"Instruments\">1</Parameter><Parameter name=\"OASStrokeSync\">True</Parameter></Device>" +
            "<Device name=\"Pump2\"><Parameter name=\"Device Name\">Nano</Parameter></Device>" +
            "<Relays><Relay hidden=\"true\"><Parameter name=\"Name\">R1</Parameter><Parameter name=\"Enabled\">yes</Parameter></Relay></Relays>" +
            "</Driver></Configuration>";

        // a device without its own instrument map serves the driver's (timebase); names and types by the link's
        // and the dialogs' names; the monitor link is on when "Additional Debug Info" is not "true"
        [Fact]
        public void Parser_ReadsDevicesDriverAndFlags()
        {
            var parser = new ConfigurationParser(Configuration);
            Assert.Equal(1, parser.GetDeviceInstrumentMap("Pump1"));
            Assert.Equal(6, parser.GetDeviceInstrumentMap("Pump2"));
            Assert.Equal("Nano", parser.GetDeviceName("Pump2"));
            Assert.Equal("Pump_3", parser.GetDeviceName("Pump 3"));
            Assert.Equal(Pump4000_DriverTypes.NCSSpecific_DriverType, parser.PumpDriverType);
            Assert.False(parser.IsDemoMode);
            Assert.True(parser.ActivatePumpView);
            Assert.True(parser.CfgVersionWithExplicitPumpLinkInfo);
            Assert.True(parser.SyncWithOASSampler("Pump1"));
            Assert.False(parser.SyncWithOASSampler("Pump2"));

            XmlNode relay = parser.GetRelayNodeList()[0];
            Assert.True(parser.IsHidden(relay));
            Assert.False(parser.FlagNodeParameter(relay, "Enabled", false));
            Assert.Equal("R1", parser.NodeParameter(relay, "Name", ""));
        }

        // without an address the pump runs in demo mode whatever the flag says
        [Fact]
        public void Parser_WithoutAddress_IsInDemoMode()
        {
            Assert.True(new ConfigurationParser(Configuration.Replace("SN0042", "")).IsDemoMode);
        }

        // A port reference from the host's port list or from the configuration's "driver\port"
        [Fact]
        public void PortInstance_FromListAndFromConfiguration_Match()
        {
            var document = new XmlDocument();
            document.LoadXml("<PortNames><Driver name=\"Sampler\"><Port name=\"Purge\"/></Driver></PortNames>");
            var listed = new PortInstance(document.SelectSingleNode("PortNames/Driver"));
            var configured = new PortInstance(listed.PortGlobalIdentifier);
            Assert.Equal("Sampler\\Purge", listed.PortGlobalIdentifier);
            Assert.True(listed.Matches(configured));
            Assert.False(listed.Matches(new PortInstance()));
            Assert.Equal("None", new PortInstance().PortGlobalIdentifier);
        }

        // The reports of a limits node and a solvents node
        [Fact]
        public void LimitsAndSolventsReports_ListTheNodes()
        {
            var document = new XmlDocument();
            document.LoadXml("<Device><Limits><Flow><Minimum>0</Minimum><Maximum>2.5</Maximum><RangePrecision>2</RangePrecision><Unit>ml/min</Unit></Flow>" +
                "<Pressure><Minimum>10</Minimum><Maximum>400</Maximum><RangePrecision>0</RangePrecision><Unit>bar</Unit></Pressure></Limits>" +
                "<Solvents><RangeNumber>4</RangeNumber><Number>2</Number><A>Water</A><B>Methanol</B><C>unused</C><D></D></Solvents></Device>");
            var report = new StringBuilder();
            new FlowPressLimitsCtrl().GenerateReport(report, "", document.SelectSingleNode("Device/Limits"));
            new PumpConfigSolventsCtrl().GenerateReport(report, "", document.SelectSingleNode("Device/Solvents"));
            string text = report.ToString();
            Assert.Contains("Maximum flow: 2.50 ml/min", text);
            Assert.Contains("Minimum pressure: 10 bar", text);
            Assert.Contains("Solvent B: Methanol", text);
            Assert.DoesNotContain("unused", text);
        }
    }
}
