/*
 * Builds and drives calibration sub-devices under the IntegralSS device: one analog input
 * calibration per analog channel index and one pressure transducer calibration. Each Create call
 * registers a child device with the DDK, adds commands that start a slope or offset calibration,
 * and adds properties that hold the current, previous and factory calibration values and dates.
 * For an analog input, OnPreflightExecCommand and OnPreflightSetProperty check the entered
 * voltmeter reading against the allowed range. OnExecCommand then queues a firmware command whose
 * code depends on the channel index and records the calibration as started. The internal
 * properties at the end let other code read and write the stored values.
 */
using System;
using System.Collections.Generic;


#region Using directives

using Mivotor.Torrerix.USBXpress;
using Mivotor.Torrerix.Symbols;
using Mivotor.ES.CommonForms;
using Mivotor.ES.CommandMessages;
using Mivotor.ES.SeriesMessages;
using UDM = Mivotor.Torrerix.USBDevManager.Driver;

using Mivotor.Torrerix.IntegralSS.Properties;

#endregion

namespace Mivotor.Torrerix.IntegralSS
{
    partial class IntegralSSDevice
    {
        internal partial class UserAnalogInputCalibration
        {
            /// <summary>
            /// Child device created in Create; stays null until Create has run.
            /// </summary>
            internal IDevice Device
            {
                get
                {
                    return this.m_Device;
                }
            }

            /// <summary>
            /// Driver whose Main object queues firmware commands and tracks calibration state for
            /// this channel.
            /// </summary>
            internal Driver Driver
            {
                get
                {
                    return this.m_Driver;
                }
            }

