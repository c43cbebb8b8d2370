/*
 * Runs a background thread that takes one posted transaction per pass, turns it into state machine
 * events and feeds them in order to SequencerStateMachine.RunEvent. Callers on any thread use
 * PostTransaction, and only the worker thread decodes, so the counters, remembered GC status and
 * pending start request are changed from that thread. The state machine calls back into the
 * internal FSM_Actions methods, which build and send GC start requests and commands, raise events
 * to the host and track which instruments are running or cancelled. Status decoding raises some
 * events only when ALS run state, GC run state or readiness change, and others on every status
 * while the state machine asks for them.
 */
using Agilent.Analytical.WS7890.Client;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using GC7890Communication;
using GC7890Helper;
using GC7890Sequencer.Properties;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Timers;
using InstrumentID = Mivotor.Torrerix.Symbols.RunContext_InstrumentID;

namespace GC7890Sequencer
{
    public class Sequencer
    {
        private IDeviceManager m_DeviceManager;
        private Queue<ISequenceTransaction> m_TransactionQueue = new Queue<ISequenceTransaction>();
        /// <summary>
        /// Passed to TerminationTimeoutEvent by DelayTermination.
        /// </summary>
        private const int TERMINATION_TIMEOUT = 60;
        /// <summary>
        /// Passed to TerminationTimeoutEvent by CancelInstrument when one instrument has been
        /// cancelled while another is still running.
        /// </summary>
        private const int TERMINATION_TIMEOUT_HALF_CANCELLED = 1000000;
        private SequencerStateMachine m_FSM;
        private Thread m_WorkerThread;
        private bool m_ThreadBreak;
        private ALSStatusRunState m_OldALSRunState;
        private RunStateEnum m_OldGCRunState;
        private Readiness m_OldGCReadiness;
        /// <summary>
        /// Marks which of the four sample slots have already received sample data in the current
        /// run; reset by CreateInitialStartRequest.
        /// </summary>
        private bool[] m_SampleSet = new bool[MAX_SAMPLES];
        private const int MAX_SAMPLES = 4;
        private StartRequest m_StartRequest;
        private bool m_isBlankRun;
        /// <summary>
        /// Slot 2 of the sample source array is the gas slot, which Gas_Inject,
        /// SwitchMultipositionValve, UseGasValve and AddSampleSource treat differently from the
        /// others.
        /// </summary>
        private const int GAS_START_INDEX = 2;
        private PreflightData m_PreflightData;
        private List<PreflightData> m_EmergencyData = new List<PreflightData>();
        private Status m_Current_GC_Status;
        private GCEventLogDecoder m_GCEventLogDecoder;
        /// <summary>
        /// Method counts preflight methods, InjectCommand counts INJECT messages and BlankBroadcast
        /// counts blank broadcasts; IsLastInjectCommand compares Method with the sum of the other
        /// two. The two instrument fields are bit masks, combined with | and cleared with &amp;~.
        /// </summary>
        private struct Counter
        {
            public int Method;
            public int InjectCommand;
            public int BlankBroadcast;
            public InstrumentID RunningInstrument;
            public InstrumentID CancelledInstrument;
        }
        private Counter m_InjectCounter;
        /// <summary>
        /// One-shot five-second timer (AutoReset is false) that posts EMERGENCY_FAILED if it is not
        /// stopped in time.
        /// </summary>
        private System.Timers.Timer m_Timer = new System.Timers.Timer(new TimeSpan(0, 0, 5).TotalMilliseconds);
        /// <summary>
        /// Keeps StopGC from stopping the GC more than once; it is cleared again when a SampleStart
        /// broadcast arrives.
        /// </summary>
        private bool m_GCStopSent;

