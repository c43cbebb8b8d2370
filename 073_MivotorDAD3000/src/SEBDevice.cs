/*
 * Runs the sensor-expansion board as a device subordinate to the main device. It builds the
 * device, its optional pH, conductivity and two temperature channels, its calculation objects and
 * a few properties, and then turns replies from the board into property updates and measured
 * values. Text replies reach HandleTextModeResponse, whose parser feeds board information,
 * calibrations, limits and compensation settings into the calculation objects; SEB.Display replies
 * become values that are sent back to the board's display. Binary data frames go to
 * HandleBinaryResponse, which range-checks raw counts and status bits and then passes temperature,
 * pH and conductivity values to the channels or aborts them with a message. Connect clears the
 * calculation state and both compensation flags, which stay false until the board reports its
 * compensation settings again. Channel fields are null when their device is disabled in the
 * configuration, so most uses check them first.
 */
using CmHelpers;
using Mivotor.Torrerix.CmUsbTcpCommImp;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Mivotor.DAD3000.SensorExpansionBoard;
using System;
using System.Collections.Generic;

namespace Mivotor.DAD3000
{
    // This class manage the Sensor-Expansion-Board device
    //
    // The Sensor-Expansion-Board provides its functionality via a subordinate device interface. It uses
    // USB communication with text mode just like the DAD and MWD in text mode.
    // To avoid unnecessary derivation from "DeviceBase" with MWD/DAD text mode specific code, a new USB device
    // interface is used and agregated into the Main.
    // The Sensor-Expansion-Board (SEB) can be connected to MWD or DAD. Responses are received from Main.
    // If answer is received from MWD, an adjustment of response to a DAD style is done.

    internal class SEBDevice
    {
        #region Constructor, etc. ...

        // Constructor
        public SEBDevice(Driver driver, IDDK ddk)
        {
            // m_mainDevice is the route for every command this class sends to the board (TaskSend)
            // and for parse errors; the SEB device itself only carries properties and audit
            // messages.
            m_driver = driver;
            m_mainDevice = driver.Main;

            m_ddk = ddk;

            // create the SEB-Device as subordinate device on the Main of the DAD3000 or MWD3000
            m_dev = m_ddk.CreateDevice(m_driver.Cfg.DeviceName("seb"), Properties.Resources.hidSEB);
            m_dev.SetOwner(m_mainDevice.Device);

            // Preflight notifications
            m_dev.OnPreflightEnd += OnPreflightEnd;

            // BoardInfo and BoardCalibration are filled later, by Info.SEB.Board and
            // SEB.Board.FactoryCalibration replies in ParseAndUpdateProperties.
            m_boardInfo = new BoardInfo(ddk, m_dev);
            m_boardCalibration = new BoardCalibration(ddk, m_dev);

            string sUnit = string.Empty;
            UnitConversion unitProvider = new UnitConversion();

            // Each of the four channels is created only when the configuration enables its device.
            // A disabled channel leaves its field null, and the Connect, Disconnect, abort and
            // notification code below skips null channels.
            if (m_driver.Cfg.IsDeviceEnabled("pHSensor_temp"))
            {
                // Temperature signal channel for pH Sensor
                m_tempChannelpH = new SEBTemperatureChannel(m_driver);
                m_tempChannelpH.Create(ddk, this, m_driver.Cfg.DeviceName("pHSensor_temp"), Resources.hidpHSensorTemperature, true);
            }

            if (m_driver.Cfg.IsDeviceEnabled("pH"))
            {
                // pH signal channel.
                m_pHChannel = new SEBpHChannel(m_driver);
                sUnit = m_driver.Cfg.SignalUnit("pH", unitProvider.PhysUnitName(UnitConversion.PhysUnitEnum.UnitUnknown));
                m_pHChannel.Create(ddk, this, m_driver.Cfg.DeviceName("pH"), Resources.hidpHSensor);
            }

            if (m_driver.Cfg.IsDeviceEnabled("CondSensor_temp"))
            {
                m_tempChannelCond = new SEBTemperatureChannel(m_driver);
                m_tempChannelCond.Create(ddk, this, m_driver.Cfg.DeviceName("CondSensor_temp"), Resources.hidCondSensorTemperature, false);
            }

            if (m_driver.Cfg.IsDeviceEnabled("Cond"))
            {
                m_condChannel = new SEBConductivityChannel(m_driver);
                sUnit = m_driver.Cfg.SignalUnit("Cond", unitProvider.PhysUnitName(UnitConversion.PhysUnitEnum.UnitUnknown));
                m_condChannel.Create(ddk, this, m_driver.Cfg.DeviceName("Cond"), Resources.hidCondSensor);
            }

            // The calculation objects are created whether or not a channel is enabled, so
            // HandleRawDataValues, Connect and the Check methods use them without null checks.
            m_PhCalculation = new SEBpHCalculation(ddk, m_dev, m_driver, this);

            // Temperature Compensation: Temp. Source
            ITypeInt pHTempCompensation = m_ddk.CreateInt(0, 2);
            pHTempCompensation.AddNamedValue("Never", 0);
            pHTempCompensation.AddNamedValue("Always", 2);
            pHTempCompensation.NamedValuesOnly = true;

            m_prop_pHTempCompensation = m_dev.CreateProperty("pHTempCompensation", Resources.hidpHTempCompensation, pHTempCompensation);
            m_prop_pHTempCompensation.AuditLevel = AuditLevel.Expert;
            m_prop_pHTempCompensation.Writeable = true;
            // The handler only sends the new value to the board; the property itself is updated
            // when the board's SEB.pH.TempComp reply is parsed in ParseAndUpdateProperties.
            m_prop_pHTempCompensation.OnSetProperty += m_prop_pHTempCompensation_OnSetProperty;

            m_condCalculation = new SEBConductivityCalculation(ddk, m_dev, m_driver, this);

            m_tempCalculationpH = new SEBTemperatureCalculation(ddk, m_dev, m_driver, this, TemperatureSensorType.Temp_pH);
            m_tempCalculationCond = new SEBTemperatureCalculation(ddk, m_dev, m_driver, this, TemperatureSensorType.Temp_Cond);

            // create generic double value properties
            ITypeDouble doubleType = m_ddk.CreateDouble(double.MinValue, double.MaxValue, 3);

            m_prop_GenericDouble1 = m_dev.CreateProperty("GenericDouble1", Resources.hidGenericDouble, doubleType);
            m_prop_GenericDouble1.AuditLevel = AuditLevel.Reserved; // only for testing purposes
            m_prop_GenericDouble1.Writeable = true;
            // All four generic properties share one handler, which tells them apart through
            // args.Property.
            m_prop_GenericDouble1.OnSetProperty += m_prop_GenericDouble_OnSetProperty;

            m_prop_GenericDouble2 = m_dev.CreateProperty("GenericDouble2", Resources.hidGenericDouble, doubleType);
            m_prop_GenericDouble2.AuditLevel = AuditLevel.Reserved; // only for testing purposes
            m_prop_GenericDouble2.Writeable = true;
            m_prop_GenericDouble2.OnSetProperty += m_prop_GenericDouble_OnSetProperty;

            m_prop_GenericDouble3 = m_dev.CreateProperty("GenericDouble3", Resources.hidGenericDouble, doubleType);
            m_prop_GenericDouble3.AuditLevel = AuditLevel.Reserved; // only for testing purposes
            m_prop_GenericDouble3.Writeable = true;
            m_prop_GenericDouble3.OnSetProperty += m_prop_GenericDouble_OnSetProperty;


            m_prop_GenericDouble4 = m_dev.CreateProperty("GenericDouble4", Resources.hidGenericDouble, doubleType);
            m_prop_GenericDouble4.AuditLevel = AuditLevel.Reserved; // only for testing purposes
            m_prop_GenericDouble4.Writeable = true;
            m_prop_GenericDouble4.OnSetProperty += m_prop_GenericDouble_OnSetProperty;            
        }

