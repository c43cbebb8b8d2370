/*
 * Tracks the sequence the DDK is running and decides when to send each sample's method to the
 * desorber driver. It also runs a local manual sequence when a run arrives without an active
 * sequence. DDK events (sequence start, change and end, plus broadcasts) update the active
 * preflight and a stop-after-current flag. TransferToRun sends the method for the current sample
 * or starts a manual sequence. OnStateChanged reacts to each state-machine transition: it sends
 * the next method early when overlap is allowed, requests a tube unload when work runs out or a
 * stop is asked, and clears DelayTermination so the DDK may end the run. LastMethodSent is shared
 * between both paths so no method is sent twice.
 */
using Mivotor.Torrerix.Symbols;
using Norrato.ThermalDesorber.Symbols;
using Norrato.ThermalDesorber.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Norrato.TOFDS.Instrument;
using System.Globalization;

namespace Norrato.ThermalDesorber.Handlers
{
    /// <summary>
    /// Handles sequence data passed from the DDK
    /// </summary>
    internal class SequenceHandler
    {
        #region INTERNAL VARIABLES
        /// <summary>
        /// Set by sequence start and change events and cleared at sequence end; while null,
        /// TransferToRun treats a run as a manual sequence.
        /// </summary>
        private ISequencePreflight m_ActiveSequencePreflight;
        /// <summary>
        /// Non-null only while a manual sequence runs; it is taken from the run's custom data in
        /// TransferToRun and cleared once its unload completes or after an aborted unload.
        /// </summary>
        private ManualSequence m_ManualSequence;
        /// <summary>
        /// Set by StopAtNextSample, HandleRequestNextSample and Abort broadcasts and cleared on
        /// SampleStart or a manual start; while set, the Idle handling unloads instead of
        /// overlapping or advancing.
        /// </summary>
        private bool m_StopAfterCurrentSample = false;
        #endregion

        #region INTERNAL PROPERTIES
        internal IDevice DDKDevice
        {
            get;
            private set;
        }

        internal LanroVio Driver
        {
            get;
            private set;
        }

        internal PropertyCollection Properties
        {
            get;
            private set;
        }
        #endregion

        #region PUBLIC PROPERTIES
        /// <summary>
        /// Holds the sample ID of the last method sent, or the manual item index as an
        /// invariant-culture string such as "2". Comparing against it stops a method from being
        /// resent, for example when the sample was already sent early by an overlap.
        /// </summary>
        public string LastMethodSent
        {
            get;
            private set;
        }

        public IRunContext LastRunContextSent
        {
            get;
            private set;
        }

        /// <summary>
        /// Manual mode takes precedence over the DDK preflight; null means neither kind of sequence
        /// is active.
        /// </summary>
        public int? RunningIndex
        {
            get
            {
                if (ManuallyExecutingMethod)
                {
                    return m_ManualSequence.RunningIndex;
                }
                else if (m_ActiveSequencePreflight == null)
                {
                    return null;
                }
                else
                {
                    return m_ActiveSequencePreflight.RunningIndex;
                }
            }
        }

