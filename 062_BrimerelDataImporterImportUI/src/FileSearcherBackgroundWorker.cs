/*
 * Background search that collects the files matching a set of extension patterns, each mapped to
 * an import plugin, in a folder and optionally in all its subfolders. OnDoWork makes one empty
 * list per distinct plugin, then FindFiles walks the folders recursively. Each batch of matches is
 * added to its plugin's list, and the running total is reported as the progress user state. Files
 * is replaced at the start of each run, so it is meant to be read after the work completes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Brimerel.DataImport.Utilities;

namespace Brimerel.DataImporter.ImportUI
{
    internal partial class FileSearcherBackgroundWorker : BackgroundWorker
    {
        /// <summary>
        /// Keys are used directly as Directory.GetFiles search patterns and map to the plugin that
        /// handles them. Several keys may share one plugin.
        /// </summary>
        private readonly IDictionary<string, IImportPluginInfo> m_Extensions;
        private readonly DirectoryInfo m_Folder;
        private readonly bool m_SearchSubfolders;
        private int m_Count;
        /// <summary>
        /// Holds one list per distinct plugin. A file matching two keys is added once for each key.
        /// </summary>
        private IDictionary<IImportPluginInfo, List<string>> m_Files;

        public FileSearcherBackgroundWorker(IDictionary<string, IImportPluginInfo> extensions, DirectoryInfo folder, bool searchSubfolders)
        {
            m_Extensions = extensions;
            m_Folder = folder;
            m_SearchSubfolders = searchSubfolders;
            WorkerReportsProgress = true;
            WorkerSupportsCancellation = true;
            DoWork += OnDoWork;
        }

        /// <summary>
        /// Retrieves the files found for each plugin
        /// after the work has been completed.
        /// </summary>
        public IDictionary<IImportPluginInfo, List<string>> Files
        {
            get
            {
                return m_Files;
            }
        }

        private void OnDoWork(object sender, DoWorkEventArgs doWorkEventArgs)
        {
            m_Files = new Dictionary<IImportPluginInfo, List<string>>();
            foreach (var plugin in m_Extensions.Values.Distinct())
            {
                m_Files.Add(plugin, new List<string>());
            }
            FindFiles(m_Folder);
        }

        private void FindFiles(DirectoryInfo directory)
        {
            var directoryPath = directory.FullName;
            foreach (var extension in m_Extensions.Keys)
            {
                // Cancellation is checked only here, before each pattern. Parent calls return to
                // their subfolder loops, and each nested call then stops at this check.
                if (CancellationPending)
                {
                    return;
                }

                try
                {
                    // Drops the first character of the pattern, e.g. "*.txt" becomes ".txt" for
                    // the suffix test below.
                    var ext = extension.Substring(1);
                    // The suffix test is needed because a Windows pattern with a three-letter
                    // extension also matches longer extensions, e.g. "*.txt" returns "a.txtx" too.
                    var files = Directory.GetFiles(directoryPath, extension)
                                         .Where(f => f.EndsWith(ext, System.StringComparison.InvariantCultureIgnoreCase))
                                         .ToArray();
                    if (files.Length > 0)
                    {
                        AddFilesToList(m_Extensions[extension], files);
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    // not allowed to read folder, continue on to next folder
                }
            }
            // Without subfolder search, only the top folder is scanned.
            if (!m_SearchSubfolders)
            {
                return;
            }

            try
            {
                // If listing the subfolders is denied, none of them are searched. A denial inside
                // a subfolder is handled by that subfolder's own call.
                foreach (var subdirectory in directory.GetDirectories())
                {
                    FindFiles(subdirectory);
                }
            }
            catch (UnauthorizedAccessException)
            {
                // not allowed to read folder, continue on to next folder
            }
        }

        /// <summary>
        /// Files for a plugin without a list are dropped, yet progress is still reported. The
        /// percentage is always 0 and the user state is the total so far, e.g. batches of 3 and 2
        /// report 3 and then 5.
        /// </summary>
        private void AddFilesToList(IImportPluginInfo plugin, string[] files)
        {
            List<string> list;
            if (m_Files.TryGetValue(plugin, out list))
            {
                list.AddRange(files);
                m_Count += files.Length;
            }
            ReportProgress(0, m_Count);
        }
    }
}
