using System.Collections.Generic;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Common.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;
using CmAuditTrailMessageList = Mivotor.Torrerix.Data.AuditTrailMessageList;

namespace Brimerel.Torrerix.Sdk.Data.Collections
{
    /// <summary>
    /// Adapter class for the TorrerixSerialization AuditTrailMessageList
    /// </summary>
    internal class AuditTrailMessageList : AdapterItem<CmAuditTrailMessageList>, Interfaces.Common.Collections.IReadOnlyList<IAuditTrailMessage>
    {
        /// <summary>
        /// The adaptee count at the last sync. It starts at 0, so the first access wraps every
        /// existing message.
        /// </summary>
        private int m_AdapteeItemCount;
        private List<IAuditTrailMessage> m_CachedList;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="adaptee">Adaptee to wrap.</param>
        public AuditTrailMessageList(CmAuditTrailMessageList adaptee)
            : base(adaptee)
        {}

        #region Proxy

        /// <summary>
        /// The cache only ever grows. When the adaptee count differs, only items past the cached
        /// count are wrapped; with 3 cached and 5 in the adaptee, indices 3 and 4 are added.
        /// Existing wrappers are never replaced or removed.
        /// </summary>
        private List<IAuditTrailMessage> CachedList
        {
            get
            {
                if (m_CachedList == null)
                    m_CachedList = new List<IAuditTrailMessage>();

                if (m_AdapteeItemCount != Adaptee.Count)
                {
                    m_AdapteeItemCount = Adaptee.Count;
                    for (var i = m_CachedList.Count; i < Adaptee.Count; i++)
                    {
                        var adapter = new AuditTrailMessage(Adaptee[i]);
                        m_CachedList.Add(adapter);
                    }
                }

                return m_CachedList;
            }
        }

        #endregion

        #region IReadOnlyList Members

        /// <summary>
        /// Gets the index of an item.
        /// </summary>
        /// <param name="item">Item to find.</param>
        /// <returns>The zero-based index of the item in the list.</returns>
        public int IndexOf(IAuditTrailMessage item)
        {
            // Lookups run against the cached wrapper instances, so the comparison is against
            // objects this list handed out.
            return CachedList.IndexOf(item);
        }

        /// <summary>
        /// Indicates if the item is contained within the list.
        /// </summary>
        /// <param name="item">Item to check.</param>
        /// <returns><c>true</c> if the list contains the item, <c>false</c> otherwise.</returns>
        public bool Contains(IAuditTrailMessage item)
        {
            return CachedList.Contains(item);
        }

        /// <summary>
        /// Gets an item from the list.
        /// </summary>
        /// <param name="index">Index of the item to return.</param>
        /// <returns>The item at the specified index.</returns>
        public IAuditTrailMessage this[int index]
        {
            get
            {
                // An out-of-range index yields null instead of throwing.
                if (index >= 0 && index < CachedList.Count)
                {
                    return CachedList[index];
                }

                return null;
            }
        }

        /// <summary>
        /// Number of items in the list.
        /// </summary>
        public int Count
        {
            get
            {
                return CachedList.Count;
            }
        }

        #endregion

        #region IEnumerable<IAuditTrailMessage> Members

        /// <summary>
        /// Gets an enumerator which iterates over the list.
        /// </summary>
        /// <returns>The enumerator.</returns>
        public IEnumerator<IAuditTrailMessage> GetEnumerator()
        {
            return CachedList.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return CachedList.GetEnumerator();
        }

        #endregion
    }
}
