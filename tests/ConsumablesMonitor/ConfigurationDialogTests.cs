using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.DDK.IC.CDM.Config;
using Mivotor.Torrerix.DDK.IC.Common;
using Xunit;

namespace ConsumablesMonitor.Tests
{
    // What the instrument controller hands the dialog: its send/receive answers as the CDM driver (098) does, for
    // two modules on USB.
    internal sealed class DriverExchange : IConfigDriverExchange, IConfigSendReceive
    {
        public readonly List<string> Sent = new List<string>();
        public string Idle = "Yes";
        private int m_Blocks = 3;

        public IWin32Window ParentWindow => null;

        public bool DebugMode => false;

        public void SendReceive(string send, out string receive)
        {
            Sent.Add(send);
            string[] words = send.Split('#');
            switch (words[0])
            {
                case "IsModuleIdle":
                    receive = Idle;
                    break;
                case "GetModuleUsbAddress":
                    receive = "0x01100000,2.10#0x01200000,3";
                    break;
                case "GetSerialNumber_FirmwareVersion_HardwareOptions":
                    receive = words[1] == "0x01100000,2.10" ? "74531293#1.32#0x27" : "80000001#1.50#0x00";
                    break;
                case "StartDownloadFirmware":
                    receive = File.Exists(words[2]) ? "OK" : "Abort";
                    break;
                case "DownloadFirmware":
                    receive = --m_Blocks > 0 ? "OK" : "Done";
                    break;
                case "EndDownloadFirmware":
                    receive = "Firmware downloaded";
                    break;
                default:
                    receive = string.Empty;
                    break;
            }
        }
    }

    // The host's instruments: three, named HPLC1 to HPLC3.
    internal sealed class Instruments : IInstrumentInfo
    {
        public long InstrumentMap => 7;

        public string GetInstrumentName(InstrumentID instrumentId) => "HPLC" + (Math.Log((long)instrumentId, 2) + 1);
    }

    public class ConfigurationDialogTests
    {
        private static string LiveConfiguration(string usbAddress, string serialNumber)
        {
            XDocument doc = XDocument.Parse(((IConfigurationPlugin)new MainForm()).Configuration);
            XElement general = doc.Root.Element("Driver").Element("General");
            general.Element("SimulationMode").Value = "False";
            general.Element("Connection").Element("UsbAddress").Value = usbAddress;
            general.Element("Connection").Element("SerialNumber").Value = serialNumber;
            return doc.ToString();
        }

