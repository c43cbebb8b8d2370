/*
 * Abstract base for a temperature-controlled compartment. It mirrors the option, compartment kind,
 * on state and set temperature as device properties and queues the matching firmware commands.
 * Init resolves property names, runs the base initialisation and then switches the firmware option
 * on; this also sets ForceUpdate, so later setters resend values even when unchanged. ClearData
 * resets the on state and temperature to the empty number and switches the option off. The static
 * GetTemperatureCompartment helpers choose between detector and column heater from the
 * instrument's properties.
 */
using System;
using Mivotor.Torrerix.DDK.IC.CommonV2;
using Mivotor.Torrerix.DDK.IC.CDM;
using Mivotor.Torrerix.Symbols;
using static Mivotor.Torrerix.DDK.IC.CDM.Command.RFID.Tag;
using Mivotor.Torrerix.DDK.IC.CommonV2.Communication;

namespace Mivotor.Torrerix.DDK.IC.CDM
{
	internal abstract class TemperatureCompartment : MonitoredDevice<Command.TemperatureCompartment>
	{
		/// <summary>
		/// Temperature limits used by SetTemperature: values are converted to degrees Celsius and
		/// bounded to 0 to 99 with no decimals.
		/// </summary>
		public static readonly CmHelpers.UnitConversion.PhysUnitEnum TemperatureUnit = CmHelpers.UnitConversion.PhysUnitEnum.DegC;
		public static readonly string TemperatureUnitName = CmHelpers.UnitConversionEx.PhysUnitName(TemperatureUnit);
		public static readonly int TemperaturePrecision = 0;
		public static readonly double TemperatureMin = 0;
		public static readonly double TemperatureMax = 99;

		/// <summary>
		/// Names of the instrument properties for this compartment, reset to the empty-string
		/// placeholder by Clear.
		/// </summary>
		public class PropertyNames
		{
			public string Mode { get; private set; }
			public string Temperature { get; private set; }

			public PropertyNames()
			{
				Clear();
			}

			public void Clear()
			{
				Mode = Mivotor.Torrerix.DDK.IC.CommonV2.Property.EmptyString;
				Temperature = Mivotor.Torrerix.DDK.IC.CommonV2.Property.EmptyString;
			}

			/// <summary>
			/// Looks up the "Mode" and "Temperature" property names for the instrument and the
			/// provider's device name; a null or empty argument throws before any name is changed.
			/// </summary>
			public void Init(DeviceProperty deviceProperty, string instrumentName, Provider provider)
			{
				try
				{
					if (deviceProperty == null)
						throw new ArgumentNullException("deviceProperty");
					if (string.IsNullOrEmpty(instrumentName))
						throw new ArgumentNullException("instrumentName");
					if (provider == null)
						throw new ArgumentNullException("provider");

					string deviceName = provider.DeviceName;
					Mode = provider.Properties.GetValue(deviceProperty, instrumentName, deviceName, "Mode");
					Temperature = provider.Properties.GetValue(deviceProperty, instrumentName, deviceName, "Temperature");
				}
				catch
				{
					throw;
				}
			}
		}

		/// <summary>
		/// m_Compartment is created with the compartment value handed in by the subclass, while
		/// m_Option is kept current by the status command registered in the constructor.
		/// </summary>
		private readonly IIntProperty m_Option;
		private readonly IIntProperty m_Compartment;
		private readonly IIntProperty m_IsOn;
		private readonly IDoubleProperty m_Temperature;

		private readonly PropertyNames m_PropertyName = new PropertyNames();

