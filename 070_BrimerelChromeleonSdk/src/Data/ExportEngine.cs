/*
 * Exports a set of data items, given by URI, into a backup container file and exposes the
 * event-driven backup engine as a Task. Every item is resolved and privilege-checked first. Then a
 * backup engine is created, its progress, error, finish and cancel events are routed to a
 * TaskCompletionSource, and it is started. Setup failures fault the returned task instead of being
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Mivotor.BackupRestore.Engine;
using log4net;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Utilities;

namespace Brimerel.Torrerix.Sdk.Data
{
    internal class ExportEngine: IExportEngine
    {
        private static readonly ILog s_Logger = LogManager.GetLogger( typeof( ExportEngine ) );

        #region IExportEngine implementation

        public Task ExportToCmbxAsync( IEnumerable<Uri> exportItems, 
            string targetFile, 
            string description, 
            CmbxExportOptions exportOptions, 
            CmbxContainerFormat containerFormat, 
            IProgress<double> progress, 
            CancellationToken cancellationToken )
        {
            // The first engine event to settle the task wins. The Try methods make any later
            // error, finish or cancel event a no-op rather than an exception.
            var tcs = new TaskCompletionSource<bool>();

            try
            {
                var itemFactory = CmSdk.GetItemFactory();

                // All items are checked before the engine exists, so one unresolvable item or
                // missing privilege aborts the whole export before anything is written.
                foreach (var url in exportItems)
                {
                    IDataItem dataItem;
                    if (!itemFactory.TryGetItem(url, out dataItem))
                        throw new InvalidOperationException("Failed to retrieve export item");

                    dataItem.CheckPrivilege("ExportTorrerixData");

                    // When items are to be deleted after export, each delete privilege the item
                    // reports is also required. Items not implementing ISupportCheckPrivileges get
                    // only the export check.
                    if( exportOptions.HasFlag(CmbxExportOptions.DeleteExportedItemAfter))
                    {
                        var supportCheck = dataItem as ISupportCheckPrivileges;
                        if( supportCheck != null )
                        {
                            foreach (var privilegeId in supportCheck.GetPrivilegeIds(PrivilegedOperation.Delete))
                                dataItem.CheckPrivilege(privilegeId);
                        }
                    }
                }

                var engine = Backup.GetBackupEngine(false, containerFormat.GetContainerVersion(), true);
                engine.ProgressUpdated += (sender, args) => progress.Report(args.Progress);
                engine.ErrorOccurred += (sender, args) => tcs.TrySetException(args.Exception);
                engine.BackupFinished += (sender, args) =>
                {
                    // Forces the final report to 100, matching the 0 to 100 range used for
                    // progress.
                    progress.Report(100);
                    tcs.TrySetResult(true);
                };
                engine.BackupCancelled += (sender, args) => tcs.TrySetCanceled(cancellationToken);
                // Registered before Start. If the token is already cancelled, Register invokes
                // engine.Cancel at once, and the check below then cancels the task without
                // starting.
                cancellationToken.Register(engine.Cancel);

                var password = string.Empty; //ignored
                if (!cancellationToken.IsCancellationRequested)
                {
                    engine.Start(
                        exportItems, 
                        targetFile,
                        password, 
                        description,
                        exportOptions.GetAdaptee(),
                        true);
                }
                else
                {
                    tcs.TrySetCanceled(cancellationToken);
                }
            }
            catch(Exception ex)
            {
                s_Logger.Error( "Export failed", ex );
                // TrySetException fails only when an engine event has already settled the task. In
                // that case the exception is rethrown to the caller rather than lost.
                if (!tcs.TrySetException(ex))
                    throw;
            }

            return tcs.Task;
        }
        #endregion
    }
}
