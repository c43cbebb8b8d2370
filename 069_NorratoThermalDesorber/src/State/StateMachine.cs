/*
 * Tracks where a thermal desorber sample run stands by turning DDK broadcasts, inject commands,
 * driver report items, driver status changes and direct calls from the driver into EventType
 * values, then looking each one up in a table of state transitions. Init must run before any event
 * arrives, because it fills both the method mode table and the transition list that Event
 * searches. When a run starts, the method mode of the running or overlapped method picks the
 * driver status strings that count as Ready or Injected, and later status changes are matched
 * against that set. Flags for overlapped, manual and sample-running runs, the last driver status
 * and a one-shot unload timer are shared by the handlers and read by the transition conditions and
 * actions. Each state change is audited, logged and raised through StateChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Mivotor.Torrerix.Symbols;
using Norrato.ThermalDesorber.Handlers;
using Norrato.ThermalDesorber.Properties;

namespace Norrato.ThermalDesorber.State
{
    internal class StateMachine
    {
        /* ' Chromeleon DDK IDevice interface.
         */
        internal IDevice DDKDevice { get; private set; }

        /* ' Reference to the Norrato TD driver.
         */
        internal LanroVio Driver { get; private set; }

        /* ' Method mode and associated driver events.
         */
        private Dictionary<string, MethodModeDriverStatusEvents> m_MethodModes = new Dictionary<string, MethodModeDriverStatusEvents>();
        /// <summary>
        /// Set by SetMethodMode when a run enters Preparing, and null for an unknown mode; while it
        /// is null, OnDriverStatusChanged skips trigger matching and only an "Idle" status can
        /// raise an event.
        /// </summary>
        private MethodModeDriverStatusEvents m_CurrentMethodMode;

        /* ' Latest driver status.
         */
        private string m_DriverStatus;

        /* ' Current state.
         */
        private State m_State;

        /* ' State transitions.
         */
        private List<StateTransition> m_StateTransitions;

        /* ' Set when the sample is run as an overlapped acquisition.
         */
        private bool m_Overlapping;

        /* ' Set when the sample is run as a manual injection.
         */
        private bool m_Manual;

        /* ' Timer used to track overlapped Unload / Abort Unload Command
         */
        private Timer m_UnloadTimer;

        /* ' Set when we receive an unload request
         */
        private bool m_UnloadOccurred;

        /* ' Tracks whether the main acquisition sequence is still running (from the SampleStart
         * ' event to the SampleEnd event)
         */
        private bool m_SampleRunning;

        /// <summary>
        /// The timer is created without a due time, so its callback stays silent until
        /// StartUnloadTimer arms it. Both handlers are attached here, but the events they raise
        /// need Init to have built the transition list first.
        /// </summary>
        public StateMachine(LanroVio driver, IDevice ddkDevice)
        {
            this.DDKDevice = ddkDevice;
            this.Driver = driver;
            this.m_UnloadTimer = new Timer(this.OnUnloadTimer);

            this.Driver.AddReportItem += new Norrato.TOFDS.AddReportItemEventHandler(this.OnDriverAddReportItem);
            this.DDKDevice.OnBroadcast += this.OnDDKDeviceBroadcast;
        }

        /// <summary>
        /// Registers method mode ids in groups that share ready triggers, inject triggers and a
        /// predicate, then builds the transition list. In the first group the predicate is true
        /// when the first TrapDesorb or DesorbTrap method variable has the value "0"; every other
        /// group's predicate returns true. Transitions are searched in list order, so paired
        /// entries such as the manual and non-manual Injected rows depend on their conditions being
        /// mutually exclusive.
        /// </summary>
        public void Init()
        {
            /* ' Method mode transition lists.
             */
            this.SetupMethodMode(new string[] {
                "unityxr.Unity 2-3 Stage Desorb",
                "TD100-S2.2-3 Stage Desorb",
                "ultra.Ultra 2-3 Stage Desorption",
                "CIA Advantage-T.Unity 2-3 Stage Desorb",
                "airserver xr 3.On-line Sampling",
                "airserver xr 8.On-line Sampling",
            "unityxr.Unity Direct Mode",
            "ultra.Unity Direct Mode",
            "CIA Advantage-T.Unity Direct Mode",
            "securetdq modes.SecureTDQ Tube Desorption",
            "TD100 SV6.Direct Tube Desorption"
            },
            new string[] {
                "Waiting for GC Ready",
                "(?i)Pre Trap Fire Purge.*",
                "(?i)Tube Cooling"
            },
            new string[] {
                "(?i)Tube Cooling",
                "(?i)Unload Tube",
                "Idle"
            },
            (NorratoTDCustomData md) =>
            {
                // ' Sample trap can be skipped
                return (from mv in md.MethodData.MethodVariables where mv.Key == "TrapDesorb" || mv.Key == "DesorbTrap" select mv).FirstOrDefault().Value == "0";
            }
            );

            // Passes null for the ready triggers, so these conditioning modes register only inject
            // triggers.
            this.SetupMethodMode(new string[] {
                "unityxr.Unity Tube Conditioning",
                "TD100-S2.Tube Condition",
                "ultra.Ultra Tube Conditioning",
                "ultra.Unity Tube Conditioning",
                "securetdq modes.SecureTDQ Tube Conditioning",
                "CIA Advantage-T.Unity Tube Conditioning",
            },
                null,
                new string[] {
                "(?i)Pressure Release",
                "(?i)Tube Cooling",
                "(?i)Unload Tube",
                "Idle",
                },
                (NorratoTDCustomData md) =>
                {
                    return true;
                });

            // Trap heat modes use the same ready triggers as the first group, but their inject
            // triggers are the trap heat, trap desorb and trap cooling statuses plus Idle.
            this.SetupMethodMode(new string[] {
                "unityxr.Unity Trap Heat",
                "CIA Advantage-T.Trap Heat",
                "CIA Advantage-T.Unity Trap Heat",
                "CIA Advantage-HL.Trap Heat",
                "CIA Advantage-HL.Unity Trap Heat",
            "securetdq modes.SecureTDQ Trap Heat",
            "CIA Advantage SatelliteT.Trap Heat",
            "CIA Advantage SatelliteT.Unity Trap Heat",
            "CIA Advantage SatelliteHL.Trap Heat"
            },
                new string[] {
                "Waiting for GC Ready",
                "(?i)Pre Trap Fire Purge.*",
            },
                new string[] {
                "(?i)Trap Heat.*",
                "(?i)Trap Desorb.*",
                "(?i)Trap Cooling",
                "Idle",
            },
                (NorratoTDCustomData md) =>
                {
                    return true;
                });

            // Registered on its own because its ready trigger is "Wait for GC", not the "Waiting
            // for GC Ready" text used by the other trap heat modes.
            this.SetupMethodMode(new string[] { "TD100-S2.Trap Heat" }, new string[]
        {
                "Wait for GC",
                "(?i)Pre Trap Fire Purge.*",
        }, new string[]
        {
                "(?i)Trap Heat.*",
                "(?i)Trap Desorb.*",
                "(?i)Trap Cooling",
                "Idle"
        }, (NorratoTDCustomData md) =>
        {
            return true;
        });
            // Like the conditioning modes, the add-IS-only modes have no ready triggers; their
            // inject list begins with the loop inject status.
            this.SetupMethodMode(new string[] {
                "TD100 Internal Std.Add IS Only",
                "ultra.Ultra Add IS Only",
            "ultraisdp.Ultra Add IS Only"
            },
                null,
                new string[] {
                "Loop inject",
                "(?i)Pressure Release",
                "(?i)Tube Cooling",
                "(?i)Unload Tube",
                "Idle"
                },
                (NorratoTDCustomData md) =>
                {
                    return true;
                });

            // This group and the tag update, leak test and line flush groups pass identical
            // strings as their ready and inject triggers.
            this.SetupMethodMode(new string[] {
                "TD100-S2.System Diagnostics",
                "unityxr.System Diagnostics"
                },
                new string[] {
                "System high pressure check pressurise",
                "End test",
                },
                new string[] {
                "System high pressure check pressurise",
                "End test",
                },
                (NorratoTDCustomData md) =>
                {
                    return true;
                });

            // Differs from the following ultra tag update group only in the cooling status text.
            this.SetupMethodMode(
                new string[] { "TD100-S2.Tag Update" },
                new string[]
                {
                "Tube Cooling",
                "(?i)Unload Tube"
                },
                new string[]
                {
                "Tube Cooling",
                "(?i)Unload Tube"
                },
                (NorratoTDCustomData md) =>
                {
                    return true;
                });

            this.SetupMethodMode(
                new string[] { "ultra.TAG Update" },
                new string[]
                {
                "Cooling Tube for Unload",
                "(?i)Unload Tube"
                },
                new string[]
                {
                "Cooling Tube for Unload",
                "(?i)Unload Tube"
                },
                (NorratoTDCustomData md) =>
                {
                    return true;
                });

            // The sampling modes wait for "Waiting for GC Ready" and accept only the Idle status
            // as an inject trigger.
            this.SetupMethodMode(new string[] {
                "CIA Advantage-HL.MFC Sampling",
                "CIA Advantage-T.MFC Sampling",
                "CIA Advantage SatelliteT.MFC Sampling",
                "CIA Advantage SatelliteHL.MFC Sampling"
                },
                new string[] {
                "Waiting for GC Ready",
                },
                new string[] {
                "Idle",
                },
                (NorratoTDCustomData md) =>
                {
                    return true;
                });

            this.SetupMethodMode(new string[] {
                "CIA Advantage SatelliteHL.Loop Sampling",
            "CIA Advantage-HL.Loop Sampling",
            },
                new string[] {
                "Waiting for GC Ready"
                },
                new string[] {
                "Idle",
                },
                (NorratoTDCustomData md) =>
                {
                    return true;
                });

            this.SetupMethodMode(new string[]
            {
                "airserver xr 3.Sample Channel Leak Test",
                "airserver xr 8.Sample Channel Leak Test",
                "CIA Advantage-T.Leak Test",
                "CIA Advantage-T Unityxr.Leak Test",
                "CIA Advantage SatelliteT.Leak Test",
                "CIA Advantage SatelliteHL.Leak Test",
                "CIA Advantage-HL.Leak Test"
            },
            new string[]
            {
                "Locate Standby",
            },
            new string[]
            {
                "Locate Standby",
            },
            (NorratoTDCustomData md) =>
            {
                return true;
            });

            this.SetupMethodMode(new string[]
            {
                "CIA Advantage SatelliteHL.Line Flush",
                "CIA Advantage-HL.Line Flush"
            },
                new string[]
                {
                    "Locate Standby",
                },
                new string[]
                {
                    "Locate Standby",
                },
                (NorratoTDCustomData md) =>
                {
                    return true;
                });

            /* ' State transition lists.
             */
            this.m_StateTransitions = new List<StateTransition>
            {
                /* ' From Idle State.
                 */
                new StateTransition(State.Idle, this.HasMethodToRun, EventType.SampleStart, State.Preparing,
                                                () => UpdateMethodMode()),
                new StateTransition(State.Idle, () => !this.HasMethodToRun(), EventType.SampleStart, State.NotInUse),
                new StateTransition(State.Idle, EventType.OverlappedStart, State.Preparing, () => UpdateMethodModeOverlapping()),
                new StateTransition(State.Idle, EventType.ManualStart, State.Preparing, () => UpdateMethodMode()),
                new StateTransition(State.Idle, EventType.UnloadRequested, State.Unloading,
                                             () => StartUnloadTimer()),
                /* ' From NotInUse state, where main acquisition sequence is not running
                 */
                new StateTransition(State.NotInUse, EventType.ZeroCrossed, State.Idle),
                new StateTransition(State.NotInUse, EventType.SampleEnd, State.Idle),
                new StateTransition(State.NotInUse, EventType.Abort, State.Idle),

                /* ' From Preparing state.
                 */
                new StateTransition(State.Preparing, EventType.Abort, State.Aborted),
                new StateTransition(State.Preparing, EventType.Ready, State.Ready),
                new StateTransition(State.Preparing, EventType.InjectCommand, State.InjectPending),
                new StateTransition(State.Preparing, () => { return !this.m_Manual; }, EventType.Injected, State.InjectResponseReceived),
                new StateTransition(State.Preparing, () => { return this.m_Manual; }, EventType.Injected, State.Injected),
                new StateTransition(State.Preparing, EventType.Idle, State.Error,
                                              () => UnexpectedDriverStatus()),
                new StateTransition(State.Preparing, () => this.Overlapping, EventType.AbortFromTD, State.ErrorPending,
                                                         () => InstrumentRequestedAbort()),
                new StateTransition(State.Preparing, () => !this.Overlapping, EventType.AbortFromTD, State.Error,
                                                         () => InstrumentRequestedAbort()),
                /* ' From Ready state.
                 */
                new StateTransition(State.Ready, EventType.Abort, State.Aborted),
                new StateTransition(State.Ready, EventType.InjectCommand, State.InjectPending),
                new StateTransition(State.Ready, () => { return !this.m_Manual; }, EventType.Injected, State.InjectResponseReceived),
                new StateTransition(State.Ready, () => { return this.m_Manual; }, EventType.Injected, State.Injected),
                new StateTransition(State.Ready, EventType.Idle, State.Error,
                                              () => UnexpectedDriverStatus()),
                new StateTransition(State.Ready, () => this.Overlapping, EventType.AbortFromTD, State.ErrorPending,
                                                         () => InstrumentRequestedAbort()),
                new StateTransition(State.Ready, () => !this.Overlapping, EventType.AbortFromTD, State.Error,
                                                         () => InstrumentRequestedAbort()),

                /* ' From Inject-response-received state.
                 */
                new StateTransition(State.InjectResponseReceived, EventType.Abort, State.Aborted),
                new StateTransition(State.InjectResponseReceived, EventType.InjectCommand, State.Injected,
                                                                  () => CheckIfIdle()),
                new StateTransition(State.InjectResponseReceived, EventType.Idle, State.Error,
                                                                  () => UnexpectedDriverStatus()),
                new StateTransition(State.InjectResponseReceived, () => this.Overlapping, EventType.AbortFromTD, State.ErrorPending,
                                                                                          () => InstrumentRequestedAbort()),
                new StateTransition(State.InjectResponseReceived, () => !this.Overlapping, EventType.AbortFromTD, State.Error,
                                                                                           () => InstrumentRequestedAbort()),

                /* ' From Inject-pending state.
                 */
                new StateTransition(State.InjectPending, EventType.Abort, State.Aborted),
                new StateTransition(State.InjectPending, EventType.Injected, State.Injected, () => CheckIfIdle()),
                new StateTransition(State.InjectPending, EventType.Idle, State.Error, () => UnexpectedDriverStatus()),
                new StateTransition(State.InjectPending, EventType.AbortFromTD, State.Error, () => InstrumentRequestedAbort()),

                /* ' From Injected state.
                 */
                new StateTransition(State.Injected, EventType.Abort, State.Aborted, () => CheckIfIdle()),
                new StateTransition(State.Injected, EventType.Idle, State.Idle),
                new StateTransition(State.Injected, EventType.AbortFromTD, State.Error,
                                                    () => InstrumentRequestedAbort()),

                /* ' From Error state.
                 */
                new StateTransition(State.Error, EventType.Abort, State.Aborted),

                /* ' From ErrorPending state
                 */
                new StateTransition(State.ErrorPending, EventType.Abort, State.Aborted),
                new StateTransition(State.ErrorPending, EventType.SampleStart, State.Error,
                                                        () => InstrumentRequestedAbort()),
                /* ' From Aborted state.
                 */
                new StateTransition(State.Aborted, EventType.Idle, State.AbortedIdle),

                /* ' From Aborted/Idle state
                 */
                new StateTransition(State.AbortedIdle, EventType.UnloadRequested, State.AbortedUnloading,
                                                       () => StartUnloadTimer()),
                new StateTransition(State.AbortedIdle, EventType.SampleEnd, State.Idle),

                /* ' From Unloading state
                 */
                 new StateTransition(State.Unloading, EventType.Idle, State.Idle,
                                                      () => StopUnloadTimer()),
                 new StateTransition(State.Unloading, EventType.NoUnloadOccurring, State.Idle),

                 /* ' From AbortedUnloading state if the sample sequence is running
                  */
                 new StateTransition(State.AbortedUnloading, () => { return this.m_SampleRunning; }, EventType.Idle, State.AbortedIdle,
                                                             () => StopUnloadTimer()),
                 new StateTransition(State.AbortedUnloading, () => { return !this.m_SampleRunning; }, EventType.Idle, State.Idle,
                                                              () => StopUnloadTimer()),
                 new StateTransition(State.AbortedUnloading, () => { return this.m_SampleRunning; }, EventType.NoUnloadOccurring, State.AbortedIdle),
                 new StateTransition(State.AbortedUnloading, () => { return !this.m_SampleRunning; }, EventType.NoUnloadOccurring, State.Idle, () => StopUnloadTimer())
            };
        }

        /// <summary>
        /// Maps the report of "External signal" set to the Injected event. When m_Manual is false
        /// this moves Preparing or Ready to InjectResponseReceived; from InjectPending it moves to
        /// Injected.
        /// </summary>
        private void OnDriverAddReportItem(object sender, Norrato.TOFDS.AddReportItemEventArgs e)
        {
            /* ' Consider the data collection to be started when we see the "External signal" set.
             */
            if (e.Item == "External signal" && e.Value == "Set")
            {
                this.Event(EventType.Injected);
            }
        }

        /// <summary>
        /// Broadcasts not listed in the switch are ignored.
        /// </summary>
        private void OnDDKDeviceBroadcast(BroadcastEventArgs args)
        {
            switch (args.Broadcast)
            {
                case Broadcast.Abort:
                case Broadcast.AbortError:
                    this.Event(EventType.Abort);
                    break;
                case Broadcast.Inject:
                    // A new sample injection clears the overlapped, manual and unload flags before
                    // SampleStart, so the transition conditions see a normal run. From Idle this
                    // goes to Preparing when a running method exists and to NotInUse otherwise;
                    // from ErrorPending it goes to Error.
                    this.m_UnloadOccurred = false;
                    this.m_Overlapping = false;
                    this.m_Manual = false;
                    /* ' Mark the start of the sample sequence
                     */
                    this.m_SampleRunning = true;
                    this.Driver.DumpWithTime("State machine samplerunning = true");
                    this.Event(EventType.SampleStart);
                    break;
                // Only an overlapped run reacts to StopRun. The Abort event moves any state that
                // has an Abort row, such as Preparing or Ready, to Aborted, while a non-overlapped
                // run keeps its state.
                case Broadcast.StopRun:
                    /* ' If overlapped running, when see sample end signal, revert to normal prepared state
                     */
                    if (this.m_Overlapping)
                    {
                        this.Event(EventType.Abort);
                    }
                    // ' Delay termination to give time for the TD to unload it's tube following the InjectExternalEnd event
                    break;
                // m_SampleRunning is cleared before SampleEnd because it later decides whether
                // AbortedUnloading returns to AbortedIdle or to Idle. SampleEnd itself returns
                // NotInUse and AbortedIdle to Idle.
                case Broadcast.InjectExternalEnd:
                    /* ' Mark the end of the sample sequence
                     */
                    this.m_SampleRunning = false;
                    this.Driver.DumpWithTime("State machine samplerunning = false");
                    this.Event(EventType.SampleEnd);
                    break;
                // ZeroCrossed has a transition only from NotInUse, which goes back to Idle.
                case Broadcast.RetentionZeroCrossed:
                    this.Event(EventType.ZeroCrossed);
                    break;
            }
        }

        /// <summary>
        /// InjectCommand moves Preparing or Ready to InjectPending, and moves
        /// InjectResponseReceived to Injected followed by the idle check.
        /// </summary>
        public void OnInjectCommand(CommandEventArgs args)
        {
            this.Event(EventType.InjectCommand);
        }

        /// <summary>
        /// The status is stored first because CheckIfIdle, AbortRequested and the unload timer read
        /// m_DriverStatus. Ready triggers are tested before inject triggers, so one status can
        /// raise both events in turn. handled keeps the result of the last trigger that matched,
        /// and only when it is false does an "Idle" status raise the Idle event, which for example
        /// moves Injected to Idle or Preparing to Error.
        /// </summary>
        internal void OnDriverStatusChanged(object sender, DriverStatusEventArgs e)
        {
            bool handled = false;

            this.m_DriverStatus = e.NewDriverStatus;
            if (this.m_CurrentMethodMode != null)
            {
                foreach (EventType et in new EventType[] { EventType.Ready, EventType.Injected })
                {
                    if (this.m_CurrentMethodMode.CheckDriverState(e.NewDriverStatus, et))
                    {
                        handled = Event(et);
                    }
                }
            }

            if (!handled && e.NewDriverStatus == "Idle")
            {
                this.Event(EventType.Idle);
            }
        }

        public State State
        {
            get { return this.m_State; }
        }

        /// <summary>
        /// NotInUse counts as ready, and so does InjectResponseReceived, the state reached when the
        /// injection response arrives before the inject command.
        /// </summary>
        public bool Ready { get { return (this.m_State == State.Ready) || (this.m_State == State.InjectResponseReceived) || (this.m_State == State.NotInUse); } }
        public bool Injected { get { return this.m_State == State.Injected; } }
        public bool Idle { get { return this.m_State == State.Idle; } }
        public bool Aborted { get { return this.m_State == State.Aborted; } }
        public bool Overlapping { get { return this.m_Overlapping; } }
        public bool UnloadOccurred { get { return this.m_UnloadOccurred; } }
        /// <summary>
        /// Covers the abort path through Aborted, AbortedIdle and AbortedUnloading; it turns false
        /// once SampleEnd or an idle status after unloading returns the machine to Idle.
        /// </summary>
        public bool IsAborting { get { return (this.m_State == State.Aborted) || (this.m_State == State.AbortedUnloading) || (this.m_State == State.AbortedIdle); } }

        /// <summary>
        /// The flags are set before the event, so the move from Idle to Preparing loads the
        /// overlapped method's mode. Later AbortFromTD events in Preparing, Ready or
        /// InjectResponseReceived then go to ErrorPending rather than Error. Outside Idle the event
        /// is ignored, but the flags stay set.
        /// </summary>
        public void OverlappedStart()
        {
            this.m_UnloadOccurred = false;
            this.m_Overlapping = true;
            this.m_Manual = false;
            this.Event(EventType.OverlappedStart);
        }

        /// <summary>
        /// Manual mode makes an Injected event in Preparing or Ready go straight to Injected,
        /// skipping InjectResponseReceived and the wait for an inject command; the running method's
        /// mode is used.
        /// </summary>
        public void ManualStart()
        {
            this.m_UnloadOccurred = false;
            this.m_Manual = true;
            this.m_Overlapping = false;
            this.Event(EventType.ManualStart);
        }

        /// <summary>
        /// Whether this ends in Error or ErrorPending depends on the current state and on
        /// Overlapping.
        /// </summary>
        public void InstrumentRequestsAbort()
        {
            this.Event(EventType.AbortFromTD);
        }

        /// <summary>
        /// The flag is set even when the current state has no UnloadRequested row. From Idle or
        /// AbortedIdle the machine moves to an unloading state and arms the five-second timer.
        /// </summary>
        public void UnloadRequested()
        {
            this.m_UnloadOccurred = true;
            this.Event(EventType.UnloadRequested);
        }

        public void SampleEnd()
        {
            this.Event(EventType.SampleEnd);
        }

        /// <summary>
        /// If the driver already reports Idle, this raises the Idle event at once, for example
        /// moving Aborted to AbortedIdle.
        /// </summary>
        public void AbortRequested()
        {
            if (this.m_DriverStatus == "Idle")
            {
                this.Event(EventType.Idle);
            }
        }

        /// <summary>
        /// Runs as a transition action after the state has already become Injected or Aborted, so a
        /// driver that went Idle earlier still moves the machine on. Example: InjectPending gets
        /// Injected while the status is "Idle"; the state becomes Injected, then this call raises
        /// Idle and the machine ends at Idle.
        /// </summary>
        private void CheckIfIdle()
        {
            if (this.m_DriverStatus == "Idle")
            {
                this.Event(EventType.Idle);
            }
        }

        /// <summary>
        /// Decides at SampleStart between Preparing and NotInUse, depending on whether the sequence
        /// handler holds running method data.
        /// </summary>
        private bool HasMethodToRun()
        {
            return this.Driver.MainDevice.SequenceHandler.RunningMethodData != null;
        }

        /// <summary>
        /// SetMethodMode throws for an unknown mode id; because this runs as a transition action,
        /// the state has already changed to Preparing when it does.
        /// </summary>
        private void UpdateMethodMode()
        {
            SetMethodMode(this.Driver.MainDevice.SequenceHandler.RunningMethodData);
        }

        private void UpdateMethodModeOverlapping()
        {
            this.SetMethodMode(this.Driver.MainDevice.SequenceHandler.OverlappedMethodData);
        }

        /// <summary>
        /// Runs when the driver reports Idle before the run reached Injected. Besides the audit and
        /// log, it sets DelayTermination and a large TerminationTimeout on the DDK device.
        /// </summary>
        private void UnexpectedDriverStatus()
        {
            this.Driver.MainDevice.AuditMessage(AuditLevel.Error, ErrorMessages.UnexpectedDriverStatus);
            this.Driver.DumpWithTime(ErrorMessages.UnexpectedDriverStatus);
            this.Driver.MainDevice.DDKDevice.DelayTermination = true;
            this.Driver.MainDevice.DDKDevice.TerminationTimeout = 1000000;
        }

        /// <summary>
        /// Reads Overlapping at call time, reporting overlapped aborts as warnings and all others
        /// as errors.
        /// </summary>
        private void InstrumentRequestedAbort()
        {
            if (this.Overlapping)
            {
                this.Driver.MainDevice.AuditMessage(AuditLevel.Warning, ErrorMessages.TDAbortOverlapped);
                this.Driver.DumpWithTime(ErrorMessages.TDAbortOverlapped);
            }
            else
            {
                this.Driver.MainDevice.AuditMessage(AuditLevel.Error, ErrorMessages.TDAbort);
                this.Driver.DumpWithTime(ErrorMessages.TDAbort);
            }
        }

        /// <summary>
        /// One-shot: a five-second due time with no repeat period, so OnUnloadTimer runs at most
        /// once per arming.
        /// </summary>
        private void StartUnloadTimer()
        {
            this.m_UnloadTimer.Change(TimeSpan.FromSeconds(5), Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// An infinite due time disarms the timer, which stays usable for the next
        /// StartUnloadTimer.
        /// </summary>
        private void StopUnloadTimer()
        {
            this.m_UnloadTimer.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
        }

        // ' Called when the unload timer elapses. This is used to find the case where the sample sequence
        // ' has completed while an overlapped unload is taking place, where the TD forgets to send a
        // ' (Pre) UnloadTube broadcast before exiting, leaving us in an unload finishing state
        private void OnUnloadTimer(object state)
        {
            // Runs on a thread-pool thread and disarms the timer first. If the status is still
            // Idle, NoUnloadOccurring returns Unloading to Idle, and AbortedUnloading to
            // AbortedIdle or Idle depending on m_SampleRunning; with any other status nothing
            // happens.
            this.StopUnloadTimer();
            if (this.m_DriverStatus == "Idle")
            {
                this.Event(EventType.NoUnloadOccurring);
            }
        }


        /// <summary>
        /// Every id in methodModes shares one MethodModeDriverStatusEvents instance, and an id
        /// registered again later replaces the earlier entry because the indexer overwrites.
        /// </summary>
        private void SetupMethodMode(string[] methodModes, string[] readyTriggers, string[] injectTriggers, Func<NorratoTDCustomData, bool> useInjectTriggers)
        {
            var mm = new MethodModeDriverStatusEvents(readyTriggers, injectTriggers, useInjectTriggers);
            foreach (string m in methodModes)
            {
                this.m_MethodModes[m] = mm;
            }
        }

        /// <summary>
        /// The lookup uses the method mode's Id. For an unknown id the current mode is cleared
        /// before throwing, so no status triggers are matched for that run.
        /// </summary>
        private void SetMethodMode(NorratoTDCustomData methodData)
        {
            if (this.m_MethodModes.ContainsKey(methodData.MethodMode.Id))
            {
                this.m_CurrentMethodMode = this.m_MethodModes[methodData.MethodMode.Id];
                this.m_CurrentMethodMode.ExamineMethod(methodData);
            }
            else
            {
                this.m_CurrentMethodMode = null;
                throw new Exception("Unknown / unhandled method mode");
            }
        }

        /// <summary>
        /// Takes the first transition in list order whose state, event and condition match;
        /// conditions are evaluated only once state and event already match. The new state is set
        /// before the actions run, so an action that raises another event, such as CheckIfIdle,
        /// sees it. Returns false with no change for None or when nothing matches, a result
        /// OnDriverStatusChanged relies on.
        /// </summary>
        private bool Event(EventType eventType)
        {
            if (eventType == EventType.None) return false;
            this.Driver.DumpWithTime("StateMachine.Event {0}", eventType);
            StateTransition transition = this.m_StateTransitions.Find(
                (st) =>
                {
                    return (st.CurrentState == this.m_State) && (st.EventType == eventType) && st.Condition();
                });
            if (transition != null)
            {
                this.SetState(transition.NextState);
                foreach (Action a in transition.Actions)
                {
                    a();
                }

                return true;
            }

            return false;
        }

        /* ' Raised when the state changes.
         */
        internal event EventHandler StateChanged;

        /// <summary>
        /// The audit and log entries show both old and new state, so they run before m_State is
        /// overwritten. StateChanged fires afterwards, when State already returns the new value.
        /// </summary>
        private void SetState(State state)
        {
            this.Driver.MainDevice.AuditMessage(AuditLevel.None, String.Format(Resources.StateChanged, this.m_State, state));
            this.Driver.DumpWithTime(Resources.StateChanged, this.m_State, state);
            this.m_State = state;
            if (this.StateChanged != null)
            {
                this.StateChanged(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// One row of the transition table; the shorter constructor supplies a condition that always
    /// returns true, and the actions array may be empty.
    /// </summary>
    internal class StateTransition
    {
        /* ' The state to watch for.
         */
        public State CurrentState { get; private set; }

        /* ' Optional condition, in addition to the state.
         */
        public Func<bool> Condition { get; private set; }

        /* ' Event to watch for.
         */
        public EventType EventType { get; private set; }

        /* ' State to switch to when state and event match.
         */
        public State NextState { get; private set; }

        /* ' Optional actions to execute when the state transition matches.
         */
        public Action[] Actions { get; private set; }

        /* ' Constructs a new state transition that always matches.
         */
        public StateTransition(State currentState, EventType eventType, State nextState, params Action[] actions)
            : this(currentState, () => { return true; }, eventType, nextState, actions)
        {
        }

        /* ' Constructs a new state transition that only matches when the condition
         * ' is true.
         */
        public StateTransition(State currentState, Func<bool> condition, EventType eventType, State nextState, params Action[] actions)
        {
            this.CurrentState = currentState;
            this.Condition = condition;
            this.EventType = eventType;
            this.NextState = nextState;
            this.Actions = actions;
        }
    }
}
