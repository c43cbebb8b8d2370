/*
 * Runs the extractor driver, its configuration dialog and its firmware download form against a
 * separate module process reached over loopback TCP. The constructor picks a free port and starts
 * IntegralModule.exe under mono with that port, a serial number and a role. It waits for the
 * process to print that it listens, then maps the device and serial number to the port in
 * USB_DEVICES. Dispose clears the variable and ends the process. Dialog and form reach a real
 * driver through DriverExchange. The shared "ASE350" collection keeps these tests from running
 * alongside each other.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using Mivotor.Torrerix.ASE350Config;
using Mivotor.Torrerix.ASE350Driver;
using Mivotor.Torrerix.DDK;
using Moq;
using Xunit;

namespace Extraction.Tests
{
    // A module on USB: the module stand-in (stubs/IntegralModule, the maker's module protocol; serial number SN0007,
    // firmware 1.2.3) plugged into the USB stand-in of this process. The dialog (038) reaches the driver (091) as the
    // controller joins them.
    [Collection("ASE350")]
    public class ExtractorModuleTests : IDisposable
    {
        /// <summary>
        /// With DefaultValue.Mock every member returns another mock, so the driver can call into
        /// the DDK without any setup.
        /// </summary>
        private static readonly IDDK s_DDK = new Mock<IDDK> { DefaultValue = DefaultValue.Mock }.Object;
        private readonly Process m_Module;
        private readonly StringBuilder m_ModuleOutput = new StringBuilder();

        private sealed class DriverExchange : IConfigDriverExchange, IConfigSendReceive
        {
            /// <summary>
            /// Each exchange owns its driver; the dialog test later loads the dialog's
            /// configuration into this same instance.
            /// </summary>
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
                // Requests from the dialog or form go straight to the driver's send/receive
                // handler with the mocked DDK.
                Driver.OnSendReceive(s_DDK, send, out receive);
            }
        }

        public ExtractorModuleTests()
        {
            // Binding to port 0 lets the system choose a free port; the listener stops at once so
            // that the module process can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string bin = Path.GetDirectoryName(typeof(IDriver).Assembly.Location);
            // The arguments after the path are the port, the serial number and the role the module
            // plays.
            m_Module = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(bin, "IntegralModule.exe") + "\" " + port + " SN0007 extractor")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            // Output lines arrive on another thread; the lock guards the builder, which
            // ModuleOutput reads under the same lock.
            m_Module.OutputDataReceived += (sender, e) => { lock (m_ModuleOutput) m_ModuleOutput.AppendLine(e.Data); };
            m_Module.BeginOutputReadLine();
            // Polls up to 100 times at 100 ms, about ten seconds, for the "listens" line; if it
            // never appears the constructor carries on and the tests fail later.
            for (int i = 0; i < 100 && !ModuleOutput.Contains("listens"); i++)
                System.Threading.Thread.Sleep(100);
            // Maps "ASE 350/SN0007" to the module's loopback address and port.
            Environment.SetEnvironmentVariable("USB_DEVICES", "ASE 350/SN0007=127.0.0.1:" + port);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("USB_DEVICES", null);
            m_Module.Kill();
            // Waiting ensures the process has ended before the next test starts its own.
            m_Module.WaitForExit();
        }

        private string ModuleOutput
        {
            get { lock (m_ModuleOutput) return m_ModuleOutput.ToString(); }
        }

        // The driver on USB: the module stand-in plays the extractor, so the driver connects without link errors, the
        // module is idle, and an extraction started by Extract runs the module's states until it is aborted.
        [Fact]
        public void Driver_OnUsb_RunsAnExtractionOnTheModule()
        {
            XDocument configuration = XDocument.Parse(new ASE350Driver().Configuration);
            // The default configuration is simulated; these two edits put the driver in live mode
            // on the module's serial number.
            configuration.Descendants("SimulationMode").Single().Value = "False";
            configuration.Descendants("USBAddress").Single().Value = "SN0007";
            string file = Path.Combine(Path.GetTempPath(), "ase350-usb-test.xml");
            configuration.Save(file);
            // Controller.Run executes the commands in order against the driver loaded with this
            // configuration and returns its output text; the waits give the module time to change
            // states.
            string output = Controller.Run("Mivotor.ASE350", new[] { "--configuration \"" + file + "\"" }, "run Extractor.Connect", "wait 3000",
                "set Extractor.SolventARatio 1", "wait 5000", "run Extractor.Extract CellPosition=7 VialPosition=11", "wait 7000",
                "get Extractor.CellPosition", "run Extractor.AbortExtraction", "wait 3000", "get Extractor.ExtractionState");

            // InOrder checks that these lines appear in this order; after the abort the state
            // reads 1, shown as Idle.
            ExtractorRunTests.InOrder(output, "Extractor: Connected.", "Extraction status: CheckTrayType", "Extraction status: SafetyCheck",
                "Extractor.CellPosition = 7", "Extraction status: Idle", "Extractor.ExtractionState = 1 (Idle)");
            // No CRC error may appear anywhere in the exchange with the module.
            Assert.DoesNotContain("crc check error", output);
        }

        // In live mode it lists the module found through the driver with its firmware version;
        // switching to simulation and OK writes a simulated extractor.
        [Fact]
        public void Dialog_ListsTheModuleOnUsb_AndSwitchingToSimulationWritesIt()
        {
            XDocument configuration = XDocument.Parse(new ASE350Driver().Configuration);
            configuration.Descendants("SimulationMode").Single().Value = "False";
            configuration.Descendants("USBAddress").Single().Value = "SN0007";
            var exchange = new DriverExchange();
            using (var dialog = new ASE350Config())
            {
                IConfigurationPlugin plugin = dialog;
                plugin.Configuration = configuration.ToString();
                string[] modules = null;
                string firmware = null;
                // Runs once the dialog is up and its controls are filled through the driver; the
                // accept button then closes it with OK.
                dialog.Shown += (sender, e) =>
                {
                    var serialNumbers = (ComboBox)dialog.Controls.Find("m_ComboBoxSerialNumber", true).Single();
                    modules = serialNumbers.Items.Cast<object>().Select(item => item.ToString()).ToArray();
                    firmware = dialog.Controls.Find("m_TextBoxFirmwareVersion", true).Single().Text;
                    ((RadioButton)dialog.Controls.Find("m_RadioButtonSimulation", true).Single()).PerformClick();
                    dialog.AcceptButton.PerformClick();
                };
                Assert.True(plugin.ShowConfigurationDialog(exchange));
                // The only serial number offered is the module's.
                Assert.Equal(new[] { "SN0007" }, modules);
                Assert.Equal("1.2.3", firmware);

                // Loading the written configuration into the driver shows what the dialog wrote.
                exchange.Driver.Configuration = plugin.Configuration;
            }
            Assert.True(exchange.Driver.SimulationMode);
            // After switching to simulation the driver reports "Demo" as its serial number.
            Assert.Equal("Demo", exchange.Driver.ConfigInfo.SerialNumber);
        }

        // The download form sends the file in 1 KB blocks through the driver
        // to the module, which restarts, and reads the firmware version again.
        [Fact]
        public void DownloadForm_SendsTheFirmwareInBlocks_AndRereadsTheVersion()
        {
            string file = Path.GetTempFileName();
            try
            {
                // 2500 bytes in 1 KB blocks are three blocks; the module reports 3 × 1024 = 3072
                // bytes received, so the last block arrives at full size.
                File.WriteAllBytes(file, new byte[2500]);
                // The form type is reached by name through reflection and constructed with the
                // file, the serial number and an exchange.
                Type formType = typeof(ASE350Config).Assembly.GetType("Mivotor.Torrerix.ASE350Config.DownloadForm");
                using (var form = (Form)Activator.CreateInstance(formType, file, "SN0007", new DriverExchange()))
                {
                    var close = (Button)form.Controls.Find("m_ButtonClose", true).Single();
                    // A WinForms timer ticks on the thread running the modal loop; it closes the
                    // form once the Close button is enabled, which is taken as the end of the
                    // download.
                    var poll = new Timer { Interval = 200 };
                    poll.Tick += (sender, e) =>
                    {
                        if (close.Enabled)
                        {
                            poll.Stop();
                            form.Close();
                        }
                    };
                    // Starting the timer on Shown makes the polling happen inside ShowDialog's
                    // loop.
                    form.Shown += (sender, e) => poll.Start();
                    form.ShowDialog();
                    poll.Dispose();

                    Assert.Equal("Firmware download finished.", form.Controls.Find("m_LabelDownloadStatus", true).Single().Text);
                    // FirmwareVersion is non-public, so it is read by reflection; it must show the
                    // version read again after the restart.
                    Assert.Equal("1.2.3", formType.GetProperty("FirmwareVersion", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form));
                }
                // The module must report all three blocks, 3072 bytes in total.
                Assert.Contains("firmware image received: 3072 bytes", ModuleOutput);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
