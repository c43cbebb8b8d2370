/*
 * Builds a vial cooler calibration sub-device under an owner device and handles its events. The
 * sub-device has one command with four required doubles: two set points and two measured
 * temperatures. Four properties mirror those doubles, and slope and offset each get current,
 * previous and factory value/date pairs. Create must run before any handler or accessor, because
 * it assigns m_Device and every property field they use. Preflight handlers range-check the inputs
 * and report problems as warning audit messages. Execution packs the four values as 16 bytes of
 * floats, queues them on the driver's main object and sets the calibration status.
 */
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using System;
using System.Collections.Generic;
using System.Text;



namespace Mivotor.Torrerix.IntegralSS
{
    internal partial class IntegralSSDevice
    {



        internal partial class VialCoolerCalibration
        {

            #region Creation




            /// <summary>
            /// Creates the sub-device, its data types, the calibration command and all properties,
            /// and wires the shared handlers. Every property gets an initial value here, so the
            /// getters further down see a value unless something later clears it.
            /// </summary>
            public void Create(DDK.IDDK ddk, string deviceName, Symbols.IDevice owner)
            {
                // Kept for later use by other members; the local parameter is used for the rest of
                // this method.
                m_DDK = ddk;

                //==========================================
                //== Create device object
                m_Device = ddk.CreateDevice(deviceName, Properties.Resources.HID_VialCoolerCal);
                // Attaches the new device under the given owner, then turns auditing off for the
                // device itself.
                m_Device.SetOwner(owner);
                m_Device.AuditLevel = AuditLevel.NoAudit;

                //==========================================
                //== Create data types used in the calibration
                Symbols.ITypeString dateTimeType = ddk.CreateString(32);

                // Set-point values are bounded by m_MinSetVialCoolerCalValue and
                // m_MaxSetdVialCoolerCalValue; out-of-range values are also reported by the
                // preflight handlers.
                Symbols.ITypeDouble setTemperatureType = ddk.CreateDouble(m_MinSetVialCoolerCalValue, m_MaxSetdVialCoolerCalValue, 1);
                setTemperatureType.Unit = "°C";


                // Measured temperatures get their own bounds, separate from the set-point range.
                Symbols.ITypeDouble measTemperatureType = ddk.CreateDouble(m_MinMeasuredVialCoolerCalValue, m_MaxMeasuredVialCoolerCalValue, 1);
                measTemperatureType.Unit = "°C";


                //==========================================
                //== Vial Cooler Calibration Command
                m_CmdVialCoolerSlopeCal = m_Device.CreateCommand("StartVialCoolerCal", Properties.Resources.HID_Calib_VialCooler_Slope);
                // Command-level auditing is off, like every parameter and property created below.
                m_CmdVialCoolerSlopeCal.AuditLevel = AuditLevel.NoAudit;


                // The four parameters are declared in the order SetPoint1, Measured1, SetPoint2,
                // Measured2, but OnExecCommand packs them in a different order; see the buffer
                // layout there.
                Symbols.IDoubleParameter setPoint1Param = m_CmdVialCoolerSlopeCal.AddParameter("SetPoint1", Properties.Resources.HID_Calib_Temperature_SetPoint1, setTemperatureType);
                setPoint1Param.Required = true;
                setPoint1Param.AuditLevel = AuditLevel.NoAudit;

                Symbols.IDoubleParameter setTemperature1Param = m_CmdVialCoolerSlopeCal.AddParameter("SetMeasuredTemperature1", Properties.Resources.HID_Calib_Temperature_Measured1, measTemperatureType);
                setTemperature1Param.Required = true;
                setTemperature1Param.AuditLevel = AuditLevel.NoAudit;

                Symbols.IDoubleParameter setPoint2Param = m_CmdVialCoolerSlopeCal.AddParameter("SetPoint2", Properties.Resources.HID_Calib_Temperature_SetPoint2, setTemperatureType);
                setPoint2Param.Required = true;
                setPoint2Param.AuditLevel = AuditLevel.NoAudit;

                Symbols.IDoubleParameter setTemperature2Param = m_CmdVialCoolerSlopeCal.AddParameter("SetMeasuredTemperature2", Properties.Resources.HID_Calib_Temperature_Measured2, measTemperatureType);
                setTemperature2Param.Required = true;
                setTemperature2Param.AuditLevel = AuditLevel.NoAudit;

                // Preflight and execution are separate handlers: preflight only checks ranges, and
                // execution sends the data to the instrument.
                m_CmdVialCoolerSlopeCal.OnCommand += OnExecCommand;
                m_CmdVialCoolerSlopeCal.OnPreflightCommand += OnPreflightExecCommand;




                // Standalone properties mirror the command parameters, so each value can be set on
                // its own and shows the last value sent by OnExecCommand.
                m_SetPoint1Property = m_Device.CreateProperty("SetPoint1", Properties.Resources.HID_Calib_Temperature_SetPoint1, setTemperatureType);
                m_SetPoint1Property.AuditLevel = AuditLevel.NoAudit;
                // Seeded with 4, which is also the lower edge of the fixed 4–15 window used for
                // SetPoint1 in preflight.
                m_SetPoint1Property.Update(4);
                // All four properties share the same two handlers, which tell them apart by
                // comparing args.Property with each field reference.
                m_SetPoint1Property.OnSetProperty += OnSetProperty;
                m_SetPoint1Property.OnPreflightSetProperty += OnPreflightSetProperty;

                m_SetTemperature1Property = m_Device.CreateProperty("SetMeasuredTemperature1", Properties.Resources.HID_Calib_Temperature_Measured1, setTemperatureType);
                m_SetTemperature1Property.AuditLevel = AuditLevel.NoAudit;
                m_SetTemperature1Property.Update(4);
                m_SetTemperature1Property.OnSetProperty += OnSetProperty;
                m_SetTemperature1Property.OnPreflightSetProperty += OnPreflightSetProperty;

                m_SetPoint2Property = m_Device.CreateProperty("SetPoint2", Properties.Resources.HID_Calib_Temperature_SetPoint2, setTemperatureType);
                m_SetPoint2Property.AuditLevel = AuditLevel.NoAudit;
                m_SetPoint2Property.Update(4);
                m_SetPoint2Property.OnSetProperty += OnSetProperty;
                m_SetPoint2Property.OnPreflightSetProperty += OnPreflightSetProperty;

                m_SetTemperature2Property = m_Device.CreateProperty("SetMeasuredTemperature2", Properties.Resources.HID_Calib_Temperature_Measured2, setTemperatureType);
                m_SetTemperature2Property.AuditLevel = AuditLevel.NoAudit;
                m_SetTemperature2Property.Update(4);
                m_SetTemperature2Property.OnSetProperty += OnSetProperty;
                m_SetTemperature2Property.OnPreflightSetProperty += OnPreflightSetProperty;


                //==============================================================================================================//
                //== Calibration parameters
                Symbols.ITypeDouble DpSlopeType = ddk.CreateDouble(0.5, 2.0, 1);
                // Slope values are unitless and limited to 0.5–2.0; offset values are in °C and
                // limited to -15.0–15.0.
                Symbols.ITypeDouble DpOffsetType = ddk.CreateDouble(-15.0, 15.0, 1);
                DpOffsetType.Unit = "°C";


                //== Current Slope values
                m_VialCoolerSlopeCurValue = m_Device.CreateProperty("VialCoolerSlopeCurVal", Properties.Resources.HID_Calib_Data_Parameter, DpSlopeType);
                // Slope pairs start at 1.0 and offset pairs at 0.0, and every date starts as the
                // placeholder text "---".
                m_VialCoolerSlopeCurValue.Update(1.0);
                m_VialCoolerSlopeCurValue.AuditLevel = AuditLevel.NoAudit;

                m_VialCoolerSlopeCurDate = m_Device.CreateProperty("VialCoolerSlopeCurDate", Properties.Resources.HID_Calib_Date_Parameter, dateTimeType);
                // The date property is a 32-character string type, not a date type, so any text up
                // to that length can be stored.
                m_VialCoolerSlopeCurDate.Update("---");
                m_VialCoolerSlopeCurDate.AuditLevel = AuditLevel.NoAudit;


                //== Previous Slope values
                m_VialCoolerSlopePrevValue = m_Device.CreateProperty("VialCoolerSlopePrevVal", Properties.Resources.HID_Calib_Prev_Data_Parameter, DpSlopeType);
                m_VialCoolerSlopePrevValue.Update(1.0);
                m_VialCoolerSlopePrevValue.AuditLevel = AuditLevel.NoAudit;

                m_VialCoolerSlopePrevDate = m_Device.CreateProperty("VialCoolerSlopePrevDate", Properties.Resources.HID_Calib_Prev_Date_Parameter, dateTimeType);
                m_VialCoolerSlopePrevDate.Update("---");
                m_VialCoolerSlopePrevDate.AuditLevel = AuditLevel.NoAudit;


                //== Factory Slope values
                m_VialCoolerSlopeFacValue = m_Device.CreateProperty("VialCoolerSlopeFacVal", Properties.Resources.HID_Calib_Factory_Data_Parameter, DpSlopeType);
                m_VialCoolerSlopeFacValue.Update(1.0);
                m_VialCoolerSlopeFacValue.AuditLevel = AuditLevel.NoAudit;

                m_VialCoolerSlopeFacDate = m_Device.CreateProperty("VialCoolerSlopeFacDate", Properties.Resources.HID_Calib_Factory_Date_Parameter, dateTimeType);
                m_VialCoolerSlopeFacDate.Update("---");
                m_VialCoolerSlopeFacDate.AuditLevel = AuditLevel.NoAudit;

                //==============================================================================================================//




                //== Current Offset values
                m_VialCoolerOffsetCurValue = m_Device.CreateProperty("VialCoolerOffsetCurVal", Properties.Resources.HID_Calib_Offset_Data_Parameter, DpOffsetType);
                // Offset current, previous and factory pairs follow the same pattern as the slope
                // pairs, with DpOffsetType instead of DpSlopeType.
                m_VialCoolerOffsetCurValue.Update(0.0);
                m_VialCoolerOffsetCurValue.AuditLevel = AuditLevel.NoAudit;


                m_VialCoolerOffsetCurDate = m_Device.CreateProperty("VialCoolerOffsetCurDate", Properties.Resources.HID_Calib_Offset_Date_Parameter, dateTimeType);
                m_VialCoolerOffsetCurDate.Update("---");
                m_VialCoolerOffsetCurDate.AuditLevel = AuditLevel.NoAudit;


                m_VialCoolerOffsetPrevValue = m_Device.CreateProperty("VialCoolerOffsetPrevVal", Properties.Resources.HID_Calib_Offset_Prev_Data_Parameter, DpOffsetType);
                m_VialCoolerOffsetPrevValue.Update(0.0);
                m_VialCoolerOffsetPrevValue.AuditLevel = AuditLevel.NoAudit;


                m_VialCoolerOffsetPrevDate = m_Device.CreateProperty("VialCoolerOffsetPrevDate", Properties.Resources.HID_Calib_Offset_Prev_Date_Parameter, dateTimeType);
                m_VialCoolerOffsetPrevDate.Update("---");
                m_VialCoolerOffsetPrevDate.AuditLevel = AuditLevel.NoAudit;


                m_VialCoolerOffsetFacValue = m_Device.CreateProperty("VialCoolerOffsetFacVal", Properties.Resources.HID_Calib_Offset_Factory_Data_Parameter, DpOffsetType);
                m_VialCoolerOffsetFacValue.Update(0.0);
                m_VialCoolerOffsetFacValue.AuditLevel = AuditLevel.NoAudit;


                m_VialCoolerOffsetFacDate = m_Device.CreateProperty("VialCoolerOffsetFacDate", Properties.Resources.HID_Calib_Offset_Factory_Date_Parameter, dateTimeType);
                m_VialCoolerOffsetFacDate.Update("---");
                m_VialCoolerOffsetFacDate.AuditLevel = AuditLevel.NoAudit;



            }




