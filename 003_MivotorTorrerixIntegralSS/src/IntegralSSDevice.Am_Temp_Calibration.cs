/*
 * Builds a calibration sub-device for the ambient temperature sensor under an owning device, and
 * handles its two start commands and its SetTemperature property. Create must run first. It
 * creates the commands, the SetTemperature property and twelve value/date properties (current,
 * previous and factory, for both slope and offset), seeds them with 0 and "---", and wires up the
 * handlers below. When a command arrives, the preflight handler sets the driver's
 * IsWellnessCmdInPGM flag and range-checks the slope reference temperature. The execute handler
 * then either refuses to start because a calibration is already running, or queues a controller
 * command and publishes a calibration status. The internal accessors at the end let other driver
 * code read and write the stored values and dates; unset values read as 0.0.
 */
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.IntegralSS.Properties;
using System;

namespace Mivotor.Torrerix.IntegralSS
{
    partial class IntegralSSDevice
    {
        internal partial class AmbientTemperatureCalibration
        {
            /// <summary>
            /// Must be called before any handler or accessor is used, because they all dereference
            /// the fields assigned here.
            /// </summary>
            public void Create(IDDK ddk, string deviceName, IDevice owner)
            {
                m_DDK = ddk;
                // The calibration device is created through the DDK and then attached to the owner
                // passed in, so it appears as a child of that device.
                m_Device = ddk.CreateDevice(deviceName, Resources.HID_AmbientTemperatureCal);
                m_Device.SetOwner(owner);
                m_Device.AuditLevel = AuditLevel.NoAccessAuditAlertMessage;

                // Data types shared by several properties: offsets span -6 to +6 °C, slopes are a
                // unitless factor from 0.5 to 2.0, the reference temperature spans 0 to 100 °C,
                // and dates are strings of up to 32 characters.
                ITypeDouble eOffsetTempRange = ddk.CreateDouble(-6.0, 6.0, 1);
                eOffsetTempRange.Unit = "°C";
                ITypeDouble eSlopeTempRange = ddk.CreateDouble(0.5, 2.0, 1);
                ITypeString eCalibDateString = ddk.CreateString(32);
                ITypeDouble eTempRange = ddk.CreateDouble(0.0, 100.0, 1);
                eTempRange.Unit = "°C"; // Temperature   

                // --------------------------------
                // Ambient temperature slope calibration
                // --------------------------------
                m_CmdSlopeCurCalib = m_Device.CreateCommand("StartAmbientSlopeCal", Resources.HID_Calib_Ambient_Slope);
                m_CmdSlopeCurCalib.AuditLevel = AuditLevel.NoAccessAuditAlertMessage;
                // The slope command carries the reference temperature as a required parameter. It
                // uses the same 0–100 °C type as the SetTemperature property, so a value can
                // arrive either way and ends up in m_SetReadValueProperty.
                IDoubleParameter paraAmbTemp = m_CmdSlopeCurCalib.AddParameter("SetTemperature", Resources.HID_Calib_Ambient_ReadValue, eTempRange);
                paraAmbTemp.Required = true;
                paraAmbTemp.AuditLevel = AuditLevel.NoAccessAuditAlertMessage;
                // Both start commands share one pair of handlers, which tell them apart by
                // comparing args.Command with the stored command references.
                m_CmdSlopeCurCalib.OnCommand += new CommandEventHandler(OnExecCommand);
                m_CmdSlopeCurCalib.OnPreflightCommand += new CommandEventHandler(OnPreflightExecCommand);

                // SetTemperature is also exposed as a separate property. It starts at 0, and its
                // own handlers check and store the value; a slope command start overwrites it with
                // the command's parameter.
                m_SetReadValueProperty = m_Device.CreateProperty("SetTemperature", Resources.HID_Calib_Ambient_ReadValue, eTempRange);
                m_SetReadValueProperty.AuditLevel = AuditLevel.NoAccessAuditAlertMessage;
                m_SetReadValueProperty.Update(0);
                m_SetReadValueProperty.OnSetProperty += new SetPropertyEventHandler(OnSetProperty);
                m_SetReadValueProperty.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightSetProperty);

                // Current, previous and factory slope results each get a value property in the
                // 0.5–2.0 range and a matching date property. Values start at 0 and dates at "---"
                // until calibration data is written through the accessors.
                m_SlopeCurValue = m_Device.CreateProperty("AmbientSlopeCurValue", Resources.HID_Calib_Data_Parameter, eSlopeTempRange);
                m_SlopeCurValue.AuditLevel = AuditLevel.NoAccessAuditAlertMessage;
                m_SlopeCurValue.Update(0d);

