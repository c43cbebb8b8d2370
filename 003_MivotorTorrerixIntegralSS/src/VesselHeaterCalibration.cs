/*
 * Exposes the vessel heater's two-point temperature calibration as a DDK device. Create must run
 * first: it builds the device, the StartVesselHeaterCal command with four required temperature
 * parameters, four input properties and twelve slope and offset status properties, and it wires
 * the handlers that the other methods implement. Before execution, the preflight handlers check
 * each value against its range and report failures as error audit messages. When the command
 * executes, OnExecCommand copies the parameters into the input properties, packs them as floats
 * into a 16-byte payload and queues it on the driver's main object. The internal accessors at the
 * end let other code read and write the slope and offset values and their dates.
 */
namespace Mivotor.Torrerix.IntegralSS
{
    using System;
    using System.Collections.Generic;

    using Mivotor.Torrerix.Symbols;
    using Mivotor.Torrerix.DDK;
    using Mivotor.Torrerix.DDK.Symbols;
    using Mivotor.Torrerix.IntegralSS.Properties;





    internal partial class IntegralSSDevice
    {
        internal partial class VesselHeaterCalibration
        {
            /// <summary>
            /// Must be called once before any handler or accessor is used, because all of them
            /// dereference the properties assigned here. The device gets the owner passed in and
            /// has auditing switched off, as does every parameter and property created below.
            /// </summary>
            public void Create(IDDK ddk, string deviceName, IDevice owner)
            {
                m_DDK = ddk;
                m_Device = ddk.CreateDevice(deviceName, Resources.HID_VesselHeaterCal);
                m_Device.SetOwner(owner);
                m_Device.AuditLevel = AuditLevel.AlNone;

                // Set points use the range from m_MinSetVesselHeaterCalValue to
                // m_MaxSetdVesselHeaterCalValue, and measured values use the separate measured
                // range. Both types are shared between the command parameters and the properties.
                ITypeDouble doubleSetCalibrationValueType = ddk.CreateDouble(m_MinSetVesselHeaterCalValue, m_MaxSetdVesselHeaterCalValue, 1);
                doubleSetCalibrationValueType.Unit = "°C";

                ITypeDouble doubleMeasuredCalibrationValueType = ddk.CreateDouble(m_MinMeasuredVesselHeaterCalValue, m_MaxMeasuredVesselHeaterCalValue, 1);
                doubleMeasuredCalibrationValueType.Unit = "°C";

                // Type for the six date status properties, created with a length argument of 32.
                ITypeString stringDateType = ddk.CreateString(32);

                // The four parameters are declared in the order SetPoint1, Measured1, SetPoint2,
                // Measured2, but OnExecCommand packs them in a different order, so the declaration
                // order says nothing about the payload layout.
                m_CmdVesselHeaterSlopeCurCalib = m_Device.CreateCommand("StartVesselHeaterCal", Resources.HID_Calib_VesselHeater_Slope);
              
                IDoubleParameter paramSetPoint1 = m_CmdVesselHeaterSlopeCurCalib.AddParameter("SetPoint1", Resources.HID_Calib_Temperature_SetPoint1, doubleSetCalibrationValueType);
                paramSetPoint1.Required = true;
                paramSetPoint1.AuditLevel = AuditLevel.AlNone;

                IDoubleParameter paramMeasured1 = m_CmdVesselHeaterSlopeCurCalib.AddParameter("SetMeasuredTemperature1", Resources.HID_Calib_Temperature_Measured1, doubleMeasuredCalibrationValueType);
                paramMeasured1.Required = true;
                paramMeasured1.AuditLevel = AuditLevel.AlNone;

                IDoubleParameter paramSetPoint2 = m_CmdVesselHeaterSlopeCurCalib.AddParameter("SetPoint2", Resources.HID_Calib_Temperature_SetPoint2, doubleSetCalibrationValueType);
                paramSetPoint2.Required = true;
                paramSetPoint2.AuditLevel = AuditLevel.AlNone;

                IDoubleParameter paramMeasured2 = m_CmdVesselHeaterSlopeCurCalib.AddParameter("SetMeasuredTemperature2", Resources.HID_Calib_Temperature_Measured2, doubleMeasuredCalibrationValueType);
                paramMeasured2.Required = true;
                paramMeasured2.AuditLevel = AuditLevel.AlNone;

                m_CmdVesselHeaterSlopeCurCalib.AuditLevel = AuditLevel.AlNone;

                // Both handlers look the parameters up by name, so renaming a parameter here needs
                // the same change in OnExecCommand and OnPreflightExecCommand.
                m_CmdVesselHeaterSlopeCurCalib.OnCommand += OnExecCommand;
                m_CmdVesselHeaterSlopeCurCalib.OnPreflightCommand += OnPreflightExecCommand;

                // 'Set' command propertys
                m_SetPoint1Property = m_Device.CreateProperty("SetPoint1", Resources.HID_Calib_Temperature_SetPoint1, doubleSetCalibrationValueType);
                m_SetPoint1Property.AuditLevel = AuditLevel.AlNone;
                // Each input property starts at 15 and shares the same two handlers with the other
                // three. The handlers tell them apart by comparing references with these fields.
                m_SetPoint1Property.Update(15);
                m_SetPoint1Property.OnSetProperty += OnSetProperty;
                m_SetPoint1Property.OnPreflightSetProperty += OnPreflightSetProperty;

                // The measured-temperature properties are created with the set-point type, so
                // their declared range is the set-point range. The matching command parameters and
                // the preflight checks use the measured range.
                m_SetTemperature1Property = m_Device.CreateProperty("SetMeasuredTemperature1", Resources.HID_Calib_Temperature_Measured1, doubleSetCalibrationValueType);
                m_SetTemperature1Property.AuditLevel = AuditLevel.AlNone;
                m_SetTemperature1Property.Update(15);
                m_SetTemperature1Property.OnSetProperty += OnSetProperty;
                m_SetTemperature1Property.OnPreflightSetProperty += OnPreflightSetProperty;

                m_SetPoint2Property = m_Device.CreateProperty("SetPoint2", Resources.HID_Calib_Temperature_SetPoint2, doubleSetCalibrationValueType);
                m_SetPoint2Property.AuditLevel = AuditLevel.AlNone;
                m_SetPoint2Property.Update(15);
                m_SetPoint2Property.OnSetProperty += OnSetProperty;
                m_SetPoint2Property.OnPreflightSetProperty += OnPreflightSetProperty;

                m_SetTemperature2Property = m_Device.CreateProperty("SetMeasuredTemperature2", Resources.HID_Calib_Temperature_Measured2, doubleSetCalibrationValueType);
                m_SetTemperature2Property.AuditLevel = AuditLevel.AlNone;
                m_SetTemperature2Property.Update(15);
                m_SetTemperature2Property.OnSetProperty += OnSetProperty;
                m_SetTemperature2Property.OnPreflightSetProperty += OnPreflightSetProperty;
                

                // 'Status' command propertys
                ITypeDouble doubleSlopeType = ddk.CreateDouble(0.5, 2.0, 1);
                // Slope status values are limited to 0.5–2.0 and start at 1. Offset values are
                // limited to −20 to 20 °C and start at 0.
                ITypeDouble doubleOffsetType = ddk.CreateDouble(-20.0, 20.0, 1);
                doubleOffsetType.Unit = "°C";

                // Cur, Prev and Fac each get a value property and a date property, for both slope
                // and offset, which makes twelve in all. Dates read "---" until a caller stores
                // something through the accessors at the end of this class.
                m_VesselHeaterSlopeCurValue = m_Device.CreateProperty("VesselHeaterSlopeCurVal", Resources.HID_Calib_Data_Parameter, doubleSlopeType);
                m_VesselHeaterSlopeCurValue.Update(1);
                m_VesselHeaterSlopeCurValue.AuditLevel = AuditLevel.AlNone;

                m_VesselHeaterSlopeCurDate = m_Device.CreateProperty("VesselHeaterSlopeCurDate", Resources.HID_Calib_Date_Parameter, stringDateType);
                m_VesselHeaterSlopeCurDate.Update("---");
                m_VesselHeaterSlopeCurDate.AuditLevel = AuditLevel.AlNone;

                m_VesselHeaterSlopePrevValue = m_Device.CreateProperty("VesselHeaterSlopePrevVal", Resources.HID_Calib_Prev_Data_Parameter, doubleSlopeType);
                m_VesselHeaterSlopePrevValue.Update(1);
                m_VesselHeaterSlopePrevValue.AuditLevel = AuditLevel.AlNone;

                m_VesselHeaterSlopePrevDate = m_Device.CreateProperty("VesselHeaterSlopePrevDate", Resources.HID_Calib_Prev_Date_Parameter, stringDateType);
                m_VesselHeaterSlopePrevDate.Update("---");
                m_VesselHeaterSlopePrevDate.AuditLevel = AuditLevel.AlNone;

                m_VesselHeaterSlopeFacValue = m_Device.CreateProperty("VesselHeaterSlopeFacVal", Resources.HID_Calib_Factory_Data_Parameter, doubleSlopeType);
                m_VesselHeaterSlopeFacValue.Update(1);
                m_VesselHeaterSlopeFacValue.AuditLevel = AuditLevel.AlNone;

                m_VesselHeaterSlopeFacDate = m_Device.CreateProperty("VesselHeaterSlopeFacDate", Resources.HID_Calib_Factory_Date_Parameter, stringDateType);
                m_VesselHeaterSlopeFacDate.Update("---");
                m_VesselHeaterSlopeFacDate.AuditLevel = AuditLevel.AlNone;

                m_VesselHeaterOffsetCurValue = m_Device.CreateProperty("VesselHeaterOffsetCurVal", Resources.HID_Calib_Offset_Data_Parameter, doubleOffsetType);
                m_VesselHeaterOffsetCurValue.Update(0);
                m_VesselHeaterOffsetCurValue.AuditLevel = AuditLevel.AlNone;

                m_VesselHeaterOffsetCurDate = m_Device.CreateProperty("VesselHeaterOffsetCurDate", Resources.HID_Calib_Offset_Date_Parameter, stringDateType);
                m_VesselHeaterOffsetCurDate.Update("---");
                m_VesselHeaterOffsetCurDate.AuditLevel = AuditLevel.AlNone;

                m_VesselHeaterOffsetPrevValue = m_Device.CreateProperty("VesselHeaterOffsetPrevVal", Resources.HID_Calib_Offset_Prev_Data_Parameter, doubleOffsetType);
                m_VesselHeaterOffsetPrevValue.Update(0);
                m_VesselHeaterOffsetPrevValue.AuditLevel = AuditLevel.AlNone;

                m_VesselHeaterOffsetPrevDate = m_Device.CreateProperty("VesselHeaterOffsetPrevDate", Resources.HID_Calib_Offset_Prev_Date_Parameter, stringDateType);
                m_VesselHeaterOffsetPrevDate.Update("---");
                m_VesselHeaterOffsetPrevDate.AuditLevel = AuditLevel.AlNone;

                m_VesselHeaterOffsetFacValue = m_Device.CreateProperty("VesselHeaterOffsetFacVal", Resources.HID_Calib_Offset_Factory_Data_Parameter, doubleOffsetType);
                m_VesselHeaterOffsetFacValue.Update(0);
                m_VesselHeaterOffsetFacValue.AuditLevel = AuditLevel.AlNone;

                m_VesselHeaterOffsetFacDate = m_Device.CreateProperty("VesselHeaterOffsetFacDate", Resources.HID_Calib_Offset_Factory_Date_Parameter, stringDateType);
                m_VesselHeaterOffsetFacDate.Update("---");
                m_VesselHeaterOffsetFacDate.AuditLevel = AuditLevel.AlNone;

            }