            /// <summary>
            /// Must be called once before any handler or property below is used, because they all
            /// dereference objects created here. The index is zero-based and selects both the
            /// display name and the firmware command codes in OnExecCommand.
            /// </summary>
            public void Create(DDK.IDDK ddk, string deviceName, IDevice owner, int index)
            {
                m_DDK = ddk;
                // The display name shows the index plus one, so index 0 appears as input 1.
                String description = String.Format(IntegralSS.Properties.Resources.HID_AnalogInputCal, index + 1);
                m_Device = ddk.CreateDevice(deviceName, description);
                this.m_Device.SetOwner(owner);
                this.m_AnaID = index;

                this.m_Device.AuditLevel = AuditLevel.ResultSet;


                // The slope value type is created with 9 as its third argument, where the offset
                // and voltage types use 1.
                ITypeDouble slopevalue = ddk.CreateDouble(IntegralSSDevice.m_MinAnalogInputCalSlopeRange, IntegralSSDevice.m_MaxAnalogInputCalSlopeRange, 9);
                slopevalue.Unit = "V";
                ITypeDouble offsetvalue = ddk.CreateDouble(IntegralSSDevice.m_MinAnalogInputCalOffsetRange, IntegralSSDevice.m_MaxAnalogInputCalOffsetRange, 1);
                ITypeString datevalue = ddk.CreateString(32);
                // The voltmeter reading type uses the same slope-value bounds that the preflight
                // handlers test against. The command parameter and the SetVoltmeterReading
                // property therefore share one range.
                ITypeDouble voltagevalue = ddk.CreateDouble(IntegralSSDevice.m_MinAnalogInputCalSlopeValue, IntegralSSDevice.m_MaxAnalogInputCalSlopeValue, 1);
                voltagevalue.Unit = "V";

                // Commands:
                this.m_CmdAnalogInputSlopeCal = this.m_Device.CreateCommand("StartAnalogInputSlopeCal", IntegralSS.Properties.Resources.HID_Calib_AnalogInput_Slope);
                this.m_CmdAnalogInputSlopeCal.AuditLevel = AuditLevel.ResultSet;
                // The reading is required, so the slope command cannot be issued without a
                // voltmeter value.
                this.m_CmdAnalogInputSlopeCal.AddParameter("SetVoltmeterReading", IntegralSS.Properties.Resources.HID_VoltMeterReading, voltagevalue).Required = true;
                // Both commands share one execute handler and one preflight handler, which tell
                // the commands apart by comparing args.Command.
                this.m_CmdAnalogInputSlopeCal.OnCommand += new CommandEventHandler(this.OnExecCommand);
                this.m_CmdAnalogInputSlopeCal.OnPreflightCommand += new Symbols.CommandEventHandler(this.OnPreflightExecCommand);

                // The property has the same name as the command parameter and holds the last
                // reading used, so it can be viewed or set outside the command.
                m_SetVoltageProperty = m_Device.CreateProperty("SetVoltmeterReading", Mivotor.Torrerix.IntegralSS.Properties.Resources.HID_VoltMeterReading, voltagevalue);
                this.m_SetVoltageProperty.AuditLevel = AuditLevel.ResultSet;
                this.m_SetVoltageProperty.Update(0.0);
                this.m_SetVoltageProperty.OnSetProperty += new SetPropertyEventHandler(this.OnSetProperty);
                this.m_SetVoltageProperty.OnPreflightSetProperty += new SetPropertyEventHandler(this.OnPreflightSetProperty);

                // Current, previous and factory slope values all reuse the slope type, so they
                // share its range. Each is paired with a date string.
                this.m_SlopeCurValue = m_Device.CreateProperty("AnalogInputSlopeCurVal", IntegralSS.Properties.Resources.HID_Calib_Data_Parameter, slopevalue);
                this.m_SlopeCurValue.AuditLevel = AuditLevel.ResultSet;
                this.m_SlopeCurValue.Update(0.0);
                this.m_SlopeCurDate = m_Device.CreateProperty("AnalogInputSlopeCurDate", IntegralSS.Properties.Resources.HID_Calib_Date_Parameter, datevalue);
                this.m_SlopeCurDate.AuditLevel = AuditLevel.ResultSet;
                // "---" is the placeholder date shown until a real date is written through the
                // setters below.
                this.m_SlopeCurDate.Update("---");

                this.m_SlopePrevValue = m_Device.CreateProperty("AnalogInputSlopePrevVal", IntegralSS.Properties.Resources.HID_Calib_Prev_Data_Parameter, slopevalue);
                this.m_SlopePrevValue.AuditLevel = AuditLevel.ResultSet;
                this.m_SlopePrevValue.Update(0.0);
                this.m_SlopePrevDate = m_Device.CreateProperty("AnalogInputSlopePrevDate", IntegralSS.Properties.Resources.HID_Calib_Prev_Date_Parameter, datevalue);
                this.m_SlopePrevDate.AuditLevel = AuditLevel.ResultSet;
                this.m_SlopePrevDate.Update("---");

                this.m_SlopeFacValue = m_Device.CreateProperty("AnalogInputSlopeFacVal", IntegralSS.Properties.Resources.HID_Calib_Factory_Data_Parameter, slopevalue);
                this.m_SlopeFacValue.AuditLevel = AuditLevel.ResultSet;
                this.m_SlopeFacValue.Update(0.0);
                this.m_SlopeFacDate = m_Device.CreateProperty("AnalogInputSlopeFacDate", IntegralSS.Properties.Resources.HID_Calib_Factory_Date_Parameter, datevalue);
                this.m_SlopeFacDate.AuditLevel = AuditLevel.ResultSet;
                this.m_SlopeFacDate.Update("---");


                // The offset command has no parameter, unlike the slope command, and needs no
                // reading from the user.
                this.m_CmdAnalogInputOffsetCal = this.m_Device.CreateCommand("StartAnalogInputOffsetCal", IntegralSS.Properties.Resources.HID_Calib_AnalogInput_Offset);
                this.m_CmdAnalogInputOffsetCal.AuditLevel = AuditLevel.ResultSet;
                this.m_CmdAnalogInputOffsetCal.OnCommand += new CommandEventHandler(this.OnExecCommand);
                this.m_CmdAnalogInputOffsetCal.OnPreflightCommand += new Symbols.CommandEventHandler(this.OnPreflightExecCommand);

                // The offset value, date and history properties follow the same current, previous
                // and factory pattern as the slope properties, using the offset value type.
                this.m_OffsetCurValue = m_Device.CreateProperty("AnalogInputOffsetCurVal", IntegralSS.Properties.Resources.HID_Calib_Offset_Data_Parameter, offsetvalue);
                this.m_OffsetCurValue.AuditLevel = AuditLevel.ResultSet;
                this.m_OffsetCurValue.Update(0.0);
                this.m_OffsetCurDate = m_Device.CreateProperty("AnalogInputOffsetCurDate", IntegralSS.Properties.Resources.HID_Calib_Offset_Date_Parameter, datevalue);
                this.m_OffsetCurDate.AuditLevel = AuditLevel.ResultSet;
                this.m_OffsetCurDate.Update("---");

                this.m_OffsetPrevValue = m_Device.CreateProperty("AnalogInputOffsetPrevVal", IntegralSS.Properties.Resources.HID_Calib_Offset_Prev_Data_Parameter, offsetvalue);
                this.m_OffsetPrevValue.AuditLevel = AuditLevel.ResultSet;
                this.m_OffsetPrevValue.Update(0.0);
                this.m_OffsetPrevDate = m_Device.CreateProperty("AnalogInputOffsetPrevDate", IntegralSS.Properties.Resources.HID_Calib_Offset_Prev_Date_Parameter, datevalue);
                this.m_OffsetPrevDate.AuditLevel = AuditLevel.ResultSet;
                this.m_OffsetPrevDate.Update("---");

                this.m_OffsetFacValue = m_Device.CreateProperty("AnalogInputOffsetFacVal", IntegralSS.Properties.Resources.HID_Calib_Offset_Factory_Data_Parameter, offsetvalue);
                this.m_OffsetFacValue.AuditLevel = AuditLevel.ResultSet;
                this.m_OffsetFacValue.Update(0.0);
                this.m_OffsetFacDate = m_Device.CreateProperty("AnalogInputOffsetFacDate", IntegralSS.Properties.Resources.HID_Calib_Offset_Factory_Date_Parameter, datevalue);
                this.m_OffsetFacDate.AuditLevel = AuditLevel.ResultSet;
                this.m_OffsetFacDate.Update("---");
            }