        /// <summary>
        /// Warns before a run when a program acquires pH or conductivity with temperature
        /// compensation while the matching temperature calculation holds an error. Compensation
        /// starts from the state last reported by the board, and the program's assignment steps can
        /// only switch it on, never off. A sensor counts as used only when an AcqOn command on its
        /// configured device name appears. Example: AcqOn on the pH device plus pHTempCompensation
        /// = 2, with a non-empty LastError in the pH temperature calculation, gives one Error audit
        /// message formatted with ErrorpHTempCompensation.
        /// </summary>
        private void OnPreflightEnd(PreflightEventArgs args)
        {
            bool pHTempComp = m_needspHTempCompensation;
            bool condTempComp = m_needsCondTempCompensation;
            bool pHSensorUse = false;
            bool condSensorUse = false;

            // audit message during Preflight, if temperature sensor is needed and not calibrated
            if (args.RunContext.IsReadyCheck || args.RunContext.IsPreExecCheck)
            {
                // overlook flags for Temp. comp. and pH-channel and COND-channel.
                foreach (IProgramStep progStep in args.RunContext.ProgramSteps)
                {
                    // Each step is tried as both kinds; a step that is neither leaves both casts
                    // null and is ignored.
                    ICommandStep cmdStep = progStep as ICommandStep;
                    IPropertyAssignmentStep propStep = progStep as IPropertyAssignmentStep;

                    if ((cmdStep != null) && (cmdStep.Command != null) && (cmdStep.Command.Device != null))
                    {
                        // Both sides use the configured device name, so the match follows any
                        // renaming in the configuration.
                        if ((cmdStep.Command.Device.Name == m_driver.Cfg.DeviceName("pH")) && (cmdStep.Command.Name == "AcqOn"))
                        {
                            pHSensorUse = true;
                        }

                        if ((cmdStep.Command.Device.Name == m_driver.Cfg.DeviceName("Cond")) && (cmdStep.Command.Name == "AcqOn"))
                        {
                            condSensorUse = true;
                        }
                    }

                    if ((propStep != null) && (propStep.Property != null))
                    {
                        // disable unneccessary message, if Temp-pH is not needed.
                        if (propStep.Property.Name == "pHTempCompensation")
                        {
                            // Only an int value above 0 switches pH compensation on; an undefined
                            // value or another value type leaves the flag as it was.
                            IIntPropertyValue newValue = propStep.Value as IIntPropertyValue;
                            if (newValue != null)
                            {
                                if (newValue.Value.HasValue)
                                {
                                    if (newValue.Value.Value > 0)
                                    {
                                        pHTempComp = true;
                                    }
                                }
                            }
                        }

                        // disable unneccessary message, if cond-temp-comp. is not needed.
                        if (propStep.Property.Name == "CondTempCompensation")
                        {
                            // CondTempCompensation is read as a double and any non-zero value
                            // counts as on. This matches how a non-zero SEB.Cond.TempComp slope
                            // sets m_needsCondTempCompensation.
                            IDoublePropertyValue newValue = propStep.Value as IDoublePropertyValue;
                            if (newValue != null)
                            {
                                if (newValue.Value.HasValue)
                                {
                                    if (newValue.Value.Value != 0)
                                    {
                                        condTempComp = true;
                                    }
                                }
                            }
                        }
                    }
                }

                // An empty LastError means no message, even when the sensor is used with
                // compensation.
                if ((pHSensorUse) && (pHTempComp))
                {
                    string warning = m_tempCalculationpH.LastError;
                    if (!string.IsNullOrEmpty(warning))
                    {
                        warning = string.Format(Resources.ErrorpHTempCompensation, warning);
                        m_dev.AuditMessage(AuditLevel.Error, warning);
                    }
                }

                if ((condSensorUse) && (condTempComp))
                {
                    string warning = m_tempCalculationCond.LastError;
                    if (!string.IsNullOrEmpty(warning))
                    {
                        warning = string.Format(Resources.ErrorCondTempCompensation, warning);
                        m_dev.AuditMessage(AuditLevel.Error, warning);
                    }
                }
            }
        }

        /// <summary>
        /// Forwards a pH compensation change to the board as a text command with the integer value,
        /// e.g. selecting "Always" sends SEB.pH.TempComp=2. An undefined value throws
        /// ArgumentException instead of sending.
        /// </summary>
        private void m_prop_pHTempCompensation_OnSetProperty(SetPropertyEventArgs args)
        {
            SetIntPropertyEventArgs trueArgs = args as SetIntPropertyEventArgs;

            if (!(trueArgs.NewValue.HasValue))
                // DAD shouldn't socket-connect with empty argument => should never happen
                throw new ArgumentException(Properties.Resources.ae_internalError_expressionHasUndefinedValue);

            int newval = trueArgs.NewValue.Value;

            m_mainDevice.TaskSend("SEB.pH.TempComp=" + newval.ToString());
        }

        /// <summary>
        /// Stores the written value on whichever generic property raised the event; nothing is sent
        /// to the board. An undefined value, or a property that is not an IDoubleProperty, throws
        /// ArgumentException.
        /// </summary>
        private void m_prop_GenericDouble_OnSetProperty(SetPropertyEventArgs args)
        {
            SetDoublePropertyEventArgs trueArgs = args as SetDoublePropertyEventArgs;
            IDoubleProperty thisProp = args.Property as IDoubleProperty;

            if (!(trueArgs.NewValue.HasValue) || (thisProp == null))
                // DAD shouldn't socket-connect with empty argument => should never happen
                throw new ArgumentException(Properties.Resources.ae_internalError_expressionHasUndefinedValue);

            double newval = trueArgs.NewValue.Value;

            thisProp.Update(newval);
        }



        #endregion Constructor, etc. ...

        #region Internal methods
        /// <summary>
        /// Resets all four calculation objects and both compensation flags before the channels
        /// connect, so settings from an earlier session are not used. The flags become true again
        /// only when SEB.pH.TempComp or SEB.Cond.TempComp replies arrive; until then pH and
        /// conductivity are calculated at REF_TEMP.
        /// </summary>
        internal void Connect()
        {
            m_tempCalculationpH.Cleanup();
            m_tempCalculationCond.Cleanup();
            m_PhCalculation.Cleanup();
            m_condCalculation.Cleanup();
            m_needsCondTempCompensation = false;
            m_needspHTempCompensation = false;

            if (m_tempChannelpH != null)
            {
                m_tempChannelpH.Connect();
            }

            if (m_tempChannelCond != null)
            {
                m_tempChannelCond.Connect();
            }

            if (m_pHChannel != null)
            {
                m_pHChannel.Connect();
            }

            if (m_condChannel != null)
            {
                m_condChannel.Connect();
            }
        }

        /// <summary>
        /// Disconnects each configured channel. The calculation state is left as it is and is
        /// cleared by the next Connect.
        /// </summary>
        internal void Disconnect()
        {
            if (m_tempChannelpH != null)
            {
                m_tempChannelpH.Disconnect();
            }

            if (m_tempChannelCond != null)
            {
                m_tempChannelCond.Disconnect();
            }

            if (m_pHChannel != null)
            {
                m_pHChannel.Disconnect();
            }

            if (m_condChannel != null)
            {
                m_condChannel.Disconnect();
            }
        }


