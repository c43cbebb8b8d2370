using System;
using System.Diagnostics;
using System.Globalization;
using System.IO.Ports;
using System.Threading;
using Mivotor.Torrerix.Symbols;
using Mivotor.AFC3000.Properties;
using System.Timers;

namespace Mivotor.AFC3000
{
	internal class AFC3000Comm : IDisposable
	{
		private const string CR = "\r";

		private const int DataPollIntervalMilliSec = 1000;
		private const int BaudRate = 9600;
		private const int DataBits = 8;
		private const int ReadTimeoutValueMilliSec = 2000;
		private const int WriteTimeoutValueMilliSec = 2000;
		private const int SendReceiveAttempts = 3;


		private readonly AFC3000Driver m_Driver;
		private SerialPort m_SerialPort;
		private string m_ReadBuffer = string.Empty;					// incoming characters go here
		private System.Timers.Timer m_DataPollTimer = new System.Timers.Timer(DataPollIntervalMilliSec);
		private Mutex m_ReadBufferMutex = new Mutex();
		private AutoResetEvent m_GotLineEvent = new AutoResetEvent(false);


		public AFC3000Comm(AFC3000Driver driver, string comPort)
		{
			m_Driver = driver;

			// create serial port instance
			m_SerialPort = new SerialPort(
				comPort, 
				BaudRate, 
				Parity.None, 
				DataBits, 
				StopBits.One);

			// Set the handshake and the read/write timeouts
			m_SerialPort.Handshake = Handshake.XOnXOff;
			m_SerialPort.ReadTimeout = ReadTimeoutValueMilliSec;
			m_SerialPort.WriteTimeout = WriteTimeoutValueMilliSec;

			m_DataPollTimer.Elapsed += OnPollData; 
		}


		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}


		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The timer is disposed first, so its callback stops before the port and the
				// synchronisation objects it uses are released.
				if (m_DataPollTimer != null)
				{
					m_DataPollTimer.Dispose();
					m_DataPollTimer = null;
				}

				if (m_SerialPort != null)
				{
					m_SerialPort.Dispose();
					m_SerialPort = null;
				}

				if (m_ReadBufferMutex != null)
				{
					m_ReadBufferMutex.Close();
					m_ReadBufferMutex = null;
				}