            #endregion


            #region Event Handlers

            /// <summary>
            /// Runs the calibration command: reads the four values, mirrors them into the
            /// properties and queues one controller command. It then publishes a calibration-start
            /// status.
            /// </summary>
            private void OnExecCommand(Mivotor.Torrerix.Symbols.CommandEventArgs args)
            {
                // If a calibration is already running, the command is dropped with an audit
                // message: nothing is queued, and the properties keep their old values.
                if (this.Driver.Main.IsCalibrationRunning)
                {
                    this.Driver.Main.AuditMessage(AuditLevel.Normal, Properties.Resources.MSG_Calib_Ignore_command);
                    return;
                }


                // 32 bytes are allocated, but only the first 16 are sent in the call below; the
                // rest stay zero.
                byte[] buffer = new byte[32];
                // This initial array is replaced by each BitConverter.GetBytes result, which is
                // always 4 bytes for a float.
                byte[] byteValue = new byte[10];
                // Write index into buffer, advanced by 4 per value. The layout is SetPoint1 at
                // 0–3, SetPoint2 at 4–7, Measured1 at 8–11 and Measured2 at 12–15. Keep this order
                // if parameters change, because it differs from the order in which they are
                // declared.
                int count = 0;
                float setPoint1Value = 0;
                float setPoint2Value = 0;
                float setMeasuredTemperature1Value = 0;
                float setMeasuredTemperature2Value = 0;


                IDoubleParameterValue argValue;
                argValue = args.ParameterValue(args.Command.FindParameter("SetPoint1")) as IDoubleParameterValue;
                // A missing parameter value or an empty nullable both leave 0. The double is
                // narrowed to float, for example 4.1 becomes 4.0999999f.
                if (argValue != null)
                    setPoint1Value = (float)argValue.Value.GetValueOrDefault();
                // The property receives the same float that is sent, so it reflects what the
                // controller got.
                m_SetPoint1Property.Update(setPoint1Value);


                // BitConverter uses the machine's byte order; on a little-endian machine 4.0f
                // becomes 00 00 80 40.
                byteValue = BitConverter.GetBytes(setPoint1Value);
                for (int l = 0; l < 4; l++)
                {
                    buffer[count++] = byteValue[l];
                }

                argValue = args.ParameterValue(args.Command.FindParameter("SetPoint2")) as IDoubleParameterValue;
                if (argValue != null)
                    setPoint2Value = (float)argValue.Value.GetValueOrDefault();
                m_SetPoint2Property.Update(setPoint2Value);


                byteValue = BitConverter.GetBytes(setPoint2Value);
                for (int l = 0; l < 4; l++)
                {
                    buffer[count++] = byteValue[l];
                }



                argValue = args.ParameterValue(args.Command.FindParameter("SetMeasuredTemperature1")) as IDoubleParameterValue;
                if (argValue != null)
                    setMeasuredTemperature1Value = (float)argValue.Value.GetValueOrDefault();
                m_SetTemperature1Property.Update(setMeasuredTemperature1Value);

                byteValue = BitConverter.GetBytes(setMeasuredTemperature1Value);
                for (int l = 0; l < 4; l++)
                {
                    buffer[count++] = byteValue[l];
                }


                argValue = args.ParameterValue(args.Command.FindParameter("SetMeasuredTemperature2")) as IDoubleParameterValue;
                if (argValue != null)
                    setMeasuredTemperature2Value = (float)argValue.Value.GetValueOrDefault();
                m_SetTemperature2Property.Update(setMeasuredTemperature2Value);

                byteValue = BitConverter.GetBytes(setMeasuredTemperature2Value);
                for (int l = 0; l < 4; l++)
                {
                    buffer[count++] = byteValue[l];
                }


                // Queues the packed 16 bytes with the command's retention time, a zero second
                // argument and the vial cooler calibration command code.
                Driver.Main.QueueCmd(args.RetentionTime, (ushort)0, (ushort)ControlCmd.cmdVialCoolerTempCalibration, buffer, 16);

                // Inserts the fixed text "Vial Cooler" into the start message and records it
                // together with CID_START_VIALCOOLER_CAL.
                string statusStr = String.Format(Properties.Resources.MSG_CAL_CALIBRATION_START, "Vial Cooler");
                Driver.Main.SetCalibrationStatus(statusStr, CID_START_VIALCOOLER_CAL);

            }


