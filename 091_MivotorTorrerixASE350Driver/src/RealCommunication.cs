using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;

using Mivotor.Torrerix.Symbols;

using Mivotor.Torrerix.ASE350Common;
using Mivotor.Torrerix.ASE350Driver.Properties;
using Mivotor.Torrerix.CmUsbTcpCommImp;

namespace Mivotor.Torrerix.ASE350Driver
{
	/// <summary>
	/// Communication with real module mounted
	/// </summary>
	[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "MUsbTcpComm.Constructor(System.String,System.Int32)"), SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "ASE350 doesn't need to dispose of anything"), SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "Nothing needs to be Disposed in this object.")]
	internal class RealCommunication : ICommunication, IDisposable
	{
		static readonly ushort m_MaxFailNumber = 5;
		static readonly ushort m_PacketHeaderSize = 6;
		static readonly ushort m_CrcSize = 4;
		static readonly ushort m_MaxCommandDataPacketSize = 2048;  //from AS
		static readonly ushort m_MaxResponseDataPacketSize = 2480;

		const byte FunctionCommand = 1;
		const byte FirmwareCommand = 3;
		const byte ErrorCommand = 15;
		const ushort CommandCodeLength = 2;
		const byte SOHcode = 1;
		const byte CommandIdNum = 90;
		const uint CrcTableLength = 256;
		const uint CrcPoly = 0xEDB88320;

		ASE350Driver m_Driver;
		string m_USBAddress; //physical address of the USB devices
		string m_ProductName; // USBTemplate.USBTemplateProject.C_PRODUCT_VALUE
		MUsbTcpComm m_MUsbTcp;

		uint[] m_CrcTable = null;

		// buffer for sender
		byte[] m_SenderBuffer = null;
		byte[] m_ReceiverBuffer = null;

		byte[] m_Buffer = null;  //Used to serialize input data if necessary
		uint m_SuccessiveBadStatusPolls;

		ushort m_LastSentCommantId;
		AutoResetEvent m_GotAFrameEvent;

		Receiver m_Receiver;
		Thread m_ReceiverThread;

		Sender m_Sender;
		Thread m_SenderThread;
		object m_LockObject;

		MUsbTcpDeviceId m_DeviceID;
		ushort m_TotalFailNumber;
		bool m_ThreadStarted;

		int CommandResponseTimeOut = 3000;// if a DDK Command doesn't succeed in CommandResponseTimeOut ms
		// initiate a resend
		int CommandResponseTimeOutForFirmwareDownload = 8000;  // if a firmware download dwDDK Command doesn't succeed in CommandResponseTimeOut ms
		// initiate a resend

		uint m_MaxNumberOfPolls = 1;// # of times to retry if there is a CRC or communication error

		#region Properties
		internal ASE350Driver Driver
		{
			get { return m_Driver; }
			set { m_Driver = value; }
		}

		internal MUsbTcpComm MUsbTcp
		{
			get { return m_MUsbTcp; }
		}

		internal byte[] ReceiverBuffer
		{
			get { return m_ReceiverBuffer; }
		}

		internal ushort LastSentCommandId
		{
			get { return m_LastSentCommantId; }
		}

		internal AutoResetEvent GotAFrameEvent
		{
			get { return m_GotAFrameEvent; }
		}
		internal ushort CrcSize
		{
			get { return m_CrcSize; }
		}
		#endregion

		#region Initialize/Connect/Disconnect
		/// <summary>
		/// Attach device object and initialize it
		/// </summary>
		public void Attach(ASE350Driver driver)
		{
			m_Driver = driver;
			m_LockObject = new object();
		}

		/// <summary>
		/// Detach the device and deinitialize it
		/// </summary>
		public void Detach()
		{
		}

		/// <summary>
		/// Set USBAddress for the product
		/// </summary>
		/// <param name="usbAddress"></param>
		public void SetUSBAddress(string usbAddress)
		{
			m_USBAddress = usbAddress;
		}

		/// <summary>
		/// Set product name
		/// </summary>
		/// <param name="name"></param>
		public void SetProductName(string name)
		{
			m_ProductName = name;
		}

		/// <summary>
		/// Stop the receiver and sender thread
		/// </summary>
		public void Stop()
		{
			if (m_ThreadStarted)
			{
				m_Receiver.Stop();
				m_Sender.Stop();
			}
		}

		/// <summary>
		/// Return MUsbTcpComm object
		/// </summary>
		/// <returns>MUsbTcp object</returns>
		public MUsbTcpComm GetMUsbTcp()
		{
			return m_MUsbTcp;
		}

		/// <summary>
		/// Attach the driver, set the USB address and product name, and connect.
		/// </summary>
		/// <param name="driver">ASE350 driver object</param>
		/// <param name="usbAddress">USBAddress for the target product with specified product name </param>
		public void Initialize(ASE350Driver driver, string usbAddress)
		{
			Attach(driver);
			SetUSBAddress(usbAddress);

			// Set product Name
			SetProductName(Define.ProductName);

			// Connect to ASE350
			Connect();
		}

		/// <summary>
		/// Check if a USB address can be opened as an ASE350
		/// </summary>
		/// <param name="usbAddress"></param>
		/// <returns></returns>
		static internal bool IsUsbAddressAvailable(string usbAddress)
		{
			bool result = false;

			try
			{
				MUsbTcpDeviceId deviceID = new MUsbTcpDeviceId();

				deviceID.SetProduct(Define.ProductName);
				deviceID.SetAddress2(usbAddress);
				MUsbTcpComm muDevice = new MUsbTcpComm();
				muDevice.Open(deviceID);

				result = muDevice.IsOpenUSB();
				if (result)
					muDevice.Close();
			}
			catch
			{
				result = false;
			}
			return result;
		}


		/// <summary>
		/// Connect ASE350.
		/// </summary>
		public void Connect()
		{
			try
			{
				m_GotAFrameEvent = new AutoResetEvent(false);
				m_Buffer = new byte[m_MaxCommandDataPacketSize];
				m_SenderBuffer = new byte[m_MaxCommandDataPacketSize];
				m_ReceiverBuffer = new byte[m_MaxResponseDataPacketSize];

				m_Receiver = new Receiver(this);
				m_ReceiverThread = new Thread(new ThreadStart(m_Receiver.ThreadReadProcedure));
				m_ReceiverThread.Name = "ASE350Driver.RealCommunication.ReceiverThread";

				m_Sender = new Sender(this);
				m_SenderThread = new Thread(new ThreadStart(m_Sender.ThreadWriteProcedure));
				m_SenderThread.Name = "ASE350Driver.RealCommunication.SenderThread";

				m_DeviceID = new MUsbTcpDeviceId();
				m_DeviceID.SetProduct(m_ProductName);
				m_DeviceID.SetAddress2(m_USBAddress);

				m_MUsbTcp = new MUsbTcpComm();
				m_MUsbTcp.Open(m_DeviceID);

				if (m_MUsbTcp.IsOpenUSB())
					m_MUsbTcp.SelectBootCfg();

				// Create CRC table
				CreateCrcLookupTable();

				// Start receiver thread
				m_ReceiverThread.Start();

				// Start sender thread
				m_SenderThread.Start();

				m_ThreadStarted = true;
			}
			catch (System.Runtime.InteropServices.SEHException ex)
			{
				ConnectionExceptionHandler(ex.Message);
				throw;
			}
			catch (Exception ex)
			{
				ConnectionExceptionHandler(ex.Message);
				throw;
			}
		}

		void ConnectionExceptionHandler(string message)
		{

			if (Driver.MainDevice != null)
			{
				Driver.MainDevice.AuditMessage(AuditLevel.Error, message);
			}
			Cleanup(true);
		}

		/// <summary>
		/// Stop receiver and sender thread.
		/// Close MUsbTcp connection.
		/// </summary>
		public void Disconnect()
		{
			try
			{
				Trace.WriteLine("stopping writer thread");
				//stop blocking events
				if (m_GotAFrameEvent != null)
				{
					m_GotAFrameEvent.Set();
					m_GotAFrameEvent.Close();
				}
				m_GotAFrameEvent = null;

				if (m_ThreadStarted)
				{
					// Stop the sender thread and wait for thread stop
					m_Sender.Stop();
					if (!m_SenderThread.Join(10000))
					{
						Trace.WriteLine("killing writer thread");
						m_SenderThread.Abort();
						if (!m_SenderThread.Join(10000))
						{
							Trace.WriteLine("write thread didn't stop after 20 sec timeout");
						}
						else
						{
							Trace.WriteLine("write thread stopped after killing");
						}
					}
					else
					{
						Trace.WriteLine("write thread stopped");
					}

					Trace.WriteLine("stopping reader thread");
					// Stop the receiver thread and wait for thread stop
					m_Receiver.Stop();
					if (!m_ReceiverThread.Join(10000))
					{
						Trace.WriteLine("killing reader thread");
						m_ReceiverThread.Abort();
						if (!m_ReceiverThread.Join(10000))
						{
							Trace.WriteLine("reader thread didn't stop");
						}
						else
						{
							Trace.WriteLine("reader thread stopped after killing");
						}
					}
					else
					{
						Trace.WriteLine("reader thread stopped");
					}
					// Close MUSB connection
					if (m_MUsbTcp.IsOpenUSB())
					{
						m_MUsbTcp.Close();
						Trace.WriteLine("m_MUsbTcp.Close() called");
					}
				}
			}
			catch (System.Runtime.InteropServices.SEHException ex)
			{
				Trace.WriteLine(ex.Message);
				if (Driver.MainDevice != null)
				{
					Driver.MainDevice.AuditMessage(AuditLevel.Abort, ex.Message);
				}
				Cleanup(true);
				throw;
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message);
				if (Driver.MainDevice != null)
				{
					Driver.MainDevice.AuditMessage(AuditLevel.Abort, ex.Message);
				}
				Cleanup(true);
				throw;
			}
			finally
			{
				Cleanup(false);
			}
		}

		internal void Cleanup(bool signalToDDK)
		{
			m_Sender.Stop();
			m_Receiver.Stop();

			if (m_MUsbTcp != null && MUsbTcp.IsOpenUSB())
			{
				MUsbTcp.Close();
			}

			if (Driver.MainDevice != null)
				Driver.MainDevice.IsDeviceConnected = false;

			if (m_GotAFrameEvent != null)
				m_GotAFrameEvent.Set();
			m_GotAFrameEvent = null;

			if (signalToDDK)
			{
				if (Driver.MainDevice != null)
				{
					if (Driver.MainDevice.SendQueue != null)
						Driver.MainDevice.SendQueue.Clear();
					if (Driver.DDK != null)
						Driver.DDK.Disconnect();
				}
			}
		}
		#endregion Initialize/Connect/Disconnect

		#region Command Implementations

		public bool SendCommand(ushort subCmd, byte[] responseData, uint responseDataSize)
		{
			return Transmit(subCmd, null, 0, responseData, responseDataSize, FunctionCommand);
		}

		public bool SendCommand(ushort subCmd, byte[] cmdData, uint cmdDataSize, byte[] responseData, uint responseDataSize)
		{
			return Transmit(subCmd, cmdData, cmdDataSize, responseData, responseDataSize, FunctionCommand);
		}

		public bool SendCommand(ushort subCmd, byte[] responseData, uint responseDataSize,
								byte systemCmd)
		{
			return Transmit(subCmd, null, 0, responseData, responseDataSize, systemCmd);
		}

		public bool SendCommand(ushort subCmd, byte[] cmdData, uint cmdDataSize, byte[] responseData, uint responseDataSize,
								byte systemCmd)
		{
			return Transmit(subCmd, cmdData, cmdDataSize, responseData, responseDataSize, systemCmd);
		}


		private bool Transmit(ushort subCmd,
							 byte[] cmdData, uint cmdDataSize,
							 byte[] responseData, uint responseDataSize,
							 byte systemCmd)
		{
			bool result = false;

			// Send commands and receive its response
			lock (m_LockObject)
			{
				try
				{
					Thread.Sleep(2);
					if (m_GotAFrameEvent != null)
					{
						m_GotAFrameEvent.Reset();
					}

					// Send command
					SendCmd(subCmd, cmdData, cmdDataSize, systemCmd);

					// Receive response
					result = ReceiveResponse(subCmd, responseData, responseDataSize);

					// Reset total fail number to 0
					m_TotalFailNumber = 0;
				}
				catch (System.Runtime.InteropServices.SEHException)
				{
					Cleanup(true);
					throw;
				}
				catch (Exception ex)
				{
					Trace.WriteLine("ASE350 transmit failed!");
					m_TotalFailNumber++;

					if (m_TotalFailNumber > m_MaxFailNumber &&
						m_MUsbTcp != null && MUsbTcp.IsOpenUSB())
					{
						MUsbTcp.Close();
					}
					if (Driver.MainDevice != null)
					{
						Driver.MainDevice.AuditMessage(AuditLevel.Warning, ex.Message);
					}
				}
			}

			return result;
		}

		public void Send(ushort subCmd)
		{
			Transmit(subCmd, null, 0, null, 0, FunctionCommand);
		}

		public void Send(ushort subCmd, byte[] data)
		{
			uint sizeData = (uint)data.Length;
			Transmit(subCmd, data, sizeData, null, 0, FunctionCommand);
		}

		public void Send(ushort subCmd, ushort data)
		{
			uint sizeData = sizeof(ushort);
			byte[] buffer = BitConverter.GetBytes(data);
			Transmit(subCmd, buffer, sizeData, null, 0, FunctionCommand);
		}

		public void Send(ushort subCmd, short data)
		{
			uint sizeData = sizeof(short);
			byte[] buffer = BitConverter.GetBytes(data);
			Transmit(subCmd, buffer, sizeData, null, 0, FunctionCommand);
		}

		public void Send(ushort subCmd, int data)
		{
			uint sizeData = sizeof(int);
			byte[] buffer = BitConverter.GetBytes(data);
			Transmit(subCmd, buffer, sizeData, null, 0, FunctionCommand);
		}

		public void Send(ushort subCmd, float data)
		{
			uint sizeData = sizeof(float);
			byte[] buffer = BitConverter.GetBytes(data);
			Transmit(subCmd, buffer, sizeData, null, 0, FunctionCommand);
		}

		public void Send(ushort subCmd, long data)
		{
			uint sizeData = sizeof(long);
			byte[] buffer = BitConverter.GetBytes(data);
			Transmit(subCmd, buffer, sizeData, null, 0, FunctionCommand);
		}

		public void Send(ushort subCmd, ulong data)
		{
			uint sizeData = sizeof(ulong);
			byte[] buffer = BitConverter.GetBytes(data);
			Transmit(subCmd, buffer, sizeData, null, 0, FunctionCommand);
		}

		private void SendCmd(ushort subCmd, byte[] cmdData, uint cmdDataSize, byte systemCmd)
		{
			m_LastSentCommantId = subCmd;

			uint bufferSize = BuildSendingPacket(subCmd, cmdData, cmdDataSize, systemCmd);

			int timeoutPeriod;
			if ((systemCmd == FirmwareCommand) && ((subCmd == 3) || (subCmd == 2)))
			{
				// Selecting a bank in the BRILETEC is takes longer (7 seconds)
				timeoutPeriod = CommandResponseTimeOutForFirmwareDownload;
			}
			else
			{
				timeoutPeriod = CommandResponseTimeOut;
			}


			bool getResponse = false;
			m_SuccessiveBadStatusPolls = 0;

			while ((m_SuccessiveBadStatusPolls < m_MaxNumberOfPolls) && (!getResponse))
			{
				uint writeSize = 0;

				if (!GetMUsbTcp().IsOpenUSB())
				{
					GetMUsbTcp().ReOpen();
				}

				GetMUsbTcp().Write(m_SenderBuffer, bufferSize, ref writeSize);
				if (writeSize != bufferSize)
				{
					Trace.WriteLine("ASE 350 Driver: Write Error");
					throw new Exception(string.Format(CultureInfo.CurrentCulture, Mivotor.Torrerix.ASE350Driver.Properties.Error.UsbCommunicationSentWrongDataSize, subCmd, systemCmd));
				}

				if (m_GotAFrameEvent != null)
				{
					if (m_GotAFrameEvent.WaitOne(timeoutPeriod, false))
					{
						getResponse = true;
					}
					else
					{
						Trace.WriteLine("Send command timeout");
						m_SuccessiveBadStatusPolls++;
					}
				}
				else
				{
					// no reply event after cleanup or disconnect, so no response can arrive
					m_SuccessiveBadStatusPolls++;
				}
			}

			if (!getResponse)
			{
				string commsErrorMsg = string.Format(CultureInfo.CurrentCulture, Mivotor.Torrerix.ASE350Driver.Properties.Resources.CommandTimeout, subCmd, systemCmd);
				Driver.MainDevice.AuditMessage(AuditLevel.Warning, commsErrorMsg);

				throw new SEHException(Mivotor.Torrerix.ASE350Driver.Properties.Error.UsbCommunicationTimeoutError);
			}
		}

		private bool ReceiveResponse(ushort subCmd, byte[] responseData, uint responseDataSize)
		{
			bool result = false;

			uint sendingDataSize = (uint)m_ReceiverBuffer[3] << 8;
			sendingDataSize += m_ReceiverBuffer[2];
			uint rawResponseDataSize = sendingDataSize - CommandCodeLength;
			uint crc = ComputeCRC(m_ReceiverBuffer, sendingDataSize + m_CrcSize);

			if ((m_ReceiverBuffer[sendingDataSize + m_CrcSize] == (byte)(crc & 0xff)) &&
				(m_ReceiverBuffer[sendingDataSize + m_CrcSize + 1] == (byte)(crc >> 8)) &&
				(m_ReceiverBuffer[sendingDataSize + m_CrcSize + 2] == (byte)(crc >> 16)) &&
				(m_ReceiverBuffer[sendingDataSize + m_CrcSize + 3] == (byte)(crc >> 24)))
			{
				byte systemCmd = GetSystemCommand(m_ReceiverBuffer[5]);
				if (ErrorCommand != systemCmd)
				{
					if (rawResponseDataSize > responseDataSize)
					{
						throw new Exception(Mivotor.Torrerix.ASE350Driver.Properties.Error.UsbCommunicationCrcCheckError);
					}

					for (int i = 0; i < rawResponseDataSize; i++)
					{
						responseData[i] = m_ReceiverBuffer[m_PacketHeaderSize + i];
					}
					result = true;
				}
				else
				{
					string errorMsg = string.Empty;
					ShowErrorMessage((ErrorInResponse)m_ReceiverBuffer[4], subCmd, ref errorMsg);
					if (errorMsg.Length > 0)
						throw new SEHException(errorMsg);
				}

			}
			else
			{
				throw new Exception(Mivotor.Torrerix.ASE350Driver.Properties.Error.CRCChecksumFailed);
			}

			return result;
		}


		/// <summary>
		/// Show error message in response 
		/// </summary>
		/// <param name="errorCode">Error code for the command</param>
		/// <param name="sendCmd">Sent sub command</param>
		private void ShowErrorMessage(ErrorInResponse errorCode, ushort sendCmd, ref string outMessage)
		{
			string errorMsg = string.Empty;
			switch (errorCode)
			{
				case ErrorInResponse.InvalidParameter:
					errorMsg = string.Format(CultureInfo.CurrentCulture, Mivotor.Torrerix.ASE350Driver.Properties.Error.InvalidParameter, sendCmd);
					break;
				case ErrorInResponse.UnknownCommand:
					errorMsg = string.Format(CultureInfo.CurrentCulture, Mivotor.Torrerix.ASE350Driver.Properties.Error.UnknownCommand, sendCmd);
					break;
				case ErrorInResponse.ModuleInDirectControl:
					errorMsg = string.Format(CultureInfo.CurrentCulture, Mivotor.Torrerix.ASE350Driver.Properties.Error.ModuleIsInDirectControl, sendCmd);
					break;
				case ErrorInResponse.DiagnosticIsRunning:
					errorMsg = string.Format(CultureInfo.CurrentCulture, Mivotor.Torrerix.ASE350Driver.Properties.Error.DiagnosticIsRunning, sendCmd);
					break;
				case ErrorInResponse.CalibrationIsRunning:
					errorMsg = string.Format(CultureInfo.CurrentCulture, Mivotor.Torrerix.ASE350Driver.Properties.Error.CalibrationIsRunning, sendCmd);
					break;
				case ErrorInResponse.CRCChecksumFailed:
					errorMsg = string.Format(CultureInfo.CurrentCulture, Mivotor.Torrerix.ASE350Driver.Properties.Error.CRCChecksumFailed, sendCmd);
					break;
				case ErrorInResponse.ResynchronizationOccurred:
					errorMsg = string.Format(CultureInfo.CurrentCulture, Mivotor.Torrerix.ASE350Driver.Properties.Error.ResynchronizationOccurred, sendCmd);
					outMessage = errorMsg;
					break;
				case ErrorInResponse.CommunicationBufferOverflowed:
					errorMsg = string.Format(CultureInfo.CurrentCulture, Mivotor.Torrerix.ASE350Driver.Properties.Error.CommunicationBufferOverflowed, sendCmd);
					outMessage = errorMsg;
					break;
				case ErrorInResponse.HardwareNotInstalled:
					errorMsg = string.Format(CultureInfo.CurrentCulture, Mivotor.Torrerix.ASE350Driver.Properties.Error.HardwareNotInstalled, sendCmd);
					outMessage = errorMsg;
					break;
				default:
					errorMsg = string.Format(CultureInfo.CurrentCulture, Mivotor.Torrerix.ASE350Driver.Properties.Error.UnknownCommand, errorCode);
					break;
			}

			if (errorMsg.Length > 0)
			{
				Driver.MainDevice.AuditMessage(AuditLevel.Warning, errorMsg);
			}
		}

		#endregion Command Implementations

		#region Support functions
		/// <summary>
		/// Create a CRC lookup table for checksum
		/// </summary>
		private void CreateCrcLookupTable()
		{
			m_CrcTable = new uint[CrcTableLength];

			// build the CRC lookup table
			uint segment;
			byte bit;
			for (uint data = 0; data < CrcTableLength; data++)
			{
				segment = data;

				for (uint j = 0; j < 8; ++j)
				{
					bit = (byte)(segment & 0x00000001);
					if (bit != 0)
					{
						segment = (segment >> 1) ^ CrcPoly;
					}
					else
					{
						segment >>= 1;
					}
				}

				m_CrcTable[data] = segment;
			}
		}

		/// <summary>
		/// Build the packet for sending data with specified command
		/// </summary>
		/// <param name="subCmd">Command id</param>
		/// <param name="cmdData">Optional command data for special command</param>
		/// <returns>Size of sending data</returns>
		private uint BuildSendingPacket(ushort subCmd, byte[] cmdData, uint sizeCmdData, byte systemCmd)
		{
			uint retVal;

			ushort sendCmdDataSize = (ushort)sizeCmdData;
			m_SenderBuffer[0] = SOHcode;
			m_SenderBuffer[1] = CommandIdNum;

			ushort sendingDataSize = (ushort)(CommandCodeLength + sendCmdDataSize);
			m_SenderBuffer[2] = (byte)(sendingDataSize & 0x00ff);
			m_SenderBuffer[3] = (byte)(sendingDataSize >> 8);

			ushort cmd = CombineCommand(systemCmd, subCmd);
			m_SenderBuffer[4] = (byte)(cmd & 0x00ff);
			m_SenderBuffer[5] = (byte)(cmd >> 8);
			if ((cmdData != null) && (sizeCmdData > 0))
			{
				for (uint i = 0; i < sizeCmdData; ++i)
				{
					m_SenderBuffer[m_PacketHeaderSize + i] = cmdData[i];
				}

			}

			uint crc = ComputeCRC(m_SenderBuffer, (uint)sendCmdDataSize + m_PacketHeaderSize);
			m_SenderBuffer[sendCmdDataSize + m_PacketHeaderSize] = (byte)(crc & 0xff);
			m_SenderBuffer[sendCmdDataSize + m_PacketHeaderSize + 1] = (byte)(crc >> 8);
			m_SenderBuffer[sendCmdDataSize + m_PacketHeaderSize + 2] = (byte)(crc >> 16);
			m_SenderBuffer[sendCmdDataSize + m_PacketHeaderSize + 3] = (byte)(crc >> 24);

			retVal = (uint)sendCmdDataSize + m_PacketHeaderSize + m_CrcSize;
			return retVal;
		}

		/// <summary>
		/// Compute CRC with in the specified size
		/// </summary>
		/// <param name="data">input data</param>
		/// <param name="size">Size of input data</param>
		/// <returns>CRC value</returns>
		private uint ComputeCRC(byte[] data, uint size)
		{
			uint crc = 0xFFFFFFFF;

			uint index;
			for (uint i = 0; i < size; ++i)
			{
				index = (crc ^ data[i]) & 0x00FF;
				crc = ((crc >> 8) & 0x00FFFFFF) ^ m_CrcTable[index];
			}
			crc = ~crc;

			return crc;
		}

		/// <summary>
		/// Combine the system command and sub command to Command in Received buffer or in Sending buffer
		/// </summary>
		/// <param name="systemCmd">System command</param>
		/// <param name="subCmd">sub command</param>
		/// <returns>Combined command in message</returns>
		private ushort CombineCommand(byte systemCmd, ushort subCmd)
		{
			return (ushort)(((systemCmd << 12) | (subCmd & 0xfff)));
		}

		/// <summary>
		/// Get the system command from combined Command in raw data buffer
		/// </summary>
		/// <param name="command">Combined command from raw data buffer</param>
		/// <returns>System command in combined command</returns>
		internal byte GetSystemCommand(ushort command)
		{
			return (byte)(command >> 12);
		}

		private byte GetSystemCommand(byte command)
		{
			return (byte)(command >> 4);
		}

		/// <summary>
		/// Get subcommand from combined command
		/// </summary>
		/// <param name="command">Combined command</param>
		/// <returns>sub command</returns>
		private ushort GetSubcommand(ushort command)
		{
			return (ushort)(command & 0xfff);
		}

		/// <summary>
		/// Only required if 'IDisposable' is implemented
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The class will be an input in a 'using statement'
				// it will have garbage collection and the objects will be disposed of,
				// however, if the Mivotor class is still alive the driver will remain loaded.
				if (m_MUsbTcp.IsOpen())
					m_MUsbTcp.Close();

				m_MUsbTcp.Dispose();

				m_DeviceID.Dispose();

				if (m_GotAFrameEvent != null)
				{
					m_GotAFrameEvent.Close();
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		#endregion
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class DriverInfo {

		private static global::System.Resources.ResourceManager resourceMan;

		private static global::System.Globalization.CultureInfo resourceCulture;

		internal DriverInfo() {
		}

		/// <summary>
		///   Returns the cached ResourceManager instance used by this class.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Mivotor.Torrerix.ASE350Driver.DriverInfo", typeof(DriverInfo).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}

		/// <summary>
		///   Overrides the current thread's CurrentUICulture property for all
		///   resource lookups using this strongly typed resource class.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}

		internal static string DeviceManufacturer {
			get {
				return ResourceManager.GetString("DeviceManufacturer", resourceCulture);
			}
		}

		internal static string FriendlyName {
			get {
				return ResourceManager.GetString("FriendlyName", resourceCulture);
			}
		}

		internal static string ManufacturerSubgroup {
			get {
				return ResourceManager.GetString("ManufacturerSubgroup", resourceCulture);
			}
		}
	}
}
