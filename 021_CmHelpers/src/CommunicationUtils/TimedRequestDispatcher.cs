using System.Collections.Generic;
using System.Threading;

namespace CmHelpers.CommunicationUtils
{
    /// <summary>
    /// Keeps plain requests and ITimedRequest instances in two separate storages and serves both
    /// from one worker thread. Periodic timed requests are put back into timed storage after each
    /// run.
    /// </summary>
    public class TimedRequestDispatcher : AbstractBaseRequestDispatcher
    {
        #region Members
        private readonly IRequestStorage m_NormalRequestStorage;

        private readonly ITimedRequestStorage m_TimedRequestStorage;

        /// <summary>
        /// A lock separate from the base class's own. It only serializes the add path, because each
        /// storage locks on its own.
        /// </summary>
        private readonly object m_SyncObject = new object();
        #endregion

        /// <summary>
        /// Constructor will use the internal one independent storage queue IRequestStorage and ITimedRequestStorage
        /// </summary>
        public TimedRequestDispatcher()
        {
            // setup internal one independent storage queues
            m_NormalRequestStorage = new RequestFifo();
            // Initialized with false, so a request that is already queued is refused.
            m_NormalRequestStorage.InitializeStorage(false);
            m_TimedRequestStorage = new TimedRequestFifo();
            m_TimedRequestStorage.InitializeStorage(false);
            ExecuteRequestInParallel = false;
        }

        /// <summary>
        /// This class stores any decide normal and timed request and execute operation/store again accordingly to its own internal logic
        /// </summary>
        /// <param name="requestStorage">Storage for requests</param>
        /// <param name="timedRequestStorage">Storage for timed requests</param>
        public TimedRequestDispatcher(IRequestStorage requestStorage, ITimedRequestStorage timedRequestStorage)
        {
            if (requestStorage == null)
            {
                throw new System.ArgumentNullException("requestStorage");
            }
            if (timedRequestStorage == null)
            {
                throw new System.ArgumentNullException("timedRequestStorage");
            }
            m_NormalRequestStorage = requestStorage;
            m_TimedRequestStorage = timedRequestStorage;
            ExecuteRequestInParallel = false;
        }

        /// <summary>
        /// Add/store a package, this package will be executed later on by the dispatcher thread
        /// </summary>
        /// <param name="package">Package to store</param>
        /// <remarks>
        /// The order of requests can be changed if the request queue is empty!
        /// </remarks>
        public override bool AddPackageToStorage(IRequest package)
        {
            lock (m_SyncObject)
            {
                var p = package as ITimedRequest;

                if (p != null)
                {
                    // The timed storage's result is not used, so this path always returns true.
                    m_TimedRequestStorage.Add(p);
                    return true;
                }
                return m_NormalRequestStorage.Add(package);
            }
        }

        /// <summary>
        /// Add a collection of requests to be processed
        /// </summary>
        /// <param name="packages">A collection of packages to store</param>
        public override bool AddPackagesToStorage(IEnumerable<IRequest> packages)
        {
            lock (m_SyncObject)
            {
                var ok = true;
                if (packages != null)
                {
                    foreach (var request in packages)
                    {
                        // Every request is tried; a failed add only makes the result false.
                        // A null collection returns true.
                        ok = this.AddPackageToStorage(request) && ok;
                    }
                }

                return ok;
            }
        }

        /// <summary>
        /// Clears all requests stored in this instance
        /// </summary>
        public override void ClearAllRequest()
        {
            if (m_NormalRequestStorage != null)
            {
                this.m_NormalRequestStorage.Clear();
            }
            if (m_TimedRequestStorage != null)
            {
                this.m_TimedRequestStorage.Clear();
            }
        }

        /// <summary>
        /// Clears all requests stored of a certain priority stored in this instance
        /// </summary>
        public override void ClearAllRequestByPriority(RequestPriority priority)
        {
            // Only normal storage is filtered by priority. Timed requests stay queued.
            if (this.m_NormalRequestStorage != null)
            {
                this.m_NormalRequestStorage.Clear(priority);
            }
        }

        /// <summary>
        /// Returns the number of requests stored here
        /// </summary>
        public override int Count
        {
            get
            {
                var c = 0;
                if (m_NormalRequestStorage != null)
                {
                    c += m_NormalRequestStorage.Count;
                }
                if (m_TimedRequestStorage != null)
                {
                    c += m_TimedRequestStorage.Count;
                }
                return c;
            }
        }

        #region Overrided Methods

