using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.IntegralSS.Properties;
using Mivotor.Torrerix.CmUsbTcpCommImp;


namespace Mivotor.Torrerix.IntegralSS
{

    /// <summary>
    /// Drives one USB link to the module. Callers serialise on m_LockObject in Transmit. The reader
    /// thread fills m_CmdRecvBuf and signals m_GotAFrameEvent, and the writer thread runs the
    /// driver's periodic device task. An SEHException is treated as fatal and leads to
    /// Cleanup(true). Any other exception is counted, or it closes the port so that the next send
    /// reopens it.
    /// </summary>
    internal class IRealComm : IUsbCommunication, IDisposable
    {
        // Maximum number of failed send attempts before closing the communication port
        private static readonly ushort m_MaxFailNumber = 5;

        /// <summary>
        /// With 1 the poll loop in SendCmd writes the frame once and waits once. Raising it allows
        /// another write and wait after a timeout, before the command is reported as failed.
        /// </summary>
        private readonly uint m_MaxNumberOfPolls = 1;

        // Header usually contains 6 bytes
        // 1 byte:  Start
        // 1 byte:  Sync
        // 2 bytes: Length                    
        // 2 bytes: Command
        private static readonly ushort m_PacketHeaderSize = 6;

        // The trailer contains only CRC value which has 4 bytes
        private static readonly ushort m_PacketTrailerSize = 4;

        // The wrapper has 10 bytes
        private static readonly ushort m_PacketWrapperSize = 10;

        // The maximum command data size and response data size are bigger than 
        // the settings in the firmware. This will allow host for future 
        // enhancement.
        private static readonly ushort m_PacketCommandDataMaxsize = 2048;
        /// <summary>
        /// Must hold the largest reply frame: header, data and 4 CRC bytes. The reader refuses any
        /// frame whose announced length would not fit here.
        /// </summary>
        private static readonly ushort m_PacketResponseDataMaxsize = 2480;

        private Driver m_Driver;
        private string m_UsbAddress;
        private string m_ProductName;

        private MUsbTcpComm m_UsbComm;

        // Variables required for CRC
        private UInt32[] m_CrcTable;

        private byte[] m_CmdSendBuf;
        private byte[] m_CmdRecvBuf;
        private byte[] m_TempBuffer; // a temporary buffer to holds data type

        private UInt32 m_SuccessiveBadStatusPolls;

        private bool m_Disposed;

        private UInt16 m_LastSendCommandID;

        public void Attach(Driver driver)
        {
            this.m_Driver = driver;
            // The lock object is created here, so Transmit must not be called before Attach.
            m_LockObject = new object();
        }

        public void Detach()
        {
        }

        /// <summary>
        /// Setup the USB address.
        /// </summary>
        /// <param name="address"></param>
        public void SetAddress(string address)
        {
            m_UsbAddress = address;
        }

        /// <summary>
        /// Set the USB product name.
        /// </summary>
        /// <param name="name"></param>
        public void SetProductName(string name)
        {
            m_ProductName = name;
        }

        /// <summary>
        /// Stop the Reader and Writer tasks.
        /// </summary>
        public void StopReaderTask()
        {
            if (m_ThreadStart)
            {
                m_ReaderTask.Stop();
                m_WriterTask.Stop();
            }
        }

        public MUsbTcpComm GetUsbComm()
        {
            return m_UsbComm;
        }

        public void Connect()
        {
            try
            {
                // Driver.Main is shared with other threads, so the wellness command is written
                // under the driver's data lock.
                lock (Driver.DataLock)
                {
                    if (Driver.Main != null)
                    {
                        // Send an invalid wellness command to avoid prolem related to a wrong sys_status. 
                        Driver.Main.WellnessCmd = 0xFFFF;
                    }
                }

                // Create notification event. Auto resetted.
                m_GotAFrameEvent = (new AutoResetEvent(false));

                //Create receive buffer.
                this.m_TempBuffer = new byte[m_PacketCommandDataMaxsize];
                // The send buffer holds the whole frame, header and CRC included. Command data
                // must therefore stay 10 bytes below this size, or PackageSendBuffer indexes past
                // the end.
                this.m_CmdSendBuf = new byte[m_PacketCommandDataMaxsize];
                this.m_CmdRecvBuf = new byte[m_PacketResponseDataMaxsize];

                //Start receive thread
                m_ReaderTask = new ReceiveTask(this);
                m_ReaderThread = new Thread(new ThreadStart(m_ReaderTask.ThreadReadProcedure));
                m_ReaderThread.Name = "Driver.IntegralSP_Comm_Real.ReaderThread";

                //Start writer thread
                m_WriterTask = new SendTask(this);
                m_WriterThread = new Thread(new ThreadStart(m_WriterTask.ThreadWriteProcedure));
                m_WriterThread.Name = "Driver.IntegralSP_Comm_Real.WriterThread";

                m_DeviceID = new MUsbTcpDeviceId();
                m_DeviceID.SetProduct(m_ProductName);
                m_DeviceID.SetAddress2(m_UsbAddress);

                m_UsbComm = new MUsbTcpComm();
                // The port is opened before the threads start. Otherwise the reader's first Read
                // and the writer's first device task would find no link.
                m_UsbComm.Open(m_DeviceID);
                if (m_UsbComm.IsOpenUSB())
                {
                    m_UsbComm.SelectBootCfg();
                }
                // The table has to exist before any frame is packed or checked, because ComputeCRC
                // indexes it.
                CreateCrcLookupTable();
                m_ReaderThread.Start(); //goes into STA/Pending i.e Receive Processed	
                m_WriterThread.Start(); // goes into STA/Pending  i.e send processed.

                // Set the flag which indicates the threads has been starter
                m_ThreadStart = true;
            }
            catch (SEHException ex)
            {
                if (Driver.Main != null)
                {
                    Driver.Main.Device.AuditMessage(AuditLevel.Warning, ex.Message);
                }
                // Cleanup(true) also clears the driver queues and disconnects the DDK, so a failed
                // connect leaves no pending work behind.
                Cleanup(true);
                throw;
            }
            catch (Exception ex)
            {
                if (Driver.Main != null)
                {
                    Driver.Main.Device.AuditMessage(AuditLevel.Warning, ex.Message);
                }

                Cleanup(true);
                throw;
            }
        }

