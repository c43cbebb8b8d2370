/*
 * Turns the program steps of the sample after the running one into timed entries in WaitQueue, so
 * the device can prepare that sample while the current one still runs. It also reacts to runtime
 * broadcasts: abort and immediate-stop broadcasts reset sample-prep state and clear the driver
 * queues under Driver.DataLock, and a change of next-sample info clears SamplePrepCompleted.
 * During preflight, the pump, rotary valve and vessel heater handlers check each property value,
 * audit an error when it is out of range, and record the last command code, parameter, time and
 * run state unless SkipOSPCommand says to skip them. Each call to GetNextSamplePgmCommands that
 * gets past its guards advances m_NextSampleID by one, so every upcoming sample is queued once.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Runtime;
using System.Security;
using System.Windows;
using Mivotor.CmDevice.DDK;
using Mivotor.Torrerix.Symbols;
using static Mivotor.Torrerix.IntegralSS.Properties.Resources;

// File IntegralSSDevice.cs of IntegralSS project

namespace Mivotor.Torrerix.IntegralSS {
    internal partial class IntegralSSDevice {
        /// <summary>
        /// Works only when a preflight sequence exists, m_NextSampleID is inside its sample list,
        /// and that index is exactly one past RunningIndex. For example, with RunningIndex 2, only
        /// m_NextSampleID 3 passes. Any other case returns with no queue change and no audit.
        /// Because the method ends by incrementing m_NextSampleID, a second call for the same
        /// running sample fails the third guard and does nothing.
        /// </summary>
        internal void GetNextSamplePgmCommands() {
            if (m_CurrentSequencePreflight == null) {
                return;
            }
            if (m_NextSampleID >= m_CurrentSequencePreflight.Samples.Count) {
                return;
            }
            if (m_CurrentSequencePreflight.RunningIndex + 1 != m_NextSampleID) {
                return;
            }

            // This timestamp tracks the time of the most recent queued entry. It starts at the
            // run's program time, and every command step and property step moves it forward.
            // Property steps measure their inserted delays from it.
            RetentionTime timestampForFirstCommandOfNextSample = m_CurrentSequencePreflight.Samples[m_NextSampleID].RunContext.ProgramTime;
            ushort lastCmdCode;
            // The interpolation inserts the resource text first, and string.Format then fills any
            // {0} placeholder in that text with the one-based sample number. For example,
            // m_NextSampleID 3 is shown as 4.
            string resMessage = string.Format($"{MSG_Start_NextSampleOverlap}", m_NextSampleID + 1);
            m_CmDevice.AuditMessage(AuditLevel.Normal, resMessage);
            // The queue is cleared before it is refilled, so entries built for an earlier sample
            // never mix with this one.
            WaitQueue.Clear();
            // Steps are visited in program order. The loop stops at EndSSSamplePrep, so steps
            // after it are never queued or logged.
            foreach (IProgramStep step in m_CurrentSequencePreflight.Samples[m_NextSampleID].RunContext.ProgramSteps) {
                resMessage = string.Empty;
                if (step is ICommandStep) {
                    ICommandStep cmdStep = step as ICommandStep;
                    // The timestamp moves to this step's retention for every command step,
                    // including names none of the branches below match. An unmatched command
                    // therefore queues nothing but still shifts the base used for the next
                    // property delay.
                    timestampForFirstCommandOfNextSample = step.Retention;
                    // Command names are matched by exact, case-sensitive string equality.
                    if ("BeginSSSamplePrep"  == cmdStep.Command.Name) {
                        lastCmdCode = (ushort)ControlCmd.cmdBeginSP;
                        WaitQueue.Enqueue(new QueueCmd_Int32(timestampForFirstCommandOfNextSample,
                                                lastCmdCode, 0));
                        resMessage = string.Format($"Command Name:{cmdStep.Command.Name} ");
                    }
                    else if ("DelaySS" == cmdStep.Command.Name) {
                        float duration;
                        // Duration is looked up on m_DelaySP's definition, not on the step's own
                        // command. When the parameter is not found, the DelaySS step queues
                        // nothing and leaves resMessage empty, so it is not logged.
                        var param = m_DelaySP.FindParameter("Duration");
                        if (param != null) {
                            // GetValueOrDefault turns an unset duration into 0 before it is
                            // narrowed to float.
                            duration = (float)(cmdStep.ParameterValue(param) as IDoubleParameterValue).Value.GetValueOrDefault();
                            lastCmdCode = (ushort)ControlCmd.cmdSetDelayTime;
                            WaitQueue.Enqueue(new QueueCmd_Float(timestampForFirstCommandOfNextSample,
                                                lastCmdCode, duration));
                            resMessage = string.Format($"Command Name:{cmdStep.Command.Name}, Value: {duration}");
                        }
                    }
                    else if ("StartLoadingPumpDeliverVolume" == cmdStep.Command.Name) {
                        // The start code, the Wait count and the current timestamp go to the queue
                        // through EnqueueStartCommand, which also returns the audit text.
                        resMessage = EnqueueStartCommand(cmdStep, (ushort)ControlCmd.cmdStartLoadingPumpDeliverVolume, timestampForFirstCommandOfNextSample, m_LoadingPumpCommand);
                    }
                    else if ("StartDilutionPumpDeliverVolume" == cmdStep.Command.Name) {
                        resMessage = EnqueueStartCommand(cmdStep, (ushort)ControlCmd.cmdStartDilutionPumpDeliverVolume, timestampForFirstCommandOfNextSample, m_DilutionPumpCommand);
                    }
                    else if ("EndSSSamplePrep" == cmdStep.Command.Name) {
                        // EndSSSamplePrep queues its end code with a zero argument at the current
                        // timestamp.
                        lastCmdCode = (ushort)ControlCmd.cmdEndSP;
                        WaitQueue.Enqueue(new QueueCmd_Int32(timestampForFirstCommandOfNextSample,
                                                lastCmdCode, 0));
                        resMessage = string.Format($"Command Name:{cmdStep.Command.Name} ");
                        // This step is logged here because the break below skips the shared
                        // logging at the end of the loop body.
                        m_CmDevice.AuditMessage(AuditLevel.Normal, "Command of Next Sample: " + resMessage);
                        break;
                    }
                }
                else if (step is IPropertyAssignmentStep) {
                    IPropertyAssignmentStep propStep = step as IPropertyAssignmentStep;
                    // When the property has no command code (0), its delay and timestamp update
                    // still take effect, but no property entry is queued.
                    lastCmdCode = GetPropertyCommandCode(propStep);
                    IPropertyValue propertyValue = propStep.Value;
                    if (propertyValue is IIntPropertyValue) {
                        IIntPropertyValue eProp = propertyValue as IIntPropertyValue;
                        int value = (int)eProp.Value;
                        // The gap from the previous queued command to this assignment becomes a
                        // cmdSetDelayTime entry, the same code DelaySS queues, so the device waits out the
                        // method's timing. For example, a previous command at 0.5 min and this
                        // step at 2.0 min queue a 1.5 min delay before the property code.
                        float deltaTime = (float)(step.Retention.Minutes - timestampForFirstCommandOfNextSample.Minutes);
                        if (deltaTime > 0.0f) {
                            WaitQueue.Enqueue(new QueueCmd_Float(timestampForFirstCommandOfNextSample, (ushort)ControlCmd.cmdSetDelayTime, deltaTime));
                        }
                        // The timestamp moves to this step, so the next gap is measured from here
                        // and not from the earlier command.
                        timestampForFirstCommandOfNextSample = step.Retention;
                        if (lastCmdCode > 0) {
                            // The int value is narrowed to ushort and sent as a word-sized
                            // argument.
                            WaitQueue.Enqueue(new QueueCmd_Word(timestampForFirstCommandOfNextSample,
                                                            lastCmdCode, (ushort)value));
                        }
                        string printPropValue = string.Empty;
                        // GetPropertyValueName may fill printPropValue with a readable name for
                        // the value. If it stays empty, the audit text falls back to the raw
                        // number.
                        GetPropertyValueName(eProp.Property as IIntProperty, value, ref printPropValue);
                        if (printPropValue.Length > 0) {
                            resMessage = string.Format($"Property Name:{eProp.Property.Name}, Value: {printPropValue}");
                        }
                        else {
                            resMessage = string.Format($"Property Name:{eProp.Property.Name}, Value: {eProp.Value}");
                        }
                    }
                    else if (propertyValue is IDoublePropertyValue) {
                        IDoublePropertyValue dProp = propertyValue as IDoublePropertyValue;
                        float value = (float)dProp.Value;
                        // The same gap rule applies to double-valued properties. For example, a
                        // timestamp of 1.0 min and a step at 1.0 min give a delta of 0, so no
                        // delay entry is queued.
                        float deltaTime = (float)(step.Retention.Minutes - timestampForFirstCommandOfNextSample.Minutes);
                        if (deltaTime > 0.0f) {
                            WaitQueue.Enqueue(new QueueCmd_Float(timestampForFirstCommandOfNextSample, (ushort)ControlCmd.cmdSetDelayTime, deltaTime));
                        }
                        timestampForFirstCommandOfNextSample = step.Retention;
                        if (lastCmdCode > 0) {
                            // Double values are narrowed to float and queued as float arguments,
                            // unlike the word-sized int properties above.
                            WaitQueue.Enqueue(new QueueCmd_Float(timestampForFirstCommandOfNextSample,
                                                            lastCmdCode, value));
                        }
                        resMessage = string.Format($"Property Name:{dProp.Property.Name}, Value: {dProp.Value}");
                    }
                }
                // resMessage is reset to empty at the top of each iteration. Steps that queued
                // nothing, and unmatched step kinds, therefore produce no audit line.
                if (resMessage.Length > 0) {
                    m_CmDevice.AuditMessage(AuditLevel.Normal, "Command of Next Sample: " + resMessage);
                }
            }
            resMessage = string.Format($"{MSG_End_NextSampleOverlap}", m_NextSampleID + 1);
            m_CmDevice.AuditMessage(AuditLevel.Normal, resMessage);
            // The increment comes after the loop, so a sample whose steps contain no
            // EndSSSamplePrep is still counted as processed.
            m_NextSampleID++;
        }

        /// <summary>
        /// The Wait parameter is looked up on the given command's definition (the loading or
        /// dilution pump command), and its value is read from the step. When the definition has no
        /// Wait parameter, 0 is sent. The entry is queued at the caller's current timestamp, and
        /// the returned text is what the caller audits.
        /// </summary>
        private string EnqueueStartCommand(ICommandStep cmdStep, ushort lastCmdInPGM,
                                            RetentionTime lastCmdTimeInPGM, ICommand command) {
            IParameter param = command.FindParameter("Wait");
            int waitCountAdd = 0;
            if (param != null) {
                waitCountAdd = (cmdStep.ParameterValue(param) as IIntParameterValue).Value.Value;
            }

            // fire the Start command just after the end of the current sample
            WaitQueue.Enqueue(new QueueCmd_Int32(lastCmdTimeInPGM,
                                                    lastCmdInPGM, waitCountAdd));
            return string.Format($"Command Name:{cmdStep.Command.Name}, Wait: {waitCountAdd}");
        }
        // local methods 
        private void BatchStop() {
            if (Driver.Main.IsCalibrationRunning) {
                return;  // in CAL
            }

            lock (Driver.DataLock) {
                StreamSelectionWait = false;
                DelayWait = false;
                StreamInUse = 0;
                SamplePrepCompleted = 1;  //  assume unattended, user can manually re-start prep

                Driver.Main.ClearForeGroundQueue();
                Driver.Main.ClearBackGroundQueue();

                if (Mixermotor1Enabled) {
                    // A retention time of 0 places the mixer command at the very start of the
                    // queue's timeline. It sets mixer motor 1's mode to 0, and only when that
                    // motor is enabled.
                    RetentionTime timeStamp = new RetentionTime(0);
                    QueueCmd(timeStamp, 0, (ushort)ControlCmd.cmdSetMixerMotor1Mode, 0);
                }
            }
        }
        // We only do the Broadcast tasks
        internal void OnBroadcast(BroadcastEventArgs args) {
            // Broadcasts are ignored while disconnected. Only the abort broadcast and the two
            // immediate-stop broadcasts call BatchStop and are always audited. Most other cases
            // are audited only in DebugMode, and a few do nothing at all.
            if (!IsConnected) {
                return;
            }
            switch (args.Broadcast) {
                // An abort request goes through the same BatchStop path as an immediate stop, so
                // the next-sample preparation is abandoned either way.
                case Broadcast.AbortRequested:
                    AuditMessage(AuditLevel.Normal, "Broadcast.AbortRequested");
                    BatchStop();
                    break;
                case Broadcast.AcquireExclusiveAccess:
                    if (DebugMode) {
                        AuditMessage(AuditLevel.Normal, "Broadcast.AcquireExclusiveAccess");
                    }
                    break;
                // Stops that take effect after the current sample or sequence do not call
                // BatchStop here. Their queues and sample-prep state are left as they are.
                case Broadcast.BatchStoppedAfterCurrentSample:
                    if (DebugMode) {
                        AuditMessage(AuditLevel.Normal, "Broadcast.BatchStoppedAfterCurrentSample");
                    }
                    break;
                case Broadcast.BatchStoppedAfterCurrentSequence:
                    if (DebugMode) {
                        AuditMessage(AuditLevel.Normal, "Broadcast.BatchStoppedAfterCurrentSequence");
                    }
                    break;
                case Broadcast.BatchStoppedImmediately:
                    AuditMessage(AuditLevel.Normal, "Broadcast.BatchStoppedImmediately");
                    BatchStop();
                    break;
                case Broadcast.BatchStopRequestAfterCurrentSample:
                    if (DebugMode) {
                        AuditMessage(AuditLevel.Normal, "Broadcast.BatchStopRequestAfterCurrentSample");
                    }
                    break;
                case Broadcast.BatchStopRequestAfterCurrentSequence:
                    if (DebugMode) {
                        AuditMessage(AuditLevel.Normal, "Broadcast.BatchStopRequestAfterCurrentSequence");
                    }
                    break;
                case Broadcast.BatchStopRequestImmediately:
                    AuditMessage(AuditLevel.Normal, "Broadcast.BatchStopRequestImmediately");
                    BatchStop();
                    break;
                // Continue, AcqOn, AcqOff, Hold, Sleep, Standby and Operate take no action and are
                // not logged, even in DebugMode.
                case Broadcast.Continue:
                    break;
                case Broadcast.AcqOn:
                    break;
                case Broadcast.AcqOff:
                    break;
                case Broadcast.Connect:
                    if (DebugMode) {
                        AuditMessage(AuditLevel.Normal, "Broadcast.Connect");
                    }
                    break;
                case Broadcast.DeleteProgram:
                    if (DebugMode) {
                        AuditMessage(AuditLevel.Normal, "Broadcast.DeleteProgram");
                    }
                    break;
                case Broadcast.DiagnosticsStarted:
                    if (DebugMode) {
                        AuditMessage(AuditLevel.Normal, "Broadcast.DiagnosticsStarted");
                    }
                    break;
                case Broadcast.DiagnosticsFinished:
                    if (DebugMode) {
                        AuditMessage(AuditLevel.Normal, "Broadcast.DiagnosticsFinished");
                    }
                    break;
                case Broadcast.DiagnosticsAborted:
                    if (DebugMode) {
                        AuditMessage(AuditLevel.Normal, "Broadcast.DiagnosticsAborted");
                    }
                    break;
                case Broadcast.FlowRateChanged:
                    if (DebugMode) {
                        AuditMessage(AuditLevel.Normal, "Broadcast.FlowRateChanged");
                    }
                    break;
                case Broadcast.Hold:
                    break;
                case Broadcast.InjValveInject:
                    if (DebugMode) {
                        AuditMessage(AuditLevel.Normal, "Broadcast.InjValveInject");
                    }
                    break;
                case Broadcast.InjValveChanged:
                    if (DebugMode) {
                        AuditMessage(AuditLevel.Normal, "Broadcast.InjValveChanged");
                    }
                    break;
                case Broadcast.Inject:
                    if (DebugMode) {
                        AuditMessage(AuditLevel.Normal, "Broadcast.Inject");
                    }
                    break;
                case Broadcast.InjectQuery:
                    if (DebugMode) {
                        AuditMessage(AuditLevel.Normal, "Broadcast.InjectQuery");
                    }
                    break;
                case Broadcast.InjectResponse:
                    if (DebugMode) {
                        AuditMessage(AuditLevel.Normal, "Broadcast.InjectResponse");
                    }
                    break;
                case Broadcast.InjectBlankRun:
                    if (DebugMode) {
                        AuditMessage(AuditLevel.Normal, "Broadcast.InjectBlankRun");
                    }
                    break;
                case Broadcast.InjectCancelled:
                    if (DebugMode) {
                        AuditMessage(AuditLevel.Normal, "Broadcast.InjectCancelled");
                    }
                    break;
                case Broadcast.InjValveLoad:
                    if (DebugMode) {
                        AuditMessage(AuditLevel.Normal, "Broadcast.InjValveLoad");
                    }
                    break;
                case Broadcast.LeakDetected:
                    if (DebugMode) {
                        AuditMessage(AuditLevel.Normal, "Broadcast.LeakDetected");
                    }
                    break;
                case Broadcast.NextSampleInfoChanged:
                    if (DebugMode) {
                        AuditMessage(AuditLevel.Normal, "Broadcast.NextSampleInfoChanged");
                    }
                    // SamplePrepCompleted is reset to 0 whether or not DebugMode is on. This is
                    // the opposite of the 1 that BatchStop sets.
                    SamplePrepCompleted = 0;
                    break;
                case Broadcast.PeakParkStart:
                    if (DebugMode) {
                        AuditMessage(AuditLevel.Normal, "Broadcast.PeakParkStart");
                    }
                    break;
                case Broadcast.PeakParkEnd:
                    if (DebugMode) {
                        AuditMessage(AuditLevel.Normal, "Broadcast.PeakParkEnd");
                    }
                    break;
                case Broadcast.ReleaseExclusiveAccess:
                    if (DebugMode) {
                        AuditMessage(AuditLevel.Normal, "Broadcast.ReleaseExclusiveAccess");
                    }
                    break;
                case Broadcast.Sleep:
                    break;
                case Broadcast.StopFlow:
                    if (DebugMode) {
                        AuditMessage(AuditLevel.Normal, "Broadcast.StopFlow");
                    }
                    break;
                case Broadcast.Standby:
                    break;
                case Broadcast.Operate:
                    break;
                case Broadcast.WaitCondition:
                    if (DebugMode) {
                        AuditMessage(AuditLevel.Normal, "Broadcast.WaitCondition");
                    }
                    break;
                // Broadcast values with no case of their own are only logged in DebugMode.
                default:
                    if (DebugMode) {
                        AuditMessage(AuditLevel.Normal, "Broadcast.Default");
                    }
                    break;
            }
        }
        /// <summary>
        /// Latch and sync runtime events are accepted but do nothing.
        /// </summary>
        internal void OnLatch(RuntimeEventArgs args) {
        }
        internal void OnSync(RuntimeEventArgs args) {
        }

        /// <summary>
        /// The preflight broadcast, latch and sync handlers are empty, so those preflight events
        /// have no effect on the pf state.
        /// </summary>
        private void OnPreflightBroadcast(BroadcastEventArgs args) {
        }

        private void OnPreflightLatch(PreflightEventArgs args) {
        }

        private void OnPreflightSync(PreflightEventArgs args) {
        }

        /// <summary>
        /// Any pump property marks sample prep as present in the program, and it is flagged as
        /// coming before BeginSP when none has been seen yet. An out-of-range value is only audited
        /// as an error; the value is still recorded. Any exception is caught and audited, so
        /// preflight continues with the next step.
        /// </summary>
        private void OnPreflightSetPropertyPump(SetPropertyEventArgs args) {
            m_PfSamplePrepInPGM = true;
            if (!m_PfHasBeginSPInPGM) {
                m_PfSamplePrepBeforeBeginSPInPGM = true;
            }
            try {
                if (!SkipOSPCommand()) {
                    // Time and run state are recorded before the property is identified, so a pump
                    // property that matches none of the branches below still updates them.
                    m_LastCmdTimeInPGM = args.RetentionTime;
                    m_RunningStateInPGM = args.RunContext.IsSample;
                }
                if (args.Property == m_Pump1ModeProperty) {
                    int value = Int32FromIntEventArgs(args);
                    // Pump mode must be 0, 1 or 2; for example, 3 or -1 audits an error.
                    if (value < 0  ||  value > 2) {
                        Device.AuditMessage(AuditLevel.Error, MSG_InvalidPumpMode);
                    }
                    if (!SkipOSPCommand()) {
                        m_LastCmdInPGM = 302;
                        m_LastCmdParameterInPGM = value;
                    }
                }
                else if (args.Property == m_Pump1FlowRateProperty) {
                    float value = FloatFromDoubleEventArgs(args);
                    // The loading pump flow rate is accepted from 0 to 3 inclusive. The error text
                    // is formatted with the pump label and m_MaxLoadingPumpFlowRate.
                    if (value < 0 ||
                        value > 3) {
                        string resMessage = string.Format($"{MSG_InvalidPumpFlowRate}",
                                                        "Loading", m_MaxLoadingPumpFlowRate);
                        Device.AuditMessage(AuditLevel.Error, resMessage);
                    }
                    if (!SkipOSPCommand()) {
                        m_LastCmdInPGM = 304;
                        m_LastCmdParameterInPGM = value;
                    }
                }
                else if (args.Property == m_Pump1TotalVolumeProperty) {
                    float value = FloatFromDoubleEventArgs(args);
                    // Total volume for both pumps is limited to 0 through m_MaxPumpVolume.
                    if (value < 0 ||
                        value > m_MaxPumpVolume) {
                        string resMessage = string.Format($"{MSG_InvalidPumpTotalVolume}",
                                                        "Loading", m_MaxPumpVolume);
                        Device.AuditMessage(AuditLevel.Error, resMessage);
                    }
                    if (!SkipOSPCommand()) {
                        m_LastCmdInPGM = 303;
                        m_LastCmdParameterInPGM = value;
                    }
                }
                else if (args.Property == m_Pump1TotalStrokeProperty) {
                    float value = FloatFromDoubleEventArgs(args);
                    // Total stroke for both pumps is limited to 0 through m_MaxPumpStroke.
                    if (value < 0 ||
                        value > m_MaxPumpStroke) {
                        string resMessage = string.Format($"{MSG_InvalidPumpStroke}",
                                                        "Loading", m_MaxPumpStroke);
                        Device.AuditMessage(AuditLevel.Error, resMessage);
                    }
                    if (!SkipOSPCommand()) {
                        m_LastCmdInPGM = 305;
                        m_LastCmdParameterInPGM = value;
                    }
                }
                else if (args.Property == m_Pump1DeliverVolumeProperty) {
                    float value = FloatFromDoubleEventArgs(args);
                    // Loading deliver volume is limited to 0 through
                    // m_MaxLoadingPumpDeliverVolume.
                    if (value < 0 || value > m_MaxLoadingPumpDeliverVolume) {
                        string resMessage = string.Format($"{MSG_InvalidPumpDeliverVolume}", 
                                                            "Loading", m_MaxLoadingPumpDeliverVolume);
                        Device.AuditMessage(AuditLevel.Error, resMessage);
                    }
                    // A deliver-volume step counts as outside the sample-prep block when prep has
                    // already completed, or when the BeginSP count is not exactly 1. For example,
                    // a count of 0 or 2 sets the flag.
                    if (m_PfSamplePrepCompleted || 1 != m_PfBeginSPNumInPGM) {
                        m_PfPumpCommandNotInOSPBlock = true;
                    }
                    if (!SkipOSPCommand()) {
                        m_LastCmdInPGM = 450;
                        m_LastCmdParameterInPGM = value;
                    }
                }
                else if (args.Property == m_Pump1PercentageStrokeProperty) {
                    int value = Int32FromIntEventArgs(args);
                    // Percentage stroke is accepted from 15 to 100 inclusive; for example, 10
                    // audits an error.
                    if (value < 15 ||
                        value > 100) {
                        Device.AuditMessage(AuditLevel.Error, MSG_InvalidPumpPercentageStroke);
                    }
                    if (!SkipOSPCommand()) {
                        m_LastCmdInPGM = 309;
                        m_LastCmdParameterInPGM = value;
                    }
                }
                else if (args.Property == m_Pump2ModeProperty) {
                    int value = Int32FromIntEventArgs(args);
                    if (value < 0 ||
                        value > 2) {
                        Device.AuditMessage(AuditLevel.Error, MSG_InvalidPumpMode);
                    }
                    if (!SkipOSPCommand()) {
                        m_LastCmdInPGM = 311;
                        m_LastCmdParameterInPGM = value;
                    }
                }
                else if (args.Property == m_Pump2FlowRateProperty) {
                    float value = FloatFromDoubleEventArgs(args);
                     // The dilution pump flow rate is accepted from 0 to 15 inclusive and is
                     // reported with the dilution label.
                     if (value < 0 ||
                        value > 15) {
                        string resMessage = string.Format($"{MSG_InvalidPumpFlowRate}",
                                                        "Dilution", m_MaxDilutionPumpFlowRate);
                        Device.AuditMessage(AuditLevel.Error, resMessage);
                    }
                    if (!SkipOSPCommand()) {
                        m_LastCmdInPGM = 313;
                        m_LastCmdParameterInPGM = value;
                    }
                }
                else if (args.Property == m_Pump2TotalVolumeProperty) {
                    float value = FloatFromDoubleEventArgs(args);
                    if (value < 0 ||
                        value > m_MaxPumpVolume) {
                        string resMessage = string.Format($"{MSG_InvalidPumpTotalVolume}",
                                                        "Dilution", m_MaxPumpVolume);
                        Device.AuditMessage(AuditLevel.Error, resMessage);
                    }
                    if (!SkipOSPCommand()) {
                        m_LastCmdInPGM = 312;
                        m_LastCmdParameterInPGM = value;
                    }
                }
                else if (args.Property == m_Pump2TotalStrokeProperty) {
                    float value = FloatFromDoubleEventArgs(args);
                    if (value < 0 ||
                        value > m_MaxPumpStroke) {
                        string resMessage = string.Format($"{MSG_InvalidPumpStroke}",
                                                        "Dilution", m_MaxPumpStroke);
                        Device.AuditMessage(AuditLevel.Error, resMessage);
                    }
                    if (!SkipOSPCommand()) {
                        m_LastCmdInPGM = 314;
                        m_LastCmdParameterInPGM = value;
                    }
                }
                else if (args.Property == m_Pump2DeliverVolumeProperty) {
                    float value = FloatFromDoubleEventArgs(args);
                    if (value < 0 || value > m_MaxDilutionPumpDeliverVolume) {
                        string resMessage = string.Format($"{MSG_InvalidPumpDeliverVolume}", 
                                                        "Dilution", m_MaxDilutionPumpDeliverVolume);
                        Device.AuditMessage(AuditLevel.Error, resMessage);
                    }
                    // The dilution pump follows the same rule for being outside the block as the
                    // loading pump's deliver volume above.
                    if (m_PfSamplePrepCompleted || 1 != m_PfBeginSPNumInPGM) {
                        m_PfPumpCommandNotInOSPBlock = true;
                    }
                    if (!SkipOSPCommand()) {
                        m_LastCmdInPGM = 451;
                        m_LastCmdParameterInPGM = value;
                    }
                }
                else if (args.Property == m_Pump2PercentageStrokeProperty) {
                    int value = Int32FromIntEventArgs(args);
                    if (value < 15 ||
                        value > 100) {
                        Device.AuditMessage(AuditLevel.Error, MSG_InvalidPumpPercentageStroke);
                    }
                    if (!SkipOSPCommand()) {
                        m_LastCmdInPGM = 318;
                        m_LastCmdParameterInPGM = value;
                    }
                }
            }
            catch (Exception e) {
                string resMessage = string.Format("IntegralSS: OnPreflightSetPropertyPump: {0}", e.Message);
                Device.AuditMessage(AuditLevel.Error, resMessage);
            }
        }

        /// <summary>
        /// Here the time, the run state and the command code are all set inside one SkipOSPCommand
        /// check, while the parameter is set in a separate check. A property that matches no branch
        /// leaves m_LastCmdInPGM unchanged, but its value still overwrites m_LastCmdParameterInPGM.
        /// </summary>
        private void OnPreflightSetPropertyRotary(SetPropertyEventArgs args) {
            m_PfSamplePrepInPGM = true;
            if (!m_PfHasBeginSPInPGM) {
                m_PfSamplePrepBeforeBeginSPInPGM = true;
            }
            try {
                if (!SkipOSPCommand()) {
                    m_LastCmdTimeInPGM = args.RetentionTime;
                    m_RunningStateInPGM = args.RunContext.IsSample;
                    if (args.Property == m_RotaryValve1PositionProperty) {
                        m_LastCmdInPGM = 363;
                    }
                    else if (args.Property == m_RotaryValve2PositionProperty) {
                        m_LastCmdInPGM = 366;
                    }
                    else if (args.Property == m_RotaryValve3PositionProperty) {
                        m_LastCmdInPGM = 369;
                    }
                    else if (args.Property == m_RotaryValve1ModeProperty) {
                        m_LastCmdInPGM = 464;
                    }
                    else if (args.Property == m_RotaryValve2ModeProperty) {
                        m_LastCmdInPGM = 465;
                    }
                    else if (args.Property == m_RotaryValve3ModeProperty) {
                        m_LastCmdInPGM = 466;
                    }
                }

                int value = Int32FromIntEventArgs(args);
                if (!SkipOSPCommand()) {
                    m_LastCmdParameterInPGM = value;
                }
                // Valve modes must be 1 to 5. valvePos only picks which valve number goes into the
                // error text.
                if (args.Property == m_RotaryValve1ModeProperty ||
                        args.Property == m_RotaryValve2ModeProperty ||
                            args.Property == m_RotaryValve3ModeProperty) {
                    if (value < 1 || value > 5) {
                        int valvePos = 1;
                        if (args.Property == m_RotaryValve2ModeProperty) {
                            valvePos = 2;
                        }
                        else if (args.Property == m_RotaryValve3ModeProperty) {
                            valvePos = 3;
                        }
                        string resMessage = string.Format($"{MSG_InvalidRotaryValve_Mode}", valvePos);
                        Device.AuditMessage(AuditLevel.Error, resMessage);
                    }
                }
                else {
                    // Any property that is not the valve 1 or valve 2 position is checked against
                    // valve 3's style.
                    int style;
                    if (args.Property == m_RotaryValve1PositionProperty) {
                        style = m_RotaryValve1Style;
                    }
                    else if (args.Property == m_RotaryValve2PositionProperty) {
                        style = m_RotaryValve2Style;
                    }
                    else {
                        style = m_RotaryValve3Style;
                    }
                    // Styles 0, 1 and 3 take two positions, 0 or 1. Styles 2 and 4 take positions
                    // 1 to 8. Any other style is not range-checked. For example, style 2 with
                    // value 0 audits an error, and style 1 with value 0 passes.
                    if (0 == style ||
                            1 == style ||
                                3 == style)
                    {
                        if (value < 0 || value > 1) {
                            Device.AuditMessage(AuditLevel.Error, MSG_InvalidRotaryValve_2Pos);
                        }
                    }
                    else if (2 == style ||
                                4 == style) {
                        if (value < 1 || value > 8) {
                            Device.AuditMessage(AuditLevel.Error, MSG_InvalidRotaryValve_8Pos);
                        }
                    }
                }
            }
            catch (Exception e) {
                string resMessage = string.Format("IntegralSS: OnPreflightSetPropertyRotary: {0}", e.Message);
                Device.AuditMessage(AuditLevel.Error, resMessage);
            }
        }

        /// <summary>
        /// Marks sample prep as present in the same way the pump and rotary handlers do, then
        /// checks the heater mode (0 or 1) or the nominal temperature. It records the code and
        /// value unless SkipOSPCommand says to skip them.
        /// </summary>
        private void OnPreflightSetPropertyVesselHeater(SetPropertyEventArgs args) {
            m_PfSamplePrepInPGM = true;
            if (!m_PfHasBeginSPInPGM) {
                m_PfSamplePrepBeforeBeginSPInPGM = true;
            }
            try {
                if (!SkipOSPCommand()) {
                    m_LastCmdTimeInPGM = args.RetentionTime;
                    m_RunningStateInPGM = args.RunContext.IsSample;
                }
                if (args.Property == m_VesselHeaterModeProperty) {
                    int value = Int32FromIntEventArgs(args);
                    if (value < 0 ||
                        value > 1) {
                        Device.AuditMessage(AuditLevel.Error, MSG_InvalidControlMode);
                    }
                    if (!SkipOSPCommand()) {
                        m_LastCmdInPGM = 322;
                        m_LastCmdParameterInPGM = value;
                    }
                }
                else if (args.Property == m_VesselHeaterNominalProperty) {
                    float value = FloatFromDoubleEventArgs(args);
                    // Values of 0 or below skip the range check, so only positive temperatures
                    // must lie between 15 and 40. For example, 0 passes, 10 errors and 25 passes.
                    if (value > 0 &&
                        (value < 15 || value > 40)) {
                        Device.AuditMessage(AuditLevel.Error, MSG_InvalidVesselHeaterTemp);
                    }
                    if (!SkipOSPCommand()) {
                        m_LastCmdInPGM = 323;
                        m_LastCmdParameterInPGM = value;
                    }
                }
            }
            catch (Exception e) {
                string resMessage = string.Format("IntegralSS: OnPreflightSetPropertyVesselHeater: {0}", e.Message);
                Device.AuditMessage(AuditLevel.Error, resMessage);
            }
        }
    }
}
