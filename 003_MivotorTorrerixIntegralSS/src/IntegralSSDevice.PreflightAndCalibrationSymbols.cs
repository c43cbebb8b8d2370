/*
 * Checks instrument programs during preflight and copies calibration records into symbol
 * properties. OnPreflightBegin clears a set of ordering flags and counters. The property and
 * command handlers raise those flags as they walk the program, and also keep the last command
 * code, its parameter and its retention time. OnPreflightEnd turns each raised flag into an audit
 * error. Range checks in the handlers only log errors and never stop a value from being recorded,
 * while ReadCalibrationData fills calibration slots from device replies that the Update methods
 * format, dates included, into the calibration symbols.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Timers;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.IntegralSS.Properties;

namespace Mivotor.Torrerix.IntegralSS
{
    /// <summary>
    /// Driver
    /// </summary>
    internal partial class IntegralSSDevice
    {
        //methods handle preflight events

        //Preflight Set Property - Vial Cooler

        private void OnPreflightSetPropertyVialCooler(SetPropertyEventArgs args)
        {
            // Any sample-prep property marks the program as containing sample prep, and
            // OnPreflightEnd rejects that when a wellness command is also present.
            this.m_PfSamplePrepInPGM = true;
            // If no BeginSSSamplePrep has been seen yet in this pass, the setting sits before the
            // block and is reported when preflight ends.
            if (!this.m_PfHasBeginSPInPGM)
            {
                this.m_PfSamplePrepBeforeBeginSPInPGM = true;
            }
            try{
                // The last-command time and run state are refreshed only when SkipOSPCommand
                // returns false, so a skipped command leaves the previous record in place.
                if (!SkipOSPCommand()) {
                    m_LastCmdTimeInPGM = args.RetentionTime;
                    m_RunningStateInPGM = args.RunContext.IsSample;
                }

                if (args.Property == m_VialCoolerModeProperty)
                {
                    int modeIndex = Int32FromIntEventArgs(args);
                    // The mode must be 0 or 1. Any other index is logged as an error but is still
                    // recorded below.
                    if (modeIndex < 0 || modeIndex > 1)
                    {
                        Device.AuditMessage(AuditLevel.Error, Resources.MSG_InvalidControlMode);
                    }
                    if (!SkipOSPCommand())
                    {
                        // The command code and parameter pair describe the program's last command,
                        // and here the mode index is the parameter.
                        m_LastCmdInPGM = 0x014d;
                        m_LastCmdParameterInPGM = modeIndex;
                    }
                }
                else if (args.Property == m_VialCoolerNominalProperty)
                {
                    float nominal = FloatFromDoubleEventArgs(args);
                    // A nominal of zero or below skips the range check. For example, 2.0 is logged
                    // as outside 4.0 to 15.0, while 0.0 passes silently.
                    if (nominal > 0.0)
                    {
                        if (nominal < 4.0 || nominal > 15.0)
                        {
                            Device.AuditMessage(AuditLevel.Error, Resources.MSG_InvalidVialCoolerTemp);
                        }
                    }
                    if (!SkipOSPCommand())
                    {
                        m_LastCmdInPGM = 0x014e;
                        m_LastCmdParameterInPGM = nominal;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception is logged with the handler name and swallowed, and flags already
                // set above stay set.
                string strMessage = string.Format("IntegralSS: OnPreflightSetPropertyVialCooler: {0}", e.Message);
                Device.AuditMessage(AuditLevel.Error, strMessage);
            }
        }

        //Preflight Set Property - Mixer Motor
        private void OnPreflightSetPropertyMixerMotor(SetPropertyEventArgs args)
        {
            // This uses the same sample-prep bookkeeping as the vial cooler handler, so a mixer
            // setting before the block is also flagged.
            this.m_PfSamplePrepInPGM = true;
            if (!this.m_PfHasBeginSPInPGM)
            {
                this.m_PfSamplePrepBeforeBeginSPInPGM = true;
            }

            try{
                if (!SkipOSPCommand()) {
                    m_LastCmdTimeInPGM = args.RetentionTime;
                    m_RunningStateInPGM = args.RunContext.IsSample;
                }

                // Each of the four motor properties maps to its own command code. A property
                // matching none of them leaves only the time and run state updated.
                if (args.Property == m_MixerMotor1ModeProperty)
                {
                    int modeIndex = Int32FromIntEventArgs(args);
                    if (modeIndex < 0 || modeIndex > 1)
                    {
                        Device.AuditMessage(AuditLevel.Error, Resources.MSG_InvalidControlMode);
                    }
                    if (!SkipOSPCommand())
                    {
                        m_LastCmdInPGM = 0x0177;
                        m_LastCmdParameterInPGM = modeIndex;
                    }
                }
                else if (args.Property == m_MixerMotor1NominalProperty)
                {
                    // The motor 1 nominal is read as an integer and checked against 0 to 100.
                    int nominal = Int32FromIntEventArgs(args);
                    if (nominal < 0 || nominal > 100)
                    {
                        Device.AuditMessage(AuditLevel.Error, Resources.MSG_InvalidMixerMotorSpeed);
                    }
                    if (!SkipOSPCommand())
                    {
                        m_LastCmdInPGM = 0x0178;
                        m_LastCmdParameterInPGM = nominal;
                    }
                }
                else if (args.Property == m_MixerMotor2ModeProperty)
                {
                    int modeIndex = Int32FromIntEventArgs(args);
                    if (modeIndex < 0 || modeIndex > 1)
                    {
                        Device.AuditMessage(AuditLevel.Error, Resources.MSG_InvalidControlMode);
                    }

                    if (!SkipOSPCommand())
                    {
                        m_LastCmdInPGM = 0x017b;
                        m_LastCmdParameterInPGM = modeIndex;
                    }
                }
                else if (args.Property == m_MixerMotor2NominalProperty)
                {
                    // The motor 2 nominal is read as a float voltage and checked against
                    // m_MaxDCVolt, which is also put into the error text. For example, with a
                    // limit of 10 a value of 12 logs an error.
                    float voltage = FloatFromDoubleEventArgs(args);
                    if (voltage < 0 || voltage > m_MaxDCVolt)
                    {
                        string strMsg = string.Format(Resources.MSG_InvalidDCVoltageControl, m_MaxDCVolt);
                        Device.AuditMessage(AuditLevel.Error, strMsg);
                    }

                    if (!SkipOSPCommand())
                    {
                        m_LastCmdInPGM = 0x017c;
                        m_LastCmdParameterInPGM = voltage;
                    }
                }
            }
            catch (Exception e)
            {
                string strMessage = string.Format("IntegralSS: OnPreflightSetPropertyMixerMotor: {0}", e.Message);
                Device.AuditMessage(AuditLevel.Error, strMessage);
            }
        }

        //Preflight Set Property - LED

        private void OnPreflightSetPropertyLEDStatus(SetPropertyEventArgs args)
        {
            this.m_PfSamplePrepInPGM = true;
            if (!this.m_PfHasBeginSPInPGM)
            {
                this.m_PfSamplePrepBeforeBeginSPInPGM = true;
            }
            
            try{
                if (!SkipOSPCommand()) {
                    m_LastCmdTimeInPGM = args.RetentionTime;
                    m_RunningStateInPGM = args.RunContext.IsSample;
                }

                // The value is read and checked for 0 to 2 before the property is matched, so an
                // out-of-range value is logged even when the property matches none of the LEDs
                // below.
                int value = Int32FromIntEventArgs(args);
                if (value < 0 || value > 2)
                {
                    string strMessage = string.Format(Resources.MSG_InvalidLEDValue);
                    this.Device.AuditMessage(AuditLevel.Error, strMessage);
                }

                // Each of the six LED properties records its own command code with the same value.
                if (args.Property == m_LED1StatusProperty)
                {
                    if (!SkipOSPCommand())
                    {
                        m_LastCmdInPGM = 0x0186;
                        m_LastCmdParameterInPGM = value;
                    }
                }
                else if (args.Property == m_LED2StatusProperty)
                {
                    if (!SkipOSPCommand())
                    {
                        m_LastCmdInPGM = 0x0187;
                        m_LastCmdParameterInPGM = value;
                    }
                }
                else if (args.Property == m_LED3StatusProperty)
                {
                    if (!SkipOSPCommand())
                    {
                        m_LastCmdInPGM = 0x0188;
                        m_LastCmdParameterInPGM = value;
                    }
                }
                else if (args.Property == m_LED4StatusProperty)
                {
                    if (!SkipOSPCommand())
                    {
                        m_LastCmdInPGM = 0x0189;
                        m_LastCmdParameterInPGM = value;
                    }
                }
                else if (args.Property == m_LED5StatusProperty)
                {
                    if (!SkipOSPCommand())
                    {
                        m_LastCmdInPGM = 0x018a;
                        m_LastCmdParameterInPGM = value;
                    }
                }
                else if (args.Property == m_LED6StatusProperty)
                {
                    if (!SkipOSPCommand())
                    {
                        m_LastCmdInPGM = 0x018b;
                        m_LastCmdParameterInPGM = value;
                    }
                }
            }
            catch (Exception e)
            {
                string strMessage = string.Format("IntegralSS: OnPreflightSetPropertyLEDStatus: {0}", e.Message);
                Device.AuditMessage(AuditLevel.Error, strMessage);
            }
        }

        //Preflight Begin Event
        private void OnPreflightBegin (PreflightEventArgs args)
        {
            // This resets every per-program flag and counter so each preflight pass starts fresh.
            // The handlers in this file only set these flags to true, so without the reset an
            // error from one program would carry into the next.
            this.m_PfSamplePrepCompleted = false;
            this.m_PfHasBeginSPInPGM = false;
            this.m_PfHasEndSPInPGM = false;
            this.m_PfEndSPBeforeBeginSPInPGM = false;
            this.m_PfBeginSPAndEndSPNotSamePGMTime = false;
            this.m_PfDelayCommandNotInOSPBlock = false;
            this.m_PfPumpCommandNotInOSPBlock = false;
            this.m_PfSamplePrepBeforeBeginSPInPGM = false;
            this.m_PfSamplePrepInPGM = false;
            
            // The wellness flag is cleared here too, because it is checked against
            // m_PfSamplePrepInPGM when preflight ends.
            this.IsWellnessCmdInPGM = false;
            
            // Each count starts at zero. At the end, zero streams is reported as a missing stream
            // selection and more than one as multiple selections.
            this.m_PfBeginSPNumInPGM = 0;
            this.m_PfEndSPNumInPGM = 0;
            this.m_PfStreamNumInPGM = 0;
        }

        //Preflight ExecCommand Event
        private void OnPreflightExecCommand(CommandEventArgs args)
        {
			try{
                // For every command that is not skipped, the time and run state are refreshed and
                // the parameter is reset to 0, so a command without a value does not inherit the
                // previous parameter.
                if (!SkipOSPCommand()) {
                    m_LastCmdTimeInPGM = args.RetentionTime;
                    m_RunningStateInPGM = args.RunContext.IsSample;
                    m_LastCmdParameterInPGM = 0.0f;
                }
                // Commands are matched by exact name. The three ifs are independent, and any other
                // command name gets only the bookkeeping above.
                if("BeginSSSamplePrep" == args.Command.Name)
                {
                    // Begin is counted rather than just flagged so that a second block can be
                    // detected when preflight ends.
                    this.m_PfBeginSPNumInPGM++;
                    this.m_PfHasBeginSPInPGM = true;
                    // The block start time is saved so that EndSSSamplePrep can require the same
                    // retention time.
                    m_OSPPGMTime = m_LastCmdTimeInPGM;
                    if(!SkipOSPCommand()){
                        m_LastCmdInPGM = 0x0F00;
                    }
                }
                if("DelaySS" == args.Command.Name)
                {
                    this.m_PfSamplePrepInPGM = true;
                    // A delay counts as inside the block only when exactly one Begin has been seen
                    // and no End yet. For example, Begin, Delay, End passes, while a Delay before
                    // Begin (count 0) or after End is flagged.
                    if (m_PfSamplePrepCompleted || m_PfBeginSPNumInPGM != 1)
                    {
                        this.m_PfDelayCommandNotInOSPBlock = true;
                    }
                    // The Duration parameter is looked up through m_DelaySP. If the value is not a
                    // double parameter, the range check is skipped.
                    IDoubleParameterValue delayTime = args.ParameterValue(m_DelaySP.FindParameter("Duration")) as IDoubleParameterValue;
                    if (delayTime != null)
                    {
                        // A missing value becomes 0, which fails the 0.01 to 99.99 range and is
                        // logged.
                        double delay = delayTime.Value.GetValueOrDefault();
                        if (delay < 0.01 || delay > 99.99)
                        {
                            this.m_CmDevice.AuditMessage(AuditLevel.Error, Resources.MSG_Error_DelaySP_Range);
                        }
                    }
                    if (!SkipOSPCommand())
                    {
                        m_LastCmdInPGM = 0x0F01;
                    }
                }
                if("EndSSSamplePrep" == args.Command.Name)
                {
                    this.m_PfEndSPNumInPGM++;
                    this.m_PfHasEndSPInPGM = true;
                    // End marks the block complete, so any later delay or pump command is flagged
                    // as outside the block.
                    this.m_PfSamplePrepCompleted = true;
                    // An End without a prior Begin in this pass is flagged as out of order.
                    if (! this.m_PfHasBeginSPInPGM)
                    {
                        this.m_PfEndSPBeforeBeginSPInPGM = true;
                    }
                    // Begin and End must share one retention time. For example, Begin at 0.0 and
                    // End at 0.5 raises the time error.
                    if (m_OSPPGMTime != m_LastCmdTimeInPGM)
                    {
                        m_PfBeginSPAndEndSPNotSamePGMTime = true;
                    }
                    if (!SkipOSPCommand())
                    {
                        m_LastCmdInPGM = 0xF02;
                    }
                }                
			}
            catch (Exception e)
            {
                string strMessage = string.Format("IntegralSS: OnPreflightExecCommand: {0}", e.Message);
                // As in the property handlers, the exception is logged with the handler name and
                // swallowed.
                Device.AuditMessage(AuditLevel.Error, strMessage);
            }
        }
        private void OnPreflightSetPumpMode(CommandEventArgs args)
        {
            // Pump mode commands follow the same inside-the-block rule as DelaySS, but they only
            // raise a flag and record no last command.
            if (this.m_PfSamplePrepCompleted || this.m_PfBeginSPNumInPGM != 1)
            {
                this.m_PfPumpCommandNotInOSPBlock = true;
            }
        }
        //Preflight End Event
        private void OnPreflightEnd(PreflightEventArgs args)
        {
            // A null argument is logged and ends the check, so no program errors are reported.
            if (args == null)
            {
                string strMessage = "IntegralSS: OnPreflightEnd: args is null";
                Device.AuditMessage(AuditLevel.Error, strMessage);
                return;
            }

            if (!args.RunContext.IsSemanticCheck          // Program editor.
                && args.RunContext.IsReadyCheck           // System is... ready.
                && args.RunContext.IsPreExecCheck         // Inline?
                && args.RunContext.IsManual)              // Manual run - "Run Now".
            {
                // This happens in Manual Run Now, which in CM 6.70 no longer goes through preflight.
                return;
            }

            // Program errors are reported only for semantic checks or sample runs that are not
            // manual. Other contexts pass without messages.
            if ((args.RunContext.IsSemanticCheck
                || args.RunContext.IsSample)
                && ! args.RunContext.IsManual)
            {

                if (!this.m_PfHasBeginSPInPGM)
                {
                    m_CmDevice.AuditMessage(AuditLevel.Error, Resources.MSG_Error_BeginSP_Not_In_Pgm);
                }
                if (!this.m_PfHasEndSPInPGM)
                {
                    m_CmDevice.AuditMessage(AuditLevel.Error, Resources.MSG_Error_EndSP_Not_In_Pgm);
                }
                if (this.m_PfEndSPBeforeBeginSPInPGM)
                {
                    m_CmDevice.AuditMessage(AuditLevel.Error, Resources.MSG_Error_EndSP_Before_BeginSP_IN_Pgm);
                }
                // Either counter above one means more than one sample-prep block.
                if (this.m_PfBeginSPNumInPGM > 1 || this.m_PfEndSPNumInPGM > 1)
                {
                    m_CmDevice.AuditMessage(AuditLevel.Error, Resources.MSG_Error_Multiple_OSP_Block_In_Pgm);
                }
                if (this.m_PfStreamNumInPGM == 0)
                {
                    m_CmDevice.AuditMessage(AuditLevel.Error, Resources.MSG_Error_Stream_Not_In_Pgm);
                }
                if (this.m_PfStreamNumInPGM > 1)
                {
                    m_CmDevice.AuditMessage(AuditLevel.Error, Resources.MSG_Error_Multiple_Stream_Selection);
                }
                if (this.m_PfBeginSPAndEndSPNotSamePGMTime)
                {
                    m_CmDevice.AuditMessage(AuditLevel.Error, Resources.MSG_Error_Incorrect_Pgm_Time);
                }
                if (this.m_PfDelayCommandNotInOSPBlock)
                {
                    m_CmDevice.AuditMessage(AuditLevel.Error, Resources.MSG_Error_DelaySP_Not_In_OSP_Block);
                }
                if (this.m_PfPumpCommandNotInOSPBlock)
                {
                    m_CmDevice.AuditMessage(AuditLevel.Error, Resources.MSG_Error_PumpVolume_Not_In_OSP_Block);
                }
                if (this.m_PfSamplePrepBeforeBeginSPInPGM)
                {
                    m_CmDevice.AuditMessage(AuditLevel.Error, Resources.MSG_Error_SP_Command_Before_OSP_Block);
                }
                // A wellness command is an error in a program that also has sample-prep settings
                // or a delay.
                if (IsWellnessCmdInPGM && m_PfSamplePrepInPGM) {
                    m_CmDevice.AuditMessage(AuditLevel.Error, Resources.MSG_Calib_Cmd_In_Pgm_File);
                }
            }
        }

        // This event occurs after semantic check or preflight depending on pgm context.
        private void OnTransferPreflightToRun(PreflightEventArgs args)
        {
        }

        //Preflight Batch Begin Event
        private void OnBatchPreflightBegin(BatchPreflightEventArgs args)
        {
            if (m_DebugMode)
            {
                m_CmDevice.AuditMessage(AuditLevel.Information, "OnBatchPreflightBegin ");
            }
            // UpdatesWanted is set on every batch preflight whatever the debug mode, and the debug
            // message is the only other effect.
            args.BatchPreflight.UpdatesWanted = true;
        }

        //Preflight Batch End Event
        private void OnBatchPreflightEnd(BatchPreflightEventArgs args)
        {
            // This and the other batch handlers below only write a trace message, and only when
            // debug mode is on.
            if (m_DebugMode)
            {
                m_CmDevice.AuditMessage(AuditLevel.Information, "OnBatchPreflightEnd ");
            }
        }

        //Preflight Batch Sample Event
        private void OnBatchPreflightSample(SamplePreflightEventArgs args)
        {
            if (m_DebugMode)
            {
                m_CmDevice.AuditMessage(AuditLevel.Information, "OnBatchPreflightSampleProgram ");
            }
        }

        //Preflight Batch Standalone Event
        private void OnBatchPreflightStandAloneProgram(BatchEntryPreflightEventArgs args)
        {
            if (m_DebugMode)
            {
                m_CmDevice.AuditMessage(AuditLevel.Information, "OnBatchPreflightStandAloneProgram ");
            }
        }

        //Preflight Batch Emergency Event
        private void OnBatchPreflightEmergencyProgram(BatchEntryPreflightEventArgs args)
        {
            if (m_DebugMode)
            {
                m_CmDevice.AuditMessage(AuditLevel.Information, "OnBatchPreflightEmergencyProgram ");
            }
        }

        //Preflight Batch Powerfailure Event
        private void OnBatchPreflightPowerFailureProgram(BatchEntryPreflightEventArgs args)
        {
            if (m_DebugMode)
            {
                m_CmDevice.AuditMessage(AuditLevel.Information, "OnBatchPreflightPowerFailureProgram ");
            }
        }

        //Preflight Sequence Start Event
        private void OnSequenceStart(SequencePreflightEventArgs args)
        {
            // Next line introduced in IIC 1.23.0 to avoid commands from the previous sequence accidentally being executed.
            this.Driver.Main.ClearForeGroundQueue();
            // Should also clear the background queue to prevent potential timeouts after too many delayed commands.
            // Newly queued wellness commands were previously launched in the runtime and prevent the system from reaching Idle.
            this.Driver.Main.ClearBackGroundQueue();

            // In case we're at idle and processing a new sequence (assuming OnSequenceEnd comes after aborts), 
            // enable the queue to accept any commands from end of sequence programs using OSP.
            this.StreamSelectionWait = false;
            this.DelayWait = false;

            // The sequence preflight is stored and asked for updates. The next sample ID is one
            // past its running index, so RunningIndex 4 gives 5.
            m_CurrentSequencePreflight = args.SequencePreflight;
            m_CurrentSequencePreflight.UpdatesWanted = true;
            m_NextSampleID = m_CurrentSequencePreflight.RunningIndex + 1;

            // Pending waits and stream readiness are reset so a new sequence starts with the
            // stream reported as not ready.
            WaitQueue.Clear();
            StreamReady = 0;
            //By default, stream status should be not ready
            AuditMessage(AuditLevel.Information, "Set SSStreamReady = False");

            if (DebugMode)
            {
                m_CmDevice.AuditMessage(AuditLevel.Information, "OnSequenceStart");
            }
        }

        //Preflight Sequence End Event
        private void OnSequenceEnd(SequencePreflightEventArgs args)
        {
            if (DebugMode)
            {
                m_CmDevice.AuditMessage(AuditLevel.Information, "OnSequenceEnd");
            }
            // Ending a sequence drops the stored reference, sets the next sample ID to -1 and
            // empties the wait queue. The command queues cleared in OnSequenceStart are left alone
            // here.
            m_CurrentSequencePreflight = null;
            m_NextSampleID = -1;
            WaitQueue.Clear();
        }

        //Preflight Sequence Change Event
        private void OnSequenceChange(SequencePreflightEventArgs oldSequenceArgs, SequencePreflightEventArgs newSequenceArgs)
        {
            if (DebugMode)
            {
                m_CmDevice.AuditMessage(AuditLevel.Information, "OnSequenceChange ");
            }
            // Only the stored sequence preflight is replaced. The next sample ID and the wait
            // queue keep their values, and UpdatesWanted is not set on the new object.
            m_CurrentSequencePreflight = newSequenceArgs.SequencePreflight;
        }

        //convert long date to string

        private String LongDateToStr(uint date)
        {
            // This converts a stored 32-bit date to a short date string. It returns "---" for a
            // zero value and an empty string if the conversion throws.
            String strDate = String.Empty;
            try
            {
                // For an unsigned value, this test is true only for 0.
                if ((date <= 0))
                {
                    strDate = "---";
                    return strDate;
                }

                // The 32 bits are copied into the upper four bytes of an 8-byte buffer, so on a
                // little-endian machine the Int64 read back equals the value shifted left by 32.
                // For example, 1 becomes 4294967296.
                byte[] bDate = new byte[8];
                byte[] udate = System.BitConverter.GetBytes(date);
                for (int i = 0; i < 4; i++)
                {
                    bDate[i + 4] = udate[i];
                }
                // DateTime.FromBinary reads that Int64 as ticks plus a kind held in its top two
                // bits. A value it cannot accept throws and is caught below.
                DateTime calibrationDate = DateTime.FromBinary(System.BitConverter.ToInt64(bDate, 0));
                strDate = calibrationDate.Date.ToShortDateString();
            }
            catch (Exception e)
            {
                // The exception is logged at Information level and the still-empty string is
                // returned.
                AuditMessage(AuditLevel.Information, e.Message);
                return strDate;
            }
            return strDate;
        }

        //read calibration data from hardware device with the given index
        private void ReadCalibrationData(ushort cmdID, int offset, int type)
        {
            // The reply buffer is 32 bytes while m_CalibrationDataSize sets the length asked for.
            // Bytes 0 to 3 are read as a float value and bytes 4 to 7 as the raw date.
            byte[] value = new byte[32];
            bool replied = Driver.Comm.SendGetCmd(cmdID, value, m_CalibrationDataSize);
            // With no reply, the slot keeps its earlier values.
            if (replied)
            {

                float fValue = System.BitConverter.ToSingle(value, 0);
                uint ui32Date = System.BitConverter.ToUInt32(value, 4);
                // The type selects the field set: 0 is current, 1 is previous and 2 is factory.
                // Any other type reads the reply but stores nothing.
                if (type == 0)
                {
                    m_CalibrationData[offset].m_CurValue = fValue;
                    m_CalibrationData[offset].m_CurDate = ui32Date;
                }
                else if (1 == type)
                {
                    m_CalibrationData[offset].m_PrevValue = fValue;
                    m_CalibrationData[offset].m_PrevDate = ui32Date;
                }
                else if (2 == type)
                {
                    m_CalibrationData[offset].m_FacValue = fValue;
                    m_CalibrationData[offset].m_FacDate = ui32Date;
                }
            }

        }

        //update symbol file with calibration data
        private void UpdateLoadPumpCalSymbol()
        {
            // Slot 10 feeds the loading pump symbol. Each date goes through LongDateToStr, so a
            // zero date shows as "---".
            LoadingPumpCalib().CurrentValue = m_CalibrationData[10].m_CurValue;
            LoadingPumpCalib().CurrentDate = LongDateToStr(m_CalibrationData[10].m_CurDate);
            LoadingPumpCalib().PreviousValue = m_CalibrationData[10].m_PrevValue;
            LoadingPumpCalib().PreviousDate = LongDateToStr(m_CalibrationData[10].m_PrevDate);
            LoadingPumpCalib().FactoryValue = m_CalibrationData[10].m_FacValue;
            LoadingPumpCalib().FactoryDate = LongDateToStr(m_CalibrationData[10].m_FacDate);
        }

        //update symbol file with calibration data
        private void UpdateDilutePumpCalSymbol()
        {
            // Slot 11 feeds the dilution pump symbol in the same way.
            DilutionPumpCalib().CurrentValue = m_CalibrationData[11].m_CurValue;
            DilutionPumpCalib().CurrentDate = LongDateToStr(m_CalibrationData[11].m_CurDate);
            DilutionPumpCalib().PreviousValue = m_CalibrationData[11].m_PrevValue;
            DilutionPumpCalib().PreviousDate = LongDateToStr(m_CalibrationData[11].m_PrevDate);
            DilutionPumpCalib().FactoryValue = m_CalibrationData[11].m_FacValue;
            DilutionPumpCalib().FactoryDate = LongDateToStr(m_CalibrationData[11].m_FacDate);
        }

        //update offset trans cal
        private void UpdatePressuteTransOffsetCalSymbol()
        {

            // Slot 0 holds the pressure transducer offset, and slot 1 holds its slope.
            PresTransCalib().PresTranOffsetCurValue = m_CalibrationData[0].m_CurValue;
            PresTransCalib().PresTranOffsetCurDate = LongDateToStr(m_CalibrationData[0].m_CurDate);
            PresTransCalib().PresTranOffsetPrevValue = m_CalibrationData[0].m_PrevValue;
            PresTransCalib().PresTranOffsetPrevDate = LongDateToStr(m_CalibrationData[0].m_PrevDate);
            PresTransCalib().PresTranOffsetFacValue = m_CalibrationData[0].m_FacValue;
            PresTransCalib().PresTranOffsetFacDate = LongDateToStr(m_CalibrationData[0].m_FacDate);
        }

        //update slope trans cal
        private void UpdatePressuteTransSlopeCalSymbol()
        {
            PresTransCalib().PresTranSlopeCurValue = m_CalibrationData[1].m_CurValue;
            PresTransCalib().PresTranSlopeCurDate = LongDateToStr(m_CalibrationData[1].m_CurDate);
            PresTransCalib().PresTranSlopePrevValue = m_CalibrationData[1].m_PrevValue;
            PresTransCalib().PresTranSlopePrevDate = LongDateToStr(m_CalibrationData[1].m_PrevDate); 
            PresTransCalib().PresTranSlopeFacValue = m_CalibrationData[1].m_FacValue;
            PresTransCalib().PresTranSlopeFacDate = LongDateToStr(m_CalibrationData[1].m_FacDate);
        }

        //update offset cal of vessel heater
        private void UpdateVesselHeaterOffsetCalSymbol()
        {
            // Slots 6 and 7 hold the vessel heater offset and slope. Every field is current only
            // if ReadCalibrationData has filled the slot with all three types.
            VesselHeaterCalib().VesselHeaterOffsetCurValue = m_CalibrationData[6].m_CurValue;
            VesselHeaterCalib().VesselHeaterOffsetCurDate = LongDateToStr(m_CalibrationData[6].m_CurDate);
            VesselHeaterCalib().VesselHeaterOffsetPrevValue = m_CalibrationData[6].m_PrevValue;
            VesselHeaterCalib().VesselHeaterOffsetPrevDate = LongDateToStr(m_CalibrationData[6].m_PrevDate);
            VesselHeaterCalib().VesselHeaterOffsetFacValue = m_CalibrationData[6].m_FacValue;
            VesselHeaterCalib().VesselHeaterOffsetFacDate = LongDateToStr(m_CalibrationData[6].m_FacDate);
        }

        private void UpdateVesselHeaterSlopeCalSymbol()
        {
            VesselHeaterCalib().VesselHeaterSlopeCurValue = m_CalibrationData[7].m_CurValue;
            VesselHeaterCalib().VesselHeaterSlopeCurDate = LongDateToStr(m_CalibrationData[7].m_CurDate);
            VesselHeaterCalib().VesselHeaterSlopePrevValue = m_CalibrationData[7].m_PrevValue;
            VesselHeaterCalib().VesselHeaterSlopePrevDate = LongDateToStr(m_CalibrationData[7].m_PrevDate);
            VesselHeaterCalib().VesselHeaterSlopeFacValue = m_CalibrationData[7].m_FacValue;
            VesselHeaterCalib().VesselHeaterSlopeFacDate = LongDateToStr(m_CalibrationData[7].m_FacDate);
        }

        //update vial cooler cal
        private void UpdateVialCoolerOffsetCalSymbol()
        {
            // Slots 8 and 9 hold the vial cooler offset and slope.
            VialCoolerCalib().VialCoolerOffsetCurValue = m_CalibrationData[8].m_CurValue;
            VialCoolerCalib().VialCoolerOffsetCurDate = LongDateToStr(m_CalibrationData[8].m_CurDate);
            VialCoolerCalib().VialCoolerOffsetPrevValue = m_CalibrationData[8].m_PrevValue;
            VialCoolerCalib().VialCoolerOffsetPrevDate = LongDateToStr(m_CalibrationData[8].m_PrevDate);
            VialCoolerCalib().VialCoolerOffsetFacValue = m_CalibrationData[8].m_FacValue;
            VialCoolerCalib().VialCoolerOffsetFacDate = LongDateToStr(m_CalibrationData[8].m_FacDate);
        }
        private void UpdateVialCoolerSlopeCalSymbol()
        {
            VialCoolerCalib().VialCoolerSlopeCurValue = m_CalibrationData[9].m_CurValue;
            VialCoolerCalib().VialCoolerSlopeCurDate = LongDateToStr(m_CalibrationData[9].m_CurDate);
            VialCoolerCalib().VialCoolerSlopePrevValue = m_CalibrationData[9].m_PrevValue;
            VialCoolerCalib().VialCoolerSlopePrevDate = LongDateToStr(m_CalibrationData[9].m_PrevDate);
            VialCoolerCalib().VialCoolerSlopeFacValue = m_CalibrationData[9].m_FacValue;
            VialCoolerCalib().VialCoolerSlopeFacDate = LongDateToStr(m_CalibrationData[9].m_FacDate);
        }

        //update flowsensor cal
        private void UpdateFlowSensorOffsetCalSymbol(int index)
        {
            //Inlet
            if (index == 0)
            {
                // Flow sensor index 0 takes its offset from slot 2 and index 1 from slot 4. Any
                // other index updates nothing.
                FlowSensorCalib(0).FlowSensorOffsetCurValue = m_CalibrationData[2].m_CurValue;
                FlowSensorCalib(0).FlowSensorOffsetCurDate = LongDateToStr(m_CalibrationData[2].m_CurDate);
                FlowSensorCalib(0).FlowSensorOffsetPrevValue = m_CalibrationData[2].m_PrevValue;
                FlowSensorCalib(0).FlowSensorOffsetPrevDate = LongDateToStr(m_CalibrationData[2].m_PrevDate);
                FlowSensorCalib(0).FlowSensorOffsetFacValue = m_CalibrationData[2].m_FacValue;
                FlowSensorCalib(0).FlowSensorOffsetFacDate = LongDateToStr(m_CalibrationData[2].m_FacDate);

            }

            //Outlet
            else if (1 == index)
            {
                FlowSensorCalib(1).FlowSensorOffsetCurValue = m_CalibrationData[4].m_CurValue;
                FlowSensorCalib(1).FlowSensorOffsetCurDate = LongDateToStr(m_CalibrationData[4].m_CurDate);
                FlowSensorCalib(1).FlowSensorOffsetPrevValue = m_CalibrationData[4].m_PrevValue;
                FlowSensorCalib(1).FlowSensorOffsetPrevDate = LongDateToStr(m_CalibrationData[4].m_PrevDate);
                FlowSensorCalib(1).FlowSensorOffsetFacValue = m_CalibrationData[4].m_FacValue;
                FlowSensorCalib(1).FlowSensorOffsetFacDate = LongDateToStr(m_CalibrationData[4].m_FacDate);
            }
        }

        private void UpdateFlowSensorSlopeCalSymbol(int index)
        {
            // Inlet
            if (index == 0)
            {
                // The inlet slope comes from slot 3 and the outlet slope from slot 5, so each
                // sensor's offset and slope sit in adjacent slots.
                FlowSensorCalib(0).FlowSensorSlopeCurValue = m_CalibrationData[3].m_CurValue;
                FlowSensorCalib(0).FlowSensorSlopeCurDate = LongDateToStr(m_CalibrationData[3].m_CurDate);
                FlowSensorCalib(0).FlowSensorSlopePrevValue = m_CalibrationData[3].m_PrevValue;
                FlowSensorCalib(0).FlowSensorSlopePrevDate = LongDateToStr(m_CalibrationData[3].m_PrevDate);
                FlowSensorCalib(0).FlowSensorSlopeFacValue = m_CalibrationData[3].m_FacValue;
                FlowSensorCalib(0).FlowSensorSlopeFacDate = LongDateToStr(m_CalibrationData[3].m_FacDate);
            }

            // outlet
            else if (1 == index)
            {
                FlowSensorCalib(1).FlowSensorSlopeCurValue = m_CalibrationData[5].m_CurValue;
                FlowSensorCalib(1).FlowSensorSlopeCurDate = LongDateToStr(m_CalibrationData[5].m_CurDate);
                FlowSensorCalib(1).FlowSensorSlopePrevValue = m_CalibrationData[5].m_PrevValue;
                FlowSensorCalib(1).FlowSensorSlopePrevDate = LongDateToStr(m_CalibrationData[5].m_PrevDate);
                FlowSensorCalib(1).FlowSensorSlopeFacValue = m_CalibrationData[5].m_FacValue;
                FlowSensorCalib(1).FlowSensorSlopeFacDate = LongDateToStr(m_CalibrationData[5].m_FacDate);
            }
        }
    }
}
