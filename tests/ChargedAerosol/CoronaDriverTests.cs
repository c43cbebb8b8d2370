using System;
using System.IO;
using System.Reflection;
using System.Xml;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Moq;
using Xunit;

namespace ChargedAerosol.Tests
{
    // The Corona driver (056) in its emulator, under the instrument-controller stand-in.
    [Collection("Corona controller")]
    public class CoronaDriverTests
    {
        // Started with its default configuration, the driver connects to its emulator; acquisition
        // on the CAD channel replays the demo file beside the driver into the channel, and acquisition off ends it.
        [Fact]
        public void Emulator_ReplaysTheDemoFile_IntoTheChannel()
        {
            string output = Controller.Run("Mivotor.Corona", "set Corona.Connected 1", "wait 3000", "updates off",
                "run CAD_1.AcquisitionOn", "wait 3000", "run CAD_1.AcquisitionOff", "wait 1000");

            Assert.Contains("symbol table: 5 device(s)", output);
            Assert.Contains("Corona: Connected.", output);
            Assert.Contains("Demo file contains data points: " + Path.Combine(Controller.Bin, "Drivers", "Mivotor.Corona", "demo.corona"), output);
            Assert.Contains("data CAD_1: Int64Data", output);
            Assert.Contains("data CAD_1: NoMoreData", output);
            Assert.Contains("driver host ended (exit code 0)", output);
        }

        // A relay command and a set point reach the emulated detector, whose answers set the relay's state
        // and the nominal temperature.
        [Fact]
        public void RelayAndSetPoint_AreAnsweredByTheEmulator()
        {
            string output = Controller.Run("Mivotor.Corona", "set Corona.Connected 1", "wait 3000", "updates off",
                "run CAD_Relay_1.On", "set Corona.Nebulizer_TemperatureNominal 35", "wait 2500",
                "get CAD_Relay_1.State", "get Corona.Nebulizer_TemperatureNominal", "get Corona.FirmwareVersion");

            Assert.Contains("CAD_Relay_1.State = 1 (On)", output);
            Assert.Contains("Corona.Nebulizer_TemperatureNominal = 35 °C", output);
            Assert.Contains("Corona.FirmwareVersion = 11.22.33", output);
        }

        // The configuration dialog's requests: the virtual-mode files beside the driver, no USB detector found
        // by the browse, and a firmware download, which this driver refuses.
        [Fact]
        public void DialogRequests_ListDemoFiles_BrowseFindsNoDetector_DownloadIsRefused()
        {
            string output = Controller.Run("Mivotor.Corona", "updates off", "send <GetVirtualModeFiles/>",
                "send <BrowseForHardware state=\"begin\"/>", "send <BrowseForHardware state=\"poll\"/>", "send <BrowseForHardware state=\"end\"/>",
                "send <DownloadFirmware><Firmware><Name>cad.hex</Name><Version>1</Version></Firmware></DownloadFirmware>");

            Assert.Contains("answer: <VirtualModeFiles><File><Name>demo.corona</Name></File></VirtualModeFiles>", output);
            Assert.Equal(3, output.Split(new[] { "answer: <HardwareList />" }, StringSplitOptions.None).Length - 1);
            Assert.Contains("The request is not supported.", output);
        }

        // A configuration accepted in the dialog (039) is taken as the controller takes a changed one: the driver,
        // whose input ports the DDK makes once per configuration, starts again on it and connects.
        [Fact]
        public void AnAcceptedConfiguration_RestartsTheDriverOnIt()
        {
            string output = Controller.Run("Mivotor.Corona", "updates off", "config 3 ok", "set Corona.Connected 1", "wait 3000");

            string after = output.Substring(output.IndexOf("configuration dialog closed: OK"));
            Assert.DoesNotContain("refused", output);
            Assert.Contains("configuration sent", after);
            Assert.Contains("Corona: Connected.", after);
        }

        // Real link: a configured USB address takes the driver to the USB library, where no detector is
        // plugged in: connecting fails with the driver's USB error, and the DDK is told the link is lost.
        [Fact]
        public void ConfiguredUsbAddress_WithoutDetector_ConnectFails()
        {
            var ddk = new Mock<IDDK> { DefaultValue = DefaultValue.Mock };
            var driver = (IDriver)Activator.CreateInstance(Assembly.LoadFrom(Path.Combine(Controller.Bin, "Drivers", "Mivotor.Corona", "Mivotor.Corona.dll")).GetType("Mivotor.Corona.Driver"));
            var configuration = new XmlDocument();
            configuration.LoadXml(driver.Configuration);
            configuration.SelectSingleNode("Configuration/Driver/General/Connection/Address").InnerText = "USB-3";
            configuration.SelectSingleNode("Configuration/Driver/General/VirtualMode/State").InnerText = "off";
            driver.Configuration = configuration.OuterXml;
            driver.Init(ddk.Object);

            Exception error = Assert.ThrowsAny<Exception>(() => driver.Connect());
            Assert.Contains("USB", error.Message);
            ddk.Verify(d => d.Disconnect(), Times.Once());
        }
    }
}
