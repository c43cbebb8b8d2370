/*
 * Turns calibration requests for a pressure transducer and for pump flow sensors into queued
 * controller commands sent through Driver.Main. Preflight handlers range-check the user-entered
 * reference value and write an error to the audit log when it is out of range. Execution handlers
 * refuse to start while a calibration is already running. Otherwise they store the reference value
 * in its setpoint property, queue the controller command and record a calibration status. Each
 * flow sensor calibration object owns its own DDK device with current, previous and factory
 * value/date properties, which internal get/set wrappers expose to the rest of the driver.
 */
using System;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.IntegralSS.Properties;

namespace Mivotor.Torrerix.IntegralSS
{
    internal partial class IntegralSSDevice
    {
        #region PressureTransducerCalibration

        internal partial class PressureTransducerCalibration
        {
            /// <summary>
            /// Handles both pressure calibration commands, telling them apart by comparing
            /// args.Command with the two command fields. The running-calibration guard comes first,
            /// so neither command can start while another calibration is in progress. A slope
            /// request carries a reference value. An offset request queues its command with no
            /// value.
            /// </summary>
            private void OnExecCommand(CommandEventArgs args)
            {
                // While a calibration is in progress the request is only reported at info level.
                // Nothing is queued and the status is not changed.
                if (Driver.Main.IsCalibrationRunning)
                {
                    Driver.Main.AuditMessage(AuditLevel.AUDIT_INFO, Resources.MSG_Calib_Ignore_command);
                    return;
                }

                if (args.Command == m_CmdPTSlopeCurCalib) // Pressure Transducer Slope Cal
                {
                    // Stays 0 when the parameter is missing, is not a double parameter value, or
                    // holds no value, because GetValueOrDefault on an empty nullable returns 0.
                    float   SetReadValue = 0.0F;

                    IDoubleParameterValue p = args.ParameterValue(args.Command.FindParameter("SetReadValue")) as IDoubleParameterValue;
                    if (p != null)
                        SetReadValue = (float)p.Value.GetValueOrDefault();

                    // The setpoint property is updated before queuing, so the displayed reference
                    // always matches the value handed to the controller.
                    m_SetReadValueProperty.Update(SetReadValue);
                    // The double parameter is narrowed to float before queuing, so it carries
                    // float precision. For example, 123.456789012 entered by the user is sent as
                    // about 123.45679.
                    Driver.Main.QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdPressure1SlopeCalibration, SetReadValue);
                    string msg = string.Format(Resources.MSG_CAL_CALIBRATION_START, "Pressure Slope");
                    // The formatted start message and the slope start id are handed to Driver.Main
                    // together. The offset branch below uses its own id, so status handling can
                    // tell the two apart.
                    Driver.Main.SetCalibrationStatus(msg, CID_START_PRESSURESLOPE_CAL);
                }
                else if (args.Command == m_CmdPTOffsetCurCalib) // Pressure Transducer Offset Cal
                {
                    Driver.Main.QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdPressure1OffsetCalibration);
                    string msg = string.Format(Resources.MSG_CAL_CALIBRATION_START, "Pressure Offset");
                    Driver.Main.SetCalibrationStatus(msg, CID_START_PRESSUREOFFSET_CAL);
                }
            }

            /// <summary>
            /// Preflight for both pressure commands sets Driver.Main.IsWellnessCmdInPGM before any
            /// check, so the flag is raised for the offset command too. Only the slope command has
            /// a value to validate.
            /// </summary>
            private void OnPreflightExecCommand(CommandEventArgs args)
            {
                Driver.Main.IsWellnessCmdInPGM = true;
                if (args.Command == m_CmdPTSlopeCurCalib) // Pressure Transducer Slope Cal
                {
                    float SetReadValue = 0.0F;

                    IDoubleParameterValue p = args.ParameterValue(args.Command.FindParameter("SetReadValue")) as IDoubleParameterValue;
                    if (p != null)
                        SetReadValue = (float)p.Value.GetValueOrDefault();

                    // The bounds are inclusive. For example, 10.0 and 5000.0 pass, while 9.99 or
                    // 5000.1 produce an audit error naming the 10 to 5000 range. A missing
                    // parameter leaves the value at 0, which is also reported.
                    if (SetReadValue < 10.0 || SetReadValue > 5000.0)
                    {
                        string msg = string.Format(Resources.MSG_Trans_Slope_Calib_Value_Error,
                                                               10.0,
                                                               5000.0);
                        Device.AuditMessage(AuditLevel.AUDIT_ERR, msg);
                    }
                }
            }

