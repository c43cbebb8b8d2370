/*
 * Drives the importer's windows in-process. Each test builds real forms on one shared window
 * thread, works on files in the temporary folder of an Importer, and checks which files become
 * import tasks, what a folder search finds, how grouped folders are named and where the folder
 * dialog opens. The fixture registers its own add-in manager in a service locator scope, so the
 * forms find the plug-in through it. Forms.WhenShown scripts modal dialogs by clicking their
 * buttons as they appear. Every test body runs through WindowThread.Run, so an exception on the
 * window thread fails the test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Brimerel.DataImport.Utilities;
using Brimerel.DataImporter;
using Brimerel.DataImporter.ImportUI;
using Brimerel.DataImporter.Properties;
using Mivotor.Torrerix.Common;
using Mono.Addins;
using Xunit;

namespace DataImporter.Tests
{
    /// <summary>
    /// The import list and the folder search as the program runs them: the add-in manager of an add-in
    /// folder holding the ".csv" plug-in, registered in the service locator as RunServer's process does.
    /// </summary>
    public class ImportFormTests : IDisposable
    {
        private readonly Importer m_Importer = new Importer();
        private readonly ServiceLocatorScope m_Scope;
        private readonly ImportAddinManager m_Manager = new ImportAddinManager();

        public ImportFormTests()
        {
            // xUnit creates a fresh instance for each test, so each test gets its own manager and
            // scope, and Dispose removes the scope again.
            m_Scope = new ServiceLocatorScope(new ServiceSetup(reg => reg.RegisterSingleton<ImportAddinManager>(m_Manager)));
        }

        public void Dispose()
        {
            // The scope is released before the importer, the reverse of the order in which they
            // were created.
            m_Scope.Dispose();
            m_Importer.Dispose();
        }

        private string MakeFile(string relativePath)
        {
            string path = Path.Combine(m_Importer.Folder, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // These tests only list files by name and extension, so every file holds the same
            // short text.
            File.WriteAllText(path, "data");
            return path;
        }

        [Fact]
        public void TheImportListTakesTheFilesOfThePlugInsExtensionsAndMakesOneTaskEach()
        {
            WindowThread.Run(() =>
            {
                var destination = new Uri("chrom://localhost/Lab/Data");
                string first = MakeFile("run1.csv"), second = MakeFile("RUN2.CSV"), other = MakeFile("notes.txt");
                using (var form = new ImportForm(destination, new[] { second, other, first }))
                {
                    form.ProcessNodes();

                    // run1.csv must come before RUN2.CSV although it was passed after it,
                    // notes.txt is dropped and the upper-case extension still counts; Distinct
                    // folds repeated sources into one.
                    Assert.Equal(new[] { first, second }, form.Tasks.Select(task => task.Sources.Single()).Distinct().ToArray());
                    Assert.All(form.Tasks, task => Assert.Equal(destination, task.Destination));
                    // Task names are the file names without extension, with their case kept.
                    Assert.Equal(new[] { "run1", "RUN2" }, form.Tasks.Select(task => task.Name).Distinct().ToArray());
                }
            });
        }

        [Fact]
        public void TheFolderSearchFindsThePlugInsFilesInSubfoldersAndNoLongerExtensions()
        {
            WindowThread.Run(() =>
            {
                string top = MakeFile(@"scan/a.csv"), deep = MakeFile(@"scan/sub/b.csv");
                // c.csvx starts with the plug-in's extension but is not it, so it must stay out of
                // both searches.
                MakeFile(@"scan/c.csvx");
                MakeFile(@"scan/d.txt");
                IImportPluginInfo plugin = m_Manager.GetImportPlugins().First(known => known.Name == Importer.PluginName);
                using (var form = new FileSearchForm(new DirectoryInfo(Path.Combine(m_Importer.Folder, "scan")), new[] { plugin }, 1, 2, true))
                {
                    Assert.Equal(DialogResult.OK, form.ShowDialog());

                    // Ordering by length puts scan/a.csv before scan/sub/b.csv, whatever order the
                    // search found them in.
                    Assert.Equal(new[] { top, deep }, form.Files.Single().Value.OrderBy(path => path.Length).ToArray());
                }
                using (var form = new FileSearchForm(new DirectoryInfo(Path.Combine(m_Importer.Folder, "scan")), new[] { plugin }, 1, 2, false))
                {
                    Assert.Equal(DialogResult.OK, form.ShowDialog());

                    // With the last argument false, the subfolder file is no longer found.
                    Assert.Equal(new[] { top }, form.Files.Single().Value.ToArray());
                }
            });
        }

        [Fact]
        public void SequencesArrangedFromFoldersOfOneNameGetUniqueNames()
        {
            WindowThread.Run(() =>
            {
                IImportPluginInfo plugin = m_Manager.GetImportPlugins().First(known => known.Name == Importer.PluginName);
                // Three groups whose files each sit in a folder named Run, under x, y and z.
                var groups = new[]
                {
                    new KeyValuePair<string, IEnumerable<FileInfo>>(null, new[] { new FileInfo(MakeFile(@"x/Run/a.csv")) }),
                    new KeyValuePair<string, IEnumerable<FileInfo>>(null, new[] { new FileInfo(MakeFile(@"y/Run/b.csv")) }),
                    new KeyValuePair<string, IEnumerable<FileInfo>>(null, new[] { new FileInfo(MakeFile(@"z/Run/c.csv")) }),
                };
                using (var search = new FileSearchForm(0, 2, groups, plugin))
                {
                    Assert.Equal(DialogResult.OK, search.ShowDialog());
                    Exception failure = null;
                    // Registered before ShowDialog because the dialog blocks until OK is clicked;
                    // an exception in the handler is kept in failure and checked once the dialog
                    // has closed.
                    Forms.WhenShown("SequenceArrangementDialog", form => ((Button)form.Controls.Find("buttonOK", true).Single()).PerformClick(), e => failure = e);
                    using (SequenceArrangementDialog dialog = search.SequenceArrangementDialog)
                    {
                        Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                        Assert.Null(failure);

                        // The first group keeps the folder name, later ones get _1 and _2 in group
                        // order, and the second holds b.csv.
                        Assert.Equal(new[] { "Run", "Run_1", "Run_2" }, dialog.Result.Select(pair => pair.Key).ToArray());
                        Assert.Equal("b.csv", dialog.Result.ElementAt(1).Value.Single().Name);
                    }
                }
            });
        }

        [Fact]
        public void AFolderIsAddedFromWhereTheLastOneWasAndIsKeptForTheNextRun()
        {
            WindowThread.Run(() =>
            {
                string folder = Path.GetDirectoryName(MakeFile(@"batch/a.csv"));
                // Preset so the folder dialog opens here; clicking OK without choosing must then
                // add batch.
                Settings.Default.LastOpenedFolder = folder;
                using (var form = new ImportForm(new Uri("chrom://localhost/Lab"), new string[0]))
                {
                    Exception failure = null;
                    Forms.WhenShown("DialogForm", dialog => dialog.Controls.OfType<Button>().Single(button => button.Text == "OK").PerformClick(), e => failure = e);
                    form.Show();
                    ((ToolStrip)form.Controls.Find("toolStrip", true).Single()).Items["folderToolStripMenuItem"].PerformClick();
                    Assert.Null(failure);

                    Assert.Equal("batch", form.Nodes.OfType<FolderNode>().Single().Text);
                }
                // Reload rereads the stored settings, so the check proves the folder was saved and
                // not only held in memory.
                Settings.Default.Reload();
                Assert.Equal(folder, Settings.Default.LastOpenedFolder);
            });
        }
    }

    /// <summary>
    /// The one thread of a test run that opens windows: Mono's WinForms hangs when windows open on another thread
    /// after the first thread that ran a message loop has ended. Runs each action there and hands back its failure.
    /// </summary>
    internal static class WindowThread
    {
        private static readonly System.Collections.Concurrent.BlockingCollection<Action> s_Work = new System.Collections.Concurrent.BlockingCollection<Action>();

        static WindowThread()
        {
            // Created in the static constructor, so the first Run starts the thread and every
            // later Run reuses it.
            var thread = new System.Threading.Thread(() =>
            {
                foreach (Action action in s_Work.GetConsumingEnumerable())
                {
                    action();
                }
            });
            // Background so it never keeps the test process alive; STA because WinForms dialogs
            // require it.
            thread.IsBackground = true;
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start();
        }

        public static void Run(Action action)
        {
            Exception error = null;
            using (var done = new System.Threading.ManualResetEventSlim())
            {
                // The wrapper sets done even when the action throws, so the caller never waits
                // forever on a failed test body.
                s_Work.Add(() =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception exception)
                    {
                        error = exception;
                    }
                    done.Set();
                });
                // error is read only after done is set, when the window thread has finished
                // writing it.
                done.Wait();
            }
            if (error != null)
            {
                // The new exception keeps the message, and the original exception with its
                // window-thread stack becomes the inner exception.
                throw new Exception(error.Message, error);
            }
        }
    }
}