        /// <summary>
        /// While the state machine reports overlapping, the sample being prepared is the one after
        /// the running sample, so running index 3 gives 4; otherwise both indexes are equal. In
        /// manual mode no overlap is done, so the running index is returned.
        /// </summary>
        public int? PreparingIndex
        {
            get
            {
                if (ManuallyExecutingMethod)
                {
                    return m_ManualSequence.RunningIndex;
                }
                else if (m_ActiveSequencePreflight != null)
                {
                    if (Driver.MainDevice.StateMachine.Overlapping)
                    {
                        return m_ActiveSequencePreflight.RunningIndex + 1;
                    }
                    else
                    {
                        return m_ActiveSequencePreflight.RunningIndex;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// In manual mode the ID is the index string, which uses the same format as LastMethodSent.
        /// </summary>
        public string RunningSampleID
        {
            get
            {
                if (ManuallyExecutingMethod)
                {
                    return m_ManualSequence.RunningIndex.ToString(CultureInfo.InvariantCulture);
                }
                else if ((m_ActiveSequencePreflight != null) && (m_ActiveSequencePreflight.RunningSample != null))
                {
                    return m_ActiveSequencePreflight.RunningSample.ID;
                }
                return null;
            }
        }

        public bool ManuallyExecutingMethod
        {
            get
            {
                return (m_ManualSequence != null);
            }
        }

        /// <summary>
        /// Returns null when there is no method data or when the running sample is a blank whose
        /// custom data asks for blanks to be skipped; the broadcast handler uses a non-null result
        /// to decide whether termination must be delayed.
        /// </summary>
        public NorratoTDCustomData RunningMethodData
        {
            get
            {
                if (ManuallyExecutingMethod)
                {
                    if ((m_ManualSequence != null) && (m_ManualSequence.RunContext != null))
                    {
                        NorratoTDCustomData customData = m_ManualSequence.RunContext.CustomData as NorratoTDCustomData;
                        if ((customData != null) && (customData.MethodData != null))
                        {
                            return customData;
                        }
                    }
                }
                else if ((m_ActiveSequencePreflight != null) && (m_ActiveSequencePreflight.RunningSample != null) && (m_ActiveSequencePreflight.RunningSample.RunContext != null))
                {
                    NorratoTDCustomData customData = m_ActiveSequencePreflight.RunningSample.RunContext.CustomData as NorratoTDCustomData;
                    if ((customData != null) && (customData.MethodData != null))
                    {
                        // A blank is skipped only when SkipBlank is true; every other sample type
                        // always counts as having method data.
                        if ((m_ActiveSequencePreflight.RunningSample.SampleType != SampleType.Blank) || (customData.SkipBlank == false))
                        {
                            return customData;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Set when a method is sent ahead of the running sample and cleared on the next
        /// SampleStart broadcast, when that sample becomes the running one.
        /// </summary>
        public NorratoTDCustomData OverlappedMethodData { get; private set; }
        #endregion

        #region Constructor
        /// <summary>
        /// The handler does nothing until Init attaches it to the DDK device events.
        /// </summary>
        public SequenceHandler(LanroVio driver, IDevice ddkDevice, PropertyCollection properties)
        {
            DDKDevice = ddkDevice;
            Driver = driver;
            Properties = properties;
        }


        /// <summary>
        /// Must be called once; each call adds another set of handlers to the DDK events.
        /// </summary>
        public void Init()
        {
            DDKDevice.OnSequenceStart += new SequencePreflightEventHandler(OnDDKDeviceSequenceStart);
            DDKDevice.OnSequenceChange += new SequenceChangeEventHandler(OnDDKDeviceSequenceChange);
            DDKDevice.OnSequenceEnd += new SequencePreflightEventHandler(OnDDKDeviceSequenceEnd);
            DDKDevice.OnBroadcast += new BroadcastEventHandler(OnDDKDeviceBroadcast);
        }
        #endregion

        #region PRIVATE METHODS
        /// <summary>
        /// Clearing LastMethodSent here lets the first sample of the next sequence be sent even if
        /// its ID matches the last one sent.
        /// </summary>
        private void OnDDKDeviceSequenceEnd(SequencePreflightEventArgs args)
        {
            m_ActiveSequencePreflight = null;
            LastMethodSent = null;
            LastRunContextSent = null;
        }

        private void OnDDKDeviceSequenceChange(SequencePreflightEventArgs oldSequenceArgs, SequencePreflightEventArgs newSequenceArgs)
        {
            m_ActiveSequencePreflight = newSequenceArgs.SequencePreflight;
        }

        /// <summary>
        /// Resets the memory of the last method so the new sequence's first sample is not mistaken
        /// for one already sent.
        /// </summary>
        private void OnDDKDeviceSequenceStart(SequencePreflightEventArgs args)
        {
            LastMethodSent = null;
            LastRunContextSent = null;
            m_ActiveSequencePreflight = args.SequencePreflight;
        }

        private void OnDDKDeviceBroadcast(BroadcastEventArgs args)
        {
            switch (args.Broadcast)
            {
                case Broadcast.StopAtNextSample:
                    // Only marks the request; the actual unload happens when the state machine
                    // next reaches Idle.
                    m_StopAfterCurrentSample = true;
                    break;

                case Broadcast.SampleStart:
                    // A new sample restarts the stop request, so a stop affects only the sample
                    // that was running when it arrived.
                    m_StopAfterCurrentSample = false;
                    if (RunningMethodData != null)
                    {
                        // Holds the DDK run open until the Idle, unload or abort handling in
                        // OnStateChanged clears DelayTermination again; a skipped blank gets no
                        // delay because there is no method to wait for.
                        Driver.MainDevice.DDKDevice.DelayTermination = true;
                        Driver.MainDevice.DDKDevice.TerminationTimeout = 1000000;
                        Driver.DumpWithTime("Delay Termination = true (broadcast Samplestart)");
                    }
                    // The overlapped sample is now the running one, so it is no longer tracked as
                    // overlapped.
                    OverlappedMethodData = null;
                    break;

                case Broadcast.HandleRequestNextSample:
                case Broadcast.Abort:
                    // Both broadcasts end the sequence after the current sample, and the running
                    // method must still finish or unload before the DDK terminates.
                    m_StopAfterCurrentSample = true;
                    if (RunningMethodData != null)
                    {
                        Driver.MainDevice.DDKDevice.DelayTermination = true;
                        Driver.MainDevice.DDKDevice.TerminationTimeout = 1000000;
                        Driver.DumpWithTime("Delay Termination = true (broadcast Abort)");
                    }
                    break;
            }
        }

        #region Send method
        /// <summary>
        /// Called once a sample is ready to run. With an active sequence it sends the running
        /// sample's method, using the run context from the event. Without one, it starts a manual
        /// sequence from the custom data.
        /// </summary>
        public void TransferToRun(PreflightEventArgs args)
        {
            NorratoTDCustomData customData = args.RunContext.CustomData as NorratoTDCustomData;
            if (m_ActiveSequencePreflight != null)
            {
                int index = m_ActiveSequencePreflight.RunningIndex;
                int nextIndex = index + 1;
                // Skipped when an earlier overlap already sent this sample's method while the
                // previous sample finished.
                if (LastMethodSent != m_ActiveSequencePreflight.RunningSample.ID)
                {
                    SendMethodForSample(index, args.RunContext);
                    if (customData != null)
                    {
                        customData.MethodSent = true;
                    }
                }

                // Records the next sample as being prepared when both samples allow overlap,
                // before the next Idle triggers the early send.
                if (OverlapPossible(index, nextIndex))
                {
                    m_ActiveSequencePreflight.LastPreparingIndex = nextIndex;
                }
            }
            else
            {
                // A manual run without method data is ignored and leaves the handler idle.
                if ((customData != null) && (customData.MethodData != null))
                {
                    m_StopAfterCurrentSample = false;
                    m_ManualSequence = customData.ManualSequence;
                    // The state machine is told of the manual start before the first item's method
                    // is sent, so its state matches the running method.
                    Driver.MainDevice.StateMachine.ManualStart();
                    SendMethodForManualSequence(0);
                }
            }
        }

        /// <summary>
        /// Drives the sequence from desorber state changes. Idle advances, overlaps or unloads;
        /// Aborted aborts the method; AbortedIdle finishes the unload after an abort. Senders that
        /// are not the desorber state machine are ignored.
        /// </summary>
        public void OnStateChanged(object sender, EventArgs e)
        {
            Norrato.ThermalDesorber.State.StateMachine stateMachine = sender as Norrato.ThermalDesorber.State.StateMachine;
            if (stateMachine != null)
            {
                switch (stateMachine.State)
                {
                    case Norrato.ThermalDesorber.State.State.Idle:
                        if (m_ActiveSequencePreflight != null)
                        {
                            int index = m_ActiveSequencePreflight.RunningIndex;
                            int nextIndex = index + 1;
                            // Overlap needs no pending stop and both the running and next samples
                            // to have Overlap set to "1"; for example, with 5 samples and index 3,
                            // sample 4 is sent now, while the running sample is still finishing.
                            if (!m_StopAfterCurrentSample && OverlapPossible(index, nextIndex))
                            {
                                // Guards against sending the same next sample again on a repeated
                                // Idle notification.
                                if (LastMethodSent != m_ActiveSequencePreflight.Samples[nextIndex].ID)
                                {
                                    SendMethodForSample(nextIndex, null);
                                    Driver.MainDevice.DDKDevice.DelayTermination = false;
                                    Driver.DumpWithTime("Delay Termination = false (Just overlapped)");
                                }
                            }
                            else if ((m_ActiveSequencePreflight.Samples.Count <= nextIndex) || (m_StopAfterCurrentSample))
                            {
                                // Unloading is a two-step exchange: the first Idle requests the
                                // unload and tells the state machine. A later Idle with
                                // UnloadOccurred true releases the DDK termination.
                                if (stateMachine.UnloadOccurred == false)
                                {
                                    Driver.DumpWithTime("Calling RequestUnloadTube");
                                    Driver.RequestUnloadTube();
                                    stateMachine.UnloadRequested();
                                }
                                else
                                {
                                    Driver.MainDevice.DDKDevice.DelayTermination = false;
                                    Driver.DumpWithTime("Delay Termination = false (Unload done)");
                                }
                            }
                            else
                            {
                                // More samples remain but they cannot overlap, so the DDK may end
                                // this run and start the next sample normally.
                                Driver.MainDevice.DDKDevice.DelayTermination = false;
                                Driver.DumpWithTime("Delay Termination = false (Idle)");
                            }
                        }
                        else if (m_ManualSequence != null)
                        {
                            int nextIndex = m_ManualSequence.RunningIndex + 1;
                            // With 3 items and running index 2, nextIndex is 3, which is past the
                            // end, so the tube is unloaded instead.
                            if ((nextIndex >= m_ManualSequence.SequenceItems.Count) || (m_StopAfterCurrentSample))
                            {
                                if (stateMachine.UnloadOccurred == false)
                                {
                                    Driver.RequestUnloadTube();
                                    stateMachine.UnloadRequested();
                                }
                                else
                                {
                                    // After the unload all manual state is reset, so RunningIndex
                                    // and ManuallyExecutingMethod return to their non-manual
                                    // values and the next run starts fresh.
                                    m_ManualSequence = null;
                                    m_StopAfterCurrentSample = false;
                                    LastMethodSent = null;
                                    LastRunContextSent = null;
                                    Driver.MainDevice.DDKDevice.DelayTermination = false;
                                    Driver.DumpWithTime("Delay Termination = false (Manual unload done)");
                                }
                            }
                            else
                            {
                                // LastMethodSent holds the index string, so an Idle notification
                                // for an item already sent does not send it again.
                                if (LastMethodSent != nextIndex.ToString(CultureInfo.InvariantCulture))
                                {
                                    SendMethodForManualSequence(nextIndex);
                                    stateMachine.ManualStart();
                                }
                            }
                        }
                        break;

                    // The abort is passed to the driver and then acknowledged to the state
                    // machine, which is expected to move on to AbortedIdle.
                    case Norrato.ThermalDesorber.State.State.Aborted:
                        Driver.DumpWithTime("Calling AbortRunningMethod");
                        Driver.AbortRunningMethod();

                        stateMachine.AbortRequested();
                        break;

                    // After an abort the tube is always unloaded before termination is released;
                    // the manual sequence is dropped and the sample is ended only once the unload
                    // has happened.
                    case Norrato.ThermalDesorber.State.State.AbortedIdle:
                        if (stateMachine.UnloadOccurred)
                        {
                            if (m_ManualSequence != null)
                            {
                                m_ManualSequence = null;
                                stateMachine.SampleEnd();
                            }
                            Driver.MainDevice.DDKDevice.DelayTermination = false;
                            Driver.DumpWithTime("Delay Termination = false (Abort Unload done)");
                        }
                        else
                        {
                            Driver.DumpWithTime("Calling RequestUnloadTube from Abort");
                            Driver.RequestUnloadTube();
                            stateMachine.UnloadRequested();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Sends the method for one sample of the active sequence. A null runContext means the
        /// sample's own context is used, which is the case for overlapped sends. Skipped blanks and
        /// samples without method data send nothing and leave LastMethodSent unchanged.
        /// </summary>
        private void SendMethodForSample(int sampleIndex, IRunContext runContext)
        {
            // An index past the running one means the method is being sent ahead of time for an
            // overlapped sample.
            bool overlapping = (sampleIndex > m_ActiveSequencePreflight.RunningIndex);
            ISamplePreflight sample = m_ActiveSequencePreflight.Samples[sampleIndex];
            if (runContext == null)
            {
                runContext = sample.RunContext;
            }
            NorratoTDCustomData customData = runContext.CustomData as NorratoTDCustomData;
            int seqRow = sample.Number;
            if ((customData != null) && (customData.MethodData != null))
            {
                if ((sample.SampleType != SampleType.Blank) || (customData.SkipBlank == false))
                {
                    // Unresolved parameters are only reported through audit messages; the method
                    // is still sent.
                    foreach (BonanzaPropertyEntry bpe in customData.MissingParameters)
                    {
                        Driver.MainDevice.AuditMessage(AuditLevel.Error, string.Format(ErrorMessages.UnableToDeterminParameterValue, bpe.ChromeleonName));
                    }

                    // Volume and position are only checked here so a missing value is logged; the
                    // values actually used come back from GetMethodValuesFromSample below.
                    double? volume;
                    if (customData.VolumeSpecified)
                    {
                        volume = customData.Volume;
                        if (volume == null)
                        {
                            Driver.MainDevice.AuditMessage(AuditLevel.Error, string.Format(ErrorMessages.UnableToDeterminParameterValue, "Volume"));
                        }
                    }

                    if (customData.PositionSpecified)
                    {
                        if (customData.Position == null)
                        {
                            Driver.MainDevice.AuditMessage(AuditLevel.Error, string.Format(ErrorMessages.UnableToDeterminParameterValue, "Position"));
                        }
                    }

                    // Recorded before the method runs, so state-change handling during the run
                    // already sees this sample as sent.
                    LastMethodSent = sample.ID;
                    LastRunContextSent = runContext;
                    var md = customData.MethodData;
                    List<InjectionVariableValue> injectionValues;
                    int? position;
                    // Resolves the method values for this sample, along with its injection
                    // variables, position and volume; the injection values are stored on the
                    // custom data for later use.
                    var valuesString = Driver.MainDevice.MethodHandler.GetMethodValuesFromSample(md, customData, sample, out injectionValues, out position, out volume);
                    customData.InjectionVariableValues = injectionValues;
                    // Each resolved value is written into the method data, with parameter problems
                    // reported through the audit callback; disposing the updater ends the update
                    // before the method is sent.
                    using (MethodUpdater methodUpdater = new MethodUpdater(md, Driver.MainDevice.AuditMessage, customData.ParameterCache))
                    {
                        foreach (var kvp in valuesString)
                        {
                            methodUpdater.SetMethodParameter(kvp.Key, kvp.Value);
                        }
                    }

                    // The state machine is told of the overlapped start before RunMethod so it
                    // already reports overlapping, which PreparingIndex relies on.
                    if (overlapping)
                    {
                        OverlappedMethodData = customData;
                        Driver.MainDevice.StateMachine.OverlappedStart();
                    }
                    Driver.MainDevice.AuditMessage(AuditLevel.Info, string.Format(Resources.SendingMethod, seqRow, position));
                    Driver.RunMethod(md);
                }
            }
        }

        private void SendMethodForManualSequence(int index)
        {
            // Applies one manual sequence item's parameter values to the shared method data and
            // runs it; the index must be within SequenceItems.
            ManualSequenceItem sequenceItem = m_ManualSequence.SequenceItems[index];
            NorratoTDCustomData customData = m_ManualSequence.RunContext.CustomData as NorratoTDCustomData;
            if ((customData != null) && (customData.MethodData != null))
            {

                BonanzaTDInstrument.BonanzaVolatileData methodData = customData.MethodData;
                foreach (var param in sequenceItem.Parameters)
                {
                    // Only parameters that already exist in the method variables are applied; each
                    // match replaces MethodVariables with a new dictionary holding that single
                    // name and value.
                    if (methodData.MethodVariables.ContainsKey(param.ParameterName))
                    {
                        methodData.MethodVariables = new Dictionary<string, string>()
                        {
                            {param.ParameterName, param.Value}
                        };

                        // Item numbers in audit messages are 1-based, while the index is 0-based.
                        Driver.MainDevice.AuditMessage(AuditLevel.Info, string.Format(Resources.ManualSequenceItem, index + 1, param.ParameterName, param.Value));
                    }
                }

                Driver.MainDevice.AuditMessage(AuditLevel.Info, string.Format(Resources.SendingMethodManual, index + 1));
                // The running index and LastMethodSent are updated together, so RunningIndex and
                // the resend guard in OnStateChanged agree.
                m_ManualSequence.RunningIndex = index;
                LastMethodSent = index.ToString(CultureInfo.InvariantCulture);
                LastRunContextSent = m_ManualSequence.RunContext;
                Driver.RunMethod(methodData);
            }
        }

        /// <summary>
        /// True only when a following sample exists, neither sample is a skipped blank, and both
        /// methods have an Overlap variable exactly equal to "1".
        /// </summary>
        private bool OverlapPossible(int sampleIndex, int nextIndex)
        {
            bool retVal = false;
            // With 5 samples, nextIndex 4 passes and nextIndex 5 fails, so the last sample never
            // overlaps.
            if (m_ActiveSequencePreflight.Samples.Count > nextIndex)
            {
                ISamplePreflight sample = m_ActiveSequencePreflight.Samples[sampleIndex];
                ISamplePreflight nextSample = m_ActiveSequencePreflight.Samples[nextIndex];
                NorratoTDCustomData customData = sample.RunContext.CustomData as NorratoTDCustomData;
                NorratoTDCustomData nextCustomData = nextSample.RunContext.CustomData as NorratoTDCustomData;

                if ((customData != null) && (nextCustomData != null))
                {
                    // A skipped blank sends no method, so it cannot take part in an overlap.
                    if ((sample.SampleType != SampleType.Blank) || (customData.SkipBlank == false))
                    {
                        if ((nextSample.SampleType != SampleType.Blank) || (nextCustomData.SkipBlank == false))
                        {
                            var sampleMethod = customData.MethodData;
                            var nextSampleMethod = nextCustomData.MethodData;
                            // The comparison is an exact string match, so any value other than "1"
                            // disables overlap.
                            if ((sampleMethod != null) && (nextSampleMethod != null) && sampleMethod.MethodVariables.ContainsKey("Overlap") && (sampleMethod.MethodVariables["Overlap"] == "1") && nextSampleMethod.MethodVariables.ContainsKey("Overlap") && (nextSampleMethod.MethodVariables["Overlap"] == "1"))
                            {
                                retVal = true;
                            }
                        }
                    }
                }
            }
            return retVal;
        }
        #endregion
        #endregion
    }
}
