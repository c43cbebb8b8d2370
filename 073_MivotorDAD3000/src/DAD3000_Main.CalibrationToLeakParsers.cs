/*
 * Turns the instrument's text replies into stored property values, audit messages, diagnostic
 * settings and progress flags. Each Parse_ method takes one reply, splits it on commas, checks the
 * field count and value ranges, and throws FormatException when the reply does not fit; otherwise
 * it updates an m_prop_ property or a Driver.Diagnostics setting. Replies that report progress
 * send "." while a job runs and "OK" when it ends; these set or clear an in-progress flag and then
 * call CalculateReady so readiness is recomputed. Parse_Firmware marks the device as up and queues
 * commands that set the instrument's clock and time zone.
 */
using System;
using System.IO;
using System.Timers;
using System.Reflection;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Mivotor.Torrerix;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.Controls;
using Mivotor.HardwareServices.CmHelpers;
using Mivotor.DAD3000.Properties;
namespace Mivotor.DAD3000
{
    //*****************************************************************************
    // DAD3000 MAIN
    //*****************************************************************************
    internal partial class DAD3000_Main {
        /// <summary>
        /// Needs exactly three fields, each an integer scaled by one million, so "0,300000,-297000"
        /// stores 0, 0.3 and -0.297. If ParseInt32 returns null, the lifted division gives null,
        /// and Update receives null instead of an exception being raised.
        /// </summary>
        internal void Parse_Calibration_Factory(string response) {
            // See DAD naming convention document for description of this response
            // "response" looks something like this: "0,300000,-297000"

            string[] t = response.Split(',');
            if (t.GetLength(0) != 3)
                throw new System.FormatException();
            m_prop_CalibrationParam0_Factory.Update(ParseInt32(t[0]) / (double)1e6);
            m_prop_CalibrationParam1_Factory.Update(ParseInt32(t[1]) / (double)1e6);
            m_prop_CalibrationParam2_Factory.Update(ParseInt32(t[2]) / (double)1e6);
        }

        /// <summary>
        /// Needs exactly four fields but stores only the first three; the fourth is checked only by
        /// the count. With the sample reply, "-29000" becomes -0.029 and "390000" becomes 0.39.
        /// </summary>
        internal void Parse_Calibration_Narrow_Slit(string response) {
            // See DAD naming convention document for description of this response
            // "response" looks something like this: "-29000,390000,-360000,1000000"

            string[] t = response.Split(',');
            if (t.GetLength(0) != 4)
                throw new System.FormatException();
            m_prop_CalibrationParam0_Narrow_Slit.Update(ParseInt32(t[0]) / (double)1e6);
            m_prop_CalibrationParam1_Narrow_Slit.Update(ParseInt32(t[1]) / (double)1e6);
            m_prop_CalibrationParam2_Narrow_Slit.Update(ParseInt32(t[2]) / (double)1e6);
        }

        /// <summary>
        /// Same layout as the narrow-slit reply. With the sample, "-54000" becomes -0.054 and
        /// "260000" becomes 0.26; the fourth field is not stored.
        /// </summary>
        internal void Parse_Calibration_Wide_Slit(string response) {
            // See DAD naming convention document for description of this response
            // "response" looks something like this: "-54000,260000,-360000,1000000";

            string[] t = response.Split(',');
            if (t.GetLength(0) != 4)
                throw new System.FormatException();
            m_prop_CalibrationParam0_Wide_Slit.Update(ParseInt32(t[0]) / (double)1e6);
            m_prop_CalibrationParam1_Wide_Slit.Update(ParseInt32(t[1]) / (double)1e6);
            m_prop_CalibrationParam2_Wide_Slit.Update(ParseInt32(t[2]) / (double)1e6);
        }

        internal void Parse_Cell_ChangeCount(string response) {
            // A lone "*" stores null, meaning no count. Any other text goes through ParseInt32,
            // which may also yield null.
            if (response == "*")
                m_prop_CellChangeCount.Update(null);
            else
                m_prop_CellChangeCount.Update(ParseInt32(response));
        }

