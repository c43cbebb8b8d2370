/*
 * Talks to a pump device over a USB or TCP/IP link. A reader thread cuts incoming bytes into
 * newline-ended frames and hands each one to ProcessFrame, while a writer thread keeps asking the
 * driver callbacks to drain their send queue. Each outgoing command goes through Send and
 * SendImpl, which block until the device echoes the command's index prefix. Busy echoes are parked
 * in a pending table and later matched against responses whose first four hex characters form the
 * key. Status events starting with '~' record whether the link reached the firmware or the
 * bootloader. PerformDownload uses these pieces to switch the device into the bootloader, stream
 * an S-record file in batches and reconnect to the firmware, polling shared fields once per
 * second.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Mivotor.Torrerix.Symbols;
using Brimerel.Vanquish.Utils;
using Brimerel.Vanquish.Utils.PropertyHandling;
using Mivotor.Torrerix.CmUsbTcpCommImp;

namespace Brimerel.Vanquish.Communication
{
    /// <summary>
    /// Connect must run before Send, Disconnect or Cleanup, because it creates the link object, the
    /// reader and writer threads and the ping-pong event those methods use. Fields written on the
    /// reader thread in ProcessFrame, such as the connection kind, the switch target and the
    /// download status, are polled by the waiting methods below without locks.
    /// </summary>
    public class Vanquish_Comm_Real : IVanquish_Communication
    {
        #region frame reader and writer

        /// <summary>
        /// Reads the link on its own thread and cuts the byte stream into frames. The loop ends
        /// when Stop clears the flag, and every caught exception calls Stop and then Cleanup(true).
        /// </summary>
        internal class VanquishReader
        {
            /// <summary>
            /// Cleared by Stop, which Cleanup may call from other threads; it is checked before
            /// every outer pass and after every inner pass.
            /// </summary>
            private bool m_keepgoing;
            private Vanquish_Comm_Real m_comm;
            public VanquishReader(Vanquish_Comm_Real comm)
            {
                m_comm = comm;
                m_keepgoing = true;
            }
            public void Stop()
            {
                m_keepgoing = false;
            }

            /// <summary>
            /// Each pass reads into the whole buffer, forwards the raw bytes to the pump view,
            /// appends them to the frame being built and calls ProcessFrame for every '\n'. A frame
            /// can span several reads, because frameIdx survives from one read to the next.
            /// </summary>
            public void FrameReadThread()
            {
                Thread.CurrentThread.Priority = ThreadPriority.Highest;

                // byte array to hold incoming bytes
                byte[] readBuffer = new byte[1024 * 155];
                // byte array to hold data frame that we have read. assumption: will never read more than 16184 bytes (size of the bootloader page) in one read!
                byte[] readFrame = new byte[MAX_FRAME_LENGTH];

                // index into our byte array
                int frameIdx = 0;
                DateTime lastRead = DateTime.Now;
                while (m_keepgoing)
                {
                    try
                    {
                        // while we're still getting bytes, process them
                        bool bytesWereAvailable;
                        do
                        {
                            bytesWereAvailable = false;
                            uint gotBytes = 0;

                            // The time between two read calls includes all frame processing done
                            // in the previous pass, so a slow ProcessFrame or driver callback
                            // shows up here as a warning above 1000 ms.
                            TimeSpan sincetheLastRead = DateTime.Now - lastRead;
                            if (sincetheLastRead.TotalMilliseconds > 1000)
                            {
                                m_comm.Driver.DumpWithTime("Warn: More than " + sincetheLastRead.TotalMilliseconds.ToString() + @" ms between two read calls!" + "\n");
                            }
                            lastRead = DateTime.Now;

                            // Only the first gotBytes bytes of readBuffer are looked at below;
                            // anything after them is left over from earlier reads.
                            m_comm.Comm.Read(readBuffer, (uint)readBuffer.GetLength(0), ref gotBytes);
                            if (gotBytes > 0)
                            {
                                m_comm.Driver.DumpWithTime("Read: <" + gotBytes.ToString() + ">");
                            }
                            else if (!m_comm.Comm.WaitForIO(10))
                            {   //when the read timed out: start with time tracking
                                // Reached when no bytes came and no I/O was signalled within 10
                                // ms. Two no-response limits are then handed to the link: 90000 ms
                                // for the warning and 1800000 ms for the disconnect.
                                try
                                {
                                    m_comm.Comm.WarnNoResponse(90000 /* 1.5 Min */);
                                }
                                catch (SEHException Exc1)   //be robust, during the comm thread might get killed
                                {
                                    m_comm.Driver.AuditMessage(AuditLevel.Warning, Exc1.Message);
                                }

                                //on init time tracking while waiting for response should be as well enough for power off failures 
                                m_comm.Comm.DisconnectNoResponse(1800000 /* 30 Min */);
                            }

                            // Forward received data to Pump View / GUI
                            if (m_comm != null && m_comm.PumpViewInterface != null)
                            {
                                // The pump view gets the whole buffer together with the count,
                                // even when the count is 0.
                                m_comm.PumpViewInterface.Send(readBuffer, gotBytes);
                            }

                            for (uint idx = 0; idx < gotBytes; idx++)
                            {
                                // Guards against a line that never ends. After 16184 bytes without
                                // '\n', the partial frame is dropped and the rest of this read is
                                // skipped, so the next read starts a new frame in the middle of
                                // the stream.
                                if (frameIdx >= MAX_FRAME_LENGTH)
                                {
                                    m_comm.Driver.AuditMessage(AuditLevel.ErrorInternal_NoHardwareModification, "Spurious package, frame length exceeded, skipped");
                                    frameIdx = 0;
                                    break;
                                }

                                byte b = readBuffer[idx];
                                readFrame[frameIdx++] = b;
                                // The length passed on includes the '\n': for "0012OK\n", frameIdx
                                // is 7 when ProcessFrame is called.
                                if (b == '\n')
                                {
                                    // The COM-bridge comm-layer sends a Dumb Terminal mode prompt '>' after every processed command. This has been removed in the Firmware code. 
                                    m_comm.ProcessFrame(readFrame, frameIdx);
                                    frameIdx = 0;
                                    // A pass that completes no frame ends the inner loop. The
                                    // outer loop then enters a new try block and reads again.
                                    bytesWereAvailable = true;
                                }
                            }
                        }
                        while (m_keepgoing && bytesWereAvailable);
                    }
                    catch (NotSupportedException)
                    {
                        // ProcessFrame rethrows NotSupportedException, and it ends the thread
                        // here. The loop flag is cleared, and Cleanup(true) closes the link and
                        // raises the driver's no-more-data and force-disconnect triggers.
                        Stop();
                        m_comm.Cleanup(true);
                    }
                    catch (SEHException exc)
                    {
                        // Other exceptions are audited with their message and stack trace before
                        // the same shutdown; the loop exits because Stop cleared the flag.
                        m_comm.Driver.AuditMessage(AuditLevel.Fatal, exc.Message);
                        m_comm.Driver.AuditMessage(AuditLevel.ErrorInternal_NoHardwareModification, Properties.Resources.SEHException_reader_thread + exc.StackTrace);
                        Stop();
                        m_comm.Cleanup(true);
                    }
                    catch (Exception exc)
                    {
                        m_comm.Driver.AuditMessage(AuditLevel.Fatal, exc.Message);
                        m_comm.Driver.AuditMessage(AuditLevel.ErrorInternal_NoHardwareModification, Properties.Resources.Exception_reader_thread + exc.StackTrace);
                        Stop();
                        m_comm.Cleanup(true);
                    }
                }
            }
        }

        /// <summary>
        /// Only used in Data Transfer Mode
        /// </summary>
        internal class VanquishWriter
        {
            private bool m_keepgoing;
            private Vanquish_Comm_Real m_comm;
            public VanquishWriter(Vanquish_Comm_Real comm)
            {
                m_comm = comm;
                m_keepgoing = true;
            }
            public void Stop()
            {
                m_keepgoing = false;
            }

            /// <summary>
            /// Only used in Data Transfer Mode
            /// </summary>
            public void FrameSendThread()
            {
                // Runs until Stop. Each pass asks the driver to process its send queue and then
                // sleeps 10 ms, so the queue is polled at most about a hundred times a second. Any
                // exception is audited, stops the loop and calls Cleanup(true).
                while (m_keepgoing)
                {
                    try
                    {
                        m_comm.Driver.TriggerProcessSendQueue();

                        // convenient little snooze
                        Thread.Sleep(10);
                    }
                    catch (SEHException exc)
                    {
                        m_comm.Driver.AuditMessage(AuditLevel.Fatal, exc.Message);
                        m_comm.Driver.AuditMessage(AuditLevel.ErrorInternal_NoHardwareModification, Properties.Resources.SEHException_writer_thread + exc.StackTrace);
                        Stop();
                        m_comm.Cleanup(true);
                    }
                    catch (Exception exc)
                    {
                        m_comm.Driver.AuditMessage(AuditLevel.Fatal, exc.Message);
                        m_comm.Driver.AuditMessage(AuditLevel.ErrorInternal_NoHardwareModification, Properties.Resources.Exception_writer_thread + exc.StackTrace);
                        Stop();
                        m_comm.Cleanup(true);
                    }
                }
            }
        }

        #endregion

        #region internals

        /// <summary>
        /// Port handed to PumpViewPlugin in Attach.
        /// </summary>
        private readonly int m_PumpViewPort;
        /// <summary>
        /// Chooses how SendImpl and ProcessFrame turn text into bytes and back: UTF-8 for Utf8,
        /// otherwise one byte per character.
        /// </summary>
        private readonly CommunicationEncoding m_Encoding;
        /// <summary>
        /// Set by ProcessFrame from '~' status events and reset to Unknown by Connect and
        /// Disconnect; WaitForConnectedWith and PerformDownload poll it.
        /// </summary>
        private ConnectedWith m_connectedWith;
        /// <summary>
        /// Set to FirmwareDownloadPending when a download begins. It goes back to CanSendCommands
        /// on a firmware status event, or when a download is refused because commands are still
        /// pending.
        /// </summary>
        private EFirmwareDownloadStatus m_fwDownloadStatus;
        /// <summary>
        /// Target reported by a Busy echo containing "Bootloader=." or "Firmware=."; SwitchTo
        /// resets it to Unknown and then polls it.
        /// </summary>
        private ConnectedWith m_switchedTo;
        /// <summary>
        /// Progress of the Download.Complete step. OnSendDownloadComplete writes it;
        /// WaitForDownloadComplete and the final report in PerformDownload read it.
        /// </summary>
        private DownloadCompleteStatus m_downloadCompleteStatus;

        private PumpViewPlugin m_pumpViewSocket;

        /// <summary>
        /// True only during the reconnect loop after a download. While it is set, a failing Connect
        /// cleans up without signalling the driver, and WaitForConnectedWith skips its timeout
        /// audit.
        /// </summary>
        private bool m_bInFWDownloadReconnectState;

        /// <summary>
        /// Set by SendSRecCallback when an S-record batch is not answered Ok; DownloadSRecords
        /// stops reading the file once it is set.
        /// </summary>
        private bool m_downloadError;

        private IVanquish_DriverCallbacks m_driver;

        private VanquishReader m_reader;
        private Thread m_readerThread;
        private VanquishWriter m_writer;
        private Thread m_writerThread;
        private MUsbTcpComm m_comm;
        /// <summary>
        /// Command whose echo is awaited. ProcessFrame matches incoming text against its index
        /// prefix and clears it on a Busy or Ok echo.
        /// </summary>
        private VanquishCommPackage m_lastCmd;
        /// <summary>
        /// Reset before each write and set on the reader thread when the echo arrives, so SendImpl
        /// can wait up to 5000 ms for it. Disconnect sets it once more before dropping it.
        /// </summary>
        private AutoResetEvent m_pingPong;
        /// <summary>
        /// Size of the frame assembly buffer; a line longer than this without a '\n' is thrown
        /// away.
        /// </summary>
        private const int MAX_FRAME_LENGTH = 16184;

        /// <summary>
        /// Commands answered Busy, keyed by the command object's hash code. A later response whose
        /// first four characters, read as hexadecimal, equal that key completes the entry and
        /// removes it.
        /// </summary>
        private Hashtable m_PendingCommands;

        internal IVanquish_DriverCallbacks Driver { get { return m_driver; } }

        internal MUsbTcpComm Comm { get { return m_comm; } }

        #endregion

        #region constructors/destructors

        /// <summary>
        /// Without an encoding argument, text is sent and read one byte per character.
        /// </summary>
        public Vanquish_Comm_Real(int pumpViewPort)
        {
            m_PumpViewPort = pumpViewPort;
            m_Encoding = CommunicationEncoding.None;
            m_bInFWDownloadReconnectState = false;
        }
        public Vanquish_Comm_Real(int pumpViewPort, CommunicationEncoding encoding)
        {
            m_PumpViewPort = pumpViewPort;
            m_Encoding = encoding;
            m_bInFWDownloadReconnectState = false;
        }

        #endregion

        #region IVanquishCommunication Members

        /// <summary>
        /// Stores the callbacks that every other method uses. When the driver asks for a pump view,
        /// a plugin is created on the configured port and its connect, disconnect and command
        /// events are wired to the handlers below; the plugin's own connection is opened later, in
        /// Connect.
        /// </summary>
        public void Attach(IVanquish_DriverCallbacks drv)
        {
            m_driver = drv;

            // if configured, also try to open a socket for process view to connect
            if (drv.ActivatePumpView)
            {
                m_pumpViewSocket = new PumpViewPlugin(m_PumpViewPort);
                if (m_pumpViewSocket != null)
                {
                    m_pumpViewSocket.PumpViewInstanceConnected += new PumpViewConnectStatusChange(m_pumpViewSocket_PumpViewInstanceConnected);
                    m_pumpViewSocket.PumpViewInstanceDisonnected += new PumpViewConnectStatusChange(m_pumpViewSocket_PumpViewInstanceDisonnected);
                    m_pumpViewSocket.PumpViewGotCommand += new GotPumpViewCommand(m_pumpViewSocket_PumpViewGotCommand);
                }
            }
        }

        /// <summary>
        /// Closes the pump view connection, if there is one, and drops the plugin, so a later
        /// Connect opens none.
        /// </summary>
        public void Detach()
        {
            if (m_pumpViewSocket != null)
            {
                m_pumpViewSocket.disconnect();
            }
            m_pumpViewSocket = null;
        }

        /// <summary>
        /// Resets per-connection state, fills in the device id, creates the link and both worker
        /// threads, opens the link and only then starts the threads. The TCP address, name and port
        /// are used when the driver also implements IVanquish_DriverCallbacksTcpIp. Otherwise the
        /// device ID and USB address are set, and SelectNormCfg is called after opening. On any
        /// failure the partial state is cleaned up and the exception is rethrown.
        /// </summary>
        public void Connect()
        {
            try
            {
                m_connectedWith = ConnectedWith.Unknown;
                // Each connection gets a fresh pending table and ping-pong event and no awaited
                // command, so nothing from an earlier connection is matched against new responses.
                m_PendingCommands = new Hashtable();
                m_lastCmd = null;
                m_pingPong = new AutoResetEvent(false);

                MUsbTcpDeviceId Source = new MUsbTcpDeviceId();
                IVanquish_DriverCallbacksTcpIp driver2 = m_driver as IVanquish_DriverCallbacksTcpIp;
                if (driver2 != null)
                {
                    Source.SetAddress(driver2.IPAddress);
                    Source.SetFriendlyName(driver2.FriendlyName);
                    Source.SetPort(driver2.Port);
                }
                else
                {
                    Source.SetProduct(Driver.DeviceID);
                    Source.SetAddress2(Driver.USBAddress);
                }

                m_comm = new MUsbTcpComm();

                m_reader = new VanquishReader(this);
                m_readerThread = new Thread(new ThreadStart(m_reader.FrameReadThread));
                m_readerThread.Name = "Vanquish.Driver.Vanquish_Comm_Real.ReaderThread";

                m_writer = new VanquishWriter(this);
                m_writerThread = new Thread(new ThreadStart(m_writer.FrameSendThread));
                m_writerThread.Name = "Vanquish.Driver.Vanquish_Comm_Real.WriterThread";
                m_comm.Open(Source);
                if (driver2 == null)
                {
                    m_comm.SelectNormCfg();
                }

                m_readerThread.Start();
                m_writerThread.Start();

                // Open process view connection
                if (m_pumpViewSocket != null)
                {
                    m_pumpViewSocket.connect();
                }
            }
            catch (SEHException)
            {
                // During the reconnect loop after a download the driver is not signalled, because
                // that loop handles the failure and retries.
                Cleanup(!m_bInFWDownloadReconnectState);
                throw;
            }
            catch (Exception)
            {
                Cleanup(!m_bInFWDownloadReconnectState);
                throw;
            }
        }

        /// <summary>
        /// Shuts down in a fixed order: pump view, writer thread, leftover pending commands, reader
        /// thread. Cleanup(false) in the finally block closes the link in every case. Each thread
        /// gets 10 s to finish after its flag is cleared; if it is still running, it is aborted and
        /// given another 10 s, and the result is only logged.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                if (m_pumpViewSocket != null)
                {
                    m_pumpViewSocket.disconnect();
                }

                m_connectedWith = ConnectedWith.Unknown;

                Driver.DumpWithTime("stopping writer thread");
                m_writer.Stop();
                if (m_pingPong != null)
                {
                    // Setting the event before dropping it releases a SendImpl that is still
                    // waiting for an echo, so it does not wait out its full 5000 ms.
                    m_pingPong.Set();
                    m_pingPong = null;
                }

                /* From MSDN:
                 * The thread is not guaranteed to terminate immediately, or to perform any cleanup 
                 * blocks (try ... finally). Technically, the thread is signaled to abort, which its 
                 * code should observe and exit eventually. 
                [...]
                 * Also note that if the Abort command ends up not killing the thread, 
                 * you have no built-in way to kill it. 
                 */
                if (m_writerThread.IsAlive &&
                    !m_writerThread.Join(10 * 1000))
                {
                    Driver.DumpWithTime("killing writer thread");
                    m_writerThread.Abort();
                    if (m_writerThread.IsAlive &&
                        !m_writerThread.Join(10 * 1000))
                    {
                        Driver.DumpWithTime("write thread didn't stop");
                    }
                    else
                    {
                        Driver.DumpWithTime("write thread stopped after killing");
                    }
                }
                else
                {
                    Driver.DumpWithTime("write thread stopped");
                }
                // Commands still marked Busy can no longer get their response on this connection,
                // so each one is audited and the table is emptied.
                if (m_PendingCommands != null
                    && m_PendingCommands.Count > 0)
                {
                    Driver.AuditMessage(AuditLevel.ErrorInternal_NoHardwareModification, Properties.Resources.PendingCommands_never_finished);
                    foreach (object key in m_PendingCommands.Keys)
                    {
                        VanquishCommPackage pendingPackage = m_PendingCommands[key] as VanquishCommPackage;
                        if (pendingPackage != null)
                        {
                            Driver.AuditMessage(AuditLevel.ErrorInternal_NoHardwareModification, "Still busy: " + pendingPackage.SendString);
                        }
                    }
                    m_PendingCommands.Clear();
                }

                // The reader is stopped only after the writer, so frames that arrive while the
                // writer shuts down are still processed.
                Driver.DumpWithTime("stopping reader thread");
                m_reader.Stop();
                if (m_readerThread.IsAlive && !m_readerThread.Join(10 * 1000))
                {
                    Driver.DumpWithTime("killing reader thread");
                    m_readerThread.Abort();
                    if (m_readerThread.IsAlive &&
                 !m_readerThread.Join(10 * 1000))
                    {
                        Driver.DumpWithTime("reader thread didn't stop");
                    }
                    else
                    {
                        Driver.DumpWithTime("reader thread stopped after killing");
                    }
                }
                else
                {
                    Driver.DumpWithTime("reader thread stopped");
                }
            }
            catch (SEHException)
            {
                // On failure Cleanup(true) signals the driver before the exception propagates; the
                // finally block then runs Cleanup(false) as well.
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
                Cleanup(false);
            }
        }

        public EFirmwareDownloadStatus EFirmwareDownloadStatus
        {
            get { return m_fwDownloadStatus; }
        }

        public ConnectedWith ConnectedWithInstance
        {
            get { return m_connectedWith; }
        }
        #endregion

        #region internal subroutines

        /// <summary>
        /// Stops both worker loops, closes the link and drops the ping-pong event and the awaited
        /// command. With signalToDDK set, the driver's no-more-data and force-disconnect triggers
        /// are raised too. It is called from the reader and writer threads themselves as well as
        /// from Connect, Disconnect, SendImpl and PerformDownload.
        /// </summary>
        internal void Cleanup(bool signalToDDK)
        {
            m_writer.Stop();
            m_reader.Stop();
            m_comm.Close();

            m_pingPong = null;
            m_lastCmd = null;

            if (signalToDDK)
            {
                Driver.TriggerNoMoreData();
                Driver.TriggerForceDisconnect();
            }
        }

        internal PumpViewPlugin PumpViewInterface { get { return m_pumpViewSocket; } }

        private void m_pumpViewSocket_PumpViewInstanceConnected()
        {
            m_driver.AuditMessage(AuditLevel.Warning, Properties.Resources.PumpViewConnected);
        }

        /// <summary>
        /// A closed pump view is passed to the driver as the command "PumpView=0" before the
        /// warning is audited.
        /// </summary>
        private void m_pumpViewSocket_PumpViewInstanceDisonnected()
        {
            m_driver.PumpViewCommand("PumpView=0");
            m_driver.AuditMessage(AuditLevel.Warning, Properties.Resources.PumpViewDisonnected);
        }

        /// <summary>
        /// Text received from the pump view is handed to the driver unchanged and then audited.
        /// </summary>
        private void m_pumpViewSocket_PumpViewGotCommand(string cmdStr)
        {
            m_driver.PumpViewCommand(cmdStr);
            m_driver.AuditMessage(AuditLevel.Warning, String.Format(Properties.Resources.PumpViewGotCommand, cmdStr));
        }

        /// <summary>
        /// Records the command as the one whose echo ProcessFrame waits for, then writes it. The
        /// call blocks until the echo arrives or SendImpl throws, and SendImpl has already cleaned
        /// up the connection when it throws.
        /// </summary>
        public void Send(VanquishCommPackage cmd)
        {
            m_lastCmd = cmd;
            SendImpl(cmd.SendString);
        }

        /// <summary>
        /// Should be called from thread other than the engine thread! otherwise timeout looops do not work
        /// </summary>
        /// <param name="filename"></param>
        public void PerformDownload(string filename)
        {
            // Runs the whole download in order: check the file's device type, wait for pending
            // commands, connect if needed, and switch from firmware to bootloader. It then sends
            // Download.Start, the S-record batches and Download.Complete, and finally switches
            // back and reconnects to the firmware. Every wait sleeps and polls fields that the
            // reader thread sets, and results are only audited.
            m_bInFWDownloadReconnectState = false;

            if (String.IsNullOrEmpty(filename))
            {  // What's default file?
                // Relative names resolve against the executing assembly's directory; Path.Combine
                // returns a rooted name unchanged.
                filename = "VqPump.hex";
            }

            string sFileMotorolaSRec = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                                             filename);

            // Stays NotSendYet unless the batches are all sent. The final report treats anything
            // other than GotOk as an incomplete download.
            m_downloadCompleteStatus = DownloadCompleteStatus.NotSendYet;
            try
            {
                using (MScanSRecHexFile mHexFile = new MScanSRecHexFile())
                {
                    string strFileDevicedType;
                    string strFileDevicedVersion;
                    m_driver.OpenHexFile(sFileMotorolaSRec, mHexFile, out strFileDevicedType, out strFileDevicedVersion);
                    string strDevice = m_driver.DeviceID;
                    // The device type read from the file must equal the driver's DeviceID;
                    // otherwise the download stops before anything is sent.
                    if (strFileDevicedType != strDevice)
                    {
                        string msg = String.Format(Properties.Resources.Firmware_download_Error_WrongDeviceType_F, strDevice, strFileDevicedType);
                        Driver.AuditMessage(AuditLevel.Error, msg);

                        return;
                    }

                    Driver.AuditMessage(AuditLevel.Info, Properties.Resources.Prepare_Firmware_Download);

                    /*Set Queue blocked statge
                     Wait 5 seconds for command queue to empty
                     */
                    m_fwDownloadStatus = EFirmwareDownloadStatus.FirmwareDownloadPending;
                    int i;
                    // Gives Busy commands up to five one-second sleeps to finish. The loop ends
                    // early once the table is empty or missing.
                    for (i = 5; m_PendingCommands != null && m_PendingCommands.Count > 0 && i > 0; --i)
                    {
                        Thread.Sleep(1000);
                    }
                    if (m_PendingCommands != null
                        && m_PendingCommands.Count > 0)
                    {
                        // don't download if there are commands hanging around!
                        if (m_comm != null && m_comm.IsOpen()
                            && ConnectedWithInstance == ConnectedWith.Firmware)
                        {
                            // While the firmware is connected, leftover commands block the
                            // download. They are audited, and the status returns to
                            // CanSendCommands.
                            Driver.AuditMessage(AuditLevel.Error, Properties.Resources.Firmware_download_WaitingDriverIdle_Timeout);
                            foreach (object key in m_PendingCommands.Keys)
                            {
                                VanquishCommPackage pendingPackage = m_PendingCommands[key] as VanquishCommPackage;
                                if (pendingPackage != null)
                                {
                                    Driver.AuditMessage(AuditLevel.ErrorInternal_NoHardwareModification, "Still busy: " + pendingPackage.SendString);
                                }
                            }
                            m_fwDownloadStatus = EFirmwareDownloadStatus.CanSendCommands;
                            return;
                        }
                        else
                        {
                            // With the link closed or not on firmware, the leftover commands can
                            // no longer be answered and are dropped.
                            m_PendingCommands.Clear();
                        }
                    }

                    try
                    {
                        if (m_comm == null ||
                            !m_comm.IsOpen())
                        {
                            /*Reconnect to device */
                            Connect();

                            // After a reconnect the device must report firmware or bootloader. The
                            // first call waits up to 5 s for any status. If it saw the bootloader,
                            // it returns false and the second call returns true at once; if
                            // nothing arrived, the second call waits another 5 s.
                            if (WaitForConnectedWith(ConnectedWith.Firmware, 5) == false
                                && WaitForConnectedWith(ConnectedWith.Bootloader, 5) == false)
                            {
                                return;
                            }
                        }

                        // From firmware, the device is told to switch, the link is dropped, and
                        // after a 10 s pause a new connection must report the bootloader within 5
                        // s.
                        if (m_connectedWith == ConnectedWith.Firmware)
                        {
                            /*In FW -- > send reset to bootlaoder and reconect */
                            if (SwitchTo(ConnectedWith.Bootloader) == false)
                            {
                                Driver.AuditMessage(AuditLevel.Error, Properties.Resources.Firmware_download_ErrorSwitchBootloader_Timeout);
                                return;
                            }

                            Disconnect();

                            // DANGER: LABJACK doesn't seem to close this socket
                            // but losing the CDU/TCP/IP connection for
                            // a couple of seconds is helpful

                            /*  Needed when run from application directly after
                             *  switching from the firmware to the bootloader
                             *  on a standalone module. Otherwise the connection
                             *  to the bootloader may not work (Crypto Exit Code 65), because:
                             *
                             * I suspect this is caused by one subtle delay in the
                             * state machine or task queue of the Pump MMI and the
                             * system needing those 5 s between detecting the "bootloader"
                             * instance in step 2 and talking to it in step 4
                             *
                             * But since it seems harmless for hypervisor based instances...
                             */
                            Thread.Sleep(10000);

                            /*Reconnect to bootloader */
                            Connect();
                            if (WaitForConnectedWith(ConnectedWith.Bootloader, 5) == false)
                            {
                                Driver.AuditMessage(AuditLevel.Error, Properties.Resources.Firmware_download_ErrorSwitchBootloader_Timeout);
                                return;
                            }
                        }

                        // Download.Start is sent first. Like every command, its echo must arrive
                        // within SendImpl's 5000 ms; otherwise the exception is swallowed below
                        // and only the final report is audited.
                        Driver.AuditMessage(AuditLevel.Info, Properties.Resources.Starting_firmware_download);
                        Driver.AuditMessage(AuditLevel.Info, Properties.Resources.Firmware_Transfer_Start);
                        int nOfSRecords = 0;

                        /*Send Command Download.Start to device */
                        Send(new VanquishCommPackage("Download.Start"));

                        // Send all SRecord File lines to device;
                        if (DownloadSRecords(
                            sFileMotorolaSRec,
                            out nOfSRecords))
                        {
                            // Download.Complete carries the number of data records sent. Its
                            // callback sets the status to GotBusy, GotOk or GotError, and the wait
                            // below allows 10 s for Busy and then 120 s for Ok.
                            m_downloadCompleteStatus = DownloadCompleteStatus.Sent;

                            /*Send Download.Complete command to device */
                            Send(new VanquishCommPackage("Download.Complete", nOfSRecords, new VanquishCommandCallback(OnSendDownloadComplete)));
                            //now wait until we get the 
                            if (WaitForDownloadComplete(10, 120))
                            {
                                Driver.AuditMessage(AuditLevel.Info, Properties.Resources.Firmware_download_complete);
                            }
                            else
                            {
                                Driver.AuditMessage(AuditLevel.Error, Properties.Resources.Firmware_download_ErrorWaitDownloadComplete);
                            }
                        }

                        /*Switch back to firmware on device */
                        if (m_connectedWith == ConnectedWith.Bootloader)
                        {
                            // The device is sent back to firmware whenever the link is on the
                            // bootloader, even when the transfer failed.
                            if (SwitchTo(ConnectedWith.Firmware) == false
                              )
                            {
                                Driver.AuditMessage(AuditLevel.Error, Properties.Resources.Firmware_download_ErrorSwitchFirmware_Timeout);
                                return;
                            }
                            Driver.AuditMessage(AuditLevel.Info, Properties.Resources.Firmware_download_WaitingRebootFirmware);

                            Disconnect();

                            // DANGER: LABJACK doesn't seem to close this socket
                            // but losing the CDU/TCP/IP connection for
                            // a couple of seconds is helpful
                            /* since the device now is in the bootlaode mode */


                            /*     "To allow the hypervisor to startup "normally" after the firmware download
                             *      the firmware download tool needs to wait about 30 seconds after the device got
                             *      a reset command ("FW>" string returned as a response on the reset) from the PC
                             *      and let it connect to the Ethernet again when the firmware download tool starts to
                             *      try the reconnect the second time (e.g. 30 + 5 seconds after the download finished)."
                             *
                             * This delay is needed when run from application directly after
                             * switching from the firmware to the bootloader
                             * on a standalone module. Otherwise the connection
                             *to the bootloader may not work (Crypto Exit Code 65), because:
                             *
                             * I suspect this is caused by one subtle delay in the
                             * state machine or task queue of the Pump MMI and the
                             * system needing those 5 s between detecting the "bootloader"
                             * instance in step 2 and talking to it in step 4
                             *
                             * But since it seems harmless for hypervisor based instances...
                            */
                            Thread.Sleep(15000);

                            // From here on, a failing Connect does not signal the driver and
                            // connection timeouts are not audited. The loop makes up to 5 tries,
                            // each after a 5 s pause and with up to 5 s of status wait, so the
                            // firmware has up to about 15 + 5 × 10 = 65 s to come back.
                            m_bInFWDownloadReconnectState = true;
                            int reconnectTries = 5;
                            while (reconnectTries > 0 && m_connectedWith != ConnectedWith.Firmware)
                            {
                                /*  "Usually the TCP/IP socket is left open by the firmware or the device reboot
                                 *  causes an USB-connection problem and that is why the second retry should work.
                                 *  The problem is with pump instances that are commanded to go to the "firmware
                                 *  prompt mode", because in this mode (not the hypervisor) handles the Ethernet
                                 *  communication (e.g. not the "driver firmware download setting" or "usb firmware
                                 *  download") and the firmware cannot know anything about the reset time-outs."
                                 *
                                 *   i.e. it's possible this won't work, because we don't know if a driver is busy...
                                */
                                Thread.Sleep(5000);
                                // A failing Connect is followed by a best-effort Disconnect whose
                                // own errors are ignored; the status wait below still runs and
                                // counts the try as failed.
                                try
                                {
                                    /*Reconnect to Firmware */
                                    Connect();
                                }
                                catch
                                {
                                    try
                                    {
                                        Disconnect();
                                    }
                                    catch
                                    {
                                    }
                                }

                                // A failed try closes any open link before the next one and clears
                                // the reconnect flag, so later Connect failures signal the driver
                                // again. After the last try the flag stays set until the reset
                                // after the loop.
                                if (WaitForConnectedWith(ConnectedWith.Firmware, 5) == false)
                                {
                                    reconnectTries--;

                                    if (reconnectTries >= 1)
                                    {
                                        if (m_comm != null && m_comm.IsOpen())
                                        {
                                            try
                                            {
                                                Disconnect();
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        m_bInFWDownloadReconnectState = false;
                                    }

                                    Driver.AuditMessage(AuditLevel.Warning, Properties.Resources.Firmware_download_ErrorRestartFirmware);
                                }
                            }
                        }
                    }
                    catch (SEHException)
                    {
                    }
                    catch (Exception)
                    {
                    }

                    // Success needs three things: a firmware connection, an Ok answer to
                    // Download.Complete, and CanSendCommands, which ProcessFrame sets on
                    // "~StatusEnd" or "~Firmware=OK". When only the reconnect failed, the message
                    // names the restart timeout instead.
                    m_bInFWDownloadReconnectState = false;
                    if (m_connectedWith == ConnectedWith.Firmware
                        && m_downloadCompleteStatus == DownloadCompleteStatus.GotOk
                        && m_fwDownloadStatus == EFirmwareDownloadStatus.CanSendCommands
                        )
                    {
                        Driver.AuditMessage(AuditLevel.Info, Properties.Resources.Firmware_download_completed);
                    }
                    else
                    {
                        if (m_downloadCompleteStatus == DownloadCompleteStatus.GotOk)
                        {
                            Driver.AuditMessage(AuditLevel.Error, Properties.Resources.Firmware_download_ErrorRestartFirmware_Timeout);
                        }
                        else
                        {
                            Driver.AuditMessage(AuditLevel.Error, Properties.Resources.Firmware_download_completeWithErrors);
                        }
                    }
                }
            }
            catch (SEHException exc)
            {
                // Failures outside the transfer phase, such as opening the hex file, are audited
                // and end with Cleanup(true).
                Driver.AuditMessage(AuditLevel.Error, exc.Message);
                Driver.AuditMessage(AuditLevel.ErrorInternal_NoHardwareModification, exc.StackTrace);

                Cleanup(true);
            }
            catch (Exception exc)
            {
                Driver.AuditMessage(AuditLevel.Error, exc.Message);
                Driver.AuditMessage(AuditLevel.ErrorInternal_NoHardwareModification, exc.StackTrace);

                Cleanup(true);
            }

        }

        /*Implements Command Download.SRec: the S-record lines of the file are sent in batches,
        * each batch followed by "Z" and the hex count of its records
        */
        internal bool DownloadSRecords(string filepath, out int nofSRecords)
        {
            // Only S1, S2 and S3 lines are sent; they are joined until the batch exceeds 950
            // characters. Three 400-character lines give 800 after two and 1200 after the third,
            // so one request ending "Z03" goes out, and a 12-record batch ends "Z0c". The error
            // flag is checked before each further line. The method returns false on that flag or
            // on any exception; nofSRecords is 0 after an exception.
            try
            {
                nofSRecords = 0;
                m_downloadError = false;
                using (StreamReader streamReader = new StreamReader(filepath))
                {
                    string line;
                    string persistentSRec = "";
                    int persistentSRecCount = 0;

                    while ((line = streamReader.ReadLine()) != null && !m_downloadError)
                    {
                        if (line.StartsWith("S1") ||
                            line.StartsWith("S2") ||
                            line.StartsWith("S3"))
                        {
                            persistentSRec += line;
                            persistentSRecCount++;
                            nofSRecords++;
                            if (persistentSRec.Length > 950)
                            {
                                var req = new VanquishCommPackage("Download.SRec", persistentSRec + "Z" + persistentSRecCount.ToString("x2"), SendSRecCallback);
                                Send(req);
                                persistentSRec = "";
                                persistentSRecCount = 0;
                            }
                        }
                    }
                    // The last partial batch is sent unless an error was already reported.
                    if (persistentSRecCount > 0 && !m_downloadError)
                    {
                        var req = new VanquishCommPackage("Download.SRec", persistentSRec + "Z" + persistentSRecCount.ToString("x2"), SendSRecCallback);
                        Send(req);
                    }
                    if (m_downloadError)
                    {
                        Driver.AuditMessage(AuditLevel.Error, Properties.Resources.Firmware_download_Error_download);
                        return false;
                    }
                }
                return true;
            }
            catch (Exception exc)
            {
                nofSRecords = 0;
                Driver.AuditMessage(AuditLevel.Fatal, Properties.Resources.Firmware_download_Error_download);
                Driver.AuditMessage(AuditLevel.ErrorInternal_NoHardwareModification, exc.ToString());
                return false;
            }
        }

        /// <summary>
        /// Sends the target's name as a command, such as "Bootloader", then polls once per second
        /// for up to 5 s until ProcessFrame records a switch from a Busy echo. It returns true only
        /// if the recorded target is the one requested.
        /// </summary>
        internal bool SwitchTo(ConnectedWith switchTo)
        {
            m_switchedTo = ConnectedWith.Unknown;

            /*Send ConnectedWith To device */
            Send(new VanquishCommPackage(switchTo.ToString()));

            for (int i = 5; m_switchedTo == ConnectedWith.Unknown && i > 0; --i)
            {
                Thread.Sleep(1000);
            }

            if (m_switchedTo != switchTo)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// timeout counts one-second sleeps. The wait ends as soon as any kind is known, so a
        /// bootloader report returns false at once when firmware is wanted. Only a status that
        /// stays Unknown is audited, and not during the reconnect loop.
        /// </summary>
        internal bool WaitForConnectedWith(ConnectedWith type, int timeout)
        {
            for (int i = timeout; m_connectedWith == ConnectedWith.Unknown && i > 0; --i)
            {
                Thread.Sleep(1000);
            }
            if (m_connectedWith == ConnectedWith.Unknown)
            {
                if (!m_bInFWDownloadReconnectState)
                {
                    Driver.AuditMessage(AuditLevel.Error, Properties.Resources.Firmware_download_Connect_Timeout);
                }

                return false;
            }

            else if (m_connectedWith != type)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Any result other than Ok marks the whole download as failed; DownloadSRecords sees the
        /// flag before it reads its next line.
        /// </summary>
        public void SendSRecCallback(VanquishCommPackage cmd)
        {
            m_driver.DumpWithTime("Got SendRec response: {0}", cmd.Result.ToString());

            if (cmd.Result != ECommunicationResults.Ok)
            {
                m_downloadError = true;
            }
        }

        /// <summary>
        /// Results other than Busy, Error and Ok also count as GotError.
        /// </summary>
        public void OnSendDownloadComplete(VanquishCommPackage cmd)
        {
            if (cmd.Result == ECommunicationResults.Busy)
            {
                m_driver.DumpWithTime("Got Download Completed BUSY");
                m_downloadCompleteStatus = DownloadCompleteStatus.GotBusy;
            }
            else if (cmd.Result == ECommunicationResults.Error)
            {
                m_driver.DumpWithTime("Got Download Completed ERROR");
                m_downloadCompleteStatus = DownloadCompleteStatus.GotError;
            }
            else if (cmd.Result == ECommunicationResults.Ok)
            {
                m_driver.DumpWithTime("Got Download Completed OK");
                m_downloadCompleteStatus = DownloadCompleteStatus.GotOk;
            }
            else
            {
                m_driver.DumpWithTime("Got Download Completed {0}", cmd.Result.ToString());
                m_downloadCompleteStatus = DownloadCompleteStatus.GotError;
            }
        }

        /// <summary>
        /// Two phases, each polling once per second: first up to retriesBusy seconds for the Busy
        /// answer, then up to retriesOK seconds for Ok; GotError ends either phase with false. The
        /// Busy answer must come first: with 10 and 120, a status that moves straight to GotOk
        /// keeps the first phase waiting all 10 s, and the method returns false.
        /// </summary>
        public bool WaitForDownloadComplete(int retriesBusy, int retriesOK)
        {

            int timeout = retriesBusy;
            while (m_downloadCompleteStatus != DownloadCompleteStatus.GotBusy && timeout > 0)
            {
                Thread.Sleep(1000);
                timeout--;

                if (m_downloadCompleteStatus == DownloadCompleteStatus.GotError)
                {
                    return false;
                }
            }
            if (m_downloadCompleteStatus != DownloadCompleteStatus.GotBusy)
            {
                return false;
            }

            // Busy is audited as the transfer being completed; the remaining wait is for the
            // device's final Ok.
            Driver.AuditMessage(AuditLevel.Info, Properties.Resources.Firmware_Transfer_Completed);


            timeout = retriesOK;
            while (m_downloadCompleteStatus != DownloadCompleteStatus.GotOk && timeout > 0)
            {
                Thread.Sleep(1000);
                timeout--;

                if (m_downloadCompleteStatus == DownloadCompleteStatus.GotError)
                {
                    return false;
                }
            }

            return m_downloadCompleteStatus == DownloadCompleteStatus.GotOk;
        }
        /// <summary>
        /// The event is reset first, so the echo of an earlier command cannot release this wait.
        /// The text gets a '\n' ending and is encoded; a short write throws, and so does a missing
        /// echo after 5000 ms. Every failure runs Cleanup(true) before the exception is rethrown,
        /// so one lost echo ends the connection.
        /// </summary>
        internal void SendImpl(string text)
        {
            try
            {

                if (m_pingPong != null)
                {
                    m_pingPong.Reset();
                }

                Driver.DumpWithTime("S: <{0}>", text);

                text += '\n';
                byte[] sendBytes;
                if (m_Encoding == CommunicationEncoding.Utf8)
                {
                    sendBytes = Encoding.UTF8.GetBytes(text);
                }
                else
                {
                    sendBytes = new byte[text.Length];
                    for (int idx = 0; idx < text.Length; ++idx)
                    {
                        var c = text[idx];
                        // Characters up to 255 map to the byte with the same value, and all others
                        // become '?'. "Ä" (U+00C4) is sent as 196, while "€" (U+20AC) is sent as
                        // '?'.
                        sendBytes[idx] = (c <= 255) ? unchecked((byte)c) : unchecked((byte)'?');
                    }
                }

                uint writeLen = (uint)sendBytes.Length;
                uint bytesSent = 0;
                m_comm.Write(sendBytes, writeLen, ref bytesSent);
                if (bytesSent != writeLen)
                {
                    throw new EndOfStreamException
                    (
                        Properties.Resources.eos_send_couldNotWriteAllBytes
                    );
                }
                // The wait is skipped if Disconnect or Cleanup has dropped the event by the time
                // it is checked.
                if (m_pingPong != null
                    && !m_pingPong.WaitOne(5000, false))
                {
                    Driver.DumpWithTime("S: <PingPong timeout for {0}>", text);
                    throw new Exception(Properties.Resources.send_no_response_from_device);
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
        }

        /// <summary>
        /// Runs on the reader thread for each frame, and length includes the '\n'. '@' frames go
        /// raw to the driver. Text starting with the awaited command's index prefix is its echo,
        /// '~' lines are status events, and anything else is a response keyed by its first four hex
        /// characters. NotSupportedException is rethrown so the reader shuts down; other exceptions
        /// are only audited.
        /// </summary>
        private void ProcessFrame(byte[] bytesRead, int length)
        {
            try
            {
                // '@' frames skip decoding and pass every byte as a char, '\n' included, as the
                // package's raw data.
                if (bytesRead[0] == '@')
                {
                    // Could be: "@DEVICE Set acutal value" event.
                    char[] ch = new char[length];

                    for (int idx = 0; idx < length; ++idx)
                    {
                        ch[idx] = unchecked((char)bytesRead[idx]);
                    }

                    VanquishCommPackage package = new VanquishCommPackage();
                    package.DataPackage = ch;

                    Driver.OnSendResponse(package);
                }
                else
                {
                    string text;
                    VanquishCommPackage package;

                    if (m_Encoding == CommunicationEncoding.Utf8)
                    {
                        text = StringEncoding.DecodeUtf8Bytes(bytesRead, length);
                    }
                    else
                    {
                        // In byte mode each byte becomes the char with the same value; the '\n'
                        // check stops at the end of the frame.
                        StringBuilder sb = new StringBuilder(length);
                        for (int idx = 0; idx < length; ++idx)
                        {
                            char c = unchecked((char)bytesRead[idx]);
                            sb.Append(c);
                            if (c == '\n') break;
                        }

                        text = sb.ToString();
                    }

                    // For a Busy echo, a copy of the command is moved into the pending table under
                    // its hash code, and an entry already stored under that key is audited and
                    // replaced. A Busy or Ok echo clears the awaited command, and any echo
                    // releases SendImpl whatever its result.
                    if (m_lastCmd != null && text.StartsWith(m_lastCmd.CommandIndexStr))
                    {
                        // this is a pong in response to a ping (it would have been the "short circuit 'response'" in old chromatograph connections)
                        package = new VanquishCommPackage(m_lastCmd);
                        package.Response = text;
                        if (package.Result == ECommunicationResults.Busy)
                        {
                            int key = m_lastCmd.GetHashCode();
                            if (m_PendingCommands.ContainsKey(key))
                            {
                                VanquishCommPackage pendingPackage = m_PendingCommands[m_lastCmd.GetHashCode()] as VanquishCommPackage;
                                Driver.AuditMessage(AuditLevel.Warning, Properties.Resources.PendingCommands_never_finished);
                                Driver.AuditMessage(AuditLevel.ErrorInternal_NoHardwareModification, "Still busy: " + pendingPackage.SendString);
                                m_PendingCommands.Remove(key);
                            }
                            m_PendingCommands.Add(key, new VanquishCommPackage(m_lastCmd));
                            m_lastCmd = null;
                            // A Busy echo of a switch command reports the new target through
                            // m_switchedTo, which SwitchTo polls.
                            if (text.Contains("Bootloader=."))
                            {
                                m_switchedTo = ConnectedWith.Bootloader;
                            }
                            else if (text.Contains("Firmware=."))
                            {
                                m_switchedTo = ConnectedWith.Firmware;
                            }
                        }
                        if (package.Result == ECommunicationResults.Ok)
                        {
                            m_lastCmd = null;
                        }
                        if (m_pingPong != null)
                        {
                            m_pingPong.Set();
                        }
                    }
                    else if (text[0] =='~')
                    {
                        package = new VanquishCommPackage();
                        package.Response = text;

                        // The prefixes are compared without regard to case. "~StatusEnd" or
                        // "~Firmware=OK" marks the firmware as connected and ready for commands,
                        // and "~Bootloader=OK" marks the bootloader. Every '~' line, recognised or
                        // not, is still passed to the driver.
                        if (text.StartsWith("~StatusEnd", true, CultureInfo.InvariantCulture) ||
                              text.StartsWith("~Firmware=OK", true, CultureInfo.InvariantCulture))
                        {
                            m_connectedWith = ConnectedWith.Firmware;
                            m_fwDownloadStatus = EFirmwareDownloadStatus.CanSendCommands;
                        }
                        else if (text.StartsWith("~Bootloader=OK", true, CultureInfo.InvariantCulture))
                        {
                            m_connectedWith = ConnectedWith.Bootloader;
                        }
                    }
                    else
                    {
                        try
                        {
                            // The first four characters are read as a hex key, so "1A2F…" gives
                            // 6703. A matching pending command takes the response and stays
                            // pending only while its result is still Busy.
                            int hashkey = Convert.ToInt32(text.Substring(0, 4), 16);
                            // this is a real response

                            if (m_PendingCommands.ContainsKey(hashkey))
                            {
                                package = m_PendingCommands[hashkey] as VanquishCommPackage;
                                package.Response = text;

                                if (package.Result != ECommunicationResults.Busy)
                                {
                                    m_PendingCommands.Remove(hashkey);
                                }
                            }
                            else
                            {
                                var dbg = String.Format("No pending command for this response: '{0}' --> Transfer to unsolicited", text);
                                Driver.DumpWithTime(dbg);

                                // With no match, a '~' at index 4 marks an event behind a
                                // four-character header; the header is cut off so the driver sees
                                // the bare event. Otherwise the text is passed on as it is, after
                                // a log line.
                                if (text.Length > 4 && text[4] == '~') //Probably an async event - Remove response header and pass to session layer
                                {
                                    text = text.Remove(0, 4);
                                }
                                else
                                {
                                    Driver.DumpWithTime("Failed to transfer to unsolicited");
                                }

                                package = new VanquishCommPackage();
                                package.Response = text;
                            }
                        }
                        catch (Exception e)
                        {
                            // Frames shorter than four characters or not starting with four hex
                            // digits end up here and are dropped after logging.
                            string dbg = String.Format("Unrecognized format - skip message: '{0}'\n Format error was {1}\n Stack {2}", text, e.Message, e.StackTrace);
                            Driver.DumpWithTime(dbg);
                            package = null;
                        }
                    }

                    // Every non-'@' frame is logged; a null package means the driver is not
                    // notified.
                    Driver.DumpWithTime("Recv: <{0}>", text.Trim());
                    if (null != package)
                    {
                        Driver.OnSendResponse(package);
                    }
                }
            }
            catch (NotSupportedException)
            {
                // Wir sind gerade am Runterfahren.
                throw;
            }
            catch (SEHException exc)
            {
                Driver.AuditMessage(AuditLevel.Fatal, exc.Message);
                Driver.AuditMessage(AuditLevel.ErrorInternal_NoHardwareModification, Properties.Resources.SEHException_ProcessFrame + exc.StackTrace);
            }
            catch (Exception exc)
            {
                Driver.AuditMessage(AuditLevel.Fatal, exc.Message);
                Driver.AuditMessage(AuditLevel.ErrorInternal_NoHardwareModification, Properties.Resources.Exception_ProcessFrame + exc.StackTrace);
            }
        }
        #endregion
    }
}
