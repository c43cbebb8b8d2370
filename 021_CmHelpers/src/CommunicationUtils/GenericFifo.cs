using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace CmHelpers.CommunicationUtils
{
    /// <summary>
    /// Implements the core functionality of a thread safe fifo which notifies changes by 
    /// an <see cref="ItemAvailableEvent"/>
    /// </summary>
    /// <example>
    /// C#-Example:
    /// <code>
    /// GenericFifo&lt;IRequest&gt; fifo = new GenericFifo&lt;IRequest&gt;();
    /// fifo.InitializeStorage(false);
    /// 
    /// //put request into fifo queue:
    /// fifo.Add(new ConcreteRequest());
    /// fifo.Add(new ConcreteRequest());
    /// fifo.Add(new ConcreteRequest());
    /// 
    /// // remove request from queue
    /// while (fifo.Count > 0)
    /// {
    ///     IRequest item = fifo.GetNext();
    ///     // do something with item
    /// }
    /// </code>
    /// </example>
    public class GenericFifo<T> : IGenericStorage<T>, IDisposable where T : class
    {
        /// <summary>
        /// Null until InitializeStorage. Every access path checks m_FifoCanBeUsed or null first.
        /// </summary>
        private LinkedList<T> m_ItemList = null;

        /// <summary>
        /// False before InitializeStorage and after Dispose. In that state Add returns false and
        /// GetNext returns null.
        /// </summary>
        private bool m_FifoCanBeUsed = false;

        /// <summary>
        /// Manual reset, so it stays signaled until GetNext, RemoveRange or Clear resets it.
        /// </summary>
        private ManualResetEvent m_RequestReadyEvent = null;

        private bool m_AllowDuplicates = false;

        /// <summary>
        /// Initialize the storage
        /// </summary>
        /// <param name="allowDuplicates">true if duplicated entries are allowed. This can be useful in cases where you read your items newly and add everything you found to the storage (e.g. file changer).</param>
		public void InitializeStorage(bool allowDuplicates)
        {
            lock(SyncObject)
            {
                // Calling this again clears the queue and creates a new ready event. A WaitHandle
                // read earlier from ItemAvailableEvent is then no longer signaled by later adds.
                DoInit(allowDuplicates);
            }
        }

        /// <summary>
        /// returns this instances SyncObject
        /// </summary>
        protected object SyncObject
        {
            get
            {
                return m_SyncObject;
            }
        }

        /// <summary>
        /// Adds an request to fifo queue. This method is thread safe
        /// </summary>
        /// <param name="toAdd">The request to add</param>
        public bool Add(T toAdd)
        {
            lock (SyncObject)
            {
                return DoAdd(toAdd);
            }
        }

		/// <summary>
		/// Add a collection of requests to the queue.
		/// </summary>
		/// <param name="items">A collection of requests to add to the queue</param>
		public bool AddRange(IEnumerable<T> items)
        {
            // A null collection returns whether the fifo is usable. Null entries are skipped. Each
            // item takes the lock on its own, so items from other threads can interleave.
            var ok = m_FifoCanBeUsed;
            if (items != null)
            {
                foreach (var request in items)
                {
                    if (request != null && !Add(request))
                    {
                        ok = false;
                    }
                }
            }
            return ok;
        }

        /// <summary>
        /// This method adds the item to the internal list. This method is called in a synchronized context.
        /// </summary>
        /// <param name="toAdd">The item to add</param>
        protected virtual bool DoAdd(T toAdd)
        {
            if (!m_FifoCanBeUsed)
            {
                return false;
            }
            if (toAdd == null)
            {
                // Null is accepted as a no-op and reported as success.
                return true;
            }
            // Contains uses the default equality of T and scans the whole list, so each add costs
            // time linear in the queue length.
            if (m_ItemList.Contains(toAdd) && !m_AllowDuplicates)
            {
                return false;
            }
            // With the base FindPlaceToInsert every item is appended at the end, so GetNext
            // returns the oldest item.
            LinkedListNode<T> place = FindPlaceToInsert(m_ItemList, toAdd);
            if (place != null)
            {
                m_ItemList.AddBefore(place, toAdd);
            }
            else
            {
                m_ItemList.AddLast(toAdd);
            }
            // Timed requests do not signal on add. TimedRequestFifo's timer sets the event once
            // the head is due.
            if (!(toAdd is ITimedRequest))
            {
                RequestReadyEvent.Set();
            }
            return true;
        }

        /// <summary>
        /// This method will be called before the item is added to the internal list to determine the place to insert the new item. 
        /// This method is called in a synchronized context.
        /// </summary>
        /// <param name="list">The internal item list</param>
        /// <param name="toInsert">The item to insert</param>
        /// <returns>The node to insert the item before, or null to append it</returns>
        protected virtual LinkedListNode<T> FindPlaceToInsert(LinkedList<T> list, T toInsert)
        {
            return null;
        }


        /// <summary>
        /// This method removes all objects which fulfill the given condition
        /// </summary>
        /// <param name="condition">The condition an item must fulfill to be removed</param>
        protected void RemoveRange(EvalDeleteCondition condition)
        {
            lock (SyncObject)
            {
                if (m_ItemList != null && condition != null)
                {
                    // Next is read before the current node may be removed, so removing a node does
                    // not break the walk.
                    LinkedListNode<T> next = m_ItemList.First;

                    while(next != null)
                    {
                        var request = next;
                        next = next.Next;
                        if (condition(request.Value))
                        {
                            m_ItemList.Remove(request);
                        }
                    }
                    // Resets only when the list became empty. If items remain, the event keeps its
                    // previous state.
                    if (m_ItemList.Count == 0)
                    {
                        if (RequestReadyEvent != null)
                        {
                            RequestReadyEvent.Reset();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// This method will be called in method <see cref="InitializeStorage"/> and clears the queue before it is set up.
        /// </summary>
        /// <param name="allowDuplicates">true if duplicated entries are allowed</param>
        protected virtual void DoInit(bool allowDuplicates)
        {
            // Runs before the new list and event exist, so on the first init it finds both null
            // and does nothing.
            Clear();
            m_AllowDuplicates = allowDuplicates;
            m_ItemList = new LinkedList<T>();
            m_RequestReadyEvent = new ManualResetEvent(false);
            m_FifoCanBeUsed = true;
        }

        /// <summary>
        /// Returns the next request from queue . This is a non blocking method
        /// </summary>
        /// <returns>The next request or null</returns>
        public T GetNext()
        {
            lock (SyncObject)
            {
                return DoGetNext();
            }
        }

        /// <summary>
        /// This method will be called (in a synchonized context) befor GetNext() will return a value -> not
        /// initialized state of Dispatcher due to missing call of InitializeStorage
        /// </summary>
        /// <returns>The next request or null</returns>
        protected virtual T DoGetNext()
        {
            if (!m_FifoCanBeUsed)
            {
                return null;
            }

            if (m_ItemList.Count > 0)
            {
                T item = m_ItemList.First.Value;
                m_ItemList.RemoveFirst();

                // Reset only when the list became empty, so a consumer that waits again finds the
                // items that remain. After a timed item it is reset, as TimedRequestFifo's timer
                // signals the next one when it is due.
                if (m_ItemList.Count == 0 || item is ITimedRequest)
                {
                    RequestReadyEvent.Reset();
                }

                return item;
            }

            RequestReadyEvent.Reset();
            return null;
        }

        /// <summary>
        /// Returns true if fifo is initialized and can be used
        /// </summary>
        public bool IsUsable()
        {
            lock (SyncObject)
            {
                return m_FifoCanBeUsed;
            }
        }

        /// <summary>
        /// Clears all requests in queue
        /// </summary>
        public void Clear()
        {
            lock (SyncObject)
            {
                DoClear();
                if (RequestReadyEvent != null)
                {
                    RequestReadyEvent.Reset();
                }
            }
        }

        /// <summary>
        /// Default clear implementation for use in overriden method (cannot clal virtual method <see cref="Clear"/> 
        /// from inside of <see cref="Dispose(bool)"/>)
        /// </summary>
        protected virtual void DoClear()
        {
            if (m_ItemList != null)
            {
                m_ItemList.Clear();
            }
        }

        /// <summary>
        /// Returns the internal item list
        /// </summary>
        protected LinkedList<T> List
        {
            get
            {
                // Subclasses read this without locking and must hold SyncObject while using it.
                return m_ItemList;
            }
        }

        /// <summary>
        /// Returns the internal ready event
        /// </summary>
        protected ManualResetEvent RequestReadyEvent
        {
            get
            {
                return m_RequestReadyEvent;
            }
        }

        /// <summary>
        /// This event is set when an item is available in the fifo queue.
        /// </summary>
        public WaitHandle ItemAvailableEvent
        {
            get
            {
                return RequestReadyEvent;
            }
        }

        /// <summary>
        /// Returns the number of requests in this queue
        /// </summary>
        public int Count
        {
            get
            {
                // Read without the lock, so the value may be stale by the time it is used.
                if (m_ItemList == null)
                {
                    return 0;
                }
                else
                {
                    return m_ItemList.Count;
                }
            }
        }

        /// <summary>
        /// Releases the queue and its ready event
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This default dispose implementation should be called in overriden dispose method
        /// </summary>
        /// <param name="disposing">true if called from Dispose</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (SyncObject)
                {
                    DoClear();
                    if (RequestReadyEvent != null)
                    {
                        // Waiting on ItemAvailableEvent after this throws ObjectDisposedException.
                        RequestReadyEvent.Close();
                    }

                    // With this false, Add and GetNext do nothing after disposal.
                    m_FifoCanBeUsed = false;
                }
            }
        }

        /// <summary>
        /// A field initializer, so SyncObject is set before any constructor or InitializeStorage
        /// call.
        /// </summary>
        private readonly Object m_SyncObject = new Object();

        /// <summary>
        /// Function object used to remove objects delivered by <see cref="RemoveRange"/> 
        /// </summary>
        /// <param name="item">Item to check against delet conidtion</param>
        /// <returns>true if item should be deleted from queue. otherwise false</returns>
        protected delegate bool EvalDeleteCondition(T item);
    }
}