        internal void Parse_Channels_Intensity(string response) {
            // See DAD naming convention document for description of this response
            // "response" looks something like this: "690620,637252,603760,618252,615060,644368,648460,749196"

            string[] t = response.Split(',');
            // At least eight values are needed, and fields past the eighth are ignored. Each
            // channel is updated before LogValue runs, so the value just stored is the current one
            // when it is logged.
            if (t.GetLength(0) < 8)
                throw new System.FormatException();
            m_prop_ChannelIntensity1.Update(ParseInt32(t[0]));
            m_prop_ChannelIntensity1.LogValue();
            m_prop_ChannelIntensity2.Update(ParseInt32(t[1]));
            m_prop_ChannelIntensity2.LogValue();
            m_prop_ChannelIntensity3.Update(ParseInt32(t[2]));
            m_prop_ChannelIntensity3.LogValue();
            m_prop_ChannelIntensity4.Update(ParseInt32(t[3]));
            m_prop_ChannelIntensity4.LogValue();
            m_prop_ChannelIntensity5.Update(ParseInt32(t[4]));
            m_prop_ChannelIntensity5.LogValue();
            m_prop_ChannelIntensity6.Update(ParseInt32(t[5]));
            m_prop_ChannelIntensity6.LogValue();
            m_prop_ChannelIntensity7.Update(ParseInt32(t[6]));
            m_prop_ChannelIntensity7.LogValue();
            m_prop_ChannelIntensity8.Update(ParseInt32(t[7]));
            m_prop_ChannelIntensity8.LogValue();

            // IT is NOT necessary to update the time, it only needs to be logged
        }

        internal void Parse_Clock(string newValue) {

            string unixTime = TimeStampAsIsoDateTime(ParseInt64(newValue));
        }


        internal void Parse_Clock_TimeZone(string newValue) {

            int? timeZone = ParseInt32(newValue);
        }

        internal void Parse_DAC_Available(string response) {

            // The value works as two flags, as the case comments say: 1 means DAC 1, 2 means DAC 2
            // and 3 means both. Each case compares what is available with the single
            // board-configured setting. When a board is configured, a "configured" warning is
            // raised for each missing DAC; when none is configured, a "not configured" warning is
            // raised for each DAC that is present. Null and values outside 0 to 3 raise nothing.
            int? DAC = ParseInt32(response);
            if (DAC != null) {
                switch (DAC) {
                    case 0:
                        // DAC not available
                        if (Driver.Cfg.IsDACBoardConfigured()) {
                            Device.AuditMessage(AuditLevel.Warning, Resources.DAC_1_configured);
                            Device.AuditMessage(AuditLevel.Warning, Resources.DAC_2_configured);
                        }
                        break;
                    case 1:
                        // DAC 1 available only
                        if (Driver.Cfg.IsDACBoardConfigured()) {
                            Device.AuditMessage(AuditLevel.Warning, Resources.DAC_2_configured);
                        }
                        if (!Driver.Cfg.IsDACBoardConfigured()) {
                            Device.AuditMessage(AuditLevel.Warning, Resources.DAC_1_not_configured);
                        }
                        break;
                    case 2:
                        // DAC 2 available only
                        if (Driver.Cfg.IsDACBoardConfigured()) {
                            Device.AuditMessage(AuditLevel.Warning, Resources.DAC_1_configured);
                        }
                        if (!Driver.Cfg.IsDACBoardConfigured()) {
                            Device.AuditMessage(AuditLevel.Warning, Resources.DAC_2_not_configured);
                        }
                            break;
                    case 3:
                        // DAC 1 and 2 Available
                        if (!Driver.Cfg.IsDACBoardConfigured()) {
                            Device.AuditMessage(AuditLevel.Warning, Resources.DAC_1_not_configured);
                            Device.AuditMessage(AuditLevel.Warning, Resources.DAC_2_not_configured);
                        }
                        break;

                 } // End switch
            }
        } // End Parse_DAC_Available

        internal void Parse_DACOffset(string response) {
            // Expects "A,B". A reply without a comma makes t[1] throw IndexOutOfRangeException
            // rather than FormatException. The same holds for the range and resolution replies
            // below.
            string[] t = response.Split(',');
            Parse_DacOffsetA(t[0]);
            Parse_DacOffsetB(t[1]);
        }

        internal void Parse_DACRange(string response) {
            string[] t = response.Split(',');
            Parse_DacRangeA(t[0]);
            Parse_DacRangeB(t[1]);
        }

        internal void Parse_DACResolution(string response) {
            string[] t = response.Split(',');
            Parse_DacResolutionA(t[0]);
            Parse_DacResolutionB(t[1]);
        }

        internal void Parse_DarkCurrent(string response) {
            // "." means dark-current determination is running. "OK" ends it and restores the
            // previous acquisition state. Any other reply throws before CalculateReady runs, so
            // readiness is left unchanged.
            if (response == ".")
                m_DarkCurrentDeterminationInProgress = true;
            else if (response == "OK") {
                m_DarkCurrentDeterminationInProgress = false;
                RestoreLastAcqOn();
            }
            else
                throw new System.FormatException();
            CalculateReady();
        }

