/*
 * Reads which optional hardware the driver configuration enables and builds this device's symbols
 * from those flags. ReadDeviceConfiguration copies each flag from Driver.Cfg into a dedicated
 * field, an indexed option array, or both. It then merges in the hardware's own option string when
 * not in demo mode. The Create methods publish properties and commands under m_CmDevice, each
 * starting at a fixed value. CreateSampleOverlapCommandSymbols reads m_RunSampleOverlap and
 * m_RotaryOption, so ReadDeviceConfiguration must run before it. AddRotaryValveSymbol fills a
 * caller's integer type with two position names chosen by valve style.
 */
using Mivotor.Torrerix.HidUsbDiscovery;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.IntegralSS.Properties;

namespace Mivotor.Torrerix.IntegralSS
{
	partial class IntegralSSDevice
	{

		/// <summary>
		/// Fills the option fields in a fixed sequence: plain flags first, then the rotary, analog,
		/// TTL, relay and solenoid arrays, and finally the hardware option string. It returns
		/// nothing; its results are the fields and arrays it writes.
		/// </summary>
		internal void ReadDeviceConfiguration()
		{
			// For Sample Overlap device option.
			m_RunSampleOverlap = Driver.Cfg.SampleOverlapEnabled();

			//Get Device Options
			m_IOBoardEnabled = Driver.Cfg.IOBoardEnabled();
			m_VesselHeaterEnabled = Driver.Cfg.VesselHeaterEnabled();
			m_VialCoolerEnabled = Driver.Cfg.VialCoolerEnabled();
			m_LoadPumpEnabled = Driver.Cfg.PumpEnabled((int)Enums.PumpID.Load);
			m_DilutionPumpEnabled = Driver.Cfg.PumpEnabled((int)Enums.PumpID.Dilution);
			m_PresTransducerEnabled = Driver.Cfg.TransducerEnabled();
			m_LiquidLevelSensor1Enabled = Driver.Cfg.LiquidlevelSensorEnabled((int)Enums.LiquidLevelID.LiquidLevelSensor1);
			m_LiquidLevelSensor2Enabled = Driver.Cfg.LiquidlevelSensorEnabled((int)Enums.LiquidLevelID.LiquidLevelSensor2);
			m_LiquidLevelSensor3Enabled = Driver.Cfg.LiquidlevelSensorEnabled((int)Enums.LiquidLevelID.LiquidLevelSensor3);
			m_LiquidLevelSensor4Enabled = Driver.Cfg.LiquidlevelSensorEnabled((int)Enums.LiquidLevelID.LiquidLevelSensor4);
			m_RTD1Enabled = Driver.Cfg.RtdEnabled((int)Enums.RTD_ID.RTD1);
			m_RTD2Enabled = Driver.Cfg.RtdEnabled((int)Enums.RTD_ID.RTD2);

			// Each chained assignment stores one flag in both the m_RotaryOption slot and the
			// named field. Cfg numbers valves from one, while the enum value indexes the array,
			// hence the + 1. The same + 1 reappears in the stream valve loop below.
			m_RotaryOption[(int)Enums.RotaryValveID.ValveOne] = m_RotaryValve1Enabled = Driver.Cfg.RotaryValveEnabled((int)Enums.RotaryValveID.ValveOne + 1);
			m_RotaryOption[(int)Enums.RotaryValveID.ValveTwo] = m_RotaryValve2Enabled = Driver.Cfg.RotaryValveEnabled((int)Enums.RotaryValveID.ValveTwo + 1);
			m_RotaryOption[(int)Enums.RotaryValveID.ValveThree] = m_RotaryValve3Enabled = Driver.Cfg.RotaryValveEnabled((int)Enums.RotaryValveID.ValveThree + 1);
			// The valve styles are stored regardless of whether the valve is enabled, so a
			// disabled valve still gets a style value.
			m_RotaryValve1Style = Driver.Cfg.RotaryValveType((int)Enums.RotaryValveID.ValveOne + 1);
			m_RotaryValve2Style = Driver.Cfg.RotaryValveType((int)Enums.RotaryValveID.ValveTwo + 1);
			m_RotaryValve3Style = Driver.Cfg.RotaryValveType((int)Enums.RotaryValveID.ValveThree + 1);

			m_FlowSensor1Enabled = Driver.Cfg.FlowSensorEnabled((int)Enums.FlowSensorID.FlowSensor1);
			m_FlowSensor2Enabled = Driver.Cfg.FlowSensorEnabled((int)Enums.FlowSensorID.FlowSensor2);
			m_Mixermotor1Enabled = Driver.Cfg.MixermotorEnabled((int)(Enums.MotorID.MotorOne));
			m_Mixermotor2Enabled = Driver.Cfg.MixermotorEnabled((int)(Enums.MotorID.MotorTwo));

			// As with the rotary valves, each chained assignment keeps the array slot and the
			// individual field equal. Code can then test the flag either by index or by name.
			m_AnalogInputOption[(int)Enums.AnalogInputID.AnalogInput1] = m_AnalogInput1Enabled = Driver.Cfg.IsDeviceEnabled(Analoginput1);
			m_AnalogInputOption[(int)Enums.AnalogInputID.AnalogInput2] = m_AnalogInput2Enabled = Driver.Cfg.IsDeviceEnabled(Analoginput2);
			m_AnalogInputOption[(int)Enums.AnalogInputID.AnalogInput3] = m_AnalogInput3Enabled = Driver.Cfg.IsDeviceEnabled(Analoginput3);
			m_AnalogInputOption[(int)Enums.AnalogInputID.AnalogInput4] = m_AnalogInput4Enabled = Driver.Cfg.IsDeviceEnabled(Analoginput4);

			// Eight TTL inputs, each looked up by its own device identifier and stored in both
			// m_TTLOption and its numbered field.
			m_TTLOption[(int)Enums.TTLInputID.TTLInput1] = m_TTL1Enabled = Driver.Cfg.IsDeviceEnabled(TTLinput1);
			m_TTLOption[(int)Enums.TTLInputID.TTLInput2] = m_TTL2Enabled = Driver.Cfg.IsDeviceEnabled(TTLinput2);
			m_TTLOption[(int)Enums.TTLInputID.TTLInput3] = m_TTL3Enabled = Driver.Cfg.IsDeviceEnabled(TTLinput3);
			m_TTLOption[(int)Enums.TTLInputID.TTLInput4] = m_TTL4Enabled = Driver.Cfg.IsDeviceEnabled(TTLinput4);
			m_TTLOption[(int)Enums.TTLInputID.TTLInput5] = m_TTL5Enabled = Driver.Cfg.IsDeviceEnabled(TTLinput5);
			m_TTLOption[(int)Enums.TTLInputID.TTLInput6] = m_TTL6Enabled = Driver.Cfg.IsDeviceEnabled(TTLinput6);
			m_TTLOption[(int)Enums.TTLInputID.TTLInput7] = m_TTL7Enabled = Driver.Cfg.IsDeviceEnabled(TTLinput7);
			m_TTLOption[(int)Enums.TTLInputID.TTLInput8] = m_TTL8Enabled = Driver.Cfg.IsDeviceEnabled(TTLinput8);

			// Nine relay outputs follow the same pattern as the TTL inputs.
			m_RelayOption[(int)Enums.RelayOutputID.RelayOutput1] = m_Relay1Enabled = Driver.Cfg.IsDeviceEnabled(Relayoutput1);
			m_RelayOption[(int)Enums.RelayOutputID.RelayOutput2] = m_Relay2Enabled = Driver.Cfg.IsDeviceEnabled(Relayoutput2);
			m_RelayOption[(int)Enums.RelayOutputID.RelayOutput3] = m_Relay3Enabled = Driver.Cfg.IsDeviceEnabled(Relayoutput3);
			m_RelayOption[(int)Enums.RelayOutputID.RelayOutput4] = m_Relay4Enabled = Driver.Cfg.IsDeviceEnabled(Relayoutput4);
			m_RelayOption[(int)Enums.RelayOutputID.RelayOutput5] = m_Relay5Enabled = Driver.Cfg.IsDeviceEnabled(Relayoutput5);
			m_RelayOption[(int)Enums.RelayOutputID.RelayOutput6] = m_Relay6Enabled = Driver.Cfg.IsDeviceEnabled(Relayoutput6);
			m_RelayOption[(int)Enums.RelayOutputID.RelayOutput7] = m_Relay7Enabled = Driver.Cfg.IsDeviceEnabled(Relayoutput7);
			m_RelayOption[(int)Enums.RelayOutputID.RelayOutput8] = m_Relay8Enabled = Driver.Cfg.IsDeviceEnabled(Relayoutput8);
			m_RelayOption[(int)Enums.RelayOutputID.RelayOutput9] = m_Relay9Enabled = Driver.Cfg.IsDeviceEnabled(Relayoutput9);

			// Solenoids are recorded only in m_SolenoidOption; there are no per-solenoid enabled
			// fields.
			m_SolenoidOption[(int)Enums.SolenoidID.Solenoid1] = Driver.Cfg.IsDeviceEnabled(Solenoid1);
			m_SolenoidOption[(int)Enums.SolenoidID.Solenoid2] = Driver.Cfg.IsDeviceEnabled(Solenoid2);
			m_SolenoidOption[(int)Enums.SolenoidID.Solenoid3] = Driver.Cfg.IsDeviceEnabled(Solenoid3);
			m_SolenoidOption[(int)Enums.SolenoidID.Solenoid4] = Driver.Cfg.IsDeviceEnabled(Solenoid4);
			m_SolenoidOption[(int)Enums.SolenoidID.Solenoid5] = Driver.Cfg.IsDeviceEnabled(Solenoid5);
			m_SolenoidOption[(int)Enums.SolenoidID.Solenoid6] = Driver.Cfg.IsDeviceEnabled(Solenoid6);
			m_SolenoidOption[(int)Enums.SolenoidID.Solenoid7] = Driver.Cfg.IsDeviceEnabled(Solenoid7);
			m_SolenoidOption[(int)Enums.SolenoidID.Solenoid8] = Driver.Cfg.IsDeviceEnabled(Solenoid8);
			m_SolenoidOption[(int)Enums.SolenoidID.Solenoid9] = Driver.Cfg.IsDeviceEnabled(Solenoid9);
			// The device-control flag is fetched only when solenoid 9 is enabled. When it is
			// disabled, m_Solenoid9DeviceControl is left untouched rather than cleared.
			if (m_SolenoidOption[(int)Enums.SolenoidID.Solenoid9] == true)
			{
				m_Solenoid9DeviceControl = Driver.Cfg.IsSolenoidDeviceControl(Solenoid9);
			}
			m_SolenoidOption[(int)Enums.SolenoidID.Solenoid10] = Driver.Cfg.IsDeviceEnabled(Solenoid10);
			if (m_SolenoidOption[(int)Enums.SolenoidID.Solenoid10] == true)
			{
				// Same rule for solenoid 10: the control flag is read only when the solenoid is
				// enabled.
				m_Solenoid10DeviceControl = Driver.Cfg.IsSolenoidDeviceControl(Solenoid10);
			}

			// Read options from hardware
			if (Driver.Cfg.DemoMode() == DemoModeType.Disabled)
			{
				string HardwareOptions;

				// Any demo mode other than Disabled skips this query, so in demo mode only the
				// configuration flags above take effect. The option string comes back as an out
				// parameter and goes straight to GetDeviceOption.
				Driver.GetHardwareOptions(Driver.Cfg.UsbAddress(), out HardwareOptions);
				GetDeviceOption(HardwareOptions);
			}

		}

