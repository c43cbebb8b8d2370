/*
 * Builds the enclosure temperature calibration sub-device and handles its commands and
 * SetTemperature property, following the same flow as the ambient calibration. The driver is
 * supplied to the constructor. Create must then run before any handler fires: it creates the
 * sub-device, the two start commands, the SetTemperature property and twelve value/date
 * properties. The preflight handlers set IsWellnessCmdInPGM and raise an alert for reference
 * temperatures outside 0–100 °C. The execute handler skips starts while a calibration is running;
 * otherwise it queues the enclosure slope or offset command and records the calibration status.
 */
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.IntegralSS.Properties;
using System;

namespace Mivotor.Torrerix.IntegralSS
{
    partial class IntegralSSDevice
    {
        internal partial class EnclosureTemperatureCalibration
        {
            /// <summary>
            /// The DDK and device are assigned in Create, not in the constructor, so they stay null
            /// until Create has run.
            /// </summary>
            private IDDK m_DDK;
            private IDevice m_Device;
            /// <summary>
            /// Set once by the constructor. It is the only route to the driver's shared calibration
            /// state and command queue.
            /// </summary>
            private readonly Driver m_Driver;

            /// <summary>
            /// Kept so the shared command handlers can identify which command fired by reference
            /// comparison.
            /// </summary>
            private ICommand m_CmdSlopeCurCalib;
            private ICommand m_CmdOffsetCurCalib;

            /* ENCLOSURE TEMPERATURE CALIBRATION */
            private IDoubleProperty m_SetReadValueProperty;
            /// <summary>
            /// Each calibration kind stores a current, previous and factory result, each as a value
            /// property paired with a date string property.
            /// </summary>
            private IDoubleProperty m_OffsetCurValue;
            private IStringProperty m_OffsetCurDate;
            private IDoubleProperty m_OffsetPrevValue;
            private IStringProperty m_OffsetPrevDate;
            private IDoubleProperty m_OffsetFacValue;
            private IStringProperty m_OffsetFacDate;
            private IDoubleProperty m_SlopeCurValue;
            private IStringProperty m_SlopeCurDate;
            private IDoubleProperty m_SlopePrevValue;
            private IStringProperty m_SlopePrevDate;
            private IDoubleProperty m_SlopeFacValue;
            private IStringProperty m_SlopeFacDate;

            /// <summary>
            /// Only stores the driver; all devices, commands and properties are created later in
            /// Create.
            /// </summary>
            public EnclosureTemperatureCalibration(Driver driver)
            {
                m_Driver = driver;
            }

            /// <summary>
            /// Creates the sub-device under the owner and sets the audit level that every command
            /// and property below also uses.
            /// </summary>
            public void Create(IDDK ddk, string deviceName, IDevice owner)
            {
                m_DDK = ddk;
                m_Device = ddk.CreateDevice(deviceName, Resources.HID_EnclosureTemperatureCal);
                m_Device.SetOwner(owner);
                m_Device.AuditLevel = AuditLevel.NoAccessAuditAlertMessage;

                // Offsets span -6 to +6 °C, slopes are a unitless 0.5–2.0 factor, the reference
                // temperature spans 0 to 100 °C, and dates are strings of up to 32 characters.
                ITypeDouble eOffsetTempRange = ddk.CreateDouble(-6.0, 6.0, 1);
                eOffsetTempRange.Unit = "°C";
                ITypeDouble eSlopeTempRange = ddk.CreateDouble(0.5, 2.0, 1);
                ITypeDouble eTempRange = ddk.CreateDouble(0.0, 100.0, 1);
                eTempRange.Unit = "°C";
                ITypeString eCalibDateString = ddk.CreateString(32);

                m_CmdSlopeCurCalib = m_Device.CreateCommand("StartEnclosureSlopeCal", Resources.HID_Calib_Enclosure_Slope);
                m_CmdSlopeCurCalib.AuditLevel = AuditLevel.NoAccessAuditAlertMessage;
                // The required reference temperature parameter has the same 0–100 °C type as the
                // SetTemperature property.
                IDoubleParameter paraAmbTemp = m_CmdSlopeCurCalib.AddParameter("SetTemperature", Resources.HID_Calib_Ambient_ReadValue, eTempRange);
                paraAmbTemp.Required = true;
                paraAmbTemp.AuditLevel = AuditLevel.NoAccessAuditAlertMessage;
                // Both start commands are routed to the same execute and preflight handlers.
                m_CmdSlopeCurCalib.OnCommand += new CommandEventHandler(OnExecCommand);
                m_CmdSlopeCurCalib.OnPreflightCommand += new CommandEventHandler(OnPreflightExecCommand);

                // SetTemperature starts at 0, and the slope command start overwrites it with the
                // command's parameter.
                m_SetReadValueProperty = m_Device.CreateProperty("SetTemperature", Resources.HID_Calib_Ambient_ReadValue, eTempRange);
                m_SetReadValueProperty.AuditLevel = AuditLevel.NoAccessAuditAlertMessage;
                m_SetReadValueProperty.Update(0);
                m_SetReadValueProperty.OnSetProperty += new SetPropertyEventHandler(OnSetProperty);
                m_SetReadValueProperty.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightSetProperty);