        internal void Parse_DataRate(string newValue) {
            int vn;
            int? v = ParseInt32(newValue);
            if (v == null)
                throw new System.FormatException();
            vn = (int)v;
            // Accepts 0 to 200 inclusive. Null and out-of-range values both throw, and
            // m_prop_DataRate is left unchanged.
            if (vn < 0 || vn > 200)  // not too precise problem only observed so far at 200
                throw new System.FormatException();
            m_prop_DataRate.Update(v);
        }

        internal void Parse_DataScale(string newValue) {
            int vn;
            int? v = ParseInt32(newValue);
            if (v == null)
                throw new System.FormatException();
            else vn = (int)v;
            // Accepts 1 to 65535 inclusive, the range of an unsigned 16-bit value. Zero is
            // rejected.
            if (vn < 1 || vn > 65535)
                throw new System.FormatException();
            m_prop_DataScale.Update(v);
        }

        private void Parse_DiagnosticLampWait(string newValue) {
            int vn;
            int? v = ParseInt32(newValue);
            if (v == null)
                throw new System.FormatException();
            else vn = (int)v;
            // The upper bound is MAX_DIAG_LAMPWAIT, inclusive. Only a value that passes both
            // checks reaches Driver.Diagnostics.LampWait.
            if (vn < 0 || vn > MAX_DIAG_LAMPWAIT)
                throw new System.FormatException();
            Driver.Diagnostics.LampWait = vn;
        }

        private void Parse_DiagnosticResult(string resultValue) {
            // Layout: mode, time, zero or more test results, then a status of 0 or 1 as the last
            // field. For example, "5,120,a,b,1" gives status 1, and testResults holds the
            // values.Length - 3 = 2 entries "a" and "b", copied from index 2.
            int MinArrayLength = 3;
            string[] values = resultValue.Split(',');
            if (values.Length < MinArrayLength)
                throw new System.FormatException();

            int status = System.Int32.Parse(values[values.Length - 1], System.Globalization.CultureInfo.InvariantCulture);
            // A last field outside 0 to 1 is taken as a trailing serial number. In that case the
            // second-to-last field must be a status of 0, and MinArrayLength grows to 4 so the
            // serial is left out of testResults. For example, "5,120,a,b,0,1234" gives status 0
            // and the results "a" and "b". Int32.Parse throws FormatException on non-numeric text
            // and OverflowException on values too large for an int.
            if (status < 0 || status > 1) {
                //Diagnostic modes FormatLlimitCheck, WlBarcodeVerify and CompleteX contain an additional result value for serial number
                status = System.Int32.Parse(values[values.Length - 2], System.Globalization.CultureInfo.InvariantCulture);
                if (status == 0)
                    MinArrayLength = 4; //SerialNumber is part of the return string
                else
                    throw new System.FormatException();
            }
            // The mode number is cast to the enum without a range check, so an unknown number
            // passes through as an undefined enum value.
            DAD3000_Diagnostics.DiagnosticModes mode = (DAD3000_Diagnostics.DiagnosticModes)System.Int32.Parse(values[0], System.Globalization.CultureInfo.InvariantCulture);
            int time = System.Int32.Parse(values[1], System.Globalization.CultureInfo.InvariantCulture);

            string[] testResults = null;
            if (values.Length > MinArrayLength) {
                testResults = new string[values.Length - MinArrayLength];
                for (int i = 0; i < (values.Length - MinArrayLength); i++)
                    testResults[i] = values[i + 2];
            }
            Driver.Diagnostics.SetTestResult(mode, time, status, testResults);
        }

        private void Parse_DiagnosticMode(string newValue) {
            int? mode = ParseInt32(newValue);
            // A reply that cannot be parsed is ignored and leaves the current mode in place, where
            // most other parsers here throw.
            if (mode == null)
                return;
            Driver.Diagnostics.DiagnosticMode = (DAD3000_Diagnostics.DiagnosticModes)mode;
        }

        private void Parse_DiagnosticRun(string response) {
            // "." marks the test as running. On "OK", a pending scan's spectrum is written and its
            // flag cleared before the test is ended with Success, so the spectrum is written
            // before the test is reported finished.
            if (response == ".")
                Driver.Diagnostics.CurrentTestStage = DAD3000_Diagnostics.TestStages.Running;
            else if (response == "OK") {
                if (m_ScanInProgress) {
                    WriteSpectrum();
                    m_ScanInProgress = false;
                }
                Driver.Diagnostics.EndDiagnosticTest(DAD3000_Diagnostics.TestResults.Success);
            }
            else
                throw new System.FormatException();
            CalculateReady();
        }

