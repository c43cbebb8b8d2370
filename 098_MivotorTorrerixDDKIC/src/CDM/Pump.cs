/*
 * Models one pump flow path: it mirrors on, priming, mode, flow rate, pressure and injection
 * volume as device properties, and queues firmware commands on the shared communication object
 * when a setter changes a value. Init resolves the pump's property names from the provider, runs
 * the base initialisation and fills the consumable groups. ClearData brings everything back to an
 * idle state. Each command-sending setter converts and range-limits its input and returns early
 * when the value is unchanged and ForceUpdate is off. Otherwise it queues the command before
 * updating the local property and logging. SetMode derives the mode from IsOn and IsPriming, so
 * those two must be set before it is called.
 */
using CmHelpers;
using System;
using Mivotor.Torrerix.DDK.IC.CDM.Properties;
using Mivotor.Torrerix.DDK.IC.CommonV2;
using Mivotor.Torrerix.DDK.IC.CDM;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK.IC.CommonV2.Communication;

namespace Mivotor.Torrerix.DDK.IC.CDM
{
	internal class Pump : MonitoredDeviceFlowPath<Command.Pump>
	{
		/// <summary>
		/// Flow rate limits used by SetFlowRate: values are converted to mL/min and passed through
		/// GetInFirmwareRange with bounds 0 and 10 and two decimals before being sent.
		/// </summary>
		public static readonly UnitConversion.PhysUnitEnum FlowRateUnit = UnitConversion.PhysUnitEnum.mLperMin;
		public static readonly string FlowRateUnitName = UnitConversionEx.PhysUnitName(FlowRateUnit);
		public static readonly int FlowRatePrecision = 2;
		public static readonly double FlowRateMin = 0;
		public static readonly double FlowRateMax = 10;
		/// <summary>
		/// Pressure limits used by SetPressure, in bar absolute, with bounds 0 and 10000 and no
		/// decimals.
		/// </summary>
		public static readonly UnitConversion.PhysUnitEnum PressureUnit = UnitConversion.PhysUnitEnum.barAbs;
		public static readonly string PressureUnitName = UnitConversionEx.PhysUnitName(PressureUnit);
		public static readonly int PressurePrecision = 0;
		public static readonly double PressureMin = 0;
		public static readonly double PressureMax = 10000;
		/// <summary>
		/// Injection volume limits used by SetInjectionVolume, in microlitres; requests below the
		/// 0.1 minimum are stored as 0 and are not sent to the firmware.
		/// </summary>
		public static readonly UnitConversion.PhysUnitEnum InjectionVolumeUnit = UnitConversion.PhysUnitEnum.microLiter;
		public static readonly string InjectionVolumeUnitName = UnitConversionEx.PhysUnitName(InjectionVolumeUnit);
		public static readonly int InjectionVolumePrecision = 1;
		public static readonly double InjectionVolumeMin = 0.1;
		public static readonly double InjectionVolumeMax = 16777.215;

		/// <summary>
		/// Holds the names of the instrument properties that belong to this pump; each name is the
		/// empty-string placeholder until Init succeeds, and again after Clear.
		/// </summary>
		public class PropertyNames
		{
			public string Motor { get; private set; }
			public string Purge { get; private set; }
			public string Flow { get; private set; }
			public string Pressure { get; private set; }

			public PropertyNames()
			{
				Clear();
			}

			public void Clear()
			{
				Motor = Mivotor.Torrerix.DDK.IC.CommonV2.Property.EmptyString;
				Purge = Mivotor.Torrerix.DDK.IC.CommonV2.Property.EmptyString;
				Flow = Mivotor.Torrerix.DDK.IC.CommonV2.Property.EmptyString;
				Pressure = Mivotor.Torrerix.DDK.IC.CommonV2.Property.EmptyString;
			}

