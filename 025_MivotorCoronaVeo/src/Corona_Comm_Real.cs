using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using Mivotor.Torrerix.Symbols;
using Mivotor.CoronaVeo.Properties;

namespace Mivotor.CoronaVeo
{
	/// <summary>
	/// Real Corona communications
	/// 
	/// Handles threads reading from and writing to the Corona
	/// </summary>
	internal class Corona_Comm_Real : ICorona_Comm, IDisposable
	{
		#region Attach and Detach
		/// <summary>
		/// Attach to the driver
		/// </summary>
		/// <param name="drv">the driver to attach to</param>
		public void Attach(Driver drv)
		{
			// The list is created here, not in Connect, so channel state survives reconnects
			// within one attach.
			m_driver = drv;
			m_runningChannels = new System.Collections.ArrayList();
		}


		/// <summary>
		/// Detach from the driver
		/// </summary>
		public void Detach()
		{
		}
		#endregion Attach and Detach

		#region Connect and Disconnect
		/// <summary>
		/// Attempt to connect to a device
		/// </summary>
		public void Connect()
		{
			try
			{
				// No current connection
				m_lastId = "";

				// Make new connection
				m_comm = new MotDevicesComm();

				// Setup reader thread
				m_reader = new CoronaReader(this);
				// Both threads are created before Open but started only after Open succeeds. A
				// failed Open therefore leaves no threads running.
				m_readerThread = new Thread(m_reader.FrameReadThread);
				m_readerThread.Name = "Corona.Driver.Corona_Comm_Real.ReaderThread";

				// Setup writer thread
				m_writer = new CoronaWriter(this);
				m_writerThread = new Thread(m_writer.FrameSendThread);
				m_writerThread.Name = "Corona.Driver.Corona_Comm_Real.WriterThread";

				// Open Communication
				m_comm.Open(Driver.Cfg.UsbIndex);

				// Start threads running
				m_readerThread.Start();
				m_writerThread.Start();
			}
			catch (System.Runtime.InteropServices.SEHException)					// access violation, etc...
			{
				// Cleanup reports the lost connection to the DDK before the error is rethrown to
				// the caller.
				Cleanup(true);
				throw;
			}
			catch (Exception)																	// syntax problem
			{
				Cleanup(true);
				throw;
			}
		}


		/// <summary>
		/// Terminate connection to device
		/// </summary>
		public void Disconnect()
		{
			try
			{
				// Ask worker threads to terminate
				Trace.WriteLine("stopping writer thread");
				m_writer.Stop();
				// When the writer thread itself calls Disconnect, Join is skipped because a thread
				// joining itself would block until timeout.
				if (ReferenceEquals(Thread.CurrentThread, m_writerThread))
					Trace.WriteLine("<self>");
				else if (!m_writerThread.Join(JoinTimeout))
				{
					Trace.WriteLine("killing writer thread");
					m_writerThread.Abort();
					if (!m_writerThread.Join(JoinTimeout))
						Trace.WriteLine("writer thread didn't stop");
					else
						Trace.WriteLine("writer thread stopped after killing");
				}
				else
					Trace.WriteLine("writer thread stopped");

				Trace.WriteLine("stopping reader thread");
				m_reader.Stop();
				// When the reader thread itself calls Disconnect, Join is skipped because a thread
				// joining itself would block until timeout.
				if (ReferenceEquals(Thread.CurrentThread, m_readerThread))
					Trace.WriteLine("<self>");
				else if (!m_readerThread.Join(JoinTimeout))
				{
					Trace.WriteLine("killing reader thread");
					m_readerThread.Abort();
					if (!m_readerThread.Join(JoinTimeout))
						Trace.WriteLine("reader thread didn't stop");
					else
						Trace.WriteLine("reader thread stopped after killing");
				}
				else
					Trace.WriteLine("reader thread stopped");
			}
			catch (System.Runtime.InteropServices.SEHException)					// access violation, etc...
			{
				Cleanup(true);
				throw;
			}
			catch (Exception)																	// syntax problem
			{
				Cleanup(true);
				throw;
			}
			finally
			{
				// This runs on every path, so after an error Cleanup runs twice, first with true
				// and then with false. Each step in Cleanup must therefore tolerate a second call.
				Cleanup(false);
			}
		}


