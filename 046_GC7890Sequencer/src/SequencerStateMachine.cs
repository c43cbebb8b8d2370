using GC7890Helper;

namespace GC7890Sequencer
{
    /// <summary>The events the sequencer decodes from the GC's status, the host's broadcasts and the driver's calls.</summary>
    public enum FSMEvent
    {
        RESET,
        CANCEL,
        ON_TRANSFERPREFLIGHT_TO_RUN,
        SAMPLE_START,
        SAMPLE_END,
        CM_INJECT,
        CM_ZERO_CROSSED,
        GAS_INJECT,
        GC_INJECT,
        GC_RUNNING,
        INJECT_FINISHED,
        GC_IDLE,
        GC_EVENLOG_RUNENDED_NORMALLY,
        GC_EVENLOG_RUNENDED_STOPINVOKED,
        EMERGENCY_CALLED,
        EMERGENCY_FAILED
    }

    /// <summary>The kinds of item the driver queues on the sequencer.</summary>
    public enum ETransaction
    {
        NEW_STATUS,
        INJECT,
        BROADCAST,
        SAMPLE_DATA,
        PREFLIGHT_DATA,
        EMERGENCY_CALLED,
        EMERGENCY_FAILED,
        MULTI_POS_VAVLE
    }

    /// <summary>An item queued on the sequencer; its tag tells which transaction class it is.</summary>
    public interface ISequenceTransaction
    {
        ETransaction eTransaction { get; }
    }

    public delegate void EventInjectResponse();
    public delegate void EventPrepareMethod(PreflightData data);
    public delegate void DelayTerminationEventHandler(bool delay);
    public delegate void TerminationTimeoutEventHandler(int timeout);
    public delegate void EventGCIsRunning(bool running);

    /// <summary>
    /// The run and injection sequence of one GC: Idle until a method is transferred, then waiting for the
    /// inject command(s) of all instruments, injecting (start request, ALS advance, gas valve), running until
    /// the run ends at the GC or the sample ends, and back to Idle, where the next run is prepared. An
    /// emergency run (a method sent after a failure) starts the GC at once or fails after 5 s.
    /// </summary>
    internal class SequencerStateMachine
    {
        private readonly Sequencer m_Sequencer;
        private readonly BaseState m_Idle = new BaseState("Idle");
        private readonly BaseState m_WaitForInject = new BaseState("WaitForInject");
        private readonly BaseState m_WaitForGasReady = new BaseState("WaitForGasReady");
        private readonly BaseState m_Injecting = new BaseState("Injecting");
        private readonly BaseState m_Running = new BaseState("Running");
        private readonly BaseState m_WaitForIdle = new BaseState("WaitForIdle");
        private readonly BaseState m_Emergency = new BaseState("Emergency");
        private BaseState m_Current;

