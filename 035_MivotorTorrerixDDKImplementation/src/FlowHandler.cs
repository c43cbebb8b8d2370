using System;
using D = Mivotor.Torrerix.Symbols;
using View = Mivotor.Torrerix.Symbols.Views;
using Mivotor.Torrerix.PhysicalUnits;
using Mivotor.Torrerix.Symbols;
using Mivotor.PhysicalUnits;

namespace Mivotor.Torrerix.DDK.Implementation
{
    /// <summary>
    /// One segment of a flow or solvent ramp. Duration is in minutes. A start value of -1 marks a
    /// constant setting that has no ramp.
    /// </summary>
    public class RampSegment
    {
	    #region member variables

	    private double m_duration;
	    private double m_startValue;
	    private double m_endValue;
	    private int m_curve; // 0-10: 0-4 convex, 5:linear, 6-10: concave
	    private Mivotor.Torrerix.Symbols.IProperty m_property;
	    private RetentionTime m_retentionStart;

	    // setting up retention time states
	    private DateTime m_realStartTime;
	    private TimeSpan m_sumOfHoldTimes;
	    private DateTime m_startHold;
	    private RampRunState m_runState;

	    private bool m_readyCheckStartValues;
	    #endregion

	    #region public properties
	    public RetentionTime StartTime
	    {
		    get { return m_retentionStart; }
	    }

	    public double Duration
	    {
		    get
		    {
			    // 0.00017 minutes is about 0.01 seconds. Any shorter duration counts as an instant
			    // step.
			    if (m_duration <= 0.00017) // 10**-2 sec
				    return 0.0;
			    return m_duration;
		    }
	    }

	    public double StartValue
	    {
		    get
		    {
			    // For a constant segment, -1 is not a real start value, so the end value is
			    // reported in its place.
			    if (m_duration == 0 && m_startValue == -1)
			    {
				    return m_endValue;
			    }
			    return m_startValue;
		    }
	    }

	    public double EndValue
	    {
		    get { return m_endValue; }
		    set { m_endValue = value; }
	    }

	    public bool IsStep
	    {
		    // A step is an instantaneous jump between two different real values. Constant
		    // segments, which start at -1, are excluded.
		    get { return m_duration < 0.00017 && m_startValue >= 0.0 && m_startValue != m_endValue; }
	    }

	    public bool IsConstant
	    {
		    get { return (m_duration == 0.0) && (m_startValue == -1); }
	    }

	    public IProperty Property
	    {
		    get { return m_property; }
	    }

	    public bool IsReadyCheckStartValue
	    {
		    get{ return m_readyCheckStartValues;}
	    }

	    #endregion

	    #region constructors
	    public RampSegment(SetDoubleRampEventArgs args)
	    {
		    m_duration = Convert.ToDouble(args.Duration.Minutes);
		    m_startValue = Convert.ToDouble(args.StartValue.Value);
		    m_endValue = Convert.ToDouble(args.EndValue.Value);
		    m_curve = 5;

		    m_property = args.Property;
		    m_retentionStart = args.RetentionTime;

		    // The segment starts in Hold, so CurrentValue stays frozen until StartRamp is called.
		    m_runState = RampRunState.Hold; // default until notified that executing begins
		    m_startHold = DateTime.Now; // set to current time -> running state begin overwrites this anyway
	    }

	    public RampSegment(SetDoublePropertyEventArgs args)
	    {
		    m_startValue = -1;
		    m_endValue = Convert.ToDouble(args.NewValue);
		    m_curve = 5;
		    m_property = args.Property;
		    m_retentionStart = args.RetentionTime;

		    m_runState = RampRunState.Hold; // default until notified that executing begins
		    m_startHold = DateTime.Now; // set to current time -> running state begin overwrites this anyway
	    }

