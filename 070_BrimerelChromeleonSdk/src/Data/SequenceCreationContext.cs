/*
 * Plain settable holders for sequence creation. The context carries the inputs for a new sequence,
 * and the result collects log items plus a success flag. Only name and description get starting
 * values. Every other property begins at its type's default, so lists and references are null and
 * NumberOfSamples is 0 until set.
 */
using System;
using System.Collections.Generic;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;

namespace Brimerel.Torrerix.Sdk.Data
{
  internal class SequenceCreationContext : ISequenceCreationContext
  {
    public SequenceCreationContext()
    {
      // Readers get an empty string rather than null until a name or description is assigned.
      SequenceName = string.Empty;
      SequenceDescription = string.Empty;
    }

    public IDataPresentationLayout DataPresentationLayout { get; set; }

    public string InjectDeviceName { get; set; }

    public IInstrument Instrument { get; set; }

    public IInstrumentMethod InstrumentMethod { get; set; }

    public int NumberOfSamples { get; set; }

    public IProcessingMethod ProcessingMethod { get; set; }

    public IReportTemplate ReportTemplate { get; set; }

    public string SequenceDescription { get; set; }

    public Uri SequenceLocation { get; set; }

    public string SequenceName { get; set; }

    public string StartPosition { get; set; }

    public IList<IRackPosition> RackPositions { get; set; }

    public IList<IRackPosition> AvailableRackPositions { get; set; }
  }
  #region Class implementing ISequenceCreationResult

  internal class SequenceCreationResult : ISequenceCreationResult
  {
    #region Data

    private readonly List<ILogItem> m_CreationInfo = new List<ILogItem>();

    #endregion    

    #region Constructor

    public SequenceCreationResult()
    {
    }

    #endregion
    
    #region ISequenceCreationResult Members

    public IEnumerable<ILogItem> CreationInfo
    {
      get { return m_CreationInfo; }
    }

    public bool Successful { get; set; }

    /// <summary>
    /// Items are kept in the order they are added. Successful is separate from them and must be set
    /// on its own.
    /// </summary>
    public void AddCreationInfo(ILogItem item)
    {
      m_CreationInfo.Add(item);
    }

    #endregion
  }

  #endregion
}