        public void Disconnect()
        {
            try
            {
                // Wait to the two threads to stop
                if (m_ThreadStart)
                {
                    // The writer is stopped first, so no new device task issues commands while the
                    // link is torn down.
                    m_WriterTask.Stop();
                }

                if (m_GotAFrameEvent != null)
                {
                    // Releases any SendCmd still waiting up to 3 s for a reply, so the writer
                    // thread can leave its loop and be joined.
                    m_GotAFrameEvent.Set();
                }

                m_GotAFrameEvent = null;

                if (m_ThreadStart)
                {
                    // Each thread gets 10 s to finish on its own, then is aborted and given
                    // another 10 s. In the worst case that is 20 s per thread.
                    if (!m_WriterThread.Join(10 * 1000))
                    {
                        m_WriterThread.Abort();
                        if (!m_WriterThread.Join(10 * 1000))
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

                    // The reader is stopped only after the writer has ended, so no command is left
                    // waiting for a frame that nobody reads.
                    m_ReaderTask.Stop();

                    if (!m_ReaderThread.Join(10 * 1000))
                    {
                        m_ReaderThread.Abort();

                        if (!m_ReaderThread.Join(10 * 1000))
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
                }

                if (m_UsbComm.IsOpenUSB())
                {
                    m_UsbComm.Close();
                }
            }
            catch (SEHException ex)
            {
                Trace.WriteLine(ex.Message);

                if (Driver.Main != null)
                {
                    Driver.Main.Device.AuditMessage(AuditLevel.Error, ex.Message);
                }
                Cleanup(true);
                throw;
            }

            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);

                if (Driver.Main != null)
                {
                    Driver.Main.Device.AuditMessage(AuditLevel.Error, ex.Message);
                }

                Cleanup(true); // this might throw execptions!
                throw;
            }
            finally
            {
                // Runs on success as well. Tasks are stopped and the port closed in every case,
                // but the queues and the DDK are only reset on the error paths above.
                Cleanup(false);
            }
        }

        /// <summary>
        /// Can run from the caller's thread, the reader thread or the writer thread. Stopping tasks
        /// and setting the event are harmless when repeated. With signalToDDK true, Driver.Main is
        /// used without a null check.
        /// </summary>
        internal void Cleanup(bool signalToDDK)
        {
            m_WriterTask.Stop();
            m_ReaderTask.Stop();

            if (UsbComm.IsOpenUSB())
            {
                UsbComm.Close();
            }

            if (m_GotAFrameEvent != null)
            {
                m_GotAFrameEvent.Set();
            }

            m_GotAFrameEvent = null;

            if (signalToDDK)
            {
                if (Driver.Main.BackGroundQueue != null)
                {
                    Driver.Main.BackGroundQueue.Clear();
                }

                if (Driver.Main.SendQueue != null)
                {
                    Driver.Main.SendQueue.Clear();
                }

                if (Driver.Main.WaitQueue != null)
                {
                    Driver.Main.WaitQueue.Clear();
                }

                if (Driver.DDK != null)
                {
                    Driver.DDK.Disconnect();
                }
            }
        }

