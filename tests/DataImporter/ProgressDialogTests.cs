/*
 * Runs the importer's Main on a window thread with two CSV files, one that parses and one with a
 * non-numeric cell, and answers each window as it appears: the import list, the progress dialog,
 * the retry question and the import list opened again. The handler for each window is set up
 * before the step that opens it, so the handlers nest in the order the windows come. Results are
 * gathered into local arrays on the window thread and checked only after that thread has ended and
 * the harness has rethrown any failure raised inside a handler.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Brimerel.DataImporter.ImportUI;
using Xunit;

namespace DataImporter.Tests
{
    /// <summary>
    /// The progress view of the importer as its start runs it: a state per task, and the offer to change
    /// and import again only the failed tasks.
    /// </summary>
    public class ProgressDialogTests
    {
        [Fact]
        public void EachTaskShowsItsOutcomeAndARetryReopensTheImportListWithTheFailedTasksOnly()
        {
            using (var importer = new Importer())
            {
                string good = importer.WriteFile("good.csv", "0,0\n1,5\n2,0\n");
                // The second row's first cell is not a number, so this file's task is the one that
                // must fail, while every row of good.csv parses.
                string bad = importer.WriteFile("bad.csv", "0,0\nnot a number,1\n");
                // Filled inside the handlers; a value still null after the run means that its
                // window never appeared.
                string[] states = null, log = null, reopened = null;
                WindowThread.Run(() =>
                {
                    importer.LogOnAsAdmin();
                    importer.WhenShown("ImportForm", form =>
                    {
                        importer.WhenShown("ProgressDialog", progress =>
                        {
                            // answered first, so that a failed look below (the window is then closed) ends the run too
                            importer.WhenShown("MessageBoxForm", box =>
                            {
                                importer.WhenShown("ImportForm", again =>
                                {
                                    // The reopened list must hold only the failed task's node.
                                    // That is how the test shows that a retry carries over only
                                    // the failed tasks.
                                    reopened = ((ImportForm)again).Nodes.Select(node => node.Text).ToArray();
                                    Importer.Find<Button>(again, "buttonCancel").PerformClick();
                                });
                                // Replace strips the mnemonic marker, so a "&Yes" caption matches.
                                // Answering Yes opens the import list again, which the handler
                                // just above takes.
                                box.Controls.OfType<Button>().Single(button => button.Text.Replace("&", "") == "Yes").PerformClick();
                            });
                            // The worker is private, so it is read by reflection. Messages are
                            // pumped until it stops being busy, so that every task has reported
                            // its state before the tree is read.
                            var worker = (BackgroundWorker)Importer.Field(progress, "m_BackgroundWorker");
                            Importer.PumpUntil(() => !worker.IsBusy);
                            // Handles messages still queued by the worker's completion, so the
                            // node images show the final states.
                            Application.DoEvents();
                            TreeNode[] nodes = Importer.Find<TreeView>(progress, "treeView").Nodes.Cast<TreeNode>().ToArray();
                            // One entry per top-level node, as task name plus image key, for
                            // example "bad:" followed by ErrorKey.
                            states = nodes.Select(node => node.Text + ":" + node.ImageKey).ToArray();
                            // The children of the failed task's node are its log entries. Their
                            // distinct image keys must include the error key.
                            log = nodes.Single(node => node.Text == "bad").Nodes.Cast<TreeNode>().Select(node => node.ImageKey).Distinct().ToArray();
                            // The handler for the message box is already in place before this
                            // click, so whatever it opens is answered.
                            Importer.Find<Button>(progress, "buttonMain").PerformClick();
                        });
                        Importer.Find<Button>(form, "buttonImport").PerformClick();
                    });
                    // Main is static and non-public, so it is found by reflection and given a
                    // destination and the two files, as a command-line start would.
                    Importer.Program.GetType("Brimerel.DataImporter.DataImporterApplication").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic)
                        .Invoke(null, new object[] { new[] { "-destination", "chrom://localhost/Lab", good, bad } });
                });
                // Rethrows what went wrong on the window thread, so a failed check inside a
                // handler fails the test.
                importer.ThrowDriveErrors();

                // Sorted because the tree's order is not what is being tested.
                Assert.Equal(new[] { "bad:" + ProgressDialog.ErrorKey, "good:" + ProgressDialog.SuccessKey }, states.OrderBy(state => state).ToArray());
                Assert.Contains(ProgressDialog.ErrorKey, log);
                Assert.Equal(new[] { "bad" }, reopened);
            }
        }
    }
}