            /// <summary>
            /// Checks the command's values before execution and raises warning audit messages for
            /// out-of-range inputs or too-close set points. Missing values are checked as 0.
            /// </summary>
            private void OnPreflightExecCommand(Mivotor.Torrerix.Symbols.CommandEventArgs args)
            {
                float setPoint1 = 0;
                float setPoint2 = 0;
                float setMeasuredTemperature1 = 0;
                float setMeasuredTemperature2 = 0;

                // The flag is set on every preflight, before any check runs.
                Driver.Main.IsWellnessCmdInPGM = true;

                IDoubleParameterValue argValue;
                argValue = args.ParameterValue(args.Command.FindParameter("SetPoint1")) as IDoubleParameterValue;
                if (argValue != null)
                    setPoint1 = (float)argValue.Value.GetValueOrDefault();
                // SetPoint1 uses a fixed 4–15 window instead of the type bounds applied to
                // SetPoint2; 3.5 or 16 would draw a warning.
                if (setPoint1 < 4 || setPoint1 > 15)
                {
                    string msgText = string.Format(Properties.Resources.MSG_InvalidTempCal_Value, "VialCooler:SetPoint1", 4.0, 15.0);
                    Device.AuditMessage(AuditLevel.Warning, msgText);
                }


                argValue = args.ParameterValue(args.Command.FindParameter("SetPoint2")) as IDoubleParameterValue;
                if (argValue != null)
                    setPoint2 = (float)argValue.Value.GetValueOrDefault();
                // SetPoint2 is checked against the same bounds as its data type.
                if (setPoint2 < m_MinSetVialCoolerCalValue || setPoint2 > m_MaxSetdVialCoolerCalValue)
                {
                    string msgText = string.Format(Properties.Resources.MSG_InvalidTempCal_Value, "VialCooler:SetPoint2", m_MinSetVialCoolerCalValue, m_MaxSetdVialCoolerCalValue);
                    Device.AuditMessage(AuditLevel.Warning, msgText);
                }

                // The set points must be at least 5 apart, with SetPoint2 above SetPoint1. For
                // example, 5 and 9 give 4 and warn, 5 and 10 give 5 and pass, and 10 and 5 give -5
                // and warn.
                if ((setPoint2 - setPoint1) < 5)
                {
                    Device.AuditMessage(AuditLevel.Warning, Properties.Resources.MSG_Calib_InvalidTempSetPoint);
                }



                argValue = args.ParameterValue(args.Command.FindParameter("SetMeasuredTemperature1")) as IDoubleParameterValue;
                if (argValue != null)
                    setMeasuredTemperature1 = (float)argValue.Value.GetValueOrDefault();
                // Both measured temperatures use the measured bounds and not the set-point bounds.
                if (setMeasuredTemperature1 < m_MinMeasuredVialCoolerCalValue || setMeasuredTemperature1 > m_MaxMeasuredVialCoolerCalValue)
                {
                    string msgText = string.Format(Properties.Resources.MSG_InvalidTempCal_Value, "VialCooler:MeasuredTemperature1", m_MinMeasuredVialCoolerCalValue, m_MaxMeasuredVialCoolerCalValue);
                    Device.AuditMessage(AuditLevel.Warning, msgText);
                }


                argValue = args.ParameterValue(args.Command.FindParameter("SetMeasuredTemperature2")) as IDoubleParameterValue;
                if (argValue != null)
                    setMeasuredTemperature2 = (float)argValue.Value.GetValueOrDefault();
                if (setMeasuredTemperature2 < m_MinMeasuredVialCoolerCalValue || setMeasuredTemperature2 > m_MaxMeasuredVialCoolerCalValue)
                {
                    string msgText = string.Format(Properties.Resources.MSG_InvalidTempCal_Value, "VialCooler:MeasuredTemperature2", m_MinMeasuredVialCoolerCalValue, m_MaxMeasuredVialCoolerCalValue);
                    Device.AuditMessage(AuditLevel.Warning, msgText);
                }



            }


