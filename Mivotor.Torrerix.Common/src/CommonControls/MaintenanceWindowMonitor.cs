/*
 * Polls discovery for this computer's maintenance window settings and raises
 * MaintenanceWindowChanged when their XML text differs from the last read. One shared instance is
 * made on first use of Instance. Its timer calls Check every minute, and callers may also call
 * Check directly. The first successful read only records a baseline, and failed reads are dropped.
 */
using System;
using System.Threading;
using System.Xml.Linq;
using Mivotor.Torrerix.Discovery.Client;
using Mivotor.Torrerix.Discovery.Interfaces;

namespace Mivotor.Torrerix.CommonControls.MaintenanceWindow
{
    /// <summary>
    /// Reads this computer's maintenance window from discovery once a minute and tells when it changed.
    /// </summary>
    public sealed class MaintenanceWindowMonitor : IDisposable
    {
        /// <summary>
        /// Lazy creates the instance on the first read of Instance, so the timer starts then and
        /// not when the class loads.
        /// </summary>
        private static readonly Lazy<MaintenanceWindowMonitor> s_Instance = new Lazy<MaintenanceWindowMonitor>(() => new MaintenanceWindowMonitor(TimeSpan.FromMinutes(1)));
        private readonly Timer m_Timer;
        /// <summary>
        /// Null only until the first successful read, because a missing element is stored as an
        /// empty string.
        /// </summary>
        private string m_LastSettings;
        private EventHandler m_Changed;

        internal MaintenanceWindowMonitor(TimeSpan period)
        {
            m_Timer = new Timer(state => Check(), null, period, period);
        }

        public static MaintenanceWindowMonitor Instance
        {
            get { return s_Instance.Value; }
        }

        public event EventHandler MaintenanceWindowChanged
        {
            add { m_Changed += value; }
            remove { m_Changed -= value; }
        }

        /// <summary>
        /// Reads the settings now; raises <see cref="MaintenanceWindowChanged"/> when they differ from the last read.
        /// </summary>
        public void Check()
        {
            XElement settings;
            // Any failure of the discovery call ends this check quietly and keeps the previous
            // text for the next tick.
            try
            {
                settings = DiscoveryAccess.Instance.GetServiceData(ServiceType.MaintenanceWindowController, DiscoveryAccess.Instance.ComputerName);
            }
            catch (Exception)
            {
                return;
            }
            string text = settings == null ? string.Empty : settings.ToString();
            if (text == m_LastSettings)
            {
                return;
            }
            bool first = m_LastSettings == null;
            m_LastSettings = text;
            EventHandler handler = m_Changed;
            // With reads of "A", then "B", then "B", the first sets the baseline without an event.
            // The second raises the event once, and the third is stopped by the equality test
            // above.
            if (!first && handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public void Dispose()
        {
            m_Timer.Dispose();
        }
    }
}