            /// <summary>
            /// Preflight for a direct write to the slope setpoint property. It raises the same
            /// program flag as the command preflight and applies the same inclusive 10 to 5000
            /// bounds. Any exception, for example from the value conversion, is caught and audited
            /// as an error instead of leaving the handler.
            /// </summary>
            private void OnPreflightSetProperty(SetPropertyEventArgs args)
            {
                try
                {
                    Driver.Main.IsWellnessCmdInPGM = true;
                    if (args.Property == m_SetReadValueProperty)
                    {
                        var value = FloatFromDoubleEventArgs(args);
                        if ((value < 10.0) || (value > 5000.0))
                        {
                            var msg = string.Format(Resources.MSG_Trans_Slope_Calib_Value_Error,
                                10.0,
                                5000.0);
                            Device.AuditMessage(AuditLevel.AUDIT_ERR, msg);
                        }
                    }
                }
                catch (Exception ex)
                {
                    var msg = $"IntegralSS: OnPreflightTransSlopeCalibrationProperty: {ex.Message}";
                    Device.AuditMessage(AuditLevel.AUDIT_ERR, msg);
                }
            }

            /// <summary>
            /// Stores a user-set slope reference in the setpoint property, converting it to float
            /// first. Conversion failures are audited as errors rather than propagated to the
            /// caller.
            /// </summary>
            private void OnSetProperty(SetPropertyEventArgs args)
            {
                try
                {
                    if (args.Property == m_SetReadValueProperty)
                    {
                        float value = FloatFromDoubleEventArgs(args);
                        m_SetReadValueProperty.Update(value);
                    }
                }
                catch (Exception ex)
                {
                    var msg = $"IntegralSS: OnSetTransSlopeCalibrationProperty: {ex.Message}";
                    Device.AuditMessage(AuditLevel.AUDIT_ERR, msg);
                }
            }

            internal IDevice Device => m_Device;

            internal Driver Driver => m_Driver;

            #region Properties

            /// <summary>
            /// Each getter reads the backing DDK property and falls back to 0 when it holds no
            /// value. Each setter pushes the value into the property through Update, so the new
            /// value is what the DDK property reports afterwards.
            /// </summary>
            internal double PresTranSlopeCurValue
            {
                get { return m_PTSlopeCurValue.Value.GetValueOrDefault(0); }
                set { m_PTSlopeCurValue.Update(value); }
            }
            internal string PresTranSlopeCurDate
            {
                get { return m_PTSlopeCurDate.Value; }
                set { m_PTSlopeCurDate.Update(value); }
            }
            internal double PresTranSlopePrevValue
            {
                get { return m_PTSlopePrevValue.Value.GetValueOrDefault(0); }
                set { m_PTSlopePrevValue.Update(value); }
            }
            internal string PresTranSlopePrevDate
            {
                get { return m_PTSlopePrevDate.Value; }
                set { m_PTSlopePrevDate.Update(value); }
            }
            internal double PresTranSlopeFacValue
            {
                get { return m_PTSlopeFacValue.Value.GetValueOrDefault(0); }
                set { m_PTSlopeFacValue.Update(value); }
            }
            internal string PresTranSlopeFacDate
            {
                get { return m_PTSlopeFacDate.Value; }
                set { m_PTSlopeFacDate.Update(value); }
            }

            internal double PresTranOffsetCurValue
            {
                get { return m_PTOffsetCurValue.Value.GetValueOrDefault(0); }
                set { m_PTOffsetCurValue.Update(value); }
            }

            internal string PresTranOffsetCurDate
            {
                get { return m_PTOffsetCurDate.Value; }
                set { m_PTOffsetCurDate.Update(value); }
            }

