/*
 * Runs a TCP listener that serves one client at a time and reads framed messages from it. Each
 * frame is the ASCII marker "TOFDS_01", then a 4-byte length, then that many payload bytes, which
 * go to the overridable ProcessMessage. StartListening starts ListenerThread, which binds through
 * ServerListen, sets m_evtReady, and then alternates between ServerAccept and the per-client read
 * loop. Blocking connect, accept and send calls run on helper threads while the caller waits on a
 * success event, an error event and the shared m_evtClose, so Close can release every wait. Reads
 * use BeginReceive, and callbacks signal the waiting thread.
 */
#region Using directives

using System;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System.Xml.XPath;
using System.Threading;

using Norrato.TOFDS.TracerUtils;
#endregion

namespace Norrato.TOFDS.Interop
{
	// Socket helper for non blocking sockets
	public abstract class SocketComms
	{
		/// <summary>
		/// Set by StartListening while the listener is starting and cleared by ServerListen whether
		/// the bind works or fails; it stops a second listener thread from starting.
		/// </summary>
		protected ManualResetEvent m_evtPending;
		/// <summary>
		/// Signaled only after a successful bind and listen. It is reset when the bind fails, when
		/// the listener thread finishes, and by Close; IsReady, BlockUntilListening and
		/// ServerIPString wait on it.
		/// </summary>
		protected ManualResetEvent m_evtReady;
		/// <summary>
		/// Shared cancel signal that appears in every WaitAny of the class; Close sets it and only
		/// StartListening resets it.
		/// </summary>
		protected ManualResetEvent m_evtClose;
		protected string m_sName;
		/// <summary>
		/// Listening socket, owned by ListenerThread.
		/// </summary>
		protected SocketEx m_serverSocket;
		/// <summary>
		/// The one currently accepted connection, which WriteSocket sends on; it is null between
		/// clients.
		/// </summary>
		protected SocketEx m_clientSocket;

		/// <summary>
		/// Wraps a Socket with its own Connected flag. This class sets the flag on a successful
		/// connect or accept and clears it on errors, zero-byte reads, Disconnect and Close.
		/// ReadSocket and the listener loops test this flag, not the socket's own state.
		/// </summary>
		protected class SocketEx
		{
			private Socket	m_sock;
			private bool	m_bConnected;

			public SocketEx(Socket sock)	
			{ 
				m_sock = sock;
				m_bConnected = false;		
			}

			public Socket	IntSocket	{ get { return m_sock; }	set { m_sock = value; } }
			public bool		Connected	{ get { return m_bConnected; }	set { m_bConnected = value; } }

			public EndPoint LocalEndPoint
			{
				get { return m_sock.LocalEndPoint; }
			}

			public EndPoint RemoteEndPoint
			{
				get { return m_sock.RemoteEndPoint; }
			}

			public bool IsBound
			{	get { return m_sock.IsBound;	}	}

			public void Bind(IPEndPoint ipEp)
			{
				m_sock.Bind(ipEp);
			}

			public void Listen(int iConnections)
			{
				m_sock.Listen(iConnections);
			}

			public IAsyncResult BeginReceive(byte[] buffer, int offset, int size, SocketFlags socketFlags, AsyncCallback callback, object state)
			{
				return m_sock.BeginReceive(buffer, offset, size, socketFlags, callback, state);
			}

			public void Connect(string host, int port)
			{
				 m_sock.Connect(host, port);
			}

			public void EndConnect(IAsyncResult res)
			{
				m_sock.EndConnect(res);
			}

			public void Send(byte[] buffer)
			{
				m_sock.Send(buffer);
			}

			public int Receive(byte[] buffer, int iOffset, int iLength, SocketFlags flags)
			{
				return m_sock.Receive(buffer, iOffset, iLength, flags);
			}

