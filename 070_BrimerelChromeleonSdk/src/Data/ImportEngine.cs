using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Mivotor.BackupRestore.Engine;
using Mivotor.Torrerix.Common;
using log4net;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Properties;
using Brimerel.DataImport.Utilities;
using Brimerel.DataImport.Utilities.ImportService;

namespace Brimerel.Torrerix.Sdk.Data
{
    /// <summary>
    /// Runs backup restores and add-in converters for other vendors' files. Results are delivered
    /// through tasks completed by engine or worker events.
    /// </summary>
    internal class ImportEngine : IImportEngine
    {
        private static readonly ILog s_Logger = LogManager.GetLogger( typeof( ImportEngine ) );

        /// <summary>
        /// Stays null until ImportPlugins is first read. m_Sync guards its creation.
        /// </summary>
        private List<IImportPluginInfo> m_ImportPluginInfos;
        private readonly Object m_Sync = new Object();

        private const string DataImportAddinRoot = "Brimerel.DataImport.Utilities, Culture=neutral, PublicKeyToken=f1413f165c7768f2";
        /// <summary>
        /// Looked up in the Torrerix bin folder and handed to the background worker that runs the
        /// import.
        /// </summary>
        private const string DataImporterExecutable = @"DataImporter.exe";

        /// <summary>
        /// Lazy initialized plugin infos.
        /// </summary>
        private IEnumerable<IImportPluginInfo> ImportPlugins
        {
            get
            {
                lock(m_Sync)
                {
                    if(m_ImportPluginInfos == null)
                    {
                        // The list is assigned before loading. If loading fails, it stays empty
                        // and is never retried, so every non-Torrerix import then fails with
                        // NoImportPluginFound.
                        m_ImportPluginInfos = new List<IImportPluginInfo>();

                        try
                        {
                            var addinManager = Mivotor.Torrerix.Common.ServiceLocator.GetService<ImportAddinManager>();
                            m_ImportPluginInfos.AddRange(addinManager.GetImportPlugins());
                        }
                        catch(Exception ex)
                        {
                            s_Logger.Error("Failed to initialize the import plugin system", ex);
                        }
                    }
                }

                // Returned outside the lock; this class never changes the list after the first
                // load.
                return m_ImportPluginInfos;
            }
        }

        #region IImportEngine implementation

        /// <summary>
        /// Imports a backup file.
        /// </summary>
        /// <param name="destinationUrl">Target vault or folder for the import</param>
        /// <param name="fileToImport">The file to import.</param>
        /// <param name="overwriteExisting">If true, conflicting items in the target are overwritten, otherwise new names are generated</param>
        /// <param name="progress">reports progress of operation in a range from 0 - 100</param>
        /// <param name="cancellationToken">Cancels a submitted call to this method</param>
        /// <returns>An awaitable task</returns>
        /// <exception cref="InvalidOperationException">If the target is neither a vault nor a folder</exception>
        public Task ImportCmbxAsync(Uri destinationUrl, FileInfo fileToImport, bool overwriteExisting, IProgress<double> progress, CancellationToken cancellationToken)
        {
            var tcs = new TaskCompletionSource<bool>();

            try
            {
                IParentItem parent;
                if (!CmSdk.GetItemFactory().TryGetItem(destinationUrl, out parent))
                    throw new InvalidOperationException(ImplResources.FailedImportDestinationUrl);

                // Only folders and vaults qualify. Any other parent is rejected before the
                // privilege check.
                if (!(parent is IFolder) && !(parent is IDataVault))
                    throw new InvalidOperationException(ImplResources.WrongImportDestinationUrl);

                parent.CheckPrivilege( "ImportTorrerixData" );

                var engine = Restore.GetRestoreEngine(fileToImport.FullName, false, null, true, false);
                engine.ProgressUpdated += (sender, args) => progress.Report(args.Progress);
                // Several engine events can complete the task. TrySet* lets the first one win.
                engine.MissingPrivilege += (sender, args) => tcs.TrySetException(args.MissingPrivilegeException);
                engine.ErrorOccurred += (sender, args) => tcs.TrySetException(args.Exception);
                engine.RestoreFinished += (sender, args) =>
                {
                    progress.Report(100);
                    tcs.TrySetResult(true);
                };
                engine.RestoreCancelled += (sender, args) => tcs.TrySetCanceled(cancellationToken);

                var overwriteOptions = new OverwriteOptions(overwriteExisting ? OverwriteActions.Overwrite : OverwriteActions.GenerateNewName, true);
                // If the token is already cancelled, Register calls engine.Cancel at once; the
                // check below then cancels the task without starting the restore.
                cancellationToken.Register(engine.Cancel);
                
                if(!cancellationToken.IsCancellationRequested)
                {
                    engine.Start(destinationUrl, overwriteOptions, true, null);
                }
                else
                {
                    tcs.TrySetCanceled(cancellationToken);
                }
            }
            catch (Exception ex)
            {
                s_Logger.Error(string.Format("Import failed for: '{0}'", fileToImport), ex);
                // If an engine event already completed the task, the exception is rethrown instead
                // of being lost.
                if (!tcs.TrySetException(ex))
                    throw;
            }

            return tcs.Task;
        }

