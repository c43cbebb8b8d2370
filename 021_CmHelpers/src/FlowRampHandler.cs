/*
 * Makes a pump's nominal flow, actual flow and solvent percentages follow the ramps set in a run,
 * and checks programs and estimates eluent use during preflight. At run time, set and ramp events
 * on the flow and component properties queue RampSegments. OnLatch clears the queues, and OnSync
 * drains them into the current ramps while holding a mutex. A one-shot timer takes the same mutex,
 * recalculates the current values and pushes them to properties and listeners. During preflight,
 * handlers record ramps into this flow's FlowHandlerPreflightData inside the run context's custom
 * data. The latch and sync steps then check slope limits, solvent-selector conflicts and
 * uninitialized components, and add up eluent volume; batch preflight end reports the totals.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Mivotor.Torrerix.Symbols;
using System.Diagnostics;
using System.Threading;
using CmHelpers.Properties;

namespace CmHelpers
{
    /// <summary>
    /// Implements both the runtime ramp tracking and the eluent consumption calculation. The
    /// constructor is private, so instances only come from CreateFlowRampHandler.
    /// </summary>
    public  class FlowRampHandler : IFlowRampHandler, IEluentConsumptionCalculation
    {
        /// <summary>
        /// Compared with the HundredthSeconds of the timestep's retention time when the
        /// solvent-selector mix error is formatted; on a match the message reports 0 minutes
        /// instead of the time.
        /// </summary>
        const int _INVALID_HEX = unchecked((int)0x80000000);

        /// <summary>
        /// Count of solvent components, including component 0. Component 0's percentage is never
        /// ramped here; it is always derived as 100 minus the other components. This count sizes
        /// m_percentage, m_currentGradientRamp and the consumption arrays.
        /// </summary>
        private int m_numberOfSolvents;
        private IFlowHandler m_flowHandler;
        private IDevice m_ownerDevice;

        /// <summary>
        /// These flags decide whether computed values are written back to the flow and component
        /// properties. The values are always computed, and FlowValuesUpdated fires regardless of
        /// the flags.
        /// </summary>
        private bool m_updateFlowNominal = false;
        private bool m_updateFlowActual = false;
        private bool m_updateGradA = false;
        private bool m_updateGradients=false;
        /// <summary>
        /// Ramp-rate limits checked against flow ramps at preflight. A null property, or a limit
        /// value of 0, disables the corresponding check.
        /// </summary>
        private IDoubleProperty m_maxRampUpProp = null;
        private IDoubleProperty m_maxRampDownProp = null;
        /// <summary>
        /// Only holds a property whose integer range is exactly 0..1 (see MotorOnProperty). A value
        /// of 0 forces the actual flow to 0.
        /// </summary>
        private IIntProperty m_motorOnProp = null;

        /// <summary>
        /// Supplies CurrentCurve. Each new gradient ramp is given that value in OnSync.
        /// </summary>
        private IIntProperty m_curveProperty=null;

        // if an entry in the SSM is > 0, any Gradient values corresponding to other members of the selector will be
        // prohibited from beign non-zero at the same time

        private int[] m_SolventSelectorMask=null;

        /// <summary>
        /// Selects this handler's FlowHandlerPreflightData inside a shared FlowHandlerRunContext,
        /// so several flow handlers can keep separate preflight data in one run context.
        /// </summary>
        private int m_thisFlowIdx;

        /// <summary>
        /// Ramps currently being followed. m_currentGradientRamp is indexed like
        /// ComponentProperties. The two queues collect runtime set/ramp events until OnSync applies
        /// them or OnLatch discards them.
        /// </summary>
        private RampSegment m_currentFlowRamp;
        private Queue<RampSegment> m_pendingFlowRamps;
        private RampSegment[] m_currentGradientRamp;
        private Queue<RampSegment> m_pendingGradientRamps;

        
        /// <summary>
        /// Last computed values. Update methods compare against the old values so that
        /// FlowValuesUpdated only fires on a change. m_percentage is also handed to listeners in
        /// the event args.
        /// </summary>
        private double m_nominalFlow;
        private double m_actualFlow;
        private double[] m_percentage;

        /// <summary>
        /// Prevents repeated hold or continue calls when the same kind of broadcast arrives twice
        /// in a row.
        /// </summary>
        private bool m_onHold = false;

        /// <summary>
        /// One-shot timer. OnUpdateRamps re-enables it at the end of each tick, so ticks never
        /// overlap.
        /// </summary>
        System.Timers.Timer m_updateTimer;

        /// <summary>
        /// Serialises OnUpdateRamps (timer thread) against OnSync, which replaces the current
        /// ramps. Each method releases the mutex on the thread that acquired it, as a Mutex
        /// requires.
        /// </summary>
        Mutex m_updateMutex = new Mutex();


        #region Public Members

        /// <summary>
        /// Factory that exposes the handler only through IFlowRampHandler.
        /// </summary>
        public static IFlowRampHandler CreateFlowRampHandler(IFlowHandler flowHandler, int noOfSolvents,int flowIdx)
        {
            return new FlowRampHandler(flowHandler, noOfSolvents, flowIdx);
        }

        /// <summary>
        /// Wires the handler to its device and properties: runtime events, preflight events, and a
        /// timer started immediately with a 100 ms interval. Must be given a flow handler whose
        /// FlowNominalProperty and FlowValueProperty are IProperty instances with a device.
        /// </summary>
        private FlowRampHandler(IFlowHandler flowHandler, int noOfSolvents, int flowIdx)
        {
            m_numberOfSolvents = noOfSolvents;
            m_flowHandler = flowHandler;
            // Runtime broadcasts, latch and sync come from the nominal flow property's device. The
            // preflight begin/end/latch/sync events below are taken from FlowValueProperty's
            // device.
            m_ownerDevice = (flowHandler.FlowNominalProperty as IProperty).Device;
            m_thisFlowIdx = flowIdx;

            m_percentage = new double[m_numberOfSolvents];
            m_currentGradientRamp = new RampSegment[m_numberOfSolvents];

            m_ownerDevice.OnBroadcast += new BroadcastEventHandler(m_ownerDevice_OnBroadcast);
            m_ownerDevice.OnLatch += new RuntimeEventHandler(m_ownerDevice_OnLatch);
            m_ownerDevice.OnSync += new RuntimeEventHandler(m_ownerDevice_OnSync);
            m_ownerDevice.OnPreflightBroadcast += new BroadcastEventHandler(m_ownerDevice_OnPreflightBroadcast);
            m_ownerDevice.OnBatchPreflightEnd += new BatchPreflightEventHandler(m_ownerDevice_OnBatchPreflightEnd);

            (m_flowHandler.FlowNominalProperty as IProperty).OnSetProperty +=new SetPropertyEventHandler(FlowNominalProperty_OnSetProperty);
            (m_flowHandler.FlowNominalProperty as IProperty).OnSetRamp += new SetRampEventHandler(FlowNominalProperty_OnSetRamp);
            (m_flowHandler.FlowNominalProperty as IProperty).OnPreflightSetProperty += new SetPropertyEventHandler(FlowNominalProperty_OnPreflightSetProperty);
            (m_flowHandler.FlowNominalProperty as IProperty).OnPreflightSetRamp += new SetRampEventHandler(FlowNominalProperty_OnPreflightSetRamp);

            // OnPrefight... event handlers
            (m_flowHandler.FlowValueProperty as IProperty).Device.OnPreflightBegin += new PreflightEventHandler(Device_OnPreflightBegin);
            (m_flowHandler.FlowValueProperty as IProperty).Device.OnPreflightEnd += new PreflightEventHandler(Device_OnPreflightEnd);
            (m_flowHandler.FlowValueProperty as IProperty).Device.OnPreflightLatch += new PreflightEventHandler(Device_OnPreflightLatch);
            (m_flowHandler.FlowValueProperty as IProperty).Device.OnPreflightSync += new PreflightEventHandler(Device_OnPreflightSync);

            // The loop starts at 1, so component 0 never gets set/ramp handlers, because its value
            // is derived from the others. With no ComponentProperties, only the flow is tracked.
            if (m_flowHandler.ComponentProperties != null)
            {
                for (int i = 1; i < m_flowHandler.ComponentProperties.Length; i++)
                {
                    (m_flowHandler.ComponentProperties[i] as IProperty).OnSetProperty += new SetPropertyEventHandler(GradientProperties_OnSetProperty);
                    (m_flowHandler.ComponentProperties[i] as IProperty).OnSetRamp += new SetRampEventHandler(GradientProperties_OnSetRamp);
                    (m_flowHandler.ComponentProperties[i] as IProperty).OnPreflightSetProperty += new SetPropertyEventHandler(GradientProperties_OnPreflightSetProperty);
                    (m_flowHandler.ComponentProperties[i] as IProperty).OnPreflightSetRamp += new SetRampEventHandler(GradientProperties_OnPreflightSetRamp);

                }
            }
            // AutoReset false makes Elapsed fire once per enable. Enabled true starts the cycle
            // without waiting for Connect.
            m_updateTimer = new System.Timers.Timer();
            m_updateTimer.Elapsed += new ElapsedEventHandler(OnUpdateRamps);
            m_updateTimer.Interval = 100;
            m_updateTimer.AutoReset = false;
            m_updateTimer.Enabled = true;

            m_pendingFlowRamps = new Queue<RampSegment>();
            m_pendingGradientRamps = new Queue<RampSegment>();

        }


        #endregion

        #region Event Handlers

        /// <summary>
        /// Timer tick. If OnSync holds the mutex longer than 10 ms, the tick is skipped but the
        /// timer is re-armed, so values catch up on the next tick. Otherwise it recomputes the flow
        /// and each component from 1 upward. Each component call also recomputes component 0.
        /// </summary>
        private void OnUpdateRamps(object sender, ElapsedEventArgs e)
        {
            // wait up to 10 milliseconds for the mutex to get released
            if (!m_updateMutex.WaitOne(new TimeSpan(100000), false))    // 100,000 ticks = 10 ms
            {
                m_updateTimer.Enabled = true;
                return;
            }
            // Any exception from the update is swallowed so that the mutex is still released and
            // the timer keeps cycling.
            try
            {
                UpdateFlow();
                for (int i = 1; i < m_numberOfSolvents; i++)
                {
                    UpdateCompositionGradients(i);
                }
            }
            catch
            {
            }
            m_updateMutex.ReleaseMutex();
            m_updateTimer.Enabled = true;
        }

        /// <summary>
        /// Preflight handler for a flow ramp. It stores the ramp as this timestep's flow ramp, then
        /// checks its rate against the ramp-up or ramp-down limit and audits an error when the
        /// limit is exceeded. Nothing is checked when the args are not double-ramp args or no
        /// preflight data exists.
        /// </summary>
        private void FlowNominalProperty_OnPreflightSetRamp(SetRampEventArgs args)
        {
            SetDoubleRampEventArgs ra = args as SetDoubleRampEventArgs;
            FlowHandlerPreflightData p = GetFlowHandlerPreflightData(args.RunContext.CustomData);
            if (p != null && ra != null)
            {
                RampSegment r = new RampSegment(ra);
                p.m_flowRamp = r;

                p.bFlowRampSetThisTimestep = true;
                p.retTimeThisTimestep = args.RetentionTime;
            }

            // Limits come first from a value set earlier in the same preflight (m_maxRampUpValue /
            // m_maxRampDownValue). Only in a ready check does the code fall back to the live limit
            // property's value.
            if (p != null && ra != null)
            {
                if (ra.StartValue != null && ra.EndValue != null &&
                    ra.Duration != null)
                {
                    // Ramps of at least 0.001 min are checked by slope. Shorter ones are treated
                    // as steps, where any real change against a non-zero limit counts as exceeding
                    // it.
                    if (args.Duration.Minutes >= 0.001)   // take MaxRamp values into account when a ramp is established
                    {
                        // Slope is in flow units per minute. Example: 1.0 to 2.0 over 0.5 min
                        // gives 2.0; with a ramp-up limit of 1.5 an error is audited, while with a
                        // limit of 0 nothing is checked.
                        double slope = (double)(ra.EndValue - ra.StartValue) / args.Duration.Minutes;
                        if (slope < 0)
                        {
                            double? maxVal = p.m_maxRampDownValue;  // could have been set at preflight time
                            if (maxVal == null && args.RunContext.IsReadyCheck && m_maxRampDownProp != null)
                            {
                                maxVal = m_maxRampDownProp.Value;
                            }
                            if (maxVal != null)
                            {
                                // The slope is negative here, so its magnitude -slope is compared
                                // against the positive ramp-down limit.
                                if (maxVal != 0 && m_maxRampDownProp != null && maxVal < -slope)
                                {
                                    string units = m_maxRampDownProp.DataType.Unit;
                                    string msg = String.Format(RampHandlerResources.PF_Error_MaxRampExceeded,
                                        ra.RetentionTime.Minutes,
                                        ra.RetentionTime.Minutes + ra.Duration.Minutes,
                                        -slope, units,
                                        maxVal, units);
                                    (m_flowHandler.FlowValueProperty as IProperty).Device.AuditMessage(AuditLevel.AuditError, msg);
                                }
                            }
                        }
                        else if (slope > 0)
                        {
                            double? maxVal = p.m_maxRampUpValue;
                            if (maxVal == null && args.RunContext.IsReadyCheck && m_maxRampUpProp != null)
                            {
                                maxVal = m_maxRampUpProp.Value;
                            }
                            if (maxVal != null)
                            {
                                if (maxVal != 0 && m_maxRampUpProp != null && maxVal < slope)
                                {
                                    string units = m_maxRampUpProp.DataType.Unit;
                                    string msg = String.Format(RampHandlerResources.PF_Error_MaxRampExceeded,
                                        ra.RetentionTime.Minutes,
                                        ra.RetentionTime.Minutes + ra.Duration.Minutes,
                                        slope, units,
                                        maxVal, units);
                                    (m_flowHandler.FlowValueProperty as IProperty).Device.AuditMessage(AuditLevel.AuditError, msg);
                                }
                            }
                        }
                    }
                    else if (args.Duration.Minutes >= 0) // think of this as a step in the flow
                    {
                        // A step up of more than 1e-05 is reported whenever a non-zero ramp-up
                        // limit is known; the size of the step does not matter.
                        if (ra.EndValue - ra.StartValue > 1e-05)
                        {
                            double? maxVal = p.m_maxRampUpValue;
                            if (maxVal == null && args.RunContext.IsReadyCheck && m_maxRampUpProp != null)
                            {
                                maxVal = m_maxRampUpProp.Value;
                            }
                            if (maxVal != null)
                            {
                                if (maxVal != 0 && m_maxRampUpProp != null)
                                {
                                    string units = m_maxRampUpProp.DataType.Unit;
                                    string msg = String.Format(RampHandlerResources.PF_Error_MaxRampExceeded_Step,
                                        ra.RetentionTime.Minutes,
                                        maxVal.Value, units);
                                    (m_flowHandler.FlowValueProperty as IProperty).Device.AuditMessage(AuditLevel.AuditError, msg);
                                }
                            }

                        }
                        // A step down of more than 1e-05 is checked in the same way against the
                        // ramp-down limit. At most one of the two step tests can match for a given
                        // ramp.
                        if (args.Duration.Minutes >= 0) // think of this as a step in the flow
                        {
                            if (ra.EndValue - ra.StartValue < -1e-05)
                            {
                                double? maxVal = p.m_maxRampDownValue;
                                if (maxVal == null && args.RunContext.IsReadyCheck && m_maxRampDownProp != null)
                                {
                                    maxVal = m_maxRampDownProp.Value;
                                }
                                if (maxVal != null)
                                {
                                    if (maxVal != 0 && m_maxRampDownProp != null)
                                    {
                                        string units = m_maxRampDownProp.DataType.Unit;
                                        string msg = String.Format(RampHandlerResources.PF_Error_MaxRampExceeded_Step,
                                            ra.RetentionTime.Minutes,
                                            maxVal.Value, units);
                                        (m_flowHandler.FlowValueProperty as IProperty).Device.AuditMessage(AuditLevel.AuditError, msg);
                                    }
                                }

                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// A plain set of the nominal flow during preflight is recorded as this timestep's flow
        /// ramp (a segment built from the property args) and marks the timestep as having a flow
        /// change.
        /// </summary>
        private void FlowNominalProperty_OnPreflightSetProperty(SetPropertyEventArgs args)
        {
            FlowHandlerPreflightData p = GetFlowHandlerPreflightData(args.RunContext.CustomData);
            SetDoublePropertyEventArgs pa = args as SetDoublePropertyEventArgs;
            if (p != null && pa != null)
            {
                RampSegment r = new RampSegment(pa);
                p.m_flowRamp = r;

                p.bFlowRampSetThisTimestep = true;
                p.retTimeThisTimestep = args.RetentionTime;
            }
        }

        /// <summary>
        /// Runtime flow changes are only queued here. They take effect in OnSync, unless OnLatch
        /// clears them first.
        /// </summary>
        private void FlowNominalProperty_OnSetRamp(SetRampEventArgs args)
        {
            RampSegment r = new RampSegment(args as SetDoubleRampEventArgs);
            m_pendingFlowRamps.Enqueue(r);
        }

        private void FlowNominalProperty_OnSetProperty(SetPropertyEventArgs args)
        {
            RampSegment r = new RampSegment(args as SetDoublePropertyEventArgs);
            m_pendingFlowRamps.Enqueue(r);
        }

        /// <summary>
        /// Gradient (component) changes during preflight go through
        /// PreflightUpdateGradientSegments, whether they arrive as ramps or plain sets.
        /// </summary>
        private void GradientProperties_OnPreflightSetRamp(SetRampEventArgs args)
        {
            RampSegment r = new RampSegment(args as SetDoubleRampEventArgs);
            PreflightUpdateGradientSegments(r, args.RunContext);
        }

        private void GradientProperties_OnPreflightSetProperty(SetPropertyEventArgs args)
        {
            RampSegment r = new RampSegment(args as SetDoublePropertyEventArgs);
            PreflightUpdateGradientSegments(r, args.RunContext);
        }


        /// <summary>
        /// Stores a component's preflight segment under its ComponentProperties index. Properties
        /// that are unknown or out of range, and data blocks whose m_gradientRamps array is too
        /// short, are ignored.
        /// </summary>
        private void PreflightUpdateGradientSegments(RampSegment newSeg, IRunContext rc)
        {
            int? idx = GetGradientIdxFromProp(newSeg.Property);
            if (idx != null && idx >= 0 && idx < m_flowHandler.ComponentProperties.Length)
            {
                FlowHandlerPreflightData p = GetFlowHandlerPreflightData(rc.CustomData);
                if (p != null)
                {
                    if (p.m_gradientRamps != null && p.m_gradientRamps.Length > idx)
                    {
                        p.m_gradientRamps[(int)idx] = newSeg;

                        // Only the first solvent set of the run is recorded.
                        // PreflightCheckComponentInitialized reports this time for components that
                        // were never set.
                        if (p.firstSolventStepTime == null) // get the first instance of setting a solvent value
                        {
                            p.firstSolventStepTime = rc.ProgramTime;
                        }

                        // Unlike the flow handlers, the timestep time here is taken from the run
                        // context's ProgramTime rather than the event's RetentionTime.
                        p.bFlowRampSetThisTimestep = true;
                        p.bAtLeastOneSolventSetAtThisTimeStep = true;
                        p.retTimeThisTimestep = rc.ProgramTime;

                    }
                }
            }
        }

        /// <summary>
        /// Runtime component changes are queued, like flow changes, until OnSync.
        /// </summary>
        private void GradientProperties_OnSetProperty(SetPropertyEventArgs args)
        {
            RampSegment r = new RampSegment(args as SetDoublePropertyEventArgs);
            m_pendingGradientRamps.Enqueue(r);
        }

        private void GradientProperties_OnSetRamp(SetRampEventArgs args)
        {
            RampSegment r = new RampSegment(args as SetDoubleRampEventArgs);
            m_pendingGradientRamps.Enqueue(r);
        }


        /// <summary>
        /// Finds a property's position in ComponentProperties by reference equality. Returns null
        /// when there are no components or no match; index 0 can also be returned.
        /// </summary>
        private int? GetGradientIdxFromProp(IProperty prop)
        {
            if (m_flowHandler.ComponentProperties != null)
            {
                for (int i = 0; i < m_flowHandler.ComponentProperties.Length; i++)
                {
                    if (prop == m_flowHandler.ComponentProperties[i])
                    {
                        return i;
                    }
                }
                return null;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Records the curve number set at this preflight timestep. A ramp form takes its end value
        /// converted to int; a missing end value or missing preflight data leaves the record
        /// unchanged.
        /// </summary>
        private void m_curveProperty_OnPreflightSetRamp(SetRampEventArgs args)
        {
            if (args != null && args.RunContext != null)
            {
                FlowHandlerPreflightData p = GetFlowHandlerPreflightData(args.RunContext.CustomData);
                SetDoubleRampEventArgs v = args as SetDoubleRampEventArgs;
                if (v != null)
                {
                    if (v.EndValue != null && p != null)
                    {
                        p.nCurveSetAtThisTimeStep = Convert.ToInt32(v.EndValue.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Same as the ramp form, but for a plain integer set of the curve property.
        /// </summary>
        private void m_curveProperty_OnPreflightSetProperty(SetPropertyEventArgs args)
        {
            if (args != null && args.RunContext!=null)
            {
                FlowHandlerPreflightData p = GetFlowHandlerPreflightData(args.RunContext.CustomData);
                SetIntPropertyEventArgs v = args as SetIntPropertyEventArgs;
                if (v != null)
                {
                    if (v.NewValue != null && p != null)
                    {
                        p.nCurveSetAtThisTimeStep = v.NewValue;
                    }
                }
            }
        }

        private void Device_OnPreflightBegin(PreflightEventArgs args)
        {
        }

        /// <summary>
        /// The ramp consistency check runs here only for a manual ready check;
        /// Device_OnPreflightSync runs it in every case. Consumption is updated with bEnd true,
        /// which enables the gap fill for runs whose flow integral is still zero.
        /// </summary>
        private void Device_OnPreflightEnd(PreflightEventArgs args)
        {

            if (args.RunContext.IsReadyCheck && args.RunContext.IsManual)
            {
                PreflightCheckRampConsistency(args);
            }

            PreflightCheckComponentInitialized(args);
            PreflightUpdateEluentConsumption(args,true);
            PreflightUpdateInjectPhaseEluentConsumption(args);
           
        }

        /// <summary>
        /// Resets the per-timestep flags so that the following sync sees only changes made in this
        /// timestep.
        /// </summary>
        private void Device_OnPreflightLatch(PreflightEventArgs args)
        {
            FlowHandlerPreflightData p = GetFlowHandlerPreflightData(args.RunContext.CustomData);
            if (p != null)
            {
                p.bFlowRampSetThisTimestep = false;
                p.bAtLeastOneSolventSetAtThisTimeStep = false;
            }
        }

        /// <summary>
        /// Per-timestep preflight work. The order matters: the consistency check may create the
        /// FlowHandlerRunContext that the later steps read from.
        /// </summary>
        private void Device_OnPreflightSync(PreflightEventArgs args)
        {
            PreflightCheckRampConsistency(args);
            PreflightCheckComponentInitialized(args);
            PreflightUpdateEluentConsumption(args,false);
            PreflightUpdateInjectPhaseEluentConsumption(args);

        }

        /// <summary>
        /// Remembers the program time of an inject broadcast.
        /// PreflightUpdateInjectPhaseEluentConsumption uses it to add the inject-phase volume once.
        /// </summary>
        private void m_ownerDevice_OnPreflightBroadcast(BroadcastEventArgs args)
        {
            if ((args.Broadcast == Broadcast.BroadcastInject) || (args.Broadcast == Broadcast.BroadcastInject2))
            {
                FlowHandlerPreflightData p = GetFlowHandlerPreflightData(args.RunContext.CustomData);
                if (p != null)
                {
                    p.m_injectTime = args.RunContext.ProgramTime;
                }

            }
        }

        /// <summary>
        /// Sums eluent use over every batch entry's preflight data, audits one line per component
        /// with a positive total, and publishes volume and rate arrays. Percentages and flow used
        /// for the rate start from live property values and are replaced by each entry's ramp end
        /// values, so the last entry with data decides them.
        /// </summary>
        private void m_ownerDevice_OnBatchPreflightEnd(BatchPreflightEventArgs args)
        {
            // go through the entire batch, compute eluent consumption in x,y,z components
            // report x, y, z usage in cm^3 and cm^3/hr

            double[] eluentConsumption = new double[m_numberOfSolvents];
            double[] percentage = new double[m_numberOfSolvents];
            double flow;
            flow = (m_flowHandler.FlowNominalProperty.Value != null) ? (double)m_flowHandler.FlowNominalProperty.Value : 0;

            // calc the gradient percentages at the beginning of the run
            percentage[0] = 100;
            // Initial composition from the live properties, with missing values counted as 0.
            // Example with three solvents: B = 30 and C = 20 give A = 100 − 30 − 20 = 50.
            for (int i = m_numberOfSolvents - 1; i > 0; i--)
            {
                percentage[i] = (m_flowHandler.ComponentProperties[i] != null) ?
                    ((m_flowHandler.ComponentProperties[i].Value != null) ? (double)m_flowHandler.ComponentProperties[i].Value : 0) : 0;
                percentage[0] -= percentage[i];
            }
           
            foreach (IBatchEntryPreflight be in args.BatchPreflight.Entries)
            {
                // compute eluent consumption for this run context

                if (be != null)
                {
                    if (be.RunContext != null)
                    {
                        if (be.RunContext.CustomData != null)
                        {
                            FlowHandlerPreflightData p = GetFlowHandlerPreflightData(be.RunContext.CustomData);
                            if (p != null)
                            {
                                percentage[0] = 100;
                                // Consumption is summed for every index, including 0, but only
                                // positive entries are added. Percentages are taken only for
                                // components 1 and up, with component 0 recomputed as the
                                // remainder.
                                for (int i = m_numberOfSolvents - 1; i >= 0; i--)
                                {
                                    if (p.eluentConsumption[i] > 0)
                                    {
                                        eluentConsumption[i] += p.eluentConsumption[i];
                                    }
                                    if (p.m_gradientRamps[i] != null && i > 0)
                                    {
                                        percentage[i] = p.m_gradientRamps[i].EndValue;
                                        percentage[0] -= p.m_gradientRamps[i].EndValue;
                                    }
                                }
                                if (p.m_flowRamp != null)
                                    flow = p.m_flowRamp.EndValue;

                            }
                        }
                    }
                }
            }

            // now, convert cm^3 to cm^3/hour
            double[] cm3_per_hour = new double[m_numberOfSolvents];
            double[] cm3_per_min = new double[m_numberOfSolvents];
            // eluentConsumption[0] holds the whole flow volume, so component 0's share is that
            // total minus the other components. Example: total 10, B 3, C 2 gives A 5. Components
            // whose result is not positive get no message and keep 0 in both arrays.
            for (int i = 0; i < m_numberOfSolvents; i++)
            {
                double x;
                if (i == 0)
                {
                    x = eluentConsumption[i];
                    for (int j = 1; j < m_numberOfSolvents; j++)
                    {
                        x = x - eluentConsumption[j];
                    }
                }
                else
                {
                    x = (double)eluentConsumption[i];
                }

                if (x > 0)
                {
                    // this will be set according to the flow rate (m_flowHandler.FlowNominalProperty)
                    string label = string.Empty;

                    // this will be set according to the flow rate (m_flowHandler.FlowNominalProperty)
                    string rate_unit = string.Empty;

                    // scale factor for the consumed eluent volume
                    double frac_Sec_in_Hour_for_intgal = 1;

                    // scale factor for the flow value
                    double frac_Sec_in_Hour_for_flow = 1;

                    // Picks the display labels and two scale factors from the nominal flow unit.
                    // An unrecognised unit suppresses the audit message but still fills the arrays
                    // with both factors left at 1.
                    UnitConversion uc = new UnitConversion();
                    UnitConversion.PhysUnitEnum u = uc.PhysUnitFindName(m_flowHandler.FlowNominalProperty.DataType.Unit);
                    bool setEluentConsumption = true;
                    switch (u)
                    {
                        case UnitConversion.PhysUnitEnum.PhysUnit_MilliLiterPerHour:
                            // Falls through.
                        case UnitConversion.PhysUnitEnum.PhysUnit_MilliLiterAltPerHour:
                                label = uc.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnit_MilliLiter);
                                rate_unit = uc.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnit_MilliLiterPerHour);

                                    frac_Sec_in_Hour_for_intgal = 1.0 / 60.0;
                                    frac_Sec_in_Hour_for_flow = 1.0;
                                break;

                        case UnitConversion.PhysUnitEnum.PhysUnit_MilliLiterPerMin:
                            // Falls through.
                        case UnitConversion.PhysUnitEnum.PhysUnit_MilliLiterAltPerMin:
                                label = uc.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnit_MilliLiter);
                                rate_unit = uc.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnit_MilliLiterPerHour);

                                    // Example for mL/min: flow 0.5 at 40 % gives 0.5 × 40 / 100 ×
                                    // 60 = 12, reported as a per-hour rate. The volume factor is
                                    // 1.
                                    frac_Sec_in_Hour_for_intgal = 60.0 / 60.0;
                                    frac_Sec_in_Hour_for_flow = 60.0 / 1.0;
                                break;

                        case UnitConversion.PhysUnitEnum.PhysUnit_MicroLiterPerMin:
                            // Falls through.
                        case UnitConversion.PhysUnitEnum.PhysUnit_MicroLiterAltPerMin:
                                label = uc.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnit_MicroLiter);
                                rate_unit = uc.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnit_MilliLiterPerHour);

                                    frac_Sec_in_Hour_for_intgal = 1.0;
                                    // Example for µL/min: flow 500 at 40 % gives 500 × 0.4 × 0.06
                                    // = 12, reported in the mL/h rate unit.
                                    frac_Sec_in_Hour_for_flow = 60.0 / 1000.0;
                                break;

                        case UnitConversion.PhysUnitEnum.PhysUnit_MicroLiterPerSec:
                            // Falls through.
                        case UnitConversion.PhysUnitEnum.PhysUnit_MicroLiterAltPerSec:
                                label = uc.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnit_MicroLiter);
                                rate_unit = uc.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnit_MilliLiterPerHour);

                                    frac_Sec_in_Hour_for_intgal = 60.0;
                                    frac_Sec_in_Hour_for_flow = 60.0 * 60.0 / 1000.0;
                                break;

                        case UnitConversion.PhysUnitEnum.PhysUnit_NanoLiterPerMin:
                            // Falls through.
                        case UnitConversion.PhysUnitEnum.PhysUnit_NanoLiterAltPerMin:
                                label = uc.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnit_NanoLiter);
                                rate_unit = uc.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnit_NanoLiterPerMin);

                                    // Nanolitre-per-minute flows keep nanolitre units for both
                                    // volume and rate, so both factors are 1.
                                    frac_Sec_in_Hour_for_intgal = 1.0 / 1.0;
                                    frac_Sec_in_Hour_for_flow = 1.0 / 1.0;
                                break;

                        case UnitConversion.PhysUnitEnum.PhysUnit_NanoLiterPerSec:
                            // Falls through.
                        case UnitConversion.PhysUnitEnum.PhysUnit_NanoLiterAltPerSec:
                                label = uc.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnit_NanoLiter);
                                rate_unit = uc.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnit_NanoLiterPerMin);

                                    frac_Sec_in_Hour_for_intgal = 1*60.0/1.0;
                                    frac_Sec_in_Hour_for_flow = 1 * 60.0 / 1.0;
                                break;

                        default:
                                setEluentConsumption = false;
                                break;
                    }
                        // The same scaled numbers go into the arrays and into the audit message.
                        // EquateProperties[i] supplies the component's name for the message.
                        cm3_per_hour[i] = x * frac_Sec_in_Hour_for_intgal;
                        cm3_per_min[i] = (double)((double)percentage[i] * (double)flow / 100 * frac_Sec_in_Hour_for_flow);

                        if (setEluentConsumption)
                        {
                            // Format message to log: say something like this:
                            // "Eluent consumption for Pump, component A is 1.62 ml, 32.4 ml/hr..."
                            string errmsg = String.Format(RampHandlerResources.EluentConsumption_F,
                                    x * frac_Sec_in_Hour_for_intgal,
                                    label,
                                    m_flowHandler.EquateProperties[i].Value,
                                    (double)((double)percentage[i] * (double)flow / 100 * frac_Sec_in_Hour_for_flow),
                                    rate_unit);

                            m_ownerDevice.AuditMessage(AuditLevel.AuditNotification, errmsg);
                        }
                }
            } 

            // finally, export these numbers to the Hardware sheets

            if (OnBatchPreflightEluentConsumptionUpdate != null)
            {
                // Raised even when no component had positive consumption, with all-zero arrays in
                // that case.
                ConsumptionCalculationArgs newArgs = new ConsumptionCalculationArgs(args, cm3_per_hour, cm3_per_min);
                OnBatchPreflightEluentConsumptionUpdate(this, newArgs);
            }
        }

        #endregion

        #region Preflight Checks
        /// <summary>
        /// Checks, per timestep, that components sharing a solvent-selector group are not both
        /// above 0.001 % at once, both at the timestep and mid-ramp. It creates the
        /// FlowHandlerRunContext when custom data is still empty. Every exception, including the
        /// ones thrown here for foreign custom data, is swallowed, which just ends the check.
        /// </summary>
        private void PreflightCheckRampConsistency(PreflightEventArgs args)
        {
            try
            {
                if (args != null && args.RunContext != null)
                {
                    // Starts true only for a manual ready check. It is narrowed below to the case
                    // where exactly one component is not at its ready-check start value.
                    bool isFirstSolventPreflight = args.RunContext.IsReadyCheck && args.RunContext.IsManual;
                    
                    FlowHandlerPreflightData p = GetFlowHandlerPreflightData(args.RunContext.CustomData);
                    if (p == null) // initialize the data block if necessary 
                    {
                        if (args.RunContext.CustomData == null)
                        {
                            args.RunContext.CustomData = new FlowHandlerRunContext(m_numberOfSolvents);
                            p = GetFlowHandlerPreflightData(args.RunContext.CustomData);
                        }
                        else if (args.RunContext.CustomData is FlowHandlerRunContext)
                        {
                            throw new Exception("FlowHandlerPreflightData not initialized or deleted somehow");
                        }
                        else
                        {
                            throw new Exception("Custom Data must be instance of FlowHandlerPreflightData or derived class!");
                        }
                    }
                    if (p != null)
                    {
                        Trace.WriteLine(String.Format("PfCheckRampConsistency: Retention {0:f3} min", args.RunContext.ProgramTime.Minutes));

                            // also do the initialization step -- fill in any missing solvent ramps from the next init point

                            int componentsMustRamp = 0;
                            // In a ready check, components with no segment yet get one built from
                            // their property at the current program time. Components whose segment
                            // is not at the ready-check start value are counted, and the last such
                            // index is remembered as the ramping component.
                            if (args.RunContext.IsReadyCheck)
                            {
                                int totalNeedsCheck = 0;
                                for (int i = 1; i < m_numberOfSolvents; i++)
                                {
                                    if (p.m_gradientRamps[i] == null)
                                    {
                                        p.m_gradientRamps[i] = new RampSegment(
                                            m_flowHandler.ComponentProperties[i],
                                            args.RunContext.ProgramTime);
                                    }
                                    else
                                    {
                                        if (!p.m_gradientRamps[i].IsReadyCheckStartValue)
                                        {
                                            componentsMustRamp = i;
                                            totalNeedsCheck++;
                                        }
                                    }
                                }
                                // Example: if B is already at its start value and only C must
                                // ramp, totalNeedsCheck is 1, so mix errors that only hold because
                                // of this first solvent setup are suppressed.
                                isFirstSolventPreflight &= (totalNeedsCheck == 1);
                            }

                            for (int i = 0; i < m_numberOfSolvents; i++)
                            {
                                // get ramp values at the beginning of the ramp
                                // and at middle of the ramp - and compare 
                                // the different components for inconsistent values

                                double? startValue = null;
                                double? midValue = null;
                                RetentionTime midTime = null;

                                // Components 1 and up take their start and mid values from their
                                // own segments. Component 0 uses PercentAAt over the next ramp
                                // step, and is skipped when that step's duration is unknown.
                                if (p.retTimeThisTimestep != null)
                                {
                                    if (i > 0)
                                    {
                                        startValue = (p.m_gradientRamps[i] == null) ? null :
                                            (double?)p.m_gradientRamps[i].ValueAt(p.retTimeThisTimestep);
                                        // The midpoint is the segment start plus half its duration
                                        // in minutes. Example: start 2 min with duration 4 gives a
                                        // check at 4 min. Zero-length segments get no mid value.
                                        midTime = (p.m_gradientRamps[i] == null) ? null :
                                            new RetentionTime((double)(p.m_gradientRamps[i].StartTime.Minutes
                                            + p.m_gradientRamps[i].Duration / 2.0));
                                        midValue = (p.m_gradientRamps[i] == null || p.m_gradientRamps[i].Duration <= 0) ? null :
                                            (double?)p.m_gradientRamps[i].ValueAt(midTime);
                                    }
                                    else
                                    {
                                        if (p.DurationNextRampStep != null)
                                        {
                                            startValue = p.PercentAAt(p.retTimeThisTimestep);
                                            midTime = new RetentionTime(p.retTimeThisTimestep.Minutes + (double)p.DurationNextRampStep / 2.0);
                                            midValue = p.PercentAAt(midTime);
                                        }
                                    }
                                }
                                if (startValue != null)
                                {
                                    for (int j = i + 1; j < m_numberOfSolvents; j++)
                                    {
                                        // Only pairs with equal mask entries are compared, and
                                        // only when both indices fall inside the mask. A null mask
                                        // disables the check entirely.
                                        if (m_SolventSelectorMask != null &&
                                            (i < m_SolventSelectorMask.Length && j < m_SolventSelectorMask.Length
                                            && m_SolventSelectorMask[i] == m_SolventSelectorMask[j] &&
                                            p.m_gradientRamps[j] != null &&
                                            p.retTimeThisTimestep != null))
                                        {
                                            bool beginError = false;
                                            double? compareValue = p.m_gradientRamps[j].ValueAt(p.retTimeThisTimestep);
                                            if (compareValue != null)
                                            {
                                                // Once the component-initialisation error has been
                                                // issued for this run, no mix errors are reported.
                                                if (!p.bErrorIssuedSolventInit)
                                                {
                                                    if (startValue > 0.001 &&
                                                        compareValue > 0.001)
                                                    {

                                                        // don't report solvent selector mixes for the ReadyCheck pass - it is assumed that the ramping solvent is
                                                        // correct at that point.
                                                        if (!isFirstSolventPreflight || ((i == componentsMustRamp && (double)startValue < 99.999) ||
                                                            (j == componentsMustRamp && (double)compareValue < 99.999)))
                                                        {
                                                            // During the suppressed ready check pass, a mix
                                                            // error is still reported when the ramping component
                                                            // itself is below 99.999 %, meaning it is not yet a
                                                            // pure solvent.
                                                            string msg = String.Format(RampHandlerResources.PF_Error_SolventSelectorMixError_F,
                                                                m_flowHandler.EquateProperties[i].Value,
                                                                m_flowHandler.EquateProperties[j].Value,
                                                                startValue, compareValue,
                                                                p.retTimeThisTimestep.HundredthSeconds != _INVALID_HEX ?
                                                                    p.retTimeThisTimestep.Minutes : 0);
                                                            (m_flowHandler.FlowValueProperty as IProperty).Device.AuditMessage(AuditLevel.AuditError, msg);
                                                            beginError = true;
                                                        }
                                                    }

                                                    // The mid-ramp check only applies while j's segment
                                                    // is an active ramp at the midpoint, and is skipped
                                                    // for a pair that already produced a start-of-step
                                                    // error.
                                                    if (midValue != null && p.m_gradientRamps[j].IsActiveRampAt(midTime))
                                                    {
                                                        double? comparisonValue = p.m_gradientRamps[j].ValueAt(midTime);
                                                        if (comparisonValue != null)
                                                        {
                                                            if (!p.bErrorIssuedSolventInit)
                                                            {
                                                                if (midValue > 0.001
                                                                    && comparisonValue > 0.001 && !beginError)
                                                                {
                                                                    // The reported time span comes from component i's
                                                                    // segment, or from j's when i is 0, because
                                                                    // component 0 is compared through PercentAAt rather
                                                                    // than through its own segment.
                                                                    string msg = String.Format(RampHandlerResources.PF_Error_SolventSelectorMixErrorMidRamp_F,
                                                                        m_flowHandler.EquateProperties[i].Value,
                                                                        m_flowHandler.EquateProperties[j].Value,
                                                                        p.m_gradientRamps[(i == 0 ? j : i)].StartTime.Minutes,
                                                                        p.m_gradientRamps[(i == 0 ? j : i)].StartTime.Minutes
                                                                    + p.m_gradientRamps[(i == 0 ? j : i)].Duration);
                                                                    (m_flowHandler.FlowValueProperty as IProperty).Device.AuditMessage(AuditLevel.AuditError, msg);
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
                    } // outer try/catch this time - lets no exceptions pass!
                }
                catch (Exception)
                {
                }
        }

        /// <summary>
        /// Adds this timestep's eluent volume when a flow or solvent change happened. Flow and
        /// percentages are treated as linear over the next ramp step. Flow uses the trapezoid rule;
        /// for example, 1 to 2 per minute over 3 min gives 0.5 × 3 × 3 = 4.5.
        /// </summary>
        private void PreflightUpdateEluentConsumption(PreflightEventArgs args, bool bEnd)
        {
            FlowHandlerPreflightData p = GetFlowHandlerPreflightData(args.RunContext.CustomData);
            if (p != null && p.bFlowRampSetThisTimestep)
            {
                if (p.DurationNextRampStep != null && p.retTimeThisTimestep != null)
                {
                    RetentionTime t0 = p.retTimeThisTimestep;
                    RetentionTime t1 = new RetentionTime(p.retTimeThisTimestep.Minutes + (double)p.DurationNextRampStep);
                    double v0 = p.m_flowRamp.ValueAt(t0);
                    double v1 = p.m_flowRamp.ValueAt(t1);

                    // flow eluent is in units of volume i.e. milliliters 

                    p.eluentConsumption[0] += 0.5*(v0+v1) * (double)p.DurationNextRampStep;
                    for (int i = 1; i < p.m_gradientRamps.Length; i++)
                    {
                        double p0 = p.m_gradientRamps[i].ValueAt(t0);
                        double p1 = p.m_gradientRamps[i].ValueAt(t1);
                        // This is the exact integral of linear flow times linear percent, divided
                        // by 100. Example: constant flow 1 and 50 % over 2 min gives (100 + 100 +
                        // 50 + 50) × 2 / 600 = 1.0, half of the 2 units of flow.
                        p.eluentConsumption[i] += ((2 * v0 * p0 + 2 * v1 * p1 + v1 * p0 + v0 * p1)
                            *(double)p.DurationNextRampStep/600.0);
                    }
                    // Returning here skips the gap fill below once a timestep has been integrated.
                    return;
                }
            }
            // there might be a gap in the flow ramp preflight events, so catch this here and correct it
            if (bEnd && p != null && p.eluentConsumption[0] == 0 && p.m_flowRamp != null)
            {
                // Gap fill at preflight end when nothing was integrated: constant flow from the
                // last timestep to the end time. Example: flow 1 from 0 to 10 min gives 10; a
                // component at 30 % gets 3.
                RetentionTime t0 = p.retTimeThisTimestep;
                RetentionTime t1 = args.RunContext.ProgramTime;
                double v0 = p.m_flowRamp.ValueAt(t0);
                p.eluentConsumption[0] = v0 * (t1.Minutes - t0.Minutes);
                for (int i = 1; i < p.m_gradientRamps.Length; i++)
                {
                    if (p.m_gradientRamps[i] != null)
                    {
                        double p0 = p.m_gradientRamps[i].ValueAt(t0);
                        p.eluentConsumption[i] = p.eluentConsumption[0] * p0 / 100;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a one-off inject-phase volume when the inject time falls inside the next ramp step,
        /// using a 0.0002 min tolerance at the start. The flow value at t0 is added to the total,
        /// and that value times each component's percent / 100 is added to the components.
        /// m_bInjectEluentAdded limits this to once per run context.
        /// </summary>
        private void PreflightUpdateInjectPhaseEluentConsumption(PreflightEventArgs args)
        {
            // when inject time is crossed, we need to add the time x flow
            // dispursed into the injectPhase

            FlowHandlerPreflightData p = GetFlowHandlerPreflightData(args.RunContext.CustomData);
            if (p != null)
            {
                if (p.DurationNextRampStep != null && p.retTimeThisTimestep != null && p.m_injectTime != null)
                {
                    if (p.m_bInjectEluentAdded == false)
                    {
                        RetentionTime t0 = p.retTimeThisTimestep;
                        RetentionTime t1 = new RetentionTime(p.retTimeThisTimestep.Minutes + (double)p.DurationNextRampStep);
                        double v0 = p.m_flowRamp.ValueAt(t0);

                        if (t0.Minutes - 0.0002 <= p.m_injectTime.Minutes
                            && t1.Minutes > p.m_injectTime.Minutes)
                        {
                            p.eluentConsumption[0] += v0;
                            for (int i = 1; i < p.m_gradientRamps.Length; i++)
                            {
                                double p0 = p.m_gradientRamps[i].ValueAt(t0);
                                p.eluentConsumption[i] += v0 * p0 / 100;
                            }
                            p.m_bInjectEluentAdded = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Outside manual runs, once any solvent has been set, every component from 1 upward that
        /// was never set explicitly gets an audited error. The flag stored afterwards blocks this
        /// check and the mix checks for later timesteps of the run.
        /// </summary>
        private void PreflightCheckComponentInitialized(PreflightEventArgs args)
        {
            FlowHandlerPreflightData p = GetFlowHandlerPreflightData(args.RunContext.CustomData);
            bool setError = false;
            if (p != null && !p.bErrorIssuedSolventInit && !args.RunContext.IsManual)
            {
                for (int i = 1; i < m_numberOfSolvents; i++)
                {
                    if (p != null)
                    {
                        if (p.firstSolventStepTime != null && p.AtLeastOneSolventSet && !p.SolventSet(i))
                        {
                            string msg = String.Format(RampHandlerResources.PF_Error_SolventNotSetExplicitly,
                                m_flowHandler.ComponentProperties[i].Owner.Name,
                                p.firstSolventStepTime.Minutes);
                            (m_flowHandler.FlowNominalProperty as IProperty).Device.AuditMessage(AuditLevel.AuditError, msg);
                            setError = true;
                        }
                    }
                }
                p.bErrorIssuedSolventInit = setError;
            }
        }

        #endregion

        #region Message Handling
        /// <summary>
        /// Drops queued runtime changes that OnSync has not applied yet.
        /// </summary>
        private void m_ownerDevice_OnLatch(RuntimeEventArgs args)
        {
            // we just clear ramps here
            m_pendingFlowRamps.Clear();
            m_pendingGradientRamps.Clear();
        }

        /// <summary>
        /// Applies queued changes at a sync point. The wait has no timeout because the ramps must
        /// not be replaced during a timer update. Flow entries only become current when they target
        /// FlowNominalProperty; values are recomputed after each dequeue.
        /// </summary>
        private void m_ownerDevice_OnSync(RuntimeEventArgs args)
        {
           // wait for the updater to finish if it should be done
           m_updateMutex.WaitOne();

            try
            {
                while (m_pendingFlowRamps.Count > 0)
                {
                    RampSegment r = m_pendingFlowRamps.Dequeue();
                    if (r.Property == m_flowHandler.FlowNominalProperty)
                    {
                        m_currentFlowRamp = r;
                        m_currentFlowRamp.StartRamp();
                    }
                    UpdateFlow();
                }
                while (m_pendingGradientRamps.Count > 0)
                {
                    RampSegment r = m_pendingGradientRamps.Dequeue();

                    int? idx = GetGradientIdxFromProp(r.Property);
                    if (idx != null)
                    {
                        // The new segment is stored before IsocraticRun is read, so the decision
                        // already includes it.
                        m_currentGradientRamp[(int)idx] = r;

                        // give the ramp segment a ref to the curve flag
                        // ...so that isocratic shift uses the right algorithm
                        m_currentGradientRamp[(int)idx].Curve = CurrentCurve;
                        if (IsocraticRun)
                        {
                              CorrectIsoRuns((int)idx);
                        }
                        m_currentGradientRamp[(int)idx].StartRamp();
                    }
                    UpdateCompositionGradients((int)idx);
                }
            }
            catch
            {
                // something is really wrong here
            }
            m_updateMutex.ReleaseMutex();
        }

        /// <summary>
        /// True when every component from 1 upward has no ramp or a zero-duration constant one,
        /// meaning no gradient is running.
        /// </summary>
        private bool IsocraticRun
        {
            get
            {
                bool isocratic = true;
                for (int i = 1; i < m_numberOfSolvents; i++)
                {
                    isocratic &= (m_currentGradientRamp[i] == null ||
                        m_currentGradientRamp[i].Duration == 0 &&
                        m_currentGradientRamp[i].IsConstant);
                }
                return isocratic;
            }
        }
        /// <summary>
        /// After a new set in an isocratic run, lowers other components from index 1 upward until
        /// the total is at most 100. Example: B set to 70 with C 50 and D 10 gives a total of 130;
        /// B is skipped and C is reduced to 20. If C were 10 and D 40, C would go to 0 and D to 20.
        /// </summary>
        private void CorrectIsoRuns(int idx)
        {
            if (!IsocraticRun)
                return;

            double totalGradient = 0;
            for (int k = 1; k < m_numberOfSolvents; k++)
            {
                if (m_currentGradientRamp[k] != null)
                {
                    // Totals use StartValue while the clipping below changes EndValue. These are
                    // the same for the constant segments an isocratic run requires.
                    totalGradient += m_currentGradientRamp[k].StartValue;
                }
            }


            // the other solvents are reduced, starting with the lowest numbered one,
            // until the total gradient is <=100%

            int i = 1;
            while (totalGradient > 100 && i < m_numberOfSolvents)
            {
                // skip the solvent that was just set
                if (i == idx || m_currentGradientRamp[i] == null)
                {
                    i++;
                    continue;
                }
                
                // see if we need to clip the solvent down to zero
                if (m_currentGradientRamp[i].EndValue < totalGradient - 100)
                {
                    totalGradient = totalGradient -  m_currentGradientRamp[i].EndValue;
                    m_currentGradientRamp[i].EndValue = 0;
                }
                else
                {
                    
                    m_currentGradientRamp[i].EndValue -= totalGradient - 100;
                    totalGradient = 100;
                }
                i++;
            }
        }

        /// <summary>
        /// Hold start and inject freeze the flow and composition ramps; hold end and pause end
        /// resume them. Stop calls StopFlow on the flow ramp and holds the gradients. Because stop
        /// also sets m_onHold, a later hold end resumes everything.
        /// </summary>
        private void m_ownerDevice_OnBroadcast(BroadcastEventArgs args)
        {
            switch (args.Broadcast)
            {
                case Broadcast.BroadcastHoldStart:
                case Broadcast.BroadcastInject:
                    {
                        if (!m_onHold)
                        {
                            if (m_currentFlowRamp != null)
                            {
                                m_currentFlowRamp.Hold();
                            }
                            SwitchGradients(true); // true == hold
                        }
                        m_onHold = true;
                    }
                    break;
                case Broadcast.BroadcastHoldEnd:
                case Broadcast.BroadcastPauseEnd:
                    {
                        if (m_onHold)
                        {
                            if (m_currentFlowRamp != null)
                            {
                                m_currentFlowRamp.Continue();
                            }
                            SwitchGradients(false);
                        }
                        m_onHold = false;
                    }
                    break;
                case Broadcast.BroadcastStop:
                    if (!m_onHold)
                    {
                        if (m_currentFlowRamp != null)
                        {
                            m_currentFlowRamp.StopFlow();
                        }
                        SwitchGradients(true); // true ==hold
                    }
                    m_onHold = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Covers every index including 0, although only indices set in OnSync hold segments.
        /// </summary>
        private void SwitchGradients(bool hold)
        {
            for (int i = 0; i < m_numberOfSolvents; i++)
            {
                if (m_currentGradientRamp[i] != null)
                {
                    if (hold)
                        m_currentGradientRamp[i].Hold();
                    else
                        m_currentGradientRamp[i].Continue();
                }
            }
        }

        #endregion
        #region Writeable Properties

        public bool UpdateFlowNominal
        {
            get
            {
                return m_updateFlowNominal;
            }
            set
            {
                m_updateFlowNominal = value;
            }
        }

        public bool UpdateFlowActual
        {
            get
            {
                return m_updateFlowActual;
            }
            set
            {
                m_updateFlowActual = value;
            }
        }

        /// <summary>
        /// Turning composition updates on also turns on updates for component 0. Turning them off
        /// leaves that flag as it was.
        /// </summary>
        public bool UpdateSolventCompositions
        {
            get
            {
                return m_updateGradients;
            }
            set
            {
                m_updateGradients = value;
                if (m_updateGradients)
                {
                    // if we update gradients, then
                    // we will also update the gradient A property for display purposes
                    m_updateGradA = true;
                }
            }
        }

        public bool UpdateGradientA
        {
            get
            {
                return m_updateGradA;
            }
            set
            {
                m_updateGradA = value;
            }
        }
        /// <summary>
        /// Interval of the update timer in milliseconds. Returns 0 when no timer exists.
        /// </summary>
        public double TimeBetweenUpdates
        {
            get
            {
                if (m_updateTimer != null)
                    return m_updateTimer.Interval;
                else
                    return 0;
            }
            set
            {
                if (m_updateTimer != null)
                    m_updateTimer.Interval = value;
            }
        }


        /// <summary>
        /// The setter subscribes the new property's preflight set event, so a limit set earlier in
        /// the program reaches the ramp check.
        /// </summary>
        public IDoubleProperty MaxRampUpProperty
        {
            get
            {
                return m_maxRampUpProp;
            }

            set
            {
                m_maxRampUpProp = value;
                if (m_maxRampUpProp != null)
                {
                    m_maxRampUpProp.OnPreflightSetProperty += new SetPropertyEventHandler(m_maxRampUpProp_OnPreflightSetProperty);
                }
            }
        }

        public IDoubleProperty MaxRampDownProperty
        {
            get
            {
                return m_maxRampDownProp;
            }

            set
            {
                m_maxRampDownProp = value;
                if (m_maxRampDownProp != null)
                {
                    m_maxRampDownProp.OnPreflightSetProperty += new SetPropertyEventHandler(m_maxRampDownProp_OnPreflightSetProperty);
                }
            }
        }

        /// <summary>
        /// Accepts only an integer property whose type has minimum 0 and maximum 1. Any other value
        /// leaves the field null without an error.
        /// </summary>
        public IIntProperty MotorOnProperty
        {
            get
            {
                return m_motorOnProp;
            }

            set
            {
                m_motorOnProp = null;
                if (value != null)
                {
                    ITypeInt pt = (value as IProperty).ValueType as ITypeInt;
                    if (pt != null)
                    {
                        if (pt.Minimum == 0 && pt.Maximum==1)
                        {
                            m_motorOnProp = value;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The property must have the ramp syntax flag. Otherwise the field stays null and an
        /// exception is thrown. Accepted properties also feed the preflight curve record.
        /// </summary>
        public IIntProperty CurveProperty
        {
            get
            {
                return m_curveProperty;
            }

            set
            {
                m_curveProperty = null;

                if (value != null)
                {
                    if (value.IsRampSyntax)
                    {
                        m_curveProperty = value;
                        m_curveProperty.OnPreflightSetProperty+=
                            new SetPropertyEventHandler(m_curveProperty_OnPreflightSetProperty);
                        m_curveProperty.OnPreflightSetRamp+=
                            new SetRampEventHandler(m_curveProperty_OnPreflightSetRamp);
                    }
                    else
                    {
                        throw new Exception("Curve property must have ramp syntax flag");
                    }
                }
            }
        }

        /// <summary>
        /// Falls back to 5 when there is no curve property or its value is null.
        /// </summary>
        public int CurrentCurve
        {
            get
            {
                if (m_curveProperty != null)
                {
                    if (m_curveProperty.Value != null)
                        return (int)m_curveProperty.Value;
                }
                return 5;
            }
        }
        
        #endregion

        #region Events
        /// <summary>
        /// FlowValuesUpdated is raised from the timer thread as well as from OnSync.
        /// </summary>
        public event FlowUpdatedEventHandler FlowValuesUpdated;
        public event BatchPreflightEluentConsumptionUpdate OnBatchPreflightEluentConsumptionUpdate;

        #endregion


        /// <summary>
        /// Assigns a selector group ID to each component index. It needs at least one entry per
        /// solvent; null disables the solvent-selector mix checks.
        /// </summary>
        public int[] SolventSelectorMask
        {
            get
            {
                return m_SolventSelectorMask;
            }
            set
            {
                if (value != null)
                {
                    if (value.Length >= m_numberOfSolvents)
                    {
                        m_SolventSelectorMask = value;
                    }
                    else
                    {
                        throw new Exception("Solvent Selctor Mask: Fewer ID's than solvents specified");
                    }
                }
                else
                {
                    m_SolventSelectorMask = value;
                }
            }
        }

        #region Connection

        /// <summary>
        /// Enabling the timer restarts the periodic recomputation. Disconnect only stops it from
        /// being armed again.
        /// </summary>
        public void Connect()
        {
            m_updateTimer.Enabled = true;
        }
        public void Disconnect()
        {
            m_updateTimer.Enabled = false;
        }
        #endregion

        #region Value Updates
        /// <summary>
        /// The nominal flow follows the current ramp, or keeps its last value when there is none.
        /// The actual flow is 0 only when the motor property reads 0. The event fires only when
        /// either value changed.
        /// </summary>
        private void UpdateFlow()
        {
            double oldNominal = m_nominalFlow;
            double oldActual = m_actualFlow;

            m_nominalFlow = (m_currentFlowRamp != null)
                ? m_currentFlowRamp.CurrentValue : oldNominal;

            if (m_motorOnProp != null && m_motorOnProp.Value != null && (int)m_motorOnProp.Value == 0)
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
            if (FlowValuesUpdated != null)
            {
                if (oldNominal != m_nominalFlow || oldActual != m_actualFlow)
                {
                    FlowUpdatedEventArgs args = new
                        FlowUpdatedEventArgs(m_nominalFlow, m_actualFlow, m_percentage);
                    FlowValuesUpdated(this, args);
                }
            }
        }


        /// <summary>
        /// Recomputes one component from its ramp and then component 0 as the remainder. Example: B
        /// 30 and C 20 give A 50. The event fires only when the given component changed, not when
        /// only component 0 did.
        /// </summary>
        private void UpdateCompositionGradients(int gradientIdx)
        {
            double oldComp = m_percentage[gradientIdx];

            m_percentage[gradientIdx] = (m_currentGradientRamp[gradientIdx] != null)
                ? m_currentGradientRamp[gradientIdx].CurrentValue : oldComp;

            double a = 100;  // compute gradient A here
            for (int i = 1; i < m_numberOfSolvents; i++)
            {
                a -= m_percentage[i];
            }
            m_percentage[0] = a;

            if (m_updateGradients)
            {
                m_flowHandler.ComponentProperties[gradientIdx].Update(m_percentage[gradientIdx]);
            }
            if (m_updateGradA)
            {
                m_flowHandler.ComponentProperties[0].Update(m_percentage[0]);
            }
            if (FlowValuesUpdated != null && oldComp != m_percentage[gradientIdx])
            {
                FlowUpdatedEventArgs args = new
                    FlowUpdatedEventArgs(m_nominalFlow, m_actualFlow, m_percentage);
                FlowValuesUpdated(this, args);
            }

        }
        #endregion

        #region Flow Shutoff Properties
        /// <summary>
        /// Stores a limit set during preflight, so that later flow ramps in the same run are
        /// checked against it instead of the live property value.
        /// </summary>
        private void m_maxRampUpProp_OnPreflightSetProperty(SetPropertyEventArgs args)
        {
            // used by FlowNominalProperty handler to give reasonable value
            // when maxRampDown and maxRampUp are not changed in the same event with FlowNominal
            FlowHandlerPreflightData p = GetFlowHandlerPreflightData(args.RunContext.CustomData);
            SetDoublePropertyEventArgs d = args as SetDoublePropertyEventArgs;
            if (p != null)
            {
                p.m_maxRampUpValue = d.NewValue;
            }
        }
        private void m_maxRampDownProp_OnPreflightSetProperty(SetPropertyEventArgs args)
        {
            // used by FlowNominalProperty handler to give reasonable value
            // when maxRampDown and maxRampUp are not changed in the same event with FlowNominal
            FlowHandlerPreflightData p = GetFlowHandlerPreflightData(args.RunContext.CustomData);
            SetDoublePropertyEventArgs d = args as SetDoublePropertyEventArgs;
            if (p != null)
            {
                p.m_maxRampDownValue = d.NewValue;
            }
        }
        #endregion

        /// <summary>
        /// Returns this flow's preflight block, or null when the custom data is not a
        /// FlowHandlerRunContext. Callers treat null as "nothing to record or check".
        /// </summary>
        private FlowHandlerPreflightData GetFlowHandlerPreflightData(object blob)
        {
            FlowHandlerRunContext ctx = blob as FlowHandlerRunContext;
            if (ctx != null)
            {
                return ctx.FlowHandlerPreflightData(m_thisFlowIdx);
            }
            return null;
        }
    }
}
