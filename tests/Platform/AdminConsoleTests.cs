/*
 * Drives the administration console's main window and logon dialog on the test thread. Helpers
 * pump the message loop, answer modal dialogs before the blocking call that shows them, and reach
 * private fields and methods by reflection. An exception raised on the UI thread is stored in
 * m_UiError and fails the next pump or logon check. The logon state in LogonData is global and
 * outlives each test, so most tests log on as admin only when needed, and the tests that change
 * the logon state log off at their end.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Brimerel.Torrerix.Common.AdminConsole;
using Mivotor.AdminConsole;
using Mivotor.Torrerix.Common.UserManagement.Logon;
using Mivotor.Torrerix.Common.UserProfiles;
using Mivotor.Torrerix.Help;
using Mivotor.Torrerix.UserManager.UserInterface;
using Syncfusion.Windows.Forms.Tools;
using Xunit;

namespace Platform.Tests
{
    // Part 075, the administration console: its main window with the modules of bin/AdminModules.xml (the
    // user-management plug-in root of stubs/AdminConsolePlugins and a scheduler module whose assembly is absent),
    // the user logged on through the logon dialog against the user list of stubs/Servers.
    [Collection("WinForms")]
    public class AdminConsoleTests : IDisposable
    {
        /// <summary>
        /// Holds the last UI exception, caught either through Application.ThreadException or
        /// through a dialog action. xUnit creates a new instance for each test, so this starts as
        /// null every time.
        /// </summary>
        private Exception m_UiError;

        public AdminConsoleTests()
        {
            // Application.ThreadException is static, so the handler is attached per instance and
            // removed in Dispose; otherwise earlier instances would keep catching errors.
            Application.ThreadException += OnThreadException;
        }

        public void Dispose()
        {
            Application.ThreadException -= OnThreadException;
        }

        private void OnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            m_UiError = e.Exception;
        }

        /// <summary>
        /// Processes window messages for the given time so that posted messages and timers run,
        /// then fails if any of them threw. The 5 ms sleep keeps the loop from spinning.
        /// </summary>
        private void PumpFor(int milliseconds)
        {
            var clock = Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
            Assert.Null(m_UiError);
        }

        /// <summary>
        /// Runs <paramref name="drive"/> on the first visible form of the type <paramref name="formType"/> once a
        /// dialog shows it.
        /// </summary>
        private void WhenShown(string formType, Action<Form> drive)
        {
            Forms.WhenShown(formType, drive, exception => m_UiError = exception);
        }

        /// <summary>
        /// Searches all descendants by name. Single fails when no control has the name or when
        /// several do.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        private static T Field<T>(object owner, string name)
        {
            // GetField on the runtime type finds private fields declared on that type itself.
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        private static object Call(object owner, string name, params object[] arguments)
        {
            // Exceptions from the invoked method arrive wrapped in a TargetInvocationException.
            return owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, arguments);
        }

        private static TreeView Navigator(MainWindow window)
        {
            return Field<TreeView>(window, "treeViewNavigator");
        }

        private static TreeNode Node(TreeNodeCollection nodes, string text)
        {
            return nodes.Cast<TreeNode>().Single(node => node.Text == text);
        }

        private static IAdminConsolePlugin PluginOf(TreeNode node)
        {
            // TreeNode has no Plugin property, so the property is read from the node's runtime
            // type.
            return (IAdminConsolePlugin)node.GetType().GetProperty("Plugin").GetValue(node);
        }

        private static Control Editor(MainWindow window)
        {
            // The second panel of the split container holds the active editor as its only control.
            return Field<SplitContainerAdv>(window, "splitContainerAdv1").Panel2.Controls.Cast<Control>().Single();
        }

        private void Select(TreeView navigator, TreeNode node)
        {
            // Setting the same node again would not count as a change, so the selection is cleared
            // first. The window then always sees a new selection, and the 600 ms pump lets it
            // handle that selection before the caller checks.
            navigator.SelectedNode = null;
            navigator.SelectedNode = node;
            PumpFor(600);
        }

        /// <summary>
        /// The dialog action is registered first because DoLogonDialog blocks until the form
        /// closes, and the action runs inside its modal loop. After the first click, a refused
        /// logon is either cancelled or retried once with retryPassword. The refusal text is the
        /// error label's text after the first click.
        /// </summary>
        private bool LogOnThroughTheDialog(string userName, string password, string retryPassword, out string refusal)
        {
            string shownRefusal = null;
            WhenShown("LogonForm", form =>
            {
                Find<TextBox>(form, "textBoxUserName").Text = userName;
                Find<TextBox>(form, "textBoxPassword").Text = password;
                Find<Button>(form, "buttonLogOn").PerformClick();
                shownRefusal = Find<Label>(form, "labelError").Text;
                // An accepted logon set DialogResult to OK, which closes the modal form by itself.
                if (form.DialogResult == DialogResult.OK)
                {
                    return;
                }
                if (retryPassword == null)
                {
                    Find<Button>(form, "buttonCancel").PerformClick();
                    return;
                }
                Find<TextBox>(form, "textBoxPassword").Text = retryPassword;
                Find<Button>(form, "buttonLogOn").PerformClick();
            });
            // The return value tells whether the dialog ended with a logged-on user, which is what
            // the caller asserts.
            bool loggedOn = UserInterface.DoLogonDialog(null, "Administration Console", LogonOptions.DoLogon | LogonOptions.StartupLogon, null);
            Assert.Null(m_UiError);
            refusal = shownRefusal;
            return loggedOn;
        }

        private void LogOnAsAdmin()
        {
            // The logon from an earlier test is still in effect, so the dialog is skipped.
            if (LogonData.IsLoggedOn)
            {
                return;
            }
            string refusal;
            Assert.True(LogOnThroughTheDialog("admin", "admin", null, out refusal));
        }

        [Fact]
        public void LogonDialog_RefusesAWrongPassword_AndLogsOnAUserOfTheList()
        {
            // Logging off first makes the dialog actually check the credentials.
            LogonData.DoLogoff();
            string refusal;

            // The operator with the admin's password is refused; with no retry the dialog is
            // cancelled and nobody is logged on.
            Assert.False(LogOnThroughTheDialog("operator", "admin", null, out refusal));
            Assert.False(LogonData.IsLoggedOn);

            // The wrong password is refused and the retry succeeds, so the refusal holds the text
            // from the first attempt.
            Assert.True(LogOnThroughTheDialog("operator", "wrong", "operator", out refusal));
            Assert.Equal("The user name or the password is wrong.", refusal);
            Assert.Equal("Operator", LogonData.GlobalLogonUserData.User.FullName);
            LogonData.DoLogoff();
        }

        [Fact]
        public void Navigator_HoldsTheModulesOfTheList_AndShowsTheEditorOfTheSelectedPlugin()
        {
            LogOnAsAdmin();
            using (var window = new MainWindow())
            {
                window.Show();
                TreeView navigator = Navigator(window);
                // The top-level nodes follow the order of the module list.
                Assert.Equal(new[] { "Users", "Scheduler" }, navigator.Nodes.Cast<TreeNode>().Select(node => node.Text));

                TreeNode users = Node(navigator.Nodes, "Users");
                users.Expand();
                Select(navigator, Node(users.Nodes, "operator"));

                // Selecting a user node makes its plugin active, puts that plugin's edit control
                // into the editor panel, and shows the plugin's name in the status bar.
                Assert.Equal("operator", window.ActivePlugin.Name);
                Assert.Same(window.ActivePlugin.EditControl, Editor(window));
                Assert.Equal("operator", window.StatusBarText);
            }
        }

        [Fact]
        public void ModuleThatFailsToLoad_IsAnErrorNodeShowingTheException()
        {
            LogOnAsAdmin();
            using (var window = new MainWindow())
            {
                window.Show();
                TreeView navigator = Navigator(window);
                Select(navigator, Node(navigator.Nodes, "Scheduler"));

                Control editor = Editor(window);
                // The editor of a failed module is a non-public type, so its type name and
                // ErrorMessage are read by reflection. The message must name the assembly that
                // failed to load.
                Assert.Equal("ErrorPluginWindow", editor.GetType().Name);
                Assert.Contains("Mivotor.AdminConsole.Scheduler", (string)editor.GetType().GetProperty("ErrorMessage").GetValue(editor));
            }
        }

        /// <summary>
        /// A plugin that reports changes until it is told Saved. It counts how often the window
        /// asks to save and returns the answer the test sets.
        /// </summary>
        private sealed class EditedPlugin : AdminConsolePluginBase
        {
            private readonly Panel m_Editor = new Panel();
            private bool m_Modified = true;

            public SaveModificationsResult Answer { get; set; }

            public int Asked { get; private set; }

            public HelpTopicId Topic { get; set; }

            public override Control EditControl
            {
                get { return m_Editor; }
            }

            public override bool Modified
            {
                get { return m_Modified; }
            }

            public override HelpTopicId HelpTopic
            {
                get { return Topic; }
            }

            public override SaveModificationsResult AskAndSaveModifications()
            {
                Asked++;
                // Once the answer is Saved, Modified turns false and never becomes true again;
                // with Cancel it stays true.
                m_Modified &= Answer != SaveModificationsResult.Saved;
                return Answer;
            }
        }

        [Fact]
        public void Closing_AsksThePluginToSaveItsChanges_AndACancelKeepsTheWindowOpen()
        {
            LogOnAsAdmin();
            // There is no using block here, because the first Close must leave the window open. A
            // form shown modelessly is disposed by a Close that goes through, and IsDisposed
            // observes that.
            var window = new MainWindow();
            window.Show();
            var plugin = new EditedPlugin { Name = "Edited", Answer = SaveModificationsResult.Cancel };
            window.AddTopLevelPlugin("edited", plugin, null);
            Assert.True(window.SelectPlugin(false, plugin));

            // The Cancel answer stops the closing: the window survives, the plugin stays active,
            // and it was asked once.
            window.Close();
            Assert.False(window.IsDisposed);
            Assert.Same(plugin, window.ActivePlugin);
            Assert.Equal(1, plugin.Asked);

            plugin.Answer = SaveModificationsResult.Saved;
            // With Saved the close goes through, and the plugin has been asked twice in all.
            window.Close();
            Assert.True(window.IsDisposed);
            Assert.Equal(2, plugin.Asked);
            Assert.False(plugin.Modified);
        }

        [Fact]
        public void LockedClient_UnlocksOnlyWithTheUsersPassword_AndLogOffClosesTheWindow()
        {
            LogOnAsAdmin();
            var window = new MainWindow();
            window.Show();
            string refusal = null;
            // The handler first tries the operator's password, which is not the logged-on admin's
            // and is refused. It then unlocks with the admin's password, so LockClient returns OK.
            WhenShown("UnlockClientForm", form =>
            {
                Find<TextBox>(form, "textBoxPassword").Text = "operator";
                Find<Button>(form, "buttonUnlock").PerformClick();
                refusal = Find<Label>(form, "labelError").Text;
                Find<TextBox>(form, "textBoxPassword").Text = "admin";
                Find<Button>(form, "buttonUnlock").PerformClick();
            });
            Assert.Equal(DialogResult.OK, window.LockClient(false));
            Assert.Null(m_UiError);
            Assert.Equal("The password is wrong.", refusal);
            Assert.False(window.IsDisposed);

            // Logging off from the lock dialog returns Abort, closes the window, and leaves the
            // comment in LogonData until DoLogoff consumes it.
            WhenShown("UnlockClientForm", form =>
            {
                Find<TextBox>(form, "textBoxLogoffComment").Text = "end of shift";
                Find<Button>(form, "buttonLogOff").PerformClick();
            });
            Assert.Equal(DialogResult.Abort, window.LockClient(false));
            Assert.True(window.IsDisposed);
            Assert.Equal("end of shift", LogonData.NextLogoffComment);
            LogonData.DoLogoff();
            Assert.Null(LogonData.NextLogoffComment);
        }

        [Fact]
        public void ServiceMode_ReloadsTheModules_WithoutCreatingTheLoadedRootsAgain()
        {
            LogOnAsAdmin();
            using (var window = new MainWindow())
            {
                // The window is never shown here; the navigator already holds the module nodes
                // after construction.
                TreeView navigator = Navigator(window);
                IAdminConsolePlugin users = PluginOf(Node(navigator.Nodes, "Users"));

                // what Ctrl+Shift+About does
                UserProfiles.ServiceModeLogIn();
                // Clearing the nodes forces the reload to build the tree again. The assertion
                // below then shows that the loaded Users plugin is reused, not created anew.
                navigator.Nodes.Clear();
                Call(window, "ReloadRootPluginInServiceMode");

                Assert.Equal(new[] { "Users", "Scheduler" }, navigator.Nodes.Cast<TreeNode>().Select(node => node.Text));
                Assert.Same(users, PluginOf(Node(navigator.Nodes, "Users")));
            }
        }

        [Fact]
        public void SystemMenuAbout_ShowsTheAboutBox_AndHelpOpensTheActivePluginsTopic()
        {
            LogOnAsAdmin();
            // A unique temp file per run; the variable is pointed at it, and the help request is
            // expected to write the topic into it.
            string log = Path.Combine(Path.GetTempPath(), "hhctrl-" + Guid.NewGuid().ToString("N") + ".log");
            Environment.SetEnvironmentVariable("HHCTRL_LOG", log);
            try
            {
                using (var window = new MainWindow())
                {
                    window.Show();
                    Form aboutOwner = null;
                    WhenShown("AboutForm", form =>
                    {
                        aboutOwner = form.Owner;
                        form.Close();
                    });
                    // The About item is found by its text in the window's menu. Its click shows
                    // the modal About box, which the handler closes after recording the box's
                    // owner.
                    ToolStripItem about = window.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(item => item.Text == "About Administration Console...");
                    about.PerformClick();
                    Assert.Null(m_UiError);
                    Assert.Same(window, aboutOwner);

                    var plugin = new EditedPlugin { Name = "With help", Topic = (HelpTopicId)4711, Answer = SaveModificationsResult.Saved };
                    window.AddTopLevelPlugin("help", plugin, null);
                    window.SelectPlugin(false, plugin);
                    var help = new HelpEventArgs(Point.Empty);
                    // OnHelpRequested is called directly. It must mark the request handled and
                    // open the topic of the active plugin.
                    Call(window, "OnHelpRequested", help);
                    Assert.True(help.Handled);
                    Assert.Contains("topic=4711", File.ReadAllText(log));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("HHCTRL_LOG", null);
                // File.Delete raises no error when the file was never written, and the variable is
                // cleared even if an assertion failed.
                File.Delete(log);
            }
        }

        [Fact]
        public void DomainControllerIndicator_ShowsTheConnectionStatus()
        {
            LogOnAsAdmin();
            using (var window = new MainWindow())
            {
                // the domain controller of the discovery stand-in answers while its user list is there
                Assert.True(Field<bool>(window, "m_DomainControllerIsOnline"));
                Assert.NotNull(Field<ToolStripItem>(window, "statusStripLabelDomainController").Image);

                // Calling the private handler with false must switch the status flag off.
                Call(window, "DomainControllerConnectionStatusChanged", null, false);
                Assert.False(Field<bool>(window, "m_DomainControllerIsOnline"));
            }
        }

        [Fact]
        public void WindowPositionAndSelectedNode_AreKeptInTheUsersProfile()
        {
            LogOnAsAdmin();
            // The first window is closed, not wrapped in a using block, because closing it stores
            // its bounds and selected node in the user's profile. The second window must restore
            // both right after construction.
            var first = new MainWindow();
            first.Show();
            first.Bounds = new Rectangle(40, 50, 700, 500);
            Select(Navigator(first), Node(Navigator(first).Nodes, "Scheduler"));
            first.Close();
            Assert.True(first.IsDisposed);

            using (var second = new MainWindow())
            {
                Assert.Equal(new Rectangle(40, 50, 700, 500), second.Bounds);
                Assert.Equal("Scheduler", Navigator(second).SelectedNode.FullPath);
            }
        }
    }
}
