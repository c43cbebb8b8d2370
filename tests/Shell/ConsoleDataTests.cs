/*
 * Drives the main client window through its menus to test backup and restore, copy, cut, paste and
 * save-as with undo, start-up files for eWorkflows and panels behind the instrument-operation
 * licence, the import launcher, the vault status view and window settings kept per user. Menu
 * commands are invoked by handler name, dialogs are answered by handlers registered with WhenShown
 * before the command that opens them, and Until pumps the UI until a condition holds or ten
 * seconds pass. Private menu items, views and the parts of Mono's file dialog are reached by
 * reflection on field names, so renaming such a field breaks these tests. The class is in the
 * "Shell" xUnit collection, so its tests never run in parallel with the others in it.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Mivotor.Torrerix.ConsoleFramework;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Shell;
using Xunit;

namespace Shell.Tests
{
    /// <summary>
    /// The main client's backup and restore, import of external data, vault status view and per-user window
    /// settings, tried behind the licence check as its start creates the console after a
    /// granted licence.
    /// </summary>
    [Collection("Shell")]
    public class ConsoleDataTests
    {
        /// <summary>
        /// The flags find private instance fields; if a field is renamed, GetField returns null and
        /// the test fails with a NullReferenceException.
        /// </summary>
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        [Fact]
        public void ABackedUpFolderIsRestoredWithAllItHoldsUnderAFreeName()
        {
            // Each run writes its archive to its own .cmbx file in the temporary folder.
            string file = Path.Combine(Path.GetTempPath(), "Shell.Tests." + Guid.NewGuid().ToString("N") + ".cmbx");
            try
            {
                using (var shell = new Shell())
                {
                    // %20 stands for the space in "Caffeine Assay", as URIs require.
                    shell.Open("chrom://localhost/Lab/Caffeine%20Assay");
                    // The file-dialog handler is registered before the menu command, because the
                    // command opens the dialog and waits on it.
                    ChooseFile(shell, file);
                    shell.Menu("OnBackup");
                    // The null check is there because the message bar can be empty before the
                    // backup reports back.
                    Until(() => shell.MessageBar != null && shell.MessageBar.Contains("backed up"));
                    shell.ThrowDriveErrors();
                    Assert.True(File.Exists(file));

                    // The vault root is selected so that the restore goes into it.
                    shell.Console.NavigateToItem(new Uri("chrom://localhost/Lab"));
                    ChooseFile(shell, file);
                    shell.Menu("OnRestore");
                    Until(() => shell.MessageBar.Contains("restored"));
                    shell.ThrowDriveErrors();
                    // The folder already exists, so the restored copy takes the free name Caffeine
                    // Assay_1.
                    Assert.True(ItemCache.TryExists(new Uri("chrom://localhost/Lab/Caffeine%20Assay_1/Run_1201")));

                    // the archive named on the command line is restored into the selected vault as well
                    ((MainConsole)shell.Console).ProcessArguments(new[] { file });
                    // With _1 taken, the second restore lands at Caffeine Assay_2.
                    Until(() => ItemCache.TryExists(new Uri("chrom://localhost/Lab/Caffeine%20Assay_2/Run_1201")));
                    // Until only waits and never fails, so the same condition is asserted again.
                    Assert.True(ItemCache.TryExists(new Uri("chrom://localhost/Lab/Caffeine%20Assay_2/Run_1201")));
                }
            }
            finally
            {
                // The archive is deleted even when an assertion fails.
                File.Delete(file);
            }
        }

        [Fact]
        public void CopyCutPasteAndSaveAsCopyOrMoveItemsUnderFreeNamesAndUndoTakesThemBack()
        {
            using (var shell = new Shell())
            {
                Uri run = new Uri("chrom://localhost/Lab/Caffeine%20Assay/Run_1201");
                shell.Open(run.ToString());
                // The method created inside the run lets the copies below show that they carry
                // what the run holds.
                ItemCache.GetItem<IItemContainer>(run).CreateItem(ItemTypeId.InstrumentMethod, "Gradient");
                ISequence sequence = ItemCache.GetItem<ISequence>(run);
                sequence.Title = "Caffeine, 12 injections";
                ((VaultItem)sequence).Commit();
                // The handler that updates the Edit menu is run first, so the Enabled states read
                // below are current.
                shell.Menu("OnEditMenuDropDownOpening");
                Assert.True(((ToolStripMenuItem)typeof(ShellForm).GetField("m_MenuItemCopy", Private).GetValue(shell.Form)).Enabled);
                // Nothing has been copied yet, so Paste is disabled.
                Assert.False(((ToolStripMenuItem)typeof(ShellForm).GetField("m_MenuItemPaste", Private).GetValue(shell.Form)).Enabled);

                // a copy into the same folder, with all it holds
                shell.Menu("OnCopy");
                // Pasting into the run's own folder forces a free name: Run_1201 becomes
                // Run_1201_1, with Gradient inside.
                shell.Console.NavigateToItem(new Uri("chrom://localhost/Lab/Caffeine%20Assay"));
                shell.Menu("OnPaste");
                Assert.True(ItemCache.TryExists(new Uri("chrom://localhost/Lab/Caffeine%20Assay/Run_1201_1/Gradient")));
                shell.Menu("OnUndo");
                Assert.False(ItemCache.TryExists(new Uri("chrom://localhost/Lab/Caffeine%20Assay/Run_1201_1")));

                // a move into the vault, taken back
                shell.Console.NavigateToItem(run);
                // Cut followed by Paste moves the run, so the original URL no longer exists until
                // Undo.
                shell.Menu("OnCut");
                shell.Console.NavigateToItem(new Uri("chrom://localhost/Lab"));
                shell.Menu("OnPaste");
                Assert.True(ItemCache.TryExists(new Uri("chrom://localhost/Lab/Run_1201/Gradient")));
                Assert.False(ItemCache.TryExists(run));
                shell.Menu("OnUndo");
                Assert.True(ItemCache.TryExists(run));

                // save as: a copy under the name the user gives
                shell.Console.NavigateToItem(run);
                // The wizard's type is known only by name, so dynamic sets its name and finishes
                // it.
                shell.WhenShown("CreateItemWizardForm", dialog =>
                {
                    ((dynamic)dialog).ItemName = "Run_1201 reprocessed";
                    ((dynamic)dialog).Finish();
                });
                shell.Menu("OnSaveAs");
                shell.ThrowDriveErrors();
                Assert.True(ItemCache.TryExists(new Uri("chrom://localhost/Lab/Caffeine%20Assay/Run_1201%20reprocessed/Gradient")));
                // SelectedUrl shows the path unescaped, with spaces rather than %20.
                Assert.Equal("chrom://localhost/Lab/Caffeine Assay/Run_1201 reprocessed", shell.SelectedUrl);
                Assert.Equal("Caffeine, 12 injections", ((ISequence)shell.Console.SelectedDataItem).Title);
                shell.Menu("OnUndo");
                Assert.False(ItemCache.TryExists(new Uri("chrom://localhost/Lab/Caffeine%20Assay/Run_1201%20reprocessed")));
            }
        }

        [Fact]
        public void AnEworkflowFileAtTheStartIsRestoredAndShownAndAPanelShowsItsInstrumentsStateBehindTheLicenceCheck()
        {
            string folder = Path.Combine(Path.GetTempPath(), "Shell.Tests." + Guid.NewGuid().ToString("N"));
            string eworkflow = Path.Combine(folder, "Assay Workflow.ewfx"), panel = Path.Combine(folder, "IC Panel.panx"), missing = Path.Combine(folder, "Missing Panel.panx");
            Directory.CreateDirectory(folder);
            try
            {
                using (var shell = new Shell())
                {
                    shell.Open();
                    var console = (MainConsole)shell.Console;
                    ItemCache.GetItem<IItemContainer>(new Uri("chrom://localhost/Lab")).CreateItem(ItemTypeId.Procedure, "Assay Workflow");
                    // The archive is written with the backup engine directly, so an .ewfx file
                    // exists before the console is asked to open it.
                    var backup = Mivotor.BackupRestore.Engine.Backup.GetBackupEngine(false, new Version(2, 0), true);
                    bool written = false;
                    // The event sets a flag that Until polls, because Start returns before the
                    // file is written.
                    backup.BackupFinished += (sender, e) => written = true;
                    backup.Start(new[] { new Uri("chrom://localhost/Lab/Assay%20Workflow") }, eworkflow, null, "eWorkflow", new Mivotor.BackupRestore.Engine.BackupOptions(false), true);
                    Until(() => written);
                    // The panel file names its instrument by URI; the second panel names one the
                    // controller does not know.
                    File.WriteAllText(panel, "<Panel Instrument=\"instrument://LabPC2/IC_1\" />");
                    File.WriteAllText(missing, "<Panel Instrument=\"instrument://LabPC1/NoSuchLC\" />");

                    // without the instrument-operation licence the console has neither category, and both are ignored
                    console.ProcessArguments(new[] { eworkflow });
                    console.ProcessArguments(new[] { panel });
                    // Nothing signals that an ignored file was dropped, so the UI is simply pumped
                    // for a second.
                    Shell.PumpFor(1000);
                    Assert.False(ItemCache.TryExists(new Uri("chrom://localhost/Lab/Assay%20Workflow_1")));
                    Assert.Null(shell.Console.SelectedInstrumentListItem);
                }
                // behind the check, started with the file: restored where a .cmbx goes, and shown among the vault's eWorkflows
                using (var shell = new Shell { InstrumentOperation = true })
                {
                    // Items are created through a fresh ItemCache, which the using then disposes;
                    // the item makes Assay Workflow a taken name, so the restore below has to pick
                    // Assay Workflow_1.
                    using (ItemCache.Current = new ItemCache())
                    {
                        ItemCache.GetItem<IItemContainer>(new Uri("chrom://localhost/Lab")).CreateItem(ItemTypeId.Procedure, "Assay Workflow");
                    }
                    // The .ewfx file is opened as the start file, as a command line would give it.
                    shell.Open(eworkflow);
                    Until(() => shell.Console.SelectedEworkflow != null);
                    Assert.Equal(ConsoleCategory.EworkflowsConsole, shell.Console.SelectedCategory);
                    // AbsoluteUri keeps the space escaped as %20.
                    Assert.Equal("chrom://localhost/Lab/Assay%20Workflow_1", shell.Console.SelectedEworkflow?.Url.AbsoluteUri);
                    var eworkflows = (ListBox)shell.Console.GetConsoleObject(ConsoleObjectId.EworkflowNavigator).Control;
                    Assert.Equal(new[] { "Assay Workflow", "Assay Workflow_1" }, eworkflows.Items.Cast<IDataItem>().Select(item => item.Name));

                    // Refresh reads the vault again: an eWorkflow another client stored in a folder is listed
                    ItemCache console = ItemCache.Current;
                    using (ItemCache.Current = new ItemCache())
                    {
                        ItemCache.GetItem<IItemContainer>(new Uri("chrom://localhost/Lab/Caffeine%20Assay")).CreateItem(ItemTypeId.Procedure, "Folder Workflow");
                    }
                    ItemCache.Current = console;
                    // Refresh reads the vault again, so the new eWorkflow appears and the
                    // selection stays on Assay Workflow_1.
                    shell.Menu("OnRefresh");
                    Assert.Equal(new[] { "Assay Workflow", "Assay Workflow_1", "Folder Workflow" }, eworkflows.Items.Cast<IDataItem>().Select(item => item.Name));
                    Assert.Equal("Assay Workflow_1", shell.Console.SelectedEworkflow?.Name);

                    // a panel file handed on opens on its instrument with the state its controller reports
                    ((MainConsole)shell.Console).ProcessArguments(new[] { panel });
                    Shell.PumpFor(1000);
                    Control view = shell.Console.GetConsoleObject(ConsoleObjectId.InstrumentViewAndSetup).Control;
                    // The view names the panel, the instrument, its controller and the state the
                    // controller reports.
                    Assert.Equal("Panel IC Panel: IC_1 on LabPC2: Ready", view.Text);
                    shell.Console.NavigateToItem(new Uri("instrument://LabPC1/HPLC_1"));
                    // Selecting another instrument rewrites the same view with that instrument's
                    // state.
                    Assert.Equal("HPLC_1 on LabPC1: Running", view.Text);

                    // a panel of an unknown instrument selects none and is told as an instrument named at the start
                    ((MainConsole)shell.Console).ProcessArguments(new[] { missing });
                    Until(() => shell.MessageBar.Contains("NoSuchLC"));
                    // Uri lowercases the host, so LabPC1 appears as labpc1 while the path keeps
                    // NoSuchLC as written.
                    Assert.Equal("The instrument instrument://labpc1/NoSuchLC was not found.", shell.MessageBar);
                    Assert.Null(shell.Console.SelectedInstrumentListItem);
                }
            }
            finally
            {
                // The folder and the files in it are removed even when the test fails.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void BackupIsOfferedForItemsNotForTheVaultAndRestoreRefusesFilesOfOtherTypes()
        {
            // A text file gives the restore a file of a type it must refuse.
            string file = Path.Combine(Path.GetTempPath(), "Shell.Tests." + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(file, "no backup");
            try
            {
                using (var shell = new Shell())
                {
                    shell.Open("chrom://localhost/Lab");
                    // The File menu's opening handler updates its items, so it runs before each
                    // Enabled check.
                    shell.Menu("OnFileMenuOpening");
                    // Export is disabled with the vault itself selected and enabled once a run is
                    // selected.
                    Assert.False(MenuItem(shell, "m_MenuItemExport").Enabled);
                    shell.Console.NavigateToItem(new Uri("chrom://localhost/Lab/Caffeine%20Assay/Run_1201"));
                    shell.Menu("OnFileMenuOpening");
                    Assert.True(MenuItem(shell, "m_MenuItemExport").Enabled);

                    string refusal = null;
                    bool stayed = false;
                    shell.WhenShown("DialogForm", form =>
                    {
                        // The message-box handler is registered inside the dialog handler, because
                        // the refusal appears only once Open is clicked.
                        shell.WhenShown("MessageBoxForm", box =>
                        {
                            refusal = MessageText(box);
                            box.Close();
                        });
                        FileDialogPart<ComboBox>(form, "fileNameComboBox").Text = file;
                        FileDialogPart<Button>(form, "openSaveButton").PerformClick();
                        // The dialog is still visible after the refusal; Cancel then closes it so
                        // OnRestore can return.
                        stayed = form.Visible;
                        FileDialogPart<Button>(form, "cancelButton").PerformClick();
                    });
                    shell.Menu("OnRestore");
                    shell.ThrowDriveErrors();
                    Assert.Contains(".txt can't be restored", refusal);
                    Assert.True(stayed);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ImportOfExternalDataStartsTheImporterOnTheFolderOfTheSelectedItem()
        {
            using (var shell = new Shell())
            {
                shell.Open("chrom://localhost/Lab/Caffeine%20Assay/Run_1201");
                shell.Menu("OnFileMenuOpening");
                Assert.True(MenuItem(shell, "m_MenuItemImportExternalData").Enabled);
                shell.Menu("OnImportExternalData");
                // the data importer (part 062) runs, waiting for its logon, with the folder and this console
                string arguments = "-destination chrom://localhost/Lab/Caffeine%20Assay -processid " + Process.GetCurrentProcess().Id;
                Process importer = null;
                // The loop assigns importer inside the condition, so it ends with the first
                // process whose command line matches, or with null after ten seconds.
                Until(() => (importer = Process.GetProcesses().FirstOrDefault(process => CommandLine(process).Contains(arguments))) != null);
                Assert.NotNull(importer);
                string commandLine = CommandLine(importer);
                // The importer is killed before the last assertion, so it never outlives the test
                // even when that assertion fails.
                importer.Kill();
                Assert.Contains("DataImporter.exe " + arguments, commandLine);
            }
        }

        private static string CommandLine(Process process)
        {
            try
            {
                // /proc/<pid>/cmdline holds the arguments separated by NUL characters; replacing
                // them gives one line, for example "a\0b\0" becomes "a b ".
                return File.ReadAllText("/proc/" + process.Id + "/cmdline").Replace('\0', ' ');
            }
            catch (IOException)
            {
                // A process that has ended or cannot be read yields an empty string, which never
                // matches.
                return string.Empty;
            }
        }

        [Fact]
        public void TheVaultStatusViewTellsAnUnreachableVaultAlsoInTheNextConsoleAndGivesWayOnceItAnswers()
        {
            // UserSettings is created before the shell and disposed after it, so the shell reads
            // and writes its settings only in the test's own folder.
            using (var settings = new UserSettings())
            using (var shell = new Shell())
            {
                shell.Open("chrom://localhost/Lab");
                IDataSource vault = shell.Console.SelectedDataItem.DataSource;
                // Exactly one XML database is expected in the vaults folder; Single throws
                // otherwise.
                string database = Directory.GetFiles(Path.Combine(Environment.GetEnvironmentVariable("DATA_VAULTS_FOLDER"), "Databases"), "*.xml").Single();
                // Renaming the database file makes the vault unreachable until it is moved back.
                File.Move(database, database + ".away");
                ShellForm next;
                try
                {
                    // The status check runs in the background, so the UI is pumped before the view
                    // is inspected.
                    shell.Console.CheckVaultStatus(vault);
                    Shell.PumpFor(300);
                    Assert.True(StatusView(shell.Form).Visible);
                    Assert.Contains("Lab is not available: ", StatusView(shell.Form).Controls[0].Text);
                    // Closing the window stores what it showed, which the next console then reads
                    // back.
                    shell.Form.Close();

                    // a new console, on the vault the last one showed, tells what is known of it
                    next = NextConsole();
                    Assert.Equal("chrom://localhost/Lab", next.ConsoleEnvironment.SelectedDataItem.Url.ToString());
                    Assert.True(StatusView(next).Visible);
                    Assert.Equal("The data vault Lab is not available.", StatusView(next).Controls[0].Text);
                }
                finally
                {
                    // The database is put back even when an assertion above fails.
                    File.Move(database + ".away", database);
                }
                // Now that the vault answers again, the status view gives way and the data view is
                // shown.
                next.ConsoleEnvironment.CheckVaultStatus(vault);
                Shell.PumpFor(300);
                Assert.False(StatusView(next).Visible);
                Assert.True(next.Controls.Find("DataView", true).Single().Visible);
                // The second window is not owned by the Shell helper, so the test disposes it.
                next.Dispose();
            }
        }

        private static Control StatusView(ShellForm form)
        {
            // The view is a private field of the console environment behind the window.
            return (Control)typeof(MainConsole).GetField("m_VaultStatusView", Private).GetValue(form.ConsoleEnvironment);
        }

        [Fact]
        public void TheWindowsBoundsNavigatorWidthAndCategoryComeBackInTheUsersNextConsole()
        {
            using (var settings = new UserSettings())
            using (var shell = new Shell())
            {
                shell.Open();
                // These bounds and the splitter distance are what the next console must bring
                // back.
                shell.Form.Bounds = new Rectangle(40, 30, 900, 700);
                ((SplitContainer)shell.Form.Controls.Find("m_SplitContainer", true).Single()).SplitterDistance = 300;
                shell.Form.Close();

                ShellForm next = NextConsole();
                Assert.Equal(new Rectangle(40, 30, 900, 700), next.Bounds);
                Assert.Equal(300, ((SplitContainer)next.Controls.Find("m_SplitContainer", true).Single()).SplitterDistance);
                Assert.Equal(ConsoleCategory.Data, next.ConsoleEnvironment.SelectedCategory);
                next.Dispose();
            }
        }

        [Fact]
        public void StoredBoundsOffTheScreenAreBroughtBackOntoItAtTheMinimumSize()
        {
            using (var settings = new UserSettings())
            using (var shell = new Shell())
            {
                shell.Open();
                // The window is placed far below the screen and smaller than the minimum size.
                shell.Form.Bounds = new Rectangle(-200, 5000, 100, 50);
                shell.Form.Close();

                ShellForm next = NextConsole();
                // The stored 100 × 50 grows to the minimum of 600 × 400, x moves from -200 to 0
                // and y from 5000 to 400 above the bottom of the virtual screen.
                Assert.Equal(new Rectangle(0, SystemInformation.VirtualScreen.Bottom - 400, 600, 400), next.Bounds);
                next.Dispose();
            }
        }

        private static ShellForm NextConsole()
        {
            // A fresh main window reads the stored settings; after a second of pumping it is
            // returned for the caller to dispose.
            ShellForm next = ShellForm.CreateMainWindow();
            next.Show();
            Shell.PumpFor(1000);
            return next;
        }

        private static ToolStripMenuItem MenuItem(Shell shell, string name)
        {
            // Menu items are private fields of ShellForm, found by name.
            return (ToolStripMenuItem)typeof(ShellForm).GetField(name, Private).GetValue(shell.Form);
        }

        /// <summary>Chooses <paramref name="path"/> in the next file dialog, as a user types it and confirms.</summary>
        private static void ChooseFile(Shell shell, string path)
        {
            shell.WhenShown("DialogForm", form =>
            {
                FileDialogPart<ComboBox>(form, "fileNameComboBox").Text = path;
                FileDialogPart<Button>(form, "openSaveButton").PerformClick();
            });
        }

        /// <summary>A control of Mono's file dialog, whose window shows it.</summary>
        private static T FileDialogPart<T>(Form form, string name)
        {
            // Mono's dialog window keeps its FileDialog in a private field named "owner", and the
            // controls are private fields of that FileDialog.
            object dialog = form.GetType().GetField("owner", Private).GetValue(form);
            return (T)typeof(FileDialog).GetField(name, Private).GetValue(dialog);
        }

        private static string MessageText(Form box)
        {
            // All string fields of the message box are joined, so a Contains check finds the
            // message wherever the form keeps it.
            return string.Join(" ", box.GetType().GetFields(Private).Where(field => field.FieldType == typeof(string)).Select(field => (string)field.GetValue(box)));
        }

        private static void Until(Func<bool> condition)
        {
            var clock = Stopwatch.StartNew();
            // Events are pumped in 50 ms slices until the condition holds or ten seconds pass; a
            // timeout returns silently, so callers assert afterwards.
            while (!condition() && clock.ElapsedMilliseconds < 10000)
            {
                Shell.PumpFor(50);
            }
        }

        /// <summary>The user settings of this test, in a folder of its own (where Mono keeps application data).</summary>
        private sealed class UserSettings : IDisposable
        {
            /// <summary>
            /// Each instance gets its own folder, so settings never carry over between tests.
            /// </summary>
            private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "Shell.Tests." + Guid.NewGuid().ToString("N"));

            public UserSettings()
            {
                // Pointing XDG_CONFIG_HOME at the folder keeps the test's settings out of the real
                // user's.
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_Folder);
            }

            public void Dispose()
            {
                // The variable is cleared first, and the folder is deleted only if the console
                // actually wrote settings there.
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
                if (Directory.Exists(m_Folder))
                {
                    Directory.Delete(m_Folder, true);
                }
            }
        }
    }
}
