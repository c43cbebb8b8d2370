using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.IO;
using System.Threading;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;

using Mivotor.Torrerix.Symbols;
using Microsoft.Win32;
using Mivotor.Torrerix.CmUsbTcpCommImp;


/// <summary>
/// IDAD3000_Comm is an interface that provides a link to a
/// specific implemenation of the DAD3000 communications layer.
/// 
/// There are two implementations; one real for real hardware 
/// time and one simulated for offline operation and testing.
/// 
/// To add a new instrument to this driver you would create
/// a class that implements IDAD3000_Comm.  The first release
/// usually starts with a simulated version.
/// 
/// The Real implementation below is the third and most recent
/// communication interface that uses USB.  
/// </summary>
namespace Mivotor.DAD3000
{
	/// <summary>
	/// The USB implementation of IDAD3000_Comm. One reader thread and one writer thread run between
	/// Connect and Disconnect, and text commands are sent one at a time in a send-and-wait
	/// exchange.
	/// </summary>
	internal class DAD3000_Comm_Real : IDAD3000_Comm
	{
		#region Class data members

        /// <summary>
        /// This driver object provides comm facilities to the DAD hardware.
        /// </summary>
		private Driver	m_driver;
        /// <summary>
        /// This object handles the task or thread that receives data from the 
        /// DAD and processes the response.
        /// </summary>
		private PDAReader m_reader;
        /// <summary>
        /// This object allows the DAD3000 driver to keep the thread that is
        /// reading incomming communications alive until the thread is shutdown.
        /// </summary>
		private Thread m_readerThread;
        /// <summary>
        /// This object handles the task or thread that sends data to the DAD.
        /// </summary>
		private PDAWriter m_writer;
        /// <summary>
        /// This object allows the \class PDAWriter thread to run as a seperate thread.
        /// </summary>
		private Thread m_writerThread;
        /// <summary>
        /// This object handles the hardware USB interface and network 
        /// communication within the driver.
        /// </summary>
		private MUsbTcpComm m_comm;
		/// <summary>
		/// Last command ID.
		/// </summary>
		private string m_lastId;
		/// <summary>
		/// AutoResetEvent that contains the text-mode reply to the
		/// last command sent.
		/// </summary>
		private AutoResetEvent m_pingPong;
		/// <summary>
		/// A reasonable frame length.  This is the internal fixed
		/// length of the message buffer used to receive and build a
		/// response message from the received packets.
		/// </summary>
        private const int MAX_FRAME_LENGTH = 16384;
		#endregion

		#region Driver attach/detach interface methods

		/// <summary>
		/// The Attach method allows the driver to provide a pointer to itself 
		/// to this class.
		/// </summary>
		/// <param name="drv">Pointer to this driver.</param>
		public void Attach(Driver drv)
		{
			m_driver = drv;
		}

		/// <summary>
		/// The Detach method breaks the link to the driver.
        /// NOT IMPLEMENTED.
		/// </summary>
		public void Detach()
		{}

		#endregion
		#region Connection interface methods.

		/// <summary>
		/// IsLargerVersion
		/// </summary>
		/// <param name="version1">string - file version of the 1st assembly</param>
		/// <param name="version2">string - file version of the 2nd assembly</param>
		/// <returns>bool - true if version1 is larger than version2</returns>
		private bool IsLargerVersion(string version1, string version2)
		{
			string[] v1 = version1.Split(new char[] { '.' });
			string[] v2 = version2.Split(new char[] { '.' });
			int min = Math.Min(v1.GetLength(0), v2.GetLength(0));
			int verV1;
			int verV2;

			for (Int32 i = 0; i < min; i++)
			{
				if (int.TryParse(v1[i], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out verV1) &&
					int.TryParse(v2[i], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out verV2) &&
					(verV1 != verV2))
				{
					return verV1 > verV2;
				}
			}

			if (v1.GetLength(0) > v2.GetLength(0))
				return true;

			return false;
		}

