/*
 * Receives one detector's data stream on a background thread and turns it into data points for an
 * IChannel. Start records the first timestamp and listening socket, then launches the thread. The
 * thread accepts one connection and cuts the received text into DataNotification packages. Each
 * package becomes a batch of timestamped, scaled points. Stop signals the thread and waits for it.
 * Any error, timeout or peer close ends acquisition, calls NoMoreData on the channel and is
 * written to the audit trail. The thread and the callers of Start and Stop share
 * m_keepgoingDataThread and m_acquiringData.
 */
using System;
using System.Text;
using System.Threading;
using System.Net.Sockets;
using System.Diagnostics;
using Mivotor.Torrerix.Symbols;
using Symbols = Mivotor.Torrerix.Symbols;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using GC7890Client;

namespace GC7890Driver
{
    class SignalReader
    {
        /// <summary>
        /// The first package seen; later packages are built from its attributes and start-time
        /// node.
        /// </summary>
        private HP7890DataPackage m_firstDataPackage;
        private Thread m_dataReaderThread;
        private object m_StopLockObject = new object();
        private bool m_keepgoingDataThread;
        private IChannel m_channel;
        private Socket m_DataSocket;
        private double m_offset;
        /// <summary>
        /// Base retention for point 0 of the run; null is replaced by 0.0 when the first package is
        /// parsed.
        /// </summary>
        private double? m_FirstTimeStamp;
        /// <summary>
        /// Running point count since Start, so timestamps continue across packages instead of
        /// restarting at each one.
        /// </summary>
        private long m_AmountOfDataPoints;
        private const string m_DataNotificationStart = "<DataNotification";
        private const string m_DataNotificationEnd = "</DataNotification>";
        /// <summary>
        /// Cleared by Stop, so packages parsed afterwards are no longer handed to the channel.
        /// </summary>
        private bool m_acquiringData;
        private int m_detIdx;


        internal SignalReader(IChannel channel, int detIdx, double offset)
        {
            m_channel = channel;
            m_detIdx = detIdx;
            m_offset = offset;
            m_acquiringData = false;
        }

        /// <summary>
        /// Resets the point counter and base timestamp before the thread starts, so a restarted run
        /// numbers its points from 0 again.
        /// </summary>
        internal void Start(double? timeStampFirstDataPoint, Socket socket)
        {
            m_AmountOfDataPoints = 0;
            m_FirstTimeStamp = timeStampFirstDataPoint;
            m_DataSocket = socket;
            m_acquiringData = true;
            OpenReaderThread();
        }

        /// <summary>
        /// The lock makes concurrent Stop calls close the thread one at a time.
        /// </summary>
        internal void Stop()
        {
            lock(m_StopLockObject)
            {
                CloseReaderThread();
                m_acquiringData = false;
            }
        }


