/*
 * Runs line-based text communication with a pump over a USB/TCP channel. Connect opens the channel
 * and starts two threads: a writer that keeps asking the driver to process its send queue, and a
 * high-priority reader that cuts incoming bytes into newline-terminated frames and passes each one
 * to ProcessFrame. Send stores the package as the last command, and SendImpl writes its text one
 * byte per char. SendImpl then waits up to five seconds on an AutoResetEvent, which ProcessFrame
 * sets when a reply starts with that command's index. ProcessFrame also records whether the device
 * reports firmware or bootloader, and PerformDownload polls these shared fields once a second to
 * switch modes, stream S-records and restart the firmware.
 */
using Mivotor.Torrerix.Symbols;
using Mivotor.Pump4000Utils;
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Mivotor.Torrerix.CmUsbTcpCommImp;

namespace Mivotor.Pump4000Communication
{
    /// <summary>
    /// Real-device implementation of IPump4000_Communication; one instance holds one channel plus
    /// one reader and one writer thread, and every Connect creates new ones.
    /// </summary>
    public class Pump4000_Comm_Real : IPump4000_Communication
    {
        /// <summary>
        /// Stored by the constructor and passed unchanged to PumpViewPlugin when Attach creates it;
        /// nothing else here reads it.
        /// </summary>
        private int m_pvp;
        /// <summary>
        /// Set by Attach; Connect already reads the USB address through Driver, so Attach must be
        /// called before Connect.
        /// </summary>
        private IPump4000_DriverCallbacks m_driver;

        #region
        /// <summary>
        /// Reader object and its thread; both are replaced on every Connect and stopped through the
        /// reader's flag by Disconnect or Cleanup.
        /// </summary>
        private Pump4000Reader m_reader;
        private Thread m_readerThread;
        /// <summary>
        /// Reset to Unknown by Connect and Disconnect and set only by ProcessFrame from '~' status
        /// frames; WaitForConnectedWith and PerformDownload poll it from other threads.
        /// </summary>
        internal ConnectedWith m_connectedWith;

        /// <summary>
        /// Writer object and its thread, created together with the reader in Connect.
        /// </summary>
        private Pump4000Writer m_writer;
        private Thread m_writerThread;
        private MUsbTcpComm m_comm;
        /// <summary>
        /// PerformDownload sets it to FirmwareDownloadPending; it goes back to CanSendCommands when
        /// a '~StatusEnd' or '~Firmware=OK' frame arrives or when the wait for pending commands
        /// times out.
        /// </summary>
        internal EFirmwareDownloadStatus m_fwDownloadStatus;
        /// <summary>
        /// SwitchTo clears this to Unknown; ProcessFrame sets it when the echo of the last command
        /// contains "Bootloader=." or "Firmware=.".
        /// </summary>
        internal ConnectedWith m_switchedTo;
        /// <summary>
        /// Goes from NotSendYet to Sent in PerformDownload, then to GotBusy, GotOk or GotError in
        /// OnSendDownloadComplete; WaitForDownloadComplete polls it.
        /// </summary>
        private DownloadCompleteStatus m_downloadCompleteStatus;
        /// <summary>
        /// Stays null unless the configuration turns on pump view, and Detach sets it back to null.
        /// </summary>
        internal PumpViewPlugin m_pumpViewSocket;
        #endregion

        /// <summary>
        /// The single command whose echo ProcessFrame is waiting for. It is matched by index
        /// prefix, cleared when the reply is Busy, and cleared again by Cleanup.
        /// </summary>
        private Pump4000ComPackage m_lastCmd;
        /// <summary>
        /// Reset before each write and set by the reader thread when the echo arrives. While it is
        /// null, SendImpl writes without waiting for any reply.
        /// </summary>
        private AutoResetEvent m_pingPong;

        /// <summary>
        /// Size of the reader's frame buffer; a line that grows to this many bytes without a
        /// newline is dropped.
        /// </summary>
        private const int MAX_FRAME_LENGTH = 16184;
        /// <summary>
        /// Busy commands are parked here under m_lastCmd.GetHashCode(). Lookups in ProcessFrame use
        /// the first four frame characters read as hex, so an entry is found only when its key
        /// equals that number. PerformDownload waits up to five seconds for the table to empty.
        /// </summary>
        private Hashtable m_PendingCommands;

        #region ctor
        /// <summary>
        /// Only stores the value; no device or thread work happens until Attach and Connect.
        /// </summary>
        public Pump4000_Comm_Real(int pvp)
        {
            m_pvp = pvp;
        }
        #endregion

        #region from Attachable
        /// <summary>
        /// Stores the driver callbacks and, if the configuration activates pump view, creates the
        /// plugin and subscribes its connect, disconnect and command events.
        /// </summary>
        public void Attach(IPump4000_DriverCallbacks drv)
        {
            m_driver = drv;               // not much to do yet

            if (drv.Configuration.ActivatePumpView)
            {
                // Once only needs to create one PumpView object
                m_pumpViewSocket = new PumpViewPlugin(m_pvp);
                if (null != m_pumpViewSocket)
                {
                    m_pumpViewSocket.PumpViewInstanceConnected += new PumpViewConnectStatusChange(m_pumpViewSocket_PumpViewInstanceConnected);
                    m_pumpViewSocket.PumpViewInstanceDisonnected += new PumpViewConnectStatusChange(m_pumpViewSocket_PumpViewInstanceDisonnected);
                    m_pumpViewSocket.PumpViewGotCommand += new GotPumpViewCommand(m_pumpViewSocket_PumpViewGotCommand);
                }
            }
        }