		// Create symbols related to the Flow Control feature
		private void CreateFlowSensorSymbols( )
		{
			// Set to the numbered description for whichever sensor is being built, and reused for
			// the second sensor.
			string FlowDeviceDescription;

			// Declare flow rate type
			ITypeDouble FlowType = m_DDK.CreateDouble(0.0, 5.0, 2);
			FlowType.Unit = "mL/min";
			ITypeDouble FlowLType = m_DDK.CreateDouble(0.0, 5.0, 2);
			FlowLType.Unit = "mL/min";
			ITypeDouble FlowHType = m_DDK.CreateDouble(0.0, 5.0, 2);
			FlowHType.Unit = "mL/min";

			// Flow Sensor 1
			if (FlowSensor1Enabled == true)
			{
				FlowDeviceDescription = string.Format(Resources.HID_FlowSensorDevice, 1);
				m_FlowSensor1_Struct = m_CmDevice.CreateStruct("FlowSensor_1", FlowDeviceDescription);

				m_FlowSensor1FlowRateProperty = m_FlowSensor1_Struct.CreateProperty("FlowRate", Resources.HID_FlowSensorFlowRate, FlowType);
				m_FlowSensor1FlowRateProperty.AuditLevel = AuditLevel.FolderRunAlways;
				// The rate starts at 0.0 and the low limit at 0.0. The high limit starts at 5.0,
				// the top of its range, so the limits begin at the full 0.0–5.0 span.
				m_FlowSensor1FlowRateProperty.Update(0.0);

				m_FlowSensor1LLimitProperty = m_FlowSensor1_Struct.CreateProperty("Low_Limit", Resources.HID_FlowSensorLowFlowRate, FlowLType);
				m_FlowSensor1LLimitProperty.AuditLevel = AuditLevel.FolderRunAlways;
				m_FlowSensor1LLimitProperty.Update(0.0); 
				
				m_FlowSensor1HLimitProperty = m_FlowSensor1_Struct.CreateProperty("High_Limit", Resources.HID_FlowSensorHighFlowRate, FlowHType);
				m_FlowSensor1HLimitProperty.AuditLevel = AuditLevel.FolderRunAlways;
				m_FlowSensor1HLimitProperty.Update(5.0);

				// FlowRate becomes the struct's default get property, ahead of the two limits.
				m_FlowSensor1_Struct.DefaultGetProperty = m_FlowSensor1FlowRateProperty;
			}

			// Flow Sensor 2
			if (FlowSensor2Enabled == true)
			{
				// Same layout as sensor 1, but named "FlowSensor_2" with 2 passed into the
				// description format.
				FlowDeviceDescription = string.Format(Resources.HID_FlowSensorDevice, 2);
				m_FlowSensor2_Struct = m_CmDevice.CreateStruct("FlowSensor_2", FlowDeviceDescription);

				m_FlowSensor2FlowRateProperty = m_FlowSensor2_Struct.CreateProperty("FlowRate", Resources.HID_FlowSensorFlowRate, FlowType);
				m_FlowSensor2FlowRateProperty.AuditLevel = AuditLevel.FolderRunAlways;
				m_FlowSensor2FlowRateProperty.Update(0.0);

				m_FlowSensor2LLimitProperty = m_FlowSensor2_Struct.CreateProperty("Low_Limit", Resources.HID_FlowSensorLowFlowRate, FlowLType);
				m_FlowSensor2LLimitProperty.AuditLevel = AuditLevel.FolderRunAlways;
				m_FlowSensor2LLimitProperty.Update(0.0);

				m_FlowSensor2HLimitProperty = m_FlowSensor2_Struct.CreateProperty("High_Limit", Resources.HID_FlowSensorHighFlowRate, FlowHType);
				m_FlowSensor2HLimitProperty.AuditLevel = AuditLevel.FolderRunAlways;
				m_FlowSensor2HLimitProperty.Update(5.0);

				m_FlowSensor2_Struct.DefaultGetProperty = m_FlowSensor2FlowRateProperty;
			}
		}