        private void Parse_DiagnosticDarkLimits(string newValues) {
            string[] values = newValues.Split(',');
            // Exactly three integers in the order min, max, channel. Any missing or unparsable
            // value throws before SetDarkLimits is called.
            if (values.Length != 3)
                throw new System.FormatException();

            int? min = ParseInt32(values[0]);
            if (min == null)
                throw new System.FormatException();
            int? max = ParseInt32(values[1]);
            if (max == null)
                throw new System.FormatException();
            int? channel = ParseInt32(values[2]);
            if (channel == null)
                throw new System.FormatException();

            Driver.Diagnostics.SetDarkLimits(min.Value, max.Value, channel.Value);
        } // end Parse_DiagnosticDarkLimits


        private void Parse_DiagnosticStrayLimits(string newValues) {
            string[] values = newValues.Split(',');
            // Exactly two integers, min then max. Both must parse before SetStrayLimits is called.
            if (values.Length != 2)
                throw new System.FormatException();
            int? min = ParseInt32(values[0]);
            if (min == null)
                throw new System.FormatException();
            int? max = ParseInt32(values[1]);
            if (max == null)
                throw new System.FormatException();

            Driver.Diagnostics.SetStrayLimits(min.Value, max.Value);

        } // end Parse_DiagnosticStrayLimits


        private void Parse_DiagnosticIntensityLimits(int wavelength, string newValues) {
            string[] values = newValues.Split(',');
            // The reply order is min, max, channel. The call passes wavelength, min, channel, max,
            // so channel comes before max in the argument list.
            if (values.Length != 3)
                throw new System.FormatException();
            int? min = ParseInt32(values[0]);
            if (min == null)
                throw new System.FormatException();
            int? max = ParseInt32(values[1]);
            if (max == null)
                throw new System.FormatException();
            int? channel = ParseInt32(values[2]);
            if (channel == null)
                throw new System.FormatException();

            Driver.Diagnostics.SetIntensityLimits(wavelength, min.Value, channel.Value, max.Value);

        } // end Parse_DiagnosticIntensityLimits

        private void Parse_DiagnosticWlAccuracy(string newValues) {
            string[] values = newValues.Split(',');
            if (values.Length != 2)
                throw new System.FormatException();
            int? hTolerance = ParseInt32(values[0]);
            if (hTolerance == null)
                throw new System.FormatException();
            int? hTransition = ParseInt32(values[1]);
            if (hTransition == null)
                throw new System.FormatException();

            // Both values arrive as integers. The tolerance is divided by WvlToNm and the
            // transition height by HolmToNm, so each is converted with its own factor.
            double allowed = ((double)hTolerance.Value) / WvlToNm;
            double height = ((double)hTransition.Value) / HolmToNm;
            Driver.Diagnostics.SetWavelengthAccuracy(allowed, height);
        }


        private void Parse_DiagnosticHoLimits(string newValues) {
            string[] values = newValues.Split(',');
            if (values.Length != 2)
                throw new System.FormatException();
            int? hMin = ParseInt32(values[0]);
            if (hMin == null)
                throw new System.FormatException();
            int? hMax = ParseInt32(values[1]);
            if (hMax == null)
                throw new System.FormatException();

            // Both limits use the same WvlToNm factor as the tolerance in
            // Parse_DiagnosticWlAccuracy.
            double min = ((double)hMin.Value) / WvlToNm;
            double max = ((double)hMax.Value) / WvlToNm;

            Driver.Diagnostics.SetHoValidationLimits(min, max);

        }

        internal void Parse_Demo(string newValue) {
            int v;
            int? p = ParseInt32(newValue);
            if (p == null)
                throw new System.FormatException();
            v = (int)p;
            // Only checks that the value is 0 or 1; nothing is stored.
            if (v < 0 || v > 1)
                throw new System.FormatException();
            // 0 -> Not Demo Instrument Board
            // 1 -> Demo Instrument Board connected to controller PC
        }

        internal void Parse_Door(string newValue) {
            // The old value is read before Update so that a change of state can be detected. Only
            // 1 to 0 (closed, Normal) and 0 to 1 (opened, Warning) are audited. A first report,
            // when the old value is null, or a repeated value produces no message.
            int? oldState = m_prop_Door.Value;


            m_prop_Door.Update(ParseInt32(newValue));

            if (oldState == 1 && m_prop_Door.Value == 0) {
                Device.AuditMessage(AuditLevel.Normal, Resources.Door_closed);
            }
            if (oldState == 0 && m_prop_Door.Value == 1) {
                Device.AuditMessage(AuditLevel.Warning, Resources.Door_opened);
            }
        }