        public SequencerStateMachine(Sequencer sequencer)
        {
            m_Sequencer = sequencer;

            m_Idle.EnterHandler += sender =>
            {
                m_Sequencer.DeactivateEmergencyTimer();
                m_Sequencer.InitializeForNextRun();
                m_Sequencer.CreateInitialStartRequest();
                m_Sequencer.AllowTermination();
            };
            m_WaitForInject.EnterHandler += sender => m_Sequencer.DelayTermination();
            m_Emergency.EnterHandler += sender => m_Sequencer.DelayTermination();

            // Idle: a transferred method is downloaded; an inject without one (a manual injection) starts the GC
            Add(m_Idle, FSMEvent.ON_TRANSFERPREFLIGHT_TO_RUN, m_WaitForInject, null, () => m_Sequencer.OnPrepareMethod());
            Add(m_Idle, FSMEvent.EMERGENCY_CALLED, m_Emergency, null, () => { m_Sequencer.OnPrepareEmergencyMethod(); m_Sequencer.ActivateEmergencyTimer(); });
            Add(m_Idle, FSMEvent.CM_INJECT, m_Injecting, null, () => m_Sequencer.Cm_Inject());
            Add(m_Idle, FSMEvent.RESET, m_Idle, null, null);

            // WaitForInject: the last inject command of all instruments starts the injection
            Add(m_WaitForInject, FSMEvent.ON_TRANSFERPREFLIGHT_TO_RUN, m_WaitForInject, null, () => m_Sequencer.OnPrepareMethod());
            Add(m_WaitForInject, FSMEvent.CM_INJECT, m_Idle, () => m_Sequencer.IsLastInjectCommand() && !m_Sequencer.NeedsInjection(),
                () => m_Sequencer.OnNotifyInjectResponse());
            Add(m_WaitForInject, FSMEvent.CM_INJECT, m_WaitForGasReady, () => m_Sequencer.IsLastInjectCommand() && m_Sequencer.UseGasValve(),
                () => m_Sequencer.SwitchMultipositionValve());
            Add(m_WaitForInject, FSMEvent.CM_INJECT, m_Injecting, () => m_Sequencer.IsLastInjectCommand() && m_Sequencer.UseSoftstart(),
                () => { m_Sequencer.SwitchMultipositionValve(); m_Sequencer.ActivatePreRun(); m_Sequencer.StartImmediate(); });
            Add(m_WaitForInject, FSMEvent.CM_INJECT, m_Injecting, () => m_Sequencer.IsLastInjectCommand(),
                () => { m_Sequencer.SwitchMultipositionValve(); m_Sequencer.Cm_Inject(); });
            AddEnd(m_WaitForInject);

            // WaitForGasReady: the gas sample is injected once the GC is ready
            Add(m_WaitForGasReady, FSMEvent.GAS_INJECT, m_Injecting, null, () => m_Sequencer.Gas_Inject());
            AddEnd(m_WaitForGasReady);

            // Injecting: the ALS waits for permission, then the GC runs
            Add(m_Injecting, FSMEvent.GC_INJECT, m_Injecting, null, () => m_Sequencer.GC_Inject());
            Add(m_Injecting, FSMEvent.GC_RUNNING, m_Running, null, () => m_Sequencer.OnNotifyInjectResponse());
            Add(m_Injecting, FSMEvent.INJECT_FINISHED, m_Running, null, () => m_Sequencer.OnNotifyInjectResponse());
            AddEnd(m_Injecting);

            // Running: until the GC's run ends or the sample ends
            Add(m_Running, FSMEvent.GC_EVENLOG_RUNENDED_NORMALLY, m_Idle, null, null);
            Add(m_Running, FSMEvent.SAMPLE_END, m_WaitForIdle, null, null);
            AddEnd(m_Running);

            // WaitForIdle: the sample has ended, the GC finishes its run
            Add(m_WaitForIdle, FSMEvent.GC_IDLE, m_Idle, null, null);
            Add(m_WaitForIdle, FSMEvent.GC_EVENLOG_RUNENDED_NORMALLY, m_Idle, null, null);
            AddEnd(m_WaitForIdle);

            // Emergency: start at once, or stop the GC when the emergency run does not come in time
            Add(m_Emergency, FSMEvent.EMERGENCY_CALLED, m_Emergency, null, () => m_Sequencer.OnPrepareEmergencyMethod());
            Add(m_Emergency, FSMEvent.CM_INJECT, m_Idle, () => m_Sequencer.IsLastInjectCommand() && !m_Sequencer.NeedsEmergencyInjection(),
                () => m_Sequencer.OnNotifyInjectResponse());
            Add(m_Emergency, FSMEvent.CM_INJECT, m_Injecting, () => m_Sequencer.IsLastInjectCommand(),
                () => { m_Sequencer.DeactivateEmergencyTimer(); m_Sequencer.StartImmediate(); });
            Add(m_Emergency, FSMEvent.EMERGENCY_FAILED, m_Idle, null, () => m_Sequencer.StopGC(true));
            AddEnd(m_Emergency);

            m_Current = m_Idle;
            m_Sequencer.CreateInitialStartRequest();
        }

        /// <summary>The transitions every state but Idle has: a stop at the GC, a cancel of the last instrument, a reset.</summary>
        private void AddEnd(BaseState state)
        {
            Add(state, FSMEvent.GC_EVENLOG_RUNENDED_STOPINVOKED, m_Idle, null, () => m_Sequencer.MsgStopInvoked());
            Add(state, FSMEvent.CANCEL, m_Idle, () => m_Sequencer.CancelInstrument(), null);
            Add(state, FSMEvent.RESET, m_Idle, null, null);
        }

        private static void Add(BaseState source, FSMEvent fsmEvent, BaseState sink, System.Func<bool> guard, System.Action effect)
        {
            BaseTransition transition = new BaseTransition(source.StateName + "-" + fsmEvent, fsmEvent, sink);
            if (guard != null)
                transition.GuardHandler += t => guard();
            if (effect != null)
                transition.EffectHandler += sender => effect();
            source.AddTransition(transition);
        }

        public string CurrentState
        {
            get { return m_Current.StateName; }
        }

        public void RunEvent(FSMEvent fsmEvent)
        {
            BaseState previous = m_Current;
            m_Current = m_Current.RunEvent(fsmEvent);
            if (previous != m_Current)
                m_Sequencer.AuditMessage(Mivotor.Torrerix.Symbols.AuditLevel.Debug, string.Format("Sequencer: {0} -> {1} on {2}", previous.StateName, m_Current.StateName, fsmEvent));
        }

        public bool StateNeedsGC_RunningEvent
        {
            get { return m_Current == m_Injecting; }
        }

        public bool StateNeedsIdleEvent
        {
            get { return m_Current == m_WaitForIdle; }
        }

        public bool StateNeedsGasInjectEvent
        {
            get { return m_Current == m_WaitForGasReady; }
        }
    }
}
