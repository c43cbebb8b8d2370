using System;

namespace Telbezo.Palplus.PalPlusApi.Remote
{
    /// <summary>
    /// Receiver base class for permanently connected event receiver classes.
    /// </summary>
    internal abstract class EventReceiverBase : IEventReceiver
    {

        /// <summary>
        /// Connection context for this receiver.
        /// </summary>
        private readonly IConnectionContext connectionContext;

        /// <summary>
        /// disposed state of the receiver
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="EventReceiverBase"/> class.
        /// </summary>
        /// <param name="connectionContext">
        /// Context of the established connection.
        /// </param>
        protected EventReceiverBase(IConnectionContext connectionContext)
        {
            // The context is required because the polling loop calls it on every pass.
            if (connectionContext == null)
            {
                throw new ArgumentNullException("connectionContext");
            }

            this.connectionContext = connectionContext;
        }

        /// <summary>
        /// Gets the connection context of the connection.
        /// </summary>
        protected IConnectionContext ConnectionContext
        {
            get
            {
                return this.connectionContext;
            }
        }

        /// <summary>
        /// Gets or sets dispatcher, which is controlling this receiver.
        /// </summary>
        protected internal EventDispatcher Dispatcher { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is running.
        /// </summary>
        protected bool IsRunning
        {
            get
            {
                // Read once into a local so a concurrent reset to null between the check and the
                // use cannot throw.
                EventDispatcher dispatcher = this.Dispatcher;
                if (dispatcher == null)
                {
                    // A receiver detached from its dispatcher, including after disposal, counts as
                    // stopped.
                    return false;
                }

                return dispatcher.IsRunning;
            }
        }

        /// <summary>
        /// Starts this instance.
        /// </summary>
        public abstract void Start();

        /// <summary>
        /// Stops this instance.
        /// </summary>
        public abstract void Stop();

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        /// <filterpriority>2</filterpriority>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Derived classes do their own cleanup in their override; this only records the state.
            if (!this.disposed)
            {
                // get flag of disposed state
                this.disposed = true;
            }
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="EventReceiverBase"/> class.
        /// </summary>
        ~EventReceiverBase()
        {
            this.Dispose(false);
        }

    }
}