			public void Disconnect(bool bReuse)
			{
				// The flag is cleared before the null check, so readers stop even when no socket
				// is held.
				m_bConnected = false;
				if (m_sock != null)
					m_sock.Disconnect(bReuse);
			}
			public void Close()
			{
				m_bConnected = false;
				if (m_sock != null)
					m_sock.Close();
			}
		}

		/// <summary>
		/// Carries one ReadSocket call's progress across repeated BeginReceive calls; iRead grows
		/// until it reaches iLen.
		/// </summary>
		private class ReceiveState : IDisposable
		{
			public SocketEx serverSocket;
			public byte[] buffer;
			public int iLen;
			public int iRead;
			public ManualResetEvent evtResponse;
			public ManualResetEvent evtError;
			public string sError;

			private void ReleaseResources()
			{
				if (evtResponse != null)
				{
					evtResponse.Close();
					evtResponse = null;
				}
				if (evtError != null)
				{
					evtError.Close();
					evtError = null;
				}
				serverSocket = null;
				buffer = null;
			}

			protected virtual void Dispose(bool bDisposing)
			{
				ReleaseResources();
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}
		}

		/// <summary>
		/// Runs on an I/O completion thread. A zero return from EndReceive means the peer closed
		/// the connection, so it is reported through evtError with a sentinel text that ReadSocket
		/// logs as info instead of as an exception.
		/// </summary>
		private void ReceiveCallback( IAsyncResult result )
		{
			ReceiveState state = (ReceiveState) result.AsyncState;
			try
			{
				int n = state.serverSocket.IntSocket.EndReceive( result );
				if (0 == n)
				{
					state.serverSocket.Connected = false;
					state.sError = "Receive queue not blocking";
					state.evtError.Set();
				}
				else
				{
					// For example, when reading 12 bytes a first completion of 5 gives iRead 5,
					// and the next BeginReceive starts at offset 5 asking for 7.
					state.iRead = state.iRead + n;
					state.evtResponse.Set();
				}

			}
			catch ( Exception ex )
			{
				state.serverSocket.Connected = false;
				state.sError = ex.Message;
				state.evtError.Set();
			}
		}

		/// <summary>
		/// Fills buffer[0..iLen) from the socket and returns true only once iLen bytes have
		/// arrived. It returns false when the socket is null or marked disconnected, on a receive
		/// error, or on close; the buffer must hold at least iLen bytes.
		/// </summary>
		protected bool ReadSocket(SocketEx serverSocket, byte[] buffer, int iLen)
		{
			bool bResult = false;
			if (null != serverSocket && serverSocket.Connected)
			{
				ReceiveState state = new ReceiveState();
				state.serverSocket = serverSocket;
				state.buffer = buffer;
				state.iLen = iLen;
				state.iRead = 0;
				state.evtResponse = new ManualResetEvent(false);
				state.evtError = new ManualResetEvent(false);
				state.sError = "";

				try
				{
					// WaitAny returns the lowest signaled index, so a completed chunk is handled
					// before a pending error or close.
					WaitHandle[] handles = new WaitHandle[3];
					handles[0] = state.evtResponse;
					handles[1] = state.evtError;
					handles[2] = m_evtClose;
					while (true)
					{
						// Reset before each receive so the wait reacts only to this chunk's
						// completion.
						state.evtResponse.Reset();
						// Each request is capped at 16,000,000 bytes, so longer reads take several
						// passes.
						state.serverSocket.BeginReceive(buffer, state.iRead, Math.Min(state.iLen - state.iRead, 16000000), SocketFlags.None, new AsyncCallback(this.ReceiveCallback), state);

						if (0 == WaitHandle.WaitAny(handles))
						{
							// Read response
							bResult = state.iRead >= state.iLen;
						}
						else if (state.evtError.WaitOne(0) && !m_evtClose.WaitOne(0)) 
						{
							// Error
							state.serverSocket.Connected = false;
							// A case-insensitive match with the sentinel separates an orderly peer
							// close from real failures.
							if (string.Compare("Receive queue not blocking", state.sError, true) != 0)
								Tracer.Exception(new Exception(state.sError), true, false);
							else
								Tracer.Info(state.sError);
							break;
						}
						else if (m_evtClose.WaitOne(0))
						{
							// Exiting
							state.serverSocket.Connected = false;
							break;
						}
						// The loop stops once every byte is in; a short chunk goes around again
						// for the rest.
						if (state.iRead >= state.iLen)
							break;
					}
				}
				catch(Exception ex)
				{
					// Marks the socket disconnected and rethrows, so the listener's inner catch
					// ends the client.
					Tracer.InfoFormat("Exception: {0} {1}", ex.GetType(), ex.Message);
					state.serverSocket.Connected = false;
					throw ex;
				}
			}
			return bResult;
		}

