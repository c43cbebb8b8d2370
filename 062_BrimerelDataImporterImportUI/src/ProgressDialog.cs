/*
 * Runs a list of import tasks on a background worker and shows their progress live in a window.
 * The constructor adds one tree row per task and subscribes to the worker's progress, task-state,
 * log and completion events, and the worker starts only when the form is shown. Handlers that may
 * run off the UI thread marshal back through Invoke before touching controls, and route each event
 * to a task's row by its Guid. One button cancels while the worker is busy and closes afterwards.
 * Window closes from elsewhere go through the same logic, and the form refuses to close until that
 * logic clears the keep-open flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Mivotor.Torrerix.Help;
using Mivotor.Common.Controls;
using Syncfusion.Windows.Forms;
using Brimerel.DataImport.Utilities;
using Brimerel.DataImport.Utilities.ImportService;
using Brimerel.DataImporter.Properties;

namespace Brimerel.DataImporter.ImportUI
{
    internal class ProgressDialog : Office2007Form
    {
        /// <summary>
        /// Image keys shared with the tree rows; each is registered with an image in the
        /// constructor, so a row's state picks its icon by key alone.
        /// </summary>
        internal const string PendingKey = "Pending";
        internal const string InProgressKey = "InProgress";
        internal const string SuccessKey = "Success";
        internal const string WarningKey = "Warning";
        internal const string ErrorKey = "Error";
        internal const string InfoKey = "Info";

        private readonly ServiceBackgroundWorker m_BackgroundWorker;
        /// <summary>
        /// Starts true, so FormClosing cancels every close until the not-busy branch of
        /// CancelCloseClick clears it.
        /// </summary>
        private bool m_KeepWindowOpen = true;
        /// <summary>
        /// Set when any task logs an error; on close it decides between the retry prompt and a
        /// plain OK result.
        /// </summary>
        private bool m_HasErrors;
        /// <summary>
        /// Marks a close that CancelCloseClick already handled, so ProgressDialogFormClosing does
        /// not run it a second time; it is reset after every FormClosing.
        /// </summary>
        private bool m_CancelHandled;

        private IContainer components;
        private AnimatedImageList animatedImageList;
        private TreeView treeView;
        private Label labelItemCount;
        private Label labelCurrentItem;
        private ButtonAdv buttonMain;
        private ProgressBar progressBar;

        /// <summary>
        /// Builds the controls and the image list only; the public constructor chains here before
        /// it creates the worker.
        /// </summary>
        private ProgressDialog()
        {
            InitializeComponent();
            // Mono closes a form for its button's (and its cancel button's) DialogResult before the Click handler runs,
            // which then asked a second time; CancelCloseClick sets the result itself.
            buttonMain.DialogResult = DialogResult.None;
            this.Icon = Resources.data_importer;
            // Pending tasks get a blank, transparent 16x16 image, so their icon slot stays empty
            // but takes the same space as the other icons.
            var bitmap = new Bitmap(16, 16);
            using (var graphics = Graphics.FromImage(bitmap))
                graphics.Clear(Color.Transparent);
            animatedImageList.AddImage(PendingKey, bitmap);
            animatedImageList.AddAnimatedImage(InProgressKey, Resources.Progress);
            animatedImageList.AddImage(SuccessKey, Resources.Tick);
            animatedImageList.AddImage(InfoKey, Resources.Info);
            animatedImageList.AddImage(WarningKey, Resources.Warning);
            animatedImageList.AddImage(ErrorKey, Resources.Error);
            animatedImageList.TreeView = treeView;
            // The range matches the percentage handed to the progress handler, which also passes
            // 100 as the taskbar maximum.
            progressBar.Minimum = 0;
            progressBar.Maximum = 100;
            TorrerixColors.Apply(this);
            this.HelpButtonClicked += OnHelpButtonClicked;
            this.HelpRequested += OnHelpRequested;
            Text = string.Format(Resources.ProgressDialogTitle, 0);
            // InitializeComponent subscribed ProgressDialogFormClosing earlier, so that handler
            // runs first and may clear m_KeepWindowOpen before this one reads it.
            this.FormClosing += (o, e) =>
                {
                    // Prevent closing of Window if import process is running
                    e.Cancel = m_KeepWindowOpen; 
                };
        }

        /// <summary>
        /// Rows appear in the order of the tasks in the collection.
        /// </summary>
        public ProgressDialog(ReadOnlyCollection<ImportTask> tasks) : this()
        {
            m_BackgroundWorker = new ServiceBackgroundWorker(tasks);
            m_BackgroundWorker.ProgressChanged += BackgroundWorkerOnProgressChanged;
            m_BackgroundWorker.TaskStateChanged += BackgroundWorkerOnTaskStateChanged;
            m_BackgroundWorker.RunWorkerCompleted += BackgroundWorkerOnRunWorkerCompleted;
            m_BackgroundWorker.LogEventReceived += BackgroundWorkerOnLogEventReceived;

            foreach (var task in tasks)
            {
                var treeNode = new ProgressDialogTreeNode(task, animatedImageList);
                treeView.Nodes.Add(treeNode);
            }
            // With 3 tasks the label is the total-items text formatted with 3; one task, or none,
            // gets the single-item text.
            labelItemCount.Text = tasks.Count > 1 ? 
                string.Format(Resources.ProgressDialogTotalItems, tasks.Count) : 
                Resources.ProgressDialogSingleItem;

            // The worker starts only once the window is shown, so its Invoke calls have a window
            // handle to marshal onto.
            Shown += OnShown;
        }

        /// <summary>
        /// Lists the tasks whose rows received at least one error message; the query is evaluated
        /// again on each enumeration.
        /// </summary>
        internal IEnumerable<ImportTask> Errors => treeView.Nodes.Cast<ProgressDialogTreeNode>().Where(node => node.HasErrors).Select(node => node.Task);

        private void OnHelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
            hlpevent.Handled = true;
        }

        private void OnHelpButtonClicked(object sender, CancelEventArgs cancelEventArgs)
        {
            ShowHelp();
            // Cancelling keeps the form from entering its "?" cursor mode, so the title-bar help
            // button opens the topic directly, as F1 does.
            cancelEventArgs.Cancel = true;
        }

        private void ShowHelp() => new HelpManager().DisplayTopicId(this, HelpTopicId.DataImport);

        /// <summary>
        /// Messages whose Guid matches no row are dropped; the node is expanded so the new child
        /// row can be seen.
        /// </summary>
        private void BackgroundWorkerOnLogEventReceived(object sender, LogEventArgs logEventArgs)
        {
            if (treeView.InvokeRequired)
            {
                Action<object, LogEventArgs> worker = BackgroundWorkerOnLogEventReceived;
                treeView.Invoke(worker, sender, logEventArgs);
                return;
            }

            Guid guid = logEventArgs.Guid;
            var node = GetNode(guid);
            if (node != null)
            {
                string message = logEventArgs.Message;
                switch (logEventArgs.Severity)
                {
                    case LogEventArgs.EventSeverity.Warning:
                        node.AddWarning(message);
                        break;
                    case LogEventArgs.EventSeverity.Error:
                        node.AddError(message);
                        m_HasErrors = true;
                        break;
                    default:
                        node.AddInfo(message);
                        break;
                }
                node.Expand();
            }
        }

        /// <summary>
        /// Turns the button into Close; once the worker stops reporting busy, the next click takes
        /// the closing branch of CancelCloseClick.
        /// </summary>
        private void BackgroundWorkerOnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs runWorkerCompletedEventArgs)
        {
            buttonMain.Text = Resources.ButtonTextClose;
            labelItemCount.Text = Resources.ProgressDialog_Import_complete;
            labelCurrentItem.Text = string.Empty;
            Text = Resources.ProgressDialog_Import_complete;

        }

        /// <summary>
        /// InProgress shows the spinner and the current-item label; Cancelled finishes without the
        /// success flag, so a row with only info messages keeps the info icon; every other state
        /// passes true and such a row shows success.
        /// </summary>
        private void BackgroundWorkerOnTaskStateChanged(object sender, TaskStateChangedEventArgs taskStateChangedEventArgs)
        {
            if (IsDisposed)
            {
                // The import has ended and the progress dialog has been closed, but a background worker might continue execution
                return;
            }

            if (InvokeRequired)
            {
                Action<object, TaskStateChangedEventArgs> worker = BackgroundWorkerOnTaskStateChanged;
                Invoke(worker, sender, taskStateChangedEventArgs);
                return;
            }

            Guid guid = taskStateChangedEventArgs.Guid;
            var node = GetNode(guid);

            switch (taskStateChangedEventArgs.State)
            {
                case TaskState.InProgress:
                    SetCurrentItem(node);
                    break;
                case TaskState.Cancelled:
                    node.SetComplete();
                    break;
                default:
                    node.SetComplete(true);
                    break;
            }
        }

        private void SetCurrentItem(ProgressDialogTreeNode node)
        {
            if (InvokeRequired)
            {
                Action<ProgressDialogTreeNode> worker = SetCurrentItem;
                Invoke(worker, node);
                return;
            }

            var importTask = node.Task;
            node.SetInProgress();
            labelCurrentItem.Text = string.Format(Resources.ProgressDialogCurrentItem, importTask.Name);
        }

        /// <summary>
        /// Can be called from either thread, because it marshals itself; it searches the rows in
        /// order and returns null when no row has the Guid.
        /// </summary>
        private ProgressDialogTreeNode GetNode(Guid guid)
        {
            if (InvokeRequired)
            {
                Func<Guid, TreeNode> worker = GetNode;
                return (ProgressDialogTreeNode) Invoke(worker, guid);
            }

            return treeView.Nodes.Cast<ProgressDialogTreeNode>().Where(treeNode => treeNode.Guid == guid).FirstOrDefault();
        }

        private void OnShown(object sender, EventArgs eventArgs)
        {
            m_BackgroundWorker.RunWorkerAsync();
        }

        private void BackgroundWorkerOnProgressChanged(object sender, ProgressChangedEventArgs progressChangedEventArgs)
        {
            int percent = progressChangedEventArgs.ProgressPercentage;
            // One percentage drives all three displays: 40 sets the bar to 40, puts 40 in the
            // title, and shows 40 of 100 on the taskbar.
            progressBar.Value = percent;
            Text = string.Format(Resources.ProgressDialogTitle, percent);
            TaskbarProgress.SetValue(Handle, percent, 100);
        }

        /// <summary>
        /// Serves both the button and the closes routed here by ProgressDialogFormClosing, so it is
        /// the only place that decides whether the window may close.
        /// </summary>
        private void CancelCloseClick(object sender, EventArgs e)
        {
            // Set first: under Mono a DialogResult set below closes the form at once, and that closing must not ask again.
            m_CancelHandled = true;
            if (m_BackgroundWorker.IsBusy)
            {
                // No is the default button, so pressing Enter does not stop the import by
                // accident.
                bool confirmation = MessageBox.Show(this, Resources.CancelImportPrompt, Resources.CancelImportCaption,
                                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes;

                // Answering No leaves m_KeepWindowOpen true, so the window stays open and the
                // import keeps running.
                if (confirmation)
                {
                    m_BackgroundWorker.CancelAsync();
                    DialogResult = DialogResult.Cancel;
                }

                m_CancelHandled = true;
            }
            else
            {
                // Cleared before DialogResult is set: under Mono that closes the window at once.
                m_KeepWindowOpen = false;
                if (m_HasErrors)
                {
                    // With errors, the user's Yes or No becomes the dialog result and is left for
                    // the caller to act on.
                    DialogResult = MessageBox.Show(this, Resources.RetryMessageText, Resources.RetryMessageCaption,
                                                   MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                }
                else
                {
                    // Without errors the result is OK, and the last sequence that succeeded is
                    // opened in the console, if there is one.
                    DialogResult = DialogResult.OK;
                    if (m_BackgroundWorker.LastSuccessfulSequence != null)
                        // Display the last successful sequence.
                    {
                        DataImporterApplication.OpenInConsole(new[] {m_BackgroundWorker.LastSuccessfulSequence.ToString()});
                    }
                }

                m_CancelHandled = true;
                // The close raises FormClosing again, and because m_CancelHandled is set the
                // handler lets it through without asking again.
                Close();
            }
        }

        /// <summary>
        /// Closes from the title bar or Alt+F4 run CancelCloseClick once; resetting the flag
        /// afterwards makes the next close be judged again.
        /// </summary>
        private void ProgressDialogFormClosing(object sender, FormClosingEventArgs e)
        {
            if (!m_CancelHandled)
            {
                CancelCloseClick(sender, e);
            }
            m_CancelHandled = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls from the form's resources. Setting the main button as CancelButton
        /// lets Escape click it, and the DialogResult set here is replaced in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ProgressDialog));
            treeView = new TreeView();
            labelItemCount = new Label();
            labelCurrentItem = new Label();
            buttonMain = new ButtonAdv();
            progressBar = new ProgressBar();
            animatedImageList = new AnimatedImageList();
            SuspendLayout();

            resources.ApplyResources(treeView, "treeView");
            treeView.Name = "treeView";
            treeView.ShowLines = false;
            treeView.ShowPlusMinus = false;
            treeView.ShowRootLines = false;

            resources.ApplyResources(labelItemCount, "labelItemCount");
            labelItemCount.BackColor = Color.Transparent;
            labelItemCount.Name = "labelItemCount";

            resources.ApplyResources(labelCurrentItem, "labelCurrentItem");
            labelCurrentItem.BackColor = Color.Transparent;
            labelCurrentItem.Name = "labelCurrentItem";

            resources.ApplyResources(buttonMain, "buttonMain");
            buttonMain.Appearance = ButtonAppearance.Office2007;
            buttonMain.DialogResult = DialogResult.Cancel;
            buttonMain.Name = "buttonMain";
            buttonMain.UseVisualStyle = true;
            buttonMain.UseVisualStyleBackColor = true;
            buttonMain.Click += CancelCloseClick;

            resources.ApplyResources(progressBar, "progressBar");
            progressBar.Name = "progressBar";

            animatedImageList.TreeView = treeView;

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonMain;
            Controls.Add(progressBar);
            Controls.Add(buttonMain);
            Controls.Add(labelCurrentItem);
            Controls.Add(treeView);
            Controls.Add(labelItemCount);
            Name = "ProgressDialog";
            UseOffice2007SchemeBackColor = true;
            FormClosing += ProgressDialogFormClosing;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