            /// <summary>
            /// If a calibration is already running, this only logs a message and returns: nothing
            /// is queued and the input properties keep their old values. Otherwise each parameter
            /// is mirrored into its input property and its 4-byte float form is appended to
            /// sendData, then the command is queued and the calibration status is set.
            /// </summary>
            private void OnExecCommand(CommandEventArgs args)
            {
                if ((Driver.Main.IsCalibrationRunning))
                {
                    this.Driver.Main.AuditMessage(AuditLevel.Message, Resources.MSG_Calib_Ignore_command);
                    return;
                }

                // Data for message
                byte[] sendData = new byte[32];
                // Scratch holder for BitConverter output. Each GetBytes call below replaces it
                // with a new 4-byte array.
                byte[] byteBuffer = new byte[10];
                // Write cursor into sendData. It advances by 4 per value and ends at 16, the count
                // passed to QueueCmd.
                int i = 0;

                // A parameter that is missing, is not a double or has no value leaves its variable
                // at 0. That 0 is then stored in the property and sent.
                float setPoint1 = 0;
                float setPoint2 = 0;
                float setTemperature1 = 0;
                float setTemperature2 = 0;

                IDoubleParameterValue param = args.ParameterValue(args.Command.FindParameter("SetPoint1")) as IDoubleParameterValue;
                if (param != null)
                {
                    // The double is narrowed to float, so both the stored and the sent value carry
                    // only single precision.
                    setPoint1 = (float)param.Value.GetValueOrDefault();
                }
                m_SetPoint1Property.Update(setPoint1);
                // BitConverter uses the host byte order. On a little-endian host, 40.0f becomes 00
                // 00 20 42 in sendData[0..3].
                byteBuffer = BitConverter.GetBytes(setPoint1);
                for (int j = 0; j < 4; j++)
                    sendData[i++] = byteBuffer[j];

                // SetPoint2 goes into bytes 4–7, so the payload order is SetPoint1, SetPoint2,
                // Measured1, Measured2.
                param = args.ParameterValue(args.Command.FindParameter("SetPoint2")) as IDoubleParameterValue;
                if (param != null)
                {
                    setPoint2 = (float)param.Value.GetValueOrDefault();
                }
                m_SetPoint2Property.Update(setPoint2);
                byteBuffer = BitConverter.GetBytes(setPoint2);
                for (int j = 0; j < 4; j++)
                    sendData[i++] = byteBuffer[j];

                // Measured1 goes into bytes 8–11.
                param = args.ParameterValue(args.Command.FindParameter("SetMeasuredTemperature1")) as IDoubleParameterValue;
                if (param != null)
                {
                    setTemperature1 = (float)param.Value.GetValueOrDefault();
                }
                m_SetTemperature1Property.Update(setTemperature1);
                byteBuffer = BitConverter.GetBytes(setTemperature1);
                for (int j = 0; j < 4; j++)
                    sendData[i++] = byteBuffer[j];

                // Measured2 goes into bytes 12–15. Bytes 16–31 of sendData stay zero, and the
                // count given to QueueCmd is 16.
                param = args.ParameterValue(args.Command.FindParameter("SetMeasuredTemperature2")) as IDoubleParameterValue;
                if (param != null)
                {
                    setTemperature2 = (float)param.Value.GetValueOrDefault();
                }
                m_SetTemperature2Property.Update(setTemperature2);
                byteBuffer = BitConverter.GetBytes(setTemperature2);
                for (int j = 0; j < 4; j++)
                    sendData[i++] = byteBuffer[j];


                // The retention time comes from the event, so the queued command is tied to the
                // command's time in the run.
                Driver.Main.QueueCmd(args.RetentionTime, (ushort)0, (ushort)ControlCmd.cmdVesselHeaterTempCalibration, sendData, 16);                

                // The status is set only after queueing, with CID_START_VESSELHEATER_CAL and a
                // message naming the vessel heater. The early return above skips both steps.
                var message = string.Format(Resources.MSG_CAL_CALIBRATION_START, "Vessel Heater");
                Driver.Main.SetCalibrationStatus(message, CID_START_VESSELHEATER_CAL);
            }


