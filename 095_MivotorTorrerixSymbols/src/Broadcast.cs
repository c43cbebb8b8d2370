namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This enumeration describes all available Broadcasts
    /// </summary>    
    public enum Broadcast
    {
        /// <summary>
        /// Sent when hold mode is entered after the HOLD command was executed.
        /// Expected Response: none
        /// </summary>
        Hold,

        /// <summary>
        /// Sent when hold mode is released after the RELEASE command was executed.
        /// Expected Response: none
        /// </summary>
        Continue,

        /// <summary>
        /// Sent with the very first Message at the beginning of the run.
        /// Expected Response: none
        /// </summary>
        Stopflow,

        /// <summary>
        /// Sent with the first Message at the beginning of the run after INJECT key was pressed. (Faked)
        /// Expected Response: none
        /// </summary>
        Samplestart,

        /// <summary>
        /// Sent with the last Message at the end of the run (run had been confirmed by user).
        /// Expected Response: none
        /// </summary>
        Sampleend,
        
        /// <summary>
        /// Sent after the INJECT command was executed.
        /// Expected Response: none
        /// </summary>
        Inject,

        /// <summary>
        /// Sent after the INJECT command was executed.
        /// Expected Response: BROADCAST_INJECT_RESPONSE
        /// </summary>
        InjectResponse,

        /// <summary>
        /// Sent when STARTCLOCK is executed.
        /// Expected Response: none
        /// </summary>
        ClockStart,

        /// <summary>
        /// Sent when STOPCLOCK is executed.
        /// Expected Response: none
        /// </summary>
        ClockStop,
        
        /// <summary>
        /// Sent when new SetSampleInfo command is executed.
        /// Expected Response: none
        /// </summary>
        SampleInfoChanged,

        /// <summary>
        /// Sent when new SIMULATESYSTEM command is executed.
        /// Expected Response: none
        /// </summary>
        Connect,

        /// <summary>
        /// Sent after the INJECT command was executed.
        /// Expected Response: BROADCAST_INJECT_RESPONSE
        /// </summary>
        InjectQuery,

        /// <summary>
        /// Sent before the INFLAG is reseted.
        /// Expected Response: none
        /// </summary>
        InjectCancelled,

        /// <summary>
        /// Sent after a blank inject was made.
        /// Expected Response: none
        /// </summary>
        InjectBlankRun,

        /// <summary>
        /// Sent after an error that causes an abort.
        /// Expected Response: none
        /// </summary>
        AbortError,

        /// <summary>
        /// Sent after an abort request.
        /// Expected Response: none
        /// </summary>
        AbortRequested,

        /// <summary>
        /// Sent after a flow rate change.
        /// Expected Response: none
        /// </summary>
        FlowRateChanged,

        /// <summary>
        /// Sent after a valve switch.
        /// Expected Response: none
        /// </summary>
        InjValveChanged,

        /// <summary>
        /// Sent after a stop request of an already running batch. 
        /// Expected Response: none
        /// </summary>
        BatchStopRequestImmediately,

        /// <summary>
        /// Sent after a stop request of an already running batch. 
        /// Expected Response: none
        /// </summary>
        BatchStopRequestAfterCurrentSample,

        /// <summary>
        /// Sent after a stop request of an already running batch. 
        /// Expected Response: none
        /// </summary>
        BatchStopRequestAfterCurrentSequence,

        /// <summary>
        /// Sent after a stop request immediately stopped a running batch. 
        /// Expected Response: none
        /// </summary>
        BatchStoppedImmediately,

        /// <summary>
        /// Sent after a stop request stopped a running batch after current sample.
        /// Expected Response: none
        /// </summary>
        BatchStoppedAfterCurrentSample,

        /// <summary>
        /// Sent after a stop request stopped a running batch after current sequence.
        /// Expected Response: none
        /// </summary>
        BatchStoppedAfterCurrentSequence,

        /// <summary>
        /// Sent after an previous sample information has changed.
        /// Expected Response: none
        /// </summary>
        PrevSampleInfoChanged,

        /// <summary>
        /// Sent after an next sample information has changed.
        /// Expected Response: none
        /// </summary>
        NextSampleInfoChanged,

        /// <summary>
        /// Sent after an injection valve goes to LOAD position.
        /// Expected Response: none
        /// </summary>
        InjValveLoad,

        /// <summary>
        /// Sent after an injection valve goes to INJECT position.
        /// Expected Response: none
        /// </summary>
        InjValveInject,

        /// <summary>
        /// Sent before peak parking starts.
        /// Expected Response: none
        /// </summary>
        PeakParkStart,

        /// <summary>
        /// Sent when peak parking ends.
        /// Expected Response: none
        /// </summary>
        PeakParkEnd,

        /// <summary>
        /// Sent when a leak is detected.
        /// Expected Response: none
        /// </summary>
        LeakDetected,

        /// <summary>
        /// Sent when a device requests exclusive access to the hardware. The event args
        /// will give the name of the requesting peripheral device.
        /// Expected Response: none
        /// </summary>
        AcquireExclusiveAccess,

        /// <summary>
        /// Sent after a device released exclusive access to the hardware. 
        /// Expected Response: none
        /// </summary>
        ReleaseExclusiveAccess,

        /// <summary>
        /// Sent after a time based program is removed from the system.
        /// Expected Response: none
        /// </summary>
        DeleteProgram,

        /// <summary>
        /// This broadcast is sent after a CreateWaitCondition command is called.
        /// Expected Response: none
        /// </summary>
        WaitCondition,

        /// <summary>
        /// This broadcast is sent when diagnostics begin.
        /// Expected Response: none
        /// </summary>
        DiagnosticsStarted,

        /// <summary>
        /// This broadcast is sent when diagnostics finish normally.
        /// Expected Response: none
        /// </summary>
        DiagnosticsFinished,

        /// <summary>
        /// This broadcast is sent when diagnostics is aborted.
        /// Expected Response: none
        /// </summary>
        DiagnosticsAborted,

        /// <summary>
        /// Sent whenever the acquisition time becomes zero or crosses zero
        /// Expected Response: none
        /// </summary>
        RetentionZeroCrossed,

        /// <summary>
        /// Sent after a pause emergency request of an already running batch. 
        /// Expected Response: none
        /// </summary>
        BatchPauseRequestAfterCurrentSample,        
        
        /// <summary>
        /// Sent after a pause request stopped a running batch after current sample.
        /// Expected Response: none
        /// </summary>
        BatchPausedAfterCurrentSample,

        /// <summary>
        /// Sent when a queue resume is requested
        /// Expected Response: none
        /// </summary>
        QueueResumeRequest,

        /// <summary>
        /// Sent when a paused qeueue has been resumed
        /// Expected Response: none
        /// </summary>
        QueueResumed,

        /// <summary>
        /// Sent when a DS pump device has changed the current run stage.
        /// Expected Response: none
        /// </summary>
        StageChanged,

        /// <summary>
        /// The instrument has become idle.
        /// </summary>
        InstrumentIdle,

        /// <summary>
        /// The preflight that runs beside a running sample has ended.
        /// </summary>
        RuntimePreflightEnd,

        /// <summary>
        /// Data acquisition has started.
        /// </summary>
        AcqOn,

        /// <summary>
        /// Data acquisition has ended.
        /// </summary>
        AcqOff,

        /// <summary>
        /// The instrument is being disconnected.
        /// </summary>
        Disconnecting,

        /// <summary>
        /// The instrument has gone off line.
        /// </summary>
        Offline,

        /// <summary>
        /// The instrument is no longer busy.
        /// </summary>
        NotBusy,

        /// <summary>
        /// The devices of the instrument are being connected.
        /// </summary>
        StartConnectAllDevices,

        /// <summary>
        /// All devices of the instrument are connected.
        /// </summary>
        EndConnectAllDevices,

        /// <summary>
        /// The instrument is being initialized before a run.
        /// </summary>
        Initialize,

        /// <summary>
        /// The scheduler has started a queue.
        /// </summary>
        StartScheduler,

        /// <summary>
        /// The flow starts again after a stop flow.
        /// </summary>
        RestartFlow,

        /// <summary>
        /// The instrument is to go to standby.
        /// </summary>
        Standby,

        /// <summary>
        /// The instrument is to go to sleep.
        /// </summary>
        Sleep,

        /// <summary>
        /// The instrument is to leave standby or sleep and operate.
        /// </summary>
        Operate,

        /// <summary>
        /// A sequence (batch) is being initialized before its first sample.
        /// </summary>
        xSequenceInitializing,

        /// <summary>
        /// A sequence (batch) has ended and is no longer initialized.
        /// </summary>
        xSequenceUninitialized,

        // Further names the drivers and the DDK runtime use for the broadcasts above.
        StopFlow = Stopflow,
        Run = Hold,
        BroadcastHoldStart = Hold,
        Ready = Continue,
        BroadcastHoldEnd = Continue,
        InjectVerify = Inject,
        InjectEvent = Inject,
        AutoInject = Inject,
        BroadcastInject = Inject,
        RunReady = InjectResponse,
        BroadcastPauseEnd = InjectResponse,
        InjectionValveMoved = InjValveChanged,
        BroadcastInject2 = InjValveChanged,
        Abort = AbortRequested,
        Stop = BatchStopRequestImmediately,
        BroadcastStop = BatchStopRequestImmediately,
        StopAtEndRun = BatchStopRequestAfterCurrentSample,
        PauseSampler = BatchPauseRequestAfterCurrentSample,
        DiagnosticsStopped = DiagnosticsFinished,

        /// <summary>
        /// Stands for no broadcast.
        /// </summary>
        Invalid = -1,

        /// <summary>
        /// Stands for whichever broadcast.
        /// </summary>
        Any = -2,
        // names the pump driver (071) uses
        EndSample = Sampleend,
        SampleAbort = AbortRequested,
        SampleTerminate = AbortError,
        WaitUntil0 = WaitCondition,
        LoadComplete = Inject,
        RestoreSyringe = InjectBlankRun,
        WaitUntilLowPressureBypass = RetentionZeroCrossed,
        // names the extraction-module driver (091) uses, by the numbers its comments give
        StartPreExecCheck = Samplestart,
        AbortPreExecCheck = Sampleend,
        AbortBatch = AbortError,
        StopBatch = AbortRequested,
        AbortSample = BatchStopRequestImmediately,
        StartMacroCommand = BatchStoppedImmediately,
        // names the GC sequencer (046) uses
        SampleStart = Samplestart,
        SampleEnd = Sampleend,
        InstrumentZeroCrossed = RetentionZeroCrossed,
        Blank = InjectBlankRun,
        SequenceAbort = AbortRequested,
        SequenceInit = xSequenceInitializing,
        // names the GC driver (040) uses
        READY = Continue,
        READY_OVERRIDE = Continue,
        Start = Samplestart,
        StartAcq = AcqOn,
        StartAcqAndRun = Samplestart,
        StartSingleStep = Inject,
        CancelRun = AbortRequested,
        Backflush = Stopflow,
        ChannelOn = AcqOn,
        ChannelOff = AcqOff,
        ForDevice = Connect,
        ForPort = Connect,
        // names the library of the Vanquish driver family (042) uses
        SampleStarted = Samplestart,
        SampleCompleted = Sampleend,
        // names the thermal-desorber driver (069) uses
        StopRun = Sampleend,
        InjectExternalEnd = ClockStop,
        StopAtNextSample = BatchStopRequestAfterCurrentSample,
        HandleRequestNextSample = NextSampleInfoChanged,
        Init = Initialize,
        SwitchingToSample = SampleInfoChanged,

        /// <summary>
        /// Sent when the sequence table is formatted (the fraction collector writes its tray description).
        /// </summary>
        FormatSequenceTable = xSequenceUninitialized + 1
    }
}