        public RampSegment(IDoubleProperty prop, RetentionTime startTime)
        {
            m_startValue = -1;
            // A property with no value yields a constant 0.
            m_endValue = prop.Value != null ? prop.Value.Value : 0;
            m_curve = 5;
            m_property = prop;
            m_retentionStart = startTime;

            m_runState = RampRunState.Hold; // default until notified that executing begins
            m_startHold = DateTime.Now; // set to current time -> running state begin overwrites this anyway

            // This marks the segment as a placeholder taken from the current property value, so
            // SolventSet and AtLeastOneSolventSet do not count it.
            m_readyCheckStartValues = true;
        }

        public RampSegment(double duration, IDoubleProperty prop, RetentionTime startTime)
        {
            m_duration = duration;
            m_curve = 5;
            // start at zero; then ramp up to endvalue linearly;
            // even if start is not 0 but duration 0 => code would use start
            // as endvalue => make exceptional case
            if (duration != 0)
                m_startValue = 0;
            else
                m_startValue = -1; // not an allowed value
            m_property = prop;
            m_retentionStart = startTime;

            m_runState = RampRunState.Hold; // default until notified that executing begins
            m_startHold = DateTime.Now; // set to current time -> running state begin overwrites this anyway

            m_readyCheckStartValues = true;
        }

        public RampSegment(double value, double duration, IDoubleProperty prop, RetentionTime startTime)
        {
            // Negative values are clamped to 0. A zero duration makes the segment constant, with a
            // start of -1.
            if (value < 0)
                value = 0;

            if (duration != 0)
                m_startValue = value;
            else
                m_startValue = -1; // not an allowed value

            m_duration = duration;
            m_endValue = value;
            m_curve = 5;
            m_property = prop;
            m_retentionStart = startTime;

            m_runState = RampRunState.Hold; // default until notified that executing begins
            m_startHold = DateTime.Now; // set to current time -> running state begin overwrites this anyway

            m_readyCheckStartValues = true;
        }
        #endregion

        #region private control functions
        internal void StartRamp()
	    {
		    // Elapsed ramp time is measured from this instant, less the sum of completed holds.
		    m_realStartTime	= DateTime.Now;
		    m_sumOfHoldTimes = new TimeSpan();

            System.Diagnostics.Trace.WriteLine("Received Start: " + m_realStartTime.ToLongTimeString());
		    m_runState = RampRunState.Run;
	    }

	    internal void Hold()
	    {
		    m_startHold = DateTime.Now;
		    m_runState = RampRunState.Hold;
	    }

	    internal void StopFlow()
	    {
		    m_startHold = DateTime.Now;
		    m_runState = RampRunState.Stop;
	    }

	    internal void Continue()
	    {
		    // The finished hold interval is added only on Continue. CurrentValue subtracts any
		    // hold still in progress itself.
		    m_sumOfHoldTimes += DateTime.Now - m_startHold;
		    m_runState = RampRunState.Run;
	    }

	    //! gives current value
	    internal double CurrentValue
	    {
		    get
		    {
			    double retVal;
                // Example: started at 10:00:00, held for 30 seconds, read at 10:02:00 while
                // running: currTime is 1.5 minutes.
                TimeSpan currTime = DateTime.Now - m_realStartTime - m_sumOfHoldTimes;
                if (m_runState != RampRunState.Run)
                    currTime -= (DateTime.Now - m_startHold);

			    if (m_runState != RampRunState.Stop)
			    {
                    // With a 2-minute ramp from 0 to 10 and currTime of 1.5 minutes, the linear
                    // value is 7.5. From 2 minutes on, it stays at 10.
                    if (m_duration > 0 && currTime.TotalMinutes < m_duration) // so now we are doing a ramp!
                        retVal = CalculateValueAt(currTime.TotalMinutes);
				    else // constant value
					    retVal = m_endValue;
			    }
			    else // STOP! => zero value :)
				    retVal = 0;
			    return retVal;
		    }
	    }

