using System;
using System.Threading;


namespace Telbezo.Palplus.PalPlusApi.Task
{
    /// <summary>
    /// Base class for all background-workers.
    /// </summary>
    public abstract class BackgroundWorker
    {
        #region private variables

        /// <summary>
        /// The <see cref="SynchronizationContext"/> given when this object is created.
        /// </summary>
        private readonly SynchronizationContext synchronizationContext;
        /// <summary>
        /// Volatile because these flags are written on one thread and read on the dispatching
        /// thread.
        /// </summary>
        private volatile bool running;
        private volatile bool abortPending;
        private volatile bool enabled;

        #endregion

        #region API folder - abstract methods

        /// <summary>
        /// Is called when the <see cref="Enabled"/> property changes.
        /// </summary>
        /// <param name="enabled"></param>
        protected abstract void SetState(bool enabled);

        /// <summary>
        /// The work to be done, called by <see cref="Run"/>.
        /// </summary>
        /// <param name="state"></param>
        protected abstract void RunAsync(object state);

        #endregion

        #region protected constructors and properties

        /// <summary>
        /// Initializes a new instance of the <see cref="BackgroundWorker"/> class.
        /// </summary>
        /// <param name="synchronizationContext"><see cref="SynchronizationContext"/> is used to dispatch
        /// call to threads.</param>
        protected BackgroundWorker(SynchronizationContext synchronizationContext)
        {
            if (synchronizationContext == null)
            {
                throw new ArgumentNullException("synchronizationContext");
            }

            // Keep the given synchronization-context to enable
            // us later on returning to it from another thread.
            this.synchronizationContext = synchronizationContext;
        }

        #endregion

        #region public Properties

        /// <summary>
        /// Change the enabled state.
        /// </summary>
        public bool Enabled
        {
            get { return enabled; }
            set
            {
                // SetState is called only on an actual change; setting the same value again does
                // nothing.
                if (enabled != value)
                {
                    enabled = value;

                    // "reset" the abort-state.
                    if (value)
                    {
                        // Re-enabling clears any earlier abort, so Start and DispatchCallback work
                        // again after an Abort.
                        abortPending = false;
                    }

                    SetState(value);
                }
            }
        }

        #endregion

        #region protected constructors and properties

        /// <summary>
        /// Dispatches the <see cref="RunAsync"/> method via the synchronization-context.
        /// </summary>
        /// <param name="state">This argument will be passed to the 
        /// <see cref="RunAsync"/> method.</param>
        protected virtual void Start(object state)
        {
            // While an abort is pending, Start returns without running anything and Running stays
            // false.
            if (IsAbortPending)
            {
                return;
            }

            // Running is set before dispatch so IsBusy is already true while the callback waits in
            // the queue.
            Running = true;

            // Start background operation
            if (Enabled && !IsAbortPending)
            {
                SynchronizationContext.Post(Run, state);
            }
            else
            {
                Running = false;
            }
        }

        /// <summary>
        /// Calls the <see cref="RunAsync"/> method.
        /// Proxy-wrapper to avoid the use of desktop-mechanisms when using this library.
        /// </summary>
        /// <param name="state"></param>
        protected void Run(object state)
        {
            try
            {
                RunAsync(state);
            }
            finally
            {
                // In finally so that IsBusy becomes false even when RunAsync throws.
                Running = false;
            }
        }

        protected internal void DispatchCallback(Action<object> action, object state)
        {
            // When disabled, aborting or given a null action, the call is silently dropped.
            if (action != null && Enabled && !IsAbortPending)
            {
                // Post is asynchronous: the action runs later on the context's thread, not inside
                // this call.
                SynchronizationContext.Post(action.Invoke, state);
            }
        }

        /// <summary>
        /// Gets the synchronization-context.
        /// </summary>
        protected internal SynchronizationContext SynchronizationContext
        {
            get { return synchronizationContext; }
        }


        protected bool Running
        {
            get { return running; }
            set { running = value; }
        }

        /// <summary>
        /// Set a abort-pending flag that may be checked by <see cref="RunAsync"/>.
        /// </summary>
        public virtual void Abort()
        {
            // Only a flag is set; running work stops only if RunAsync checks IsAbortPending.
            abortPending = true;
        }

        #endregion

        #region public read_only Properties

        /// <summary>
        /// Is the background-thread running?
        /// </summary>
        public bool IsBusy
        {
            get { return running; }
        }

        /// <summary>
        /// Is an <code>Abort</code>-command underway?
        /// </summary>
        public bool IsAbortPending
        {
            get { return abortPending; }
        }

        #endregion
    }
}