        public event EventInjectResponse NotifyInjectResponse;
        public event EventPrepareMethod PrepareMethod;
        public event DelayTerminationEventHandler DelayTerminationEvent;
        public event TerminationTimeoutEventHandler TerminationTimeoutEvent;
        public event EventGCIsRunning GCIsRunningEvent;
        /// <summary>
        /// The decoder and state machine are created before the worker thread starts, because the
        /// thread uses both from its first pass.
        /// </summary>
        public Sequencer(IDeviceManager DeviceManager)
        {
            m_DeviceManager = DeviceManager;
            m_GCEventLogDecoder = new GCEventLogDecoder(this);
            m_FSM = new SequencerStateMachine(this);
            m_Timer.AutoReset = false;
            m_Timer.Elapsed += new System.Timers.ElapsedEventHandler(m_Timer_Elapsed);
            m_ThreadBreak = false;
            m_WorkerThread = new Thread(new ThreadStart(CyclicWork));
            m_WorkerThread.Name = "TSequencer";
            m_WorkerThread.Start();
        }
        /// <summary>
        /// Sets the loop flag and waits for the current pass, including its 10 ms sleep, to finish;
        /// a second call does nothing.
        /// </summary>
        public void stopSequencerThread()
        {
            if (!m_ThreadBreak)
            {
                m_ThreadBreak = true;
                m_WorkerThread.Join();
            }
        }
        /// <summary>
        /// Only enqueues the message; it is decoded later on the worker thread, in the order it was
        /// posted.
        /// </summary>
        public void PostTransaction(ISequenceTransaction transaction)
        {
            lock (m_TransactionQueue)
            {
                m_TransactionQueue.Enqueue(transaction);
            }
        }
        /// <summary>
        /// Takes at most one message per call and decodes it outside the lock, so posters are not
        /// blocked while the state machine runs.
        /// </summary>
        private void ProcessTransaction()
        {
            ISequenceTransaction transaction = null;
            lock (m_TransactionQueue)
            {
                if (m_TransactionQueue.Count > 0)
                {
                    transaction = m_TransactionQueue.Dequeue();
                }
            }
            if (transaction != null)
            {
                DeCodeTransaction(transaction);
            }
        }
        private void DeCodeTransaction(ISequenceTransaction transaction)
        {
            // Events are collected first and then run in order, so a single status message can
            // drive several state transitions in sequence.
            List<FSMEvent> listEvents = new List<FSMEvent>();
            switch (transaction.eTransaction)
            {
                case ETransaction.NEW_STATUS:
                    SequenceStatusTransaction statusTransaction = transaction as SequenceStatusTransaction;
                    listEvents.AddRange(DeCodeGCStatus(statusTransaction));
                    break;
                case ETransaction.INJECT:
                    // The counter is raised before CM_INJECT runs, so IsLastInjectCommand already
                    // sees this command when the state machine checks it.
                    m_InjectCounter.InjectCommand++;
                    listEvents.Add(FSMEvent.CM_INJECT);
                    break;
                case ETransaction.BROADCAST:
                    SequenceBroadCastTransaction broadCastTransaction = transaction as SequenceBroadCastTransaction;
                    FSMEvent? transactionEvent = DeCodeCmBroadcast(broadCastTransaction);
                    if (transactionEvent != null)
                    {
                        listEvents.Add(transactionEvent.Value);
                    }
                    break;
                case ETransaction.SAMPLE_DATA:
                    SequenceSampleDataTransaction sampleDataTransaction = transaction as SequenceSampleDataTransaction;
                    AddSampleSource(sampleDataTransaction);
                    break;
                case ETransaction.PREFLIGHT_DATA:
                    SequencePreflightTransaction preflightTransaction = transaction as SequencePreflightTransaction;
                    // Each preflight message adds one expected method and ORs its instrument into
                    // the running mask.
                    m_PreflightData = preflightTransaction.Preflight_Data;
                    m_InjectCounter.Method++;
                    m_InjectCounter.RunningInstrument |= m_PreflightData.PreflightEventArguments.RunContext.InstrumentID;
                    listEvents.Add(FSMEvent.ON_TRANSFERPREFLIGHT_TO_RUN);
                    break;
                case ETransaction.EMERGENCY_CALLED:
                    SequenceEmergencyCalledTransaction emergencyTransaction = transaction as SequenceEmergencyCalledTransaction;
                    m_EmergencyData.Add(emergencyTransaction.Preflight_Data);
                    // The counters are rebuilt from the whole emergency list. For example, two
                    // emergency calls for instruments A and B give Method 2, zero injects and
                    // blanks, and a running mask of A|B.
                    m_InjectCounter.Method = m_EmergencyData.Count;
                    m_InjectCounter.InjectCommand = 0;
                    m_InjectCounter.BlankBroadcast = 0;
                    m_InjectCounter.RunningInstrument = 0;
                    m_InjectCounter.CancelledInstrument = 0;
                    foreach (var data in m_EmergencyData)
                    {
                        m_InjectCounter.RunningInstrument |= data.PreflightEventArguments.RunContext.InstrumentID;
                    }
                    listEvents.Add(FSMEvent.EMERGENCY_CALLED);
                    break;
                case ETransaction.EMERGENCY_FAILED:
                    listEvents.Add(FSMEvent.EMERGENCY_FAILED);
                    break;
                case ETransaction.MULTI_POS_VAVLE:
                    SequenceMultiPositionValveTransaction multiPosValveTransaction = transaction as SequenceMultiPositionValveTransaction;
                    // m_StartRequest must already exist here, which is why
                    // CreateInitialStartRequest has to run before valve positions arrive.
                    m_StartRequest.MultipositionValvePosition = multiPosValveTransaction.Position;
                    m_StartRequest.MultipositionValvePositionSpecified = true;
                    break;
                default:
                    break;
            }
            foreach (FSMEvent fsmEvent in listEvents)
            {
                m_FSM.RunEvent(fsmEvent);
            }
        }
        private List<FSMEvent> DeCodeGCStatus(SequenceStatusTransaction status)
        {
            m_Current_GC_Status = status.GC_StatusInfo.GC_Status;
            List<FSMEvent> listEvents = new List<FSMEvent>();
            // A change in any one of the three values counts; the new values are stored right
            // away, so each change is reported only once.
            bool gcReadynessSet = ((m_OldALSRunState != status.GC_StatusInfo.GC_Status.ALS.RunState) ||
                (m_OldGCRunState != status.GC_StatusInfo.GC_Status.RunState) ||
                (m_OldGCReadiness != status.GC_StatusInfo.GC_Status.Readiness));
            m_OldALSRunState = status.GC_StatusInfo.GC_Status.ALS.RunState;
            m_OldGCRunState = status.GC_StatusInfo.GC_Status.RunState;
            m_OldGCReadiness = status.GC_StatusInfo.GC_Status.Readiness;
            if (gcReadynessSet)
            {
                AuditMessage(AuditLevel.Debug, string.Format("GC Status changed: GCReadyness={0}, GCRunState={1}, ALSRunState={2}", m_OldGCReadiness, m_OldGCRunState, m_OldALSRunState));
                // GC_INJECT requires all three conditions: the GC is ready, it is in preRun or
                // notReady, and the ALS is waiting for permission to advance.
                if (m_OldGCReadiness == Readiness.ready)
                {
                    if ((m_OldGCRunState == RunStateEnum.preRun) || (m_OldGCRunState == RunStateEnum.notReady))
                    {
                        if (m_OldALSRunState == ALSStatusRunState.waitingForPermitToAdvance)
                        {
                            listEvents.Add(FSMEvent.GC_INJECT);
                        }
                    }
                }
                if (m_OldGCReadiness == Readiness.ready && m_OldGCRunState == RunStateEnum.sequenceOrMethodRun)
                {
                    listEvents.Add(FSMEvent.INJECT_FINISHED);
                }
                if (m_OldGCRunState == RunStateEnum.notReady)
                {
                    listEvents.Add(FSMEvent.GC_IDLE);
                }
                if (GCIsRunningEvent != null)
                {
                    GCIsRunningEvent(m_OldGCRunState == RunStateEnum.sequenceOrMethodRun);
                }
            }
            // These checks run on every status and not only on changes, because the state machine
            // asks for them while it waits in certain states.
            if (m_FSM.StateNeedsGC_RunningEvent)
            {
                if (m_OldGCRunState == RunStateEnum.sequenceOrMethodRun)
                {
                    listEvents.Add(FSMEvent.GC_RUNNING);
                }
            }
            if (m_FSM.StateNeedsIdleEvent)
            {
                if (m_OldGCRunState == RunStateEnum.notReady)
                {
                    listEvents.Add(FSMEvent.GC_IDLE);
                }
            }
            if (m_FSM.StateNeedsGasInjectEvent)
            {
                if (m_OldGCReadiness == Readiness.ready)
                {
                    listEvents.Add(FSMEvent.GAS_INJECT);
                }
            }
            // Events decoded from the GC event log come first in the returned list, followed by
            // the status-derived events.
            List<FSMEvent> eventlist = m_GCEventLogDecoder.DecodeGCEventLog(status.GC_StatusInfo.GC_Status);
            eventlist.AddRange(listEvents);
            return eventlist;
        }
        private FSMEvent? DeCodeCmBroadcast(SequenceBroadCastTransaction broadcast)
        {
            FSMEvent? eventToReturn = null;
            switch (broadcast.BroadCastArgs.Broadcast)
            {
                case Broadcast.SampleStart:
                    eventToReturn = FSMEvent.SAMPLE_START;
                    m_GCStopSent = false;
                    break;
                case Broadcast.SampleEnd:
                    eventToReturn = FSMEvent.SAMPLE_END;
                    break;
                case Broadcast.InstrumentZeroCrossed:
                    eventToReturn = FSMEvent.CM_ZERO_CROSSED;
                    break;
                case Broadcast.SequenceInit:
                    eventToReturn = FSMEvent.RESET;
                    m_OldALSRunState = ALSStatusRunState.unknown;
                    m_OldGCRunState = RunStateEnum.unknown;
                    // Resetting the remembered values makes the next status compare as changed,
                    // unless it reports exactly these reset values.
                    m_OldGCReadiness = 0;
                    m_InjectCounter.RunningInstrument = InstrumentID.None;
                    m_InjectCounter.CancelledInstrument = InstrumentID.None;
                    break;
                case Broadcast.SequenceAbort:
                    eventToReturn = FSMEvent.CANCEL;
                    m_OldALSRunState = ALSStatusRunState.unknown;
                    m_OldGCRunState = RunStateEnum.unknown;
                    m_OldGCReadiness = 0;
                    // The aborting instrument moves from the running mask to the cancelled mask.
                    // For example, with A|B running, an abort for B leaves A running and B
                    // cancelled.
                    m_InjectCounter.RunningInstrument &= ~(broadcast.BroadCastArgs.InstrumentID);
                    m_InjectCounter.CancelledInstrument |= broadcast.BroadCastArgs.InstrumentID;
                    break;
                case Broadcast.Blank:
                    // A blank counts toward the expected total but raises CM_INJECT only after at
                    // least one real inject command. For example, Method 2 with one inject and
                    // this blank gives 2 == 1 + 1, so CM_INJECT is raised.
                    m_InjectCounter.BlankBroadcast++;
                    if (m_InjectCounter.InjectCommand > 0)
                    {
                        if (IsLastInjectCommand())
                        {
                            eventToReturn = FSMEvent.CM_INJECT;
                        }
                    }
                    break;
                default:
                    break;
            }
            return eventToReturn;
        }
        private void CyclicWork()
        {
            while (!m_ThreadBreak)
            {
                // Any exception from decoding or a state machine action is caught and dropped, so
                // that message is lost and the loop goes on.
                try
                {
                    ProcessTransaction();
                    // The sleep after each message limits the loop to about one message every 10
                    // ms.
                    Thread.Sleep(TimeSpan.FromMilliseconds(10));
                }
                catch (Exception)
                {
                }
            }
        }
        #region FSM_Actions

