using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Brimerel.DataImport.Utilities;
using Brimerel.DataImport.Utilities.ImportService;
using Brimerel.DataImporter;
using Mivotor.Torrerix.Common.UserManagement.Logon;
using Mivotor.Torrerix.Data;
using Xunit;

namespace DataImporter.Tests
{
    public class ImporterTests
    {
        private const string Points = "0,0\n0.5,2\n1,40\n1.5,3\n2,0\n";

        [Fact]
        public void AFileGivenWithADestinationIsImportedThroughAHelperProcessIntoTheVault()
        {
            using (var importer = new Importer())
            {
                string file = importer.WriteFile("run1.csv", Points);
                string[] plugins = null;
                Importer.Main(() =>
                {
                    importer.LogOnAsAdmin();
                    importer.WhenShown("ImportForm", form =>
                    {
                        plugins = ((IEnumerable<IImportPluginInfo>)Importer.Field(form, "m_ImportPlugins")).Select(plugin => plugin.Name).ToArray();
                        importer.WhenShown("ProgressDialog", progress =>
                        {
                            var worker = (BackgroundWorker)Importer.Field(progress, "m_BackgroundWorker");
                            Importer.PumpUntil(() => !worker.IsBusy);
                            // the offer to retry failed tasks (another copy of the plug-in, installed elsewhere, imports the file again) is declined
                            importer.WhenShown("MessageBoxForm", box => box.DialogResult = DialogResult.No);
                            Importer.Find<Button>(progress, "buttonMain").PerformClick();
                        });
                        Importer.Find<Button>(form, "buttonImport").PerformClick();
                        importer.WhenShown("ImportForm", again => { throw new Exception("the import form shows again"); });
                    });
                }, "-destination", "chrom://localhost/Lab/Imports", file);
                importer.ThrowDriveErrors();

                Assert.True(plugins != null, "no import form; exit code " + Environment.ExitCode);
                Assert.Contains(Importer.PluginName, plugins);
                Importer.InNewCache(() =>
                {
                    var sequence = Importer.Item<ISequence>("Lab/Imports/run1");
                    Assert.NotNull(sequence);
                    Assert.StartsWith("Imported " + Importer.PluginName + " from ", sequence.Title);
                    Assert.Equal(new[] { "Import Log.txt" }, sequence.AssociatedFiles.Select(log => log.Name));
                    ISignal signal = ((IParentItem)sequence.Injections.Single()).Children.OfType<ISignal>().Single();
                    Assert.Equal("UV_VIS_1", signal.Name);
                    Assert.Equal("Peak 1", signal.Chromatogram.Peaks.Single().Name);
                });
            }
        }

        [Fact]
        public void TheHelperProcessRunsATaskOfItsParentServiceAndReportsItsProgressAndMessages()
        {
            using (var importer = new Importer())
            {
                importer.Open();
                var run = Run(importer.WriteFile("run2.csv", Points), "chrom://localhost/Lab");

                Assert.Equal(new[] { TaskState.Scheduled, TaskState.Started, TaskState.Completed }, run.States.ToArray());
                Assert.Equal(new[] { 50, 100 }, run.Progress);
                Assert.Contains("Info: 5 points read from run2.csv", run.Messages);
                Assert.Contains("Info: Imported chrom://localhost/Lab/run2", run.Messages);
                Assert.Equal(new Uri("chrom://localhost/Lab/run2"), run.Worker.LastSuccessfulSequence);
                Importer.InNewCache(() => Assert.NotNull(Importer.Item<ISequence>("Lab/run2")));
            }
        }

        [Fact]
        public void AFailingImportIsReportedAsAnErrorOfItsTask()
        {
            using (var importer = new Importer())
            {
                importer.Open();
                var run = Run(importer.WriteFile("bad.csv", "0,0\nnot a number,1\n"), "chrom://localhost/Lab");

                Assert.Equal(TaskState.CompletedWithErrors, run.States.Last());
                Assert.Contains(run.Messages, message => message.StartsWith("Error: ", StringComparison.Ordinal));
                Assert.Null(run.Worker.LastSuccessfulSequence);
                Importer.InNewCache(() => Assert.Null(Importer.Item<ISequence>("Lab/bad")));
            }
        }