            /// <summary>
            /// Runs when a calibration command executes. The firmware command code is built from a
            /// base code plus twice the channel index. Slope codes start at 0x212 and offset codes
            /// at 0x211, so the codes for slope and offset alternate. For example, index 2 gives
            /// slope 0x212 + 4 = 0x216 and offset 0x211 + 4 = 0x215.
            /// </summary>
            private void OnExecCommand(Symbols.CommandEventArgs args)
            {
                // Only one calibration may run at a time. A second request is logged as
                // information and dropped without queuing anything.
                if (this.Driver.Main.IsCalibrationRunning == true)
                {
                    Driver.Main.AuditMessage(AuditLevel.Information, IntegralSS.Properties.Resources.MSG_Calib_Ignore_command);
                    return;
                }

                if (args.Command == this.m_CmdAnalogInputSlopeCal)
                {
                    // A missing or non-double parameter leaves the reading at 0.
                    float setRateValue = (float)0f;
                    IDoubleParameterValue parameterValue0 = args.ParameterValue(args.Command.FindParameter("SetVoltmeterReading")) as IDoubleParameterValue;
                    if (parameterValue0 != null)
                        setRateValue = (float)parameterValue0.Value.GetValueOrDefault();

                    // The property is updated before the command is queued, so it shows the
                    // reading that was sent.
                    this.m_SetVoltageProperty.Update(setRateValue);

                    const ushort analog_input_slop_cal = 0x212;

                    const ushort analog1_slop_cal = analog_input_slop_cal;
                    const ushort analog2_slop_cal = analog1_slop_cal + 2;
                    const ushort analog3_slop_cal = analog2_slop_cal + 2;
                    const ushort analog4_slop_cal = analog3_slop_cal + 2;

                    // Only indexes 0 to 3 are handled. Any other index queues nothing and sets no
                    // calibration status.
                    if (m_AnaID == 0)
                    {
                        // Queues the slope code together with the reading, with the command's
                        // retention time. SetCalibrationStatus then records which calibration
                        // started, so the guard above rejects further requests while it runs.
                        this.Driver.Main.QueueCmd(args.RetentionTime, (ushort)eMainControlCmd.NORMAL_COMMAND_SET, analog1_slop_cal, setRateValue);

                        string strCurrCalib = String.Format(Mivotor.Torrerix.IntegralSS.Properties.Resources.MSG_CAL_CALIBRATION_START, "Analog Input 1 Slope");

                        this.Driver.Main.SetCalibrationStatus(strCurrCalib, CID_START_ANALOGINPUT1_SLOPE_CAL);
                    }
                    else if (m_AnaID == 1)
                    {
                        this.Driver.Main.QueueCmd(args.RetentionTime, (ushort)eMainControlCmd.NORMAL_COMMAND_SET, analog2_slop_cal, setRateValue);

                        string strCurrCalib = String.Format(Mivotor.Torrerix.IntegralSS.Properties.Resources.MSG_CAL_CALIBRATION_START, "Analog Input 2 Slope");

                        this.Driver.Main.SetCalibrationStatus(strCurrCalib, CID_START_ANALOGINPUT2_SLOPE_CAL);
                    }
                    else if (m_AnaID == 2)
                    {
                        this.Driver.Main.QueueCmd(args.RetentionTime, (ushort)eMainControlCmd.NORMAL_COMMAND_SET, analog3_slop_cal, setRateValue);

                        string strCurrCalib = String.Format(Mivotor.Torrerix.IntegralSS.Properties.Resources.MSG_CAL_CALIBRATION_START, "Analog Input 3 Slope");

                        this.Driver.Main.SetCalibrationStatus(strCurrCalib, CID_START_ANALOGINPUT3_SLOPE_CAL);
                    }
                    else if (m_AnaID == 3)
                    {
                        this.Driver.Main.QueueCmd(args.RetentionTime, (ushort)eMainControlCmd.NORMAL_COMMAND_SET, analog4_slop_cal, setRateValue);

                        string strCurrCalib = String.Format(Mivotor.Torrerix.IntegralSS.Properties.Resources.MSG_CAL_CALIBRATION_START, "Analog Input 4 Slope");

                        this.Driver.Main.SetCalibrationStatus(strCurrCalib, CID_START_ANALOGINPUT4_SLOPE_CAL);
                    }
                }
                else if (args.Command == this.m_CmdAnalogInputOffsetCal)
                {
                    // Offset codes sit one below the matching slope codes: 0x211, 0x213, 0x215 and
                    // 0x217 for indexes 0 to 3.
                    const ushort analog_input_off_cal = 0x211;

                    const ushort analog1_off_cal = analog_input_off_cal;
                    const ushort analog2_off_cal = analog1_off_cal + 2;
                    const ushort analog3_off_cal = analog2_off_cal + 2;
                    const ushort analog4_off_cal = analog3_off_cal + 2;

                    if (m_AnaID == 0)
                    {
                        // The offset command is queued without a value, because the offset
                        // calibration takes no reading.
                        this.Driver.Main.QueueCmd(args.RetentionTime, (ushort)eMainControlCmd.NORMAL_COMMAND_SET, analog1_off_cal);

                        string strCurrCalib = String.Format(Mivotor.Torrerix.IntegralSS.Properties.Resources.MSG_CAL_CALIBRATION_START, "Analog Input 1 Offset");

                        this.Driver.Main.SetCalibrationStatus(strCurrCalib, CID_START_ANALOGINPUT1_OFFSET_CAL);
                    }
                    else if (m_AnaID == 1)
                    {
                        this.Driver.Main.QueueCmd(args.RetentionTime, (ushort)eMainControlCmd.NORMAL_COMMAND_SET, analog2_off_cal);

                        string strCurrCalib = String.Format(Mivotor.Torrerix.IntegralSS.Properties.Resources.MSG_CAL_CALIBRATION_START, "Analog Input 2 Offset");

                        this.Driver.Main.SetCalibrationStatus(strCurrCalib, CID_START_ANALOGINPUT2_OFFSET_CAL);
                    }
                    else if (m_AnaID == 2)
                    {
                        this.Driver.Main.QueueCmd(args.RetentionTime, (ushort)eMainControlCmd.NORMAL_COMMAND_SET, analog3_off_cal);

                        string strCurrCalib = String.Format(Mivotor.Torrerix.IntegralSS.Properties.Resources.MSG_CAL_CALIBRATION_START, "Analog Input 3 Offset");

                        this.Driver.Main.SetCalibrationStatus(strCurrCalib, CID_START_ANALOGINPUT3_OFFSET_CAL); 
                    }
                    else if (m_AnaID == 3)
                    {
                        this.Driver.Main.QueueCmd(args.RetentionTime, (ushort)eMainControlCmd.NORMAL_COMMAND_SET, analog4_off_cal);

                        string strCurrCalib = String.Format(Mivotor.Torrerix.IntegralSS.Properties.Resources.MSG_CAL_CALIBRATION_START, "Analog Input 4 Offset");

                        this.Driver.Main.SetCalibrationStatus(strCurrCalib, CID_START_ANALOGINPUT4_OFFSET_CAL);
                    }
                }
            }

