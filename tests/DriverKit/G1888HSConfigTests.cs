/*
 * Runs the configuration dialog through its IConfigurationPlugin interface. Configurations are
 * built from the driver's default XML with chosen parameters changed. The dialog is opened modally
 * with a DriverExchange that passes each send/receive text straight to a new driver's
 * OnSendReceive. ShowConfigurationDialog blocks until the form closes, so user actions run from
 * the form's Shown event and must end with OK or Cancel. The tests check the lists and values
 * written back, the round trip and the report text. They also check the Test button against a
 * local listener and Help through a log file named in an environment variable.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Xml;
using Agilent.G1888HS;
using Agilent.G1888HSConfig;
using Mivotor.Torrerix.DDK;
using Xunit;

namespace DriverKit.Tests
{
    // The sampler's configuration dialog (044) as the instrument controller opens it: its send/receive reaches the
    // sampler driver (029).
    [Collection("G1888HS LAN")]
    public class G1888HSConfigTests
    {
        // what the controller hands the dialog: the text goes to the driver's IDriverSendReceive
        private sealed class DriverExchange : IConfigDriverExchange, IConfigSendReceive
        {
            /// <summary>
            /// The driver is never given Init; only its OnSendReceive answers, which serve the
            /// dialog's lists and connection test.
            /// </summary>
            private readonly IDriverSendReceive m_Driver = new G1888HSDriver();

            public IWin32Window ParentWindow
            {
                // No owner window is supplied to the dialog.
                get { return null; }
            }

            public bool DebugMode
            {
                get { return false; }
            }

            public void SendReceive(string send, out string receive)
            {
                // The sender argument is null; only the request text and the answer matter here.
                m_Driver.OnSendReceive(null, send, out receive);
            }
        }

        /// <summary>
        /// Takes name, value pairs. ("Pressure Unit", "mbar") sets the text of the Parameter whose
        /// name attribute is Pressure Unit to mbar. An odd count indexes past the array, and a name
        /// not in the default XML makes SelectSingleNode return null and throws.
        /// </summary>
        private static string Configuration(params string[] nameValues)
        {
            var doc = new XmlDocument();
            doc.LoadXml(((IDriver)new G1888HSDriver()).Configuration);
            for (int i = 0; i < nameValues.Length; i += 2)
                doc.SelectSingleNode("//Parameter[@name='" + nameValues[i] + "']").InnerText = nameValues[i + 1];
            return doc.OuterXml;
        }

        /// <summary>
        /// Unlike Configuration, returns null for a parameter that is absent instead of throwing,
        /// so a test can see whether the plugin wrote it.
        /// </summary>
        private static string Value(IConfigurationPlugin plugin, string name)
        {
            var doc = new XmlDocument();
            doc.LoadXml(plugin.Configuration);
            XmlNode node = doc.SelectSingleNode("//Parameter[@name='" + name + "']");
            return node == null ? null : node.InnerText;
        }

        // opens the dialog, lets the user act on it once it is shown, and returns what ShowConfigurationDialog returned
        private static bool ShowDialog(G1888HSConfig dialog, Action<Form> user)
        {
            // Shown fires once the form is visible inside the modal loop. The action must close
            // the form, or ShowConfigurationDialog never returns.
            dialog.Shown += (sender, e) => user(dialog);
            // Returns true when the form was closed with OK and false with Cancel, as the tests
            // expect.
            return ((IConfigurationPlugin)dialog).ShowConfigurationDialog(new DriverExchange());
        }

        // The lists come from the driver; a stored value the driver does not offer becomes its first offer on OK.
        [Fact]
        public void Dialog_FillsItsListsFromTheDriver_AndOKWritesTheChoicesBack()
        {
            using (var dialog = new G1888HSConfig())
            {
                IConfigurationPlugin plugin = dialog;
                // mbar is not in the driver's list. Loop Volume 3 is.
                plugin.Configuration = Configuration("Pressure Unit", "mbar", "GC Handshake", "WAIT_L", "Loop Volume", "3");
                string[] items = null;
                Assert.True(ShowDialog(dialog, form =>
                {
                    // Controls are looked up by name in form.Controls, so they must be direct
                    // children of the form.
                    var units = (ComboBox)form.Controls["comboBoxPressureUnit"];
                    items = new string[units.Items.Count];
                    units.Items.CopyTo(items, 0);
                    ((TextBox)form.Controls["textBoxDeviceName"]).Text = "HS7";
                    // AcceptButton is the dialog's OK button. Clicking it closes the form with OK.
                    form.AcceptButton.PerformClick();
                }));
                Assert.Equal(new[] { "kPa", "psi", "bar" }, items);
                // Worked case: mbar is not among kPa, psi and bar, so OK stores the first offer,
                // kPa.
                Assert.Equal("kPa", Value(plugin, "Pressure Unit"));
                Assert.Equal("WAIT_L", Value(plugin, "GC Handshake"));
                Assert.Equal("3", Value(plugin, "Loop Volume"));
                // The name typed into the text box is what OK writes back.
                Assert.Equal("HS7", Value(plugin, "Device Name"));
            }
        }

        // The configuration comes back as it was set; a missing loop volume is added as 1 ml.
        [Fact]
        public void Configuration_RoundTrips_AndAddsAMissingLoopVolume()
        {
            using (var dialog = new G1888HSConfig())
            {
                IConfigurationPlugin plugin = dialog;
                string configuration = Configuration("Device Name", "HS3", "Injector", "Back");
                plugin.Configuration = configuration;
                var doc = new XmlDocument();
                doc.LoadXml(configuration);
                // The comparison uses the root element's markup, so any XML declaration in the
                // input is not expected back.
                Assert.Equal(doc.DocumentElement.OuterXml, plugin.Configuration);

                XmlNode loop = doc.SelectSingleNode("//Parameter[@name='Loop Volume']");
                loop.ParentNode.RemoveChild(loop);
                plugin.Configuration = doc.OuterXml;
                // With the Loop Volume parameter removed, reading the configuration adds it again
                // as 1. Other values such as Injector stay as set.
                Assert.Equal("1", Value(plugin, "Loop Volume"));
                Assert.Equal("Back", Value(plugin, "Injector"));
            }
        }

        // The report leaves out the link settings in demo mode.
        [Fact]
        public void ConfigurationReport_ListsTheSettings_LinkOnlyOutOfDemoMode()
        {
            using (var dialog = new G1888HSConfig())
            {
                IConfigurationPlugin plugin = dialog;
                plugin.Configuration = Configuration("Demo Mode", "True", "Device Name", "HS4");
                // The exact report for demo mode: one tab-indented line for each setting, with no
                // Port or Network address lines. The unset values come from the driver's default.
                // CRLF is turned into LF so the expected text can use \n.
                Assert.Equal("\tDevice name: HS4\n\tDemo mode: on\n\tPressure unit: psi\n\tInjector: Front\n\tLoop volume: 1 ml\n",
                             plugin.ConfigurationReport.Replace("\r\n", "\n"));

                plugin.Configuration = Configuration("Demo Mode", "False", "Network Address", "sampler.example");
                string report = plugin.ConfigurationReport;
                // With demo mode off, the report adds the Port and Network address lines, and each
                // line ends in CRLF.
                Assert.Contains("\tPort: Network\r\n", report);
                Assert.Contains("\tNetwork address: sampler.example\r\n", report);
                Assert.Contains("\tDemo mode: off", report);
            }
        }

        // Test reaches the address the user typed, through the driver, on the sampler's port.
        [Fact]
        public void TestButton_ConnectsToTheTypedAddressThroughTheDriver()
        {
            // Listens on the loopback interface on the sampler's port 10001. The shared collection
            // keeps the other tests that use this port from running at the same time.
            var listener = new TcpListener(IPAddress.Loopback, 10001);
            listener.Start();
            try
            {
                using (var dialog = new G1888HSConfig())
                {
                    ((IConfigurationPlugin)dialog).Configuration = Configuration("Demo Mode", "False", "Network Address", "");
                    string result = null;
                    Assert.False(ShowDialog(dialog, form =>
                    {
                        form.Controls["textBoxNetworkAddress"].Text = "127.0.0.1";
                        ((Button)form.Controls["buttonTest"]).PerformClick();
                        result = form.Controls["textBoxTest"].Text;
                        // Cancel closes the form, so ShowDialog returns false.
                        form.CancelButton.PerformClick();
                    }));
                    Assert.Equal("Connection successful", result);
                    // Pending is true only if a connection arrived that was never accepted. This
                    // shows the driver reached this listener and not some other one.
                    Assert.True(listener.Pending());
                }
            }
            finally
            {
                // In finally, so the port is freed even when an Assert fails.
                listener.Stop();
            }
        }

        // Help opens the dialog's help topic in the help viewer.
        [Fact]
        public void HelpButton_OpensTheDialogsTopic()
        {
            string log = Path.GetTempFileName();
            // Sets the variable for this process only. The test expects the help call to write a
            // line naming the topic into this file.
            Environment.SetEnvironmentVariable("HHCTRL_LOG", log);
            try
            {
                using (var dialog = new G1888HSConfig())
                {
                    ((IConfigurationPlugin)dialog).Configuration = Configuration();
                    ShowDialog(dialog, form =>
                    {
                        ((Button)form.Controls["buttonHelp"]).PerformClick();
                        form.CancelButton.PerformClick();
                    });
                }
                // The expected number is the topic ID plus the constant 0x2000000.
                int topic = (int)HelpTopics.TopicId.HID_DDK_G1888HSCONFIG_GENERAL + 0x2000000;
                Assert.Contains("topic=" + topic, File.ReadAllText(log));
            }
            finally
            {
                // Clears the variable and deletes the file even when the test fails, so later
                // tests do not write into this log.
                Environment.SetEnvironmentVariable("HHCTRL_LOG", null);
                File.Delete(log);
            }
        }
    }
}