		// Create symbols related to the primary device
		private void CreateStandardSymbols( )
		{
			//------------------------------
			ITypeString FirmwareVersionTypeString = m_DDK.CreateString(20);
			// Firmware and boot block version strings hold up to 20 characters and start at
			// "0.0.0" until something updates them.
			m_FirmwareVersionProperty =
				m_CmDevice.CreateProperty("FirmwareVersion", Resources.HID_Firmware_version, FirmwareVersionTypeString);
			m_FirmwareVersionProperty.Update("0.0.0");

			//------------------------------
			// Boot block version.
			ITypeString BootBlockVersionTypeString = m_DDK.CreateString(20);
			m_BootBlockVersionProperty =
				m_CmDevice.CreateProperty("BootBlockVersion", Resources.HID_BootBlock_version, BootBlockVersionTypeString);
			m_BootBlockVersionProperty.Update("0.0.0");

			//------------------------------
			ITypeString BootBlockIDTypeString = m_DDK.CreateString(20);
			// The boot block ID and unique ID strings start empty.
			m_BootBlockIDProperty =
				m_CmDevice.CreateProperty("BootBlockIDString", Resources.HID_BootBlock_IDString, BootBlockIDTypeString);
			m_BootBlockIDProperty.Update("");			

			//------------------------------
			ITypeString BootBlockUniqueIDTypeString = m_DDK.CreateString(20);
			m_BootBlockUniqueIDProperty =
				m_CmDevice.CreateProperty("BootBlockUniqueIDString", Resources.HID_BootBlock_UIDString, BootBlockUniqueIDTypeString);
			m_BootBlockUniqueIDProperty.Update("");		

			//------------------------------
			// Device type ID added to support new filing and initialization operations.
			ITypeString DeviceTypeTypeString = m_DDK.CreateString(16);
			m_DeviceTypeProperty =
				m_CmDevice.CreateProperty("DeviceType", Resources.HID_DeviceType, DeviceTypeTypeString);
			// The device type is a fixed "SS" in a 16-character string type.
			m_DeviceTypeProperty.Update("SS");

			// This object exposes a read only property, not a Command symbol.
			ITypeString ModelNoTypeString = m_DDK.CreateString(20);
			// The model number goes through the standard ModelNo property ID rather than a custom
			// name, and starts at "ModelNo_SSPA".
			m_ModelNoProperty =
				m_CmDevice.CreateStandardProperty(StandardPropertyID.ModelNo, ModelNoTypeString);

			m_ModelNoProperty.Update("ModelNo_SSPA");

			//------------------------------
			// Serial Number property.
			ITypeString SerialNoTypeString = m_DDK.CreateString(32);
			// The serial number property and the SetSerialNumber parameter both use 32-character
			// strings, so any accepted parameter value fits the property.
			m_SerialNoProperty =
				m_CmDevice.CreateStandardProperty(StandardPropertyID.SerialNo, SerialNoTypeString);
			m_SerialNoProperty.Update("");

			// This command is created on Device, not m_CmDevice. Its audit level is SystemEvent,
			// while most properties in this file use FolderRunAlways.
			m_CmdSetSerialNo = Device.CreateCommand("SetSerialNumber", Resources.HID_CmdSetSerialNo);
			m_CmdSetSerialNo.OnCommand += this.OnCommand_SetSerialNo;
			m_CmdSetSerialNo.AuditLevel = AuditLevel.SystemEvent;

			ITypeString SerialNumberParmTypeString = m_DDK.CreateString(32);
			IParameter SerialNumberParm = m_CmdSetSerialNo.AddParameter(
				"SetSerialNumber", Resources.HID_CmdSetSerialNo, SerialNumberParmTypeString);
			// Marking the parameter Required means the command cannot be issued without a serial
			// number string.
			SerialNumberParm.Required = true;
		}

