/*
 * Simulates the flow and solvent-composition ramps of a pump with several pump blocks, and
 * estimates how much eluent a batch will use. At runtime, set-property and set-ramp events are
 * queued as RampSegment objects between latch and sync, and the sync handler makes them the
 * current ramps. A 100 ms one-shot timer, re-armed after each tick, then samples the current ramps
 * and pushes nominal flow, actual flow and percentages to the bound properties and listeners.
 * During preflight the same events go into per-run HPGFlowHandlerPreflightData instead, which is
 * reached through the run context's CustomData. There the handlers check ramp rates against the
 * max ramp up/down limits and integrate flow times composition into per-channel consumption. At
 * batch preflight end these per-entry totals are summed and converted to display units. They are
 * then reported as audit messages and through OnBatchPreflightEluentConsumptionUpdate.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Mivotor.Torrerix.Symbols;
using System.Threading;

namespace CmHelpers
{
    //-----------------------------------------------------------------------------
    /// <summary>
    /// Object to create a new HPGFlowRampHandler 
    /// </summary>
    public class HPGFlowRampHandler : IHPGFlowRampHandler, IEluentConsumptionCalculation
    {
        #region members and c'tor

        private const int _INVALID_HEX = unchecked((int)0x80000000);

        /// <summary>
        /// Pump block count sizes the percentage, current gradient ramp and selector arrays; index
        /// 0 is the derived solvent A, indices 1 and up are gradient components.
        /// </summary>
        private int m_numberOfPumpBlocks;
        private int m_numberOfSolventsPerBlock;

        /// <summary>
        /// Number of solvent channels in use; a value of 1 switches preflight and the update loop
        /// to single-solvent behaviour, and it also sizes the consumption arrays at batch end.
        /// </summary>
        private int m_numberOfUsedSolvents;

        private IFlowHandler m_flowHandler;

        private IDevice m_ownerDevice;

        /// <summary>
        /// Output switches: the update methods write to the flow and composition properties only
        /// when the matching flag is true, and all start out false.
        /// </summary>
        private bool m_updateFlowNominal;
        private bool m_updateFlowActual;
        private bool m_updateGradA;
        private bool m_updateGradients;

        private IDoubleProperty m_maxRampUpProp;
        private IDoubleProperty m_maxRampDownProp;
        private IIntProperty m_motorOnProp;
        private IIntProperty m_curveProperty;

        /// <summary>
        /// Flow ramp currently being played out by the update timer; null until the first sync
        /// brings in a segment for the nominal flow property.
        /// </summary>
        private RampSegment m_currentFlowRamp;
        /// <summary>
        /// Flow segments received between latch and sync; latch clears this queue and sync drains
        /// it in arrival order.
        /// </summary>
        private Queue<RampSegment> m_pendingFlowRamps;

        /// <summary>
        /// One running ramp per pump block; runtime sync only ever fills index 1.
        /// </summary>
        private RampSegment[] m_currentGradientRamp;
        private Queue<RampSegment> m_pendingGradientRamps;

        private IIntProperty[] m_selectorProperties;
        /// <summary>
        /// Last runtime selector value per pump block, taken from the selector properties on
        /// Connect and kept current by SolventSelector_OnSetProperty.
        /// </summary>
        private int[] m_currentSelektorSetting;

        private double m_nominalFlow;
        private double m_actualFlow;
        /// <summary>
        /// Latest percentage per pump block; index 0 is always recomputed as 100 minus the sum of
        /// the other entries.
        /// </summary>
        private double[] m_percentage;

        private bool m_onHold;
        private DateTime m_holdStartTime;

        private System.Timers.Timer m_updateTimer;
        /// <summary>
        /// Serialises the timer tick and the sync handler so that the current ramps are not swapped
        /// while they are being sampled.
        /// </summary>
        private Mutex m_updateMutex;

        /// <summary>
        /// Factory entry point; the constructor is private, so instances are only created here.
        /// </summary>
        public static IHPGFlowRampHandler CreateHPGFlowRampHandler(IFlowHandler flowHandler, IIntProperty[] selectorProps, int noOfPumpBlocks, int noOfSolventsPerBlock, int noOfUsedSolvents)
        {
            return new HPGFlowRampHandler(flowHandler, selectorProps, noOfPumpBlocks, noOfSolventsPerBlock, noOfUsedSolvents);
        }

        /// <summary>
        /// Order matters here: the owner device is read from the nominal flow property, so
        /// flowHandler must already have that property set. selectorProps must have at least
        /// noOfPumpBlocks entries, because the subscription loop indexes it up to that count.
        /// </summary>
        private HPGFlowRampHandler(IFlowHandler flowHandler, IIntProperty[] selectorProps, int noOfPumpBlocks, int noOfSolventsPerBlock, int noOfUsedSolvents)
        {
			m_updateMutex = new Mutex();
            m_numberOfPumpBlocks = noOfPumpBlocks;
            m_numberOfSolventsPerBlock = noOfSolventsPerBlock;
            m_numberOfUsedSolvents = noOfUsedSolvents;

            m_flowHandler = flowHandler;
            m_selectorProperties = selectorProps;
            // All device-wide events (latch, sync, broadcasts, preflight) are taken from the
            // device that owns the nominal flow property.
            m_ownerDevice = flowHandler.FlowNominalProperty.Device;
            m_percentage = new double[noOfPumpBlocks];

            m_currentGradientRamp = new RampSegment[noOfPumpBlocks];

            m_currentSelektorSetting = new int[noOfPumpBlocks];

            // default: update list
            m_updateFlowNominal = false;
            m_updateFlowActual = false;
            m_updateGradA = false;
            m_updateGradients = false;

            // register event handlers for time segments
            m_ownerDevice.OnBroadcast += new BroadcastEventHandler(m_ownerDevice_OnBroadcast);
            m_ownerDevice.OnLatch += new RuntimeEventHandler(m_ownerDevice_OnLatch);
            m_ownerDevice.OnSync += new RuntimeEventHandler(m_ownerDevice_OnSync);

            m_ownerDevice.OnPreflightBroadcast += new BroadcastEventHandler(m_ownerDevice_OnPreflightBroadcast);
            m_ownerDevice.OnBatchPreflightEnd +=new BatchPreflightEventHandler(m_ownerDevice_OnBatchPreflightEnd);
            m_flowHandler.FlowNominalProperty.OnSetProperty += new SetPropertyEventHandler(FlowNominalProperty_OnSetProperty);
            m_flowHandler.FlowNominalProperty.OnSetRamp += new SetRampEventHandler(FlowNominalProperty_OnSetRamp);
            m_flowHandler.FlowNominalProperty.OnPreflightSetProperty += new SetPropertyEventHandler(FlowNominalProperty_OnPreflightSetProperty);
            m_flowHandler.FlowNominalProperty.OnPreflightSetRamp += new SetRampEventHandler(FlowNominalProperty_OnPreflightSetRamp);
            
			m_ownerDevice.OnPreflightBegin += new PreflightEventHandler(m_ownerDevice_OnPreflightBegin);
            m_ownerDevice.OnPreflightEnd += new PreflightEventHandler(m_ownerDevice_OnPreflightEnd);
            m_ownerDevice.OnPreflightLatch += new PreflightEventHandler(m_ownerDevice_OnPreflightLatch);
            m_ownerDevice.OnPreflightSync += new PreflightEventHandler(m_ownerDevice_OnPreflightSync);
            
			if (m_flowHandler.ComponentProperties != null)
            {
                // Starts at index 1: component 0 (solvent A) is never subscribed, because its
                // percentage is always derived as the remainder to 100 %.
                for (int idx = 1; idx < m_flowHandler.ComponentProperties.Length; idx++)
                {
                    m_flowHandler.ComponentProperties[idx].OnSetProperty += new SetPropertyEventHandler(GradientProperties_OnSetProperty);
                    m_flowHandler.ComponentProperties[idx].OnSetRamp += new SetRampEventHandler(GradientProperties_OnSetRamp);
                    m_flowHandler.ComponentProperties[idx].OnPreflightSetProperty += new SetPropertyEventHandler(GradientProperties_OnPreflightSetProperty);
                    m_flowHandler.ComponentProperties[idx].OnPreflightSetRamp += new SetRampEventHandler(GradientProperties_OnPreflightSetRamp);
                }
            }
            
			for (int idx = 0; idx < m_numberOfPumpBlocks; idx++)
            {
                // Null selector entries are allowed and simply get no handlers.
                if (m_selectorProperties[idx] != null)
                {
					m_selectorProperties[idx].OnPreflightSetProperty += new SetPropertyEventHandler(SolventSelector_OnPreflightSetProperty);
                    m_selectorProperties[idx].OnSetProperty += new SetPropertyEventHandler(SolventSelector_OnSetProperty);
				}
            }

            // register update method
			
			m_updateTimer = new System.Timers.Timer();
            // AutoReset is false, so each tick runs to completion and re-enables the timer itself;
            // ticks therefore never overlap, and the real period is 100 ms plus the tick's own run
            // time.
            m_updateTimer.Elapsed += new ElapsedEventHandler(OnUpdateRamps);
            m_updateTimer.Interval = 100.0; // 0.1 sec update = 10 Hz
            m_updateTimer.AutoReset = false;
            m_updateTimer.Enabled = true;
			
			//queues
			m_pendingFlowRamps = new Queue<RampSegment>();
			m_pendingGradientRamps = new Queue<RampSegment>();
        }

		/// <summary>
		/// Timer tick: samples the current flow ramp, and when more than one solvent is used, each
		/// gradient ramp from block 1 upward. It then re-arms the one-shot timer.
		/// </summary>
		private void OnUpdateRamps(object sender, ElapsedEventArgs e)
        {
        	// single access only, if access is not popssible, try later
			if (!m_updateMutex.WaitOne(new TimeSpan(100000L), false))
			{
				m_updateTimer.Enabled = true;
				return;
			}

			try
			{
				UpdateFlow();
				if (m_numberOfUsedSolvents > 1)
				{
					for (int i = 1; i < m_numberOfPumpBlocks; i++)
						UpdateCompositionGradients(i);
				}
			}
			catch {}
			
			m_updateMutex.ReleaseMutex();
			m_updateTimer.Enabled = true;
        }
		
		#region Preflight-Sync RampSegment handling (syncController workaround replacement)

        /// <summary>
        /// Preflight handler for a nominal flow ramp. It first integrates consumption up to the
        /// current time, then stages the segment as the next flow ramp using the curve in force.
        /// Finally it checks the ramp rate against the max ramp up/down limits and writes an error
        /// audit message when a limit is exceeded.
        /// </summary>
        private void FlowNominalProperty_OnPreflightSetRamp(SetRampEventArgs args)
        {
			SetDoubleRampEventArgs dargs = args as SetDoubleRampEventArgs;
            // Per-run preflight state; null when the run context's CustomData is not an
            // HPGFlowHandlerRunContext, in which case nothing is staged or checked.
            HPGFlowHandlerPreflightData data = GetHPGFlowHandlerPreflightData(((SetPropertyEventArgs)args).RunContext.CustomData);
            
			// Consumption must be accumulated with the old ramp before the new segment is staged,
			// so the elapsed interval is integrated with the values that were in force during it.
			PreflightUpdateEluentConsumptionHPG(((SetPropertyEventArgs)args).RunContext, false);

            if(data != null && dargs != null)
            {
                RampSegment segment = new RampSegment(dargs);
                // Curve 5 is the linear default used whenever no curve value has been seen in this
                // run.
                segment.Curve = data.nCurrentCurveValue ?? 5;
                data.m_nextFlowRamp = segment;
                data.bFlowRampSetThisTimestep = true;
                data.retTimeThisTimestep = ((SetPropertyEventArgs)args).RetentionTime;

                // check Ramp-Up Value
                if(data != null && dargs != null
                    && dargs.StartValue.HasValue && dargs.EndValue.HasValue
                    && dargs.Duration != null)
                {
                    // Ramps of at least 0.001 min are checked by rate; shorter ones are treated as
                    // steps in the else branch below.
                    if (args.Duration.Minutes >= 0.001)
                    {
                        // check max ramp up here
                        double delta = dargs.EndValue.Value - dargs.StartValue.Value;
                        // Rate is in flow units per minute, e.g. 1.0 to 2.0 over 0.5 min gives
                        // 2.0; a limit of 1.5 would then raise the error.
                        double rate = delta / args.Duration.Minutes;
                        if (rate < 0.0)
                        {
                            double? max = data.m_maxRampDownValue;
                            // A limit set in the method takes precedence; the hardware property
                            // value is only used as a fallback during a ready check.
                            if (!max.HasValue && args.RunContext.IsReadyCheck && m_maxRampDownProp != null)
                                max = m_maxRampDownProp.Value;

                            // A limit of 0.0 is treated as "no limit"; the comparison uses -rate
                            // so both sides are positive.
                            if (max.HasValue && max.Value != 0.0 && (max.Value < -rate))
                            {
                                string unit = m_maxRampDownProp.DataType.Unit;
                                string text = string.Format(CmHelpers.Properties.RampHandlerResources.PF_Error_MaxRampExceeded
                                    , dargs.RetentionTime.Minutes, dargs.RetentionTime.Minutes + dargs.Duration.Minutes, -rate, unit, max, unit);

                                // The segment has already been staged above, so the error message
                                // does not remove it from the preflight state.
                                m_flowHandler.FlowValueProperty.Device.AuditMessage(AuditLevel.Error, text);
                                return;
                            }
                        }
                        else if (rate > 0.0)
                        {
                            double? max = data.m_maxRampUpValue;

                            if (!max.HasValue && args.RunContext.IsReadyCheck && m_maxRampUpProp != null)
                                max = m_maxRampUpProp.Value;

                            if (max.HasValue && max.Value != 0.0 && (max.Value < rate))
                            {
                                string unit = m_maxRampUpProp.DataType.Unit;
                                string text = string.Format(CmHelpers.Properties.RampHandlerResources.PF_Error_MaxRampExceeded
                                    , dargs.RetentionTime.Minutes, dargs.RetentionTime.Minutes + dargs.Duration.Minutes, rate, unit, max, unit);

                                m_flowHandler.FlowValueProperty.Device.AuditMessage(AuditLevel.Error, text);
                                return;
                            }
                        }
                    }
					// check ourselfes max ramp up here for step
                    else
                    {
                    	// For a step, any rise larger than 1e-05 is an error as soon as a nonzero
                    	// max ramp up limit is known, since an instantaneous change exceeds every
                    	// finite rate.
                    	if(args.Duration.Minutes >= 0.0 &&
                            (dargs.EndValue.Value - dargs.StartValue.Value > 1e-05))
                    	{
                            double? max = data.m_maxRampUpValue;
                        
                            if (!max.HasValue && args.RunContext.IsReadyCheck && m_maxRampUpProp != null)
                                max = m_maxRampUpProp.Value;

                            if (max.HasValue && max.Value != 0.0)
                            {
                                string unit = m_maxRampUpProp.DataType.Unit;
                                string text = string.Format(CmHelpers.Properties.RampHandlerResources.PF_Error_MaxRampExceeded_Step,
                                    dargs.RetentionTime.Minutes, max.Value, unit);

                                m_flowHandler.FlowValueProperty.Device.AuditMessage(AuditLevel.Error, text);
                                return;
                            }
                            
                        }
                        
                        // Same step check for a fall, against the max ramp down limit.
                        if(args.Duration.Minutes >= 0.0 &&
                            (dargs.EndValue.Value - dargs.StartValue.Value < -1e-05))
                        {
                            double? max = data.m_maxRampDownValue;
                            
                            if (!max.HasValue && args.RunContext.IsReadyCheck && m_maxRampDownProp != null)
                                max = m_maxRampDownProp.Value;

                            if (max.HasValue && max.Value != 0.0)
                            {
                                string unit = m_maxRampDownProp.DataType.Unit;
                                string text = string.Format(CmHelpers.Properties.RampHandlerResources.PF_Error_MaxRampExceeded_Step,
                                    dargs.RetentionTime.Minutes, max.Value, unit);

                                m_flowHandler.FlowValueProperty.Device.AuditMessage(AuditLevel.Error, text);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Preflight handler for a plain set of the nominal flow: after integrating consumption it
        /// stages a step segment with the current curve (default 5) as the next flow ramp. Unlike
        /// the ramp variant it performs no rate check.
        /// </summary>
        private void FlowNominalProperty_OnPreflightSetProperty(SetPropertyEventArgs args)
        {
            HPGFlowHandlerPreflightData data = GetHPGFlowHandlerPreflightData(args.RunContext.CustomData);
            SetDoublePropertyEventArgs nargs = args as SetDoublePropertyEventArgs;

            PreflightUpdateEluentConsumptionHPG(args.RunContext, false);

            if(data != null && nargs != null)
            {
                RampSegment segment = new RampSegment(nargs);
                if (!data.nCurrentCurveValue.HasValue)
                    segment.Curve = 5;
                else
                    segment.Curve = data.nCurrentCurveValue.Value;
                data.m_nextFlowRamp = segment;
                data.bFlowRampSetThisTimestep = true;
                data.retTimeThisTimestep = args.RetentionTime;
            }
        }

		/// <summary>
		/// Runtime: queue only; the segment takes effect at the next sync. The cast yields null for
		/// other argument types, and that null goes into the RampSegment constructor.
		/// </summary>
		private void FlowNominalProperty_OnSetRamp(SetRampEventArgs args)
        {
            m_pendingFlowRamps.Enqueue( new RampSegment(args as SetDoubleRampEventArgs));
        }

        private void FlowNominalProperty_OnSetProperty(SetPropertyEventArgs args)
        {
        	m_pendingFlowRamps.Enqueue( new RampSegment(args as SetDoublePropertyEventArgs));
        }

        /// <summary>
        /// Preflight set-ramp and set-property on any gradient component (index 1 upward) both go
        /// through PreflightUpdateGradientSegments.
        /// </summary>
        private void GradientProperties_OnPreflightSetRamp(SetRampEventArgs args)
        {
            PreflightUpdateGradientSegments(new RampSegment(args as SetDoubleRampEventArgs), args.RunContext);
        }

        private void GradientProperties_OnPreflightSetProperty(SetPropertyEventArgs args)
        {
            PreflightUpdateGradientSegments(new RampSegment(args as SetDoublePropertyEventArgs), args.RunContext);
        }

        /// <summary>
        /// Stages a gradient segment as the next B ramp for the following preflight sync. It also
        /// records the program time of the first solvent step and marks that a ramp and at least
        /// one solvent were set in this time step.
        /// </summary>
        void PreflightUpdateGradientSegments(RampSegment newSeg, IRunContext rc)
        {
            HPGFlowHandlerPreflightData data = GetHPGFlowHandlerPreflightData(rc.CustomData);

            // update eluent consumption
            PreflightUpdateEluentConsumptionHPG(rc, false);

            // Only acts when the run data holds at least two gradient ramp slots, since the sync
            // step writes both index 0 and 1.
            if (data != null
                && data.m_gradientRamps != null && data.m_gradientRamps.Length > 1)
            { 
                newSeg.Curve = data.nCurrentCurveValue ?? 5;
                data.m_nextGradBRamp = newSeg;

                // Only the first composition step is remembered;
                // PreflightCheckComponentInitialized quotes this time in its error message.
                if (data.firstSolventStepTime == null)
                    data.firstSolventStepTime = rc.ProgramTime;

                // Setting the flow-ramp flag here also makes a later selector change in the same
                // time step raise the selector-after-gradient error.
                data.bFlowRampSetThisTimestep = true;
                data.bAtLeastOneSolventSetAtThisTimeStep = true;

                data.retTimeThisTimestep = rc.ProgramTime;
            }
        }

        private void GradientProperties_OnSetProperty(SetPropertyEventArgs args)
        {
        	m_pendingGradientRamps.Enqueue(new RampSegment(args as SetDoublePropertyEventArgs));
        }

        private void GradientProperties_OnSetRamp(SetRampEventArgs args)
        {
            m_pendingGradientRamps.Enqueue(new RampSegment(args as SetDoubleRampEventArgs));
        }

        /// <summary>
        /// Preflight curve ramp: the ramp's end value, truncated to int by Convert.ToInt32
        /// (rounded), becomes the curve used for segments staged from now on.
        /// </summary>
        void m_curveProperty_OnPreflightSetRamp(SetRampEventArgs args)
        {
            if (args != null && args.RunContext != null)
            {
                HPGFlowHandlerPreflightData data = GetHPGFlowHandlerPreflightData(args.RunContext.CustomData);

                SetDoubleRampEventArgs propRampArgs = args as SetDoubleRampEventArgs;
                if (propRampArgs != null)
                {
                    if (propRampArgs.EndValue.HasValue)
                    {
                        if (data != null)
                        {
                            data.nCurveSetAtThisTimeStep = Convert.ToInt32(propRampArgs.EndValue.Value);
                            data.nCurrentCurveValue = Convert.ToInt32(propRampArgs.EndValue.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Preflight curve set: the new integer value becomes the current curve for subsequent
        /// segments in this run.
        /// </summary>
        void m_curveProperty_OnPreflightSetProperty(SetPropertyEventArgs args)
        {
            if (args != null && args.RunContext != null)
            {
                HPGFlowHandlerPreflightData data = GetHPGFlowHandlerPreflightData(args.RunContext.CustomData);

                SetIntPropertyEventArgs propArgs = args as SetIntPropertyEventArgs;
                if (propArgs != null)
                {
                    if (propArgs.NewValue.HasValue)
                    {
                        if (data != null)
                        {
                            data.nCurveSetAtThisTimeStep = propArgs.NewValue;
                            data.nCurrentCurveValue = propArgs.NewValue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Preflight selector change: records the new selector value for the matching pump block.
        /// If a flow or gradient ramp was already set in this time step, an error is audited, so
        /// selectors must be set before ramps within one step.
        /// </summary>
        void SolventSelector_OnPreflightSetProperty(SetPropertyEventArgs args)
        {
            // update eluent consumption
            PreflightUpdateEluentConsumptionHPG(args.RunContext, false);

            if(m_selectorProperties[0] != null && args != null)
            {
                // Properties not found in the selector list map to index 0 (see
                // GetSelectorIndexFromProperty).
                int choicesPos = GetSelectorIndexFromProperty(args.Property as IIntProperty);

                SetIntPropertyEventArgs propArgs = args as SetIntPropertyEventArgs;
                if (propArgs != null)
                {
                    if (propArgs.NewValue.HasValue)
                    {
                        HPGFlowHandlerPreflightData data = GetHPGFlowHandlerPreflightData(args.RunContext.CustomData);
                        data.m_selectorValues[choicesPos] = propArgs.NewValue.Value;
                        data.bSelektorSetThisTimeStep = true;

                        if( data.bFlowRampSetThisTimestep)
                        {
                            m_flowHandler.FlowValueProperty.Device.AuditMessage(AuditLevel.Error, CmHelpers.Properties.RampHandlerResources.PF_Error_HPG_Selector_AfterGradientStep );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runtime selector change: stores the value for the matching pump block in
        /// m_currentSelektorSetting.
        /// </summary>
        void SolventSelector_OnSetProperty(SetPropertyEventArgs args)
        {
            if(m_selectorProperties[0] != null && args != null)
            {
                SetIntPropertyEventArgs propArgs = args as SetIntPropertyEventArgs;
                if (propArgs != null)
                {
                    if (propArgs.NewValue.HasValue)
                    {
                        int choicesPos = GetSelectorIndexFromProperty(args.Property as IIntProperty);
                        m_currentSelektorSetting[choicesPos] = (args as SetIntPropertyEventArgs).NewValue.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Linear search for the selector property by reference; returns its pump block index, or 0
        /// when the property, the list, or a match is missing.
        /// </summary>
        public int GetSelectorIndexFromProperty(IIntProperty prop)
        {
            int rval = 0; // assume hyperselector 
            for(int idx = 0;idx < m_numberOfPumpBlocks;idx++)
            {
                if(m_selectorProperties != null
                    && prop != null
                    && m_selectorProperties[idx] == prop)
                {
                    rval = idx;
                    break;
                }
            }
            return rval;
        }
        #endregion

        #region Preflight-Begin(New rc)/PreflightEnd Batchausdruck eventhandling

        /// <summary>
        /// Preflight start of a ready-check sample: seeds the curve and selector state for the run.
        /// With a single solvent it also fixes the composition at 100 % A and 0 % B from the
        /// current program time.
        /// </summary>
        private void m_ownerDevice_OnPreflightBegin(PreflightEventArgs args)
        {
            if (args.RunContext.IsReadyCheck && args.RunContext.IsSample)
            {
                // init consumption vars
                HPGFlowHandlerPreflightData dat = GetHPGFlowHandlerPreflightData(args.RunContext.CustomData);

                // set initial values
                dat.nCurrentCurveValue = m_curveProperty != null && m_curveProperty.Value.HasValue ? m_curveProperty.Value.Value : 5;

                if (m_numberOfUsedSolvents == 1)
                {
                    // Single solvent: both selectors are set to 1 and flagged as set, so no
                    // "solvent not set explicitly" error is raised for this run.
                    dat.m_gradientRamps[0] = new RampSegment(100.0, 0.0, null, args.RunContext.ProgramTime);
                    dat.m_gradientRamps[1] = new RampSegment(0.0, 0.0, null, args.RunContext.ProgramTime);
                    dat.m_selectorValues[0] = 1;
                    dat.m_selectorValues[1] = 1;
                    dat.bSelektorSetThisTimeStep = true;
                }
                else
                {
                    // With more than one solvent the selector values are read from the live
                    // properties; this needs at least two selector entries.
                    dat.m_selectorValues[0] = m_selectorProperties[0].Value;
                    dat.m_selectorValues[1] = m_selectorProperties[1].Value;
                }
            }
        }

        /// <summary>
        /// Preflight end: performs the last solvent-initialisation check, integrates consumption up
        /// to the final time, and adds the inject-phase share if it was not yet added.
        /// </summary>
        private void m_ownerDevice_OnPreflightEnd(PreflightEventArgs args)
        {
            PreflightCheckComponentInitialized(args);

            // update eluent consumption
            PreflightUpdateEluentConsumptionHPG(args.RunContext, true);
            PreflightUpdateInjectPhaseEluentConsumption(args);
        }

        #endregion

        #region Preflight-Latch/Sync eventhandling and overside

        /// <summary>
        /// Start of a preflight time step: clears the per-step flags and staged segments so only
        /// commands of this step are promoted at the next sync.
        /// </summary>
        private void m_ownerDevice_OnPreflightLatch(PreflightEventArgs args)
        {
            HPGFlowHandlerPreflightData data = GetHPGFlowHandlerPreflightData(args.RunContext.CustomData);

            if (data != null)
            {
                data.bFlowRampSetThisTimestep = false;
                data.bAtLeastOneSolventSetAtThisTimeStep = false;
                data.bSelektorSetThisTimeStep = false;

                data.m_nextFlowRamp = null;
                data.m_nextGradBRamp = null;
            }
        }

        /// <summary>
        /// End of a preflight time step: promotes the staged flow segment and B gradient segment to
        /// the current ramps of the run. Channel A's ramp is derived from the new B segment.
        /// </summary>
        private void m_ownerDevice_OnPreflightSync(PreflightEventArgs args)
        {
            HPGFlowHandlerPreflightData data = GetHPGFlowHandlerPreflightData(args.RunContext.CustomData);

            // AuditMessages
            PreflightCheckComponentInitialized(args);

            // eluent consumption calculation 
            PreflightUpdateInjectPhaseEluentConsumption(args);

            if (data.bFlowRampSetThisTimestep && data.m_nextFlowRamp != null)
            {
                data.m_flowRamp = data.m_nextFlowRamp;
            }

            if (data.bAtLeastOneSolventSetAtThisTimeStep && data.m_nextGradBRamp != null)
            {
                data.m_gradientRamps[1] = data.m_nextGradBRamp;
                data.m_gradientRamps[0] = new RampSegment(data.m_nextGradBRamp, true);
            }
        }

        /// <summary>
        /// Records the program time of an inject or injection valve move;
        /// PreflightUpdateInjectPhaseEluentConsumption uses it.
        /// </summary>
        private void m_ownerDevice_OnPreflightBroadcast(BroadcastEventArgs args)
        {
            if (args.Broadcast == Broadcast.Inject || args.Broadcast == Broadcast.InjectionValveMoved)
            {
                HPGFlowHandlerPreflightData data = GetHPGFlowHandlerPreflightData(args.RunContext.CustomData);
                if (data != null)
                {
                    data.m_injectTime = args.RunContext.ProgramTime;
                }
            }
        }

        /// <summary>
        /// Sums the per-entry eluent consumption over all batch entries, converts it to display
        /// units, and audits one line per channel with noticeable use. Percentages, selector
        /// channels and nominal flow start from the live properties. Each valid entry overwrites
        /// them, so the last entry's end state gives the final flow per channel.
        /// </summary>
        private void m_ownerDevice_OnBatchPreflightEnd(BatchPreflightEventArgs args)
        {
            double[] eluentConsumptions = new double[m_numberOfUsedSolvents];
            double[] percentage = new double[m_numberOfPumpBlocks];
            double nominalFlow = m_flowHandler.FlowNominalProperty.Value.GetValueOrDefault();
            int pump2ASelectorChannel = 0;
            int pump2BSelectorChannel = 0;

            // Initial state from the live instrument: B from component 1, A as its complement.
            if (m_numberOfUsedSolvents > 1)
            {
                // determine initial channel of pumps
                percentage[1] = m_flowHandler.ComponentProperties[1].Value.GetValueOrDefault();
                percentage[0] = 100.0 - percentage[1];

                // Selector value v maps to channel index (v-1)*2 for A and 2v-1 for B, e.g.
                // selector 2 gives channels 2 and 3.
                pump2ASelectorChannel = m_selectorProperties[0].Value.HasValue ? (m_selectorProperties[0].Value.Value - 1) * 2 : 0;
                pump2BSelectorChannel = m_selectorProperties[1].Value.HasValue ? (m_selectorProperties[1].Value.Value - 1) * 2 + 1 : 0;
            }
            else
            {
                percentage[1] = 0.0;
                percentage[0] = 100.0;
            }

            // sum up all consumptions, add up channel a and b for each submodule
            bool ok = true;
            foreach (IBatchEntryPreflight entry in args.BatchPreflight.Entries)
            {
                if (entry != null && entry.RunContext != null && entry.RunContext.CustomData != null)
                {
                    HPGFlowHandlerPreflightData data = GetHPGFlowHandlerPreflightData(entry.RunContext.CustomData);

                    // An entry only counts when it has both gradient ramps and a flow ramp;
                    // otherwise the whole report is abandoned below.
                    if (data != null
                        && data.m_gradientRamps[0] != null && data.m_gradientRamps[1] != null && data.m_flowRamp != null)
                    {
                        // get values from last ramp to update percentages and selector settings 
                        for (int i = m_numberOfUsedSolvents - 1; i >= 0; i--)
                        {
                            // Only positive per-entry consumptions are added.
                            if (data.eluentConsumption[i] > 0)
                            {
                                eluentConsumptions[i] += data.eluentConsumption[i];
                            }
                        }
                        if (data.m_gradientRamps[1] != null && data.m_gradientRamps[0] != null)
                        {
                            percentage[1] = data.m_gradientRamps[1].EndValue;
                            percentage[0] = data.m_gradientRamps[0].EndValue;
                        }
                        if (data.m_selectorValues[0].HasValue)
                        {
                            pump2ASelectorChannel = data.m_selectorValues[0].HasValue ? (data.m_selectorValues[0].Value - 1) * 2 : 0;
                        }
                        if (data.m_selectorValues[1].HasValue)
                        {
                            pump2BSelectorChannel = data.m_selectorValues[1].HasValue ? (data.m_selectorValues[1].Value - 1) * 2 + 1 : 0;
                        }
                        if (data.m_flowRamp != null)
                        {
                            // Later entries overwrite these values, so after the loop they hold
                            // the last valid entry's end state.
                            nominalFlow = data.m_flowRamp.EndValue;
                        }

                    }
                    else
                    {
                        ok = false;
                    }
                }
                else
                {
                    ok = false;
                }
            }
            
            /////////////////////////////////
            // begin AUDIT trail:
            
            // uh oh... that was bad, report an error.
            if (!ok)
            {
                // One incomplete entry suppresses the whole report, including the consumption
                // event.
                m_ownerDevice.AuditMessage(AuditLevel.Info, CmHelpers.Properties.RampHandlerResources.NoEluentConsumptionPossible);
                return;
            }



            // For FL: values for individual submodules
            double[] initialConsumptions = new double[m_numberOfUsedSolvents];
            double[] finalConsumptions = new double[m_numberOfUsedSolvents];

            // assume all consumptions are used
            for (int i = 0; i < m_numberOfUsedSolvents; i++)
            {
                double diff;
                if (i > 0)
                {
                    // Channel 0 accumulates the total pump flow, so its own share is the total
                    // minus all other channels, e.g. total 10, channels 1..3 summing to 7, gives 3
                    // for channel 0.
                    diff = eluentConsumptions[i];
                }
                else
                {
                    diff = eluentConsumptions[0];
                    for (int j = 1; j < m_numberOfUsedSolvents; j++)
                        diff -= eluentConsumptions[j];
                }
                if (diff > 0)
                {
                    string unit1 = "";
                    string unit2 = "";
                    double factor1 = 1.0;   // ml/min -> ml/min
                    double factor2 = 1.0;   // ml/min -> ml/h
                    // The flow unit picks two factors: factor1 turns accumulated flow multiplied
                    // by minutes into a volume, and factor2 turns the final nominal flow into the
                    // display flow unit.
                    UnitConversion cvrt = new UnitConversion();
                    UnitConversion.PhysUnitEnum eUnit = cvrt.PhysUnitFindName(m_flowHandler.FlowNominalProperty.DataType.Unit);

                    // convert voluminig unit to ml / real eluent consumption unit to ml/min 
                    bool conversionFound = true;
                    switch (eUnit)
                    {
                        case UnitConversion.PhysUnitEnum.PhysUnit_MilliLiterPerHour:
                        case UnitConversion.PhysUnitEnum.PhysUnit_MilliLiterAltPerHour:
                            unit1 = cvrt.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnit_MilliLiter);
                            unit2 = cvrt.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnit_MilliLiterPerHour);
                            // ml/h times minutes divided by 60 gives ml.
                            factor1 = 1.0 / 60.0;   // ml/h => ml/min
                            factor2 = 1.0;          // from ml/h (internal eluC calc) => to ml/h for display
                            break;
                        case UnitConversion.PhysUnitEnum.PhysUnit_MilliLiterPerMin:
                        case UnitConversion.PhysUnitEnum.PhysUnit_MilliLiterAltPerMin:
                            unit1 = cvrt.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnit_MilliLiter);
                            unit2 = cvrt.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnit_MilliLiterPerHour);
                            factor1 = 1.0;
                            // ml/min times 60 gives ml/h.
                            factor2 = 60.0;
                            break;
                        case UnitConversion.PhysUnitEnum.PhysUnit_MicroLiterPerMin:
                        case UnitConversion.PhysUnitEnum.PhysUnit_MicroLiterAltPerMin:
                            unit1 = cvrt.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnit_MicroLiter);
                            unit2 = cvrt.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnit_MilliLiterPerHour);
                            factor1 = 1.0;
                            // µl/min times 0.06 gives ml/h (60 min/h, 1000 µl/ml).
                            factor2 = 0.06;
                            break;
                        case UnitConversion.PhysUnitEnum.PhysUnit_MicroLiterPerSec:
                        case UnitConversion.PhysUnitEnum.PhysUnit_MicroLiterAltPerSec:
                            unit1 = cvrt.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnit_MicroLiter);
                            unit2 = cvrt.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnit_MilliLiterPerHour);
                            // µl/s times minutes times 60 gives µl; µl/s times 3.6 gives ml/h
                            // (3600 s/h, 1000 µl/ml).
                            factor1 = 60.0;
                            factor2 = 3.6;
                            break;
                        case UnitConversion.PhysUnitEnum.PhysUnit_NanoLiterPerMin:
                        case UnitConversion.PhysUnitEnum.PhysUnit_NanoLiterAltPerMin:
                            unit1 = cvrt.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnit_NanoLiter);
                            unit2 = cvrt.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnit_NanoLiterPerMin);
                            factor1 = 1.0;
                            factor2 = 1.0;
                            break;
                        case UnitConversion.PhysUnitEnum.PhysUnit_NanoLiterPerSec:
                        case UnitConversion.PhysUnitEnum.PhysUnit_NanoLiterAltPerSec:
                            unit1 = cvrt.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnit_NanoLiter);
                            unit2 = cvrt.PhysUnitName(UnitConversion.PhysUnitEnum.PhysUnit_NanoLiterPerMin);
                            // nl/s times minutes times 60 gives nl, and nl/s times 60 gives
                            // nl/min.
                            factor1 = 60.0;
                            factor2 = 60.0;
                            break;
                        default:
                            // An unknown flow unit still fills the arrays for the event with
                            // factors 1.0 but produces no audit line.
                            conversionFound = false;
                            break;
                    }

                    // save values for FL
                    initialConsumptions[i] = diff * factor1;
                    // Only the channels picked by the last A and B selectors get a final flow; all
                    // others are 0.
                    if (i == pump2ASelectorChannel)
                    {
                        finalConsumptions[i] = nominalFlow * percentage[0] / 100.0 * factor2;
                    }
                    else if (i == pump2BSelectorChannel)
                    {
                        finalConsumptions[i] = nominalFlow * percentage[1] / 100.0 * factor2;
                    }
                    else
                    {
                        finalConsumptions[i] = 0;
                    }

                    // only display user channels if then have something to say
                    double finalConsumption = diff * factor1;
                    // Channels whose used volume and final flow are both at most 0.01 in display
                    // units are left out of the audit trail.
                    if (conversionFound && (finalConsumption > 1e-2 ||  finalConsumptions[i] > 1e-2))
                    {
                        // Label from the channel index: even indices are A, odd are B, numbered
                        // i/2+1, so index 3 gives B2 after the literal percent sign.
                        string text = string.Format("%{0:s}{1:d}", i % 2 == 0 ? "A" : "B", i / 2 + 1);
                        if (OnSolventNamePropertyCallback != null)
                        {
                            // The optional callback supplies a solvent name property per channel;
                            // a non-empty name is appended in parentheses.
                            IStringProperty prop = OnSolventNamePropertyCallback.Invoke(i);
							if ((prop != null) && !String.IsNullOrEmpty(prop.Value))
                            {
                                text += " (" + prop.Value + ") ";
                            }
                        }
                        string msg = string.Format(CmHelpers.Properties.RampHandlerResources.EluentConsumption_F, diff * factor1, unit1, text, finalConsumptions[i], unit2);
                        m_ownerDevice.AuditMessage(AuditLevel.Info, msg);
                    }
                }
            }

            // Listeners receive the volumes and final flows for every channel, including channels
            // not shown in the audit trail.
            if ( OnBatchPreflightEluentConsumptionUpdate != null)
            {
                ConsumptionCalculationArgs cargs = new ConsumptionCalculationArgs(args, initialConsumptions, finalConsumptions);
                OnBatchPreflightEluentConsumptionUpdate.Invoke(this, cargs);
            }
        }

        //interpolation function from ultimate
        private double UltimateCurveFunc(double t, double dt)
        {
            // Normalised exponential decay: 2^(-10 t/dt) shifted by 2^-10 and scaled by 1 - 2^-10,
            // so it is exactly 1 at t = 0 and exactly 0 at t = dt.
            return ((Math.Pow(2, -10.0 * t / dt) - 0.0009765625) / 0.9990234375);
        }

        /// <summary>
        /// Curve 5 is linear. Curves below 5 blend a fast-start curve 1 - UltimateCurveFunc(t, dt)
        /// with the linear one by weight f = (curve-1)/4. Curves above 5 blend a late-rising curve
        /// by f = (9-curve)/4. For example curve 3 gives f = 0.5, half exponential and half linear;
        /// curve 1 or 9 gives the pure exponential shape.
        /// </summary>
        private double CalcUltimateCurveFunc(double curve, double dv, double t, double dt)
        {
            double value;
            if (curve < 5.0)
            {
                double f = (curve - 1.0) / 4.0;
                value = ((1.0 - f) * dv * (1.0 - UltimateCurveFunc(t, dt)))
                    + (f * dv * t / dt);
            }
            else if (curve > 5.0)
            {
                double f = (9.0 - curve) / 4.0;
                value = ((1.0 - f) * dv * UltimateCurveFunc(dt - t, dt))
                    + (f * dv * t / dt);
            }
            else
            {
                value = dv * t / dt;
            }
            return value;
        }

        /// <summary>
        /// Calculates ramp value at time with given points. All times given in min
        /// </summary>
        /// <param name="timeStart">Start time of ramp segment (in min)</param>
        /// <param name="valStart">Start value of ramp segment</param>
        /// <param name="timeEnd">End time of ramp segment (in min)</param>
        /// <param name="valEnd">End value of ramp segment</param>
        /// <param name="time">time to Calculate value for (in min)</param>
        /// <param name="curve">curvature </param>
        /// <returns></returns>
        private double UltimateRampValueAt(double timeStart, double valStart, double timeEnd, double valEnd, double time, double curve)
        {
            // phase durations

            double dt = timeEnd - timeStart;
            double t = time - timeStart;

            // phase values
            double dv = valEnd - valStart;

            // Values outside the segment are not clamped; callers pass times within [timeStart,
            // timeEnd]. A zero-length segment divides by zero.
            return valStart + CalcUltimateCurveFunc(curve, dv, t, dt);
        }

        /// <summary>
        /// Volume of one solvent over a segment: flow and composition percentage both follow the
        /// same curve. The result is the mean of 101 equally spaced samples of flow times fraction,
        /// multiplied by the segment length in minutes.
        /// </summary>
        private double IntegrateEluentConsumption(double startFlow, double startComp, double timeStart, double endFlow, double endComp, double timeEnd, double curve)
        {
            double consumption = 0.0;

            // do integration with trapezregel 
            for (int i = 0; i <= 100; i++)
            {
                double acttime = timeStart + (timeEnd - timeStart) * (float)i / 100.0;

                double fValue = UltimateRampValueAt(timeStart, startFlow, timeEnd, endFlow, acttime, curve);
                double compValue = UltimateRampValueAt(timeStart, startComp, timeEnd, endComp, acttime, curve) / (100.0);
                // with X steps, we have 100[%]
                consumption += compValue * fValue * (timeEnd - timeStart) / 101.0;
            }

            return consumption;
        }

        /// <summary>
        /// Integrates consumption of the current preflight run from the last calculation time up to
        /// the current program time. It runs only for ready-check samples and at most once per
        /// hundredth of a second. Every preflight set handler calls it before changing the staged
        /// ramps.
        /// </summary>
        void PreflightUpdateEluentConsumptionHPG(IRunContext rc, bool bEnd)
        {
            if (rc == null || !rc.IsReadyCheck || !rc.IsSample)
                return;

            HPGFlowHandlerPreflightData data = GetHPGFlowHandlerPreflightData(rc.CustomData);

            // update last calculation if not done yet
            if (data.m_retentionLastCalculation == null)
                data.m_retentionLastCalculation = rc.ProgramTime;
            RetentionTime aoRetentionTime = rc.ProgramTime;

            // do not calculate in same hundredth second
            if ((aoRetentionTime.HundredthSeconds - data.m_retentionLastCalculation.HundredthSeconds) > 0)
            {
                RetentionTime lastCalc = data.m_retentionLastCalculation;
                RetentionTime currTime = rc.ProgramTime;

                // PUMP 1
                // assume no is submodule, that means all eluents from all 4 channels
                double valueStart = data.m_flowRamp != null ? data.m_flowRamp.ValueAt(lastCalc) : 0.0;
                double valueEnd = data.m_flowRamp != null ? data.m_flowRamp.ValueAt(currTime) : 0.0;
                // Total pump flow goes to channel 0 by the trapezoid rule, e.g. 1.0 and 1.2 over 2
                // min gives 2.2.
                data.eluentConsumption[0] += 0.5 * (valueStart + valueEnd) * (currTime.Minutes - lastCalc.Minutes); // assume linear integration, trapezregel

                // PUMP 2A
                // assume all values are non-zero, only from pump 1 for now

                int curve = data.nCurrentCurveValue ?? 5;

                int pump2ASelectorChannel = data.m_selectorValues[0].HasValue ? (data.m_selectorValues[0].Value - 1) * 2 : 0;
                // Channel 0 (selector 1 on A) is skipped here; its share is derived at batch end
                // as the total minus the other channels.
                if (pump2ASelectorChannel > 0 && data.m_gradientRamps[0] != null)
                {
                    double percStart = data.m_gradientRamps[0].ValueAt(lastCalc);
                    double percEnd = data.m_gradientRamps[0].ValueAt(currTime);

                    // consider gradient here
                    double val = IntegrateEluentConsumption(
                        valueStart, percStart, lastCalc.Minutes,
                        valueEnd, percEnd, currTime.Minutes,
                        curve);

                    data.eluentConsumption[pump2ASelectorChannel] += val;
                }

                // PUMP 2B
                // assume all values are non-zero, only from pump 1 for now
                int pump2BSelectorChannel = data.m_selectorValues[1].HasValue ? data.m_selectorValues[1].Value * 2 - 1 : 0;
                if (pump2BSelectorChannel > 0 && data.m_gradientRamps[1] != null)
                {
                    double percStart = data.m_gradientRamps[1].ValueAt(lastCalc);
                    double percEnd = data.m_gradientRamps[1].ValueAt(currTime);

                    double val = IntegrateEluentConsumption(
                        valueStart, percStart, lastCalc.Minutes,
                        valueEnd, percEnd, currTime.Minutes,
                        curve);

                    data.eluentConsumption[pump2BSelectorChannel] += val;
                }
                // Moves the integration start forward so the next call only covers the new
                // interval.
                data.m_retentionLastCalculation = rc.ProgramTime;
            }
        }

        /// <summary>
        /// Adds the flow at the inject time, and the A and B shares of it at that time's
        /// percentages, to the run's consumption. The m_bInjectEluentAdded flag limits this to one
        /// addition per run; it waits until an inject time and both gradient ramps are known.
        /// </summary>
        void PreflightUpdateInjectPhaseEluentConsumption(PreflightEventArgs args)
        {
            HPGFlowHandlerPreflightData data = GetHPGFlowHandlerPreflightData(args.RunContext.CustomData);
            if (data != null && (data.retTimeThisTimestep != null)
                             && (data.m_injectTime != null)
                             && (data.m_bInjectEluentAdded == false) 
                             && (data.m_flowRamp != null) 
                             && (data.m_gradientRamps[0] != null) 
                             && (data.m_gradientRamps[1] != null))
            {
                double valueStart = data.m_flowRamp.ValueAt(data.m_injectTime);
                data.eluentConsumption[0] += valueStart;
                int pump2ASelectorChannel = data.m_selectorValues[0].HasValue ? (data.m_selectorValues[0].Value - 1) * 2 : 0;
                if (pump2ASelectorChannel > 0)
                {
                    double percStart = data.m_gradientRamps[0].ValueAt(data.m_injectTime);
                    data.eluentConsumption[pump2ASelectorChannel] += valueStart * percStart / 100.0;
                }
                int pump2BSelectorChannel = data.m_selectorValues[1].HasValue ? data.m_selectorValues[1].Value * 2 - 1 : 0;
                if (pump2BSelectorChannel > 0)
                {
                    double percStart = data.m_gradientRamps[1].ValueAt(data.m_injectTime);
                    data.eluentConsumption[pump2BSelectorChannel] += valueStart * percStart / 100.0;
                }
                // only once for tot inject eluent consumption
                data.m_bInjectEluentAdded = true;
            }
        }

        /// <summary>
        /// Once a composition step has been made, every gradient pump block whose solvent selector
        /// was not set explicitly in the run gets an error. Manual runs are exempt, and the flag
        /// stored at the end keeps the message from repeating after it was issued once.
        /// </summary>
        private void PreflightCheckComponentInitialized(PreflightEventArgs args)
        {
            HPGFlowHandlerPreflightData data = GetHPGFlowHandlerPreflightData(args.RunContext.CustomData);
            bool firstMsg = false;

            if (data == null || data.bErrorIssuedSolventInit || args.RunContext.IsManual)
            {
                return;
            }

            if (m_numberOfUsedSolvents > 1)
            {
                // check only for second pump, first one always set, because valve block does not change
                for (int pumpIdx = 1; pumpIdx < m_numberOfPumpBlocks; pumpIdx++)
                {
                    // error message that gradient set by system but not explicitly by user!
                    if (data != null && data.firstSolventStepTime != null && data.AtLeastOneCompositionSet
                        && !data.SolventSet(pumpIdx))
                    {
                        string text = string.Format(CmHelpers.Properties.RampHandlerResources.PF_Error_SolventNotSetExplicitly,
                            m_flowHandler.ComponentProperties[pumpIdx].Owner.Name, data.firstSolventStepTime.Minutes);

                        m_flowHandler.FlowNominalProperty.Device.AuditMessage(AuditLevel.Error, text);
                        firstMsg = true;
                    }
                }
            }
            data.bErrorIssuedSolventInit = firstMsg;
        }

        #endregion

        #region Runtime handling (Latch, Sync, Broadcast)

        /// <summary>
        /// Runtime latch opens a new time step: segments from a previous step that never reached a
        /// sync are discarded.
        /// </summary>
        private void m_ownerDevice_OnLatch(RuntimeEventArgs args)
        {
        	//just clear queues
			m_pendingFlowRamps.Clear();
			m_pendingGradientRamps.Clear();
        }

        /// <summary>
        /// Runtime sync applies queued segments in arrival order under the mutex, so the timer
        /// never samples a half-replaced ramp; the wait has no timeout.
        /// </summary>
        private void m_ownerDevice_OnSync(RuntimeEventArgs args)
        {
			m_updateMutex.WaitOne();
			try
            {
				//dequeue
				while (m_pendingFlowRamps.Count > 0)
				{
					RampSegment newSeg = (RampSegment)m_pendingFlowRamps.Dequeue();
					// Only segments for the nominal flow property replace the flow ramp; others
					// are dropped but still trigger an update.
					if (newSeg.Property == m_flowHandler.FlowNominalProperty)
					{
						m_currentFlowRamp = newSeg;
						m_currentFlowRamp.StartRamp();
					}
					UpdateFlow();
				}
				
				while (m_pendingGradientRamps.Count > 0)
				{
					RampSegment newSeg = (RampSegment)m_pendingGradientRamps.Dequeue();
						
					// Every queued gradient segment goes to block 1 regardless of which component
					// property raised it, and takes the curve currently set on the curve property.
					m_currentGradientRamp[1] = newSeg;
					m_currentGradientRamp[1].Curve = CurrentCurve;

					// handle isocratic run seperately
					if (IsocraticRun)
						CorrectIsoRuns(1);
						
					m_currentGradientRamp[1].StartRamp();

					UpdateCompositionGradients(1);
				}
            }
            catch {}

            m_updateMutex.ReleaseMutex();
        }

        /// <summary>
        /// True when every gradient ramp from block 1 upward is either missing or a zero-duration
        /// constant, i.e. the composition only changes by steps.
        /// </summary>
        private bool IsocraticRun
        {
            get
            {
                bool isCO = true;

                if (m_numberOfUsedSolvents > 1)
                {
                    isCO &= (m_currentGradientRamp[1] == null) || (m_currentGradientRamp[1].Duration == 0.0) && m_currentGradientRamp[1].IsConstant;
                }

                for (int i = 1; i < m_numberOfPumpBlocks; i++)
                {
                    isCO &= (m_currentGradientRamp[i] == null) || (m_currentGradientRamp[i].Duration == 0.0) && m_currentGradientRamp[i].IsConstant;
                }

                return isCO;
            }
        }
        /// <summary>
        /// Keeps the starting percentages of an isocratic run within 100 %. Any excess is taken
        /// from the end values of the other ramps in index order, skipping idx. For example starts
        /// summing to 120 with ramp 2 ending at 15 and ramp 3 at 30: ramp 2 goes to 0 (sum 105),
        /// then ramp 3 drops to 25 (sum 100).
        /// </summary>
        private void CorrectIsoRuns(int idx)
        {
            if (!IsocraticRun)
                return;

            // sum up first percentage start, correct end
            double compSum = 0.0;
            for (int i = 1; i < m_numberOfPumpBlocks; i++)
            {
                if(m_currentGradientRamp[i] != null)
                    compSum += m_currentGradientRamp[i].StartValue;
            }

            int rampA = 1;
            while (compSum > 100.0 && rampA < m_numberOfPumpBlocks)
            {
                if (rampA == idx || m_currentGradientRamp[rampA] == null)
                {
                    rampA++;
                    continue;
                }
                if (m_currentGradientRamp[rampA].EndValue < compSum - 100.0)
                {
                    // decrease whole value
                    compSum -= m_currentGradientRamp[rampA].EndValue;
                    m_currentGradientRamp[rampA].EndValue = 0.0;
                }
                else
                {
                    m_currentGradientRamp[rampA].EndValue -= (compSum - 100.0);
                    compSum = 100.0;
                }
                rampA++;
            }
        }

        /// <summary>
        /// Runtime hold handling: Hold and Inject freeze the ramps, Continue and InjectResponse
        /// resume them, and Abort stops the flow and freezes the gradients. m_onHold makes each
        /// freeze or resume happen only once per state change.
        /// </summary>
        private void m_ownerDevice_OnBroadcast(BroadcastEventArgs args)
        {
            switch (args.Broadcast)
            {
                case Broadcast.Hold:
                case Broadcast.Inject:
                    if (!m_onHold)
                    {
                        m_holdStartTime = DateTime.Now;
                        if (m_currentFlowRamp != null)
                            m_currentFlowRamp.Hold();
                        SwitchGradients(true);
                    }
                    m_onHold = true;
                    break;
                case Broadcast.Continue:
                case Broadcast.InjectResponse:
                    if (m_onHold)
                    {
                        if (m_currentFlowRamp != null)
                            m_currentFlowRamp.Continue();
                        SwitchGradients(false); 
                    }
                    m_onHold = false;
                    break;
                case Broadcast.Abort:
                    if (!m_onHold)
                    {
                        m_holdStartTime = DateTime.Now;
                        if (m_currentFlowRamp != null)
                            m_currentFlowRamp.StopFlow();
                        SwitchGradients(true);
                    }
                    m_onHold = true;
                    break;
            }
        }

        /// <summary>
        /// Freezes or resumes every existing gradient ramp, including block 0.
        /// </summary>
        private void SwitchGradients(bool hold)
        {
            for (int i = 0; i < m_numberOfPumpBlocks; i++)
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
        #endregion

        #region IUpdatedRampHandler implementation

        /// <summary>
        /// Update and set nominal flow property
        /// </summary>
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

        /// <summary>
        /// Update and set actual flow property
        /// </summary>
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
        /// Update and set gradients
        /// </summary>
        public bool UpdateSolventCompositions
        {
            get
            {
                return m_updateGradients;
            }
            // Turning composition updates on also turns on the solvent A update; turning them off
            // leaves the A flag as it was.
            set
            {
                m_updateGradients = value;
                if (m_updateGradients)
                    m_updateGradA = true;
            }
        }

        /// <summary>
        /// Update and set gradients A
        /// </summary>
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
        /// Update Time
        /// </summary>
        public Double TimeBetweenUpdates
        {
            get
            {
                if (m_updateTimer != null)
                {
                    return m_updateTimer.Interval;
                }
                return 0;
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
        /// get/set current MaxRampUp HW Setting
        /// </summary>
        public IDoubleProperty MaxRampUpProperty
        {
            get
            {
                return m_maxRampUpProp;
            }
            // Each assignment adds another preflight handler; the stored value also serves as the
            // ready-check fallback limit in the ramp checks.
            set
            {
                m_maxRampUpProp = value;
                if (m_maxRampUpProp != null)
                {
                    m_maxRampUpProp.OnPreflightSetProperty += new SetPropertyEventHandler(m_maxRampUpProp_OnPreflightSetProperty);
                }
            }
        }

        /// <summary>
        /// get/set current MaxRampDown HW Setting
        /// </summary>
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
        /// get/set current MotorOn
        /// </summary>
        public IIntProperty MotorOnProperty
        {
            get
            {
                return m_motorOnProp;
            }
            // Only an integer property with range 0..1 is accepted as the motor switch; anything
            // else leaves no motor property, and actual flow then always mirrors nominal.
            set
            {
                m_motorOnProp = null;
                if (value != null)
                {
                    ITypeInt itype = value.ValueType as ITypeInt;       // is type flag set to int?
                    if (itype != null)
                    {
                        if (itype.Minimum == 0 && itype.Maximum == 1)   // min. and max. value valid (on/off)?
                        {
                            m_motorOnProp = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// get/set backendproperty
        /// </summary>
        public IIntProperty CurveProperty
        {
            get
            {
                return m_curveProperty;
            }
            // Requires the ramp syntax flag because curve changes can arrive as ramps in
            // preflight; otherwise the field is cleared and an exception is thrown.
            set
            {
                m_curveProperty = null;
                if (value != null)
                {
                    if (value.IsRampSyntax)
                    {
                        m_curveProperty = value;
                        m_curveProperty.OnPreflightSetProperty += new SetPropertyEventHandler(m_curveProperty_OnPreflightSetProperty);
                        m_curveProperty.OnPreflightSetRamp += new SetRampEventHandler(m_curveProperty_OnPreflightSetRamp);
                    }
                    else
                    {
                        throw new Exception("Curve property must have ramp syntax flag");
                    }
                }
            }
        }

        /// <summary>
        /// get/set backendproperty
        /// </summary>
        public IIntProperty[] SolventSelectorProperties
        {
            // Replaces the selector list used by the handlers; handlers registered in the
            // constructor stay on the original properties.
            set
            {
                m_selectorProperties = value;
            }
        }

        /// <summary>
        /// current curve
        /// </summary>
        public int CurrentCurve
        {
            get
            {
                if (m_curveProperty != null)
                {
                    if (m_curveProperty.Value.HasValue)
                    {
                        return m_curveProperty.Value.Value;
                    }
                }
                return 5;
            }
        }

        public event FlowUpdatedEventHandler FlowValuesUpdated;
        /// <summary>
        /// Additional event fired after every calculation.
        /// Will return a array of doubles which represents the eluent consumption in the current batch entry and channel
        /// </summary>
        public event BatchPreflightEluentConsumptionUpdate OnBatchPreflightEluentConsumptionUpdate;
        /// <summary>
        /// establish communication to driver
        /// </summary>
        public void Connect()
        {
            m_updateTimer.Enabled = true;

            // get current solvent position 

            for (int i = 0; i < m_numberOfPumpBlocks; i++)
            {
                // current solvent selector setting
                if (m_selectorProperties != null && m_selectorProperties[i] != null && m_selectorProperties[i].Value.HasValue)
                {
                    m_currentSelektorSetting[i] = m_selectorProperties[i].Value.Value;
                }
                else
                {
                    m_currentSelektorSetting[i] = 0;
                }
            }
        }

        /// <summary>
        /// disconnect from driver
        /// </summary>
        public void Disconnect()
        {
            // Only stops the timer; event subscriptions and current ramps are kept.
            m_updateTimer.Enabled = false;
        }
        /// <summary>
        /// Callback to solvent Name property
        /// </summary>
        public event HPGSolventNamePropCB OnSolventNamePropertyCallback;

        #endregion

        #region Update ramp data

        /// <summary>
        /// Samples the current flow ramp into the nominal flow, keeping the previous value when no
        /// ramp exists. Actual flow mirrors it unless the motor switch reads 0. Both values are
        /// pushed to the properties per the update flags, and FlowValuesUpdated fires only when one
        /// of them changed.
        /// </summary>
        private void UpdateFlow()
        {
            double oldNominal = m_nominalFlow;
            double oldActual = m_actualFlow;

            // update flow rate
            m_nominalFlow = m_currentFlowRamp != null ? m_currentFlowRamp.CurrentValue : oldNominal;

            if (m_motorOnProp != null && m_motorOnProp.Value.HasValue && m_motorOnProp.Value.Value == 0)
            {
                // if motor is off , set actual flow to 0
                m_actualFlow = 0.0;
            }
            else
            {
                // if motor is on, mirror nominal 
                m_actualFlow = m_nominalFlow;
            }

            // set flow properties, if required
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
                // changes ?
                if (oldNominal != m_nominalFlow || oldActual != m_actualFlow)
                {
                    FlowUpdatedEventArgs args = new FlowUpdatedEventArgs(m_nominalFlow, m_actualFlow, m_percentage);
                    FlowValuesUpdated(this, args);
                }
            }
        }

        /// <summary>
        /// Samples one gradient ramp into its percentage and recomputes solvent A as the remainder,
        /// e.g. with two blocks and B at 30 %, A becomes 70 %. Writes the properties per the update
        /// flags and fires FlowValuesUpdated only when this block's percentage changed.
        /// </summary>
        private void UpdateCompositionGradients(int gradientIdx)
        {
            // update composition gradient
            double oldPercentage = m_percentage[gradientIdx];
            m_percentage[gradientIdx] = m_currentGradientRamp[gradientIdx] != null ? m_currentGradientRamp[gradientIdx].CurrentValue : oldPercentage;

            double solventA = 100.0;
            for (int i = 1; i < m_numberOfPumpBlocks; i++)
            {
                double percentValue = m_percentage[i];
                solventA -= percentValue;
            }
            m_percentage[0] = solventA;

            // set percentage properties, if required
            if (m_updateGradients)
            {
                m_flowHandler.ComponentProperties[gradientIdx].Update(m_percentage[gradientIdx]);
            }
            if (m_updateGradA)
            {
                m_flowHandler.ComponentProperties[0].Update(m_percentage[0]);
            }

            // event handler
            if (FlowValuesUpdated != null)
            {
                // changes ?
                if (oldPercentage != m_percentage[gradientIdx])
                {
                    FlowUpdatedEventArgs args = new FlowUpdatedEventArgs(m_nominalFlow, m_actualFlow, m_percentage);
                    FlowValuesUpdated(this, args);
                }
            }
        }

        #endregion

        #region Update Rate and Duration

        /// <summary>
        /// Stores the max ramp up value given in the method for this run;
        /// FlowNominalProperty_OnPreflightSetRamp prefers it over the property value.
        /// </summary>
        private void m_maxRampUpProp_OnPreflightSetProperty(SetPropertyEventArgs args)
        {
            HPGFlowHandlerPreflightData data = GetHPGFlowHandlerPreflightData(args.RunContext.CustomData);
            SetDoublePropertyEventArgs propArgs = args as SetDoublePropertyEventArgs;
            if (data != null)
            {
                data.m_maxRampUpValue = propArgs.NewValue;
            }
        }

        /// <summary>
        /// Same for the max ramp down limit.
        /// </summary>
        private void m_maxRampDownProp_OnPreflightSetProperty(SetPropertyEventArgs args)
        {
            HPGFlowHandlerPreflightData data = GetHPGFlowHandlerPreflightData(args.RunContext.CustomData);
            SetDoublePropertyEventArgs propArgs = args as SetDoublePropertyEventArgs;
            if (data != null)
            {
                data.m_maxRampDownValue = propArgs.NewValue;
            }
        }

        #endregion

        #region Helper methodds
        /// <summary>
        /// HPGFLH specific function, since used also in other handlers (dont wanna lose my inheritance), which used other contxt
        /// </summary>
        /// <param name="blob"></param>
        /// <returns></returns>
        private HPGFlowHandlerPreflightData GetHPGFlowHandlerPreflightData( object blob )
        {
            HPGFlowHandlerRunContext shc = blob as HPGFlowHandlerRunContext;
            if( shc != null )
            {
                int idx = 0;
                return shc.HPGFlowHandlerPreflightData(idx);
            }
            else
            {
                return null;
            }
        }
        #endregion
    }
}
