/*
 * Handles the IntegralSS device's command and set-property callbacks. Handlers read a typed value
 * from the event arguments and convert it to the width the controller expects: UInt16 for modes,
 * positions and statuses, and float for rates, volumes and set points. They then queue a
 * ControlCmd code through QueueCmd with the event's retention time. While sample prep overlaps a
 * running sample, SkipOSPCommand decides whether a non-critical command is held back, and many
 * skipped values go to CheckEndOfCommand instead. Preflight handlers range-check values and set
 * flags that later preflight handlers read. Stream selection turns one stream number into
 * positions on up to three rotary valves.
 */
using System;
using System.Linq;
using System.Text;
using System.Diagnostics;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.IntegralSS.Properties;

namespace Mivotor.Torrerix.IntegralSS
{
    internal partial class IntegralSSDevice
    {
        /// <summary>
        /// Fills a fixed table of ten solenoid slots, creating a solenoid symbol only where the
        /// matching option is enabled.
        /// </summary>
        private void CreateSolenoidSymbols()
        {
            // m_SolenoidOption is indexed with the same counter, so it must hold at least ten
            // entries. A disabled option leaves its slot null.
            m_Solenoid = new IntegralSPSolenoid[10];
            for (uint i = 0; i != m_Solenoid.Length; i++)
            {
                // Names are 1-based, so slot 0 becomes dx800_Solenoid_1 and slot 9 becomes
                // dx800_Solenoid_10.
                string name = "dx800_Solenoid_" + (i + 1).ToString();
                if (m_SolenoidOption[i])
                {
                    // Only the name returned by Driver.Cfg.SubDeviceName reaches Create, not the
                    // base name built above.
                    name = Driver.Cfg.SubDeviceName(name);
                    m_Solenoid[i] = new IntegralSPSolenoid(Driver);
                    // The 1-based number passed here matches the suffix in the name.
                    m_Solenoid[i].Create(DDK, name, Device, i + 1);
                }
            }
        }
        /// <summary>
        /// Returns true only when all four conditions hold: overlap mode is on, a sequence
        /// preflight exists, its RunningIndex is above 0, and SamplePrepCompleted is 0. Example:
        /// RunningIndex 2 with SamplePrepCompleted 0 gives true. RunningIndex 0 always gives false,
        /// so the first sample's prep commands are never skipped.
        /// </summary>
        private bool SkipOSPCommand()
        {
            bool isSkip = false;
            // When running sample prep overlap and command has already queued,
            // don't queue non-critical (sample prep) command
            if (m_RunSampleOverlap && null != m_CurrentSequencePreflight)
            {
                if (m_CurrentSequencePreflight.RunningIndex > 0)
                {
                    if (0 == SamplePrepCompleted)
                    {
                        isSkip = true;
                    }
                }
            }
            return isSkip;
        }
        /// <summary>
        /// Starts a sample prep phase. cmdBeginSP is queued only in overlap mode for the first
        /// sample (RunningIndex 0). In every other case this handler only resets and audits the
        /// completion flag.
        /// </summary>
        private void OnCommandBeginSP(CommandEventArgs args)
        {
            // This reset must come first. SkipOSPCommand skips while SamplePrepCompleted is 0, so
            // from here on later overlapped samples have their prep commands held back as long as
            // the flag stays 0.
            SamplePrepCompleted = 0;
            m_CmDevice.AuditMessage(AuditLevel.Message, "Set SSSamplePrepCompleted = false");

            if (m_RunSampleOverlap && null != m_CurrentSequencePreflight)
            {
                if (m_CurrentSequencePreflight.RunningIndex == 0)
                {
                    // Later samples (RunningIndex above 0) queue nothing here.
                    QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdBeginSP, 0);
                }
            }
        }
        /// <summary>
        /// Acts only in a sample run context; in any other context nothing is queued or audited.
        /// </summary>
        private void OnCommandDelaySP(CommandEventArgs args)
        {
            if (args.RunContext.IsSample)
            {
                if (!SkipOSPCommand())
                {
                    // Duration is read as a double from the m_DelaySP command's parameter and
                    // narrowed to float for cmdSetDelayTime.
                    float duration = (float)(args.ParameterValue(m_DelaySP.FindParameter("Duration")) as IDoubleParameterValue).Value.Value;
                    QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetDelayTime, duration);
                }
                else
                {
                    // The skip is audited only in debug mode. Unlike the property handlers, a
                    // skipped delay is not passed to CheckEndOfCommand.
                    if (m_DebugMode)
                    {
                        m_CmDevice.AuditMessage(AuditLevel.Message, "Skip DelaySS command");
                    }
                }
            }
        }
        /// <summary>
        /// Queues cmdEndSP in every branch. The overlap and running-index checks only tell which
        /// phase is being ended, not whether the command is sent. It is not filtered by
        /// SkipOSPCommand.
        /// </summary>
        private void OnCommandEndSP(CommandEventArgs args)
        {
            if (m_RunSampleOverlap && null != m_CurrentSequencePreflight)
            {
                // End sample prep phase
                if (m_CurrentSequencePreflight.RunningIndex == 0)
                {
                    QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdEndSP, 0);
                }
                // End non-critical phase that is performed while running run phase
                else
                {
                    QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdEndSP, 0);
                }
            }
            else
            {
                QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdEndSP, 0);
            }
        }
        /// <summary>
        /// Starts a deliver-volume run on the loading or dilution pump. The pump is chosen by
        /// comparing the command object by reference. Any other command object is ignored.
        /// </summary>
        private void OnCommandSetPumpMode(CommandEventArgs args)
        {
            try
            {
                if (SkipOSPCommand())
                {
                    if (m_DebugMode)
                    {
                        m_CmDevice.AuditMessage(AuditLevel.Message, "Skip set pump deliver volume command");
                    }
                }
                else
                {
                    if ((args.Command == m_LoadingPumpCommand) || (args.Command == m_DilutionPumpCommand))
                    {
                        // A missing or non-integer Wait parameter gives null through the as-cast
                        // and leaves mode at 0.
                        IIntParameterValue param = args.ParameterValue(args.Command.FindParameter("Wait")) as IIntParameterValue;
                        int mode = 0;
                        if (param != null)
                        {
                            mode = param.Value.Value;
                        }
                        // Both pumps use the same mode value; only the command code differs.
                        if (args.Command == m_LoadingPumpCommand)
                        {
                            QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdStartLoadingPumpDeliverVolume, mode);
                        }
                        else
                        {
                            QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdStartDilutionPumpDeliverVolume, mode);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Failures are logged as audit errors and not rethrown.
                string errMsg = string.Format("OnCommandSetPumpMode: {0}", exc.Message);
                m_CmDevice.AuditMessage(AuditLevel.Error, errMsg);
            }
        }

        /// <summary>
        /// Stores the incoming integer unchanged. Only the audit text collapses it: any positive
        /// value logs True, while zero or negative logs False.
        /// </summary>
        private void OnSetPropertyStreamInUse(SetPropertyEventArgs args)
        {
            try
            {
                // If the read fails, the catch below logs it and StreamInUse keeps its previous
                // value, because the assignment comes after.
                int streamInUse = Int32FromIntEventArgs(args);
                StreamInUse = streamInUse;
                string auditMsg;
                if (streamInUse > 0)
                {
                    auditMsg = "Set StreamInUse = True";
                }
                else
                {
                    auditMsg = "Set StreamInUse = False";
                }
                m_CmDevice.AuditMessage(AuditLevel.Message, auditMsg);
            }
            catch (Exception exc)
            {
                string errMsg = string.Format("IntegralSS: OnSetPropertyStreamInUse: {0}", exc.Message);
                Device.AuditMessage(AuditLevel.Error, errMsg);
            }
        }
        /// <summary>
        /// Sets m_PfSamplePrepInPGM before validating, so even an out-of-range or unreadable value
        /// marks the program as containing StreamInUse. OnPreflightSetPropertyStreamPos reads this
        /// flag. Valid values are 0 and 1; anything else is audited as an error, not thrown.
        /// </summary>
        private void OnPreflightSetPropertyStreamInUse(SetPropertyEventArgs args)
        {
            m_PfSamplePrepInPGM = true;
            try
            {
                int streamInUse = Int32FromIntEventArgs(args);
                if (streamInUse < 0 || streamInUse > 1)
                {
                    Device.AuditMessage(AuditLevel.Error, Resources.MSG_InvalidControlMode);
                }
            }
            catch (Exception exc)
            {
                string errMsg = string.Format("OnPreflightSetPropertyStreamInUse: {0}", exc.Message);
                Device.AuditMessage(AuditLevel.Error, errMsg);
            }
        }
        /// <summary>
        /// Turns a 1-based stream number into commanded valve positions. Streams 1 to 7 go on valve
        /// 1, 8 to 14 on valve 2, and 15 and above on valve 3. Valves that do not carry the stream
        /// receive StreamSelectionMode. Stream 0 sends StreamSelectionMode to valve 1. These
        /// commands pass 1 as QueueCmd's second argument, where the other handlers here pass 0.
        /// </summary>
        private void ProcessStreamSelection(RetentionTime timeStamp, UInt16 newValue)
        {
            // This one value is sent as the commanded position to every valve that does not carry
            // the selected stream.
            const ushort StreamSelectionMode = 7;  // Mode 7

            if (0 <= newValue)
            {
                // With a single stream position there is nothing to switch. The stream is reported
                // in use at once and no valve command is queued.
                if (m_MaxStreamPos == 1)
                {
                    m_CmDevice.AuditMessage(AuditLevel.Message, "No stream selection");
                    StreamSelectionWait = false;
                    StreamInUse = 1;
                }
                else if (StreamPos == newValue)
                {
                    // Selecting the stream already held in StreamPos queues nothing and marks the
                    // stream in use.
                    m_CmDevice.AuditMessage(AuditLevel.Message, "Stream position has been changed already");
                    StreamSelectionWait = false;
                    StreamInUse = 1;
                }
                else
                {
                    // A real change: StreamSelectionWait goes true and StreamInUse goes to 0 while
                    // the valve commands below are pending.
                    StreamSelectionWait = true;
                    StreamInUse = 0;
                    // Example with m_MaxStreamPos 16: stream 3 sends position 2 to valve 1 and 7
                    // to valves 2 and 3. Stream 0 sends 7 to all three.
                    if (newValue < 8)
                    {
                        if (0 == newValue)
                        {
                            QueueCmd(timeStamp, 1, (ushort)ControlCmd.cmdSetRotaryValve1CmdPosition, StreamSelectionMode);
                        }
                        else
                        {
                            // Valve 1 positions are 0-based, so stream n maps to n - 1.
                            QueueCmd(timeStamp, 1, (ushort)ControlCmd.cmdSetRotaryValve1CmdPosition, (ushort)(newValue - 1));
                        }
                        // Valve 2 is addressed only when m_MaxStreamPos exceeds 8, and valve 3
                        // only when it exceeds 14.
                        if (m_MaxStreamPos > 8)
                        {
                            QueueCmd(timeStamp, 1, (ushort)ControlCmd.cmdSetRotaryValve2CmdPosition, StreamSelectionMode);
                        }
                        if (m_MaxStreamPos > 14)
                        {
                            QueueCmd(timeStamp, 1, (ushort)ControlCmd.cmdSetRotaryValve3CmdPosition, StreamSelectionMode);
                        }
                    }
                    else if (7 < newValue && newValue < 15)
                    {
                        // Example: stream 10 sets valve 1 to 7 and valve 2 to 10 % 8 = 2. Stream 8
                        // gives valve 2 position 0.
                        QueueCmd(timeStamp, 1, (ushort)ControlCmd.cmdSetRotaryValve1CmdPosition, StreamSelectionMode);
                        QueueCmd(timeStamp, 1, (ushort)ControlCmd.cmdSetRotaryValve2CmdPosition, (ushort)(newValue % 8));
                        if (m_MaxStreamPos > 14)
                        {
                            QueueCmd(timeStamp, 1, (ushort)ControlCmd.cmdSetRotaryValve3CmdPosition, StreamSelectionMode);
                        }
                    }
                    else
                    {
                        // Example: stream 17 sets valves 1 and 2 to 7 and valve 3 to 17 % 15 = 2;
                        // stream 15 gives position 0. Here valve 3 is addressed without checking
                        // m_MaxStreamPos.
                        QueueCmd(timeStamp, 1, (ushort)ControlCmd.cmdSetRotaryValve1CmdPosition, StreamSelectionMode);
                        QueueCmd(timeStamp, 1, (ushort)ControlCmd.cmdSetRotaryValve2CmdPosition, StreamSelectionMode);
                        QueueCmd(timeStamp, 1, (ushort)ControlCmd.cmdSetRotaryValve3CmdPosition, (ushort)(newValue % 15));
                    }
                }
            }

            // Values are range checked
            StreamPos = newValue;
        }
        /// <summary>
        /// Narrows the integer to UInt16 and hands it, with the event's retention time, to
        /// ProcessStreamSelection, which also records it in StreamPos.
        /// </summary>
        private void OnSetPropertyStreamPos(SetPropertyEventArgs args)
        {
            try
            {
                UInt16 newValue = (UInt16)Int32FromIntEventArgs(args);
                ProcessStreamSelection(args.RetentionTime, newValue);
            }
            catch (Exception exc)
            {
                string errMsg = string.Format("IntegralSS: OnSetPropertyStreamPos: {0}", exc.Message);
                Device.AuditMessage(AuditLevel.Error, errMsg);
            }
        }
        /// <summary>
        /// The increment comes before the try block, so m_PfStreamNumInPGM counts every StreamPos
        /// assignment the preflight sees, including invalid ones.
        /// </summary>
        private void OnPreflightSetPropertyStreamPos(SetPropertyEventArgs args)
        {
            m_PfStreamNumInPGM++;
            try
            {
                int newValue = Int32FromIntEventArgs(args);
                // Valid positions run from 0 to m_MaxStreamPos inclusive. Out-of-range values are
                // audited as errors and checking continues.
                if (newValue < 0 || newValue > m_MaxStreamPos)
                {
                    Device.AuditMessage(AuditLevel.Error, Resources.MSG_InvalidStreamPos);
                }

                // If a StreamInUse preflight has already set the flag, a StreamPos in a
                // semantic-check or sample context is reported as an error. Other contexts pass
                // without a message.
                if (m_PfSamplePrepInPGM)
                {
                    if (args.RunContext.IsSemanticCheck || args.RunContext.IsSample)
                    {
                        Device.AuditMessage(AuditLevel.Error, Resources.MSG_Error_Stream_Not_In_Pgm_Block);
                    }
                }
            }
            catch (Exception exc)
            {
                string errMsg = string.Format("IntegralSS: OnPreflightSetPropertyStreamPosition: {0}", exc.Message);
                Device.AuditMessage(AuditLevel.Error, errMsg);
            }
        }
        /// <summary>
        /// Records the stream lock and reacts to unlocking. It prepares for the next sample on a
        /// 1-to-0 change in overlap mode, and it clears StreamReady whenever the lock is 0.
        /// </summary>
        private void OnSetPropertyStreamLock(SetPropertyEventArgs args)
        {
            try
            {
                int streamLock = Int32FromIntEventArgs(args);
                // Stream gets unlocked, get ready for the next sample
                if (1 == StreamLock && 0 == streamLock)
                {
                    // StreamLock still holds the old value here because it is assigned after this
                    // block. Only a 1-to-0 change in overlap mode calls GetReadyForNextSample, and
                    // that call runs before the new value is stored.
                    if (m_RunSampleOverlap)
                    {
                        GetReadyForNextSample();
                    }
                }
                // The new value is stored before the audit and before the check below, so that
                // check tests the incoming value.
                StreamLock = streamLock;
                string auditMsg;
                if (streamLock > 0)
                {
                    auditMsg = "Set SampleLock = True";
                }
                else
                {
                    auditMsg = "Set SampleLock = False";
                }
                // Any positive value is logged as True, zero or negative as False.
                Device.AuditMessage(AuditLevel.Message, auditMsg);

                // Stream sample_lock goes off, all hardware goes off/idle/standby
                if (0 == StreamLock)
                {
                    // Every write of 0 clears StreamReady, not only the 1-to-0 change; a repeated
                    // 0 clears it again.
                    StreamReady = 0;
                    AuditMessage(AuditLevel.Message, "Set SSStreamReady = False");
                }
            }
            catch (Exception exc)
            {
                string errMsg = string.Format("OnSetPropertyStreamPos: {0}", exc.Message);
                Device.AuditMessage(AuditLevel.Error, errMsg);
            }
        }
        /// <summary>
        /// Accepts only 0 and 1. Out-of-range values are audited as errors, not thrown.
        /// </summary>
        private void OnPreflightSetPropertyStreamLock(SetPropertyEventArgs args)
        {
            Trace.WriteLine("IntegralSS: OnPreflightSetPropertyStreamPos()");
            try
            {
                int newValue = Int32FromIntEventArgs(args);
                if (newValue < 0 || newValue > 1)
                {
                    Device.AuditMessage(AuditLevel.Error, Resources.MSG_InvalidControlMode);
                }
            }
            catch (Exception exc)
            {
                string errMsg = string.Format("IntegralSS: OnPreflightSetPropertyStreamLock: {0}", exc.Message);
                Device.AuditMessage(AuditLevel.Error, errMsg);
            }
        }
        /// <summary>
        /// Negative values are dropped without a message and the property keeps its previous value;
        /// zero is accepted. The float read is widened to double for Update.
        /// </summary>
        private void OnSetPropertyTotalStrokes1(SetPropertyEventArgs args)
        {
            double newValue = FloatFromDoubleEventArgs(args);
            // Total Stroke 1 accumulated value
            if (0 <= newValue)
            {
                m_TotalStrokes1Property.Update(newValue);
            }
        }
        /// <summary>
        /// Same rule as for stroke counter 1: a negative value leaves m_TotalStrokes2Property
        /// unchanged.
        /// </summary>
        private void OnSetPropertyTotalStrokes2(SetPropertyEventArgs args)
        {
            double newValue = FloatFromDoubleEventArgs(args);
            // Total Stroke 2 accumulated value
            if (0 <= newValue)
            {
                m_TotalStrokes2Property.Update(newValue);
            }
        }
        /// <summary>
        /// Negative deltas are ignored, so this property only ever receives values of 0 or more.
        /// </summary>
        private void OnSetPropertyDeltaTotalStrokes(SetPropertyEventArgs args)
        {
            double newValue = FloatFromDoubleEventArgs(args);
            // Delta Total Stroke accumulated value
            if (0 <= newValue)
            {
                m_DeltaTotalStrokesProperty.Update(newValue);
            }
        }
        /// <summary>
        /// Negative readings are ignored; 0 and above update m_GramsMeasuredProperty.
        /// </summary>
        private void OnSetPropertyGramsMeasured(SetPropertyEventArgs args)
        {
            double newValue = FloatFromDoubleEventArgs(args);
            if (0 <= newValue)
            {
                m_GramsMeasuredProperty.Update(newValue);
            }
        }
        /// <summary>
        /// Reads through GetValueDouble instead of FloatFromDoubleEventArgs, then applies the same
        /// non-negative filter.
        /// </summary>
        private void OnSetPropertyRatioGramstoStrokes(SetPropertyEventArgs args)
        {
            double newValue = GetValueDouble(args);
            if (0 <= newValue)
            {
                m_RatioGramstoStrokesProperty.Update(newValue);
            }
        }
        /// <summary>
        /// Builds a space-padded serial number from the SetSerialNumber parameter, stores it in
        /// SerialNumber, and queues 32 bytes with cmdSetSerialNumber.
        /// </summary>
        private void OnCommand_SetSerialNo(CommandEventArgs args)
        {
            string serialNumber = (args.ParameterValue(m_CmdSetSerialNo.FindParameter("SetSerialNumber")) as IStringParameterValue).Value;
            // The buffer holds 33 bytes. Index 32 is never written by either loop and stays 0.
            Byte[] serialNumberBytes = new Byte[33];
            for (int i = 0; i < serialNumber.Length; i++)
            {
                // Each character is cast to a byte, keeping only its low 8 bits.
                serialNumberBytes[i] = (Byte)serialNumber[i];
            }
            // Example: "AB12" fills bytes 0 to 3, and bytes 4 to 31 become spaces.
            for (int i = serialNumber.Length; i < 32; i++)
            {
                serialNumberBytes[i] = (Byte)' ';
            }

            // All 33 bytes are decoded as ASCII, so the stored SerialNumber ends with the 0 byte
            // after the 32 padded characters.
            SerialNumber = Encoding.ASCII.GetString(serialNumberBytes);
            // Only the first 32 bytes are queued; the extra buffer byte is not sent.
            QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetSerialNumber, serialNumberBytes, 32);
            serialNumberBytes = null;
        }
        /// <summary>
        /// Routes by property identity: the mode property sends a UInt16 mode and the nominal
        /// property a float set point; any other property is ignored. When SkipOSPCommand is true,
        /// the value goes to CheckEndOfCommand with the same time and command code QueueCmd would
        /// have received, and the skip is audited only in debug mode.
        /// </summary>
        private void OnSetPropertyVesselHeater(SetPropertyEventArgs args)
        {
            try
            {
                if (args.Property == m_VesselHeaterModeProperty)
                {
                    // The integer is narrowed to UInt16 for the mode command.
                    UInt16 mode = (UInt16)Int32FromIntEventArgs(args);
                    if (!SkipOSPCommand())
                    {
                        QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetVesselHeaterMode, mode);
                    }
                    else
                    {
                        if (m_DebugMode)
                        {
                            m_CmDevice.AuditMessage(AuditLevel.Message, "Skip VesselHeatererModeProperty command");
                        }
                        CheckEndOfCommand(args.RetentionTime, (ushort)ControlCmd.cmdSetVesselHeaterMode, mode);
                    }
                }
                else if (args.Property == m_VesselHeaterNominalProperty)
                {
                    // The set point travels as a float, not as the double the property carries.
                    float point = FloatFromDoubleEventArgs(args);
                    if (!SkipOSPCommand())
                    {
                        QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetVesselHeaterTemp, point);
                    }
                    else
                    {
                        if (m_DebugMode)
                        {
                            m_CmDevice.AuditMessage(AuditLevel.Message, "Skip VesselHeaterSetPointProperty command");
                        }
                        CheckEndOfCommand(args.RetentionTime, (ushort)ControlCmd.cmdSetVesselHeaterTemp, point);
                    }
                }
            }
            catch (Exception exc)
            {
                string errMsg = string.Format("OnSetPropertyVesselHeater: {0}", exc.Message);
                Device.AuditMessage(AuditLevel.Error, errMsg);
            }
        }
        /// <summary>
        /// Follows the vessel heater pattern for the vial cooler mode and temperature commands,
        /// including the skip path through CheckEndOfCommand.
        /// </summary>
        private void OnSetPropertyVialCooler(SetPropertyEventArgs args)
        {
            try
            {
                if (args.Property == m_VialCoolerModeProperty)
                {
                    UInt16 mode = (UInt16)Int32FromIntEventArgs(args);
                    if (!SkipOSPCommand())
                    {
                        QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetVialCoolerMode, mode);
                    }
                    else
                    {
                        if (m_DebugMode)
                        {
                            m_CmDevice.AuditMessage(AuditLevel.Message, "Skip VialCoolerModeProperty command");
                        }
                        CheckEndOfCommand(args.RetentionTime, (ushort)ControlCmd.cmdSetVialCoolerMode, mode);
                    }
                }
                else if (args.Property == m_VialCoolerNominalProperty)
                {
                    float point = FloatFromDoubleEventArgs(args);
                    if (!SkipOSPCommand())
                    {
                        QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetVialCoolerTemp, point);
                    }
                    else
                    {
                        if (m_DebugMode)
                        {
                            m_CmDevice.AuditMessage(AuditLevel.Message, "Skip VialCoolerSetPointProperty command");
                        }
                        CheckEndOfCommand(args.RetentionTime, (ushort)ControlCmd.cmdSetVialCoolerTemp, point);
                    }
                }
            }
            catch (Exception exc)
            {
                string errMsg = string.Format("OnSetPropertyVialCooler: {0}", exc.Message);
                Device.AuditMessage(AuditLevel.Error, errMsg);
            }
        }
        /// <summary>
        /// Sends the low and high limits of the two flow sensors as floats. These commands do not
        /// consult SkipOSPCommand, so they are queued even during overlapped sample prep.
        /// </summary>
        private void OnSetPropertyFlowSensor(SetPropertyEventArgs args)
        {
            try
            {
                // Each limit property is matched by reference; a property matching none of the
                // four is ignored.
                if (args.Property == m_FlowSensor1LLimitProperty)
                {
                    float limit = FloatFromDoubleEventArgs(args);
                    QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetFlowSensor1LowLimit, limit);
                }
                else if (args.Property == m_FlowSensor1HLimitProperty)
                {
                    float limit = FloatFromDoubleEventArgs(args);
                    QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetFlowSensor1HighLimit, limit);
                }
                else if (args.Property == m_FlowSensor2LLimitProperty)
                {
                    float limit = FloatFromDoubleEventArgs(args);
                    QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetFlowSensor2LowLimit, limit);
                }
                else if (args.Property == m_FlowSensor2HLimitProperty)
                {
                    float limit = FloatFromDoubleEventArgs(args);
                    QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetFlowSensor2HighLimit, limit);
                }
            }
            catch (Exception exc)
            {
                string errMsg = string.Format("OnSetPropertyFlowSensor: {0}", exc.Message);
                Device.AuditMessage(AuditLevel.Error, errMsg);
            }
        }
        /// <summary>
        /// Maps pump 1 and pump 2 properties to their commands. Modes and percentages are sent as
        /// UInt16, while rates, volumes and strokes are sent as float. Skipped values go to
        /// CheckEndOfCommand without a debug audit.
        /// </summary>
        private void OnSetPropertyPump(SetPropertyEventArgs args)
        {
            try
            {
                if (args.Property == m_Pump1ModeProperty)
                {
                    UInt16 mode = (UInt16)Int32FromIntEventArgs(args);
                    if (!SkipOSPCommand())
                    {
                        QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetPump1Mode, mode);
                    }
                    else
                    {
                        CheckEndOfCommand(args.RetentionTime, (ushort)ControlCmd.cmdSetPump1Mode, mode);
                    }
                }
                else if (args.Property == m_Pump1FlowRateProperty)
                {
                    float flowRate = FloatFromDoubleEventArgs(args);
                    if (!SkipOSPCommand())
                    {
                        QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetPump1FlowRate, flowRate);
                    }
                    else
                    {
                        CheckEndOfCommand(args.RetentionTime, (ushort)ControlCmd.cmdSetPump1FlowRate, flowRate);
                    }
                }
                else if (args.Property == m_Pump1TotalVolumeProperty)
                {
                    float volume = FloatFromDoubleEventArgs(args);
                    if (!SkipOSPCommand())
                    {
                        QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetPump1TotalVolume, volume);
                    }
                    else
                    {
                        CheckEndOfCommand(args.RetentionTime, (ushort)ControlCmd.cmdSetPump1TotalVolume, volume);
                    }
                }
                else if (args.Property == m_Pump1TotalStrokeProperty)
                {
                    float strokeVol = FloatFromDoubleEventArgs(args);
                    if (!SkipOSPCommand())
                    {
                        QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetPump1TotalStrokes, strokeVol);
                    }
                    else
                    {
                        CheckEndOfCommand(args.RetentionTime, (ushort)ControlCmd.cmdSetPump1TotalStrokes, strokeVol);
                    }
                }
                else if (args.Property == m_Pump1DeliverVolumeProperty)
                {
                    // Pump 1 deliver volume and percentage stroke use the loading-pump command
                    // codes.
                    float deliverVol = FloatFromDoubleEventArgs(args);
                    if (!SkipOSPCommand())
                    {
                        QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetLoadingPumpDeliverVolume, deliverVol);
                    }
                    else
                    {
                        CheckEndOfCommand(args.RetentionTime, (ushort)ControlCmd.cmdSetLoadingPumpDeliverVolume, deliverVol);
                    }
                }
                else if (args.Property == m_Pump1PercentageStrokeProperty)
                {
                    UInt16 percentage = (UInt16)Int32FromIntEventArgs(args);
                    if (!SkipOSPCommand())
                    {
                        QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetLoadingPumpPercentageStroke, percentage);
                    }
                    else
                    {
                        CheckEndOfCommand(args.RetentionTime, (ushort)ControlCmd.cmdSetLoadingPumpPercentageStroke, percentage);
                    }
                }
                else if (args.Property == m_Pump2ModeProperty)
                {
                    UInt16 mode = (UInt16)Int32FromIntEventArgs(args);
                    if (!SkipOSPCommand())
                    {
                        QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetPump2Mode, mode);
                    }
                    else
                    {
                        CheckEndOfCommand(args.RetentionTime, (ushort)ControlCmd.cmdSetPump2Mode, mode);
                    }
                }
                else if (args.Property == m_Pump2FlowRateProperty)
                {
                    float flowRate = FloatFromDoubleEventArgs(args);
                    if (!SkipOSPCommand())
                    {
                        QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetPump2FlowRate, flowRate);
                    }
                    else
                    {
                        CheckEndOfCommand(args.RetentionTime, (ushort)ControlCmd.cmdSetPump2FlowRate, flowRate);
                    }
                }
                else if (args.Property == m_Pump2TotalVolumeProperty)
                {
                    float volume = FloatFromDoubleEventArgs(args);
                    if (!SkipOSPCommand())
                    {
                        QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetPump2TotalVolume, volume);
                    }
                    else
                    {
                        CheckEndOfCommand(args.RetentionTime, (ushort)ControlCmd.cmdSetPump2TotalVolume, volume);
                    }
                }
                else if (args.Property == m_Pump2TotalStrokeProperty)
                {
                    float strokeVol = FloatFromDoubleEventArgs(args);
                    if (!SkipOSPCommand())
                    {
                        QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetPump2TotalStrokes, strokeVol);
                    }
                    else
                    {
                        CheckEndOfCommand(args.RetentionTime, (ushort)ControlCmd.cmdSetPump2TotalStrokes, strokeVol);
                    }
                }
                else if (args.Property == m_Pump2DeliverVolumeProperty)
                {
                    // Pump 2 deliver volume and percentage stroke use the dilution-pump command
                    // codes.
                    float deliverVol = FloatFromDoubleEventArgs(args);
                    if (!SkipOSPCommand())
                    {
                        QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetDilutionPumpDeliverVolume, deliverVol);
                    }
                    else
                    {
                        CheckEndOfCommand(args.RetentionTime, (ushort)ControlCmd.cmdSetDilutionPumpDeliverVolume, deliverVol);
                    }
                }
                else if (args.Property == m_Pump2PercentageStrokeProperty)
                {
                    ushort percentage = (UInt16)Int32FromIntEventArgs(args);
                    if (!SkipOSPCommand())
                    {
                        QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetDilutionPumpPercentageStroke, percentage);
                    }
                    else
                    {
                        CheckEndOfCommand(args.RetentionTime, (ushort)ControlCmd.cmdSetDilutionPumpPercentageStroke, percentage);
                    }
                }
            }
            catch (Exception exc)
            {
                string errMsg = string.Format("OnSetPropertyPump: {0}", exc.Message);
                Device.AuditMessage(AuditLevel.Error, errMsg);
            }
        }
        /// <summary>
        /// Motor 1 speed is read as an integer and sent as UInt16, while motor 2 speed is read as a
        /// double and sent as float. The two speed commands therefore carry different payload
        /// types. Skips are audited only in debug mode and then passed to CheckEndOfCommand.
        /// </summary>
        private void OnSetPropertyMixerMotor(SetPropertyEventArgs args)
        {
            try
            {
                if (args.Property == m_MixerMotor1ModeProperty)
                {
                    UInt16 mode = (UInt16)Int32FromIntEventArgs(args);
                    if (!SkipOSPCommand())
                    {
                        QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetMixerMotor1Mode, mode);
                    }
                    else
                    {
                        if (m_DebugMode)
                        {
                            m_CmDevice.AuditMessage(AuditLevel.Message, "Skip MixerMotor1ModeProperty command");
                        }
                        CheckEndOfCommand(args.RetentionTime, (ushort)ControlCmd.cmdSetMixerMotor1Mode, mode);
                    }
                }
                else if (args.Property == m_MixerMotor1NominalProperty)
                {
                    UInt16 speed = (UInt16)Int32FromIntEventArgs(args);
                    if (!SkipOSPCommand())
                    {
                        QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetMixerMotor1Speed, speed);
                    }
                    else
                    {
                        if (m_DebugMode)
                        {
                            m_CmDevice.AuditMessage(AuditLevel.Message, "Skip MixerMotor1NominalProperty command");
                        }
                        CheckEndOfCommand(args.RetentionTime, (ushort)ControlCmd.cmdSetMixerMotor1Speed, speed);
                    }
                }
                else if (args.Property == m_MixerMotor2ModeProperty)
                {
                    UInt16 mode = (UInt16)Int32FromIntEventArgs(args);
                    if (!SkipOSPCommand())
                    {
                        QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetMixerMotor2Mode, mode);
                    }
                    else
                    {
                        if (m_DebugMode)
                        {
                            m_CmDevice.AuditMessage(AuditLevel.Message, "Skip DCVoltageControlModeProperty command");
                        }
                        CheckEndOfCommand(args.RetentionTime, (ushort)ControlCmd.cmdSetMixerMotor2Mode, mode);
                    }
                }
                else if (args.Property == m_MixerMotor2NominalProperty)
                {
                    float speed = FloatFromDoubleEventArgs(args);
                    if (!SkipOSPCommand())
                    {
                        QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetMixerMotor2Speed, speed);
                    }
                    else
                    {
                        if (m_DebugMode)
                        {
                            m_CmDevice.AuditMessage(AuditLevel.Message, "Skip DCVoltageControlNominalProperty command");
                        }
                        CheckEndOfCommand(args.RetentionTime, (ushort)ControlCmd.cmdSetMixerMotor2Speed, speed);
                    }
                }
            }
            catch (Exception exc)
            {
                string errMsg = string.Format("OnSetPropertyMixerMotor: {0}", exc.Message);
                Device.AuditMessage(AuditLevel.Error, errMsg);
            }
        }
        /// <summary>
        /// Handles mode and commanded position for three rotary valves, with the same skip path as
        /// the other hardware handlers. Unmatched properties are ignored.
        /// </summary>
        private void OnSetPropertyRotary(SetPropertyEventArgs args)
        {
            try
            {
                if (args.Property == m_RotaryValve1ModeProperty)
                {
                    UInt16 mode = (UInt16)Int32FromIntEventArgs(args);
                    // Only a mode of 2 is rewritten. Every other mode, including 3, passes
                    // unchanged, so 2 and 3 reach the controller as the same value.
                    if (mode == 2)      // Changed the mode that is used for 15P valve
                    {
                        mode = 3;
                    }
                    if (!SkipOSPCommand())
                    {
                        QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetRotaryValve1Mode, mode);
                    }
                    else
                    {
                        CheckEndOfCommand(args.RetentionTime, (ushort)ControlCmd.cmdSetRotaryValve1Mode, mode);
                    }
                }
                else if (args.Property == m_RotaryValve2ModeProperty)
                {
                    UInt16 mode = (UInt16)Int32FromIntEventArgs(args);
                    // Same 2-to-3 rewrite as for valve 1.
                    if (mode == 2)      // Changed the mode that is used for 15P valve
                    {
                        mode = 3;
                    }
                    if (!SkipOSPCommand())
                    {
                        QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetRotaryValve2Mode, mode);
                    }
                    else
                    {
                        CheckEndOfCommand(args.RetentionTime, (ushort)ControlCmd.cmdSetRotaryValve2Mode, mode);
                    }
                }
                else if (args.Property == m_RotaryValve3ModeProperty)
                {
                    UInt16 mode = (UInt16)Int32FromIntEventArgs(args);
                    // Same 2-to-3 rewrite as for valve 1.
                    if (mode == 2)      // Changed the mode that is used for 15P valve
                    {
                        mode = 3;
                    }
                    if (!SkipOSPCommand())
                    {
                        QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetRotaryValve3Mode, mode);
                    }
                    else
                    {
                        CheckEndOfCommand(args.RetentionTime, (ushort)ControlCmd.cmdSetRotaryValve3Mode, mode);
                    }
                }
                else if (args.Property == m_RotaryValve1PositionProperty)
                {
                    UInt16 position = (UInt16)Int32FromIntEventArgs(args);
                    // Styles 2 and 4 take a 1-based position and send it 0-based, so a property
                    // value of 5 is sent as 4. Other styles send the value unchanged.
                    if ((2 == m_RotaryValve1Style) || (4 == m_RotaryValve1Style))
                    {
                        position--;    // Alternate stream starts from 0.
                    }
                    if (!SkipOSPCommand())
                    {
                        QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetRotaryValve1CmdPosition, position);
                    }
                    else
                    {
                        CheckEndOfCommand(args.RetentionTime, (ushort)ControlCmd.cmdSetRotaryValve1CmdPosition, position);
                    }
                }
                else if (args.Property == m_RotaryValve2PositionProperty)
                {
                    UInt16 position = (UInt16)Int32FromIntEventArgs(args);
                    // Same style rule as valve 1, read from this valve's own style field.
                    if ((2 == m_RotaryValve2Style) || (4 == m_RotaryValve2Style))
                    {
                        position--;    // Alternate stream starts from 0.
                    }
                    if (!SkipOSPCommand())
                    {
                        QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetRotaryValve2CmdPosition, position);
                    }
                    else
                    {
                        CheckEndOfCommand(args.RetentionTime, (ushort)ControlCmd.cmdSetRotaryValve2CmdPosition, position);
                    }
                }
                else if (args.Property == m_RotaryValve3PositionProperty)
                {
                    UInt16 position = (UInt16)Int32FromIntEventArgs(args);
                    // Same style rule as valve 1, read from this valve's own style field.
                    if ((2 == m_RotaryValve3Style) || (4 == m_RotaryValve3Style))
                    {
                        position--;    // Alternate stream starts from 0.
                    }
                    if (!SkipOSPCommand())
                    {
                        QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetRotaryValve3CmdPosition, position);
                    }
                    else
                    {
                        CheckEndOfCommand(args.RetentionTime, (ushort)ControlCmd.cmdSetRotaryValve3CmdPosition, position);
                    }
                }
            }
            catch (Exception exc)
            {
                string errMsg = string.Format("OnSetPropertyRotaryValve: {0}", exc.Message);
                Device.AuditMessage(AuditLevel.Error, errMsg);
            }
        }
        /// <summary>
        /// Reads the status once as UInt16 before matching it against the six LED properties. A
        /// read failure therefore stops the handler before any LED is chosen and is logged by the
        /// catch.
        /// </summary>
        private void OnSetPropertyLEDStatus(SetPropertyEventArgs args)
        {
            try
            {
                UInt16 status = (UInt16)Int32FromIntEventArgs(args);
                if (args.Property == m_LED1StatusProperty)
                {
                    if (!SkipOSPCommand())
                    {
                        // In the skip case the status goes to CheckEndOfCommand instead, with a
                        // debug-only audit; the other five LEDs follow the same pattern.
                        QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetLED1Status, status);
                    }
                    else
                    {
                        if (m_DebugMode)
                        {
                            m_CmDevice.AuditMessage(AuditLevel.Message, "Skip Set StatusLED1 Property command");
                        }
                        CheckEndOfCommand(args.RetentionTime, (ushort)ControlCmd.cmdSetLED1Status, status);
                    }
                }
                else if (args.Property == m_LED2StatusProperty)
                {
                    if (!SkipOSPCommand())
                    {
                        QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetLED2Status, status);
                    }
                    else
                    {
                        if (m_DebugMode)
                        {
                            m_CmDevice.AuditMessage(AuditLevel.Message, "Skip Set StatusLED2 Property command");
                        }
                        CheckEndOfCommand(args.RetentionTime, (ushort)ControlCmd.cmdSetLED2Status, status);
                    }

                }
                else if (args.Property == m_LED3StatusProperty)
                {
                    if (!SkipOSPCommand())
                    {
                        QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetLED3Status, status);
                    }
                    else
                    {
                        if (m_DebugMode)
                        {
                            m_CmDevice.AuditMessage(AuditLevel.Message, "Skip Set StatusLED3 Property command");
                        }
                        CheckEndOfCommand(args.RetentionTime, (ushort)ControlCmd.cmdSetLED3Status, status);
                    }

                }
                else if (args.Property == m_LED4StatusProperty)
                {
                    if (!SkipOSPCommand())
                    {
                        QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetLED4Status, status);
                    }
                    else
                    {
                        if (m_DebugMode)
                        {
                            m_CmDevice.AuditMessage(AuditLevel.Message, "Skip Set StatusLED4 Property command");
                        }
                        CheckEndOfCommand(args.RetentionTime, (ushort)ControlCmd.cmdSetLED4Status, status);
                    }

                }
                else if (args.Property == m_LED5StatusProperty)
                {
                    if (!SkipOSPCommand())
                    {
                        QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetLED5Status, status);
                    }
                    else
                    {
                        if (m_DebugMode)
                        {
                            m_CmDevice.AuditMessage(AuditLevel.Message, "Skip Set StatusLED5 Property command");
                        }
                        CheckEndOfCommand(args.RetentionTime, (ushort)ControlCmd.cmdSetLED5Status, status);
                    }

                }
                else if (args.Property == m_LED6StatusProperty)
                {
                    if (!SkipOSPCommand())
                    {
                        QueueCmd(args.RetentionTime, 0, (ushort)ControlCmd.cmdSetLED6Status, status);
                    }
                    else
                    {
                        if (m_DebugMode)
                        {
                            m_CmDevice.AuditMessage(AuditLevel.Message, "Skip Set StatusLED6 Property command");
                        }
                        CheckEndOfCommand(args.RetentionTime, (ushort)ControlCmd.cmdSetLED6Status, status);
                    }
                }
            }
            catch (Exception exc)
            {
                // Failures are logged as audit errors and not rethrown.
                string errMsg = string.Format("OnSetPropertyLedStatus: {0}", exc.Message);
                Device.AuditMessage(AuditLevel.Error, errMsg);
            }
        }
    }
}