		// Create symbols related to the Sample Overlapping feature
		private void CreateSampleOverlapCommandSymbols()
		{
			// A 0/1 integer with the names False and True. StreamInUse, StreamLocked and
			// SSStreamReady all share this one type.
			ITypeInt NumericBool = m_DDK.CreateInt(0, 1);
			NumericBool.AddNamedValue("False", 0);
			NumericBool.AddNamedValue("True", 1);

			// Commands
			m_BeginSP = m_CmDevice.CreateCommand("BeginSSSamplePrep", Resources.HID_BEGINSP);
			// Each of the three commands has its own OnCommand handler, but all three share the
			// preflight handler OnPreflightExecCommand.
			m_BeginSP.OnCommand += OnCommandBeginSP;
			m_BeginSP.OnPreflightCommand += OnPreflightExecCommand;
			m_DelaySP = m_CmDevice.CreateCommand("DelaySS", Resources.HID_DELAYSP);
			m_DelaySP.OnCommand += OnCommandDelaySP;
			m_DelaySP.OnPreflightCommand += OnPreflightExecCommand;

			// A delay can last from 0.01 to 99.99 minutes.
			ITypeDouble DelayType = m_DDK.CreateDouble(0.01, 99.99, 2);
			DelayType.Unit = "min";
			m_DelaySP.AddParameter("Duration", Resources.HID_DelayDuration, DelayType);

			m_EndSP = m_CmDevice.CreateCommand("EndSSSamplePrep", Resources.HID_ENDSP);
			m_EndSP.OnCommand += OnCommandEndSP;
			m_EndSP.OnPreflightCommand += OnPreflightExecCommand;

			// Properties
			ITypeInt SamplePrepComplete = m_DDK.CreateInt(0, 1);
			SamplePrepComplete.AddNamedValue("Running", 0);
			SamplePrepComplete.AddNamedValue("Completed", 1);
			m_SamplePrepProperty = m_CmDevice.CreateProperty("SSSamplePrepComplete", Resources.HID_SamplePrepStatus,
				SamplePrepComplete);
			m_SamplePrepProperty.AuditLevel = AuditLevel.FolderRunAlways;
			// Completed by default.
			m_SamplePrepProperty.Update(1);

			ITypeInt SampleOverlap = m_DDK.CreateInt(0, 1);
			SampleOverlap.AddNamedValue("Disabled", 0);
			SampleOverlap.AddNamedValue("Enabled", 1);
			m_SampleOverlapProperty = m_CmDevice.CreateProperty("SampleOverlap", Resources.HID_SampleOverlap, SampleOverlap);
			m_SampleOverlapProperty.AuditLevel = AuditLevel.FolderRunAlways;
			// Mirrors the sample overlap flag read in ReadDeviceConfiguration: Enabled (1) if set,
			// Disabled (0) if not.
			var value = m_RunSampleOverlap ? 1 : 0;
			m_SampleOverlapProperty.Update(value);

			// StreamInUse starts at 0 and StreamLocked starts at 1. Both have set and
			// preflight-set handlers; SSStreamReady below has neither and starts at 0.
			m_StreamInUseProperty = m_CmDevice.CreateProperty("SSStreamInUse", Resources.HID_SreamInUse, NumericBool);
			m_StreamInUseProperty.OnSetProperty += OnSetPropertyStreamInUse;
			m_StreamInUseProperty.OnPreflightSetProperty += OnPreflightSetPropertyStreamInUse;
			m_StreamInUseProperty.AuditLevel = AuditLevel.FolderRunAlways;
			m_StreamInUseProperty.Update(0);

			m_StreamLockProperty = m_CmDevice.CreateProperty("StreamLocked", Resources.HID_StreamLock, NumericBool);
			m_StreamLockProperty.OnSetProperty += OnSetPropertyStreamLock;
			m_StreamLockProperty.OnPreflightSetProperty += OnPreflightSetPropertyStreamLock;
			m_StreamLockProperty.AuditLevel = AuditLevel.FolderRunAlways;
			m_StreamLockProperty.Update(1);

			m_SampleReadyProperty = m_CmDevice.CreateProperty("SSStreamReady", Resources.HID_SampleReadyStatus, NumericBool);
			m_SampleReadyProperty.AuditLevel = AuditLevel.FolderRunAlways;
			m_SampleReadyProperty.Update(0);

			int CascadeStreamValves = 0;
			ITypeInt StreamValveNumberType;

			// stream valve type - one based numbering to match DDK valve numbering
			int i;
			// Counts the cascaded stream valves. Disabled valves are skipped, and the first
			// enabled valve that is not Cycle_Valve_12PosType ends the loop. Each counted valve
			// adds 7 to m_MaxStreamPos. Example: valves one and two are enabled as 12-position
			// cycle valves and valve three is disabled, so the count is 2 and m_MaxStreamPos grows
			// by 14. If valve one is enabled but of another type, the count stays 0 whatever
			// valves two and three are.
			for (i = (int)Enums.RotaryValveID.ValveOne; i < (int)Enums.RotaryValveID.MaxCount; i++)
			{
				if (m_RotaryOption[i] == false)
				{
					continue;
				}

				// The type is read again from Cfg using the one-based number, rather than taken
				// from the stored style fields.
				int ValveType = Driver.Cfg.RotaryValveType(i + 1);
				if ((int)Enums.ValveType.Cycle_Valve_12PosType != ValveType)
				{
					break;
				}

				CascadeStreamValves++;
				// m_MaxStreamPos is added to here, not reset, so its value on entry is included in
				// the total.
				m_MaxStreamPos += 7;
			}

			if (CascadeStreamValves > 0)
			{
				// With two counted valves, the stream count type spans 1 to 14 and the property is
				// set to 14. With none, it spans 0 to 1 and is set to 1.
				StreamValveNumberType = m_DDK.CreateInt(1, (CascadeStreamValves * 7));
			}
			else
			{
				StreamValveNumberType = m_DDK.CreateInt(0, 1);
			}

			m_StreamValveProperty = m_CmDevice.CreateProperty("NumberOfStreamPosition", Resources.HID_SreamValve, StreamValveNumberType);
			m_StreamValveProperty.AuditLevel = AuditLevel.FolderRunAlways;
			if (CascadeStreamValves > 0)
			{
				m_StreamValveProperty.Update(CascadeStreamValves * 7);
			}
			else
			{
				m_StreamValveProperty.Update(1);
			}

			ITypeInt StreamPositionType;

			// If nothing raised m_MaxStreamPos above zero, it is forced to 1, so the position
			// range is at least 0 to 1. The initial position of 1 is valid in both branches.
			if (m_MaxStreamPos > 0)
			{
				StreamPositionType = m_DDK.CreateInt(0, m_MaxStreamPos);
			}
			else
			{
				m_MaxStreamPos = 1;
				StreamPositionType = m_DDK.CreateInt(0, 1);
			}

			m_StreamPosProperty = m_CmDevice.CreateProperty("StreamPosition", Resources.HID_SreamPos, StreamPositionType);
			m_StreamPosProperty.OnSetProperty += OnSetPropertyStreamPos;
			m_StreamPosProperty.OnPreflightSetProperty += OnPreflightSetPropertyStreamPos;
			m_StreamPosProperty.AuditLevel = AuditLevel.FolderRunAlways;
			m_StreamPosProperty.Update(1);
		}