            /// <summary>
            /// Checks the parameters before execution without changing any property. A failed check
            /// is reported as an AlError audit message and the remaining checks still run, so one
            /// preflight can report several errors. Each run also sets IsWellnessCmdInPGM on the
            /// driver's main object.
            /// </summary>
            private void OnPreflightExecCommand(CommandEventArgs args)
            {
                float setPoint1 = 0;
                float setPoint2 = 0;
                float setTemperature1 = 0;
                float setTemperature2 = 0;
                Driver.Main.IsWellnessCmdInPGM = true;


                IDoubleParameterValue param = args.ParameterValue(args.Command.FindParameter("SetPoint1")) as IDoubleParameterValue;
                if (param != null)
                {
                    setPoint1 = (float)param.Value.GetValueOrDefault();
                }

                // The range is inclusive: values equal to either limit pass.
                if (setPoint1 < m_MinSetVesselHeaterCalValue || setPoint1 > m_MaxSetdVesselHeaterCalValue)
                {
                    string message = string.Format(Resources.MSG_InvalidTempCal_Value, "VesselHeater:SetPoint1", m_MinSetVesselHeaterCalValue, m_MaxSetdVesselHeaterCalValue);
                    Device.AuditMessage(AuditLevel.AlError, message);
                }

                param = args.ParameterValue(args.Command.FindParameter("SetPoint2")) as IDoubleParameterValue;
                if (param != null)
                {
                    setPoint2 = (float)param.Value.GetValueOrDefault();
                }

                if (setPoint2 < m_MinSetVesselHeaterCalValue || setPoint2 > m_MaxSetdVesselHeaterCalValue)
                {
                    string message = string.Format(Resources.MSG_InvalidTempCal_Value, "VesselHeater:SetPoint2", m_MinSetVesselHeaterCalValue, m_MaxSetdVesselHeaterCalValue);
                    Device.AuditMessage(AuditLevel.AlError, message);
                }

                // SetPoint2 must be at least 5 above SetPoint1. For example, 40 and 45 pass, 40
                // and 44 fail (difference 4), and 50 and 40 fail (difference −10). This runs even
                // when either set point already failed its range check.
                if (setPoint2 - setPoint1 < 5)
                {
                    Device.AuditMessage(AuditLevel.AlError, Resources.MSG_Calib_InvalidTempSetPoint);
                } 

                param = args.ParameterValue(args.Command.FindParameter("SetMeasuredTemperature1")) as IDoubleParameterValue;
                if (param != null)
                {
                    setTemperature1 = (float)param.Value.GetValueOrDefault();
                }

                // Measured values are checked against the measured range, not the set-point range.
                if (setTemperature1 < m_MinMeasuredVesselHeaterCalValue || setTemperature1 > m_MaxMeasuredVesselHeaterCalValue)
                {
                    string message = string.Format(Resources.MSG_InvalidTempCal_Value, "VesselHeater:MeasuredTemperature1", m_MinMeasuredVesselHeaterCalValue, m_MaxMeasuredVesselHeaterCalValue);
                    Device.AuditMessage(AuditLevel.AlError, message);
                }

                param = args.ParameterValue(args.Command.FindParameter("SetMeasuredTemperature2")) as IDoubleParameterValue;
                if (param != null)
                {
                    setTemperature2 = (float)param.Value.GetValueOrDefault();
                }

                if (setTemperature2 < m_MinMeasuredVesselHeaterCalValue || setTemperature2 > m_MaxMeasuredVesselHeaterCalValue)
                {
                    string message = string.Format(Resources.MSG_InvalidTempCal_Value, "VesselHeater:MeasuredTemperature2", m_MinMeasuredVesselHeaterCalValue, m_MaxMeasuredVesselHeaterCalValue);
                    Device.AuditMessage(AuditLevel.AlError, message);
                }
            }

