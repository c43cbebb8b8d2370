using System;
using System.Collections.Generic;
using System.Threading;

namespace CmHelpers.CommunicationUtils
{
	/// <summary>
	/// Represents a work item that is executed in the thread pool.
	/// </summary>
	internal sealed class WorkItem
    {
	    /// <summary>
	    /// All fields are set once; a work item is immutable apart from the thread id.
	    /// </summary>
	    private readonly WaitCallback m_Callback;
	    private readonly object m_State;
	    private readonly ExecutionContext m_ExecutionContext;

        internal WorkItem(WaitCallback wc, object state, ExecutionContext executionContext)
        {
            m_Callback = wc;
            m_State = state;
            // Captured at queue time so the callback runs with the caller's context, not the pool
            // thread's.
            m_ExecutionContext = executionContext;
            // -1 marks an item not yet picked up by a thread.
            ManagedThreadId = -1;
        }

        internal WaitCallback Callback
        {
            get
            {
                return m_Callback;
            }
        }

        internal object State
        {
            get
            {
                return m_State;
            }
        }

        internal ExecutionContext Context
        {
            get
            {
                return m_ExecutionContext;
            }
        }

        internal int ManagedThreadId { get; set; }
    }

	/// <summary>
	/// Represents an abortable thread pool.
	/// When you use the standard ThreadPool in .NET, you get backed by a static thread pool.
	/// This class provides a thread pool that is not backed by that static pool and thus
	/// can provide additional features such as aborting of threads while they are being processed.
	/// </summary>
	internal static class AbortableThreadPool
	{
        /// <summary>
        /// Maps items now running to their threads; guarded by the s_Callbacks lock.
        /// </summary>
        private static readonly Dictionary<WorkItem, Thread> s_Threads = new Dictionary<WorkItem, Thread>();
	    /// <summary>
	    /// FIFO of items waiting for a thread; also the lock object for both collections.
	    /// </summary>
	    private static readonly LinkedList<WorkItem> s_Callbacks = new LinkedList<WorkItem>();

	    /// <summary>
		/// Queues a user work item to the thread pool.
		/// </summary>
		/// <param name="callback">The work item to queue.</param>
		/// <param name="state">The state.</param>
		/// <returns>The queued work item.</returns>
		internal static WorkItem QueueUserWorkItem(WaitCallback callback, object state)
		{
			if (callback == null)
			{
				throw new ArgumentNullException("callback");
			}

		    // The item is queued before a pool thread is requested, so HandleItem always finds one
		    // unless it was cancelled.
		    WorkItem wi = new WorkItem(callback, state, ExecutionContext.Capture());

		    lock (s_Callbacks)
			{
				s_Callbacks.AddLast(wi);
			}

			// Each queued item requests one pool thread; that thread takes whatever item is first,
			// not necessarily this one.
			ThreadPool.QueueUserWorkItem(HandleItem);

			return wi;
		}
        
    	/// <summary>
        /// Handles a queued item to the thread processing the item.
        /// </summary>
        private static void HandleItem(object ignored)
        {
            WorkItem item = null;
        
            try
            {
                lock (s_Callbacks)
                {
                    // The list can be empty when the item was cancelled before any thread ran.
                    if (s_Callbacks.Count > 0)
                    {
                        item = s_Callbacks.First.Value;
                        s_Callbacks.RemoveFirst();
                    }
    
					if (item == null)
					{
						return;
					}

                     // Registered inside the same lock as the dequeue, so Cancel always finds the
                     // item in one of the two collections.
                     s_Threads.Add(item, Thread.CurrentThread);

                    item.ManagedThreadId = Thread.CurrentThread.ManagedThreadId;
                }

                ExecutionContext.Run(item.Context, (object it) => item.Callback.Invoke(item.State), null);
            }
            finally
            {
                // Removes the item whether the callback returned, threw or was aborted.
                lock (s_Callbacks)
                {
                    if (item != null)
                    {
                        s_Threads.Remove(item);
                    }
                }
            }
        }

        /// <summary>
        /// Cancels the specified work item.
        /// </summary>
        /// <param name="item">The item which should be cancelled.</param>
        internal static void Cancel(WorkItem item, bool allowAbort)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            lock (s_Callbacks)
            {
                // A waiting item is simply removed; its pool thread later finds nothing or runs
                // another item.
                LinkedListNode<WorkItem> node = s_Callbacks.Find(item);

                if (node != null)
                {
                    s_Callbacks.Remove(node);
                }
                else if (s_Threads.ContainsKey(item))
                {
                    // Without allowAbort a running item is left to finish.
                    if (allowAbort)
                    {
                        s_Threads[item].Abort();
                        s_Threads.Remove(item);
                    }
                }
            }
        }

        internal static void CleanupWorkItems()
        {
            lock (s_Callbacks)
            {
                // Only waiting items are dropped; running items keep going.
                if (s_Callbacks != null)
                {
                    LinkedListNode<WorkItem> node = s_Callbacks.First;

                    while (node != null)
                    {
                        s_Callbacks.RemoveFirst();
                        node = s_Callbacks.First;
                    }
                }

                // Cleared inside the lock, so this cannot race with HandleItem adding or removing
                // entries.
                if (s_Threads != null)
                {
                    s_Threads.Clear();
                }
            }
        }

        internal static void CleanupThreads()
        {
            // Locks s_Callbacks, the same lock used by HandleItem and Cancel.
            lock (s_Callbacks)
            {
                if (s_Threads != null)
                {
                    s_Threads.Clear();
                }

            }
        }
	}
}
