namespace Mivotor.Torrerix.DDK.IC.CDM
{
    using Mivotor.Torrerix.DDK.IC.Common;
    using Mivotor.Torrerix.DDK.IC.CommonV2;
    using Mivotor.Torrerix.DDK.IC.CommonV2.Communication;
    using Mivotor.Torrerix.DDK.IC.CDM.Properties;
    using Mivotor.Torrerix.Symbols;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;

    /// <summary>
    /// Monitored device base contains basic properties which are used by all monitored devices.
    /// Every monitored device object has Name and Instrument Name properties,
    /// there are also methods to find out if the monitored object is configured and to clear monitored device data.
    /// Monitored device also has a fixed name and a reference to the instrument to which it is attached.
    /// Monitored device stores also "IsConfigured" information.
    /// Monitored device also has access to FW communication interface, DDK & driver.
    /// Monitored device also stores ForceUpdate flag.
    /// Finally monitored device has access to collection of status commands.
    /// </summary>
    internal abstract class MonitoredDeviceBase
    {
        #region Fields

        /// <summary>
        /// Set once in the constructor and used to build every property name of the device.
        /// </summary>
        private readonly string m_FixedName;
        private Instrument m_Instrument;
        private readonly IStringProperty m_InstrumentName;
        private readonly IStringProperty m_Name;
        /// <summary>
        /// Starts true and is set again in Init, so the next status cycle refreshes the device
        /// after (re)configuration.
        /// </summary>
        private bool m_ForceUpdate;

        /// <summary>
        /// Either "Device_&lt;FixedName&gt;_" or "&lt;FixedName&gt;_"; derived classes append
        /// suffixes such as "FlowPaths" to create their properties.
        /// </summary>
        protected readonly string m_PropertyNamePrefix;
        protected readonly ICDMDriver m_Driver;
        protected readonly IAudit m_Audit;
        protected readonly ICommunication m_Communication;
        protected readonly List<IFirmwareCommand> m_StatusCommands;
        protected readonly IDDK m_DDK;

        #endregion

        #region Constructor

        protected MonitoredDeviceBase(ICDMDriver driver,
                                        IAudit audit,
                                        ICommunication communication,
                                        IDDK ddk,
                                        IDevice device,
                                        string fixedName,
                                        bool addDevicePropertiesPrefix = true)
        {
            if (driver == null)
            {
                throw new ArgumentNullException(nameof(driver));
            }

            if (audit == null)
            {
                throw new ArgumentNullException(nameof(audit));
            }

            if (communication == null)
            {
                throw new ArgumentNullException(nameof(communication));
            }

            if (ddk == null)
            {
                throw new ArgumentNullException(nameof(ddk));
            }

            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }

            // An empty fixed name is rejected as well, since it would give property names like
            // "Device__Name".
            if (string.IsNullOrEmpty(fixedName))
            {
                throw new ArgumentNullException(nameof(fixedName));
            }

            m_Driver = driver;
            m_Audit = audit;
            m_Communication = communication;
            m_DDK = ddk;
            m_StatusCommands = new List<IFirmwareCommand>();
            m_FixedName = fixedName;

            // Names of some monitored objects, like TCC/CDS/EGC/PUMP, has the "Device_" property name prefix, e.g.:
            // Device_Tcc_1_1_Name, Device_Cds_1_1_Name, Device_Egc_1_Name, Device_Pump_Channel_ISOChannel_Name and Device_Pump_DualGradServer_Name.

            if (addDevicePropertiesPrefix)
            {
                m_PropertyNamePrefix = "Device_" + m_FixedName + "_";
            }
            else
            {
                m_PropertyNamePrefix = m_FixedName + "_";
            }

