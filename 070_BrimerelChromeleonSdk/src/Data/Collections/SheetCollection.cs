/*
 * Exposes a report template's sheet descriptions as ISheet objects. On first use each description
 * is wrapped in a Sheet that shares the template. That list then serves every later lookup and
 * enumeration, so descriptions added or removed afterwards are not seen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.DataObjects.ReportResults.Document;
using Mivotor.Torrerix.UserInterface.VisualComponents.ReportDefinition.Collections;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Data.Collections;

namespace Brimerel.Torrerix.Sdk.Data.Collections
{
  internal class SheetCollection : AdapterItem<ISheetDescriptionCollection>, ISheetCollection
  {
    private IReportTemplate m_ReportTemplate;
    private List<ISheet> m_CachedList;

    #region 'Constructors'

    public SheetCollection(ISheetDescriptionCollection adaptee, IReportTemplate reportTemplate) : base(adaptee)
    {
      m_ReportTemplate = reportTemplate;
    }

    #endregion 'Constructors'

    /// <summary>
    /// Built on the first read, in the adaptee's order, and never rebuilt.
    /// </summary>
    private List<ISheet> CachedList
    {
      get
      {
        if (m_CachedList == null)
        {
          m_CachedList = new List<ISheet>();
          foreach (var item in Adaptee)
          {
            m_CachedList.Add(new Sheet(item, m_ReportTemplate));
          }
        }
        return m_CachedList;
      }
    }

    /// <summary>
    /// Uses an ordinal, case-sensitive match on Name; the first match wins, and null is returned
    /// when none matches.
    /// </summary>
    public ISheet this[string name]
    {
      get
      {
        return CachedList.FirstOrDefault(item => string.Equals(name, item.Name));
      }
    }

    /// <summary>
    /// An out-of-range index throws ArgumentOutOfRangeException from the underlying list.
    /// </summary>
    public ISheet this[int index]
    {
      get
      {
        return CachedList[index];
      }
    }

    #region 'Methods'

    public IEnumerator<ISheet> GetEnumerator()
    {
      return CachedList.GetEnumerator();
    }

    #endregion 'Methods'

    #region 'IEnumerable implementation'

    IEnumerator IEnumerable.GetEnumerator()
    {
      return CachedList.GetEnumerator();
    }

    #endregion 'IEnumerable implementation'
  }
}