        internal void OnNotifyInjectResponse()
        {
            if (NotifyInjectResponse != null)
            {
                NotifyInjectResponse();
            }
        }

        internal void OnPrepareMethod()
        {
            if (PrepareMethod != null)
            {
                PrepareMethod(m_PreflightData);
            }
        }
        /// <summary>
        /// Raises PrepareMethod once for each collected emergency entry, in the order the entries
        /// were added.
        /// </summary>
        internal void OnPrepareEmergencyMethod()
        {
            if (PrepareMethod != null)
            {
                foreach (PreflightData data in m_EmergencyData)
                {
                    PrepareMethod(data);
                }
            }
        }
        internal void CreateInitialStartRequest()
        {
            m_StartRequest = new StartRequest();
            // One StartRequestSampleSource instance fills all four slots until a slot is replaced.
            m_StartRequest.SampleSource = new StartRequestSampleSource[MAX_SAMPLES];
            StartRequestSampleSource sampleSource = new StartRequestSampleSource();
            sampleSource.ItemElementName = ItemChoiceType1.blankRun;
            sampleSource.Item = StartRequestSampleSourceBlankRun.Item1;
            for (int sample = 0; sample < MAX_SAMPLES; sample++)
            {
                m_StartRequest.SampleSource[sample] = sampleSource;
                m_SampleSet[sample] = false;
            }
            m_isBlankRun = true;
        }

