/*
 * Gives read-only access to an IList by forwarding every member to it; the list is held by
 * reference, not copied, so later changes to it show through this wrapper.
 */
using Brimerel.Torrerix.Sdk.Interfaces.Common.Collections;
using CollectionsGeneric = System.Collections.Generic;

namespace Brimerel.Torrerix.Sdk.Data.Collections
{
	internal class ReadOnlyList<T> :
		IReadOnlyList<T>
	{
		/// <summary>
		/// Assigned only in the constructor; a null list makes every member throw on first use.
		/// </summary>
		private CollectionsGeneric.IList<T> m_ItemList;

		public ReadOnlyList(CollectionsGeneric.IList<T> itemList)
		{
			m_ItemList = itemList;
		}

		#region IReadOnlyList<T> Members

		public T this[int index] => m_ItemList[index];

		public int Count => m_ItemList.Count;

		#endregion IReadOnlyList<T> Members

		#region IEnumerable<T> Members

		public int IndexOf(T item)
		{
			return m_ItemList.IndexOf(item);
		}

		public bool Contains(T item)
		{
			return m_ItemList.Contains(item);
		}

		public CollectionsGeneric.IEnumerator<T> GetEnumerator()
		{
			return m_ItemList.GetEnumerator();
		}

		#endregion IEnumerable<T> Members

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return m_ItemList.GetEnumerator();
		}

		#endregion IEnumerable Members
	}
}