        /// <summary>
        /// Send a command to the FW to ask for response. 
        /// It can only be called by FastScan for the reasons below
        /// 1) FastScan asks for the commands of which there is no more data to send other than command itself.
        /// 2) It makes sequence of communication AsyncComm.Poll thread and FastScan timer even processing simple and 
        /// predicated since all communications are serialized to AsyncComm.Poll thread  excepting subscription command.
        /// </summary>
        /// <param name="subCmd">Sub command</param>
        /// <param name="rspData">Reponse data pointer</param>
        /// <param name="sizeRspData">Reponse data size</param>
        /// <returns> Reture true when success to receive response. False when fail to receive response</returns>
        public bool SendGetCmd(UInt16 subCmd, Byte[] rspData, UInt32 sizeRspData)
        {
            return Transmit(subCmd, null, 0, rspData, sizeRspData, (byte)SysCommandType.System);
        }

        public bool SendGetCmd(UInt16 subCmd, Byte[] cmdData, UInt32 sizeCmdData, Byte[] rspData, UInt32 sizeRspData)
        {
            return Transmit(subCmd, cmdData, sizeCmdData, rspData, sizeRspData, (byte)SysCommandType.System);

        }
        //--------------------- New routine for test to identify the system command either system or module type commmand ---

        /// <summary>
        /// Send a command to the FW to ask for response. 
        /// It can only be called by FastScan for the reasons below
        /// 1) FastScan asks for the commands of which there is no more data to send other than command itself.
        /// 2) It makes sequence of communication AsyncComm.Poll thread and FastScan timer even processing simple and 
        /// predicated since all communications are serialized to AsyncComm.Poll thread  excepting subscription command.
        /// </summary>
        /// <param name="subCmd">Sub command</param>
        /// <param name="rspData">Reponse data pointer</param>
        /// <param name="sizeRspData">Reponse data size</param>
        /// <returns> Reture true when success to receive response. False when fail to receive response</returns>
        public bool SendGetCmd(UInt16 subCmd, Byte[] rspData, UInt32 sizeRspData, Byte syscmd)
        {
            return Transmit(subCmd, null, 0, rspData, sizeRspData, syscmd);
        }

        public bool SendGetCmd(UInt16 subCmd, Byte[] cmdData, UInt32 sizeCmdData, Byte[] rspData, UInt32 sizeRspData, Byte syscmd)
        {
            return Transmit(subCmd, cmdData, sizeCmdData, rspData, sizeRspData, syscmd);

        }
        //--------------------- End of New routine ------------------------
        internal bool Transmit(UInt16 subCmd, byte[] cmdData, UInt32 sizeCmdData, byte[] rspData, UInt32 sizeRspData, byte sysCmd)
        {
            bool result = false;
            lock (m_LockObject)
            {
                try
                {
                    // This tread sleeping is very important for the polling operation.
                    // after get event m_GotAFrameEvent.Reset() has been successful
                    // other threads can still get access to m_CmdRecvBuf
                    // for example Client.Command_GetPumpStatus()
                    // to prevent that its slept befor command is send!
                    Thread.Sleep(2);

                    if (m_GotAFrameEvent != null)
                    {
                        // Clears a signal left by an earlier or unsolicited frame, so the wait in
                        // SendCmd only ends on the reply to this command.
                        m_GotAFrameEvent.Reset();
                    }
                    SendCmd(subCmd, cmdData, sizeCmdData, sysCmd);
                    // The reader copies a reply into m_CmdRecvBuf only under this lock.
                    lock (m_CmdRecvBuf)
                    {
                        result = ReceiveRsp(subCmd, rspData, sizeRspData);
                    }
                    // Any completed exchange, even one that returned false, resets the count of
                    // successive failures.
                    m_TotalFailNumber = 0;
                }
                catch (SEHException)
                {
                    // Fatal link errors tear the connection down and rethrow to the caller.
                    Cleanup(true);
                    throw;
                }
                catch (Exception ex)
                {
                    m_TotalFailNumber++;

                    // After more than m_MaxFailNumber successive failures, 6 with the value 5, the
                    // port is closed. The next SendCmd reopens it. Ordinary errors are only
                    // audited, and the call returns false.
                    if (m_TotalFailNumber > m_MaxFailNumber)
                    {
                        // Close USB port
                        if (UsbComm.IsOpenUSB())
                        {
                            UsbComm.Close();
                        }
                    }

                    if (Driver.Main != null)
                    {
                        Driver.Main.AuditMessage(AuditLevel.Message, ex.Message);
                    }
                }
            }
            return result;
        }

        #region Functions to send data to pump from PC

        /// <summary>
        ///  Send a command with command only (no data).
        /// </summary>
        /// <param name="subCmd">Sub command</param>
        /// <returns></returns>
        public void Send(UInt16 subCmd)
        {
            Transmit(subCmd, null, 0, null, 0, (byte)SysCommandType.System);
            return;
        }

        /// <summary>
        /// Send a command includes an array of bytes.
        /// </summary>
        /// <param name="subCmd">Sub command</param>
        /// <param name="data">A reference or a array of data to be sent</param>
        /// <returns></returns>
        public void Send(UInt16 subCmd, byte[] data)
        {
            UInt32 sizeCmdData = (UInt32)data.Length;
            Transmit(subCmd, data, sizeCmdData, null, 0, (byte)SysCommandType.System);
            return;
        }