		/// <summary>
		/// Stop the worker threads and close the connection
		/// </summary>
		/// <param name="signalToDDK">whether to tell the driver that the connection is lost</param>
		private void Cleanup(bool signalToDDK)
		{
			// Stop only clears the threads' loop flags; it does not wait for them. The Join calls
			// in Disconnect do the waiting.
			m_writer.Stop();
			m_reader.Stop();
			if (m_comm != null)
			{
				try
				{
					m_comm.Close();
				}
				catch
				{
				}
				m_comm = null;
			}
			// After this, m_lastId is null. A later send that reaches SendImpl before Connect runs
			// again would fail on m_lastId.Replace.
			m_lastId = null;
			if (signalToDDK)
			{
				// NoMoreData is called before the DDK disconnect, so data flow is ended before the
				// connection is reported lost.
				Driver.NoMoreData();
				Driver.DDK.Disconnect();
			}
		}
		#endregion Connect and Disconnect

		#region Command/Response
		/// <summary>
		/// Send a command
		/// </summary>
		/// <param name="id">the command</param>
		public void Send(string id)
		{
			// Send a command
			lock (this)					// prevent from sending control query simultaneously w/ instrument state poll
			{
				// m_lastId is set under the same lock as the send, because SendImpl reads it to
				// build the packet id.
				m_lastId = id;
				SendImpl(id);
			}
		}


		/// <summary>
		/// Send a command with associated data
		/// </summary>
		/// <param name="id">id of command</param>
		/// <param name="value">value to include</param>
		public void Send(string id, int value)
		{
			// Send a command
			lock (this)					// prevent from sending control query simultaneously w/ instrument state poll
			{
				m_lastId = id;
				// Invariant culture keeps the number free of locale group separators, so 1234 is
				// always sent as "1234".
				SendImpl(id + "," + value.ToString(CultureInfo.InvariantCulture));
			}
		}


		/// <summary>
		/// Send a command with associated data
		/// </summary>
		/// <param name="id">id of command</param>
		/// <param name="value">value to include</param>
		public void Send(string id, string value)
		{
			// Send a command
			lock (this)					// prevent from sending control query simultaneously w/ instrument state poll
			{
				m_lastId = id;
				// A null or empty value sends the bare id with no trailing comma.
				if (string.IsNullOrEmpty(value))
					SendImpl(id);
				else
					SendImpl(id + "," + value);
			}
		}


		/// <summary>
		/// Send a query and wait for a response
		/// </summary>
		/// <param name="id">the query</param>
		/// <param name="reply">the reply</param>
		public void SendReceive(string id, out string reply)
		{
			// Send request and wait for response
			lock (this)					// prevent from sending control query simultaneously w/ instrument state poll
			{
				m_lastId = id;
				SendReceiveImpl(id, out reply);
			}
		}


		/// <summary>
		/// Send a query with data and wait for a response
		/// </summary>
		/// <param name="id">the query</param>
		/// <param name="value">the data</param>
		/// <param name="reply">the reply</param>
		public void SendReceive(string id, int value, out string reply)
		{
			// Send request and wait for response
			lock (this)					// prevent from sending control query simultaneously w/ instrument state poll
			{
				m_lastId = id;
				SendReceiveImpl(id + "," + value.ToString(CultureInfo.InvariantCulture), out reply);
			}
		}
		#endregion Command/Response

		#region Connection Status
		/// <summary>
		/// Determine whether there is a connection with the Corona device
		/// </summary>
		public bool Connected()
		{
			// m_comm is set to null by Cleanup, so this also turns false after any failure.
			return (m_comm != null);
		}
		#endregion Connection Status

		#region Device Events
		/// <summary>
		/// Send a command but don't wait for a response
		/// </summary>
		/// <param name="id">The command ID</param>
		public void SendProgNoWaitForResponse(string id)
		{
			// Send frame
			lock (this)					// prevent from sending control query simultaneously w/ instrument state poll
			{
				SendProgImpl(id);
			}
		}


