using System;
using System.Threading;
using Mivotor.Torrerix.Discovery.Client;

namespace Mivotor.Torrerix.UserInterface.DiscoveryControls
{
    /// <summary>
    /// The connection status of the domain controller for windows that show it. While a handler is attached
    /// the status is asked for every half minute, and a change is reported on that timer's thread.
    /// </summary>
    public static class DiscoveryExtensions
    {
        private const int PollingInterval = 30000;

        private static readonly object s_Sync = new object();
        private static EventHandler<bool> s_StatusChanged;
        private static Timer s_PollingTimer;
        private static bool? s_LastStatus;

        public static bool IsDomainControllerOnline
        {
            get
            {
                bool online = DiscoveryAccess.Instance.IsDomainControllerOnline;
                lock (s_Sync)
                {
                    s_LastStatus = online;
                }
                return online;
            }
        }

        public static event EventHandler<bool> DomainControllerConnectionStatusChanged
        {
            add
            {
                lock (s_Sync)
                {
                    s_StatusChanged += value;
                    if (s_PollingTimer == null)
                    {
                        s_PollingTimer = new Timer(PollStatus, null, PollingInterval, PollingInterval);
                    }
                }
            }
            remove
            {
                lock (s_Sync)
                {
                    s_StatusChanged -= value;
                }
            }
        }

        /// <summary>
        /// Stops asking for the status and forgets the last one seen.
        /// </summary>
        public static void Reset()
        {
            lock (s_Sync)
            {
                if (s_PollingTimer != null)
                {
                    s_PollingTimer.Dispose();
                    s_PollingTimer = null;
                }
                s_LastStatus = null;
            }
        }

        private static void PollStatus(object state)
        {
            bool online = DiscoveryAccess.Instance.IsDomainControllerOnline;
            EventHandler<bool> handler;
            lock (s_Sync)
            {
                if (s_LastStatus == online)
                {
                    return;
                }
                s_LastStatus = online;
                handler = s_StatusChanged;
            }
            if (handler != null)
            {
                handler(null, online);
            }
        }
    }
}
