/*
 * Tracks nominal flow, actual flow and per-solvent composition ramps for one device, both at run
 * time and during preflight checks of a program. At run time, set and ramp commands are queued as
 * RampSegment objects. The queues are cleared at latch, and the commands become the current ramps
 * at sync. A one-shot 100 ms timer then re-reads the current ramps and writes the values to the
 * flow and component properties, with solvent A derived as 100 minus the other solvents.
 * Broadcasts hold, continue or stop the current ramps, and a mutex keeps the timer pass and the
 * sync handler from updating at the same time. During preflight, commands are stored in a
 * FlowHandlerPreflightData inside the run context's CustomData; the latch, sync and end handlers
 * use it to check ramp slopes and solvent-selector conflicts, warn about unset solvents and
 * integrate eluent consumption, which is reported per solvent when the batch preflight ends.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

using Devices = Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK.Implementation.Properties;
using Mivotor.Common;

namespace Mivotor.Torrerix.DDK.Implementation
{
    using PhysicalUnits = Mivotor.Common.PhysicalUnits;
    using RampHandlerResources = CmHelpers.Properties.RampHandlerResources;

    /// <summary>
    /// Utility Class to handler nominal flow,actuel flow and solvent composition ramps
    /// This class handles program states: direct commands, latch, sync and hold/continue/stop
    /// </summary>
    public class FlowRampHandler : Devices.IFlowRampHandler
    {
        #region Member

        /// <summary>
        /// Compared with ProgramTime.HundredthSeconds in PreflightCheckRampConsistency; when they
        /// match, the mix warning reports 0.0 minutes instead of the program time.
        /// </summary>
        private const int _INVALID_HEX = unchecked((int)0x80000000);

        /// <summary>
        /// Count of component properties, taken from the first dimension of ComponentProperties;
        /// index 0 is solvent A, which gets no command handlers and whose percentage is derived
        /// from the others.
        /// </summary>
        private int m_numberOfSolvents;
        private Devices.IFlowHandler m_flowHandler;
        private Devices.IDevice m_ownerDevice;

        /// <summary>
        /// These flags decide whether the computed nominal flow, actual flow, solvent A and the
        /// other solvents are written back to their properties; all start false, so nothing is
        /// written until a caller turns them on.
        /// </summary>
        private bool m_updateFlowNominal;
        private bool m_updateFlowActual;
        private bool m_updateGradA;
        private bool m_updateGradients;

        /// <summary>
        /// Max Flow Ramp up. A double property as optional input to the ramp handler.
        /// </summary>
        private Devices.IDoubleProperty m_maxRampUpProp;
        /// <summary>
        /// Max Flow Ramp down. A double property as optional input to the ramp handler.
        /// </summary>
        private Devices.IDoubleProperty m_maxRampDownProp;
        /// <summary>
        /// Motor On Status. An int property as optional input to the ramp handler.
        /// </summary>
        private Devices.IIntProperty m_motorOnProp;
        /// <summary>
        /// Optional ramp-syntax int property whose value selects the gradient curve; CurrentCurve
        /// reads it, and its preflight handlers copy it into nCurveSetAtThisTimeStep.
        /// </summary>
        private Devices.IIntProperty m_curveProperty;

        /// <summary>
        /// One ID per solvent; PreflightCheckRampConsistency warns when two solvents with the same
        /// ID both carry more than 0.001 %, and a null mask turns that check off.
        /// </summary>
        private int[] m_SolventSelectorMask;

        /// <summary>
        /// Flow properties segments to store the current and the pending ramps
        /// </summary>
        private RampSegment m_currentFlowRamp;
        /// <summary>
        /// Flow segments queued by the run-time set handlers, cleared at latch and drained into
        /// m_currentFlowRamp at sync.
        /// </summary>
        private Queue<RampSegment> m_pendingFlowRamps;

        /// <summary>
        /// Composition gradient properties segments to store the current and the pending ramps
        /// </summary>
        private RampSegment[] m_currentGradientRamp;
        /// <summary>
        /// Composition segments from all non-A component properties share this queue; at sync each
        /// one is routed to its slot in m_currentGradientRamp by matching its property.
        /// </summary>
        private Queue<RampSegment> m_pendingGradientRamps;

        /// <summary>
        /// Last values computed by UpdateFlow; while no flow ramp is current, the nominal value
        /// keeps its previous value, starting at 0.
        /// </summary>
        private double m_nominalFlow;
        private double m_actualFlow;

        /// <summary>
        /// Last percentage per solvent; entries above 0 come from their ramps, and entry 0 is
        /// recomputed as 100 minus their sum on every composition update.
        /// </summary>
        private double[] m_percentage;

        /// <summary>
        /// Set by Run, InjectVerify and Stop broadcasts and cleared by Ready and RunReady, so hold
        /// and continue are applied only on a change of state.
        /// </summary>
        private bool m_onHold;

        /// <summary>
        /// AutoReset is false, so the timer fires once per enable; OnUpdateRamps re-arms it, and
        /// the next pass is scheduled only after the current one finishes.
        /// </summary>
        private System.Timers.Timer m_updateTimer;
        /// <summary>
        /// Taken by OnUpdateRamps and m_ownerDevice_OnSync so the timer pass and the sync handler
        /// do not update the ramps at the same time.
        /// </summary>
        private Mutex m_updateMutex;

        #endregion

        #region Constructor
		
        /// <summary>
        /// The constructor for the Flow and Gradient-Ramp-Handler needs the flow handler with its flow and component properties.
        /// Each property should be used by only one Ramp-Handler.
        /// </summary>
        /// <param name="flowHandler"> The flow handler providing the flow and component properties </param>

        internal FlowRampHandler(Devices.IFlowHandler flowHandler)
        {
            m_updateMutex = new Mutex();

            m_flowHandler = flowHandler;

            // All per-solvent arrays are sized from this count, and the owner device whose events
            // drive run-time processing is the nominal-flow property's device.
            m_numberOfSolvents = m_flowHandler.ComponentProperties.GetLength(0);
            m_ownerDevice = m_flowHandler.FlowNominalProperty.Device;

            m_percentage = new double[m_numberOfSolvents];
            m_currentGradientRamp = new RampSegment[m_numberOfSolvents];

            // Broadcasts drive hold and continue, latch discards queued commands, sync applies
            // them, and the preflight broadcast and batch-end events feed consumption reporting.
            m_ownerDevice.OnBroadcast += m_ownerDevice_OnBroadcast;
            m_ownerDevice.OnLatch += m_ownerDevice_OnLatch;
            m_ownerDevice.OnSync += m_ownerDevice_OnSync;
            m_ownerDevice.OnPreflightBroadcast += m_ownerDevice_OnPreflightBroadcast;
            m_ownerDevice.OnBatchPreflightEnd += m_ownerDevice_OnBatchPreflightEnd;

            //NominalFlow-Property
            m_flowHandler.FlowNominalProperty.OnSetProperty += new Devices.SetPropertyEventHandler(FlowNominalProperty_OnSetProperty);
            // Run-time set and ramp commands are only queued, while preflight ones are written to
            // the run context's preflight data and, for ramps, checked for slope.
            m_flowHandler.FlowNominalProperty.OnSetRamp += new Devices.SetRampEventHandler(FlowNominalProperty_OnSetRamp);
            m_flowHandler.FlowNominalProperty.OnPreflightSetProperty += new Devices.SetPropertyEventHandler(FlowNominalProperty_OnPreflightSetProperty);
            m_flowHandler.FlowNominalProperty.OnPreflightSetRamp += new Devices.SetRampEventHandler(FlowNominalProperty_OnPreflightSetRamp);

            //Flow- and Component-Properties for Preflight
            m_flowHandler.FlowValueProperty.Device.OnPreflightBegin += Device_OnPreflightBegin;
            m_flowHandler.FlowValueProperty.Device.OnPreflightEnd += Device_OnPreflightEnd;
            m_flowHandler.FlowValueProperty.Device.OnPreflightLatch += Device_OnPreflightLatch;
            m_flowHandler.FlowValueProperty.Device.OnPreflightSync += Device_OnPreflightSync;

            //Get-Composition-Properties (also for preflight)
            if (m_flowHandler.ComponentProperties != null)
            {
                // Starts at 1, so solvent A gets no handlers; its share is 100 minus the other
                // solvents.
                for (int i = 1; i < m_flowHandler.ComponentProperties.Length; i++)
                {
                    m_flowHandler.ComponentProperties[i].OnSetProperty += new Devices.SetPropertyEventHandler(GradientProperties_OnSetProperty);
                    m_flowHandler.ComponentProperties[i].OnSetRamp += new Devices.SetRampEventHandler(GradientProperties_OnSetRamp);
                    m_flowHandler.ComponentProperties[i].OnPreflightSetProperty += new Devices.SetPropertyEventHandler(GradientProperties_OnPreflightSetProperty);
                    m_flowHandler.ComponentProperties[i].OnPreflightSetRamp += new Devices.SetRampEventHandler(GradientProperties_OnPreflightSetRamp);
                }
            }

            // Update Timers
            m_updateTimer = new System.Timers.Timer();
            m_updateTimer.Elapsed += OnUpdateRamps;
            // Updates start every 100 ms right after construction; TimeBetweenUpdates, Connect and
            // Disconnect change this later.
            m_updateTimer.Interval = 100;

            m_updateTimer.AutoReset = false;
            m_updateTimer.Enabled = true;

            m_pendingFlowRamps = new Queue<RampSegment>();
            m_pendingGradientRamps = new Queue<RampSegment>();

        }

        #endregion

        #region Methods

        /// <summary>
        /// Timer callback: advances the current flow ramp and each non-A composition ramp, writes
        /// the values where the update flags allow, then re-arms the timer.
        /// </summary>
        void OnUpdateRamps(object sender, System.Timers.ElapsedEventArgs e)
        {
            // If mutex is busy, reenable timer, so we can try it again next time
            if (!m_updateMutex.WaitOne(new TimeSpan(100000), false))
            {
                m_updateTimer.Enabled = true;
                return;
            }

            // Exceptions from the property updates are swallowed, so the mutex is still released
            // and the timer re-armed below.
            try
            {
                UpdateFlow();

                // zero value at index 0 will be recalculated
                // only active for index>0
                for (int i = 1; i < m_numberOfSolvents; ++i)
                {
                    UpdateCompositionGradients(i);
                }
            }
            catch
            {
                //ignore exception
            }

            // Released on the same timer thread that acquired it, which a Mutex requires.
            m_updateMutex.ReleaseMutex();

            // Reenable timer
            m_updateTimer.Enabled = true;
        }


        /// <summary>
        /// Preflight handler for a nominal-flow ramp: records the segment and the time step in the
        /// run context, then checks the slope against the ramp-up or ramp-down limit, auditing an
        /// error and returning at the first violation.
        /// </summary>
        void FlowNominalProperty_OnPreflightSetRamp( Devices.SetRampEventArgs args )
        {
            Devices.SetDoubleRampEventArgs dblRampArg = args as Devices.SetDoubleRampEventArgs;

            FlowHandlerPreflightData fhpfData = GetFlowHandlerPreflightData( args.RunContext.CustomData );
            if ( fhpfData != null && dblRampArg != null )
            {
                RampSegment newSeg = new RampSegment( dblRampArg );
                // These fields let the next sync integrate consumption for this step, starting at
                // retTimeThisTimestep, and the segment is stored before the slope checks, so it is
                // used even when an error is audited.
                fhpfData.m_flowRamp = newSeg;
                fhpfData.bFlowRampSetThisTimestep = true;
                fhpfData.retTimeThisTimestep = args.RetentionTime;

                // Ensure start and end values are not uninitialized
                if (fhpfData != null && dblRampArg != null && dblRampArg.StartValue != null
                    && dblRampArg.EndValue != null && dblRampArg.Duration != null)
                {
                    // check maximum ramp slopes
                    if (args.Duration.Minutes >= 0.001)
                    {
                        // Ramps shorter than 0.001 min are handled as steps in the else branch
                        // below.
                        double slope = 0.0;

                        //check ramp down
                        if ((dblRampArg.EndValue.Value - dblRampArg.StartValue.Value) < 0.0)
                        {
                            // A limit set earlier in this run context takes priority; the live
                            // property value is used only in ready checks when the program set no
                            // limit.
                            double? maxRampDown = fhpfData.m_maxRampDownValue;
                            if (maxRampDown == null && args.RunContext.IsReadyCheck && m_maxRampDownProp != null)
                            {
                                maxRampDown = m_maxRampDownProp.Value;
                            }

                            if (maxRampDown != null)
                            {
                                // Slope in flow units per minute, negative here. Example: 1.0 to
                                // 0.4 over 0.5 min gives -1.2; a limit of 1.0 is below 1.2, so an
                                // error is audited.
                                slope = (dblRampArg.EndValue.Value - dblRampArg.StartValue.Value) / args.Duration.Minutes;

                                // A limit of 0 means no limit.
                                if (maxRampDown != 0 && maxRampDown.Value < -slope)
                                {
                                    string unit = m_maxRampDownProp.DataType.Unit;
                                    string errorMsg = string.Format(RampHandlerResources.PF_Error_MaxRampExceeded,
                                                                    dblRampArg.RetentionTime.Minutes,
                                                                    dblRampArg.RetentionTime.Minutes + dblRampArg.Duration.Minutes,
                                                                    -slope, unit, maxRampDown, unit);

                                    m_flowHandler.FlowValueProperty.Device.AuditMessage(Devices.AuditLevel.Error, errorMsg);
                                    return;
                                }
                            }
                        }
                        else if ((dblRampArg.EndValue.Value - dblRampArg.StartValue.Value) > 0.0)
                        {
                            // check ramp up
                            double? maximumRampUp = fhpfData.m_maxRampUpValue;
                            if (maximumRampUp == null && args.RunContext.IsReadyCheck && m_maxRampUpProp != null)
                            {
                                maximumRampUp = m_maxRampUpProp.Value;
                            }

                            // Ramp-up also treats 0 as no limit. Example: 0.5 to 2.0 over 1 min
                            // gives a slope of 1.5, which is an error against a limit of 1.0.
                            if (maximumRampUp != null && maximumRampUp.Value != 0.0)
                            {
                                slope = (dblRampArg.EndValue.Value - dblRampArg.StartValue.Value) / args.Duration.Minutes;

                                if (maximumRampUp.Value < slope)
                                {
                                    string unit = m_maxRampUpProp.DataType.Unit;
                                    string errorMsg = string.Format(RampHandlerResources.PF_Error_MaxRampExceeded,
                                                                    dblRampArg.RetentionTime.Minutes,
                                                                    dblRampArg.RetentionTime.Minutes + dblRampArg.Duration.Minutes,
                                                                    slope, unit, maximumRampUp, unit);

                                    m_flowHandler.FlowValueProperty.Device.AuditMessage(Devices.AuditLevel.Error, errorMsg);
                                    return;
                                }
                            }
                        }
                    }
                    else
                    {
                        // step gradient

                        // check ramp up
                        if (args.Duration.Minutes >= 0.0 && (dblRampArg.EndValue.Value - dblRampArg.StartValue.Value) > 0.00001)
                        {
                            // check maximum ramp up
                            double? maximumRampUp = fhpfData.m_maxRampUpValue;
                            if (maximumRampUp == null && args.RunContext.IsReadyCheck && m_maxRampUpProp != null)
                            {
                                maximumRampUp = m_maxRampUpProp.Value;
                            }

                            // A step has no finite slope, so any step up of more than 0.00001 is
                            // an error whenever a nonzero ramp-up limit applies; the message names
                            // only the time and the limit.
                            if (maximumRampUp == null || maximumRampUp.Value == 0.0)
                            {
                                // nothing to do
                            }
                            else
                            {
                                string unit = m_maxRampUpProp.DataType.Unit;
                                string errorMsg = string.Format(RampHandlerResources.PF_Error_MaxRampExceeded_Step,
                                                                dblRampArg.RetentionTime.Minutes,
                                                                maximumRampUp.Value, unit);

                                m_flowHandler.FlowValueProperty.Device.AuditMessage(Devices.AuditLevel.Error, errorMsg);
                                return;
                            }
                        }

                        // check ramp down
                        if (args.Duration.Minutes >= 0.0 && (dblRampArg.EndValue.Value - dblRampArg.StartValue.Value) < -0.00001)
                        {
                            //check maximum ramp down
                            double? maxRampDown = fhpfData.m_maxRampDownValue;
                            if (maxRampDown == null && args.RunContext.IsReadyCheck && m_maxRampDownProp != null)
                            {
                                maxRampDown = m_maxRampDownProp.Value;
                            }

                            if (maxRampDown == null)
                            {
                                // nothing to do
                            }
                            else if (maxRampDown.Value != 0.0)
                            {
                                // A step down follows the same rule; no return is needed because
                                // this is the last check.
                                string unit = m_maxRampDownProp.DataType.Unit;
                                string errorMsg = string.Format(RampHandlerResources.PF_Error_MaxRampExceeded_Step,
                                                                dblRampArg.RetentionTime.Minutes,
                                                                maxRampDown.Value, unit);

                                m_flowHandler.FlowValueProperty.Device.AuditMessage(Devices.AuditLevel.Error, errorMsg);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Preflight direct set of nominal flow: stored as the run context's flow segment and marks
        /// the time step, with no slope check.
        /// </summary>
        void FlowNominalProperty_OnPreflightSetProperty( Devices.SetPropertyEventArgs args )
        {
            FlowHandlerPreflightData fhpfData = GetFlowHandlerPreflightData(args.RunContext.CustomData);
            Devices.SetDoublePropertyEventArgs dblArg = args as Devices.SetDoublePropertyEventArgs;
            if (fhpfData != null && dblArg != null)
            {
                RampSegment newSeg = new RampSegment(dblArg);
                fhpfData.m_flowRamp = newSeg;
                fhpfData.bFlowRampSetThisTimestep = true;
                fhpfData.retTimeThisTimestep = args.RetentionTime;
            }
        }

        /// <summary>
        /// Run-time ramp command: only queued here; m_ownerDevice_OnSync makes it current, and a
        /// latch before that discards it.
        /// </summary>
        void FlowNominalProperty_OnSetRamp(Devices.SetRampEventArgs args)
        {
            RampSegment newSeg = new RampSegment(args as Devices.SetDoubleRampEventArgs);

            m_pendingFlowRamps.Enqueue(newSeg);
        }

        /// <summary>
        /// A direct set is queued the same way, as a RampSegment built from the set arguments.
        /// </summary>
        void FlowNominalProperty_OnSetProperty(Devices.SetPropertyEventArgs args)
        {
            RampSegment newSeg = new RampSegment(args as Devices.SetDoublePropertyEventArgs);

            m_pendingFlowRamps.Enqueue(newSeg);
        }

        /// <summary>
        /// Both preflight composition handlers, ramp and direct set, go through
        /// PreflightUpdateGradientSegments.
        /// </summary>
        void GradientProperties_OnPreflightSetRamp( Devices.SetRampEventArgs args )
        {
            RampSegment newSeg = new RampSegment( args as Devices.SetDoubleRampEventArgs );

            PreflightUpdateGradientSegments( newSeg, args.RunContext );
        }

        void GradientProperties_OnPreflightSetProperty( Devices.SetPropertyEventArgs args )
        {
            RampSegment newSeg = new RampSegment( args as Devices.SetDoublePropertyEventArgs );

            PreflightUpdateGradientSegments( newSeg, args.RunContext );
        }

        /// <summary>
        /// Stores the segment as its solvent's preflight ramp, records when the first solvent
        /// command of the run happened and marks that a solvent was set in this time step;
        /// PreflightCheckComponentInitialized and the consumption integration read these fields.
        /// </summary>
        private void PreflightUpdateGradientSegments( RampSegment newSeg, Devices.IRunContext rc )
        {
            int? gradientIdx = GetGradientIdxFromProp( newSeg.Property );

            // A property that is not a component property gives a null index and the segment is
            // ignored.
            if( gradientIdx != null &&
                gradientIdx.Value >= 0 &&
                gradientIdx.Value < m_flowHandler.ComponentProperties.Length )
            {
                FlowHandlerPreflightData fhpfData = GetFlowHandlerPreflightData( rc.CustomData );
                if( fhpfData != null &&
                    fhpfData.m_gradientRamps != null &&
                    fhpfData.m_gradientRamps.Length > gradientIdx )
                {
                    fhpfData.m_gradientRamps[gradientIdx.Value] = newSeg;
                    // Only the first command sets this time, so later unset-solvent warnings name
                    // when solvent setting began.
                    if ( fhpfData.firstSolventStepTime == null )
                    {
                        fhpfData.firstSolventStepTime = rc.ProgramTime;
                    }

                    fhpfData.bFlowRampSetThisTimestep = true;
                    fhpfData.bAtLeastOneSolventSetAtThisTimeStep = true;
                    fhpfData.retTimeThisTimestep = rc.ProgramTime;
                }
            }
        }

        /// <summary>
        /// Run-time composition commands are queued for sync, like the flow commands.
        /// </summary>
        void GradientProperties_OnSetProperty( Devices.SetPropertyEventArgs args )
        {
            RampSegment newSeg = new RampSegment( args as Devices.SetDoublePropertyEventArgs );

            m_pendingGradientRamps.Enqueue( newSeg );
        }

        void GradientProperties_OnSetRamp( Devices.SetRampEventArgs args )
        {
            RampSegment newSeg = new RampSegment( args as Devices.SetDoubleRampEventArgs );

            m_pendingGradientRamps.Enqueue( newSeg );
        }

        /// <summary>
        /// Matches by reference, so the result is the solvent's position in ComponentProperties;
        /// returns null when the property is not found or the array is null.
        /// </summary>
        private int? GetGradientIdxFromProp( Devices.IProperty prop )
        {
            if( m_flowHandler.ComponentProperties != null )
            {
                for( int i = 0; i < m_flowHandler.ComponentProperties.Length; ++i )
                    if( prop == m_flowHandler.ComponentProperties[i] )
                        return i;
            }
            return null;
        }

        #region Curve property handling

        /// <summary>
        /// Records the curve chosen by a preflight curve ramp; Convert.ToInt32 rounds the end value
        /// to the nearest integer, with halves going to the even one, so 2.5 gives 2.
        /// </summary>
        void m_curveProperty_OnPreflightSetRamp( Devices.SetRampEventArgs args )
        {
            if ( args != null && args.RunContext != null )
            {
                FlowHandlerPreflightData fhpfData = GetFlowHandlerPreflightData( args.RunContext.CustomData );

                Devices.SetDoubleRampEventArgs dblRampArgs = args as Devices.SetDoubleRampEventArgs;
                if( dblRampArgs != null )
                {
                    if( dblRampArgs.EndValue.HasValue && fhpfData != null )
                    {
                        fhpfData.nCurveSetAtThisTimeStep = Convert.ToInt32( dblRampArgs.EndValue.Value );
                    }
                }
            }
        }

        /// <summary>
        /// A direct preflight curve setting is stored without conversion.
        /// </summary>
        void m_curveProperty_OnPreflightSetProperty( Devices.SetPropertyEventArgs args )
        {
            if ( args != null && args.RunContext != null )
            {
                FlowHandlerPreflightData fhpfData = GetFlowHandlerPreflightData( args.RunContext.CustomData );

                Devices.SetIntPropertyEventArgs intArgs = args as Devices.SetIntPropertyEventArgs;
                if( intArgs != null )
                {
                    if( intArgs.NewValue.HasValue && fhpfData != null )
                    {
                        fhpfData.nCurveSetAtThisTimeStep = intArgs.NewValue.Value;
                    }
                }
            }
        }

        #endregion

        #region On*Broadcast functions and Solvent Selector Mask Checking

        /// <summary>
        /// Nothing is prepared here; the run-context data is created on demand by
        /// PreflightCheckRampConsistency.
        /// </summary>
        void Device_OnPreflightBegin( Devices.PreflightEventArgs args )
        {
        }

        /// <summary>
        /// Consistency is checked again only for manual ready checks, then the solvent-set check
        /// runs and consumption is completed with bEnd true, so the fallback for programs with a
        /// single solvent can apply.
        /// </summary>
        void Device_OnPreflightEnd( Devices.PreflightEventArgs args )
        {
            // Perform this check only for manual ready checks
            if ( args.RunContext.IsReadyCheck && args.RunContext.IsManual )
            {
                PreflightCheckRampConsistency( args );
            }

            PreflightCheckComponentInitialized( args );
            PreflightUpdateEluentConsumption( args, true );
            PreflightUpdateInjectPhaseEluentConsumption( args );
        }

        /// <summary>
        /// Clears the per-step flags before the consistency check, so the next sync sees only
        /// commands recorded after this latch.
        /// </summary>
        void Device_OnPreflightLatch( Devices.PreflightEventArgs args )
        {
            FlowHandlerPreflightData fhpfData = GetFlowHandlerPreflightData( args.RunContext.CustomData );
            if ( fhpfData != null )
            {
                fhpfData.bFlowRampSetThisTimestep = false;
                fhpfData.bAtLeastOneSolventSetAtThisTimeStep = false;
            }

            PreflightCheckRampConsistency( args );
        }

        /// <summary>
        /// At each sync, warns about unset solvents and adds the last step's eluent consumption,
        /// including the injection share when the inject time falls inside that step.
        /// </summary>
        void Device_OnPreflightSync( Devices.PreflightEventArgs args )
        {
            PreflightCheckComponentInitialized( args );
            PreflightUpdateEluentConsumption( args, false );
            PreflightUpdateInjectPhaseEluentConsumption( args );
        }

        // Broadcast preflight functions: to track Inject or Inject Verify event
        void m_ownerDevice_OnPreflightBroadcast(Devices.BroadcastEventArgs args)
        {
            // Only Inject and InjectVerify record the inject time, which both consumption
            // functions use to add the injection share.
            if( args.Broadcast == Devices.Broadcast.Inject ||
                args.Broadcast == Devices.Broadcast.InjectVerify )
            {
                FlowHandlerPreflightData fhpfData = GetFlowHandlerPreflightData( args.RunContext.CustomData );
                if ( fhpfData != null )
                {
                    fhpfData.m_injectTime = args.RunContext.ProgramTime;
                }
            }
        }

        /// <summary>
        /// Adds the consumed eluent as an audit message
        /// The eluent consumption is added for one single preflight for all solvents 
        /// (including the correct for the pump mode, i.e., normal mode or proportioning mode)
        /// </summary>
        /// <param name="args">The event argument passed</param>
        void m_ownerDevice_OnBatchPreflightEnd( Devices.BatchPreflightEventArgs args )
        {
            // Sums each entry's consumption per solvent across the batch, derives the final flow
            // and composition, then audits one information message for each solvent with a
            // positive total, in units that match the nominal-flow unit.
            double[] totalEluentConsumptionPerSolvent = new double[m_numberOfSolvents];
            double[] finalPercentage = new double[m_numberOfSolvents];
            // If no entry has a preflight flow ramp, the final flow is the live nominal flow, or 0
            // when it has no value.
            double lastFlow = m_flowHandler.FlowNominalProperty.Value != null ? (double)m_flowHandler.FlowNominalProperty.Value : 0.0;

            // Starts from the live component values, with A as 100 minus the others. Example: B 30
            // and C 20 give A 50.
            finalPercentage[0] = 100.0;
            for (int i = m_numberOfSolvents - 1; i > 0; i--)
            {
                if (m_flowHandler.ComponentProperties[i] != null
                    && m_flowHandler.ComponentProperties[i].Value != null)
                {
                    finalPercentage[i] = (double)m_flowHandler.ComponentProperties[i].Value;
                }
                else
                {
                    finalPercentage[i] = 0.0;
                }
                finalPercentage[0] -= finalPercentage[i]; // "other" is 100 - (sum of active amounts)
            }

            foreach( Devices.IBatchEntryPreflight preflightEntry in args.BatchPreflight.Entries )
            {
                if( preflightEntry != null && preflightEntry.RunContext != null &&
                    preflightEntry.RunContext.CustomData != null )
                {
                    FlowHandlerPreflightData fhpfData = GetFlowHandlerPreflightData( preflightEntry.RunContext.CustomData );

                    if ( fhpfData != null )
                    {
                        // For each entry, A is recomputed as 100 minus the end values of only the
                        // solvents that have a preflight ramp in that entry; later entries
                        // overwrite earlier ones.
                        finalPercentage[0] = 100.0;
                        for ( int i = m_numberOfSolvents - 1; i >= 0; --i )
                        {
                            // Only positive amounts are added; index 0 holds the integrated total
                            // flow, not solvent A alone.
                            if( fhpfData.eluentConsumption[i] > 0.0 )
                                totalEluentConsumptionPerSolvent[i] += fhpfData.eluentConsumption[i];

                            if( fhpfData.m_gradientRamps[i] != null && i > 0 ) // final value of gradient ramp in this runContext
                            {
                                finalPercentage[i] = fhpfData.m_gradientRamps[i].EndValue;
                                finalPercentage[0] -= fhpfData.m_gradientRamps[i].EndValue;
                            }
                        }

                        // The end value of the last entry that has a flow ramp becomes the final
                        // flow.
                        if(fhpfData.m_flowRamp != null) // final value of flow ramp
                            lastFlow = fhpfData.m_flowRamp.EndValue;
                    }
                }
            }
 
            double[] consumptionInUserUnit = new double[m_numberOfSolvents];
            double[] totalConsumptionInUserUnit = new double[m_numberOfSolvents];
            for (int i = 0; i < m_numberOfSolvents; i++)
            {
                // make the data into the user unit
                // totalEluentConsumptionPerSolvent has already taken into account the injection phase eluent consumption
                double totalEluentConsumption = 0;
                // Solvent A's consumption is what remains of the total after the other solvents.
                // Example: total 10, B 3 and C 2 give A 5.
                if (i > 0)
                {
                    totalEluentConsumption = totalEluentConsumptionPerSolvent[i];
                }
                else
                {
                    totalEluentConsumption = totalEluentConsumptionPerSolvent[0];
                    for (int j = 1; j < m_numberOfSolvents; ++j)
                    {
                        totalEluentConsumption -= totalEluentConsumptionPerSolvent[j];
                    }
                }

                // Solvents with no positive consumption get no message.
                if (totalEluentConsumption <= 0)
                {
                    continue;
                }

                string unitName1 = string.Empty;
                string unitName2 = string.Empty;
                double firstConverter = 1;
                double secondConverter = 1;
                
                // The flow unit picks two factors: firstConverter turns flow-unit minutes into a
                // volume or amount, and secondConverter turns the final flow into mL/h or
                // µmol/min.
                PhysicalUnits.Unit m_FlowUnit = PhysicalUnits.FindForLocalizedName(m_flowHandler.FlowNominalProperty.DataType.Unit);

                bool performLogging = true;
                switch (m_FlowUnit)
                {
                    case PhysicalUnits.Unit.MilliLiterPerHour: // consumption in ml, flow in ml/h
                    case PhysicalUnits.Unit.MilliLiterAltPerHour:
                        unitName1 = PhysicalUnits.GetLocalizedName(PhysicalUnits.Unit.MilliLiter);
                        unitName2 = PhysicalUnits.GetLocalizedName(PhysicalUnits.Unit.MilliLiterPerHour);
                        // Flow in mL/h times minutes needs 1/60 to give mL; the final flow is
                        // already in mL/h.
                        firstConverter = 1 / 60.0;
                        secondConverter = 1;
                        break;

                    case PhysicalUnits.Unit.MilliLiterPerMin:
                    case PhysicalUnits.Unit.MilliLiterAltPerMin:
                        unitName1 = PhysicalUnits.GetLocalizedName(PhysicalUnits.Unit.MilliLiter);
                        unitName2 = PhysicalUnits.GetLocalizedName(PhysicalUnits.Unit.MilliLiterPerHour);
                        // mL/min times minutes is already mL, and 60 turns the final flow into
                        // mL/h. Example: 1 mL/min at 30 % gives 18 mL/h.
                        firstConverter = 1;
                        secondConverter = 60.0;
                        break;

                    case PhysicalUnits.Unit.MicroLiterPerMin: // consumption in ul, flow in ml/h
                    case PhysicalUnits.Unit.MicroLiterAltPerMin:
                        unitName1 = PhysicalUnits.GetLocalizedName(PhysicalUnits.Unit.MicroLiter);
                        unitName2 = PhysicalUnits.GetLocalizedName(PhysicalUnits.Unit.MilliLiterPerHour);
                        firstConverter = 1;
                        secondConverter = 0.06; // 60 / 1000
                        break;

                    case PhysicalUnits.Unit.MicroLiterPerSec:
                    case PhysicalUnits.Unit.MicroLiterAltPerSec:
                        unitName1 = PhysicalUnits.GetLocalizedName(PhysicalUnits.Unit.MicroLiter);
                        unitName2 = PhysicalUnits.GetLocalizedName(PhysicalUnits.Unit.MilliLiterPerHour);
                        // µL/s times minutes needs 60 to give µL, and 1 µL/s is 3.6 mL/h.
                        firstConverter = 60.0;
                        secondConverter = 3.6; // 3600 / 1000
                        break;

                    case PhysicalUnits.Unit.MicroMolePerMin:
                        unitName1 = PhysicalUnits.GetLocalizedName(PhysicalUnits.Unit.MicroMole);
                        unitName2 = PhysicalUnits.GetLocalizedName(PhysicalUnits.Unit.MicroMolePerMin);
                        firstConverter = 1;
                        secondConverter = 1;
                        break;

                    case PhysicalUnits.Unit.MicroMolePerSec:
                        unitName1 = PhysicalUnits.GetLocalizedName(PhysicalUnits.Unit.MicroMole);
                        unitName2 = PhysicalUnits.GetLocalizedName(PhysicalUnits.Unit.MicroMolePerMin);
                        // µmol/s times minutes needs 60 to give µmol, and 60 also turns the final
                        // flow into µmol/min.
                        firstConverter = 60.0;
                        secondConverter = 60.0;
                        break;

                    default: // for other units, we will not log eluent consumption
                        performLogging = false;
                        break;

                }

                consumptionInUserUnit[i] = totalEluentConsumption * firstConverter;
                // The solvent's final flow is its share of the last flow. Example: 2 mL/h at 25 %
                // gives 0.5 mL/h.
                totalConsumptionInUserUnit[i] = lastFlow * finalPercentage[i] / 100.0 * secondConverter;

                if (performLogging)
                {
                    // The message shows the converted consumption, the solvent's equate name and
                    // its converted final flow.
                    string informationMsg = string.Format(RampHandlerResources.EluentConsumption_F, 
                        totalEluentConsumption * firstConverter, unitName1, 
                        m_flowHandler.EquateProperties[i].Value, 
                        lastFlow * finalPercentage[i] / 100.0 * secondConverter,
                        unitName2);
                    m_ownerDevice.AuditMessage(
                        unchecked((Devices.AuditLevel)(int)Devices.AuditLevel.Information), 
                        informationMsg);
                }
            }
        }

        #endregion

        #region Preflight function to check Ramp Consistency

        /// <summary>
        /// At the current preflight time, warns when two solvents sharing a selector ID both carry
        /// more than 0.001 %, both at the last command time and at the middle of running ramps;
        /// every exception is swallowed.
        /// </summary>
        void PreflightCheckRampConsistency( Devices.PreflightEventArgs args )
        {
            try
            {
                if ( args != null && args.RunContext != null )
                {
                    bool isReadyCheck = args.RunContext.IsReadyCheck && args.RunContext.IsManual;
                    FlowHandlerPreflightData fhpfData = GetFlowHandlerPreflightData( args.RunContext.CustomData );

                    // A missing CustomData is replaced by a new FlowHandlerRunContext; a
                    // FlowHandlerRunContext without preflight data, or any other type, throws into
                    // the catch below and skips the check.
                    if (fhpfData == null)
                    {
                        if( args.RunContext.CustomData == null )
                        {
                            args.RunContext.CustomData = new FlowHandlerRunContext( m_numberOfSolvents );
                            fhpfData = GetFlowHandlerPreflightData( args.RunContext.CustomData );
                        }
                        else if( args.RunContext.CustomData is FlowHandlerRunContext )
                        {
                            throw new Exception( "FlowHandlerPreflightData not initialized or deleted somehow" );
                        }
                        else
                        {
                            throw new Exception( "Custom Data must be instance of FlowHandlerPreflightData or derived class!" );
                        }
                    }
 
                    if ( fhpfData != null )
                    {
                        Trace.WriteLine( string.Format( "PfCheckRampConsistency: Retention {0:f3} min",
                            args.RunContext.ProgramTime.Minutes ) );

                        // Check composition consistency at this check point (between latch and sync)
                        int solventError = 0;
                        if (args.RunContext.IsReadyCheck)
                        {
                            // In a ready check, solvents with no preflight segment get one built
                            // from their property and the current program time; solvents set by
                            // the program are counted, and the last of them is kept in
                            // solventError.
                            int setCounter = 0;
                            for (int i = 1; i < m_numberOfSolvents; ++i)
                            {
                                if (fhpfData.m_gradientRamps[i] == null)
                                {
                                    fhpfData.m_gradientRamps[i] = new RampSegment(m_flowHandler.ComponentProperties[i], args.RunContext.ProgramTime);
                                }
                                else if (!fhpfData.m_gradientRamps[i].IsReadyCheckStartValue)
                                {
                                    solventError = i;
                                    setCounter += 1;
                                }
                            }

                            // the relaxed ready check only applies when exactly one solvent was set
                            isReadyCheck = isReadyCheck && (setCounter == 1);
                        }

                        // For each solvent, conc_i is the value at the last command time and
                        // conc_i2 the value at a mid time; A uses PercentAAt and the others use
                        // their own segment.
                        for ( int i = 0; i < m_numberOfSolvents; ++i )
                        {
                            double? conc_i  = null;
                            double? conc_i2 = null;
                            Devices.RetentionTime midTimeThisTimestep = null;

                            if( fhpfData.retTimeThisTimestep != null )
                            {
                                if( i > 0 )
                                {
                                    conc_i = fhpfData.m_gradientRamps[i] == null ? null as double? : fhpfData.m_gradientRamps[i].ValueAt( fhpfData.retTimeThisTimestep );
                                    // The mid time is the middle of the segment. Example: start 2
                                    // min and duration 4 min give 4 min. conc_i2 stays null for
                                    // segments of zero length.
                                    midTimeThisTimestep = fhpfData.m_gradientRamps[i] == null ? null : new Devices.RetentionTime( fhpfData.m_gradientRamps[i].StartTime.Minutes + fhpfData.m_gradientRamps[i].Duration / 2.0 );
                                    conc_i2 = fhpfData.m_gradientRamps[i] == null || fhpfData.m_gradientRamps[i].Duration <= 0.0 ? null as double? : fhpfData.m_gradientRamps[i].ValueAt( midTimeThisTimestep );
                                }
                                else if( fhpfData.DurationNextRampStep != null )
                                {
                                    // For A, the mid time is half of DurationNextRampStep after
                                    // the last command time.
                                    conc_i = (double?)fhpfData.PercentAAt( fhpfData.retTimeThisTimestep );
                                    midTimeThisTimestep = new Devices.RetentionTime( fhpfData.retTimeThisTimestep.Minutes + fhpfData.DurationNextRampStep.Value / 2.0 );
                                    conc_i2 = (double?)fhpfData.PercentAAt( midTimeThisTimestep );
                                }
                            }

                            // Check composition consistency when this solvent was set at this checkpoint,
                            // i.e. this call of Device_OnPreflightLatch
                            // Composition consistency check with every other solvent
                            if ( conc_i.HasValue )
                            {
                                for ( int j = i + 1; j < m_numberOfSolvents; ++j )
                                {
                                    // Only pairs with equal mask IDs are compared; a null mask, or
                                    // one too short for either index, skips the pair.
                                    if( m_SolventSelectorMask != null &&
                                        i < m_SolventSelectorMask.Length && j < m_SolventSelectorMask.Length && 
                                        m_SolventSelectorMask[i] == m_SolventSelectorMask[j] &&
                                        fhpfData.m_gradientRamps[j] != null &&
                                        fhpfData.retTimeThisTimestep != null )
                                    {
                                        double? conc_j = fhpfData.m_gradientRamps[j].ValueAt( fhpfData.retTimeThisTimestep );
 
                                        // Once the unset-solvent warning has been issued for this
                                        // run, mix warnings are suppressed as well.
                                        if( conc_j.HasValue && !fhpfData.bErrorIssuedSolventInit )
                                        {
                                            // Outside the relaxed ready check, any two positive
                                            // amounts warn. In the relaxed check, a pair warns
                                            // only if it includes the single set solvent and that
                                            // solvent is below 99.999 %. Example: with mask
                                            // {0,1,1}, B at 40 % and C at 10 % warn in a normal
                                            // preflight.
                                            if( conc_i.Value > 0.001 && conc_j.Value > 0.001 &&
                                                ( !isReadyCheck || ( i == solventError && conc_i.Value < 99.999 ) || ( j == solventError && conc_j.Value < 99.999 ) )
                                              )
                                            {
                                                string errorMsg = string.Format( RampHandlerResources.PF_Error_SolventSelectorMixError_F,
                                                                                 m_flowHandler.EquateProperties[i].Value,
                                                                                 m_flowHandler.EquateProperties[j].Value,
                                                                                 conc_i.Value,
                                                                                 conc_j.Value,
                                                                                 args.RunContext.ProgramTime.HundredthSeconds != _INVALID_HEX ? args.RunContext.ProgramTime.Minutes : 0.0 );
                                                m_flowHandler.FlowValueProperty.Device.AuditMessage( Devices.AuditLevel.Warning, errorMsg );
                                            }

                                            // Check composition consistency for mid ramp times, i.e. future times
                                            if( conc_i2.HasValue && fhpfData.m_gradientRamps[j].IsActiveRampAt( midTimeThisTimestep ) )
                                            {
                                                // This mid-time check runs only while j's ramp is
                                                // active at that time; the message names i's
                                                // segment, or j's when i is A.
                                                double? conc_j2 = fhpfData.m_gradientRamps[j].ValueAt( midTimeThisTimestep );
                                                if( conc_j2.HasValue && !fhpfData.bErrorIssuedSolventInit )
                                                {
                                                    if( conc_i2.Value > 0.001 && conc_j2.Value > 0.001 )
                                                    {
                                                        string errorMsg = string.Format( RampHandlerResources.PF_Error_SolventSelectorMixErrorMidRamp_F,
                                                                                         m_flowHandler.EquateProperties[i].Value,
                                                                                         m_flowHandler.EquateProperties[j].Value,
                                                                                         fhpfData.m_gradientRamps[i > 0 ? i : j].StartTime.Minutes,
                                                                                         fhpfData.m_gradientRamps[i > 0 ? i : j].StartTime.Minutes + fhpfData.m_gradientRamps[i > 0 ? i : j].Duration );
                                                        m_flowHandler.FlowValueProperty.Device.AuditMessage( Devices.AuditLevel.Warning, errorMsg );
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch( Exception )
            {
                // do not throw exceptions
            }
        }

        #endregion

        #region Preflight functions for eluent consumption

        /// <summary>
        /// Preflight functions for eluent consumption
        /// </summary>
        /// <param name="args">The event argument passed</param>
        /// <param name="bEnd">True if this function is called by Preflight_OnPreflightEnd</param>
        void PreflightUpdateEluentConsumption( Devices.PreflightEventArgs args, bool bEnd )
        {
            // Adds the eluent used from the last command time to DurationNextRampStep later, but
            // only when a flow or solvent command was recorded in this step.
            FlowHandlerPreflightData fhpfData = GetFlowHandlerPreflightData( args.RunContext.CustomData );

            if( fhpfData != null && fhpfData.bFlowRampSetThisTimestep )
            {
                if( fhpfData.DurationNextRampStep != null && fhpfData.retTimeThisTimestep != null && fhpfData.m_flowRamp != null )
                {
                    Devices.RetentionTime startTime = fhpfData.retTimeThisTimestep;
                    Devices.RetentionTime endTime   = new Devices.RetentionTime( fhpfData.retTimeThisTimestep.Minutes + fhpfData.DurationNextRampStep.Value );

                    // Flow is taken at both ends of the step; the end lies DurationNextRampStep
                    // minutes after the last command time.
                    double flowStart = fhpfData.m_flowRamp.ValueAt( startTime );
                    double flowEnd   = fhpfData.m_flowRamp.ValueAt( endTime );

                    // Total flow is integrated with the trapezoid rule. Example: 1 to 2 over 2 min
                    // gives 3.
                    fhpfData.eluentConsumption[0] += 0.5 * (flowStart + flowEnd) * fhpfData.DurationNextRampStep.Value;
                    for( int i = 1; i < fhpfData.m_gradientRamps.Length; ++i )
                    {
                        if( fhpfData.m_gradientRamps[i] == null )
                            continue;

                        // Each solvent's share is the exact integral of the product of two linear
                        // functions, divided by 100 for percent. Example: flow 1 with B going from
                        // 0 to 50 % over 2 min gives (0 + 100 + 50 + 0) × 2 / 600 = 0.5.
                        double cbStart = fhpfData.m_gradientRamps[i].ValueAt( startTime );
                        double cbEnd   = fhpfData.m_gradientRamps[i].ValueAt( endTime );

                        // Integral of flow times concentration over the linear segment
                        fhpfData.eluentConsumption[i] += (2 * flowStart * cbStart + 2 * flowEnd * cbEnd + flowEnd * cbStart + flowStart * cbEnd) * fhpfData.DurationNextRampStep.Value / (6.0 * 100.0);

                        // When the inject time falls inside this step, flowStart × cbStart / 100
                        // is added once more for the solvent;
                        // PreflightUpdateInjectPhaseEluentConsumption then skips the non-A
                        // solvents.
                        if( fhpfData.m_injectTime != null &&
                            startTime.Minutes <= fhpfData.m_injectTime.Minutes && endTime.Minutes > fhpfData.m_injectTime.Minutes )
                        {
                            fhpfData.eluentConsumption[i] += flowStart * cbStart / 100.0;
                        }
                    }

                    return; // so we don't accidentally fall through to the following if
                }
            }

            // Used at preflight end when no total was integrated: the flow at the last command
            // time is held until the program end. Example: 0.5 from 0 to 10 min gives 5, and B at
            // 20 % gets 1.
            if( bEnd && fhpfData != null && fhpfData.eluentConsumption[0] == 0.0 && fhpfData.m_flowRamp != null )
            {
                // May be sole solvent program, where no Flow_OnSetRamp occured. 

                Devices.RetentionTime startTime = fhpfData.retTimeThisTimestep;
                Devices.RetentionTime endTime   = args.RunContext.ProgramTime;

                double flowStart = fhpfData.m_flowRamp.ValueAt( startTime );
                fhpfData.eluentConsumption[0] = flowStart * (endTime.Minutes - startTime.Minutes);
                for( int i = 1; i < fhpfData.m_gradientRamps.Length; ++i )
                {
                    if( fhpfData.m_gradientRamps[i] != null )
                    {
                        double cbStart = fhpfData.m_gradientRamps[i].ValueAt( startTime );
                        fhpfData.eluentConsumption[i] = fhpfData.eluentConsumption[0] * cbStart / 100.0; 
                    }
                }

            }
        }

        /// <summary>
        /// Preflight function for the eluent consumption in the injection phase
        /// Assume that our pump works ideally: in the injection phase, we assume a constant solvent composition, the flow remain set during the injection phase
        /// The injection is assumed to be fast than the time unit of ramping
        /// </summary>
        /// <param name="args">The event argument passed</param>
        void PreflightUpdateInjectPhaseEluentConsumption( Devices.PreflightEventArgs args )
        {
            // Adds the injection phase once per run context: the flow at the step start goes to
            // the total and, unless the step integration already added it, each solvent's share at
            // that time.
            FlowHandlerPreflightData fhpfData = GetFlowHandlerPreflightData( args.RunContext.CustomData );
            if ( fhpfData != null )
            {
                if ( fhpfData.DurationNextRampStep != null && fhpfData.retTimeThisTimestep != null && fhpfData.m_injectTime != null && !fhpfData.m_bInjectEluentAdded )
                {
                    Devices.RetentionTime startTime = fhpfData.retTimeThisTimestep;
                    Devices.RetentionTime endTime   = new Devices.RetentionTime( fhpfData.retTimeThisTimestep.Minutes + fhpfData.DurationNextRampStep.Value );
 
                    double flowNow = fhpfData.m_flowRamp.ValueAt( startTime );
 
                    // The window opens 0.0002 min before the step start, so an inject time just
                    // before the recorded command time still counts.
                    if (startTime.Minutes - Math.Pow(10.0, -6) * 200 <= fhpfData.m_injectTime.Minutes
                        && endTime.Minutes > fhpfData.m_injectTime.Minutes)
                    {
                        fhpfData.eluentConsumption[0] += flowNow;

                        // The non-A solvents already got their share when this step was integrated.
                        bool bNonAAdded = fhpfData.bFlowRampSetThisTimestep && startTime.Minutes <= fhpfData.m_injectTime.Minutes;
                        for( int i = 1; i < fhpfData.m_gradientRamps.Length && !bNonAAdded; ++i )
                        {
                            double cbNow = fhpfData.m_gradientRamps[i].ValueAt( startTime );

                            fhpfData.eluentConsumption[i] += flowNow * cbNow / 100.0;
                        }

                        // This flag keeps the injection share from being added again at a later
                        // sync or at preflight end.
                        fhpfData.m_bInjectEluentAdded = true;
                    }
                }
            }
        }

        #endregion

        #region Preflight function for solvent configuration

        /// <summary>
        /// Preflight function checking that every solvent component is set explicitly once one of them is set
        /// </summary>
        /// <param name="args">The event argument passed</param>
        void PreflightCheckComponentInitialized( Devices.PreflightEventArgs args )
        {
            // Warns for each non-A solvent that was not set after the first solvent command,
            // skipping manual runs. After a warning the flag stays true, and the early return then
            // skips this check, and the mix warnings, for the rest of the run.
            FlowHandlerPreflightData fhpfData = GetFlowHandlerPreflightData( args.RunContext.CustomData );

            bool bKeepErrorIssuedStatus = false;
            if( fhpfData == null || fhpfData.bErrorIssuedSolventInit || args.RunContext.IsManual )
            {
                return; // Don't spam the user...
            }

            for ( int i = 1; i < m_numberOfSolvents; ++i ) // 0 is A solvent
            {
                if ( fhpfData != null && fhpfData.firstSolventStepTime != null && fhpfData.AtLeastOneSolventSet && !fhpfData.SolventSet( i ) ) 
                {
                    string errorMsg = string.Format( RampHandlerResources.PF_Error_SolventNotSetExplicitly,
                                                     m_flowHandler.ComponentProperties[i].Owner.Name,
                                                     fhpfData.firstSolventStepTime.Minutes );
                    m_flowHandler.FlowNominalProperty.Device.AuditMessage( Devices.AuditLevel.Warning, errorMsg );

                    bKeepErrorIssuedStatus = true;
                }
            }

            fhpfData.bErrorIssuedSolventInit = bKeepErrorIssuedStatus;
        }
        #endregion

        /// <summary>
        /// Processes the OnLatch event of our device
        /// </summary>
        /// <param name="args">The event argument passed</param>
        void m_ownerDevice_OnLatch(Devices.RuntimeEventArgs args)
        {
            // Commands queued before the latch are discarded; only those arriving between latch
            // and sync are applied.
            m_pendingFlowRamps.Clear();
            m_pendingGradientRamps.Clear();
        }

        /// <summary>
        /// Processes the OnSync event of our device
        /// </summary>
        /// <param name="args">The event argument passed</param>
        void m_ownerDevice_OnSync(Devices.RuntimeEventArgs args)
        {
            // Waits without a timeout, unlike the timer, so sync always applies its commands while
            // the timer pass retries later instead.
            m_updateMutex.WaitOne();

            try
            {
                // work off flow ramps
                while (m_pendingFlowRamps.Count > 0)
                {
                    RampSegment dequeuedStep = m_pendingFlowRamps.Dequeue();

                    // Only segments for the nominal-flow property become the current flow ramp;
                    // UpdateFlow runs after each one, so each queued step is written in order.
                    if (dequeuedStep.Property == m_flowHandler.FlowNominalProperty)
                    {
                        m_currentFlowRamp = dequeuedStep;
                        m_currentFlowRamp.StartRamp();
                    }

                    UpdateFlow();
                }


                bool[] updateGradIndexFlags = new bool[m_numberOfSolvents];

                // work off gradient ramps
                while (m_pendingGradientRamps.Count > 0)
                {
                    RampSegment dequeuedStep = m_pendingGradientRamps.Dequeue();

                    // get the index of the gradient property
                    int? gradientIdx = GetGradientIdxFromProp(dequeuedStep.Property);

                    if (gradientIdx != null)
                    {
                        updateGradIndexFlags[gradientIdx.Value] = true;

                        // The new segment replaces the solvent's current ramp and takes its curve
                        // from CurrentCurve before it starts.
                        m_currentGradientRamp[gradientIdx.Value] = dequeuedStep;
                        m_currentGradientRamp[gradientIdx.Value].Curve = CurrentCurve;

                        // If all compositions, including this new segment, are fixed, the other
                        // solvents are trimmed toward a non-A total of 100.
                        if (IsocraticRun)
                        {
                            CorrectIsoRuns(gradientIdx.Value);
                        }

                        m_currentGradientRamp[gradientIdx.Value].StartRamp();
                    }

                    UpdateCompositionGradients(gradientIdx.Value);
                }
            }
            catch
            {
                //ignore exception
            }
            
            m_updateMutex.ReleaseMutex();
        }

        /// <summary>
        /// True when each non-A solvent has either no current ramp or a constant one with zero
        /// duration.
        /// </summary>
        private bool IsocraticRun
        {
            get
            {
                bool ret = true;
                for (int i = 1; i < m_numberOfSolvents; ++i)
                {
                    ret &= (m_currentGradientRamp[i] == null || m_currentGradientRamp[i].Duration == 0 && m_currentGradientRamp[i].IsConstant);
                }
                return ret;
            }
        }

        /// <summary>
        /// Lowers the end values of the other solvents in index order until the running total of
        /// non-A start values reaches 100; the solvent at idx keeps its value. Example: B set to 70
        /// (idx 1), C 10 and D 40 give 120; C drops to 0 (110), then D drops to 30.
        /// </summary>
        private void CorrectIsoRuns(int idx)
        {
            if (!IsocraticRun)
                return;

            double sum = 0;
            for (int i = 1; i < m_numberOfSolvents; ++i)
            {
                if (m_currentGradientRamp[i] != null)
                    sum += m_currentGradientRamp[i].StartValue;
            }

            // Starts at 1 because A is derived, and stops as soon as the excess is used up.
            int j = 1;
            while (sum > 100 && j < m_numberOfSolvents)
            {
                if (j == idx || m_currentGradientRamp[j] == null)
                {
                    j++;
                    continue;
                }

                // over 100%
                if (m_currentGradientRamp[j].EndValue < sum - 100)
                {
                    sum -= m_currentGradientRamp[j].EndValue;
                    m_currentGradientRamp[j].EndValue = 0;
                }
                else
                {
                    m_currentGradientRamp[j].EndValue -= (sum - 100);
                    sum = 100;
                }

                j++;
            }
        }

        /// <summary>
        /// Invocates the State-Processing-Unit
        /// </summary>
        /// <param name="args">The broadcast event argument passed</param>
        void m_ownerDevice_OnBroadcast( Devices.BroadcastEventArgs args )
        {
            // Run and InjectVerify hold the ramps, Ready and RunReady continue them, and Stop
            // stops the flow and holds the compositions. m_onHold applies each change only on a
            // transition, so a Stop after a Run does not call StopFlow.
            switch( args.Broadcast )
            {
                case Devices.Broadcast.Run: // 0
                case Devices.Broadcast.InjectVerify: // 5
                    if (!m_onHold)
                    {
                        if (m_currentFlowRamp != null)
                        {
                            m_currentFlowRamp.Hold();
                        }

                        SwitchGradients(true);
                    }

                    m_onHold = true;
                    break;

                case Devices.Broadcast.RunReady: // 6
                case Devices.Broadcast.Ready: 
                    if (m_onHold)
                    {
                        if (m_currentFlowRamp != null)
                        {
                            m_currentFlowRamp.Continue();
                        }

                        SwitchGradients(false);
                    }

                    m_onHold = false;
                    break;

                case Devices.Broadcast.Stop: 
                    if (!m_onHold)
                    {
                        if (m_currentFlowRamp != null)
                        {
                            m_currentFlowRamp.StopFlow();
                        }

                        SwitchGradients(true);
                    }

                    m_onHold = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Holds or continues every current composition ramp, including index 0 if one is set
        /// there.
        /// </summary>
        private void SwitchGradients( bool hold )
        {
            for ( int i = 0; i < m_numberOfSolvents; ++i )
            {
                if ( m_currentGradientRamp[i] != null )
                {
                    if ( hold )
                    {
                        m_currentGradientRamp[i].Hold();
                    }
                    else
                    {
                        m_currentGradientRamp[i].Continue();
                    }
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Flag to update Nominal Flow
        /// </summary>
        public bool UpdateFlowNominal
        {
            set { m_updateFlowNominal = value; }
            get { return m_updateFlowNominal; }
        }

        /// <summary>
        /// Flag to update Actual Flow
        /// </summary>
        public bool UpdateFlowActual
        {
            set { m_updateFlowActual = value; }
            get { return m_updateFlowActual; }
        }

        /// <summary>
        /// Flag to update all Solvent Compositions including Gradient A
        /// </summary>
        public bool UpdateSolventCompositions
        {
            // Turning the solvent updates on also turns on solvent A; turning them off leaves the
            // A flag as it was.
            set 
            { 
                m_updateGradients = value;
                
                if (m_updateGradients)
                    m_updateGradA = true;
            }

            get { return m_updateGradients; }
        }

        /// <summary>
        /// Flag to update Solvent Composition A
        /// </summary>
        public bool UpdateGradientA
        {
            set { m_updateGradA = value; }
            get { return m_updateGradA; }
        }

        /// <summary>
        /// Get the time in milliseconds between updates of flow ramp and solvent composition ramp
        /// </summary>
        public double TimeBetweenUpdates
        {
            // Interval of the update timer in milliseconds, 100 after construction.
            get
            {
                if (m_updateTimer != null)
                {
                    return m_updateTimer.Interval;
                }
                else
                {
                    return 0;
                }
            }

            set
            {
                if (m_updateTimer != null)
                {
                    m_updateTimer.Interval = value;
                }
            }
        }

        /// <summary>
        /// Max Flow Ramp up. An optional input to the ramp handler.
        /// </summary>
        public Devices.IDoubleProperty MaxRampUpProperty
        {
            get { return m_maxRampUpProp; }
            set
            {
                m_maxRampUpProp = value;

                // The per-run preflight handler lets a limit set in a program take priority over
                // the live value in the slope checks.
                if ( m_maxRampUpProp != null )
                {
                    m_maxRampUpProp.OnPreflightSetProperty += new Devices.SetPropertyEventHandler( m_maxRampUpProp_OnPreflightSetProperty );
                }
            }
        }

        /// <summary>
        /// Max Flow Ramp down. An optional input to the ramp handler.
        /// </summary>
        public Devices.IDoubleProperty MaxRampDownProperty
        {
            get { return m_maxRampDownProp; }
            set
            {
                m_maxRampDownProp = value;

                // Same as the ramp-up limit: the value set in the program is stored per run
                // context.
                if ( m_maxRampDownProp != null )
                {
                    m_maxRampDownProp.OnPreflightSetProperty += new Devices.SetPropertyEventHandler( m_maxRampDownProp_OnPreflightSetProperty );
                }
            }
        }

        /// <summary>
        /// Motor On Status. An optional input to the ramp handler. Acceptable values are 0 to 1.
        /// </summary>
        public Devices.IIntProperty MotorOnProperty
        {
            get { return m_motorOnProp; }
            set
            { 
                // Only an int property with a range of 0 to 1 is accepted; anything else leaves
                // the motor input unset, and actual flow then follows nominal flow.
                m_motorOnProp = null;

                if ( value != null )
                {
                    Devices.ITypeInt intProp = value.ValueType as Devices.ITypeInt;
                    if ( intProp != null )
                    {
                        if ( intProp.Minimum == 0 && intProp.Maximum == 1 )
                        {
                            m_motorOnProp = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Curve Ramp Property.
        /// </summary>
        private Devices.IIntProperty CurveProperty
        {
            get { return m_curveProperty; }
            set
            {
                // A property without ramp syntax throws; null clears the input, and CurrentCurve
                // then returns Linear.
                m_curveProperty = null;

                if ( value != null )
                {
                    if ( value.IsRampSyntax )
                    {
                        m_curveProperty = value;

                        m_curveProperty.OnPreflightSetProperty += new Devices.SetPropertyEventHandler( m_curveProperty_OnPreflightSetProperty );
                        m_curveProperty.OnPreflightSetRamp += new Devices.SetRampEventHandler( m_curveProperty_OnPreflightSetRamp );
                    }
                    else
                    {
                        throw new Exception( "Curve property must have ramp syntax flag" );
                    }
                }
            }
        }

        public int CurrentCurve
        {
            get
            {
                // Falls back to the linear curve when no curve property is set or it has no value.
                if ( m_curveProperty != null )
                {
                    if ( m_curveProperty.Value != null )
                    {
                        return (int)m_curveProperty.Value;
                    }
                }
                return (int)Devices.GradientCurve.Linear;
            }
        }

        /// <summary>
        /// Array of IDs for Solvent Selector Mask
        /// </summary>
        public int[] SolventSelectorMask
        {
            get { return m_SolventSelectorMask; }
            set
            {
                if( value != null )
                {
                    // The mask needs at least one ID per solvent; longer arrays are accepted.
                    if( value.Length < m_numberOfSolvents )
                        throw new Exception( "Solvent Selctor Mask: Fewer ID's than solvents specified");
                    
                    m_SolventSelectorMask = value;
                }
                else
                    m_SolventSelectorMask = value;
            }
        }
 
        
        #endregion

        #region Public Methods

        /// <summary>
        /// Turns on the timer that triggers flow and solvent composition updates
        /// </summary>
        public void Connect()
        {
            // Only re-arms the one-shot timer; OnUpdateRamps keeps re-arming it after each pass.
            m_updateTimer.Enabled = true;
        }

        /// <summary>
        /// Turns off the timer that triggers flow and solvent composition updates
        /// </summary>
        public void Disconnect()
        {
            m_updateTimer.Enabled = false;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Takes the nominal flow from the current flow ramp, keeping the old value when there is
        /// none, and writes nominal and actual flow only if their flags are on.
        /// </summary>
        private void UpdateFlow()
        {
            double lastFlow = m_nominalFlow;

            // keep old value, if nothing has changed
            m_nominalFlow = (m_currentFlowRamp != null) ? m_currentFlowRamp.CurrentValue : lastFlow;

            // Actual flow is forced to 0 only when the motor property reads 0; a null property or
            // value counts as motor on.
            if (m_motorOnProp != null && m_motorOnProp.Value != null && m_motorOnProp.Value == 0)
            {
                m_actualFlow = 0;
            }
            else
            {
                m_actualFlow = m_nominalFlow;
            }

            if (m_updateFlowNominal)
            {
                m_flowHandler.FlowNominalProperty.Update(m_nominalFlow);
            }

            if (m_updateFlowActual)
            {
                m_flowHandler.FlowValueProperty.Update(m_actualFlow);
            }
        }

        /// <summary>
        /// Refreshes one solvent's percentage from its ramp, then recomputes A as 100 minus all
        /// non-A percentages, using stored values for solvents not refreshed now. Example: B 30 and
        /// C 20 give A 50.
        /// </summary>
        private void UpdateCompositionGradients(int gradientIdx)
        {
            // keep old value, if not initiated
            double lastOutput = m_percentage[gradientIdx];

            m_percentage[gradientIdx] = (m_currentGradientRamp[gradientIdx] != null)
                                            ?  m_currentGradientRamp[gradientIdx].CurrentValue
                                            : lastOutput;

            double sum = 100.0f;

            for (int i = 1; i < m_numberOfSolvents; ++i)
            {
                sum -= m_percentage[i];
            }

            m_percentage[0] = sum;

            if (m_updateGradients)
            {
                 m_flowHandler.ComponentProperties[gradientIdx].Update(m_percentage[gradientIdx]);
            }

            if (m_updateGradA)
            {
                 m_flowHandler.ComponentProperties[0].Update(m_percentage[0]);
            }
        }

        /// <summary>
        /// Stores the program's ramp-up limit in the run context; the preflight ramp check uses it
        /// before the live property value.
        /// </summary>
        void m_maxRampUpProp_OnPreflightSetProperty( Devices.SetPropertyEventArgs args )
        {
            FlowHandlerPreflightData fhpfData  = GetFlowHandlerPreflightData( args.RunContext.CustomData );
            Devices.SetDoublePropertyEventArgs dblArg = args as Devices.SetDoublePropertyEventArgs;
            if( fhpfData != null )
            {
                fhpfData.m_maxRampUpValue = dblArg.NewValue;
            }
        }

        /// <summary>
        /// Stores the program's ramp-down limit in the same way for the ramp-down check.
        /// </summary>
        void m_maxRampDownProp_OnPreflightSetProperty( Devices.SetPropertyEventArgs args )
        {
            FlowHandlerPreflightData fhpfData  = GetFlowHandlerPreflightData( args.RunContext.CustomData );
            Devices.SetDoublePropertyEventArgs dblArg = args as Devices.SetDoublePropertyEventArgs;
            if( fhpfData != null )
            {
                fhpfData.m_maxRampDownValue = dblArg.NewValue;
            }
        }

        /// <summary>
        /// Returns preflight data only when the blob is a FlowHandlerRunContext; callers skip their
        /// work when it returns null.
        /// </summary>
        FlowHandlerPreflightData GetFlowHandlerPreflightData( Object blob )
        {
            FlowHandlerRunContext inCtx = blob as FlowHandlerRunContext;
 
            if( inCtx != null )
            {
                return inCtx.FlowHandlerPreflightData();
            }
            else
            {
                return null;
            }
        }

        #endregion
    }
}
