/*
 * Runs an SDK ready-check command for the instrument server and converts its outcome into server
 * result items. Execute builds a context, passes it to the command, and maps each returned
 * result's message, level, source URL and device name into a server item. An exception thrown
 * while building the context, running the command or converting its results is logged. It is then
 * reported as one error-level item instead of propagating.
 */
using System;
using System.Collections.Generic;
using Mivotor.Torrerix.Common.UserManagement.Logon;
using Mivotor.Torrerix.Instruments.Client;
using Mivotor.Torrerix.Instruments.Client.Interfaces;
using Mivotor.Torrerix.Instruments.Server;
using log4net;
using Brimerel.Torrerix.Sdk.Addins.Instruments;
using Brimerel.Torrerix.Sdk.Properties;
using Brimerel.Torrerix.Sdk.Utilities;

namespace Brimerel.Torrerix.Sdk.Instruments.Addins
{
    using ReadyCheckResultItem = Mivotor.Torrerix.Instruments.Server.ReadyCheckResultItem;

    /// <summary>
    /// Implements client interface for ready check execution
    /// 
    /// Instantiated with reflection by instrument server dlls
    /// </summary>
    internal class ReadyCheckExtensionAdapter : IReadyCheckExtensionAdapter
    {
        private static readonly ILog s_Logger = LogManager.GetLogger(typeof(ReadyCheckExtensionAdapter));

        public IEnumerable<ReadyCheckResultItem> Execute(LogonUserData user, Uri instrumentUri, IEnumerable<ISequenceQueueUiItem> items, IReadyCheckCommand readyCheckCommand)
        {
            var resultItems = new List<ReadyCheckResultItem>();

            try
            {
                IReadyCheckContext ctx;
                // When the instrument cannot be found, the command never runs and an empty list is
                // returned.
                if (ReadyCheckContext.TryCreateContext(user, instrumentUri, items, out ctx))
                {
                    var readyCheckResult = readyCheckCommand.Execute(ctx);

                    foreach (var item in readyCheckResult)
                    {
                        var resultItem = new ReadyCheckResultItem(item.Message, item.Level.GetAdaptee(), item.SourceUrl, item.DeviceName);
                        resultItems.Add(resultItem);
                    }
                }
            }
            catch (Exception e)
            {
                s_Logger.Error("Failed to execute ready check extension", e);
                // Items converted before the exception stay in the list, followed by this error
                // item.
                resultItems.Add(new ReadyCheckResultItem(ImplResources.ReadyCheckExtensionException, Mivotor.Torrerix.Common.Symbols.Interfaces.AuditLevel.Error));
            }

            return resultItems;
        }
    }
}
