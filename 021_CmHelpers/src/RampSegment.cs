using System;
using Mivotor.Torrerix.Symbols;

namespace CmHelpers
{
  /// <summary>
  /// One ramp of a double property over retention time. A start value of -1 together with a zero
  /// duration marks a constant, which has no ramp.
  /// </summary>
  public class RampSegment
  {
    #region property
    /// <summary>
    /// Start time of this ramp segment.
    /// </summary>
    public RetentionTime StartTime
    {
      get { return m_retentionStart; }
    }
    
    /// <summary>
    /// Duration of this ramp segment.
    /// Durations up to 0.00017 minutes (about 10 msec) are reported as 0.0.
    /// </summary>
    public double Duration
    {
      get
      {
        // Durations at or below 0.00017 minutes count as zero for callers, but calculations still
        // use the raw value.
        return (m_duration > 0.00017) ? m_duration : 0.0;
      }
    }
    
    /// <summary>
    /// Start value of this ramp segment. A negative values inducates a non-set value.
    /// </summary>
    public double StartValue
    {
      get
      {
	      if (m_duration == 0.0 && m_startValue == -1.0) {
		      // constant, so return #EndValue
		      return m_endValue;
	      }
        return m_startValue;
      }
    }

    /// <summary>
    /// End value of this ramp segment
    /// </summary>
    public double EndValue
    {
      get { return m_endValue; }
      set { m_endValue = value; }
    }

    /// <summary>
    /// Determine, if this ramp represents a step with a duration below 0.00017 minutes (about 10 msec).
    /// Such a duration will never be reached by the computation method.
    /// </summary>
    public bool IsStep
    {
      get
      {
        return (m_duration < 0.00017 && m_startValue >= 0 && m_startValue != m_endValue);
      }
    }

    /// <summary>
    /// Determine, is this ramp represents a constant value (infinit ramp).
    /// </summary>
    public bool IsConstant
    {
      get { return (m_duration == 0.0 && m_startValue == -1.0); }
    }

    /// <summary>
    /// Get the property which owns this ramp. This can be any instrument property,
    /// but also the injection or data collection property.
    /// </summary>
    public IProperty Property
    {
      get { return m_property; }
    }

    /// <summary>
    /// Determine, if the Segment belongs to the starting ramps and is only meant for
    /// starting values.
    /// </summary>
    public bool IsReadyCheckStartValue
    {
      get { return m_readyCheckStartValues; }
    }
    #endregion property

    #region methods
    /// <summary>
    /// Copies a segment, optionally as its complement to 100. This lets a percentage of one
    /// component be expressed as the other. An unset start value of -1 stays -1 rather than
    /// becoming 101.
    /// </summary>
    public RampSegment(RampSegment segment, bool invert)
    {
      m_duration = segment.m_duration;
      if (invert)
      {
        if (segment.m_startValue >= 0)
          m_startValue = 100.0 - segment.m_startValue;
        else
          m_startValue = -1;

        m_endValue = 100.0 - segment.m_endValue;
      }
      else
      {
        m_startValue = segment.m_startValue;
        m_endValue = segment.m_endValue;
      }
      m_curve = segment.Curve;
      m_property = segment.m_property;
      m_retentionStart = segment.m_retentionStart;
      m_realStartTime = segment.m_realStartTime;
      m_sumOfHoldTimes = segment.m_sumOfHoldTimes;
      m_startHold = segment.m_startHold;
      m_runState = segment.m_runState;
      m_readyCheckStartValues = segment.m_readyCheckStartValues;
    }
    

    public RampSegment(SetDoubleRampEventArgs args)
    {
      m_duration = Convert.ToDouble(args.Duration.Minutes);
      double startVal = Convert.ToDouble(args.StartValue.Value);
      double endVal = Convert.ToDouble(args.EndValue.Value);
      // A zero duration with equal start and end values collapses to a constant.
      if (m_duration != 0.0 || startVal != endVal)
      {
        m_startValue = startVal;
      }
      else
      {
        // constant
        m_startValue = -1.0;
      }
      m_endValue = endVal;
      m_curve = 5; // default: linear
      m_property = args.Property;
      m_retentionStart = args.RetentionTime;


      // Fill very infos, as this initialization could get af runtime
      m_runState = RampRunState.Hold;
      m_startHold = DateTime.Now;
    }

