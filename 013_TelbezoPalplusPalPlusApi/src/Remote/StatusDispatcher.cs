using System;
using System.Collections.Generic;
using System.Linq;

using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.Exceptions;

using NLog;

namespace Telbezo.Palplus.PalPlusApi.Remote {

	/// <summary>
	/// Handles distribution of requests to various subscription receivers.
	/// </summary>
	internal class StatusDispatcher : IDisposable {

		/// <summary>
		/// Contains list of available receivers.
		/// </summary>
		/// <remarks>Operations on the list have to be synchronized.</remarks>
		private readonly List<StatusReceiverBase> receivers = new List<StatusReceiverBase>();
		private string host;
		private bool disposed;

		/// <summary>
		/// Start all receivers.
		/// </summary>
		public void Start() {
			// Start, Stop, Connect, Disconnect, AddReceiver and RemoveReceiver do not take the
			// receivers lock, unlike the members below.
			foreach (StatusReceiverBase receiverBase in receivers) {
				receiverBase.Start();
			}
		}
		/// <summary>
		/// Stop all receivers.
		/// </summary>
		public void Stop() {
			foreach (StatusReceiverBase receiverBase in receivers) {
				receiverBase.Stop();
			}
		}

		/// <summary>
		/// Let all receivers connect to the underlying subscription source.
		/// </summary>
		public void Connect() {
			foreach (var receiver in receivers) {
				receiver.Connect();
			}
		}
		/// <summary>
		/// Let all receivers disconnect from the underlying subscription source (but remain active).
		/// </summary>
		public void Disconnect() {
			foreach (var receiver in receivers) {
				receiver.Disconnect();
			}
		}

		/// <summary>
		/// Adds a new subscribtion receiver.
		/// </summary>
		public void AddReceiver(StatusReceiverBase receiver) {
			receivers.Add(receiver);
		}

		/// <summary>
		/// Removes a subscription receiver.
		/// </summary>
		public void RemoveReceiver(StatusReceiverBase receiver) {
			receivers.Remove(receiver);
		}

		/// <summary>
		/// Returns a collection of receivers.
		/// </summary>
		public IEnumerable<StatusReceiverBase> Receivers {
			// Returns a snapshot copy, so callers can enumerate it while receivers are added or
			// removed.
			get { lock (receivers) return receivers.ToArray(); }
		}

		/// <summary>
		/// Set the status host name.
		/// </summary>
		public string RemoteHost {
			get { return host; }
			set {
				// Also pushed to existing receivers. Receivers added later do not get it from
				// here.
				host = value;
				lock (receivers) foreach(var receiver in receivers) {
					receiver.RemoteHost = value;
				}
			}
		}

		public void AddSubscriptionHandler(int subscriptionId, Uri address, StatusSubscriptionData subscription) {
			if (address == null) {
				throw new ArgumentNullException("address");
			}
			if (subscription == null) {
				throw new ArgumentNullException("subscription");
			}

			// client-side (disposal) subscriptions are marked as -1, all others are set to >0 during activation
			if (subscriptionId < 0) return;
			lock(receivers)
				foreach(StatusReceiverBase receiver in receivers) {
					if (receiver.Supports(address)) {
						var handler = new StatusSubscriptionHandler {
							Address = address,
							Subscription = subscription,
							SubscriptionId = subscriptionId,
						};
						receiver.AddSubscriptionHandler(handler);
						return;
					}
				}
			// Thrown only when no receiver supports the address, including when the list is empty.
			throw new PalInvalidResourceException("The specified subscription type is not supported: " + address + " count=" + receivers.Count);
		}

		/// <summary>
		/// Removes the status update handler identified by <paramref name="subscriptionId"/>.
		/// </summary>
		public void RemoveSubscriptionHandler(int subscriptionId) {
			// client-side (disposal) subscriptions are marked as -1, all others are set to >0 during activation
			if (subscriptionId < 0) return;
			lock (receivers) {
				// Every receiver holding the id is asked to remove it, not only the first.
				foreach (StatusReceiverBase receiver in receivers) {
					if (receiver.HasSubscription(subscriptionId)) {
						receiver.RemoveSubscriptionHandler(subscriptionId);
					}
				}
			}
		}

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing) {
			if(!disposed) {
				if (disposing) {
					// Stop runs outside the lock; receivers are then disposed and cleared inside
					// it.
					Stop();
					lock (receivers) {
						foreach (StatusReceiverBase statusReceiverBase in receivers) {
							statusReceiverBase.Dispose();
						}
						receivers.Clear();
					}
				}
				disposed = true;
			}
		}

		~StatusDispatcher() {
			Dispose(false);
		}
	}
}