            /// <summary>
            /// Checks one input property value before it is set, choosing the range by which of the
            /// four properties is the target. Any other property passes without a check. Like the
            /// command preflight, it only audits errors and sets IsWellnessCmdInPGM.
            /// </summary>
            private void OnPreflightSetProperty(SetPropertyEventArgs args)
            {
                try
                {
                    Driver.Main.IsWellnessCmdInPGM = true;
                    var cmdValue = IntegralSSDevice.FloatFromDoubleEventArgs(args);

                    if (args.Property == m_SetPoint1Property)
                    {
                        // SetPoint1 is checked against the literal limits 15 and 100, which the
                        // message also reports. The other three branches use the range fields.
                        if (cmdValue < 15 || cmdValue > 100)
                        {
                            string message = string.Format(Resources.MSG_InvalidTempCal_Value, "VesselHeater:SetPoint1", 15.0, 100.0);
                            Device.AuditMessage(AuditLevel.AlError, message);
                        }
                    }
                    else if (args.Property == m_SetPoint2Property)
                    {
                        if (cmdValue < m_MinSetVesselHeaterCalValue || cmdValue > m_MaxSetdVesselHeaterCalValue)
                        {
                            string message = string.Format(Resources.MSG_InvalidTempCal_Value, "VesselHeaterer:SetPoint2", m_MinSetVesselHeaterCalValue, m_MaxSetdVesselHeaterCalValue);
                            Device.AuditMessage(AuditLevel.AlError, message);
                        }
                    }
                    else if (args.Property == m_SetTemperature1Property)
                    {
                        if (cmdValue < m_MinMeasuredVesselHeaterCalValue || cmdValue > m_MaxMeasuredVesselHeaterCalValue)
                        {
                            string message = string.Format(Resources.MSG_InvalidTempCal_Value, "VesselHeaterer:MeasuredTemperature1", m_MinMeasuredVesselHeaterCalValue, m_MaxMeasuredVesselHeaterCalValue);
                            Device.AuditMessage(AuditLevel.AlError, message);
                        }
                    }
                    else if (args.Property == m_SetTemperature2Property)
                    {
                        if (cmdValue < m_MinMeasuredVesselHeaterCalValue || cmdValue > m_MaxMeasuredVesselHeaterCalValue)
                        {
                            string message = string.Format(Resources.MSG_InvalidTempCal_Value, "VesselHeater:MeasuredTemperature2", m_MinMeasuredVesselHeaterCalValue, m_MaxMeasuredVesselHeaterCalValue);
                            Device.AuditMessage(AuditLevel.AlError, message);
                        }
                    }

                }
                catch (Exception e)
                {
                    // Any exception thrown while reading or checking the value becomes an error
                    // audit message prefixed with this text, instead of leaving the handler.
                    string message = string.Format("IntegralSS: OnPreflightSetTempCalibrationProperty: {0}", e.Message);
                    Device.AuditMessage(AuditLevel.AlError, message);
                }
            }

