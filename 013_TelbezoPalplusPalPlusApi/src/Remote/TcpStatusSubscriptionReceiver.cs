/*
 * Receives status updates over a TCP connection that this side opens, reading packets from it. A
 * background thread, started in the constructor, waits on the start event. That event is set only
 * while both connected (set by Connect and Disconnect) and enabled (set by StartReceiver and
 * StopReceiver) are true. The thread then opens a connection to RemoteHost on Port and passes each
 * packet it reads to ProcessUpdate. A timer writes a keep-alive packet every 5000 ms, and a failed
 * write closes the client, so the reader fails and reconnects. Dispose sets the event so the
 * thread wakes, sees Disposed and returns.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;

using Telbezo.Palplus.Base;

using NLog;

namespace Telbezo.Palplus.PalPlusApi.Remote {

	/// <summary>
	/// TCP version of the status receiver.
	/// </summary>
	/// <remarks>Uses a pull model in order to work better with firewalls and NAT.</remarks>
	internal class TcpStatusSubscriptionReceiver : BinarySubscriptionReceiverBase {

		public const int Port = 8194;

		private static readonly Logger logger = LogManager.GetCurrentClassLogger();
		private volatile bool enabled;
		private Thread connectionThread;
		private TcpClient tcpClient;
		private readonly ManualResetEvent start = new ManualResetEvent(false);
		private Timer keepAliveTimer;
		/// <summary>
		/// BitConverter.GetBytes on an int yields four bytes, so each keep-alive write sends 4
		/// bytes.
		/// </summary>
		private readonly byte[] keepAlivePacket = BitConverter.GetBytes(0);
		/// <summary>
		/// Timer callbacks can overlap, so a tick that finds a send still in progress is skipped.
		/// </summary>
		private bool sending;
		private bool connected;

		public TcpStatusSubscriptionReceiver(IConnectionContext connectionContext) : base(connectionContext) {
			connectionThread = new Thread(Run) { IsBackground = true};
			// Created with infinite due time and period, so it stays idle until KeepAliveEnabled
			// arms it.
			keepAliveTimer = new Timer(HandleKeepAlive, null, Timeout.Infinite, Timeout.Infinite);
			connectionThread.Start();
		}

		private void HandleKeepAlive(object state) {
			if (sending) return;

			try {
				sending = true;
				SendKeepAlive();
			} catch (Exception) {
				var client = tcpClient;
				try {
					logger.Info("HandleKeepAlive:Detected connection loss, closing connection.");
					if (client != null) {
						CloseClient(tcpClient);
					}
				} catch (Exception exc) {
					logger.DebugException("HandleKeepAlive:Exception when closing connection.", exc);
				}
			} finally {
				sending = false;
			}
		}

		private void SendKeepAlive() {
			TcpClient client = tcpClient;
			if (client != null && client.Client != null && client.Connected) {
				NetworkStream networkStream = client.GetStream();
				networkStream.Write(keepAlivePacket, 0, keepAlivePacket.Length);
			}
		}

		/// <devdoc>Needed so that unhandled exceptions in separate threads also cause the process to close.</devdoc>
		private void Run(object unused) {
			try {
				RunInternal();
			} catch (Exception ex) {
				logger.FatalException("Unhandled exception occurred.", ex);
				if (ex.InnerException != null) {
					logger.FatalException("Unhandled inner exception.", ex.InnerException);
				}
				throw;
			}
		}

		private void RunInternal() {

			// The event is set only while both connected and enabled, so the thread waits here
			// after Disconnect or StopReceiver and resumes once Connect and StartReceiver have run.
			while(start.WaitOne()) {
				if (Disposed) {
					return;
				}
				// The event can be set while a flag is already false, for example by Dispose or
				// between two flag changes, so both flags are checked again before connecting.
				if (!connected || !enabled) {
					continue;
				}
					
				Exception ex = null;
				try {
					// Keep-alive is switched off while the client is being replaced and switched
					// back on once the new stream exists.
					KeepAliveEnabled = false;
					ConnectionContext.CheckOrWait();
					try {
						// The previous client is closed before a new one is made; errors from
						// closing an already faulted client are only logged.
						CloseClient(tcpClient);
					} catch (SocketException) {
						logger.Debug("Error closing faulted connection.");
					} catch (ObjectDisposedException) {
						logger.Debug("Error closing faulted connection.");
					}

					tcpClient = new TcpClient();
					tcpClient.NoDelay = true;

					tcpClient.Connect(RemoteHost, Port);
					var networkStream = tcpClient.GetStream();

					KeepAliveEnabled = true;

					logger.Info("Status channel connection established. Connected={0} Enabled={1}", connected, enabled);

					while (connected && enabled) {
						byte[] buffer = null;

						try {
							DataLoggingPacketHelper.ReadNextDataPacket(networkStream, ref buffer);
							ProcessUpdate(buffer);
						} catch (IOException ) {
							// When StopReceiver or Disconnect has cleared a flag, a read failure
							// is expected and is swallowed, and the loop condition then ends
							// reading; otherwise it is rethrown and leads to a reconnect.
							if (connected && enabled) {
								throw; 
							}
						}
					}
				} catch (IOException e) {
					ex = e;
				} catch (SocketException e) {
					ex = e;
				} catch (ObjectDisposedException e) {
					ex = e;
				} catch (InvalidDataException e) {
					logger.Trace("InvalidData : ", e.Message);
					ex = e;
				}
				// After a failure the thread pauses 2000 ms, then waits on the event again and, if
				// still connected and enabled, opens a fresh connection.
				if (ex != null) {
					if (connected) {
						logger.WarnException(string.Format("DataLoggingPacket:Exception while reading status data, retry in {0} ms.", 2000), ex);
					} else {
						logger.Debug("DataLoggingPacket:Ignore Error due to closed connection.");
					}
					Thread.Sleep(2000);
				}
			}
			logger.Debug("TcpStatus Reveiver terminated normally.");
		}

		private static void CloseClient(TcpClient client) {
			if (client != null && client.Client != null && client.Connected) {
				try {
					var stream = client.GetStream();
					if (stream != null) {
						stream.Close();
					}
				}
				catch (Exception exc) {
					logger.DebugException("CloseClient:Unable to close stream.", exc);
				}
				client.Close();
			}
		}

		public override void Connect() {
			connected = true;
			if (enabled) {
				start.Set();
			}
			// This runs after connected is set, because the setter arms the timer only when
			// connected is true.
			KeepAliveEnabled = true;
		}

		public override void Disconnect() {
			start.Reset();
			connected = false;
			KeepAliveEnabled = false;
		}

		private bool KeepAliveEnabled {
			set {
				if(connected && value) {
					// The first keep-alive is sent 5000 ms after arming, then every 5000 ms.
					keepAliveTimer.Change(5000, 5000);
				} else {
					keepAliveTimer.Change(Timeout.Infinite, Timeout.Infinite);
				}
			}
		}

		public override bool Supports(Uri address) {
			if (address == null) {
				throw new ArgumentNullException("address");
			}
			return address.Scheme == "tcp";
		}

		protected override void StartReceiver() {
			if (!enabled) {
				enabled = true;
				if (connected) {
					start.Set();
				}
			}
		}

		protected override void StopReceiver() {
			if (enabled) {
				start.Reset();
				enabled = false;
				// Closing the client makes a blocked read fail, so the thread leaves its reading
				// loop without waiting for more data.
				CloseClient(tcpClient);
			}
		}

		protected override void Dispose(bool disposing) {
			base.Dispose(disposing);
			if (disposing) {
				// Wakes the thread if it is waiting, so it sees Disposed and returns.
				start.Set();
				keepAliveTimer = null;
				connectionThread = null;
			}
		}
	}
}