			/// <summary>
			/// Looks up each name through the provider using the instrument name, the provider's
			/// device name and a fixed key; Motor comes from the "Mode" key and Purge from the
			/// "Priming" key. A null argument or an empty instrument name throws before any name is
			/// changed.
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
					Motor = provider.Properties.GetValue(deviceProperty, instrumentName, deviceName, "Mode");
					Purge = provider.Properties.GetValue(deviceProperty, instrumentName, deviceName, "Priming");
					Flow = provider.Properties.GetValue(deviceProperty, instrumentName, deviceName, "Flow");
					Pressure = provider.Properties.GetValue(deviceProperty, instrumentName, deviceName, "Pressure");
				}
				catch
				{
					throw;
				}
			}
		}

		/// <summary>
		/// Backing device properties. The constructor creates each one under the base's name prefix
		/// with the full double range and three decimals, so range limits are enforced only by the
		/// setters below.
		/// </summary>
		private readonly IIntProperty m_IsOn;
		private readonly IIntProperty m_IsPriming;
		private readonly IIntProperty m_Mode;
		private readonly IDoubleProperty m_FlowRate;
		private readonly IDoubleProperty m_Pressure;
		private readonly IDoubleProperty m_InjectionVolume;
		/// <summary>
		/// Filled by the status update command registered in the constructor, whereas
		/// m_InjectionVolume holds the value last requested through SetInjectionVolume.
		/// </summary>
		private readonly IDoubleProperty m_InjectionVolumeFW;

		private readonly ConsumableGroups m_Groups;
		private readonly PropertyNames m_PropertyName = new PropertyNames();

		/// <summary>
		/// Flags kept between calls; IsInjectionVolumeSentToFWPending is cleared whenever
		/// IsInjectionVolumeSentToFW changes to true.
		/// </summary>
		public class TemporaryValues
		{
			public uint FlowPathsActivePending { get; set; }
			public bool IsInjectionVolumeSentToFWPending { get; set; }
		};

		public readonly TemporaryValues Temp = new TemporaryValues();

		public Pump(ICDMDriver driver, IAudit audit, ICommunication communication, Mivotor.Torrerix.DDK.IDDK ddk, IDevice device, Command.Pump commands)
		  : base(driver, audit, communication, ddk, device, "Pump", commands)
		{
			try
			{
				m_IsOn = Mivotor.Torrerix.DDK.IC.CommonV2.Property.CreateBool(ddk, device, m_PropertyNamePrefix + "IsOn");
				m_IsOn.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.File | Mivotor.Torrerix.Symbols.AuditLevel.Cod | Mivotor.Torrerix.Symbols.AuditLevel.Report | Mivotor.Torrerix.Symbols.AuditLevel.Report2 | Mivotor.Torrerix.Symbols.AuditLevel.Report3 | Mivotor.Torrerix.Symbols.AuditLevel.Report4;

				m_IsPriming = Mivotor.Torrerix.DDK.IC.CommonV2.Property.CreateBool(ddk, device, m_PropertyNamePrefix + "IsPriming");
				m_IsPriming.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.File | Mivotor.Torrerix.Symbols.AuditLevel.Cod | Mivotor.Torrerix.Symbols.AuditLevel.Report | Mivotor.Torrerix.Symbols.AuditLevel.Report2 | Mivotor.Torrerix.Symbols.AuditLevel.Report3 | Mivotor.Torrerix.Symbols.AuditLevel.Report4;

				m_Mode = Mivotor.Torrerix.DDK.IC.CommonV2.Property.CreateEnum<Command.Pump.ModeParam>(ddk, device, m_PropertyNamePrefix + "Mode");
				m_Mode.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.File | Mivotor.Torrerix.Symbols.AuditLevel.Cod | Mivotor.Torrerix.Symbols.AuditLevel.Report | Mivotor.Torrerix.Symbols.AuditLevel.Report2 | Mivotor.Torrerix.Symbols.AuditLevel.Report3 | Mivotor.Torrerix.Symbols.AuditLevel.Report4;

				m_FlowRate = Mivotor.Torrerix.DDK.IC.CommonV2.Property.CreateDouble(ddk, device, m_PropertyNamePrefix + "FlowRate", FlowRateUnit, null, double.MinValue, double.MaxValue, 3);
				m_FlowRate.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.File | Mivotor.Torrerix.Symbols.AuditLevel.Cod | Mivotor.Torrerix.Symbols.AuditLevel.Report | Mivotor.Torrerix.Symbols.AuditLevel.Report2 | Mivotor.Torrerix.Symbols.AuditLevel.Report3 | Mivotor.Torrerix.Symbols.AuditLevel.Report4;

				m_Pressure = Mivotor.Torrerix.DDK.IC.CommonV2.Property.CreateDouble(ddk, device, m_PropertyNamePrefix + "Pressure", PressureUnit, null, double.MinValue, double.MaxValue, 3);
				m_Pressure.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.File | Mivotor.Torrerix.Symbols.AuditLevel.Cod | Mivotor.Torrerix.Symbols.AuditLevel.Report | Mivotor.Torrerix.Symbols.AuditLevel.Report2 | Mivotor.Torrerix.Symbols.AuditLevel.Report3 | Mivotor.Torrerix.Symbols.AuditLevel.Report4;

				m_InjectionVolume = Mivotor.Torrerix.DDK.IC.CommonV2.Property.CreateDouble(ddk, device, m_PropertyNamePrefix + "InjectionVolume", InjectionVolumeUnit, HelpId.InjectionsVolume, double.MinValue, double.MaxValue, 3);
				m_InjectionVolume.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.File | Mivotor.Torrerix.Symbols.AuditLevel.Cod | Mivotor.Torrerix.Symbols.AuditLevel.Report | Mivotor.Torrerix.Symbols.AuditLevel.Report2 | Mivotor.Torrerix.Symbols.AuditLevel.Report3 | Mivotor.Torrerix.Symbols.AuditLevel.Report4;

				m_InjectionVolumeFW = Mivotor.Torrerix.DDK.IC.CommonV2.Property.CreateDouble(ddk, device, m_PropertyNamePrefix + "InjectionVolumeFW", InjectionVolumeUnit, HelpId.InjectionsVolumeFW, double.MinValue, double.MaxValue, 3);
				m_InjectionVolumeFW.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.File | Mivotor.Torrerix.Symbols.AuditLevel.Cod | Mivotor.Torrerix.Symbols.AuditLevel.Report | Mivotor.Torrerix.Symbols.AuditLevel.Report2 | Mivotor.Torrerix.Symbols.AuditLevel.Report3 | Mivotor.Torrerix.Symbols.AuditLevel.Report4;

				m_Groups = new ConsumableGroups();

				// The backing field starts false, so this assignment goes through the setter's
				// change path and also clears the pending flag.
				IsInjectionVolumeSentToFW = true;

				// Registers a status command that refreshes m_InjectionVolumeFW through the
				// InjectionVolume command, with OnPropertyChangedInjectionVolumeFW as its
				// callback.
				m_StatusCommands.Add(DriverHelper.CreateUpdateCommand(m_InjectionVolumeFW, device, Commands.InjectionVolume, OnPropertyChangedInjectionVolumeFW));
			}
			catch
			{
				throw;
			}
		}

		public PropertyNames PropertyName { get { return m_PropertyName; } }

		/// <summary>
		/// The getters read stored values with GetValueOrDefault, so a property without a value
		/// reads as false, 0 or the enum's zero member.
		/// </summary>
		public bool IsOn { get { return Mivotor.Torrerix.DDK.IC.CommonV2.Property.GetBool(m_IsOn.Value.GetValueOrDefault()); } }
		public bool IsPriming { get { return Mivotor.Torrerix.DDK.IC.CommonV2.Property.GetBool(m_IsPriming.Value.GetValueOrDefault()); } }
		public Command.Pump.ModeParam Mode { get { return (Command.Pump.ModeParam)m_Mode.Value.GetValueOrDefault(); } }
		public double FlowRate { get { return m_FlowRate.Value.GetValueOrDefault(); } }
		public double Pressure { get { return m_Pressure.Value.GetValueOrDefault(); } }
		public double InjectionVolume { get { return m_InjectionVolume.Value.GetValueOrDefault(); } }
		public double InjectionVolumeFW { get { return m_InjectionVolumeFW.Value.GetValueOrDefault(); } }

		public ConsumableGroups Groups { get { return m_Groups; } }

		private bool m_IsInjectionVolumeSentToFW;
		/// <summary>
		/// Setting the same value does nothing. A change is logged only once the device is
		/// configured, and a change to true also clears Temp.IsInjectionVolumeSentToFWPending.
		/// </summary>
		public bool IsInjectionVolumeSentToFW
		{
			get
			{
				return m_IsInjectionVolumeSentToFW;
			}
			set
			{
				if (m_IsInjectionVolumeSentToFW == value)
					return;

				m_IsInjectionVolumeSentToFW = value;

				if (IsConfigured)
					Log.PropertyChanged(LogName, "IsInjectionVolumeSentToFW", value, CallerMethodName);

				if (value == true)
					Temp.IsInjectionVolumeSentToFWPending = false;
			}
		}

		/// <summary>
		/// Order matters: property names are resolved first, then the base initialisation runs with
		/// the instrument and device name, then the consumable groups are filled. If any step
		/// throws, ClearData(null) resets the pump before the exception is passed on.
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
				Groups.Init(instrument);
			}
			catch
			{
				ClearData(null);
				throw;
			}
		}

		public override void ClearDataIfDeviceDoesNotExists(DeviceProperty deviceProperty)
		{
			string propName = Name;
			// The flow property name is the one checked to decide whether the device still exists.
			base.ClearDataIfDeviceDoesNotExists(deviceProperty, propName, PropertyName.Flow);
		}

		public override bool ClearData(Instrument instrument)
		{
			try
			{
				// When the base refuses to clear, none of the pump's own state is touched and
				// false is returned.
				if (base.ClearData(instrument) == false)
					return false;

				PropertyName.Clear();
				Groups.Clear();

				IsInjectionVolumeSentToFW = true;

				// IsOn and IsPriming are reset first because SetMode derives its mode from them.
				// With both false, SetMode resolves to Off and queues that command if the mode
				// differs or ForceUpdate is set.
				SetIsOn(false);
				SetIsPriming(false);
				SetMode();
				// Re-applies the current flow rate and pressure. They are queued again only when
				// ForceUpdate is set or the range step changes the stored value.
				SetFlowRate(FlowRate, FlowRateUnit);
				SetPressure(Pressure, PressureUnit);

				return true;
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Updates only the local property and the log, with no firmware command. It returns false
		/// when the value already matches, regardless of ForceUpdate.
		/// </summary>
		public bool SetIsOn(bool value)
		{
			if (IsOn == value)
				return false;

			m_IsOn.Update(Mivotor.Torrerix.DDK.IC.CommonV2.Property.GetBoolNumber(value));

			Log.PropertyChangedBool(LogName, m_IsOn, CallerMethodName);

			return true;
		}

		/// <summary>
		/// Like SetIsOn, this sends nothing to the firmware; the device only hears of it through a
		/// later SetMode call.
		/// </summary>
		public bool SetIsPriming(bool value)
		{
			if (IsPriming == value)
				return false;

			m_IsPriming.Update(Mivotor.Torrerix.DDK.IC.CommonV2.Property.GetBoolNumber(value));

			Log.PropertyChangedBool(LogName, m_IsPriming, CallerMethodName);

			return true;
		}

		public bool SetMode()
		{
			Command.Pump.ModeParam mode;
			// Priming takes precedence over on: IsPriming true with IsOn false still gives
			// Priming, and only both false gives Off.
			if (IsPriming == true)
				mode = Command.Pump.ModeParam.Priming;
			else if (IsOn == true)
				mode = Command.Pump.ModeParam.On;
			else
				mode = Command.Pump.ModeParam.Off;

			if (ForceUpdate == false && Mode == mode)
				return false;

			// The command is queued before the local property is updated, with the mode cast to
			// short as the command argument.
			m_Communication.AddCommand(Commands.Mode.CommandInfos.Setter(), (short)mode);
			m_Mode.Update((int)mode);

			Log.PropertyChangedEnum(LogName, m_Mode, mode.ToString(), CallerMethodName);

			return true;
		}

		public bool SetFlowRate(double value, UnitConversion.PhysUnitEnum unit)
		{
			// Example: a request already in mL/min converts unchanged, then the range step applies
			// the 0 to 10 bounds and two decimals. The result is compared with the stored flow
			// rate, so an identical request returns false without queuing a command.
			double flowRate = UnitConversionEx.PhysUnitConvert(unit, FlowRateUnit, value);
			flowRate = GetInFirmwareRange(flowRate, FlowRateMin, FlowRateMax, FlowRatePrecision);

			if (ForceUpdate == false && FlowRate == flowRate)
				return false;

			m_Communication.AddCommand(Commands.FlowRate.CommandInfos.Setter(), flowRate);
			m_FlowRate.Update(flowRate);

			Log.PropertyChanged(LogName, FlowRateUnitName, m_FlowRate, CallerMethodName);

			return true;
		}

		public bool SetPressure(double value, UnitConversion.PhysUnitEnum unit)
		{
			// Same sequence as SetFlowRate, using the pressure unit, its bounds and zero decimals.
			double pressure = UnitConversionEx.PhysUnitConvert(unit, PressureUnit, value);
			pressure = GetInFirmwareRange(pressure, PressureMin, PressureMax, PressurePrecision);

			if (ForceUpdate == false && Pressure == pressure)
				return false;

			m_Communication.AddCommand(Commands.Pressure.CommandInfos.Setter(), pressure);
			m_Pressure.Update(pressure);

			Log.PropertyChanged(LogName, PressureUnitName, m_Pressure, CallerMethodName);

			return true;
		}

		public bool SetInjectionVolume(double value, UnitConversion.PhysUnitEnum unit)
		{
			// Example: 0.05 is below the 0.1 minimum and becomes 0, while 5 goes through the range
			// step with one decimal.
			double injectionVolume = value;
			if (injectionVolume < InjectionVolumeMin)	// Injection small value
				injectionVolume = 0;
			else
				injectionVolume = GetInFirmwareRange(injectionVolume, InjectionVolumeMin, InjectionVolumeMax, InjectionVolumePrecision);

			if (ForceUpdate == false && InjectionVolume == injectionVolume)
				return false;

			// A zeroed request updates the stored value and the log but queues no firmware
			// command, since 0 lies below the firmware minimum.
			if (injectionVolume >= InjectionVolumeMin)
				m_Communication.AddCommand(Commands.InjectionVolume.CommandInfos.Setter(), injectionVolume);

			m_InjectionVolume.Update(injectionVolume);
			Log.PropertyChanged(LogName, InjectionVolumeUnitName, m_InjectionVolume, CallerMethodName);

			return true;
		}

		/// <summary>
		/// Callback for the status update command registered in the constructor; it only logs
		/// m_InjectionVolumeFW under the pump's name.
		/// </summary>
		private void OnPropertyChangedInjectionVolumeFW(ushort commandId)
		{
			Log.PropertyChanged(Name, m_InjectionVolumeFW, MethodName);
		}

		/// <summary>
		/// Builds a one-line summary of mode, flow rate, pressure and injection volume, each number
		/// followed by its unit name, such as "Mode = On, FlowRate = 1.5 " and the flow unit name.
		/// </summary>
		public override string GetPropertiesInfo()
		{
			string info = "Mode = " + Mode.ToString() +
				  ", FlowRate = " + FlowRate.ToString() + " " + FlowRateUnitName +
				  ", Pressure = " + Pressure.ToString() + " " + PressureUnitName +
				  ", InjectionVolume = " + InjectionVolume.ToString() + " " + InjectionVolumeUnitName +
				  "";
			return info;
		}
	}
}