        /// <summary>
        /// Send a command with a 16 bit unsigned integer.
        /// </summary>
        /// <param name="subCmd">Sub command</param>
        /// <param name="data">16 bit unsigned Integer</param>
        /// <returns></returns>
        public void Send(UInt16 subCmd, UInt16 data)
        {
            UInt32 sizeCmdData = sizeof(UInt16);
            // m_TempBuffer is replaced by a new array on every call, so the buffer allocated in
            // Connect is no longer used after the first typed Send. Byte order follows
            // BitConverter, little-endian on x86.
            m_TempBuffer = BitConverter.GetBytes(data);
            Transmit(subCmd, m_TempBuffer, sizeCmdData, null, 0, (byte)SysCommandType.System);
            return;
        }

        /// <summary>
        /// Send a command with float point value.
        /// </summary>
        /// <param name="subCmd">Sub command</param>
        /// <param name="data">floating value</param>
        /// <returns></returns>
        public void Send(UInt16 subCmd, float data)
        {
            UInt32 sizeCmdData = sizeof(float);
            m_TempBuffer = BitConverter.GetBytes(data);
            Transmit(subCmd, m_TempBuffer, sizeCmdData, null, 0, (byte)SysCommandType.System);
            return;
        }


        /// <summary>
        /// Send a command with a 64 bit signed integer.
        /// </summary>
        /// <param name="subCmd">Sub command</param>
        /// <param name="data">64 bit signed Integer</param>
        /// <returns></returns>
        public void Send(UInt16 subCmd, Int64 data)
        {
            UInt32 sizeCmdData = sizeof(Int64);
            m_TempBuffer = BitConverter.GetBytes(data);
            Transmit(subCmd, m_TempBuffer, sizeCmdData, null, 0, (byte)SysCommandType.System);
            return;
        }

        /// <summary>
        /// Send a command with a 64 bit unsigned integer.
        /// </summary>
        /// <param name="subCmd">Sub command</param>
        /// <param name="data">64 bit unsigned Integer</param>
        /// <returns></returns>
        public void Send(UInt16 subCmd, UInt64 data)
        {
            UInt32 sizeCmdData = sizeof(UInt64);
            m_TempBuffer = BitConverter.GetBytes(data);
            Transmit(subCmd, m_TempBuffer, sizeCmdData, null, 0, (byte)SysCommandType.System);
            return;
        }

        ushort m_TotalFailNumber;
        bool m_ThreadStart = false;

        /// <summary>
        /// Send a command to the pump and wait up to 3 seconds for its response.
        /// </summary>
        /// <param name="subCmd">Sub command</param>
        /// <param name="cmdData">Commmand data pointer</param>
        /// <param name="sizeCmdData">Commmand data size</param>
        /// <returns></returns>
        internal void SendCmd(ushort subCmd, byte[] cmdData, UInt32 sizeCmdData, Byte sysCmd)
        {
            // The reader compares incoming frames against this ID. It must be set before the frame
            // is written, or a fast reply could be dropped as unsolicited.
            m_LastSendCommandID = subCmd;

            UInt32 bufferLen = PackageSendBuffer(subCmd, cmdData, sizeCmdData, sysCmd);

            //Data is valid if poll result is PollOk  or PollParseError.
            m_SuccessiveBadStatusPolls = 0;

            bool poll_success = false;

            // Try to send and receive a few times if communication need to be recovered
            while (m_SuccessiveBadStatusPolls < m_MaxNumberOfPolls && !poll_success)
            {
                UInt32 bytesWritten = 0;

                // if communication ok or not polling current status then send
                if (!UsbComm.IsOpenUSB())
                {
                    // A port closed after earlier failures, by Transmit, OnPollFail or the reader,
                    // is reopened here before the write.
                    UsbComm.ReOpen();
                }
                m_UsbComm.Write(m_CmdSendBuf, bufferLen, ref bytesWritten);
                // A short write counts as an ordinary failure. The caller counts it, and the
                // command is not retried here.
                if (bytesWritten != bufferLen)
                {
                    throw new Exception(Resources.MSG_Comm_Err);
                }
                if (m_GotAFrameEvent != null)
                {
                    // Timeout in milliseconds = 3000 #Appnote500 requires to have 2s between query polls. FW has 1s rcvr watch dog timeout for some commands.
                    if (m_GotAFrameEvent.WaitOne(3000, false))
                    {
                        poll_success = true;
                    }
                    else
                    {
                        // no response in time
                        m_SuccessiveBadStatusPolls++;
                    }
                }
                else
                {
                    // no reply event after cleanup or disconnect, so no response can arrive
                    m_SuccessiveBadStatusPolls++;
                }
            }
            if (!poll_success)
            {
                string errorMessage = string.Format(Resources.MSG_Show_Err_CmdTimeOut, subCmd);

                Driver.Main.AuditMessage(AuditLevel.Message, errorMessage);
                // A timeout is raised as SEHException, so Transmit runs Cleanup(true) and the
                // whole connection is dropped. It is not counted as a single failure.
                throw new SEHException(Resources.MSG_Comm_Err);
            }

        }