            m_Name = Property.CreateString(ddk,
                                           device,
                                           m_PropertyNamePrefix + "Name",
                                           null,
                                           300);
            // Renaming an instrument is audited at Info level; renaming any other monitored device
            // only at Spy level.
            m_Name.AuditLevel = GetType() == typeof(Instrument) ? AuditLevel.Info : AuditLevel.Spy;
            m_InstrumentName = Property.CreateString(ddk,
                                                     device,
                                                     m_PropertyNamePrefix + "InstrumentName",
                                                     null,
                                                     300);
            m_InstrumentName.AuditLevel = AuditLevel.Spy;
            // Forces a first full update even though the device is not configured yet.
            m_ForceUpdate = true;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// FixedName: this is a fixed name, i.e. pump instrument, controller module, servermodule, interconnect or similar.
        /// </summary>
        public string FixedName
        {
            [DebuggerStepThrough]
            get { return m_FixedName; }
        }

        /// <summary>
        /// Name is user defined.
        /// </summary>
        public string Name
        {
            get { return m_Name.Value; }
        }

        /// <summary>
        /// LogName is <FixedName>/<UserDefinedName>.
        /// </summary>
        public string LogName
        {
            [DebuggerStepThrough]
            get { return m_FixedName + "/" + Name; }
        }

        /// <summary>
        /// Instrument object to which this object is related.
        /// </summary>
        public Instrument Instrument
        {
            [DebuggerStepThrough]
            get { return m_Instrument; }
        }

        public bool ForceUpdate
        {
            [DebuggerStepThrough]
            get { return m_ForceUpdate; }

            set { m_ForceUpdate = value; }
        }

        /// <summary>
        /// Requires both an owning instrument and a non-empty name, so a device cleared by
        /// ClearData is no longer configured.
        /// </summary>
        public virtual bool IsConfigured
        {
            [DebuggerStepThrough]
            get { return m_Instrument != null && !string.IsNullOrEmpty(Name); }
        }

        /// <summary>
        /// Status commands.
        /// </summary>
        public IEnumerable<IFirmwareCommand> StatusCommands
        {
            [DebuggerStepThrough]
            get { return m_StatusCommands; }
        }
        #endregion

        #region Protected Properties

        /// <summary>
        /// The method name.
        /// </summary>
        protected static string MethodName
        {
            [DebuggerStepThrough]
            get { return Log.GetMethodName(new StackFrame(1, false).GetMethod()); }
        }