                m_SlopeCurDate = m_Device.CreateProperty("AmbientSlopeCurDate", Resources.HID_Calib_Date_Parameter, eCalibDateString);
                m_SlopeCurDate.AuditLevel = AuditLevel.NoAccessAuditAlertMessage;
                m_SlopeCurDate.Update("---");

                m_SlopePrevValue = m_Device.CreateProperty("AmbientSlopePrevValue", Resources.HID_Calib_Prev_Data_Parameter, eSlopeTempRange);
                m_SlopePrevValue.AuditLevel = AuditLevel.NoAccessAuditAlertMessage;
                m_SlopePrevValue.Update(0d);

                m_SlopePrevDate = m_Device.CreateProperty("AmbientSlopePrevDate", Resources.HID_Calib_Prev_Date_Parameter, eCalibDateString);
                m_SlopePrevDate.AuditLevel = AuditLevel.NoAccessAuditAlertMessage;
                m_SlopePrevDate.Update("---");

                m_SlopeFacValue = m_Device.CreateProperty("AmbientSlopeFacValue", Resources.HID_Calib_Factory_Data_Parameter, eSlopeTempRange);
                m_SlopeFacValue.AuditLevel = AuditLevel.NoAccessAuditAlertMessage;
                m_SlopeFacValue.Update(0d);

                m_SlopeFacDate = m_Device.CreateProperty("AmbientSlopeFacDate", Resources.HID_Calib_Factory_Date_Parameter, eCalibDateString);
                m_SlopeFacDate.AuditLevel = AuditLevel.NoAccessAuditAlertMessage;
                m_SlopeFacDate.Update("---");

                // --------------------------------
                // Ambient temperature offset calibration
                // --------------------------------
                m_CmdOffsetCurCalib = m_Device.CreateCommand("StartAmbientOffsetCal", Resources.HID_Calib_Ambient_Offset);
                m_CmdOffsetCurCalib.AuditLevel = AuditLevel.NoAccessAuditAlertMessage;
                // The offset command has no parameter, so the shared handlers only queue it and
                // set the status.
                m_CmdOffsetCurCalib.OnCommand += new CommandEventHandler(OnExecCommand);
                m_CmdOffsetCurCalib.OnPreflightCommand += new CommandEventHandler(OnPreflightExecCommand);
                // Offset results use the -6 to +6 °C type, with the same current/previous/factory
                // value and date layout as the slope results.
                m_OffsetCurValue = m_Device.CreateProperty("AmbientOffsetCurValue", Resources.HID_Calib_Offset_Data_Parameter, eOffsetTempRange);
                m_OffsetCurValue.AuditLevel = AuditLevel.NoAccessAuditAlertMessage;
                m_OffsetCurValue.Update(0d);

                m_OffsetCurDate = m_Device.CreateProperty("AmbientOffsetCurDate", Resources.HID_Calib_Offset_Date_Parameter, eCalibDateString);
                m_OffsetCurDate.AuditLevel = AuditLevel.NoAccessAuditAlertMessage;
                m_OffsetCurDate.Update("---");

                m_OffsetPrevValue = m_Device.CreateProperty("AmbientOffsetPrevValue", Resources.HID_Calib_Offset_Prev_Data_Parameter, eOffsetTempRange);
                m_OffsetPrevValue.AuditLevel = AuditLevel.NoAccessAuditAlertMessage;
                m_OffsetPrevValue.Update(0d);

                m_OffsetPrevDate = m_Device.CreateProperty("AmbientOffsetPrevDate", Resources.HID_Calib_Offset_Prev_Date_Parameter, eCalibDateString);
                m_OffsetPrevDate.AuditLevel = AuditLevel.NoAccessAuditAlertMessage;
                m_OffsetPrevDate.Update("---");

                m_OffsetFacValue = m_Device.CreateProperty("AmbientOffsetFacValue", Resources.HID_Calib_Offset_Factory_Data_Parameter, eOffsetTempRange);
                m_OffsetFacValue.AuditLevel = AuditLevel.NoAccessAuditAlertMessage;
                m_OffsetFacValue.Update(0d);

                m_OffsetFacDate = m_Device.CreateProperty("AmbientOffsetFacDate", Resources.HID_Calib_Offset_Factory_Date_Parameter, eCalibDateString);
                m_OffsetFacDate.AuditLevel = AuditLevel.NoAccessAuditAlertMessage;
                m_OffsetFacDate.Update("---");
            }
           
