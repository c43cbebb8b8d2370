/*
 * Represents an eluent generator cartridge as a monitored device bound to a pump. Connected and
 * Mode flags are read from device properties, and the firmware Option is derived as their logical
 * AND. Init checks its arguments, resolves property names, initializes the base, stores the pump
 * and records its name, then applies the properties through SetProperties. A command is sent only
 * when Option changes. Turning Option on sets ForceUpdate, so the cartridge type parsed from the
 * Eluent property is always sent right afterwards; ForceUpdate is then cleared. ClearData drops
 * the pump and both flags, which turns Option off.
 */
using System;
using CmHelpers;
using Mivotor.Torrerix.DDK.IC.CommonV2;
using Mivotor.Torrerix.DDK.IC.CommonV2.Communication;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.IC.CDM
{
    internal class EluentGeneratorCartridge : MonitoredDeviceFlowPath<Command.EluentGeneratorCartridge>
    {
        private readonly EluentGeneratorCartridge.PropertyNames m_PropertyName = new EluentGeneratorCartridge.PropertyNames();
        private readonly IIntProperty m_Option;
        /// <summary>
        /// IsConnected and IsOn are kept locally only and no command is sent for them; together
        /// they decide Option in SetOption.
        /// </summary>
        private readonly IIntProperty m_IsConnected;
        private readonly IIntProperty m_IsOn;
        private readonly IIntProperty m_CartridgeType;
        private readonly IStringProperty m_PumpName;
        private Pump m_Pump;

        public EluentGeneratorCartridge(ICDMDriver driver, IAudit audit, ICommunication communication, IDDK ddk, IDevice device, Command.EluentGeneratorCartridge commands)
            : base(driver, audit, communication, ddk, device, "EG", commands)
        {
            m_Option = Property.CreateBool(ddk, device, m_PropertyNamePrefix + "Option");
            m_Option.AuditLevel = AuditLevel.None;

            m_IsConnected = Property.CreateBool(ddk, device, m_PropertyNamePrefix + "IsConnected");
            m_IsConnected.AuditLevel = AuditLevel.None;

            m_IsOn = Property.CreateBool(ddk, device, m_PropertyNamePrefix + "IsOn");
            m_IsOn.AuditLevel = AuditLevel.None;

            // The enum is stored as its int value and cast back by the CartridgeType getter.
            m_CartridgeType = Property.CreateEnum<Cartridge>(ddk, device, m_PropertyNamePrefix + "CartridgeType");
            m_CartridgeType.AuditLevel = AuditLevel.None;

            m_PumpName = Property.CreateString(ddk, device, m_PropertyNamePrefix + "PumpName", null, 300);
            m_PumpName.AuditLevel = AuditLevel.None;

            // Firmware status updates for Option and CartridgeType are routed to handlers that
            // only log the reported values.
            m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_Option, device, Commands.Option, OnPropertyChangedOption));
            m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_CartridgeType, device, Commands.CartridgeType, OnPropertyChangedCartridgeType));
        }

        public EluentGeneratorCartridge.PropertyNames PropertyName
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return m_PropertyName; }
        }

        public override bool IsConfigured
        {
            get
            {
                bool isConfigured = base.IsConfigured;

                return isConfigured;
            }
        }

        public bool IsConnected
        {
            get { return Property.GetBool(m_IsConnected.Value.GetValueOrDefault()); }
        }

        public bool IsOn
        {
            get { return Property.GetBool(m_IsOn.Value.GetValueOrDefault()); }
        }

        public bool Option
        {
            get { return Property.GetBool(m_Option.Value.GetValueOrDefault()); }
        }

        public Cartridge CartridgeType
        {
            // An unset property casts to the Cartridge value whose number is 0.
            get { return (Cartridge)m_CartridgeType.Value.GetValueOrDefault(); }
        }

        public Pump Pump
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return m_Pump; }
        }

        #region "Methods - Init"
        public void Init(DeviceProperty deviceProperty, Instrument instrument, Provider provider, Pump pump)
        {
            if (deviceProperty == null)
                throw new ArgumentNullException("deviceProperty");

            if (instrument == null)
                throw new ArgumentNullException("instrument");

            if (provider == null)
                throw new ArgumentNullException("provider");

            if (pump == null)
                throw new ArgumentNullException("pump");

            try
            {
                // Names must be resolved and the base initialized before the pump is stored and
                // its name is published to the PumpName property.
                PropertyName.Init(deviceProperty, instrument.Name, provider);
                Init(instrument, provider.DeviceName);

                m_Pump = pump;
                m_PumpName.Update(pump.Name);
                Log.PropertyChanged(LogName, nameof(Pump), pump.Name, MonitoredDeviceBase.CallerMethodName);
            }
            catch
            {
                // Rolls back a partial Init and rethrows the original exception.
                ClearData(instrument);
                throw;
            }

            // Runs outside the try block, so a failure here reaches the caller without clearing
            // the data Init already set.
            SetProperties(deviceProperty);
        }

        public override void ClearDataIfDeviceDoesNotExists(DeviceProperty deviceProperty)
        {
            string requiredPropertyName = Name;
            // CartridgeType is the property whose absence makes the base clear this cartridge.
            ClearDataIfDeviceDoesNotExists(deviceProperty, requiredPropertyName, PropertyName.CartridgeType);
        }

        public override bool ClearData(Instrument instrument)
        {
            if (!base.ClearData(instrument))
                return false;

            PropertyName.Clear();
            m_Pump = null;
            m_PumpName.Update(Property.EmptyString);
            // Clearing both flags makes SetOption derive false. It sends an off command only if
            // Option was on.
            SetCartridgeIsConnected(false);
            SetCartridgeIsOn(false);
            SetOption();

            return true;
        }
        #endregion

        public void SetProperties(DeviceProperty deviceProperty)
        {
            if (deviceProperty == null)
                throw new System.ArgumentNullException("deviceProperty");

            // An unconfigured cartridge is left untouched.
            if (IsConfigured == false) return;

            string instrumentName = Instrument.Name;
            string deviceName = Name;

            // Both flags are read before either is applied, so a missing property leaves
            // connection, mode and Option unchanged.
            if (!deviceProperty.TryGetValue(instrumentName, deviceName, PropertyName.EGC_Connected, out bool cartridgeIsConnected)) return;
            if (!deviceProperty.TryGetValue(instrumentName, deviceName, PropertyName.Mode, out bool cartridgeIsOn)) return;
            SetCartridgeIsConnected(cartridgeIsConnected);
            SetCartridgeIsOn(cartridgeIsOn);
            SetOption();
            // With Option off, the cartridge type is not sent and ForceUpdate is not reset.
            if (Option == false) return;

            if (!deviceProperty.TryGetValue(instrumentName, deviceName, PropertyName.CartridgeType, out string eluent)) return;
            if (String.IsNullOrEmpty(eluent)) return;

            CommonConstantsV2.TryGetCartridgeType(eluent, out Cartridge cartridgeType);
            SetCartridgeType(cartridgeType);

            // Cleared only after the cartridge type has gone out, so later calls send the type
            // only when it changes.
            ForceUpdate = false;
        }

        #region "Methods - Commands"
        private void SetCartridgeIsConnected(bool value)
        {
            // No-op when unchanged; this also avoids a log entry.
            if (IsConnected == value) return;

            m_IsConnected.Update(Property.GetBoolNumber(value));
            Log.PropertyChangedBool(LogName, m_IsConnected, MonitoredDeviceBase.CallerMethodName);
        }

        private void SetCartridgeIsOn(bool value)
        {
            if (IsOn == value) return;

            m_IsOn.Update(Property.GetBoolNumber(value));
            Log.PropertyChangedBool(LogName, m_IsOn, MonitoredDeviceBase.CallerMethodName);
        }

        private void SetOption()
        {
            // Example: connected true and on false gives false. If Option was true, 0 is sent and
            // stored; if it was already false, nothing happens.
            bool option = IsConnected && IsOn;

            if (Option == option) return;

            short commandValue = Property.GetBoolNumber(option);
            m_Communication.AddCommand(Commands.Option.CommandInfos.Setter(), commandValue);
            Log.PropertyChanged(LogName, m_Option.Name, option, MonitoredDeviceBase.CallerMethodName);
            m_Option.Update(commandValue);

            // Enabling sets ForceUpdate so SetCartridgeType resends the type even if it matches
            // the stored one.
            if (option) ForceUpdate = true;
        }

        private void OnPropertyChangedOption(ushort commandId)
        {
            Log.PropertyChangedBool(LogName, m_Option);
        }

        private void SetCartridgeType(Cartridge value)
        {
            // Skips when the type is unchanged, unless a force update is pending.
            if (ForceUpdate == false && CartridgeType == value)
                return;

            // The enum is sent to firmware as a short and stored locally as an int.
            m_Communication.AddCommand(Commands.CartridgeType.CommandInfos.Setter(), (short)value);
            Log.PropertyChangedEnum(LogName, m_CartridgeType.Name, (int)value, value.ToString(), MonitoredDeviceBase.CallerMethodName);
            m_CartridgeType.Update((int)value);
        }

        private void OnPropertyChangedCartridgeType(ushort commandId)
        {
            Log.PropertyChangedEnum(LogName, m_CartridgeType, CartridgeType.ToString());
        }
        #endregion

        #region "Methods - Log"
        public override string GetPropertiesInfo()
        {
            string info = "Option = " + Option +
                          ", CartridgeType = " + CartridgeType +
                          ", IsConnected = " + IsConnected +
                          ", IsOn = " + IsOn;

            return info;
        }
        #endregion

        /// <summary>
        /// Property names resolved from the provider under the keys "Connected", "Mode" and
        /// "Eluent"; they stay empty until Init and return to empty after Clear.
        /// </summary>
        public class PropertyNames
        {
            public PropertyNames()
            {
                Clear();
            }

            public void Clear()
            {
                EGC_Connected = Property.EmptyString;
                Mode = Property.EmptyString;
                CartridgeType = Property.EmptyString;
            }

            public string EGC_Connected { get; private set; }
            public string Mode { get; private set; }
            public string CartridgeType { get; private set; }

            public void Init(DeviceProperty deviceProperty, string instrumentName, Provider provider)
            {
                if (deviceProperty == null)
                    throw new System.ArgumentNullException("deviceProperty");

                if (string.IsNullOrEmpty(instrumentName))
                    throw new System.ArgumentNullException("instrumentName");

                if (provider == null)
                    throw new System.ArgumentNullException("provider");

                string deviceName = provider.DeviceName;

                EGC_Connected = provider.Properties.GetValue(deviceProperty, instrumentName, deviceName, "Connected");
                Mode = provider.Properties.GetValue(deviceProperty, instrumentName, deviceName, "Mode");
                CartridgeType = provider.Properties.GetValue(deviceProperty, instrumentName, deviceName, "Eluent");
            }
        }
    }
}