        private static string Value(IConfigurationPlugin plugin, string name)
        {
            return XDocument.Parse(plugin.Configuration).Descendants(name).Single().Value;
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        // In live mode the general page lists the modules the driver finds on USB; OK stores the chosen
        // one with its address and firmware version, the name and the setting.
        [Fact]
        public void Dialog_ListsTheModulesOnUsb_AndOKStoresTheChoice()
        {
            var exchange = new DriverExchange();
            using (var dialog = new MainForm())
            {
                IConfigurationPlugin plugin = dialog;
                plugin.Configuration = LiveConfiguration("0x01200000,3", "80000001");
                string[] serialNumbers = null;
                dialog.Shown += (sender, e) =>
                {
                    ComboBox modules = Find<ComboBox>(dialog, "m_ComboBoxSerialNumber");
                    serialNumbers = modules.Items.Cast<string>().ToArray();
                    Find<TextBox>(dialog, "m_TextBoxModuleName").Text = "CDM2";
                    Find<CheckBox>(dialog, "m_CheckBoxTagsReadWriteWhileRunningInjectionsEnabledAllowUserChange").Checked = true;
                    dialog.AcceptButton.PerformClick();
                };

                Assert.True(plugin.ShowConfigurationDialog(exchange));

                Assert.Equal(new[] { "80000001", "74531293" }, serialNumbers);
                Assert.Equal("CDM2", Value(plugin, "ModuleName"));
                Assert.Equal("False", Value(plugin, "SimulationMode"));
                Assert.Equal("80000001", Value(plugin, "SerialNumber"));
                Assert.Equal("0x01200000,3", Value(plugin, "UsbAddress"));
                Assert.Equal("1.50", Value(plugin, "FirmwareVersion"));
                Assert.Equal("True", Value(plugin, "TagsReadWriteWhileRunningInjectionsEnabledAllowUserChange"));
                Assert.Contains("EndGetSerialNumber_FirmwareVersion_HardwareOptions", exchange.Sent);
                Assert.Equal("80000001", ((IConfigurationDescriptors)dialog).ConnectInfo);
            }
        }

        // A module that is running (not idle) can't be reconfigured: OK stays disabled and the dialog returns
        // unchanged.
        [Fact]
        public void Dialog_OfABusyModule_CantBeAccepted()
        {
            var exchange = new DriverExchange { Idle = "No" };
            using (var dialog = new MainForm())
            {
                IConfigurationPlugin plugin = dialog;
                plugin.Configuration = plugin.Configuration;
                bool okEnabled = true;
                dialog.Shown += (sender, e) =>
                {
                    okEnabled = ((Button)dialog.AcceptButton).Enabled;
                    dialog.CancelButton.PerformClick();
                };

                Assert.False(plugin.ShowConfigurationDialog(exchange));
                Assert.False(okEnabled);
            }
        }

        // Without a configuration the dialog does not open and the plug-in gives its default, a simulated
        // module; the connect column says so.
        [Fact]
        public void Configuration_DefaultsToASimulatedModule()
        {
            using (var dialog = new MainForm())
            {
                IConfigurationPlugin plugin = dialog;
                Assert.False(plugin.ShowConfigurationDialog(new DriverExchange()));
                Assert.Equal(" ", ((IConfigurationDescriptors)dialog).ConnectInfo);
                Assert.Equal("CDM", Value(plugin, "ModuleName"));
                Assert.Equal("True", Value(plugin, "SimulationMode"));

                plugin.Configuration = plugin.Configuration;
                Assert.Equal("Simulated", ((IConfigurationDescriptors)dialog).ConnectInfo);
            }
        }

        // The host attaches the module to instruments; the report names the module and, when more than one
        // instrument shares it, those instruments.
        [Fact]
        public void Report_NamesTheInstrumentsThatShareTheModule()
        {
            using (var dialog = new MainForm())
            {
                IConfigurationPlugin plugin = dialog;
                var shared = (IConfigurationPluginSharedInstruments)dialog;
                plugin.Configuration = plugin.Configuration;
                shared.InstrumentConfiguration = new Instruments();

                shared.AttachedTo = 2;
                Assert.Equal(2, shared.AttachedTo);
                Assert.Equal("\t\tName\tCDM" + Environment.NewLine + Environment.NewLine, plugin.ConfigurationReport);

                shared.AttachedTo = 5;
                Assert.Equal(5, shared.AttachedTo);
                Assert.Equal("\t\tName\tCDM" + Environment.NewLine + "\t\tShared in instruments\tHPLC1, HPLC3" + Environment.NewLine + Environment.NewLine,
                             plugin.ConfigurationReport);
            }
        }

        // The download dialog hands the firmware file to the driver, sends blocks while the driver answers OK,
        // ends the download and reads the new firmware version back.
        [Fact]
        public void DownloadForm_SendsTheFirmwareAndReadsTheNewVersion()
        {
            string file = Path.GetTempFileName();
            var exchange = new DriverExchange();
            try
            {
                using (var form = new DownloadForm(file, "0x01200000,3", exchange))
                {
                    var closer = new Timer { Interval = 200 };
                    closer.Tick += (sender, e) =>
                    {
                        Button close = Find<Button>(form, "m_ButtonClose");
                        if (close.Enabled)
                        {
                            closer.Stop();
                            close.PerformClick();
                            form.Close();
                        }
                    };
                    form.Shown += (sender, e) => closer.Start();
                    form.ShowDialog();
                    closer.Dispose();

                    Assert.True(form.FirmwareDownloaded);
                    Assert.Equal("1.50", form.FirmwareVersion);
                }

                Assert.Equal(new[] { "StartDownloadFirmware#0x01200000,3#" + file, "DownloadFirmware", "DownloadFirmware", "DownloadFirmware",
                                     "EndDownloadFirmware", "GetSerialNumber_FirmwareVersion_HardwareOptions#0x01200000,3" },
                             exchange.Sent);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
