/*
 * Fixed data describing a pending list change, its kind and position, as read by
 * InjectionList.OnListChanging for adds and deletes.
 */
using System;
using Brimerel.Torrerix.Sdk.Common.Collections;

namespace Brimerel.Torrerix.Sdk.Data.Collections
{
  internal class ListChangingEventArgs : EventArgs
  {
    private readonly ListChangingType m_ListChangingType;
    private readonly int m_Index;

    public ListChangingEventArgs(ListChangingType listChangingType, int index)
    {
      m_ListChangingType = listChangingType;
      m_Index = index;
    }

    public ListChangingType ListChangingType { get { return m_ListChangingType; } }

    public int Index { get { return m_Index; } }
  }
}
