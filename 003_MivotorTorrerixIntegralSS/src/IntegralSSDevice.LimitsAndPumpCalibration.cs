using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.IntegralSS
{
    internal partial class IntegralSSDevice
    {
        #region Constants

        /// <summary>
        /// Maximum number of repeats for the Clear Door Request command
        /// </summary>
        private static readonly uint m_MaxRepeats = 1;

        /// <summary>
        /// The minimum value for Clear Door Request command
        /// </summary>
        private static readonly uint m_MinClears = 6;

        /// <summary>
        /// The minimum value for Pump Calibration command (mL/stroke)
        /// </summary>
        private static readonly double m_MinPumpCalValue = 0.176;

        /// <summary>
        /// The maximum value for Pump Calibration command (mL/stroke)
        /// </summary>
        private static readonly double m_MaxPumpCalValue = 0.264;

        /// <summary>
        /// The minimum value for Set Vial Cooler Temp Calibration command (deg C)
        /// </summary>
        private static readonly double m_MinSetVialCoolerCalValue = 4.0;

        /// <summary>
        /// The maximum value for Set Vial Cooler Temp Calibration command (deg C)
        /// </summary>
        private static readonly double m_MaxSetdVialCoolerCalValue = 15.0;

        /// <summary>
        /// The minimum value for Measured Vial Cooler Temp Calibration command (%)
        /// </summary>
        private static readonly double m_MinMeasuredVialCoolerCalValue = 0.0;

        /// <summary>
        /// The maximum value for Measured Vial Cooler Temp Calibration command (%)
        /// </summary>
        private static readonly double m_MaxMeasuredVialCoolerCalValue = 99.0;

        /// <summary>
        /// The minimum value for Set Vessel Heater Temp Calibration command (%)
        /// </summary>
        private static readonly double m_MinSetVesselHeaterCalValue = 15.0;

        /// <summary>
        /// The maximum value for Set Vessel Heater Temp Calibration command (%)
        /// </summary>
        private static readonly double m_MaxSetdVesselHeaterCalValue = 100.0;

        /// <summary>
        /// The minimum value for Measured Vessel Heater Temp Calibration command (%)
        /// </summary>
        private static readonly double m_MinMeasuredVesselHeaterCalValue = 0.0;

        /// <summary>
        /// The maximum value for Measured Vessel Heater Temp Calibration command (%)
        /// </summary>
        private static readonly double m_MaxMeasuredVesselHeaterCalValue = 99.0;

        /// <summary>
        /// The minimum value for Flow Sensor Calibration command (Slope)
        /// </summary>
        private static readonly double m_MinFlowSensorCalSlopeValue = 0.0;

        /// <summary>
        /// The maximum value for Flow Sensor Calibration command (Slope)
        /// </summary>
        private static readonly double m_MaxFlowSensorCalSlopeValue = 5.0;

        /// <summary>
        /// The minimum value for Analog Input Calibration Slope command.
        /// </summary>
        private static readonly double m_MinAnalogInputCalSlopeValue = 1.0;

        /// <summary>
        /// The maximum value for Analog Input Calibration Slope command.
        /// </summary>
        private static readonly double m_MaxAnalogInputCalSlopeValue = 5.0;

        /// <summary>
        /// The minimum value for Analog Input Calibration Slope range.
        /// </summary>
        private static readonly double m_MinAnalogInputCalSlopeRange = 1.431E-06;

        /// <summary>
        /// The maximum value for Analog Input Calibration Slope range.
        /// </summary>
        private static readonly double m_MaxAnalogInputCalSlopeRange = 2.146E-06;

        /// <summary>
        /// The minimum offset value for Analog Input Calibration range.
        /// </summary>
        private static readonly double m_MinAnalogInputCalOffsetRange = -838860;

        /// <summary>
        /// The maximum offset value for Analog Input Calibration range.
        /// </summary>
        private static readonly double m_MaxAnalogInputCalOffsetRange = 838860;

        /// <summary>
        /// The expected amount of calibration data that are best read from the module make use of calibration workflow
        /// </summary>
        private static readonly ushort m_CalibrationDataSize = 8;

        /// <summary>
        /// TTLinput 1 for DX Micro.
        /// </summary>
        private static readonly string TTLinput1 = "dx800_input_1";

        /// <summary>
        /// TTLinput 2 for DX Micro.
        /// </summary>
        private static readonly string TTLinput2 = "dx800_input_2";

        /// <summary>
        /// TTLinput 3 for DX Micro.
        /// </summary>
        private static readonly string TTLinput3 = "dx800_input_3";

        /// <summary>
        /// TTLinput 4 for DX Micro.
        /// </summary>
        private static readonly string TTLinput4 = "dx800_input_4";

        /// <summary>
        /// TTLinput 5 for DX Micro.
        /// </summary>
        private static readonly string TTLinput5 = "dx800_input_5";

        /// <summary>
        /// TTLinput 6 for DX Micro.
        /// </summary>
        private static readonly string TTLinput6 = "dx800_input_6";

        /// <summary>
        /// TTLinput 7 for DX Micro.
        /// </summary>
        private static readonly string TTLinput7 = "dx800_input_7";

        /// <summary>
        /// TTLinput 8 for DX Micro.
        /// </summary>
        private static readonly string TTLinput8 = "dx800_input_8";

        /// <summary>
        /// Analog Input 1 for DX Micro.
        /// </summary>
        private static readonly string Analoginput1 = "dx800_Analog_Input_1";

        /// <summary>
        /// Analog Input 2 for DX Micro.
        /// </summary>
        private static readonly string Analoginput2 = "dx800_Analog_Input_2";

        /// <summary>
        /// Analog Input 3 for DX Micro.
        /// </summary>
        private static readonly string Analoginput3 = "dx800_Analog_Input_3";

        /// <summary>
        /// Analog Input 4 for DX Micro.
        /// </summary>
        private static readonly string Analoginput4 = "dx800_Analog_Input_4";

        /// <summary>
        /// First Relay output for DX Micro.
        /// </summary>
        private static readonly string Relayoutput1 = "dx800_relay_1";

        /// <summary>
        /// Second Relay output for DX Micro.
        /// </summary>
        private static readonly string Relayoutput2 = "dx800_relay_2";

        /// <summary>
        /// Third Relay output for DX Micro.
        /// </summary>
        private static readonly string Relayoutput3 = "dx800_relay_3";

        /// <summary>
        /// Fourth Relay output for DX Micro.
        /// </summary>
        private static readonly string Relayoutput4 = "dx800_relay_4";

        /// <summary>
        /// Fifth Relay output for DX Micro.
        /// </summary>
        private static readonly string Relayoutput5 = "dx800_relay_5";

        /// <summary>
        /// Sixth Relay output for DX Micro.
        /// </summary>
        private static readonly string Relayoutput6 = "dx800_relay_6";

        /// <summary>
        /// Seventh Relay output for DX Micro.
        /// </summary>
        private static readonly string Relayoutput7 = "dx800_relay_7";

        /// <summary>
        /// Eighth Relay output for DX Micro.
        /// </summary>
        private static readonly string Relayoutput8 = "dx800_relay_8";

        /// <summary>
        /// Nineth Relay output for DX Micro.
        /// </summary>
        private static readonly string Relayoutput9 = "dx800_relay_9";

        /// <summary>
        /// First Solenoid output for DX Micro.
        /// </summary>
        private static readonly string Solenoid1 = "dx800_Solenoid_1";

        /// <summary>
        /// Second Solenoid for DX Micro.
        /// </summary>
        private static readonly string Solenoid2 = "dx800_Solenoid_2";

        /// <summary>
        /// Third Solenoid for DX Micro.
        /// </summary>
        private static readonly string Solenoid3 = "dx800_Solenoid_3";

        /// <summary>
        /// Fourth Solenoid for DX Micro.
        /// </summary>
        private static readonly string Solenoid4 = "dx800_Solenoid_4";

        /// <summary>
        /// Fifth Solenoid for DX Micro.
        /// </summary>
        private static readonly string Solenoid5 = "dx800_Solenoid_5";

        /// <summary>
        /// Sixth Solenoid for DX Micro.
        /// </summary>
        private static readonly string Solenoid6 = "dx800_Solenoid_6";

        /// <summary>
        /// Seventh Solenoid for DX Micro.
        /// </summary>
        private static readonly string Solenoid7 = "dx800_Solenoid_7";

        /// <summary>
        /// Eighth Solenoid for DX Micro.
        /// </summary>
        private static readonly string Solenoid8 = "dx800_Solenoid_8";

        /// <summary>
        /// Nineth Solenoid for DX Micro.
        /// </summary>
        private static readonly string Solenoid9 = "dx800_Solenoid_9";

        /// <summary>
        /// Tenth Solenoid for DX Micro.
        /// </summary>
        private static readonly string Solenoid10 = "dx800_Solenoid_10";

        /// <summary>
        /// The maximum value for Loading Pump Prime.
        /// </summary>
        private static readonly float m_MaxPumpVolume = float.MaxValue;

        /// <summary>
        /// The maximum pump stroke value for Loading Pump Prime command.
        /// </summary>
        private static readonly float m_MaxPumpStroke = float.MaxValue;

        /// <summary>
        /// Maximum Deliver Volume for Loading Pump.
        /// </summary>
        private static readonly float m_MaxLoadingPumpDeliverVolume = (float)1000.0;

        /// <summary>
        /// Maximum Deliver Volume for Dilution Pump.
        /// </summary>
        private static readonly float m_MaxDilutionPumpDeliverVolume = (float)250;

        /// <summary>
        /// Maximum flow rate for Loading Pump.
        /// </summary>
        private static readonly float m_MaxLoadingPumpFlowRate = (float)3;

        /// <summary>
        /// Maximum flow rate for Dilution Pump.
        /// </summary>
        private static readonly float m_MaxDilutionPumpFlowRate = (float)15;

        /// <summary>
        /// Maximum DC Input Voltage.
        /// </summary>
        private static readonly float m_MaxDCVolt = (float)22.65;

        /// <summary>
        /// Error 23 Pressure Offset
        /// </summary>
        private static readonly short m_Error23PressureOffset = 35;

        /// <summary>
        /// Error 34 Analog Input 4 Slope
        /// </summary>
        private static readonly short m_Error34AnalogInput4Slope = 52;

        /// <summary>
        /// Error 3C Ambient Temperature
        /// </summary>
        private static readonly short m_Error3CAmbientTemperature = 60;

        /// <summary>
        /// Error 3F Enclosure Temperature
        /// </summary>
        private static readonly short m_Error3FEnclosureTemperature = 63;

        #endregion

        /// <summary>
        /// Publishes one pump's calibration command and its current, previous and factory
        /// value/date properties, and queues dated calibration packets to the instrument.
        /// </summary>
        internal class PumpCalibration
        {
            #region Constructor

            /// <summary>
            /// Creates one DDK device per pump. The device and property names depend on pumpType,
            /// so two instances of the same type would register duplicate names.
            /// </summary>
            public PumpCalibration(Driver driver,
                                   IDDK ddk,
                                   string deviceName,
                                   IDevice owner,
                                   PumpType pumpType)
            {
                m_Driver = driver;
                m_PumpType = pumpType;

                string deviceDescription;
                switch (m_PumpType)
                {
                    case PumpType.Loading:
                        deviceDescription = Properties.Resources.HID_LoadingPumpCal;
                        break;
                    case PumpType.Dilution:
                        deviceDescription = Properties.Resources.HID_DilutionPumpCal;
                        break;
                    // Only Loading and Dilution are supported. Any other PumpType aborts
                    // construction before a device is created.
                    default:
                        throw new ArgumentException("Not supported PumpCalibration constructor parameter pumpType = " + m_PumpType.ToString());
                }

                m_Device = ddk.CreateDevice(deviceName, deviceDescription);
                m_DeviceOwner = owner;
                m_Device.SetOwner(owner);
                // Audit level Required makes changes to this device appear in the audit trail,
                // together with the command and properties set the same way below.
                m_Device.AuditLevel = AuditLevel.Required;

                // One range type (0.176 to 0.264 mL/stroke, 4 decimals) is shared by the command
                // parameter and every value property, so changing it changes them all.
                ITypeDouble typeDouble = ddk.CreateDouble(m_MinPumpCalValue, m_MaxPumpCalValue, 4);
                typeDouble.Unit = "mL/stroke";

                if (m_PumpType == PumpType.Loading)
                {
                    m_CmdPumpCal = m_Device.CreateCommand("StartLoadingPumpCal",
                                                   Properties.Resources.HID_Calib_Pump_Volume);
                }
                else
                {
                    m_CmdPumpCal = m_Device.CreateCommand("StartDilutionPumpCal",
                                               Properties.Resources.HID_Calib_Pump_Volume);
                }
                m_CmdPumpCal.AuditLevel = AuditLevel.Required;
                m_CmdPumpCal.AddParameter(PropertyName.VolumePerPumpStroke,
                                         Properties.Resources.HID_Calib_Pump_Flow_Weight,
                                         typeDouble);
                m_CmdPumpCal.OnPreflightCommand += new CommandEventHandler(OnCommand_CmdPumpCal_Preflight);
                m_CmdPumpCal.OnCommand += new CommandEventHandler(OnCommand_CmdPumpCal);

                m_VolumePerPumpStroke = m_Device.CreateProperty(PropertyName.VolumePerPumpStroke,
                                                               Properties.Resources.HID_Calib_Pump_Flow_Weight,
                                                               typeDouble);
                m_VolumePerPumpStroke.AuditLevel = AuditLevel.Required;
                // 0.22 is the midpoint of 0.176 and 0.264 and is used as the initial value until
                // real calibration data is written.
                m_VolumePerPumpStroke.Update(0.22);
                m_VolumePerPumpStroke.OnPreflightSetProperty += new SetPropertyEventHandler(OnProperty_VolumePerPumpStroke_Set_Preflight);
                m_VolumePerPumpStroke.OnSetProperty += new SetPropertyEventHandler(OnProperty_VolumePerPumpStroke_Set);

                // Date properties hold at most 32 characters. "---" is the placeholder until a
                // date is set.
                ITypeString typeString32 = ddk.CreateString(32);
                if (m_PumpType == PumpType.Loading)
                {
                    // These property names are what users and programs see. Renaming them breaks
                    // existing references.
                    m_CurCalValue = m_Device.CreateProperty("LoadPumpVolPerStrokeCurVal",
                                                             Properties.Resources.HID_Calib_Data_Parameter,
                                                             typeDouble);
                    m_CurCalValue.Update(0.22);
                    m_CurCalValue.AuditLevel = AuditLevel.Required;
                    m_CurCalDate = m_Device.CreateProperty("LoadPumpVolPerStrokeCurDate",
                                                            Properties.Resources.HID_Calib_Date_Parameter,
                                                            typeString32);
                    m_CurCalDate.Update("---");
                    m_CurCalDate.AuditLevel = AuditLevel.Required;
                    m_PrevCalValue = m_Device.CreateProperty("LoadPumpVolPerStrokePrevVal",
                                                           Properties.Resources.HID_Calib_Prev_Data_Parameter,
                                                           typeDouble);
                    m_PrevCalValue.Update(0.22);
                    m_PrevCalValue.AuditLevel = AuditLevel.Required;
                    m_PrevCalDate = m_Device.CreateProperty("LoadPumpVolPerStrokePrevDate",
                                                           Properties.Resources.HID_Calib_Prev_Date_Parameter,
                                                           typeString32);
                    m_PrevCalDate.Update("---");
                    m_PrevCalDate.AuditLevel = AuditLevel.Required;
                    m_FacCalValue = m_Device.CreateProperty("LoadPumpVolPerStrokeFacVal",
                                                        Properties.Resources.HID_Calib_Factory_Data_Parameter,
                                                        typeDouble);
                    m_FacCalValue.Update(0.22);
                    m_FacCalValue.AuditLevel = AuditLevel.Required;
                    m_FacCalDate = m_Device.CreateProperty("LoadPumpVolPerStrokeFacDate",
                                                         Properties.Resources.HID_Calib_Factory_Date_Parameter,
                                                         typeString32);
                    m_FacCalDate.Update("---");
                    m_FacCalDate.AuditLevel = AuditLevel.Required;
                }
                else
                {
                    m_CurCalValue = m_Device.CreateProperty("DilutePumpVolPerStrokeCurVal",
                                                             Properties.Resources.HID_Calib_Data_Parameter,
                                                             typeDouble);
                    m_CurCalValue.Update(0.22);
                    m_CurCalValue.AuditLevel = AuditLevel.Required;
                    // This name differs from the other dilution names ("Dilue" instead of
                    // "Dilute"). Keep it as is, since it is a published property name.
                    m_CurCalDate = m_Device.CreateProperty("DiluePumpVolPerStrokeCurDate",
                                                            Properties.Resources.HID_Calib_Date_Parameter,
                                                            typeString32);
                    m_CurCalDate.Update("---");
                    m_CurCalDate.AuditLevel = AuditLevel.Required;
                    m_PrevCalValue = m_Device.CreateProperty("DilutePumpVolPerStrokePrevVal",
                                                           Properties.Resources.HID_Calib_Prev_Data_Parameter,
                                                           typeDouble);
                    m_PrevCalValue.Update(0.22);
                    m_PrevCalValue.AuditLevel = AuditLevel.Required;
                    m_PrevCalDate = m_Device.CreateProperty("DilutePumpVolPerStrokePrevDate",
                                                           Properties.Resources.HID_Calib_Prev_Date_Parameter,
                                                           typeString32);
                    m_PrevCalDate.Update("---");
                    m_PrevCalDate.AuditLevel = AuditLevel.Required;
                    m_FacCalValue = m_Device.CreateProperty("DilutePumpVolPerStrokeFacVal",
                                                        Properties.Resources.HID_Calib_Factory_Data_Parameter,
                                                        typeDouble);
                    m_FacCalValue.Update(0.22);
                    m_FacCalValue.AuditLevel = AuditLevel.Required;
                    m_FacCalDate = m_Device.CreateProperty("DilutePumpVolPerStrokeFacDate",
                                                         Properties.Resources.HID_Calib_Factory_Date_Parameter,
                                                         typeString32);
                    m_FacCalDate.Update("---");
                    m_FacCalDate.AuditLevel = AuditLevel.Required;
                }
            }

            #endregion

            #region Command Handler

            /// <summary>
            /// Reads and range-checks the VolumePerPumpStroke argument. It returns false only for
            /// an empty parameter during preflight, and throws InvalidOperationException when the
            /// value is outside 0.176 to 0.264.
            /// </summary>
            private bool TryGetCmdPumpCal_ParamValue(CommandEventArgs args, bool isPreflight, out double value)
            {
                IParameter pumpCalParam = args.Command.FindParameter(PropertyName.VolumePerPumpStroke);
                IParameterValue paramValue = args.ParameterValue(pumpCalParam);
                // Only the preflight path accepts a missing parameter. At run time a missing
                // parameter falls through to the last known driver value below, so the command
                // still sends data without an explicit argument.
                if (paramValue == null && isPreflight)
                {
                    // The out value is 0 here, which is below the allowed range. Callers that
                    // ignore the false return must not use it.
                    value = 0;
                    return false;	// empty parameter for preflight is valid. Custom ranger check cannot be applied since without parameter there is no value.
                }

                IDoubleParameterValue switchDoubleValue = paramValue as IDoubleParameterValue;
                if (switchDoubleValue != null)
                {
                    // A present but valueless parameter becomes 0 through GetValueOrDefault and
                    // then fails the range check.
                    value = switchDoubleValue.Value.GetValueOrDefault();
                }
                else
                {
                    // Reteive the last known value
                    value = m_Driver.Main.RatioGramstoStrokes;
                }

                // Same bounds as the DDK type (0.176 to 0.264 mL/stroke). They are repeated here
                // because the fallback value does not pass through the parameter type's own
                // limits.
                if (value < m_MinPumpCalValue || value > m_MaxPumpCalValue)
                {
                    if (switchDoubleValue != null)
                    {
                        throw new System.InvalidOperationException(string.Format(Properties.Resources.MSG_InvalidPumpCal_Value,
                            value, m_MinPumpCalValue, m_MaxPumpCalValue));
                    }
                    else
                    {
                        throw new System.InvalidOperationException(string.Format(Properties.Resources.MSG_InvalidPumpCal_Value_NoCmdParam,
                            value, m_MinPumpCalValue, m_MaxPumpCalValue, m_Driver.Main.RatioGramstoStrokes_Name));
                    }
                }
                return true;
            }

            private void OnCommand_CmdPumpCal_Preflight(CommandEventArgs args)
            {
                try
                {
                    // Set before validation, so the flag is raised even when the value check then
                    // fails.
                    Driver.Main.IsWellnessCmdInPGM = true; // Wellness command can only be executed via Wellness Panel. Any executable triggered from here must be programmed in PGM.

                    double value;
                    // The result is discarded. Preflight only needs the range check to run so that
                    // an out-of-range value is audited as an error.
                    TryGetCmdPumpCal_ParamValue(args, true, out value);
                }
                catch (Exception ex)
                {
                    Device.AuditMessage(AuditLevel.Error, ex.Message);
                }
            }

            private void OnCommand_CmdPumpCal(CommandEventArgs args)
            {
                try
                {
                    // While a calibration is running, a second start request is logged and
                    // dropped, so only one calibration packet is queued at a time.
                    if (Driver.Main.IsCalibrationRunning)
                    {
                        Driver.Main.AuditMessage(AuditLevel.Informational, Properties.Resources.MSG_Calib_Ignore_command);
                        return;
                    }

                    // Step #0: Get Parameter Value
                    double value;
                    // The check is repeated at run time because the fallback value can change
                    // after preflight. An exception here skips everything below, so nothing is
                    // queued and the stored property stays unchanged.
                    TryGetCmdPumpCal_ParamValue(args, false, out value);

                    // Step #1: Construct Calibration Data
                    m_VolumePerPumpStroke.Update(value);

                    byte[] calData = new byte[m_CalibrationDataSize];
                    // Starts at -1 because each loop increments before writing. The float fills
                    // positions 0 to 3 and the date bytes fill 4 to 7. Reordering the loops or
                    // changing the start value shifts the layout the instrument receives.
                    int dataPosition = -1;

                    // The value is narrowed to a 4-byte float because the packet reserves exactly
                    // four bytes for it. A double would need eight and overflow calData. Over
                    // 0.176 to 0.264 the float keeps far more precision than the 4 decimals the
                    // type shows.
                    float fValue = (float)value;
                    // BitConverter uses host byte order, so the float and date bytes go out in the
                    // machine's native endianness.
                    byte[] valueBytesFloat = BitConverter.GetBytes(fValue);
                    for (int byteIndex = 0; byteIndex < valueBytesFloat.Length; byteIndex++)
                    {
                        dataPosition++;
                        calData[dataPosition] = valueBytesFloat[byteIndex];
                    }

                    // Local time is used, not UTC; ToBinary also encodes the Local kind in the
                    // packed value.
                    DateTime curDatetime = DateTime.Now;
                    byte[] valueBytesDateTime = BitConverter.GetBytes(curDatetime.ToBinary());
                    // Only the upper half of the 8-byte ToBinary value is copied (indices 4 to 7).
                    // This keeps the packet at 4 + 4 = 8 bytes, matching m_CalibrationDataSize. On
                    // a little-endian host these are the high-order bytes, so the low-order
                    // time-of-day detail is dropped.
                    for (int byteIndex = (valueBytesDateTime.Length / 2); byteIndex < valueBytesDateTime.Length; byteIndex++)
                    {
                        dataPosition++;
                        calData[dataPosition] = valueBytesDateTime[byteIndex];
                    }

                    // Step #2: Add CalibrationData to Delayed Message
                    if (m_PumpType == PumpType.Loading)
                    {
                        // Loading pump data is queued under 306 and dilution under 315. The packet
                        // is sent at the command's retention time, not immediately.
                        Driver.Main.QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetLoadPumpCalVolPerStroke, calData, m_CalibrationDataSize);

                        // Step #3: Set Calibration Status
                        string displayStatus = string.Format(Properties.Resources.MSG_CAL_CALIBRATION_START, "Loading Pump");
                        // The status ID must match the pump type queued just above, or the status
                        // shown will belong to the other pump.
                        Driver.Main.SetCalibrationStatus(displayStatus, CID_START_LOAD_PUMP_VOLUME_CAL);
                    }
                    else
                    {
                        Driver.Main.QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetDilutePumpCalVolPerStroke, calData, m_CalibrationDataSize);

                        // Step #3: Set Calibration Status
                        string displayStatus = string.Format(Properties.Resources.MSG_CAL_CALIBRATION_START, "Dilution Pump");
                        Driver.Main.SetCalibrationStatus(displayStatus, CID_START_DILUTE_PUMP_VOLUME_CAL);
                    }
                }
                catch (Exception ex)
                {
                    Device.AuditMessage(AuditLevel.Error, ex.Message);
                }
            }

            private void OnProperty_VolumePerPumpStroke_Set_Preflight(SetPropertyEventArgs args)
            {
                try
                {
                    Driver.Main.IsWellnessCmdInPGM = true; // Wellness command can only be executed via Wellness Panel. Any executable triggered from here must be programmed in PGM.

                    // The range check is repeated here because the property setter has its own
                    // preflight path, separate from the command.
                    double value = GetValueDouble(args);
                    // Range check
                    if (value < m_MinPumpCalValue || value > m_MaxPumpCalValue)
                    {
                        throw new System.InvalidOperationException(string.Format(Properties.Resources.MSG_InvalidPumpCal_Value,
                            value, m_MinPumpCalValue, m_MaxPumpCalValue));
                    }
                }
                catch (Exception ex)
                {
                    Device.AuditMessage(AuditLevel.Error, ex.Message);
                }
            }

            /// <summary>
            /// Stores the value without sending calibration data. Only the command path queues a
            /// packet to the instrument.
            /// </summary>
            private void OnProperty_VolumePerPumpStroke_Set(SetPropertyEventArgs args)
            {
                try
                {
                    double value = GetValueDouble(args);
                    // No range check here. This relies on the preflight handler above and on the
                    // DDK type limits.
                    m_VolumePerPumpStroke.Update(value);
                }
                catch (Exception ex)
                {
                    Device.AuditMessage(AuditLevel.Error, ex.Message);
                }
            }

            #endregion

            #region Property

            internal IDevice Device
            {
                [DebuggerStepThrough]
                get { return m_Device; }
            }

            internal IDevice DeviceOwner
            {
                [DebuggerStepThrough]
                get { return m_DeviceOwner; }
            }

            internal Driver Driver
            {
                [DebuggerStepThrough]
                get { return m_Driver; }
            }

            /// <summary>
            /// A property without a value reads as 0 here, which lies outside the valid calibration
            /// range.
            /// </summary>
            internal double CurrentValue { get => m_CurCalValue.Value.GetValueOrDefault(); set => m_CurCalValue.Update(value); }

            /// <summary>
            /// Unlike the double getters, this returns the string value directly, with no default
            /// substitution.
            /// </summary>
            internal string CurrentDate { get => m_CurCalDate.Value; set => m_CurCalDate.Update(value); }

            internal double PreviousValue { get => m_PrevCalValue.Value.GetValueOrDefault(); set => m_PrevCalValue.Update(value); }

            internal string PreviousDate { get => m_PrevCalDate.Value; set => m_PrevCalDate.Update(value); }

            internal double FactoryValue { get => m_FacCalValue.Value.GetValueOrDefault(); set => m_FacCalValue.Update(value); }

            internal string FactoryDate { get => m_FacCalDate.Value; set => m_FacCalDate.Update(value); }

            /// <summary>
            /// A single constant is shared so that the command parameter, the property and the
            /// lookup in TryGetCmdPumpCal_ParamValue all use the same name.
            /// </summary>
            private static class PropertyName
            {
                public const string VolumePerPumpStroke = "VolumePerPumpStroke";
            }

            #endregion

            #region Data Member

            private readonly Driver m_Driver;

            private readonly IDevice m_Device;

            private readonly IDevice m_DeviceOwner;

            private readonly PumpType m_PumpType;

            private readonly ICommand m_CmdPumpCal;

            private readonly IDoubleProperty m_VolumePerPumpStroke;

            private readonly IDoubleProperty m_CurCalValue;

            private readonly IStringProperty m_CurCalDate;

            private readonly IDoubleProperty m_PrevCalValue;

            private readonly IStringProperty m_PrevCalDate;

            private readonly IDoubleProperty m_FacCalValue;

            private readonly IStringProperty m_FacCalDate;

            #endregion
        }

        internal partial class VesselHeaterCalibration
        {
            /// <summary>
            /// Only the driver is stored here. The DDK, the device and the properties stay unset
            /// until assigned elsewhere in this partial class.
            /// </summary>
            public VesselHeaterCalibration(Driver driver)
            {
                m_Driver = driver;
            }

            #region Data Member

            private IDDK m_DDK;

            private IDevice m_Device;

            private readonly Driver m_Driver;

            /// <summary>
            /// The slope and offset each keep current, previous and factory value/date pairs, the
            /// same pattern used by PumpCalibration.
            /// </summary>
            private ICommand m_CmdVesselHeaterSlopeCurCalib;
            private IDoubleProperty m_SetPoint1Property;
            private IDoubleProperty m_SetTemperature1Property;
            private IDoubleProperty m_SetPoint2Property;
            private IDoubleProperty m_SetTemperature2Property;
            private IDoubleProperty m_VesselHeaterSlopeCurValue;
            private IStringProperty m_VesselHeaterSlopeCurDate;
            private IDoubleProperty m_VesselHeaterSlopePrevValue;
            private IStringProperty m_VesselHeaterSlopePrevDate;
            private IDoubleProperty m_VesselHeaterSlopeFacValue;
            private IStringProperty m_VesselHeaterSlopeFacDate;
            private IDoubleProperty m_VesselHeaterOffsetCurValue;
            private IStringProperty m_VesselHeaterOffsetCurDate;
            private IDoubleProperty m_VesselHeaterOffsetPrevValue;
            private IStringProperty m_VesselHeaterOffsetPrevDate;
            private IDoubleProperty m_VesselHeaterOffsetFacValue;
            private IStringProperty m_VesselHeaterOffsetFacDate;
            #endregion
        }
    }
}