                // Slope values start at 0 and dates at "---" until calibration data is written.
                m_SlopeCurValue = m_Device.CreateProperty("EnclosureSlopeCurValue", Resources.HID_Calib_Data_Parameter, eSlopeTempRange);
                m_SlopeCurValue.AuditLevel = AuditLevel.NoAccessAuditAlertMessage;
                m_SlopeCurValue.Update(0d);

                m_SlopeCurDate = m_Device.CreateProperty("EnclosureSlopeCurDate", Resources.HID_Calib_Date_Parameter, eCalibDateString);
                m_SlopeCurDate.AuditLevel = AuditLevel.NoAccessAuditAlertMessage;
                m_SlopeCurDate.Update("---");

                m_SlopePrevValue = m_Device.CreateProperty("EnclosureSlopePrevValue", Resources.HID_Calib_Prev_Data_Parameter, eSlopeTempRange);
                m_SlopePrevValue.AuditLevel = AuditLevel.NoAccessAuditAlertMessage;
                m_SlopePrevValue.Update(0d);

                m_SlopePrevDate = m_Device.CreateProperty("EnclosureSlopePrevDate", Resources.HID_Calib_Prev_Date_Parameter, eCalibDateString);
                m_SlopePrevDate.AuditLevel = AuditLevel.NoAccessAuditAlertMessage;
                m_SlopePrevDate.Update("---");

                m_SlopeFacValue = m_Device.CreateProperty("EnclosureSlopeFacValue", Resources.HID_Calib_Factory_Data_Parameter, eSlopeTempRange);
                m_SlopeFacValue.AuditLevel = AuditLevel.NoAccessAuditAlertMessage;
                m_SlopeFacValue.Update(0d);

                m_SlopeFacDate = m_Device.CreateProperty("EnclosureSlopeFacDate", Resources.HID_Calib_Factory_Date_Parameter, eCalibDateString);
                m_SlopeFacDate.AuditLevel = AuditLevel.NoAccessAuditAlertMessage;
                m_SlopeFacDate.Update("---");

                // The offset command takes no parameter, so starting it needs no value checks.
                m_CmdOffsetCurCalib = m_Device.CreateCommand("StartEnclosureOffsetCal", Resources.HID_Calib_Enclosure_Offset);
                m_CmdOffsetCurCalib.AuditLevel = AuditLevel.NoAccessAuditAlertMessage;
                m_CmdOffsetCurCalib.OnCommand += new CommandEventHandler(OnExecCommand);
                m_CmdOffsetCurCalib.OnPreflightCommand += new CommandEventHandler(OnPreflightExecCommand);

                // Offset results use the -6 to +6 °C type, with the same three value/date pairs as
                // the slope results.
                m_OffsetCurValue = m_Device.CreateProperty("EnclosureOffsetCurValue", Resources.HID_Calib_Offset_Data_Parameter, eOffsetTempRange);
                m_OffsetCurValue.AuditLevel = AuditLevel.NoAccessAuditAlertMessage;
                m_OffsetCurValue.Update(0d);

                m_OffsetCurDate = m_Device.CreateProperty("EnclosureOffsetCurDate", Resources.HID_Calib_Offset_Date_Parameter, eCalibDateString);
                m_OffsetCurDate.AuditLevel = AuditLevel.NoAccessAuditAlertMessage;
                m_OffsetCurDate.Update("---");

                m_OffsetPrevValue = m_Device.CreateProperty("EnclosureOffsetPrevValue", Resources.HID_Calib_Offset_Prev_Data_Parameter, eOffsetTempRange);
                m_OffsetPrevValue.AuditLevel = AuditLevel.NoAccessAuditAlertMessage;
                m_OffsetPrevValue.Update(0d);

                m_OffsetPrevDate = m_Device.CreateProperty("EnclosureOffsetPrevDate", Resources.HID_Calib_Offset_Prev_Date_Parameter, eCalibDateString);
                m_OffsetPrevDate.AuditLevel = AuditLevel.NoAccessAuditAlertMessage;
                m_OffsetPrevDate.Update("---");

