using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Brimerel.DataImport.Utilities;

namespace Brimerel.DataImporter.ImportUI
{
    internal partial class FileSearcherBackgroundWorker // Sequencing
    {
        private SequenceArrangementDialog m_SequenceArrangementDialog;
        private readonly IEnumerable<KeyValuePair<string, IEnumerable<FileInfo>>> m_Groups;
        private readonly IImportPluginInfo m_PluginInfo;

        /// <summary>
        /// Creates a new instance of <see cref="FileSearcherBackgroundWorker"/> to perform
        /// the specified work.
        /// </summary>
        /// <param name="groups">The groups of files to arrange.</param>
        /// <param name="plugin">The <see cref="IImportPluginInfo"/> for the files in this collection.</param>
        public FileSearcherBackgroundWorker(IEnumerable<KeyValuePair<string, IEnumerable<FileInfo>>> groups, IImportPluginInfo plugin)
        {
            // Construction runs on the worker thread, so the dialog is created off the UI thread.
            // Its use afterwards must allow for that.
            WorkerReportsProgress = true;
            WorkerSupportsCancellation = true;
            m_Groups = groups;
            m_PluginInfo = plugin;
            DoWork += OnDoArrangementWork;
        }

        /// <summary>
        /// Retrieves the sequence arrangement dialog
        /// after the work has been completed.
        /// </summary>
        public SequenceArrangementDialog SequenceArrangementDialog
        {
            get
            {
                return m_SequenceArrangementDialog;
            }
        }

        private void OnDoArrangementWork(object sender, DoWorkEventArgs doWorkEventArgs)
        {
            m_SequenceArrangementDialog = new SequenceArrangementDialog(m_Groups, m_PluginInfo);
        }
    }
}
