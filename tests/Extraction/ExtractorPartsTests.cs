using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Mivotor.Torrerix.ASE350Config;
using Mivotor.Torrerix.ASE350Driver;
using Mivotor.Torrerix.DDK;
using Moq;
using Xunit;

namespace Extraction.Tests
{
    // The dialog (038) and the driver (091) in this process, joined as the controller joins them: the dialog's
    // send/receive reaches the driver's IDriverSendReceive.
    [Collection("ASE350")]
    public class ExtractorPartsTests
    {
        private static readonly IDDK s_DDK = new Mock<IDDK> { DefaultValue = DefaultValue.Mock }.Object;

        private sealed class DriverExchange : IConfigDriverExchange, IConfigSendReceive
        {
            public readonly ASE350Driver Driver = new ASE350Driver();

            public IWin32Window ParentWindow
            {
                get { return null; }
            }

            public bool DebugMode
            {
                get { return false; }
            }

            public void SendReceive(string send, out string receive)
            {
                Driver.OnSendReceive(s_DDK, send, out receive);
            }
        }

        private static string DefaultConfiguration(string simulationMode)
        {
            XDocument configuration = XDocument.Parse(new ASE350Driver().Configuration);
            configuration.Descendants("SimulationMode").Single().Value = simulationMode;
            return configuration.ToString();
        }

        // A name the driver can't use disables OK; OK writes what the driver then reads.
        [Fact]
        public void Dialog_RefusesAnInvalidDeviceName_AndOKWritesWhatTheDriverReads()
        {
            var exchange = new DriverExchange();
            using (var dialog = new ASE350Config())
            {
                IConfigurationPlugin plugin = dialog;
                plugin.Configuration = DefaultConfiguration("True");
                bool okAfterDigit = true, okAfterBlank = true;
                dialog.Shown += (sender, e) =>
                {
                    var name = (TextBox)dialog.Controls.Find("m_TextBoxDeviceName", true).Single();
                    var ok = (Button)dialog.AcceptButton;
                    name.Text = "1Extractor";
                    okAfterDigit = ok.Enabled;
                    name.Text = "Extractor one";
                    okAfterBlank = ok.Enabled;
                    name.Text = "Extractor_2";
                    ok.PerformClick();
                };
                Assert.True(plugin.ShowConfigurationDialog(exchange));
                Assert.False(okAfterDigit);
                Assert.False(okAfterBlank);

                exchange.Driver.Configuration = plugin.Configuration;
            }
            Assert.Equal("Extractor_2", exchange.Driver.ConfigInfo.DeviceName);
            Assert.True(exchange.Driver.SimulationMode);
        }

        // The stored XML, the report made from it and the connection text.
        [Fact]
        public void ReportAndConnectInfo_ComeFromTheStoredConfiguration()
        {
            using (var dialog = new ASE350Config())
            {
                IConfigurationPlugin plugin = dialog;
                var descriptors = (IConfigurationDescriptors)dialog;
                Assert.Equal("Simulation", descriptors.ConnectInfo);

                plugin.Configuration = DefaultConfiguration("False");
                Assert.Equal("Live mode", descriptors.ConnectInfo);
                Assert.Contains("\t\t\tSimulation mode\tFalse", plugin.ConfigurationReport);
                Assert.Contains("\t\tDevice name\tExtractor", plugin.ConfigurationReport);
                Assert.Equal("False", XDocument.Parse(plugin.Configuration).Descendants("SimulationMode").Single().Value);
                Assert.Equal(string.Empty, descriptors.InstrumentInfo(InstrumentID.Instrument1));
            }
        }

        // The modules on the bus (USB stand-in) are listed for the dialog; the saved one is kept even
        // though it can't be opened, another that can't be opened is left out.
        [Fact]
        public void OnSendReceive_ListsTheSavedModule_AndAnswersTheDialogsQuestions()
        {
            var driver = new ASE350Driver();
            string response;
            Environment.SetEnvironmentVariable("USB_DEVICES", "ASE 350/SN0007=127.0.0.1:9;ASE 350/SN0008=127.0.0.1:9;PUMP/SN0009=127.0.0.1:9");
            try
            {
                driver.OnSendReceive(s_DDK, "GetModuleUSBAddress#SN0007", out response);
                Assert.Equal("SN0007", response);
                driver.OnSendReceive(s_DDK, "GetModuleUSBAddress#SN0001", out response);
                Assert.Equal(string.Empty, response);
            }
            finally
            {
                Environment.SetEnvironmentVariable("USB_DEVICES", null);
            }

            driver.OnSendReceive(s_DDK, "IsModuleIdle", out response);
            Assert.Equal("Yes", response);
            driver.OnSendReceive(s_DDK, "NoSuchCommand", out response);
            Assert.Equal(string.Empty, response);
            Assert.Throws<ArgumentNullException>(() => driver.OnSendReceive(null, "IsModuleIdle", out response));
        }

        // A download that can't reach a module, or that was never started, answers Abort (the dialog stops on it).
        [Fact]
        public void FirmwareDownload_WithoutAModule_Aborts()
        {
            var driver = new ASE350Driver();
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(file, new byte[2500]);
                string response;
                driver.OnSendReceive(s_DDK, "DownloadFirmware", out response);
                Assert.Equal("Abort", response);
                driver.OnSendReceive(s_DDK, "StartDownloadFirmware#SN0007#" + file, out response);
                Assert.Equal("Abort", response);
            }
            finally
            {
                File.Delete(file);
            }
        }

        // The module's error ids give the audit text and what the driver does; the leak bypass makes a leak a warning.
        [Fact]
        public void DeviceError_GivesTextAndResponse_AndTheLeakBypassMakesALeakAWarning()
        {
            try
            {
                var leak = new DeviceError(15, 2);
                Assert.Equal("Error 15: Liquid leak alarm", leak.Message);
                Assert.Equal(ErrorResponse.AbortBatch, leak.Response);

                DeviceError.LeakAbortBypass = true;
                Assert.Equal(ErrorResponse.Warning, new DeviceError(15, 2).Response);
                Assert.Equal(ErrorResponse.AbortBatch, new DeviceError(16, 2).Response);
            }
            finally
            {
                DeviceError.LeakAbortBypass = false;
            }
        }

        // Calibration dates are minutes since 1990-01-01 12:00 UTC, shown in local time; none is shown as dashes.
        [Fact]
        public void CalibrationDates_CountMinutesFromTheProtocolsBase()
        {
            string expected = new DateTime(1990, 1, 1, 13, 30, 0, DateTimeKind.Utc).ToLocalTime().ToString("g", DateTimeFormatInfo.CurrentInfo);
            Assert.Equal(expected, ASE350Driver.GetDateString(90));
            Assert.Equal("---", ASE350Driver.GetDateString(0));
        }
    }
}