        [Fact]
        public void ThePluginBaseCreatesTheDestinationAndNamesAnImportUniquelyWithItsLog()
        {
            using (var importer = new Importer())
            {
                importer.Open();
                string file = importer.WriteFile("run3.csv", Points);
                IImportPluginInfo info = new ImportAddinManager().GetImportPlugins().First(plugin => plugin.Name == Importer.PluginName);
                var events = new List<ImportEventArgs>();
                EventHandler<ImportEventArgs> listen = (sender, e) => events.Add(e);
                ImportHelper.ImportEvent += listen;
                try
                {
                    Uri[] results = Enumerable.Range(0, 2).Select(i =>
                    {
                        using (var scope = new CacheTransactionScope())
                        {
                            List<ImportPluginResult> result = info.Instance.Import(info.Instance.CreateImportTask(info, new Uri("chrom://localhost/Lab/New%20Folder/Sub"), file));
                            scope.Complete();
                            return result.Single().Uri;
                        }
                    }).ToArray();

                    Assert.Equal(new[] { new Uri("chrom://localhost/Lab/New%20Folder/Sub/run3"), new Uri("chrom://localhost/Lab/New%20Folder/Sub/run3_1") }, results);
                    ImportEventArgs rename = events.Single(e => e.EventType == ImportEventType.Error);
                    Assert.Equal("'run3' was renamed to 'run3_1': the destination holds an item of that name already.", rename.Message);
                    Importer.InNewCache(() =>
                    {
                        string log = System.Text.Encoding.UTF8.GetString(Importer.Item<ISequence>("Lab/New Folder/Sub/run3_1").AssociatedFiles.Single().GetData());
                        Assert.Contains("Error: " + rename.Message, log);
                    });
                }
                finally
                {
                    ImportHelper.ImportEvent -= listen;
                }
            }
        }

        [Fact]
        public void ItemsStoredInACacheTransactionStayOnlyWhenItCompletes()
        {
            using (var importer = new Importer())
            {
                importer.Open();
                var vault = ItemCache.GetItem<IItemContainer>(new Uri("chrom://localhost/Lab"));
                using (new CacheTransactionScope())
                {
                    ((IItemContainer)vault.CreateItem(ItemTypeId.Folder, "Dropped")).CreateItem(ItemTypeId.Sequence, "Seq");
                }
                using (var scope = new CacheTransactionScope())
                {
                    vault.CreateItem(ItemTypeId.Folder, "Kept");
                    scope.Complete();
                }

                Importer.InNewCache(() => Assert.Equal(new[] { "Kept" }, ItemCache.GetItem<IParentItem>(new Uri("chrom://localhost/Lab")).Children.Select(item => item.Name)));
            }
        }

        [Fact]
        public void TheCommandLinesOfTheConsoleAndOfTheHelperProcessAreRead()
        {
            ImportArguments console = ImportArguments.Parse(new[] { "-destination", "chrom://localhost/Lab/Caffeine%20Assay", "-processid", "4711", "/data/a.csv", "/data/b.csv" });
            Assert.Equal(new Uri("chrom://localhost/Lab/Caffeine%20Assay"), console.Destination);
            Assert.Equal(4711, console.ProcessId);
            Assert.Equal(new[] { "/data/a.csv", "/data/b.csv" }, console.Files);
            Assert.Equal(Guid.Empty, console.Guid);

            Guid task = Guid.NewGuid(), endpoint = Guid.NewGuid();
            ImportArguments helper = ImportArguments.Parse(new[] { "-guid", task.ToString(), "-endpoint", endpoint.ToString() });
            Assert.Null(helper.Destination);
            Assert.Equal(task, helper.Guid);
            Assert.Equal(endpoint, helper.EndPoint);

            Assert.Throws<ArgumentException>(() => ImportArguments.Parse(new[] { "-dest", "chrom://localhost/Lab" }));
            Assert.Throws<ArgumentException>(() => ImportArguments.Parse(new[] { "-destination" }));
        }

        [Fact]
        public void AHelperGoesOnInTheLogonSessionOfItsParentOnlyWhileItLasts()
        {
            using (var importer = new Importer())
            {
                importer.Open();
                string[] session = { "-session", LogonData.GlobalLogonUserData.SessionId.ToString() };
                Assert.Equal("admin", ImportArguments.Parse(session).LogonUserData.User.Name);
                Assert.Null(ImportArguments.Parse(new[] { "-session", Guid.NewGuid().ToString() }).LogonUserData);
                LogonData.DoLogoff();
                Assert.Null(ImportArguments.Parse(session).LogonUserData);
            }
        }

