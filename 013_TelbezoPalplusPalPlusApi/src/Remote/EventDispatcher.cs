using System;
using System.Collections.Generic;
using System.Linq;

using Telbezo.Palplus.PalPlusApi.PalPlusWebservice;

using NLog;

namespace Telbezo.Palplus.PalPlusApi.Remote
{
    /// <summary>
    /// EventDispatcher class.
    /// </summary>
    internal class EventDispatcher : IDisposable
    {
        #region private members

        /// <summary>
        /// logger member
        /// </summary>
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Gets or sets the host.
        /// unset the host means NOT ENABLED!
        /// The users wants to use explicit EventDispatcher port configuration.
        /// </summary>
        private string host;

        /// <summary>
        /// Gets or sets the port.
        /// unset the host means NOT ENABLED!
        /// The users wants to use explicit EventDispatcher port configuration.
        /// </summary>
        private int port;

        /// <summary>
        /// running state of the dispatcher
        /// </summary>
        private bool running = false;

        /// <summary>
        /// disposed state of the dispatcher
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Dictionary of event type and the subscribers (delegate).
        /// </summary>
        private readonly Dictionary<string, EventProcessorDelegate> eventConsumers = new Dictionary<string, EventProcessorDelegate>();

        /// <summary>
        /// List of event receivers.
        /// </summary>
        private readonly List<EventReceiverBase> receivers = new List<EventReceiverBase>();

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="EventDispatcher"/> class.
        /// </summary>
        internal EventDispatcher()
        {
            // nothing to do
        }

        /// <summary>
        /// Sets the receivers to be controlled by this dispatcher.
        /// </summary>
        /// <param name="receivers">
        /// The receivers.
        /// </param>
        internal void SetReceivers(IEnumerable<EventReceiverBase> receivers)
        {
            // A null sequence is ignored; receivers are only ever added, so calling this twice
            // keeps both sets and repeats none of the checks for duplicates.
            if (receivers != null)
            {
                foreach (var receiver in receivers)
                {
                    // Each receiver reads its running state back through this link, so it must be
                    // set before Start or the receiver sees itself as stopped.
                    receiver.Dispatcher = this;
                    this.receivers.Add(receiver);
                }
            }
        }

        /// <summary>
        /// Gets the host.
        /// </summary>
        public string Host
        {
            get { return this.host; }
        }

        /// <summary>
        /// Gets the port.
        /// </summary>
        public int Port
        {
            get { return this.port; }
        }

        /// <summary>
        /// Sets the endpoint of the event dispatcher.
        /// </summary>
        /// <param name="host">
        /// The host.
        /// </param>
        /// <param name="port">
        /// The port.
        /// </param>
        public void SetEndpoint(string host, int port)
        {
            this.host = host;
            this.port = port;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is running.
        /// </summary>
        public bool IsRunning
        {
            get { return this.running; }
        }

        /// <summary>
        /// Starts this instance.
        /// </summary>
        public void Start()
        {
            // A null host means event delivery is not enabled; an empty host passes this check.
            if (this.host == null)
            {
                throw new InvalidOperationException("No endpoint set.");
            }

            // A second Start while running does nothing, so receivers are never started twice
            // through this method.
            if (!this.IsRunning)
            {
                // The flag is raised before the receivers start because their polling loops exit
                // as soon as they read it as false.
                this.running = true;
                // Iterating a copy keeps the loop valid even if a receiver changes the list while
                // starting.
                foreach (EventReceiverBase receiver in this.receivers.ToArray())
                {
                    receiver.Start();
                }

                return;
            }
        }

        /// <summary>
        /// Stops this instance.
        /// </summary>
        public void Stop()
        {
            if (this.IsRunning)
            {
                // Clearing the flag first lets the polling loops end on their next check while the
                // receivers close their channels.
                this.running = false;
                
                foreach (EventReceiverBase receiver in this.receivers.ToArray())
                {
                    receiver.Stop();
                }

                return;
            }
        }

        /// <summary>
        /// Dispatches the event.
        /// </summary>
        /// <param name="message">The event message.</param>
        internal void DispatchEvent(EventMessageType message)
        {
            // Messages without a type are dropped silently and reach no consumer, not even the
            // catch-all one.
            if ((message != null) && (message.type != null))
            {
                EventProcessorDelegate itemDel;
                // At most one consumer per type, because registering a type again replaces the
                // earlier delegate.
                if (this.eventConsumers.TryGetValue(message.type, out itemDel))
                {
                    itemDel(message, message.Detail != null ? message.Detail.Args : null);
                }

                // A consumer registered under the empty string receives every typed message, after
                // the type-specific one, so a message can reach two consumers.
                if (this.eventConsumers.TryGetValue(string.Empty, out itemDel))
                {
                    itemDel(message, message.Detail != null ? message.Detail.Args : null);
                }
            }
        }

        /// <summary>
        /// Registers the event consumer.
        /// </summary>
        /// <param name="type">
        /// The consumer is interested in notifications with this event type.
        /// </param>
        /// <param name="consumer">The clients callback method.</param>
        public void RegisterConsumer(string type, EventProcessorDelegate consumer)
        {
            if (consumer == null)
            {
                throw new ArgumentNullException("consumer");
            }
            
            // The empty string is accepted here because it is the catch-all registration.
            if (type == null)
            {
                throw new ArgumentException("Event type identifier is invalid.");
            }

            // Registering an existing type overwrites it silently rather than adding a second
            // consumer.
            if (this.eventConsumers.ContainsKey(type))
            {
                this.eventConsumers[type] = consumer;
            }
            else
            {
                this.eventConsumers.Add(type, consumer);
            }
        }
        public void UnregisterConsumer(string type)
        {
            // The catch-all registration under the empty string cannot be removed through this
            // method.
            if (String.IsNullOrEmpty(type))
            {
                throw new ArgumentException("type is invalid");
            }

            // Removing a type that was never registered is not an error.
            if (this.eventConsumers.ContainsKey(type))
            {
                this.eventConsumers.Remove(type);
            }
        }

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
        /// Disposes the specified disposing.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing after the first one.
            if (!this.disposed)
            {
                // get flag of disposed state
                this.disposed = true;

                // The receivers are managed objects and are only touched on explicit disposal,
                // never from the finalizer.
                if (disposing)
                {
                    // Receivers are disposed without stopping the dispatcher first, so the running
                    // flag keeps its value.
                    foreach (EventReceiverBase receiver in this.receivers.ToArray())
                    {
                        receiver.Dispose();
                    }

                    this.receivers.Clear();
                }
            }
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="EventDispatcher"/> class.
        /// </summary>
        ~EventDispatcher()
        {
            this.Dispose(false);
        }
    }
}