		// Reads a message of the announced length, growing the buffer as data arrives
		private bool ReadMessage(SocketEx socket, uint nBytes, out byte[] message)
		{
			message = null;
			// Arrays are indexed by int, so a length above int.MaxValue cannot be held and is
			// rejected.
			if (nBytes > int.MaxValue)
				return false;
			int iLen = (int)nBytes;
			// For up to 64 KiB the chunk is exactly the message size and is returned as is; for
			// example, nBytes 100 gives a 100-byte array.
			byte[] chunk = new byte[Math.Min(iLen, 65536)];
			if (iLen <= chunk.Length)
			{
				message = chunk;
				return ReadSocket(socket, message, iLen);
			}
			// Larger messages are read in 64 KiB pieces and appended; for example, 150000 reads as
			// 65536, 65536 and 18928. Any failed piece returns false with message null.
			using (MemoryStream stream = new MemoryStream())
			{
				int iRemaining = iLen;
				while (iRemaining > 0)
				{
					int iChunk = Math.Min(iRemaining, chunk.Length);
					if (!ReadSocket(socket, chunk, iChunk))
						return false;
					stream.Write(chunk, 0, iChunk);
					iRemaining -= iChunk;
				}
				message = stream.ToArray();
			}
			return true;
		}

		/// <summary>
		/// Creates an IPv4 TCP socket, connects it on a helper thread in ConnectThread, and waits
		/// for connected, error or close. It returns the connected SocketEx, or null on error,
		/// close or exception.
		/// </summary>
		protected SocketEx ClientConnect(string sIP, int iPort)
		{
			SocketEx socketResult = null;
			try
			{
				ClientData data = new ClientData();
				data.socket = new SocketEx(new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp));
				data.evtConnected = new ManualResetEvent(false);
				data.evtError = new ManualResetEvent(false);
				data.sError = "";
				data.sIP = sIP;
				data.iPort = iPort;

				WaitHandle[] hanCon = new WaitHandle[3];
				hanCon[0] = data.evtConnected;
				hanCon[1] = data.evtError;
				hanCon[2] = m_evtClose;

				Thread th = Norrato.TOFDS.Preferences.AllocateThread(new ParameterizedThreadStart(ConnectThread), "Connect");
				th.Start(data);

				// Wait on event
				int iWait = WaitHandle.WaitAny(hanCon);
				if (0 == iWait)
				{
					// Connected
					socketResult = data.socket;
				}
				else if (1 == iWait)
				{
					// Error
					Tracer.Exception(new Exception(data.sError), true, false);
				}
				else
				{
					// On close, a helper thread still blocked in Connect is aborted.
					if (th.IsAlive)
					{
						Tracer.Info("ThreadAbort::Client Connect");
						th.Abort();
					}
				}
				// Closes and nulls the events under the same lock ConnectThread uses, so a late
				// helper sees null and skips Set instead of touching a closed handle.
				lock (data)
				{
					if (data.evtConnected != null)
					{
						data.evtConnected.Close();
						data.evtConnected = null;
					}
					if (data.evtError != null)
					{
						data.evtError.Close();
						data.evtError = null;
					}
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLine("ClientConnect caught exception:" + ex.Message);
			}
			return socketResult;
		}

