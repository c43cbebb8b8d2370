using System;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK.IC.CommonV2;
using Mivotor.Torrerix.DDK.IC.Common.Properties;

namespace Mivotor.Torrerix.DDK.IC
{
    public abstract partial class DriverBase
    {
        /// <summary>Device disconnect, the counterpart of <see cref="DriverConnect"/>: called for the host
        /// (<paramref name="isHostRequest"/>), after a failed connect (<paramref name="isConnectFailed"/>), or when
        /// the communication ended by itself. The connectable symbol groups finish their tasks, the communication is
        /// closed; when the communication ended by itself the host is told that the driver lost its module.</summary>
        protected void DriverDisconnect(bool isHostRequest, bool isConnectFailed)
        {
            lock (m_LockObject)
            {
                // Closing the communication raises its Closed event, which comes back here.
                if (this.CommunicationState == CommunicationStatus.Disconnecting
                    || (this.CommunicationState == CommunicationStatus.NotCommunicating && !isConnectFailed))
                {
                    return;
                }

                this.CommunicationState = CommunicationStatus.Disconnecting;
            }

            Log.TaskBegin(this.Name, "Called by " + CallerMethodName);
            try
            {
                if (!isConnectFailed)
                {
                    List<IConnectableSymbolGroup> connectableSymbolGroups = this.m_SymbolGroups.OfType<IConnectableSymbolGroup>().ToList();
                    foreach (IConnectableSymbolGroup connectableSymbolGroup in connectableSymbolGroups)
                    {
                        connectableSymbolGroup.DoTasksBeforeDisconnect();
                    }
                }

                if (m_Communication != null)
                {
                    m_Communication.Close();
                }
            }
            finally
            {
                lock (m_LockObject)
                {
                    this.CommunicationState = CommunicationStatus.NotCommunicating;
                }

                if (!isHostRequest && !isConnectFailed)
                {
                    this.AuditMessage(AuditLevel.Error, Resources.DriverIsDisconnected);
                    m_DDK.Disconnect();
                }

                Log.TaskEnd(this.Name);
            }
        }
    }
}
