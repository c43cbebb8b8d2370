/*
 * Converts a report log, once and at construction, into a success flag and a list of SDK log
 * items. Derived results expose that list under their own property names.
 */
using System;
using System.Collections.Generic;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Mivotor.Torrerix.UserInterface.VisualComponents.BatchReporting.ReportLog;

namespace Brimerel.Torrerix.Sdk.Data
{
  internal class ReportResultBase
  {
    public ReportResultBase(ReportLog reportLog)
    {
      // Success is the inverse of the log's HasError flag; the item levels play no part in it.
      m_Successful = !reportLog.HasError;
      m_InfoItemList = new List<ILogItem>();
      foreach (var logItem in reportLog.LogItems)
      {
        m_InfoItemList.Add(new LogItem(ConvertToInfoLevel(logItem.LogItemType), logItem.ToString()));
      }
    }

    private LogLevel ConvertToInfoLevel(LogItemType logItemType)
    {
      switch (logItemType)
      {
        case LogItemType.Info:
          return LogLevel.Info;
        case LogItemType.Warning:
          return LogLevel.Warning;
        case LogItemType.Error:
          return LogLevel.Error;
      }

      // Any type other than Info, Warning or Error throws, which aborts construction of the whole
      // result.
      throw new ArgumentException(string.Format("Unknown LogItemType '{0}'", logItemType));
    }

    public IEnumerable<ILogItem> InfoItems
    {
      get
      {
        return m_InfoItemList;
      }
    }

    public bool Successful
    {
      get { return m_Successful; }
    }

    #region Data
    
    private readonly IList<ILogItem> m_InfoItemList;
    private readonly bool m_Successful;

    #endregion
  }
}