		/// <summary>
		/// CheckUsbDriverVersion
		/// </summary>
		/// <param name="usbAddress">string - usbaddress of the DAD</param>
		private void CheckUsbDriverVersion(string usbAddress)
		{
			// The USB address is mapped to its registry entry under the device's enumeration key.
			// The "USB-" prefix is stripped first because the enumeration subkey name does not
			// contain it.
			SelfTest();
			// get the key for the serial device: HKLM - SYSTEM\CurrentControlSet\Enum\USB\Vid_0994&Pid_0025\%UsbAddress%\Driver
			string key = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Enum\USB\Vid_0994&Pid_0025\" + usbAddress.Replace("USB-", "");
			var driver = Registry.GetValue(key, "Driver", null);
			if (driver == null)
			{
				string error = string.Format(Mivotor.DAD3000.Properties.Resources.driverLinkNotFound, key);
				throw new FileNotFoundException(error);
			}

			// The Driver value names a subkey under the driver class key, and that subkey holds
			// DriverVersion.
			key = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Class\" + (string)driver;
			var result = Registry.GetValue(key, "DriverVersion", null);
			if (result == null)
			{
				string error = string.Format(Mivotor.DAD3000.Properties.Resources.driverVersionNotFound, key);
				throw new FileNotFoundException(error);
			}

			string curVersion = (string)result;
			string refVersion = "1.1.0.18";
			// The installed version must be strictly larger than the reference. This is why the
			// error text names the next version up as the minimum.
			if (IsLargerVersion(curVersion, refVersion))
			{
				string msg = string.Format(Mivotor.DAD3000.Properties.Resources.usbdriverversion_ok, curVersion);
				m_driver.Main.Device.AuditMessage(AuditLevel.Normal, msg);
			}
			else
			{
				string error = string.Format(Mivotor.DAD3000.Properties.Resources.usbdriverversion_bad, curVersion, "1.1.0.19");
				throw new NotSupportedException(error);
			}
		}

		/// <summary>
		/// The SelfTest method can be called after the device has been loaded to perform various system checks 
		/// </summary>
		public void SelfTest()
		{
			return;
		}

		/// <summary>
		/// Connect opens the communication with the hardware, including making the
		/// physical hardware link and the return-path receiver.
		/// 
		/// Multiple devices can be connected using the device names used for 
		/// hardware configurations.
		/// </summary>
		public void Connect()
		{
			try
			{
                
                // Connect builds new reader and writer objects on every call. Any failure here
                // runs Cleanup(true), which tells the host to disconnect, and then rethrows.
                m_driver.Main.Device.AuditMessage(AuditLevel.Normal, Mivotor.DAD3000.Properties.Resources.connecting);
				// An empty last ID makes any reply count as the pong for the first send, because
				// every string contains the empty string.
				m_lastId = "";
				m_pingPong = new AutoResetEvent(false);

				MUsbTcpDeviceId m = new MUsbTcpDeviceId();
                m.SetProduct("DAD-3000");
				m.SetAddress2(this.Driver.Cfg.UsbAddress);

                m_comm = new MUsbTcpComm();
                m_reader = new PDAReader(this);
				m_readerThread = new Thread(m_reader.FrameReadThread);
				m_readerThread.Name = "DAD3000.Driver.DAD3000_Comm_Real.ReaderThread";

				m_writer = new PDAWriter(this);
				m_writerThread = new Thread(m_writer.FrameSendThread);
				m_writerThread.Name = "DAD3000.Driver.DAD3000_Comm_Real.WriterThread";

				// The driver version is checked before the port is opened, so an unsupported
				// driver never opens the device. Cleanup still calls Close on the comm object that
				// was just created.
				CheckUsbDriverVersion(this.Driver.Cfg.UsbAddress);
                m_comm.Open(m);
				m_comm.SelectNormCfg();

				// The threads start only after the port is open and configured. This keeps the
				// reader from polling a closed port.
				m_readerThread.Start();
				m_writerThread.Start();
			}
			catch (SEHException)
			{
				Cleanup(true);
				throw;
			}
			catch (Exception)
			{
				Cleanup(true);
				throw;
			}
		}

		/// <summary>
		/// Disconnect breaks the connection to the hardware device.
		/// </summary>
		public void Disconnect()
		{
			// The writer is stopped first, and then the pending wait is released. This keeps the
			// writer from sending again or staying blocked in SendImpl for up to 20 s while Join
			// is waiting.
			try
			{
				Trace.WriteLine("stopping writer thread");
				m_writer.Stop();

				if (m_pingPong != null)
					m_pingPong.Set();
				m_pingPong = null;

				if (!m_writerThread.Join(10000))
				{
					Trace.WriteLine("killing writer thread");
					m_writerThread.Abort();
					if (!m_writerThread.Join(10000))
						Trace.WriteLine("write thread didn't stop");
					else
						Trace.WriteLine("write thread stopped after killing");
				}
				else
					Trace.WriteLine("write thread stopped");

				Trace.WriteLine("stopping reader thread");
				m_reader.Stop();
				// Disconnect can be reached from the reader thread itself, through ProcessFrame.
				// Joining it from there would deadlock, so in that case only the stop flag is set.
				if (Thread.CurrentThread != m_readerThread)
				{
					if (!m_readerThread.Join(10000))
					{
						Trace.WriteLine("killing reader thread");
						m_readerThread.Abort();
						if (!m_readerThread.Join(10000))
							Trace.WriteLine("reader thread didn't stop");
						else
							Trace.WriteLine("reader thread stopped after killing");
					}
					else
						Trace.WriteLine("reader thread stopped");
				}
			}
			catch (SEHException)
			{
				Cleanup(true);
				throw;
			}
			catch (Exception)
			{
				Cleanup(true);
				throw;
			}
			finally
			{
				// Cleanup(false) always runs, even after a Cleanup(true) in the catch blocks, so
				// Close can be called twice on one error path.
				Cleanup(false);
			}
		}

