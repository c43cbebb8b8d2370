using System;
using System.Collections;
using System.Windows.Forms;

namespace Mivotor.Torrerix.DataVaultSetup
{
  /// <summary>Represents an object for comparing ListView items.</summary>
  internal class ListViewItemComparer : IComparer
  {
    /// <summary>Initializes a new instance of the ListViewItemComparer class.</summary>
    public ListViewItemComparer() : this(StringComparison.CurrentCultureIgnoreCase) { }

    /// <summary>Initializes a new instance of the ListViewItemComparer class.</summary>
    public ListViewItemComparer(StringComparison stringComparison) : this(stringComparison, 0) { }

    /// <summary>Initializes a new instance of the ListViewItemComparer class.</summary>
    public ListViewItemComparer(StringComparison stringComparison, int column)
    {
      m_StringComparison = stringComparison;
      m_Column = column;
    }

    /// <summary>
    /// Gets or sets the column index to compare.
    /// </summary>
    public int ColumnIndex
    {
      get { return m_Column; }
      set { m_Column = value; }
    }

    /// <summary>
    /// Toggle sort order.
    /// </summary>
    public void ToggleSortDirection()
    {
      m_SortDescending = !m_SortDescending;
    }

    /// <summary>Compares two objects.</summary>
    public int Compare(object x, object y)
    {
      ListViewItem a = x as ListViewItem;
      ListViewItem b = y as ListViewItem;

      int result = string.Compare(a.SubItems[m_Column].Text, b.SubItems[m_Column].Text, m_StringComparison);
      if (m_SortDescending)
      {
        // Inverts the sign so the same comparison produces descending order; ColumnIndex and the
        // sort direction are independent of each other.
        result *= -1;
      }
      return result;
    }

    private StringComparison m_StringComparison;
    private int m_Column = 0;
    private bool m_SortDescending = false;
  }
}