        /// <summary>
        /// Disconnects the plugin and drops it, so a later Connect does not reconnect it and the
        /// reader no longer mirrors bytes to it.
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
        /// Order of steps: reset the shared state, build the device id, create the channel and both
        /// thread objects, open the channel, select its configuration, start both threads, and
        /// connect pump view last.
        /// </summary>
        public void Connect()
        {
            try
            {
                //...this is the real thing
                m_connectedWith = ConnectedWith.Unknown;
                // A new pending table and event on every connect, so entries from an earlier
                // session are discarded here.
                m_PendingCommands = new System.Collections.Hashtable();
                m_lastCmd = null;
                m_pingPong = new AutoResetEvent(false);

                // The device is found by a fixed product string plus the USB address the driver
                // supplies.
                MUsbTcpDeviceId deviceId = new MUsbTcpDeviceId();
                deviceId.SetProduct("PUMP-3000RS");
                deviceId.SetAddress2(Driver.USBAddress);	// serial number

                m_comm = new MUsbTcpComm();

                m_reader = new Pump4000Reader(this);
                m_readerThread = new Thread(new ThreadStart(m_reader.FrameReadThread));
                // Thread names serve only to tell the threads apart in diagnostics.
                m_readerThread.Name = @"HPG-3x00RS.Driver.HPG-3x00RS_Comm_Real.ReaderThread";

                m_writer = new Pump4000Writer(this);
                m_writerThread = new Thread(new ThreadStart(m_writer.FrameSendThread));
                m_writerThread.Name = @"HPG-3x00RS.Driver.HPG-3x00RS_Comm_Real.WriterThread";

                // this sequence must never change
                m_comm.Open(deviceId);
                // Both calls come before the threads start, because the reader asks the open
                // channel for its MTU as soon as it runs.
                m_comm.SelectNormCfg();

                m_readerThread.Start();
                m_writerThread.Start();

                // Pump view connects only after the reader that feeds it bytes is running.
                if (null != m_pumpViewSocket)
                {
                    m_pumpViewSocket.connect();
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
        /// Shuts down in order: pump view, writer, the event that wakes a blocked sender, pending
        /// commands, then the reader. The finally block always runs Cleanup(false), which closes
        /// the channel without signalling the driver. On an exception, Cleanup(true) runs first and
        /// Cleanup(false) then runs from finally.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                if (null != m_pumpViewSocket)
                {
                    m_pumpViewSocket.disconnect();
                }
                m_connectedWith = ConnectedWith.Unknown;
                Driver.DumpWithTime("stopping writer thread");
                m_writer.Stop();
                if (null != m_pingPong)
                {
                    // Setting the event releases a SendImpl waiting for an echo, and nulling it
                    // makes later SendImpl calls return right after writing.
                    m_pingPong.Set();
                    m_pingPong = null;
                }
                // Join waits up to ten seconds. A thread still alive after that is aborted and
                // given another ten, so each thread can hold this method for about twenty seconds.
                if (m_writerThread.IsAlive && !m_writerThread.Join(10000))
                {
                    Driver.DumpWithTime("killing writer thread");
                    m_writerThread.Abort();
                    if (m_writerThread.IsAlive && !m_writerThread.Join(10000))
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

                // we are not anymore reading or writing, so that should help
                //   to go down smoothly
                if (null != m_PendingCommands)
                {
                    // The reader is still running here, so a reply that arrives now finds no
                    // pending entry and is forwarded as a stray response.
                    m_PendingCommands.Clear();
                }

                Driver.DumpWithTime("stopping reader thread");
                // The reader checks its flag only between reads, so the join can take as long as
                // the current Read blocks.
                m_reader.Stop();
                if (m_readerThread.IsAlive && !m_readerThread.Join(10000))
                {
                    Driver.DumpWithTime("killing reader thread");
                    m_readerThread.Abort();
                    if (m_readerThread.IsAlive && !m_readerThread.Join(10000))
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

        /// <summary>
        /// Sets both stop flags (each loop ends at its next check), closes the channel and drops
        /// the event and last command. It is also called from the reader and writer threads when
        /// they fail, and it depends on the objects that Connect creates.
        /// </summary>
        internal void Cleanup(bool signalToDDK)
        {
            m_writer.Stop();
            m_reader.Stop();
            m_comm.Close();

            // With the event gone, any SendImpl still in progress or started later skips the
            // five-second wait.
            m_pingPong = null;
            m_lastCmd = null;

            if (true == signalToDDK)
            {
                // Only with signalToDDK does the driver learn that no more data will come and that
                // it must force a disconnect.
                Driver.TriggerNoMoreData();
                Driver.TriggerForceDisconnect();
            }
        }

        #region from IPumpView
        /// <summary>
        /// The reader thread reads this on every loop to mirror raw bytes, so setting it to null in
        /// Detach stops the mirroring.
        /// </summary>
        internal PumpViewPlugin PumpViewInterface
        {
            get
            {
                return m_pumpViewSocket;
            }
        }

        private void m_pumpViewSocket_PumpViewInstanceConnected()
        {
            // Only writes an audit message; no state changes here.
            m_driver.AuditMessage(AuditLevel.Message, Properties.Resources.PumpViewConnected);
        }

        private void m_pumpViewSocket_PumpViewInstanceDisonnected()
        {
            // Passes the command text "PumpView=0" to the driver, as if the plugin had sent it,
            // before writing the audit.
            m_driver.PumpViewCommand("PumpView=0");
            m_driver.AuditMessage(AuditLevel.Message, Properties.Resources.PumpViewDisonnected);
        }

        private void m_pumpViewSocket_PumpViewGotCommand(string cmdStr)
        {
            // The command text goes to the driver unchanged, then is formatted into the audit
            // message.
            m_driver.PumpViewCommand(cmdStr);
            m_driver.AuditMessage(AuditLevel.Message, string.Format(Properties.Resources.PumpViewGotCommand, cmdStr));
        }
        #endregion

        #region IPumpViewSend
        /// <summary>
        /// Callers must not overlap: one field holds the last command, and SendImpl blocks up to
        /// five seconds for its echo, so a second Send would replace the command that ProcessFrame
        /// matches against.
        /// </summary>
        public void Send(Pump4000ComPackage cmd)
        {
            // when we get a busy from the firmware we need to have the
            //   command that caused the "busy". So we will keep track of
            //   the last command to resend it once firmware is able
            //   to process it.
            m_lastCmd = cmd;
            SendImpl(cmd.SendString);
        }
        #endregion

        /// <summary>
        /// Opens the hex file through the driver only to return the software revision it reports;
        /// the device type is ignored, and the file name is used as given, not joined with the
        /// assembly directory.
        /// </summary>
        internal string FirmwareVersionHexFile(string filename)
        {
            using (MScanSRecHexFile hexFile = new MScanSRecHexFile())
            {
                string deviceType;
                string deviceSwRev;
                m_driver.OpenHexFile(filename, hexFile, out deviceType, out deviceSwRev);
                return deviceSwRev;
            }
        }

        /// <summary>
        /// Returns nothing and reports every outcome through audit messages. Steps: check the hex
        /// file's device type, wait for pending commands, reconnect if needed, switch to the
        /// bootloader, send Start, the S-records and Complete, switch back to firmware and
        /// reconnect. Exceptions from the outer part end in Cleanup(true).
        /// </summary>
        public void PerformDownload(string filename)
        {
            // A null or empty name falls back to the default file name.
            if (string.IsNullOrEmpty(filename))
                filename = "PUMP3X00RS.HEX";
            // expecting file in same dir, so just get the path from
            //   our assembly dir and combine with given file name

            string hexPath = Path.Combine(
            Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), filename);
            // Cleared here so the final check cannot see a GotOk left over from an earlier
            // download.
            m_downloadCompleteStatus = DownloadCompleteStatus.NotSendYet;
            try
            {
                using (MScanSRecHexFile hexFile = new MScanSRecHexFile())
                {
                    string deviceType;
                    string deviceSwRev;
                    m_driver.OpenHexFile(hexPath, hexFile, out deviceType, out deviceSwRev);

                    // let's determine what this hexfile is
                    string expecting = "PUMP-3000RS";
                    // The two NCS driver types expect one device-type string and every other
                    // driver type expects the other.
                    if ((m_driver.Configuration.PumpDriverType == Pump4000_DriverTypes.NCS_3200) ||
                        m_driver.Configuration.PumpDriverType == Pump4000_DriverTypes.NCS_3400)
                        expecting = "NCS-3000";

                    // On a mismatch the method returns after a warning, before any device state
                    // changes.
                    if (deviceType != expecting)
                    {
                        string error = string.Format(Properties.Resources.Firmware_download_Error_WrongDeviceType_F, expecting, deviceType);
                        Driver.AuditMessage(AuditLevel.Warning, error);
                        return;
                    }
                    Driver.AuditMessage(AuditLevel.Info, Properties.Resources.Prepare_Firmware_Download);

                    #region wait for the pending commands
                    // The counter starts at 5000 and drops by 1000, so the loop sleeps at most
                    // five times one second and stops early once the table is empty.
                    m_fwDownloadStatus = EFirmwareDownloadStatus.FirmwareDownloadPending;
                    for (int it = 1000 * 5; m_PendingCommands.Count > 0 && it > 0; it -= 1000)
                        Thread.Sleep(1000);

                    // Leftover commands are logged. If the channel is open with firmware
                    // connected, the download is abandoned and commands are allowed again;
                    // otherwise the entries are discarded and the download goes ahead.
                    if (m_PendingCommands.Count > 0)
                    {
                        Driver.DumpWithTime("Still pending commands:");
                        foreach (var key in m_PendingCommands.Keys)
                        {
                            var cmd = m_PendingCommands[key] as Pump4000ComPackage;
                            if (null != Driver)
                            {
                                Driver.DumpWithTime(cmd.SendString);
                            }
                        }
                        Driver.DumpWithTime("--- Still pending commands End ---");
                        if ((null != m_comm && m_comm.IsOpen()) &&
                            (ConnectedWithInstance == ConnectedWith.Firmware))
                        {
                            Driver.AuditMessage(AuditLevel.Warning, Properties.Resources.Firmware_download_WaitingDriverIdle_Timeout);
                            m_fwDownloadStatus = EFirmwareDownloadStatus.CanSendCommands;
                            return;
                        }
                        else
                        {
                            m_PendingCommands.Clear();
                        }
                    }
                    #endregion
                    try
                    {
                        #region if comm is not opened, let's reconnect back
                        // WaitForConnectedWith returns as soon as the status is not Unknown. If
                        // the device reports bootloader, the firmware wait returns false at once
                        // and the bootloader wait returns true at once.
                        if (null == m_comm || !m_comm.IsOpen())
                        {
                            Connect();
                            if (!WaitForConnectedWith(ConnectedWith.Firmware, 5))
                            {
                                if (!WaitForConnectedWith(ConnectedWith.Bootloader, 5))
                                {
                                    return;
                                };
                            };
                        }
                        #endregion
                        #region if we are in firmware, let's switch to the bootloader control
                        // From firmware: request the bootloader, close the connection, pause ten
                        // seconds, reconnect, and require bootloader status within five seconds.
                        if (m_connectedWith == ConnectedWith.Firmware)
                        {
                            if (!SwitchTo(ConnectedWith.Bootloader))
                            {
                                Driver.AuditMessage(AuditLevel.Warning, Properties.Resources.Firmware_download_ErrorSwitchBootloader_Timeout);
                                return;
                            }

                            Disconnect();
                            Thread.Sleep(1000 * 10);
                            Connect();
                            if (!WaitForConnectedWith(ConnectedWith.Bootloader, 5))
                            {
                                Driver.AuditMessage(AuditLevel.Warning, Properties.Resources.Firmware_download_ErrorSwitchBootloader_Timeout);
                                return;
                            }
                        }
                        #endregion
                        #region ok, we should be in the bootloader control, start the download then
                        Driver.AuditMessage(AuditLevel.Info, Properties.Resources.Starting_firmware_download);

                        #region send the request to downloading the file (m_nofRecords = 0)
                        Driver.AuditMessage(AuditLevel.Info, Properties.Resources.Firmware_Transfer_Start);
                        // Filled by DownloadSRecords with the total number of data records sent.
                        int nofSRecords = 0;
                        // Start has no callback; Send returns once its echo arrives or throws
                        // after five seconds.
                        Send(new Pump4000ComPackage("Download.Start"));
                        // Complete is sent only if every record batch succeeded, and it carries
                        // the record count. Otherwise the status stays NotSendYet and the final
                        // check reports errors.
                        if (DownloadSRecords(hexPath, out nofSRecords))
                        {
                            m_downloadCompleteStatus = DownloadCompleteStatus.Sent;
                            Send(new Pump4000ComPackage("Download.Complete",
                                nofSRecords,
                                OnSendDownloadComplete));
                            // Allows ten seconds for the Busy reply and then 120 seconds for Ok.
                            if (!WaitForDownloadComplete(10, 120))
                            {
                                Driver.AuditMessage(AuditLevel.Warning, Properties.Resources.Firmware_download_ErrorWaitDownloadComplete);
                            }
                        }
                        #endregion

                        #region let's start back the firmware
                        Driver.AuditMessage(AuditLevel.Info, Properties.Resources.Firmware_download_complete);
                        // Switches back only from bootloader. The pause before reconnecting is 60
                        // seconds for the NCS driver types and 20 for others, then firmware status
                        // is required within five seconds.
                        if (m_connectedWith == ConnectedWith.Bootloader)
                        {
                            if (!SwitchTo(ConnectedWith.Firmware))
                            {
                                Driver.AuditMessage(AuditLevel.Warning, Properties.Resources.Firmware_download_ErrorSwitchFirmware_Timeout);
                                return;
                            }

                            Disconnect();
                            if ((m_driver.Configuration.PumpDriverType == Pump4000_DriverTypes.NCS_3200) ||
                                m_driver.Configuration.PumpDriverType == Pump4000_DriverTypes.NCS_3400)
                            {
                                Driver.AuditMessage(AuditLevel.Info, Properties.Resources.Firmware_rebooting_NCSystem);
                                Thread.Sleep(1000 * 60);
                            }

                            else
                            {
                                Driver.AuditMessage(AuditLevel.Info, Properties.Resources.Firmware_rebooting_HSPump);
                                Thread.Sleep(1000 * 20);
                            }

                            Connect();
                            if (!WaitForConnectedWith(ConnectedWith.Firmware, 5))
                            {
                                Driver.AuditMessage(AuditLevel.Warning, Properties.Resources.Firmware_download_ErrorRestartFirmware_Timeout);
                                return;
                            }
                        }
                        #endregion
                        #endregion
                    }
                    #region ops, there was an exception (let's hope the exception was not triggered during the flash writing)
                    catch (SEHException)
                    {
                    }
                    catch (Exception)
                    {
                    }
                    #endregion

                    // Reached only when the inner block finishes or throws; the early returns
                    // above skip this summary. CanSendCommands is set again only by the firmware
                    // status frame after reconnecting, so all three conditions point to a
                    // restarted firmware.
                    if (m_connectedWith == ConnectedWith.Firmware &&
                        m_downloadCompleteStatus == DownloadCompleteStatus.GotOk &&
                        m_fwDownloadStatus == EFirmwareDownloadStatus.CanSendCommands)
                    {
                        Driver.AuditMessage(AuditLevel.Info, Properties.Resources.Firmware_download_completed);
                    }
                    else
                    {
                        Driver.AuditMessage(AuditLevel.Warning, Properties.Resources.Firmware_download_completeWithErrors);
                    }
                }
            }
            #region various types of exceptions
            catch (SEHException exp)
            {
                // Failures outside the inner block, such as opening the hex file, are audited with
                // message and stack and end in Cleanup(true).
                Driver.AuditMessage(AuditLevel.Warning, exp.Message);
                Driver.AuditMessage(AuditLevel.Exception, exp.StackTrace);
                Cleanup(true);
            }
            catch (Exception exp)
            {
                Driver.AuditMessage(AuditLevel.Warning, exp.Message);
                Driver.AuditMessage(AuditLevel.Exception, exp.StackTrace);
                Cleanup(true);
            }
            #endregion
        }
        /// <summary>
        /// Downloads the S records, several per message
        /// </summary>
        /// <returns>false if there was an error while downloading</returns>
        internal bool DownloadSRecords(string filepath, out int nofSRecords)
        {
            try
            {
                // Reads the file line by line, keeps only S1, S2 and S3 data records, and joins
                // them into batches. Each batch is sent as one Download.SRec message with the
                // payload records + "Z" + the batch count as two lowercase hex digits.
                nofSRecords = 0;
                // SendSRecCallback sets this flag from the reply path; the loop checks it before
                // each line, so sending stops after the first reported failure.
                m_downloadError = false;
                using (StreamReader sr = new StreamReader(filepath))
                {
                    string line;
                    string records = "";
                    int nofMessages = 0;

                    #region read all the file lines
                    while ((null != (line = sr.ReadLine())) && !m_downloadError)
                    {
                        #region if it's a record line let's try to send
                        // Other S-record types, such as the S0 header and the S7 to S9 end
                        // records, are skipped and not counted.
                        if (true == line.StartsWith("S1") ||
                            true == line.StartsWith("S2") ||
                            true == line.StartsWith("S3"))
                        {
                            records += line;
                            nofMessages++;
                            // nofSRecords counts records across the whole file and goes out with
                            // Download.Complete; nofMessages counts only the current batch.
                            ++nofSRecords;

                            // A batch is sent once its text passes 950 characters. For example,
                            // three 320-character records give 960 after the third, so that batch
                            // ends with "Z03".
                            if (records.Length > 950)
                            {
                                Pump4000ComPackage cmd = new Pump4000ComPackage("Download.SRec",
                                    records + "Z" + nofMessages.ToString("x2"),
                                    SendSRecCallback);
                                Send(cmd);

                                // start a new loop
                                records = "";
                                // Both batch counters restart so the next message carries only its
                                // own records.
                                nofMessages = 0;
                            }
                        }
                        #endregion
                    }
                    #endregion

                    #region we send the remaining srecrods if we reached the end of file
                    // The last batch, below the threshold, is sent at end of file unless an error
                    // was already flagged.
                    if (nofMessages > 0 && !m_downloadError)
                    {
                        Pump4000ComPackage cmd = new Pump4000ComPackage("Download.SRec",
                            records + "Z" + nofMessages.ToString("x2"),
                            SendSRecCallback);
                        Send(cmd);
                    }
                    #endregion

                    #region report a download error
                    // False here makes PerformDownload skip Download.Complete.
                    if (m_downloadError)
                    {
                        Driver.AuditMessage(AuditLevel.Warning, Properties.Resources.Firmware_download_Error_download);
                        return false;
                    }
                    #endregion
                }

                return true;
            }
            #region usually there is a file not found exception
            catch (Exception exp)
            {
                // Any exception, such as the StreamReader not finding the file, gives false with a
                // record count of zero.
                nofSRecords = 0;
                Driver.AuditMessage(AuditLevel.Error, Properties.Resources.Firmware_download_Error_download);
                Driver.AuditMessage(AuditLevel.Exception, exp.ToString());

                return false;
            }
            #endregion
        }

        internal bool SwitchTo(ConnectedWith switchTo)
        {
            // Clears m_switchedTo and sends a package built from the enum name, for example
            // "Bootloader". It then polls once a second, for at most five seconds, and returns
            // true only if the echo reported the requested mode.
            const int K_WaitSecs_SwitchMode = 5;
            m_switchedTo = ConnectedWith.Unknown;
            Send(new Pump4000ComPackage(switchTo.ToString()));

            //wait a few secs - let's say a maximum of 5
            for (var it = K_WaitSecs_SwitchMode; (m_switchedTo == ConnectedWith.Unknown) && it > 0; --it)
                Thread.Sleep(1000);
            if (m_switchedTo != switchTo)
                return false;
            return true;
        }

        /// <summary>
        /// Does not reset the status itself; it relies on Connect having set Unknown. The wait
        /// takes one second per step up to timeout seconds, and a timeout of zero or less means no
        /// wait. A timeout is audited, while a different mode returns false silently.
        /// </summary>
        internal bool WaitForConnectedWith(ConnectedWith type, int timeout)
        {

            for (var it = timeout; (m_connectedWith == ConnectedWith.Unknown) && it > 0; --it)
                Thread.Sleep(1000);

            if (m_connectedWith == ConnectedWith.Unknown)
            {
                Driver.AuditMessage(AuditLevel.Warning, Properties.Resources.Firmware_download_Connect_Timeout);
                return false;
            }

            if (m_connectedWith != type)
                return false;
            return true;
        }

        #region CommunicationSendCallback
        /// <summary>
        /// Shared between the download loop and SendSRecCallback; reset at the start of each
        /// DownloadSRecords.
        /// </summary>
        private bool m_downloadError;
        /// <summary>
        /// Attached to every Download.SRec package; any result other than Ok marks the whole
        /// download as failed.
        /// </summary>
        public void SendSRecCallback(Pump4000ComPackage cmd)
        {
            m_driver.DumpWithTime("Got SendRec response: {0:s}", cmd.Result.ToString());
            if (cmd.Result != ECommunicationResults.Ok)
            {
                m_downloadError = true;
            }
        }
        #endregion

        /// <summary>
        /// Maps the reply to Download.Complete onto the status WaitForDownloadComplete polls; any
        /// result other than Busy, Error or Ok counts as an error.
        /// </summary>
        public void OnSendDownloadComplete(Pump4000ComPackage cmd)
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
                m_driver.DumpWithTime("Got Download Completed {0:s}", cmd.Result.ToString());
                m_downloadCompleteStatus = DownloadCompleteStatus.GotError;
            }
        }

        /// <summary>
        /// Two phases. First it waits up to retriesBusy seconds for GotBusy, then up to retriesOK
        /// seconds for GotOk; GotError ends either phase with false. Only GotBusy ends the first
        /// phase successfully, so the expected reply order is Busy, then Ok.
        /// </summary>
        public bool WaitForDownloadComplete(int retriesBusy, int retriesOK)
        {
            int retries = retriesBusy;
            while (
                (m_downloadCompleteStatus != DownloadCompleteStatus.GotBusy) &&
                (retries > 0))
            {
                Thread.Sleep(1000);
                --retries;
                if (m_downloadCompleteStatus == DownloadCompleteStatus.GotError)
                    return false;
            }
            if (m_downloadCompleteStatus != DownloadCompleteStatus.GotBusy)
                return false;

            Driver.AuditMessage(AuditLevel.Info, Properties.Resources.Firmware_Transfer_Completed);
            // now wait for Got OK or error
            retries = retriesOK;
            while (
                (m_downloadCompleteStatus != DownloadCompleteStatus.GotOk) &&
                (retries > 0))
            {
                Thread.Sleep(1000);
                --retries;
                if (m_downloadCompleteStatus == DownloadCompleteStatus.GotError)
                    return false;
            }
            return m_downloadCompleteStatus == DownloadCompleteStatus.GotOk;
        }

        #region internals
        /// <summary>
        /// Writes one line and waits for its echo. Any failure, including a short write or five
        /// seconds without an echo, runs Cleanup(true) and rethrows, which ends the connection.
        /// </summary>
        internal void SendImpl(string text)
        {
            try
            {
                if (null != m_pingPong)
                {
                    // Resetting before the write keeps an earlier Set from satisfying this wait.
                    m_pingPong.Reset();
                }

                Driver.DumpWithTime("S: <{0:s}>", text);

                // The newline is the frame terminator the reader also splits on.
                text += "\n";
                char[] encoded = text.ToCharArray();
                byte[] bytes = new byte[encoded.GetLength(0)];
                uint n = 0;
                foreach (char ch in encoded)
                {
                    // Each char is narrowed to its low eight bits, so 'A' (0x41) stays 0x41 while
                    // characters above 255 lose their high byte.
                    bytes[n++] = (byte)ch;
                }
                UInt32 written = 0;
                m_comm.Write(bytes, (uint)bytes.GetLength(0), ref written);
                // A partial write is treated as failure rather than retried.
                if (written != bytes.GetLength(0))
                {
                    throw new EndOfStreamException(Properties.Resources.eos_send_couldNotWriteAllBytes);
                }
                // The event is set by ProcessFrame on the reader thread when the echo arrives, or
                // by Disconnect.
                if (null != m_pingPong && !m_pingPong.WaitOne(1000 * 5, false))
                {
                    Driver.DumpWithTime("S: <PingPong timeout for {0:s}>", text);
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
        /// Runs on the reader thread for each newline-terminated frame. It handles four cases: raw
        /// '@' frames, echoes of the last command, '~' status frames, and indexed replies.
        /// Exceptions other than NotSupportedException are audited and swallowed so the reader
        /// keeps going.
        /// </summary>
        internal void ProcessFrame(char[] charsRead)
        {
            try
            {
                if (charsRead[0] == '@')
                {
                    //...the IP address ASCII representation is too long for our standard cmd/msg
                    //...a @ precedes the message, it just forwards it to the driver
                    Pump4000ComPackage package = new Pump4000ComPackage();
                    package.DataPackage = charsRead; // we need to forward 
                    // The whole frame, trailing newline included, is forwarded as data without
                    // logging or matching.
                    m_driver.OnSendResponse(package);
                }
                else
                {
                    // Copies up to and including the first newline; the reader ends each frame at
                    // its first newline, so normally the whole frame is copied.
                    StringBuilder sb = new StringBuilder(charsRead.GetLength(0));
                    foreach (char c in charsRead)
                    {
                        sb.Append(c);
                        if (c == '\n') // unnecessary but keeps it consistent with the original code
                            break;
                    }
                    string read = sb.ToString();
                    Pump4000ComPackage package = null;

                    // check if we seem to be the sender of the command
                    // if we didn't send, Index(0) can't be our command hash
                    if (m_lastCmd != null && read.StartsWith(m_lastCmd.CommandIndexStr))
                    {
                        package = new Pump4000ComPackage(m_lastCmd);
                        package.Response = read;
                        // A Busy reply parks a copy in the pending table and clears m_lastCmd, so
                        // later frames no longer match it. The event is still set below, so Send
                        // returns.
                        if (package.Result == ECommunicationResults.Busy)
                        {
                            m_PendingCommands.Add(m_lastCmd.GetHashCode(), new Pump4000ComPackage(m_lastCmd));
                            m_lastCmd = null;
                        }

                        //...we handle bootloader/firmware switching here
                        if (read.Contains("Bootloader=."))
                            m_switchedTo = ConnectedWith.Bootloader;
                        else if (read.Contains("Firmware=."))
                            m_switchedTo = ConnectedWith.Firmware;

                        // retake execution at Send()
                        if (null != m_pingPong)
                        {
                            m_pingPong.Set();
                        }
                    }
                    else if (read[0] == '~')
                    {
                        package = new Pump4000ComPackage();
                        package.Response = read;
                        //....special messages for changing SPL settings
                        if (read.StartsWith("~StatusEnd", true, System.Globalization.CultureInfo.InvariantCulture) ||
                            read.StartsWith("~Firmware=OK", true, System.Globalization.CultureInfo.InvariantCulture))
                        {
                            // These are the fields PerformDownload and WaitForConnectedWith poll.
                            m_connectedWith = ConnectedWith.Firmware;
                            m_fwDownloadStatus = EFirmwareDownloadStatus.CanSendCommands;
                        }
                        else if (read.StartsWith("~Bootloader=OK", true, System.Globalization.CultureInfo.InvariantCulture))
                            m_connectedWith = ConnectedWith.Bootloader;
                    }
                    else
                    {
                        // a response received may has a valid index but doesn't have a buffer registered for it in PendingCommands.
                        try
                        {
                            // The first four characters are read as hex, for example "00A3" gives
                            // 163. A shorter or non-hex frame throws, lands in the catch below and
                            // is not forwarded.
                            int index = Convert.ToInt32(read.Substring(0, 4), 16);
                            if (m_PendingCommands.ContainsKey(index))
                            {
                                package = m_PendingCommands[index] as Pump4000ComPackage;
                                package.Response = read;
                                // Removing the entry means a second reply with the same index is
                                // treated as stray.
                                m_PendingCommands.Remove(index);
                            }
                            // stray command responses - report and skip the frame causing this
                            // it's really not a critical issue that, if happens, doesn't it to lead to a permanent error condition, imho
                            else
                            {
                                // An unmatched reply is still forwarded to the driver, as a
                                // package that no command owns.
                                string msg = string.Format("No pending command for this response: '{0:s}'", read);
                                Driver.DumpWithTime(msg);

                                package = new Pump4000ComPackage();
                                package.Response = read;
                            }
                        }
                        catch (Exception exception)
                        {
                            string msg = string.Format("Unrecognized format - skip message: '{0:s}'\n Format error was {1:s}\n Stack {2:s}",
                                read, exception.Message, exception.StackTrace);
                            Driver.DumpWithTime(msg);
                            package = null;
                        }
                    }

                    // Every non-'@' frame is logged, with surrounding whitespace and the newline
                    // trimmed.
                    Driver.DumpWithTime("Recv: <{0:s}>", read.Trim());
                    if (null != package)
                    {
                        Driver.OnSendResponse(package);
                    }
                }
            }
            catch (NotSupportedException)
            {
                // Rethrown so the reader thread's handler stops the reader and runs Cleanup(true).
                throw;
            }
            catch (SEHException exp)
            {
                Driver.AuditMessage(AuditLevel.Error, exp.Message);
                Driver.AuditMessage(AuditLevel.Exception, Properties.Resources.SEHException_ProcessFrame + exp.StackTrace);
                //...no cleanup!...not sure we really want to let go of this device
            }
            catch (Exception exp)
            {
                Driver.AuditMessage(AuditLevel.Error, exp.Message);
                Driver.AuditMessage(AuditLevel.Exception, Properties.Resources.Exception_ProcessFrame + exp.StackTrace);
                //...no cleanup!...not sure we really want to let go of this device
            }
        }

        /// <summary>
        /// Accessors the nested reader and writer use to reach the driver and the channel.
        /// </summary>
        internal IPump4000_DriverCallbacks Driver { get { return m_driver; } }
        internal MUsbTcpComm Comm { get { return m_comm; } }

        //...readers and writers and player threads
        internal class Pump4000Writer
        {
            /// <summary>
            /// Set false by Stop from any thread; the loop sees it at its next check.
            /// </summary>
            private bool m_keepgoing;
            private Pump4000_Comm_Real m_comm;

            public Pump4000Writer(Pump4000_Comm_Real comm) { m_comm = comm; m_keepgoing = true; }

            public void Stop() { m_keepgoing = false; }

            /// <summary>
            /// Calls the driver about every 10 ms. Any exception from that call stops the loop and
            /// runs Cleanup(true), which ends the connection.
            /// </summary>
            public void FrameSendThread()
            {
                while (m_keepgoing)
                {
                    try
                    {
                        m_comm.Driver.TriggerProcessSendQueue();
                        Thread.Sleep(10);
                    }
                    catch (SEHException exp)
                    {
                        m_comm.Driver.AuditMessage(AuditLevel.Error, exp.Message);
                        m_comm.Driver.AuditMessage(AuditLevel.Exception, Properties.Resources.SEHException_writer_thread + exp.StackTrace);
                        //...more serialous - fails with a device likely offline - release driver thread      
                        Stop();
                        m_comm.Cleanup(true);
                    }
                    catch (Exception exp)
                    {
                        m_comm.Driver.AuditMessage(AuditLevel.Error, exp.Message);
                        m_comm.Driver.AuditMessage(AuditLevel.Exception, Properties.Resources.Exception_writer_thread + exp.StackTrace);
                        //...more serrious - fails with a device likely offline - release driver thread      
                        Stop();
                        m_comm.Cleanup(true);
                    }
                }
            }
        }

        /// <summary>
        /// Reads raw bytes and splits them into frames; writeIdx survives between reads, so a line
        /// split across two reads is joined.
        /// </summary>
        internal class Pump4000Reader
        {
            private bool m_keepgoing;
            private Pump4000_Comm_Real m_comm;

            public Pump4000Reader(Pump4000_Comm_Real comm) { m_comm = comm; m_keepgoing = true; }

            public void Stop() { m_keepgoing = false; }

            // reading is done synchronously and must
            // be done faster than we maybe get characters
            // otherwise we lose frames (in the first phase we definitly do!)
            // so this thread is running at high priority
            public void FrameReadThread()
            {
                Thread.CurrentThread.Priority = ThreadPriority.Highest;
                // The read buffer matches the channel MTU, while the frame buffer holds up to
                // MAX_FRAME_LENGTH bytes of a single line.
                byte[] readBuffer = new byte[m_comm.Comm.GetMTU()];
                byte[] frameBuffer = new byte[MAX_FRAME_LENGTH];
                int writeIdx = 0;
                while (m_keepgoing)
                {
                    try
                    {
                        bool doLoop;
                        // Reads again at once, without checking the stop flag, while the last
                        // chunk held a newline; a chunk without one, or an empty read, returns to
                        // the outer loop.
                        do
                        {
                            doLoop = false;
                            UInt32 uiread = 0;
                            m_comm.Comm.Read(readBuffer, (uint)readBuffer.GetLength(0), ref uiread);
                            if (uiread > 0)
                            {
                                m_comm.Driver.DumpWithTime("Read: <" + uiread.ToString() + ">");
                            }
                            else
                            {
                                //...no read, some may harass for a few minutes to make sure they have non responding devices
                                //...others, just let it go...
                                //...let's make sure they are disconnected in a while if this state continues for too long
                                if (false == m_comm.Comm.WaitForIO(10u))
                                {
                                    try
                                    {
                                        // A native fault from the warning is only audited. An
                                        // exception from DisconnectNoResponse below reaches the
                                        // outer handlers and stops the reader.
                                        m_comm.Comm.WarnNoResponse(1000u * 90u); // warn after 90 seconds of silence
                                    }
                                    catch (SEHException exp)
                                    {
                                        m_comm.Driver.AuditMessage(AuditLevel.Message, exp.Message);
                                    }
                                    m_comm.Comm.DisconnectNoResponse(1000u * 30u * 60u); // abort after 30 minutes of silence
                                }
                            }
                            // give data to pumpview plugin here - it will try to immediately send
                            if (m_comm != null)
                            {
                                // Raw bytes, including partial lines and empty reads, go to pump
                                // view before any framing.
                                if (m_comm.PumpViewInterface != null)
                                    m_comm.PumpViewInterface.Send(readBuffer, uiread);
                            }

                            for (uint i = 0; i < uiread; ++i)
                            {
                                //...drop existing data...
                                //...lost this much of data - let's hope to catch up after the next line break
                                if (writeIdx >= MAX_FRAME_LENGTH)
                                {
                                    m_comm.Driver.AuditMessage(AuditLevel.Exception, "Spurious package, frame length exceeded, skipped");
                                    writeIdx = 0;
                                    break;
                                }
                                var b = readBuffer[i];
                                frameBuffer[writeIdx++] = b;

                                // break into a frame...
                                if (b == 0x0a)  // == '\n'
                                {
                                    // Each byte is widened one-to-one to a char, the reverse of
                                    // SendImpl's narrowing.
                                    char[] frame = new char[writeIdx];
                                    for (int k = 0; k < writeIdx; ++k)
                                        frame[k] = (char)frameBuffer[k];
                                    // ProcessFrame runs on this thread, so the Set that releases a
                                    // waiting sender happens here, and a slow ProcessFrame delays
                                    // reading.
                                    m_comm.ProcessFrame(frame);
                                    writeIdx = 0;
                                    doLoop = true;
                                }
                            }
                        } while (doLoop);
                    }
                    catch (NotSupportedException)
                    {
                        // A NotSupportedException from ProcessFrame stops the reader without an
                        // audit; the handlers below audit first, then do the same stop and
                        // Cleanup(true).
                        Stop();
                        m_comm.Cleanup(true);
                    }
                    catch (SEHException exp)
                    {
                        m_comm.Driver.AuditMessage(AuditLevel.Error, exp.Message);
                        m_comm.Driver.AuditMessage(AuditLevel.Exception, Properties.Resources.SEHException_reader_thread + exp.StackTrace);
                        //...more serrious - fails with a device likely offline - release driver thread      
                        Stop();
                        m_comm.Cleanup(true);
                    }
                    catch (Exception exp)
                    {
                        m_comm.Driver.AuditMessage(AuditLevel.Error, exp.Message);
                        m_comm.Driver.AuditMessage(AuditLevel.Exception, Properties.Resources.Exception_reader_thread + exp.StackTrace);
                        //...more serrious - fails with a device likely offline - release driver thread      
                        Stop();
                        m_comm.Cleanup(true);
                    }
                }
            }
        }

        #endregion
    }
}