		/// <summary>
		/// Cleanup stops the threads and closes the connection to the hardware device.
		/// </summary>
		internal void Cleanup(bool signalToDDK)
		{
			// The stop flags are set before Close, so when the threads see a closed port they exit
			// their loops instead of reporting errors. Clearing m_pingPong turns off the
			// send-and-wait in SendImpl.
			m_writer.Stop();
			m_reader.Stop();

			m_comm.Close();
			m_pingPong = null;
			m_lastId = null;
			if (signalToDDK)
			{
				// Only error paths pass true. They report the end of data and a disconnect to the
				// host, and an ordinary Disconnect does not.
				this.Driver.NoMoreData();
				this.Driver.DDK.Disconnect();
			}
		}

        /// <summary>
        /// This counter becomes the 4-digit hex prefix of the download commands. It wraps from
        /// 0xFFFF to 0, so it always fits in "x4".
        /// </summary>
        private int commandCounter = 1000;

        public void IncrementCommandCounter()
        {
            commandCounter++;

            if (commandCounter > 0xFFFF)
                commandCounter = 0;
        }

        /// <summary>
		/// This sends the DAD text command "id".
		/// </summary>
		/// <param name="id">The text id</param>
		public void Send(string id)
		{
			// m_lastId is set before sending, because ProcessFrame matches the reply against it to
			// release the waiting sender.
			m_lastId = id;
            SendImpl(id);
        }

		/// <summary>
		/// This sends the DAD text command "id=value"
		/// </summary>
		/// <param name="id">The text id</param>
		/// <param name="value">Integer value</param>
		public void Send(string id, int value)
		{
			m_lastId = id;
			SendImpl(id + "=" + value.ToString());
		}

		/// <summary>
		/// This sends the DAD text command "id=value"
		/// </summary>
		/// <param name="id">The text id</param>
		/// <param name="value">String value</param>
		public void Send(string id, string value)
		{
			m_lastId = id;
			// A "?" value forms a query, "id?", with no "=". A null or empty value sends just the
			// bare id.
			if (string.IsNullOrEmpty(value))
				SendImpl(id);
			else
				if (value == "?")
					SendImpl(id + value);
				else
					SendImpl(id + "=" + value);
		}

        /// <summary>
        /// This sets the PDAComm representation to the supplied file name.
        /// </summary>
        /// <param name="filename"> the supplied file name</param>
        /// <returns>the file version</returns>
        public string FirmwareVersionHexFile(string filename)
        {
            using (MScanSRecHexFile srec = new MScanSRecHexFile())
            {
                string product;
                string version;
                DAD3000_Comm_Real.OpenHexFile(filename, srec, out product, out version);
                return version;
            }
        }

		/// <summary>
		/// This sets the PDAComm representation to the supplied file name.
		/// </summary>
		/// <param name="filename"> the supplied file name</param>
		/// <returns>the product tag</returns>
		public string FirmwareProductTag(string filename)
		{
			using (MScanSRecHexFile srec = new MScanSRecHexFile())
			{
				string product;
				string version;
				OpenHexFile(filename, srec, out product, out version);
				return product;
			}
		}