    /// <summary>
    /// m_duration is left at 0, so together with the start value of -1 this segment is constant.
    /// </summary>
    public RampSegment(SetDoublePropertyEventArgs args)
    {
      m_startValue = -1.0;
      m_endValue = Convert.ToDouble(args.NewValue);
      m_curve = 5; // default: linear
      m_property = args.Property;
      m_retentionStart = args.RetentionTime;

      // Fill very infos, as this initialization could get af runtime
      m_runState = RampRunState.Hold;
      m_startHold = DateTime.Now;
    }

    /// <summary>
    /// Seeds a constant start value from the current property value, using 0 when the property is
    /// unset. It is flagged as ready-check only, so it does not count as set by the method.
    /// </summary>
    public RampSegment(IDoubleProperty prop, RetentionTime startTime)
    {
      m_duration = 0.0;
      m_startValue = -1.0;
      m_endValue = prop.Value.HasValue ? prop.Value.Value : 0.0;
      m_curve = 5; // default: linear
      m_property = prop;
      m_retentionStart = startTime;

      // Fill very infos, as this initialization could get af runtime
      m_runState = RampRunState.Hold;
      m_startHold = DateTime.Now;
      m_readyCheckStartValues = true;
    }

    /// <summary>
    /// The end value is left at 0 here. A non-zero duration therefore ramps from 0 to 0.
    /// </summary>
    public RampSegment(double duration, IDoubleProperty prop, RetentionTime startTime)
    {
      m_duration = duration;
      m_curve = 5; // default: linear
      if (duration != 0.0)
      {
        m_startValue = 0.0;
      }
      else
      {
        // constant
        m_startValue = -1.0;
      }
      m_property = prop;
      m_retentionStart = startTime;

      // Fill very infos, as this initialization could get af runtime
      m_runState = RampRunState.Hold;
      m_startHold = DateTime.Now;
      m_readyCheckStartValues = true;
    }

    public RampSegment(
      double value,
      double duration,
      IDoubleProperty prop,
      RetentionTime startTime)
    {
      // Negative values are clamped to 0, because negative start values mean unset.
      if (value < 0)
        value = 0;

      if (duration != 0.0)
      {
        m_startValue = value;
      }
      else
      {
        // constant
        m_startValue = -1.0;
      }
      m_duration = duration;
      m_endValue = value;

      m_curve = 5; // default: linear
      m_property = prop;
      m_retentionStart = startTime;

      // Fill very infos, as this initialization could get af runtime
      m_runState = RampRunState.Hold;
      m_startHold = DateTime.Now;
      m_readyCheckStartValues = true;
    }

    public RampSegment(
      double startValue,
      double endValue,
      double duration,
      int curve,
      IDoubleProperty prop,
      RetentionTime startTime)
    {
      // Both values are clamped to 0 so a negative start cannot be mistaken for the unset marker.
      if (startValue < 0)
        startValue = 0;
      if (endValue < 0)
        endValue = 0;

      if (duration != 0.0)
      {
        m_startValue = startValue;
      }
      else
      {
        // constant
        m_startValue = -1.0;
      }
      m_duration = duration;
      m_endValue = endValue;
      m_curve = curve;
      m_property = prop;
      m_retentionStart = startTime;

      // Fill very infos, as this initialization could get af runtime
      m_runState = RampRunState.Hold;
      m_startHold = DateTime.Now;

      m_readyCheckStartValues = false;
    }

