/*
 * Shows a borderless progress form while a FileSearcherBackgroundWorker runs, then hands the
 * worker's results to the caller. One constructor sets up a folder search: it builds an
 * extension-to-plugin map from the plugins and shows a running count of files found. The other
 * sets up sequence organization for files that are already grouped under one plugin. In both cases
 * the worker starts only when the form is first shown. The completion handler copies Files and
 * SequenceArrangementDialog from the worker, sets DialogResult and closes the form, so callers
 * read those properties after the form closes.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Tools;

using Brimerel.DataImport.Utilities;
using DialogResult = System.Windows.Forms.DialogResult;

namespace Brimerel.DataImporter.ImportUI
{
    internal sealed class FileSearchForm : Form
    {
        #region Fields (6) 

        private readonly FileSearcherBackgroundWorker m_BackgroundWorker;
        /// <summary>
        /// Set only by the search constructor; SetCurrentCount reads its Name for the count text.
        /// </summary>
        private readonly DirectoryInfo m_Directory;
        /// <summary>
        /// Maps each file extension to the plugin that lists it; built once in the search
        /// constructor and passed to the worker.
        /// </summary>
        private readonly IDictionary<string, IImportPluginInfo> m_Extensions;
        private readonly IImportPluginInfo[] m_Plugins;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Both public constructors chain to this one, so the designer controls exist before either
        /// of them touches a label.
        /// </summary>
        private FileSearchForm()
        {
            InitializeComponent();
            Mivotor.Common.Controls.TorrerixColors.Apply(this);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.Label labelItemsFound;
        private System.Windows.Forms.Label labelPleaseWait;
        private System.Windows.Forms.Label labelStage;
        private System.Windows.Forms.Label labelOrganizingSequences;
        private System.Windows.Forms.Button buttonCancel;

        public FileSearchForm(
            DirectoryInfo directory, IEnumerable<IImportPluginInfo> plugins,
            int currentStage, int totalStages, bool searchSubfolders) : this()
        {
            m_Directory = directory;
            // Copied to an array so the incoming sequence is enumerated only once.
            m_Plugins = plugins.ToArray();
            m_Extensions = new Dictionary<string, IImportPluginInfo>();
            foreach (var plugin in m_Plugins)
            {
                foreach (var @extension in plugin.Extensions)
                {
                    // Dictionary.Add throws ArgumentException if two plugins list the same
                    // extension, so each extension must belong to exactly one plugin; keys compare
                    // with the default case-sensitive string comparison.
                    m_Extensions.Add(@extension, plugin);
                }
            }

            labelStage.Text = string.Format(Properties.Resources.FileSearchForm_CurrentStageFormat, currentStage, totalStages);
            // Centring uses the control's current Width, so it runs after the text is set.
            CenterControl(labelStage);

            m_BackgroundWorker = new FileSearcherBackgroundWorker(m_Extensions, m_Directory, searchSubfolders);
            m_BackgroundWorker.ProgressChanged += BackgroundWorkerOnProgressChanged;
            m_BackgroundWorker.RunWorkerCompleted += BackgroundWorkerOnRunWorkerCompleted;

            // Re-centres these labels whenever their text changes, such as each progress update
            // rewriting labelItemsFound.
            labelPleaseWait.TextChanged += (o, e) => CenterControl(labelPleaseWait);
            labelItemsFound.TextChanged += (o, e) => CenterControl(labelItemsFound);

            CenterControl(pictureBox);
            CenterControl(labelPleaseWait);
            CenterControl(labelItemsFound);
            CenterControl(buttonCancel);

            // The worker is started from the Shown event rather than here.
            Shown += OnShown;
            // Writes the initial zero count; because 0 is below 50, this also pauses for 100 ms.
            SetCurrentCount(0);
        }

        public FileSearchForm(int currentStage, int totalStages, IEnumerable<KeyValuePair<string, IEnumerable<FileInfo>>> groups, IImportPluginInfo plugin) : this()
        {
            // Shows currentStage + 1, whereas the search constructor shows currentStage as passed.
            labelStage.Text = string.Format(Properties.Resources.FileSearchForm_CurrentStageFormat, currentStage + 1, totalStages);
            CenterControl(labelStage);

            CenterControl(pictureBox);
            CenterControl(labelPleaseWait);
            CenterControl(buttonCancel);

            // The found-count label is swapped for the organizing label in this mode.
            labelItemsFound.Visible = false;
            labelOrganizingSequences.Visible = true;

            // No ProgressChanged handler is attached in this mode, so nothing updates a count
            // while the worker runs.
            m_BackgroundWorker = new FileSearcherBackgroundWorker(groups, plugin);
            m_BackgroundWorker.RunWorkerCompleted += BackgroundWorkerOnRunWorkerCompleted;

            labelPleaseWait.TextChanged += (o, e) => CenterControl(labelPleaseWait);
            labelOrganizingSequences.TextChanged += (o, e) => CenterControl(labelOrganizingSequences);

            Shown += OnShown;
            // Labels the work with the plugin's first extension; First throws
            // InvalidOperationException if the plugin lists none.
            SetCurrentPlugin(plugin.Extensions.First());
        }

        #endregion Constructors 

        #region Properties (2) 

        /// <summary>
        /// Null until the worker completes; it is then copied from the worker whether the run
        /// succeeded or not.
        /// </summary>
        public IDictionary<IImportPluginInfo, List<string>> Files { get; private set; }

        public SequenceArrangementDialog SequenceArrangementDialog { get; set; }

        #endregion Properties 

        #region Methods (10) 

        // Private Methods (10) 

        private void OnShown(object sender, EventArgs e)
        {
            // The IsBusy guard keeps RunWorkerAsync from being called on a worker that is already
            // running.
            if (!m_BackgroundWorker.IsBusy)
            {
                m_BackgroundWorker.RunWorkerAsync();
            }
        }

        private void BackgroundWorkerOnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs runWorkerCompletedEventArgs)
        {
            // Results are copied even on cancel or error, so callers should check DialogResult
            // before using them.
            Files = m_BackgroundWorker.Files;
            SequenceArrangementDialog = m_BackgroundWorker.SequenceArrangementDialog;

            // The worker's Cancelled flag or an error selects Cancel; only a clean completion
            // closes with OK.
            DialogResult = runWorkerCompletedEventArgs.Cancelled || runWorkerCompletedEventArgs.Error != null
                               ? DialogResult.Cancel
                               : DialogResult.OK;
            Close();
        }

        private void BackgroundWorkerOnProgressChanged(object sender, ProgressChangedEventArgs progressChangedEventArgs)
        {
            // UserState must hold a boxed int; any other value makes this unboxing cast throw
            // InvalidCastException.
            int currentCount = (int) progressChangedEventArgs.UserState;
            SetCurrentCount(currentCount);
        }

        private void CenterControl(Control control)
        {
            int labelWidth = control.Width;
            // Centres against the form's Width. Example: a 400-wide form and a 120-wide control
            // give 200 - 60 = 140.
            int startPosition = Width / 2 - labelWidth / 2;
            control.Left = startPosition;
        }

        private void SetCurrentCount(int count)
        {
            labelItemsFound.Text = string.Format(Properties.Resources.FileSearchForm_FoundFilesFormat, count, m_Directory.Name);
            Refresh();
            // Each update with a count below 50 blocks the calling thread for 100 ms after
            // repainting.
            if (count < 50)
            {
                Thread.Sleep(100);
            }
        }

        private void SetCurrentPlugin(string @extension)
        {
            labelOrganizingSequences.Text = $"Organizing {@extension} files";
            CenterControl(labelOrganizingSequences);
            Refresh();
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileSearchForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelOrganizingSequences = new System.Windows.Forms.Label();
            this.labelStage = new System.Windows.Forms.Label();
            this.labelItemsFound = new System.Windows.Forms.Label();
            this.labelPleaseWait = new System.Windows.Forms.Label();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.labelOrganizingSequences);
            this.panel1.Controls.Add(this.labelStage);
            this.panel1.Controls.Add(this.labelItemsFound);
            this.panel1.Controls.Add(this.labelPleaseWait);
            this.panel1.Controls.Add(this.pictureBox);
            this.panel1.Controls.Add(this.buttonCancel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // labelOrganizingSequences
            // 
            resources.ApplyResources(this.labelOrganizingSequences, "labelOrganizingSequences");
            this.labelOrganizingSequences.Name = "labelOrganizingSequences";
            // 
            // labelStage
            // 
            resources.ApplyResources(this.labelStage, "labelStage");
            this.labelStage.Name = "labelStage";
            // 
            // labelItemsFound
            // 
            resources.ApplyResources(this.labelItemsFound, "labelItemsFound");
            this.labelItemsFound.Name = "labelItemsFound";
            // 
            // labelPleaseWait
            // 
            resources.ApplyResources(this.labelPleaseWait, "labelPleaseWait");
            this.labelPleaseWait.Name = "labelPleaseWait";
            // 
            // pictureBox
            // 
            this.pictureBox.Image = global::Brimerel.DataImporter.Properties.Resources.ProgressLarge;
            resources.ApplyResources(this.pictureBox, "pictureBox");
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.TabStop = false;
            // 
            // buttonCancel
            // 
            this.buttonCancel.BackColor = System.Drawing.SystemColors.Control;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancelClick);
            // 
            // FileSearchForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FileSearchForm";
            this.ShowInTaskbar = false;
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private void ButtonCancelClick(object sender, EventArgs e)
        {
            if (m_BackgroundWorker != null)
            {
                // Only requests cancellation; the form sets Cancel and closes at once rather than
                // waiting for the worker to report completion.
                m_BackgroundWorker.CancelAsync();
            }
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        #endregion Methods 
    }
}