        internal bool ReceiveRsp(ushort subCmd, byte[] rspData, UInt32 rspBufferSize)
        {
            // These sub command IDs mark calibration as done before the reply is checked. The flag
            // is set even if the reply later fails.
            bool isCalibrationCommand = subCmd == 306 || subCmd == 315 || (subCmd >= 513 && subCmd <= 540);
            if (isCalibrationCommand)
            {
                lock (Driver.DataLock)
                {
                    Driver.Main.IsCalibrationDone = true;
                }
            }


            uint responseDataSize = 0;
            UInt32 crc32 = 0;
            bool bSuccess = false;

            // The third & fourth byte contains length
            responseDataSize = (uint)(m_CmdRecvBuf[3] << 8);

            // The length field is little-endian. Bytes 2 and 3 of 0x06, 0x00 give 6: the 2-byte
            // command plus 4 data bytes.
            responseDataSize += m_CmdRecvBuf[2];

            // The length byte count includes the command field which is two bytes 
            uint responseSize = responseDataSize - sizeof(UInt16);

            // Compute CRC
            crc32 = ComputeCRC(m_CmdRecvBuf, responseDataSize + (uint)m_PacketTrailerSize);

            // Check CRC
            if (m_CmdRecvBuf[responseDataSize + (uint)m_PacketTrailerSize + 0] == (crc32 & 0xFF) &&
            m_CmdRecvBuf[responseDataSize + (uint)m_PacketTrailerSize + 1] == ((crc32 / 0x100) & 0xFF) &&
            m_CmdRecvBuf[responseDataSize + (uint)m_PacketTrailerSize + 2] == ((crc32 / 0x10000) & 0xFF) &&
            m_CmdRecvBuf[responseDataSize + (uint)m_PacketTrailerSize + 3] == ((crc32 / 0x1000000) & 0xFF))
            {
                // CRC OK
                byte sysCmd = SysCommand(m_CmdRecvBuf[5]);
                // Byte 5 is the high byte of the command field. Its top nibble is the system
                // command type.
                if ((byte)SysCommandType.Error != sysCmd)
                {
                    // A reply larger than the caller's buffer is rejected, not truncated. When
                    // rspData is null, rspBufferSize is 0, so any reply with data fails here.
                    if (responseSize > rspBufferSize)
                    {
                        throw new Exception(Resources.MSG_Comm_Err);
                    }

                    for (int i = 0; i < responseSize; i++)
                    {
                        rspData[i] = m_CmdRecvBuf[(int)m_PacketHeaderSize + i];
                    }

                    bSuccess = true;

                }
                else
                {
                    string errorMessage = string.Empty;
                    // For an error frame, byte 4, the low command byte, carries the error code.
                    ShowErrorMessage((CommandError)m_CmdRecvBuf[4],
                        subCmd,
                        ref errorMessage
                        );

                    // Only resync, buffer overflow and missing hardware fill the text and so
                    // escalate to SEHException and a full cleanup. Other error codes are only
                    // audited, and the call returns false.
                    if (errorMessage.Length > 0)
                    {
                        throw new SEHException(errorMessage);
                    }
                }
            }
            else
            {
                // if CRC error, Device closed communication and it has to be reopened 
                throw new Exception(Resources.MSG_USB_BAD_CRC);
            }

            return bSuccess;
        }

        internal void ShowErrorMessage(CommandError errorCode, UInt16 sendCmd, ref string strText)
        {
            var text = string.Empty;
            switch (errorCode)
            {
                case CommandError.Err_InvalidParameter:
                    text = string.Format(Resources.MSG_Show_Err_InvalidParam, sendCmd);
                    break;

                case CommandError.Err_UnknownCommand:
                    text = string.Format(Resources.MSG_Show_Err_UnknowCmd, sendCmd);
                    break;

                case CommandError.Err_ModuleInDirectControl:
                    text = string.Format(Resources.MSG_Show_Err_RelectCmd, sendCmd);
                    break;

                case CommandError.Err_DiagnosticIsRunnint:
                    text = string.Format(Resources.MSG_Show_Err_DiagIsRunning, sendCmd);
                    break;

                case CommandError.Err_CalibrationIsRunning:
                    text = string.Format(Resources.MSG_Show_Err_CalIsRunning, sendCmd);
                    break;

                case CommandError.Err_CRCCheckSumFailed:
                    text = string.Format(Resources.MSG_Show_Err_CRCFail, sendCmd);
                    break;

                case CommandError.Err_ResyncIsOccurred:
                    text = string.Format(Resources.MSG_Show_Err_Resync, sendCmd);
                    // Setting strText is what makes ReceiveRsp treat this error as fatal.
                    strText = text;
                    break;

                case CommandError.Err_CommBufferOverflow:
                    text = string.Format(Resources.MSG_Show_Err_BufOverflow, sendCmd);
                    strText = text;
                    break;

                case CommandError.Err_HardwareNotInstalled:
                    text = string.Format(Resources.MSG_Show_Err_NoHardware, sendCmd);

                    strText = text;
                    break;

                default:
                    // Codes outside the known set are audited but never escalate.
                    text = string.Format(Resources.MSG_Error_Unknown_Code, errorCode);
                    break;
            }

            if (text.Length > 0)
            {
                Driver.Main.AuditMessage(AuditLevel.Message, text);
            }

        }
        #endregion
        #region Send/Receive Thread

