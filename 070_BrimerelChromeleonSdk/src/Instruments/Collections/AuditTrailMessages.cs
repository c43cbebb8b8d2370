/*
 * Presents an instrument's log items as a read-only list of IAuditTrailMessage wrappers that stays
 * in step with the adapted SafeBindingList. The constructor builds the wrapper cache first and
 * only then subscribes to ListChanged. Each change then merges the source contents into the cache
 * and raises Modified. Every read and write of the cache takes a lock on the cache list itself.
 * Enumeration hands out an enumerator over a copy taken under that lock, so callers iterate a
 * fixed view while later changes land in the cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using Mivotor.Torrerix.Instruments.Client;
using Mivotor.Common.Utilities;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;

namespace Brimerel.Torrerix.Sdk.Instruments.Collections
{
    internal class AuditTrailMessages: AdapterItem<SafeBindingList<IInstrumentLogItem>>, Interfaces.Instruments.Collections.IAuditTrailMessages
    {
        /// <summary>
        /// Wrappers in the same order as the adapted log items; it is also the lock object for
        /// every access to the cache.
        /// </summary>
        private readonly List<IAuditTrailMessage> m_CachedList = new List<IAuditTrailMessage>();

        public AuditTrailMessages(SafeBindingList<IInstrumentLogItem> adaptee)
            : base(adaptee)
        {
            FillCachedList();
            // Subscribing after the fill means the first ListChanged merges into an already
            // populated cache.
            SubscribeInternal();
        }

        /// <summary>
        /// Runs on every change of the adapted list, whatever its kind. The cache is merged before
        /// Modified is raised, so handlers that read Count or the indexer see the new contents.
        /// Modified is raised after UpdateCache has released the lock.
        /// </summary>
        private void OnAdapteeListChanged(object sender, ListChangedEventArgs e)
        {
            UpdateCache();
            Modified?.Invoke(this, EventArgs.Empty);
        }

        public int IndexOf(IAuditTrailMessage item)
        {
            lock (m_CachedList)
            {
                // A null item is rejected with ArgumentNullException rather than searched for.
                if (item == null)
                {
                    throw new ArgumentNullException("item");
                }
                return m_CachedList.IndexOf(item);
            }
        }

        public bool Contains(IAuditTrailMessage item)
        {
            lock (m_CachedList)
            {
                if (item == null)
                {
                    throw new ArgumentNullException("item");
                }
                return m_CachedList.Contains(item);
            }
        }

        #region IReadOnlyList<IAuditTrailMessage> Members

        public event EventHandler Modified;

        public int Count
        {
            get
            {
                lock (m_CachedList)
                {
                    return m_CachedList.Count;
                }
            }
        }

        /// <summary>
        /// An index outside 0..Count-1 throws ArgumentOutOfRangeException from the underlying List.
        /// </summary>
        public IAuditTrailMessage this[int index]
        {
            get
            {
                lock (m_CachedList)
                {
                    return m_CachedList[index];
                }
            }
        }

        public IEnumerator<IAuditTrailMessage> GetEnumerator()
        {
            lock (m_CachedList)
            {
                return new List<IAuditTrailMessage>(m_CachedList).GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            lock (m_CachedList)
            {
                return new List<IAuditTrailMessage>(m_CachedList).GetEnumerator();
            }
        }

        #endregion IReadOnlyList<IAuditTrailMessage> Members

        /// <summary>
        /// Attaches the handler while SynchronizationContext.Current is null, and restores the
        /// caller's context in finally even if the subscription throws.
        /// </summary>
        private void SubscribeInternal()
        {
            var context = SynchronizationContext.Current;
            try
            {
                SynchronizationContext.SetSynchronizationContext(null);
                Adaptee.ListChanged += OnAdapteeListChanged;
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(context);
            }
        }

        /// <summary>
        /// Merges the current log items into the cache position by position, keeping an existing
        /// wrapper wherever its Id matches the item at that position. Example: cache [A,B,C] and
        /// source [A,X,B]. Index 0 matches, index 1 inserts X giving [A,X,B,C], and index 2 matches
        /// B. The loop below then drops the trailing C, leaving [A,X,B]. A source that lost B,
        /// [A,C], gives [A,C,B,C] after the insert and [A,C] after trimming.
        /// </summary>
        private void UpdateCache()
        {
            lock (m_CachedList)
            {
                var instrumentLogItems = Adaptee.SafeToList(true);

                var index = 0;
                foreach (var item in instrumentLogItems)
                {
                    if (index >= m_CachedList.Count)
                    {
                        m_CachedList.Add(new AuditTrailMessage(item));
                    }
                    else
                    {
                        var message = m_CachedList[index] as AuditTrailMessage;
                        if (message == null)
                        {
                            // Entries are only ever added here as AuditTrailMessage, so any other
                            // type stops the merge with an SdkException.
                            throw new SdkException(Properties.ImplResources.InternalError);
                        }
                        // On a mismatch a new wrapper is inserted and the old one shifts to
                        // index+1, where the next source item is compared with it.
                        if (message.Id != item.Id)
                        {
                            m_CachedList.Insert(index, new AuditTrailMessage(item));
                        }
                    }
                    ++index;
                }
                // Entries beyond the last source position are removed; an empty source empties the
                // cache.
                while (m_CachedList.Count > index)
                {
                    m_CachedList.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Initial population used by the constructor before any handler is attached; it appends
        /// without comparing Ids.
        /// </summary>
        private void FillCachedList()
        {
            lock (m_CachedList)
            {
                foreach (var item in Adaptee.SafeToList(true))
                {
                    m_CachedList.Add(new AuditTrailMessage(item));
                }
            }
        }
    }
}
