/*
 * Sends commands to a USB device one at a time through a data provider and passes each checked
 * reply to the command's callback. Callers queue commands with Add, and a timer queues the status
 * commands of every symbol group at each tick. A background thread started by Open takes commands
 * off the queue and calls Execute for each one. Execute holds m_LockObject while TransmitCommand
 * builds and writes a packet, TryGetResponse reads a framed reply into ReceivedBuffer, and
 * ProcessResponse checks its CRC and size before the callback runs. An optional CommunicationLock
 * decides which commands may run, and Open must come first because it allocates the buffers and
 * builds the CRC table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Threading;
using System.Timers;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.DDK.IC.Common.Properties;
using Mivotor.Torrerix.Symbols;
using AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel;

namespace Mivotor.Torrerix.DDK.IC.Common.Communication
{
    /// <summary>
    /// Contains the main communication logic
    /// </summary>
    public class Communication : ICommunication, IDisposable
    {
        /// <summary>
        /// Size of SenderBuffer, ReceivedBuffer and the scratch buffer used for reads.
        /// TryGetResponse rejects a reply whose length field plus CRC would not fit.
        /// </summary>
        internal static readonly ushort m_MaxUsbBufferSize = 4096;

        /// <summary>
        /// Default for ResponseTimeout. Firmware download commands use
        /// TimeoutForFirmwareDownloadCmd instead.
        /// </summary>
        private static readonly TimeSpan m_DefaultResponseTimeout = TimeSpan.FromSeconds(8);
        /// <summary>
        /// StopThread waits this long on Join before it aborts the thread, and waits this long
        /// again after the abort.
        /// </summary>
        private static readonly TimeSpan m_DefaultStopThreadTimeout = TimeSpan.FromSeconds(2);
        /// <summary>
        /// AddCmdToQueue uses this comparer so that a command equal to one already waiting is not
        /// queued a second time.
        /// </summary>
        private static readonly CommandComparer s_CommandComparer = new CommandComparer();

        /// <summary>
        /// Interval in milliseconds given to the status timer when it is first created.
        /// </summary>
        private static readonly int m_DefaultSymbolStatusUpdateInterval = 500;
        /// <summary>
        /// This and the next two fields index the three bytes read after the protocol byte: the
        /// marker first, then the low and high bytes of the length.
        /// </summary>
        private static readonly int m_Marker = 0;
        private static readonly int m_LowByte = 1;
        private static readonly int m_HighByte = 2;
        /// <summary>
        /// Offset of the payload in ReceivedBuffer. It skips the protocol byte, the marker, two
        /// length bytes and two command-id bytes.
        /// </summary>
        private static readonly ushort m_PacketHeaderSize = 6;
        /// <summary>
        /// Sleep before the first read in TryGetResponse.
        /// </summary>
        private static readonly TimeSpan m_DefaultDelayBeforeCheckResponse = TimeSpan.FromMilliseconds(2);
        /// <summary>
        /// Pause between read attempts in TryGetResponse.
        /// </summary>
        private static readonly TimeSpan m_DefaultIntervalToCheckResponse = TimeSpan.FromMilliseconds(10);
        private static readonly TimeSpan m_DefaultTimeoutForFirmwareDownloadCmd = TimeSpan.FromSeconds(15);

        private static readonly TimeSpan m_DelayBeforeStart = TimeSpan.FromMilliseconds(100);

        /// <summary>
        /// Pending commands. Every access locks the queue itself, because Add callers and the timer
        /// thread enqueue while the communication thread dequeues.
        /// </summary>
        private readonly Queue<Command> m_CommandQueue = new Queue<Command>();

        private CommunicationLock m_CommunicationLock;
        private System.Timers.Timer m_StatusUpdateTimer;
        /// <summary>
        /// This counter and the four below it each rise only up to their matching Max... property.
        /// A warning is audited once, on the increment that reaches the maximum.
        /// </summary>
        private int m_TotalResponseError;
        private int m_TotalCmdTimeoutError;
        private int m_TotalCrcChecksumError;
        private int m_TotalCrcCheckError;
        private int m_TotalWrongDataSizeError;
        /// <summary>
        /// Open recomputes this as the sum of the five error maxima, so a value set through
        /// MaxFailedCmds before Open is overwritten.
        /// </summary>
        private int m_MaxFailedCmds;
        /// <summary>
        /// TransmitCommand sets this before writing. TryGetResponse compares reply ids against it
        /// and LastSentSystemCommandId to skip replies meant for other commands.
        /// </summary>
        private ushort m_LastSentCommandId;
        private ushort m_LastSentSystemCommandId;
        /// <summary>
        /// Counts the failures caught in Execute, up to MaxFailedCmds.
        /// </summary>
        private ushort m_TotalFailedCmds;
        /// <summary>
        /// Number of write-and-wait attempts TransmitCommand makes per command, so the default of 1
        /// means no retry. With 0 or less, nothing is written and the timeout exception is thrown
        /// at once.
        /// </summary>
        private int m_MaxRetries = 1;
        private int m_MaxResponseError = 3;
        private int m_MaxCmdTimeoutError = 3;
        private int m_MaxCrcChecksumError = 3;
        private int m_MaxCrcCheckError = 3;
        private int m_MaxWrongDataSizeError = 3;

        #region private variable

        /// <summary>
        /// Keeps Execute calls serial, so only one command is on the wire and ReceivedBuffer is not
        /// overwritten while it is being processed. It also guards assignment of
        /// m_CommunicationLock.
        /// </summary>
        private readonly object m_LockObject = new object();
        private Thread m_Thread;
        /// <summary>
        /// StopThread sets this and ThreadProcedure polls it. Because it is an AutoResetEvent, the
        /// WaitOne that sees it also resets it, so a thread started later begins unsignalled.
        /// </summary>
        private readonly AutoResetEvent m_ThreadStopEvent = new AutoResetEvent(false);
        private readonly ICommunicationContext m_Context;
        private readonly IDataProvider m_DataProvider;

        #endregion

        #region Constructors

        /// <summary>
        /// Only stores the collaborators and default timings; nothing is opened until Open is
        /// called.
        /// </summary>
        public Communication(ICommunicationContext context, IDataProvider dataProvider, string usbAddress)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            if (context == null)
            {
                throw new ArgumentNullException("dataProvider");
            }

            m_Context = context;
            m_DataProvider = dataProvider;
            DelayBeforeCheckResponse = m_DefaultDelayBeforeCheckResponse;
            IntervalToCheckResponse = m_DefaultIntervalToCheckResponse;
            TimeoutForFirmwareDownloadCmd = m_DefaultTimeoutForFirmwareDownloadCmd;
            UsbAddress = usbAddress;
            ResponseTimeout = m_DefaultResponseTimeout;
        }
        
        #endregion

        #region Properties

        /// <summary>
        /// Chooses the first byte TryGetResponse expects in a reply: 2 when true, otherwise 1.
        /// BuildHostToDevicePacket always writes 1 as the first byte of outgoing packets.
        /// </summary>
        public bool IsProtocol2 { get; set; }
        public string UsbAddress { get; private set; }
        public TimeSpan DelayBeforeCheckResponse { get; set; }
        public TimeSpan IntervalToCheckResponse { get; set; }
        public TimeSpan ResponseTimeout { get; set; }
        public TimeSpan TimeoutForFirmwareDownloadCmd { get; set; }

        public int MaxRetries
        {
            get { return m_MaxRetries; }
            set { m_MaxRetries = value; }
        }

        public int MaxResponseError
        {
            get { return m_MaxResponseError; }
            set { m_MaxResponseError = value; }
        }

        public int MaxCmdTimeoutError
        {
            get { return m_MaxCmdTimeoutError; }
            set { m_MaxCmdTimeoutError = value; }
        }

        public int MaxCrcChecksumError
        {
            get { return m_MaxCrcChecksumError; }
            set { m_MaxCrcChecksumError = value; }
        }

        public int MaxCrcCheckError
        {
            get { return m_MaxCrcCheckError; }
            set { m_MaxCrcCheckError = value; }
        }

        public int MaxWrongDataSizeError
        {
            get { return m_MaxWrongDataSizeError; }
            set { m_MaxWrongDataSizeError = value; }
        }
        /// <summary>
        /// Open overwrites this with the sum of the five error maxima.
        /// </summary>
        public int MaxFailedCmds
        {
            get { return m_MaxFailedCmds; }
            set { m_MaxFailedCmds = value; }
        }
        public ushort LastSentCommandId
        {
            get { return m_LastSentCommandId; }
        }
        public ushort LastSentSystemCommandId
        {
            get { return m_LastSentSystemCommandId; }
        }
        /// <summary>
        /// Close sets this to true and StartThread sets it to false. ProcessCommandQueue stops
        /// taking commands while it is true.
        /// </summary>
        public bool IsCommunnicationClosed { get; private set; }
        /// <summary>
        /// Reports as closed any ICommunication that is not this class, and any instance whose
        /// SenderBuffer is still null because Open has not allocated it.
        /// </summary>
        public static bool IsClosed(ICommunication iCommunication)
        {
            var communication = iCommunication as Communication;
            if (communication == null || communication.SenderBuffer == null)
            {
                return true;
            }
            return communication.IsCommunnicationClosed;
        }

        /// <summary>
        /// Open allocates this with m_MaxUsbBufferSize bytes; it stays null until then.
        /// </summary>
        protected byte[] SenderBuffer { get; set; }
        /// <summary>
        /// TryGetResponse fills this with a whole reply: header bytes 0-3, the command id at 4-5,
        /// then the payload and four CRC bytes.
        /// </summary>
        protected byte[] ReceivedBuffer { get; set; }

        /// <summary>
        /// The timer is created on first access with the default interval and the
        /// OnAddStatusCommands handler. Dispose unhooks it and sets the field to null, so a later
        /// access builds a new one.
        /// </summary>
        private System.Timers.Timer StatusUpdateTimer
        {
            get
            {
                if (m_StatusUpdateTimer == null)
                {
                    m_StatusUpdateTimer = new System.Timers.Timer();
                    m_StatusUpdateTimer.Interval = m_DefaultSymbolStatusUpdateInterval;
                    m_StatusUpdateTimer.Elapsed += OnAddStatusCommands;
                }
                return m_StatusUpdateTimer;
            }
        }

        /// <summary>
        /// Interval in milliseconds. Reading or writing it creates the timer if it does not exist
        /// yet.
        /// </summary>
        public double SymbolsStatusUpdateInterval
        {
            set { StatusUpdateTimer.Interval = value; }
            get { return StatusUpdateTimer.Interval; }
        }

        /// <summary>
        /// Has only a setter: true starts the status timer and false stops it.
        /// </summary>
        public bool ExecuteStatusCommands
        {
            set
            {
                if (StatusUpdateTimer != null)
                {
                    if (value)
                    {
                        StatusUpdateTimer.Start();
                    }
                    else
                    {
                        StatusUpdateTimer.Stop();
                    }
                }
            }
        }
        /// <summary>
        /// If a new lock has no PermittedCommands, it gets the ids of the status commands present
        /// at that moment, so status polling keeps running while the lock is held. Clearing the
        /// lock replaces the field under m_LockObject and then calls the old lock's callback with
        /// Finished, outside the lock. Assigning the current value does nothing.
        /// </summary>
        public CommunicationLock CommunicationLock
        {
            get
            {
                return m_CommunicationLock;
            }
            set
            {
                if (m_CommunicationLock != value)
                {
                    Action<CommunicationLockState> callback = null;
                    if (value != null && value.PermittedCommands == null)
                    {
                        value.PermittedCommands = GetStatusCommandIds();
                    }
                    if (value == null)
                    {
                        // Captured before the field changes, so the Finished callback goes to the
                        // lock being removed.
                        callback = m_CommunicationLock.Callback;
                    }
                    lock (m_LockObject)
                    {
                        m_CommunicationLock = value;
                    }

                    if (callback != null)
                    {
                        callback(CommunicationLockState.Finished);
                    }
                }
            }
        }
        
        #endregion

        #region Open()/Close()

        public bool Open()
        {
            // With the default maximum of 3 for each error, this gives 15.
            m_MaxFailedCmds = MaxResponseError + MaxCmdTimeoutError + MaxCrcChecksumError + MaxCrcCheckError +
                              MaxWrongDataSizeError;
            // Any exception from opening, allocating or starting the thread is audited and the
            // driver is disconnected, and Open then returns false. The buffers may already be
            // allocated at that point.
            var result = true;
            try
            {
                m_DataProvider.Open();
                SenderBuffer = new byte[m_MaxUsbBufferSize];
                ReceivedBuffer = new byte[m_MaxUsbBufferSize];
                CommunicationHelper.CreateCrcLookupTable();

                //Give USB write any chance to send something to device if need be
                Thread.Sleep(m_DelayBeforeStart);
                // Thread.Start can be called only once per Thread object, so StopThread clears
                // m_Thread and a later Open creates a new thread.
                StartThread();
            }
            catch (SEHException ex)
            {
                m_Context.AuditMessage(AuditLevel.Error, ex.Message);
                m_Context.DisconnectDriver();
                result = false;
            }
            catch (Exception ex)
            {
                m_Context.AuditMessage(AuditLevel.Error, ex.Message);
                m_Context.DisconnectDriver();
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Closes the connection with the driver
        /// </summary>
        public void Close()
        {
            try
            {
                // The timer is stopped and pending commands are dropped before the thread stops.
                // Setting IsCommunnicationClosed first makes ProcessCommandQueue leave its loop
                // after the current command.
                StatusUpdateTimer.Stop();
                m_CommandQueue.Clear();
                IsCommunnicationClosed = true;
                StopThread();
            }
            catch (SEHException ex)
            {
                m_Context.DisconnectDriver();
                m_Context.AuditMessage(AuditLevel.Error, ex.Message);
            }
            catch (Exception ex)
            {
                m_Context.DisconnectDriver();
                m_Context.AuditMessage(AuditLevel.Error, ex.Message);
            }
            finally
            {
                // The provider is closed even when stopping the thread throws.
                m_DataProvider.Close();
            }
        }

        #endregion

        #region Command processing

        /// <summary>
        /// Commands are not sent here; they run later on the communication thread.
        /// </summary>
        public void Add(params Command[] commands)
        {
            AddCmdToQueue(commands);
        }

        private void AddCmdToQueue(IEnumerable<Command> commands)
        {
            lock (m_CommandQueue)
            {
                // Except returns a distinct set difference. So two equal commands in one batch are
                // queued once, and a command equal to one already waiting is skipped.
                foreach (var cmd in commands.Except(m_CommandQueue, s_CommandComparer))
                {
                    m_CommandQueue.Enqueue(cmd);
                }
            }
        }

        /// <summary>
        /// Runs one command on the calling thread. It returns true only when a valid, non-error
        /// reply reached the callback, or when the command id is NotAvailable. It can be called
        /// directly as well as from the thread, and m_LockObject keeps such calls serial.
        /// </summary>
        public bool Execute(Command cmd)
        {
            var processed = false;
            if (m_CommunicationLock != null)
            {
                // The lock's own command reports Locked and then goes ahead. Any other command the
                // lock does not permit reports Ignored and is not sent.
                if (cmd.CmdId == m_CommunicationLock.LockCommandId)
                {
                    m_CommunicationLock.Callback(CommunicationLockState.Locked);
                }
                else if (!m_CommunicationLock.CanExecuteCommand(cmd))
                {
                    m_CommunicationLock.Callback(CommunicationLockState.Ignored);
                    m_Context.AuditMessage(AuditLevel.Debug, string.Format("Ignored command id = {0:x}", cmd.CmdId));
                    return processed;
                }
            }

            lock (m_LockObject)
            {
                try
                {
                    // NotAvailable commands are never sent; their callback receives null instead
                    // of response data.
                    if (cmd.CmdId == CommonConstants.NotAvailable)
                    {
                        cmd.DeviceCallback(null);
                        return true;
                    }
                    TransmitCommand(cmd);
                    processed = ProcessResponse(cmd);
                }
                catch (SEHException ex)
                {
                    m_Context.AuditMessage(AuditLevel.Warning, ex.Message);
                    // An SEHException from native calls closes the whole communication, which
                    // stops the thread and closes the provider.
                    Close();
                }
                catch (Exception ex)
                {
                    // Other failures, including the CommunicationException thrown by
                    // TransmitCommand and ProcessResponse, are audited only while
                    // m_TotalFailedCmds is below MaxFailedCmds. In every case Execute returns
                    // false.
                    if (m_TotalFailedCmds < MaxFailedCmds)
                    {
                        m_TotalFailedCmds++;
                        m_Context.AuditMessage(AuditLevel.Warning, string.Format(CultureInfo.CurrentCulture, Error.ExecuteCommandError, cmd.SystemCmdId, cmd.CmdId, ex.Message));
                        if (m_TotalFailedCmds == MaxFailedCmds)
                        {
                            var message = string.Format(CultureInfo.CurrentCulture, Error.MaxFailedCmdsReached, MaxFailedCmds);
                            m_Context.AuditMessage(AuditLevel.Warning, message);
                        }
                    }
                }
            }
            return processed;
        }

        #endregion

        #region Thread

        /// <summary>
        /// The communication processing is done inside this thread
        /// </summary>
        private void CreateThread()
        {
            m_Thread = new Thread(ThreadProcedure);
            m_Thread.Name = "IC Module communication thread";
        }

        /// <summary>
        /// IsCommunnicationClosed is cleared only after Start. Until then the new thread's queue
        /// loop sees true and idles, then tries again on its next pass about a millisecond later.
        /// </summary>
        private void StartThread()
        {
            if (m_Thread == null)
            {
                CreateThread();
            }
            m_Thread.Start();
            IsCommunnicationClosed = false;
        }
        
        /// <summary>
        /// Does nothing if no thread exists. Otherwise it signals stop and waits; if the thread has
        /// not ended, it aborts it and waits again. In both branches m_Thread is cleared, so the
        /// next Open creates a new thread.
        /// </summary>
        private void StopThread()
        {
            if (m_Thread == null)
            {
                return;
            }
            m_ThreadStopEvent.Set();
            if (m_Thread.Join(m_DefaultStopThreadTimeout))
            {
                Trace.WriteLine("Communication thread terminates.");
                m_Thread = null;
            }
            else
            {
                Trace.WriteLine("Aborting communication thread");
                m_Thread.Abort();
                if (m_Thread.Join(m_DefaultStopThreadTimeout))
                {
                    var message = string.Format(CultureInfo.CurrentCulture, "Communication thread terminates after {0} seconds", m_DefaultStopThreadTimeout.Seconds);
                    Trace.WriteLine(message);
                }
                else
                {
                    var message = string.Format(CultureInfo.CurrentCulture, "Communication thread could be terminated after {0} seconds", 2 * m_DefaultStopThreadTimeout.Seconds);
                    Trace.WriteLine(message);
                }
                m_Thread = null;
            }
        }

        protected void ThreadProcedure()
        {
            // WaitOne(1) waits at most one millisecond, so the queue is polled about once per
            // millisecond until the stop event is set.
            while (!m_ThreadStopEvent.WaitOne(1))
            {
                try
                {
                    ProcessCommandQueue();
                }
                catch (ThreadAbortException ex)
                {
                    Thread.ResetAbort();
                    Trace.WriteLine(ex.Message);
                }
                catch (Exception ex)
                {
                    // Any other exception is audited and the loop goes on to the next pass.
                    m_Context.AuditMessage(AuditLevel.Error, ex.Message);
                }
            }
        }

        #endregion

        #region Status Commands

        /// <summary>
        /// Builds a new list of the status commands of every group in m_Context.SymbolGroups, in
        /// group order. It runs on each timer tick and whenever a lock gets its default permitted
        /// ids.
        /// </summary>
        public IEnumerable<Command> GetStatusCommands()
        {
            var statusCmds = new List<Command>();
            foreach (ISymbolGroup symbolGroup in m_Context.SymbolGroups)
            {
                statusCmds.AddRange(symbolGroup.StatusCommands);
            }
            return statusCmds;
        }

        /// <summary>
        /// Runs on a timer thread. Clearing an expired lock here fires that lock's Finished
        /// callback on the timer thread.
        /// </summary>
        private void OnAddStatusCommands(object sender, ElapsedEventArgs e)
        {
            // the timer is ticking and we are eventually removing the lock as well..
            if (CommunicationLock != null && CommunicationLock.HasLockTimeElapsed)
            {
                CommunicationLock = null;
            }
            // Status commands still waiting from an earlier tick are not added again, so a slow
            // device does not make the queue grow.
            AddCmdToQueue(GetStatusCommands());
        }

        private IEnumerable<uint> GetStatusCommandIds()
        {
            // Cast to uint to match the id type that PermittedCommands holds.
            return GetStatusCommands().Select(command => (uint)command.CmdId);
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Close runs first so the thread has stopped before the stop event is closed. The timer,
        /// the provider and the event are then released; with disposing false nothing happens.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
                m_ThreadStopEvent.Close();
                if (m_StatusUpdateTimer != null)
                {
                    m_StatusUpdateTimer.Elapsed -= OnAddStatusCommands;
                    m_StatusUpdateTimer.Close();
                    m_StatusUpdateTimer.Dispose();
                    m_StatusUpdateTimer = null;
                }
                m_DataProvider.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Runs until the queue is empty or communication is closed. Execute's result is ignored,
        /// so a failed command is not queued again.
        /// </summary>
        private void ProcessCommandQueue()
        {
            Command cmd;
            while (!IsCommunnicationClosed && TryGetNextCommand(out cmd))
            {
                Execute(cmd);
            }
        }

        /// <summary>
        /// The queue lock is held only for the dequeue, so Add and the timer are not blocked while
        /// a command runs.
        /// </summary>
        private bool TryGetNextCommand(out Command command)
        {
            var wasDequeued = false;
            command = null;
            lock (m_CommandQueue)
            {
                if (m_CommandQueue.Count > 0)
                {
                    command = m_CommandQueue.Dequeue();
                    wasDequeued = true;
                }
            }
            return wasDequeued;
        }

        /// <summary>
        /// Writes a command to the USB device
        /// </summary>
        private void TransmitCommand(Command cmd)
        {
            // The ids are recorded before sending so that TryGetResponse can match the reply. The
            // packet is built once, and every attempt writes the same bytes.
            m_LastSentCommandId = cmd.CmdId;
            m_LastSentSystemCommandId = cmd.SystemCmdId;
            var cmdlength = CommunicationHelper.BuildHostToDevicePacket(cmd, SenderBuffer);
            var retryCount = 0;
            var responseReceived = false;

            while (retryCount < MaxRetries && !responseReceived)
            {
                uint cmdBytesSent = 0;
                // Before each attempt, the provider is reopened if the USB connection has closed.
                if (!m_DataProvider.IsOpenUsb())
                {
                    m_DataProvider.ReOpen();
                }

                m_DataProvider.Write(SenderBuffer, cmdlength, ref cmdBytesSent);

                // While the counter is below MaxWrongDataSizeError, a short write raises the
                // counter and throws. A warning is audited first when this increment reaches the
                // maximum.
                if (cmdBytesSent != cmdlength)
                {
                    if (m_TotalWrongDataSizeError < MaxWrongDataSizeError)
                    {
                        m_TotalWrongDataSizeError++;
                        if (m_TotalWrongDataSizeError == MaxWrongDataSizeError)
                        {
                            var message = string.Format(CultureInfo.CurrentCulture, Error.MaxWrongDataSizeErrorReached, MaxWrongDataSizeError);
                            m_Context.AuditMessage(AuditLevel.Warning, message);
                        }
                        throw new CommunicationException(Error.UsbCommunicationSentWrongDataSize);
                    }
                }

                // Only a timed-out or unmatched read leads to a retry. For example, with
                // MaxRetries 3 the packet is written up to three times, and each attempt waits up
                // to the full timeout.
                if (TryGetResponse(cmd))
                {
                    responseReceived = true;
                }
                else
                {
                    Trace.WriteLine("TransmitCommand(): Send command timeout");
                    retryCount++;
                }
            }

            // After every attempt has timed out, a timeout exception is thrown. The counter
            // stops increasing at its maximum.
            if (!responseReceived)
            {
                if (m_TotalCmdTimeoutError < MaxCmdTimeoutError)
                {
                    m_TotalCmdTimeoutError++;
                    if (m_TotalCmdTimeoutError == MaxCmdTimeoutError)
                    {
                        var message = string.Format(CultureInfo.CurrentCulture, Error.MaxCmdTimeoutErrorReached, MaxCmdTimeoutError);
                        m_Context.AuditMessage(AuditLevel.Warning, message);
                    }
                }
                throw new CommunicationException(Resources.CommandTimeout);
            }
        }

        /// <summary>
        /// Reads the reply that TryGetResponse left in ReceivedBuffer. It must run straight after
        /// it under the same m_LockObject hold.
        /// </summary>
        private bool ProcessResponse(Command cmd)
        {
            if (cmd == null)
            {
                throw new ArgumentNullException("cmd");
            }

            var commandProcessed = false;
            // first byte (index 0) is packet header, second byte (index 1) is packet marker. 
            // Data size is coded in 2 bytes after packet header (index 2 and 3)
            uint responseDataSize = ReceivedBuffer[3];
            // Little-endian length. For example, byte 2 = 0x0A and byte 3 = 0x00 give 10, which is
            // the two command-id bytes plus eight payload bytes.
            responseDataSize = responseDataSize << 8;
            responseDataSize += ReceivedBuffer[2];
            // the response cmdId is 2 bytes (index 4 and 5) on top of response data. 2 extra bytes for cmdId should be
            // excluded from response data size
            const uint bytesIgnored = 2;
            // For example, a size of 10 leaves 8 payload bytes.
            var responseDataSizeWithOutCmdId = responseDataSize - bytesIgnored;

            // The CRC covers the four header bytes plus the counted data; CrcSize is 4, the same
            // as the header length. With size 10 it covers bytes 0-13 and is stored little-endian
            // in bytes 14-17.
            var crc = CommunicationHelper.ComputeCRC(ReceivedBuffer, responseDataSize + CommunicationHelper.CrcSize);
            if (ReceivedBuffer[responseDataSize + CommunicationHelper.CrcSize] == (byte)(crc & 0xFF)
                && ReceivedBuffer[responseDataSize + CommunicationHelper.CrcSize + 1] == (byte)(crc >> 8)
                && ReceivedBuffer[responseDataSize + CommunicationHelper.CrcSize + 2] == (byte)(crc >> 16)
                && ReceivedBuffer[responseDataSize + CommunicationHelper.CrcSize + 3] == (byte)(crc >> 24))
            {
                // The upper four bits of byte 5 hold the system command. A value of 15 marks an
                // error reply, whose byte 4 holds the error code.
                var systemCmd = CommunicationHelper.GetSystemCmd(ReceivedBuffer[5]);
                var isErrorResponse = systemCmd == 15;
                if (!isErrorResponse)
                {
                    // A reply larger than ExpectedResponseDataSize is rejected while the counter
                    // is below its maximum. Smaller replies are accepted and passed on at their
                    // actual length.
                    if (responseDataSizeWithOutCmdId > cmd.ExpectedResponseDataSize)
                    {
                        if (m_TotalCrcCheckError < MaxCrcCheckError)
                        {
                            m_TotalCrcCheckError++;
                            if (m_TotalCrcCheckError == MaxCrcCheckError)
                            {
                                var message = string.Format(CultureInfo.CurrentCulture, Error.MaxCrcCheckErrorReached, MaxCrcCheckError);
                                m_Context.AuditMessage(AuditLevel.Warning, message);
                            }
                            throw new CommunicationException(Error.UsbCommunicationCrcCheckError);
                        }                        
                    }

                    // With size 10, this gives an 8-byte array copied from bytes 6-13.
                    var response = new byte[responseDataSizeWithOutCmdId];
                    Array.Copy(ReceivedBuffer, m_PacketHeaderSize, response, 0, responseDataSizeWithOutCmdId);
                    if (cmd.DeviceCallback != null)
                    {
                        cmd.DeviceCallback(response);
                    }
                    commandProcessed = true;
                }
                else
                {
                    // Don't truncate message, let client make decision and implement App behavior accordingly
                    var message = CommunicationHelper.GetErrorMessage((ResponseError)ReceivedBuffer[4]);
                    // Error replies never reach the callback, and commandProcessed stays false. A
                    // non-empty message is thrown while the counter is below its maximum.
                    if (message.Length > 0)
                    {
                        if (m_TotalResponseError < MaxResponseError)
                        {
                            m_TotalResponseError++;
                            if (m_TotalResponseError == MaxResponseError)
                            {
                                var msg = string.Format(CultureInfo.CurrentCulture, Error.MaxResponseErrorReached, MaxResponseError);
                                m_Context.AuditMessage(AuditLevel.Warning, msg);
                            }
                            throw new CommunicationException(message);
                        }
                    }
                }
            }
            else
            {
                // A CRC mismatch does not call the callback, and commandProcessed stays false.
                if (m_TotalCrcChecksumError < MaxCrcChecksumError)
                {
                    m_TotalCrcChecksumError++;
                    if (m_TotalCrcChecksumError == MaxCrcChecksumError)
                    {
                        var message = string.Format(CultureInfo.CurrentCulture, Error.MaxCrcChecksumErrorReached, MaxCrcChecksumError);
                        m_Context.AuditMessage(AuditLevel.Warning, message);
                    }
                    throw new CommunicationException(Error.CRCChecksumFailed);
                }
            }
            return commandProcessed;
        }

        /// <summary>
        /// Reads one byte at a time until the protocol byte appears, then the marker and the
        /// length, then the length plus four CRC bytes, building the packet in ReceivedBuffer. It
        /// returns true for a reply to the last sent command or for any error reply, and false when
        /// the timeout expires.
        /// </summary>
        private bool TryGetResponse(Command cmd)
        {
            //Do not immediately read back the result. We must wait a bit
            Thread.Sleep(DelayBeforeCheckResponse);

            var result = false;
            // firmware download commands get a longer timeout
            var timeout = (cmd.SystemCmdId == 3 && (cmd.CmdId == 3 || cmd.CmdId == 2))
                                    ? TimeoutForFirmwareDownloadCmd
                                    : ResponseTimeout;
            var start = DateTime.Now;

            //If the packet is not started with the protocol byte, then keep reading until receive one
            var tempBuffer = new byte[m_MaxUsbBufferSize];
            while (!result && DateTime.Now - start < timeout)
            {
                uint count = 0;
                m_DataProvider.Read(tempBuffer, 1, ref count);
                // Any other byte is dropped, which resynchronises reading at the start of the next
                // packet.
                if (count == 1 && tempBuffer[0] == (IsProtocol2 ? 2 : 1))
                {
                    ReceivedBuffer[0] = tempBuffer[0];
                    count = 0;
                    m_DataProvider.Read(tempBuffer, 3, ref count);
                    // If the marker is not 90, these three bytes are dropped and the search for a
                    // protocol byte resumes.
                    if (count == 3 && tempBuffer[m_Marker] == 90)
                    {
                        ReceivedBuffer[1] = tempBuffer[m_Marker];
                        ReceivedBuffer[2] = tempBuffer[m_LowByte];
                        ReceivedBuffer[3] = tempBuffer[m_HighByte];
                        uint restBytesToRead = tempBuffer[2];
                        restBytesToRead = restBytesToRead << 8;
                        restBytesToRead += tempBuffer[1];
                        // For example, a length of 10 means 14 more bytes are read: the command
                        // id, eight payload bytes and the four CRC bytes.
                        restBytesToRead += CommunicationHelper.CrcSize;

                        // Ensures that the four header bytes plus the rest fit in both 4096-byte
                        // buffers.
                        if (restBytesToRead > tempBuffer.Length || restBytesToRead + 4 > ReceivedBuffer.Length)
                        {
                            throw new CommunicationException(Error.UsbCommunicationReceivedWrongDataSize);
                        }

                        count = 0;
                        m_DataProvider.Read(tempBuffer, restBytesToRead, ref count);
                        if (count == restBytesToRead)
                        {
                            Array.Copy(tempBuffer, 0, ReceivedBuffer, 4, (int)restBytesToRead);
                            //check if response corresponds to the cmd which has just been sent
                            var receivedCmdId = (ushort)((ReceivedBuffer[5] & 0x0f) << 8);
                            receivedCmdId += ReceivedBuffer[4];
                            var systemCmd = CommunicationHelper.GetSystemCmd(ReceivedBuffer[5]);
                            
                            var isErrorResponse = systemCmd == 15;
                            // A reply to some other command is dropped and reading continues until
                            // the timeout.
                            if (isErrorResponse || (LastSentCommandId == receivedCmdId && LastSentSystemCommandId == systemCmd))
                            {
                                result = true;
                            }
                        }
                        else
                        {
                            throw new CommunicationException(Error.UsbCommunicationReceivedWrongDataSize);
                        }
                    }
                }
                // The pause also runs after the pass that found the reply.
                Thread.Sleep(IntervalToCheckResponse);
            }
            return result;
        }
        #endregion
    }
}