		/// <summary>
		/// Get a programming mode event message from the device
		/// </summary>
		/// <param name="msg">the message from the device</param>
		public void GetProgEventMessage(out string msg)
		{
			// Wait for return frame
			lock (this)					// prevent from sending control query simultaneously w/ instrument state poll
			{
				ReceiveProgImpl(out msg);
			}
		}
		#endregion Device Events

		#region Connection State
		/// <summary>
		/// Starts a channel
		/// </summary>
		/// <param name="channel">channel being started</param>
		public void StartChannel(object channel)
		{
			// Acquisition starts only on the move from zero to one running channel. While autozero
			// is in progress, the start is refused and audited, but the channel is still recorded
			// as running.
			if (m_runningChannels.Count == 0)			// This is the transition from having no running channels to the first running channel
			{
				if (Driver.Main.AutozeroInProgress)
					Driver.Main.Device.AuditMessage(AuditLevel.Error, Resources.Acq_while_Autozero);
				else
					Driver.StartAcq();
			}
			// Duplicate adds are kept. A channel started twice needs two stops before acquisition
			// stops.
			m_runningChannels.Add(channel);
		}


		/// <summary>
		/// Stops a channel
		/// </summary>
		/// <param name="channel">channel being stopped</param>
		public void StopChannel(object channel)
		{
			// Removing a channel that is not in the list does nothing. If the list is already
			// empty, StopAcq is called again.
			m_runningChannels.Remove(channel);
			if (m_runningChannels.Count == 0)			// This is the transition from having some running channels to having no running channels
				Driver.StopAcq();
		}


		/// <summary>
		/// Number of ms of offset between acquisition time and communication time
		/// 
		/// Used for sample table timing
		/// </summary>
		/// <returns>number of milliseconds of mechanical delay</returns>
		public int DemoOffsetMs()
		{
			// The real device adds no delay, so the sample table timing offset is 0 ms.
			return 0;		// no delay between acquisition of data and time of data from instrument
		}


		/// <summary>
		/// Last ID sent by Driver
		/// 
		/// Mostly used to see if the last command was an Autozero
		/// </summary>
		/// <returns>ID of last command sent</returns>
		public string LastID()
		{
			return m_lastId;
		}
		#endregion Connection State

		#region Low-Level Protocol
		private void SendImpl(string text)
		{
			// Actually send a message
			try
			{
				Trace.WriteLine("(" + DateTime.Now.Ticks.ToString(CultureInfo.InvariantCulture) + ") Send: " + text);
				text += "\n";
				// Only the command name from m_lastId is sent as the packet id, with ':' rewritten
				// to ','. m_lastId must already be set, so every caller sets it under the lock
				// before calling this.
				string id = m_lastId.Replace(':', ',');
				string reply = string.Empty;
				Comm.SendReceiveMsgPacket(text, id, ref reply);
				if (reply.Length > 0)
					ProcessFrame(reply);
			}
			catch (System.Runtime.InteropServices.SEHException)					// access violation, etc...
			{
				Cleanup(true);
				throw;
			}
			catch (Exception)																	// syntax problem
			{
				Cleanup(true);
				throw;
			}
		}


		private void SendReceiveImpl(string text, out string reply)
		{
			// Actually send a message
			reply = "???";
			try
			{
				Trace.WriteLine("(" + DateTime.Now.Ticks.ToString(CultureInfo.InvariantCulture) + ") Send: " + text);
				// With no connection, the link is torn down and the driver is told, instead of
				// throwing.
				if (m_comm == null)
				{
					Cleanup(true);
					reply = "Not connected";
					return;
				}
				text += "\n";
				// m_lastId holds only the command name, so parts[0] is normally the whole id; the
				// split keeps just the text before the first comma if one is ever present.
				string[] parts = m_lastId.Split(new [] { ',' });
				string id = parts[0].Replace(':', ',');
				string msg = string.Empty;
				Comm.SendReceiveMsgPacket(text, id, ref msg);
				if (msg.Length > 0)
					reply = msg;
			}
			catch (System.Runtime.InteropServices.SEHException)					// access violation, etc...
			{
				Cleanup(true);
				throw;
			}
			catch (Exception)																	// syntax problem
			{
				Cleanup(true);
				throw;
			}
		}


