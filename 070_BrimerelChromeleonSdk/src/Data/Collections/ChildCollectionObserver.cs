/*
 * Presents the items of one type inside a shared ChildCollection as a typed list of SDK adapters
 * and re-raises list notifications as its own events. Positional members add
 * ChildCollection.CountBeforeCollection for TItemAdaptee to a local index, and IndexOf subtracts
 * it. Add, Remove and Contains pass items straight through, and enumeration filters
 * ChildCollection with OfType. The constructor subscribes the instance to ChildCollection under
 * TItemAdaptee. RaiseListChanging and RaiseListChanged forward notifications unless Clear is
 * running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Mivotor.Torrerix.Data;
using Mivotor.Common.Utilities;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Common.Collections;
using Brimerel.Torrerix.Sdk.Utilities;

namespace Brimerel.Torrerix.Sdk.Data.Collections
{
	internal class ChildCollectionObserver<TAdaptee, TItemAdaptee, TItemAdapter> : AdapterItem<TAdaptee>,
		IChildCollectionObserver,
		IList<TItemAdapter>,
		IListNotifications
		where TAdaptee : IList<TItemAdaptee>
		where TItemAdaptee : class, IDataItem
		where TItemAdapter : class, Interfaces.Data.IDataItem
	{
		public event EventHandler<ListChangedEventArgs> ListChanged;
		public event EventHandler<ListChangingEventArgs> ListChanging;

		/// <summary>
		/// Set only during Clear, so per-item notifications arriving then are dropped and listeners
		/// see a single Reset pair instead.
		/// </summary>
		private bool m_ClearInProgress = false;

		public ChildCollectionObserver(TAdaptee adaptee, IParentItem parent, ChildCollection childCollection)
			: base(adaptee)
		{
			ChildCollection = childCollection;
			childCollection.Subscribe(typeof(TItemAdaptee), this);

			// Cast with as, so Parent is null when the parent's SDK wrapper does not implement the
			// SDK parent interface.
			Parent = parent.GetSdkWrapper() as Interfaces.Data.IParentItem;
		}

		protected Interfaces.Data.IParentItem Parent
		{
			get;
			private set;
		}

		protected ChildCollection ChildCollection
		{
			get;
			private set;
		}

		protected virtual void OnListChanged(ListChangedEventArgs e)
		{
			ListChanged?.Invoke(this, e);
		}

		protected virtual void OnListChanging(ListChangingEventArgs e)
		{
			ListChanging?.Invoke(this, e);
		}

		#region IList<TItemAdapter> Members

		public int IndexOf(TItemAdapter item)
		{
			var index = ChildCollection.IndexOf(item);
			if (index < 0)
			{
				return -1;
			}
			// Converts a shared position to a local one; for example, with an offset of 3, shared
			// index 5 becomes local index 2.
			return index - ChildCollection.CountBeforeCollection(typeof(TItemAdaptee));
		}

		public void Insert(int index, TItemAdapter item)
		{
			// Local index 0 maps to the first shared slot after the items counted before this
			// type, for example 0 + 3 = 3.
			var collectionIndex = index + ChildCollection.CountBeforeCollection(typeof(TItemAdaptee));
			ChildCollection.Insert(collectionIndex, item);
		}

		public void RemoveAt(int index)
		{
			var collectionIndex = index + ChildCollection.CountBeforeCollection(typeof(TItemAdaptee));
			ChildCollection.RemoveAt(collectionIndex);
		}

		public TItemAdapter this[int index]
		{
			get
			{
				var collectionIndex = index + ChildCollection.CountBeforeCollection(typeof(TItemAdaptee));
				return ChildCollection[collectionIndex] as TItemAdapter;
			}
			set
			{
				var collectionIndex = index + ChildCollection.CountBeforeCollection(typeof(TItemAdaptee));
				ChildCollection[collectionIndex] = value;
			}
		}

		#endregion IList<TItemAdapter> Members

		#region ICollection<TItemAdapter> Members

		public void Add(TItemAdapter item)
		{
			ChildCollection.Add(item);
		}

		public void Clear()
		{
			try
			{
				OnListChanging(new ListChangingEventArgs(ListChangingType.Reset, -1));

				m_ClearInProgress = true;
				// The matching items are gathered into a list first, so removing them does not
				// modify ChildCollection while it is being enumerated.
				foreach (var item in ChildCollection.OfType<TItemAdapter>().SafeToList())
				{
					ChildCollection.Remove(item);
				}

				OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
			}
			finally
			{
				// Reset in finally so a failed removal does not leave later notifications muted;
				// in that case no Reset ListChanged is raised.
				m_ClearInProgress = false;
			}
		}

		public bool Contains(TItemAdapter item)
		{
			return ChildCollection.Contains(item);
		}

		public void CopyTo(TItemAdapter[] array, int arrayIndex)
		{
			// Reads through the indexer, so element i lands at arrayIndex + i; the array needs
			// room for Count entries from arrayIndex.
			for (var i = 0; i < Count; i++)
			{
				array[i + arrayIndex] = this[i];
			}
		}

		public int Count => ChildCollection.CountCollection(typeof(TItemAdaptee));

		public bool IsReadOnly => ChildCollection.IsReadOnly;

		public bool Remove(TItemAdapter item)
		{
			return ChildCollection.Remove(item);
		}

		#endregion ICollection<TItemAdapter> Members

		#region IEnumerable<TItemAdapter> Members

		public IEnumerator<TItemAdapter> GetEnumerator()
		{
            return ChildCollection.OfType<TItemAdapter>().GetEnumerator();
        }

		#endregion IEnumerable<TItemAdapter> Members

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return ChildCollection.OfType<TItemAdapter>().GetEnumerator();
		}

		#endregion IEnumerable Members

		#region IListNotifications Members

		public void RaiseListChanging(ListChangingType type, int affectedIndex)
		{
			if (!m_ClearInProgress)
			{
				OnListChanging(new ListChangingEventArgs(type, affectedIndex));
			}
		}

		public void RaiseListChanged(ListChangedType type, int affectedIndex)
		{
			if (!m_ClearInProgress)
			{
				OnListChanged(new ListChangedEventArgs(type, affectedIndex));
			}
		}

		#endregion IListNotifications Members
	}
}