				if (m_GotLineEvent != null)
				{
					m_GotLineEvent.Close();
					m_GotLineEvent = null;
				}
			}
		}


		//
		// method called to initiate connection to system
		//
		public bool Connect()
		{
			if (!LowLevelConnect())
			{
				return false;
			}

			return true;
		}


		//
		// method called to terminate connection to system
		//
		public bool Disconnect()
		{
			if (!LowLevelDisconnect())
			{
				return false;
			}

			return true;
		}


		// send one line to system
		private bool SendLine(string lineToSend)
		{
			// Add CR character to end of line to send.
			lineToSend += CR;

			bool sent = false;
			// The body runs at most once. A failed RawSend breaks out before sent is set, so false
			// is returned.
			for (; !sent; sent = true)
			{
				// send data to system
				if (!RawSend(lineToSend))
					break;

				// ditch any async replies arriving
				m_ReadBufferMutex.WaitOne();
				try
				{
					// Drains async lines that reached the buffer before the reply, so the next
					// read sees a command reply first. The loop stops at the first non-async line.
					while (m_ReadBuffer.IndexOf(CR, StringComparison.Ordinal) >= 0)
					{
						if (!IsAsyncReply(m_ReadBuffer))		// stop if incoming data is not an async reply
							break;

						Trace.WriteLine("OnPollData async reply");

						string reply;
						LowLevelReadLine(out reply, false);
						HandleAsyncReply(reply);
					}
				}
				finally
				{
					m_ReadBufferMutex.ReleaseMutex();
				}
			}

			return sent;
		}


		/////////////////////
		// SendReceive - sends a line, waits for the response (if any) and returns it
		/////////////////////
		private void SendReceive(string lineToSend, out string reply)
		{
			// Serialises whole command/reply exchanges. Without it, two callers could interleave
			// commands and each read the other's reply line.
			lock (this)			// this method is not re-entrant
			{
				// Initialize output variables
				reply = string.Empty;

				// Send data to system up to SendReceiveAttempts times to get it to respond correctly
				int SendReceiveCountDown = SendReceiveAttempts;

				// At most SendReceiveAttempts (3) tries, and it stops at the first non-empty
				// reply. The count in the audit text is the number of attempts left after this one
				// (2, 1, 0), so the final failure reports 0.
				while (reply.Length == 0 && SendReceiveCountDown-- > 0)
				{
					// send and receive data to/from system
					if (SendLine(lineToSend))
					{
						// get reply from system
						LowLevelReadLine(out reply, true);

						// display error
						if (reply.Length == 0)
						{
							// Reported on every empty reply, not only on the last attempt.
							m_Driver.MainDevice.Device.AuditMessage(AuditLevel.Error | AuditLevel.ErrorCustomDevice,
								string.Format(Resources.EmptyReplyStringFmt, SendReceiveCountDown));
						}
					}

					// display error
					else
					{
						m_Driver.MainDevice.Device.AuditMessage(AuditLevel.Error | AuditLevel.ErrorCustomDevice,
							string.Format(Resources.SendLineFailedFmt, SendReceiveCountDown));
					}
				}
			}

		}


		/////////////////////////////
		// RawSend - sends a line to the system
		/////////////////////////////
		private bool RawSend(string lineToSend)
		{
			return LowLevelRawSend(lineToSend);
		}


		/////////////////////////////
		// LowLevelConnect - physical connect to system.
		/////////////////////////////
		private bool LowLevelConnect()
		{
			try
			{
				m_SerialPort.Open();

				// NewLine and the receive handler are set only after a successful Open. The poll
				// timer starts last, so it only runs while the port is open.
				m_SerialPort.NewLine = CR;
				m_SerialPort.DataReceived += m_SerialPort_ReceivedEvent;
				// Mono's SerialPort never raises DataReceived: there a reader thread hands what arrives to
				// the same handler.
				if (Type.GetType("Mono.Runtime") != null)
				{
					new Thread(PollReceived) { IsBackground = true, Name = "AFC3000 receiver" }.Start(m_SerialPort);
				}

				// start timer to autopoll for data
				m_DataPollTimer.Enabled = true;
			}

			// catch exceptions
			catch (Exception ex)
			{
				// Any failure to open, for example a missing or busy port, is reported only as a
				// false return.
				Trace.WriteLine("Exception caught.", ex.ToString());
				return false;
			}

			return true;
		}


		////////////////////////////////
		// LowLevelDisconnect - physical disconnect from system.
		////////////////////////////////
		private bool LowLevelDisconnect()
		{
			// stop arriving async messages
			m_DataPollTimer.Enabled = false;

			// close port
			m_SerialPort.Close();
			return true;
		}


		////////////////////////////
		// LowLevelRawSend - physical send.
		////////////////////////////
		private bool LowLevelRawSend(string lineToSend)
		{
			// Strips the trailing CR only for the dump. This assumes lineToSend always ends with
			// exactly one CR, which SendLine and HandleAsyncReply supply.
			Driver.DumpWithTime("<S>" + lineToSend.Substring(0, lineToSend.Length - 1));				// do not show CR

			// encode string using the port's encoding into a Byte array
			byte[] messageInCommFormat = m_SerialPort.Encoding.GetBytes(lineToSend);		

			// send to system
			try
			{
				m_SerialPort.Write(messageInCommFormat, 0, lineToSend.Length);
			}

			// catch exceptions
			catch (Exception ex)
			{
				Trace.WriteLine("Exception caught.", ex.ToString());
				return false;
			}
	
			return true;
		}


		////////////////////////////
		// LowLevelReadLine - physical read.
		////////////////////////////
		private void LowLevelReadLine(out string reply, bool wait)
		{
			// init output variable
			reply = string.Empty;

			// Makes two passes over the buffer. The first pass takes a line that is already there.
			// Only when wait is true, the code sleeps once for up to DataPollIntervalMilliSec
			// (1000 ms) and then checks again. After a timeout, reply stays empty.
			for (int tryCount = 0; tryCount < 2; ++tryCount)
			{
				// This is often called while the caller already holds m_ReadBufferMutex. That
				// works because a Mutex can be re-acquired by the thread that owns it, and each
				// WaitOne is paired with its own ReleaseMutex.
				m_ReadBufferMutex.WaitOne();

				try
				{
					// look for line terminator in buffer
					int crPos = m_ReadBuffer.IndexOf(CR, StringComparison.Ordinal);

					// yes, we have a line
					if (crPos >= 0)
					{
						// extract the reply we got
						reply = m_ReadBuffer.Substring(0, crPos);

						// delete from receive buffer
						m_ReadBuffer = m_ReadBuffer.Substring(crPos + CR.Length);

						Driver.DumpWithTime("<R>" + reply);

						break;
					}
				}
				finally
				{
					// The event is reset while the mutex is still held. A Set from the receive
					// handler that comes after the release therefore survives for the wait below,
					// and no stale signal from an earlier line can cut that wait short.
					m_GotLineEvent.Reset();
					m_ReadBufferMutex.ReleaseMutex();
				}

				// wait for signal that we received text
				if (tryCount == 0 && wait)
				{
					if (!m_GotLineEvent.WaitOne(DataPollIntervalMilliSec, true))
					{
						Trace.WriteLine("Timeout");
						return;
					}
				}
			}
		}

		
		/////////////////////////////
		// OnPollData - invoked every second.
		/////////////////////////////
		private void OnPollData(object source, ElapsedEventArgs e)
		{
			// expect to get complete messages terminated by <CR>
			m_ReadBufferMutex.WaitOne();

			try
			{
				// Catches async lines that the receive handler has not consumed. Command replies
				// are left untouched.
				while (m_ReadBuffer.IndexOf(CR, StringComparison.Ordinal) >= 0)
				{
					// is this line an async reply?
					if (!IsAsyncReply(m_ReadBuffer))
						break;

					Trace.WriteLine("OnPollData async reply");

					string reply;
					LowLevelReadLine(out reply, false);

					HandleAsyncReply(reply);
				}
			}
			finally
			{
				m_ReadBufferMutex.ReleaseMutex();
			}
		}


		private void PollReceived(object port)
		{
			SerialPort serialPort = (SerialPort)port;
			try
			{
				while (serialPort.IsOpen)
				{
					if (serialPort.BytesToRead > 0)
						m_SerialPort_ReceivedEvent(serialPort, null);
					else
						Thread.Sleep(10);
				}
			}
			catch (Exception ex)
			{
				// the port was closed or disposed while it was read
				Trace.WriteLine("Exception caught.", ex.ToString());
			}
		}


		private void m_SerialPort_ReceivedEvent(object sender, SerialDataReceivedEventArgs e)
		{
			m_ReadBufferMutex.WaitOne();

			try
			{
				// append new data to buffer
				m_ReadBuffer += m_SerialPort.ReadExisting();

				// Only the head of the buffer is classified. Async lines are consumed and
				// acknowledged here. The loop stops at the first command reply and leaves it in
				// the buffer for LowLevelReadLine in SendReceive.
				while (m_ReadBuffer.IndexOf(CR, StringComparison.Ordinal) >= 0)
				{
					if (IsAsyncReply(m_ReadBuffer))
					{
						Trace.WriteLine("ReceivedEvent async reply");

						string reply;
						LowLevelReadLine(out reply, false);
						HandleAsyncReply(reply);
					}
					else
					{
						// for normal replies, signal that we got the line
						Trace.WriteLine("ReceivedEvent got line");
						m_GotLineEvent.Set();
						break;
					}
				}
			}
			finally
			{
				m_ReadBufferMutex.ReleaseMutex();
			}
		}


		/////
		// Methods that send commands to system
		/////

		//
		// gets V DX firmware revision
		//
		public string GetFirmwareVersion()
		{
			string reply;

			// init return value
			string firmwareVersion = string.Empty;

			// get reply from system
			SendReceive("VER", out reply);

			if (reply != string.Empty)
			{
				// look for firmware version in reply
				int versionIndex = reply.IndexOf("V DX", 0, StringComparison.Ordinal);
				if (versionIndex != -1)
				{
					// Skips "V DX" plus one separator character. For example, "... V DX 2.10 ..."
					// gives "2.10". If no space follows, the version runs to the end of the reply.
					versionIndex = versionIndex + 5;

					// now look for end of version string
					int versionEnd = reply.IndexOf(Char.Parse(" "), versionIndex);
					if (versionEnd < 0)
						versionEnd = reply.Length;
					firmwareVersion = reply.Substring(versionIndex, (versionEnd - versionIndex));
				}
			}

			// return firmware version
			return firmwareVersion;
		}

		public void GetRacks(out int rack1, out int rack2, out int rack3, out int rack4, out int rack5, out int rack6)
		{
			string reply;
			SendReceive("GETRACKS", out reply);

			// parse comma separated values: <val1>,<val2>,...,<val6>
			string[] valList = reply.Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries);
			if (valList.Length < 6)
			{
				Trace.WriteLine("GETRACKS reply incomplete: " + reply);
				rack1 = rack2 = rack3 = rack4 = rack5 = rack6 = 0;
				return;
			}
			rack1 = Int32.Parse(valList[0], CultureInfo.InvariantCulture);
			rack2 = Int32.Parse(valList[1], CultureInfo.InvariantCulture);
			rack3 = Int32.Parse(valList[2], CultureInfo.InvariantCulture);
			rack4 = Int32.Parse(valList[3], CultureInfo.InvariantCulture);
			rack5 = Int32.Parse(valList[4], CultureInfo.InvariantCulture);
			rack6 = Int32.Parse(valList[5], CultureInfo.InvariantCulture);
		}

		public string SetCollectMode(int newVal)
		{
			string reply;
			SendReceive("NEXTMODE=" + newVal.ToString(CultureInfo.InvariantCulture), out reply);

			return reply;
		}

		public string SetMovementMode(int newVal)
		{
			string reply;
			SendReceive("SOLMODE=" + newVal.ToString(CultureInfo.InvariantCulture), out reply);

			return reply;
		}

		public string SetTubePosition(int newVal)
		{
			string reply;
			// The device position is zero-based. For example, tube 1 is sent as "POS=0".
			SendReceive("POS=" + (newVal - 1).ToString(CultureInfo.InvariantCulture), out reply);

			return reply;
		}

		public string SetValve(int newVal)
		{
			string reply;
			SendReceive("SOL=" + newVal.ToString(CultureInfo.InvariantCulture), out reply);

			return reply;
		}

		public string SetRack1(int newVal)
		{
			string reply;
			// The rack index is zero-based here. For example, SetRack1(3) sends "SETRACK=0-3".
			SendReceive("SETRACK=0-" + newVal.ToString(CultureInfo.InvariantCulture), out reply);
			
			return reply;
		}

		public string SetRack2(int newVal)
		{
			string reply;
			SendReceive("SETRACK=1-" + newVal.ToString(CultureInfo.InvariantCulture), out reply);
			
			return reply;
		}

		public string SetRack3(int newVal)
		{
			string reply;
			SendReceive("SETRACK=2-" + newVal.ToString(CultureInfo.InvariantCulture), out reply);
			
			return reply;
		}

		public string SetRack4(int newVal)
		{
			string reply;
			SendReceive("SETRACK=3-" + newVal.ToString(CultureInfo.InvariantCulture), out reply);
			
			return reply;
		}

		public string SetRack5(int newVal)
		{
			string reply;
			SendReceive("SETRACK=4-" + newVal.ToString(CultureInfo.InvariantCulture), out reply);
			
			return reply;
		}

		public string SetRack6(int newVal)
		{
			string reply;
			SendReceive("SETRACK=5-" + newVal.ToString(CultureInfo.InvariantCulture), out reply);
			
			return reply;
		}

		public string MoveTo(double xVal, double yVal)
		{
			string reply;
			// Invariant culture keeps '.' as the decimal point whatever the PC locale. For
			// example, (12.5, 3) is sent as "ABS=12.5-3".
			SendReceive("ABS=" + xVal.ToString(CultureInfo.InvariantCulture) + "-" + yVal.ToString(CultureInfo.InvariantCulture), out reply);

			return reply;
		}

		public string Rack(int rack1, int rack2,int rack3, int rack4, int rack5, int rack6)
		{
			// Racks are joined in order with '-'. For example, 1,2,0,0,0,0 gives
			// "SETRACKS=1-2-0-0-0-0".
			string allRacks = rack1.ToString(CultureInfo.InvariantCulture) + "-" +
				rack2.ToString(CultureInfo.InvariantCulture) + "-" +
				rack3.ToString(CultureInfo.InvariantCulture) + "-" +
				rack4.ToString(CultureInfo.InvariantCulture) + "-" +
				rack5.ToString(CultureInfo.InvariantCulture) + "-" +
				rack6.ToString(CultureInfo.InvariantCulture);

			string reply;
			SendReceive("SETRACKS=" + allRacks, out reply);

			return reply;
		}

		public string Reset()
		{
			string reply;
			SendReceive("HOME", out reply);

			return reply;
		}

		protected AFC3000Driver Driver
		{
			get
			{
				return m_Driver;
			}
		}

		// determine if reply from system is an asynchronous message or a command reply
		static bool IsAsyncReply(string reply)
		{
			var asyncMessage = false;

			// empty string is not an async message
			if (string.IsNullOrEmpty(reply))
				return false;

			// Only the first character decides. Any line starting with 'a', 'b', 'e' or 's' is
			// treated as unsolicited, and everything else is a command reply.
			switch (reply[0])
			{
				// a - arm is homed
				case 'a':

				// b - arm is done moving
				case 'b':

				// e - error
				case 'e':

				// s - reset
				case 's':
					asyncMessage = true;
					break;
			}

			return asyncMessage;
		}


		// handle incoming asynchronous messages from system
		void HandleAsyncReply(string reply)
		{
			// send acknowledge
			LowLevelRawSend("+" + CR);

			try
			{
				switch (reply[0])
				{
				case 'e':
					break;
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine("Exception caught.", ex.ToString());
			}
		}
	}
}
