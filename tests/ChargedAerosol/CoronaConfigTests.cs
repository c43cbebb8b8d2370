using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Mivotor.Torrerix.DDK;
using Xunit;

namespace ChargedAerosol.Tests
{
    // The Corona configuration dialog (039) as the controller opens it for driver 056: on the driver's default
    // configuration, its requests answered as the driver answers them.
    public class CoronaConfigTests
    {
        private sealed class Exchange : IConfigDriverExchange, IConfigSendReceive
        {
            public readonly List<string> Requests = new List<string>();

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
                lock (Requests)
                    Requests.Add(send);
                if (send.StartsWith("<GetVirtualModeFiles", StringComparison.Ordinal))
                    receive = "<VirtualModeFiles><File><Name>demo.corona</Name></File><File><Name>blank.corona</Name></File></VirtualModeFiles>";
                else if (send.StartsWith("<BrowseForHardware state=\"poll\"", StringComparison.Ordinal))
                    receive = "<HardwareList><Hardware><Address>USB-2</Address><SerialNumber>CAD1234</SerialNumber><ServerName /><Ethernet /></Hardware></HardwareList>";
                else
                    receive = "<HardwareList />";
            }
        }

        private static IConfigurationPlugin Plugin()
        {
            Assembly assembly = Assembly.LoadFrom(Path.Combine(Controller.Bin, "Drivers", "Mivotor.Corona.Config", "Mivotor.Corona.Config.dll"));
            var plugin = (IConfigurationPlugin)Activator.CreateInstance(assembly.GetType("Mivotor.Corona.Config.CoronaConfig"));
            plugin.Configuration = File.ReadAllText(Path.Combine(Controller.Bin, "Drivers", "Mivotor.Corona", "CoronaDefaultConfig.xml"));
            return plugin;
        }

        // runs the dialog; after a second (the file list has come) the action works on the shown forms
        private static bool Show(IConfigurationPlugin plugin, Exchange exchange, Action<Form> act)
        {
            var timer = new Timer { Interval = 1000 };
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                act(Application.OpenForms.Cast<Form>().Last());
            };
            timer.Start();
            try
            {
                return plugin.ShowConfigurationDialog(exchange);
            }
            finally
            {
                timer.Dispose();
            }
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        // The detector type and the virtual data file chosen in the dialog are written back on OK,
        // and the report describes the new configuration.
        [Fact]
        public void Ok_WritesTheChosenTypeAndVirtualFile_IntoConfigurationAndReport()
        {
            IConfigurationPlugin plugin = Plugin();
            var exchange = new Exchange();
            bool accepted = Show(plugin, exchange, form =>
            {
                Find<RadioButton>(form, "raBu_CorUltraRS").Checked = true;
                Find<ComboBox>(form, "coBo_VirtualModeFile").SelectedIndex = 1;
                Find<Button>(form, "bu_OK").PerformClick();
            });

            Assert.True(accepted);
            Assert.Contains("<GetVirtualModeFiles />", exchange.Requests);
            var configuration = new XmlDocument();
            configuration.LoadXml(plugin.Configuration);
            Assert.Equal("Corona ultra RS", configuration.SelectSingleNode("Configuration/Driver/Detector/Type").InnerText);
            Assert.Equal("blank.corona", configuration.SelectSingleNode("Configuration/Driver/General/VirtualMode/FileName").InnerText);
            string report = plugin.ConfigurationReport;
            Assert.Contains("Virtual Mode: Read from blank.corona", report);
            Assert.Contains("Monitor Waste Level On", report);
            Assert.Contains("CAD_1", report);
        }

        // With the virtual mode off, browsing lists what the driver's polls report; the chosen hardware becomes
        // the module address.
        [Fact]
        public void BrowseForHardware_TakesThePolledDetector_AsModuleAddress()
        {
            IConfigurationPlugin plugin = Plugin();
            var exchange = new Exchange();
            string address = null;
            Show(plugin, exchange, form =>
            {
                // the browser polls every 2 s; the first poll finds the detector, which is then double-clicked
                var browse = new Timer { Interval = 3500 };
                browse.Tick += (sender, e) =>
                {
                    browse.Dispose();
                    Form browser = Application.OpenForms.Cast<Form>().Last();
                    Assert.Equal(1, Find<DataGridView>(browser, "daGrVi_ConnectedHardware").Rows.Count);
                    browser.GetType().GetMethod("Grid_CellDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(browser, new object[] { browser, new DataGridViewCellEventArgs(0, 0) });
                };
                browse.Start();
                // browsing is for the real detector: off the virtual mode
                Find<RadioButton>(form, "raBu_VirtualModeOff").Checked = true;
                Find<Button>(form, "bu_BrowseHardware").PerformClick();
                address = Find<TextBox>(form, "teBo_ModuleAddress").Text;
                form.Close();
            });

            Assert.Contains("<BrowseForHardware state=\"begin\" />", exchange.Requests);
            Assert.Contains("<BrowseForHardware state=\"end\" />", exchange.Requests);
            Assert.Equal("USB-2:CAD1234", address);
        }
    }
}
