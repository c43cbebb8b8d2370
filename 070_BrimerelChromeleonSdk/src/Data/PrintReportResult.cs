/*
 * Print result: the base turns the print log into a success flag and log items, and PrintInfo
 * returns those items unchanged.
 */
using System.Collections.Generic;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Mivotor.Torrerix.UserInterface.VisualComponents.BatchReporting.ReportLog;

namespace Brimerel.Torrerix.Sdk.Data
{
  internal class PrintReportResult : ReportResultBase, IPrintReportResult
  {
    public PrintReportResult(PrintLog printLog)
      : base(printLog)
    {
    }

    public IEnumerable<ILogItem> PrintInfo
    {
      get
      {
        return InfoItems;
      }
    }
  }
}
