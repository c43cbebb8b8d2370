/*
 * Carries protocol text over a USB channel to a module and back. Connect reads the product, module
 * address and dump options, opens the channel and starts a reader thread. ForwardMessage sends
 * each outgoing text as ASCII with a trailing newline, while the reader splits incoming bytes at
 * newlines and hands each frame to the formatter in Previous. A failure on connect, send, receive
 * or disconnect goes through Cleanup, which stops the reader, closes the channel, closes the
 * optional dump files and reports the reason to Previous. The dump writers are used from both the
 * caller's thread and the reader thread, and two lock objects guard them.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;
using Mivotor.Torrerix.CmUsbTcpCommImp;

namespace ModuleCommunication
{
    /// <summary>
    /// Implementing the Usb communication (Modules + iPort)
    /// 
    /// After initialization obtain the channel from the property Comm.
    /// A reader thread reads the incoming data and forwards each
    /// newline terminated frame to the formatter.
    /// 
    /// To send data call ForwardMessage with the text; a newline is appended.
    /// </summary>
    internal class UsbTransportLayer : BaseTransportLayer
    {
        public UsbTransportLayer()
        {
        }

        /// <summary>
        /// Created by Connect and used by the reader thread through Comm. It is null before the
        /// first Connect, so IsConnected checks it before asking the channel.
        /// </summary>
        MUsbTcpComm m_comm;

        internal MUsbTcpComm Comm
        {
            get { return m_comm; }
        }

        /// <summary>
        /// The reader object and its thread are created together in Connect. Stop only clears a
        /// flag, so the thread ends at its next loop check rather than at once.
        /// </summary>
        UsbReader m_reader;
        Thread m_readerThread;

        // 8192 is configured as the string buffert size of the hardware
        // it is wrong to be more tolerant here with input data
        const int MAX_FRAME_LENGTH = 8192;
        /// <summary>
        /// Filled from the "ModuleAddress" and "Product" options in Connect. A missing option keeps
        /// the value from an earlier Connect, and a value that is not a string becomes null.
        /// </summary>
        private string m_address2;
        private string m_product;
        /// <summary>
        /// Trace writers for sent and received text. They are non-null only while dumping is
        /// enabled, and every write or close goes through the matching lock below, so the reader
        /// thread and Cleanup never use a writer at the same time.
        /// </summary>
        private StreamWriter m_fileSentMessages;
        internal StreamWriter m_fileReceivedMessages;
        private string m_tracePath;
        /// <summary>
        /// Each lock guards only its own writer, so writing a sent line never waits on writing a
        /// received line.
        /// </summary>
        private object m_syncSentMessages = new object();
        private object m_syncReceivedMessages = new object();
        /// <summary>
        /// connect to instrument
        /// </summary>
        /// <returns></returns>
        public override bool Connect()
        {
            bool connected = false;
            string msg = "";
            m_tracePath = null;
            if(m_options.ContainsKey("Product"))
            {
                m_product = m_options["Product"] as string;
            }
            if(m_options.ContainsKey("ModuleAddress"))
            {
                m_address2 = m_options["ModuleAddress"] as string;
            }
            if(m_options.ContainsKey("DumpDirectory"))
            {
                m_tracePath = m_options["DumpDirectory"] as string;
            }
            try
            {
                // Dumping requires the "Dump" option to print exactly as True, which a boolean
                // true does, and a non-empty DumpDirectory. Both files are created anew in that
                // directory.
                if (m_options.ContainsKey("Dump") && m_options["Dump"]?.ToString() == "True" && !string.IsNullOrEmpty(m_tracePath))
                {
                    m_fileReceivedMessages = new StreamWriter(Path.Combine(m_tracePath, "ReceivedMessages.txt"));
                    m_fileSentMessages = new StreamWriter(Path.Combine(m_tracePath, "SentMessages.txt"));
                }
                else
                {
                    m_fileReceivedMessages = null;
                    m_fileSentMessages = null;
                }
            }
            catch (Exception ex)
            {
                // A failure while creating the dump files is only reported as an audit event, and
                // the connection attempt continues.
                string strEx = CommunicationHelper.FormatString(Properties.Resources.Exception_occurred, ex.Message, ex.StackTrace);
                EventManager.GetInstance().RaiseEvent(new CommunicationEvent(Communication.AuditMessage,
                    "DumpCommunication", AuditMessageLevel.Error, strEx));
            }

            try
            {
                // create the device id
                MUsbTcpDeviceId info = new MUsbTcpDeviceId();
                info.SetProduct(m_product);
                info.SetAddress2(m_address2);

                // create the communication channel
                m_comm = new MUsbTcpComm();

                // setup a reader that waits for the frame ends
                m_reader = new UsbReader(this);
                // The thread is created before the channel opens but started only after Open and
                // SelectNormCfg succeed, so the reader never calls Read on a channel that is not
                // open yet.
                m_readerThread = new Thread(new ThreadStart(m_reader.FrameReadThread));
                m_readerThread.Name = m_product + ".UsbTansportLayer.ReaderThread";

                // open the connection
                m_comm.Open(info);
                // select the normal configuration
                m_comm.SelectNormCfg();

                // start the reader
                m_readerThread.Start();

                // the module is found now
                connected = true;
                msg = CommunicationHelper.FormatString(Properties.Resources.successfully_connected_to_external_device, m_address2);
                EventManager.GetInstance().RaiseEvent(new CommunicationEvent(Communication.AuditMessage, "",
                                            AuditMessageLevel.Normal, msg));
            }
            catch (SEHException sex)
            {
                // Every connect failure is reported at Service level and cleaned up with
                // ConnectFailure, which also informs Previous. It is then rethrown as a plain
                // Exception that carries only the formatted message; the original exception is not
                // attached.
                msg = CommunicationHelper.FormatString(Properties.Resources.failure_during_connecting_to_external_device, m_product, m_address2, sex.Message);
                EventManager.GetInstance().RaiseEvent(new CommunicationEvent(Communication.AuditMessage,
                                               "ErrorOnConnect", AuditMessageLevel.Service, msg));
                Cleanup(DisconnectReasonType.ConnectFailure);
                throw (new Exception(msg));
            }
            catch (Exception ex)
            {
                msg = CommunicationHelper.FormatString(Properties.Resources.failure_during_connecting_to_external_device, m_product, m_address2, ex.Message);
                EventManager.GetInstance().RaiseEvent(new CommunicationEvent(Communication.AuditMessage,
                                               "ErrorOnConnect", AuditMessageLevel.Service, msg));
                Cleanup(DisconnectReasonType.ConnectFailure);
                throw (new Exception(msg));
            }

            // This line is reached only on success, so Connect either returns true or throws; it
            // never returns false.
            return connected;
        }
        /// <summary>
        /// stop reader (allow maximum duration for a complete POST response)
        /// close dll
        /// </summary>
        /// <returns></returns>
        public override bool Disconnect()
        {
            bool closed = false;

            try
            {
                // called from the main thread
                Trace.WriteLine("stopping reader thread");

                // stop reader
                m_reader.Stop();
                // terminate the current connection
                if (Thread.CurrentThread != m_readerThread && m_readerThread != null)
                {
                    // Waits up to 10000 ms for the loop to notice the cleared flag, then aborts
                    // the thread and waits another 10000 ms. Disconnect can therefore block for
                    // about 20 seconds. The wait is skipped when Disconnect runs on the reader
                    // thread itself, which would otherwise wait on itself.
                    if (m_readerThread.Join(10000)) // 10 seconds in ms
                    {
                        Trace.WriteLine("reader thread stopped");
                    }
                    else
                    {
                        Trace.WriteLine("killing reader thread");
                        m_readerThread.Abort();
                        // THis causes a 10Second lag
                        if (m_readerThread.Join(10000))
                        {
                            Trace.WriteLine("reader thread stopped after killing");
                        }
                        else
                        {
                            Trace.WriteLine("reader thread didn't stop");
                        }
                    }
                }

                // The dump files are closed before Cleanup runs, so the disconnect-reason lines
                // that Cleanup writes are dropped on a normal disconnect.
                CloseDumpFileReceived(); ;
                CloseDumpFileSent();

                closed = true;
            }
            catch (SEHException sex)
            {
                Trace.WriteLine("Exception during disconnect" + sex.StackTrace);
                string msg = CommunicationHelper.FormatString(Properties.Resources.failure_during_disconnecting_from_external_device
                                                            , m_address2, sex.Message);
                // On failure, Cleanup runs here with DisconnectFailure and again from the finally
                // block with Request, so Previous.OnDisconnect is called twice.
                Cleanup(DisconnectReasonType.DisconnectFailure);
                throw (new Exception(msg));
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Exception during disconnect" + ex.StackTrace);
                string msg = CommunicationHelper.FormatString(Properties.Resources.failure_during_disconnecting_from_external_device
                                                            , m_address2, ex.Message);
                Cleanup(DisconnectReasonType.DisconnectFailure);
                throw (new Exception(msg));
            }
            finally
            {
                // Runs on every path, so a successful disconnect also closes the channel and
                // notifies Previous with the reason Request.
                Cleanup(DisconnectReasonType.Request);
            }

            return closed;
        }

        /// <summary>
        /// is connected?
        /// </summary>
        /// <returns></returns>
        public override bool IsConnected()
        {
            // False before any Connect. Afterwards the result follows the channel's own IsOpen,
            // which stays false once Cleanup has closed it.
            bool connected = false;
            if (m_comm != null)
            {
                connected = m_comm.IsOpen();
            }
            return connected;
        }

        /// <summary>
        /// write data to instrument
        /// </summary>
        /// <param name="text"> text to write</param>
        /// <param name="header"> unused</param>
        /// <returns></returns>
        public override TransactionStatus ForwardMessage(string text, Dictionary<string, string> header)
        {
            try
            {
                Trace.WriteLine("(" + DateTime.UtcNow.Ticks + ") Send: " + text);
                // The newline is the frame end the receiving side also splits on, so "Reset" goes
                // out as six bytes. ASCIIEncoding turns any non-ASCII character into '?'.
                text += "\n";
                byte[] bText = new ASCIIEncoding().GetBytes(text);
                UInt32 written = 0;
                m_comm.Write(bText, (UInt32)bText.GetLength(0), ref written);
                // A short write is only reported. The method still returns Forwarded, so callers
                // cannot tell it apart from a complete write.
                if (written != bText.GetLength(0))
                {
                    EventManager manager = EventManager.GetInstance();
                    string msg = Properties.Resources.eos_send_couldNotWriteAllBytes;
                    manager.RaiseEvent(new CommunicationEvent(Communication.AuditMessage,
                        "ExceptionDuringSendMessage", AuditMessageLevel.Error, msg));
                }
                if (m_fileSentMessages != null)
                {
                    // text still holds the appended newline here, so each sent entry in the dump
                    // is followed by an empty line.
                    WriteDumpLineSent(string.Format("{0:yyyy/MM/dd - HH:mm:ss.fffffff}   sent: {1}",
                        DateTime.UtcNow, text));
                }
            }
            catch (SEHException sex)
            {
                Trace.WriteLine("Exception during ForwardMessage" + sex.StackTrace);
                WriteDumpLineSent(string.Format("{0:yyyy/MM/dd - HH:mm:ss.fffffff}   Exception {1}",
                    DateTime.UtcNow, sex.Message));
                // Send errors do not throw: the exception is written to the dump before Cleanup
                // closes it, the connection is torn down with WriteFailure, and Disconnected is
                // returned.
                Cleanup(DisconnectReasonType.WriteFailure);
                return (TransactionStatus.Disconnected);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Exception during PostMessage" + ex.StackTrace);
                WriteDumpLineSent(string.Format("{0:yyyy/MM/dd - HH:mm:ss.fffffff}   Exception {1}",
                    DateTime.UtcNow, ex.Message));
                Cleanup(DisconnectReasonType.WriteFailure);
                return (TransactionStatus.Disconnected);
            }

            return (TransactionStatus.Forwarded);
        }

        /// <summary>
        /// Clears the reader flag and closes the channel first, so the reader's next empty Read
        /// finds IsOpen false and its loop ends. It then writes the reason into each open dump file
        /// and closes it, and tells Previous last. It runs on the caller's thread and on the reader
        /// thread, needs Previous to be set, and needs Connect to have created the reader and
        /// channel.
        /// </summary>
        private void Cleanup(DisconnectReasonType reason)
        {
            m_reader.Stop();

            m_comm.Close();

            WriteDumpLineReceived(string.Format("{0:yyyy/MM/dd - HH:mm:ss.fffffff}   Disconnect reason: {1}",
                DateTime.UtcNow, reason));
            CloseDumpFileReceived();
            m_fileReceivedMessages = null;
            WriteDumpLineSent(string.Format("{0:yyyy/MM/dd - HH:mm:ss.fffffff}   Disconnect reason: {1}",
                DateTime.UtcNow, reason));
            CloseDumpFileSent();
            m_fileSentMessages = null;
            Previous.OnDisconnect(reason);
        }

        private void ProcessFrame(string response)
        {
            try
            {
                if (m_fileReceivedMessages != null)
                {
                    WriteDumpLineReceived(string.Format("{0:yyyy/MM/dd - HH:mm:ss.fffffff}   response: {1}",
                        DateTime.UtcNow, response));
                }
                // Runs on the reader thread for each complete frame, which is dumped before it
                // goes to Previous with no header. NotSupportedException is rethrown so the reader
                // loop's handler stops reading and cleans up. Any other exception from the
                // formatter is audited and swallowed, so one bad frame does not end reading.
                Previous.MessageReceived(response, null);
            }
            catch (System.NotSupportedException)
            {
                // the thread has been aborted after the NO-response timeout
                throw;
            }
            catch (SEHException sex)
            {
                EventManager manager = EventManager.GetInstance();
                string msg = CommunicationHelper.FormatString(Properties.Resources.Exception_occurred, sex.Message, sex.StackTrace);
                manager.RaiseEvent(new CommunicationEvent(Communication.AuditMessage,
                    "ExceptionDuringReceivingMessage", AuditMessageLevel.Service, msg));
            }
            catch (Exception ex)
            {
                EventManager manager = EventManager.GetInstance();
                string msg = CommunicationHelper.FormatString(Properties.Resources.Exception_occurred, ex.Message, ex.StackTrace);
                manager.RaiseEvent(new CommunicationEvent(Communication.AuditMessage,
                    "ExceptionDuringReceivingMessage", AuditMessageLevel.Service, msg));
            }
        }

        /// <summary>
        /// Ignores null lines and a closed writer, and reports write errors as audit events instead
        /// of throwing, so dumping never interrupts receiving.
        /// </summary>
        private void WriteDumpLineReceived(string line)
        {
            lock (m_syncReceivedMessages)
            {
                if (m_fileReceivedMessages != null && line != null)
                {
                    try
                    {
                        m_fileReceivedMessages.WriteLine(line);
                    }
                    catch (Exception ex)
                    {
                        string strEx = CommunicationHelper.FormatString(Properties.Resources.Exception_occurred, ex.Message, ex.StackTrace);
                        EventManager.GetInstance().RaiseEvent(new CommunicationEvent(Communication.AuditMessage,
                            "DumpCommunication", AuditMessageLevel.Error, strEx));
                    }
                }
            }
        }

        /// <summary>
        /// The writer is set to null even when Close throws, so later writes become no-ops and a
        /// second close does nothing.
        /// </summary>
        private void CloseDumpFileReceived()
        {
            lock (m_syncReceivedMessages)
            {
                if (m_fileReceivedMessages != null)
                {
                    try
                    {
                        m_fileReceivedMessages.Close();
                    }
                    catch (Exception ex)
                    {
                        string strEx = CommunicationHelper.FormatString(Properties.Resources.Exception_occurred, ex.Message, ex.StackTrace);
                        EventManager.GetInstance().RaiseEvent(new CommunicationEvent(Communication.AuditMessage,
                            "DumpCommunication", AuditMessageLevel.Error, strEx));
                    }
                    m_fileReceivedMessages = null;
                }
            }
        }
        /// <summary>
        /// Same rules as the received-side helper, under the sent-side lock, so a dump error never
        /// breaks sending.
        /// </summary>
        private void WriteDumpLineSent(string line)
        {
            lock (m_syncSentMessages)
            {
                if (m_fileSentMessages != null && line != null)
                {
                    try
                    {
                        m_fileSentMessages.WriteLine(line);
                    }
                    catch (Exception ex)
                    {
                        string strEx = CommunicationHelper.FormatString(Properties.Resources.Exception_occurred, ex.Message, ex.StackTrace);
                        EventManager.GetInstance().RaiseEvent(new CommunicationEvent(Communication.AuditMessage,
                            "DumpCommunication", AuditMessageLevel.Error, strEx));
                    }
                }
            }
        }

        /// <summary>
        /// As on the received side, the writer ends up null whether or not Close succeeds.
        /// </summary>
        private void CloseDumpFileSent()
        {
            lock (m_syncSentMessages)
            {
                if (m_fileSentMessages != null)
                {
                    try
                    {
                        m_fileSentMessages.Close();
                    }
                    catch (Exception ex)
                    {
                        string strEx = CommunicationHelper.FormatString(Properties.Resources.Exception_occurred, ex.Message, ex.StackTrace);
                        EventManager.GetInstance().RaiseEvent(new CommunicationEvent(Communication.AuditMessage,
                            "DumpCommunication", AuditMessageLevel.Error, strEx));
                    }
                    m_fileSentMessages = null;
                }
            }
        }

        #region Receive thread
        /// <summary>
        /// this is the reader class which gets callbacks for
        /// incoming data
        /// </summary>
        internal class UsbReader
        {
            /// <summary>
            /// Cleared by Stop from any thread, including through Cleanup, and also by the loop
            /// itself when the channel reports closed. The loop checks it once per outer pass.
            /// </summary>
            private bool m_keepgoing;
            private UsbTransportLayer m_comm;
            /// <summary>
            /// constructor
            /// </summary>
            public UsbReader(UsbTransportLayer comm)
            {
                m_comm = comm;
                m_keepgoing = true;
            }
            /// <summary>
            /// stops the receive thread
            /// </summary>
            public void Stop()
            {
                m_keepgoing = false;
            }
            /// <summary>
            /// the receive thread implementation
            /// </summary>
            public void FrameReadThread()
            {
                Thread.CurrentThread.Priority = ThreadPriority.Highest;
                string msg;

                // buffer for each transfer
                // MDT has a max transer size of 158720
                // MHAN a max transfer of 40960

                // MDT / MSQD both use max 20k data
                byte[] buffer = new byte[158720];

                EventManager manager = EventManager.GetInstance();
                // Holds the bytes of the current frame across reads. It is never cleared, so bytes
                // of an earlier, longer frame remain beyond frameLength. skipNext marks that the
                // bytes up to the next newline belong to a dropped frame.
                byte[] frame = new byte[MAX_FRAME_LENGTH];
                int frameLength = 0;
                bool skipNext = false;

                // The inner loop reads again immediately as long as the previous chunk contained a
                // frame end. A chunk without one, including an empty read, ends the inner pass,
                // and the thread then sleeps 10 ms.
                while (m_keepgoing)
                {
                    try
                    {
                        bool done = false;
                        do
                        {
                            done = false;
                            // read receives the number of bytes the channel placed in buffer, from
                            // 0 up to the buffer's 158720 bytes.
                            UInt32 read = 0;

                            // one read until we wait for the next data
                            // workaround because Win7 64 bit doesn't release the driver interface
                            // after the first write to it but only the second
                            m_comm.Comm.Read(buffer, (UInt32)buffer.GetLength(0), ref read);

                            // data is there or has more data so call again
                            if (read == 0)
                            {
                                // listeners broken?
                                if (m_comm.Comm.IsOpen() == false)
                                    m_keepgoing = false;

                                // wait for the data to be read
                                if (m_comm.Comm.WaitForIO(10))
                                {
                                    // try again
                                }
                                else
                                {
                                    // Reached when nothing was read and no I/O arrived within 10
                                    // ms. SEH errors from WarnNoResponse are only audited, so the
                                    // loop keeps running.
                                    try
                                    {
                                        m_comm.Comm.WarnNoResponse(15000);
                                    }
                                    catch (SEHException sex)
                                    {
                                        msg = CommunicationHelper.FormatString(Properties.Resources.Exception_occurred, sex.Message, sex.StackTrace);
                                        manager.RaiseEvent(new CommunicationEvent(Communication.AuditMessage,
                                            "ErrorReadingMessage", AuditMessageLevel.Service, msg));
                                    }
                                }
                            }

                            for (UInt32 i = 0; i < read; i++)
                            {
                                byte a = buffer[i];
                                // A frame of up to 8192 bytes, including its newline, passes
                                // through. For a 9000-byte line, the 8193rd byte finds frameLength
                                // at 8192, so the collected bytes are dropped and an event is
                                // raised. The remaining 808 bytes, including the newline, are then
                                // collected and skipped.
                                if (frameLength >= MAX_FRAME_LENGTH)
                                {
                                    // frame exceeds the hardware string buffer size:
                                    // drop it and discard the remainder up to its frame end
                                    manager.RaiseEvent(new CommunicationEvent(Communication.AuditMessage,
                                        "ErrorReadingMessage", AuditMessageLevel.Service,
                                        "Received frame exceeds " + MAX_FRAME_LENGTH + " bytes and was discarded"));
                                    frameLength = 0;
                                    skipNext = true;
                                }
                                frame[frameLength++] = a;
                                // found the frame end
                                if (a == (byte)10)
                                {
                                    // Decodes the whole array and cuts at the first newline. The
                                    // current frame starts at index 0 and holds exactly one
                                    // newline at its end, so older bytes are cut off: after
                                    // "ABCDEF" and then "XY", the array reads "XY\nDEF\n" and the
                                    // result is "XY". A carriage return before the newline stays
                                    // in the text.
                                    string response = new ASCIIEncoding().GetString(frame);
                                    response = response.Remove(response.IndexOf("\n"));
                                    // and send it into the OS
                                    if (skipNext)
                                    {
                                        skipNext = false;
                                    }
                                    else
                                    {
                                        // Frames are handed on in arrival order, on this thread,
                                        // and the next frame is not read until ProcessFrame
                                        // returns.
                                        m_comm.ProcessFrame(response);
                                    }
                                    frameLength = 0;
                                    done = true;
                                }
                            }
                        } while (done == true);

                        // Applies only when the last chunk ended without a frame end, and keeps
                        // the loop from spinning while the module is silent.
                        Thread.Sleep(10);
                    }
                    catch (System.NotSupportedException nosup)
                    {
                        // this is the expected termination message
                        try
                        {
                            // Stops the loop, records the exception in the dump while the file is
                            // still open, and tears down with ReadFailure. Errors during this
                            // teardown are only audited.
                            Stop();
                            m_comm.WriteDumpLineReceived(string.Format("{0:yyyy/MM/dd - HH:mm:ss.fffffff}   NotSupportedException: {1} {2}",
                                DateTime.UtcNow, nosup.Message, nosup.StackTrace));
                            m_comm.Cleanup(DisconnectReasonType.ReadFailure);
                        }
                        catch (Exception ex)
                        {
                            msg = CommunicationHelper.FormatString(Properties.Resources.Exception_occurred, ex.Message, ex.StackTrace);
                            manager.RaiseEvent(new CommunicationEvent(Communication.AuditMessage,
                                "ErrorReadingMessage", AuditMessageLevel.Service, msg));
                        }
                    }
                    catch (SEHException sex)
                    {
                        try
                        {
                            m_comm.WriteDumpLineReceived(string.Format("{0:yyyy/MM/dd - HH:mm:ss.fffffff}   SEHException: {1} {2}",
                                DateTime.UtcNow, sex.Message, sex.StackTrace));
                            // Error code 234 is treated as non-fatal. A warning and a Service
                            // event are raised, and skipNext discards the next completed frame.
                            // frameLength is not reset, so bytes collected before the error stay
                            // part of that discarded frame.
                            if ((sex.InnerException as ExternalException)?.ErrorCode == 234)
                            {
                                // Driver sends back 234 (More data is available) if it detects it is reading too fast
                                // -> ignore
                                manager.RaiseEvent(new CommunicationEvent(Communication.AuditMessage,
                                    "", AuditMessageLevel.Warning, sex.Message));
                                msg = CommunicationHelper.FormatString(Properties.Resources.Exception_occurred, sex.Message, sex.StackTrace);
                                manager.RaiseEvent(new CommunicationEvent(Communication.AuditMessage,
                                    "ErrorReadingMessage", AuditMessageLevel.Service, msg));
                                skipNext = true;
                            }
                            else
                            {
                                // Any other SEH error aborts reading. An Abort event is raised,
                                // then Stop and Cleanup with ReadFailure end the loop and the
                                // connection.
                                manager.RaiseEvent(new CommunicationEvent(Communication.AuditMessage,
                                    "", AuditMessageLevel.Abort, sex.Message));
                                msg = CommunicationHelper.FormatString(Properties.Resources.SEHException_reader_thread, sex.Message, sex.StackTrace);
                                manager.RaiseEvent(new CommunicationEvent(Communication.AuditMessage,
                                    "ErrorReadingMessage", AuditMessageLevel.Service, msg));
                                Stop();
                                m_comm.Cleanup(DisconnectReasonType.ReadFailure);
                            }
                        }
                        catch (Exception ex)
                        {
                            manager.RaiseEvent(new CommunicationEvent(Communication.AuditMessage,
                                "", AuditMessageLevel.Abort, ex.Message));
                            msg = CommunicationHelper.FormatString(Properties.Resources.Exception_occurred, ex.Message, ex.StackTrace);
                            manager.RaiseEvent(new CommunicationEvent(Communication.AuditMessage,
                                "ErrorHandlingException", AuditMessageLevel.Service, msg));
                        }
                    }
                    catch (Exception ex)
                    {
                        // Cleanup stops m_reader, which is this reader because Connect created it
                        // for this transport, so the loop also ends on this path without an
                        // explicit Stop.
                        msg = CommunicationHelper.FormatString(Properties.Resources.Exception_occurred, ex.Message, ex.StackTrace);
                        manager.RaiseEvent(new CommunicationEvent(Communication.AuditMessage,
                            "ErrorReadingMessage", AuditMessageLevel.Service, msg));
                        try
                        {
                            m_comm.WriteDumpLineReceived(string.Format("{0:yyyy/MM/dd - HH:mm:ss.fffffff}   Exception within exception handling: {1} {2}",
                                DateTime.UtcNow, ex.Message, ex.StackTrace));
                            m_comm.Cleanup(DisconnectReasonType.ReadFailure);
                        }
                        catch (Exception e)
                        {
                            msg = CommunicationHelper.FormatString(Properties.Resources.Exception_occurred, e.Message, e.StackTrace);
                            manager.RaiseEvent(new CommunicationEvent(Communication.AuditMessage,
                                "ErrorHandlingException", AuditMessageLevel.Service, msg));
                        }
                    }
                }
            }
        }
        #endregion
    }
}