        /// <summary>
        /// Handles an SEB.Display reply. The five comma-separated raw counts become temperatures,
        /// pH and conductivity, each result or error is stored in its calculation object, and a
        /// summary goes back with SEB.Display.Set. The summary holds pH times 100, conductivity
        /// times 1e6 and a flag sum, each rounded, and a failed field becomes "*". Example: pH
        /// 7.0123, conductivity 0.000123 and pH compensation on with a valid NTC give "701,123,5".
        /// </summary>
        internal void HandleRawDataValues(string message)
        {
            int? pHRaw = null;
            int? pH_NTC_raw = null;
            int? cond_raw = null;
            int? cond_NTC_raw = null;
            int? cond_gain_index = null;

            // Fields that are missing or "*" stay null and lead to the overload branches below.
            ParseMesurementValues(message, out pHRaw, out pH_NTC_raw, out cond_raw, out cond_NTC_raw, out cond_gain_index);


            double? pHTemperatureK = null;
            bool pH_NTC_ok = false;
            bool cond_NTC_ok = false;
            double? condTemperatureK = null;
            string display = string.Empty;
            string error;

            // pH NTC *****************************************
            if ((pH_NTC_raw.HasValue) && (pH_NTC_raw.Value > MIN_LIMIT))
            {
                pHTemperatureK = m_tempCalculationpH.Calculate_Temperature_Kelvin(pH_NTC_raw.Value, out error);
                if (pHTemperatureK.HasValue)
                {
                    pH_NTC_ok = true;
                    // A valid temperature is stored with its raw count; on failure the
                    // calculation's own error text is stored instead.
                    m_tempCalculationpH.SaveTemperature(pH_NTC_raw.Value, pHTemperatureK.Value);
                }
                else
                {
                    m_tempCalculationpH.SaveErrorMessage(error);
                }
            }
            else
            {
                m_tempCalculationpH.SaveErrorMessage(Resources.ErrorpHNTCOverload);
            }

            // cond NTC *****************************************
            if ((cond_NTC_raw.HasValue) && (cond_NTC_raw.Value > MIN_LIMIT))
            {
                condTemperatureK = m_tempCalculationCond.Calculate_Temperature_Kelvin(cond_NTC_raw.Value, out error);
                if (condTemperatureK.HasValue)
                {
                    cond_NTC_ok = true;
                    m_tempCalculationCond.SaveTemperature(cond_NTC_raw.Value, condTemperatureK.Value);
                }
                else
                {
                    m_tempCalculationCond.SaveErrorMessage(error);
                }
            }
            else
            {
                m_tempCalculationCond.SaveErrorMessage(Resources.ErrorCondNTCOverload);
            }

            // pH in %    (%!) *****************************************
            if ((pHRaw.HasValue) && (pHRaw.Value > MIN_LIMIT))
            {

                // Without compensation, or when the pH NTC failed, the pH is calculated at the 25
                // °C reference (REF_TEMP = 298.15 K). The measured temperature is still saved with
                // the pH value, and it is null when the NTC reading failed.
                double temperatureK = REF_TEMP;

                if (m_needspHTempCompensation && pH_NTC_ok)
                {
                    temperatureK = pHTemperatureK.Value;
                }

                double? pH = m_PhCalculation.Calculate_pH(pHRaw.Value, temperatureK, out error);

                if (pH.HasValue)
                {
                    // Math.Round rounds halves to even, e.g. pH 7.125 gives 712.5 and then 712.
                    display += Math.Round(pH.Value * 100).ToString();
                    m_PhCalculation.SavepHValue(pHRaw.Value, pH.Value, pHTemperatureK);
                }
                else
                {
                    // The pH field is always present; "*" marks a failed calculation or an
                    // overloaded or missing raw count.
                    display += "*";
                    m_PhCalculation.SaveErrorMessage(error);
                }
            }
            else
            {
                display += "*";
                m_PhCalculation.SaveErrorMessage(Resources.ErrorpHOverload);
            }

            // Conductivity in µS *****************************************
            if ((cond_raw.HasValue) && (cond_gain_index.HasValue) && (cond_raw.Value > MIN_LIMIT))
            {
                double temperatureK = REF_TEMP;

                if (m_needsCondTempCompensation && cond_NTC_ok)
                {
                    temperatureK = condTemperatureK.Value;
                }

                double gainSwitch = 1.0;
                // The gain field packs two values: bit 16 selects the board's Vac voltage ratio as
                // a multiplier, and the low 16 bits are the gain index. Example: 0x10003 (65539)
                // gives gainSwitch = Vac and gainIndex 3; a plain 3 gives gainSwitch 1.0 and index
                // 3.
                if ((cond_gain_index.Value & 0x10000) == 0x10000)
                {
                    gainSwitch = m_boardCalibration.Vac;
                }

                // Example: Vac 1.5 and a raw count of 1001 give Math.Round(1501.5) = 1502 (half to
                // even).
                int cond = (int)Math.Round(gainSwitch * cond_raw.Value);

                int gainIndex = cond_gain_index.Value & 0xFFFF;

                double conductivityGainCorrected;
                string conductivityWarning = string.Empty;
                // Besides the compensated conductivity, the calculation returns the gain-corrected
                // value and a warning. The warning is saved whenever a value is returned, even
                // when it is empty.
                double? conductivity = m_condCalculation.CalculateConductivity(cond, gainIndex, temperatureK, out conductivityGainCorrected, out error, out conductivityWarning);

                if (conductivity.HasValue)
                {
                    m_condCalculation.SaveConductivity(conductivityGainCorrected, conductivity.Value, temperatureK);
                    m_condCalculation.SaveWarningMessage(conductivityWarning);

                    display += "," + Math.Round(conductivity.Value * 1e6).ToString();
                }
                else
                {
                    display += ",*";
                    m_condCalculation.SaveErrorMessage(error);
                }
            }
            else
            {
                // On this path the display string gets no conductivity field at all, so the flag
                // sum becomes its second field.
                m_condCalculation.SaveErrorMessage(Resources.ErrorCondOverload);
            }

            // process flags
            int flag = 0;
            if (m_needspHTempCompensation)
            {
                flag++;
            }
            if (m_needsCondTempCompensation)
            {
                flag += 2;
            }

            if (m_needspHTempCompensation && pH_NTC_ok)
            {
                flag += PH_TC_DONE;
            }
            if (m_needsCondTempCompensation && cond_NTC_ok)
            {
                flag += COND_TC_DONE;
            }

            display += "," + flag.ToString();

            if (!string.IsNullOrEmpty(display))
            {
                m_mainDevice.TaskSend(SEB_DISPLAY_SET, display);
            }
        }

