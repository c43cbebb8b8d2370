/*
 * Pairs a created electronic report with the success flag and log entries that ReportResultBase
 * builds from the print log. CreationInfo exposes those converted entries.
 */
using System.Collections.Generic;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Mivotor.Torrerix.UserInterface.VisualComponents.BatchReporting.ReportLog;

namespace Brimerel.Torrerix.Sdk.Data
{
  internal class ElectronicReportCreationResult : ReportResultBase, IElectronicReportCreationResult
  {
    /// <summary>
    /// The electronic report that was created.
    /// </summary>
    private readonly IElectronicReport m_ElectronicReport;

    public ElectronicReportCreationResult(
      IElectronicReport electronicReport, PrintLog printLog)
      : base(printLog)
    {
      // Stored as given; null is not checked.
      m_ElectronicReport = electronicReport;
    }

    public IEnumerable<ILogItem> CreationInfo
    {
      get { return InfoItems; }
    }

    public IElectronicReport ElectronicReport
    {
      get { return m_ElectronicReport; }
    }
  }
}