        internal void Parse_ErrorLog(string response) {
            // See DAD naming convention document for description of this response
            // "response" looks something like this: "log,55709,0,0,0,0,0,553,0,161,161,ACTUATOR CAL CW ERROR,0,0,0";

            string[] t = response.Split(',');

            string FaultCode = "";
            string Module = "";
            string Reference = "";
            string UnixTime = "";
            string TimeStapStr = "";
            string AnalysisData = "";

            // Field positions in the sample "log,55709,0,0,0,0,0,553,0,161,…": Module is 55709,
            // Reference is t[2] = 0, the time is t[3] = 0, the UTC flag is t[4] and the analysis
            // data is t[6]. A reply with fewer than ten fields throws IndexOutOfRangeException at
            // t[9].
            Module = t[1];
            Reference = t[2];
            UnixTime = t[3];
            AnalysisData = t[6];

            // Check for UTC flag
            string timeStamp = "";
            // A flag of "0" keeps the raw time text, "1" converts the number to an ISO date-time,
            // and any other flag is reported in the text itself, so an unknown flag does not stop
            // the message.
            if (t[4] == "0") {
                timeStamp = UnixTime;

            } else if (t[4] == "1") {
                timeStamp = TimeStampAsIsoDateTime(ParseInt64(UnixTime));
            } else {
                timeStamp = "Unknown UTC flag: " + t[4];
            }

            // The fault code t[9] (161 in the sample) selects the resource "errCode161". If no
            // such resource exists, the quoted text at index NOF_DEBUG_CHANNELS is used, with its
            // quotes removed.
            int? iFaultCode = ParseInt32(t[9]);
            string errMessage = Resources.ResourceManager.GetString("errCode" + iFaultCode.ToString(), Resources.Culture);
            if (errMessage == null) {
                errMessage = t[NOF_DEBUG_CHANNELS].Trim('\"');
            }


            StringBuilder errorString = new StringBuilder();

            errorString.Append("ErrorLog=!");

            // Rebuilds the reply from field 7 onward, with a comma after each field. For the
            // sample this gives "ErrorLog=!553,0,161,161,ACTUATOR CAL CW ERROR,0,0,0,". This
            // string is what ParseErrorMessage reads.
            for (int curEntry = 7; curEntry < t.GetLength(0); ++curEntry) {
                errorString.Append(t[curEntry]);
                errorString.Append(",");
            }
            string strippedErrorString = errorString.ToString();

            int? timeCode;
            string errCode;
            AuditLevel level;
            bool parseSuccess = ParseErrorMessage.ParseMessage(strippedErrorString, Resources.ResourceManager, out timeCode, out errCode, out level);
            // A successful parse replaces the resource or reply text with errCode. The timeCode
            // and level it returns are not used.
            if (parseSuccess) {

                errMessage = errCode;
            }



            // TimeStapStr is never assigned after its initial empty value, so that slot of the
            // format is always filled with an empty string.
            string AuditMessageString = string.Format(CultureInfo.CurrentCulture, Resources.timeStamp, timeStamp, Module, Reference, iFaultCode, TimeStapStr, AnalysisData, errMessage);

            Device.AuditMessage((AuditLevel)(-64), AuditMessageString);

        }

        internal void Parse_FPGAVersion(string newValue) {

            // Removes surrounding double quotes so the stored version is the bare text.
            newValue = newValue.Trim(new char[] { '\"' });

            m_prop_FPGAVersion.Update(newValue);
        }

        internal void Parse_Fan_Lamp_Init(string response) {
            string[] split_response;
            // Fan and Lamp Initialisation running
            split_response = response.Split(',');
            if (split_response[0] == ".")
                m_FanLampInitInProgress = true;
            else if (split_response[0] == "OK")
                m_FanLampInitInProgress = false;
            else
                throw new System.FormatException();

            CalculateReady();
        }