            /// <summary>
            /// Writes the new value into whichever of the four input properties is being set and
            /// ignores any other property. No range check happens here. OnExecCommand later
            /// overwrites these values with the command's own parameters.
            /// </summary>
            private void OnSetProperty(SetPropertyEventArgs args)
            {
                try
                {
                    // The value is read as a double here, while the preflight handler reads it as
                    // a float.
                    var cmdValue = GetValueDouble(args);

                    if (args.Property == m_SetPoint1Property)
                    {
                        m_SetPoint1Property.Update(cmdValue);
                    }
                    else if (args.Property == m_SetPoint2Property)
                    {
                        m_SetPoint2Property.Update(cmdValue);
                    }
                    else if (args.Property == m_SetTemperature1Property)
                    {
                        m_SetTemperature1Property.Update(cmdValue);
                    }
                    else if (args.Property == m_SetTemperature2Property)
                    {
                        m_SetTemperature2Property.Update(cmdValue);
                    }

                }
                catch (Exception e)
                {
                    // Exceptions become error audit messages carrying only the exception text.
                    Device.AuditMessage(AuditLevel.AlError, e.Message);
                }
            }

            /// <summary>
            /// Device is assigned only in Create.
            /// </summary>
            internal IDevice Device => m_Device;
            internal Driver Driver => m_Driver;