        /// <summary>
        /// PerformDownload will retrieve a new firmware version using the
        /// PDAComm download sequence.
        /// </summary>
        /// <param name="filename">file name of the firmware file</param>
        public void PerformDownload(string filename)
        {
            // A relative file name, including the default, is resolved against the folder of this
            // assembly. If filename is already an absolute path, Path.Combine returns it
            // unchanged.
            if (string.IsNullOrEmpty(filename))
                filename = "DAD3000.HEX";
            string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            filename = Path.Combine(dir, filename);
            try
            {
                using (MScanSRecHexFile srec = new MScanSRecHexFile())
                {
                    string product;
                    string version;
                    DAD3000_Comm_Real.OpenHexFile(filename, srec, out product, out version);
                    // The file's product tag is checked before anything is sent to the device, so
                    // a file for another product never starts a download.
                    if (product != "DAD-3000")
                    {
                        m_driver.Main.Device.AuditMessage(AuditLevel.Error, Mivotor.DAD3000.Properties.Resources.improper_product_tag);
                        return;
                    }
                }

                MUsbTcpDeviceId dev;
                dev = new MUsbTcpDeviceId();
                dev.SetProduct("DAD-3000");
                dev.SetAddress2(this.Driver.Cfg.UsbAddress);

                try
                {
                    if (m_comm == null) m_comm = new MUsbTcpComm();
                    // Each wait for m_moduleResponse polls once a second, so a timeout of 5 is
                    // about 5 s. The field is cleared before each command so that only a new reply
                    // ends the wait.
                    int timeout = 5;
                    // is the connection already instantiated.
                    if (!m_comm.IsOpen())
                    {
                        this.Driver.m_moduleResponse = null;
                        this.Connect();
                        timeout = 5;
                        while ((this.Driver.m_moduleResponse == null) && (timeout > 0))
                        {
                            System.Threading.Thread.Sleep(1000);
                            timeout--;
                        }
                        if (this.Driver.m_moduleResponse == null)
                        {
                            m_driver.Main.Device.AuditMessage(AuditLevel.Error, Mivotor.DAD3000.Properties.Resources.failure_to_connect_to_module);
                            return;
                        }
                    }

                    // check we are in Harmony mode, if not send the ~Firmware command to the device
                    // this will only happen the first time the module is downloaded if the module
                    // is in debug mode.
                    if (this.Driver.m_moduleResponse == "~Firmware=OK")
                    {
                        this.Driver.m_moduleResponse = null;
                        this.Driver.Comm.Send("~Bootloader");
                        timeout = 5;
                        while ((this.Driver.m_moduleResponse == null) && (timeout > 0))
                        {
                            System.Threading.Thread.Sleep(1000);
                            timeout--;
                        }
                        if (this.Driver.m_moduleResponse == null)
                        {
                            m_driver.Main.Device.AuditMessage(AuditLevel.Error, Mivotor.DAD3000.Properties.Resources.failure_to_start_bootloader);
                            return;
                        }
                        // the module does not disconnect when mode swithing in bootloader so we will do it manually here.
                        if (this.Driver.m_moduleResponse == "~Bootloader=.")
                        {
                            // The host is told to disconnect before this object does, so it does
                            // not treat the dropped link as a failure.
                            this.Driver.DDK.Disconnect();
                            this.Disconnect();
                        }

                        // wait for it to switch modes before reconnecting
                        System.Threading.Thread.Sleep(5000);
                        // connect like normal

                        m_driver.Main.m_suppressBootloaderMessage = true;
                        this.Driver.m_moduleResponse = null;
                        timeout = 5;
                        // Up to five connect attempts, one second apart, are made while the module
                        // comes up in bootloader mode.
                        while (timeout > 0)
                        {
                            try { this.Connect(); break; }
                            catch
                            {
                                System.Threading.Thread.Sleep(1000);
                                timeout--;
                            }
                        }
                        if (timeout == 0)
                        {
                            m_driver.Main.Device.AuditMessage(AuditLevel.Error, Mivotor.DAD3000.Properties.Resources.failure_to_connect_to_bootloader);
                            return;
                        }
                    }
                    m_driver.Main.Device.AuditMessage(AuditLevel.Normal, Mivotor.DAD3000.Properties.Resources.Starting_firmware_download);
                    // Download commands count up from 0x03E8, so the first SRec record is sent
                    // with prefix "03e9".
                    commandCounter = 0x03E8;
                    this.Driver.m_moduleResponse = null;
                    this.Driver.Comm.Send(commandCounter.ToString("x4") + "~Download.Start");
                    timeout = 5;
                    while ((this.Driver.m_moduleResponse == null) && (timeout > 0))
                    {
                        System.Threading.Thread.Sleep(1000);
                        timeout--;
                    }
                    if (this.Driver.m_moduleResponse == null)
                    {
                        m_driver.Main.Device.AuditMessage(AuditLevel.Error, Mivotor.DAD3000.Properties.Resources.failure_to_start_bootloader);
                        return;
                    }
                    // for each line in the new file send it to the module using the download sequence
                    int checksum = 0;
                    try
                    {
                        using (StreamReader sr = new StreamReader(filename))
                        {
                            string line;
                            string sbuffer = "";
                            int lineCount = 0;

                            while ((line = sr.ReadLine()) != null)
                            {
                                // Only S1, S2 and S3 data records are sent. Header, count and
                                // start records are skipped. The checksum value here is just the
                                // number of data records sent, and it goes with Download.Complete.
                                if (line.StartsWith("S1") ||
                                    line.StartsWith("S2") ||
                                    line.StartsWith("S3"))
                                {
                                    // Records are concatenated while the text stays within 950
                                    // characters. Adding the "Z" marker, a 2-digit hex record
                                    // count and the command prefix keeps each command under the
                                    // bootloader's 1 KiB buffer. For example, 19 records of 50
                                    // characters give 950 characters followed by "Z13".
                                    if (lineCount > 0 && sbuffer.Length + line.Length > 950) // fixed buffer size in DAD bootloader is 1KiB
                                    {
                                        IncrementCommandCounter();
                                        this.Driver.Comm.Send(commandCounter.ToString("x4") + "~Download.SRec", sbuffer + "Z" + lineCount.ToString("x2"));
                                        sbuffer = "";
                                        lineCount = 0;
                                    }
                                    sbuffer += line;
                                    lineCount++;
                                    checksum++;

                                    // The reply to the previous SRec command is checked after each
                                    // record. An error reply stops the download at once.
                                    if (this.Driver.m_moduleResponse.Contains("~Download.SRec=!"))
                                    {
                                        m_driver.Main.Device.AuditMessage(AuditLevel.Error, Mivotor.DAD3000.Properties.Resources.failure_to_complete_download);
                                        return;
                                    }
                                }
                            }
                            // Send the last data and complete the download
                            if (lineCount > 0)
                            {
                                IncrementCommandCounter();
                                this.Driver.Comm.Send(commandCounter.ToString("x4") + "~Download.SRec", sbuffer + "Z" + lineCount.ToString("x2"));
                            }

                            if (this.Driver.m_moduleResponse.Contains("~Download.SRec=!"))
                            {
                                m_driver.Main.Device.AuditMessage(AuditLevel.Error, Mivotor.DAD3000.Properties.Resources.failure_to_complete_download);
                                return;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        m_driver.Main.Device.AuditMessage(AuditLevel.Error, Mivotor.DAD3000.Properties.Resources.failure_to_read_hex_file);
                        m_driver.Main.Device.AuditMessage(AuditLevel.Debug, e.ToString());
                        return;
                    }

                    // time to complete
                    this.Driver.m_moduleResponse = null;
                    IncrementCommandCounter();
                    this.Driver.Comm.Send(commandCounter.ToString("x4") + "~Download.Complete", checksum);
                    // Up to 90 s is allowed for the module to confirm completion, because flashing
                    // happens after the last record.
                    timeout = 90;
                    while ((timeout > 0)
                            && ((this.Driver.m_moduleResponse == null)
                                || (!this.Driver.m_moduleResponse.Contains("~Download.Complete=OK"))))
                    {
                        System.Threading.Thread.Sleep(1000);
                        timeout--;
                    }
                    if ((this.Driver.m_moduleResponse == null)
                        || (!this.Driver.m_moduleResponse.Contains("~Download.Complete=OK")))
                    {
                        m_driver.Main.Device.AuditMessage(AuditLevel.Error, Mivotor.DAD3000.Properties.Resources.failure_to_complete_download);
                        return;
                    }

                    this.Driver.Main.Device.AuditMessage(AuditLevel.Normal, Mivotor.DAD3000.Properties.Resources.Firmware_download_complete);
                    this.Disconnect();

                    // wait for it to re-enter harmony
                    System.Threading.Thread.Sleep(1000);
                    // Success is confirmed by a full connect and disconnect once the module
                    // restarts, with up to 60 attempts one second apart.
                    timeout = 60;
                    while (timeout > 0)
                    {
                        System.Threading.Thread.Sleep(1000);
                        try
                        {
                            this.Connect();
                            this.Disconnect();
                            this.Driver.Main.Device.AuditMessage(AuditLevel.Normal, Mivotor.DAD3000.Properties.Resources.Firmware_download_completed);
                            return;
                        }
                        catch (Exception)
                        {
                            // try again, for 60 seconds
                        }
                        timeout--;
                    }
                    this.Driver.Main.Device.AuditMessage(AuditLevel.Error, Mivotor.DAD3000.Properties.Resources.failure_to_complete_download);
                }
                catch (SEHException)
                {
                    // not connected
                    throw;
                }                                                                                 
                catch (Exception)
                {
                    // not connected
                    throw;
                }
            }
            catch (SEHException e)
            {
                this.Driver.Main.Device.AuditMessage(AuditLevel.Warning, e.Message);
                this.Driver.Main.Device.AuditMessage(AuditLevel.Debug, e.StackTrace);
                this.Cleanup(true);
            }
            catch (Exception e)
            {
                this.Driver.Main.Device.AuditMessage(AuditLevel.Warning, e.Message);
                this.Driver.Main.Device.AuditMessage(AuditLevel.Debug, e.StackTrace);
                this.Cleanup(true);
            }
        }
	
		/// <summary>
		/// SendImpl sends text data to the hardware; private to the class.
		/// </summary>
		/// <param name="text">The text data to be sent.</param>
		internal void SendImpl(string text)
		{
			try
			{
				// The event is reset before writing, so a leftover Set from an earlier reply
				// cannot end this wait early.
				if (m_pingPong != null)
					m_pingPong.Reset();

				Trace.WriteLine("(" + DateTime.Now.Ticks.ToString() + ") Send: " + text);

				text = text + "\n";
				ASCIIEncoding encoder = new ASCIIEncoding();
				byte[] dataBytes = encoder.GetBytes(text);

				uint twrote = 0;
				// Each command is ASCII text ended by a newline. A short write throws, and the
				// catch then tears down the whole connection.
				m_comm.Write(dataBytes, (uint)dataBytes.GetLength(0), ref twrote);
				if (twrote != (uint)dataBytes.GetLength(0))
				{
					throw new EndOfStreamException(Mivotor.DAD3000.Properties.Resources.eos_send_couldNotWriteAllBytes);
				}

				if (m_pingPong != null)
				{
					// wait for 20 seconds for result, then just keep going
					if (!m_pingPong.WaitOne(20000, false))
						Trace.WriteLine("Send: pingPong timeout for " + text);
				}
			}
			catch(SEHException)
			{
				Cleanup(true);
				throw;
			}
			catch (Exception)
			{
				Cleanup(true);
				throw;
			}
		}

		/// <summary>
		/// ProcessFrame is the central location that all frames 
		/// processed by PDAReader are forwarded to.
		/// </summary>
		/// <param name="response">Text data received from the hardware.</param>
		internal void ProcessFrame(string response)
		{
			try
			{
				// Frames starting with "@" carry binary-mode data. They bypass the ping-pong
				// matching and are not traced.
				if (response.StartsWith("@"))
				{
                    this.Driver.OnBinaryModeResponse(response, 0);
				}
				else
				{
					Trace.WriteLine("(" + DateTime.Now.Ticks.ToString() + ") Recv: " + response.Trim());

					// ping-pong
					if ((m_lastId != null) &&
						(m_pingPong != null))
					{
						// A reply counts as the pong if it contains the last command ID, ignoring
						// case. Text replies are forwarded only while a send-and-wait exchange is
						// active.
						if (response.ToUpper(CultureInfo.InvariantCulture).Contains(m_lastId.ToUpper(CultureInfo.InvariantCulture)))
                        {
							m_pingPong.Set();
                        }
                        this.Driver.OnTextModeResponse(response);
					}
				}
			}
			catch (NotSupportedException)
			{
				// NotSupportedException is passed on to the reader thread, which stops the thread
				// and cleans up the connection. All other errors are only audited, and reading
				// continues.
				throw;
			}
			catch (SEHException e)
			{
                this.Driver.Main.Device.AuditMessage(AuditLevel.Error, e.Message);
                this.Driver.Main.Device.AuditMessage(AuditLevel.Debug, Mivotor.DAD3000.Properties.Resources.SEHException_ProcessFrame + e.StackTrace);
			}
			catch (Exception e)
			{
                this.Driver.Main.Device.AuditMessage(AuditLevel.Error, e.Message);
                this.Driver.Main.Device.AuditMessage(AuditLevel.Debug, Mivotor.DAD3000.Properties.Resources.Exception_ProcessFrame + e.StackTrace);
			}
		}

        internal static void OpenHexFile(string filename, MScanSRecHexFile srec, out string product, out string version)
        {
            // The file is scanned through all its tags. If a tag appears more than once, the last
            // Product and Version values win, and a missing tag leaves the value as "".
            srec.rewind(filename);
            product = "";
            version = "";
            if (srec.ScanFirstTag())
            {
                string k = string.Empty;
                string v = string.Empty;

                while (srec.ScanNextTag(ref k, ref v))
                {
                    if (k == "Product")
                    {
                        product = v;
                    }
                    if (k == "Version")
                    {
                        version = v;
                    }
                }
            }
        }

		#endregion

		#region Class methods accessible to private classes

		/// <summary>
		/// Pointer to the driver object.
		/// </summary>
		internal Driver Driver
		{
			get { return m_driver; }
		}

		/// <summary>
		/// Instance of the comms class.
		/// </summary>
		internal MUsbTcpComm Comm
		{
			get { return m_comm; }
		}

		#endregion

		#region DAD3000_Comm_Real writer and reader thread objects

		/// <summary>
		/// PDAWriter
		/// The Writer thread; pumps the send queue to the device.
		/// </summary>
		internal class PDAWriter
		{
			/// <summary>
			/// boolean: true to keep looping; set to false to kill the thread.
			/// </summary>
			private bool m_keepgoing;
			/// <summary>
			/// Comm object accessible from within the thread.
			/// </summary>
			private DAD3000_Comm_Real m_comm;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="comm">Comm object accessible by the thread.</param>
			public PDAWriter(DAD3000_Comm_Real comm)
			{
				m_comm = comm;
				m_keepgoing = true;
			}
            
			/// <summary>
			/// Stop: sets the m_keepgoing flag to false.
			/// </summary>
			public void Stop()
			{
				m_keepgoing = false;
			}

            /// <summary>
            /// FrameSendThread sends data to the DAD by calling the driver's
            /// ProcessSendQueue method.
            /// </summary>
			public void FrameSendThread()
			{
				// The loop polls the driver's send queue about every 10 ms. Any exception stops
				// this thread and tears down the connection.
				while (m_keepgoing)
				{
					try
					{                        
						m_comm.Driver.Main.ProcessSendQueue();
						Thread.Sleep(0xa);
					}
					catch (SEHException e)
					{
                        // catch all exceptions to ensure this thread closes in an orderly fashion
						try
						{
                            m_comm.Driver.Main.Device.AuditMessage(AuditLevel.Error, e.Message);
                            m_comm.Driver.Main.Device.AuditMessage(AuditLevel.Debug, Mivotor.DAD3000.Properties.Resources.SEHException_writer_thread + e.StackTrace);
							this.Stop();
							m_comm.Cleanup(true);
						}
						catch (Exception exp)
						{
							try
							{
								// If auditing or cleanup itself fails, the error goes to the
								// Windows event log instead. Failures there are ignored so the
								// thread can still exit.
								if (!EventLog.SourceExists("CmDDKHost"))
									EventLog.CreateEventSource("CmDDKHost", "Application");
								EventLog.WriteEntry("CmDDKHost", exp.Message + "(Send 1)" + exp.StackTrace, EventLogEntryType.Error);
								EventLog.WriteEntry("CmDDKHost", e.Message, EventLogEntryType.Error);
							}
							catch
							{
							}
						}
					}
					catch (Exception e)
					{
                        // catch all exceptions to ensure this thread closes in an orderly fashion
						try
						{
                            m_comm.Driver.Main.Device.AuditMessage(AuditLevel.Error, e.Message);
                            m_comm.Driver.Main.Device.AuditMessage(AuditLevel.Debug, Mivotor.DAD3000.Properties.Resources.Exception_writer_thread + e.StackTrace);
							this.Stop();
							m_comm.Cleanup(true);
						}
						catch (Exception exp)
						{
							try
							{
								if (!EventLog.SourceExists("CmDDKHost"))
									EventLog.CreateEventSource("CmDDKHost", "Application");
								EventLog.WriteEntry("CmDDKHost", exp.Message + "(Send 2)" + exp.StackTrace, EventLogEntryType.Error);
								EventLog.WriteEntry("CmDDKHost", e.Message, EventLogEntryType.Error);
							}
							catch
							{
							}
						}
					}

				}
			}
		}

		/// <summary>
		/// PDAReader
		/// The Reader reads data from the USB connection and assembles incomming
		/// message frames; when a frame is complete the frame is forwarded to the ProcessFrame
		/// method of DAD3000_Comm_Real.
		/// </summary>
		internal class PDAReader
		{
			/// <summary>
			/// boolean: true to keep looping; set to false to kill the thread.
			/// </summary>
			private bool m_keepgoing;
			/// <summary>
			/// DAD_Comm object accessible from within the thread.
			/// </summary>
			private DAD3000_Comm_Real m_comm;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="comm">Comm object accessible by the thread.</param>
			public PDAReader(DAD3000_Comm_Real comm)
			{
				m_comm = comm;
				m_keepgoing = true;
			}

			/// <summary>
			/// Stop: sets the m_keepgoing flag to false.
			/// </summary>
			public void Stop()
			{
				m_keepgoing = false;
			}

			/// <summary>
			/// The FrameReadThread runs continually until stop has been called
            /// on the object.
			/// </summary>
			public void FrameReadThread()
			{
				// The reader runs at the highest priority so that incoming USB data is drained
				// quickly.
				Thread.CurrentThread.Priority = ThreadPriority.Highest;
				// byte buffer
				Byte[] boffer = new Byte[158720];
				byte[] tempbuffer = new Byte[MAX_FRAME_LENGTH];
				int tempind = 0;

				while (m_keepgoing)
				{
					try
					{
						bool keepReading = false;

                        do
                        {
                            keepReading = false;
                            uint uread = 0;

                            // One read takes up to the size of the large buffer in a single call.
                            // Frames are then cut out of it byte by byte.
                            m_comm.Comm.Read(boffer, (uint)boffer.GetLength(0), ref uread);

                            // process all the bytes available
                            if (uread == 0)
                            {
                                // no data available; wait with a timeout
                                if (!m_comm.Comm.IsOpen())
                                {
                                    // comm is closed, so kill this thread
                                    this.m_keepgoing = false;
                                }

                                // After 10 ms with no I/O, the no-response warning and disconnect
                                // checks are run. The 15 s and 60 s values are passed to them as
                                // their thresholds.
                                if (!m_comm.Comm.WaitForIO(10))
                                {
                                    // handle timeouts
                                    try
                                    {
                                        m_comm.Comm.WarnNoResponse(15000);
                                    }
                                    catch (SEHException e)
                                    {
                                        m_comm.Driver.Main.Device.AuditMessage(AuditLevel.Message, e.Message);
                                    }
                                    m_comm.Comm.DisconnectNoResponse(60000);
                                }
                            }

                            for (uint ind = 0; ind < uread; ind++)
                            {
                                // get a byte from local buffer
                                byte curbyte = boffer[ind];
                                
                                // A frame longer than MAX_FRAME_LENGTH wraps around and overwrites
                                // the start of the buffer rather than overflowing it.
                                if (tempind >= DAD3000_Comm_Real.MAX_FRAME_LENGTH)
                                    tempind = 0;
                                tempbuffer[tempind++] = curbyte;
                                
                                // check for lf end of frame
                                if (curbyte == '\n')
                                {
                                    ASCIIEncoding encoder = new ASCIIEncoding();
									// The whole buffer is decoded, including bytes left from
									// longer earlier frames. Cutting at the first '\n' keeps only
									// the current frame, because tempind is reset for each frame.
									string line = encoder.GetString(tempbuffer);
                                    line = line.Remove(line.IndexOf('\n'));
									m_comm.ProcessFrame(line);
									// we have received a frame move on to the next one
									tempind = 0;
									// After a complete frame, another read is done right away
									// without sleeping, since more data is probably waiting.
									keepReading = true;   // continue reading after processing
                                }
                            }
                        } while (keepReading);
						// no data, so yield
						Thread.Sleep(0xa);
					}
					catch (NotSupportedException)
					{
						try
						{
							this.Stop();
							m_comm.Cleanup(true);
						}
						catch (Exception exp)
						{
							try
							{
								if (!EventLog.SourceExists("CmDDKHost"))
									EventLog.CreateEventSource("CmDDKHost", "Application");
								EventLog.WriteEntry("CmDDKHost", exp.Message + "(Read 1)" + exp.StackTrace, EventLogEntryType.Error);
							}
							catch
							{
							}
						}
					}
					catch (SEHException e)
					{
						try
						{
                            System.Runtime.InteropServices.ExternalException f;
                            f = e.InnerException as ExternalException;
                            // When the inner error code is 0xEA, a buffer overrun message is
                            // audited instead of the raw exception.
                            if (f != null && f.ErrorCode == 0xea)
                            {
                                m_comm.Driver.Main.Device.AuditMessage(AuditLevel.Error, Mivotor.DAD3000.Properties.Resources.Err_BufferOverrun);
                            }
                            else
                            {
                                m_comm.Driver.Main.Device.AuditMessage(AuditLevel.Error, e.Message);
                                m_comm.Driver.Main.Device.AuditMessage(AuditLevel.Debug, Mivotor.DAD3000.Properties.Resources.SEHException_reader_thread + e.StackTrace);
                            }
							this.Stop();
							m_comm.Cleanup(true);
						}
						catch (Exception exp)
						{
							try
							{
								if (!EventLog.SourceExists("CmDDKHost"))
									EventLog.CreateEventSource("CmDDKHost", "Application");
								EventLog.WriteEntry("CmDDKHost", exp.Message + "(Read 2)" + exp.StackTrace, EventLogEntryType.Error);
								EventLog.WriteEntry("CmDDKHost", e.Message, EventLogEntryType.Error);
							}
							catch
							{
							}
						}
					}
					catch (Exception e)
					{
						// catch all exceptions to ensure this thread closes in an orderly fashion
						try
						{
                            m_comm.Driver.Main.Device.AuditMessage(AuditLevel.Error, e.Message);
                            m_comm.Driver.Main.Device.AuditMessage(AuditLevel.Debug, Mivotor.DAD3000.Properties.Resources.Exception_reader_thread + e.StackTrace);
							this.Stop();
							m_comm.Cleanup(true);
						}
						catch (Exception exp)
						{
							try
							{
								if (!EventLog.SourceExists("CmDDKHost"))
									EventLog.CreateEventSource("CmDDKHost", "Application");
								EventLog.WriteEntry("CmDDKHost", exp.Message + "(Read 3)" + exp.StackTrace, EventLogEntryType.Error);
								EventLog.WriteEntry("CmDDKHost", e.Message, EventLogEntryType.Error);
							}
							catch
							{
							}
						}
					}
				}
			}
		}
		#endregion
	}
}