		private void ConnectCallback(IAsyncResult result)
		{
			ClientData data = (ClientData)result.AsyncState;
			try
			{
				data.socket.EndConnect(result);
				data.socket.Connected = true;
				data.evtConnected.Set();
			}
			catch (Exception ex)
			{
				data.socket.Connected = false;
				data.sError = ex.Message;
				data.evtError.Set();
			}
		}

		/// <summary>
		/// Handoff object between ClientConnect and ConnectThread; locking on the instance guards
		/// the event fields.
		/// </summary>
		private class ClientData : IDisposable
		{
			public ManualResetEvent evtConnected;
			public ManualResetEvent evtError;
			public string sError;
			public SocketEx socket;
			public string sIP;
			public int iPort;

			private void ReleaseResources()
			{
				if (evtConnected != null)
				{
					evtConnected.Close();
					evtConnected = null;
				}
				if (evtError != null)
				{
					evtError.Close();
					evtError = null;
				}
				socket = null;
			}

			protected virtual void Dispose(bool bDisposing)
			{
				ReleaseResources();
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}
		}

		/// <summary>
		/// Performs the blocking Connect; a bound socket afterwards counts as success. Every Set is
		/// guarded by a null check under the lock because ClientConnect may already have closed the
		/// events.
		/// </summary>
		private void ConnectThread(object objData)
		{
			ClientData data = (ClientData)objData;
			try
			{
				data.socket.Connect(data.sIP, data.iPort);
				if (data.socket.IsBound)
				{
					data.socket.Connected = true;
					lock (data)
					{
						if (data.evtConnected != null)
							data.evtConnected.Set();
					}
				}
				else
				{
					data.socket.Connected = false;
					lock (data)
					{
						data.sError = "Socket could not be bound.";
						if (data.evtError != null)
							data.evtError.Set();
					}
				}
			}
			catch (Exception ex)
			{
				data.socket.Connected = false;
				lock (data)
				{
					data.sError = ex.Message;
					if (data.evtError != null)
						data.evtError.Set();
				}
			}
		}

		#region Events
		/// <summary>
		/// Raised on the listener thread as clients come and go; the raise_ methods let subclasses
		/// raise them too.
		/// </summary>
		public event EventHandler Connected;
		protected void raise_Connected(object sender, EventArgs e)
		{
			if (Connected != null)
				Connected(sender, e);
		}

		public event EventHandler Disconnected;
		protected void raise_Disconnected(object sender, EventArgs e)
		{
			if (Disconnected != null)
				Disconnected(sender, e);
		}
		#endregion

		/// <summary>
		/// WaitOne(0) tests the event without blocking.
		/// </summary>
		public bool IsReady	{ get { return m_evtReady.WaitOne(0); } }
		/// <summary>
		/// True while at least one accepted client is being served.
		/// </summary>
		public bool IsConnected	{ get { return m_iConnectedListeners > 0; } }
		
		/// <summary>
		/// Incremented per accepted client by IncListeners and decremented by DecListeners when
		/// that client ends.
		/// </summary>
		protected int m_iConnectedListeners;
		/// <summary>
		/// When false, the listener goes back to accepting after a client leaves; when true, it
		/// shuts the server socket after the first client.
		/// </summary>
		protected bool m_bCloseWithClient;

		/// <summary>
		/// Creates all three events unsignaled; no socket or thread exists until StartListening.
		/// </summary>
		public SocketComms(string sName)
		{
			m_sName = sName;
			m_evtPending = new ManualResetEvent(false);
			m_evtReady = new ManualResetEvent(false);
			m_evtClose = new ManualResetEvent(false);
			m_iConnectedListeners = 0;
			m_bCloseWithClient = false;
		}

		/// <summary>
		/// Raises Connected with this object as sender after counting the client.
		/// </summary>
		protected void IncListeners()
		{
			// Inc connected listeners
			m_iConnectedListeners++;
			if (Connected != null)
				Connected(this, new EventArgs());
		}

