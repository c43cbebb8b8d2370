using System.IO;
using Mivotor.CouloChemIII.Config;
using Mivotor.Torrerix.DDK;
using Xunit;

namespace SingleDrivers.Tests
{
    // The configuration plug-in of the electrochemical detector (004) on the configuration its folder ships
    // (CouloChemIII.xml; the detector's driver is not among the parts).
    // one host per driver at a time: its FIFOs are named after the driver's instance ('DAD', 'Pump')
    [Collection("Driver hosts")]
    public class ConfigurationTests
    {
        private static CouloChemIIIConfig Plugin()
        {
            var plugin = new CouloChemIIIConfig();
            ((IConfigurationPlugin)plugin).Configuration = File.ReadAllText(Path.Combine(Root(), "004_MivotorCouloChemIIIConfig", "CouloChemIII.xml"));
            return plugin;
        }

        private static string Root()
        {
            return Path.GetFullPath(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, ".."));
        }

        [Fact]
        public void TheReportNamesTheConnectionTheDetectorAndTheUsedSignals()
        {
            using (CouloChemIIIConfig plugin = Plugin())
            {
                string report = ((IConfigurationPlugin)plugin).ConfigurationReport;

                Assert.Contains("USB Address: 1, serial number CC3-0001", report);
                Assert.Contains("Virtual mode: off", report);
                Assert.Contains("ECD", report);
                Assert.Contains("ECD_2", report);
                Assert.DoesNotContain("ECD_Debug", report);
            }
        }

        [Fact]
        public void TheConnectInfoIsTheAddressAndTheSerialNumber()
        {
            using (CouloChemIIIConfig plugin = Plugin())
            {
                Assert.Equal("1:CC3-0001", ((IConfigurationDescriptors)plugin).ConnectInfo);
            }
        }

        [Fact]
        public void TheDialogOpensWithItsSignalGridsAndSavesOnOk()
        {
            string file = Path.GetTempFileName();
            File.Copy(Path.Combine(Root(), "004_MivotorCouloChemIIIConfig", "CouloChemIII.xml"), file, true);
            try
            {
                // a host without the detector's driver (the pump's) opens the dialog on the file
                string output = Controller.Run("Mivotor.Brimerel.SurveyorPlus.Pump", new string[0], "config 4 ok Mivotor.CouloChemIII " + file);

                Assert.Contains("configuration dialog: Mivotor.CouloChemIII.Config.CouloChemIIIConfig", output);
                Assert.DoesNotContain("Object reference not set", output);
                Assert.Contains("configuration saved to " + file, output);
                Assert.Contains("ECD_2", File.ReadAllText(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        // The UV/DAD detector (094) has no configuration plug-in of its own: config opens the kit's generic dialog
        // (088), whose send/receive reaches the running driver, and OK restarts the driver on the configuration.
        [Fact]
        public void ADriverWithoutAPlugin_GetsTheGenericDialog()
        {
            string output = Controller.Run("Mivotor.GalleVan.LC200.DAD", new[] { "Demo Mode=true" }, "updates off",
                "config 2 type=riTeBo_SendString=GetDemoFiles click=bu_Send", "config 2 ok");

            Assert.Contains("configuration dialog: Mivotor.Torrerix.DDK.Implementation.CmDDKGenericCfg", output);
            Assert.Contains("send/receive: GetDemoFiles -> Demo;", output);
            Assert.Contains("configuration dialog closed: OK", output);
            Assert.Contains("configuration sent", output.Substring(output.IndexOf("configuration dialog closed: OK")));
        }

        [Fact]
        public void AValueTypedIntoAPumpDialogIsCheckedWhenTheBoxIsLeftAndARefusedOneIsNotSaved()
        {
            string file = Path.GetTempFileName();
            string original = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Drivers", "Mivotor.Torrerix.DDK.Pump4000DriverConfig", "Configurations", "Mivotor.PumpHPG3X00RS.xml");
            File.Copy(original, file, true);
            try
            {
                string output = Controller.Run("Mivotor.Brimerel.SurveyorPlus.Pump", new string[0], "config 3 ok Mivotor.PumpHPG3X00RS " + file + " type=mtbFlowMaximum=99");

                Assert.Contains("refused mtbFlowMaximum=99: The value is above the allowed maximum.", output);
                Assert.Contains("configuration dialog closed: cancelled", output);
                Assert.Equal(File.ReadAllText(original), File.ReadAllText(file));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