            /// <summary>
            /// Called when the driver pre-flights the command.
            /// </summary>
            /// <param name="args">Provides access to the arguments associated with the command/parameter.</param>
            private void OnPreflightExecCommand(Symbols.CommandEventArgs args)
            {
                // The flag is set for both commands, before the handler checks which command is
                // being preflighted.
                Driver.Main.IsWellnessCmdInPGM = true;

                if (args.Command == this.m_CmdAnalogInputSlopeCal)
                {
                    // The reading is cast through float, so the value tested here has the same
                    // precision as the one OnExecCommand sends.
                    double setRateValue = 0d;
                    IDoubleParameterValue parameterValue0 = args.ParameterValue(args.Command.FindParameter("SetVoltmeterReading")) as IDoubleParameterValue;
                    if (parameterValue0 != null)
                        setRateValue = (float)parameterValue0.Value.GetValueOrDefault();

                    // An out-of-range reading only produces a warning in the audit trail.
                    // Preflight is not stopped, and OnExecCommand does not repeat the check.
                    if (setRateValue < IntegralSSDevice.m_MinAnalogInputCalSlopeValue || setRateValue > IntegralSSDevice.m_MaxAnalogInputCalSlopeValue)
                    {
                        string errorMsg = string.Format(IntegralSS.Properties.Resources.MSG_Trans_Slope_Calib_Value_Error, IntegralSSDevice.m_MinAnalogInputCalSlopeValue, IntegralSSDevice.m_MaxAnalogInputCalSlopeValue);
                        Device.AuditMessage(AuditLevel.Warning, errorMsg);
                    }
                }
            }