		public void DecListeners()
		{
			// Dec connected listeners
			m_iConnectedListeners--;
			if (Disconnected != null)
				Disconnected(this, new EventArgs());
		}

		// Blocks until listener ready
		public bool BlockUntilListening()
		{
			WaitHandle[] m_Handles = new WaitHandle[2];
			m_Handles[0] = m_evtReady;
			m_Handles[1] = m_evtClose;
			if (0 == WaitHandle.WaitAny(m_Handles))
			{
				while ( m_serverSocket == null )
					Thread.Sleep(50);
				return true;
			}
			return false;
		}

		// Listen for connection
		private void ListenerThread()
		{
			try
			{
				// Retries ServerListen until it returns a socket or close is signaled; the
				// assignment sits in the loop's increment clause.
				for (m_serverSocket = null; (!m_evtClose.WaitOne(0)) && (m_serverSocket == null); m_serverSocket = ServerListen())
				{
				}
				if (null != m_serverSocket)
				{
					try
					{
						// Each accepted client is served until it ends before the next
						// ServerAccept, so there is never more than one client.
						while (!m_evtClose.WaitOne(0))
						{
							m_clientSocket = ServerAccept(m_serverSocket);
							if (null != m_clientSocket)
							{
                                IncListeners();
                                
								// One pass per framed message while the client stays connected.
								while ((!m_evtClose.WaitOne(0)) && m_clientSocket.Connected)
								{
									try
									{
										// Read 8 characters to check for "TOFDS_01"
										string						received		= "";
										string						marker			= "TOFDS_01";
										byte[] buf = new byte[ 8 ];
										while ( !m_evtClose.WaitOne(0) && received != marker && ReadSocket(m_clientSocket, buf, 8-received.Length) )
										{
											received += ASCIIEncoding.UTF8.GetString( buf, 0, 8-received.Length );
											while ( received.Length > 0 && (received[0] != marker[0] || !marker.StartsWith(received)) )
												received = received.Substring(1);
										}

										// Read message size
										if ( !m_evtClose.WaitOne(0) && m_clientSocket.Connected && received == "TOFDS_01" && ReadSocket(m_clientSocket, buf, 4) )
										{
											// BitConverter reads the 4 length bytes in host byte
											// order.
											uint nBytes = BitConverter.ToUInt32(buf, 0);
											// buf is reused as the out parameter that receives the
											// payload.
											buf = null;
											if (ReadMessage(m_clientSocket, nBytes, out buf) == true)
											{
												// Data is ready
												ProcessMessage(buf);
											}
											else
											{
												// Client disconnected
												break;
											}
										}

										buf = null;
									}
									catch (Exception e)
									{
										// Any exception ends this client's session and moves on to
										// teardown.
										Tracer.Info("ListenerThread [" + m_serverSocket.LocalEndPoint.ToString() + "] inner exception " + e.Message);
										break;
									}
								}
								// Teardown for one client: count it down, disconnect if still
								// marked connected, close, and clear the field so WriteSocket
								// refuses to send.
								DecListeners();
								if (m_clientSocket != null)
								{
									if (m_clientSocket.Connected)
										m_clientSocket.Disconnect(false);
									m_clientSocket.Close();
									IDisposable clientDisposable = m_clientSocket as IDisposable;
									if (clientDisposable != null)
										clientDisposable.Dispose();
									m_clientSocket = null;
								}
								if (!m_bCloseWithClient)
									continue;
							}
							// Reached when ServerAccept returns null on error or close, or after a
							// client when m_bCloseWithClient is true.
							break;
						}
						// Closes the listening socket and clears ready; the thread then ends, and
						// StartListening is needed to listen again.
						if (m_serverSocket != null)
						{
							if (m_serverSocket.Connected)
								m_serverSocket.Disconnect(false);
							m_serverSocket.Close();
							IDisposable serverDisposable = m_serverSocket as IDisposable;
							if (serverDisposable != null)
								serverDisposable.Dispose();
							m_serverSocket = null;
						}
						m_evtReady.Reset();
					}
					catch (Exception e)
					{

						Tracer.Info("ListenerThread  [" + m_serverSocket.LocalEndPoint.ToString() + "] outer exception " + e.Message);
					}

				} 
			}
			catch (Exception ex)
			{
				Tracer.Info("ListenerThread exception " + ex.Message + "\r\n" + ex.StackTrace);
			}
		}

