/*
 * Presents a list of adaptees as a read-only sequence of adapters. Each enumeration converts every
 * adaptee through an object mapper and drops those that map to null. Count, indexing, lookup and
 * Contains all re-enumerate through that path, so each one is linear in the length of the adaptee
 * list. The GetAdaptee methods go the other way, turning an adapter or an adapter position back
 * into a position in the adaptee list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Brimerel.Torrerix.Sdk.Common
{
  internal class AdapterList<TAdaptee, TAdapter, TAdapteeList> : IEnumerable<TAdapter>
    where TAdaptee : class
    where TAdapter : class
    where TAdapteeList : class, IEnumerable<TAdaptee>
  {
    private IObjectMapper<TAdaptee, TAdapter> m_Mapping;
    private TAdapteeList m_AdapteeList;

    public AdapterList(TAdapteeList adapteeList, IObjectMapper<TAdaptee, TAdapter> mapping)
    {
      m_AdapteeList = adapteeList;
      m_Mapping = mapping;
    }

    /// <summary>
    /// Matches by reference, because both type parameters are class-constrained; returns -1 when
    /// the adapter is absent.
    /// </summary>
    public int IndexOf(TAdapter item)
    {
      int index = -1;
      foreach (var child in this)
      {
        index++;
        if (child == item)
        {
          return index;
        }
      }
      return -1;
    }

    public TAdapter this[int index]
    {
      get
      {
        if (!IsValidIndex(index))
        {
          throw new IndexOutOfRangeException();
        }
        return this.ElementAt(index);
      }
    }

    /// <summary>
    /// Returns null when the element at the index is not a T, rather than throwing.
    /// </summary>
    public T GetElementAt<T>(int index) where T : class, TAdapter
    {
      if (!IsValidIndex(index))
      {
        throw new IndexOutOfRangeException();
      }
      return this.ElementAt(index) as T;
    }

    public bool Contains(TAdapter item)
    {
      return this.Any(adapter => adapter == item);
    }

    public int Count
    {
      get
      {
        return Enumerable.Count(this);
      }
    }


    public bool IsValidIndex(int index)
    {
      return index >= 0 && index < Count;
    }

    /// <summary>
    /// Null-mapped adaptees are skipped, so adapter and adaptee positions can differ. With adaptees
    /// a, b, c where b maps to null, the adapters are A and C: index 1 gives 2, and index 2, equal
    /// to Count, gives 3, the append position.
    /// </summary>
    public int GetAdapteeInsertIndex(int adapterIndex)
    {
      if (adapterIndex == Count)
      {
        return m_AdapteeList.Count();
      }
      else
      {
        var adapter = this.ElementAt(adapterIndex);
        return GetAdapteeIndex(adapter);
      }
    }

    public int GetAdapteeIndex(int adapterIndex)
    {
      var adapter = this.ElementAt(adapterIndex);
      return GetAdapteeIndex(adapter);
    }

    /// <summary>
    /// Looks up the adapter's adaptee by reference and returns -1 when it is not in the adaptee
    /// list.
    /// </summary>
    public int GetAdapteeIndex(TAdapter adapter)
    {
      var adaptee = m_Mapping.GetAdaptee(adapter);
      return IndexOf(m_AdapteeList, adaptee);
    }

    #region 'Implementation of IEnumerable<TAdapter>'

    public IEnumerator<TAdapter> GetEnumerator()
    {
      return m_AdapteeList.Select((child) => m_Mapping.GetAdapter(child)).Where(el => el != null).GetEnumerator();
    }

    #endregion 'Implementation of IEnumerable<TAdapter>'


    #region 'Implementation of IEnumerable'

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    #endregion 'Implementation of IEnumerable'

    private static int IndexOf<T>(IEnumerable<T> enumerable, T ob) where T : class
    {
      int index = -1;
      foreach (var child in enumerable)
      {
        index++;
        if (child == ob)
        {
          return index;
        }
      }
      return -1;
    }
  }
}
