/*
 * Drives the fraction collector's configuration form on the driver's default configuration. Dialog
 * builds the form and loads the XML of a new driver into it; Parameter reads one named Parameter
 * element back from the form's Configuration. The exchange records the request it gets and always
 * answers with two port names joined by '#', in reverse order.
 */
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Mivotor.AFC3000;
using Mivotor.Torrerix.DDK;
using Xunit;

namespace FractionCollector.Tests
{
    // The configuration dialog (080) on the driver's default configuration, as the controller opens it; its
    // send/receive answers as the driver does.
    public class ConfigurationTests
    {
        private sealed class Exchange : IConfigDriverExchange, IConfigSendReceive
        {
            public string Request;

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
                Request = send;
                // Two '#'-separated names in reverse order; the dialog must list them sorted.
                receive = "/dev/ttyS1#/dev/ttyS0";
            }
        }

        private static IConfigurationPlugin Dialog()
        {
            IConfigurationPlugin plugin = new ConfigurationForm();
            plugin.Configuration = new AFC3000Driver().Configuration;
            return plugin;
        }

        private static string Parameter(IConfigurationPlugin plugin, string name)
        {
            var configuration = new XmlDocument();
            configuration.LoadXml(plugin.Configuration);
            // SelectSingleNode returns null when no parameter has that name, and InnerText then
            // throws NullReferenceException.
            return configuration.SelectSingleNode("//Parameter[@name='" + name + "']").InnerText;
        }

        // The ports come from the driver (the first, sorted, stands for a port that is not among them); OK writes the settings back.
        [Fact]
        public void Dialog_ListsThePortsOfTheDriver_AndOKWritesTheSettings()
        {
            IConfigurationPlugin plugin = Dialog();
            var form = (Form)plugin;
            var exchange = new Exchange();
            string[] listed = null;
            // The timer fires on the UI thread once ShowConfigurationDialog is in its modal loop;
            // it stops itself first so the edits run only once.
            var timer = new Timer { Interval = 500 };
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                // Indexing Controls by name searches direct children only, so these controls sit
                // on the form itself.
                var ports = (ComboBox)form.Controls["comboboxSerialPort"];
                listed = ports.Items.Cast<string>().ToArray();
                form.Controls["textboxDeviceName"].Text = "AFC_2";
                ((NumericUpDown)form.Controls["numericupdownMaximumNumberChannels"]).Value = 3;
                ((CheckBox)form.Controls["checkSimulationMode"]).Checked = false;
                ((Button)form.AcceptButton).PerformClick();
            };
            timer.Start();
            Assert.True(plugin.ShowConfigurationDialog(exchange));
            Assert.Equal("ListComPorts", exchange.Request);
            // Sorted order puts ttyS0 before ttyS1, although the driver sent ttyS1 first.
            Assert.Equal(new[] { "/dev/ttyS0", "/dev/ttyS1" }, listed);
            Assert.Equal("AFC_2", Parameter(plugin, "Device Name"));
            Assert.Equal("3", Parameter(plugin, "Maximum Number Of Detection Channels"));
            Assert.Equal("false", Parameter(plugin, "SimulationMode"));
            // The default port COM1 is not among the listed ports, so the first sorted entry,
            // /dev/ttyS0, is selected and written back.
            Assert.Equal("/dev/ttyS0", Parameter(plugin, "Port"));
            // With simulation off, ConnectInfo is the selected port.
            Assert.Equal("/dev/ttyS0", ((IConfigurationDescriptors)plugin).ConnectInfo);
        }

        // The report of the configuration; no port is reported in simulation.
        [Fact]
        public void Report_AndConnectInfo_FollowTheConfiguration()
        {
            IConfigurationPlugin plugin = Dialog();
            // The expected text is written with CRLF and converted to Environment.NewLine; the
            // defaults are FractionCollector, one channel, simulation on and COM1.
            Assert.Equal("\t\tDevice Name: FractionCollector\r\n\t\tNumber of Detection Channels: 1\r\n\t\tSimulation Mode: On\r\n\t\tCOM Port: COM1\r\n".Replace("\r\n", System.Environment.NewLine),
                plugin.ConfigurationReport);
            // Simulation is on by default, so ConnectInfo is empty.
            Assert.Equal(string.Empty, ((IConfigurationDescriptors)plugin).ConnectInfo);
        }
    }
}
