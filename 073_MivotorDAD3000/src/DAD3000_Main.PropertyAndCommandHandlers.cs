/*
 * Turns driver property changes and commands into text commands for the detector firmware through
 * TaskSend. Most setters fill one position of a comma-separated argument list and leave the other
 * positions empty. Handlers that start device work set an in-progress flag and call CalculateReady
 * so readiness reflects the pending work. Several calibration, validation and find-peak handlers
 * then block, polling that flag once per second until it is cleared, before running a software
 * step through a DAD3000_SpecCal held in Driver.m_wavelengthCalibration. Preflight handlers only
 * raise audit messages from tracked values. A 21-slot string buffer lets a caller build positional
 * firmware arguments and submit them under any token.
 */
using System;
using System.Linq;
using System.Threading;
using CmDDK;
using CmDDK.Common.Diagnostics;
using CmDDK.CmUsb;
using CmDDK.CmUsb.Api;
using Mivotor.Torrerix.Symbols;
using Mivotor.Diagnostics.Domain.Model;
using Mivotor.Diagnostics.Domain.TestExecution;
using Mivotor.Diagnostics.Support;
using Mivotor.DAD3000.Properties;

#pragma warning disable 1658

namespace Mivotor.DAD3000
{
    partial class DAD3000_Main
    {
        #region Preflight Manager Commands