        // Sent tasks
        private class SendTask
        {
            readonly IRealComm m_Comm;
            bool m_KeepRunning = true;

            public SendTask(IRealComm comm)
            {
                m_Comm = comm;
            }

            internal void Stop()
            {
                // The flag is only read at the top of the loop. A running device task, plus up to
                // 500 ms of sleep, finishes before the thread exits.
                m_KeepRunning = false;
            }

            internal void OnPollFail(string message)
            {
                Trace.WriteLine("IntegralSS:OnPollFail Error: " + message);

                if (m_Comm.Driver.Main != null)
                {
                    m_Comm.Driver.Main.Device.AuditMessage(AuditLevel.Normal, message);
                }

                // Closing the port after a failed poll makes the next SendCmd reopen it, so the
                // link is re-established on the next command.
                if (m_Comm.m_UsbComm.IsOpenUSB())
                {
                    m_Comm.UsbComm.Close();
                }
            }

            public void ThreadWriteProcedure()
            {
                while (m_KeepRunning)
                {
                    try
                    {
                        if (m_Comm.Driver.Main != null)
                        {
                            // Commands are issued from here about every 500 ms plus the task's own
                            // run time. Exceptions from the task decide whether the link is kept
                            // or torn down.
                            m_Comm.Driver.Main.ProcessDeviceTask();
                        }
                        Thread.Sleep(500);
                    }
                    catch (SEHException ex)
                    {
                        if (m_Comm.Driver.Main != null)
                        {
                            m_Comm.Driver.Main.Device.AuditMessage(AuditLevel.Error, ex.Message);
                            m_Comm.Driver.Main.Device.AuditMessage(AuditLevel.Debug, ex.StackTrace);
                        }
                        // After a fatal error this thread ends its own loop first. Cleanup then
                        // stops the reader and clears the driver queues.
                        Stop();

                        m_Comm.Cleanup(true);
                    }
                    catch (Exception ex)
                    {
                        OnPollFail(ex.Message);
                    }
                }

            }
        }

        private class ReceiveTask
        {
            readonly IRealComm m_Comm;
            bool m_KeepRunning = true;
            /// <summary>
            /// The staging buffer is sized like m_CmdRecvBuf, so a frame accepted by the length
            /// check fits both.
            /// </summary>
            readonly byte[] m_Buffer = new byte[m_PacketResponseDataMaxsize];
            /// <summary>
            /// The frame is put together here and copied into m_CmdRecvBuf only when it is the
            /// awaited reply, so a later frame cannot change the reply while the sender reads it.
            /// </summary>
            readonly byte[] m_Frame = new byte[m_PacketResponseDataMaxsize];

            public ReceiveTask(IRealComm comm)
            {
                m_Comm = comm;
            }

            public void Stop()
            {
                m_KeepRunning = false;
            }