                m_OffsetFacValue = m_Device.CreateProperty("EnclosureOffsetFacValue", Resources.HID_Calib_Offset_Factory_Data_Parameter, eOffsetTempRange);
                m_OffsetFacValue.AuditLevel = AuditLevel.NoAccessAuditAlertMessage;
                m_OffsetFacValue.Update(0d);

                m_OffsetFacDate = m_Device.CreateProperty("EnclosureOffsetFacDate", Resources.HID_Calib_Offset_Factory_Date_Parameter, eCalibDateString);
                m_OffsetFacDate.AuditLevel = AuditLevel.NoAccessAuditAlertMessage;
                m_OffsetFacDate.Update("---");
            }
           
            /// <summary>
            /// An already running calibration turns any start into an informational audit entry and
            /// nothing else, so two calibrations are never queued at once.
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
                    // starts enclosure temperature slope calibration
                    float Val = 0f;
                    // A missing parameter gives 0; the double is narrowed to float, so 37.1 is
                    // stored back as 37.099998474121094.
                    IDoubleParameterValue paraAmbTemp = args.ParameterValue(args.Command.FindParameter("SetTemperature")) as IDoubleParameterValue;
                    if (paraAmbTemp != null)
                        Val = (float)paraAmbTemp.Value.GetValueOrDefault();
                    // Keeps the SetTemperature property in step with the reference temperature of
                    // the latest slope start.
                    m_SetReadValueProperty.Update((double)Val);
                    // Queues the enclosure slope calibration with the reference temperature,
                    // passing the command's retention time through.
                    Driver.Main.QueueCmd(args.RetentionTime, (ushort)0, (ushort)ControlCmd.cmdEnclosureTemperatureSlopeCalib, Val);
                    string sMessage = String.Format(format: Resources.MSG_CAL_CALIBRATION_START, "Enclosure temperature slope");
                    // Records the start message together with the enclosure slope identifier,
                    // which distinguishes it from the offset start.
                    Driver.Main.SetCalibrationStatus(sMessage, CID_START_ENCLOSURESLOPE_CAL);
                }
                else if (args.Command == m_CmdOffsetCurCalib)
                {
                    // starts enclosure temperature offset calibration
                    Driver.Main.QueueCmd(args.RetentionTime, (ushort)0, (ushort)ControlCmd.cmdEnclosureTemperatureOffsetCalib);
                    string sMessage = String.Format(format: Resources.MSG_CAL_CALIBRATION_START, "enclosure temperature offset");
                    Driver.Main.SetCalibrationStatus(sMessage, CID_START_ENCLOSUREOFFSET_CAL);
                }
            }

            /// <summary>
            /// Sets IsWellnessCmdInPGM for either command, then checks the slope parameter only. An
            /// out-of-range value raises an Alert audit message and nothing more.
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
                    // The same bounds as eTempRange: 150 raises the alert, 0 and 100 pass, and a
                    // missing parameter read as 0 also passes.
                    if (Val < 0f || Val > 100f)
                        Device.AuditMessage(AuditLevel.Alert, Resources.MSG_Enclosure_Slope_Calib_Value_Error);
                }
            }

            /// <summary>
            /// Runs before a SetTemperature write; it sets the flag and applies the same 0–100
            /// check as the command preflight.
            /// </summary>
            private void OnPreflightSetProperty(SetPropertyEventArgs args)
            {
                try
                {
                    Driver.Main.IsWellnessCmdInPGM = true;
                    if (args.Property == m_SetReadValueProperty)
                    {
                        // The value is narrowed to float before comparing, matching the command
                        // path.
                        float Val = FloatFromDoubleEventArgs(args);
                        if (Val < 0f || Val > 100f)
                            Device.AuditMessage(AuditLevel.Alert, Resources.MSG_Enclosure_Slope_Calib_Value_Error);
                    }
                }
                catch (Exception ex)
                {
                    string s = String.Format("IntegralSS: OnPreflightEnclosureSlopeCalibrationProperty: {0}", ex.Message);
                    Device.AuditMessage(AuditLevel.Alert, s);
                }
            }

            /// <summary>
            /// Stores the written SetTemperature value after float narrowing.
            /// </summary>
            private void OnSetProperty(SetPropertyEventArgs args)
            {
                try
                {
                    if (args.Property == m_SetReadValueProperty)
                    {
                        float Val = FloatFromDoubleEventArgs(args);
                        // The handler applies the new value itself through Update.
                        m_SetReadValueProperty.Update((double)Val);
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are turned into Alert audit messages carrying the handler name
                    // and exception text, instead of being thrown to the caller.
                    string s = String.Format("IntegralSS: OnSetEnclosureSlopeCalibrationProperty: {0}", ex.Message);
                    Device.AuditMessage(AuditLevel.Alert, s);
                }
            }
        }
    }
}
