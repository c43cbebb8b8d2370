/*
 * Turns the detector's text-mode replies into driver state, and opens and closes the command queue
 * those replies answer. Connect creates a fresh send queue and resets acquisition state, error
 * state and every in-progress flag. Disconnect can queue a final Stop, then drains the queue
 * before dropping it. Each reply goes OnTextModeResponse → ParseResponse →
 * ParseAlphaPropertyUpdate. There it is split into a property ID and a value and dispatched to a
 * Parse_ method, or to ParseError when the value begins with '!'. Anything malformed surfaces as
 * an exception that OnTextModeResponse turns into an "unknown response" audit message.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Xml.Schema;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.Symbols.FeatureList;
using Mivotor.Torrerix.USB;
using System.Globalization;
using Mivotor.DAD3000.Properties;

namespace Mivotor.DAD3000
{
    internal partial class DAD3000_Main : IResponseParser
    {
        /// <summary>
        /// Compared with the code ParseError returns for a failed Diagnostic.Run; a match only
        /// switches the diagnostic mode back to 0 instead of ending the test as a failure.
        /// </summary>
        private const int DiagnosticNotStartedErrorCode = 16;

        #region IDevice

        /// <summary>
        /// Must run before any command is sent, because TaskSend and Disconnect work on
        /// m_SendQueue. It does not set m_isUpAndRunning; that happens only when Parse_Bootloader
        /// sees "OK".
        /// </summary>
        public void Connect()
        {
            // Replaces any previous queue, so commands still queued from an earlier session are
            // dropped rather than sent.
            m_SendQueue = new Queue();

            // m_last_acqState is reset together with the published property so both start from
            // Stopped and agree.
            m_prop_acqState.Update((int)AcquisitionStates.Stopped);
            m_last_acqState = (int)AcquisitionStates.Stopped;
            m_prop_serviceCode.Update(0);
            m_prop_LastErrorText.Update("Successful.");
            m_prop_LastErrorCode.Update(0);

            // Clearing every in-progress flag means CalculateReady does not see operations left
            // over from a previous connection as still running.
            m_AutoZeroInProgress = false;
            m_FanLampInitInProgress = false;
            m_WavelengthCalibrationInProgress = false;
            m_WavelengthValidationInProgress = false;
            m_SetUVLampInProgress = false;
            m_SetVISLampInProgress = false;
            m_ResetInProgress = false;
            m_DarkCurrentDeterminationInProgress = false;
            m_ADCTestInProgress = false;
            m_ReplaceBrimerelSensorPrepareInProgress = false;
            m_OneWireCompareChainInProgress = false;
            m_OneWireSetInProgress = false;
            m_SlitWidthInProgress = false;
            m_ScanInProgress = false;
        }

        /// <summary>
        /// When bDontSendStop is false, a "Stop" is queued first, so the device is told to stop
        /// before the queue is released. m_isUpAndRunning is cleared even when no queue exists.
        /// </summary>
        public void Disconnect(bool bDontSendStop)
        {
            if (m_SendQueue != null)
            {
                if (!bDontSendStop)
                {
                    TaskSend("Stop");
                }

                // Blocks the calling thread, with a one-second pause after each ProcessSendQueue
                // pass, until the queue count reaches zero. A queue that never empties keeps this
                // loop running.
                while (m_SendQueue.Count > 0)
                {
                    ProcessSendQueue();
                    System.Threading.Thread.Sleep(1000);
                }

                // A null queue marks the connection as closed; a second Disconnect skips the whole
                // block.
                m_SendQueue = null;
            }
            m_isUpAndRunning = false;
        }

        #endregion IDevice

        /// <summary>
        /// Handles Responses received in Text Mode after setting a property using a command.
        /// </summary>
        /// <param name="response">Full response string up to \n character.</param>
        public void OnTextModeResponse(string response)
        {
            // Replies either start with '~' or carry a four-character prefix before it. For
            // example "0012~Stop=OK" loses its first five characters and becomes "Stop=OK".
            try
            {
                // An empty string throws IndexOutOfRangeException here, and so does a string
                // shorter than five characters without a leading '~'. The general catch below
                // audits both as unknown.
                if (response[0] == '~')
                {
                    string payload = response.Remove(0, 1).Trim();
                    ParseResponse(payload);
                }
                else if (response[4] == '~')
                {
                    string payload = response.Remove(0, 5).Trim();
                    ParseResponse(payload);
                }
                else
                {
                    // Any reply without '~' in either position is treated as unknown data through
                    // the catch below.
                    throw new FormatException();
                }
            }
            catch (NotSupportedException)
            {
                // NotSupportedException is the one failure passed on to the caller instead of
                // being logged as an unknown reply.
                throw;
            }
            catch //unknown data
            {
                string message = string.Format(CultureInfo.CurrentCulture, Resources.unknown_response, response);
                Device.AuditMessage(AuditLevel.m_Unknown, message);
            }
        }

        internal void ParseResponse(string response)
        {
            // Strips trailing newlines so the last value compares equal to literals such as "OK";
            // "Stop=OK\n\n" yields value "OK".
            response = response.TrimEnd(new char[] { '\n' });

            ParseAlphaPropertyUpdate(response);
        }

        internal void ParseAlphaPropertyUpdate(string response)
        {
            // Splits only at the first '=' or '!', so commas and further separators stay in the
            // value. "Run=!5,x" gives ["Run", "!5,x"], and "Temp.System=301" gives ["Temp.System",
            // "301"].
            string[] splitstring = response.Split("=!".ToCharArray(), 2);

            string propertyID = splitstring[0];
            // Stays null when the reply has no separator at all, such as "Stop". The Parse_
            // methods then receive null, and checks like != "OK" throw FormatException.
            string valueString = null;
            // A length of 2 only means a separator was found. The actual error test is the leading
            // '!' on the value, which happens for a reply of the form "ID=!...".
            if (splitstring.GetLength(0) == 2)  //error response
            {
                valueString = splitstring[1];
                // ParseError gets the whole reply, not just the value, because the error-message
                // parser reads the code and text from it. It returns the numeric code or null.
                if (valueString.StartsWith("!"))// error reponse
                {
                    // Parse error codes - these apply to all errors.
                    int? expect = ParseError(response, propertyID);

                    // Each case clears the in-progress flag belonging to the failed command so
                    // CalculateReady no longer waits for it. The calibrate, validate and
                    // peak-detect cases also clear m_ResetInProgress. IDs not listed change no
                    // flag.
                    switch (propertyID)
                    {
                        // Flags that need to be reset on error
                        case "ADCTest":
                            m_ADCTestInProgress = false;
                            break;
                        case "AutoZero":
                            m_AutoZeroInProgress = false;
                            break;
                        case "Calibrate.External":
                            m_WavelengthCalibrationInProgress = false;
                            m_ResetInProgress = false;
                            break;
                        case "Calibrate.Full":
                            m_WavelengthCalibrationInProgress = false;
                            m_ResetInProgress = false;
                            break;
                        case "Calibrate":
                            m_WavelengthCalibrationInProgress = false;
                            m_ResetInProgress = false;
                            break;
                        case "DarkCurrent":
                            m_DarkCurrentDeterminationInProgress = false;
                            break;
                        case "Diagnostic.Mode":
                            // A rejected Diagnostic.Mode leaves no test running, so the stage and
                            // mode are reset directly without calling EndDiagnosticTest.
                            Driver.Diagnostics.CurrentTestStage = DAD3000_Diagnostics.TestStages.NotRunning;
                            Driver.Diagnostics.DiagnosticMode = DAD3000_Diagnostics.DiagnosticModes.NoTest;
                            break;
                        case "Diagnostic.Abort":
                        case "Diagnostic.Control":
                        case "Diagnostic.Result":
                            m_ScanInProgress = false;
                            // An error on abort, control or result ends the test as Aborted and
                            // drops any running scan flag.
                            Driver.Diagnostics.EndDiagnosticTest(DAD3000_Diagnostics.TestResults.Aborted);
                            break;
                        case "Diagnostic.Run":
                            // This case needs a numeric code to choose between its two branches;
                            // without one the FormatException is audited as an unknown reply by
                            // OnTextModeResponse.
                            if (!expect.HasValue)
                            {
                                throw new FormatException();
                            }

                            if (m_ScanInProgress)
                            {
                                // Spectrum data gathered so far is written out before the scan
                                // flag is cleared.
                                WriteSpectrum();
                                m_ScanInProgress = false;
                            }

                            // If this error occurs, there is no need to end the diagnostic test, as it hasn't started actually;
                            // just put the diagnostic mode to NoTest. Else, end the test.
                            if (expect.Value == DiagnosticNotStartedErrorCode)
                            {
                                // Only the mode is reset on the device; the diagnostic test object
                                // is left untouched in this branch.
                                TaskSend("Diagnostic.Mode", 0);
                            }
                            else
                            {
                                Driver.Diagnostics.EndDiagnosticTest(DAD3000_Diagnostics.TestResults.Failure);
                            }
                            break;
                        case "Fan.Lamp_Init":
                            m_FanLampInitInProgress = false;
                            break;
                        case "Firmware":
                            // Like Diagnostic.Run, this case needs a code to compare, or the reply
                            // is treated as unknown.
                            if (!expect.HasValue)
                            {
                                throw new FormatException();
                            }

                            // Only this updater code causes an action: an error audit followed by
                            // a driver disconnect. Other firmware errors end after ParseError's
                            // own audit message.
                            if (expect.Value == (int)UpdaterErrorCodes.BldUsbOneDetected)
                            {
                                Device.AuditMessage(AuditLevel.m_Error, Resources.ErrorUsbOneDetected);
                                Driver.Disconnect();
                            }
                            break;
                        case "UVLamp":
                            m_SetUVLampInProgress = false;
                            break;
                        case "VISLamp":
                            m_SetVISLampInProgress = false;
                            break;
                        case "OneWire.Rescan":
                            m_ReplaceBrimerelSensorPrepareInProgress = false;
                            break;
                        case "OneWire.CompareChain":
                            m_OneWireCompareChainInProgress = false;
                            break;
                        case "OneWire.Ambient":
                        case "OneWire.SupplyTemp":
                            m_OneWireSetInProgress = false;
                            break;
                        case "PeakDetect":
                            m_WavelengthCalibrationInProgress = false;
                            m_ResetInProgress = false;
                            break;
                        case "Service.Code":
                            // A rejected service code switches service mode off through
                            // ServiceDisable.
                            ServiceDisable();
                            break;
                        case "SlitWidth":
                            m_SlitWidthInProgress = false;
                            break;
                        case "Validate.External":
                            m_WavelengthValidationInProgress = false;
                            m_ResetInProgress = false;
                            break;
                        case "Validate":
                            m_WavelengthValidationInProgress = false;
                            m_ResetInProgress = false;
                            break;
                    }

                    // Runs for every error reply, whether or not a flag was changed. The return
                    // keeps the '!' value from reaching the normal dispatch below.
                    CalculateReady();
                    return;
                }
            }

            // Normal replies: IDs whose case holds only break are accepted and ignored. Several
            // IDs must carry exactly "OK" or they throw FormatException, which ends as an
            // unknown-reply audit.
            switch (propertyID)
            {
                case "3DField": Parse_3DField(valueString); break;

                // Accepted without reading the value, so any payload, including none, is fine for
                // this and the other bare cases.
                case "ADCDrift": break;
                case "ADCFunc": Parse_ADCFunc(valueString); break;
                case "ADCMode": Parse_ADCMode(valueString); break;
                case "ADCTest": Parse_ADCTest(valueString); break;
                case "Alarm": Parse_Alarm(valueString); break;
                case "AutoTarget.InitPWM": Parse_AutoTarget_InitPWM(valueString); break;
                case "AutoZero": Parse_AutoZero(valueString); break;
                case "BLDVersion": Parse_BLDVersion(valueString); break;
                case "Bootloader": Parse_Bootloader(valueString); break;

                case "Calibrate.External": Parse_Calibrate_External(valueString); break;
                case "Calibrate.Full": Parse_Calibrate_Full(valueString); break;
                case "Calibrate": Parse_Calibrate(valueString); break;
                case "Calibration": Parse_Calibration(valueString); break;
                case "Calibration.AltFactory": Parse_Calibration_Alt_Factory(valueString); break;
                case "Calibration.Factory": Parse_Calibration_Factory(valueString); break;
                case "Calibration.NarrowSlit": Parse_Calibration_Narrow_Slit(valueString); break;
                case "Calibration.WideSlit": Parse_Calibration_Wide_Slit(valueString); break;
                case "Cell.ChangeCount": Parse_Cell_ChangeCount(valueString); break;
                case "Channels.Intensity": Parse_Channels_Intensity(valueString); break;
                case "Clock": Parse_Clock(valueString); break;
                case "Clock.TimeZone": Parse_Clock_TimeZone(valueString); break;
                case "Continue": break;

                case "DAC.Available": Parse_DAC_Available(valueString); break;
                case "DACOffset": Parse_DACOffset(valueString); break;
                case "DACRange": Parse_DACRange(valueString); break;
                case "DACResolution": Parse_DACResolution(valueString); break;
                case "DarkCurrent": Parse_DarkCurrent(valueString); break;
                case "DataRate": Parse_DataRate(valueString); break;
                case "DataScale": Parse_DataScale(valueString); break;

                case "Diagnostic.Lamp.Wait":
                    Parse_DiagnosticLampWait(valueString); break;
                case "Diagnostic.Abort":
                    if (valueString != "OK")
                    {
                        throw new FormatException();
                    }
                    // A confirmed abort ends the test with Aborted, as the error path for this ID
                    // does.
                    Driver.Diagnostics.EndDiagnosticTest(DAD3000_Diagnostics.TestResults.Aborted);
                break;
                case "Diagnostic.Control": break;
                case "Diagnostic.Mode": Parse_DiagnosticMode(valueString); break;
                case "Diagnostic.Run": Parse_DiagnosticRun(valueString); break;
                case "Diagnostic.Result": Parse_DiagnosticResult(valueString); break;
                case "Diagnostic.Dark.Limits":
                    Parse_DiagnosticDarkLimits(valueString); break;
                case "Diagnostic.Straylight.Limits":
                    Parse_DiagnosticStrayLimits(valueString); break;
                case "Diagnostic.UV.LowBandLimits":
                    Parse_DiagnosticIntensityLimits((int)DAD3000_Diagnostics.TestingSources.UV_LOW, valueString); break;
                case "Diagnostic.UV.MidBandLimits":
                    Parse_DiagnosticIntensityLimits((int)DAD3000_Diagnostics.TestingSources.UV_MID, valueString); break;
                case "Diagnostic.UV.HighBandLimits":
                    Parse_DiagnosticIntensityLimits((int)DAD3000_Diagnostics.TestingSources.UV_HIGH, valueString); break;
                case "Diagnostic.UV.ExtBandLimits":
                    Parse_DiagnosticIntensityLimits((int)DAD3000_Diagnostics.TestingSources.UV_EXT, valueString); break;
                case "Diagnostic.VIS.LowBandLimits":
                    Parse_DiagnosticIntensityLimits((int)DAD3000_Diagnostics.TestingSources.VIS_LOW, valueString); break;
                case "Diagnostic.VIS.HighBandLimits":
                    Parse_DiagnosticIntensityLimits((int)DAD3000_Diagnostics.TestingSources.VIS_HIGH, valueString); break;
                case "Diagnostic.WavelengthAccuracy":
                    Parse_DiagnosticWlAccuracy(valueString); break;
                case "Diagnostic.Transmission.Limits":
                    Parse_DiagnosticHoLimits(valueString); break;

                case "Demo": Parse_Demo(valueString); break;
                case "Display.Brightness":
                    // ParseInt32 returns a nullable, so an unparsable brightness is passed to
                    // Update as null rather than throwing.
                    int? updateValue = ParseInt32(valueString);
                    m_prop_Brightness.Update(updateValue);
                    break;
                case "Display.ClearError":
                    if (valueString != "OK")
                    {
                        throw new FormatException();
                    }
                    break;
                case "Display.Contrast":
                    // Reuses updateValue declared in the Display.Brightness case; a switch section
                    // shares one scope.
                    updateValue = ParseInt32(valueString);
                    m_prop_Contrast.Update(updateValue);
                    break;
                case "Display.KeyClick": break;
                case "Display.KeyAutoRepeat": break;
                case "Display.Limits": break;
                case "Display.Visible": break;
                case "Door": Parse_Door(valueString); break;
                case "Door.LED": break;

                case "Download.Start": break;
                case "Download.Status": break;
                case "Download.SRec": break;
                case "Download.Complete": break;

                case "ErrorLog": Parse_ErrorLog(valueString); break;

                case "Fan.Lamp": Parse_Fan_Lamp(valueString); break;
                case "Fan.Lamp_Control": Parse_Fan_Lamp_Control(valueString); break;
                case "Fan.Lamp_Desc": Parse_Fan_Lamp_Desc(valueString); break;
                case "Fan.System": Parse_Fan_System(valueString); break;
                case "Fan.System_Desc": Parse_Fan_System_Desc(valueString); break;
                case "Feature.Capabilities": Parse_Feature_Capabilities(valueString); break;
                case "Firmware": Parse_Firmware(valueString); break;
                case "FPGAVersion": Parse_FPGAVersion(valueString); break;
                case "FWVersion": Parse_FWVersion(valueString); break;
                case "Fan.Lamp_Init": Parse_Fan_Lamp_Init(valueString); break;

                case "HardwareRevision": Parse_HardwareRevision(valueString); break;
                case "Hold": break;

                case "Info.Adc": Parse_Info_Adc(valueString); break;
                case "Info.FlowCell": Parse_Info_FlowCell(valueString); break;
                case "Info.System": Parse_Info_System(valueString); break;
                case "Info.UVLamp": Parse_Info_UVLamp(valueString); break;
                case "Info.VISLamp": Parse_Info_VISLamp(valueString); break;

                case "LampCover": break;
                case "LeakSensorMode": Parse_LeakSensor_Mode(valueString); break;
                case "Leak": Parse_Leak(valueString); break;

                case "LeakSensor.Timing": Parse_LeakSensor_Timing(valueString); break;
                case "List.Intensity": Parse_List_Intensity(valueString); break;

                case "Model": Parse_Model(valueString); break;

                case "OneWire.Adc": Parse_OneWire_Adc(valueString); break;
                case "OneWire.AdcTemp": Parse_OneWire_AdcTemp(valueString); break;
                case "OneWire.Ambient": Parse_OneWire_Ambient(valueString); break;
                case "OneWire.FlowCell": Parse_OneWire_FlowCell(valueString); break;
                case "OneWire.InitBusy": break;
                case "OneWire.SupplyTemp": Parse_OneWire_SupplyTemp(valueString); break;
                case "OneWire.SysTemp": Parse_OneWire_SysTemp(valueString); break;
                case "OneWire.System": Parse_OneWire_System(valueString); break;
                case "OneWire.Unknown": Parse_OneWire_Unknown(valueString); break;
                case "OneWire.UVLamp": Parse_OneWire_UVLamp(valueString); break;
                case "OneWire.VISLamp": Parse_OneWire_VISLamp(valueString); break;

                case "PeakDetect": Parse_PeakDetect(valueString); break;
                case "PeakDetect.Result": Parse_PeakDetect_Result(valueString); break;

                case "ProtocolVersion": Parse_ProtocolVersion(valueString); break;

                case "Qualification": Parse_Qualification(valueString); break;
                case "Qualification.Done":
                    if (valueString != "OK")
                    {
                        throw new FormatException();
                    }
                    break;

                case "Run":
                    // "3D" is also accepted as a confirmation; either value marks acquisition as
                    // Running.
                    if (valueString != "OK" && valueString != "3D")
                    {
                        throw new FormatException();
                    }
                    m_prop_acqState.Update((int)AcquisitionStates.Running);
                    break;

                case "SOImprove": Parse_SOImprove(valueString); break;
                case "SetToDefault":
                    if (valueString != "OK")
                    {
                        throw new FormatException();
                    }
                    break;
                case "Serial": Parse_Serial(valueString); break;
                case "Serial.Manufacturer": Parse_Serial_Manufacturer(valueString); break;
                case "Slit.ChangeCount": Parse_Slit_ChangeCount(valueString); break;
                case "SlitWidth": Parse_SlitWidth(valueString); break;
                case "StandBy": Parse_StandBy(valueString); break;

                case "Stop":
                    if (valueString != "OK")
                    {
                        throw new FormatException();
                    }
                    // Only a confirmed "OK" marks acquisition Stopped; error replies to Stop reach
                    // the same state through ParseError.
                    m_prop_acqState.Update((int)AcquisitionStates.Stopped);
                    break;

                case "Service.Done":
                    if (valueString != "OK")
                    {
                        throw new FormatException();
                    }
                    break;
                case "Service.Lock":
                    // The service code is cleared before the value check, so even a malformed
                    // Service.Lock reply leaves service mode marked off.
                    m_prop_serviceCode.Update(0);
                    if (valueString != "OK")
                    {
                        throw new FormatException();
                    }
                    break;
                case "Service.Challenge":
                    // .Value throws InvalidOperationException when the value is not a number; the
                    // catch in OnTextModeResponse then audits the reply as unknown, and the stored
                    // challenge keeps its old value.
                    m_ServiceChallengeCode = ParseInt32(valueString).Value;
                    break;
                case "Service.Code":
                    // Maps to a flag: "7" gives 1, while "0", "-3" or unparsable text give 0.
                    if ((ParseInt32(valueString).HasValue) && (ParseInt32(valueString) > 0))
                    {
                        m_prop_serviceCode.Update(1);
                    }
                    else
                    {
                        m_prop_serviceCode.Update(0);
                    }
                    break;
                case "StrayLightCorrection":
                    Parse_StrayLightCorrection(valueString); break;
                case "System.Status":
                    Parse_System_Status(valueString); break;
                case "US":
                    if (valueString != "OK")
                    {
                        throw new FormatException();
                    }
                    break;
                case "Range3D": Parse_Range3D(valueString); break;
                case "Reference": Parse_Reference(valueString); break;
                case "Reference.BandWidth": Parse_Reference_BandWidth(valueString); break;
                case "ResponseTime": Parse_ResponseTime(valueString); break;
                case "Service": Parse_Service(valueString); break;

                case "Shutter": Parse_Shutter(valueString); break;
                case "Temp.Adc": Parse_Temp_Adc(valueString); break;
                case "Temp.Ambient": Parse_Temp_Ambient(valueString); break;
                case "Temp.AutoDiff": Parse_Temp_AutoDiff(valueString); break;
                case "Temp.AutoTarget": Parse_Temp_AutoTarget(valueString); break;
                case "Temp.Lamp_Control": Parse_Temp_Lamp_Control(valueString); break;
                case "Temp.Lamphouse": Parse_Temp_Lamphouse(valueString); break;
                case "Temp.Supply": Parse_Temp_Supply(valueString); break;
                case "Temp.System": Parse_Temp_System(valueString); break;
                case "Temp.System_Control": Parse_Temp_System_Control(valueString); break;
                case "Temp.SysTarget": Parse_Temp_SysTarget(valueString); break;
                case "Temp.Target": Parse_Temp_Target(valueString); break;
                case "Timer.Cell_UV": Parse_Timer_Cell_UV(valueString); break;
                case "Timer.Cell_VIS": Parse_Timer_Cell_VIS(valueString); break;
                case "Timer.Optics_UV": Parse_Timer_Optics_UV(valueString); break;
                case "Timer.Optics_VIS": Parse_Timer_Optics_VIS(valueString); break;
                case "Timer.Standby": Parse_Timer_Standby(valueString); break;
                case "Timer.System": Parse_Timer_System(valueString); break;
                case "Timer.UV": Parse_Timer_UV(valueString); break;
                case "Timer.VIS": Parse_Timer_VIS(valueString); break;

                case "UVLamp": Parse_UVLamp(valueString); break;
                case "UVLamp.AutoOn": Parse_UVLamp_AutoOn(valueString); break;
                case "UVLamp.Ignition": Parse_UVLamp_Ignition(valueString); break;
                case "UVLamp.Intensity": Parse_UVLamp_Intensity(valueString); break;
                case "UVLamp.LampChange": Parse_UVLamp_LampChange(valueString); break;
                case "UVLamp.TimerLimits":
                    Parse_UVLamp_TimerLimits(valueString); break;
                case "UVOpVolt":
                    Parse_UVOpVolt(valueString); break;

                case "VISLamp": Parse_VISLamp(valueString); break;
                case "VISLamp.AutoOn":
                    Parse_VISLamp_AutoOn(valueString); break;
                case "VISLamp.Ignition":
                    Parse_VISLamp_Ignition(valueString); break;
                case "VISLamp.Intensity":
                    Parse_VISLamp_Intensity(valueString); break;
                case "VISLamp.LampChange":
                    Parse_VISLamp_LampChange(valueString); break;
                case "VISLamp.TimerLimits":
                    Parse_VISLamp_TimerLimits(valueString); break;

                case "Validate.External": Parse_Validate_External(valueString); break;
                case "Validate": Parse_Validate(valueString); break;
                case "Wavelength": Parse_Wavelength(valueString); break;
                case "Wavelength.BandWidth": Parse_Wavelength_BandWidth(valueString); break;
                case "Wavelengths.Holmium": Parse_Wavelengths_Holmium(valueString); break;
                case "Validate.Result": Parse_Validate_Result(valueString); break;

                case "Wavelengths.HolmiumDefault":
                    Parse_Wavelengths_HolmiumDefault(valueString); break;
                case "Wavelengths.HolmiumWideCorrection":
                    Parse_Wavelengths_HolmiumWideCorrection(valueString); break;

                case "OneWire.Rescan":
                    Parse_OneWire_Rescan(valueString); break;
                case "OneWire.CompareChain":
                    Parse_OneWire_CompareChain(valueString); break;

                // Accepted without action, like the other bare cases.
                case "sbrk.free":	// some micro internal sequence
                    break;

                default:
                    // Any ID starting with "Debug." is silently ignored; every other unrecognised
                    // ID throws, so new device properties show up as unknown-reply audits until a
                    // case is added.
                    if (propertyID.StartsWith("Debug."))
                    {
                        return;  //ignore debug responses
                    }

                    throw new FormatException();
            }
        }

        /// <summary>
        /// Used only for '!' replies. It records the parsed text and code in ErrorText and
        /// ErrorCode, writes an audit entry, and forces the acquisition state to Stopped for failed
        /// Run or Stop. It returns the code, which may be null, so the caller can branch on it.
        /// </summary>
        internal int? ParseError(string response, string propertyID)
        {
            int? code;
            string message;
            AuditLevel level;

            // A reply the error parser cannot read throws FormatException, so
            // ParseAlphaPropertyUpdate skips its flag resets and CalculateReady for that reply.
            if (ParseErrorMessage.ParseMessage(response, Resources.ResourceManager, out code, out message, out level))
            {
                bool exceptionHandled = false;

                if (code.HasValue)
                {
                    ErrorText = message;
                    ErrorCode = code.Value;

                    // Write protection on an Info.* record does not produce the usual error entry.
                    // It is logged as a replaced part, and the matching parser gets a record with
                    // all fields empty, so the stored information is blanked instead of left
                    // stale.
                    if (code.Value == (int)DAD3000.ErrorCodes.Service_MemoryWriteProtected)
                    {
                        switch (propertyID)
                        {
                            case "Info.Adc":
                                Device.AuditMessage(AuditLevel.m_Information, Resources.Optics_replaced);
                                exceptionHandled = true;
                                // Placeholder with five empty fields, two of them quoted strings,
                                // in the comma layout Parse_Info_Adc is given.
                                Parse_Info_Adc("\"\",,\"\",,");
                                break;

                            case "Info.FlowCell":
                                Device.AuditMessage(AuditLevel.m_Information, Resources.Flow_cell_replaced);
                                exceptionHandled = true;
                                // Twelve empty fields: four quoted strings followed by eight
                                // unquoted ones.
                                Parse_Info_FlowCell("\"\",\"\",\"\",\"\",,,,,,,,");
                                break;

                            case "Info.UVLamp":
                                Device.AuditMessage(AuditLevel.m_Information, Resources.UV_lamp_replaced);
                                exceptionHandled = true;
                                // Eight empty fields: three quoted strings followed by five
                                // unquoted ones; the VIS lamp uses the same layout.
                                Parse_Info_UVLamp("\"\",\"\",\"\",,,,,");
                                break;

                            case "Info.VISLamp":
                                Device.AuditMessage(AuditLevel.m_Information, Resources.VIS_lamp_replaced);
                                exceptionHandled = true;
                                Parse_Info_VISLamp("\"\",\"\",\"\",,,,,");
                                break;
                        }
                    }
                }

                // Every error other than the handled write-protection cases is audited at the
                // level the parser returned, with the property ID appended; message "X" for
                // AutoZero becomes "X [AutoZero]".
                if (!exceptionHandled)
                {
                    string resultmessage = string.Format(CultureInfo.CurrentCulture, "{0} [{1}]", message, propertyID);
                    Device.AuditMessage(level, resultmessage);
                }

                // A failed Run or Stop leaves acquisition marked Stopped, whatever the code was.
                if (propertyID == "Run")
                {
                    m_prop_acqState.Update((int)AcquisitionStates.Stopped);
                }
                if (propertyID == "Stop")
                {
                    m_prop_acqState.Update((int)AcquisitionStates.Stopped);
                }
            }
            else
            {
                throw new FormatException();
            }

            // Returned even when null; only Diagnostic.Run and Firmware callers insist on a value.
            return code;
        }

        /// <summary>
        /// Expects exactly ThreeDSetting.Count comma-separated fields in enum order. With no 3D
        /// field object the reply is only checked for its count. Each wavelength arrives as an
        /// integer and is divided by WvlToNm; any unparsable field throws InvalidOperationException
        /// through .Value.
        /// </summary>
        internal void Parse_3DField(string response)
        {
            string[] splitstring = response.Split(new char[] { ',' });

            if (splitstring.GetLength(0) != (int)Driver.ThreeDSetting.Count)
            {
                throw new FormatException();
            }

            if (Driver.ThreeDField() != null)
            {
                Double wvl_min = (ParseInt32(splitstring[(int)Driver.ThreeDSetting.MinWvl]) / WvlToNm).Value;
                Double wvl_max = (ParseInt32(splitstring[(int)Driver.ThreeDSetting.MaxWvl]) / WvlToNm).Value;
                Double wvl_ref = 0.0;
                // A reference of "off" or "*" is stored as 0.0 instead of being parsed.
                if (splitstring[(int)Driver.ThreeDSetting.Reference] != "off" && splitstring[(int)Driver.ThreeDSetting.Reference] != "*")
                {
                    wvl_ref = (ParseInt32(splitstring[(int)Driver.ThreeDSetting.Reference]) / WvlToNm).Value;
                }
                Double wvl_refb = (ParseInt32(splitstring[(int)Driver.ThreeDSetting.ReferenceBW]) / WvlToNm).Value;
                Double wvl_bunchw = (ParseInt32(splitstring[(int)Driver.ThreeDSetting.BunhcWidth]) / WvlToNm).Value;

                // If running, the change of these setups will stop acquisition
                if (Driver.isAcqRunning())
                {
                    if (Driver.ThreeDField().MinimumWavelength != wvl_min
                        || Driver.ThreeDField().MaximumWavelength != wvl_max
                        || Driver.ThreeDField().ReferenceWavelength != wvl_ref
                        || Driver.ThreeDField().ReferenceBandwidth != wvl_refb
                        || Driver.ThreeDField().BunchWidth != wvl_bunchw)
                    {
                        // The 3D field's acquisition state is compared against this value, so only
                        // a state of 2 triggers the stop.
                        const int acquisitionRunning = 2;

                        // Stop acquisition only if it's running (but not if wavelength calibration is running.
                        if (((ISpectralChannel)Driver.ThreeDField().Device).AcquisitionStateProperty.Value == acquisitionRunning)
                        {
                            // The audit message lists the new values; NoMoreData then ends data
                            // delivery for the run.
                            string tMsg = string.Format(Resources.Cannot_change_parameters_while_acq, wvl_min, wvl_max, wvl_ref, wvl_refb, wvl_bunchw);
                            Driver.Main.Device.AuditMessage(AuditLevel.m_Error, tMsg);
                            Driver.NoMoreData();
                        }
                    }
                }

                // The new settings are stored in every case, including after the acquisition was
                // just stopped.
                Driver.ThreeDField().MinimumWavelength = wvl_min;
                Driver.ThreeDField().MaximumWavelength = wvl_max;
                Driver.ThreeDField().ReferenceWavelength = wvl_ref;
                Driver.ThreeDField().ReferenceBandwidth = wvl_refb;
                Driver.ThreeDField().BunchWidth = wvl_bunchw;
            }
        }

        /// <summary>
        /// "." reports the test as still running and "OK" as finished. CalculateReady is recomputed
        /// after either one; anything else throws before it runs.
        /// </summary>
        internal void Parse_ADCTest(string response)
        {
            switch (response)
            {
                case "OK":
                    m_ADCTestInProgress = false;
                    break;
                case ".":
                    m_ADCTestInProgress = true;
                    break;
                default:
                    throw new FormatException();
            }

            CalculateReady();
        }

        /// <summary>
        /// An unparsable value is stored as null.
        /// </summary>
        internal void Parse_Alarm(string newValue)
        {
            int? val = ParseInt32(newValue);

            m_prop_Alarm.Update(val);
        }

        /// <summary>
        /// Only the field count is checked; the four values are not stored.
        /// </summary>
        internal void Parse_ADCFunc(string response)
        {
            string[] splitstring = response.Split(',');

            if (splitstring.GetLength(0) != 4)
            {
                throw new FormatException();
            }

            // Nothing to do
        }

        internal void Parse_ADCMode(string newValue)
        {
            int? val = ParseInt32(newValue);

            m_prop_ADCMode.Update(val);
        }

        internal void Parse_AutoTarget_InitPWM(string newValue)
        {
            int? val = ParseInt32(newValue);
            // Lifted nullable division: an unparsable value stays null, and a number is divided by
            // WvlToNm before storing.
            m_prop_AutoTarget_InitPWM.Update((val / WvlToNm));
        }

        /// <summary>
        /// Same progress protocol as Parse_ADCTest: "." sets the flag, "OK" clears it, and
        /// readiness is recomputed.
        /// </summary>
        internal void Parse_AutoZero(string response)
        {
            switch (response)
            {
                case ".":
                    m_AutoZeroInProgress = true;
                    break;
                case "OK":
                    m_AutoZeroInProgress = false;
                    break;
                default:
                    throw new FormatException();
            }
            CalculateReady();
        }

        /// <summary>
        /// The trimmed text is not stored anywhere. A null value throws NullReferenceException,
        /// which is audited as an unknown reply.
        /// </summary>
        internal void Parse_BLDVersion(string newValue)
        {
            newValue = newValue.Trim(new char[] { '"' });
        }

        /// <summary>
        /// "." is a progress marker and changes nothing. On "OK" the warning is shown unless
        /// suppression was requested. The suppression is then reset, so it covers only one
        /// confirmation, and the device is marked as up and running.
        /// </summary>
        internal void Parse_Bootloader(string response)
        {
            if (response == ".")
            {
                return;
            }
            if (response != "OK")
            {
                throw new FormatException();
            }
            if (!m_suppressBootloaderMessage)
            {
                Device.AuditMessage(AuditLevel.m_Warning, Resources.bootloader_is_running);
            }
            m_suppressBootloaderMessage = false;
            m_isUpAndRunning = true;
        }

        /// <summary>
        /// "." keeps the calibration flag as it is while the device works; "OK" clears it.
        /// m_ResetInProgress is left untouched here, unlike in the error path.
        /// </summary>
        internal void Parse_Calibrate_External(string response)
        {
            switch (response)
            {
                case ".":
                    //                    Do Nothing - we're waiting
                    break;
                case "OK":
                    m_WavelengthCalibrationInProgress = false;
                    break;
                default:
                    throw new FormatException();
            }
            CalculateReady();
        }

        /// <summary>
        /// Same protocol as Parse_Calibrate_External, for the full calibration command.
        /// </summary>
        internal void Parse_Calibrate_Full(string response)
        {
            switch (response)
            {
                case ".":
                    //                    Do Nothing - we're waiting
                    break;
                case "OK":
                    m_WavelengthCalibrationInProgress = false;
                    break;
                default:
                    throw new FormatException();
            }
            CalculateReady();
        }

        /// <summary>
        /// Same protocol as the other calibrate replies, sharing m_WavelengthCalibrationInProgress.
        /// </summary>
        internal void Parse_Calibrate(string response)
        {
            switch (response)
            {
                case ".":
                    //                    Do Nothing - we're waiting
                    break;
                case "OK":
                    m_WavelengthCalibrationInProgress = false;
                    break;
                default:
                    throw new FormatException();
            }
            CalculateReady();
        }

        /// <summary>
        /// Four fields are required, but only the three indexed by CalculationParameter are read.
        /// </summary>
        internal void Parse_Calibration(string response)
        {
            string[] splitstring = response.Split(new char[] { ',' });

            if (splitstring.GetLength(0) != 4)
            {
                throw new FormatException();
            }

            // Convert values from ppm to nm unit:
            m_prop_CalibrationParam0.Update((ParseInt32(splitstring[(int)Driver.CalibrationParameter.Param0]) / 1000000.0));
            m_prop_CalibrationParam1.Update((ParseInt32(splitstring[(int)Driver.CalibrationParameter.Param1]) / 1000000.0));
            m_prop_CalibrationParam2.Update((ParseInt32(splitstring[(int)Driver.CalibrationParameter.Param2]) / 1000000.0));

            // Uses the stored property values, so any unparsable parameter makes .Value throw
            // here, before the driver is updated. The third coefficient is divided by a further
            // 10000: a raw 20000 becomes 0.02 and is passed as 0.000002.
            Driver.SetNewCoefficients(m_prop_CalibrationParam0.Value.Value, m_prop_CalibrationParam1.Value.Value, m_prop_CalibrationParam2.Value.Value / 10000);
        }

        // Parse Factory alternate calibration as done in :Parse_Calibration;
        internal void Parse_Calibration_Alt_Factory(string response)
        {
            // Three fields are required, and they are scaled by 1,000,000 as in Parse_Calibration.
            // These values are only stored and are not passed to SetNewCoefficients.
            string[] splitstring = response.Split(new char[] { ',' });

            if (splitstring.GetLength(0) != 3)
            {
                throw new FormatException();
            }

            m_prop_CalibrationParam0_Alt_Factory.Update((ParseInt32(splitstring[(int)Driver.AlternateFactoryCalibrationParameter.Param0]) / 1000000.0));
            m_prop_CalibrationParam1_Alt_Factory.Update((ParseInt32(splitstring[(int)Driver.AlternateFactoryCalibrationParameter.Param1]) / 1000000.0));
            m_prop_CalibrationParam2_Alt_Factory.Update((ParseInt32(splitstring[(int)Driver.AlternateFactoryCalibrationParameter.Param2]) / 1000000.0));
        }
    }
}
