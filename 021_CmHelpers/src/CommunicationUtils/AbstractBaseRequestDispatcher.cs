using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace CmHelpers.CommunicationUtils
{
    /// <summary>
    /// This class stores any incoming request and executes the OnExecute function later on
    /// </summary>
    /// <example>
    /// <code>
    /// {
    ///     // where packageStore is a instance of IRequestStorage
    ///     AbstractBaseRequestDispatcher dispatcher = new XyzRequestDispatcher(packageStore);
    /// 
    ///     IRequest req = new ConcreteRequest();
    ///     dispatcher.AddPackageToStorage(req)
    ///     dispatcher.Start();
    /// }
    /// </code>
    /// </example>
    public abstract class AbstractBaseRequestDispatcher : IRequestDispatcher, IDisposable
    {
        #region Members
        /// <summary>
        /// MyStart throws InvalidOperationException while this is non-null, so a dispatcher that
        /// was started must be stopped before it can be started again.
        /// </summary>
        private Thread m_WorkerThread = null;

        /// <summary>
        /// This flag is used to stop the dispatcher thread
        /// </summary>
        private volatile bool m_StopThread = false;

        /// <summary>
        /// This flag is used to wait until the package queue is empty after the dispatch thread has
        /// be stopped
        /// </summary>
        private volatile bool m_WaitForCompletion = false;

        /// <summary>
        /// Synchronization object.
        /// </summary>
        private readonly object m_SyncObject = new object();

        /// <summary>
        /// Work items handed to AbortableThreadPool that have not finished yet. The dispatch thread
        /// adds them under m_SyncObject. The pool thread that ran an item removes it under the same
        /// lock, found by its managed thread id.
        /// </summary>
        private readonly List<WorkItem> m_ActiveRequest = new List<WorkItem>();
        /// <summary>
        /// This event will be raised when execution of one request has been finsished
        /// </summary>
        private readonly ManualResetEvent m_SyncTaskDoneEvent = new ManualResetEvent(false);

        /// <summary>
        /// This event will be raised when the package queue is empty
        /// </summary>
        private readonly ManualResetEvent m_QueueEmptyEvent = new ManualResetEvent(false);

        #endregion


        #region Abstract Interface
        /// <summary>
        /// Add/store a package, this package will be executed later on by the dispatcher thread
        /// </summary>
        /// <param name="package">Package to store</param>
		public abstract bool AddPackageToStorage(IRequest package);

        /// <summary>
        /// Add a collection of requests to be processed
        /// </summary>
        /// <param name="packages">A collection of packages to store</param>
        public abstract bool AddPackagesToStorage(IEnumerable<IRequest> packages);

        /// <summary>
        /// Clears all requests stored in this instance
        /// </summary>
        public abstract void ClearAllRequest();

        /// <summary>
        /// Clears all requests stored of a certain priority stored in this instance
        /// </summary>
        public abstract void ClearAllRequestByPriority(RequestPriority priority);

        /// <summary>
        /// Returns the number of requests stored here
        /// </summary>
        public abstract int Count { get; }

        /// <summary>
        /// Called from working thread, working thread will terminate when this method returns
        /// </summary>
        protected abstract void DoWork();
        #endregion

        #region Interface
        /// <summary>
        /// This event will be raised if an exception is thrown in the <b>Execute</b> methods.
        /// </summary>
        public event EventHandler<OnExceptionEventArgs> OnException;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        protected AbstractBaseRequestDispatcher()
        {
        }


        /// <summary>
        /// Flag to indicate that requests are executed asyncronously, each request is started as new thread
        /// </summary>
        public bool ExecuteRequestInParallel
        {
            // DoWork reads this for every request it takes, so changing it while running affects
            // the next request. In parallel mode batch requests are not executed.
            get;
            set;
        }

        /// <summary>
        /// Start Dispatcher thread. Calling this method have no effect if the thread is alreasy running!
        /// </summary>
        /// <param name="threadName">Name of the dispatcher thread</param>
		/// <param name="priority">Priority of the dispatcher thread</param>
		public void Start(string threadName, ThreadPriority priority)
        {
            MyStart(threadName, priority);
        }

        /// <summary>
        /// Start Dispatcher thread. Calling this method have no effect if the thread is alreasy running!
        /// </summary>
        public void Start()
        {
            // A new GUID string gives each dispatcher thread a distinct name.
            Start(Guid.NewGuid().ToString(), ThreadPriority.Normal);
        }

        /// <summary>
        /// Stop Dispatcher thread
        /// </summary>
        /// <param name="waitForCompletion">true if stop should wait until all requests are processed, otherwise false.</param>
        /// <param name="timeoutInMs">Timeout in milliseconds. If this value is negative there is not timeout (totally wait until request queue is empty)</param>
        public void Stop(bool waitForCompletion, int timeoutInMs)
        {
            MyStop(waitForCompletion, timeoutInMs);
        }

        /// <summary>
        /// Stops dispatcher thread and wait max 2000 ms to finish.
        /// </summary>
        public void Stop()
        {
            // Worked numbers: MyStop joins the worker for 2000 - 1000 = 1000 ms, and the final
            // completion wait in DoWork gets max(0, 2000 - 2000) = 0 ms.
            Stop(true, 2000);
        }

        /// <summary>
        /// Aborts all running request and clears request queue
        /// </summary>
        public void AbortAllRequest()
        {
            // Does nothing when no item is active. Items that already finished have removed
            // themselves from the list, so only running or queued ones are cancelled.
            List<WorkItem> activeItems;
            lock (m_SyncObject)
            {
                activeItems = new List<WorkItem>(m_ActiveRequest);
                m_ActiveRequest.Clear();
            }
            foreach (WorkItem workItem in activeItems)
            {
                AbortableThreadPool.Cancel(workItem, true);
            }
        }



        /// <summary>
        /// Execute given request
        /// </summary>
        /// <param name="toDo">Request to execute</param>
        protected void ExecuteSynchronous(IRequest toDo)
        {
            // A batch is not queued as one work item. ExecuteBatch runs each member back through
            // this method, so members run one after another on separate pool work items.
            if (toDo is IBatchRequest)
            {
                this.ExecuteBatch(toDo);
            }
            else
            {
                // this is called from dispatch thread:
                lock (m_SyncObject)
                {
                    // Reset under the lock before queuing, so the wait below returns only when
                    // this item's finally block sets the event, not on a set left from the
                    // previous request.
                    m_SyncTaskDoneEvent.Reset();
                    // this is called from dispatch thread:
                    m_ActiveRequest.Add(AbortableThreadPool.QueueUserWorkItem(new WaitCallback(DoExceuteSynchronous), toDo));
                }
                // Blocks the dispatch thread with no timeout until the pool thread finishes this
                // request. Only an interrupt from MyStop ends the wait early, and DoWork catches
                // that.
                WaitHandle.WaitAll(new[] { this.SyncTaskDoneEvent });
            }
        }

        /// <summary>
        /// This will be called in execute synchrnous call
        /// </summary>
        /// <param name="toDo">Request to execute</param>
        private void DoExceuteSynchronous(object toDo)
        {
            // Only IRequest arguments are processed. ExecuteSynchronous always passes one.
            IRequest t = toDo as IRequest;
            if (t != null)
            {
                try
                {
                    this.Execute(t);
                    // OnComplete runs only if Execute did not throw. An exception from OnComplete
                    // itself is also reported and stored on the request.
                    if (t.OnComplete != null)
                    {
                        t.OnComplete(t);
                    }
                }
                catch (Exception exp)
                {
                    this.HandleException(exp);
                    t.Exception = exp;
                }
                finally
                {
                    lock (m_SyncObject)
                    {
                        // Set in finally so the dispatch thread waiting in ExecuteSynchronous is
                        // released even when the request throws.
                        m_SyncTaskDoneEvent.Set();
                        // The callback does not receive its own WorkItem, so it finds it by the
                        // current pool thread's id.
                        WorkItem myWorkItem = this.m_ActiveRequest.Find(elem => (elem.ManagedThreadId == Thread.CurrentThread.ManagedThreadId));
                        if (myWorkItem != null)
                        {
                            this.m_ActiveRequest.Remove(myWorkItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This is the generic execute method for all kinds of requests
        /// </summary>
        /// <param name="request">The request that has to be executed</param>
		protected virtual void Execute(IRequest request)
        {
            // A request without OnExecute does nothing here, but its callers still call OnComplete
            // for it.
            if ((request != null) && (request.OnExecute != null))
            {
                request.OnExecute(request);
            }
        }


        /// <summary>
        /// This executes a batch of requests
        /// </summary>
        /// <param name="toDo">Batch request to execute</param>
        protected virtual void ExecuteBatch(object toDo)
        {
            var request = toDo as IBatchRequest;
            if ((request != null) && (request.Requests != null))
            {
                try
                {
                    // Each member waits for the previous one. Exceptions thrown by a member are
                    // caught in DoExceuteSynchronous and stored on that member. This catch only
                    // sees failures outside them, such as from enumerating Requests, and then the
                    // remaining members are skipped.
                    foreach (var oneRequest in request.Requests)
                    {
                        this.ExecuteSynchronous(oneRequest);
                    }

                }
                catch (Exception exp)
                {
                    this.HandleException(exp);
                    request.Exception = exp;
                }

            }
        }


        /// <summary>
        /// Execut given request
        /// </summary>
        /// <param name="toDo">Request to execute</param>
        protected void ExecuteAsynchronous(IRequest toDo)
        {
            // this is called from dispatch thread:
            lock (m_SyncObject)
            {
                // Returns at once. The dispatch thread does not wait, so requests overlap and may
                // finish in any order.
                m_ActiveRequest.Add(AbortableThreadPool.QueueUserWorkItem(new WaitCallback(DoExecuteAsynchronous), toDo));
            }
        }

        private void DoExecuteAsynchronous(object toDo)
        {
            IRequest t = toDo as IRequest;
            if (t != null)
            {
                // Batches need the sequential wait of ExecuteSynchronous, so in parallel mode they
                // are refused. The exception is stored on the request, OnException is not raised
                // and OnComplete is not called.
                if (toDo is IBatchRequest)
                {
                    t.Exception = new InvalidOperationException("Batch cannot be processed when ExecuteRequestInParallel is true.");
                    return;
                }

                try
                {
                    this.Execute(t);
                    if (t.OnComplete != null)
                    {
                        t.OnComplete(t);
                    }
                }
                catch (Exception exp)
                {
                    this.HandleException(exp);
                    t.Exception = exp;
                }
                finally
                {
                    lock (m_SyncObject)
                    {
                        WorkItem myWorkItem = this.m_ActiveRequest.Find(elem => elem.ManagedThreadId == Thread.CurrentThread.ManagedThreadId);
                        if (myWorkItem != null)
                        {
                            this.m_ActiveRequest.Remove(myWorkItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Helper method to handle exceptions
        /// </summary>
        /// <param name="exp">The exception to handle</param>
        protected void HandleException(Exception exp)
        {
            // Abort and interrupt are how MyStop ends running work, so they are not reported to
            // OnException subscribers.
            if (exp is ThreadAbortException || exp is ThreadInterruptedException)
            {
                return;
            }

            // Handlers run on the pool thread that executed the request, not on the thread that
            // added it.
            if (this.OnException != null)
            {
                this.OnException(this, new OnExceptionEventArgs(exp));
            }
        }

        /// <summary>
        /// Stop Dispatcher thread
        /// </summary>
		/// <param name="waitForCompletion">true if stop should wait until all requests are processed, otherwise false. This breaks too long dispatching operations.</param>
		/// <param name="timeoutInMs">Timeout in milliseconds. This break is performed always after the timeout has expired. If this value is negative there is not timeout (totally wait until request queue is empty)</param>
		protected virtual void MyStop(bool waitForCompletion, int timeoutInMs)
        {
            lock (m_SyncObject)
            {
                // Both flags are set under the lock that their properties use, so DoWork never
                // reads a half-updated pair.
                StopThread = true;
                WaitForCompletion = waitForCompletion;
                // Example: timeoutInMs 5000 gives DoWork a final wait of 3000 ms. A value of 2000
                // or less, zero or a negative value gives 0 ms.
                WaitForCompletionTimeout = Math.Max(0, timeoutInMs > 0 ? timeoutInMs - 2000 : 0);
            }

			// if we have a worker thread and it is running ...
			if ((m_WorkerThread != null) && (m_WorkerThread.IsAlive))
			{
				// The join gets one second less than the timeout: 5000 gives 4000 ms, and 1000 or
				// less skips the join.
				int waitTime = timeoutInMs > 0 ? timeoutInMs - 1000 : 0;
				bool threadStoppedOnItsOwn = false;

				// if the thread shall terminate on its own then join with th ethread and wait until the thread join is done
				if ((waitTime > 0) && (waitForCompletion))
				{
					// Join returns false if the worker is still alive after waitTime.
					threadStoppedOnItsOwn = m_WorkerThread.Join(waitTime);
				}

				// cancel all requests
				AbortableThreadPool.CleanupWorkItems();
				// This runs after the join in every case, so requests still active when the worker
				// ends or the join times out are cancelled.
				AbortAllRequest();
				AbortableThreadPool.CleanupThreads();

				// if the thread shall not terminate on its own or the join wait time has ran out ...
				if (!threadStoppedOnItsOwn)
				{
					// interrupt the thread and wait
					m_WorkerThread.Interrupt();

					// wait up to one second for the thread to terminate
					if (waitForCompletion)
					{
						// The interrupt takes effect when the worker blocks in a wait. DoWork
						// catches ThreadInterruptedException and then sees StopThread. Without
						// waitForCompletion this method returns without waiting for the worker to
						// exit.
						m_WorkerThread.Join(1000);
					}
				}
			}
            // Cleared even if the worker is still finishing, so a following Start creates a new
            // thread at once.
            m_WorkerThread = null;
        }

        /// <summary>
        /// Start Dispatcher thread.
        /// </summary>
        /// <param name="threadName">Name of the dispatcher thread</param>
		/// <param name="priority">Priority of the dispatcher thread</param>
		protected virtual void MyStart(string threadName, ThreadPriority priority)
        {
            lock (m_SyncObject)
            {
                if (m_WorkerThread != null)
                {
                    throw new InvalidOperationException("Thread is already running. Call stop before starting new thread.");
                }

                // Leftovers from a previous run are dropped so the new worker starts with no
                // active items and a reset done event.
                AbortableThreadPool.CleanupWorkItems();
                AbortableThreadPool.CleanupThreads();
                this.m_ActiveRequest.Clear();
                m_SyncTaskDoneEvent.Reset();
                // Reset before the thread starts, otherwise the stop flag from the previous run
                // would end the new DoWork loop immediately.
                this.StopThread = false;
                this.WaitForCompletion = false;
                m_WorkerThread = new Thread(this.DoWork);
                m_WorkerThread.Name = threadName;
                m_WorkerThread.Priority = priority;
                m_WorkerThread.Start();
            }
        }


        #region Protected Properties

        /// <summary>
        /// Wait for completoin timeout
        /// </summary>
		protected int WaitForCompletionTimeout
		{
			// Milliseconds for the final WaitAll in DoWork. Only MyStop sets it, and always to 0
			// or more.
			get;
			set;
		}

        /// <summary>
        /// This flag is used to stop the dispatcher thread
        /// </summary>
        protected bool StopThread
        {
            get
            {
                lock (m_SyncObject)
                {
                    return m_StopThread;
                }
            }
            set
            {
                lock (m_SyncObject)
                {
                    m_StopThread = value;
                }
            }
        }

        /// <summary>
        /// This flag is used to wait until the package queue is empty after the dispatch thread has
        /// be stopped
        /// </summary>
        protected bool WaitForCompletion
        {
            get
            {
                lock (m_SyncObject)
                {
                    return m_WaitForCompletion;
                }
            }
            set
            {
                lock (m_SyncObject)
                {
                    m_WaitForCompletion = value;
                }
            }
        }

        /// <summary>
        /// This event will be raised when execution of one request has been finsished
        /// </summary>
        protected WaitHandle SyncTaskDoneEvent
        {
            get
            {
                // Exposed only as a WaitHandle, so derived classes can wait on it but cannot set
                // or reset it.
                return m_SyncTaskDoneEvent;
            }
        }

        /// <summary>
        /// This event will be raised when the package queue is empty
        /// </summary>
        protected ManualResetEvent QueueEmptyEvent
        {
            get
            {
                // Derived DoWork loops reset this while draining storage and set it after a 200 ms
                // poll finds nothing ready.
                return m_QueueEmptyEvent;
            }
        }
        #endregion



        /// <summary>
        /// This method will wait a given timeout after request queue is empty
        /// </summary>
        /// <remarks>
        /// This may return false even when there are still requests remaining if the timeout too small for the
        /// current requests being processed.
        /// </remarks>
        /// <param name="timeOutInMs">Timeout in ms</param>
		/// <returns>true if the request queue is empty, otherwise false</returns>
        public bool WaitForDispatcherFinished(int timeOutInMs)
        {
            // Returns true once the worker has had an idle poll, not when running requests have
            // finished. In parallel mode requests may still be executing, and -1 waits without
            // limit.
            return QueueEmptyEvent.WaitOne(timeOutInMs);
        }

        #region IDisposable Members

        /// <summary>
        /// Implement IDisposable
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // take this object off the finalization queue
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Cleanup method
        /// </summary>
        /// <param name="cleanManaged">true if manaed ressources shall be closed, false if unmanaged ressource shal be closed</param>
        protected virtual void Dispose(bool cleanManaged)
        {
            if (cleanManaged)
            {
                // Stop(false, 0) does not join. It interrupts the worker and cancels active items,
                // and Dispose returns without waiting for the thread to exit.
                if ((m_WorkerThread != null) && m_WorkerThread.IsAlive)
                {
                    this.Stop(false, 0);
                }

                m_QueueEmptyEvent.Close();
            }
        }


        #endregion
    }
}
