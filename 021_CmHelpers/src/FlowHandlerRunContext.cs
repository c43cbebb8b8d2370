using Mivotor.Torrerix.Symbols;

namespace CmHelpers
{
  /// <summary>
  /// This is the common container part for instrument based data collected 
  /// in the my..RunContext class
  /// </summary>
  public class FlowHandlerRunContextCommon
  {
    private object[] m_customData;

    public FlowHandlerRunContextCommon()
    {
      // Exactly two slots, one per flow path, addressed with 1-based indices.
      m_customData = new object[2];
    }

    /// <summary>
    /// Indices other than 1 or 2 are silently ignored.
    /// </summary>
    public void SetCustomData(int flowIdx, object value)
    {
      if (flowIdx == 1 || flowIdx == 2)
      {
        m_customData[flowIdx - 1] = value;
      }
    }

    /// <summary>
    /// Indices other than 1 or 2 return null rather than throwing.
    /// </summary>
    public object CustomData(int flowIdx)
    {
      if (flowIdx == 1 || flowIdx == 2)
      {
        return m_customData[flowIdx - 1];
      }
      else
      {
        return null;
      }
    }
  }


  /// <summary>
  /// This is the container of all data which have to be collected in the runtime phase 
  /// of a computation method
  /// Additional instrument based members have to be added in each instrument
  /// </summary>
  public class FlowHandlerRunContext : FlowHandlerRunContextCommon
  {

    /// <summary>
    /// Both flow paths get the same solvent count. Index 0 is the first flow path.
    /// </summary>
    public FlowHandlerRunContext(int noOfSolvents)
    {
      // create a pf Data structure for each flow path
      m_pfData = new FlowHandlerPreflightData[2];
      if (null != m_pfData)
      {
        // initialize the first structure for a eluent generator
        m_pfData[0] = new FlowHandlerPreflightData(noOfSolvents);
        // initialize the second structure
        m_pfData[1] = new FlowHandlerPreflightData(noOfSolvents);
      }
    }

    public FlowHandlerRunContext(int noOfSolvents1, int noOfSolvents2)
    {
      // create a pf Data structure for each flow path
      m_pfData = new FlowHandlerPreflightData[2];
      if (null != m_pfData)
      {
        // initialize the first structure for a eluent generator
        m_pfData[0] = new FlowHandlerPreflightData(noOfSolvents1);
        // initialize the second structure
        m_pfData[1] = new FlowHandlerPreflightData(noOfSolvents2);
      }
    }

    /// <summary>
    /// Shortcut for the first flow path.
    /// </summary>
    public FlowHandlerPreflightData FlowHandlerPreflightData()
    {
      return FlowHandlerPreflightData(0);
    }

    /// <summary>
    /// An index beyond both paths returns null. A negative index throws.
    /// </summary>
    public FlowHandlerPreflightData FlowHandlerPreflightData(int idx)
    {
      if ((null != m_pfData) && (m_pfData.Length > idx))
      {
        return m_pfData[idx];
      }
      else
        return null;
    }

    // containing structures for each flow paths
    private FlowHandlerPreflightData[] m_pfData;
  }
}