        /// <summary>
        /// Clears the start request, so CreateInitialStartRequest must run again before the next
        /// sample data, valve position or inject.
        /// </summary>
        internal void InitializeForNextRun()
        {
            m_StartRequest = null;
            m_DeviceManager.ClearGCEvents();
            m_EmergencyData.Clear();
            m_InjectCounter.BlankBroadcast = 0;
            m_InjectCounter.InjectCommand = 0;
            m_InjectCounter.Method = 0;
            m_InjectCounter.RunningInstrument = InstrumentID.None;
            m_InjectCounter.CancelledInstrument = InstrumentID.None;
        }
        internal void Cm_Inject()
        {
            // The start request is sent before the Advance command is posted.
            Transaction_GC_StartRequest tStartRequest = new Transaction_GC_StartRequest(m_StartRequest);
            tStartRequest.SendTransaction();
            Transaction_GC_Command command = new Transaction_GC_Command(Transaction_GC_Command.Type.Advance);
            command.PostTransaction();
        }
        internal void Gas_Inject()
        {
            // An Item of 0 in the gas slot means the start request itself is posted. Any other
            // value is used as a valve number and that valve is switched on; for example, Item 3
            // switches on valve 3.
            if ((int)m_StartRequest.SampleSource[GAS_START_INDEX].Item == 0)
            {
                Transaction_GC_StartRequest tStartRequest = new Transaction_GC_StartRequest(m_StartRequest);
                tStartRequest.PostTransaction();
            }
            else
            {
                SetValveStatusRequestValve[] valves = new SetValveStatusRequestValve[1];
                valves[0] = new SetValveStatusRequestValve();
                valves[0].Number = (int)m_StartRequest.SampleSource[GAS_START_INDEX].Item;
                valves[0].State = OnOffState.on;
                new Transaction_Set_Vavles(valves).PostTransaction();
            }
        }
        internal void SwitchMultipositionValve()
        {
            if(m_StartRequest.MultipositionValvePositionSpecified)
            {
                // Builds a field-by-field copy, so the -1 placed in the gas slot never reaches
                // m_StartRequest.
                StartRequest startRequest = new StartRequest();
                startRequest.MultipositionValvePosition = m_StartRequest.MultipositionValvePosition;
                startRequest.MultipositionValvePositionSpecified = m_StartRequest.MultipositionValvePositionSpecified;
                startRequest.SampleSource = new StartRequestSampleSource[m_StartRequest.SampleSource.Length];
                for (int i = 0; i < m_StartRequest.SampleSource.Length; ++i)
                {
                    startRequest.SampleSource[i] = new StartRequestSampleSource();
                    startRequest.SampleSource[i].Item = m_StartRequest.SampleSource[i].Item;
                    startRequest.SampleSource[i].ItemElementName = m_StartRequest.SampleSource[i].ItemElementName;
                }
                startRequest.SampleSource[GAS_START_INDEX].Item = -1;
                Transaction_GC_StartRequest tStartRequest = new Transaction_GC_StartRequest(startRequest);
                tStartRequest.SendTransaction();
            }
        }
        internal void GC_Inject()
        {
            Transaction_GC_Command command = new Transaction_GC_Command(Transaction_GC_Command.Type.Inject);
            command.PostTransaction();
        }
        /// <summary>
        /// Each non-gas slot accepts only the first sample data of a run. The gas slot stores the
        /// first source it gets while it still holds the none-rule placeholder; after that, later
        /// data only sets its Item to 0.
        /// </summary>
        internal void AddSampleSource(SequenceSampleDataTransaction sampleData)
        {
            if (!m_SampleSet[sampleData.SampleIndex] || sampleData.SampleIndex == GAS_START_INDEX)
            {
                // On the first sample data, the blank-run sources are replaced by one shared
                // none-rule source with Item 0, so slots that get no data of their own are not
                // left as blank runs.
                if (m_isBlankRun)
                {
                    m_isBlankRun = false;
                    StartRequestSampleSource sampleSource = new StartRequestSampleSource();
                    sampleSource.ItemElementName = ItemChoiceType1.none_sampleSourceRule;
                    sampleSource.Item = 0;
                    for (int sample = 0; sample < MAX_SAMPLES; sample++)
                    {
                        m_StartRequest.SampleSource[sample] = sampleSource;
                    }
                }
                m_SampleSet[sampleData.SampleIndex] = true;
                if (sampleData.SampleIndex != GAS_START_INDEX)
                {
                    m_StartRequest.SampleSource[sampleData.SampleIndex] = sampleData.SampleSource;
                }
                else
                {
                    if (m_StartRequest.SampleSource[sampleData.SampleIndex].ItemElementName == ItemChoiceType1.none_sampleSourceRule)
                    {
                        m_StartRequest.SampleSource[sampleData.SampleIndex] = sampleData.SampleSource;
                    }
                    else
                    {
                        m_StartRequest.SampleSource[sampleData.SampleIndex].Item = 0;
                    }
                }
            }
        }
        internal void DelayTermination()
        {
            // The timeout is raised before the delay is requested, so handlers know the timeout
            // when DelayTerminationEvent(true) arrives.
            if (TerminationTimeoutEvent != null)
            {
                TerminationTimeoutEvent(TERMINATION_TIMEOUT);
            }
            if (DelayTerminationEvent != null)
            {
                DelayTerminationEvent(true);
            }
        }
        internal void AllowTermination()
        {
            if (DelayTerminationEvent != null)
            {
                DelayTerminationEvent(false);
            }
        }
        internal void StopGC(bool abort)
        {
            // Does nothing until a status has been received, or while the GC reports notReady.
            if (m_Current_GC_Status != null)
            {
                if ((m_Current_GC_Status.RunState != RunStateEnum.notReady) && !m_GCStopSent)
                {
                    m_GCStopSent = true;
                    m_DeviceManager.StopGC();
                    // Only an abort in a dual configuration adds the audit asking for the abort to
                    // be repeated for the second sequence.
                    if (m_DeviceManager.DualConfiguration && abort)
                    {
                        AuditMessage(AuditLevel.Error, SequencerResources.REPEAT_ABORT_FOR_SECOND_SEQUENCE);
                    }
                }
            }
        }
        internal bool CancelInstrument()
        {
            /*
             * If the last instrument is cancelled then it returns true.
             */

            if (m_InjectCounter.RunningInstrument == InstrumentID.None)
            {
                StopGC(false);
                return true;
            }
            else
            {
                // With other instruments still running, a cancellation raises the long timeout and
                // audits both instrument names instead of stopping the GC.
                if (m_InjectCounter.CancelledInstrument != InstrumentID.None)
                {
                    if(TerminationTimeoutEvent != null)
                    {
                        TerminationTimeoutEvent(TERMINATION_TIMEOUT_HALF_CANCELLED);
                    }
                    string cancelledInstrumentName = m_DeviceManager.GetInstrumentName((Mivotor.Torrerix.DDK.InstrumentID)m_InjectCounter.CancelledInstrument);
                    string runningInstrumentName = m_DeviceManager.GetInstrumentName((Mivotor.Torrerix.DDK.InstrumentID)m_InjectCounter.RunningInstrument);
                    AuditMessage(AuditLevel.Message, string.Format(SequencerResources.WARN_SINGLE_INSTRUMENT_CANCELLED, cancelledInstrumentName, runningInstrumentName));
                }
            }
            return false;
        }
        internal void MsgStopInvoked()
        {
            AuditMessage(AuditLevel.Error, SequencerResources.ERR_GC_WAS_STOPPED);
        }
        internal bool NeedsInjection()
        {
            // m_PreflightData comes from the last PREFLIGHT_DATA message, so one must have arrived
            // before this is called.
            return m_PreflightData.PreflightEventArguments.RunContext.ProgramTime.Minutes > 0.0;
        }
        internal bool NeedsEmergencyInjection()
        {
            // False for an empty list; true if any emergency method has a program time greater
            // than zero.
            bool value = false;
            foreach (var data in m_EmergencyData)
            {
                value = value || (data.PreflightEventArguments.RunContext.ProgramTime.Minutes > 0.0);
            }

            return value;
        }
        internal void StartImmediate()
        {
            AuditMessage(AuditLevel.Debug, "StartImmediate: Called");
            // Builds a fresh request with all four slots set to immediate and Item 0, independent
            // of m_StartRequest.
            StartRequest startRequest_ = new StartRequest();
            startRequest_.SampleSource = new StartRequestSampleSource[MAX_SAMPLES];
            for (int i = 0; i < MAX_SAMPLES; ++i)
            {
                startRequest_.SampleSource[i] = new StartRequestSampleSource();
                startRequest_.SampleSource[i].ItemElementName = ItemChoiceType1.immediate;
                startRequest_.SampleSource[i].Item = 0;
            }
            Transaction_GC_StartRequest tstartRequest_ = new Transaction_GC_StartRequest(startRequest_);
            tstartRequest_.SendTransaction();
            AuditMessage(AuditLevel.Debug, "StartImmediate: startRequest send.");
        }