            /// <summary>
            /// Called when the driver, going offline or going preflight, sets a real time property to a new value.
            /// </summary>
            /// <remarks>
            /// Inside this function you do not actually set the properties value, the driver
            /// does not allow this, you should just make sure that the value is valid based 
            /// upon the arguments.  If the value is not valid, you can throw an exception and 
            /// create a user message.
            /// </remarks>
            /// <param name="args">Provides access to the new property value, the property, and device.</param>
            private void OnPreflightSetProperty(SetPropertyEventArgs args)
            {
                try
                {
                    // Sets the same flag as the command preflight, so setting the property also
                    // marks the flag.
                    Driver.Main.IsWellnessCmdInPGM = true;

                    if (args.Property == this.m_SetVoltageProperty)
                    {
                        // The new value is read from the event arguments, not from the property,
                        // because the property still holds its old value during preflight.
                        float setVoltageValue = IntegralSSDevice.FloatFromDoubleEventArgs(args);

                        // As with the command preflight, an out-of-range voltage produces a
                        // warning and the value is not rejected.
                        if (setVoltageValue < IntegralSSDevice.m_MinAnalogInputCalSlopeValue || setVoltageValue > IntegralSSDevice.m_MaxAnalogInputCalSlopeValue)
                        {
                            string errorMsg = string.Format(IntegralSS.Properties.Resources.MSG_Trans_Slope_Calib_Value_Error, IntegralSSDevice.m_MinAnalogInputCalSlopeValue, IntegralSSDevice.m_MaxAnalogInputCalSlopeValue);
                            Device.AuditMessage(AuditLevel.Warning, errorMsg);
                        }
                    }
                }
                catch(Exception e)
                {
                    // Any exception during the check is turned into a warning audit message, so
                    // preflight of the property never fails from this handler.
                    string strErr = string.Format("IntegralSS: OnPreflightSetVoltageProperty: {0}", e.Message);
                    Device.AuditMessage(AuditLevel.Warning, strErr);
                }
            }

            /// <summary>
            /// Called when a real-time property is set and the device is online.  This function allows you a chance to move the real-time value to the instrument.
            /// </summary>
            /// <remarks>
            /// Not all of your real-time properties will need to get handled here, because most of
            /// them won't cause any immediate affect when they are written.  The properties
            /// that cause immediate feedback (like a pumps' flow rate) should be handled in this function.
            /// Normally in this function you would set the property to be offline and then send your
            /// command to the instrument to make the appropriate change.  The driver will automatically
            /// revert your property back to its currently known value if you set it online and don't
            /// handle it.
            /// </remarks>
            /// <param name="args">Provides access to the new property value, the property, and device.</param>
            private void OnSetProperty(SetPropertyEventArgs args)
            {
                try
                {
                    // Only the voltmeter reading property is handled here, and no firmware command
                    // is sent. The new value is just written into the property so it keeps the
                    // value that was set.
                    if (args.Property == this.m_SetVoltageProperty)
                    {
                        float setVoltageValue = IntegralSSDevice.FloatFromDoubleEventArgs(args);

                        this.m_SetVoltageProperty.Update(setVoltageValue);
                    }
                }
                catch(Exception e)
                {
                    // Errors are logged as warnings and swallowed, so the property keeps its
                    // previous value.
                    string strErr = string.Format("IntegralSS: OnSetVoltageProperty: {0}", e.Message);
                    Device.AuditMessage(AuditLevel.Warning, strErr);
                }
            }

            /// <summary>
            /// Returns 0 when the property has no value. This hides the difference between an unset
            /// value and a value of 0.
            /// </summary>
            internal double AnalogInputSlopeCurValue 
            { 
                get 
                {
                    if (this.m_SlopeCurValue.Value.HasValue == true)
                        return this.m_SlopeCurValue.Value.GetValueOrDefault();
                    return 0;
                } 
                set 
                { 
                    this.m_SlopeCurValue.Update(value); 
                } 
            }