		protected TemperatureCompartment(ICDMDriver driver, IAudit audit, CommonV2.Communication.ICommunication communication, IDDK ddk, IDevice device, string fixedName, Command.TemperatureCompartment commands, TemperatureCompartmentParam compartment)
		  : base(driver, audit, communication, ddk, device, fixedName, commands, true)
		{
			try
			{
				m_Option = Mivotor.Torrerix.DDK.IC.CommonV2.Property.CreateBool(ddk, device, m_PropertyNamePrefix + "Option");
				m_Option.AuditLevel = AuditLevel.File | AuditLevel.Cod | AuditLevel.Report | AuditLevel.Report2 | AuditLevel.Report3 | AuditLevel.Report4;

				m_Compartment = Mivotor.Torrerix.DDK.IC.CommonV2.Property.CreateEnum<TemperatureCompartmentParam>(ddk, device, m_PropertyNamePrefix + "Compartment", compartment);
				m_Compartment.AuditLevel = AuditLevel.File | AuditLevel.Cod | AuditLevel.Report | AuditLevel.Report2 | AuditLevel.Report3 | AuditLevel.Report4;

				m_IsOn = Mivotor.Torrerix.DDK.IC.CommonV2.Property.CreateBool(ddk, device, m_PropertyNamePrefix + "IsOn");
				m_IsOn.AuditLevel = AuditLevel.File | AuditLevel.Cod | AuditLevel.Report | AuditLevel.Report2 | AuditLevel.Report3 | AuditLevel.Report4;

				m_Temperature = Mivotor.Torrerix.DDK.IC.CommonV2.Property.CreateDouble(ddk, device, m_PropertyNamePrefix + "Temperature", TemperatureUnit, null, double.MinValue, double.MaxValue, 3);
				m_Temperature.AuditLevel = AuditLevel.File | AuditLevel.Cod | AuditLevel.Report | AuditLevel.Report2 | AuditLevel.Report3 | AuditLevel.Report4;

				// Registers a status update command for m_Option on the Option command, with
				// OnPropertyChangedOption as its callback.
				m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_Option, device, Commands.Option, OnPropertyChangedOption));
			}
			catch
			{
				throw;
			}
		}

		public PropertyNames PropertyName { get { return m_PropertyName; } }

		/// <summary>
		/// Reads go through GetValueOrDefault, so an unset property reads as false, 0 or the enum's
		/// zero member.
		/// </summary>
		public bool Option { get { return Mivotor.Torrerix.DDK.IC.CommonV2.Property.GetBool(m_Option.Value.GetValueOrDefault()); } }
		public TemperatureCompartmentParam Compartment { get { return (TemperatureCompartmentParam)m_Compartment.Value.GetValueOrDefault(); } }
		public bool IsOn { get { return Mivotor.Torrerix.DDK.IC.CommonV2.Property.GetBool(m_IsOn.Value.GetValueOrDefault()); } }
		public double Temperature { get { return m_Temperature.Value.GetValueOrDefault(); } }

		/// <summary>
		/// Checks the instrument and its name, then defers to the overload that takes the name.
		/// </summary>
		public static TemperatureCompartmentParam GetTemperatureCompartment(DeviceProperty deviceProperty, Instrument instrument, string tcName)
		{
			if (instrument == null)
				throw new ArgumentNullException("instrument");

			string instrumentName = instrument.Name;
			if (string.IsNullOrEmpty(instrumentName))
				throw new ArgumentException("instrument.Name is empty");

			TemperatureCompartmentParam temperatureCompartment = GetTemperatureCompartment(deviceProperty, instrumentName, tcName);
			return temperatureCompartment;
		}

		public static TemperatureCompartmentParam GetTemperatureCompartment(DeviceProperty deviceProperty, string instrumentName, string tcName)
		{
			if (deviceProperty == null)
				throw new ArgumentNullException("deviceProperty");
			if (string.IsNullOrEmpty(instrumentName))
				throw new ArgumentNullException("instrumentName");
			if (string.IsNullOrEmpty(tcName))
				throw new ArgumentNullException("tcName");

			RequestPropertyValueArgs requestValues;
			// The compartment is a detector when the instrument has a "FanOnStatus" property under
			// the given name, and a column heater otherwise; the looked-up value itself is not
			// used.
			bool fanExists = deviceProperty.TryGetValue(instrumentName, tcName, "FanOnStatus", out requestValues);
			TemperatureCompartmentParam temperatureCompartment = fanExists ? TemperatureCompartmentParam.Detector : TemperatureCompartmentParam.ColumnHeater;

			return temperatureCompartment;
		}

		/// <summary>
		/// The option is switched on only after the names and the base initialisation succeed. Any
		/// failure clears the compartment with the instrument and rethrows.
		/// </summary>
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
				PropertyName.Init(deviceProperty, instrument.Name, provider);
				Init(instrument, provider.DeviceName);

				SendCommandSetOption(true);
			}
			catch
			{
				ClearData(instrument);
				throw;
			}
		}

		public override void ClearDataIfDeviceDoesNotExists(DeviceProperty deviceProperty)
		{
			string propName = Name;
			// The temperature property name decides whether the device still exists.
			base.ClearDataIfDeviceDoesNotExists(deviceProperty, propName, PropertyName.Temperature);
		}

		public override bool ClearData(Instrument instrument)
		{
			try
			{
				if (base.ClearData(instrument) == false)
					return false;

				// The on state and temperature are reset locally without sending them; the
				// firmware is only told that the option is off.
				m_IsOn.Update(Mivotor.Torrerix.DDK.IC.CommonV2.Property.EmptyNumber);
				m_Temperature.Update(Mivotor.Torrerix.DDK.IC.CommonV2.Property.EmptyNumber);
				SendCommandSetOption(false);

				return true;
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Queues the Option command as 1 or 0. Switching on also sets ForceUpdate, so the next
		/// setters resend their values even when unchanged; switching off leaves ForceUpdate as it
		/// is.
		/// </summary>
		private void SendCommandSetOption(bool value)
		{
			short optionValue = Mivotor.Torrerix.DDK.IC.CommonV2.Property.GetBoolNumber(value);
			m_Communication.AddCommand(Commands.Option.CommandInfos.Setter(), optionValue);
			Log.WriteLine(LogName, "Set Firmware Option = " + optionValue.ToString());

			if (value == true)
				ForceUpdate = true;
		}

		private void OnPropertyChangedOption(ushort commandId)
		{
			Log.PropertyChangedBool(LogName, m_Option);
		}

		/// <summary>
		/// Unlike the pump, this sends the on state to the firmware through the Mode command, as 1
		/// or 0, before updating the local property.
		/// </summary>
		public bool SetIsOn(bool value)
		{
			if (ForceUpdate == false && IsOn == value)
				return false;

			short isOn = Mivotor.Torrerix.DDK.IC.CommonV2.Property.GetBoolNumber(value);
			m_Communication.AddCommand(Commands.Mode.CommandInfos.Setter(), isOn);

			m_IsOn.Update(Mivotor.Torrerix.DDK.IC.CommonV2.Property.GetBoolNumber(value));

			Log.PropertyChangedBool(LogName, m_IsOn, CallerMethodName);

			return true;
		}

		/// <summary>
		/// Example: a Celsius request converts unchanged and is bounded to 0 to 99 with no
		/// decimals. It returns false without a command when it equals the stored temperature and
		/// ForceUpdate is off.
		/// </summary>
		public bool SetTemperature(double value, CmHelpers.UnitConversion.PhysUnitEnum unit)
		{
			double temperature = CmHelpers.UnitConversionEx.PhysUnitConvert(unit, TemperatureUnit, value);
			temperature = GetInFirmwareRange(temperature, TemperatureMin, TemperatureMax, TemperaturePrecision);

			if (ForceUpdate == false && Temperature == temperature)
				return false;

			m_Communication.AddCommand(Commands.Temperature.CommandInfos.Setter(), temperature);
			m_Temperature.Update(temperature);
			Log.PropertyChanged(LogName, TemperatureUnitName, m_Temperature, CallerMethodName);

			return true;
		}

		/// <summary>
		/// Summarises compartment, option, on state and temperature, with the temperature unit
		/// name, in one line.
		/// </summary>
		public override string GetPropertiesInfo()
		{
			string info = "Compartment = " + Compartment.ToString() +
				  ", Option = " + Option.ToString() +
				  ", IsOn = " + IsOn.ToString() +
				  ", Temperature = " + Temperature.ToString() + " " + TemperatureUnitName +
				  "";
			return info;
		}
	}
}