        internal void Parse_FWVersion(string newValue) {
            // Looks for *.hex files in the directory of the running assembly. Only files tagged
            // "DAD-3000" count, and the highest version among them becomes latestVersion. With no
            // match, latestVersion stays "0.00" and the integer stays 0.
            string driversPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

            string[] hexFilenames = Directory.GetFiles(driversPath, "*.hex");
            string latestVersion = "0.00";
            int intLatestVersion = 0;

            foreach (string hexFilename in hexFilenames) {
                if (Driver.Comm != null) {
                    string hexVersion = Driver.Comm.FirmwareVersionHexFile(hexFilename);
                    string hexProduct = Driver.Comm.FirmwareProductTag(hexFilename);
                    int intHexVersion = VersionStrToInt(hexVersion);

                    if (hexProduct == "DAD-3000" && intHexVersion > intLatestVersion) {
                        latestVersion = hexVersion;
                        intLatestVersion = intHexVersion;
                    }
                }
            }

            // Both versions are normalised the same way: quotes are stripped, one leading "0" is
            // removed and a trailing ".00" is removed. For example, "\"01.02.00\"" becomes "1.02".
            newValue = newValue.Trim(new char[] { '\"' });
            if (newValue.StartsWith("0")) {
                newValue = newValue.Remove(0, 1);
            }
            if (newValue.EndsWith(".00")) {
                newValue = newValue.Remove(newValue.Length - 3, 3);
            }
            if (latestVersion.StartsWith("0")) {
                latestVersion = latestVersion.Remove(0, 1);
            }
            if (latestVersion.EndsWith(".00")) {
                latestVersion = latestVersion.Remove(latestVersion.Length - 3, 3);
            }
            // We should perform firmware version checks only if emulation
            // is disabled or offline
            if (!Driver.Cfg.NeedsEmulator) {
                if (VersionStrToInt(newValue) < 300)  //must update
                {
                    string mustUpdateMessage = string.Format(CultureInfo.CurrentCulture, Resources.must_update_firmware, newValue, "00.00.03");

                    Device.AuditMessage(AuditLevel.Abort, mustUpdateMessage);
                } else if (VersionStrToInt(newValue) < intLatestVersion) //should update
                  {
                    string shouldUpdateMessage = string.Format(CultureInfo.CurrentCulture, Resources.should_update_firmware, newValue, latestVersion);

                    Device.AuditMessage(AuditLevel.Warning, shouldUpdateMessage);
                }
            }
            m_prop_FWVersion.Update(newValue);
        }

        internal void Parse_Fan_Lamp(string response) {
            string[] split_response;
            split_response = response.Split(',');
            // One or two fields: a value from 0 to 100, then an optional flag that must be exactly
            // "0" or "1". The reply is only validated, and nothing is stored.
            if (split_response.GetLength(0) != 1 && split_response.GetLength(0) != 2)  // received 2 or 1 parameter
                throw new System.FormatException();
            int? dummy1 = ParseInt32(split_response[0]);
            if (dummy1 == null)
                throw new System.FormatException();
            if ((int)dummy1 < 0 || (int)dummy1 > 100)  // RPM
                throw new System.FormatException();
            if (split_response.GetLength(0) > 1) {
                string dummy2 = split_response[1];
                if (dummy2 != "0" && dummy2 != "1")  // RAMPING
                    throw new System.FormatException();
            }
        }

        internal void Parse_Fan_Lamp_Control(string response) {
            string[] split_response;
            split_response = response.Split(',');
            if (split_response.GetLength(0) != 3)
                throw new System.FormatException();
            int? paramI;
            int? paramII;
            int? paramIII;
            paramI = ParseInt32(split_response[0]);
            paramII = ParseInt32(split_response[1]);
            paramIII = ParseInt32(split_response[2]);
            if (paramI == null)
                throw new System.FormatException();
            if (paramII == null)
                throw new System.FormatException();
            if (paramIII == null)
                throw new System.FormatException();
            int value1 = (int)paramI;
            int value2 = (int)paramII;
            int value3 = (int)paramIII;

            // Three integers with the inclusive limits 50000, 10000 and 10000. The reply is only
            // validated, and nothing is stored.
            if (value1 < 0 || value1 > 50000)
                throw new System.FormatException();
            if (value2 < 0 || value2 > 10000)
                throw new System.FormatException();
            if (value3 < 0 || value3 > 10000)
                throw new System.FormatException();
        }

        internal void Parse_Fan_Lamp_Desc(string response) {
            string[] split_response;
            split_response = response.Split(',');
            if (split_response.GetLength(0) != 3)
                throw new System.FormatException();
            int? dummy1;
            int? dummy2;
            int? dummy3;
            dummy1 = ParseInt32(split_response[0]);
            dummy2 = ParseInt32(split_response[1]);
            dummy3 = ParseInt32(split_response[2]);
            if (dummy1 == null)
                throw new System.FormatException();
            if (dummy2 == null)
                throw new System.FormatException();
            if (dummy3 == null)
                throw new System.FormatException();
            // Each of the three values must lie between 0 and 150 inclusive. A value outside that
            // range throws, and nothing is stored.
            if ((int)dummy1 < 0 || (int)dummy1 > 150) // top
                throw new System.FormatException();
            if ((int)dummy2 < 0 || (int)dummy2 > 150) // side
                throw new System.FormatException();
            if ((int)dummy3 < 0 || (int)dummy3 > 150) // back
                throw new System.FormatException();
        }