		// Request server connect
		private class ServerData : IDisposable
		{
			public ManualResetEvent evtConnected;
			public ManualResetEvent evtError;
			public string sError;
			public SocketEx serverSocket;
			public SocketEx clientSocket;

			private void ReleaseResources()
			{
				if (evtConnected != null)
				{
					evtConnected.Close();
					evtConnected = null;
				}
				if (evtError != null)
				{
					evtError.Close();
					evtError = null;
				}
				serverSocket = null;
				clientSocket = null;
			}

			protected virtual void Dispose(bool bDisposing)
			{
				ReleaseResources();
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}
		}

		private void AcceptCallback(IAsyncResult result)
		{
			ServerData data = (ServerData)result.AsyncState;
			try
			{
				data.clientSocket.IntSocket = data.serverSocket.IntSocket.EndAccept(result);
				data.clientSocket.Connected = true;
				data.evtConnected.Set();
			}
			catch (Exception e)
			{
				Tracer.Info("AcceptCallback exception " + e.Message);
				data.clientSocket.Connected = false;
				data.sError = e.Message;
				data.evtError.Set();
			}
		}

		// Socket write class function
		private class SocketWriteData : IDisposable
		{
			public ManualResetEvent evtError;
			public ManualResetEvent evtComplete;
			public string ErrorMessage;
			
			public SocketEx socket;
			public byte[] Buffer;

			private void ReleaseResources()
			{
				if (evtError != null)
				{
					evtError.Close();
					evtError = null;
				}
				if (evtComplete != null)
				{
					evtComplete.Close();
					evtComplete = null;
				}
				socket = null;
			}

			protected virtual void Dispose(bool bDisposing)
			{
				ReleaseResources();
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}
		}

		// Socket write thread
		private void WriteSocketDataThread(object _data)
		{
			SocketWriteData data = (SocketWriteData)_data;
			try
			{
				// Socket gets blocking 
				data.socket.Send(data.Buffer);
			}
			catch (Exception ex)
			{
				lock (data)
				{
					if (data.evtError != null)
					{
						data.ErrorMessage = ex.Message;
						data.evtError.Set();
					}
				}
				return;
			}

			// Validate
			lock (data)
			{
				if (data.evtComplete != null)
					data.evtComplete.Set();
			}
		}