            /// <summary>
            /// Preflight for single-property writes. It uses the same per-value windows as the
            /// command preflight but has no set-point gap check, since only one value is seen at a
            /// time.
            /// </summary>
            private void OnPreflightSetProperty(Mivotor.Torrerix.Symbols.SetPropertyEventArgs args)
            {
                try
                {
                    // Set inside the try block, so it is already true even if the conversion below
                    // throws.
                    Driver.Main.IsWellnessCmdInPGM = true;
                    // The value is converted once before dispatch; a property that matches none of
                    // the four fields is not checked.
                    float temp = FloatFromDoubleEventArgs(args);

                    // Dispatch compares references, so only the property objects created in Create
                    // match.
                    if (args.Property == m_SetPoint1Property)
                    {
                        if (temp < 4 || temp > 15)
                        {
                            string msgText = string.Format(Properties.Resources.MSG_InvalidTempCal_Value, "VialCooler:SetPoint1", 4.0, 15.0);
                            Device.AuditMessage(AuditLevel.Warning, msgText);
                        }
                    }
                    else if (args.Property == m_SetPoint2Property)
                    {
                        // SetPoint2 uses the configured set-point bounds, whereas SetPoint1 above
                        // uses the fixed 4–15 window.
                        if (temp < m_MinSetVialCoolerCalValue || temp > m_MaxSetdVialCoolerCalValue)
                        {
                            string msgText = string.Format(Properties.Resources.MSG_InvalidTempCal_Value, "VialCooler:SetPoint2", m_MinSetVialCoolerCalValue, m_MaxSetdVialCoolerCalValue);
                            Device.AuditMessage(AuditLevel.Warning, msgText);
                        }
                    }
                    else if (args.Property == m_SetTemperature1Property)
                    {
                        // Measured1 and Measured2 share the measured-temperature bounds.
                        if (temp < m_MinMeasuredVialCoolerCalValue || temp > m_MaxMeasuredVialCoolerCalValue)
                        {
                            string msgText = string.Format(Properties.Resources.MSG_InvalidTempCal_Value, "VialCooler:MeasuredTemperature1", m_MinMeasuredVialCoolerCalValue, m_MaxMeasuredVialCoolerCalValue);
                            Device.AuditMessage(AuditLevel.Warning, msgText);
                        }
                    }
                    else if (args.Property == m_SetTemperature2Property)
                    {
                        if (temp < m_MinMeasuredVialCoolerCalValue || temp > m_MaxMeasuredVialCoolerCalValue)
                        {
                            string msgText = string.Format(Properties.Resources.MSG_InvalidTempCal_Value, "VialCooler:MeasuredTemperature2", m_MinMeasuredVialCoolerCalValue, m_MaxMeasuredVialCoolerCalValue);
                            Device.AuditMessage(AuditLevel.Warning, msgText);
                        }
                    }
                }
                catch (Exception E)
                {
                    // Any exception is turned into a warning audit message that includes the
                    // handler name.
                    string msgText = "IntegralSS: OnPreflightSetVialCoolerTempCalibrationProperty: " + E.Message;
                    Device.AuditMessage(AuditLevel.Warning, msgText);
                }
            }