            public void ThreadReadProcedure()
            {
                while (m_KeepRunning)
                {
                    try
                    {
                        bool continueExternalLoop = false;
                        do
                        {
                            continueExternalLoop = false;
                            // check for start frame (or buffer with remaining from last frame (Busrter!)

                            UInt32 readNumber = 0;
                            // Reads byte by byte until the start byte 0x01 appears. A stray byte
                            // ends this pass, with continueExternalLoop false, so each stray byte
                            // costs the 10 ms sleep below.
                            m_Comm.UsbComm.Read(m_Buffer, 1, ref readNumber);
                            if (1 == readNumber && m_Buffer[0] != 1)
                            {
                                continue;
                            }
                            if (1 == readNumber && m_Buffer[0] == 1)
                            {
                                m_Frame[0] = m_Buffer[0];
                                readNumber = 0;
                                m_Comm.UsbComm.Read(m_Buffer, 3, ref readNumber);
                                // The sync byte 0x5A and the two length bytes are read together. A
                                // frame whose sync does not match is skipped silently, and the
                                // search for a start byte begins again.
                                if (3 == readNumber && m_Buffer[0] == 0x5A)
                                {
                                    m_Frame[1] = m_Buffer[0];
                                    m_Frame[2] = m_Buffer[1];
                                    m_Frame[3] = m_Buffer[2];
                                    // The rest of the frame is the length bytes plus the 4-byte
                                    // CRC. For length 6 that is 10 more bytes, stored from offset
                                    // 4, and the frame ends at byte 13. The extra 4 accounts for
                                    // the prefix already placed in m_Frame.
                                    int frameLength = ((m_Buffer[2] << 8) | m_Buffer[1]) + m_PacketTrailerSize;
                                    if (frameLength > m_Buffer.Length || frameLength + 4 > m_Comm.m_CmdRecvBuf.Length)
                                    {
                                        throw new Exception(Resources.MSG_Comm_Err);
                                    }
                                    UInt16 numReadFrame = (UInt16)(m_Buffer[2] << 8);
                                    numReadFrame += (UInt16)m_Buffer[1];
                                    numReadFrame += (UInt16)m_PacketTrailerSize;
                                    readNumber = 0;
                                    m_Comm.UsbComm.Read(m_Buffer, numReadFrame, ref readNumber);
                                    // A partial frame is an ordinary error. The port is closed and
                                    // reopened on the next send, which resynchronises the stream.
                                    if (readNumber == numReadFrame)
                                    {
                                        for (int i = 0; i < numReadFrame; i++)
                                        {
                                            m_Frame[4 + i] = m_Buffer[i];
                                        }

                                        // Indicate reception of valid packet
                                        UInt16 command = (UInt16)((m_Frame[5] & 0x0F) << 8);
                                        command += (UInt16)m_Frame[4];

                                        byte sysCmd = m_Comm.SysCommand(m_Frame[5]);

                                        // if Error command or command response then SetObject ResponseValid
                                        if ((byte)SysCommandType.Error == sysCmd || m_Comm.LastSendCommand == command)
                                        {
                                            lock (m_Comm.m_CmdRecvBuf)
                                            {
                                                Array.Copy(m_Frame, m_Comm.m_CmdRecvBuf, 4 + numReadFrame);
                                            }
                                            if (m_Comm.m_GotAFrameEvent != null)
                                            {
                                                m_Comm.m_GotAFrameEvent.Set();
                                            }

                                            // message is excepted one.
                                            continueExternalLoop = true;
                                        }
                                    }
                                    else
                                    {
                                        throw new Exception(Resources.MSG_Comm_Err);
                                    }
                                }
                            }
                        } while (continueExternalLoop);

                        Thread.Sleep(10);
                    }
                    catch (SEHException ex)
                    {
                        if (m_Comm.Driver.Main != null)
                        {
                            m_Comm.Driver.Main.Device.AuditMessage(AuditLevel.Error, ex.Message);
                            m_Comm.Driver.Main.Device.AuditMessage(AuditLevel.Debug, ex.StackTrace);
                        }
                        Stop();
                        m_Comm.Cleanup(true);
                    }
                    catch (Exception ex)
                    {
                        if (m_Comm.Driver.Main != null)
                        {
                            m_Comm.Driver.Main.Device.AuditMessage(AuditLevel.Normal, ex.Message);
                        }
                        // An ordinary read error closes the port but keeps this thread running.
                        // Reads resume once SendCmd reopens the link.
                        if (m_Comm.m_UsbComm.IsOpenUSB())
                        {
                            m_Comm.UsbComm.Close();
                        }
                    }
                }
            }
        }
        #endregion Send/Receive Thread

        #region Utility old


        Driver Driver
        {
            get
            {
                return m_Driver;
            }
        }


        void CreateCrcLookupTable()
        {
            UInt32 crc;
            byte bit;
            // Create Crc lookup table
            m_CrcTable = new UInt32[256];
            for (UInt32 i = 0; i < 256; i++)
            {
                crc = i;// put data in low byte
                for (UInt32 j = 0; j < 8; j++) // we process it one bit at a time!
                {
                    bit = (byte)(crc & 1);
                    if (bit != 0)
                    {
                        // 0xEDB88320 is the reflected CRC-32 polynomial, the one used by zlib and
                        // Ethernet. Each entry is the CRC of one byte value, processed LSB-first.
                        crc = (crc >> 1) ^ 0xEDB88320;
                    }
                    else
                    {
                        crc = (crc >> 1);
                    }
                }
                m_CrcTable[i] = crc;
            }
        }