            /// <summary>
            /// The getter maps a property with no value to 0, so 0 can mean either a stored zero or
            /// nothing stored. The setter calls Update directly, so none of the preflight range
            /// checks apply. The same holds for every value accessor below.
            /// </summary>
            internal double VesselHeaterSlopeCurValue
            {
                get => m_VesselHeaterSlopeCurValue.Value != null ? (double)m_VesselHeaterSlopeCurValue.Value : 0;
                set => m_VesselHeaterSlopeCurValue.Update(value);
            }

            internal string VesselHeaterSlopeCurDate
            {
                // Date getters return the stored string unchanged, which is "---" after Create
                // until a setter stores another value.
                get => m_VesselHeaterSlopeCurDate.Value;
                set => m_VesselHeaterSlopeCurDate.Update(value);
            }

            internal double VesselHeaterSlopePrevValue
            {
                get => m_VesselHeaterSlopePrevValue.Value != null ? (double)m_VesselHeaterSlopePrevValue.Value : 0;
                set => m_VesselHeaterSlopePrevValue.Update(value);
            }

            internal string VesselHeaterSlopePrevDate
            {
                get => m_VesselHeaterSlopePrevDate.Value;
                set => m_VesselHeaterSlopePrevDate.Update(value);
            }

            internal double VesselHeaterSlopeFacValue
            {
                get => m_VesselHeaterSlopeFacValue.Value != null ? (double)m_VesselHeaterSlopeFacValue.Value : 0;
                set => m_VesselHeaterSlopeFacValue.Update(value);
            }
            internal string VesselHeaterSlopeFacDate
            {
                get => m_VesselHeaterSlopeFacDate.Value;
                set => m_VesselHeaterSlopeFacDate.Update(value);
            }