            /// <summary>
            /// Stores a written value in whichever of the four mirror properties raised the event;
            /// the value is narrowed to float before it is stored.
            /// </summary>
            private void OnSetProperty(Mivotor.Torrerix.Symbols.SetPropertyEventArgs args)
            {
                try
                {
                    // Conversion happens before dispatch, so a conversion failure goes to the
                    // catch block and no property is updated.
                    float temp = FloatFromDoubleEventArgs(args);

                    // An unmatched property falls through every branch, and nothing is updated.
                    if (args.Property == m_SetPoint1Property)
                    {
                        m_SetPoint1Property.Update(temp);
                    }
                    else if (args.Property == m_SetPoint2Property)
                    {
                        m_SetPoint2Property.Update(temp);
                    }
                    else if (args.Property == m_SetTemperature1Property)
                    {
                        m_SetTemperature1Property.Update(temp);
                    }
                    else if (args.Property == m_SetTemperature2Property)
                    {
                        m_SetTemperature2Property.Update(temp);
                    }

                }
                catch (Exception E)
                {
                        // Failures are reported as warnings with the handler name, and nothing is
                        // rethrown.
                        string msgText = string.Format("IntegralSS: OnSetVialCoolerTempCalibrationProperty: {0}", E.Message);
                    Device.AuditMessage(AuditLevel.Warning, msgText);
                }
            }