        /// <summary>
        /// Sets the keep-going flag before Start so the new thread does not exit at once; any
        /// failure to create or start the thread is swallowed.
        /// </summary>
        private void OpenReaderThread()
        {
            try
            {
                m_keepgoingDataThread = true;
                m_dataReaderThread = new Thread(DataReaderThreadBody);

                if (m_dataReaderThread != null)
                {
                    m_dataReaderThread.IsBackground = true;
                    // For example, detector index 2 gives "GC_2_DataReaderThread".
                    m_dataReaderThread.Name = String.Format("GC_{0:d}_DataReaderThread", m_detIdx);
                    m_dataReaderThread.Priority = ThreadPriority.Normal;
                    m_dataReaderThread.Start();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Clears the flag and waits up to 10 s for the thread to finish its loop. If it is still
        /// running, it is aborted and given another 10 s; each outcome is only traced. Because
        /// Receive uses a 5 s timeout, a blocked read normally ends within the first wait.
        /// </summary>
        private void CloseReaderThread()
        {
            try
            {
                if (m_dataReaderThread != null)
                {
                    m_keepgoingDataThread = false;


                    if (m_dataReaderThread.IsAlive == true && m_dataReaderThread.Join(10000) == false)
                    {
                        Trace.WriteLine("killing data reader thread");
                        m_dataReaderThread.Abort();

                        if (m_dataReaderThread.IsAlive == true && m_dataReaderThread.Join(10000) == false)
                        {
                            Trace.WriteLine("data reader thread didn't stop");
                        }
                        else
                        {
                            Trace.WriteLine("data reader thread stopped after killing");
                        }
                    }
                    else
                    {
                        Trace.WriteLine("data reader thread stopped");
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs on the reader thread: waits for the peer, accepts a single connection, then reads
        /// until told to stop or until the stream fails. The finally block shuts down and closes
        /// the accepted socket on every exit path.
        /// </summary>
        private void DataReaderThreadBody()
        {
            m_channel.AuditMessage(AuditLevel.Audit, "Create extended reader thread");

            if (m_DataSocket == null)
            {
                m_channel.AuditMessage(AuditLevel.Audit, "No socket for incoming data provided");
                return;
            }

            Socket ClientSocket = null;

            try
            {
                // Waits for the peer in short polls, so the stop flag is looked at while waiting.
                while (!m_DataSocket.Poll(100000, SelectMode.SelectRead))
                {
                    if (!m_keepgoingDataThread)
                        return;
                }
                // Only one client is accepted per Start; the listening socket itself is not closed
                // here.
                ClientSocket = m_DataSocket.Accept();

                if (ClientSocket == null)
                {
                    m_channel.AuditMessage(AuditLevel.Audit, "Could not connect to data socket");
                    return;
                }

                // Receive is outside the inner try, so 5 s without data raises a SocketException
                // that reaches the outer handler and ends acquisition.
                ClientSocket.ReceiveTimeout = 5000;


                byte[] buffer = new byte[ClientSocket.ReceiveBufferSize + 16];
                int bytesRead;

                string lastStringReceived = string.Empty;
                // Holds text received but not yet matched to a complete package, so a package
                // split across reads is completed by a later Receive.
                string allStringsNotProcessed = string.Empty;

                m_channel.AuditMessage(AuditLevel.Audit, "Reader thread is ready");
                while (m_keepgoingDataThread)
                {
                    bytesRead = ClientSocket.Receive(buffer);

                    if (bytesRead > 0)
                    {
                        try
                        {
                            lastStringReceived = Encoding.UTF8.GetString(buffer, 0, bytesRead);
                            allStringsNotProcessed += lastStringReceived;

                            // Extracts complete packages from the front of the buffer. For
                            // "ab<DataNotification x>1</DataNotification><Data", the first pass
                            // takes "<DataNotification x>1</DataNotification>" and leaves "<Data"
                            // to wait for more text.
                            int startIndex = allStringsNotProcessed.IndexOf(m_DataNotificationStart);
                            int endIndex = allStringsNotProcessed.IndexOf(m_DataNotificationEnd);

                            while (startIndex != -1 && endIndex != -1)
                            {
                                // Length spans from the start tag through the end of the closing
                                // tag.
                                int length = endIndex - startIndex + m_DataNotificationEnd.Length;

                                string dataPackageInString = allStringsNotProcessed.Substring(startIndex, length);
                                allStringsNotProcessed = allStringsNotProcessed.Substring(endIndex + m_DataNotificationEnd.Length);

                                HP7890DataPackage dataPackage;
                                // A first package replaces the stored reference one; any other
                                // package is decoded against the last stored first package.
                                if (HP7890DataPackage.IsFirstPackage(dataPackageInString))
                                {
                                    dataPackage = new HP7890DataPackage(dataPackageInString);
                                    m_firstDataPackage = dataPackage;
                                }
                                else
                                {
                                    dataPackage = new HP7890DataPackage(dataPackageInString, m_firstDataPackage.AttributesFirstPackage, m_firstDataPackage.StartTimeNode);
                                }

                                ParseDataPackage(dataPackage);

                                startIndex = allStringsNotProcessed.IndexOf(m_DataNotificationStart);
                                endIndex = allStringsNotProcessed.IndexOf(m_DataNotificationEnd);
                            }

                        }
                        catch (SocketException socketException)
                        {
                            // Errors while decoding stop the loop after this pass and signal
                            // NoMoreData; the XML case also logs the pending buffer and the last
                            // chunk received.
                            m_keepgoingDataThread = false;

                            m_channel.NoMoreData();
                            m_channel.AuditMessage(AuditLevel.Alarm, Properties.DetectorResources.ERR_LostAcquisitionSocket);
                            m_channel.AuditMessage(AuditLevel.Audit, "reader thread failed(1).");
                            m_channel.AuditMessage(AuditLevel.Audit, socketException.ToString());
                            m_channel.AuditMessage(AuditLevel.Audit, socketException.Message);
                            PrintServiceAuditMessage(socketException.StackTrace);
                        }
                        catch (XmlException classpackXmlException)
                        {
                            m_keepgoingDataThread = false;

                            m_channel.NoMoreData();
                            m_channel.AuditMessage(AuditLevel.Alarm, Properties.DetectorResources.ERR_DecodingDataPackage);
                            m_channel.AuditMessage(AuditLevel.Audit, "reader thread failed(2).");
                            m_channel.AuditMessage(AuditLevel.Audit, classpackXmlException.ToString());
                            m_channel.AuditMessage(AuditLevel.Audit, classpackXmlException.Message);
                            PrintServiceAuditMessage(classpackXmlException.StackTrace);
                            PrintServiceAuditMessage(allStringsNotProcessed);
                            PrintServiceAuditMessage("Last data package received");
                            PrintServiceAuditMessage(lastStringReceived);
                        }
                        catch (Exception e)
                        {
                            m_keepgoingDataThread = false;

                            m_channel.NoMoreData();
                            m_channel.AuditMessage(AuditLevel.Alarm, Properties.DetectorResources.ERR_AcqusitionFailed);
                            m_channel.AuditMessage(AuditLevel.Audit, "reader thread failed(3).");
                            m_channel.AuditMessage(AuditLevel.Audit, e.ToString());
                            m_channel.AuditMessage(AuditLevel.Audit, e.Message);
                            PrintServiceAuditMessage(e.StackTrace);
                        }
                    }
                    else
                    {
                        // The peer closed the connection; no more data will arrive.
                        m_keepgoingDataThread = false;
                        m_channel.NoMoreData();
                        m_channel.AuditMessage(AuditLevel.Alarm, Properties.DetectorResources.ERR_LostAcquisitionSocket);
                        m_channel.AuditMessage(AuditLevel.Audit, "reader thread: connection closed by peer.");
                    }
                    // Short pause between reads on top of the blocking Receive.
                    Thread.Sleep(10);
                }
            }
            catch (SocketException socketException)
            {
                // Reached by failures outside package decoding, including Accept, Poll and the
                // Receive timeout; the channel is told no more data will come.
                m_channel.NoMoreData();
                m_channel.AuditMessage(AuditLevel.Alarm, Properties.DetectorResources.ERR_LostAcquisitionSocket);
                m_channel.AuditMessage(AuditLevel.Audit, "reader thread failed(4).");
                m_channel.AuditMessage(AuditLevel.Audit, socketException.ToString());
                m_channel.AuditMessage(AuditLevel.Audit, socketException.Message);
                PrintServiceAuditMessage(socketException.StackTrace);
            }
            catch (Exception e)
            {
                m_channel.NoMoreData();
                m_channel.AuditMessage(AuditLevel.Alarm, Properties.DetectorResources.ERR_AcqusitionFailed);
                m_channel.AuditMessage(AuditLevel.Audit, "reader thread failed(5).");
                m_channel.AuditMessage(AuditLevel.Audit, e.ToString());
                m_channel.AuditMessage(AuditLevel.Audit, e.Message);
                PrintServiceAuditMessage(e.StackTrace);
            }
            finally
            {
                try
                {
                    if (ClientSocket != null)
                    {
                        ClientSocket.Shutdown(SocketShutdown.Both);
                        ClientSocket.Disconnect(true);
                        ClientSocket.Close();
                    }
                }
                catch (Exception e)
                {
                    m_channel.AuditMessage(AuditLevel.Audit, "reader thread failed(6).");
                    m_channel.AuditMessage(AuditLevel.Audit, e.ToString());
                    m_channel.AuditMessage(AuditLevel.Audit, e.Message);
                    PrintServiceAuditMessage(e.StackTrace);
                }
            }
        }

        /// <summary>
        /// Turns one package into data points. Point n of the run gets retention FirstTimeStamp +
        /// interval × n, with interval = 1000 / Frequency. The value is (raw − offset) × factor.
        /// For example, with frequency 50 the interval is 20, so the 4th point overall (n = 3) from
        /// a first timestamp of 0 lands at 60. A raw 120 with offset 20 and factor 0.5 gives 50.
        /// </summary>
        private void ParseDataPackage(HP7890DataPackage package)
        {
            if (package != null && package.DataPackage != null)
            {
                if (!m_FirstTimeStamp.HasValue)
                    m_FirstTimeStamp = 0.0;

                double interval = 0;
                double factor = 1;

                // Factor stays 1 when the channel has no signal factor property or it has no
                // value.
                if (m_channel.SignalFactorProperty != null)
                {
                    if (m_channel.SignalFactorProperty.Value.HasValue)
                    {
                        if (m_channel.SignalFactorProperty.Value.HasValue)
                        {
                            factor = m_channel.SignalFactorProperty.Value.Value;
                        }
                    }
                }

                // A missing or non-positive frequency leaves interval at 0, so every point in the
                // package gets the same retention, and an information message is written.
                if (package.Frequency.HasValue && package.Frequency.Value > 0)
                {
                    interval = 1000.0 / package.Frequency.Value;
                }
                else
                {
                    m_channel.AuditMessage(AuditLevel.Information, Properties.DetectorResources.ERR_NoValidDCRValue);
                }

                // Even when not acquiring, packages are still read and decoded, but no points are
                // counted or sent.
                if(m_acquiringData)
                {
                    Symbols.DataPointEx[] Package = new Symbols.DataPointEx[package.DataPackage.Length];
                    for (int i = 0; i < package.DataPackage.Length; ++i)
                    {

                        Package[i] = new Symbols.DataPointEx(m_FirstTimeStamp.Value + (interval * m_AmountOfDataPoints), (package.DataPackage[i]  - m_offset) * factor);
                        m_AmountOfDataPoints++;
                    }

                    m_channel.UpdateDataEx(Package);
                    if (Package.Length > 0)
                        Trace.WriteLine("timestamp: " + Package[Package.Length - 1].Retention.ToString() + " value: " + Package[Package.Length - 1].Data.ToString());
                }
            }
        }

        /// <summary>
        /// Splits text into 500-character audit messages; for example, 1200 characters become
        /// pieces of 500, 500 and 200. Null or empty text writes nothing.
        /// </summary>
        private void PrintServiceAuditMessage(string msg)
        {
            if (!string.IsNullOrEmpty(msg))
            {
                int MAX_LENGTH = 500;
                while (msg.Length > MAX_LENGTH)
                {
                    string sub = msg.Substring(0, MAX_LENGTH);
                    m_channel.AuditMessage(Symbols.AuditLevel.Audit, sub);
                    msg = msg.Substring(MAX_LENGTH);
                }
                
                m_channel.AuditMessage(Symbols.AuditLevel.Audit, msg);
            }
        }

    }
}
