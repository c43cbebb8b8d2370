/*
 * Sets the detector's configuration plug-in from the driver's default XML file and checks its
 * report, its connect info and its modal dialog. Each test reads the file from the Drivers folder
 * under the test base directory and edits it with exact string replacements. It then assigns the
 * result to IConfigurationPlugin.Configuration before it reads anything from the plug-in.
 * string.Replace changes nothing when its text is not found, so each search fragment must match
 * the file exactly. The dialog test runs the real modal dialog. Two WinForms timers act on it
 * while ShowConfigurationDialog runs its message loop.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.DDK.DriverConfig;
using Xunit;

namespace DiodeArray.Tests
{
    // The detector's configuration plug-in (002) on the driver's default configuration (073).
    public class ConfigurationTests
    {
        /// <summary>
        /// Reads the default configuration that is copied next to the test assembly, under Drivers
        /// and the driver's folder.
        /// </summary>
        private static string DefaultConfiguration()
        {
            return File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Drivers", "Mivotor.DAD3000", "DAD3000DefaultConfig.xml"));
        }

        [Fact]
        public void Report_lists_the_enabled_signals_that_are_not_hidden()
        {
            IConfigurationPlugin plugin = new DAD3000Config();
            // Both replacements turn an Enabled of False into True. Each search text takes in the
            // neighbouring Name, Type, Unit and Factor elements, so only the Enabled element of
            // that signal changes.
            plugin.Configuration = DefaultConfiguration().Replace("<Name>UV_VIS_2</Name><Type readonly=\"True\">UV</Type><Unit readonly=\"True\">mAU</Unit><Factor digits=\"3\">1</Factor><Enabled>False",
                "<Name>UV_VIS_2</Name><Type readonly=\"True\">UV</Type><Unit readonly=\"True\">mAU</Unit><Factor digits=\"3\">1</Factor><Enabled>True")
                .Replace("<Name>LampHouse_Temp</Name><Type readonly=\"True\">Temperature</Type><Enabled>False", "<Name>LampHouse_Temp</Name><Type readonly=\"True\">Temperature</Type><Enabled>True");

            string report = plugin.ConfigurationReport;

            Assert.Contains("UV_VIS_1", report);
            Assert.Contains("UV_VIS_2", report);
            // UV_VIS_3 is left as the default file has it, and the report is expected to leave it
            // out.
            Assert.DoesNotContain("UV_VIS_3", report);
            // hidden debug and temperature signals stay out even when enabled
            Assert.DoesNotContain("LampHouse_Temp", report);
            Assert.Contains("DAD-3000", report);
        }

        [Fact]
        public void Connect_info_is_the_module_address()
        {
            var plugin = new DAD3000Config();
            ((IConfigurationPlugin)plugin).Configuration = DefaultConfiguration().Replace("<Address></Address>", "<Address>DAD-3000/12345</Address>");

            // ConnectInfo comes back as the address text, unchanged.
            Assert.Equal("DAD-3000/12345", ((IConfigurationDescriptors)plugin).ConnectInfo);
        }

        // OK with an entry that a check refuses shows the problem and leaves the dialog open: it does not end as accepted.
        [Fact]
        public void Ok_with_no_file_name_for_virtual_mode_write_does_not_accept_the_dialog()
        {
            var plugin = new DAD3000Config();
            ((IConfigurationPlugin)plugin).Configuration = DefaultConfiguration().Replace("<Address></Address>", "<Address>DAD-3000/12345</Address>");
            // Makes the user timer act only once, and later shows that its actions ran before the
            // dialog ended.
            bool clicked = false;
            // Mono's timer does not tick again while its handler runs: the message box is answered by a second one
            var boxes = new Timer { Interval = 100 };
            boxes.Tick += (sender, e) =>
            {
                // Forms are picked by type name because no public message box form type is used
                // here; ToList copies the list before any box is closed, so closing does not
                // change the collection while it is being enumerated.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && f.Visible).ToList())
                    box.Close();
            };
            var user = new Timer { Interval = 200 };
            user.Tick += (sender, e) =>
            {
                // Waits until the dialog is showing before it touches its controls.
                if (clicked || !plugin.Visible)
                    return;
                clicked = true;
                ((RadioButton)plugin.Controls.Find("raBu_VirtualModeWrite", true).Single()).Checked = true;
                plugin.Controls.Find("coBo_VirtualModeFile", true).Single().Text = string.Empty;
                ((Button)plugin.Controls.Find("bu_OK", true).Single()).PerformClick();
                plugin.Close();
            };
            boxes.Start();
            user.Start();

            // Blocks until the dialog closes; its message loop is what lets both timers tick.
            bool accepted = ((IConfigurationPlugin)plugin).ShowConfigurationDialog(new Exchange());
            user.Dispose();
            boxes.Dispose();

            Assert.True(clicked);
            Assert.False(accepted);
        }

        /// <summary>
        /// Minimal exchange for the dialog: it gives no parent window and turns debug mode off.
        /// </summary>
        private sealed class Exchange : IConfigDriverExchange
        {
            public IWin32Window ParentWindow { get { return null; } }

            public bool DebugMode { get { return false; } }
        }
    }
}