        /// <summary>
        /// Stop Dispatcher thread
        /// </summary>
        /// <param name="waitForCompletion">true if stop should wait until all requests are processed, otherwise false.</param>
        /// <param name="timeoutInMs">Timeout in milliseconds. If this value is negative there is not timeout (totally wait until request queue is empty)</param>
        protected override void MyStop(bool waitForCompletion, int timeoutInMs)
        {
            // Storage is emptied first, so pending requests are discarded even when
            // waitForCompletion is true. Periodic ones still queued are cancelled by
            // TimedRequestFifo.DoClear.
            this.ClearAllRequest();
            base.MyStop(waitForCompletion, timeoutInMs);
        }

        /// <summary>
        /// Called from working thread, working thread will terminate when this method returns
        /// </summary>
        protected override void DoWork()
        {
            if (this.m_NormalRequestStorage == null && this.m_TimedRequestStorage == null)
            {
                return;
            }

            while (!this.StopThread)
            {
                try
                {
                    // One package from any item storage queue is available:
                    int result = WaitHandle.WaitAny(new WaitHandle[] { m_NormalRequestStorage.ItemAvailableEvent, m_TimedRequestStorage.ItemAvailableEvent }, 200);

                    // One package from the normal queue is available:
                    if (result == 0)
                    {
                        // When both events are signaled, WaitAny returns the lowest index, so
                        // normal requests are drained before timed ones are looked at.
                        IRequest toDo = m_NormalRequestStorage.GetNext();
                        while (toDo != null)
                        {
                            this.QueueEmptyEvent.Reset();
                            HandleNormalPackage(toDo);
                            toDo = m_NormalRequestStorage.GetNext();
                        }
                    }

                    // One package from the timed queue is available:
                    else if (result == 1)
                    {
                        // The timed storage hands out only requests that are due or cancelled, so
                        // this loop stops at the first request that is not yet due.
                        ITimedRequest toDo = m_TimedRequestStorage.GetNext();
                        while (toDo != null)
                        {
                            this.QueueEmptyEvent.Reset();
                            HandleTimedPackage(toDo);
                            toDo = m_TimedRequestStorage.GetNext();
                        }
                    }

                    // No normal nor timed package available
                    else
                    {
                        this.QueueEmptyEvent.Set();
                    }
                }
                catch (ThreadInterruptedException)
                {
                }
            }

            if (this.WaitForCompletion)
            {
                // wait unitl all requests are processed ...
                // A timeout may be given (only as security):
                try
                {
                    WaitHandle.WaitAll(new[] { this.SyncTaskDoneEvent }, this.WaitForCompletionTimeout);
                }
                catch (ThreadInterruptedException)
                {
                }
            }
        }

        /// <summary>
        /// A request with neither OnExecute nor a batch type is dropped without OnComplete being
        /// called.
        /// </summary>
        private void HandleNormalPackage(IRequest toDo)
        {
            if (toDo != null)
            {
				// Actually we should use CanBeExecuted, but this is not existing for IRequest ...
				// Because of that we have this strange if
				if ((toDo.OnExecute != null) || (toDo is IBatchRequest))
				{
					if (this.ExecuteRequestInParallel)
					{
						this.ExecuteAsynchronous(toDo);
					}
					else
					{
						this.ExecuteSynchronous(toDo);
					}
				}
			}
		}


		private void HandleTimedPackage(ITimedRequest toDo)
		{
			if (toDo != null)
			{
				if (toDo.OnExecute != null)
				{
					// Runs only if ExecuteDelayedRequest returns true and the request is not
					// cancelled.
					if (toDo.ExecuteDelayedRequest() && !toDo.IsCancled)
					{
						if (this.ExecuteRequestInParallel)
						{
							this.ExecuteAsynchronous(toDo);
						}
						else
						{
							this.ExecuteSynchronous(toDo);
						}
					}
					// Item was removed from timed storage
					// if item was not canceled and has to be executed periodically
					// update time and store it back into storage
					else
					{
						if (toDo != null && !toDo.IsCancled && toDo.ExecutePeriodically)
						{
							if (toDo != null && !toDo.IsCancled && toDo.ExecutePeriodically)
							{
								// A periodic request that was skipped is rescheduled rather than
								// dropped. A cancelled or one-shot request ends here.
								toDo.UpdateTime();
								this.AddPackageToStorage(toDo);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// This is the generic execute method for all kinds of requests
		/// </summary>
		/// <param name="request">The request that has to be executed</param>
		protected override void Execute(IRequest request)
        {
            // Runs first, so the next period is scheduled only after this run returns. If
            // OnExecute throws, the request is not rescheduled.
            base.Execute(request);

            if (request != null)
            {
                // Handle periodic request:
                // Update time, delay again and store in timed queue for re-execute
                var p = request as ITimedRequest;
                if (p != null && !p.IsCancled && p.ExecutePeriodically)
                {
                    // Updated before re-adding, so the request is placed in timed storage by its
                    // new ExecutionTime.
                    p.UpdateTime();
                    this.AddPackageToStorage(p);
                }
            }
        }

		#endregion
	}
}
