/*
 * Watches one inject device's tray layout and reports through a callback when its sampler
 * positions appear, disappear or change. Setting InjectDevice looks up the device's
 * tray-description property; while that property is set, the monitor subscribes to its online
 * value and re-parses the description on each BindingValue change. m_HasPositions and
 * m_TrayDescription hold the last seen state, so the callback fires on a transition (Attached or
 * Detached) or, while positions exist, on a changed layout. Dispose unsubscribes and drops the
 * callback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Mivotor.Torrerix.Common.Symbols.Helper;
using Mivotor.Torrerix.Common.Symbols.Interfaces;
using Mivotor.Common.LogicUtil.TrayLayout;

using CmRackPosition = Mivotor.Common.LogicUtil.TrayLayout.RackPosition;
using CmSamplerPositionsChangeType = Brimerel.Torrerix.Sdk.Interfaces.Instruments.SamplerPositionsChangeType;
using CmSamplerPositionsChangedEventArgs = Brimerel.Torrerix.Sdk.Interfaces.Instruments.SamplerPositionsChangedEventArgs;

namespace Brimerel.Torrerix.Sdk.Instruments
{
    internal class InjectDeviceMonitor : IDisposable
    {
        private readonly string m_Path;
        private Action<CmSamplerPositionsChangedEventArgs> m_CallBack;
        private IDevice m_InjectDevice;
        private bool m_IsDisposed;
        private IProperty m_TrayDescriptionProperty;
        private string m_TrayDescription;
        /// <summary>
        /// Whether the last evaluation found at least one rack position; new results are compared
        /// against it to choose Attached, Detached or Changed.
        /// </summary>
        private bool m_HasPositions;

        public InjectDeviceMonitor(string path, Action<CmSamplerPositionsChangedEventArgs> callBack)
        {
            // Rejected up front because every notification invokes the callback directly.
            if (callBack == null)
            {
                throw new ArgumentNullException("callBack");
            }

            this.m_Path = path;
            this.m_CallBack = callBack;
        }

        public IDevice InjectDevice
        {
            get
            {
                return this.m_InjectDevice;
            }

            set
            {
                // Assigning the same device again does nothing, so no callback fires.
                if (this.m_InjectDevice != value)
                {
                    if (value != null)
                    {
                        this.m_InjectDevice = value;
                        // Setting the property attaches the change handler and caches the current
                        // description before positions are read below.
                        this.TrayDescriptionProperty = GenericSampler.GetTrayDescriptionProperty(this.m_InjectDevice);

                        // Positions come from the cached description when a tray-description
                        // property exists, otherwise from the device's position property.
                        bool hasPositions = this.GetRackPositions().Any();
                        // For example, with no earlier positions and two parsed now the callback
                        // gets Attached; with positions before and none now it gets Detached.
                        if (hasPositions != this.m_HasPositions)
                        {
                            CmSamplerPositionsChangeType changeType = hasPositions
                                ? CmSamplerPositionsChangeType.Attached
                                : CmSamplerPositionsChangeType.Detached;

                            this.m_CallBack(new CmSamplerPositionsChangedEventArgs(this.m_InjectDevice.Name, changeType));
                        }
                        else if (hasPositions)
                        {
                            // Replacing one device with another that still has positions reports
                            // Changed even when the layout is identical.
                            this.m_CallBack(new CmSamplerPositionsChangedEventArgs(this.m_InjectDevice.Name, CmSamplerPositionsChangeType.Changed));
                        }

                        this.m_HasPositions = hasPositions;
                    }
                    else
                    {
                        // Clearing the device first unsubscribes from the old property.
                        this.TrayDescriptionProperty = null;

                        // Detached is sent only if positions were previously seen, and it carries
                        // the old device's name because m_InjectDevice is replaced only
                        // afterwards.
                        if (this.m_HasPositions && this.m_InjectDevice != null)
                        {
                            this.m_CallBack(new CmSamplerPositionsChangedEventArgs(this.m_InjectDevice.Name, CmSamplerPositionsChangeType.Detached));
                        }

                        this.m_InjectDevice = value;
                        this.m_HasPositions = false;
                    }
                }
            }
        }

        public IProperty TrayDescriptionProperty
        {
            get
            {
                return this.m_TrayDescriptionProperty;
            }

            set
            {
                if (this.m_TrayDescriptionProperty != value)
                {
                    // Detaching must happen before the field is replaced so the handler is removed
                    // from the old property, not the new one.
                    this.DetachProperty();

                    this.m_TrayDescriptionProperty = value;

                    this.AttachProperty();
                }
            }
        }

        private void DetachProperty()
        {
            if (this.m_TrayDescriptionProperty != null)
            {
                this.m_TrayDescriptionProperty.OnlineSymbolValue.PropertyChanged -= this.OnOnlineSymbolValuePropertyChanged;
            }
        }

        private void AttachProperty()
        {
            if (this.m_TrayDescriptionProperty != null)
            {
                // Caches the current description as the baseline that later change events compare
                // against.
                this.m_TrayDescription = GetTrayDescription(this.m_TrayDescriptionProperty);

                this.m_TrayDescriptionProperty.OnlineSymbolValue.PropertyChanged += this.OnOnlineSymbolValuePropertyChanged;
            }
        }

        private void OnOnlineSymbolValuePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only BindingValue changes matter; other notifications from the online value are
            // ignored.
            if (e.PropertyName == "BindingValue" && this.m_TrayDescriptionProperty != null)
            {
                string trayDescription = GetTrayDescription(this.m_TrayDescriptionProperty);

                bool hasPositions = GetRackPositions(trayDescription).Any();
                if (hasPositions != this.m_HasPositions)
                {
                    CmSamplerPositionsChangeType changeType = hasPositions
                        ? CmSamplerPositionsChangeType.Attached
                        : CmSamplerPositionsChangeType.Detached;

                    this.m_CallBack(new CmSamplerPositionsChangedEventArgs(this.m_InjectDevice.Name, changeType));
                    this.m_HasPositions = hasPositions;
                }
                else if (hasPositions && !this.m_TrayDescription.Equals(trayDescription, StringComparison.Ordinal))
                {
                    this.m_CallBack(new CmSamplerPositionsChangedEventArgs(this.m_InjectDevice.Name, CmSamplerPositionsChangeType.Changed));
                }

                this.m_TrayDescription = trayDescription;
            }
        }

        private static string GetTrayDescription(IProperty property)
        {
            // A missing online value yields null, which GetRackPositions treats as no positions.
            if (property.OnlineSymbolValue == null)
            {
                return null;
            }

            return property.OnlineSymbolValue.BindingValue;
        }

        private static IEnumerable<CmRackPosition> GetRackPositions(string trayDescription)
        {
            // Null or empty descriptions give no positions; otherwise RackDescription parses the
            // text into positions.
            if (string.IsNullOrEmpty(trayDescription))
            {
                return Enumerable.Empty<CmRackPosition>();
            }

            return new RackDescription(trayDescription);
        }

        private IEnumerable<CmRackPosition> GetRackPositions()
        {
            if (this.TrayDescriptionProperty != null)
            {
                return GetRackPositions(this.m_TrayDescription);
            }
            else if (this.m_InjectDevice != null)
            {
                return GenericSampler.GetRackPositionsFromPositionProperty(this.m_InjectDevice);
            }
            else
            {
                return Enumerable.Empty<CmRackPosition>();
            }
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
            // Only the managed path does work, and the flag makes repeated Dispose calls harmless.
            if (disposing && !this.m_IsDisposed)
            {
                this.DetachProperty();
                this.m_CallBack = null;
                this.m_IsDisposed = true;
            }
        }

        #endregion
    }
}