            #endregion


            #region Internal members

            /// <summary>
            /// Both accessors return the fields directly; Device is null until Create has run.
            /// </summary>
            internal Symbols.IDevice Device { get => m_Device; }
            internal Driver Driver { get => m_Driver; }
            #endregion



            #region Calibration values



            /// <summary>
            /// Returns 0 when the property holds no value, not the 1.0 it is seeded with in Create.
            /// The setter calls Update directly.
            /// </summary>
            internal double VialCoolerSlopeCurValue
            {
                get
                {
                    // Returns the property's value when one is present; otherwise the fallback
                    // below applies.
                    if (m_VialCoolerSlopeCurValue.Value.HasValue)
                        return m_VialCoolerSlopeCurValue.Value.GetValueOrDefault();
                    // This 0 is reached only when the property has no value, which Create's
                    // seeding otherwise prevents.
                    return 0;
                }
                // The value is passed straight to Update, with no range check in this class.
                set { m_VialCoolerSlopeCurValue.Update(value); }
            }
            /// <summary>
            /// Returns the stored text as-is, which is "---" until a date is written.
            /// </summary>
            internal string VialCoolerSlopeCurDate
            {
                get { return m_VialCoolerSlopeCurDate.Value; }
                set { m_VialCoolerSlopeCurDate.Update(value); }
            }


