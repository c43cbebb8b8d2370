using Mivotor.Torrerix.Symbols;

namespace CmHelpers
{
  /// <summary>
  /// This is the common context data within the FlowHandlerPreflightData structure.
  /// It is shared between all instrument classes
  /// </summary>
  public class FlowHandlerPreflightDataCommon
  {
    /// <summary>
    /// The curve defaults to 5, which RampSegment treats as a linear ramp.
    /// </summary>
    public FlowHandlerPreflightDataCommon()
    {
      bCurveSetInThisTimestamp = false;
      bCurveSetInThisPGM = false;
      bTimestampWithoutCurveSetting = false;
      nCurveSetAtThisTimeStep = null as int?;
      nCurrentCurveValue = 5;
      bFlowRampSetThisTimestep = false;
      bAtLeastOneSolventSetAtThisTimeStep = false;
      retTimeThisTimestep = null;
      noOfRamps = 0;
      m_flowRamp = null;
      firstSolventStepTime = null;
      m_bIsDiagnosticsRun = false;
      m_injectTime = null;
      m_bInjectEluentAdded = false;
    }

    public bool bCurveSetInThisTimestamp;
    public bool bCurveSetInThisPGM;

    public int? nCurveSetAtThisTimeStep;
    public int? nCurrentCurveValue;
    public bool bTimestampWithoutCurveSetting;

    public bool bFlowRampSetThisTimestep;
    public bool bAtLeastOneSolventSetAtThisTimeStep;
    public RetentionTime retTimeThisTimestep;

    public int noOfRamps;
    public RampSegment m_flowRamp;
    public RampSegment[] m_gradientRamps;

    public RetentionTime firstSolventStepTime;

    public double? m_maxRampUpValue;      // Used in the new RampTest as a storage for the max ramp up value
    public double? m_maxRampDownValue;    // Used in the new RampTest as a storage for the max ramp down value

    public double[] eluentConsumption;
    public RetentionTime m_injectTime;
    public bool m_bInjectEluentAdded;
    public bool m_bIsDiagnosticsRun;

    // the number of solvents
    protected int m_noOfSolvents;
  }


  /// <summary>
  /// This is the container of all data which have to be collected in the preflight phase 
  /// of a computation method
  /// Additional instrument based members have to be added in each instrument
  /// </summary>
  public class FlowHandlerPreflightData : FlowHandlerPreflightDataCommon
  {
    public bool bErrorIssuedSolventInit;
    
    /// <summary>
    /// Ramp and consumption arrays are sized per solvent and start with null ramps and zero
    /// consumption.
    /// </summary>
    public FlowHandlerPreflightData(int noOfSolvents)
    {
      bErrorIssuedSolventInit = false;
      m_noOfSolvents = noOfSolvents;
      m_gradientRamps = new RampSegment[noOfSolvents];
      eluentConsumption = new double[noOfSolvents];
    }

    public int NumberOfSolvents { get { return m_noOfSolvents; } }

    /// <summary>
    /// True only when some solvent ramp was set by a method step, not just seeded as a ready-check
    /// start value.
    /// </summary>
    public bool AtLeastOneSolventSet
    {
      get
      {
        if (null == m_gradientRamps)
          return false;

        bool bRes = false;

        foreach (RampSegment rs in m_gradientRamps)
        {
          if (null != rs)
            if (rs.IsReadyCheckStartValue == false)
            {
              bRes = true;
              break;
            }
        }
        return bRes;
      }
    }

    /// <summary>
    /// An index past the end returns false, but a negative index throws.
    /// </summary>
    public bool SolventSet(int compIdx)
    {
      if ((compIdx < m_gradientRamps.Length) && (null != m_gradientRamps[compIdx]) && (m_gradientRamps[compIdx].IsReadyCheckStartValue == false))
        return true;
      else
        return false;
    }


    /// <summary>
    /// Shortest remaining duration among non-constant flow and gradient ramps. Returns null if
    /// there is no flow ramp or any gradient slot beyond index 0 is unset. Index 0 is skipped, as
    /// it is the remainder component. If the flow ramp is constant, the start value is null, so the
    /// comparisons with it stay false and the result remains null.
    /// </summary>
    public double? DurationNextRampStep
    {
      get
      {
        double? retDuration = null;
        if ((m_flowRamp != null) && (!m_flowRamp.IsConstant))
        {
          retDuration = m_flowRamp.Duration;
        }
        else if (m_flowRamp == null)
          return null;

        if (m_gradientRamps == null)
          return null;
        for (int compIdx = 1; compIdx < m_gradientRamps.Length; compIdx++)
        {
          if ((m_gradientRamps[compIdx] != null) && (!m_gradientRamps[compIdx].IsConstant))
          {
            if (m_gradientRamps[compIdx].Duration < retDuration)
            {
              retDuration = m_gradientRamps[compIdx].Duration;
            }
          }
          if (m_gradientRamps[compIdx] == null)
            return null;
        }

        return retDuration;
      }
    }


    /// <summary>
    /// Component A is 100 minus the other components. For example, B at 30 and C at 20 give 50. Any
    /// component that is unset or inactive at that time yields null.
    /// </summary>
    public double? PercentAAt(RetentionTime time)
    {
      double percentA = 100.0;
      for (int compIdx = 1; compIdx < m_gradientRamps.Length; compIdx++)
      {
        if (m_gradientRamps[compIdx] == null)
          return null;
        if (m_gradientRamps[compIdx].IsActiveRampAt(time) == false)
          return null;
        percentA -= m_gradientRamps[compIdx].ValueAt(time);
      }
      return percentA;
    }
  }
}