        double CalculateValueAt(double t)
        {
            if (m_curve == 5) // => LINEAR
            {
                // Example: start 20, end 80, duration 4, t 1 gives 20 + 0.25 × 60 = 35.
                return m_startValue + ((t / m_duration) * (m_endValue - m_startValue));
            }
            else // concave or convex: piecewise transformed linear equations
            {
                double intermedtimevalue;
                if (m_curve < 5) // convex
                {
                    // cFactor equals 2^-10, so the exponential term is 1 at t=0 and 0 at
                    // t=duration, and both curve kinds pass exactly through the start and end
                    // values.
                    intermedtimevalue = (Math.Pow(2, -10 * t / m_duration) - cFactor) / (1 - cFactor);
                    // k/4 weights the linear share against the exponential share. Only m_kValues
                    // entries 0 to 9 exist, so a curve of 10 throws IndexOutOfRangeException.
                    return m_startValue +
                           (1 - (m_kValues[m_curve] / 4.0)) * (m_endValue - m_startValue) * (1 - intermedtimevalue) +
                           (m_kValues[m_curve] / 4.0) * (m_endValue - m_startValue) * t / m_duration;
                }
                else // concave
                {
                    intermedtimevalue = (Math.Pow(2, -10 * (m_duration - t) / m_duration) - cFactor) / (1 - cFactor);
                    return m_startValue +
                           (1 - (m_kValues[m_curve] / 4.0)) * (m_endValue - m_startValue) * intermedtimevalue +
                           (m_kValues[m_curve] / 4.0) * (m_endValue - m_startValue) * t / m_duration;
                }
            }
        }

	    /// <summary>
	    /// Gets/Sets interpolation method used by this segment (range: 0 - 10)
	    /// 0..4: convex, 5: linear, 6..10: concave
	    /// </summary>
	    internal int Curve
	    {
		    get { return m_curve; }
		    set { m_curve = value; }
	    }
	    #endregion

	    #region methods
	    /// <summary>
	    /// A constant segment counts as active at every time, even a null one. Otherwise both ends
	    /// of the range are inclusive.
	    /// </summary>
	    public bool IsActiveRampAt(RetentionTime time)
	    {
		    if (IsConstant ||
			    time != null && 
			    time.Minutes >= m_retentionStart.Minutes &&
			    time.Minutes <= m_retentionStart.Minutes + m_duration)
		    {
			    return true;
		    }

		    return false;
	    }

        public double ValueAt(RetentionTime time)
	    {
		    // An initial time or a missing start time returns the end value. If the time falls
		    // before the start, it returns the start value, which for a constant segment is its end value.
		    if (time.Initial || m_retentionStart == null)
			    return m_endValue;

		    double dt = time.Minutes - m_retentionStart.Minutes;
		    if (dt < 0)
		    {
			    return StartValue;
		    }
		    else if (dt >= Duration || Duration < 0.00017)
		    {
			    return m_endValue;
		    }

		    return CalculateValueAt(dt);
	    }

        public bool IsZeroRamp
        {
            // The zero end value is compared exactly, so a value computed near zero does not
            // count.
            get { return m_endValue == 0 && (m_startValue == 0 || m_startValue == -1); }
        }

        #endregion

	    #region curve interpolation calculation helper
		// convex has 5 possible values (0-4). This array gives the actual k-value for each.
	    static int[] m_kValues = new int[]{0,0,1,2,3,4,3,2,1,0};

	    static double cFactor = 0.0009765625; //// same as Math.Pow(2, -10) but much faster
	    #endregion
    }

    /// <summary>
    ///  Container for FlowHandler specific data stored during preflight.
    ///  This is used to make overlapping reentry of flow handler HandlePreflightCommandControl()
    ///  during CommandRun or inside CommandFillRun3 possible
    /// </summary>
    public class FlowHandlerPreflightData
    {
        #region member variables
        public RampSegment m_flowRamp;
        public RampSegment[] m_gradientRamps;

		public RetentionTime firstSolventStepTime;

		public double? m_maxRampUpValue;
		public double? m_maxRampDownValue;

        public double[] eluentConsumption;