        // HandleBinaryResponse
        internal void HandleBinaryResponse(int frameTimeMilliSeconds, byte[] payload, int demoOffsetMs)
        {
            // Correction of time in demo mode
            frameTimeMilliSeconds += demoOffsetMs;

            // four bytes are pH value
            int raw_pH = payload[0] * 0x1000000 + payload[1] * 0x10000 + payload[2] * 0x100 + payload[3];

            // four bytes are pH NTC 1 value
            int raw_NTC_pH = payload[4] * 0x1000000 + payload[5] * 0x10000 + payload[6] * 0x100 + payload[7];

            // four bytes are Cond value
            int raw_Cond = payload[8] * 0x1000000 + payload[9] * 0x10000 + payload[10] * 0x100 + payload[11];

            // four bytes are Cond NTC 2 value
            int raw_NTC_Cond = payload[12] * 0x1000000 + payload[13] * 0x10000 + payload[14] * 0x100 + payload[15];

            // one byte for gain switch
            double gainSwitch = (1 == (payload[16] & 0x01)) ? m_boardCalibration.Vac : 1.0;

            // one byte is conductivity gain index
            int conductivityGainIndex = payload[17];
            // Payload layout: bytes 0–15 are four big-endian 32-bit counts (pH, pH NTC,
            // conductivity, conductivity NTC); bit 0 of byte 16 selects the Vac multiplier; byte
            // 17 is the gain index; bytes 18–19 are the big-endian status word tested against
            // DataPackageFlags. The payload therefore needs at least 20 bytes. Example: bytes 00
            // 00 01 F4 give 500, and a leading byte of 0x80 or more wraps to a negative count in
            // an unchecked context. The frame time was already shifted by demoOffsetMs above.
            int status = payload[18] * 0x100 + payload[19];

            // evaluate raw data: ph, pH temperature, conductivity, cond. temperature *****************************************
            double? pHTemperatureK = null;
            bool pH_NTC_ok = false;
            bool cond_NTC_ok = false;
            double? condTemperatureK = null;

            // A value is evaluated only for channels that are acquiring. The pH NTC is also
            // evaluated when pH acquires with compensation on, and the conductivity NTC whenever
            // conductivity acquires, even if the temperature channel is disabled; the temperature
            // is then computed for compensation but not delivered.
            bool isPHSensorActive = (m_pHChannel != null) && (m_pHChannel.IsAcquisitionRunning()); // pH-Sensor calculation needed ?
            bool isCondSensorActive = (m_condChannel != null) && (m_condChannel.IsAcquisitionRunning()); // Conductivity calculation needed ?
            bool isPHTempSensorActive = (m_tempChannelpH != null) && (m_tempChannelpH.IsAcquisitionRunning()); // temperature calculation of pH elektrode needed ?
            isPHTempSensorActive = (isPHTempSensorActive) || (m_needspHTempCompensation && isPHSensorActive); // or needed for pH temp.-compensation?
            bool isCondTempSensorActive = ((m_tempChannelCond != null) && (m_tempChannelCond.IsAcquisitionRunning()))
                || isCondSensorActive; // temperature calculation of conductivity elektrode needed ?
            isCondTempSensorActive = (isCondTempSensorActive) || (m_needsCondTempCompensation && isCondSensorActive); // or needed for cond temp.-compensation?
            string error;

            // These bounds are the signed 24-bit range, -2^23 to 2^23 - 1; NTC and conductivity
            // counts must also be above zero.
            int NTCMinLimit = -8388608; // 24 Bit minimum for measurements
            int NTCMaxLimit = 8388607; // 24 Bit maximum for measurements

            // in case of malfunction of board: abort acquisition on all channels
            error = CheckBoardAvailable();
            if (!string.IsNullOrEmpty(error))
            {
                if (m_tempChannelpH != null)
                {
                    m_tempChannelpH.AbortAcquisitionNotification(error);
                }
                if (m_tempChannelCond != null)
                {
                    m_tempChannelCond.AbortAcquisitionNotification(error);
                }
                if (m_pHChannel != null)
                {
                    m_pHChannel.AbortAcquisitionNotification(error);
                }
                if (m_condChannel != null)
                {
                    m_condChannel.AbortAcquisitionNotification(error);
                }
            }

            // pH temperature *****************************************
            if (isPHTempSensorActive) // pH Temperature
            {
                // Order of checks: out-of-range count, then the board's NTC-available status bit,
                // then the calculation. The first failure aborts the channel with its own message
                // and leaves pH_NTC_ok false, which the pH step below depends on.
                if ((raw_NTC_pH <= 0) || (raw_NTC_pH > NTCMaxLimit))
                {
                    if (m_tempChannelpH != null)
                    {
                        m_tempChannelpH.AbortAcquisitionNotification(Resources.ErrorpHTemperatureOverload);
                    }
                }
                else
                {
                    if ((status & (int) DataPackageFlags.FLAG_PH_NTC_AVAILABLE) == 0)
                    {
                        if (m_tempChannelpH != null)
                        {
                            m_tempChannelpH.AbortAcquisitionNotification(Resources.ErrorBoardDefective);
                        }
                    }
                    else
                    {
                        // The Kelvin value is kept for the pH step below whether or not a pH
                        // temperature channel exists.
                        pHTemperatureK = m_tempCalculationpH.Calculate_Temperature_Kelvin(raw_NTC_pH, out error);

                        if (!pHTemperatureK.HasValue)
                        {
                            if (m_tempChannelpH != null)
                            {
                                m_tempChannelpH.AbortAcquisitionNotification(error);
                            }
                        }
                        else
                        {
                            pH_NTC_ok = true;
                            // put temperature value into DataPackage for pH
                            if (m_tempChannelpH != null)
                            {
                                m_tempChannelpH.OnDataPackageReceived(frameTimeMilliSeconds, pHTemperatureK.Value);
                            }
                        }
                    }
                }
            }

            // conductivity temperature *****************************************
            if (isCondTempSensorActive)
            {
                // The same three checks as for the pH temperature, using the conductivity NTC
                // count and its status bit.
                if ((raw_NTC_Cond <= 0) || (raw_NTC_Cond > NTCMaxLimit))
                {
                    if (m_tempChannelCond != null)
                    {
                        m_tempChannelCond.AbortAcquisitionNotification(Resources.ErrorCondTemperatureOverload);
                    }
                }
                else
                {
                    if ((status & (int)DataPackageFlags.FLAG_COND_NTC_AVAILABLE) == 0)
                    {
                        if (m_tempChannelCond != null)
                        {
                            m_tempChannelCond.AbortAcquisitionNotification(Resources.ErrorBoardDefective);
                        }
                    }
                    else
                    {
                        condTemperatureK = m_tempCalculationCond.Calculate_Temperature_Kelvin(raw_NTC_Cond, out error);

                        if (!condTemperatureK.HasValue)
                        {
                            if (m_tempChannelCond != null)
                            {
                                m_tempChannelCond.AbortAcquisitionNotification(error);
                            }
                        }
                        else
                        {
                            cond_NTC_ok = true;
                            // pass temperature value into DataPackage for Cond
                            if (m_tempChannelCond != null)
                            {
                                m_tempChannelCond.OnDataPackageReceived(frameTimeMilliSeconds, condTemperatureK.Value);
                            }
                        }
                    }
                }
            }

            // pH ********
            if (isPHSensorActive)
            {
                // pH counts may be negative but must lie in the signed 24-bit range (RESOLUTION,
                // 8388608, is the first count above it), and the board's pH overload bit must be
                // clear.
                if ((raw_pH < NTCMinLimit) || (raw_pH > NTCMaxLimit) || (RESOLUTION <= raw_pH) ||
                    ((status & (int)DataPackageFlags.FLAG_OVERLOAD_PH) == (int)DataPackageFlags.FLAG_OVERLOAD_PH))
                {
                    if (m_pHChannel != null)
                    {
                        m_pHChannel.AbortAcquisitionNotification(Resources.ErrorpHOverload);
                    }
                }
                else
                {
                    if ((status & (int)DataPackageFlags.FLAG_PH_AVAILABLE) == 0)
                    {
                        if (m_pHChannel != null)
                        {
                            m_pHChannel.AbortAcquisitionNotification(Resources.ErrorBoardDefective);
                        }
                    }
                    else
                    {
                        double temperatureK = REF_TEMP;

                        // With compensation on and no valid NTC temperature, the channel gets an
                        // abort message built from the temperature calculation's LastError; the pH
                        // is then still calculated at REF_TEMP.
                        if (m_needspHTempCompensation)
                        {
                            if (pH_NTC_ok)
                            {
                                temperatureK = pHTemperatureK.Value;
                            }
                            else
                            {
                                if (m_pHChannel != null)
                                {
                                    string pHTempCompError = string.Format(Resources.ErrorpHTempCompensation, m_tempCalculationpH.LastError);
                                    m_pHChannel.AbortAcquisitionNotification(pHTempCompError);
                                }
                            }
                        }

                        double? pH = m_PhCalculation.Calculate_pH(raw_pH, temperatureK, out error);

                        if (!pH.HasValue)
                        {
                            if (m_pHChannel != null)
                            {
                                m_pHChannel.AbortAcquisitionNotification(error);
                            }
                        }
                        else
                        {
                            // put value into DataPackage for pH
                            if (m_pHChannel != null)
                            {
                                m_pHChannel.OnDataPackageReceived(frameTimeMilliSeconds, pH.Value);
                            }
                        }
                    }
                }
            }

            // Conductivity ********
            if (isCondSensorActive && ((status & (int)DataPackageFlags.FLAG_GAIN_SWITCH) == 0))
            {
                // Conductivity counts must lie in 1..8388607, and the overload bit must be clear.
                if ((raw_Cond <= 0) || (raw_Cond > NTCMaxLimit) ||
                    ((status & (int)DataPackageFlags.FLAG_OVERLOAD_COND) == (int)DataPackageFlags.FLAG_OVERLOAD_COND))
                {
                    if (m_condChannel != null)
                    {
                        m_condChannel.AbortAcquisitionNotification(Resources.ErrorConductivityOverload);
                    }
                }
                else
                {
                    if ((status & (int)DataPackageFlags.FLAG_COND_AVAILABLE) == 0)
                    {
                        if (m_condChannel != null)
                        {
                            m_condChannel.AbortAcquisitionNotification(Resources.ErrorBoardDefective);
                        }
                    }
                    else
                    {
                        double temperatureK = REF_TEMP;

                        // Same rule as for pH: a missing NTC temperature produces an abort
                        // message, and the calculation continues at REF_TEMP.
                        if (m_needsCondTempCompensation)
                        {
                            if (cond_NTC_ok)
                            {
                                temperatureK = condTemperatureK.Value;
                            }
                            else
                            {
                                if (m_condChannel != null)
                                {
                                    string condTempCompError = string.Format(Resources.ErrorCondTempCompensation, m_tempCalculationCond.LastError);
                                    m_condChannel.AbortAcquisitionNotification(condTempCompError);
                                }
                            }
                        }

                        // Example: bit 0 of byte 16 set, Vac 2.0 and raw 1000 give 2000, which
                        // goes to the calculation with byte 17 as the gain index.
                        int conductivity = (int)Math.Round(gainSwitch * raw_Cond); // the conductivity value calculated by the firmware
                        double conductivityGainCorrected;
                        string warning = string.Empty;
                        double? sebConductivity = m_condCalculation.CalculateConductivity(conductivity, conductivityGainIndex, temperatureK, out conductivityGainCorrected, out error, out warning);

                        if (!sebConductivity.HasValue)
                        {
                            m_condChannel.AbortAcquisitionNotification(error);

                        }
                        else
                        {
                            // put value into DataPackage for Cond
                            if (m_condChannel != null)
                            {
                                m_condChannel.OnDataPackageReceived(frameTimeMilliSeconds, sebConductivity.Value);
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Bits of the 16-bit status word in bytes 18–19 of a binary frame. An *_AVAILABLE bit must
        /// be set for its value to be used, an overload bit rejects the value, and the gain-switch
        /// bit makes HandleBinaryResponse skip the conductivity value.
        /// </summary>
        internal enum DataPackageFlags
        {
            FLAG_PH_AVAILABLE = 0x01,               // bit 0
            FLAG_PH_NTC_AVAILABLE = 0x02,           // bit 1
            FLAG_COND_AVAILABLE = 0x04,             // bit 2
            FLAG_COND_NTC_AVAILABLE = 0x08,         // bit 3
            FLAG_OVERLOAD_PH = 0x0100,              // bit 8
            FLAG_OVERLOAD_COND = 0x0200,            // bit 9
            FLAG_GAIN_SWITCH = 0x0400               // bit 10
        }

        /// <summary>
        /// Selects which NTC a SEBTemperatureCalculation serves; the constructor creates one
        /// instance for each type.
        /// </summary>
        internal enum TemperatureSensorType
        {
            Temp_pH = 0,
            Temp_Cond = 1
        }

        internal enum CalibrationPointStatus
        {
            NotAvailable = 0,
            Available = 1,
            Error = 2
        }

        /// <summary>
        /// Entry point for text-mode replies. Every reply goes to ParseAndUpdateProperties, which
        /// ignores names it does not handle.
        /// </summary>
        public void HandleTextModeResponse(string response)
        {
            ParseAndUpdateProperties(response);
        }


        #endregion Internal methods

        #region Private methods

        // check getProperty,setProperty message, if message is WFD-message and not notification message
        internal static void CheckSEBProperty(string response, out bool isSEBProperty, out bool isDetectorProperty, out bool isSEBBoardAvailable)
        {
            // Classifies a reply by its name, the text before the first '=' or '!'. For
            // SEB.Available, a parsed version makes it an SEB property and a version above 0 marks
            // the board present: "SEB.Available=2" sets both, "SEB.Available=0" only the SEB flag,
            // and a value ParseInt32 returns nothing for sets neither. Firmware counts as both SEB
            // and detector, the listed names as SEB only, and any other name as detector only.
            isSEBBoardAvailable = false;

            isSEBProperty = false;
            isDetectorProperty = false;

            // At most two parts, so a value may itself contain '=' or '!'; a reply with no
            // separator has a null value.
            string[] pairs = response.Split(new char[] { '=', '!' }, 2);
            string property = pairs[0];
            string value = null;
            if (pairs.GetLength(0) == 2)
            {
                value = pairs[1];
            }

            // login-response handling
            if (property == SEB_Available)
            {
                int? version = DAD3000_Main.ParseInt32(value);
                isSEBBoardAvailable = ((version.HasValue) && (version.Value > 0));
                isSEBProperty = version.HasValue;
                isDetectorProperty = false;
                return;
            }

            // Matching is exact and case-sensitive. An SEB reply name missing from this list is
            // classified as a detector property.
            switch (property)
            {
                case PH_NTC_FactoryCalibration:
                case PH_NTC_Calibration:
                case COND_NTC_FactoryCalibration:
                case COND_NTC_Calibration:
                case BOARD_FactoryCalibration:
                case INFO_SEB_BOARD:
                case INFO_SEB_pH:
                case INFO_SEB_Cond:
                case PH_FactoryCalibration:
                case PH_Calibration:
                case PH_TEMP_COMP:
                case COND_REF_TEMP:
                case COND_REF_TEMP_COMP:
                case COND_CALIBRATION:
                case COND_FACTORY_CALIBRATION:
                case SEB_DISPLAY:
                case SEB_DISPLAY_SET:
                case SEB_COND_OPTIME:
                case SEB_PH_OPTIME:
                case SEB_DISPLAY_ENABLE:
                case SEB_FRAMES_ENABLE:
                case SEB_COND_RANGECHECK:
                case SEB_COND_LIMITS:
                case SEB_PH_RANGECHECK:
                case SEB_PH_LOWER_LIMITS:
                case SEB_PH_UPPER_LIMITS:
                case COND_CALIBRATION_FUNCTION:
                case SEB_COND_LOWER_LIMITS:
                case SEB_COND_UPPER_LIMITS:
                case SEB_PH_RESPONSETIME:
                case SEB_COND_RESPONSETIME:
                case SEB_ConvMode:
                case SEB_Calibrate:
                case SEB_Cond_FastSettle_Mode:
                case SEB_Cond_FastSettle_Auto:
                case SEB_Cond_FastSettle:
                case SEB_Cond_AutoGain:
                case SEB_Cond_Enable:
                case SEB_Cond_Dummy_Enable:
                case SEB_Cond_Cell_Enable:
                case SEB_Cond_Gain:
                case SEB_SetToDefault:
                case SEB_DetectLoops:
                case SEB_pH_NTCFactors:
                case SEB_Cond_NTCFactors:
                case SEB_Cond_Standards:
                case OneWire_SEB_Board:
                case OneWire_SEB_pH:
                case OneWire_SEB_Conductivity:
                    isSEBProperty = true;
                    isDetectorProperty = false;
                    break;
                case FIRMWARE:
                    isSEBProperty = true;
                    isDetectorProperty = true;
                    break;

                default:
                    isSEBProperty = false;
                    isDetectorProperty = true;
                    break;
            }
        }

        #region status messages from SEB in thermostatted driver compartment
        internal enum CheckState
        {
            NotExecutedYet = -1,
            OK = 0,
            Warning = 1,
            Error = 2
        }

        // the check states as the values of the properties that report them
        internal const int Check_NotExecutedYet = (int)CheckState.NotExecutedYet;
        internal const int Check_OK = (int)CheckState.OK;
        internal const int Check_Warning = (int)CheckState.Warning;
        internal const int Check_Error = (int)CheckState.Error;

        /// <summary>How a sensor was calibrated last.</summary>
        internal enum CalibrationType
        {
            /// <summary>
            /// Offset has the same value as OnePoint, so comparisons cannot tell the two apart.
            /// </summary>
            NotCalibrated = 0,
            OnePoint = 1,
            /// <summary>A one-point calibration corrects the offset only.</summary>
            Offset = OnePoint,
            TwoPoint = 2
        }

        // Common error handling for all SEB channels
        internal string CheckBoardAvailable()
        {
            // Returns an empty string when the board can be used: Unavailable or Removed give
            // ErrorBoardNotAvailable, Error gives ErrorBoardDefective, and any other status,
            // including Undefined, counts as usable.
            string error = string.Empty;

            switch (m_boardInfo.BoardStatus)
            {
                case BoardInfo.SEBStatus.Unavailable:
                case BoardInfo.SEBStatus.Removed:
                    error = Resources.ErrorBoardNotAvailable;
                    break;

                case BoardInfo.SEBStatus.Error:
                    error = Resources.ErrorBoardDefective;
                    break;
            }

            return error;

        }

        internal bool pHSensorAvailable()
        {
            // Only Unavailable counts as missing; a Removed or Error sensor status still counts as
            // available here and in CondSensorAvailable.
            return (m_boardInfo.pHSensorStatus != BoardInfo.SEBStatus.Unavailable);
        }
        internal bool CondSensorAvailable()
        {
            return (m_boardInfo.CondSensorStatus != BoardInfo.SEBStatus.Unavailable);
        }

        // for warning messages
        internal bool BoardCalibrated()
        {
            return m_boardCalibration.Valid;
        }

        internal bool CondSensorCalibrated()
        {
            return m_condCalculation.Calibrated;
        }
        /// <summary>
        /// These Check methods only write audit messages to the device passed in; they return
        /// nothing and change no state. Errors come from the stored LastError, and missing
        /// calibrations become warnings.
        /// </summary>
        internal void CheckpHAquirable(IDevice device)
        {
            string sMessage = m_PhCalculation.LastError;
            if (!string.IsNullOrEmpty(sMessage))
            {
                device.AuditMessage(AuditLevel.Error, sMessage);
            }

            if (!m_PhCalculation.Calibrated)
            {
                device.AuditMessage(AuditLevel.Warning, Resources.WarningpHSensorNotCalibrated);
            }
            return;
        }

        internal void CheckpHTemperatureAquirable(IDevice device)
        {
            string sTempCompError = m_tempCalculationpH.LastError;

            if (!string.IsNullOrEmpty(sTempCompError))
            {
                device.AuditMessage(AuditLevel.Error, sTempCompError);
            }

            if (!BoardCalibrated())
            {
                device.AuditMessage(AuditLevel.Warning, Resources.WarningBoardNotCalibrated);
            }

            if (!m_tempCalculationpH.Calibrated)
            {
                device.AuditMessage(AuditLevel.Warning, Resources.WarningpHNtcNotCalibrated);
            }

            return;
        }

        /// <summary>
        /// Unlike the pH check, this one also reports the stored warning and a conductivity sensor
        /// whose status is Unavailable.
        /// </summary>
        internal void CheckCondAquirable(IDevice device)
        {
            string error = m_condCalculation.LastError;
            if (!string.IsNullOrEmpty(error))
            {
                device.AuditMessage(AuditLevel.Error, error);
            }

            string warning = m_condCalculation.LastWarning;
            if (!string.IsNullOrEmpty(warning))
            {
                device.AuditMessage(AuditLevel.Warning, warning);
            }

            if (!CondSensorAvailable())
            {
                device.AuditMessage(AuditLevel.Error, Resources.ErrorCondSensorNotAvailable);
            }

            if (!BoardCalibrated())
            {
                device.AuditMessage(AuditLevel.Warning, Resources.WarningBoardNotCalibrated);
            }

            if (!m_condCalculation.Calibrated)
            {
                device.AuditMessage(AuditLevel.Warning, Resources.WarningCondSensorNotCalibrated);
            }

            return;
        }

        internal void CheckCondTemperatureAquirable(IDevice device)
        {
            string sTempCompError = m_tempCalculationCond.LastError;

            if (!string.IsNullOrEmpty(sTempCompError))
            {
                device.AuditMessage(AuditLevel.Error, sTempCompError);
            }

            if (!BoardCalibrated())
            {
                device.AuditMessage(AuditLevel.Warning, Resources.WarningBoardNotCalibrated);
            }

            if (!m_tempCalculationCond.Calibrated)
            {
                device.AuditMessage(AuditLevel.Warning, Resources.WarningCondNtcNotCalibrated);
            }

            return;
        }

        /// <summary>
        /// Lets each message text pass through OutputLimitedAuditMessage again, up to ten more
        /// times.
        /// </summary>
        internal void ResetAuditMessageCount()
        {
            m_dataPackageAudittrail.Clear();
        }

        /// <summary>
        /// Splits a reply into a name and a value, then applies it. A value beginning with '!' is
        /// dropped silently, and a reply without '=' or '!' goes to the main device's ParseError.
        /// Board information, calibration, limit and compensation replies initialise the
        /// calculation objects; SEB.Available updates the board status and notifies the channels.
        /// SEB.Display hands raw counts to HandleRawDataValues, and unlisted names are ignored.
        /// </summary>
        private void ParseAndUpdateProperties(string response)
        {
            string[] pairs = response.Split(new char[] { '=', '!' }, 2);
            string property = pairs[0];
            string value = null;
            if (pairs.GetLength(0) == 2)
            {
                value = pairs[1];
                if (value.StartsWith("!"))
                {
                    return;
                }
            }

            if ((value == null) || value.StartsWith("!"))
            {
                m_mainDevice.ParseError(response, property);
                return;
            }

            switch (property)
            {
                // After the status update, a board error from CheckBoardAvailable tells every
                // configured channel that the board connection is lost. Otherwise display and
                // frame sending are switched on with value 1. Sensor availability is checked in
                // both cases.
                case SEB_Available:
                    m_boardInfo.ParseStatus(value);
                    if (!string.IsNullOrEmpty(CheckBoardAvailable()))
                    {
                        if (m_pHChannel != null)
                        {
                            m_pHChannel.BoardConnectionLostNotification();
                        }
                        if (m_tempChannelpH != null)
                        {
                            m_tempChannelpH.BoardConnectionLostNotification();
                        }
                        if (m_condChannel != null)
                        {
                            m_condChannel.BoardConnectionLostNotification();
                        }
                        if (m_tempChannelCond != null)
                        {
                            m_tempChannelCond.BoardConnectionLostNotification();
                        }
                    }
                    else
                    {
                        // set sending of data frames from SEB and enable its display
                        m_mainDevice.TaskSend(SEB_DISPLAY_ENABLE, 1);
                        m_mainDevice.TaskSend(SEB_FRAMES_ENABLE, 1);
                    }

                    if (!pHSensorAvailable())
                    {
                        if (m_pHChannel != null)
                        {
                            m_pHChannel.pHSensorConnectionLostNotification();
                        }
                        if (m_tempChannelpH != null)
                        {
                            m_tempChannelpH.pHSensorConnectionLostNotification();
                        }
                    }

                    if (!CondSensorAvailable())
                    {
                        if (m_condChannel != null)
                        {
                            m_condChannel.CondConnectionLostNotification();
                        }
                        if (m_tempChannelCond != null)
                        {
                            m_tempChannelCond.CondConnectionLostNotification();
                        }
                    }
                    break;

                 case INFO_SEB_pH:
                case INFO_SEB_Cond:
                    // Both sensor info replies share one parser. The pH reply feeds only the pH
                    // NTC parameters, while the conductivity reply also sets the cell constant.
                    string serialNr;
                    int? BFactor;
                    double? RN_kOhm;
                    double? cellconstant;
                    ParseSensorInfo(value, out serialNr, out BFactor, out RN_kOhm, out cellconstant);
                    if (property == INFO_SEB_pH)
                    {
                        m_tempCalculationpH.InitializeAPrimeBPrime(RN_kOhm, BFactor);
                        m_boardInfo.pHSensorSerialNumber = serialNr;
                        // Unlike SEB.Available, a missing pH sensor here notifies only the
                        // temperature channel.
                        if (!pHSensorAvailable() && m_tempChannelpH != null)
                        {
                            m_tempChannelpH.pHSensorConnectionLostNotification();
                        }
                    }
                    else
                    {
                        m_tempCalculationCond.InitializeAPrimeBPrime(RN_kOhm, BFactor);
                        m_condCalculation.InitializeCellConstant(cellconstant);
                        m_boardInfo.CondSensorSerialNumber = serialNr;
                        if (!CondSensorAvailable() && m_condChannel != null)
                        {
                            m_condChannel.CondConnectionLostNotification();
                        }
                        if (!CondSensorAvailable() && m_tempChannelCond != null)
                        {
                            m_tempChannelCond.CondConnectionLostNotification();
                        }
                    }
                    break;

                // Rm needs the resistance from the board info and the NTC factor from the board
                // calibration. Both INFO_SEB_BOARD and BOARD_FactoryCalibration reinitialise it,
                // so the pair is complete whichever reply arrives last.
                case INFO_SEB_BOARD:
                    m_boardInfo.Parse(value);
                    m_tempCalculationpH.InitializeRm(m_boardInfo.NTCMeasurementResistancePH_kOhm, m_boardCalibration.NTCFactor_pH);
                    m_tempCalculationCond.InitializeRm(m_boardInfo.NTCMeasurementResistanceConductivity_kOhm, m_boardCalibration.NTCFactor_Cond);
                    break;

                case PH_NTC_FactoryCalibration:
                    m_tempCalculationpH.InitializeFactoryCalibration(value);
                    break;

                case COND_NTC_FactoryCalibration:
                    m_tempCalculationCond.InitializeFactoryCalibration(value);
                    break;

                case BOARD_FactoryCalibration:
                    m_boardCalibration.Parse(value);
                    // Vac is logged at Reserved level; both data paths use it as the conductivity
                    // gain multiplier.
                    m_dev.AuditMessage(AuditLevel.Reserved, GetPropertyMessage("Voltage Ratio", m_boardCalibration.Vac, string.Empty));
                    m_tempCalculationpH.InitializeRm(m_boardInfo.NTCMeasurementResistancePH_kOhm, m_boardCalibration.NTCFactor_pH);
                    m_tempCalculationCond.InitializeRm(m_boardInfo.NTCMeasurementResistanceConductivity_kOhm, m_boardCalibration.NTCFactor_Cond);

                    m_PhCalculation.InitializeBoardCalibration(m_boardCalibration.Offset_pH_mV);

                    // Conductivity receives the three gain/offset pairs and the switch resistance;
                    // the pH calculation receives only the pH offset in mV.
                    m_condCalculation.InitializeBoardCalibration(
                        m_boardCalibration.Gain1, m_boardCalibration.Gain2, m_boardCalibration.Gain3,
                        m_boardCalibration.Offset1_MicroSiemens, m_boardCalibration.Offset2_MicroSiemens, m_boardCalibration.Offset3_MicroSiemens,
                        m_boardCalibration.RSwitch_Ohm);
                    break;

                case PH_FactoryCalibration:
                    m_PhCalculation.InitializeFactoryCalibration(value);
                    break;

                case PH_Calibration:
                    m_PhCalculation.InitializeUserCalibration(value);
                    break;

                // The property mirrors any parsed value, but compensation is active only for 2
                // ("Always"); 0, any other number, or no parsed value leave it off.
                case PH_TEMP_COMP:
                    int? pHTempCompensation = DAD3000_Main.ParseInt32(value);
                    if (pHTempCompensation.HasValue)
                    {
                        m_prop_pHTempCompensation.Update(pHTempCompensation.Value);
                    }
                    m_needspHTempCompensation = pHTempCompensation.HasValue && (pHTempCompensation.Value == 2);
                    break;

                case COND_REF_TEMP:
                    m_condCalculation.InitializeRefTemp(value);
                    break;

                case COND_REF_TEMP_COMP:
                    m_condCalculation.InitializeRefTempSlope(value);
                    // True only when the board reported a temperature slope and that slope is not
                    // zero; a received slope of 0 leaves conductivity uncompensated.
                    m_needsCondTempCompensation = (m_condCalculation.TemperatureSlope.HasValue != false) && ((m_condCalculation.TemperatureSlope.Value != 0) == true);
                    break;

                case COND_CALIBRATION:
                    m_condCalculation.InitializeUserCalibration(value);
                    break;

                case COND_FACTORY_CALIBRATION:
                    m_condCalculation.InitializeFactoryCalibration(value);
                    break;

                case COND_CALIBRATION_FUNCTION:
                    m_condCalculation.InitializeCoefficients(value);
                    break;

                case SEB_PH_LOWER_LIMITS:
                    // Limits and calibrations are handed to the calculation objects as raw text;
                    // parsing happens there.
                    m_PhCalculation.InitializeLowerLimits(value);
                    break;

                case SEB_PH_UPPER_LIMITS:
                    m_PhCalculation.InitializeUpperLimits(value);
                    break;

                case SEB_COND_LOWER_LIMITS:
                    m_condCalculation.InitializeLowerLimits(value);
                    break;

                case SEB_COND_UPPER_LIMITS:
                    m_condCalculation.InitializeUpperLimits(value);
                    break;

                case SEB_PH_RESPONSETIME:
                    // Response times are dropped when the matching channel is disabled.
                    if (m_pHChannel != null)
                        m_pHChannel.InitializeResponseTime(value);
                    break;

                case SEB_COND_RESPONSETIME:
                    if (m_condChannel != null)
                        m_condChannel.InitializeResponseTime(value);
                    break;

                case SEB_DISPLAY:
                    HandleRawDataValues(value);
                    break;

                // A Firmware reply while the board status is Undefined or Unavailable gives a
                // configuration warning, and a defective board gives an error; other statuses give
                // no message.
                case FIRMWARE:
                    if (m_boardInfo.BoardStatus == BoardInfo.SEBStatus.Undefined || m_boardInfo.BoardStatus == BoardInfo.SEBStatus.Unavailable)
                    {
                        m_dev.AuditMessage(AuditLevel.Warning, Resources.WarningSEBConfigured);
                    }
                    else
                    if (m_boardInfo.BoardStatus == BoardInfo.SEBStatus.Error)
                    {
                        m_dev.AuditMessage(AuditLevel.Error, Resources.ErrorBoardDefective);
                    }
                    break;
            }
        }
        #endregion

        #region SEB Sensor Information
        // parsing of sensor information: retreives "*"-datasets as empty strings or null values
        private void ParseSensorInfo(string message, out string serialNr, out int? BFactor, out double? Rn_kOhm, out double? cellconstant)
        {
            // Fields in order: serial number (quotes trimmed), B factor, RN and cell constant, the
            // last two sent in hundredths. Example: "X1",4000,1000,150 gives X1, 4000, 10.00 kOhm
            // and 1.50. Missing fields or "*" keep the defaults: an empty serial and null numbers.
            serialNr = string.Empty;
            BFactor = null;
            Rn_kOhm = null;
            cellconstant = null;

            if (!string.IsNullOrEmpty(message))
            {
                string[] parts = message.Split(new char[] { ',' });

                int? temp;
                if ((parts.Length > 0) && (parts[0] != "*"))
                {
                    serialNr = parts[0].Trim(new char[] { '"' });
                }

                temp = ParseInt32FromParameterArray(parts, 1);
                if (temp.HasValue)
                {
                    BFactor = temp.Value;
                }

                temp = ParseInt32FromParameterArray(parts, 2);
                if (temp.HasValue)
                {
                    Rn_kOhm = ((double)temp.Value) / PERCENT_100;
                }

                temp = ParseInt32FromParameterArray(parts, 3);
                if (temp.HasValue)
                {
                    cellconstant = ((double)temp.Value) / PERCENT_100;
                }
            }
        }

        /// <summary>
        /// Returns null for an index past the end or for a "*" field; otherwise it returns whatever
        /// DAD3000_Main.ParseInt32 gives for the untrimmed text.
        /// </summary>
        internal static int? ParseInt32FromParameterArray(string[] parts, int index)
        {
            int? result = null;
            if ((parts.Length > index) && (parts[index] != "*"))
            {
                result = DAD3000_Main.ParseInt32(parts[index]);
            }
            return result;
        }
        #endregion SEB Sensor Information

        #region SEB measurments
        // parsing of measurement values
        private void ParseMesurementValues(string message, out int? pHRaw, out int? pH_NTC_raw, out int? Cond_raw, out int? Cond_NTC_raw, out int? Cond_gain_index)
        {
            // Fields in order: pH count, pH NTC count, conductivity count, conductivity NTC count
            // and the packed gain field. Example: "120000,50000,*,60000,65539" leaves only the
            // conductivity count null.
            pHRaw = null;
            pH_NTC_raw = null;
            Cond_raw = null;
            Cond_NTC_raw = null;
            Cond_gain_index = null;

            if (!string.IsNullOrEmpty(message))
            {
                string[] parts = message.Split(new char[] { ',' });

                int? temp;

                temp = ParseInt32FromParameterArray(parts, 0);
                if (temp.HasValue)
                {
                    pHRaw = temp.Value;
                }

                temp = ParseInt32FromParameterArray(parts, 1);
                if (temp.HasValue)
                {
                    pH_NTC_raw = temp.Value;
                }

                temp = ParseInt32FromParameterArray(parts, 2);
                if (temp.HasValue)
                {
                    Cond_raw = temp.Value;
                }

                temp = ParseInt32FromParameterArray(parts, 3);
                if (temp.HasValue)
                {
                    Cond_NTC_raw = temp.Value;
                }

                temp = ParseInt32FromParameterArray(parts, 4);
                if (temp.HasValue)
                {
                    Cond_gain_index = temp.Value;
                }
            }
        }

        /// <summary>
        /// Counts how often each exact message text went through OutputLimitedAuditMessage since
        /// the last ResetAuditMessageCount.
        /// </summary>
        private readonly Dictionary<string, int> m_dataPackageAudittrail = new Dictionary<string, int>();

        /// <summary>
        /// Writes a message only for its first ten occurrences (counts 0 to 9); later ones are
        /// counted but not written until ResetAuditMessageCount clears the dictionary. Texts that
        /// differ in any character, e.g. in an embedded number, are counted separately.
        /// </summary>
        internal void OutputLimitedAuditMessage(AuditLevel level, string msg)
        {
            if (!m_dataPackageAudittrail.ContainsKey(msg))
            {
                m_dataPackageAudittrail[msg] = 0;
            }

            if (m_dataPackageAudittrail[msg] < 10)
            {
                m_dev.AuditMessage(level, msg);
            }
            m_dataPackageAudittrail[msg]++;
        }

        #endregion SEB measurements
        #endregion Private methods

        #region Member variables
        private Driver m_driver;

        private IDDK m_ddk;
        private IDevice m_dev;
        private DAD3000_Main m_mainDevice;
        /// <summary>
        /// The four channel fields stay null for channels disabled in the configuration; the
        /// constructor always sets the calculation fields.
        /// </summary>
        private SEBTemperatureChannel m_tempChannelpH;
        private SEBTemperatureChannel m_tempChannelCond;
        private SEBTemperatureCalculation m_tempCalculationpH;
        private SEBTemperatureCalculation m_tempCalculationCond;
        private SEBConductivityCalculation m_condCalculation;
        private SEBpHChannel m_pHChannel;
        private SEBConductivityChannel m_condChannel;
        private SEBpHCalculation m_PhCalculation;
        private BoardCalibration m_boardCalibration;
        private BoardInfo m_boardInfo;

        // Member property: Device
        public IDevice Device
        {
            get
            {
                return m_dev;
            }
        }

        // Member property: MainDevice
        internal DAD3000_Main MainDevice
        {
            get
            {
                return m_mainDevice;
            }
        }

        // temp comp
        private IIntProperty m_prop_pHTempCompensation;
        /// <summary>
        /// Set only from the board's SEB.pH.TempComp and SEB.Cond.TempComp replies and cleared by
        /// Connect. They decide whether a measured NTC temperature replaces REF_TEMP in both data
        /// paths.
        /// </summary>
        private bool m_needspHTempCompensation = false;
        private bool m_needsCondTempCompensation = false;

        // Generic Double
        private IDoubleProperty m_prop_GenericDouble1;
        private IDoubleProperty m_prop_GenericDouble2;
        private IDoubleProperty m_prop_GenericDouble3;
        private IDoubleProperty m_prop_GenericDouble4;

        // Parameters for wiring register
        internal const double PERCENT_100 = 100.0;

        // Conversion of physical units from kilo and milli base to base units
        internal const double CONVERSION_FROM_KILO = 1000.0;
        internal const double CONVERSION_FROM_MILLI = 0.001;
        internal const double CONVERSION_FROM_MICRO = 0.000001;

        // Parameters for Conductivity
        internal const double GAIN = 1;

        /// <summary>
        /// RESOLUTION is 2^23; counts at or above it fail the pH range check.
        /// </summary>
        internal const int RESOLUTION = 8388608;
        /// <summary>
        /// Equal to int.MinValue, so the "&gt; MIN_LIMIT" tests in HandleRawDataValues reject only
        /// that single value.
        /// </summary>
        internal const int MIN_LIMIT = -2147483648; // Minimum raw value limit

        internal const double MIN_TEMP_CELSIUS = -30;   // min. allowed solution temperature
        internal const double MAX_TEMP_CELSIUS = 120;   // max. allowed solution temperature

        internal const double MIN_COND_MILLISIEMENSPERCM = 0.0; // min. measurable conductivity
        internal const double MAX_COND_MILLISIEMENSPERCM = 1500.0; // max. measurement conductivity

        // parameters for pH
        internal const double MIN_PH = 0.0;  // min. measurable pH
        internal const double MAX_PH = 14.0; // max. measurable pH

        // General parameters
        internal const double KELVIN = 273.15;      // conversion of the absolute temperatures T = T[Celsius] + 273.15
        /// <summary>
        /// 25 + 273.15 = 298.15 K, and the reciprocal below is about 0.0033540 1/K.
        /// </summary>
        internal const double REF_TEMP = (25 + KELVIN); //  25 C = const (=Definition)
        internal const double RECIPROCAL_REF_TEMP = 1.0 / REF_TEMP; // 1/T

        // Parameter UInforamtion
        internal const string SEB_Available = "SEB.Available";
        internal const string PH_NTC_FactoryCalibration = "SEB.pH.NTC.FactoryCalibration";
        internal const string PH_NTC_Calibration = "SEB.pH.NTC.Calibration";
        internal const string COND_NTC_FactoryCalibration = "SEB.Cond.NTC.FactoryCalibration";
        internal const string COND_NTC_Calibration = "SEB.Cond.NTC.Calibration";
        internal const string BOARD_FactoryCalibration = "SEB.Board.FactoryCalibration";
        internal const string INFO_SEB_BOARD = "Info.SEB.Board";
        internal const string INFO_SEB_pH = "Info.SEB.pH";
        internal const string INFO_SEB_Cond = "Info.SEB.Cond";
        internal const string PH_FactoryCalibration = "SEB.pH.FactoryCalibration";
        internal const string PH_Calibration = "SEB.pH.Calibration";
        internal const string PH_TEMP_COMP = "SEB.pH.TempComp";
        internal const string COND_REF_TEMP = "SEB.Cond.RefTemp";
        internal const string COND_REF_TEMP_COMP = "SEB.Cond.TempComp";
        internal const string COND_CALIBRATION = "SEB.Cond.Calibration";
        internal const string COND_FACTORY_CALIBRATION = "SEB.Cond.FactoryCalibration";
        internal const string SEB_DISPLAY = "SEB.Display";
        internal const string SEB_DISPLAY_SET = "SEB.Display.Set";
        internal const string SEB_COND_OPTIME = "SEB.Cond.OperationTime";
        internal const string SEB_PH_OPTIME = "SEB.pH.OperationTime";
        internal const string SEB_DISPLAY_ENABLE = "SEB.Display.Enable";
        internal const string SEB_FRAMES_ENABLE = "SEB.Frames.Enable";
        internal const string SEB_COND_RANGECHECK = "SEB.Cond.Calibration.RangeCheck";
        internal const string SEB_COND_LIMITS = "SEB.Cond.Calibration.Limits";
        internal const string SEB_PH_RANGECHECK = "SEB.pH.Calibration.RangeCheck";
        internal const string SEB_PH_LOWER_LIMITS = "SEB.pH.Calibration.LowerLimits";
        internal const string SEB_PH_UPPER_LIMITS = "SEB.pH.Calibration.UpperLimits";
        internal const string COND_CALIBRATION_FUNCTION = "SEB.Cond.Calibration.Function";
        internal const string SEB_COND_LOWER_LIMITS = "SEB.Cond.Calibration.LowerLimits";
        internal const string SEB_COND_UPPER_LIMITS = "SEB.Cond.Calibration.UpperLimits";
        internal const string SEB_PH_RESPONSETIME = "SEB.pH.ResponseTime";
        internal const string SEB_COND_RESPONSETIME = "SEB.Cond.ResponseTime";
        internal const string SEB_ConvMode = "SEB.ConvMode";
        internal const string SEB_Calibrate = "SEB.Calibrate";
        internal const string SEB_Cond_FastSettle_Mode = "SEB.Cond.FastSettle.Mode";
        internal const string SEB_Cond_FastSettle_Auto = "SEB.Cond.FastSettle.Auto";
        internal const string SEB_Cond_FastSettle = "SEB.Cond.FastSettle";
        internal const string SEB_Cond_AutoGain = "SEB.Cond.AutoGain";
        internal const string SEB_Cond_Enable = "SEB.Cond.Enable";
        internal const string SEB_Cond_Dummy_Enable = "SEB.Cond.Dummy.Enable";
        internal const string SEB_Cond_Cell_Enable = "SEB.Cond.Cell.Enable";
        internal const string SEB_Cond_Gain = "SEB.Cond.Gain";
        internal const string SEB_SetToDefault = "SEB.SetToDefault";
        internal const string SEB_DetectLoops = "SEB.DetectLoops";
        internal const string SEB_pH_NTCFactors = "SEB.pH.NTCFactors";
        internal const string SEB_Cond_NTCFactors = "SEB.Cond.NTCFactors";
        internal const string SEB_Cond_Standards = "SEB.Cond.Standards";
        internal const string OneWire_SEB_Board = "OneWire.SEB.Board";
        internal const string OneWire_SEB_pH = "OneWire.SEB.pH";
        internal const string OneWire_SEB_Conductivity = "OneWire.SEB.Conductivity";

        internal const string FIRMWARE = "Firmware";

        // Display flags for temperature compensation
        internal const int PH_TC_SELECTED = 1;
        /// <summary>
        /// The four values are distinct bits, so the flag sum in HandleRawDataValues can be taken
        /// apart again, e.g. 11 = 1 + 2 + 8.
        /// </summary>
        internal const int COND_TC_SELECTED = 2;
        internal const int PH_TC_DONE = 4;
        internal const int COND_TC_DONE = 8;
        #endregion Member variables

        /// <summary>
        /// Formats a name, value and unit with the PropertyValue resource; used for the Vac audit
        /// message.
        /// </summary>
        internal static string GetPropertyMessage(string property, object value, string unit)
        {
            return string.Format(Resources.PropertyValue, property, value, unit);
        }
    }
}