        /// <summary>
        /// The calling method name.
        /// </summary>
        protected static string CallerMethodName
        {
            [DebuggerStepThrough]
            get { return Log.GetMethodName(new StackFrame(2, false).GetMethod()); }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Compares before updating so the change is logged only once; with no instrument the name
        /// becomes the empty string.
        /// </summary>
        public void UpdateInstrumentName()
        {
            // ISymbol.Update only triggers property changed event if the value is different than the current value.

            string instrumentName;
            if (m_Instrument != null)
            {
                instrumentName = m_Instrument.Name;
            }
            else
            {
                instrumentName = Property.EmptyString;
            }

            if (instrumentName != m_InstrumentName.Value)
            {
                m_InstrumentName.Update(instrumentName);
                Log.PropertyChanged(LogName,
                                    m_InstrumentName,
                                    CallerMethodName);
            }
        }

        #region Static

        /// <summary>
        /// Does the device exist?
        /// </summary>
        /// <param name="deviceProperty"></param>
        /// <param name="instrumentName"></param>
        /// <param name="deviceName"></param>
        /// <param name="anyPropertyName"></param>
        /// <returns></returns>
        public static bool Exists(DeviceProperty deviceProperty,
                                  string instrumentName,
                                  string deviceName,
                                  string anyPropertyName)
        {
            if (string.IsNullOrEmpty(anyPropertyName))
            {
                throw new ArgumentNullException(nameof(anyPropertyName));
            }

            RequestPropertyValueArgs args;
            // The final false argument is passed through to TryGetValue; only the success flag is
            // used, the returned args are discarded.
            bool exists = deviceProperty.TryGetValue(instrumentName,
                                                     deviceName,
                                                     anyPropertyName,
                                                     out args,
                                                     false);
            return exists;
        }
        #endregion

        #region ClearData

        /// <summary>
        /// Binds the device to its instrument and name; the instrument name is refreshed before the
        /// name so LogName already reflects the new state.
        /// </summary>
        protected void Init(Instrument instrument,
                            string name)
        {
            if (instrument == null)
            {
                throw new ArgumentNullException("instrument");
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            m_Instrument = instrument;

            UpdateInstrumentName();

            if (name != m_Name.Value)
            {
                m_Name.Update(name);
                Log.PropertyChanged(LogName, m_Name, CallerMethodName);
            }

            // Set even when nothing changed, so a reconfigured device is always refreshed.
            ForceUpdate = true;
        }

        /// <summary>
        /// Does nothing and returns false when the device belongs to another instrument; a null
        /// argument clears unconditionally.
        /// </summary>
        public virtual bool ClearData(Instrument instrument)
        {
            if (m_Instrument != null &&
                instrument != null &&
                !ReferenceEquals(instrument, m_Instrument))
            {
                return false;
            }

            m_Instrument = null;
            // Clearing the name makes IsConfigured false from now on.
            m_Name.Update(Property.EmptyString);
            m_InstrumentName.Update(Property.EmptyString);
            Log.WriteLine(LogName,
                          "Data Cleared");

            return true;
        }
        #endregion

        #region Protected Methods
        protected bool ClearDataIfDeviceDoesNotExists(DeviceProperty deviceProperty,
                                                      string deviceName,
                                                      string propertyName)
        {
            if (deviceProperty == null)
            {
                throw new ArgumentNullException("deviceProperty");
            }

            Instrument instrument = Instrument;
            string instrumentName = (instrument == null) ? string.Empty : instrument.Name;

            // Unconfigured devices are never looked up; leftover instrument or name data is
            // cleared without an audit message.
            if (!IsConfigured)
            {
                // Not configured, but could be configured at some point in the past or to clear some (obsolete) data.
                if (instrument != null || !string.IsNullOrEmpty(deviceName))
                {
                    // Null clears regardless of which instrument owned the device.
                    ClearData(null);
                }

                return false;
            }

            // Configured.
            if (!Exists(deviceProperty, instrumentName, deviceName, propertyName))
            {
                // The device was configured earlier, but was removed or re-configured.
                m_Audit.AuditMessage(AuditLevel.Warning,
                                     string.Format(CultureInfo.CurrentCulture,
                                                   Message.ConfiguredDeviceCannotBeFoundDataCleared,
                                                   instrumentName,
                                                   FixedName,
                                                   deviceName));
                ClearData(null);
                // The instrument is captured before ClearData nulls the field, so it is still
                // valid here.
                instrument.SetConsumablesApproved(false,
                                                  true,
                                                  null);

                return true;
            }

            return false;
        }
        #endregion

        #region Protected Methods

        #region Static

        /// <summary>
        /// Gets the in firmware range, and rounds it to decimals.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="decimals"></param>
        /// <returns></returns>
        public static double GetInFirmwareRange(double value,
                                                double min,
                                                double max,
                                                int decimals)
        {
            double result = GetInRange(value, min, max);
            // Clamps before rounding; e.g. 2.345 with range 0..10 and 2 decimals gives 2.35
            // because midpoints round away from zero.
            result = Math.Round(result, decimals, MidpointRounding.AwayFromZero);
            return result;
        }

        /// <summary>
        /// Guarantee that value is between minimum and maximum.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        public static double GetInRange(double value,
                                        double min,
                                        double max)
        {
            // No check that min is not greater than max; if it is, values below min return min.
            if (value < min)
            {
                value = min;
            }
            else if (value > max)
            {
                value = max;
            }

            return value;
        }
        #endregion
        #endregion

        #region Public Abstract Methods
        public abstract void ClearDataIfDeviceDoesNotExists(DeviceProperty deviceProperty);

        public abstract string GetPropertiesInfo();
        #endregion

        #endregion
    }
}