        internal void Parse_Fan_System(string response) {
            string[] split_response;
            split_response = response.Split(',');
            // Same checks as Parse_Fan_Lamp: one or two fields, a value from 0 to 100 and an
            // optional "0"/"1" flag. Nothing is stored.
            if (split_response.GetLength(0) != 1 && split_response.GetLength(0) != 2)  // received 2 or 1 parameter
                throw new System.FormatException();
            int? dummy1 = ParseInt32(split_response[0]);
            if (dummy1 == null)
                throw new System.FormatException();
            if ((int)dummy1 < 0 || (int)dummy1 > 100)  // RPM
                throw new System.FormatException();
            if (split_response.GetLength(0) > 1) {
                string dummy2 = split_response[1];
                if (dummy2 != "0" && dummy2 != "1")  // RAMPING
                    throw new System.FormatException();
            }
        }

        internal void Parse_Fan_System_Desc(string response) {
            string[] split_response;
            split_response = response.Split(',');
            if (split_response.GetLength(0) != 3)
                throw new System.FormatException();
            int? dummy1;
            int? dummy2;
            int? dummy3;
            dummy1 = ParseInt32(split_response[0]);
            dummy2 = ParseInt32(split_response[1]);
            dummy3 = ParseInt32(split_response[2]);
            if (dummy1 == null)
                throw new System.FormatException();
            if (dummy2 == null)
                throw new System.FormatException();
            if (dummy3 == null)
                throw new System.FormatException();
            // Same limits as Parse_Fan_Lamp_Desc, with all three values between 0 and 150. Nothing
            // is stored.
            if ((int)dummy1 < 0 || (int)dummy1 > 150) // top
                throw new System.FormatException();
            if ((int)dummy2 < 0 || (int)dummy2 > 150) // side
                throw new System.FormatException();
            if ((int)dummy3 < 0 || (int)dummy3 > 150) // back
                throw new System.FormatException();
        }

        internal void Parse_Feature_Capabilities(string response) {
            int? capability = ParseInt32(response);

            // The property is updated even when the value is null. The registry is written only
            // for a parsed value, and any exception from the registry write is swallowed, so a
            // failed write leaves the property update in place.
            m_prop_featureCapabilities.Update(capability);

            // Update Registry
            try {
                if (capability != null) {
                    Registry.SetValue(m_driver.Cfg.RegKey(), m_driver.Cfg.RegValue(), (int)capability);
                }
            }
            catch {
            }
        }


        internal void Parse_Firmware(string response) {
            // Only "OK" is accepted. Once it is, the device is flagged as up and an audit line
            // with serial, firmware and model is written.
            if (response != "OK")
                throw new System.FormatException();

            string auditString = string.Format(CultureInfo.CurrentCulture, Resources.DAD_3000, m_prop_Serial.Value, m_prop_Serial.Value, m_prop_FWVersion.Value, m_prop_modelNo.Value);
            Device.AuditMessage(AuditLevel.Normal, auditString);

            m_isUpAndRunning = true;  // check as OK
            if (m_SendQueue != null) {
                ServiceDisable();
                // Unix time is computed from FILETIME ticks of 100 ns each. Because the 1970 date
                // has an unspecified Kind, ToFileTimeUtc treats it as UTC, and the difference
                // divided by 1e7 gives whole seconds since 1970, with 10,000,000 ticks making one
                // second. The result is truncated to UInt32.
                DateTime startTime = new DateTime(1970, 1, 1);
                long utcTime = DateTime.Now.ToFileTimeUtc() - startTime.ToFileTimeUtc();

                UInt32 unix_time = (UInt32)(utcTime / 1e7);

                TaskSend("Clock", unix_time.ToString(CultureInfo.InvariantCulture));
                // Sends the local offset from UTC in seconds, for example 3600 for UTC+01:00,
                // right after the clock command.
                TimeSpan timeZoneTS = System.TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);
                int timeZone = (int)timeZoneTS.TotalSeconds;

                TaskSend("Clock.TimeZone", timeZone);

            }
        }

        internal void Parse_HardwareRevision(string newValue) {

            m_prop_HardwareRevision.Update(ParseInt32(newValue));

        }

