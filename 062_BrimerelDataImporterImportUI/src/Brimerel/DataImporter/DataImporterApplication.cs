/*
 * Runs the data importer as a Windows Forms process in one of two modes chosen from the command
 * line. Main parses the arguments, loads add-ins, logs on, registers shared services and an
 * ambient item cache, and then hands off to Run. In server mode the user chooses files and
 * destinations in ImportForm, with progress shown in a loop. In client mode a task is fetched from
 * an import service by GUID, and its plugin's Import, SetComment, PostImport and locking steps run
 * in separate cache transactions, with progress and messages reported back to the service.
 * GetComment builds a transaction comment that fits the transaction-comment length limit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Windows.Forms;
using Mono.Addins;
using Brimerel.Torrerix.Common.LicenseManagement;
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.Common.UserManagement.Logon;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Discovery.Client;
using Mivotor.Torrerix.Shell;
using Mivotor.Torrerix.UserManager.UserInterface;
using Mivotor.Torrerix.Common.DataTypes;
using Brimerel.DataImport.Utilities;
using Brimerel.DataImport.Utilities.ImportService;
using Brimerel.DataImporter.ImportUI;
using Mivotor.Torrerix.UserInterface.VisualComponents.DataPresentation.Frame.Transactions;

namespace Brimerel.DataImporter
{
    /// <summary>
    /// Static entry class; BaseUri and the binding are exposed internally, and ProcessId is shared
    /// with OpenInConsole.
    /// </summary>
    internal sealed class DataImporterApplication
    {
        /// <summary>
        /// Host name of this machine, used as the authority part of BaseUri.
        /// </summary>
        private static readonly string s_Host = Dns.GetHostName();
        internal static readonly System.ServiceModel.Channels.Binding Binding = ImportServiceAddress.CreateBinding();
        private static readonly string s_Scheme = Binding.Scheme;
        private static readonly string s_BaseUriString = string.Format("{0}://{1}/", s_Scheme, s_Host);
        internal static readonly Uri BaseUri = new Uri(s_BaseUriString);
        /// <summary>
        /// Stays 0 unless the arguments supply a positive process id; OpenInConsole uses it to pick
        /// which process receives URLs.
        /// </summary>
        internal static int ProcessId;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            // Exit code 3 is kept when logon fails or when Run returns normally; only an
            // argument-parse failure (2) or an exception (the fixed negative value below)
            // overrides it.
            Environment.ExitCode = 3;
            ImportArguments arguments;
            Exception exception;
            // Parsing happens before logon, but its outcome is only checked once services are set
            // up, so the error box appears after a successful logon.
            bool parsedArguments = TryGetArguments(args, out arguments, out exception);

            // initialize add-in manager and load add-ins
            AddinManager.Initialize(@"[CommonApplicationData]/Mivotor/Chromeleon/Addins");
            // The add-in registry is refreshed before the ImportAddinManager is built, so that it
            // sees the current add-ins.
            AddinManager.Registry.Update(null);
            var importAddinManager = new ImportAddinManager();

            try
            {
                // When parsing failed, arguments is null; LogOn then either shows the dialog
                // directly or falls into its catch and shows the dialog.
                if (LogOn(arguments))
                {
                    // The registration lambda runs inside the scope, so discovery, the license
                    // client and the already-built add-in manager are all available as singletons
                    // to everything Run calls.
                    using (ServiceLocatorScope serviceLocatorScope = new ServiceLocatorScope(new ServiceSetup(reg =>
                                                                                                               {
                                                                                                                   reg.RegisterDefaultServices();
                                                                                                                   DiscoveryAccess.Instance.Initialize(true);
                                                                                                                   ILicenseClient licenseClient = new LicenseClient(true);
                                                                                                                   reg.RegisterSingleton<ILicenseClient>(licenseClient);
                                                                                                                   reg.RegisterSingleton<ImportAddinManager>(importAddinManager);
                                                                                                               })))
                    {

                        using (ItemCache cache = new ItemCache(new MultiTransactionContext()))
                        {
                            // Publishes the cache as the ambient ItemCache for the
                            // CacheTransactionScope and ItemCache.GetItem calls made during the
                            // import.
                            ItemCache.Current = cache;

                            if (parsedArguments)
                            {
                                Run(arguments);
                            }
                            else
                            {
                                MessageBox.Show(Properties.Resources.DataImporterApplication_Main_Failed_to_initialize,
                                                Properties.Resources.DataImporterApplication_Main_Error,
                                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                                Environment.ExitCode = 2;
                            }

                        }
                    }
                }
                else
                {
                    MessageBox.Show(Properties.Resources.DataImporterApplication_Main_Failed_to_log_on,
                                    Properties.Resources.DataImporterApplication_Main_Error,
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception)
            {
                // Any exception escaping logon, service setup or Run ends the process with this
                // fixed code and no message box.
                Environment.ExitCode = -532459699;
            }
        }

        /// <summary>
        /// Returns true when a user ends up logged on, either from the user data passed in the
        /// arguments or through the interactive logon dialog.
        /// </summary>
        private static bool LogOn(ImportArguments arguments)
        {
            // Without user mode, command-line logon data is ignored and the dialog decides the
            // result alone.
            if (!LogonData.IsUserModeEnabled)
            {
                return UserInterface.DoLogonDialog();
            }

            bool loggedOn = false;

            try
            {
                // A null arguments object throws here; the catch turns that into a failed silent
                // logon.
                LogonUserData logonArgument = arguments.LogonUserData;
                if (logonArgument != null)
                {
                    LogonData.GlobalLogonUserData = logonArgument;
                    loggedOn = LogonData.IsLoggedOn;
                }
            }
            catch (Exception)
            {
                loggedOn = false;
            }

            // Log on with Logon dialog if no one has previously logged on
            return loggedOn || UserInterface.DoLogonDialog();
        }

        /// <summary>
        /// Wraps ImportArguments.Parse so that Main can defer reporting a parse failure; on failure
        /// result is null and the exception is returned, not rethrown.
        /// </summary>
        private static bool TryGetArguments(string[] args, out ImportArguments result, out Exception exception)
        {
            try
            {
                result = ImportArguments.Parse(args);
                exception = null;
                return true;
            }
            catch (Exception ex)
            {
                result = null;
                exception = ex;
                return false;
            }
        }

        private static void Run(ImportArguments arguments)
        {
            Uri destination = arguments.Destination;
            string[] files = arguments.Files;
            Guid guid = arguments.Guid;
            Guid endpoint = arguments.EndPoint;

            // A zero or negative id leaves the earlier ProcessId value in place.
            if (arguments.ProcessId > 0)
            {
                ProcessId = arguments.ProcessId;
            }

            // A destination selects interactive server mode. Otherwise both GUIDs must be
            // non-empty for client mode; with neither, Run does nothing and the exit code stays 3.
            if (destination != null)
            {
                RunServer(destination, files);
            }
            else if ((guid != Guid.Empty) && (endpoint != Guid.Empty))
            {
                RunClient(guid, endpoint);
            }
        }

        /// <summary>
        /// Client mode: connects to the import service endpoint named by the endpoint GUID and
        /// fetches the task named by guid. It runs the plugin and reports messages, progress and
        /// the first imported URI back through the same channel.
        /// </summary>
        private static void RunClient(Guid guid, Guid endpoint)
        {
            EndpointAddress address = new EndpointAddress(ImportServiceAddress.GetUri(endpoint));
            IImportService service = ChannelFactory<IImportService>.CreateChannel(Binding, address);
            DefaultImportTask task = service.GetTask(guid) as DefaultImportTask;
            IImportPlugin plugin = task.Plugin.Instance;
            List<ImportPluginResult> results = null;
            ImportPluginBase importPlugin = plugin as ImportPluginBase;

            // Forwards plugin messages to the service log by severity, skipping ones already shown
            // to the user; other event types are dropped.
            EventHandler<ImportEventArgs> eventHandler = (o, e) =>
                                                         {
                                                             if (!e.IsAlreadyReportedToUser)
                                                             {
                                                                 if (e.EventType == ImportEventType.Error)
                                                                 {
                                                                     service.LogError(guid, e.Message);
                                                                 }
                                                                 else if (e.EventType == ImportEventType.Warning)
                                                                 {
                                                                     service.LogWarning(guid, e.Message);
                                                                 }
                                                                 else if (e.EventType == ImportEventType.Info)
                                                                 {
                                                                     service.LogInfo(guid, e.Message);
                                                                 }
                                                             }
                                                         };
            // Only positive percentages are forwarded, so a 0% report never reaches the service.
            EventHandler<ProgressChangedEventArgs> progressEventHandler = (o, e) =>
                                                                          {
                                                                              if (e.ProgressPercentage > 0)
                                                                              {
                                                                                  service.UpdateProgress(guid, e.ProgressPercentage);
                                                                              }
                                                                          };

            // The handlers are attached to the static ImportHelper events only for
            // ImportPluginBase plugins; errors raised below still call eventHandler directly for
            // any plugin.
            if (importPlugin != null)
            {
                ImportHelper.ImportEvent += eventHandler;
                ImportHelper.ProgressEvent += progressEventHandler;
            }

            bool success = true;

            try
            {
                // The comment is computed before importing so that it can be handed to the plugin
                // or attached to the transaction.
                string comment = GetComment(task);

                // Wrapped plugins import inside this host scope, so the item changes and the
                // comment on the ambient transaction commit together.
                if (plugin.RequiresTransactionWrapper)
                {
                    using (CacheTransactionScope scope = new CacheTransactionScope())
                    {
                        results = plugin.Import(task);
                        if (results != null)
                        {
                            TransactionHelper.SetTransactionComment(System.Transactions.Transaction.Current, comment);
                            foreach (ImportPluginResult result in results)
                            {
                                plugin.SetComment(result.Uri, comment);
                            }
                        }
                        else
                        {
                            success = false;
                            eventHandler(plugin, ImportEventArgs.ErrorOccurred(new Exception(Properties.Resources.GeneralErrorMessage), false));
                        }
                        // The scope is completed even when Import returned null, so any partial
                        // changes the plugin made are still committed.
                        scope.Complete();
                    }
                }
                else
                {
                    // Unwrapped plugins get the comment up front, because they open their own
                    // transactions during Import.
                    plugin.TransactionComment = comment;
                    results = plugin.Import(task);
                    if (results != null)
                    {
                        // IsServer is set only around the comment-writing scope and reset
                        // afterwards; it is not reset if that scope throws, in which case the
                        // catch below reports the error.
                        ItemCache.IsServer = true;
                        using (CacheTransactionScope scope = new CacheTransactionScope())
                        {
                            foreach (ImportPluginResult result in results)
                            {
                                plugin.SetComment(result.Uri, comment);
                            }
                            scope.Complete();
                        }
                        ItemCache.IsServer = false;
                    }
                    else
                    {
                        success = false;
                        eventHandler(plugin, ImportEventArgs.ErrorOccurred(new Exception(Properties.Resources.GeneralErrorMessage), false));
                    }
                }
            }
            catch (Exception ex)
            {
                success = false;
                eventHandler(plugin, ImportEventArgs.ErrorOccurred(ex, false));
            }

            // Post-import and locking run only when Import produced a non-null result list without
            // throwing.
            if (success)
            {
                try
                {
                    // Each result gets its own PostImport transaction; an exception stops the
                    // remaining PostImport calls, but locking still proceeds.
                    foreach (ImportPluginResult result in results)
                    {
                        ImportHelper.RaiseImportEvent(null, ImportEventArgs.GeneralInfo(
                            string.Format(Properties.Resources.DataImporterApplication_ImportSuccessfulFormat, result.Uri)));

                        using (CacheTransactionScope scope = new CacheTransactionScope())
                        {
                            plugin.PostImport(result.Uri);
                            scope.Complete();
                        }
                    }
                }
                catch (Exception ex)
                {
                    eventHandler(plugin, ImportEventArgs.PostImportActionsFailed(ex));
                }

                // Unlike PostImport, each lock attempt is isolated, so one failure does not block
                // the others. Items that are not ILockableItem are skipped silently.
                foreach (ImportPluginResult result in results.Where(result => result.RequiresLock))
                {
                    try
                    {
                        using (CacheTransactionScope scope = new CacheTransactionScope())
                        {
                            ILockableItem lockableItem = ItemCache.GetItem(result.Uri) as ILockableItem;
                            if (lockableItem != null)
                            {
                                lockableItem.Locked = true;
                            }
                            scope.Complete();
                        }
                    }
                    catch (Exception ex)
                    {
                        eventHandler(plugin, ImportEventArgs.FailedToLock(ex));
                    }
                }

                // Only the first result's URI is reported, for example the sequence in a
                // single-item import.
                if (results.Count >= 1)
                {
                    service.SequenceImported(results[0].Uri);
                }
            }

            // Unsubscribes the static handlers so a later task does not report through this
            // service channel.
            if (importPlugin != null)
            {
                ImportHelper.ImportEvent -= eventHandler;
                ImportHelper.ProgressEvent -= progressEventHandler;
            }
        }

        /// <summary>
        /// Delivers URLs by trying, in order: the process recorded in ProcessId, then
        /// CommandLineRedirector without a target process, then Process.Start for each URL, where
        /// each start failure is ignored on its own.
        /// </summary>
        internal static void OpenInConsole(params string[] urls)
        {
            try
            {
                // If the calling process is still running, send the command line to it
                Process.GetProcessById(ProcessId);
                // GetProcessById throws when no process has that id, which sends control to the
                // first fallback.
                CommandLineRedirector.SendCommandLine(urls, ProcessId);
            }
            catch (Exception)
            {
                try
                {
                    CommandLineRedirector.SendCommandLine(urls, false);
                }
                catch (Exception)
                {
                    // If everything fails, try Process.Start() with given url.
                    foreach (string url in urls)
                    {
                        try
                        {
                            Process.Start(url);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the text used as both the transaction comment and the item title or description.
        /// Its length is kept at or under TransactionHelper.MaxTransactionCommentLength.
        /// </summary>
        private static string GetComment(DefaultImportTask task)
        {
            int maxTransactionCommentLength = TransactionHelper.MaxTransactionCommentLength;

            string pluginName = task.Plugin.Name;
            List<string> sources = task.Sources;
            string comment = String.Empty;
            if (sources.Count == 1)
            {
                //single file format
                /*  "Imported <task.Plugin.Name> from pathcompaceted <filename> *
                 * Will always Use Pathcompacting because a long plugin name and a full path
                 * may otherwise overflow the transaction comment.
                 */
                string source = sources[0];
                // length of the comment without the path
                string format0 = Properties.Resources.GetCommentImportedSingleFile;
                // Formats with an empty path to measure the fixed text, so the path gets exactly
                // the remaining room: with a limit of 128 and 40 fixed characters, the path may
                // use 88.
                int lengthWithoutClipping = string.Format(format0, pluginName, string.Empty).Length;
                int availableLength = maxTransactionCommentLength - lengthWithoutClipping;
                StringBuilder sb = new StringBuilder(availableLength);
                // The buffer size passed includes the terminating null, hence the +1. If
                // compaction fails, the comment stays empty.
                if (NativeMethods.PathCompactPathEx(sb, source, availableLength + 1, 0))
                {
                    string pathcompaceted = sb.ToString();
                    comment = string.Format(format0, pluginName, pathcompaceted);
                }
            }
            else
            {
                //Collection multiple file format "Imported <sequence.Filename> from <filecount> files from directory <directorypath>  found * "
                IGrouping<string, FileInfo>[] fileInfoGroup = sources.Select(source => new { source, file = new FileInfo(source) })
                    .Select(a => new { a, directoryName = a.file.DirectoryName })
                    .Where(a => !string.IsNullOrEmpty(a.directoryName))
                    .GroupBy(a => a.directoryName.ToUpperInvariant(), a => a.a.file)
                    .ToArray();
                // One directory yields a single "from N files in directory" comment. Zero groups,
                // for example with no sources, go to the else branch and give an empty comment.
                if (fileInfoGroup.Length == 1)
                {
                    string directoryName;
                    int nFiles;
                    if (GetDirectoryInfo(fileInfoGroup, 0, out directoryName, out nFiles))
                    {
                        comment = string.Format(Properties.Resources.DataImporterApplication_ImportedFromFormat, pluginName, nFiles, directoryName);
                    }
                }
                else
                {
                    StringBuilder sb = new StringBuilder();
                    int nGroups = fileInfoGroup.Length;
                    string directoryName;
                    int nFiles;
                    if (GetDirectoryInfo(fileInfoGroup, 0, out directoryName, out nFiles))
                    {
                        sb.AppendFormat(Properties.Resources.DataImporterApplication_ImportedFromFormat, pluginName, nFiles, directoryName);
                    }
                    // The loop runs one index past the last group; GetDirectoryInfo returns false
                    // for that index, so nothing is appended for it.
                    for (int i = 1; i <= nGroups; i++)
                    {
                        if (GetDirectoryInfo(fileInfoGroup, i, out directoryName, out nFiles))
                        {
                            sb.AppendFormat(Properties.Resources.DataImporterApplication_FilesFoundSeparator);
                            sb.AppendFormat(Properties.Resources.DataImporterApplication_FilesFound, nFiles, directoryName);
                        }
                    }
                    comment = sb.ToString();
                }
            }
            // Oversized comments, such as the multi-directory form, are cut to max-3 characters
            // plus one ellipsis character: a limit of 100 gives 97 characters plus the ellipsis.
            if (comment.Length > maxTransactionCommentLength)
            {
                // cut the comment to the maximum transaction comment length
                comment = comment.Substring(0, maxTransactionCommentLength - 3) + "…";
            }
            return comment;
        }

        /// <summary>
        /// Reads the directory and file count of group index; returns false, with an empty name and
        /// zero count, when the index is past the end or the group is empty.
        /// </summary>
        private static bool GetDirectoryInfo(IEnumerable<IGrouping<string, FileInfo>> groups, int index, out string name, out int numFiles)
        {
            bool result = false;
            name = string.Empty;
            numFiles = 0;
            IGrouping<string, FileInfo>[] groupArray = groups.ToArray();
            if (groupArray.Length>index)
            {
                FileInfo[] files = groupArray[index].ToArray();
                if (files.Length > 0)
                {
                    FileInfo file = files[0];
                    name = file.DirectoryName;
                    // Groups after the first show only the last part of the path, starting at its
                    // final separator, so "C:\Data\Run2" becomes "\Run2".
                    if (index > 0)
                    {
                        // remove common leading part
                        name = name.Substring(name.LastIndexOf(Path.DirectorySeparatorChar));
                    }
                    // The count covers every file of the group, whatever its case variant of the
                    // directory name.
                    numFiles = files.Length;
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Server mode: shows ImportForm, runs the chosen tasks under a ProgressDialog and decides
        /// whether to show the form again, until the user closes the form without OK or the
        /// progress dialog ends with neither Cancel nor Yes.
        /// </summary>
        private static void RunServer(Uri defaultDestination, IEnumerable<string> files)
        {
            Application.EnableVisualStyles();

            ImportForm form = new ImportForm(defaultDestination, files);

            do
            {
                bool showResults;
                IEnumerable<ImportTask> errors;

                if (form.ShowDialog() == DialogResult.OK)
                {
                    if (form.Tasks.Count > 0)
                    {
                        showResults = false;
                        errors = null;
                        using (ProgressDialog dlg = new ProgressDialog(form.Tasks))
                        {
                            // Cancel reopens the form with its previous nodes. Yes reopens it with
                            // only the failed tasks. Any other result ends the loop.
                            DialogResult dlgResult = dlg.ShowDialog();
                            if (dlgResult == DialogResult.Cancel)
                            {
                                showResults = true;
                            }
                            if (dlgResult == DialogResult.Yes)
                            {
                                errors = dlg.Errors;
                            }
                        }
                    }
                    else
                    {
                        // Pressing OK with no tasks reopens the form with the same nodes.
                        showResults = true;
                        errors = new List<ImportTask>();
                    }
                }
                else
                {
                    return;
                }

                if (showResults)
                {
                    form = new ImportForm(defaultDestination, form.Nodes);
                }
                else if (errors != null)
                {
                    form = new ImportForm(defaultDestination, errors);
                }
                else
                {
                    form = null;
                }
            }
            while (form != null);
        }
    }
}
