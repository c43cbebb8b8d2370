/*
 * Builds ServiceStarterForm directly and reads the scheduler service's state from
 * TorrerixScheduler.xml in a folder given by WINDOWS_SERVICES_FOLDER. xUnit creates a new instance
 * of the class for each test, so every test gets a fresh folder from the constructor and has it
 * removed in Dispose. The form's private controls are reached by reflection, and clicking its
 * button stops, starts or saves and restarts the service.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Mivotor.Torrerix.ServicesStarter;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using Xunit;

namespace DataVault.Tests
{
    // Part 072, the scheduler service dialog on this machine: the scheduler's Windows service is played by
    // stubs/WindowsServices, whose files are kept in a folder of the test.
    [Collection("WinForms")]
    public class ServicesStarterTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives a GUID as 32 hex digits without hyphens, so each instance's folder
        /// name is unique.
        /// </summary>
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "DataVault.Tests.Services." + Guid.NewGuid().ToString("N"));

        public ServicesStarterTests()
        {
            // Set before any form is built, so the form uses this folder.
            Environment.SetEnvironmentVariable("WINDOWS_SERVICES_FOLDER", m_Folder);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("WINDOWS_SERVICES_FOLDER", null);
            // The folder may never have been created, and Directory.Delete throws on a missing
            // path.
            if (Directory.Exists(m_Folder))
            {
                Directory.Delete(m_Folder, true);
            }
        }

        private static T Field<T>(Form form, string name)
        {
            // Looks the field up on ServiceStarterForm as a non-public instance field; a
            // misspelled name makes GetField return null, and the call then throws.
            return (T)typeof(ServiceStarterForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        private XElement Scheduler()
        {
            // Loaded again on every call, so each check sees the latest state.
            return XElement.Load(Path.Combine(m_Folder, "TorrerixScheduler.xml"));
        }

        [Fact]
        public void TheButtonStopsAndStartsTheRunningSchedulerService()
        {
            using (var form = new ServiceStarterForm(false))
            {
                form.Show();
                var button = Field<ButtonAdv>(form, "buttonAdvRestartService");
                Assert.EndsWith("Local Computer", form.Text);
                // The service starts out running, so the button offers to stop it.
                Assert.Equal("Stop Service", button.Text);

                button.PerformClick();
                Assert.Equal("Stopped", (string)Scheduler().Attribute("Status"));
                // After stopping, the same button offers to start.
                Assert.Equal("Start Service", button.Text);

                button.PerformClick();
                Assert.Equal("Running", (string)Scheduler().Attribute("Status"));
            }
        }

        [Fact]
        public void ADomainAccountIsSavedAndTheServiceRestartedButNotWithPasswordsThatDiffer()
        {
            using (var form = new ServiceStarterForm(false))
            {
                form.Show();
                var button = Field<ButtonAdv>(form, "buttonAdvRestartService");
                Field<RadioButtonAdv>(form, "radioButtonAdvDomainUser").Checked = true;
                Field<TextBoxExt>(form, "textBoxDomain").Text = "LAB";
                Field<TextBoxExt>(form, "textBoxUser").Text = "scheduler";
                Field<MaskedEditBox>(form, "maskedEditBoxPassword").Text = "secret";
                // The retyped password differs from the first only in case, and that is enough to
                // refuse the save.
                Field<MaskedEditBox>(form, "maskedEditBoxRetypePassword").Text = "secreT";
                Assert.True(form.IsModified);

                button.PerformClick();
                // The refused click wrote nothing: the service file does not exist at all.
                Assert.False(File.Exists(Path.Combine(m_Folder, "TorrerixScheduler.xml")));

                Field<MaskedEditBox>(form, "maskedEditBoxRetypePassword").Text = "secret";
                button.PerformClick();
                Assert.Equal(@"LAB\scheduler", (string)Scheduler().Attribute("Account"));
                Assert.Equal("Running", (string)Scheduler().Attribute("Status"));
                // A save that succeeds clears the modified flag.
                Assert.False(form.IsModified);
            }
        }
    }
}