        internal void Parse_Info_Adc(string response) {
            string[] s = response.Split(',');
            // Each field is read only if it is present, so short replies fill in the leading
            // properties and leave the rest unchanged. Serial and revision come first, then the
            // array type.
            if (s.GetLength(0) > 0)
                m_prop_SerialNo_Optics.Update(s[0].Trim('\"'));
            if (s.GetLength(0) > 1)
                m_prop_Optics_HardwareRevision.Update(ParseInt32(s[1]));
            if (s.GetLength(0) > 2) {
                // Maps the array letters A, B, N and W to 0, 1, 2 and 3; any other text stores
                // null.
                switch (s[2].Trim('\"')) {
                    case "A":
                        m_prop_Optics_ArrayType.Update(0);
                        break;
                    case "B":
                        m_prop_Optics_ArrayType.Update(1);
                        break;

                    case "N":
                        m_prop_Optics_ArrayType.Update(2);
                        break;

                    case "W":
                        m_prop_Optics_ArrayType.Update(3);
                        break;
                    default:
                        m_prop_Optics_ArrayType.Update(null);
                        // on DAD1 board s[2] returns -- not sure what it means
                        break;
                }
            }
        }                //OPTICS



        internal void Parse_Info_FlowCell(string response) {
            string[] s = response.Split(',');
            // Up to four quoted strings in the order serial, product number, type and wetted
            // material. Missing trailing fields are skipped, not cleared.
            if (s.GetLength(0) > 0)
                m_prop_SerialNo_FlowCell.Update(s[0].Trim('\"'));
            if (s.GetLength(0) > 1)
                m_prop_ProductNumber_FlowCell.Update(s[1].Trim('\"'));
            if (s.GetLength(0) > 2)
                m_prop_Type_Flowcell.Update(s[2].Trim('\"'));
            if (s.GetLength(0) > 3)
                m_prop_WettedMaterial_Flowcell.Update(s[3].Trim('\"'));
        }                //FLOWCELL

        internal void Parse_Info_System(string response) {
        }

        internal void Parse_Info_UVLamp(string response) {
            string[] s = response.Split(',');
            // Serial, manufacturer and part number are quoted strings. The fourth field is a time
            // value read with ParseTimeT. Fields that are absent are left untouched.
            if (s.GetLength(0) > 0)
                m_prop_UV_SN.Update(s[0].Trim('\"'));
            if (s.GetLength(0) > 1)
                m_prop_UV_Manufacturer.Update(s[1].Trim('\"'));
            if (s.GetLength(0) > 2)
                m_prop_UV_PN.Update(s[2].Trim('\"'));
            if (s.GetLength(0) > 3)
                m_prop_UV_PrepTime.Update(ParseTimeT(s[3]));
        }                //UV

        internal void Parse_Info_VISLamp(string response) {
            string[] s = response.Split(',');
            // Same layout as the UV lamp reply: serial, manufacturer, part number, then a time
            // value read with ParseTimeT.
            if (s.GetLength(0) > 0)
                m_prop_VIS_SN.Update(s[0].Trim('\"'));
            if (s.GetLength(0) > 1)
                m_prop_VIS_Manufacturer.Update(s[1].Trim('\"'));
            if (s.GetLength(0) > 2)
                m_prop_VIS_PN.Update(s[2].Trim('\"'));
            if (s.GetLength(0) > 3)
                m_prop_VIS_PrepTime.Update(ParseTimeT(s[3]));
        }                //VIS

        internal void Parse_LeakSensor_Mode(string response) {


            m_prop_LeakSensorMode.Update(ParseInt32(response));
        }

        internal void Parse_Leak(string newValue) {
            // Same pattern as Parse_Door. The prior value is captured so that only 1 to 0 and 0 to
            // 1 changes produce audit messages, and a first null reading stays silent.
            int? oldState = m_prop_Leak.Value;

            m_prop_Leak.Update(ParseInt32(newValue));
            if (oldState == 1 && m_prop_Leak.Value == 0) {

                Device.AuditMessage(AuditLevel.Normal, Resources.No_leak_detected);
            }
            if (oldState == 0 && m_prop_Leak.Value == 1) {

                Device.AuditMessage(AuditLevel.Warning, Resources.Leak_detected);
            }
        }

        internal void Parse_LeakSensor_Timing(string response) {
            // String.Split always returns at least one element, so an empty reply reaches
            // ParseInt32 as one empty field. Only the first field, the delay, is stored.
            string[] s = response.Split(',');
            if (s.GetLength(0) < 1)
                throw new System.FormatException();
            m_prop_LeakDelay.Update(ParseInt32(s[0]));

            // if there are further parameters
            // they need to be read and stored
            // was stored in database, currently not required
        }
    } // end class DAD3000_MAIN

} // End namespace