            /// <summary>
            /// Returns the stored string, which is "---" until a date has been written.
            /// </summary>
            internal string AnalogInputSlopeCurDate 
            {
                get 
                {
                    return this.m_SlopeCurDate.Value;
                } 
                set 
                { 
                    this.m_SlopeCurDate.Update(value); 
                } 
            }

            /// <summary>
            /// Previous slope value, read and written the same way as the current value.
            /// </summary>
            internal double AnalogInputSlopePrevValue 
            { 
                get 
                {
                    if (this.m_SlopePrevValue.Value.HasValue == true)
                        return this.m_SlopePrevValue.Value.GetValueOrDefault();
                    return 0;

                } 
                set 
                { 
                    this.m_SlopePrevValue.Update(value); 
                } 
            }

            internal string AnalogInputSlopePrevDate 
            {
                get 
                {
                    return this.m_SlopePrevDate.Value;
                } 
                set 
                { 
                    this.m_SlopePrevDate.Update(value); 
                } 
            }

            /// <summary>
            /// Factory slope value; the getter falls back to 0 when no value is stored.
            /// </summary>
            internal double AnalogInputSlopeFacValue 
            { 
                get 
                {
                    if (this.m_SlopeFacValue.Value.HasValue == true)
                        return this.m_SlopeFacValue.Value.GetValueOrDefault();
                    return 0;
                } 
                set 
                { 
                    this.m_SlopeFacValue.Update(value); 
                } 
            }

            internal string AnalogInputSlopeFacDate 
            {
                get 
                {
                    return this.m_SlopeFacDate.Value;
                } 
                set 
                { 
                    this.m_SlopeFacDate.Update(value); 
                } 
            }

            /// <summary>
            /// Current offset value; an unset property reads as 0.
            /// </summary>
            internal double AnalogInputOffsetCurValue 
            { 
                get 
                {
                    if (this.m_OffsetCurValue.Value.HasValue == true)
                        return this.m_OffsetCurValue.Value.GetValueOrDefault();
                    return 0;
                } 
                set 
                { 
                    this.m_OffsetCurValue.Update(value); 
                } 
            }

            /// <summary>
            /// The offset date getters return the stored string directly, with no fallback.
            /// </summary>
            internal string AnalogInputOffsetCurDate 
            {
                get 
                {
                    return this.m_OffsetCurDate.Value;
                } 
                set 
                { 
                    this.m_OffsetCurDate.Update(value); 
                } 
            }

            internal double AnalogInputOffsetPrevValue 
            { 
                get 
                {
                    if (this.m_OffsetPrevValue.Value.HasValue == true)
                        return this.m_OffsetPrevValue.Value.GetValueOrDefault();
                    return 0;
                } 
                set 
                { 
                    this.m_OffsetPrevValue.Update(value); 
                } 
            }

            internal string AnalogInputOffsetPrevDate 
            {
                get 
                {
                    return this.m_OffsetPrevDate.Value;
                } 
                set 
                { 
                    this.m_OffsetPrevDate.Update(value); 
                } 
            }

            /// <summary>
            /// Factory offset value, using the same 0 fallback as the other value getters.
            /// </summary>
            internal double AnalogInputOffsetFacValue 
            { 
                get 
                {
                    if (this.m_OffsetFacValue.Value.HasValue == true)
                        return this.m_OffsetFacValue.Value.GetValueOrDefault();
                    return 0;
                } 
                set 
                { 
                    this.m_OffsetFacValue.Update(value); 
                } 
            }

            internal string AnalogInputOffsetFacDate 
            {
                get 
                {
                    return this.m_OffsetFacDate.Value;
                } 
                set 
                { 
		            this.m_OffsetFacDate.Update(value); 
	            } 
            }
        }

        internal partial class PressureTransducerCalibration
        {
            /// <summary>
            /// DDK instance and child device, both set in Create.
            /// </summary>
            private DDK.IDDK m_DDK;
            private IDevice m_Device;

            /// <summary>
            /// Driver is fixed at construction, so it is available before Create runs.
            /// </summary>
            private readonly Driver m_Driver;

            /// <summary>
            /// The slope command carries a read value; the offset command has no parameter.
            /// </summary>
            private ICommand m_CmdPTSlopeCurCalib;
            private ICommand m_CmdPTOffsetCurCalib;

            /// <summary>
            /// Holds the last pressure reading entered. Its value type is the same as the slope
            /// command parameter and the stored slope values.
            /// </summary>
            private IDoubleProperty m_SetReadValueProperty;