        /// <summary>
        /// Imports a non Torrerix file into a Torrerix system.
        /// </summary>
        /// <param name="destinationUrl">Target vault or folder for the import</param>
        /// <param name="fileToImport">The file to import.</param>
        /// <param name="preferredSequenceName">A preferred name for the sequence generated during the import process.</param>
        /// <param name="methodFolder">Ignored since Torrerix 7.2 - only retained for backwards compatibility</param>
        /// <param name="eWorkflowType">Electronic workflow type for the import result</param>
        /// <param name="eWorkflowTags">Electronic workflow tags for the import result</param>
        /// <returns>The sequence result of the import operation that contains the generated sequence url.</returns>
        /// <exception cref="InvalidOperationException">If the target is neither a vault nor a folder</exception>
        /// <exception cref="InvalidOperationException">If no plugin could be found for the given file</exception>
        [Obsolete]
        public Task<IImportResult> ImportNonTorrerixDataAsync(Uri destinationUrl, FileInfo fileToImport, string preferredSequenceName, string methodFolder, string eWorkflowType, string eWorkflowTags)
        {
            // The method folder and e-workflow arguments are dropped.
            return ImportNonTorrerixDataAsync(destinationUrl, fileToImport, preferredSequenceName);
        }

        /// <summary>
        /// Imports a non Torrerix file into a Torrerix system.
        /// </summary>
        /// <param name="destinationUrl">Target vault or folder for the import</param>
        /// <param name="fileToImport">The file to import.</param>
        /// <param name="preferredSequenceName">A preferred name for the sequence generated during the import process.</param>
        /// <returns>The sequence result of the import operation that contains the generated sequence url.</returns>
        /// <exception cref="InvalidOperationException">If the target is neither a vault nor a folder</exception>
        /// <exception cref="InvalidOperationException">If no plugin could be found for the given file</exception>
        public Task<IImportResult> ImportNonTorrerixDataAsync(Uri destinationUrl, FileInfo fileToImport, string preferredSequenceName)
        {
            // Created before the worker starts, so messages logged during the run collect in the
            // same object that completes the task.
            var importResult = new ImportResult();
            var tcs = new TaskCompletionSource<IImportResult>();
            
            try
            {
                IParentItem parent;
                if (!CmSdk.GetItemFactory().TryGetItem(destinationUrl, out parent))
                    throw new InvalidOperationException(ImplResources.FailedImportDestinationUrl);

                if (!(parent is IFolder) && !(parent is IDataVault))
                    throw new InvalidOperationException(ImplResources.WrongImportDestinationUrl);

                // The first plugin that claims the file is used. When several can import it,
                // plugin order decides.
                var pluginInfo = ImportPlugins.FirstOrDefault(ip => ip.CanImportFile(fileToImport.FullName));
                
                if(pluginInfo == null)
                {
                    // Reported as a faulted task rather than thrown, like the other failures in
                    // this method.
                    tcs.SetException(new InvalidOperationException(ImplResources.NoImportPluginFound));
                    return tcs.Task;
                }
                
                var importTask = pluginInfo.Instance.CreateImportTask(pluginInfo, destinationUrl, fileToImport.FullName, preferredSequenceName);
                var serviceLocation = Path.Combine(CmSdkScope.GetTorrerixBinPath(), DataImporterExecutable);
                
                var backgroundWorker = new ServiceBackgroundWorker(
                    new ReadOnlyCollection<ImportTask>(new List < ImportTask > { importTask} ),
                    serviceLocation);

                // Messages with an unknown severity are logged here and left out of the result.
                backgroundWorker.LogEventReceived += (sender, args) =>
                {
                    switch(args.Severity)
                    {
                        case LogEventArgs.EventSeverity.Info:
                            importResult.AddMessage(args.Message, ImportResult.MessageType.Info);
                            break;
                        case LogEventArgs.EventSeverity.Warning:
                            importResult.AddMessage(args.Message, ImportResult.MessageType.Warning);
                            break;
                        case LogEventArgs.EventSeverity.Error:
                            importResult.AddMessage(args.Message, ImportResult.MessageType.Error);
                            break;
                        default:
                            s_Logger.WarnFormat("Unknown import log event: '{0}'", args.Severity);
                            break;
                    }
                };

                // Completed and CompletedWithErrors both complete the task successfully; errors
                // show only in the result's Errors. SetResult and SetCanceled throw if the task is
                // already completed, so only one terminal state may arrive.
                backgroundWorker.TaskStateChanged += (sender, args) =>
                {
                    switch (args.State)
                    {
                        case TaskState.Completed:
                        case TaskState.CompletedWithErrors:
                            tcs.SetResult(importResult);
                            break;
                        case TaskState.Cancelled:
                            tcs.SetCanceled();
                            break;
                        case TaskState.Scheduled: //ignore
                            break;
                        case TaskState.Started:
                            break;
                        case TaskState.Cancelling:
                            break;
                        default:
                            s_Logger.WarnFormat("Unknown import task state: '{0}'", args.State);
                            break;
                    }
                    s_Logger.Info("Log Event Received");
                };

                // Returns at once; the task completes only from TaskStateChanged.
                backgroundWorker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                // Failures before the worker starts are reported through the returned task, not
                // thrown.
                s_Logger.Error(string.Format("Import failed for: '{0}'", fileToImport.FullName), ex);
                tcs.SetException(ex);
            }

            return tcs.Task;
        }

        /// <summary>
        /// Iterator: plugins load on first enumeration, not when this method is called.
        /// </summary>
        public IEnumerable<IImporterInfo> GetSupportedImporters()
        {
            foreach(var importPlugin in ImportPlugins)
            {
                // A fresh ImporterInfo is built on every enumeration.
                yield return new ImporterInfo(importPlugin);
            }
        }

        #endregion /IImportEngine implementation
    }
}
