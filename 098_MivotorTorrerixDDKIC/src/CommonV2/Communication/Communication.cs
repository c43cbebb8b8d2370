using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Mivotor.Torrerix.DDK.IC.Common;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.IC.CommonV2.Communication
{
    /// <summary>
    /// The link to the firmware of a module, on USB or, for a simulated module, to the emulator of the driver's
    /// symbol groups. Every command goes out as a packet and is answered by an acknowledge; the replies of get and
    /// set commands are kept by the firmware as changes. A worker thread sends the queued commands and, every
    /// polling interval, asks for the number of changes and fetches them one by one; each reply goes to the
    /// status commands of the symbol groups (and to the callback of the command that asked for it). A command
    /// whose acknowledge is an error (id 9000 to 9999) makes the worker ask for the firmware error, which is
    /// reported by <see cref="EventFirmwareError"/>.
    /// </summary>
    public class Communication : ICommunication, ICommunicationContext, IDisposable
    {
        #region Protocol

        /// <summary>The largest transfer: one packet, or the status replies of one symbol group to a get-all.</summary>
        public static readonly int MaxUsbBufferSize = 0x10000;

        /// <summary>The data of an acknowledge packet.</summary>
        public static readonly byte[] AckBytes = Encoding.ASCII.GetBytes("ACK");

        /// <summary>Asks for the last firmware error; the reply carries the error code as its id (0: no error).</summary>
        public static readonly IFirmwareCommand GetErrorCommand = FirmwareCommand.CreateCommand(new FirmwareCommandInfo(CommandType.Error, 0, "error"));

        /// <summary>Asks for the number of changes the firmware keeps; the acknowledge carries the number.</summary>
        public static readonly IFirmwareCommand ChangesCountCommand = FirmwareCommand.CreateCommand(new FirmwareCommandInfo(CommandType.Get, 8001, "changes count"));

        /// <summary>Fetches the oldest change; the acknowledge is the change itself.</summary>
        public static readonly IFirmwareCommand SingleChangeCommand = FirmwareCommand.CreateCommand(new FirmwareCommandInfo(CommandType.Get, 8002, "single change"));

        /// <summary>Asks for the status of everything; the replies come back to back, ended by "+\r".</summary>
        private static readonly IFirmwareCommandInfo s_GetAllCommand = new FirmwareCommandInfo(CommandType.Get, 8003, "get all");

        private static readonly IFirmwareCommandInfo s_ConnectCommand = new FirmwareCommandInfo(CommandType.Handshake, 8004, "connect");
        private static readonly IFirmwareCommandInfo s_DownloadStartCommand = new FirmwareCommandInfo(CommandType.DownloadFirmware, 8010, "download start");
        private static readonly IFirmwareCommandInfo s_DownloadDataCommand = new FirmwareCommandInfo(CommandType.DownloadFirmware, 8011, "download data");
        private static readonly IFirmwareCommandInfo s_DownloadEndCommand = new FirmwareCommandInfo(CommandType.DownloadFirmware, 8012, "download end");

        /// <summary>The firmware identity commands that <see cref="ExecuteGetConfig"/> reads.</summary>
        private static readonly IFirmwareCommandInfo[] s_ConfigCommands =
        {
            FirmwareIdCommand.SerialNumber.Command.Getter(),
            FirmwareIdCommand.Version.Major.Command.Getter(),
            FirmwareIdCommand.Version.Minor.Command.Getter(),
            FirmwareIdCommand.Version.Build.Command.Getter(),
            FirmwareIdCommand.BootBlock.Version.Major.Command.Getter(),
            FirmwareIdCommand.BootBlock.Version.Minor.Command.Getter(),
            FirmwareIdCommand.BootBlock.Version.Build.Command.Getter(),
            FirmwareIdCommand.BootBlock.IdString.Command.Getter(),
            FirmwareIdCommand.BootBlock.UniqueId.Command.Getter()
        };

        private static readonly TimeSpan s_ResponseTimeout = TimeSpan.FromSeconds(5);

        public static bool IsMultipleResponsesCommand(IFirmwareCommandInfo command)
        {
            return s_GetAllCommand.Equals(command);
        }

        public static bool IsUploadDataCommand(IFirmwareCommandInfo command)
        {
            return CommunicationHelper.IsUploadCommand(command);
        }

        /// <summary>The emulated firmware answers the connect and firmware download commands.</summary>
        public static void AddSimulation(EmulatorHelper emulatorHelper, FirmwareIdCommandsEmulator commandsEmulator)
        {
            foreach (IFirmwareCommandInfo command in new[] { s_ConnectCommand, s_DownloadStartCommand, s_DownloadDataCommand, s_DownloadEndCommand })
            {
                emulatorHelper.Add(command, CommunicationHelper.DefaultCommandResponse);
            }
        }

        #endregion

        private readonly IList<ISymbolGroup> m_SymbolGroups;
        private readonly IAudit m_Audit;
        private readonly int m_PollingIntervalMS;
        private readonly object m_IoLock = new object();
        private readonly Queue<IFirmwareCommand> m_Commands = new Queue<IFirmwareCommand>();
        private readonly Dictionary<uint, List<Action<byte[]>>> m_StatusCallbacks = new Dictionary<uint, List<Action<byte[]>>>();
        private readonly Dictionary<uint, Queue<Action<byte[]>>> m_ReplyCallbacks = new Dictionary<uint, Queue<Action<byte[]>>>();
        private IDataProvider m_DataProvider;
        private Thread m_Thread;
        private volatile bool m_StopThread;

        public Communication(string name, string productName, bool isSimulated, IList<ISymbolGroup> symbolGroups, IAudit audit, int pollingIntervalMS)
        {
            Name = name;
            ProductName = productName;
            IsSimulated = isSimulated;
            m_SymbolGroups = symbolGroups;
            m_Audit = audit;
            m_PollingIntervalMS = pollingIntervalMS;
        }

        #region Events

        /// <summary>The worker stopped because the link failed.</summary>
        public event Action EventCommandsExecutingThreadStopped;

        /// <summary>The link was closed by the firmware side.</summary>
        public event Action EventClosed;

        /// <summary>A command was answered with a firmware error.</summary>
        public event Action<IFirmwareCommand, FirmwareErrorEx> EventFirmwareError;

        /// <summary>A polling cycle ended; the number of changes it fetched.</summary>
        public event Action<int> EventPolling;

        #endregion

        #region Properties

        public string Name { get; private set; }

        public string ProductName { get; private set; }

        public bool IsSimulated { get; private set; }

        public string UsbAddress { get; private set; }

        public bool IsOpened
        {
            get { return m_DataProvider != null && m_DataProvider.IsOpen(); }
        }

        public CommunicationLock CommunicationLock { get; set; }

        IEnumerable<ISymbolGroup> ICommunicationContext.CmSymbolGroups
        {
            get { return m_SymbolGroups; }
        }

        #endregion

        #region Open, connect, close

        /// <summary>Opens the link to the module at the USB address (the emulator for a simulated module).</summary>
        public void Open(string usbAddress)
        {
            Close();
            UsbAddress = usbAddress;
            IDataProvider dataProvider = IsSimulated
                ? (IDataProvider)new Emulator(m_SymbolGroups, usbAddress, ProductName)
                : new UsbDataProvider(usbAddress, ProductName);
            dataProvider.Context = this;
            dataProvider.Open();
            m_DataProvider = dataProvider;
            Log.WriteLine(Name, "Opened \"" + usbAddress + "\"" + (IsSimulated ? " (simulated)" : string.Empty));
        }

        /// <summary>Sends the connect handshake and reads the firmware identity.</summary>
        public void Connect(out bool isConnectCommandSuccessful)
        {
            byte[] ack = Execute(FirmwareCommand.CreateCommand(s_ConnectCommand));
            isConnectCommandSuccessful = ack != null;
            ExecuteGetConfig();
        }

        /// <summary>Reads the firmware identity (serial number, versions) into the driver's symbols.</summary>
        public void ExecuteGetConfig()
        {
            BuildStatusCallbacks();
            foreach (IFirmwareCommandInfo command in s_ConfigCommands)
            {
                Execute(FirmwareCommand.CreateCommand(command));
            }

            FetchChanges();
        }

        /// <summary>Reads the status of everything once and starts the worker that sends the queued commands and polls
        /// the changes.</summary>
        public void ThreadStart()
        {
            BuildStatusCallbacks();
            ReadAll();
            m_StopThread = false;
            m_Thread = new Thread(ThreadProcedure) { IsBackground = true, Name = Name + " communication" };
            m_Thread.Start();
        }

        /// <summary>Stops the worker and closes the link.</summary>
        public void Close()
        {
            m_StopThread = true;
            Thread thread = m_Thread;
            if (thread != null && thread != Thread.CurrentThread)
            {
                thread.Join(TimeSpan.FromSeconds(5));
            }

            m_Thread = null;
            lock (m_IoLock)
            {
                if (m_DataProvider != null)
                {
                    m_DataProvider.Dispose();
                    m_DataProvider = null;
                    Log.WriteLine(Name, "Closed \"" + UsbAddress + "\"");
                }

                m_Commands.Clear();
            }
        }

        /// <summary>Waits until the module at the USB address answers again, e.g. after a firmware reset.</summary>
        public void Detect(string usbAddress, int timeoutMS)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMS);
            while (true)
            {
                try
                {
                    Open(usbAddress);
                    return;
                }
                catch (Exception)
                {
                    if (DateTime.Now > end)
                    {
                        throw;
                    }

                    Thread.Sleep(1000);
                }
            }
        }

        public void Dispose()
        {
            Close();
        }

        #endregion

        #region Firmware download

        public void ExecuteFirmwareDownloadStart()
        {
            Execute(FirmwareCommand.CreateCommand(s_DownloadStartCommand));
        }

        public void ExecuteFirmwareDownload(byte[] firmwareData)
        {
            Execute(new FirmwareCommand(s_DownloadDataCommand, firmwareData));
        }

        public void ExecuteFirmwareDownloadEnd()
        {
            Execute(FirmwareCommand.CreateCommand(s_DownloadEndCommand));
        }

        #endregion

        #region Commands

        public void AddCommand<TFirmwareType>(IFirmwareCommandInfo commandInfo, SetPropertyEventArgs args)
        {
            QueueCmd(FirmwareCommand.CreateCommand<TFirmwareType>(commandInfo, args));
        }

        public void AddCommand(IFirmwareCommandInfo commandInfo)
        {
            QueueCmd(FirmwareCommand.CreateCommand(commandInfo));
        }

        public void AddCommand(IFirmwareCommandInfo commandInfo, Action<byte[]> commandResponseCallback, CallbackTime callbackTime)
        {
            QueueCmd(FirmwareCommand.CreateCommand(commandInfo, commandResponseCallback, callbackTime));
        }

        public void AddCommand<TFirmwareType>(CommandData commandData, TFirmwareType data)
        {
            QueueCmd(FirmwareCommand.CreateCommand(commandData.Setter(), data));
        }

        public void AddCommand<TFirmwareType>(IFirmwareCommandInfo commandInfo, TFirmwareType value) where TFirmwareType : new()
        {
            QueueCmd(FirmwareCommand.CreateCommand(commandInfo, value));
        }

        public void AddCommand(IFirmwareCommandInfo commandInfo, byte[] value)
        {
            QueueCmd(new FirmwareCommand(commandInfo, value));
        }

        public void AddCommand(IFirmwareCommand command)
        {
            QueueCmd(command);
        }

        /// <summary>Queues the command for the worker; without a worker (before ThreadStart) it is sent at once.</summary>
        public void QueueCmd(IFirmwareCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (m_Thread == null)
            {
                Execute(command);
                FetchChanges();
                return;
            }

            lock (m_IoLock)
            {
                m_Commands.Enqueue(command);
            }
        }

        /// <summary>Sends the command at once and hands the data of its reply to the callback; a disconnect command
        /// closes the link afterwards.</summary>
        public void SendBlockingCommand(IFirmwareCommandInfo commandInfo, FirmwareCalibrationData data, Action<byte[]> commandResponseCallback, bool isDisconnectCommand, TimeSpan timeout)
        {
            IFirmwareCommand command = data == null ? FirmwareCommand.CreateCommand(commandInfo) : new FirmwareCommand(commandInfo, data.ToBytes());
            byte[] ack = Execute(command, timeout);
            if (commandResponseCallback != null && ack != null)
            {
                commandResponseCallback(CommunicationHelper.GetCommandData(ack));
            }

            if (isDisconnectCommand)
            {
                Close();
            }
        }

        #endregion

        #region ICommunicationContext

        public void AuditMessage(AuditLevel auditLevel, string message)
        {
            if (m_Audit != null)
            {
                m_Audit.AuditMessage(auditLevel, message);
            }
        }

        void ICommunicationContext.DisconnectDriver()
        {
            Action closed = EventClosed;
            if (closed != null)
            {
                closed();
            }
        }

        #endregion

        #region Worker

        private void ThreadProcedure()
        {
            try
            {
                while (!m_StopThread)
                {
                    while (!m_StopThread)
                    {
                        IFirmwareCommand command;
                        lock (m_IoLock)
                        {
                            if (m_Commands.Count == 0)
                            {
                                break;
                            }

                            command = m_Commands.Dequeue();
                        }

                        Execute(command);
                    }

                    int changesCount = FetchChanges();
                    Action<int> polling = EventPolling;
                    if (polling != null)
                    {
                        polling(changesCount);
                    }

                    Thread.Sleep(Math.Max(10, m_PollingIntervalMS));
                }
            }
            catch (Exception ex)
            {
                if (m_StopThread)
                {
                    return;
                }

                Log.WriteLine(Name, ex, "Communication worker");
                AuditMessage(AuditLevel.Error, ex.Message);
                Action stopped = EventCommandsExecutingThreadStopped;
                if (stopped != null)
                {
                    stopped();
                }
            }
        }

        /// <summary>The status commands of the symbol groups answer the replies of their command ids.</summary>
        private void BuildStatusCallbacks()
        {
            lock (m_IoLock)
            {
                m_StatusCallbacks.Clear();
                foreach (ISymbolGroup symbolGroup in m_SymbolGroups)
                {
                    foreach (IFirmwareCommand command in symbolGroup.StatusCommands ?? Enumerable.Empty<IFirmwareCommand>())
                    {
                        if (command.DeviceCallback == null)
                        {
                            continue;
                        }

                        uint id = command.FirmwareCommandInfo.UniqueCommandId;
                        if (!m_StatusCallbacks.ContainsKey(id))
                        {
                            m_StatusCallbacks[id] = new List<Action<byte[]>>();
                        }

                        m_StatusCallbacks[id].Add(command.DeviceCallback);
                    }
                }
            }
        }

        /// <summary>Asks for the status of everything and hands each reply on.</summary>
        private void ReadAll()
        {
            List<byte[]> packets;
            lock (m_IoLock)
            {
                Write(FirmwareCommand.ToBytes(FirmwareCommand.CreateCommand(s_GetAllCommand)));
                packets = new List<byte[]>();
                for (byte[] packet = ReadPacket(s_ResponseTimeout); !CommunicationHelper.IsEndOfGetMultipleResponse(packet); packet = ReadPacket(s_ResponseTimeout))
                {
                    packets.Add(packet);
                }
            }

            packets.ForEach(Dispatch);
        }

        /// <summary>Fetches the changes the firmware keeps and hands each on; the number fetched.</summary>
        private int FetchChanges()
        {
            byte[] countAck = Execute(ChangesCountCommand);
            int count;
            if (countAck == null || !ByteConverterHelper.TryConvertToValue(CommunicationHelper.GetCommandData(countAck), out count))
            {
                return 0;
            }

            for (int i = 0; i < count; i++)
            {
                byte[] change = Execute(SingleChangeCommand);
                if (change != null)
                {
                    Dispatch(change);
                }
            }

            return count;
        }

        /// <summary>Hands a reply to the status commands of its id and to the command waiting for it.</summary>
        private void Dispatch(byte[] packet)
        {
            uint id = FirmwareCommandInfo.FromBytes(packet).UniqueCommandId;
            byte[] data = CommunicationHelper.GetCommandData(packet);
            List<Action<byte[]>> callbacks = new List<Action<byte[]>>();
            lock (m_IoLock)
            {
                List<Action<byte[]>> statusCallbacks;
                if (m_StatusCallbacks.TryGetValue(id, out statusCallbacks))
                {
                    callbacks.AddRange(statusCallbacks);
                }

                Queue<Action<byte[]>> replyCallbacks;
                if (m_ReplyCallbacks.TryGetValue(id, out replyCallbacks) && replyCallbacks.Count > 0)
                {
                    callbacks.Add(replyCallbacks.Dequeue());
                }
            }

            foreach (Action<byte[]> callback in callbacks)
            {
                try
                {
                    callback(data);
                }
                catch (Exception ex)
                {
                    Log.WriteLine(Name, ex, "Reply of " + FirmwareCommandInfo.FromBytes(packet));
                }
            }
        }

        private byte[] Execute(IFirmwareCommand command)
        {
            return Execute(command, s_ResponseTimeout);
        }

        /// <summary>Sends the command and reads its acknowledge (null when the firmware has no handler for it). A
        /// command whose reply comes later as a change registers its callback for that reply.</summary>
        private byte[] Execute(IFirmwareCommand command, TimeSpan timeout)
        {
            CommunicationLock communicationLock = CommunicationLock;
            if (communicationLock != null)
            {
                if (communicationLock.HasLockTimeElapsed)
                {
                    CommunicationLock = null;
                }
                else if (!communicationLock.CanExecuteCommand(command))
                {
                    Log.WriteLine(Name, "Locked out: " + command);
                    return null;
                }
            }

            byte[] ack;
            lock (m_IoLock)
            {
                if (command.DeviceCallback != null && command.CallbackTime != CallbackTime.AfterSent)
                {
                    IFirmwareCommandInfo reply = new FirmwareCommandInfo(CommandType.Get, command.FirmwareCommandInfo.CommandId, command.FirmwareCommandInfo.CommandName);
                    if (!m_ReplyCallbacks.ContainsKey(reply.UniqueCommandId))
                    {
                        m_ReplyCallbacks[reply.UniqueCommandId] = new Queue<Action<byte[]>>();
                    }

                    m_ReplyCallbacks[reply.UniqueCommandId].Enqueue(command.DeviceCallback);
                }

                if (!Write(FirmwareCommand.ToBytes(command)))
                {
                    Log.WriteLine(Name, "The firmware has no handler for " + command);
                    return null;
                }

                ack = ReadPacket(timeout);
            }

            if (command.DeviceCallback != null && command.CallbackTime == CallbackTime.AfterSent)
            {
                command.DeviceCallback(CommunicationHelper.GetCommandData(ack));
            }

            if (CommunicationHelper.IsCommandRelatedError(ack))
            {
                ReportError(command);
            }

            return ack;
        }

        private void ReportError(IFirmwareCommand command)
        {
            byte[] errorPacket;
            lock (m_IoLock)
            {
                if (!Write(FirmwareCommand.ToBytes(GetErrorCommand)))
                {
                    return;
                }

                errorPacket = ReadPacket(s_ResponseTimeout);
            }

            var error = new FirmwareErrorEx(errorPacket);
            Action<IFirmwareCommand, FirmwareErrorEx> firmwareError = EventFirmwareError;
            if (error.Code != FirmwareErrorEx.Code_NoError && firmwareError != null)
            {
                firmwareError(command, error);
            }
        }

        private bool Write(byte[] packet)
        {
            IDataProvider dataProvider = m_DataProvider;
            if (dataProvider == null)
            {
                throw new InvalidOperationException("The communication \"" + Name + "\" is not open.");
            }

            uint written = 0;
            dataProvider.Write(packet, (uint)packet.Length, ref written);
            return written > 0;
        }

        /// <summary>Reads one packet: its two length bytes, then the rest (the end of a multiple reply is "+\r").</summary>
        private byte[] ReadPacket(TimeSpan timeout)
        {
            byte[] head = ReadBytes(CommunicationHelper.LengthBytes, timeout);
            int length = CommunicationHelper.GetPacketLength(head);
            if (length <= head.Length)
            {
                return head;
            }

            byte[] packet = new byte[length];
            Array.Copy(head, packet, head.Length);
            byte[] rest = ReadBytes(length - head.Length, timeout);
            Array.Copy(rest, 0, packet, head.Length, rest.Length);
            return packet;
        }

        private byte[] ReadBytes(int count, TimeSpan timeout)
        {
            IDataProvider dataProvider = m_DataProvider;
            if (dataProvider == null)
            {
                throw new InvalidOperationException("The communication \"" + Name + "\" is not open.");
            }

            byte[] result = new byte[count];
            int total = 0;
            DateTime end = DateTime.Now + timeout;
            while (total < count)
            {
                byte[] buffer = new byte[count - total];
                uint read = 0;
                dataProvider.Read(buffer, (uint)buffer.Length, ref read);
                Array.Copy(buffer, 0, result, total, (int)read);
                total += (int)read;
                if (total < count)
                {
                    if (DateTime.Now > end)
                    {
                        throw new TimeoutException("No reply from \"" + UsbAddress + "\" within " + timeout.TotalSeconds + " s.");
                    }

                    Thread.Sleep(5);
                }
            }

            return result;
        }

        #endregion
    }
}
