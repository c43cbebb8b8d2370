/*
 * Receives status updates as UDP datagrams on a UdpClient bound to any local address with port 0,
 * so the system picks the port that LocalEndpoint reports. StartReceiver creates the background
 * thread once, sets enabled and signals the event. The thread then passes each datagram to
 * ProcessUpdate until enabled is cleared. Connect and Disconnect do nothing.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using NLog;

namespace Telbezo.Palplus.PalPlusApi.Remote {

	/// <summary>
	/// UDP backend for status subscription receiver.
	/// </summary>
	internal class UdpStatusSubscriptionReceiver : BinarySubscriptionReceiverBase {

		private static readonly Logger logger = LogManager.GetCurrentClassLogger();
		private Thread thread;
        private bool enabled;
		private readonly UdpClient receiver;
		private IPEndPoint remoteEndpoint;
		private readonly AutoResetEvent start = new AutoResetEvent(false);

		public UdpStatusSubscriptionReceiver(IConnectionContext connectionContext) : base(connectionContext) {
			receiver = new UdpClient(new IPEndPoint(IPAddress.Any, 0));
		}

		public IPEndPoint LocalEndpoint {
			get {
				if(receiver == null || receiver.Client == null) {
					return null;
				}
				return (IPEndPoint)receiver.Client.LocalEndPoint;
			}
		}

		private void Run() {
			try {
				RunInternal();
			} catch (Exception ex) {
				logger.FatalException("Unhandled exception occurred.", ex);
				throw;
			}
		}

		private void RunInternal() {
			// An AutoResetEvent releases one wait for each Set, so the thread blocks here after
			// every stop until StartReceiver or Dispose signals again.
			while(!Disposed && start.WaitOne()) {
				while (enabled && receiver != null && receiver.Client != null) {
					try {
						var data = receiver.Receive(ref remoteEndpoint);
						ProcessUpdate(data);
					} catch (SocketException) {
						// Socket errors lead to a 100 ms pause, then another receive.
						Thread.Sleep(100);
					}
				}
			}
		}

		public override void Connect() {
		}

		public override void Disconnect() {
		}

		public override bool Supports(Uri address) {
			if (address == null) {
				throw new ArgumentNullException("address");
			}
			return address.Scheme == "udp";
		}

		protected override void StartReceiver() {
			if (thread == null) {
				thread = new Thread(Run);
				thread.IsBackground = true;
				thread.Start();
			}
			if (!enabled) {
				enabled = true;
				start.Set();
			}
		}

		protected override void StopReceiver() {
			if (enabled) {
				// Only the flag is cleared, so the thread leaves its loop after the next Receive
				// returns.
				enabled = false;
			}
		}

		protected override void Dispose(bool disposing) {
			base.Dispose(disposing);
			if (disposing) {
				start.Set();
			}
		}
	}
}
