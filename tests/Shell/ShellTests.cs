using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Mivotor.Torrerix.Common.InjectionQuery;
using Mivotor.Torrerix.Common.UserManagement.Logon;
using Mivotor.Torrerix.ConsoleFramework;
using Mivotor.Torrerix.Data;
using Syncfusion.Windows.Forms.Tools;
using Xunit;

namespace Shell.Tests
{
    [CollectionDefinition("Shell", DisableParallelization = true)]
    public class ShellCollection
    {
    }

    /// <summary>
    /// The main client (031): its start, which stops at the licence check (the licence stand-in refuses), and
    /// its console's jobs, tried behind the check as its start creates the console after a granted licence.
    /// </summary>
    [Collection("Shell")]
    public class ShellTests
    {
        [Fact]
        public void TheStartLogsOnAndStopsAtTheLicenceCheckWithItsMessage()
        {
            using (var shell = new Shell())
            {
                string message = null;
                Shell.Main(() =>
                {
                    shell.WhenShown("LogonForm", logon =>
                    {
                        Shell.Find<TextBox>(logon, "textBoxUserName").Text = "admin";
                        Shell.Find<TextBox>(logon, "textBoxPassword").Text = "admin";
                        Shell.Find<Button>(logon, "buttonLogOn").PerformClick();
                    });
                    shell.WhenShown("LicensesNotGrantedForm", dialog =>
                    {
                        message = Shell.Find<Label>(dialog, "m_LabelMessage").Text;
                        Shell.Find<Button>(dialog, "m_ButtonOK").PerformClick();
                    });
                });
                shell.ThrowDriveErrors();
                Assert.Contains("License not granted", message);
                Assert.False(LogonData.IsLoggedOn);
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), form => form is Mivotor.Torrerix.Shell.ShellForm);
            }
        }

        [Fact]
        public void TheConsoleOpensWithTheCategoriesTheGrantedLicencesAllow()
        {
            using (var shell = new Shell())
            {
                shell.Open();
                GroupBar bar = ((Mivotor.Torrerix.Shell.MainConsole)shell.Console).GroupBarControl;
                string[] categories = bar.GroupBarItems.Cast<GroupBarItem>().Select(item => item.Text).ToArray();
                // without the instrument-operation licence, the code adds neither instruments nor eWorkflows
                Assert.Contains("Data", categories);
                Assert.DoesNotContain("Instruments", categories);
                Assert.Equal(ConsoleCategory.DataConsole, shell.Console.SelectedCategory);
            }
        }

        [Fact]
        public void AnItemNamedOnTheCommandLineIsSelectedAndAnUnknownOneIsReported()
        {
            using (var shell = new Shell())
            {
                shell.Open("chrom://localhost/Lab/Caffeine%20Assay/Run_1201");
                Assert.Equal("chrom://localhost/Lab/Caffeine Assay/Run_1201", shell.SelectedUrl);
                ((Mivotor.Torrerix.Shell.MainConsole)shell.Console).ProcessArguments(new[] { "chrom://localhost/Lab/Caffeine%20Assay/Run_1299" });
                Shell.PumpFor(500);
                Assert.Contains("Run_1299", shell.MessageBar);
            }
        }

        [Fact]
        public void AHandedOnCommandLineIsIgnoredWithoutAValidLicenceAndOnlyALockRequestOfAStrongerLogonLocks()
        {
            using (var shell = new Shell())
            {
                shell.Open("chrom://localhost/Lab");
                Type redirector = Shell.Program.GetType("Mivotor.Torrerix.Shell.CommandLineRedirector");
                // what a second start sends to the running console (WM_COPYDATA to its registered window; this
                // process stands for the console's, since a start hands on only to other processes)
                var send = redirector.GetMethod("SendCommandLine", new[] { typeof(string[]), typeof(int) });
                int console = System.Diagnostics.Process.GetCurrentProcess().Id;
                send.Invoke(null, new object[] { new[] { "chrom://localhost/Lab/Caffeine%20Assay/Run_1201" }, console });
                Shell.PumpFor(1000);
                // the running console opens a handed-on item only while its licence is valid: the licence server refuses
                Assert.Equal("chrom://localhost/Lab", shell.SelectedUrl);

                // what a console logged on as another user sends to the others: one of a weaker logon (user IDs
                // compared ordinally, "aaron" before "admin") leaves this one open, one of a stronger logon locks it
                bool locked = false;
                shell.WhenShown("UnlockClientForm", dialog =>
                {
                    locked = true;
                    Shell.Find<TextBox>(dialog, "textBoxPassword").Text = "admin";
                    Shell.Find<Button>(dialog, "buttonUnlock").PerformClick();
                });
                string lockId = (string)Shell.Controller.GetType().GetField("LockClientsCommandLineId", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
                send.Invoke(null, new object[] { new[] { lockId, "aaron", string.Empty, string.Empty }, console });
                Shell.PumpFor(1000);
                shell.ThrowDriveErrors();
                Assert.False(locked);
                send.Invoke(null, new object[] { new[] { lockId, "operator", string.Empty, string.Empty }, console });
                Shell.PumpFor(1000);
                shell.ThrowDriveErrors();
                Assert.True(locked);
            }
        }

        [Fact]
        public void ANewFolderIsNamedInPlaceAndRenameUndoRedoAndDeleteActOnIt()
        {
            using (var shell = new Shell())
            {
                shell.Open("chrom://localhost/Lab/Caffeine%20Assay");
                shell.Menu("OnNewFolder");
                Assert.Equal("chrom://localhost/Lab/Caffeine Assay/New Folder", shell.SelectedUrl);
                shell.TypeLabel("Solvents");
                Assert.Equal("chrom://localhost/Lab/Caffeine Assay/Solvents", shell.SelectedUrl);
                shell.Menu("OnUndo");
                Assert.Equal("chrom://localhost/Lab/Caffeine Assay/New Folder", shell.SelectedUrl);
                shell.Menu("OnRedo");
                Assert.Equal("chrom://localhost/Lab/Caffeine Assay/Solvents", shell.SelectedUrl);
                shell.Menu("OnDelete");
                Assert.True(ItemCache.TryExists(new Uri("chrom://localhost/Lab/Recycle%20Bin/Solvents")));
                Assert.False(ItemCache.TryExists(new Uri("chrom://localhost/Lab/Caffeine%20Assay/Solvents")));
                shell.Menu("OnUndo");
                Assert.True(ItemCache.TryExists(new Uri("chrom://localhost/Lab/Caffeine%20Assay/Solvents")));
            }
        }

        [Fact]
        public void NewSequenceWarnsWithoutTheInstrumentLicenceAndItsWizardCreatesTheSequenceBehindTheCheck()
        {
            using (var shell = new Shell())
            {
                shell.Open("chrom://localhost/Lab/Caffeine%20Assay");
                string warning = null;
                shell.WhenShown("MessageBoxForm", box =>
                {
                    warning = string.Join(" ", box.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .Where(field => field.FieldType == typeof(string)).Select(field => (string)field.GetValue(box)));
                    box.DialogResult = DialogResult.OK;
                    box.Close();
                });
                shell.Menu("OnNewSequence");
                Shell.PumpFor(500);
                Assert.Contains("licen", warning, StringComparison.OrdinalIgnoreCase);
                Assert.Equal("chrom://localhost/Lab/Caffeine Assay", shell.SelectedUrl);

                shell.WhenShown("SequenceWizard", wizard =>
                {
                    ((dynamic)wizard).ItemName = "Run_1300";
                    ((dynamic)wizard).Finish();
                });
                // the console's own creation of a sequence, which its feature runs after the same licence check
                typeof(Mivotor.Torrerix.Shell.MainConsole).GetMethod("CreateSequence", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(shell.Console, null);
                Shell.PumpFor(500);
                shell.ThrowDriveErrors();
                Assert.Equal("chrom://localhost/Lab/Caffeine Assay/Run_1300", shell.SelectedUrl);
                Assert.Equal(ItemTypeId.Sequence, ItemCache.GetItemTypeFromUri(new Uri("chrom://localhost/Lab/Caffeine%20Assay/Run_1300")).ItemTypeId);
            }
        }

        [Fact]
        public void TheNewCommandsOfTheDataTreeCreateTheirItemInTheSelectedFolderAndShowIt()
        {
            using (var shell = new Shell())
            {
                shell.Open("chrom://localhost/Lab/Caffeine%20Assay");
                typeof(Mivotor.Torrerix.Shell.ShellForm).GetMethod("OnCreateMenuOpening", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(shell.Form, new object[] { null, new System.ComponentModel.CancelEventArgs() });
                Assert.True(((ToolStripMenuItem)typeof(Mivotor.Torrerix.Shell.ShellForm).GetField("m_MenuItemNewSpectralLibrary", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(shell.Form)).Enabled);
                var news = new[]
                {
                    Tuple.Create("OnNewSpectralLibrary", "Library 1", ItemTypeId.SpectraLibrary),
                    Tuple.Create("OnNewViewSettings", "Layout 1", ItemTypeId.DataPresentationLayout),
                    Tuple.Create("OnNewInjectionQuery", "Query 1", ItemTypeId.InjectionQuery),
                    Tuple.Create("OnNewInstrumentAuditTrailsQuery", "Audit 1", ItemTypeId.InjectionQuery),
                };
                foreach (var create in news)
                {
                    shell.Console.NavigateToItem(new Uri("chrom://localhost/Lab/Caffeine%20Assay"));
                    shell.WhenShown("CreateItemWizardForm", dialog =>
                    {
                        ((dynamic)dialog).ItemName = create.Item2;
                        ((dynamic)dialog).Finish();
                    });
                    shell.Menu(create.Item1);
                    shell.ThrowDriveErrors();
                    Assert.Equal("chrom://localhost/Lab/Caffeine Assay/" + create.Item2, shell.SelectedUrl);
                    Assert.Equal(create.Item2, Shell.Find<TreeView>(shell.Form, "DataTreeView").SelectedNode.Text);
                    Assert.Equal(create.Item3, ItemCache.GetItemTypeFromUri(shell.Console.SelectedDataItem.Url).ItemTypeId);
                }
                // the kind of query is kept with it
                ItemCache console = ItemCache.Current;
                try
                {
                    ItemCache.Current = new ItemCache();
                    Assert.Equal(RuleType.InstrumentAuditTrailsQuery, ItemCache.GetItem<IInjectionQueryDataItem>(new Uri("chrom://localhost/Lab/Caffeine%20Assay/Audit%201")).RuleType);
                    ItemCache.Current.Dispose();
                }
                finally
                {
                    ItemCache.Current = console;
                }
            }
        }

        [Fact]
        public void NewEworkflowWarnsWithoutTheInstrumentLicenceAndBehindTheCheckCreatesItInTheSelectedFolderAndOpensIt()
        {
            using (var shell = new Shell())
            {
                shell.Open("chrom://localhost/Lab/Caffeine%20Assay");
                string warning = null;
                shell.WhenShown("MessageBoxForm", box =>
                {
                    warning = string.Join(" ", box.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                        .Where(field => field.FieldType == typeof(string)).Select(field => (string)field.GetValue(box)));
                    box.DialogResult = DialogResult.OK;
                    box.Close();
                });
                shell.Menu("OnNewEworkflow");
                Shell.PumpFor(500);
                Assert.Contains("licen", warning, StringComparison.OrdinalIgnoreCase);

                // behind the check: the eWorkflows category the console adds with the licence, and the menu's feature
                shell.AddInstrumentCategories();
                shell.WhenShown("CreateItemWizardForm", dialog =>
                {
                    ((dynamic)dialog).ItemName = "Assay Workflow";
                    ((dynamic)dialog).Finish();
                });
                typeof(Mivotor.Torrerix.Shell.ShellForm).GetMethod("InvokeConsoleObjectFeature", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(shell.Form, new object[] { ConsoleCategory.EworkflowsConsole, ConsoleObjectId.EworkflowEditor, ConsoleFeatures.NewEworkflow, new object[0] });
                Shell.PumpFor(500);
                shell.ThrowDriveErrors();
                Assert.Equal(ItemTypeId.Procedure, ItemCache.GetItemTypeFromUri(new Uri("chrom://localhost/Lab/Caffeine%20Assay/Assay%20Workflow")).ItemTypeId);
                Assert.Equal("Assay Workflow", shell.Console.SelectedEworkflow.Name);
                Assert.Contains(shell.Console.SelectedEworkflow, ((ListBox)shell.Console.GetConsoleObject(ConsoleObjectId.EworkflowNavigator).Control).Items.Cast<object>());
            }
        }

        [Fact]
        public void TheLockedClientRefusesAWrongPasswordAndUnlocksWithTheUsersOwn()
        {
            using (var shell = new Shell())
            {
                shell.Open();
                string refusal = null;
                bool lockedMeanwhile = false;
                shell.WhenShown("UnlockClientForm", dialog =>
                {
                    lockedMeanwhile = (bool)Shell.Controller.GetType().GetProperty("ClientLocked", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Shell.Controller);
                    Shell.Find<TextBox>(dialog, "textBoxPassword").Text = "wrong";
                    Shell.Find<Button>(dialog, "buttonUnlock").PerformClick();
                    refusal = Shell.Find<Label>(dialog, "labelError").Text;
                    Shell.Find<TextBox>(dialog, "textBoxPassword").Text = "admin";
                    Shell.Find<Button>(dialog, "buttonUnlock").PerformClick();
                });
                shell.Menu("OnLockClient");
                shell.ThrowDriveErrors();
                Assert.True(lockedMeanwhile);
                Assert.False(string.IsNullOrEmpty(refusal));
                Assert.False((bool)Shell.Controller.GetType().GetProperty("ClientLocked", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Shell.Controller));
                Assert.True(LogonData.IsLoggedOn);
            }
        }

        [Fact]
        public void AnUnattendedJobRunsTheCommandOfAnInstalledAddInOnItsItemUnderTheLogonOfItsToken()
        {
            using (var shell = new Shell())
            {
                // the add-in (tests/Shell/ToolsAddin) in a folder of its own below the client's add-in folder
                string folder = Path.Combine(Shell.AddinFolder, "Shell.Tests." + System.Diagnostics.Process.GetCurrentProcess().Id);
                Directory.CreateDirectory(folder);
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Shell.ToolsAddin.dll"), Path.Combine(folder, "Shell.ToolsAddin.dll"), true);
                try
                {
                    shell.LogOnAs("operator");
                    Guid session = LogonData.GlobalLogonUserData.SessionId;
                    int forms = Application.OpenForms.Count;
                    Shell.Main(() => { }, "/command:Count Items", "/item:chrom://localhost/Lab/Caffeine%20Assay/Run_1201", "/token:" + Guid.NewGuid());
                    Shell.Main(() => { }, "/command:No Such Command", "/item:chrom://localhost/Lab/Caffeine%20Assay/Run_1201");
                    // (in this process the job's logon takes the place of the test's, which ends the session)
                    Shell.Main(() => { }, "/command:Count Items", "/item:chrom://localhost/Lab/Caffeine%20Assay/Run_1201", "/token:" + session);

                    var items = (List<string>)AppDomain.CurrentDomain.GetAssemblies().Single(assembly => assembly.GetName().Name == "Shell.ToolsAddin")
                        .GetType("Shell.ToolsAddin.CountItems").GetField("Items").GetValue(null);
                    Assert.Equal(new[] { "operator chrom://localhost/Lab/Caffeine Assay/Run_1201" }, items);
                    Assert.Equal(forms, Application.OpenForms.Count);
                }
                finally
                {
                    Directory.Delete(folder, true);
                }
            }
        }
    }
}
