/*
 * Export result: the base turns the export log into a success flag and log items, and ExportInfo
 * returns those items.
 */
using System.Collections.Generic;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Mivotor.Torrerix.UserInterface.VisualComponents.BatchReporting.ReportLog;

namespace Brimerel.Torrerix.Sdk.Data
{
  internal class ExportReportResult : ReportResultBase, IExportReportResult
  {
    public ExportReportResult(ExportLog exportLog) : base (exportLog)
    {
    }

    public IEnumerable<ILogItem> ExportInfo
    {
      get { return InfoItems; }
    }
  }
}