		private void SendProgImpl(string text)
		{
			// Actually send a program event message
			try
			{
				Trace.WriteLine("(" + DateTime.Now.Ticks.ToString(CultureInfo.InvariantCulture) + ") Send Prog: " + text);
				Comm.SendProgNoWaitForResponse(text);
			}
			catch (System.Runtime.InteropServices.SEHException)					// access violation, etc...
			{
				Cleanup(true);
				throw;
			}
			catch (Exception)																	// syntax problem
			{
				Cleanup(true);
				throw;
			}
		}


		private void ReceiveProgImpl(out string msg)
		{
			// Actually receive a program event message
			try
			{
				if (m_comm == null)
				{
					Cleanup(true);
					msg = "Not connected";
					return;
				}
				Comm.GetProgEventMessage(out msg);
			}
			catch (System.Runtime.InteropServices.SEHException)					// access violation, etc...
			{
				Cleanup(true);
				throw;
			}
			catch (Exception)																	// syntax problem
			{
				Cleanup(true);
				throw;
			}
		}


		private void ProcessFrame(string recv)
		{
			// Do something with a received frame

			try
			{
				// A single reply can hold several newline-separated messages. Blank and
				// whitespace-only lines are dropped before dispatch.
				string[] lines = recv.Split(new char[] { '\n' });
				foreach (string l in lines)
				{
					string msg = l.Trim();
					if (!string.IsNullOrEmpty(msg))
					{
						Trace.WriteLine("(" + DateTime.Now.Ticks.ToString(CultureInfo.InvariantCulture) + ") Recv: " + msg);
						Driver.OnTextModeResponse(msg);
					}
				}
			}
			catch (NotSupportedException)		// attempt to write in more than one way or at more than one rate
			{
				throw;
			}
			catch (System.Runtime.InteropServices.SEHException ex)					// access violation, etc...
			{
				Driver.Main.Device.AuditMessage(AuditLevel.Error, ex.Message);
				Driver.Main.Device.AuditMessage(AuditLevel.Debug, Resources.SEHException_ProcessFrame + ex.StackTrace);
				// don't rethrow - rethrowing causes WADAC unhandled app error!()#%$&@!
			}
			catch (Exception ex)																	// syntax problem
			{
				Driver.Main.Device.AuditMessage(AuditLevel.Error, ex.Message);
				Driver.Main.Device.AuditMessage(AuditLevel.Debug, Resources.Exception_ProcessFrame + ex.StackTrace);
				// don't rethrow - rethrowing causes WADAC unhandled app error!()#%$&@!
			}
		}
		#endregion Low-Level Protocol

		#region Frame Writer Thread Class
		private class CoronaWriter
		{
			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="comm">the communications class</param>
			public CoronaWriter(Corona_Comm_Real comm)
			{
				m_comm = comm;
				// The flag starts true so the loop runs as soon as the thread starts; Stop only
				// clears it once.
				m_keepgoing = true;
			}

			/// <summary>
			/// Tell the thread to terminate
			/// </summary>
			public void Stop()
			{
				m_keepgoing = false;
			}


			/// <summary>
			/// The thread method handling frames sent to the device
			/// </summary>
			public void FrameSendThread()
			{
				while (m_keepgoing)
				{
					try
					{
						m_comm.Driver.Main.ProcessSendQueue();
						// The 10 ms sleep keeps the send-queue loop from spinning a CPU core.
						Thread.Sleep(10);			// yield
					}
					catch (System.Runtime.InteropServices.SEHException ex)					// access violation, etc...
					{
						m_comm.Driver.Main.Device.AuditMessage(AuditLevel.Error, ex.Message);
						m_comm.Driver.Main.Device.AuditMessage(AuditLevel.Debug, Resources.SEHException_writer_thread + ex.StackTrace);
						// The loop flag is cleared before Cleanup, so this thread exits after one
						// failure instead of retrying on a closed connection.
						Stop();
						m_comm.Cleanup(true);
					}
					catch (Exception ex)																	// syntax problem
					{
						m_comm.Driver.Main.Device.AuditMessage(AuditLevel.Error, ex.Message);
						m_comm.Driver.Main.Device.AuditMessage(AuditLevel.Debug, Resources.Exception_writer_thread + ex.StackTrace);
						Stop();
						m_comm.Cleanup(true);
					}
				}
			}


