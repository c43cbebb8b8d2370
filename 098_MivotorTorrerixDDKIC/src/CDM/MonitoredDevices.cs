/*
 * Typed list of monitored devices. It collects each device's status commands as the device is
 * added. It passes clear, existence-check, instrument-name refresh and properties-info calls on to
 * every member in list order, and looks devices up by their user-defined name.
 */
namespace Mivotor.Torrerix.DDK.IC.CDM
{
    using Mivotor.Torrerix.DDK.IC.Common;
    using Mivotor.Torrerix.DDK.IC.CommonV2;
    using Mivotor.Torrerix.DDK.IC.CommonV2.Communication;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;

    internal abstract class MonitoredDevices<T> : List<T> where T : MonitoredDeviceBase
    {
        #region Fields

        private readonly List<IFirmwareCommand> m_StatusCommands;

        #endregion

        #region Constructor
        protected MonitoredDevices()
        {
            m_StatusCommands = new List<IFirmwareCommand>();
        }
        #endregion

        #region Public Properties
        public IList<IFirmwareCommand> StatusCommands
        {
            [DebuggerStepThrough]
            get
            {
                return m_StatusCommands;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Hides List&lt;T&gt;.Add. Only calls made through this type copy the device's status
        /// commands, and the copy is taken at this moment, so commands a device registers later are
        /// not included.
        /// </summary>
        public void Add(T item)
        {
            base.Add(item);
            m_StatusCommands.AddRange(item.StatusCommands);
        }

        /// <summary>
        /// Clears data.
        /// </summary>
        /// <param name="instrument"></param>
        public void ClearData(Instrument instrument)
        {
            foreach (MonitoredDeviceBase item in this)
            {
                // Each device decides for itself. The base skips devices bound to another
                // instrument, and a null instrument clears every device. The returned flags are
                // ignored.
                item.ClearData(instrument);
            }
        }

        /// <summary>
        /// Clears data of all monitored devices if the device does not exists.
        /// Consumables recognition data (approved flag/value) is also cleared if the data is cleared.
        /// </summary>
        /// <param name="deviceProperty"></param>
        public void ClearDataIfDeviceDoesNotExists(DeviceProperty deviceProperty)
        {
            if (deviceProperty == null)
            {
                throw new ArgumentNullException("deviceProperty");
            }

            foreach (MonitoredDeviceBase item in this)
            {
                // Each override may audit a warning, clear the device and reset its instrument's
                // consumables approval when the configured device is no longer found.
                item.ClearDataIfDeviceDoesNotExists(deviceProperty);
            }
        }
        #endregion

        #region Get/Find Tem
        /// <summary>
        /// Gets item for the name.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public virtual T GetItem(string name)
        {
            // A null or empty name returns null without scanning. As a result, cleared devices,
            // whose Name is empty, are never matched.
            if (string.IsNullOrEmpty(name))
            {
                return default(T);
            }

            // If several devices share a name, the first in list order wins.
            return this.FirstOrDefault(item => name == item.Name);
        }
        #endregion

        #region UpdateInstrumentName

        /// <summary>
        /// Updates the instrument name.
        /// </summary>
        public void UpdateInstrumentName()
        {
            foreach (MonitoredDeviceBase item in this)
            {
                item.UpdateInstrumentName();
            }
        }

        #endregion

        #region GetPropertiesInfo

        /// <summary>
        /// Gets the properties info.
        /// </summary>
        /// <returns></returns>
        public string GetPropertiesInfo()
        {
            string propertiesInfo = string.Empty;

            foreach (MonitoredDeviceBase item in this)
            {
                if (!string.IsNullOrEmpty(propertiesInfo))
                {
                    propertiesInfo += Environment.NewLine;
                }

                // Each device gives one line of the form "FixedName info", joined by newlines. An
                // empty list returns an empty string.
                propertiesInfo += item.FixedName +
                                  " " +
                                  item.GetPropertiesInfo();
            }

            return propertiesInfo;
        }

        #endregion
    }
}