		// Server accept
		private void ServerAcceptThread(object objData)
		{
			ServerData data = (ServerData)objData;
			try
			{
				Socket clientSocket = data.serverSocket.IntSocket.Accept();
				if (null != clientSocket)
				{
					lock (data)
					{
						data.clientSocket = new SocketEx(clientSocket);
						data.clientSocket.Connected = true;
						if (data.evtConnected != null)
							data.evtConnected.Set();
					}
				}
				else
				{
					lock (data)
					{
						data.sError = "Failed to accept connection.";
						if (data.evtError != null)
							data.evtError.Set();
					}
				}
			}
			catch (Exception ex)
			{
				Tracer.Info("ServerAcceptThread exception: " + ex.Message);
				lock (data)
				{
					data.sError = ex.Message;
					if (data.evtError != null)
						data.evtError.Set();
				}
			}
		}
		/// <summary>
		/// Runs the accept on a helper thread and waits for accept, error or close. It returns the
		/// client only when the accept wins.
		/// </summary>
		private SocketEx ServerAccept(SocketEx serverSocket)
		{
			SocketEx socketResult = null;

			if (null != serverSocket)
			{
				ServerData data = new ServerData();
				data.serverSocket = serverSocket;
				data.evtConnected = new ManualResetEvent(false);
				data.evtError = new ManualResetEvent(false);
				data.sError = "";

				WaitHandle[] handles = new WaitHandle[3];
				handles[0] = data.evtConnected;
				handles[1] = data.evtError;
				handles[2] = m_evtClose;

				// Start accepting connection
				Thread th = Norrato.TOFDS.Preferences.AllocateThread(new ParameterizedThreadStart(ServerAcceptThread), "Server Accept");
				th.Start(data);

				// Wait for accept or failure
				int iWait = WaitHandle.WaitAny(handles);
				if (0 == iWait)
				{
					socketResult = data.clientSocket;
				}
				else if (1 == iWait) 
				{
					Tracer.Exception(new Exception(data.sError), true, false);
				}
				else
				{
					if (th.IsAlive)
					{
						// Closing the listening socket first makes the blocked Accept fail before
						// the thread is aborted.
						data.serverSocket.IntSocket.Close();		// release socket before thread
						Tracer.Info("ThreadAbort::Server Accept");
						th.Abort();								// Deprecated
					}
				}
				lock (data)
				{
					if (data.evtConnected != null)
					{
						data.evtConnected.Close();
						data.evtConnected = null;
					}
					if (data.evtError != null)
					{
						data.evtError.Close();
						data.evtError = null;
					}
				}
			}
			return socketResult;
		}

        /// <summary>
        /// Binds an IPv4 TCP socket to ServerEndPoint with a backlog of 1000. On any failure it
        /// closes the socket, clears ready and pending, and returns null, and ListenerThread
        /// retries.
        /// </summary>
        private SocketEx ServerListen()
        {
            SocketEx socketResult = null;
            IPEndPoint address = null;

            try
            {
                socketResult = new SocketEx(new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp));
                try
                {
                    address = ServerEndPoint();
                }
                catch (Exception ex)
                {
                    Tracer.Info("ServerListen exception " + ex.Message);
                    throw ex;
                }
                socketResult.Bind(address);
                socketResult.Listen(1000);
                // Ready is signaled here, before ListenerThread stores the result, which is why
                // BlockUntilListening polls for m_serverSocket.
                this.m_evtReady.Set();
                this.m_evtPending.Reset();
            }
            catch (Exception ex)
            {
                Tracer.Info("ServerListen exception " + ex.Message + " " + address.ToString());
                Tracer.Info(ex.StackTrace);
                if (socketResult != null) { socketResult.Close(); }
                socketResult = null;
                this.m_evtReady.Reset();
                this.m_evtPending.Reset();
            }
            return socketResult;
        }

		protected bool WriteSocket(byte[] buffer)
		{
			return WriteSocket(buffer, 0);
		}

		//
		// Return value: true - success, false - fail
		protected bool WriteSocket(byte[] buffer, int _timeOut)
		{
			if (null == m_clientSocket)
				return false;
			if (!m_clientSocket.Connected)
				return false;

			SocketWriteData data = new SocketWriteData();
			data.socket = m_clientSocket;
			data.evtComplete = new ManualResetEvent(false);
			data.evtError = new ManualResetEvent(false);
			data.ErrorMessage = "";
			data.Buffer = buffer;

			WaitHandle[] handles = new WaitHandle[3];
			handles[0] = data.evtComplete;
			handles[1] = data.evtError;
			handles[2] = m_evtClose;

			// Start write socket
			Thread th = Norrato.TOFDS.Preferences.AllocateThread(new ParameterizedThreadStart(WriteSocketDataThread), "Write socket data thread");
			th.Start(data);
			_timeOut = _timeOut > 0 ? _timeOut : 1500;
			// Wait for completion or failure and timeout
			int iWait = WaitHandle.WaitAny(handles, _timeOut);

			// iWait is already captured, so the events can be closed first; a late signal from the
			// helper then finds null.
			lock (data)
			{
				if (data.evtComplete != null)
				{
					data.evtComplete.Close();
					data.evtComplete = null;
				}
				if (data.evtError != null)
				{
					data.evtError.Close();
					data.evtError = null;
				}
			}

			if (iWait == 0)
			{
				// Success
				return true;
			}
			else if (iWait == 1)
			{
				// Failed
				Tracer.Exception(new Exception(data.ErrorMessage), true, false);
				return false;
			}
			else if (th.IsAlive)
			{
				// Timeout - abort thread
				Tracer.Info("WriteStocket Closed");
				data.socket.Close();
				Tracer.Info("ThreadAbort::Write Socket");
				th.Abort();						//Deprecated This must be the last to call
				return false;
			}
			return false;
		}

