/*
 * Wraps an item list of data items as a read-only list of SDK adapters, converting each element
 * through its SDK wrapper as it is read or enumerated. Subclasses can change the mapping in either
 * direction through the two virtual conversion methods.
 */
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Common.Collections;
using CollectionsGeneric = System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Brimerel.Torrerix.Sdk.Utilities;
using Mivotor.Torrerix.Data;

namespace Brimerel.Torrerix.Sdk.Data.Collections
{
	internal class ReadOnlyItemList<TAdaptee, TItemAdaptee, TItemAdapter> :
		AdapterItem<TAdaptee>, IReadOnlyList<TItemAdapter>
		where TAdaptee : IItemList<TItemAdaptee>
		where TItemAdaptee : class, IDataItem
		where TItemAdapter : class, Interfaces.Data.IDataItem
	{
		public ReadOnlyItemList(TAdaptee adaptee) :
			base(adaptee)
		{
            // Factory stays null when the SDK item factory is not an ItemFactory instance.
            if (CmSdk.GetItemFactory() is ItemFactory factory)
			{
                Factory = factory;
			}
		}

		internal ItemFactory Factory { get; set; }

		protected virtual TItemAdaptee GetItemAdaptee(TItemAdapter adapter)
		{
			// Adapters that do not implement IDataItemAdapter cannot be mapped back and raise an
			// SdkException; one whose Adaptee is not a TItemAdaptee yields null.
			if (!(adapter is IDataItemAdapter adapterItem))
			{
				throw new SdkException(Properties.ImplResources.InternalError);
			}

			return adapterItem.Adaptee as TItemAdaptee;
		}

		protected virtual TItemAdapter GetItemAdapter(TItemAdaptee adaptee)
		{
			// Cast with as, so a wrapper of another type gives null.
			return adaptee.GetSdkWrapper() as TItemAdapter;
		}

		#region IEnumerable<TItemAdapter> Members

		public CollectionsGeneric.IEnumerator<TItemAdapter> GetEnumerator()
		{
			foreach (var item in Adaptee)
			{
				yield return GetItemAdapter(item);
			}
		}

		#endregion IEnumerable<TItemAdapter> Members

		#region IEnumerable Members

		[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Storage managed by caller")]
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion IEnumerable Members

		#region IReadOnlyList<TItemAdapter> Members

		public TItemAdapter this[int index]
		{
			get
			{
				// Out-of-range indexes, including negative ones, return null instead of throwing.
				return ((index >= 0) && (index < Adaptee.Count))
					? GetItemAdapter(Adaptee[index])
					: default;
			}
		}

		public int Count
		{
			get { return Adaptee.Count; }
		}

		#endregion IReadOnlyList<TItemAdapter> Members
	}
}
