/*
 * Presents an instrument's sequence queue, a list of queue UI items, as a locked collection of SDK
 * queue items. The constructor wraps every current item and then subscribes to the source list's
 * ListChanged. Each change other than ItemChanged compares sequence URIs in order, and if they
 * differ, rebuilds the wrapper list while reusing wrappers whose sequence URI still matches. Reads
 * and rebuilds lock m_AdapterList. After every change, ListSynchronize fires inside that lock and
 * CollectionModified fires after it is released.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Mivotor.Torrerix.Instruments.Client;
using Mivotor.Common.Utilities;
using log4net;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Instruments.Queue;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Queue;
using ListChangedType = System.ComponentModel.ListChangedType;
using IInstrument = Mivotor.Torrerix.Instruments.Client.IInstrument;

namespace Brimerel.Torrerix.Sdk.Instruments.Collections
{
    internal class SequenceQueue :
        AdapterItem<SafeBindingList<ISequenceQueueUiItem>>,
        ISequenceQueue
    {
        #region Fields

        /// <summary>
        /// One wrapper per source item, in the same order; it is also the lock object for reads and
        /// rebuilds in this class.
        /// </summary>
        readonly SafeBindingList<ISequenceQueueItem> m_AdapterList = new SafeBindingList<ISequenceQueueItem>();
        private static readonly ILog s_Logger = LogManager.GetLogger(typeof(SequenceQueue));

        #endregion

        #region Properties

        internal IInstrument Instrument { get; private set; }

        #endregion

        #region Constructors

        public SequenceQueue(SafeBindingList<ISequenceQueueUiItem> adaptee, IInstrument instrument) : base(adaptee)
        {
            Instrument = instrument;
            // Wrappers are built before subscribing, so the first ListChanged compares against a
            // filled list.
            Initialize();
            SubscribeInternal();
        }

        #endregion

        #region Events

        public event EventHandler CollectionModified;

        /// <summary>
        /// Raised while m_AdapterList is still locked, so handlers see the list exactly as just
        /// synchronized.
        /// </summary>
        internal event EventHandler ListSynchronize;

        #endregion

        #region Event Handlers

        private void OnAdapteeListChanged(object sender, ListChangedEventArgs e)
        {
            lock (m_AdapterList)
            {
                s_Logger.InfoFormat("Queue adaptee changed: {0}", e.ListChangedType);
                // For an ItemChanged event we don't need to process it as all the information
                // is contained by the adaptor which is already subscribed to all the property
                // change events.
                // I am leaving the check for UpdateRequired in here as it will detect if the
                // order of the items has changed and we need to track this. 
                if (e.ListChangedType != ListChangedType.ItemChanged && UpdateRequired())
                {
                    // Example: the source order A, B becomes B, A, so the URIs no longer match
                    // position by position and the list is rebuilt as B, A, reusing both wrappers.
                    Reset();
                }
                OnListSynchronize(EventArgs.Empty);
            }
            // Raised after the lock is released, and on every change even when nothing was
            // rebuilt.
            FireCollectionModified(EventArgs.Empty);
        }

        #endregion

        #region ISequenceQueue Members

        #region Properties

        public ISequenceQueueItem this[int index]
        {
            get
            {
                lock (m_AdapterList)
                {
                    // Out-of-range indexes, including negatives, return null instead of throwing.
                    if (index < 0 || index >= m_AdapterList.Count)
                    {
                        return null;
                    }
                    return m_AdapterList[index];
                }
            }
        }

        public int Count
        {
            get
            {
                lock (m_AdapterList)
                {
                    return m_AdapterList.Count;
                }
            }
        }

        #endregion

        #region Methods

        public IEnumerator<ISequenceQueueItem> GetEnumerator()
        {
            lock (m_AdapterList)
            {
                // Enumerates a snapshot list, so the lock is not held during iteration and later
                // rebuilds do not affect the loop.
                return m_AdapterList.SafeToList().GetEnumerator();
            }
        }

        #endregion

        #endregion

        #region IEnumerable Implementation

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            lock (m_AdapterList)
            {
                return m_AdapterList.SafeToList().GetEnumerator();
            }
        }

        #endregion

        #region Private Implementation

        public int IndexOf(ISequenceQueueItem item)
        {
            lock (m_AdapterList)
            {
                return m_AdapterList.IndexOf(item);
            }
        }

        protected virtual void OnListSynchronize(EventArgs e)
        {
            if (ListSynchronize != null)
            {
                ListSynchronize(this, e);
            }
        }

        #endregion

        #region Private Helper Methods

        private void Initialize()
        {
            // Build the cached list
            foreach (var sequenceConfiguration in Adaptee)
            {
                var sdkItem = GetSdkWrapper(sequenceConfiguration);
                m_AdapterList.Add(sdkItem);
            }
        }

        private void SubscribeInternal()
        {
            var currentContext = SynchronizationContext.Current;
            try
            {
                // The subscription is made with no SynchronizationContext current, and the
                // caller's context is restored in finally even if subscribing throws.
                SynchronizationContext.SetSynchronizationContext(null);
                Adaptee.ListChanged += OnAdapteeListChanged;
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(currentContext);
            }
        }

        private void Reset()
        {
            lock (m_AdapterList)
            {
                // Snapshot taken before Clear so existing wrappers can be looked up and reused.
                var previousItems = m_AdapterList.SafeToList();
                // Clear the adapter list
                m_AdapterList.Clear();
                // Rebuild it from the adaptee list

                var queueItems = Adaptee.SafeToList();
                // An empty source leaves the adapter list empty.
                if (queueItems.Count > 0)
                {
                    var itemList = new List<ISequenceQueueItem>();
                    foreach (var item in queueItems)
                    {
                        var uri = item.SequenceUri;
                        // The first earlier wrapper with a matching sequence URI is reused; if
                        // several source items share a URI, each of them gets that same wrapper.
                        var queueItem = previousItems.FirstOrDefault(previousItem => UriHelper.IsUriMatch(previousItem.SequenceUri, uri));
                        // Source items with no earlier match get a new SequenceQueueItem.
                        itemList.Add(queueItem ?? GetSdkWrapper(item));
                    }
                    m_AdapterList.AddMany(itemList);
                }
            }
        }

        private void FireCollectionModified(EventArgs args)
        {
            // Copied to a local so a handler removed by another thread cannot become null between
            // the check and the call.
            var handler = CollectionModified;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        protected bool UpdateRequired()
        {
            lock (m_AdapterList)
            {
                // Compares sequence URIs position by position, so a different count, order or URI
                // makes an update required.
                if (!m_AdapterList.Select(item => item.SequenceUri)
                                 .SequenceEqual(Adaptee.Select(item => item.SequenceUri),
                                                UriHelper.UriComparer))
                {
                    return true;
                }
                return false;
            }
        }

        protected ISequenceQueueItem GetSdkWrapper(ISequenceQueueUiItem adaptee)
        {
            // Each new wrapper receives this queue along with its source item.
            return new SequenceQueueItem(adaptee, this);
        }

        #endregion
    }
}
