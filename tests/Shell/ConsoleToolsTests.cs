/*
 * Drives the main client's Tools menu, qualification dialogs, custom variable and formula editors,
 * preferences and message bar through the Shell helper, reaching private handlers, fields and
 * methods of ShellForm and of the controller by reflection. Each test opens a console in a using
 * block so it is disposed at the end. Dialog answers are registered with WhenShown before the menu
 * handler that shows the dialog runs, and ThrowDriveErrors is called afterwards so a failure
 * inside an answer fails the test. Tests that change process-wide state, such as user profile
 * options, an environment variable or the controller's active form, put it back in finally blocks,
 * because the classes of the Shell collection share one process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Mivotor.Common.Controls;
using Mivotor.Torrerix.Common.UserProfiles;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Data.Common;
using Mivotor.Torrerix.Shell;
using Xunit;

namespace Shell.Tests
{
    /// <summary>
    /// The main client's qualification, tools and message-bar jobs, tried behind the licence check
    /// as its start creates the console after a granted licence.
    /// </summary>
    [Collection("Shell")]
    public class ConsoleToolsTests
    {
        /// <summary>
        /// Instance and non-public flags used by every reflection lookup of a private handler,
        /// field or property here; static members need their own flags, as in the licence expiry
        /// test.
        /// </summary>
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        [Fact]
        public void StationQualificationStoresItsRunWithTheReportInTheChosenFolderAndSelectsIt()
        {
            using (var shell = new Shell())
            {
                // The folder is opened in its escaped form, while the selected URL is compared
                // unescaped, so the assertion also checks that the space comes back decoded.
                shell.Open("chrom://localhost/Lab/Caffeine%20Assay");
                RunQualification(shell, "OnStationQualification", "chrom://localhost/Lab/Caffeine%20Assay");
                // Only the prefix is fixed; the run's name goes on after the trailing space, so
                // StartsWith is used rather than Equal.
                Assert.StartsWith("chrom://localhost/Lab/Caffeine Assay/Station Qualification ", shell.SelectedUrl);
                // The new run is the selected item and must hold exactly one child, a report
                // definition; Assert.Single fails on zero or on several children.
                Assert.IsAssignableFrom<IReportDefinition>(Assert.Single(((IParentItem)shell.Console.SelectedDataItem).Children));
            }
        }

        [Fact]
        public void InstrumentQualificationIsOffWithoutTheInstrumentLicenceAndBehindItStoresItsRun()
        {
            using (var shell = new Shell())
            {
                shell.Open("chrom://localhost/Lab/Caffeine%20Assay");
                // Menu items get their Enabled state when the drop-down opening handler runs, so
                // it is called before any item is read.
                shell.Menu("OnToolsMenuDropDownOpening");
                Assert.False(MenuItem(shell, "m_MenuItemInstrumentQualification").Enabled);

                // the menu item's own handler, which the menu runs once the licence enables it
                RunQualification(shell, "OnInstrumentQualificationMenuItemClick", "chrom://localhost/Lab/Caffeine%20Assay");
                Assert.StartsWith("chrom://localhost/Lab/Caffeine Assay/Instrument Qualification ", shell.SelectedUrl);
            }
        }

        /// <summary>
        /// One test covers both editors because each of them writes into the same vault of the
        /// opened folder.
        /// </summary>
        [Fact]
        public void TheCustomVariablesAndFormulasEditorsChangeTheVaults()
        {
            using (var shell = new Shell())
            {
                shell.Open("chrom://localhost/Lab/Caffeine%20Assay");
                IDataSource vault = shell.Console.SelectedDataItem.DataSource;
                // Seeds a single global field, Lot, so the editor's grid opens with one known row.
                vault.GlobalCustomFields.Add("Lot", "Lot", "Lot of the standard", new Mivotor.Torrerix.Common.DataTypes.TypeString(255, string.Empty, null));
                string[] shown = null;
                shell.WhenShown("Form", editor =>
                {
                    var grid = Shell.Find<DataGridView>(editor, "m_Grid");
                    // IsNewRow skips the blank entry row a DataGridView keeps at its end while
                    // adding is allowed; without this filter the array would end with a null.
                    shown = grid.Rows.Cast<DataGridViewRow>().Where(row => !row.IsNewRow).Select(row => (string)row.Cells[0].Value).ToArray();
                    // Removes Lot and adds Analyst before OK, so the save must both delete and
                    // add.
                    grid.Rows.RemoveAt(0);
                    grid.Rows.Add("Analyst", "Who prepared the samples");
                    Shell.Find<Button>(editor, "m_ButtonOK").PerformClick();
                });
                shell.Menu("OnCustomVariables");
                // Errors raised inside the editor's answer surface here, before the assertions
                // read what that answer recorded.
                shell.ThrowDriveErrors();
                Assert.Equal(new[] { "Lot" }, shown);
                // The vault's fields are exactly Analyst: Lot was removed rather than kept beside
                // the new field, and the first grid column becomes the MappingName.
                Assert.Equal(new[] { "Analyst" }, vault.GlobalCustomFields.Select(field => field.MappingName).ToArray());

                shell.WhenShown("Form", editor =>
                {
                    // A formula row is a name and an expression, read back below by indexing
                    // CustomFormulas with the name.
                    Shell.Find<DataGridView>(editor, "m_Grid").Rows.Add("Recovery", "peak.area / 2");
                    Shell.Find<Button>(editor, "m_ButtonOK").PerformClick();
                });
                shell.Menu("OnMenuItemCustomFormulasClick");
                shell.ThrowDriveErrors();
                Assert.Equal("peak.area / 2", vault.CustomFormulas["Recovery"]);
            }
        }

        [Fact]
        public void CustomVariablesAndFormulasAreOffForALockedItem()
        {
            using (var shell = new Shell())
            {
                // A run is opened here rather than a folder, so the lock applies to a run.
                shell.Open("chrom://localhost/Lab/Caffeine%20Assay/Run_1201");
                shell.Menu("OnToolsMenuDropDownOpening");
                // Both items are enabled while the run is unlocked, so the later false values come
                // from the lock alone.
                Assert.True(MenuItem(shell, "m_MenuItemCustomVariables").Enabled);
                Assert.True(MenuItem(shell, "m_MenuItemCustomFormulas").Enabled);

                ((ILockableItem)shell.Console.SelectedDataItem).Locked = true;
                // Reopening the drop-down recomputes Enabled after the lock is set directly on the
                // selected item.
                shell.Menu("OnToolsMenuDropDownOpening");
                Assert.False(MenuItem(shell, "m_MenuItemCustomVariables").Enabled);
                Assert.False(MenuItem(shell, "m_MenuItemCustomFormulas").Enabled);
            }
        }

        [Fact]
        public void PreferencesShowTheUsersOptionsAndAChangeGoesToTheUsersProfile()
        {
            using (var shell = new Shell())
            {
                shell.Open();
                string shownOption = null;
                // The UserProfiles options are static and outlive this console, so the finally
                // block restores Ask and tooltips on for the tests that follow.
                try
                {
                    shell.WhenShown("PreferencesForm", preferences =>
                    {
                        var options = Shell.Find<ComboBox>(preferences, "m_DragOptions");
                        shownOption = options.Text;
                        // Selecting the Copy entry and clearing the tooltip box before OK makes
                        // the saved profile differ from the defaults in both options.
                        options.SelectedItem = "Copy the item";
                        Shell.Find<CheckBox>(preferences, "m_CheckBoxTooltip").Checked = false;
                        Shell.Find<Button>(preferences, "m_ButtonOK").PerformClick();
                    });
                    shell.Menu("OnShowPreferences");
                    shell.ThrowDriveErrors();
                    // The combo first shows the text for the Ask option the finally block sets
                    // back, and its Copy entry maps to DragDropOption.Copy.
                    Assert.Equal("Ask what to do", shownOption);
                    Assert.Equal(DragDropOption.Copy, UserProfiles.DragDropOption);
                    Assert.False(UserProfiles.ShowTooltipsOption);
                }
                finally
                {
                    UserProfiles.DragDropOption = DragDropOption.Ask;
                    UserProfiles.ShowTooltipsOption = true;
                }
            }
        }

        [Fact]
        public void TheToolsMenuOpensTheVirtualColumnWindowAndStartsTheAdminConsole()
        {
            using (var shell = new Shell())
            {
                shell.Open();
                shell.Menu("OnShowVirtualColumn");
                // The window is found by type name among all open forms; Single fails unless
                // exactly one is open, and it must have no owner.
                Form virtualColumn = Application.OpenForms.Cast<Form>().Single(form => form.GetType().Name == "VirtualColumnForm");
                Assert.Null(virtualColumn.Owner);
                // Closed at once so it is not left open for later lookups of
                // Application.OpenForms.
                virtualColumn.Close();

                shell.Menu("OnLaunchAdminConsole");
                // the admin console of bin/, started by this process (mono runs it here)
                Process adminConsole = null;
                // Polls every 100 ms for up to 10 seconds, pumping messages between tries, and
                // stops as soon as a child of this process running AdminConsole.exe is found.
                var clock = Stopwatch.StartNew();
                while (adminConsole == null && clock.ElapsedMilliseconds < 10000)
                {
                    adminConsole = Process.GetProcesses().FirstOrDefault(process => IsChildRunning(process, "AdminConsole.exe"));
                    Shell.PumpFor(100);
                }
                Assert.NotNull(adminConsole);
                // Killed so the started admin console does not outlive the test.
                adminConsole.Kill();
            }
        }

        [Fact]
        public void TheMessageBarTellsOfAHostsMaintenanceWindowUntilItIsGoneAndOfADatabaseNearItsLimit()
        {
            // A temporary file the client is pointed to through MAINTENANCE_WINDOWS_FILE; each
            // step below rewrites it.
            string file = Path.GetTempFileName();
            try
            {
                Environment.SetEnvironmentVariable("MAINTENANCE_WINDOWS_FILE", file);
                using (var shell = new Shell())
                {
                    shell.Open();
                    // the window gets the focus (which a display without a window manager never gives)
                    typeof(Form).GetMethod("OnActivated", Private).Invoke(shell.Form, new object[] { EventArgs.Empty });
                    var bar = (MultiMessageBarController)shell.Console.MessageBarController;
                    // The window starts 30 minutes ahead and ends two hours after that, so when
                    // the check runs it has not yet begun.
                    DateTime start = DateTime.UtcNow.AddMinutes(30);
                    new XElement("MaintenanceWindows", new XElement("MaintenanceWindow", new XAttribute("Host", "labpc7"),
                        new XAttribute("Start", start), new XAttribute("End", start.AddHours(2)),
                        new XAttribute("Announcement", 60), new XAttribute("ShutdownRequest", 10))).Save(file);
                    // The notice is recomputed only when this controller method is called, so each
                    // rewrite of the file is followed by a call.
                    SetMaintenanceWindowMessage("labpc7");
                    Assert.Contains(bar.Messages, message => message.StartsWith("Maintenance of labpc7 from "));

                    // An empty MaintenanceWindows root lists no windows for labpc7, so the earlier
                    // notice must leave the bar.
                    new XElement("MaintenanceWindows").Save(file);
                    SetMaintenanceWindowMessage("labpc7");
                    Assert.Empty(bar.Messages);

                    // The private size handler is invoked directly with a null sender and event
                    // arguments that carry the capacity record.
                    Shell.Controller.GetType().GetMethod("OnDatabaseSizeThresholdReached", Private).Invoke(Shell.Controller, new object[]
                    {
                        null, new Mivotor.Common.Utilities.DataEventArgs<DatabaseCapacityInfo>(new DatabaseCapacityInfo
                        {
                            Id = Guid.NewGuid(), DatabaseName = "Lab", HostName = "labsrv", UsedSpacePercent = 93,
                            PossibleAction = "Archive old data.", MessageImportance = MessageImportance.Warning
                        })
                    });
                    // The text joins importance, database, host, percentage and possible action,
                    // and it is the only message, so the maintenance notice stayed cleared.
                    Assert.Equal(new[] { "Warning: the database Lab on labsrv is 93% full. Archive old data." }, bar.Messages);
                    // The text the form shows is the same as the single message the controller
                    // holds.
                    Assert.Equal(bar.Messages.Single(), shell.MessageBar);
                }
            }
            finally
            {
                // the program ends with its last console; here the next test's console must not find this one
                Shell.Controller.GetType().GetProperty("ActiveShellForm", Private).SetValue(Shell.Controller, null);
                // Clears the variable and removes the file, so later tests read no maintenance
                // windows.
                Environment.SetEnvironmentVariable("MAINTENANCE_WINDOWS_FILE", null);
                File.Delete(file);
            }
        }

        [Fact]
        public void TheLicenceExpiryBannerGoesWhenTheLicenceServerReportsNoExpiry()
        {
            using (var shell = new Shell())
            {
                shell.Open();
                var bar = (MultiMessageBarController)shell.Console.MessageBarController;
                // a banner of an earlier notice, as the form keeps it
                typeof(ShellForm).GetField("m_LicenseExpirationMessageId", Private)
                    .SetValue(shell.Form, bar.AddMessage("The license expires in 3 days.", MessageImportance.Error));
                // the licence stand-in refuses: no mode, no expiry
                typeof(ShellForm).GetMethod("NotifyLicenseExpiration", Private).Invoke(shell.Form, null);
                // The banner whose id the field held is removed, leaving the bar with no messages.
                Assert.Empty(bar.Messages);
            }
        }

        [Fact]
        public void ALicenceIsAboutToExpireWithinTheNoticePeriodAndItsTimeIsToldInDaysOrHoursAndMinutes()
        {
            // Both helpers are private static methods of ShellForm, so they are looked up with
            // static flags and invoked with a null target.
            Func<DateTimeOffset?, bool> aboutToExpire = date => (bool)typeof(ShellForm).GetMethod("LicenseAboutToExpire", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { date });
            // Thirty seconds are added so the time that passes before the method reads its own
            // clock cannot take the span below a whole minute; otherwise 45 minutes could come out
            // as 44.
            Func<TimeSpan, string> relative = span => (string)typeof(ShellForm).GetMethod("GetRelativeLicenseExpiration", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { DateTime.Now + span + TimeSpan.FromSeconds(30) });
            // Null means the licence has no expiry, so it is never about to expire.
            Assert.False(aboutToExpire(null));
            // 13.5 days ahead falls inside the notice period and 14.5 days falls outside, so the
            // bound lies between them; a date a day in the past still counts.
            Assert.True(aboutToExpire(DateTimeOffset.Now.AddDays(13.5)));
            Assert.False(aboutToExpire(DateTimeOffset.Now.AddDays(14.5)));
            Assert.True(aboutToExpire(DateTimeOffset.Now.AddDays(-1)));

            // 3 days 5 hours gives '3 days' and 1 day 23 hours gives '1 day': whole days drop the
            // hours, the count is cut rather than rounded, and 1 takes the singular.
            Assert.Equal("3 days", relative(new TimeSpan(3, 5, 0, 0)));
            Assert.Equal("1 day", relative(new TimeSpan(1, 23, 0, 0)));
            // Below a day the cases fix the exact hour and minute text, with singular forms for 1.
            Assert.Equal("5 hours", relative(new TimeSpan(5, 40, 0)));
            Assert.Equal("2 hours 15 minutes", relative(new TimeSpan(2, 15, 0)));
            Assert.Equal("1 hour 1 minute", relative(new TimeSpan(1, 1, 0)));
            Assert.Equal("45 minutes", relative(TimeSpan.FromMinutes(45)));
            // An expiry two hours in the past gives an empty string.
            Assert.Equal(string.Empty, relative(TimeSpan.FromHours(-2)));
        }

        private static void SetMaintenanceWindowMessage(string host)
        {
            // Recomputes the maintenance notice for the given host, with false as the second
            // argument.
            Shell.Controller.GetType().GetMethod("SetMaintenanceWindowNotificationMessage", Private).Invoke(Shell.Controller, new object[] { host, false });
        }

        private static bool IsChildRunning(Process process, string program)
        {
            try
            {
                // In /proc/<pid>/stat the fields after the command name's closing parenthesis
                // begin with a space, so after splitting on ')' and then on ' ' index 0 is empty,
                // 1 is the state and 2 is the parent id.
                string[] stat = File.ReadAllText("/proc/" + process.Id + "/stat").Split(')')[1].Split(' ');
                // A process matches when its parent is this test process and its command line
                // contains the program name.
                return stat[2] == Process.GetCurrentProcess().Id.ToString()
                    && File.ReadAllText("/proc/" + process.Id + "/cmdline").Contains(program);
            }
            catch (IOException)
            {
                // A process that exits between the listing and the read makes the file read throw
                // an IOException, and it is counted as not matching.
                return false;
            }
        }

        private static void RunQualification(Shell shell, string handler, string folder)
        {
            // The answer fills in the target folder and clicks the dialog's only button; Single
            // fails if the dialog has more than one button.
            shell.WhenShown("Form", dialog =>
            {
                Shell.Find<TextBox>(dialog, "m_TextTarget").Text = folder;
                dialog.Controls.OfType<Button>().Single().PerformClick();
            });
            shell.Menu(handler);
            // Half a second of message pumping gives the run time to be stored before errors are
            // rethrown and the caller reads the selection.
            Shell.PumpFor(500);
            shell.ThrowDriveErrors();
        }

        private static ToolStripMenuItem MenuItem(Shell shell, string name)
        {
            // Reads the private menu item field by name; an unknown name makes GetField return
            // null and the call throw.
            return (ToolStripMenuItem)typeof(ShellForm).GetField(name, Private).GetValue(shell.Form);
        }
    }
}