        internal void ActivatePreRun()
        {
            Transaction_GC_Command command = new Transaction_GC_Command(Transaction_GC_Command.Type.Prepared);
            command.SendTransaction();
        }

        internal bool UseSoftstart()
        {
            return m_DeviceManager.UseSoftStart();
        }
        internal bool UseGasValve()
        {
            // True only when the gas slot holds a source that names a valve number.
            return (m_StartRequest.SampleSource[GAS_START_INDEX].ItemElementName == ItemChoiceType1.valveNumber);
        }
        internal bool IsLastInjectCommand()
        {
            // For example, with Method 3, InjectCommand 2 and BlankBroadcast 1, 3 == 2 + 1 gives
            // true.
            return m_InjectCounter.Method == m_InjectCounter.InjectCommand + m_InjectCounter.BlankBroadcast;
        }
        internal void AuditMessage(AuditLevel Level, string sMsg)
        {
            m_DeviceManager.AuditMessage(Level, sMsg);
        }
        internal void ActivateEmergencyTimer()
        {
            // Stopping before five seconds pass prevents EMERGENCY_FAILED; starting again after a
            // stop begins a new five-second interval.
            m_Timer.Start();
        }
        internal void DeactivateEmergencyTimer()
        {
            m_Timer.Stop();
        }
        private void m_Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The timer fires on a separate thread, so it posts a message instead of driving the
            // state machine directly, and the state machine stays on the worker thread.
            SequenceEmergencyFailedTransaction transaction = new SequenceEmergencyFailedTransaction();
            PostTransaction(transaction);
        }
        #endregion

    }
}