            internal double VesselHeaterOffsetCurValue
            {
                get => m_VesselHeaterOffsetCurValue.Value != null ? (double)m_VesselHeaterOffsetCurValue.Value : 0;
                set => m_VesselHeaterOffsetCurValue.Update(value);
            }

            internal string VesselHeaterOffsetCurDate
            {
                get => m_VesselHeaterOffsetCurDate.Value;
                set => m_VesselHeaterOffsetCurDate.Update(value);
            }

            internal double VesselHeaterOffsetPrevValue
            {
                get => m_VesselHeaterOffsetPrevValue.Value != null ? (double)m_VesselHeaterOffsetPrevValue.Value : 0;
                set => m_VesselHeaterOffsetPrevValue.Update(value);
            }

            internal string VesselHeaterOffsetPrevDate
            {
                get => m_VesselHeaterOffsetPrevDate.Value;
                set => m_VesselHeaterOffsetPrevDate.Update(value);
            }

            internal double VesselHeaterOffsetFacValue
            {
                get => m_VesselHeaterOffsetFacValue.Value != null ? (double)m_VesselHeaterOffsetFacValue.Value : 0;
                set => m_VesselHeaterOffsetFacValue.Update(value);
            }

            internal string VesselHeaterOffsetFacDate
            {
                get => m_VesselHeaterOffsetFacDate.Value;
                set => m_VesselHeaterOffsetFacDate.Update(value);
            }
        }
    }
}
