using System;
using System.Collections.Generic;
using System.Linq;
using Telbezo.Palplus.Base;

namespace Telbezo.Palplus.PalPlusApi.Remote {
	/// <summary>
	/// Received remote status updates and distributes them to a number
	/// of subscription handlers.
	/// </summary>
	internal abstract class StatusReceiverBase : IStatusReceiver, IDisposable {
		private readonly IConnectionContext connectionContext;
		private volatile bool running;
		private readonly IDictionary<int, StatusSubscriptionHandler> subscriptionHandlers = new Dictionary<int, StatusSubscriptionHandler>();
		private volatile bool disposed;

		protected StatusReceiverBase(IConnectionContext connectionContext) {
			if(connectionContext == null) {
				throw new ArgumentNullException("connectionContext");
			}
			this.connectionContext = connectionContext;
		}

		/// <summary>
		/// Sets the status server address.
		/// </summary>
		public string RemoteHost { get; protected internal set; }

		/// <summary>
		/// The remote connection context.
		/// </summary>
		protected IConnectionContext ConnectionContext {
			get { return connectionContext; }
		}

		/// <summary>
		/// Cunnects to the remote server.
		/// </summary>
		public abstract void Connect();

		/// <summary>
		/// Disconnects from the remote server.
		/// </summary>
		public abstract void Disconnect();

		public abstract bool Supports(Uri address);

		public bool HasSubscription(int subscriptionId) {
			return subscriptionHandlers.ContainsKey(subscriptionId);
		}

		/// <summary>
		/// Start receiving subscription updates from the remote server.
		/// </summary>
		public void Start() {
			// The receiver is started only if at least one handler is registered. With zero
			// handlers it starts later, when AddSubscriptionHandler adds the first.
			if(!running) {
				running = true;
				if (subscriptionHandlers.Count > 0) {
					StartReceiver();
				}
			}
		}

		/// <summary>
		/// Stops receiving subscription updates from the remote server.
		/// </summary>
		public void Stop() {
			if(running) {
				running = false;
				// Stopping drops all handlers, so they must be added again after a new Start.
				subscriptionHandlers.Clear();
				StopReceiver();
			}
		}

		/// <summary>
		/// Start receiving updates.
		/// </summary>
		protected abstract void StartReceiver();

		/// <summary>
		/// Stop the receiver.
		/// </summary>
		protected abstract void StopReceiver();

		/// <summary>
		/// Adds a subscription handler to the list of known handlers.
		/// </summary>
		protected internal void AddSubscriptionHandler(StatusSubscriptionHandler statusSubscription) {
			// Put replaces an existing handler with the same id, so the count does not grow and
			// StartReceiver is not called again.
			subscriptionHandlers.Put(statusSubscription.SubscriptionId, statusSubscription);
			// if first handler start receiving
			if (running && subscriptionHandlers.Count == 1) {
				StartReceiver();
			}
		}

		protected internal void RemoveSubscriptionHandler(int subscriptionId) {
			subscriptionHandlers.Remove(subscriptionId);
			// last handler removed, stop receiving
			if (running && subscriptionHandlers.Count == 0) {
				StopReceiver();
			}

		}

		/// <summary>
		/// Enumerates all subscription handlers.
		/// </summary>
		public IEnumerable<StatusSubscriptionHandler> SubscriptionHandlers {
			get {
				return subscriptionHandlers.Values.ToArray();
			}
		}

		/// <summary>
		/// True if this object has been disposed.
		/// </summary>
		protected bool Disposed {
			get { return disposed; }
		}

		/// <summary>
		/// Disposes all resources used by this class.
		/// </summary>
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing) {
			if(!disposed) {
				if(disposing) {
					Stop();
					// Stop already cleared the handlers when running; this covers receivers that
					// were never started.
					if (subscriptionHandlers!= null) {
						subscriptionHandlers.Clear();
					}
				}
				disposed = true;
			}
		}

		/// <summary>
		/// Destructor.
		/// </summary>
		~StatusReceiverBase() {
			Dispose(false);
		}
	}
}