        /// <summary>
        /// Package serial port data.
        /// </summary>
        /// <param name="subCmd">Sub command</param>
        /// <param name="cmdData">Data bytes to be sent</param>
        /// <param name="sizeCmdData">data size</param>
        /// <returns></returns>
        UInt32 PackageSendBuffer(UInt16 subCmd, byte[] cmdData, UInt32 sizeCmdData, byte sysCmd)
        {
            // The data size is truncated to 16 bits. Together with the 2 command bytes, it must
            // fit both the length field and m_CmdSendBuf.
            UInt16 commandDataSize = (UInt16)sizeCmdData;

            // Begin create send command buffer.

            // Start
            m_CmdSendBuf[0] = (byte)0x01;

            // Sync
            m_CmdSendBuf[1] = (byte)0x5A;

            // Length
            UInt16 length = (UInt16)(sizeof(UInt16) + commandDataSize);
            m_CmdSendBuf[2] = (byte)(length & 0xFF);
            m_CmdSendBuf[3] = (byte)(length / 0x100);

            // Command
            UInt16 command = Command(sysCmd, subCmd);
            m_CmdSendBuf[4] = (byte)(command & 0xFF);
            m_CmdSendBuf[5] = (byte)(command / (0x100));

            // Copy data if available
            if (cmdData != null && sizeCmdData > 0)
            {
                for (uint i = 0; i < sizeCmdData; i++)
                {
                    m_CmdSendBuf[(uint)m_PacketHeaderSize + i] = cmdData[i];
                }
            }

            UInt32 crc32;

            // Compute Checksum
            crc32 = 0;
            // The CRC runs over the header and data. The 4 CRC bytes follow, low byte first, the
            // same layout ReceiveRsp checks.
            crc32 = ComputeCRC(m_CmdSendBuf, (uint)commandDataSize + m_PacketHeaderSize);

            // Append CRC
            m_CmdSendBuf[commandDataSize + m_PacketHeaderSize + 0] = (byte)(crc32 & 0xFF);
            m_CmdSendBuf[commandDataSize + m_PacketHeaderSize + 1] = (byte)(((crc32 / 0x100) & 0xFF));
            m_CmdSendBuf[commandDataSize + m_PacketHeaderSize + 2] = (byte)(((crc32 / 0x10000) & 0xFF));
            m_CmdSendBuf[commandDataSize + m_PacketHeaderSize + 3] = (byte)(((crc32 / 0x1000000) & 0xFF));

            // Total frame size is the data plus 6 header bytes plus 4 CRC bytes. With 4 data bytes
            // it is 14.
            return (UInt32)commandDataSize + m_PacketWrapperSize;
        }


        UInt32 ComputeCRC(byte[] data, UInt32 size)
        {
            // Standard CRC-32 with an initial value of all ones and a final inversion, so it
            // matches the reflected table built in CreateCrcLookupTable.
            UInt32 crc32 = 0xFFFFFFFF; // CRC32 value set to 0xFFFFFFFF intially.
            UInt32 index;
            for (UInt32 i = 0; i < size; i++)
            {
                index = (crc32 ^ data[i]) & 0xFF;
                crc32 = ((crc32 >> 8) & 0x00FFFFFF) ^ m_CrcTable[index];
            }
            crc32 = ~crc32;
            return crc32;
        }


        private MUsbTcpComm UsbComm
        {
            get
            {
                return m_UsbComm;
            }
        }

        UInt16 Command(byte sysCmd, UInt16 subCmd)
        {
            return (UInt16)(sysCmd << 12 | subCmd & 0xFFF);
        }

        Byte SysCommand(UInt16 command)
        {
            return ((byte)(command >> 12));
        }

        Byte SysCommand(Byte command)
        {
            // Takes the top nibble of the high command byte, byte 5 of a frame. This is the same
            // value as SysCommand(UInt16) on the full command.
            return ((byte)(command >> 4));
        }

        UInt16 SubCommand(UInt16 command)
        {
            return ((UInt16)(command & 0xFFF));
        }

        UInt16 LastSendCommand
        {
            get
            {
                return m_LastSendCommandID;
            }
        }
        #endregion Utility old
        #region Clean Up


        #region IDispose member
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!m_Disposed)
            {
                if (disposing)
                {
                    // Only the USB object and the device ID are released. Threads and the event
                    // are ended by Disconnect or Cleanup, not here.
                    if (m_UsbComm != null)
                    {
                        m_UsbComm.Dispose();
                        m_UsbComm = null;
                    }

                    if (m_DeviceID != null)
                    {
                        m_DeviceID.Dispose();
                        m_DeviceID = null;
                    }
                }
                m_Disposed = true;
            }
        }
        #endregion IDispose member

        #endregion clean up

        #region Variables

        MUsbTcpDeviceId m_DeviceID;

        #region Received Packet Members, access to these variables is lock protected.

        /// <summary>
        /// Set to null during disconnect and cleanup. Every user checks it for null first, because
        /// other threads may clear it at any moment.
        /// </summary>
        AutoResetEvent m_GotAFrameEvent;




        ReceiveTask m_ReaderTask;
        Thread m_ReaderThread;


        SendTask m_WriterTask;
        Thread m_WriterThread;

        Object m_LockObject;

        #endregion Received Packet Members, access to these variables is lock protected.

        #endregion Variables
    }
}
