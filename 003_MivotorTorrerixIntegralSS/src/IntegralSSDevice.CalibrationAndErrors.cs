/*
 * Runs the module's work on each poll, along with the calibration and error bookkeeping behind it.
 * ProcessDeviceTask holds the driver's data lock while it sends queued commands and then checks
 * status, errors and calibration completion in that order. On each poll every error is first made
 * inactive, the codes the unit reports become active again, and ReportError logs them within
 * repeat and clear limits and marks a failing calibration. SetCalibrationStatus starts or ends a
 * calibration through WellnessCmd and m_OpMode. CheckWellnessDone sees the unit return to direct
 * control and has GetCalibrationData read the result back and store it.
 */
namespace Mivotor.Torrerix.IntegralSS
{
    using Mivotor.Torrerix.DDK;
    using Mivotor.Torrerix.Symbols;
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Runtime.InteropServices;

    internal partial class IntegralSSDevice
    {
        /// <summary>
        /// Runs on each poll after the error status update, so IsCalibrationFail already reflects
        /// errors reported in this same poll. The unit counts as finished when it reports direct
        /// control while the driver still holds OPMODE_CALIB.
        /// </summary>
        internal void CheckWellnessDone()
        {
            // WellnessCmd stays INVALID_COMMAND between calibrations, so on ordinary polls this
            // returns before anything is sent to the unit.
            if (IsCalibrationRunning == false)
            {
                return;
            }
            // 0x20 bytes is enough for the 2-byte mode word read here.
            byte[] buffer = new byte[0x20];
            // The read's return value is not checked, and the mode word is taken from the buffer
            // either way.
            this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetModuleOperatingMode, buffer, 2, 1);
            // The mode word is read from the first two bytes, little-endian as BitConverter reads
            // it on this platform.
            WellnessOperation result = (WellnessOperation)BitConverter.ToUInt16(buffer, 0);
            // This read reuses the buffer, which is why it comes only after the mode word has been
            // copied into result.
            this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetModuleOperatingStatus, buffer, 2, 1);
            // While the unit reports any mode other than direct control, the method returns here,
            // and the same check runs again on the next poll.
            if (result != WellnessOperation.OPMODE_DIRECTCTRL)
            {
                return;
            }
            // Switching m_OpMode back first means the completion steps below run only once per
            // calibration, even if the unit keeps reporting direct control on later polls.
            if (this.m_OpMode == WellnessOperation.OPMODE_CALIB)
            {
                this.m_OpMode = WellnessOperation.OPMODE_DIRECTCTRL;
                // Results are read back only when no calibration-range error was seen during the
                // run. The flag is then cleared either way so the next calibration starts clean.
                if (this.IsCalibrationFail == false)
                {
                    this.GetCalibrationData();
                }
                this.IsCalibrationFail = false;
                // WellnessCmd is reset only through the call below. If IsCalibrationDone is false
                // here, WellnessCmd keeps its command and IsCalibrationRunning stays true while
                // m_OpMode is already direct control. Later polls then pass the mode check but
                // skip this block.
                if (this.IsCalibrationDone == true)
                {
                    // Passing INVALID_COMMAND clears WellnessCmd, which ends IsCalibrationRunning
                    // and so stops this method from polling the unit. It also sets
                    // IsCalibrationDone and audits the done message.
                    this.SetCalibrationStatus(global::Mivotor.Torrerix.IntegralSS.Properties.Resources.MSG_CAL_CALIBRATION_DONE, INVALID_COMMAND);
                }
            }
        }
        /// <summary>
        /// Reads back the result of whichever calibration WellnessCmd names and stores it with the
        /// current date. A WellnessCmd value that matches no case does nothing.
        /// </summary>
        private void GetCalibrationData()
        {
            byte[] buffer = new byte[0x20];
            float calValue;
            // DateTime.Now is local time. lDate below keeps only the high 32 bits of
            // now.ToBinary(), so it changes only once every 2^32 ticks, which is about 429.5
            // seconds at 100 ns per tick. Two calibrations a few minutes apart can therefore store
            // the same date word.
            DateTime now = DateTime.Now;
            // ToBinary packs the DateTime into 64 bits; on little-endian hardware bytes 4..7 are
            // its upper 32 bits, so lDate keeps only that high half and drops the low 32 bits of
            // ticks. Every value stored in this pass gets this one timestamp.
            uint lDate = BitConverter.ToUInt32(BitConverter.GetBytes(now.ToBinary()), 4);
            // A SEHException from the native comm layer drops the connection; any other exception
            // is only logged. Because each read stands alone, a failure can leave one value of a
            // pair (offset or slope) updated and the other not.
            try
            {
                // Every case reads a 4-byte float at offset 0 of the reply. Only the debug log
                // reads anything past that.
                switch (this.WellnessCmd)
                {
                    // Every case has the same shape. It reads the new value with a get code and
                    // logs it when DebugMode is on. It then passes UpdateWellnessData three set
                    // codes of the same part (the plain form, the Prev form and a Fac, Factory or
                    // Def form), a per-case number, the value and lDate. Last, it refreshes that
                    // part's symbol. A new calibration selector needs an IntegralSPCommand code
                    // and a case in this form.
                    case (uint)IntegralSPCommand.LOADING_PUMP_CALIB:
                        // The pump results are taken only once IsCalibrationDone is set, while the
                        // heater, cooler and sensor results are taken whenever the read succeeds.
                        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetLoadPumpCalVolPerStroke, buffer, m_CalibrationDataSize, 1) && this.IsCalibrationDone)
                        {
                            calValue = BitConverter.ToSingle(buffer, 0);
                            if (this.DebugMode)
                            {
                                // Bytes 4..7 still hold the upper half of the date word the unit
                                // returned. Zeroing bytes 0..3, which held the float, rebuilds a
                                // 64-bit value with an empty low half, the same form as lDate.
                                for (int df = 0; df < 4; df++)
                                {
                                    buffer[df] = 0;
                                }
                                // The debug log shows the date word the unit returned, while the
                                // store below always uses lDate from the host clock, whether or
                                // not DebugMode is on.
                                DateTime calDate = DateTime.FromBinary(BitConverter.ToInt64(buffer, 0));
                                string message = String.Format("Loading pump cal value = {0}, date = {1}", calValue, calDate.ToShortDateString());
                                AuditMessage(AuditLevel.Normal, message);
                            }
                            // The loading pump value is stored through the LoadPump
                            // CalVolPerStroke, PrevCalVolPerStroke and FacCalVolPerStroke set
                            // codes, and only the loading pump symbol is refreshed. The dilution
                            // case below does the same with the DilutePump codes.
                            this.UpdateWellnessData((ushort)ControlCmd.cmdSetLoadPumpCalVolPerStroke, (ushort)ControlCmd.cmdSetLoadPumpPrevCalVolPerStroke, (ushort)ControlCmd.cmdSetLoadPumpFacCalVolPerStroke, 10, calValue, lDate);
                            this.UpdateLoadPumpCalSymbol();
                        }
                        break;

                    case (uint)IntegralSPCommand.DILUTION_PUMP_CALIB:
                        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetDilutePumpCalVolPerStroke, buffer, m_CalibrationDataSize, 1) && this.IsCalibrationDone)
                        {
                            calValue = BitConverter.ToSingle(buffer, 0);
                            if (this.DebugMode)
                            {
                                for (int df = 0; df < 4; df++)
                                {
                                    buffer[df] = 0;
                                }
                                DateTime calDate = DateTime.FromBinary(BitConverter.ToInt64(buffer, 0));
                                string message = String.Format("Dilution pump cal value = {0}, date = {1}", calValue, calDate.ToShortDateString());
                                AuditMessage(AuditLevel.Normal, message);
                            }
                            this.UpdateWellnessData((ushort)ControlCmd.cmdSetDilutePumpCalVolPerStroke, (ushort)ControlCmd.cmdSetDilutePumpPrevCalVolPerStroke, (ushort)ControlCmd.cmdSetDilutePumpFacCalVolPerStroke, 11, calValue, lDate);
                            this.UpdateDilutePumpCalSymbol();
                        }
                        break;

                    case (uint)IntegralSPCommand.VESSEL_HEATER_CALIB:
                        // The offset and slope reads do not depend on each other. If the offset
                        // read fails, the slope read is still tried, and the reverse.
                        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetVesselHeaterCalibOffset, buffer, m_CalibrationDataSize, 1))
                        {
                            calValue = BitConverter.ToSingle(buffer, 0);
                            if (this.DebugMode)
                            {
                                // Here the debug log builds a DateTime straight from the 32-bit
                                // word at offset 4, not from a rebuilt 64-bit value as the pump
                                // cases do.
                                DateTime calDate = DateTime.FromBinary((long)BitConverter.ToUInt32(buffer, 4));
                                string message = String.Format("Vessel Heater offset value = {0}, date = {1}", calValue, calDate.ToShortDateString());
                                AuditMessage(AuditLevel.Normal, message);
                            }
                            this.UpdateWellnessData((ushort)ControlCmd.cmdSetVesselHeaterCalibOffset, (ushort)ControlCmd.cmdSetVesselHeaterPrevCalibOffset, (ushort)ControlCmd.cmdSetVesselHeaterFactoryCalibOffset, 6, calValue, lDate);
                            // The offset symbol is refreshed right after its own store, before the
                            // slope is read, so a slope read that fails still leaves the new
                            // offset in place and shown.
                            this.UpdateVesselHeaterOffsetCalSymbol();
                        }
                        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetVesselHeaterCalibSlope, buffer, m_CalibrationDataSize, 1))
                        {
                            calValue = BitConverter.ToSingle(buffer, 0);
                            if (this.DebugMode)
                            {
                                DateTime calDate = DateTime.FromBinary((long)BitConverter.ToUInt32(buffer, 4));
                                string message = String.Format("Vessel Heater slope value = {0}, date = {1}", calValue, calDate.ToShortDateString());
                                AuditMessage(AuditLevel.Normal, message);
                            }
                            this.UpdateWellnessData((ushort)ControlCmd.cmdSetVesselHeaterCalibSlope, (ushort)ControlCmd.cmdSetVesselHeaterPrevCalibSlope, (ushort)ControlCmd.cmdSetVesselHeaterFactoryCalibSlope, 7, calValue, lDate);
                            this.UpdateVesselHeaterSlopeCalSymbol();
                        }
                        break;

                    // The vial cooler uses the vessel heater's two-step pattern: offset first,
                    // then slope, each read, stored and refreshed on its own.
                    case (uint)IntegralSPCommand.VIAL_COOLER_CALIB:
                        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetVialCoolerCalibOffset, buffer, m_CalibrationDataSize, 1))
                        {
                            calValue = BitConverter.ToSingle(buffer, 0);
                            if (this.DebugMode)
                            {
                                DateTime calDate = DateTime.FromBinary((long)BitConverter.ToUInt32(buffer, 4));
                                string message = String.Format("Vial Cooler offset value = {0}, date = {1}", calValue, calDate.ToShortDateString());
                                AuditMessage(AuditLevel.Normal, message);
                            }
                            this.UpdateWellnessData((ushort)ControlCmd.cmdSetVialCoolerCalibOffset, (ushort)ControlCmd.cmdSetVialCoolerPrevCalibOffset, (ushort)ControlCmd.cmdSetVialCoolerFactoryCalibOffset, 8, calValue, lDate);
                            this.UpdateVialCoolerOffsetCalSymbol();
                        }
                        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetVialCoolerCalibSlope, buffer, m_CalibrationDataSize, 1))
                        {
                            calValue = BitConverter.ToSingle(buffer, 0);
                            if (this.DebugMode)
                            {
                                DateTime calDate = DateTime.FromBinary((long)BitConverter.ToUInt32(buffer, 4));
                                string message = String.Format("Vial Cooler slope value = {0}, date = {1}", calValue, calDate.ToShortDateString());
                                AuditMessage(AuditLevel.Normal, message);
                            }
                            this.UpdateWellnessData((ushort)ControlCmd.cmdSetVialCoolerCalibSlope, (ushort)ControlCmd.cmdSetVialCoolerPrevCalibSlope, (ushort)ControlCmd.cmdSetVialCoolerFactoryCalibSlope, 9, calValue, lDate);
                            this.UpdateVialCoolerSlopeCalSymbol();
                        }
                        break;

                    // The gain selector reads and stores through the Type1 CalibSlope codes, and
                    // the offset selector below uses the Type1 CalibOffset codes. Each pressure
                    // selector handles one value, unlike the heater and cooler.
                    case (uint)IntegralSPCommand.PRESSURE_SENSOR_GAIN_CALIB:
                        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetPressureTransducerType1CalibSlope, buffer, m_CalibrationDataSize, 1))
                        {
                            calValue = BitConverter.ToSingle(buffer, 0);
                            if (this.DebugMode)
                            {
                                DateTime calDate = DateTime.FromBinary((long)BitConverter.ToUInt32(buffer, 4));
                                string message = String.Format("Pressure slope value = {0}, date = {1}", calValue, calDate.ToShortDateString());
                                AuditMessage(AuditLevel.Normal, message);
                            }
                            this.UpdateWellnessData((ushort)ControlCmd.cmdSetPressureTransducerType1CalibSlope, (ushort)ControlCmd.cmdSetPressureTransducerType1PrevCalibSlope, (ushort)ControlCmd.cmdSetPressureTransducerType1FactoryCalibSlope, 1, calValue, lDate);
                            this.UpdatePressuteTransSlopeCalSymbol();
                        }
                        break;

                    case (uint)IntegralSPCommand.PRESSURE_SENSOR_OFFSET_CALIB:
                        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetPressureTransducerType1CalibOffset, buffer, m_CalibrationDataSize, 1))
                        {
                            calValue = BitConverter.ToSingle(buffer, 0);
                            if (this.DebugMode)
                            {
                                DateTime calDate = DateTime.FromBinary((long)BitConverter.ToUInt32(buffer, 4));
                                string message = String.Format("Pressure offset value = {0}, date = {1}", calValue, calDate.ToShortDateString());
                                AuditMessage(AuditLevel.Normal, message);
                            }
                            this.UpdateWellnessData((ushort)ControlCmd.cmdSetPressureTransducerType1CalibOffset, (ushort)ControlCmd.cmdSetPressureTransducerType1PrevCalibOffset, (ushort)ControlCmd.cmdSetPressureTransducerType1FactoryCalibOffset, 0, calValue, lDate);
                            this.UpdatePressuteTransOffsetCalSymbol();
                        }
                        break;

                    case (uint)IntegralSPCommand.FLOW_SENSOR1_SLOPE_CALIB:
                        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetFlowSensor1CalibSlope, buffer, m_CalibrationDataSize, 1))
                        {
                            calValue = BitConverter.ToSingle(buffer, 0);
                            if (this.DebugMode)
                            {
                                DateTime calDate = DateTime.FromBinary((long)BitConverter.ToUInt32(buffer, 4));
                                string message = String.Format("FlowSensor1 slope = {0}, date = {1}", calValue, calDate.ToShortDateString());
                                AuditMessage(AuditLevel.Normal, message);
                            }
                            this.UpdateWellnessData((ushort)ControlCmd.cmdSetFlowSensor1CalibSlope, (ushort)ControlCmd.cmdSetFlowSensor1PrevCalibSlope, (ushort)ControlCmd.cmdSetFlowSensor1FactoryCalibSlope, 3, calValue, lDate);
                            // Flow sensors go to the symbol updates by zero-based index: 0 in the
                            // sensor 1 cases and 1 in the sensor 2 cases, the same numbering
                            // FlowSensorCalib uses.
                            this.UpdateFlowSensorSlopeCalSymbol(0);
                        }
                        break;

                    case (uint)IntegralSPCommand.FLOW_SENSOR1_OFFSET_CALIB:
                        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetFlowSensor1CalibOffset, buffer, m_CalibrationDataSize, 1))
                        {
                            calValue = BitConverter.ToSingle(buffer, 0);
                            if (this.DebugMode)
                            {
                                DateTime calDate = DateTime.FromBinary((long)BitConverter.ToUInt32(buffer, 4));
                                string message = String.Format("Flow Sensor 1 offset value = {0}, date = {1}", calValue, calDate.ToShortDateString());
                                AuditMessage(AuditLevel.Normal, message);
                            }
                            this.UpdateWellnessData((ushort)ControlCmd.cmdSetFlowSensor1CalibOffset, (ushort)ControlCmd.cmdSetFlowSensor1PrevCalibOffset, (ushort)ControlCmd.cmdSetFlowSensor1FactoryCalibOffset, 2, calValue, lDate);
                            this.UpdateFlowSensorOffsetCalSymbol(0);
                        }
                        break;

                    case (uint)IntegralSPCommand.FLOW_SENSOR2_SLOPE_CALIB:
                        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetFlowSensor2CalibSlope, buffer, m_CalibrationDataSize, 1))
                        {
                            calValue = BitConverter.ToSingle(buffer, 0);
                            if (this.DebugMode)
                            {
                                DateTime calDate = DateTime.FromBinary((long)BitConverter.ToUInt32(buffer, 4));
                                string message = String.Format("FlowSensor2 slope = {0}, date = {1}", calValue, calDate.ToShortDateString());
                                AuditMessage(AuditLevel.Normal, message);
                            }
                            this.UpdateWellnessData((ushort)ControlCmd.cmdSetFlowSensor2CalibSlope, (ushort)ControlCmd.cmdSetFlowSensor2PrevCalibSlope, (ushort)ControlCmd.cmdSetFlowSensor2FactoryCalibSlope, 5, calValue, lDate);
                            this.UpdateFlowSensorSlopeCalSymbol(1);
                        }
                        break;

                    case (uint)IntegralSPCommand.FLOW_SENSOR2_OFFSET_CALIB:
                        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetFlowSensor2CalibOffset, buffer, m_CalibrationDataSize, 1))
                        {
                            calValue = BitConverter.ToSingle(buffer, 0);
                            if (this.DebugMode)
                            {
                                DateTime calDate = DateTime.FromBinary((long)BitConverter.ToUInt32(buffer, 4));
                                string message = String.Format("Flow Sensor 2 offset value = {0}, date = {1}", calValue, calDate.ToShortDateString());
                                AuditMessage(AuditLevel.Normal, message);
                            }
                            this.UpdateWellnessData((ushort)ControlCmd.cmdSetFlowSensor2CalibOffset, (ushort)ControlCmd.cmdSetFlowSensor2PrevCalibOffset, (ushort)ControlCmd.cmdSetFlowSensor2FactoryCalibOffset, 4, calValue, lDate);
                            this.UpdateFlowSensorOffsetCalSymbol(1);
                        }
                        break;

                    // Analog input offset and slope are separate selectors. The third set code in
                    // these cases is the DefCalib form, where the other parts pass a Fac or
                    // Factory code.
                    case (uint)IntegralSPCommand.ANALOG_INPUT1_OFFSET_CALIB:
                        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetAnalogInput1CalibOffset, buffer, m_CalibrationDataSize, 1))
                        {
                            calValue = BitConverter.ToSingle(buffer, 0);
                            if (this.DebugMode)
                            {
                                DateTime calDate = DateTime.FromBinary((long)BitConverter.ToUInt32(buffer, 4));
                                string message = String.Format("Analog Input 1 offset value = {0}, date = {1}", calValue, calDate.ToShortDateString());
                                AuditMessage(AuditLevel.Normal, message);
                            }
                            this.UpdateWellnessData((ushort)ControlCmd.cmdSetAnalogInput1CalibOffset, (ushort)ControlCmd.cmdSetAnalogInput1PrevCalibOffset, (ushort)ControlCmd.cmdSetAnalogInput1DefCalibOffset, 12, calValue, lDate);
                            // Inputs 1 to 4 go to the symbol updates as 0 to 3, the numbering of
                            // Enums.AnalogInputID and AnalogInputCalib.
                            this.UpdateAnalogInputOffsetCalSymbol(0);
                        }
                        break;

                    case (uint)IntegralSPCommand.ANALOG_INPUT1_SLOPE_CALIB:
                        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetAnalogInput1CalibSlope, buffer, m_CalibrationDataSize, 1))
                        {
                            calValue = BitConverter.ToSingle(buffer, 0);
                            if (this.DebugMode)
                            {
                                DateTime calDate = DateTime.FromBinary((long)BitConverter.ToUInt32(buffer, 4));
                                string message = String.Format("Analog Input 1 slope value = {0}, date = {1}", calValue, calDate.ToShortDateString());
                                AuditMessage(AuditLevel.Normal, message);
                            }
                            this.UpdateWellnessData((ushort)ControlCmd.cmdSetAnalogInput1CalibSlope, (ushort)ControlCmd.cmdSetAnalogInput1PrevCalibSlope, (ushort)ControlCmd.cmdSetAnalogInput1DefCalibSlope, 13, calValue, lDate);
                            this.UpdateAnalogInputSlopeCalSymbol(0);
                        }
                        break;

                    case (uint)IntegralSPCommand.ANALOG_INPUT2_OFFSET_CALIB:
                        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetAnalogInput2CalibOffset, buffer, m_CalibrationDataSize, 1))
                        {
                            calValue = BitConverter.ToSingle(buffer, 0);
                            if (this.DebugMode)
                            {
                                DateTime calDate = DateTime.FromBinary((long)BitConverter.ToUInt32(buffer, 4));
                                string message = String.Format("Analog Input 2 offset value = {0}, date = {1}", calValue, calDate.ToShortDateString());
                                AuditMessage(AuditLevel.Normal, message);
                            }
                            this.UpdateWellnessData((ushort)ControlCmd.cmdSetAnalogInput2CalibOffset, (ushort)ControlCmd.cmdSetAnalogInput2PrevCalibOffset, (ushort)ControlCmd.cmdSetAnalogInput2DefCalibOffset, 14, calValue, lDate);
                            this.UpdateAnalogInputOffsetCalSymbol(1);
                        }
                        break;

                    case (uint)IntegralSPCommand.ANALOG_INPUT2_SLOPE_CALIB:
                        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetAnalogInput2CalibSlope, buffer, m_CalibrationDataSize, 1))
                        {
                            calValue = BitConverter.ToSingle(buffer, 0);
                            if (this.DebugMode)
                            {
                                DateTime calDate = DateTime.FromBinary((long)BitConverter.ToUInt32(buffer, 4));
                                string message = String.Format("Analog Input 2 slope value = {0}, date = {1}", calValue, calDate.ToShortDateString());
                                AuditMessage(AuditLevel.Normal, message);
                            }
                            this.UpdateWellnessData((ushort)ControlCmd.cmdSetAnalogInput2CalibSlope, (ushort)ControlCmd.cmdSetAnalogInput2PrevCalibSlope, (ushort)ControlCmd.cmdSetAnalogInput2DefCalibSlope, 15, calValue, lDate);
                            this.UpdateAnalogInputSlopeCalSymbol(1);
                        }
                        break;

                    case (uint)IntegralSPCommand.ANALOG_INPUT3_OFFSET_CALIB:
                        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetAnalogInput3CalibOffset, buffer, m_CalibrationDataSize, 1))
                        {
                            calValue = BitConverter.ToSingle(buffer, 0);
                            if (this.DebugMode)
                            {
                                DateTime calDate = DateTime.FromBinary((long)BitConverter.ToUInt32(buffer, 4));
                                string message = String.Format("Analog Input 3 offset value = {0}, date = {1}", calValue, calDate.ToShortDateString());
                                AuditMessage(AuditLevel.Normal, message);
                            }
                            this.UpdateWellnessData((ushort)ControlCmd.cmdSetAnalogInput3CalibOffset, (ushort)ControlCmd.cmdSetAnalogInput3PrevCalibOffset, (ushort)ControlCmd.cmdSetAnalogInput3DefCalibOffset, 16, calValue, lDate);
                            this.UpdateAnalogInputOffsetCalSymbol(2);
                        }
                        break;

                    case (uint)IntegralSPCommand.ANALOG_INPUT3_SLOPE_CALIB:
                        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetAnalogInput3CalibSlope, buffer, m_CalibrationDataSize, 1))
                        {
                            calValue = BitConverter.ToSingle(buffer, 0);
                            if (this.DebugMode)
                            {
                                DateTime calDate = DateTime.FromBinary((long)BitConverter.ToUInt32(buffer, 4));
                                string message = String.Format("Analog Input 3 slope value = {0}, date = {1}", calValue, calDate.ToShortDateString());
                                AuditMessage(AuditLevel.Normal, message);
                            }
                            this.UpdateWellnessData((ushort)ControlCmd.cmdSetAnalogInput3CalibSlope, (ushort)ControlCmd.cmdSetAnalogInput3PrevCalibSlope, (ushort)ControlCmd.cmdSetAnalogInput3DefCalibSlope, 0x11, calValue, lDate);
                            this.UpdateAnalogInputSlopeCalSymbol(2);
                        }
                        break;

                    case (uint)IntegralSPCommand.ANALOG_INPUT4_OFFSET_CALIB:
                        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetAnalogInput4CalibOffset, buffer, m_CalibrationDataSize, 1))
                        {
                            calValue = BitConverter.ToSingle(buffer, 0);
                            if (this.DebugMode)
                            {
                                DateTime calDate = DateTime.FromBinary((long)BitConverter.ToUInt32(buffer, 4));
                                string message = String.Format("Analog Input 4 offset value = {0}, date = {1}", calValue, calDate.ToShortDateString());
                                AuditMessage(AuditLevel.Normal, message);
                            }
                            this.UpdateWellnessData((ushort)ControlCmd.cmdSetAnalogInput4CalibOffset, (ushort)ControlCmd.cmdSetAnalogInput4PrevCalibOffset, (ushort)ControlCmd.cmdSetAnalogInput4DefCalibOffset, 0x12, calValue, lDate);
                            this.UpdateAnalogInputOffsetCalSymbol(3);
                        }
                        break;

                    case (uint)IntegralSPCommand.ANALOG_INPUT4_SLOPE_CALIB:
                        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetAnalogInput4CalibSlope, buffer, m_CalibrationDataSize, 1))
                        {
                            calValue = BitConverter.ToSingle(buffer, 0);
                            if (this.DebugMode)
                            {
                                DateTime calDate = DateTime.FromBinary((long)BitConverter.ToUInt32(buffer, 4));
                                string message = String.Format("Analog Input 4 slope value = {0}, date = {1}", calValue, calDate.ToShortDateString());
                                AuditMessage(AuditLevel.Normal, message);
                            }
                            this.UpdateWellnessData((ushort)ControlCmd.cmdSetAnalogInput4CalibSlope, (ushort)ControlCmd.cmdSetAnalogInput4PrevCalibSlope, (ushort)ControlCmd.cmdSetAnalogInput4DefCalibSlope, 0x13, calValue, lDate);
                            this.UpdateAnalogInputSlopeCalSymbol(3);
                        }
                        break;

                    // The ambient and enclosure temperature cases read one value each and pass the
                    // Fac set codes in the third slot.
                    case (uint)IntegralSPCommand.AMBIENT_TEMPERATURE_OFFSET_CALIB:
                        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetAmbientTempOffsetCalibration, buffer, m_CalibrationDataSize, 1))
                        {
                            calValue = BitConverter.ToSingle(buffer, 0);
                            if (this.DebugMode)
                            {
                                DateTime calDate = DateTime.FromBinary((long)BitConverter.ToUInt32(buffer, 4));
                                string message = String.Format("Ambient temperature offset value = {0}, date = {1}", calValue, calDate.ToShortDateString());
                                AuditMessage(AuditLevel.Normal, message);
                            }
                            this.UpdateWellnessData((ushort)ControlCmd.cmdSetAmbientTempOffsetCalibration, (ushort)ControlCmd.cmdSetAmbientTempPrevOffsetCalibration, (ushort)ControlCmd.cmdSetAmbientTempFacOffsetCalibration, 20, calValue, lDate);
                            this.UpdateAmbientOffsetCalSymbol();
                        }
                        break;

                    case (uint)IntegralSPCommand.AMBIENT_TEMPERATURE_SLOPE_CALIB:
                        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetAmbientTempSlopeCalibration, buffer, m_CalibrationDataSize, 1))
                        {
                            calValue = BitConverter.ToSingle(buffer, 0);
                            if (this.DebugMode)
                            {
                                DateTime calDate = DateTime.FromBinary((long)BitConverter.ToUInt32(buffer, 4));
                                string message = String.Format("Ambient temperature slope value = {0}, date = {1}", calValue, calDate.ToShortDateString());
                                AuditMessage(AuditLevel.Normal, message);
                            }
                            this.UpdateWellnessData((ushort)ControlCmd.cmdSetAmbientTempSlopeCalibration, (ushort)ControlCmd.cmdSetAmbientTempPrevSlopeCalibration, (ushort)ControlCmd.cmdSetAmbientTempFacSlopeCalibration, 0x15, calValue, lDate);
                            this.UpdateAmbientSlopeCalSymbol();
                        }
                        break;

                    case (uint)IntegralSPCommand.ENCLOSURE_TEMPERATURE_OFFSET_CALIB:
                        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetEnclosureTempOffsetCalibration, buffer, m_CalibrationDataSize, 1))
                        {
                            calValue = BitConverter.ToSingle(buffer, 0);
                            if (this.DebugMode)
                            {
                                DateTime calDate = DateTime.FromBinary((long)BitConverter.ToUInt32(buffer, 4));
                                string message = String.Format("Enclosure temperature offset value = {0}, date = {1}", calValue, calDate.ToShortDateString());
                                AuditMessage(AuditLevel.Normal, message);
                            }
                            this.UpdateWellnessData((ushort)ControlCmd.cmdSetEnclosureTempOffsetCalibration, (ushort)ControlCmd.cmdSetEnclosureTempPrevOffsetCalibration, (ushort)ControlCmd.cmdSetEnclosureTempFacOffsetCalibration, 0x16, calValue, lDate);
                            this.UpdateEnclosureOffsetCalSymbol();
                        }
                        break;

                    case (uint)IntegralSPCommand.ENCLOSURE_TEMPERATURE_SLOPE_CALIB:
                        if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetEnclosureTempSlopeCalibration, buffer, m_CalibrationDataSize, 1))
                        {
                            calValue = BitConverter.ToSingle(buffer, 0);
                            if (this.DebugMode)
                            {
                                DateTime calDate = DateTime.FromBinary((long)BitConverter.ToUInt32(buffer, 4));
                                string message = String.Format("Enclosure temperature slope value = {0}, date = {1}", calValue, calDate.ToShortDateString());
                                AuditMessage(AuditLevel.Normal, message);
                            }
                            this.UpdateWellnessData((ushort)ControlCmd.cmdSetEnclosureTempSlopeCalibration, (ushort)ControlCmd.cmdSetEnclosureTempPrevSlopeCalibration, (ushort)ControlCmd.cmdSetEnclosureTempFacSlopeCalibration, 0x17, calValue, lDate);
                            this.UpdateEnclosureSlopeCalSymbol();
                        }
                        break;
                }
            }
            catch (SEHException exception)
            {
                // SEHException wraps a structured exception raised in native code. It is audited
                // at Abort level with its stack trace at Debug level before the link is dropped.
                this.Device.AuditMessage(AuditLevel.Abort, exception.Message);
                this.Device.AuditMessage(AuditLevel.Debug, exception.StackTrace);
                this.Driver.Comm.Disconnect();
            }
            catch (Exception exception)
            {
                // Values already stored before the throw stay stored, and the connection stays up.
                this.Device.AuditMessage(AuditLevel.Normal, exception.Message);
            }
        }
        /// <summary>
        /// Runs under the driver's data lock so the polled state and the command handlers do not
        /// interleave. The first poll after a connect only initialises module variables; queue
        /// processing and status polling start on the next poll.
        /// </summary>
        internal void ProcessDeviceTask()
        {
            // The lock covers the whole poll, so other code that takes DataLock waits until every
            // step below has finished.
            lock (this.Driver.DataLock)
            {
                // Nothing runs while disconnected, including CheckWellnessDone, so a calibration
                // that started before a disconnect is checked again only after the link returns.
                if (this.IsConnected)
                {
                    if (!this.m_InitializeModule)
                    {
                        // The flag is set before InitModuleVariables runs, so even if that call
                        // throws, every later connected poll takes the else branch.
                        this.m_InitializeModule = true;
                        this.InitModuleVariables();
                    }
                    else
                    {
                        // The order matters. Queued commands go out first, then status, then
                        // errors (which may set IsCalibrationFail), then calibration completion,
                        // which depends on that flag.
                        this.ProcessCommandQueue();
                        this.UpdateDeviceStatus();
                        this.UpdateDeviceErrorStatus();
                        this.CheckWellnessDone();
                    }
                }
            }
        }

        /// <summary>
        /// Moves all active errors to inactive before the read, so only codes the unit reports
        /// again become active. If the read fails nothing is reported and the clear counters do not
        /// advance, so the errors stay inactive without counting toward a clear.
        /// </summary>
        internal void UpdateDeviceErrorStatus()
        {
            // 400 bytes holds the 2-byte count plus 99 four-byte entries, with 2 bytes left over.
            // AddErrorsFromBuffer works its cap out from buffer.Length, so changing this size
            // changes how many entries are read.
            byte[] buffer = new byte[400];
            this.TakeSnapshot();
            if (this.Driver.Comm.SendGetCmd((ushort)ControlCmd.cmdGetErrorStatus, buffer, 400))
            {
                this.AddErrorsFromBuffer(buffer);
                this.ReportError();
            }
        }

        private void TakeSnapshot()
        {
            // Entries are appended to the inactive list in active-list order, and then the active
            // list is emptied. After this every known code is inactive until AddError reactivates
            // it. The list items come out as object, hence the cast.
            for (int i = 0; i < this.m_VecActiveErrors.Count; i++)
            {
                ModuleErrorCount item = (ModuleErrorCount)this.m_VecActiveErrors[i];
                this.m_VecInactiveErrors.Add(item);
            }
            this.m_VecActiveErrors.Clear();
        }

        /// <summary>
        /// The layout is a 2-byte count followed by 4-byte entries: a 2-byte code, then a 2-byte
        /// severity. The count is capped by the buffer size; for a 400-byte buffer that is (400 -
        /// 2) / 4 = 99 entries. A count of 0 adds nothing.
        /// </summary>
        private void AddErrorsFromBuffer(byte[] errorBuffer)
        {
            // Example: a count of 2 reads code and severity from bytes 2..3 and 4..5, then from
            // 6..7 and 8..9. A count of 500 is cut to 99 entries by maxEntries.
            ushort length = BitConverter.ToUInt16(errorBuffer, 0);
            int maxEntries = (errorBuffer.Length - 2) / 4;
            for (int i = 0; (i < length) && (i < maxEntries); i++)
            {
                ushort errorCode = BitConverter.ToUInt16(errorBuffer, 2 + (i * 4));
                ushort severityCode = BitConverter.ToUInt16(errorBuffer, (2 + (i * 4)) + 2);
                this.AddError(errorCode, severityCode);
            }
        }


        /// <summary>
        /// An inactive entry with the same code is moved back to active with its repeat count
        /// raised and its clear streak reset. Only codes never seen before get a new entry. Entries
        /// are never removed from the two lists, so a code keeps its history for the whole session.
        /// </summary>
        private void AddError(ushort errorCode, ushort serverity)
        {
            bool reactivated = false;
            // The search stops at the first matching code, and RemoveAt inside the loop skips
            // nothing because the loop ends right after it. A code that is already active, such as
            // one listed twice in a single reply, is not among the inactive entries and so takes
            // the new-entry path below.
            for (int i = 0; (i < this.m_VecInactiveErrors.Count) && !reactivated; i++)
            {
                ModuleErrorCount item = (ModuleErrorCount)this.m_VecInactiveErrors[i];
                if (item.ErrorCode == errorCode)
                {
                    item.RepeatCount++;
                    // ClearCount restarts, so the code must again be absent for m_MinClears polls
                    // in a row before its clear is reported.
                    item.ClearCount = 0;
                    this.m_VecActiveErrors.Add(item);
                    this.m_VecInactiveErrors.RemoveAt(i);
                    reactivated = true;
                }
            }
            if (!reactivated)
            {
                // Code 0 and codes at or above m_MaxErrorCode are logged as unknown. Otherwise
                // code N takes message N-1, so the bound against the message table's length keeps
                // the index in range.
                if ((errorCode > 0) && (errorCode < this.m_MaxErrorCode) && (errorCode <= this.m_ErrorMessages.Length))
                {
                    // A new entry starts with a repeat count of 1 and goes straight onto the
                    // active list, so ReportError logs it on this same poll.
                    this.m_VecActiveErrors.Add(new ModuleErrorCount(errorCode, this.m_ErrorMessages[errorCode - 1], 1, serverity));
                }
                else
                {
                    // Unknown codes join neither list, so they are audited on every poll that
                    // reports them and never reach the repeat limit.
                    string message = String.Format(global::Mivotor.Torrerix.IntegralSS.Properties.Resources.MSG_Unknow_ErrorCode, errorCode);
                    AuditMessage(AuditLevel.Normal, message);
                }
            }
        }

        /// <summary>
        /// An active error is written to the audit trail on each poll until its repeat count passes
        /// m_MaxRepeats, after which it is no longer repeated. A severity value outside the listed
        /// cases is not logged, but it is still counted.
        /// </summary>
        private void ReportError()
        {
            // Example with m_MaxRepeats of 3 and a code reported on polls in a row: it is logged
            // at repeat counts 1, 2 and 3, and from the fourth poll on it stays silent while still
            // active.
            for (int i = 0; i < this.m_VecActiveErrors.Count; i++)
            {
                ModuleErrorCount item = (ModuleErrorCount)this.m_VecActiveErrors[i];
                // While a calibration is running, any active error in the calibration error code
                // ranges marks the run as failed. CheckWellnessDone then skips reading the results
                // back.
                if ((this.IsCalibrationRunning && (((item.ErrorCode >= m_Error23PressureOffset) && (item.ErrorCode <= m_Error34AnalogInput4Slope)) || ((item.ErrorCode >= m_Error3CAmbientTemperature) && (item.ErrorCode <= m_Error3FEnclosureTemperature)))))
                {
                    // CheckWellnessDone clears this flag once the unit returns to direct control,
                    // after deciding whether to read the results back.
                    this.IsCalibrationFail = true;
                }
                // Passing m_MaxRepeats only stops the audit message. The entry stays active and
                // can still set IsCalibrationFail above.
                if (item.RepeatCount <= m_MaxRepeats)
                {
                    // The severity word from the reply is cast straight to DeviceErrorCode.
                    // ES_SERIOUS and ES_CRITICAL share the Abort level.
                    switch (((DeviceErrorCode)item.ServerityCode))
                    {
                        case DeviceErrorCode.ES_INFORMATIONAL:
                            AuditMessage(AuditLevel.Normal, item.StrMessage);
                            break;

                        case DeviceErrorCode.ES_WARNING:
                            AuditMessage(AuditLevel.Warning, item.StrMessage);
                            break;

                        case DeviceErrorCode.ES_ERROR:
                            AuditMessage(AuditLevel.Error, item.StrMessage);
                            break;

                        case DeviceErrorCode.ES_SERIOUS:
                        case DeviceErrorCode.ES_CRITICAL:
                            AuditMessage(AuditLevel.Abort, item.StrMessage);
                            break;
                    }
                }
            }
            // An inactive error has to be absent for m_MinClears polls in a row before it counts
            // as cleared. Resetting RepeatCount to 0 makes the clear message appear only once, and
            // if the code comes back it starts again at a repeat count of 1.
            for (int i = 0; i < this.m_VecInactiveErrors.Count; i++)
            {
                ModuleErrorCount item = (ModuleErrorCount)this.m_VecInactiveErrors[i];
                if (item.RepeatCount > 0)
                {
                    item.ClearCount++;
                    // Example with m_MinClears of 2: after one absent poll ClearCount is 1. On the
                    // second it reaches 2, RepeatCount drops to 0 and the clear message with the
                    // error's text is audited. Later polls skip the entry because of the
                    // RepeatCount check above, so ClearCount stops there.
                    if (item.ClearCount >= m_MinClears)
                    {
                        item.RepeatCount = 0;
                        string message = String.Format(global::Mivotor.Torrerix.IntegralSS.Properties.Resources.MSG_Clear_Error, item.StrMessage);
                        AuditMessage(AuditLevel.Normal, message);
                    }
                }
            }
        }


    internal void SetCalibrationCommand(ushort cmdID, float value, ulong date)
        {
            byte[] arrayVal = new byte[sizeof(float)];
            arrayVal = BitConverter.GetBytes(value);
            byte[] dateValue = new byte[sizeof(uint)];
            dateValue = BitConverter.GetBytes(date);
            byte[] localValue = new byte[sizeof(float) + sizeof(uint)];
            for (int i = 0; i < localValue.Length; i++)
            {
                if (i < localValue.Length / 2)
                {
                    localValue[i] = arrayVal[i];
                }
                else
                {
                    localValue[i] = dateValue[i - localValue.Length / 2];
                }
            }
        }

        /// <summary>
        /// Each ref argument is left unchanged when its parameter is missing or has no value, so
        /// callers should set defaults first. The Value parameter is narrowed from double to float.
        /// </summary>
        internal void GetCommandParameter(CommandEventArgs args, ICommand cmd, ref float fVal, ref ulong lVal)
        {
            // The as casts yield null when the parameter is missing or holds another value type,
            // and the ref argument then keeps the caller's value.
            IDoubleParameterValue flowVal = args.ParameterValue(cmd.FindParameter("Value")) as IDoubleParameterValue;
            if (flowVal != null)
            {
                if (flowVal.Value != null)
                {
                    fVal = (float)flowVal.Value;
                }
            }
            IIntParameterValue vVal = args.ParameterValue(cmd.FindParameter("Date")) as IIntParameterValue;
            if (vVal != null)
            {
                if (vVal.Value != null)
                {
                    // The cast to ulong is unchecked by default, so a negative Date value wraps:
                    // -1 becomes 18446744073709551615.
                    lVal = (ulong)vVal.Value;
                }
            }
        }

            /// <summary>
            /// DebuggerStepThrough makes the debugger step over this getter instead of into it.
            /// </summary>
            internal Mivotor.Torrerix.DDK.IDDK DDK
        {
            [DebuggerStepThrough]
            get
            {
                return this.m_DDK;
            }
        }


        /// <summary>
        /// SetCalibrationStatus and the SEHException handler audit through this object rather than
        /// through AuditMessage.
        /// </summary>
        internal Mivotor.Torrerix.Symbols.IDevice Device
        {
            [DebuggerStepThrough]
            get
            {
                return this.m_CmDevice;
            }
        }

        /// <summary>
        /// A calibration counts as running whenever WellnessCmd holds anything other than
        /// INVALID_COMMAND.
        /// </summary>
        internal bool IsCalibrationRunning
        {
            get
            {
                return (INVALID_COMMAND != this.WellnessCmd);
            }
        }


        /// <summary>
        /// Any valid command ID marks a calibration as started (calibration mode, not done).
        /// INVALID_COMMAND ends it and marks it done. The message is audited in both cases.
        /// </summary>
        private void SetCalibrationStatus(string message, uint cmdID)
        {
            // WellnessCmd is set before the audit, so IsCalibrationRunning already reflects the
            // new command while the message is written.
            this.WellnessCmd = cmdID;
            this.Device.AuditMessage(AuditLevel.Normal, message);
            if (INVALID_COMMAND != cmdID)
            {
                // CheckWellnessDone finishes a run only while m_OpMode is OPMODE_CALIB. Starting a
                // new command while one is running keeps that mode and resets IsCalibrationDone,
                // so the newest WellnessCmd decides which result is read back.
                this.m_OpMode = WellnessOperation.OPMODE_CALIB;
                this.IsCalibrationDone = false;
            }
            else
            {
                // Ending leaves m_OpMode unchanged. When CheckWellnessDone makes this call, it has
                // already moved m_OpMode to direct control.
                this.IsCalibrationDone = true;
            }
        }

        internal IntegralSPRelay Relay(int index)
        {
            // The index is zero-based, as in Enums.RelayOutputID, and an index outside the
            // collection throws. The relay object is returned whether or not RelayInstalled is
            // true for it.
            return this.m_Relay[index];
        }

        internal bool RelayInstalled(int index)
        {
            // Reads m_RelayOption at the same index that Relay takes, so the two can be checked
            // together.
            return this.m_RelayOption[index];
        }

        internal IntegralSPInput TTL(int index)
        {
            // Takes the zero-based Enums.TTLInputID numbering, 0 to 7.
            return this.m_Input[index];
        }

        internal IntegralSPAnalogInput AnalogInput(int index)
        {
            // Takes the zero-based Enums.AnalogInputID numbering, 0 to 3.
            return this.m_AnalogInput[index];
        }

        internal IntegralSPSolenoid Solenoid(int index)
        {
            // Takes the zero-based index of Enums.SolenoidID and Driver.SolenoidCmdSet, and
            // SolenoidInstalled uses the same index.
            return this.m_Solenoid[index];
        }

        internal bool SolenoidInstalled(int index)
        {
            return this.m_SolenoidOption[index];
        }

        /// <summary>
        /// Index 0 selects flow sensor 1; any other index selects flow sensor 2.
        /// </summary>
        internal FlowSensorCalibration FlowSensorCalib(int index)
        {
            // Only 0 maps to sensor 1, so 1, -1 and 5 all return sensor 2, and an index out of
            // range does not throw here.
            if (index == 0)
            {
                return this.m_FlowSensor1Calib;
            }
            return this.m_FlowSensor2Calib;
        }

        internal PressureTransducerCalibration PresTransCalib()
        {
            // These getters take no index because the device holds one calibration object for each
            // of these parts. Only flow sensors and analog inputs are indexed.
            return this.m_PressureTransducerCalib;
        }

        internal PumpCalibration LoadingPumpCalib()
        {
            return this.m_LoadingPumpCalib;
        }

        internal PumpCalibration DilutionPumpCalib()
        {
            return this.m_DilutionPumpCalib;
        }

        internal VesselHeaterCalibration VesselHeaterCalib()
        {
            return this.m_VesselHeaterCalib;
        }

        internal VialCoolerCalibration VialCoolerCalib()
        {
            return this.m_VialCoolerCalib;
        }

        internal UserAnalogInputCalibration AnalogInputCalib(int index)
        {
            // Takes the same zero-based index that GetCalibrationData passes to
            // UpdateAnalogInputOffsetCalSymbol and UpdateAnalogInputSlopeCalSymbol.
            return this.m_UserAnalogInputCalib[index];
        }

        internal AmbientTemperatureCalibration AmbientTemperatureCalib()
        {
            return this.m_AmbientTemperatureCalib;
        }

        internal EnclosureTemperatureCalibration EnclosureTemperatureCalib()
        {
            return this.m_EnclosureTemperatureCalib;
        }
    }
}
