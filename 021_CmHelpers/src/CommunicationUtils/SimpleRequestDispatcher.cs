using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace CmHelpers.CommunicationUtils
{
    /// <summary>
    /// Dispatcher over one storage supplied by the caller. Requests are taken in the storage's own
    /// order, one at a time unless ExecuteRequestInParallel is set.
    /// </summary>
    public class SimpleRequestDispatcher : AbstractBaseRequestDispatcher
    {
        #region Members
        private readonly IRequestStorage m_RequestStorage;
        #endregion

        /// <summary>
        /// This class stores any incoming request and executes the OnExecute function later on
        /// </summary>
        /// <param name="requestStorage">Storage for requests</param>
        public SimpleRequestDispatcher(IRequestStorage requestStorage)
        {
            if (requestStorage == null)
            {
                throw new ArgumentNullException("requestStorage");
            }
            m_RequestStorage = requestStorage;
            this.ExecuteRequestInParallel = false;
        }


        #region Accessors

        /// <summary>
        /// Add/store a package, this package will be executed later on by the dispatcher thread
        /// </summary>
        /// <param name="package">Package to store</param>
		public override bool AddPackageToStorage(IRequest package)
        {
            // Returns whatever the storage reports. A GenericFifo-based storage refuses adds until
            // InitializeStorage has been called.
            return m_RequestStorage.Add(package);
        }

        /// <summary>
        /// Add a collection of requests to be processed
        /// </summary>
        /// <param name="packages">A collection of packages to store</param>
        public override bool AddPackagesToStorage(IEnumerable<IRequest> packages)
        {
            return m_RequestStorage.AddRange(packages);
        }

        /// <summary>
        /// Clears all requests stored in this instance
        /// </summary>
        public override void ClearAllRequest()
        {
            this.m_RequestStorage.Clear();
        }

        /// <summary>
        /// Clears all requests stored of a certain priority stored in this instance
        /// </summary>
        public override void ClearAllRequestByPriority(RequestPriority priority)
        {
            this.m_RequestStorage.Clear(priority);
        }

        /// <summary>
        /// Returns the number of requests stored here
        /// </summary>
        public override int Count
        {
            get
            {
                if (m_RequestStorage == null)
                {
                    return 0;
                }
                else
                {
                    return m_RequestStorage.Count;
                }
            }
        }
        #endregion

        #region Overrided Methods

        /// <summary>
        /// Called from working thread, working thread will terminate when this method returns
        /// </summary>
        protected override void DoWork()
        {
            while (!this.StopThread)
            {
                try
                {
                    // The 200 ms timeout sets how often StopThread is checked while idle.
                    if (WaitHandle.WaitAny(new WaitHandle[] { m_RequestStorage.ItemAvailableEvent }, 200) == 0)
                    {
                        IRequest toDo = m_RequestStorage.GetNext();
                        // Drains storage fully before polling again, so StopThread is not checked
                        // until the storage is empty. Items added meanwhile are taken in the same
                        // pass.
                        while (toDo != null)
                        {
                            this.QueueEmptyEvent.Reset();
                            if (this.ExecuteRequestInParallel)
                            {
                                this.ExecuteAsynchronous(toDo);
                            }
                            else
                            {
                                this.ExecuteSynchronous(toDo);
                            }
                            toDo = m_RequestStorage.GetNext();
                        }
                    }
                    else
                    {
                        // Set only after an idle poll, so after a burst of requests up to 200 ms
                        // pass before WaitForDispatcherFinished returns true.
                        this.QueueEmptyEvent.Set();
                    }
                }
                catch (ThreadInterruptedException)
                {
                }
            }
            // After the loop ends, waits for the done event of the last synchronous request,
            // bounded by WaitForCompletionTimeout.
            if (this.WaitForCompletion)
            {
                // wait unitl all requests are processed ...
                // A timeout may be given (only as security):
                try
                {
                    WaitHandle.WaitAll(new WaitHandle[] { this.SyncTaskDoneEvent }, WaitForCompletionTimeout);
                }
                catch (ThreadInterruptedException)
                {
                }
            }
        }
		#endregion
    }
}