        public RetentionTime m_injectTime;
        public bool m_bInjectEluentAdded;
        public bool m_bIsDiagnosticsRun;

        public bool bCurveSetInThisTimestamp;
        public bool bCurveSetInThisPGM;
        public int? nCurveSetAtThisTimeStep;
        public bool bTimestampWithoutCurveSetting;
		public bool bFlowRampSetThisTimestep;
        public bool bAtLeastOneSolventSetAtThisTimeStep;
        public RetentionTime retTimeThisTimestep;

        public int noOfRamps;
        private int m_noOfSolvents;

	    public bool bErrorIssuedSolventInit;

	    #endregion

        #region constructors

        public FlowHandlerPreflightData(int noOfSolvents)
        {
            nCurveSetAtThisTimeStep = null;

            // Per-solvent arrays are sized by noOfSolvents, and each index stands for one solvent
            // component.
            m_gradientRamps = new RampSegment[noOfSolvents];
	        eluentConsumption = new double[noOfSolvents];
	        m_noOfSolvents = noOfSolvents;
        }

        #endregion

        #region properties
        public int NumberOfSolvents
        {
            get { return m_noOfSolvents;  }
        }

        public bool AtLeastOneSolventSet
        {
            // through this checking, one can even set solvents
            // without using the IDoubleProperty logic. The bool
            // value m_readyCheckStartValues has to be explicitly
            // set for this.

            get
            {
                if (m_gradientRamps == null)
                    return false;

                bool bAtLeastOne = false;
                foreach (RampSegment ramp in m_gradientRamps)
                {
                    // Placeholder segments built from current property values are skipped, so only
                    // solvents actually set by the program count.
                    if (ramp != null && !ramp.IsReadyCheckStartValue) // to be safe
                    {
                        bAtLeastOne = true;
                        break;
                    }
                }

                return bAtLeastOne;
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// Condition cannot be formulated as !SolventSet(ComponentIdx.EnumB),
        /// Because this would be true even before the ChangeProperty command
        /// for that solvent
        /// </summary>
        /// <param name="compIdx"></param>
        /// <returns></returns>
        public bool SolventSet(int compIdx)
        {
            // note these two indices are not the same!
            if (compIdx < m_gradientRamps.Length) 
                if (m_gradientRamps[compIdx] != null) 
                    if (!m_gradientRamps[compIdx].IsReadyCheckStartValue) 
                        return true;

            return false;
        }

        public double? DurationNextRampStep
        {
            get
            {
                // search for the smallest non-constant ramp starting up
                // from the second gradient ramp position
                double? dDurationNextRampStep = null;

                // dynamic help variable for flow ramping
                if (m_flowRamp != null && !m_flowRamp.IsConstant)
                    dDurationNextRampStep = (m_flowRamp.Duration);
                else if (m_flowRamp == null)
                    return null;
                
                if (m_gradientRamps == null)
                    return null;

                // note that ramps[0] can and should always be null
                for (int comp = 1; comp < m_gradientRamps.Length; comp++)
                {
                    if (m_gradientRamps[comp] != null)
                    {
                        if (!m_gradientRamps[comp].IsConstant)
                            if (m_gradientRamps[comp].Duration < dDurationNextRampStep)
                                dDurationNextRampStep = (m_gradientRamps[comp].Duration);
                    }
                    else
                        return null;
                }

                return dDurationNextRampStep;
            }
        }

        public double? PercentAAt(RetentionTime time)
        {
            double percentA = 100;

            // Index 0 is never summed, so solvent A is taken as 100 minus the others. The result
            // is null if any other solvent has no segment active at that time.
            for (int idx = 1; idx < m_gradientRamps.Length; idx++)
            {
                if (m_gradientRamps[idx] == null || !m_gradientRamps[idx].IsActiveRampAt(time))
                    return null;
                percentA -= m_gradientRamps[idx].ValueAt(time);
            }
            return percentA;
        }
        #endregion
    }

    /// <summary>
    /// Container for FlowHandler specific data stored during a run.
    /// Each flow handler uses two instances for each pump - one for analytical flow and one for phase A.
    /// This is not used for isocratic pumps - here only flowramps are stored.
    /// This is used to make overlapping reentry of flow handler HandlePreflightCommandControl()
    /// during CommandRun or inside CommandFillRun3 and (possibly) overlapping of CommandFillRun3
    /// for an upcoming run possible
    /// </summary>
    public class FlowHandlerRunContext
    {
        #region member variables
        /// <summary>
        /// Both entries are always created, so FlowHandlerPreflightData(0) and (1) are non-null for
        /// a new context.
        /// </summary>
        private FlowHandlerPreflightData[] m_pfData; // [0] is classic data (gradient ramps and flow), [1] is data for balancing ramp
        private object[] m_customData;
        #endregion

        #region Constructors
        public FlowHandlerRunContext(int noOfSolvents)
        {
            m_pfData = new FlowHandlerPreflightData[2];
            if (m_pfData != null)
            {
                m_pfData[0] = new FlowHandlerPreflightData(noOfSolvents);
                m_pfData[1] = new FlowHandlerPreflightData(noOfSolvents);
            }
            m_customData = new object[2];
        }

        public FlowHandlerRunContext(int noOfSolvents1, int noOfSolvents2)
        {
            m_pfData = new FlowHandlerPreflightData[2];
            if (m_pfData != null)
            {
                m_pfData[0] = new FlowHandlerPreflightData(noOfSolvents1);
                m_pfData[1] = new FlowHandlerPreflightData(noOfSolvents2);
            }
            m_customData = new object[2];
        }

        #endregion

        #region Methods

        public FlowHandlerPreflightData FlowHandlerPreflightData()
        {
            return FlowHandlerPreflightData(0);
        }

        public FlowHandlerPreflightData FlowHandlerPreflightData(int idx)
        {
            if (m_pfData != null && m_pfData.Length > idx)
                return m_pfData[idx];

            return null;
        }

        public void SetCustomData(int flowIdx, object value)
        {
            // flowIdx is 1-based, so 1 and 2 map to slots 0 and 1, and any other index is ignored.
            if (flowIdx == 1 || flowIdx == 2)
                m_customData[flowIdx - 1] = value;
        }

        public object CustomData(int flowIdx)
        {
            if (flowIdx == 1 || flowIdx == 2)
                return m_customData[flowIdx - 1];

            return null;
        }
        #endregion
    }

    /// <summary>
    /// Utility class for supporting DDK device flow handling
    /// </summary>
    internal class FlowHandler : IFlowHandler
	{
		#region member variables
		private IDevice m_Device;
		private IDoubleProperty m_FlowNominalProperty;
		private IDoubleProperty m_FlowValueProperty;
		private IDoubleProperty[] m_ComponentProperties;
		private IStringProperty[] m_EquateProperties;
		private bool m_NoAutoUpdateForEquateProperties;
		#endregion

		#region IFlowHandler members

		public IDoubleProperty[] ComponentProperties { get { return m_ComponentProperties; } }
		public IDoubleProperty FlowNominalProperty { get { return m_FlowNominalProperty; } }
		public IDoubleProperty FlowValueProperty { get { return m_FlowValueProperty; } }

		#endregion

		#region constructor
		internal FlowHandler(IDevice device, IDoubleProperty flowNominalProperty, IDoubleProperty flowValueProperty, IDoubleProperty[] componentProperties, IStringProperty[] equateProperties)
		{
			m_Device = device;
			m_FlowNominalProperty = flowNominalProperty;
			m_FlowValueProperty = flowValueProperty;
			m_ComponentProperties = componentProperties;
			m_EquateProperties = equateProperties;

			// The handler subscribes for the device's lifetime and is never unsubscribed in the
			// code shown.
			m_Device.OnPreflightSync += new PreflightEventHandler(m_Device_OnPreflightSync);
		}

		/// <summary>
		/// IDevice.OnPreflightSync event handler
		/// This member function is called during program preflight and is responsible for
		/// scanning the program for flow commands to build the flow ramp.
		/// </summary>
		/// <param name="args">Preflight arguments from IDevice.OnPreflightSync</param>
		void m_Device_OnPreflightSync(PreflightEventArgs args)
		{
			// Devices without component properties get no check of the percentage sums.
			if (m_ComponentProperties == null)
				return;

			double total = 0;
			double totalStart = 0;
			double totalEnd = 0;
			int idx = 0;

			// step backwards until reaching the start of the program (last time the device reference was
			// latched, normally PrerunTime)
			idx = args.RunContext.ProgramSteps.Count - 1;
			// Scanning backwards finds the last latch step. If there is none, idx ends at -1 and
			// the increment starts the scan at step 0.
			for (; idx >= 0; --idx)
				if (args.RunContext.ProgramSteps[idx] is ILatchStep)
					break;
			// advance one step to point to the first actual stage step
			++idx;

			for (; idx < args.RunContext.ProgramSteps.Count; ++idx)
			{
				IProgramStep step = args.RunContext.ProgramSteps[idx] as IProgramStep;
				IPropertyAssignmentStep aCStep = step as IPropertyAssignmentStep;
				if (aCStep != null)
				{
					IDoublePropertyValue propVal = aCStep.Value as IDoublePropertyValue;
					if (propVal != null)
					{
						foreach (IDoubleProperty prop in m_ComponentProperties)
						{
							if (propVal.Property == prop)
							{
								if (propVal.Value != null)
								{
									// Every assignment to any component is summed across the whole
									// stage, so reassigning the same solvent counts it twice
									// toward the 100% check.
									total += propVal.Value.Value;
								}
							}
						}
					}
				}

				IRampStep rampStepC = step as IRampStep;
				if (rampStepC != null)
				{
					IDoublePropertyValue propValStart = rampStepC.StartValue as IDoublePropertyValue;
					IDoublePropertyValue propValEnd = rampStepC.EndValue as IDoublePropertyValue;

					foreach (IDoubleProperty prop in m_ComponentProperties)
					{
						// This assumes both ramp values are IDoublePropertyValue. Any other type
						// gives null here and throws.
						if (propValStart.Property == prop)
						{
							if (propValStart.Value != null)
							{
								totalStart += propValStart.Value.Value;
							}
						}
						if (propValEnd.Property == prop)
						{
							if (propValEnd.Value != null)
							{
								totalEnd += propValEnd.Value.Value;
							}
						}
						// don't break here, could be the same ramp step with different properties
					}
				}
			}

			// Totals over 100 only raise audit warnings; preflight is not stopped.
			if (total > 100.0)
			{
				string Message = String.Format(Properties.Resources.MSG_FLOW_SUM_EXCEEDS_100, total);
				m_Device.AuditMessage(D.AuditLevel.Warning, Message);
			}

			if (totalStart > 100.0)
			{
				string Message = String.Format(Properties.Resources.MSG_FLOW_START_SUM_EXCEEDS_100, totalStart);
				m_Device.AuditMessage(D.AuditLevel.Warning, Message);
			}

			if (totalEnd > 100.0)
			{
				string Message = String.Format(Properties.Resources.MSG_FLOW_END_SUM_EXCEEDS_100, totalEnd);
				m_Device.AuditMessage(D.AuditLevel.Warning, Message);
			}
		}

		IDevice Device
		{
			get { return m_Device; }
		}

		public IStringProperty[] EquateProperties
		{
			get { return m_EquateProperties; }
		}

		public IFlowRampHandler CreateFlowRampHandler()
		{
			return new FlowRampHandler(this);
		}

		public bool NoAutoUpdateForEquateProperties
		{
			get { return m_NoAutoUpdateForEquateProperties; }
			set { m_NoAutoUpdateForEquateProperties =  value; }
		}
		#endregion


	}
}