            /// <summary>
            /// Runs when either start command executes. While a calibration is already in progress,
            /// the command does nothing except write an informational audit entry, so a second
            /// start is never queued on top of the first.
            /// </summary>
            private void OnExecCommand(CommandEventArgs args)
            {
                if (Driver.Main.IsCalibrationRunning)
                {
                    Driver.Main.AuditMessage(AuditLevel.Info, Resources.MSG_Calib_Ignore_command);
                    return;
                }

                if (args.Command == m_CmdSlopeCurCalib)
                {
                    // starts ambient temperature slope calibration
                    float Val = 0f;
                    // A missing parameter, or one without a value, falls back to 0. The double is
                    // narrowed to float, so 25.3 becomes 25.299999237060547 when written back as a
                    // double.
                    IDoubleParameterValue paraAmbTemp = args.ParameterValue(args.Command.FindParameter("SetTemperature")) as IDoubleParameterValue;
                    if (paraAmbTemp != null)
                        Val = (float)paraAmbTemp.Value.GetValueOrDefault();
                    // Mirrors the reference temperature into the SetTemperature property, so it
                    // shows the value of the latest slope calibration start.
                    m_SetReadValueProperty.Update((double)Val);
                    // Queues the slope calibration together with the reference temperature; the
                    // command's retention time is passed through unchanged.
                    Driver.Main.QueueCmd(args.RetentionTime, (ushort)0, (ushort)ControlCmd.cmdAmbientTemperatureSlopeCalib, Val);
                    string sMessage = String.Format(format: Resources.MSG_CAL_CALIBRATION_START, "Ambient temperature slope");
                    // The start message is formatted with the calibration name, and the slope
                    // identifier constant distinguishes this start from the offset start.
                    Driver.Main.SetCalibrationStatus(sMessage, CID_START_AMBIENTSLOPE_CAL);
                }
                else if (args.Command == m_CmdOffsetCurCalib)
                {
                    // starts ambient temperature offset calibration
                    Driver.Main.QueueCmd(args.RetentionTime, (ushort)0, (ushort)ControlCmd.cmdAmbientTemperatureOffsetCalib);
                    string sMessage = String.Format(format: Resources.MSG_CAL_CALIBRATION_START, "Ambient temperature offset");
                    Driver.Main.SetCalibrationStatus(sMessage, CID_START_AMBIENTOFFSET_CAL);
                }
            }

            /// <summary>
            /// Runs before execution. It sets IsWellnessCmdInPGM for both commands, and only for
            /// the slope command does it range-check the parameter. An out-of-range value raises an
            /// Alert audit message; this handler takes no further action on it.
            /// </summary>
            private void OnPreflightExecCommand(CommandEventArgs args)
            {
                Driver.Main.IsWellnessCmdInPGM = true;

                if (args.Command == m_CmdSlopeCurCalib)
                {
                    // param value
                    float Val = 0f;
                    IDoubleParameterValue paraAmbTemp = args.ParameterValue(args.Command.FindParameter("SetTemperature")) as IDoubleParameterValue;
                    if (paraAmbTemp != null)
                        Val = (float)paraAmbTemp.Value.GetValueOrDefault();
                    // The bounds match eTempRange: 120 or -5 trigger the alert, while 0 and 100
                    // pass. A missing parameter reads as 0, so it also passes.
                    if (Val < 0f || Val > 100f)
                        Device.AuditMessage(AuditLevel.Alert, Resources.MSG_Ambient_Slope_Calib_Value_Error);
                }
            }

            /// <summary>
            /// Applies the same flag and 0–100 check to direct writes of SetTemperature. Any
            /// exception from reading the value is caught and reported as an Alert audit message
            /// with the exception text, so it does not propagate to the caller.
            /// </summary>
            private void OnPreflightSetProperty(SetPropertyEventArgs args)
            {
                try
                {
                    Driver.Main.IsWellnessCmdInPGM = true;
                    if (args.Property == m_SetReadValueProperty)
                    {
                        // The value is converted to float before the check, the same way the
                        // command parameter is.
                        float Val = FloatFromDoubleEventArgs(args);
                        if (Val < 0f || Val > 100f)
                            Device.AuditMessage(AuditLevel.Alert, Resources.MSG_Ambient_Slope_Calib_Value_Error);
                    } 
                }
                catch (Exception ex)
                {
                    string s = String.Format("IntegralSS: OnPreflightAmbientSlopeCalibrationProperty: {0}", ex.Message);
                    Device.AuditMessage(AuditLevel.Alert, s);
                }
            }