		// Add the rotary valve position names for the given valve style
		private void AddRotaryValveSymbol(int style, ref ITypeInt Pos2Type)
		{
			// Adds two named positions to Pos2Type based on the valve style, mutating the passed
			// type in place. The stored values are the ValveType enum values, not plain 1 and 2.
			// For example, ArVerilaneType gets "10_1" at ArVerilaneType's value and "1_2" at
			// Divert_Valve2posType's value.
			if (style == (int)Enums.ValveType.ArVerilaneType)
			{
				Pos2Type.AddNamedValue("10_1", (int)Enums.ValveType.ArVerilaneType);
				Pos2Type.AddNamedValue("1_2", (int)Enums.ValveType.Divert_Valve2posType);
			}
			else if ((int)Enums.ValveType.Divert_Valve2posType == style)
			{
				// A divert valve uses the same two values but names the first "6_1".
				Pos2Type.AddNamedValue("6_1", (int)Enums.ValveType.ArVerilaneType);
				Pos2Type.AddNamedValue("1_2", (int)Enums.ValveType.Divert_Valve2posType);
			}
			else				 
			{
				// Any other style, including unrecognised values, falls through to "A" and "B",
				// mapped to the cycle and load valve type values.
				Pos2Type.AddNamedValue("A", (int)Enums.ValveType.Cycle_Valve2posType);
				Pos2Type.AddNamedValue("B", (int)Enums.ValveType.Load_Valve2posType);
			}
		}
	}

}
