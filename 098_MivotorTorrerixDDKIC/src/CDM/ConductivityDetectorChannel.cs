/*
 * Represents one conductivity detector channel as a monitored flow-path device with an Option flag
 * and a TotalConductivity value, plus a status update command that logs firmware reports of
 * Option. Init resolves the Signal property name, initializes the base device, then sends a
 * command turning the firmware option on. Any failure during Init clears the channel's data and
 * rethrows. ClearData resets tags, names and total conductivity and sends the option off.
 * SetTotalConductivity converts the value to micromho/cm and fits it to the firmware range. It
 * sends a command only when that value differs from the stored one or ForceUpdate is set, and
 * enabling the option sets ForceUpdate.
 */
using System;
using System.Collections.Generic;
using CmHelpers;
using static CmHelpers.UnitConversion;
using Mivotor.Torrerix.DDK.IC.CommonV2;
using Mivotor.Torrerix.DDK.IC.CommonV2.Communication;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.IC.CDM
{
    internal class ConductivityDetectorChannel : MonitoredDeviceFlowPath<Command.ConductivityDetector>
    {
        /// <summary>
        /// Unit in which the total conductivity is stored and sent to firmware;
        /// SetTotalConductivity converts any incoming unit to it first.
        /// </summary>
        public static readonly PhysUnitEnum ConductivityUnit = PhysUnitEnum.Micromho_cm;
        public static readonly string ConductivityUnitName = UnitConversionEx.PhysUnitName(ConductivityUnit);
        /// <summary>
        /// Minimum, maximum and precision passed to GetInFirmwareRange when a requested total
        /// conductivity is prepared for the firmware.
        /// </summary>
        public static readonly int ConductivityPrecision = 1;
        public static readonly double ConductivityMin = 0.0;
        public static readonly double ConductivityMax = double.MaxValue;

        private readonly ConductivityDetectorChannel.PropertyNames m_PropertyName = new ConductivityDetectorChannel.PropertyNames();
        private readonly IIntProperty m_Option;
        private readonly IDoubleProperty m_TotalConductivity;

        /// <summary>
        /// This class only clears the list, in ClearData; callers reach it through Tags.
        /// </summary>
        private readonly List<RfidTag> m_Tags = new List<RfidTag>();

        public ConductivityDetectorChannel(ICDMDriver driver, IAudit audit, ICommunication communication, IDDK ddk, IDevice device, Command.ConductivityDetector commands)
            : base(driver, audit, communication, ddk, device, "CD", commands)
        {
            // Created as a bool property but held as an int property; the Option getter turns the
            // stored number back into a bool.
            m_Option = Property.CreateBool(ddk, device, m_PropertyNamePrefix + "Option");
            m_Option.AuditLevel = AuditLevel.None;

            // The stored property accepts any double with three digits, while values set through
            // SetTotalConductivity are first fitted to ConductivityMin..ConductivityMax.
            m_TotalConductivity = Property.CreateDouble(ddk, device, m_PropertyNamePrefix + "TotalConductivity", ConductivityUnit, null, double.MinValue, double.MaxValue, 3);
            m_TotalConductivity.AuditLevel = AuditLevel.None;

            // Firmware status updates for Option are routed to OnPropertyChangedOption, which only
            // logs the new value.
            m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_Option, device, Commands.Option, OnPropertyChangedOption));
        }

        public PropertyNames PropertyName
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return m_PropertyName; }
        }

        public bool Option
        {
            // An unset property reads as 0 through GetValueOrDefault before it is turned into a
            // bool.
            get { return Property.GetBool(m_Option.Value.GetValueOrDefault()); }
        }

        public double TotalConductivity
        {
            // Returns 0 while the property has no value, for example after construction.
            get { return m_TotalConductivity.Value.GetValueOrDefault(); }
        }

        public List<RfidTag> Tags
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return m_Tags; }
        }

        #region "Methods - Init"
        public void Init(DeviceProperty deviceProperty, Instrument instrument, Provider provider)
        {
            if (deviceProperty == null)
                throw new ArgumentNullException("deviceProperty");

            if (instrument == null)
                throw new ArgumentNullException("instrument");

            if (provider == null)
                throw new ArgumentNullException("provider");

            try
            {
                // The order matters: names are resolved before the base Init, and the option is
                // enabled last. Enabling also sets ForceUpdate, so the next SetTotalConductivity
                // sends even an unchanged value.
                PropertyName.Init(deviceProperty, instrument.Name, provider);
                Init(instrument, provider.DeviceName);
                SendCommandSetOption(true);
            }
            catch
            {
                // Rolls back a partial Init so the channel is not left half set up; the bare throw
                // keeps the original exception and stack.
                ClearData(instrument);
                throw;
            }
        }

        public override void ClearDataIfDeviceDoesNotExists(DeviceProperty deviceProperty)
        {
            string requiredPropertyName = Name;
            // Signal is the property whose absence makes the base clear this channel.
            ClearDataIfDeviceDoesNotExists(deviceProperty, requiredPropertyName, PropertyName.Signal);
        }

        public override bool ClearData(Instrument instrument)
        {
            // When the base clears nothing, this returns false without touching tags, names or the
            // firmware option.
            if (!base.ClearData(instrument))
                return false;

            m_Tags.Clear();
            PropertyName.Clear();
            m_TotalConductivity.Update(Property.EmptyNumber);

            // Turns the firmware option off after the local data is reset; this does not change
            // ForceUpdate.
            SendCommandSetOption(false);

            return true;
        }
        #endregion

        #region "Methods - Commands"
        private void SendCommandSetOption(bool value)
        {
            short commandValue = Property.GetBoolNumber(value);
            m_Communication.AddCommand(Commands.Option.CommandInfos.Setter(), commandValue);
            Log.WriteLine(LogName, "Set Firmware Option = " + commandValue);

            // Only enabling sets ForceUpdate, so the next value-setting call sends its command
            // even if the value is unchanged.
            if (value) ForceUpdate = true;
        }

        private void OnPropertyChangedOption(ushort commandId)
        {
            Log.PropertyChangedBool(LogName, m_Option);
        }
        #endregion

        #region "Methods - Property"
        public bool SetTotalConductivity(double value, PhysUnitEnum unit)
        {
            // The converted value goes through GetInFirmwareRange with the class limits and
            // precision. The result is what gets compared, sent and stored.
            double doubleValue = UnitConversionEx.PhysUnitConvert(unit, ConductivityUnit, value);
            doubleValue = MonitoredDeviceBase.GetInFirmwareRange(doubleValue, ConductivityMin, ConductivityMax, ConductivityPrecision);

            // Uses exact double equality, so a value identical after fitting is skipped and false
            // tells the caller no command was queued.
            if (ForceUpdate == false && TotalConductivity == doubleValue)
                return false;

            // The command is queued before the local property is updated, so the stored value
            // mirrors what was sent.
            m_Communication.AddCommand(Commands.TotalConductivity.CommandInfos.Setter(), doubleValue);
            m_TotalConductivity.Update(doubleValue);
            Log.PropertyChanged(LogName, ConductivityUnitName, m_TotalConductivity, MonitoredDeviceBase.CallerMethodName);

            return true;
        }
        #endregion

        #region "Methods - Others"
        /// <summary>
        /// Only the BRILETEC and CRS consumable types count as conductivity types.
        /// </summary>
        public static bool IsConductivityType(Consumable.ConsumableType consumableType)
        {
            bool isConductivityType = consumableType == Consumable.ConsumableType.BRILETEC ||
                                      consumableType == Consumable.ConsumableType.CRS;
            return isConductivityType;
        }
        #endregion

        #region "Methods - Log"
        public override string GetPropertiesInfo()
        {
            // One-line summary of the current state for log output, with the unit name appended to
            // the conductivity.
            string info = "Option = " + Option +
                          ", TotalConductivity = " + TotalConductivity + " " + ConductivityUnitName;

            return info;
        }
        #endregion

        /// <summary>
        /// Holds the device property names resolved from the provider; they stay empty until Init
        /// and return to empty after Clear.
        /// </summary>
        public class PropertyNames
        {
            public PropertyNames()
            {
                Clear();
            }

            public void Clear()
            {
                Signal = Property.EmptyString;
            }

            public string Signal { get; private set; }

            public void Init(DeviceProperty deviceProperty, string instrumentName, Provider provider)
            {
                if (deviceProperty == null)
                    throw new System.ArgumentNullException("deviceProperty");

                if (string.IsNullOrEmpty(instrumentName))
                    throw new System.ArgumentNullException("instrumentName");

                if (provider == null)
                    throw new System.ArgumentNullException("provider");

                string deviceName = provider.DeviceName;

                // The Signal name is looked up under the "Conductivity" key for this instrument
                // and device.
                Signal = provider.Properties.GetValue(deviceProperty, instrumentName, deviceName, "Conductivity");
            }
        }
    }
}