		/// <summary>
		/// Called on the listener thread with each complete payload; the base version does nothing.
		/// </summary>
		protected virtual void ProcessMessage(byte[] message)
		{
		}

		protected virtual IPEndPoint ServerEndPoint()
		{
			// Port 0 lets the system pick a free port; ServerIPString reports the port actually
			// bound.
			return new IPEndPoint(IPAddress.Parse(Norrato.TOFDS.Preferences.LocalIP), 0);
		}
		#region Implementation

		// Forces close on listeners
		public void Close()
		{
			// m_evtClose is set before the sockets are closed, so every pending wait and the
			// listener loops stop.
			m_evtClose.Set();
			m_evtReady.Reset();	
			if (m_clientSocket != null)
			{
				m_clientSocket.Close();
				IDisposable clientDisposable = m_clientSocket as IDisposable;
				if (clientDisposable != null)
					clientDisposable.Dispose();
				m_clientSocket = null;
			}
			if (m_serverSocket != null)
			{
				m_serverSocket.Close();
				IDisposable serverDisposable = m_serverSocket as IDisposable;
				if (serverDisposable != null)
					serverDisposable.Dispose();
				m_serverSocket = null;
			}
		}

		// Listen for connection requests(non blocking)
		public void StartListening()
		{
			// Returns without effect when already listening or starting. Otherwise it marks
			// pending, clears ready and close, and starts ListenerThread; if the thread cannot
			// start, it clears pending again.
			if (m_evtReady.WaitOne(0))
				return; // Already listening
			if (m_evtPending.WaitOne(0))
				return;	// Already pending

			// Change state to pending
			m_evtPending.Set();	
			m_evtReady.Reset();
			m_evtClose.Reset();
			try
			{
				// Start listener thread
				Thread th = (Thread)Norrato.TOFDS.Preferences.AllocateThread(new ThreadStart(ListenerThread), "Socket " + m_sName + " Listener");
				th.Start();
			}
			catch (Exception e)
			{
				Tracer.Info("StartListening exception " + e.Message);
				m_evtPending.Reset();
			}
		}

		/// <summary>
		/// Blocks until ready or close. It returns the bound local endpoint as text when ready and
		/// an empty string otherwise, and logs when no server socket exists.
		/// </summary>
		public string ServerIPString()
		{
			string result = "";
			if (m_serverSocket != null)
			{
				WaitHandle[] evH = new WaitHandle[2];
				evH[0] = m_evtReady;
				evH[1] = m_evtClose;
				if (0 == WaitHandle.WaitAny(evH))
					result = m_serverSocket.LocalEndPoint.ToString();
			}
			else
				Tracer.Info("ERROR:m_serverSocket is null!");
			return result;
		}

		/// <summary>
		/// Local endpoint of the accepted connection, that is, this side's address; empty when no
		/// client is connected.
		/// </summary>
		public string ClientIPString()
		{
			string result = "";
			if (m_clientSocket != null)
				result = m_clientSocket.LocalEndPoint.ToString();
			return result;
		}
		#endregion Implementation
	}
}