        /// <summary>
        /// Preflight check that only raises audit messages and never stops the run. Lamp and slit
        /// states are read through a PreflightTracker, so the checks use the values the run context
        /// expects at this point and not necessarily the live device state.
        /// </summary>
        private void On_PreflightWavelengthValidation(CommandEventArgs e)
        {
            // A running acquisition only produces a warning; the remaining checks still run.
            if (PreflightIsAcqRunning(e.RunContext))
            {
                Device.AuditMessage(AuditLevel.Warning,
                    Resources.noWavelengthValidation);
            }
            // The slit check applies only to an RS configuration whose firmware FirmwareLess107
            // reports as older. A tracked slit width that is unknown (null) or 0 passes without a
            // message.
            if (Driver.Cfg.IsRS() && FirmwareLess107()) //redmine-3645
            {
                int? slitWidth = null;
                var tracker = new PreflightTracker(e.RunContext);
                slitWidth = tracker.CurrentValue(m_prop_SlitWidth);
                if (slitWidth.HasValue && slitWidth.Value != 0)
                {
                    Device.AuditMessage(AuditLevel.Warning, Resources.wvlValSlitState);
                }
            }

            // All lamp and on-time checks are skipped when no UV lamp is configured.
            if (Driver.Cfg.IsUVLampConfigured())
            {
                int? uvLampStatus = null;
                int? visLampStatus = null;

                var tracker = new PreflightTracker(e.RunContext);
                uvLampStatus = tracker.CurrentValue(m_prop_UVLamp);
                visLampStatus = tracker.CurrentValue(m_prop_VISLamp);

                // Lamp states are compared with 1. An unknown (null) state produces no message.
                if (uvLampStatus.HasValue && uvLampStatus.Value != 1)
                {
                    Device.AuditMessage(AuditLevel.Warning, Resources.wvlValLampState);
                }
                else if (visLampStatus.HasValue && visLampStatus.Value != 1)
                {
                    // Reached only when the UV lamp status is 1 or unknown. A VIS lamp not at 1 is
                    // then reported as a fatal warning, while a UV lamp problem above is only a
                    // warning, and the two are never both reported.
                    Device.AuditMessage(AuditLevel.FatalWarning, Resources.wvlValLampState);
                }

                // redmine-3703
                if (e.RunContext.IsReadyCheck || e.RunContext.IsPreExecCheck)
                {
                    if (m_prop_UVLampOnTime == null || m_prop_UVLampOnTime.Value == null || m_prop_UVLampOnTime.Value == null)
                    {
                        Device.AuditMessage(AuditLevel.FatalWarning, Resources.Cannot_perform_ready_check);
                    }

                    if (m_prop_UVLampOnTime.Value.HasValue)
                    {
                        // The UV lamp on-time is multiplied by 60 before it is compared with 10. A
                        // result below that gives a warning about short lamp on-time.
                        if (m_prop_UVLampOnTime.Value.Value * 60 < 10.0)
                        {
                            // Worked through: an on-time value of 0.1 gives 6 and warns; 0.2 gives
                            // 12 and does not.
                            Device.AuditMessage(AuditLevel.Warning, Resources.shortLampOnTimeWvlVal);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This handler and the three below have empty bodies, so these preflights add no audit
        /// messages of their own.
        /// </summary>
        internal void On_PreflightFWWavelengthValidation(CommandEventArgs e)
        {
            // Most of the functionality was implemented in
            // "On_PreflightWavelengthValidation" - redmine-3703
        }

        internal void On_PreflightFWFullWavelengthCalibration(CommandEventArgs e)
        {
            // Most of the functionality was implemented in
            // "On_PreflightWavelengthValidation" - redmine-3703
        }

        internal void On_PreflightFWWavelengthCalibration(CommandEventArgs e)
        {
            // Most of the functionality was implemented in
            // "On_PreflightWavelengthValidation" - redmine-3703
        }

        internal void On_PreflightFWFindPeak(CommandEventArgs e)
        {
            // Most of the functionality was implemented in
            // "On_PreflightWavelengthValidation" - redmine-3703
        }

        #endregion

        #region 3D Field
        /// <summary>
        /// The 3DField command takes five positional fields: minimum, maximum, reference
        /// wavelength, reference bandwidth and bunch width. Each setter fills only its own field,
        /// so On_Set3DFieldMin(190) sends "190,,,,".
        /// </summary>
        internal void On_Set3DFieldMin(int minimumWavelength)         //set property and command
        {
            TaskSend("3DField", minimumWavelength.ToString() + ",,,,");
        }
        internal void On_Set3DFieldMax(int maximumWavelength)         //set property and command
        {
            TaskSend("3DField", "," + maximumWavelength.ToString() + ",,,");
        }
        internal void On_Set3DFieldRef(int referenceWavelength)         //set property and command
        {
            // A reference of 0 is sent as "*" in the third field, giving ",,*,,". Any other value
            // goes out as its number, so 250 sends ",,250,,".
            if (referenceWavelength == 0)
            {
                TaskSend("3DField", ",,*,,"); // star for 0
                //can be confused with the next step, that sets all to *, this solved it
            }
            else
            {
                TaskSend("3DField", ",," + referenceWavelength.ToString() + ",,");
            }

        }
        internal void On_Set3DFieldRefBandw(int referenceBandwidth)         //set property and command
        {
            TaskSend("3DField", ",,," + referenceBandwidth.ToString() + ",");
        }
        internal void On_Set3DFieldBunchWidth(int bunchWidth)         //set property and command
        {
            TaskSend("3DField", ",,,," + bunchWidth.ToString());
        }

        #endregion
        #region Calibration

        /// <summary>
        /// Scales the value by one million and truncates it to an int before sending it in the
        /// first Calibration field. For example, 1.5 becomes 1500000 and is sent as "1500000,,".
        /// The product has to fit in an int, which limits the input to about ±2147.48.
        /// </summary>
        internal void SetCalibrationParam0(double newValue)
        {
            SetCalibrationParam0_Helper((int)(newValue * 1000000));
        }
        private void SetCalibrationParam0_Helper(int newValue)
        {
            TaskSend("Calibration", newValue.ToString() + ",,");
        }

        /// <summary>
        /// Places the value in the second of the Calibration fields, so 7 sends ",7,".
        /// </summary>
        private void SetCalibrationParam1_Helper(int newValue)
        {
            TaskSend("Calibration", "," + newValue.ToString() + ",");
        }

        private void SetCalibrationParam2_Helper(int newValue)
        {
            TaskSend("Calibration", ",," + newValue.ToString() + ",");
        }

        #endregion
        /// <summary>
        /// The double property is converted by Int32FromDoubleEventArgs with argument 0 before it
        /// is sent.
        /// </summary>
        private void On_SetDataRate(SetPropertyEventArgs e)
        {
            TaskSend("DataRate", Int32FromDoubleEventArgs(e, 0));
        }
        /// <summary>
        /// The in-progress flag is set and readiness recalculated before the command goes out, so
        /// readiness already reflects the pending slit change when the firmware receives it.
        /// </summary>
        private void On_SetSlitWidth(SetPropertyEventArgs e)
        {
            m_SlitWidthInProgress = true;
            CalculateReady();
            TaskSend("SlitWidth", Int32FromIntEventArgs(e));
        }
        private void On_SetStrayLightCorrection(SetPropertyEventArgs e)
        {
            TaskSend("StrayLightCorrection", Int32FromIntEventArgs(e));
        }
        private void On_SetOut1(SetPropertyEventArgs e)
        {
            TaskSend("Out1", Int32FromIntEventArgs(e));
        }
        private void On_SetOut2(SetPropertyEventArgs e)
        {
            TaskSend("Out2", Int32FromIntEventArgs(e));
        }
        private void On_SetOut3(SetPropertyEventArgs e)
        {
            TaskSend("Out3", Int32FromIntEventArgs(e));
        }
        private void On_SetOut4(SetPropertyEventArgs e)
        {
            TaskSend("Out4", Int32FromIntEventArgs(e));
        }
        /// <summary>
        /// DACOffset has two fields, channel A first and B second. The A setter sends "value," and
        /// the B setter sends ",value".
        /// </summary>
        private void On_SetDacOffsetA(SetPropertyEventArgs e)
        {
            TaskSend("DACOffset", Int32FromIntEventArgs(e).ToString() + ",");
        }
        private void On_SetDacOffsetB(SetPropertyEventArgs e)
        {
            TaskSend("DACOffset", "," + Int32FromIntEventArgs(e).ToString());
        }
        /// <summary>
        /// Maps -1 to "*" and 0 or 1 to the same digit in channel A's DACRange field. Any other
        /// value sends nothing and logs an error whose message lists the accepted choices.
        /// </summary>
        private void On_SetDacRangeA(SetPropertyEventArgs e)
        {
            switch (Int32FromIntEventArgs(e))
            {
                case -1:
                    TaskSend("DACRange", "*,");
                    break;
                case 0:
                    TaskSend("DACRange", "0,");
                    break;
                case 1:
                    TaskSend("DACRange", "1,");
                    break;
                default:
                    Device.AuditMessage(AuditLevel.Error, String.Format(Resources.ae_setDacRange_improperRange, @"""Off"",""1V"",""10V"""));
                    break;
            }
        }
        private void On_SetDacRangeB(SetPropertyEventArgs e)
        {
            switch (Int32FromIntEventArgs(e))
            {
                case -1:
                    TaskSend("DACRange", ",*");
                    break;
                case 0:
                    TaskSend("DACRange", ",0");
                    break;
                case 1:
                    TaskSend("DACRange", ",1");
                    break;
                default:
                    Device.AuditMessage(AuditLevel.Error, String.Format(Resources.ae_setDacRange_improperRange, @"""Off"",""1V"",""10V"""));
                    break;
            }
        }
        /// <summary>
        /// The requested resolution is multiplied by HolmToNm and truncated, and the result must be
        /// exactly one of 1, 5, 10, 50, 100 or 500. These map to indices 0 to 5, so a product of 50
        /// sends "3,". Any other product sends nothing and logs an error listing the accepted
        /// values.
        /// </summary>
        private void On_SetDacResolutionA(SetPropertyEventArgs e)
        {
            switch ((int)(DoubleFromDoubleEventArgs(e) * HolmToNm))
            {
                case 1:
                    TaskSend("DACResolution", "0,");
                    break;
                case 5:
                    TaskSend("DACResolution", "1,");
                    break;
                case 10:
                    TaskSend("DACResolution", "2,");
                    break;
                case 50:
                    TaskSend("DACResolution", "3,");
                    break;
                case 100:
                    TaskSend("DACResolution", "4,");
                    break;
                case 500:
                    TaskSend("DACResolution", "5,");
                    break;
                default:
                    Device.AuditMessage(AuditLevel.Error, String.Format(Resources.ae_setDacRes_improperRes, @"0.01,0.05,0.10,0.50,1.00" + "," + @"5.00"));
                    break;
            }
        }
        /// <summary>
        /// Same mapping as channel A, written to the second DACResolution field.
        /// </summary>
        private void On_SetDacResolutionB(SetPropertyEventArgs e)
        {
            switch ((int)(DoubleFromDoubleEventArgs(e) * HolmToNm))
            {
                case 1:
                    TaskSend("DACResolution", ",0");
                    break;
                case 5:
                    TaskSend("DACResolution", ",1");
                    break;
                case 10:
                    TaskSend("DACResolution", ",2");
                    break;
                case 50:
                    TaskSend("DACResolution", ",3");
                    break;
                case 100:
                    TaskSend("DACResolution", ",4");
                    break;
                case 500:
                    TaskSend("DACResolution", ",5");
                    break;
                default:
                    Device.AuditMessage(AuditLevel.Error, String.Format(Resources.ae_setDacRes_improperRes, @"0.01,0.05,0.10,0.50,1.00" + "," + "5.00"));
                    break;
            }
        }
        /// <summary>
        /// A converted target of 0 is sent as "*" and any other value as its number.
        /// </summary>
        private void On_SetLamphouseTempNominal(SetPropertyEventArgs e)
        {
            int value = Int32FromDoubleEventArgs(e, 1);
            if (value == 0)
            {
                TaskSend("Temp.Target", "*");
            }
            else
            {
                TaskSend("Temp.Target", value);
            }
        }
        private void On_SetAutoTargetInitPWM(SetPropertyEventArgs e)
        {
            TaskSend("AutoTarget.InitPWM", Int32FromDoubleEventArgs(e, 1));
        }
        private void On_UVAutoOn(SetPropertyEventArgs e)
        {
            TaskSend("UVLamp.AutoOn", Int32FromIntEventArgs(e));
        }
        private void On_VISAutoOn(SetPropertyEventArgs e)
        {
            TaskSend("VISLamp.AutoOn", Int32FromIntEventArgs(e));
        }
        /// <summary>
        /// Only updates the local demo file name property; nothing is sent to the firmware. The
        /// handler expects e to be a SetStringPropertyEventArgs.
        /// </summary>
        private void On_DemoFileName(SetPropertyEventArgs e)
        {
            var setStringPropertyEventArgs = e as SetStringPropertyEventArgs;
            m_prop_demoFileName.Update(setStringPropertyEventArgs.NewValue);
        }
        private void On_ServiceCode(SetPropertyEventArgs e)
        {
            int serviceCode = Int32FromIntEventArgs(e);
            // These two codes enable service mode through ServiceEnable, which sends the driver's
            // own code. A code of 0 locks service. Any other code is forwarded for the firmware to
            // check.
            if (serviceCode == 9137 ||
                serviceCode == 87794)
            {
                ServiceEnable();
            }
            else if (serviceCode == 0)
            {
                TaskSend("Service.Lock");
            }
            else
            {
                TaskSend("Service.Code", serviceCode);
            }
        }
        /// <summary>
        /// Reports the stored challenge code through an audit message. The application event log
        /// output flag is ORed into the level, so the message goes to that log as well.
        /// </summary>
        private void On_GetServiceCode(CommandEventArgs e)
        {
            string msg = String.Format(Resources.current_challenge_code, m_ServiceChallengeCode);
            Device.AuditMessage(AuditLevel.FatalWarning | (AuditLevel)AuditOutputDevices.ApplicationEventLog, msg);
        }
        /// <summary>
        /// Any requested value other than 1 is stored as 0. The stored state is then applied to the
        /// device at once through RestoreLastAcqOn.
        /// </summary>
        private void On_AcqState(SetPropertyEventArgs e)
        {
            if (Int32FromIntEventArgs(e) == 1)
                m_last_acqState = 1;
            else
                m_last_acqState = 0;
            RestoreLastAcqOn();
        }
        /// <summary>
        /// Sends "Run=3D" when the last stored acquisition state is 1 and "Stop" otherwise. Because
        /// it reads only m_last_acqState, it can replay the last requested state.
        /// </summary>
        private void RestoreLastAcqOn()
        {
            if (m_last_acqState == 1)
            {
                TaskSend("Run=3D");
            }
            else
            {
                TaskSend("Stop");
            }
        }
        /// <summary>
        /// ResponseTime has two fields. This setter fills the first with the value converted using
        /// argument 3, and the time constant factor below fills the second using argument 2.
        /// </summary>
        private void On_SetResponseTime(SetPropertyEventArgs e)
        {
            TaskSend("ResponseTime", Int32FromDoubleEventArgs(e, 3).ToString() + ",");
        }
        private void On_SetTimeConstantFactor(SetPropertyEventArgs e)
        {
            TaskSend("ResponseTime", "," + Int32FromDoubleEventArgs(e, 2).ToString());
        }
        /// <summary>
        /// Splits a raw command line typed by the user into a firmware command and its argument.
        /// </summary>
        private void On_CmdString(CommandEventArgs e)
        {
            IStringParameterValue sPar = e.ParameterValue(m_cmd_CmdString.FindParameter("String")) as IStringParameterValue;
            string cmdLine = sPar.Value;
            if (cmdLine.Contains("="))
            {
                // "Lamp=1" sends command "Lamp" with argument "1". With more than one '=', only
                // the text between the first and second '=' is sent as the argument.
                string[] parts = cmdLine.Split('=');
                TaskSend(parts[0], parts[1]);
            }
            else if (cmdLine.EndsWith("?"))
            {
                // "Lamp?" becomes command "Lamp" with argument "?", a query form.
                string[] parts = cmdLine.Split('?');
                TaskSend(parts[0], "?");
            }
            else
            {
                // A line with neither form is sent as a command with an empty argument.
                TaskSend(cmdLine, "");
            }
        }

        /// <summary>
        /// Empties all 21 slots of the firmware property buffer, so that a following Submit sends
        /// only the slots set after this call.
        /// </summary>
        private void ClearFWPropertyBuffer_OnCommand(CommandEventArgs args)
        {
            //Get Command
            ICommand command = m_cmd_clearFWPropertyBuffer;

            //Get Parameters
            var Parameters = args.Command;

            for ( int i = 0; i < 21; i++ )
            {
                m_firmwarePropertyBuffer[i] = string.Empty;
            }
        }

        /// <summary>
        /// Stores one value in the buffer slot given by the "index" parameter. The string, int and
        /// double parameters are applied in that order, so when more than one is supplied the last
        /// one present overwrites the others, and a double wins.
        /// </summary>
        private void BufferFWProperty_OnCommand(CommandEventArgs args)
        {
            //Get Command
            ICommand command = m_cmd_bufferFWProperty;

            //Get Parameters
            var Parameters = args.Command;

            IIntParameterValue Index = args.ParameterValue(args.Command.FindParameter("index")) as IIntParameterValue;

            IStringParameterValue StrValue = args.ParameterValue(args.Command.FindParameter("strValue")) as IStringParameterValue;
            if (Index != null)
            {
                if (Index.Value != null)
                {
                    if ( (Index.Value.HasValue) && (StrValue != null))
                    {
                        // String values are stored wrapped in double quotes. For example, abc is
                        // stored as "abc" with the quotes included.
                        m_firmwarePropertyBuffer[Index.Value.Value] = String.Format("\"{0}\"", StrValue.Value); ;
                    }
                }
            }

            IIntParameterValue IntValue = args.ParameterValue(args.Command.FindParameter("intValue")) as IIntParameterValue;
            if (Index != null)
            {
                if (Index.Value != null)
                {
                    if ((Index.Value.HasValue) && (IntValue != null))
                    {
                        if (IntValue.Value.HasValue)
                        {
                            // Int values are stored as plain decimal text.
                            m_firmwarePropertyBuffer[Index.Value.Value] = String.Format("{0}", IntValue.Value.Value);
                        }
                    }
                }
            }

            IDoubleParameterValue DoubleValue = args.ParameterValue(args.Command.FindParameter("doubleValue")) as IDoubleParameterValue;
            if ( Index != null)
            {
                if ( Index.Value != null)
                {
                    if ((Index.Value.HasValue) && (DoubleValue != null))
                    {
                        if (DoubleValue.Value.HasValue)
                        {
                            // Doubles are rounded with Math.Round before formatting, which rounds
                            // halves to even. For example, 2.5 is stored as "2" and 3.5 as "4".
                            m_firmwarePropertyBuffer[Index.Value.Value] = String.Format("{0}", Math.Round(DoubleValue.Value.Value));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends the whole buffer as one firmware command whose name is the "token" parameter. If
        /// that parameter is missing, nothing is sent.
        /// </summary>
        private void Submit_OnCommand(CommandEventArgs args)
        {
            //Get Command
            ICommand command = m_cmd_submitFWProperty;

            //Get Parameters
            var Parameters = args.Command;

            IStringParameterValue Firmware_Token = args.ParameterValue(args.Command.FindParameter("token")) as IStringParameterValue;
            if ( Firmware_Token != null)
            {
                string StrParams = string.Empty;
                // Joins all 21 slots with commas, keeping empty slots as empty fields, so slot
                // positions match the firmware's field positions.
                for (int i = 0; i < 21; i++)
                {
                    if ( i > 0 )
                    {
                        StrParams += ",";
                    }

                    StrParams += m_firmwarePropertyBuffer[i];
                }

                // Trailing commas from unset slots are trimmed off, while gaps in the middle
                // remain. For example, if slot 0 is "5" and slot 2 is "\"x\"", the command sends
                // 5,,"x".
                TaskSend(Firmware_Token.Value, StrParams.TrimEnd(','));
            }
        }
        #region Diagnostic
        internal void DiagnosticsLampWait(int waitTime)
        {
            TaskSend("Diagnostic.Lamp.Wait", waitTime);
        }

        /// <summary>
        /// The control value is sent before the run command. When a scan is requested, earlier scan
        /// data is cleared and the smoothing spline is set up before "Diagnostic.Run", so data
        /// arriving from the new run is not mixed with old data.
        /// </summary>
        internal void StartDiagnostics(int control, bool bStartScan)
        {
            TaskSend("Diagnostic.Control", control);
            m_ScanInProgress = bStartScan;
            if (bStartScan)
            {
                m_Scan.Clear();
                Driver.SetupSmoothingSplineFromCalibration();
            }
            TaskSend("Diagnostic.Run");
        }

        /// <summary>
        /// Adds one block of scan data to m_Scan with a scale factor of 1 / (DataScale × averages).
        /// When DataScale is unset, 64 is used. For example, with no DataScale and 4 averaged
        /// samples, the scale is 256 and the factor is 1/256.
        /// </summary>
        internal void StoreSpectrumScan(double[] dataPoints, int dataCount, int numOfAveragedSamples)
        {
            int scale = 64;
            if (m_prop_DataScale.Value != null)
            {
                scale = m_prop_DataScale.Value.Value;
            }
            scale *= numOfAveragedSamples;
            double dataScaleFactor = 1.0 / scale;
            m_Scan.Add(dataPoints, dataCount, dataScaleFactor);
        }

        /// <summary>
        /// Writes the accumulated scan to m_specWriter. It does nothing when no scan has been
        /// stored.
        /// </summary>
        private void WriteSpectrum()
        {
            if (m_Scan.Count <= 0)
                return;
            int points = m_Scan.Points;
            // The number of points is limited to the number of channels between the writer's
            // minimum and maximum wavelength, found by integer division by NOF_DEBUG_CHANNELS plus
            // one, so the output never exceeds the writer's range.
            int maxPoints = (m_specWriter.WavelengthMaximum - m_specWriter.WavelengthMinimum) / NOF_DEBUG_CHANNELS + 1;
            if (maxPoints < points)
                points = maxPoints;
            string msg = string.Format("Write Spectrum: {0}, {1} data points, {2} averages", m_specWriter.Name, points, m_Scan.Count);

            // The start index is the writer's minimum wavelength converted to channels, minus
            // MIN_WAVELENGTH. A negative result is clamped to 0, so output then starts at the
            // first stored entry.
            int wavelengthIndex = m_specWriter.WavelengthMinimum / NOF_DEBUG_CHANNELS - MIN_WAVELENGTH;
            if (wavelengthIndex < 0)
                wavelengthIndex = 0;

            m_specWriter.DataPoints = new int[points];
            for (int i = 0; i < points; i++)
            {
                // Reads consecutive m_Scan entries from the start index and converts each to an
                // int with Convert.ToInt32, which rounds to the nearest integer with halves going
                // to even.
                m_specWriter.DataPoints[i] = Convert.ToInt32(m_Scan[wavelengthIndex++]);
            }
            m_specWriter.Save();
        }
        #endregion
        #region wavelength calibration, findpeak

        /// <summary>
        /// Refuses to start while a diagnostic test runs. Otherwise it sets the
        /// calibration-in-progress flag that the find-peak handlers wait on, resets the peak result
        /// to 0.0 and recalculates readiness.
        /// </summary>
        internal void PrepareFindPeak()
        {
            if (Driver.Diagnostics.DiagnosticsInProgress)
            {
                Device.AuditMessage(AuditLevel.Error, Resources.Not_while_DiagnosticTest);
                return;
            }
            m_WavelengthCalibrationInProgress = true;
            m_prop_Peak.Update(0.0);
            CalculateReady();
        }

        /// <summary>
        /// Software find-peak. It starts an external calibration on the device, waits for the flag
        /// set by PrepareFindPeak to be cleared, then runs uvdFindPeak on a DAD3000_SpecCal and
        /// releases it.
        /// </summary>
        private void On_FindPeak(CommandEventArgs e)
        {
            if (Driver.Diagnostics.DiagnosticsInProgress)
            {
                Device.AuditMessage(AuditLevel.Error, Resources.Not_while_DiagnosticTest);
                return;
            }
            PrepareFindPeak();
            IDoubleParameterValue sPar = e.ParameterValue(m_cmd_FindPeak.FindParameter("At")) as IDoubleParameterValue;
            if (sPar == null)
                throw new ArgumentException(Resources.ae_internalError_requiredParameterMissing);
            // A parameter that is present but has no value throws InvalidOperationException here.
            double at = sPar.Value.Value;
            // The calibration object is assigned to the driver before "Calibrate.External" is sent
            // and is released only after the work is done, so it exists for the whole exchange.
            Driver.m_wavelengthCalibration = new DAD3000_SpecCal(Driver);
            TaskSend("Calibrate.External");
            // Blocks the calling thread, checking once per second. There is no timeout, so the
            // loop ends only when the flag is cleared.
            while (m_WavelengthCalibrationInProgress)
            {
                Thread.Sleep(1000);
            }
            Driver.m_wavelengthCalibration.uvdFindPeak(at); // do the work
            Driver.m_wavelengthCalibration = null;
        }
        /// <summary>
        /// Firmware find-peak. The peak search is left to the device, and the handler only blocks
        /// until the in-progress flag is cleared.
        /// </summary>
        private void On_FWFindPeak(CommandEventArgs e)
        {
            if (Driver.Diagnostics.DiagnosticsInProgress)
            {
                Device.AuditMessage(AuditLevel.Error, Resources.Not_while_DiagnosticTest);
                return;
            }
            PrepareFindPeak();
            IDoubleParameterValue sPar = e.ParameterValue(m_cmd_FWFindPeak.FindParameter("At")) as IDoubleParameterValue;
            if (sPar == null)
                throw new ArgumentException(Resources.ae_internalError_requiredParameterMissing);
            double at = sPar.Value.Value;
            // The wavelength is multiplied by WvlToNm and truncated to an int before it is sent.
            TaskSend("PeakDetect", (int)(at * WvlToNm));
            while (m_WavelengthCalibrationInProgress)
            {
                Thread.Sleep(1000);
            }
        }
        #endregion
        #region Autozero, UV_Autozero
        /// <summary>
        /// A second autozero request while one is running returns silently, and one during a
        /// diagnostic test logs an error. Otherwise the flag is set and readiness recalculated
        /// before "AutoZero" is sent.
        /// </summary>
        private void On_Autozero(CommandEventArgs e)
        {
            if (AutoZeroInProgress)
                return;

            if (Driver.Diagnostics.DiagnosticsInProgress)
            {
                Device.AuditMessage(AuditLevel.Error, Resources.Not_while_DiagnosticTest);
                return;
            }

            m_AutoZeroInProgress = true;
            CalculateReady();
            TaskSend("AutoZero");
            Driver.ForceBaselineSpectrum(); // Wavelength changes in all channels to match reference wavelength setting

        }
        #endregion Autozero, UV_Autozero
        #region wavelength calibration, validation
        /// <summary>
        /// Sets the calibration-in-progress flag and recalculates readiness unless a diagnostic
        /// test is running. The calibration handlers below wait on this flag.
        /// </summary>
        internal void PrepareWavelengthCalibration()
        {
            if (Driver.Diagnostics.DiagnosticsInProgress)
            {
                Device.AuditMessage(AuditLevel.Error, Resources.Not_while_DiagnosticTest);
                return;
            }
            m_WavelengthCalibrationInProgress = true;
            CalculateReady();
        }
        /// <summary>
        /// Software wavelength calibration. It follows the same create, send, wait, compute and
        /// release order as On_FindPeak, but runs uvdSpecCal.
        /// </summary>
        internal void On_WavelengthCalibration(CommandEventArgs e)
        {
            if (Driver.Diagnostics.DiagnosticsInProgress)
            {
                Device.AuditMessage(AuditLevel.Error, Resources.Not_while_DiagnosticTest);
                return;
            }
            PrepareWavelengthCalibration();
            Driver.m_wavelengthCalibration = new DAD3000_SpecCal(Driver);
            TaskSend("Calibrate.External");
            while (m_WavelengthCalibrationInProgress)
            {
                Thread.Sleep(1000);
            }
            Driver.m_wavelengthCalibration.uvdSpecCal(); // do the work
            Driver.m_wavelengthCalibration = null;
        }
        /// <summary>
        /// Firmware full calibration sends "Calibrate.Full" with "*" and returns at once. Unlike
        /// the software variants, it does not wait for the flag.
        /// </summary>
        internal void On_FWFullWavelengthCalibration(CommandEventArgs e)
        {
            if (Driver.Diagnostics.DiagnosticsInProgress)
            {
                Device.AuditMessage(AuditLevel.Error, Resources.Not_while_DiagnosticTest);
                return;
            }
            PrepareWavelengthCalibration();
            TaskSend("Calibrate.Full","*");
        }
        /// <summary>
        /// Same as the full calibration, but sends "Calibrate"; it also returns without waiting.
        /// </summary>
        internal void On_FWWavelengthCalibration(CommandEventArgs e)
        {
            if (Driver.Diagnostics.DiagnosticsInProgress)
            {
                Device.AuditMessage(AuditLevel.Error, Resources.Not_while_DiagnosticTest);
                return;
            }
            PrepareWavelengthCalibration();
            TaskSend("Calibrate", "*");
        }
        internal void PrepareWavelengthValidation()
        {
            if (Driver.Diagnostics.DiagnosticsInProgress)
            {
                Device.AuditMessage(AuditLevel.Error, Resources.Not_while_DiagnosticTest);
                return;
            }

            // The validation flag is separate from the calibration flag, and the validation
            // handlers below wait on it.
            m_WavelengthValidationInProgress = true;

            CalculateReady();
            // The same pattern is used for each of slots 1 to 7. If a theoretical peak is set, it
            // is logged and its measured peak is reset to 0 and logged. Otherwise the result is set
            // to null so an unused slot shows no value.
            if (m_prop_WavelengthPeak1Theoretical.Value != null)
            {
                m_prop_WavelengthPeak1Theoretical.LogValue(); // Update Ref and Skip-Reference info in audit trail
                m_prop_WavelengthPeak1Measured.Update(0.0);
                m_prop_WavelengthPeak1Measured.LogValue(); // Update results info in audit trail
            }
            else
            {
                m_prop_WavelengthPeak1Measured.Update(null);
            }

            if (m_prop_WavelengthPeak2Theoretical.Value != null)
            {
                m_prop_WavelengthPeak2Theoretical.LogValue(); // Update Ref and Skip-Reference info in audit trail
                m_prop_WavelengthPeak2Measured.Update(0.0);
                m_prop_WavelengthPeak2Measured.LogValue(); // Update results info in audit trail
            }
            else
            {
                m_prop_WavelengthPeak2Measured.Update(null);
            }

            if (m_prop_WavelengthPeak3Theoretical.Value != null)
            {
                m_prop_WavelengthPeak3Theoretical.LogValue(); // Update Ref and Skip-Reference info in audit trail
                m_prop_WavelengthPeak3Measured.Update(0.0);
                m_prop_WavelengthPeak3Measured.LogValue(); // Update results info in audit trail
            }
            else
            {
                m_prop_WavelengthPeak3Measured.Update(null);
            }

            if (m_prop_WavelengthPeak4Theoretical.Value != null)
            {
                m_prop_WavelengthPeak4Theoretical.LogValue(); // Update Ref and Skip-Reference info in audit trail
                m_prop_WavelengthPeak4Measured.Update(0.0);
                m_prop_WavelengthPeak4Measured.LogValue(); // Update results info in audit trail
            }
            else
            {
                m_prop_WavelengthPeak4Measured.Update(null);
            }

            if (m_prop_WavelengthPeak5Theoretical.Value != null)
            {
                m_prop_WavelengthPeak5Theoretical.LogValue(); // Update Ref and Skip-Reference info in audit trail
                m_prop_WavelengthPeak5Measured.Update(0.0);
                m_prop_WavelengthPeak5Measured.LogValue(); // Update results info in audit trail
            }
            else
            {
                m_prop_WavelengthPeak5Measured.Update(null);
            }

            if (m_prop_WavelengthPeak6Theoretical.Value != null)
            {
                m_prop_WavelengthPeak6Theoretical.LogValue(); // Update Ref and Skip-Reference info in audit trail
                m_prop_WavelengthPeak6Measured.Update(0.0);
                m_prop_WavelengthPeak6Measured.LogValue(); // Update results info in audit trail
            }
            else
            {
                m_prop_WavelengthPeak6Measured.Update(null);
            }

            if (m_prop_WavelengthPeak7Theoretical.Value != null)
            {
                m_prop_WavelengthPeak7Theoretical.LogValue(); // Update Ref and Skip-Reference info in audit trail
                m_prop_WavelengthPeak7Measured.Update(0.0);
                m_prop_WavelengthPeak7Measured.LogValue(); // Update results info in audit trail
            }
            else
            {
                m_prop_WavelengthPeak7Measured.Update(null);
            }
        }
        /// <summary>
        /// Software wavelength validation. It sends "Validate.External", waits for the validation
        /// flag to be cleared, then runs uvdSpecVal and releases the calibration object.
        /// </summary>
        internal void On_WavelengthValidation(CommandEventArgs e)
        {
            if (Driver.Diagnostics.DiagnosticsInProgress)
            {
                Device.AuditMessage(AuditLevel.Error, Resources.Not_while_DiagnosticTest);
                return;
            }
            PrepareWavelengthValidation();
            Driver.m_wavelengthCalibration = new DAD3000_SpecCal(Driver);
            TaskSend("Validate.External");
            while (m_WavelengthValidationInProgress)
            {
                Thread.Sleep(1000);
            }
            Driver.m_wavelengthCalibration.uvdSpecVal(); // do the work
            Driver.m_wavelengthCalibration = null;
        }
        /// <summary>
        /// Firmware validation waits for the same flag as the software variant, but runs no
        /// computation in the driver afterward.
        /// </summary>
        internal void On_FWWavelengthValidation(CommandEventArgs e)
        {
            if (Driver.Diagnostics.DiagnosticsInProgress)
            {
                Device.AuditMessage(AuditLevel.Error, Resources.Not_while_DiagnosticTest);
                return;
            }
            PrepareWavelengthValidation();
            TaskSend("Validate", "*");
            while (m_WavelengthValidationInProgress)
            {
                Thread.Sleep(1000);
            }
        }
       #endregion
        #region common functions, SetToDefault, CA3000_ADC_Test
        private void On_SetToDefault(CommandEventArgs e)
        {
            TaskSend("SetToDefault");
        }
        /// <summary>
        /// Like the other device operations, it refuses to start during a diagnostic test and
        /// otherwise sets its flag and recalculates readiness before sending "ADCTest".
        /// </summary>
        internal void On_ADCTest(CommandEventArgs e)
        {
            if (Driver.Diagnostics.DiagnosticsInProgress)
            {
                Device.AuditMessage(AuditLevel.Error, Resources.Not_while_DiagnosticTest);
                return;
            }

            m_ADCTestInProgress = true;

            CalculateReady();
            TaskSend("ADCTest");
        }
        
        #endregion
        #region Audit trail .. Alarms off, Clear display error
        private void OnAlarmOff(CommandEventArgs e)
        {
            TaskSend("Alarm", 0); // stop alarm (leak, lamp firing)
        }
        private void On_ClearDisplayError(CommandEventArgs e) // clear all display messages
        {
            TaskSend("Display.ClearError");
        }
        #endregion
        /// <summary>
        /// The reset flag is held for one second around the stop command, so readiness reports the
        /// reset for that time. Thread.Sleep blocks the calling thread for that second.
        /// </summary>
        private void On_Reset(CommandEventArgs e)
        {
            m_ResetInProgress = true;
            CalculateReady();
            TaskSend("Stop"); // stop acquistion / diagnosis
            Thread.Sleep(1000);
            m_ResetInProgress = false;
            CalculateReady();
        }
        /// <summary>
        /// Acquisition is stopped before dark current determination starts. The in-progress flag
        /// stays set after this method returns, so readiness reports the determination until the
        /// flag is cleared.
        /// </summary>
        internal void On_RunDarkCurrentDetermination(CommandEventArgs e)
        {
            m_DarkCurrentDeterminationInProgress = true;
            CalculateReady();
            TaskSend("Stop"); // stop acquistion / diagnosis
            TaskSend("DarkCurrent");
        }
        /// <summary>
        /// Sets the fan and lamp init flag but, unlike the other operations, does not recalculate
        /// readiness.
        /// </summary>
        internal void On_Fan_Lamp_Init(CommandEventArgs e)
        {
            m_FanLampInitInProgress = true;
            TaskSend("Fan.Lamp_Init");
        }
        #region Service Log
        private void On_LeakSensorMode(SetPropertyEventArgs e)
        {
            TaskSend("LeakSensorMode", Int32FromIntEventArgs(e));
        }
        private void On_LeakDelay(SetPropertyEventArgs e)
        {
            TaskSend("LeakSensor.Timing", Int32FromIntEventArgs(e));
        }
        /// <summary>
        /// Service and qualification limits are written only when the user holds the matching
        /// privilege; otherwise a warning is logged and nothing is sent. Each write is bracketed by
        /// ServiceEnable and ServiceDisable, so service mode is switched on just for that command.
        /// </summary>
        private void On_ServiceInterval(SetPropertyEventArgs e)
        {
            if (e.RunContext.UserInfo.MayChangePerformanceLimit)
            {
                ServiceEnable();
                // The Service command has three positional fields. The interval goes first, and
                // the warning period below goes second.
                TaskSend("Service", Int32FromIntEventArgs(e).ToString() + ",,");
                ServiceDisable();
            }
            else
            {
                Device.AuditMessage(AuditLevel.Warning, Resources.privilege_performance_limits);
            }
        }
        private void On_ServiceWarningPeriod(SetPropertyEventArgs e)
        {
            if (e.RunContext.UserInfo.MayChangePerformanceLimit)
            {
                ServiceEnable();
                TaskSend("Service", "," + Int32FromIntEventArgs(e).ToString() + ",");
                ServiceDisable();
            }
            else
            {
                Device.AuditMessage(AuditLevel.Warning, Resources.privilege_performance_limits);
            }
        }
        private void On_QualificationInterval(SetPropertyEventArgs e)
        {
            // The Qualification fields are interval, warning period and grace period, in that
            // order. Each setter fills only its own field.
            if (e.RunContext.UserInfo.MayChangeQualificationInterval)
            {
                ServiceEnable();

                TaskSend("Qualification", Int32FromIntEventArgs(e).ToString() + ",,");
                ServiceDisable();
            }
            else
            {
                Device.AuditMessage(AuditLevel.Warning, Resources.privilege_qualification_intervals);
            }
        }
        private void On_QualificationWarningPeriod(SetPropertyEventArgs e)
        {
            if (e.RunContext.UserInfo.MayChangeQualificationInterval)
            {
                ServiceEnable();
                // When all three numbers are sent, the service timer will be reset. When only one or two numbers are sent,
                // the timer will remain unchanged.
                TaskSend("Qualification", "," + Int32FromIntEventArgs(e).ToString() + ",");
                ServiceDisable();
            }
            else
            {
                Device.AuditMessage(AuditLevel.Warning, Resources.privilege_qualification_intervals);
            }
        }
        private void On_QualificationGracePeriod(SetPropertyEventArgs e)
        {
            if (e.RunContext.UserInfo.MayChangeQualificationInterval)
            {
                ServiceEnable();
                // When all three numbers are sent, the service timer will be reset. When only one or two numbers are sent,
                // the timer will remain unchanged.
                TaskSend("Qualification", ",," + Int32FromIntEventArgs(e).ToString());
                ServiceDisable();
            }
            else
            {
                Device.AuditMessage(AuditLevel.Warning, Resources.privilege_qualification_intervals);
            }
        }
        /// <summary>
        /// Same privilege check and service bracketing as the other limits. A limit of 0 is sent as
        /// "*" in the first UVLamp.TimerLimits field.
        /// </summary>
        private void On_UVLampOperationTimeWarning(SetPropertyEventArgs e)
        {
            if (e.RunContext.UserInfo.MayChangePerformanceLimit)
            {
                ServiceEnable();
                if (DoubleFromDoubleEventArgs(e) == 0)
                {
                    TaskSend("UVLamp.TimerLimits", "*,");
                }
                else
                {
                    // Other values are multiplied by 4 and truncated. For example, 1000.5 becomes
                    // 4002 and is sent as "4002,".
                    TaskSend("UVLamp.TimerLimits", ((int)(DoubleFromDoubleEventArgs(e) * 4)).ToString() + ",");
                }
                ServiceDisable();
            }
            else
            {
                Device.AuditMessage(AuditLevel.Warning, Resources.privilege_performance_limits);
            }
        }
        #endregion Service Log
    }
}