            internal double PresTranOffsetPrevValue
            {
                get { return m_PTOffsetPrevValue.Value.GetValueOrDefault(0); }
                set { m_PTOffsetPrevValue.Update(value); }
            }

            internal string PresTranOffsetPrevDate
            {
                get { return m_PTOffsetPrevDate.Value; }
                set { m_PTOffsetPrevDate.Update(value); }
            }

            internal double PresTranOffsetFacValue
            {
                get { return m_PTOffsetFacValue.Value.GetValueOrDefault(0); }
                set { m_PTOffsetFacValue.Update(value); }
            }

            internal string PresTranOffsetFacDate
            {
                get { return m_PTOffsetFacDate.Value; }
                set { m_PTOffsetFacDate.Update(value); }
            }

            #endregion Properties
        } // class: PressureTransducerCalibration

        #endregion

        #region FlowSensorCalibration

        /// <summary>
        /// One instance serves one flow sensor, and the index passed to Create decides which
        /// sensor's controller commands it issues. The constructor only stores the driver. Create
        /// must run before any handler or accessor is used, because every command and property
        /// field starts out null.
        /// </summary>
        internal class FlowSensorCalibration
        {
            private IDDK m_DDK  = null;
            private IDevice m_Device  = null;
            private readonly Driver m_Driver;

            /// <summary>
            /// Zero-based sensor index taken from Create. OnExecCommand acts only for 0 and 1; any
            /// other value queues nothing and sets no status.
            /// </summary>
            private int   m_ID = 0;

            // Calibration commands and parameters
            private ICommand m_CmdFlowSensorSlopeCalib = null;
            private ICommand m_CmdFlowSensorOffsetCalib = null;
            /// <summary>
            /// Holds the last measured flow reference. It has the same name and type as the slope
            /// command's parameter, so the value can be set either as a property or with the
            /// command.
            /// </summary>
            private IDoubleProperty m_SetFlowRateProperty = null;

            /// <summary>
            /// The slope block and the offset block each have current, previous and factory
            /// entries, and every value property is paired with a date string property.
            /// </summary>
            private IDoubleProperty m_FlowSensorSlopeCurValue = null;
            private IStringProperty m_FlowSensorSlopeCurDate = null;
            private IDoubleProperty m_FlowSensorSlopePrevValue = null;
            private IStringProperty m_FlowSensorSlopePrevDate = null;
            private IDoubleProperty m_FlowSensorSlopeFacValue = null;
            private IStringProperty m_FlowSensorSlopeFacDate = null;
            private IDoubleProperty m_FlowSensorOffsetCurValue = null;
            private IStringProperty m_FlowSensorOffsetCurDate = null;
            private IDoubleProperty m_FlowSensorOffsetPrevValue = null;
            private IStringProperty m_FlowSensorOffsetPrevDate = null;
            private IDoubleProperty m_FlowSensorOffsetFacValue = null;
            private IStringProperty m_FlowSensorOffsetFacDate = null;

            /// <summary>
            /// Only the driver is kept here; the DDK, the device and every property are built later
            /// in Create.
            /// </summary>
            public FlowSensorCalibration(Driver driver)
            {
                m_Driver = driver;
            }

            /// <summary>
            /// Builds a child device under owner and defines the value types, both calibration
            /// commands and all data properties, then attaches the event handlers. The help id is
            /// formatted with index + 1, so index 0 appears as 1 to the user. Each object created
            /// here has its audit level reduced to AUDIT_OFF plus AUDIT_ERR.
            /// </summary>
            public void Create(IDDK ddk, string deviceName, IDevice owner, int index)
            {
                m_DDK = ddk;
                string hid = string.Format(Resources.HID_FlowSensorCal, index + 1);
                m_Device = ddk.CreateDevice(deviceName, hid);
                m_Device.SetOwner(owner);
                m_ID = index;
                m_Device.AuditLevel = AuditLevel.AUDIT_OFF | AuditLevel.AUDIT_ERR;

                // Type for the three slope data properties, covering 0.5 to 2.0. Unlike the offset
                // and setpoint types below, no unit is set on it.
                ITypeDouble flowTypeTotal = ddk.CreateDouble(0.500, 2.0,
                    4);

                // Type for the three offset data properties, covering -1.0 to 1.0, with the unit
                // set to mL/min on the next line.
                ITypeDouble offsetTypeTotal = ddk.CreateDouble(-1.0, 1.0,
                    4);
                offsetTypeTotal.Unit = "mL/min";

                // A single string type is shared by all six date properties.
                ITypeString dateType = ddk.CreateString(32);

                // The setpoint type uses the same minimum and maximum that the preflight handlers
                // check against, so the declared range and the audit message name the same bounds.
                ITypeDouble flowTypStockCalib = ddk.CreateDouble(
                    m_MinFlowSensorCalSlopeValue, m_MaxFlowSensorCalSlopeValue, 1);
                flowTypStockCalib.Unit = "mL/min";

                // ------------- Flow sensor slope Calibration

                // Command: StartFlowSensorSlopeCal
                m_CmdFlowSensorSlopeCalib = m_Device.CreateCommand(
                    "StartFlowSensorSlopeCal",
                    Resources.HID_Calib_FlowSensor_Slope);
                m_CmdFlowSensorSlopeCalib.AuditLevel =
                    AuditLevel.AUDIT_OFF | AuditLevel.AUDIT_ERR;
                // The command parameter is marked Required and shares the flowTypStockCalib type
                // with the SetMeasuredFlowRate property.
                IDoubleParameter param = m_CmdFlowSensorSlopeCalib.AddParameter(
                    "SetMeasuredFlowRate",
                    Resources.HID_Calib_FlowSensor_Slope_Value,
                    flowTypStockCalib);
                param.Required = true;
                param.AuditLevel = AuditLevel.AUDIT_OFF | AuditLevel.AUDIT_ERR;

                // Both calibration commands are wired to the same two handlers, which tell them
                // apart by comparing args.Command with the command fields.
                m_CmdFlowSensorSlopeCalib.OnCommand +=
                    new CommandEventHandler(OnExecCommand);
                m_CmdFlowSensorSlopeCalib.OnPreflightCommand +=
                    new CommandEventHandler(OnPreflightExecCommand);

                // Property: SetMeasuredFlowRate
                m_SetFlowRateProperty = m_Device.CreateProperty(
                    "SetMeasuredFlowRate",
                    Resources.HID_Calib_FlowSensor_Slope_Value,
                    flowTypStockCalib);
                m_SetFlowRateProperty.AuditLevel =
                    AuditLevel.AUDIT_OFF | AuditLevel.AUDIT_ERR;

                // The setpoint starts at 0 until the user sets it or a slope command runs.
                m_SetFlowRateProperty.Update(0);
                m_SetFlowRateProperty.OnSetProperty +=
                    new SetPropertyEventHandler(OnSetProperty);
                m_SetFlowRateProperty.OnPreflightSetProperty +=
                    new SetPropertyEventHandler(OnPreflightSetProperty);

                // The current, previous and factory slope values all start at 0. Their dates start
                // as "---" until the accessors fill them in.
                m_FlowSensorSlopeCurValue = m_Device.CreateProperty(
                    "FlowSensorSlopeCurVal",
                    Resources.HID_Calib_Data_Parameter, flowTypeTotal);
                m_FlowSensorSlopeCurValue.AuditLevel =
                    AuditLevel.AUDIT_OFF | AuditLevel.AUDIT_ERR;
                m_FlowSensorSlopeCurValue.Update(0);
                m_FlowSensorSlopeCurDate = m_Device.CreateProperty(
                    "FlowSensorSlopeCurDate",
                    Resources.HID_Calib_Date_Parameter, dateType);
                m_FlowSensorSlopeCurDate.AuditLevel =
                    AuditLevel.AUDIT_OFF | AuditLevel.AUDIT_ERR;
                // "---" marks a date that has not been filled in yet. The same placeholder is used
                // for every date property below.
                m_FlowSensorSlopeCurDate.Update("---");

                m_FlowSensorSlopePrevValue = m_Device.CreateProperty(
                    "FlowSensorSlopePrevVal",
                    Resources.HID_Calib_Prev_Data_Parameter, flowTypeTotal);
                m_FlowSensorSlopePrevValue.AuditLevel =
                    AuditLevel.AUDIT_OFF | AuditLevel.AUDIT_ERR;
                m_FlowSensorSlopePrevValue.Update(0);
                m_FlowSensorSlopePrevDate = m_Device.CreateProperty(
                    "FlowSensorSlopePrevDate",
                    Resources.HID_Calib_Prev_Date_Parameter, dateType);
                m_FlowSensorSlopePrevDate.AuditLevel =
                   AuditLevel.AUDIT_OFF | AuditLevel.AUDIT_ERR;
                m_FlowSensorSlopePrevDate.Update("---");

                m_FlowSensorSlopeFacValue = m_Device.CreateProperty(
                    "FlowSensorSlopeFacVal",
                    Resources.HID_Calib_Factory_Data_Parameter, flowTypeTotal);
                m_FlowSensorSlopeFacValue.AuditLevel =
                    AuditLevel.AUDIT_OFF | AuditLevel.AUDIT_ERR;
                m_FlowSensorSlopeFacValue.Update(0);
                m_FlowSensorSlopeFacDate = m_Device.CreateProperty(
                    "FlowSensorSlopeFacDate",
                    Resources.HID_Calib_Factory_Date_Parameter, dateType);
                m_FlowSensorSlopeFacDate.AuditLevel =
                    AuditLevel.AUDIT_OFF | AuditLevel.AUDIT_ERR;
                m_FlowSensorSlopeFacDate.Update("---");

                // ------------- Flow sensor offset Calibration

                // Command: StartFlowSensorOffsetCal
                m_CmdFlowSensorOffsetCalib = m_Device.CreateCommand(
                    "StartFlowSensorOffsetCal",
                    Resources.HID_Calib_FlowSensor_Offset);
                m_CmdFlowSensorOffsetCalib.AuditLevel =
                    AuditLevel.AUDIT_OFF | AuditLevel.AUDIT_ERR;

                // The offset command has no parameter, but it goes through the same handlers.
                // Preflight only validates the slope command, so the offset command passes through
                // it unchecked.
                m_CmdFlowSensorOffsetCalib.OnCommand +=
                    new CommandEventHandler(OnExecCommand);
                m_CmdFlowSensorOffsetCalib.OnPreflightCommand +=
                    new CommandEventHandler(OnPreflightExecCommand);

                // Offset calibration data
                m_FlowSensorOffsetCurValue = m_Device.CreateProperty(
                    "FlowSensorOffsetCurVal",
                    Resources.HID_Calib_Offset_Data_Parameter,
                    offsetTypeTotal);
                m_FlowSensorOffsetCurValue.AuditLevel =
                    AuditLevel.AUDIT_OFF | AuditLevel.AUDIT_ERR;
                m_FlowSensorOffsetCurValue.Update(0);
                m_FlowSensorOffsetCurDate = m_Device.CreateProperty(
                    "FlowSensorOffsetCurDate",
                    Resources.HID_Calib_Offset_Date_Parameter, dateType);
                m_FlowSensorOffsetCurDate.AuditLevel =
                    AuditLevel.AUDIT_OFF | AuditLevel.AUDIT_ERR;
                m_FlowSensorOffsetCurDate.Update("---");

                m_FlowSensorOffsetPrevValue = m_Device.CreateProperty(
                    "FlowSensorOffsetPrevVal",
                    Resources.HID_Calib_Offset_Prev_Data_Parameter,
                    offsetTypeTotal);
                m_FlowSensorOffsetPrevValue.AuditLevel =
                    AuditLevel.AUDIT_OFF | AuditLevel.AUDIT_ERR;
                m_FlowSensorOffsetPrevValue.Update(0);
                m_FlowSensorOffsetPrevDate = m_Device.CreateProperty(
                    "FlowSensorOffsetPrevDate",
                    Resources.HID_Calib_Offset_Prev_Date_Parameter, dateType);
                m_FlowSensorOffsetPrevDate.AuditLevel =
                    AuditLevel.AUDIT_OFF | AuditLevel.AUDIT_ERR;
                m_FlowSensorOffsetPrevDate.Update("---");

                m_FlowSensorOffsetFacValue = m_Device.CreateProperty(
                    "FlowSensorOffsetFacVal",
                    Resources.HID_Calib_Offset_Factory_Data_Parameter,
                    offsetTypeTotal);
                m_FlowSensorOffsetFacValue.AuditLevel =
                    AuditLevel.AUDIT_OFF | AuditLevel.AUDIT_ERR;
                m_FlowSensorOffsetFacValue.Update(0);
                m_FlowSensorOffsetFacDate = m_Device.CreateProperty(
                    "FlowSensorOffsetFacDate",
                    Resources.HID_Calib_Offset_Factory_Date_Parameter, dateType);
                m_FlowSensorOffsetFacDate.AuditLevel =
                    AuditLevel.AUDIT_OFF | AuditLevel.AUDIT_ERR;
                m_FlowSensorOffsetFacDate.Update("---");
            }

            /// <summary>
            /// Same guard as the pressure handler: while a calibration is running the request is
            /// audited at info level and dropped. Otherwise the controller command number is chosen
            /// from the calibration kind and m_ID. Slope uses 516 for sensor index 0 and 518 for
            /// index 1, and carries the measured flow. Offset uses 515 and 517 with no value. For
            /// other indices the setpoint may still be updated, but nothing is queued.
            /// </summary>
            private void OnExecCommand(CommandEventArgs args)
            {
                if (Driver.Main.IsCalibrationRunning)
                {
                    Driver.Main.AuditMessage(AuditLevel.AUDIT_INFO, Resources.MSG_Calib_Ignore_command);
                    return;
                }

                // Stays 0 when the slope parameter is missing or empty, and is not used by the
                // offset branch.
                float flowValue = 0.0f;

                // Pump Flow Sensor Slope Calibration
                if (args.Command == m_CmdFlowSensorSlopeCalib)
                {
                    IDoubleParameterValue p =  args.ParameterValue(
                        args.Command.FindParameter("SetMeasuredFlowRate"))
                        as IDoubleParameterValue;
                    if (p != null)
                        flowValue = (float)p.Value.GetValueOrDefault();

                    // The setpoint is updated before the index check, so it changes even when m_ID
                    // matches neither sensor.
                    m_SetFlowRateProperty.Update(flowValue);
                    // For example, an object created with index 1 has m_ID 1 and queues 518. Its
                    // status then reads "Flow Sensor 2 slope" with the sensor 2 slope start id.
                    if (m_ID == 0)
                    {
                        Driver.Main.QueueCmd(
                            args.RetentionTime,
                            0,
                            516,
                            flowValue);
                        string msg = string.Format(Resources.MSG_CAL_CALIBRATION_START, "Flow Sensor 1 slope");
                        Driver.Main.SetCalibrationStatus(msg, CID_START_FLOWSENSOR1_SLOPE_CAL);
                    }
                    else if (m_ID == 1)
                    {
                        Driver.Main.QueueCmd(
                            args.RetentionTime,
                            0,
                            518,
                            flowValue);
                        string msg = string.Format(Resources.MSG_CAL_CALIBRATION_START, "Flow Sensor 2 slope");
                        Driver.Main.SetCalibrationStatus(msg, CID_START_FLOWSENSOR2_SLOPE_CAL);
                    }
                }
                // Pump Flow Sensor Offset Calibration
                else if (args.Command == m_CmdFlowSensorOffsetCalib)
                {
                    // The offset branch selects its command number by the same index rule as the
                    // slope branch, with no value attached.
                    if (m_ID == 0)
                    {
                        Driver.Main.QueueCmd(
                            args.RetentionTime,
                            0,
                            515);
                        string msg = string.Format(Resources.MSG_CAL_CALIBRATION_START, "Flow Sensor 1 offset");
                        Driver.Main.SetCalibrationStatus(msg, CID_START_FLOWSENSOR1_OFFSET_CAL);
                    }
                    else if (m_ID == 1)
                    {
                        Driver.Main.QueueCmd(
                            args.RetentionTime,
                            0,
                            517);
                        string msg = string.Format(Resources.MSG_CAL_CALIBRATION_START, "Flow Sensor 2 offset");
                        Driver.Main.SetCalibrationStatus(msg, CID_START_FLOWSENSOR2_OFFSET_CAL);
                    }
                }
            }

            /// <summary>
            /// Raises Driver.Main.IsWellnessCmdInPGM for either flow command, then range-checks
            /// only the slope command's measured flow value.
            /// </summary>
            private void OnPreflightExecCommand(CommandEventArgs args)
            {
                Driver.Main.IsWellnessCmdInPGM = true;
                if (args.Command == m_CmdFlowSensorSlopeCalib)
                {
                    float flowValue = 0.0f;

                    IDoubleParameterValue p = args.ParameterValue(
                        args.Command.FindParameter("SetMeasuredFlowRate")) as IDoubleParameterValue;
                    if (p != null)
                        flowValue = (float)p.Value.GetValueOrDefault();

                    // The bounds are inclusive, and the check and the message use the same minimum
                    // and maximum fields. A missing parameter leaves 0 here, which is then
                    // compared against the minimum.
                    if (flowValue < m_MinFlowSensorCalSlopeValue
                        || flowValue > m_MaxFlowSensorCalSlopeValue)
                    {
                        string msg = string.Format(Resources.MSG_FlowSensor_Slope_Calib_Value_Error,
                            m_MinFlowSensorCalSlopeValue, m_MaxFlowSensorCalSlopeValue);
                        Device.AuditMessage(AuditLevel.AUDIT_ERR, msg);
                    }
                }
            }

            /// <summary>
            /// Preflight for a direct write to the measured-flow setpoint. It raises the same flag
            /// and applies the same inclusive bounds as the command preflight. Exceptions are
            /// caught and audited as errors.
            /// </summary>
            private void OnPreflightSetProperty(SetPropertyEventArgs args)
            {
                try
                {
                    Driver.Main.IsWellnessCmdInPGM = true;
                    if (args.Property == m_SetFlowRateProperty)
                    {
                        float value = FloatFromDoubleEventArgs(args);
                        if ((value < m_MinFlowSensorCalSlopeValue)
                            || (value > m_MaxFlowSensorCalSlopeValue))
                        {
                            var msg = string.Format(Resources.MSG_FlowSensor_Slope_Calib_Value_Error,
                                m_MinFlowSensorCalSlopeValue, m_MaxFlowSensorCalSlopeValue);
                            Device.AuditMessage(AuditLevel.AUDIT_ERR, msg);
                        }
                    }
                }
                catch (Exception exception)
                {
                    var msg = $"IntegralSS: OnPreflightFlowSensorSlopeCalibrationProperty: {exception.Message}";
                    Device.AuditMessage(AuditLevel.AUDIT_ERR, msg);
                }
            }

            /// <summary>
            /// Converts the written value to float and stores it in the setpoint property. A
            /// failure is audited instead of thrown.
            /// </summary>
            private void OnSetProperty(SetPropertyEventArgs args)
            {
                try
                {
                    if (args.Property == m_SetFlowRateProperty)
                    {
                       float value = FloatFromDoubleEventArgs(args);
                       m_SetFlowRateProperty.Update(value);
                    }
                }
                catch (Exception ex)
                {
                    var msg = $"IntegralSS: OnSetFlowSensorSlopeCalibrationProperty: {ex.Message}";
                    Device.AuditMessage(AuditLevel.AUDIT_ERR, msg);
                }
            }

            internal IDevice Device => m_Device;

            internal Driver Driver => m_Driver;

            /// <summary>
            /// Getters return 0 for an empty value property. The date getters return "---" until a
            /// setter replaces the value stored in Create. Setters push the new value straight into
            /// the DDK property.
            /// </summary>
            internal double FlowSensorSlopeCurValue
            {
                get { return m_FlowSensorSlopeCurValue.Value.GetValueOrDefault(0); }
                set { m_FlowSensorSlopeCurValue.Update(value); }
            }
            internal string FlowSensorSlopeCurDate
            {
                get { return m_FlowSensorSlopeCurDate.Value; }
                set { m_FlowSensorSlopeCurDate.Update(value); }
            }
            internal double FlowSensorSlopePrevValue
            {
                get { return m_FlowSensorSlopePrevValue.Value.GetValueOrDefault(0); }
                set { m_FlowSensorSlopePrevValue.Update(value); }
            }
            internal string FlowSensorSlopePrevDate
            {
                get { return m_FlowSensorSlopePrevDate.Value; }
                set { m_FlowSensorSlopePrevDate.Update(value); }
            }
            internal double FlowSensorSlopeFacValue
            {
                get { return m_FlowSensorSlopeFacValue.Value.GetValueOrDefault(0); }
                set { m_FlowSensorSlopeFacValue.Update(value); }
            }
            internal string FlowSensorSlopeFacDate
            {
                get { return m_FlowSensorSlopeFacDate.Value; }
                set { m_FlowSensorSlopeFacDate.Update(value); }
            }
            internal double FlowSensorOffsetCurValue
            {
                get { return m_FlowSensorOffsetCurValue.Value.GetValueOrDefault(0); }
                set { m_FlowSensorOffsetCurValue.Update(value); }
            }
            internal string FlowSensorOffsetCurDate
            {
                get { return m_FlowSensorOffsetCurDate.Value; }
                set { m_FlowSensorOffsetCurDate.Update(value); }
            }
            internal double FlowSensorOffsetPrevValue
            {
                get { return m_FlowSensorOffsetPrevValue.Value.GetValueOrDefault(0); }
                set { m_FlowSensorOffsetPrevValue.Update(value); }
            }
            internal string FlowSensorOffsetPrevDate
            {
                get { return m_FlowSensorOffsetPrevDate.Value; }
                set { m_FlowSensorOffsetPrevDate.Update(value); }
            }
            internal double FlowSensorOffsetFacValue
            {
                get { return m_FlowSensorOffsetFacValue.Value.GetValueOrDefault(0); }
                set { m_FlowSensorOffsetFacValue.Update(value); }
            }
            internal string FlowSensorOffsetFacDate
            {
                get { return m_FlowSensorOffsetFacDate.Value; }
                set { m_FlowSensorOffsetFacDate.Update(value); }
            }
            #endregion
        } // class: FlowSensorCalibration

        #region AmbientTemperatureCalibration

        internal partial class AmbientTemperatureCalibration
        {
            private IDDK m_DDK = null;
            private IDevice m_Device = null;
            private readonly Driver m_Driver;

            // Calibration commands and parameters
            private ICommand m_CmdSlopeCurCalib = null;
            /// <summary>
            /// Both commands and the setpoint property are declared here but not built in this
            /// class body, so they remain null until something assigns them.
            /// </summary>
            private ICommand m_CmdOffsetCurCalib = null;
            private IDoubleProperty m_SetReadValueProperty = null;

            /// <summary>
            /// The offset and slope blocks each hold current, previous and factory value/date
            /// pairs, laid out like the flow sensor fields.
            /// </summary>
            private IDoubleProperty m_OffsetCurValue = null;
            private IStringProperty m_OffsetCurDate = null;
            private IDoubleProperty m_OffsetPrevValue = null;
            private IStringProperty m_OffsetPrevDate = null;
            private IDoubleProperty m_OffsetFacValue = null;
            private IStringProperty m_OffsetFacDate = null;
            private IDoubleProperty m_SlopeCurValue = null;
            private IStringProperty m_SlopeCurDate = null;
            private IDoubleProperty m_SlopePrevValue = null;
            private IStringProperty m_SlopePrevDate = null;
            private IDoubleProperty m_SlopeFacValue = null;
            private IStringProperty m_SlopeFacDate = null;

            /// <summary>
            /// Only the driver is stored here. None of the command or property fields is set by
            /// this constructor.
            /// </summary>
            public AmbientTemperatureCalibration(Driver driver)
            {
                m_Driver = driver;
            }
        }
        
        #endregion
    }
}