			// fields
			private bool m_keepgoing;
			private readonly Corona_Comm_Real m_comm;
		}
		#endregion Frame Writer Thread Class

		#region Frame Reader Thread Class
		private class CoronaReader
		{
			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="comm">the communications class</param>
			public CoronaReader(Corona_Comm_Real comm)
			{
				m_comm = comm;
				m_keepgoing = true;
			}


			/// <summary>
			/// Tell the thread to terminate
			/// </summary>
			public void Stop()
			{
				m_keepgoing = false;
			}


			/// <summary>
			/// The thread method handling frames received from the device
			/// </summary>
			public void FrameReadThread()
			{
				DateTime lastPoll = DateTime.Now;
				while (m_keepgoing)
				{
					try
					{
						string msg;
						// All pending event messages are drained before polling; an empty message
						// ends the drain.
						do
						{
							m_comm.Comm.GetEventMessage(out msg);
							if (msg.Length > 0)
								m_comm.ProcessFrame(msg);
						} while (msg.Length > 0);

						// Poll the device, if it's time to
						bool polling = (DateTime.Now - lastPoll).TotalMilliseconds > m_comm.Driver.PollIntervalMs;
						if (polling)
						{
							m_comm.Driver.Main.DoPoll();

							// Wait for a period of time...
							lastPoll = DateTime.Now;
						}

						// Check for timeout
						m_comm.Driver.Main.CheckDataTimeout();

						// Yield ...
						Thread.Sleep(10);
					}
					catch (NotSupportedException)		// attempt to write in more than one way or at more than one rate
					{
						Stop();
						m_comm.Cleanup(true);
					}
					catch (System.Runtime.InteropServices.SEHException ex)					// access violation, etc...
					{
						m_comm.Driver.Main.Device.AuditMessage(AuditLevel.Error, ex.Message);
						m_comm.Driver.Main.Device.AuditMessage(AuditLevel.Debug, Resources.SEHException_reader_thread + ex.StackTrace);
						Stop();
						m_comm.Cleanup(true);
					}
					catch (Exception ex)																	// syntax problem
					{
						m_comm.Driver.Main.Device.AuditMessage(AuditLevel.Error, ex.Message);
						m_comm.Driver.Main.Device.AuditMessage(AuditLevel.Debug, Resources.Exception_reader_thread + ex.StackTrace);
						Stop();
						m_comm.Cleanup(true);
					}
				}
			}


			// fields
			private bool m_keepgoing;
			private readonly Corona_Comm_Real m_comm;
		}
		#endregion Frame Reader Thread Class

		// Properties
		#region Properties
		private Driver Driver
		{
			get { return m_driver; }
		}


		private MotDevicesComm Comm
		{
			get { return m_comm; }
		}
		#endregion Properties


		// Data members
		#region Data Members
		private const int JoinTimeout = 10000;		// milliseconds to wait for thread to join

		private Driver m_driver;
		private CoronaReader m_reader;
		private Thread m_readerThread;
		private CoronaWriter m_writer;
		private Thread m_writerThread;

		private MotDevicesComm m_comm;
		private System.Collections.ArrayList m_runningChannels;		// Running channels: used to start/stop Corona communication

		private string m_lastId;			// the last command sent to the Corona
		#endregion Data Members


		#region Dispose
		// Implement IDisposable.
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}


		/// <summary>
		/// This does nothing, so Dispose neither stops the threads nor closes the connection;
		/// Disconnect has to be called for that.
		/// </summary>
		private static void Dispose(bool disposing)
		{
		}
		#endregion Dispose
	}
}