    /// <summary>
    /// Resets the hold accumulator, so each start measures elapsed time afresh.
    /// </summary>
    internal void StartRamp()
    {
      m_realStartTime = DateTime.Now;
      m_sumOfHoldTimes = new TimeSpan(0);
      System.Diagnostics.Trace.WriteLine(
        "Received Start: " + m_realStartTime.ToLongTimeString());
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


    /// <summary>
    /// Adds the time since the last Hold or StopFlow, so that time is excluded from ramp progress.
    /// </summary>
    internal void Continue()
    {
      m_sumOfHoldTimes += DateTime.Now - m_startHold;
      m_runState = RampRunState.Run;
    }


    internal double CurrentValue
    {
      get
      {
        double val;
        // Elapsed run time excludes all completed holds. While holding, the current hold is
        // subtracted too, so the value freezes.
        TimeSpan timeSinceStart = DateTime.Now - m_realStartTime - m_sumOfHoldTimes;
        if (RampRunState.Hold == m_runState)
        {
          timeSinceStart -= (DateTime.Now - m_startHold);
        }
        if (RampRunState.Stop != m_runState)
        {
          if (m_duration > 0.0 && timeSinceStart.TotalMinutes < m_duration)
            val = CalculateValueAt(timeSinceStart.TotalMinutes);
          else
            val = m_endValue;
        }
        else
        {
          // A stopped ramp reports 0 regardless of its values.
          val = 0.0;
        }
        return val;
      }
    }

    
    /// <summary>
    /// Weights for the linear part of curved ramps, indexed by curve 0 to 9. Curve 10 would fall
    /// outside this table.
    /// </summary>
    private static int[] m_kValues = {0, 0, 1, 2, 3, 4, 3, 2, 1, 0};
    /// <summary>
    /// 2^-10. It normalises the exponential term so that it is exactly 1 at t=0 and exactly 0 at
    /// t=duration.
    /// </summary>
    private static double cFactor = 0.0009765625;

    /// <summary>
    /// t is minutes since the ramp start and must lie in [0, duration), with a non-zero duration.
    /// </summary>
    private double CalculateValueAt(double t)
    {
      if (m_curve == 5)
      {
        // Linear: from 10 to 50 over 4 min, t=1 gives 10 + 0.25*40 = 20.
        return m_startValue + (t / m_duration) * (m_endValue - m_startValue);
      }
      else
      {
        double fCPart;
        
        // The value is a mix of an exponential part and a linear part weighted k/4. Curves 0 and 9
        // give k=0, which is purely exponential, and curves 4 and 6 are nearest linear. Both forms
        // meet the start value at t=0 and the end value at t=duration.
        if (m_curve < 5) 
        {
          // Rampkurve (gebogen nach unten)
          fCPart = (Math.Pow(2.0, -10.0 * t / m_duration) - cFactor) / (1.0 - cFactor);
          return m_startValue +
                 (1.0 - (double)m_kValues[m_curve] / 4.0) * (m_endValue - m_startValue) * (1.0 - fCPart) +
                 ((double)m_kValues[m_curve] / 4.0) * (m_endValue - m_startValue) * (t / m_duration);
        }
        else
        {
          // Rampkurve (gebogen nach oben)
          fCPart = (Math.Pow(2.0, -10.0 * (m_duration - t) / m_duration) - cFactor) / (1.0 - cFactor);
          return m_startValue +
                 (1.0 - (double)m_kValues[m_curve] / 4.0) * (m_endValue - m_startValue) * (fCPart) +
                 ((double)m_kValues[m_curve] / 4.0) * (m_endValue - m_startValue) * (t / m_duration);
        }
      }
    }

    /// <summary>
    /// Get or set the form of the ramp curve.
    /// </summary>
    /// <remarks>
    /// The value is cyclic from 0 to 10 with 5 = linear.
    /// </remarks>
    internal int Curve
    {
      get { return m_curve; }
      set { m_curve = value; }
    }

    /// <summary>
    /// Determine, if this ramp is active at a given time.
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    /// <remarks>Strangely enough constant ramps are always active.</remarks>
    public bool IsActiveRampAt(RetentionTime time)
    {
      // Non-constant ramps are active from the start time through start plus duration inclusive. A
      // null time counts as inactive.
      if (!IsConstant)
      {
        if (time != null && time.Minutes >= m_retentionStart.Minutes)
        {
          if (time.Minutes <= (m_retentionStart.Minutes + m_duration))
            return true;
        }
        else
          return false;
      }
      else
        return true;
      return false;
    }

    /// <summary>
    /// Determine the value of this ramp at a given time stamp.
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public double ValueAt(RetentionTime time)
    {
      // The initial time or a missing start time yields the end value. time itself must not be
      // null.
      if (time.Initial || m_retentionStart == null)
        return m_endValue;

      double t = time.Minutes - m_retentionStart.Minutes;

      if (IsConstant)
        return m_endValue;
      else if (t < 0)
        return m_startValue;
      else if (t >= Duration || Duration < 0.00017)
        return m_endValue;
      else
        return CalculateValueAt(t);
    }


    /// <summary>
    /// Determine if this ramp is zero.
    /// </summary>
    public bool IsZeroRamp
    {
      get
      {
        // Either an unset start value or a zero start value, together with a zero end value,
        // counts as zero.
        return (m_endValue == 0 && (m_startValue == 0 || m_startValue == -1)); 
      }
    }
    
	#endregion methods

    #region variables
    private double m_duration;
    private double m_startValue;
    private double m_endValue;
    private int m_curve;
    private IProperty m_property;
    private RetentionTime m_retentionStart;
    private DateTime m_realStartTime;
    private TimeSpan m_sumOfHoldTimes;
    private DateTime m_startHold;
    private RampRunState m_runState;
    private bool m_readyCheckStartValues;
    #endregion variables
  }
}