            /// <summary>
            /// The previous-slope pair uses the same pattern: 0 when empty, and values are passed
            /// through on set.
            /// </summary>
            internal double VialCoolerSlopePrevValue
            {
                get
                {
                    if (m_VialCoolerSlopePrevValue.Value.HasValue)
                        return m_VialCoolerSlopePrevValue.Value.GetValueOrDefault();
                    return 0;
                }
                set { m_VialCoolerSlopePrevValue.Update(value); }
            }
            internal string VialCoolerSlopePrevDate
            {
                get { return m_VialCoolerSlopePrevDate.Value; }
                set { m_VialCoolerSlopePrevDate.Update(value); }
            }


            /// <summary>
            /// The factory slope uses the same accessor pattern as the current and previous slopes.
            /// </summary>
            internal double VialCoolerSlopeFacValue
            {
                get
                {
                    if (m_VialCoolerSlopeFacValue.Value.HasValue)
                        return m_VialCoolerSlopeFacValue.Value.GetValueOrDefault();
                    return 0;
                }
                set { m_VialCoolerSlopeFacValue.Update(value); }
            }
            internal string VialCoolerSlopeFacDate
            {
                get { return m_VialCoolerSlopeFacDate.Value; }
                set { m_VialCoolerSlopeFacDate.Update(value); }
            }


            /// <summary>
            /// Offset getters also fall back to 0, which matches the 0.0 seed used in Create.
            /// </summary>
            internal double VialCoolerOffsetCurValue
            {
                get
                {
                    if (m_VialCoolerOffsetCurValue.Value.HasValue)
                        return m_VialCoolerOffsetCurValue.Value.GetValueOrDefault();
                    return 0;
                }
                set
                {
                    m_VialCoolerOffsetCurValue.Update(value);
                }
            }

            /// <summary>
            /// The offset date holds free text up to the 32-character string type, "---" until set.
            /// </summary>
            internal string VialCoolerOffsetCurDate
            {
                get { return m_VialCoolerOffsetCurDate.Value; }
                set { m_VialCoolerOffsetCurDate.Update(value); }
            }


            /// <summary>
            /// The previous offset is read and written the same way as the current offset.
            /// </summary>
            internal double VialCoolerOffsetPrevValue
            {
                get
                {
                    if (m_VialCoolerOffsetPrevValue.Value.HasValue)
                        return m_VialCoolerOffsetPrevValue.Value.GetValueOrDefault();
                    return 0;
                }
                set { m_VialCoolerOffsetPrevValue.Update(value); }
            }


            /// <summary>
            /// The stored previous-offset date text is returned unchanged.
            /// </summary>
            internal string VialCoolerOffsetPrevDate
            {
                get { return m_VialCoolerOffsetPrevDate.Value; }
                set { m_VialCoolerOffsetPrevDate.Update(value); }
            }

            /// <summary>
            /// The factory offset follows the same pattern as the other offset values.
            /// </summary>
            internal double VialCoolerOffsetFacValue
            {
                get
                {
                    if (m_VialCoolerOffsetFacValue.Value.HasValue)
                        return m_VialCoolerOffsetFacValue.Value.GetValueOrDefault();
                    return 0;
                }
                set
                {
                    m_VialCoolerOffsetFacValue.Update(value);
                }
            }


            /// <summary>
            /// The factory offset date is passed straight through to and from the string property.
            /// </summary>
            internal string VialCoolerOffsetFacDate
            {
                get { return m_VialCoolerOffsetFacDate.Value; }
                set { m_VialCoolerOffsetFacDate.Update(value); }
            }




            #endregion
        }
    }
}