            /// <summary>
            /// Stores a new SetTemperature value after narrowing it to float. Failures are reported
            /// as Alert audit messages rather than thrown.
            /// </summary>
            private void OnSetProperty(SetPropertyEventArgs args)
            {
                try
                {
                    if (args.Property == m_SetReadValueProperty)
                    {
                        float Val = FloatFromDoubleEventArgs(args);
                        // The handler writes the value itself through Update; other properties are
                        // left untouched.
                        m_SetReadValueProperty.Update((double)Val);
                    }
                }
                catch (Exception ex)
                {
                    string s = String.Format("IntegralSS: OnSetAmbientSlopeCalibrationProperty: {0}", ex.Message);
                    Device.AuditMessage(AuditLevel.Alert, s);
                }
            }

            /// <summary>
            /// The handlers reach the audit log through Device and the shared driver state through
            /// Driver.Main.
            /// </summary>
            internal IDevice Device => m_Device;
            internal Driver Driver => m_Driver;
            /// <summary>
            /// Returns the stored value, or 0.0 when the nullable property holds no value; the
            /// setter publishes through Update. The other value accessors below follow the same
            /// pattern.
            /// </summary>
            internal double AmbientSlopeCurValue
            {
                get
                {
                    if (m_SlopeCurValue.Value.HasValue)
                        return m_SlopeCurValue.Value.GetValueOrDefault();

                    return 0.0;
                }
                set
                {
                    m_SlopeCurValue.Update(value);
                }
            }
            /// <summary>
            /// Date accessors pass the property's string straight through, so an untouched date
            /// reads "---" after Create.
            /// </summary>
            internal string AmbientSlopeCurDate
            {
                get { return m_SlopeCurDate.Value; }
                set { m_SlopeCurDate.Update(value); }
            }
            internal double AmbientSlopePrevValue
            {
                get
                {
                    if (m_SlopePrevValue.Value.HasValue)
                        return m_SlopePrevValue.Value.GetValueOrDefault();

                    return 0.0;
                }
                set
                {
                    m_SlopePrevValue.Update(value);
                }
            }
            internal string AmbientSlopePrevDate
            {
                get { return m_SlopePrevDate.Value; }
                set { m_SlopePrevDate.Update(value); }
            }
            internal double AmbientSlopeFacValue
            {
                get
                {
                    if (m_SlopeFacValue.Value.HasValue)
                        return m_SlopeFacValue.Value.GetValueOrDefault();

                    return 0.0;
                }
                set
                {
                    m_SlopeFacValue.Update(value);
                }
            }
            internal string AmbientSlopeFacDate
            {
                get { return m_SlopeFacDate.Value; }
                set { m_SlopeFacDate.Update(value); }
            }
            /// <summary>
            /// Offset accessors mirror the slope ones and are backed by properties typed -6 to +6
            /// °C.
            /// </summary>
            internal double AmbientOffsetCurValue
            {
                get
                {
                    if (m_OffsetCurValue.Value.HasValue)
                        return m_OffsetCurValue.Value.GetValueOrDefault();

                    return 0.0;
                }
                set
                {
                    m_OffsetCurValue.Update(value);
                }
            }
            internal string AmbientOffsetCurDate
            {
                get { return m_OffsetCurDate.Value; }
                set { m_OffsetCurDate.Update(value); }
            }
            internal double AmbientOffsetPrevValue
            {
                get
                {
                    if (m_OffsetPrevValue.Value.HasValue)
                        return m_OffsetPrevValue.Value.GetValueOrDefault();

                    return 0.0;
                }
                set
                {
                    m_OffsetPrevValue.Update(value);
                }
            }
            internal string AmbientOffsetPrevDate
            {
                get { return m_OffsetPrevDate.Value; }
                set { m_OffsetPrevDate.Update(value); }
            }
            /// <summary>
            /// The factory offset value reads 0.0 when unset, like the other value accessors.
            /// </summary>
            internal double AmbientOffsetFacValue
            {
                get
                {
                    if (m_OffsetFacValue.Value.HasValue)
                        return m_OffsetFacValue.Value.GetValueOrDefault();

                    return 0.0;
                }
                set
                {
                    m_OffsetFacValue.Update(value);
                }
            }
            /// <summary>
            /// The factory offset date exposes the raw string held by its property, like the other
            /// date accessors.
            /// </summary>
            internal string AmbientOffsetFacDate
            {
                get { return m_OffsetFacDate.Value; }
                set { m_OffsetFacDate.Update(value); }
            }
        }
    }
}