            /// <summary>
            /// Current, previous and factory offset values, each paired with a date string.
            /// </summary>
            private IDoubleProperty m_PTOffsetCurValue;
            private IStringProperty m_PTOffsetCurDate;
            private IDoubleProperty m_PTOffsetPrevValue;
            private IStringProperty m_PTOffsetPrevDate;
            private IDoubleProperty m_PTOffsetFacValue;
            private IStringProperty m_PTOffsetFacDate;

            /// <summary>
            /// Current, previous and factory slope values, each paired with a date string.
            /// </summary>
            private IDoubleProperty m_PTSlopeCurValue;
            private IStringProperty m_PTSlopeCurDate;
            private IDoubleProperty m_PTSlopePrevValue;
            private IStringProperty m_PTSlopePrevDate;
            private IDoubleProperty m_PTSlopeFacValue;
            private IStringProperty m_PTSlopeFacDate;

            /// <summary>
            /// Only stores the driver. Create must still be called to build the device and its
            /// members.
            /// </summary>
            public PressureTransducerCalibration(Driver driver)
            {
                this.m_Driver = driver;
            }        

            /// <summary>
            /// Registers one pressure transducer calibration device under the owner. It uses the
            /// same command and property layout as the analog input calibration, but with psi-based
            /// types and no channel index.
            /// </summary>
            public void Create(DDK.IDDK ddk, string deviceName, IDevice owner)
            {
                m_DDK = ddk;
                m_Device = ddk.CreateDevice(deviceName, Mivotor.Torrerix.IntegralSS.Properties.Resources.HID_TransducerCal);
                this.m_Device.SetOwner(owner);

                this.m_Device.AuditLevel = AuditLevel.ResultSet;


                // Offset values are limited to ±838860. The slope type runs from 10 to 5000 psi
                // and is shared by the read value parameter and the slope properties.
                ITypeDouble offsetvalue = ddk.CreateDouble(-838860, +838860, 1);
                ITypeDouble slopeValue = ddk.CreateDouble(10, 5000, 1);
                slopeValue.Unit = "psi";
                ITypeString datevalue = ddk.CreateString(32);  

                // Commands:
                this.m_CmdPTSlopeCurCalib = this.m_Device.CreateCommand("StartPresTransSlopeCal", IntegralSS.Properties.Resources.HID_Calib_PresTran_Slope);
                this.m_CmdPTSlopeCurCalib.AuditLevel = AuditLevel.ResultSet;
                // The parameter is required and audited at result-set level, so every slope
                // calibration records the reading that was entered.
                IDoubleParameter readValueParam = this.m_CmdPTSlopeCurCalib.AddParameter("SetReadValue", IntegralSS.Properties.Resources.HID_Calib_PresTran_ReadValue, slopeValue);
                readValueParam.Required = true;
                readValueParam.AuditLevel = AuditLevel.ResultSet;
                // Both commands are wired to this class's OnExecCommand and OnPreflightExecCommand
                // handlers, which distinguish them by the command in the event arguments.
                this.m_CmdPTSlopeCurCalib.OnCommand += new CommandEventHandler(this.OnExecCommand);
                this.m_CmdPTSlopeCurCalib.OnPreflightCommand += new Symbols.CommandEventHandler(this.OnPreflightExecCommand);

                // This property has the same name as the command parameter and uses the same type
                // and range.
                m_SetReadValueProperty = m_Device.CreateProperty("SetReadValue", IntegralSS.Properties.Resources.HID_Calib_PresTran_ReadValue, slopeValue);
                this.m_SetReadValueProperty.AuditLevel = AuditLevel.ResultSet;
                // Starts at 10, the lowest value the slope type allows.
                this.m_SetReadValueProperty.Update(10);
                this.m_SetReadValueProperty.OnSetProperty += new SetPropertyEventHandler(this.OnSetProperty);
                this.m_SetReadValueProperty.OnPreflightSetProperty += new SetPropertyEventHandler(this.OnPreflightSetProperty);

                // The slope history starts at 0.0 with "---" dates until real values are written.
                this.m_PTSlopeCurValue = m_Device.CreateProperty("PresTransSlopeCurValue", IntegralSS.Properties.Resources.HID_Calib_Data_Parameter, slopeValue);
                this.m_PTSlopeCurValue.AuditLevel = AuditLevel.ResultSet;
                this.m_PTSlopeCurValue.Update(0.0);
                this.m_PTSlopeCurDate = m_Device.CreateProperty("PresTransSlopeCurDate", IntegralSS.Properties.Resources.HID_Calib_Date_Parameter, datevalue);
                this.m_PTSlopeCurDate.AuditLevel = AuditLevel.ResultSet;
                this.m_PTSlopeCurDate.Update("---");

                this.m_PTSlopePrevValue = m_Device.CreateProperty("PresTransSlopePrevValue", IntegralSS.Properties.Resources.HID_Calib_Prev_Data_Parameter, slopeValue);
                this.m_PTSlopePrevValue.AuditLevel = AuditLevel.ResultSet;
                this.m_PTSlopePrevValue.Update(0.0);
                this.m_PTSlopePrevDate = m_Device.CreateProperty("PresTransSlopePrevDate", IntegralSS.Properties.Resources.HID_Calib_Prev_Date_Parameter, datevalue);
                this.m_PTSlopePrevDate.AuditLevel = AuditLevel.ResultSet;
                this.m_PTSlopePrevDate.Update("---");

                this.m_PTSlopeFacValue = m_Device.CreateProperty("PresTransSlopeFacValue", IntegralSS.Properties.Resources.HID_Calib_Factory_Data_Parameter, slopeValue);
                this.m_PTSlopeFacValue.AuditLevel = AuditLevel.ResultSet;
                this.m_PTSlopeFacValue.Update(0.0);
                this.m_PTSlopeFacDate = m_Device.CreateProperty("PresTransSlopeFacDate", IntegralSS.Properties.Resources.HID_Calib_Factory_Date_Parameter, datevalue);
                this.m_PTSlopeFacDate.AuditLevel = AuditLevel.ResultSet;
                this.m_PTSlopeFacDate.Update("---");


                // Like the analog offset command, this command takes no parameter.
                this.m_CmdPTOffsetCurCalib = this.m_Device.CreateCommand("StartPresTransOffsetCal", IntegralSS.Properties.Resources.HID_Calib_PresTran_Offset);
                this.m_CmdPTOffsetCurCalib.AuditLevel = AuditLevel.ResultSet;
                this.m_CmdPTOffsetCurCalib.OnCommand += new CommandEventHandler(this.OnExecCommand);
                this.m_CmdPTOffsetCurCalib.OnPreflightCommand += new Symbols.CommandEventHandler(this.OnPreflightExecCommand);

                // The offset history uses the offset value type and the same 0.0 and "---"
                // starting values.
                this.m_PTOffsetCurValue = m_Device.CreateProperty("PresTransOffsetCurValue", IntegralSS.Properties.Resources.HID_Calib_Offset_Data_Parameter, offsetvalue);
                this.m_PTOffsetCurValue.AuditLevel = AuditLevel.ResultSet;
                this.m_PTOffsetCurValue.Update(0.0);
                this.m_PTOffsetCurDate = m_Device.CreateProperty("PresTransOffsetCurDate", IntegralSS.Properties.Resources.HID_Calib_Offset_Date_Parameter, datevalue);
                this.m_PTOffsetCurDate.AuditLevel = AuditLevel.ResultSet;
                this.m_PTOffsetCurDate.Update("---");

                this.m_PTOffsetPrevValue = m_Device.CreateProperty("PresTransOffsetPrevValue", IntegralSS.Properties.Resources.HID_Calib_Offset_Prev_Data_Parameter, offsetvalue);
                this.m_PTOffsetPrevValue.AuditLevel = AuditLevel.ResultSet;
                this.m_PTOffsetPrevValue.Update(0.0);
                this.m_PTOffsetPrevDate = m_Device.CreateProperty("PresTransOffsetPrevDate", IntegralSS.Properties.Resources.HID_Calib_Offset_Prev_Date_Parameter, datevalue);
                this.m_PTOffsetPrevDate.AuditLevel = AuditLevel.ResultSet;
                this.m_PTOffsetPrevDate.Update("---");

                this.m_PTOffsetFacValue = m_Device.CreateProperty("PresTransOffsetFacValue", IntegralSS.Properties.Resources.HID_Calib_Offset_Factory_Data_Parameter, offsetvalue);
                this.m_PTOffsetFacValue.AuditLevel = AuditLevel.ResultSet;
                this.m_PTOffsetFacValue.Update(0.0);
                this.m_PTOffsetFacDate = m_Device.CreateProperty("PresTransOffsetFacDate", IntegralSS.Properties.Resources.HID_Calib_Offset_Factory_Date_Parameter, datevalue);
                this.m_PTOffsetFacDate.AuditLevel = AuditLevel.ResultSet;
                this.m_PTOffsetFacDate.Update("---");
            }
        }
    }
}
