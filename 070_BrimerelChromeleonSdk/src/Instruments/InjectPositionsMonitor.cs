/*
 * Keeps one InjectDeviceMonitor per inject device in a symbol table, keyed by device path, and
 * forwards every position-change event from them to a single callback. Each time SymbolTable is
 * given a different table, UpdateMonitors reconciles the dictionary. Existing monitors receive the
 * new device object, new paths get a new monitor, and paths no longer present are cleared and
 * disposed. Dispose disposes the remaining monitors and drops the callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.Common.Symbols.Helper;
using Mivotor.Torrerix.Common.Symbols.Interfaces;

namespace Brimerel.Torrerix.Sdk.Instruments
{
    internal class InjectPositionsMonitor : IDisposable
    {
        private Action<Interfaces.Instruments.SamplerPositionsChangedEventArgs> m_CallBack;
        private bool m_IsDisposed;
        private ISymbolTable m_SymbolTable;
        /// <summary>
        /// Maps device path to its monitor; the key set is what removed devices are detected
        /// against.
        /// </summary>
        private IDictionary<string, InjectDeviceMonitor> m_RackMonitors;

        public InjectPositionsMonitor(ISymbolTable symbols, Action<Interfaces.Instruments.SamplerPositionsChangedEventArgs> callBack)
        {
            if (callBack == null)
            {
                throw new ArgumentNullException("callBack");
            }

            this.m_CallBack = callBack;

            // The dictionary must exist before SymbolTable is assigned, because that setter
            // immediately calls UpdateMonitors.
            this.m_RackMonitors = new Dictionary<string, InjectDeviceMonitor>();

            this.SymbolTable = symbols;
        }

        public ISymbolTable SymbolTable
        {
            get
            {
                return this.m_SymbolTable;
            }

            set
            {
                if (this.m_SymbolTable != value)
                {
                    this.m_SymbolTable = value;
                    this.UpdateMonitors();
                }
            }
        }

        private void UpdateMonitors()
        {
            IEnumerable<IDevice> devices = GetInjectDevices(this.m_SymbolTable);
            // Snapshot of the current keys; each path still found in the table is removed from it,
            // so the paths left afterwards belong to devices that vanished.
            List<string> monitors = this.m_RackMonitors.Keys.ToList();

            foreach (IDevice dev in devices)
            {
                InjectDeviceMonitor monitor;

                string path = dev.Path;

                if (this.m_RackMonitors.TryGetValue(path, out monitor))
                {
                    monitor.InjectDevice = dev;
                    monitors.Remove(path);
                }
                else
                {
                    // The device is assigned only after construction, so a device that already has
                    // positions raises Attached right away.
                    var newMonitor = new InjectDeviceMonitor(path, this.OnInjectDeviceMonitorRackPositionChanged);
                    this.m_RackMonitors.Add(path, newMonitor);
                    newMonitor.InjectDevice = dev;
                }
            }

            foreach (string monitorPath in monitors)
            {
                InjectDeviceMonitor monitor;
                if (this.m_RackMonitors.TryGetValue(monitorPath, out monitor))
                {
                    this.m_RackMonitors.Remove(monitorPath);
                    // Setting the device to null first lets the monitor report Detached for
                    // positions it had, before Dispose removes its handler and callback.
                    monitor.InjectDevice = null;
                    monitor.Dispose();
                }
            }
        }

        private void OnInjectDeviceMonitorRackPositionChanged(Interfaces.Instruments.SamplerPositionsChangedEventArgs args)
        {
            this.m_CallBack(args);
        }

        private static IEnumerable<IDevice> GetInjectDevices(ISymbolTable symbols)
        {
            // A null table yields no devices, so assigning null removes and disposes every
            // monitor.
            if (symbols == null)
            {
                return Enumerable.Empty<IDevice>();
            }

            return DeviceHelper.GetInjectDevices(symbols);
        }

        #region IDisposable Members

        /// <summary>
        /// With <code>true</code> managed and native resources can be disposed.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With <code>disposing=true</code> managed resources can be disposed
        /// otherwise only native resources should be disposed.
        /// </summary>
        /// <param name="disposing">Indicate whether managed resources should be disposed.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && !this.m_IsDisposed)
            {
                foreach (InjectDeviceMonitor monitor in this.m_RackMonitors.Values)
                {
                    monitor.Dispose();
                }

                this.m_CallBack = null;
                this.m_IsDisposed = true;
            }
        }

        #endregion
    }
}
