using System;
using System.Threading;

namespace CmHelpers.CommunicationUtils
{
    /// <summary>
    /// Represents a class that dispatches request in a background thread.
    /// </summary>
    [System.CLSCompliant(true)]
    public interface IRequestDispatcher : IDisposable
    {
        #region Event Handlers

        /// <summary>
        /// occurs when exceptions are thrown by <see cref="DispatchRequest"/> delegates.
        /// </summary>
        event EventHandler<OnExceptionEventArgs> OnException;

		#endregion

		#region Methods

		/// <summary>
		/// Starts the dispatching of request contained in the queue.
		/// </summary>
		void Start(string threadName, ThreadPriority priority);

		/// <summary>
		/// Starts the dispatching of request contained in the queue.
		/// </summary>
		void Start();

        /// <summary>
        /// Stop the dispatching of request contained in the queue.
        /// </summary>
        /// <param name="waitForCompletion">ensures that the currently worked on task is completed, or not.</param>
        /// <param name="timeoutInMs">Timeout in ms for wait for completion</param>
        void Stop(bool waitForCompletion, int timeoutInMs);

        /// <summary>
        /// Stop the dispatching of request contained in the queue.
        /// </summary>
        void Stop();

        /// <summary>
        /// Adds the specified package to the processing queue.
        /// </summary>
        /// <param name="package">The package to add to the queue.</param>
        /// <returns>A Boolean value indicating whether the item was added.</returns>
        bool AddPackageToStorage(IRequest package);

        /// <summary>
        /// Adds the specified packages to the processing queue.
        /// </summary>
        /// <param name="packages">The enumerator of packages to add to the queue.</param>
        /// <returns>A Boolean value indicating whether the item were added.</returns>
        bool AddPackagesToStorage(System.Collections.Generic.IEnumerable<IRequest> packages);
		#endregion

		#region Properties

		/// <summary>
		/// Executes the request in parallel
		/// Default = false
		/// </summary>
		bool ExecuteRequestInParallel { get; set; }

        /// <summary>
        /// Removes all request contained in the request storage
        /// </summary>
        void ClearAllRequest();

        /// <summary>
        /// Removes all request contained in the request storage for the specified priority
        /// </summary>
        void ClearAllRequestByPriority(RequestPriority priority);

        /// <summary>
        /// Aborts the current task and clears all request storage
        /// </summary>
        void AbortAllRequest();

        /// <summary>
        /// Returns the total amount of request
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Wait until all request contained in then request storage are processed.
        /// Mainly for debugginfg purposes
        /// </summary>
        /// <param name="timeOutInMs"></param>
        /// <returns></returns>
        bool WaitForDispatcherFinished(int timeOutInMs);

		#endregion
	}
}