        [Fact]
        public void TheTransactionCommentNamesThePluginAndShortensAPathToItsLimit()
        {
            using (var importer = new Importer())
            {
                importer.Open();
                IImportPluginInfo info = new ImportAddinManager().GetImportPlugins().First(plugin => plugin.Name == Importer.PluginName);
                MethodInfo getComment = Importer.Program.GetType("Brimerel.DataImporter.DataImporterApplication").GetMethod("GetComment", BindingFlags.Static | BindingFlags.NonPublic);
                Uri destination = new Uri("chrom://localhost/Lab");
                string longPath = "/data/" + string.Join("/", Enumerable.Repeat("a rather long folder name", 12)) + "/run9.csv";

                var single = (string)getComment.Invoke(null, new object[] { info.Instance.CreateImportTask(info, destination, longPath) });
                Assert.StartsWith("Imported " + Importer.PluginName + " from /data/", single);
                Assert.EndsWith("/run9.csv", single);
                Assert.Contains("...", single);
                Assert.True(single.Length <= TransactionHelper.MaxTransactionCommentLength);

                var files = new[] { "/data/one/a.csv", "/data/one/b.csv", "/data/two/c.csv" };
                Assert.Equal("Imported " + Importer.PluginName + " from 2 files from /data/one, 1 files from /two",
                    (string)getComment.Invoke(null, new object[] { info.Instance.CreateImportTask(info, destination, files, "abc") }));
            }
        }

        [Fact]
        public void AnEWorkflowIsNamedUniquelyInTheDataVaultItGoesTo()
        {
            using (var importer = new Importer())
            {
                importer.Open();
                ItemCache.GetItem<IItemContainer>(new Uri("chrom://localhost/Lab")).CreateItem(ItemTypeId.Procedure, "Assay");
                var plugin = new ItemPlugin { Make = () => new Procedure("Assay") };
                using (var scope = new CacheTransactionScope())
                {
                    Assert.Equal(new Uri("chrom://localhost/Lab/Assay_1"), plugin.Import(new WorkflowTask(new Uri("chrom://localhost/Lab/Sub"), "Assay")).Single().Uri);
                    scope.Complete();
                }
            }
        }

        [Fact]
        public void APluginWithItsOwnTransactionLeavesTheServerFlagOffWhenItsImportFails()
        {
            using (var importer = new Importer())
            {
                importer.Open();
                var plugin = new ItemPlugin { OwnTransaction = true, Make = () => new Sequence() };
                Assert.ThrowsAny<Exception>(() => plugin.Import(new WorkflowTask(new Uri("chrom://localhost/Lab"), "")));
                Assert.False(ItemCache.IsServer);
            }
        }

        /// <summary>A plug-in whose import gives the item that <see cref="Make"/> makes.</summary>
        private sealed class ItemPlugin : ImportPluginBase
        {
            public Func<IDataItem> Make;
            public bool OwnTransaction;

            public override bool RequiresTransactionWrapper
            {
                get { return !OwnTransaction; }
            }

            protected override IDataItem Import(IEnumerable<string> sources, IParentItem parent, out bool requiresLock)
            {
                requiresLock = false;
                return Make();
            }
        }

        /// <summary>A task (of an eWorkflow's kind) that names the item it makes <c>name</c>.</summary>
        private sealed class WorkflowTask : WorkflowImportTask
        {
            public WorkflowTask(Uri destination, string name)
            {
                m_Destination = destination;
                Name = name;
            }

            public override string Name { get; set; }

            public override IImportPluginInfo Plugin
            {
                get { return null; }
            }
        }

        private sealed class WorkerRun
        {
            public ServiceBackgroundWorker Worker;
            public readonly List<TaskState> States = new List<TaskState>();
            public readonly List<int> Progress = new List<int>();
            public readonly List<string> Messages = new List<string>();
        }

        /// <summary>Runs the import of <paramref name="file"/> into <paramref name="destination"/> in a helper process, as the importer's progress dialog does.</summary>
        private static WorkerRun Run(string file, string destination)
        {
            IImportPluginInfo info = new ImportAddinManager().GetImportPlugins().First(plugin => plugin.Name == Importer.PluginName);
            ImportTask task = info.Instance.CreateImportTask(info, new Uri(destination), file);
            var run = new WorkerRun { Worker = new ServiceBackgroundWorker(new ReadOnlyCollection<ImportTask>(new[] { task })) };
            bool done = false;
            run.Worker.TaskStateChanged += (sender, e) => { lock (run) { run.States.Add(e.State); } };
            run.Worker.ProgressChanged += (sender, e) => { lock (run) { run.Progress.Add(e.ProgressPercentage); } };
            run.Worker.LogEventReceived += (sender, e) => { lock (run) { run.Messages.Add(e.Severity + ": " + e.Message); } };
            run.Worker.RunWorkerCompleted += (sender, e) => done = true;
            // the worker's events come on pool threads (no window of this thread handles them)
            SynchronizationContext context = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            run.Worker.RunWorkerAsync();
            SynchronizationContext.SetSynchronizationContext(context);
            Importer.PumpUntil(() => done);
            Assert.True(done, "the import did not end in 60 s: " + string.Join(", ", run.States) + "; " + string.Join(" | ", run.Messages));
            return run;
        }
    }
}
