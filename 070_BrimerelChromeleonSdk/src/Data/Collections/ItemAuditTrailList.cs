/*
 * Exposes a read-only collection of audit trail entries as SDK entry adapters, creating each
 * adapter on first access and caching it by the entry's Number so repeated reads return the same
 * instance. Lookups go the other way by unwrapping an adapter to the entry it holds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Common.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using CollectionsGeneric = System.Collections.Generic;

namespace Brimerel.Torrerix.Sdk.Data.Collections
{
	internal class ItemAuditTrailList : AdapterItem<ReadOnlyCollection<Mivotor.Torrerix.Data.IItemAuditTrailEntry>>, Interfaces.Common.Collections.IReadOnlyList<IItemAuditTrailEntry>
	{
		/// <summary>
		/// Keyed by entry Number, so entries sharing a Number get the adapter created for the first
		/// one read.
		/// </summary>
		private readonly ItemCache<int, IItemAuditTrailEntry> m_Cache = new ItemCache<int, IItemAuditTrailEntry>();

		public ItemAuditTrailList(ReadOnlyCollection<Mivotor.Torrerix.Data.IItemAuditTrailEntry> adaptee)
			: base(adaptee)
		{
		}

		public int IndexOf(IItemAuditTrailEntry item)
		{
			// A null item throws ArgumentNullException; a non-null item that is not an
			// ItemAuditTrailEntry unwraps to null and gives -1.
			_ = item ?? throw new ArgumentNullException(nameof(item));

			var entry = GetAdaptee(item);
			if (entry != null)
			{
				return Adaptee.IndexOf(entry);
			}

			return -1;
		}

		public bool Contains(IItemAuditTrailEntry item)
		{
			_ = item ?? throw new ArgumentNullException(nameof(item));

			var entry = GetAdaptee(item);
			// Only adapters of type ItemAuditTrailEntry can be found; any other implementation
			// returns false.
			return entry != null && Adaptee.Contains(entry);
		}

		public IItemAuditTrailEntry this[int index] => GetAdapter(Adaptee[index]);

		public int Count => Adaptee.Count;

		public IEnumerator<IItemAuditTrailEntry> GetEnumerator()
		{
			foreach (var entry in Adaptee)
			{
				// Adapters are produced lazily as enumeration proceeds, filling the cache along
				// the way.
				yield return GetAdapter(entry);
			}
		}

		[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Storage managed by caller")]
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		private static Mivotor.Torrerix.Data.IItemAuditTrailEntry GetAdaptee(IItemAuditTrailEntry entry)
		{
			if (entry is ItemAuditTrailEntry itemAuditTrailEntry)
			{
				return itemAuditTrailEntry.Adaptee;
			}

			return null;
		}

		private IItemAuditTrailEntry GetAdapter(Mivotor.Torrerix.Data.IItemAuditTrailEntry entry)
		{
			if (!m_Cache.TryGetCachedItem(entry.Number, out var adapter))
			{
				adapter = new ItemAuditTrailEntry(entry);
				m_Cache.AddItemToCache(entry.Number, adapter);
			}

			return adapter;
		}
	}
}
