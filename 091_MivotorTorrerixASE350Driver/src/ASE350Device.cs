/*
 * Drives one extraction instrument through a DDK device. Create, Init and OnConnect must run in
 * that order, because each step uses objects built by the one before it. Init builds the device
 * properties and component objects and subscribes to device events. ProcessDeviceTask then runs
 * the polling cycle: it sends the commands queued by QueueCommand, polls the components and reads
 * the device error list. That list feeds a pair of error lists, active and inactive, which carry
 * repeat and clear counters across polls. The preflight handlers check each program and issue
 * warnings, and they fill a position queue and a temperature queue. Each injection start takes one
 * entry from each queue and sends it with the simulation commands.
 */
namespace Mivotor.Torrerix.ASE350Driver
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using Mivotor.Torrerix;
    using Mivotor.Torrerix.ASE350Common;
    using Mivotor.Torrerix.ASE350Driver.Properties;
    using Mivotor.Torrerix.DDK;
    using Mivotor.Torrerix.Symbols;
    using Mivotor.Torrerix.CmUsbTcpCommImp;

    /// <summary>
    /// Owns the component objects, the DDK properties and the lock-guarded send queue. The polling
    /// code, the event handlers and the preflight code all work on this same state.
    /// </summary>
    internal class ASE350Device
    {
        /// <summary>Cell sizes, as the method's cell size symbol counts them.</summary>
        internal enum CellSize
        {
            CellSize1mL,
            CellSize5mL,
            CellSize10mL,
            CellSize22mL,
            CellSize34mL,
            CellSize66mL,
            CellSize100mL,
        }

        /// <summary>
        /// CheckFlowRate accepts a flow rate only if List.Contains finds an exact Double match. For
        /// 1 mL and 5 mL cells, 1.0 passes and 1.25 or 2.5 is rejected.
        /// </summary>
        private static readonly List<Double> m_ValidFlowRate1mL5mL = new List<Double> { 0.5, 1.0, 1.5, 2.0 };
        /// <summary>
        /// The 10 mL and 22 mL cells share this list, so 0.5 is accepted for the two smaller cells
        /// but rejected for these.
        /// </summary>
        private static readonly List<Double> m_ValidFlowRate10mL22mL = new List<Double> { 1.0, 1.5, 2.0 };
        private static readonly List<Double> m_ValidFlowRate34mL = new List<Double> { 1.0, 1.5, 2.0, 2.5, 3.0 };
        private static readonly List<Double> m_ValidFlowRate66mL = new List<Double> { 1.0, 1.5, 2.0, 2.5, 3.0, 3.5, 4.0 };
        private static readonly List<Double> m_ValidFlowRate100mL = new List<Double> { 1.0, 1.5, 2.0, 2.5, 3.0, 3.5, 4.0, 4.5, 5.0 };
        /// <summary>
        /// ReportError acts on an active error only while its RepeatCount is at most this value.
        /// RepeatCount goes up by one on each later poll that still lists the error, so an error
        /// that persists stops being reported after a couple of polls.
        /// </summary>
        private static readonly UInt32 m_MaxErrorRepeats = 1;
        /// <summary>
        /// OnPreflightEnd compares the Rinse and Extract command retention times with this value to
        /// decide whether each command sits at time zero.
        /// </summary>
        private static readonly RetentionTime m_RetentionTimeZero = new RetentionTime(0);
        /// <summary>
        /// An inactive error with RepeatCount above zero gains one ClearCount per poll in which it
        /// is absent. When ClearCount reaches 6, ReportError logs the error as cleared and sets
        /// RepeatCount to 0, and the next TakeSnapshot drops the error.
        /// </summary>
        private static readonly UInt32 m_MinErrorClearCount = 6;

        private Valve m_Valve;
        private PumpVolume m_PumpVolume;
        private Wellness m_Wellness;
        private List<DeviceError> m_ActiveErrors = new List<DeviceError>();    // Error detected, but not reported to CM
        private List<DeviceError> m_InactiveErrors = new List<DeviceError>();  // Error cleared, but error clear delay is not met
        private DeviceCalibration m_Calibration;
        private IDDK m_DDK;
        private ASE350Driver m_Driver;
        private IDevice m_Device;
        private bool m_IsDeviceConnected;
        private IStringProperty m_BootBlockIdProperty;
        private IStringProperty m_FirmwareVersionProperty;
        private IStringProperty m_BootBlockVersionProperty;
        private IStringProperty m_BootBlockUniqueIdProperty;
        private IStringProperty m_ModelNumberProperty;
        private IStringProperty m_ModelVariantProperty;
        private IStringProperty m_SerialNumberProperty;
        private IIntProperty m_OperatingModeProperty;
        /// <summary>
        /// Holds Command&lt;T&gt; objects of several value types in a non-generic Queue.
        /// QueueCommand enqueues and TryGetNextCommand dequeues, and both lock the queue object.
        /// OnConnect creates a new queue and OnDisconnect sets it to null.
        /// </summary>
        private Queue m_SendQueue;
        private CellHeater m_CellHeater;
        private PlateHeater m_PlateHeater;
        private PressureTransducer m_PressureTransducer;
        private SystemSetup m_SystemSetup;
        private SolventSelection m_SolventSelection;
        private Extraction m_Extraction;
        private Method m_Method;
        private RinseController m_RinseController;
        /// <summary>
        /// Becomes true only after the software has started a calibration and the firmware has
        /// reported calibration mode. UpdateCalibration needs both flags before it treats a return
        /// to Control mode as the end of calibration.
        /// </summary>
        private bool FirmwareStartedCalibration { get; set; }
        /// <summary>
        /// UpdateCalibration reads this flag and clears it once the calibration has finished.
        /// </summary>
        internal bool SoftwareStartedCalibration { get; set; }
        internal IDDK DDK
        {
            get { return m_DDK; }
            set { m_DDK = value; }
        }

        internal ASE350Driver Driver
        {
            get { return m_Driver; }
            set { m_Driver = value; }
        }

        internal IDevice Device
        {
            get { return m_Device; }
        }

        /// <summary>
        /// While this is false, the next ProcessDeviceTask call only reads the device information.
        /// Create and OnDisconnect reset it, so every new connection starts with that read.
        /// </summary>
        private bool InitialInfoUpdated { get; set; }

        internal bool IsDeviceConnected
        {
            get { return m_IsDeviceConnected; }
            set { m_IsDeviceConnected = value; }
        }

        /// <summary>
        /// Uses the same test that OnSequenceStart uses before it reports that the module is not
        /// ready: both the extraction state and the rinse state must equal 1.
        /// </summary>
        internal bool IsDeviceIdle
        {
            get { return m_Extraction.ExtractionState == 1 && m_RinseController.RinseState == 1; }
        }

        /// <summary>
        /// Goes through the DDK integer property, so reading it returns the value last stored by
        /// UpdateCalibration. CreateStandardSymbols gives the property an initial value, so the
        /// Value.Value unwrap has something to read.
        /// </summary>
        private short ModuleOperatingMode
        {
            get { return (short)m_OperatingModeProperty.Value.Value; }
            set { m_OperatingModeProperty.Update((int)value); }
        }

        internal Queue SendQueue
        {
            get { return m_SendQueue; }
            set { m_SendQueue = value; }
        }

        internal CellHeater CellHeater
        {
            get { return m_CellHeater; }
        }

        internal PlateHeater PlateHeater
        {
            get { return m_PlateHeater; }
        }

        internal PressureTransducer PressureTransducer
        {
            get { return m_PressureTransducer; }
        }

        internal SystemSetup SystemSetup
        {
            get { return m_SystemSetup; }
        }

        internal SolventSelection SolventSelection
        {
            get { return m_SolventSelection; }
        }

        internal Extraction Extraction
        {
            get { return m_Extraction; }
        }

        internal Method Method
        {
            get { return m_Method; }
        }

        internal RinseController RinseController
        {
            get { return m_RinseController; }
        }

        internal RetentionTime RetentionTimeZero
        {
            get { return m_RetentionTimeZero; }
        }

        internal PumpVolume PumpVolume
        {
            get { return m_PumpVolume; }
        }

        /// <summary>
        /// Abort sets this flag in simulation mode. Nothing in this class clears it.
        /// </summary>
        internal Boolean SimulationStopFlag
        {
            get; set;
        }

        /// <summary>
        /// Both poll counters start at 1000, so the first UpdateDeviceStatus call already passes
        /// the slow threshold (1001 &gt;= 10) and the fast threshold (1001 &gt;= 2) and does a full
        /// refresh at once.
        /// </summary>
        private Int32 m_PollNumber = 1000;
        private Int32 m_SlowPollNumber = 1000;
        /// <summary>
        /// Parallel FIFO queues with one entry per sample. Entries are always added in pairs, and
        /// OnInjectionStart takes one of each per injection. They are cleared when the sequence
        /// changes or ends and on disconnect.
        /// </summary>
        private Queue<Position> m_PositionQueue = new Queue<Position>();
        private Queue<Single> m_TemperatureQueue = new Queue<Single>();

        #region Constructors
        /// <summary>
        /// Stores only the driver. Create and Init must follow before the device, the properties or
        /// the components can be used.
        /// </summary>
        public ASE350Device(ASE350Driver driver)
        {
            this.Driver = driver;
        }

        #endregion

        /// <summary>
        /// Keeps the DDK for later property creation and registers the main device under the given
        /// name. The returned device is the one Init builds its properties and components on.
        /// </summary>
        internal IDevice Create(IDDK ddk, String name)
        {
            // Get the DDK member variable so we can use it elsewhere
            m_DDK = ddk;

            // Add this device to the device list
            m_Device = m_DDK.CreateDevice(name, HelpId.MainDevice);
            m_Device.AuditLevel = Define.MainDeviceAuditLevel;

            this.InitialInfoUpdated = false;

            return m_Device;
        }

        #region > Startup  --------------------------------------------------
        /// <summary>
        /// Runs CreateStandardSymbols first, because the properties it creates are used later by
        /// OnConnect and the polling code. Each component is built on the same driver and device.
        /// The event handlers are attached last, after every object they use exists.
        /// </summary>
        internal void Init()
        {
            this.CreateStandardSymbols();

            m_Valve = new Valve(this.Driver, this.Device);
            m_PumpVolume = new PumpVolume(this.Driver, this.Device);
            m_CellHeater = new CellHeater(this.Driver, this.Device);
            m_PlateHeater = new PlateHeater(this.Driver, this.Device);
            m_PressureTransducer = new PressureTransducer(this.Driver, this.Device);
            m_SystemSetup = new SystemSetup(this.Driver, this.Device);
            m_Wellness = new Wellness(this.Driver, this.Device);
            m_SolventSelection = new SolventSelection(this.Driver, this.Device);
            m_RinseController = new RinseController(this.Driver, this.Device);
            m_Extraction = new Extraction(this.Driver, this.Device);
            m_Method = new Method(this.Driver, this.Device);
            m_Calibration = new DeviceCalibration(this.Driver, this.Device);

            m_Device.OnPreflightEnd += OnPreflightEnd;
            m_Device.OnBatchPreflightSample += OnBatchPreflightSample;
            m_Device.OnBroadcast += OnBroadcast;
            m_Device.OnSequenceEnd += OnSequenceEnd;
            m_Device.OnSequenceStart += OnSequenceStart;
            m_Device.OnSequenceChange += OnSequenceChange;
        }

        /// <summary>
        /// Rebuilds both queues from scratch for the new sequence, adding one position and one
        /// temperature per entry in entry order. Every entry must be an ISamplePreflight, because
        /// the direct cast throws for any other entry type.
        /// </summary>
        private void OnSequenceChange(SequencePreflightEventArgs oldSequenceArgs, SequencePreflightEventArgs newSequenceArgs)
        {
            m_PositionQueue.Clear();
            m_TemperatureQueue.Clear();
            foreach (IBatchEntryPreflight entry in newSequenceArgs.SequencePreflight.Entries)
            {
                Position position = GetPosition(((ISamplePreflight)entry).Position);
                m_PositionQueue.Enqueue(position);
                // The temperature comes from the entry's own program steps. It falls back to the
                // method's current oven set point if no step assigns an oven temperature.
                m_TemperatureQueue.Enqueue(GetTemperatureSetPoint(entry.RunContext.ProgramSteps));
            }
        }

        /// <summary>
        /// Only writes an Error audit message when rinse or extraction is not in state 1. This
        /// handler itself takes no other action.
        /// </summary>
        private void OnSequenceStart(SequencePreflightEventArgs args)
        {
            if (m_RinseController.RinseState != 1 || m_Extraction.ExtractionState != 1)
            {
                m_Device.AuditMessage(AuditLevel.Error, Message.ModuleIsNotReady);
            }
        }

        private void OnSequenceEnd(SequencePreflightEventArgs args)
        {
            m_PositionQueue.Clear();
            m_TemperatureQueue.Clear();
        }

        /// <summary>
        /// Reports the current firmware version alongside the highest version counted as old
        /// firmware. That highest version is built from the three Define limits by the driver's
        /// version formatter.
        /// </summary>
        internal void LogMessageOfOldFirmwareDetected()
        {
            String firmwareVersion = ASE350Driver.GetFirmwareVersion(
                Define.OldFirmwareMajorVersionMax,
                Define.OldFirmwareMinorVersionMax,
                Define.OldFirmwareBuildVersionMax);
            String message = String.Format(CultureInfo.CurrentCulture, Message.OldFirmwareDetected, this.Driver.FirmwareVersion, firmwareVersion);
            this.AuditMessage(AuditLevel.Notice, message);
        }

        /// <summary>
        /// Logs nothing when the property is null or has no value type.
        /// </summary>
        internal static void LogPropertyValue(IProperty property)
        {
            if (property != null && property.ValueType != null)
            {
                property.LogValue();
            }
        }

        /// <summary>
        /// Returns at once if the device is already connected, so a repeated call does not reset
        /// the queue or the error lists.
        /// </summary>
        internal void OnConnect()
        {
            if (this.IsDeviceConnected)
            {
                return;
            }

            this.SendQueue = new Queue();
            this.m_ActiveErrors = new List<DeviceError>();
            this.m_InactiveErrors = new List<DeviceError>();
            this.IsDeviceConnected = true;
            // The device information is read again on the first ProcessDeviceTask call, because
            // InitialInfoUpdated is still false at this point.
            this.GetDeviceInfo();


            // For old firmware, connecting stops after the notice. Remote mode is not set, the
            // boot block unique ID is not read and the calibration status is not fetched.
            if (this.Driver.IsOldFirmware)
            {
                this.LogMessageOfOldFirmwareDetected();
                return;
            }

            this.Driver.SetRemoteMode(true);
            this.m_BootBlockUniqueIdProperty.Update(this.SendCommand(CommandId.GetBootBlockUniqueId));

            this.m_Calibration.UpdateStatus();
        }

        /// <summary>
        /// Turns remote mode off only under the same condition under which OnConnect turned it on.
        /// After that it drops all queued commands, error history and pending sample data. The send
        /// queue becomes null, so QueueCommand must not run again until OnConnect creates a new
        /// one.
        /// </summary>
        internal void OnDisconnect()
        {
            if (this.IsDeviceConnected && (!this.Driver.IsOldFirmware))
            {
                this.Driver.SetRemoteMode(false);
            }

            if (m_SendQueue != null)
            {
                this.SendQueue.Clear();
                this.SendQueue = null;
            }

            this.m_ActiveErrors.Clear();
            this.m_InactiveErrors.Clear();
            this.m_PositionQueue.Clear();
            this.m_TemperatureQueue.Clear();
            this.InitialInfoUpdated = false;
            this.IsDeviceConnected = false;
        }

        /// <summary>
        /// Does nothing while the device is disconnected. The first call after a connect only reads
        /// the device information. Later calls first send all queued commands, then poll status and
        /// errors, except on old firmware.
        /// </summary>
        internal void ProcessDeviceTask()
        {
            if (this.IsDeviceConnected)
            {
                if (!this.InitialInfoUpdated)
                {
                    this.GetDeviceInfo();
                    this.InitialInfoUpdated = true;
                }
                else
                {
                    this.ProcessSendQueue();

                    if (!this.Driver.IsOldFirmware)
                    {
                        this.UpdateDeviceStatus();
                        this.UpdateDeviceErrorStatus();
                        this.UpdateExtraErrorCode();
                    }
                }
            }
        }

        /// <summary>
        /// Picks the Send overload from the runtime type of the queued Command&lt;T&gt;. A command
        /// of any other type matches no branch, and nothing is sent for it.
        /// </summary>
        private void Execute(Object command)
        {
            Command<EmptyStruct> cmdNoPara = command as Command<EmptyStruct>;
            if (cmdNoPara != null)
            {
                this.Driver.Communication.Send((UInt16)cmdNoPara.CmdId);
                return;
            }

            Command<Int16> cmd16 = command as Command<Int16>;
            if (cmd16 != null)
            {
                this.Driver.Communication.Send((UInt16)cmd16.CmdId, cmd16.Value);
                return;
            }

            Command<UInt32> cmdUInt32 = command as Command<UInt32>;
            if (cmdUInt32 != null)
            {
                // The UInt32 value is widened to Int64 before sending, so values above
                // Int32.MaxValue keep their magnitude.
                this.Driver.Communication.Send((UInt16)cmdUInt32.CmdId, (Int64)cmdUInt32.Value);
                return;
            }

            Command<Int32> cmdInt32 = command as Command<Int32>;
            if (cmdInt32 != null)
            {
                this.Driver.Communication.Send((UInt16)cmdInt32.CmdId, cmdInt32.Value);
                return;
            }

            Command<Single> cmdFloat = command as Command<Single>;
            if (cmdFloat != null)
            {
                this.Driver.Communication.Send((UInt16)cmdFloat.CmdId, cmdFloat.Value);
                return;
            }

            Command<MethodStruct> cmdMethod = command as Command<MethodStruct>;
            if (cmdMethod != null)
            {
                // Method and calibration structures go out as a raw byte block of their Size bytes,
                // and no reply is expected.
                MethodStruct method = cmdMethod.Value;
                this.Driver.Communication.SendCommand((UInt16)cmdMethod.CmdId, method.ToBytes(), method.Size, null, 0);
                return;
            }

            Command<CalibrationStruct> cmdCalibStart = command as Command<CalibrationStruct>;
            if (cmdCalibStart != null)
            {
                CalibrationStruct calibration = cmdCalibStart.Value;
                this.Driver.Communication.SendCommand((UInt16)cmdCalibStart.CmdId, calibration.ToBytes(), calibration.Size, null, 0);
                return;
            }
        }

        /// <summary>
        /// Keeps sending until the queue is empty or the connection drops. The loop checks the
        /// connection before each dequeue. The lock is held only while one item is dequeued, so
        /// Execute sends outside the lock and producers can keep enqueuing meanwhile.
        /// </summary>
        private void ProcessSendQueue()
        {
            Object command = null;
            while (this.IsDeviceConnected && this.TryGetNextCommand(ref command))
            {
                this.Execute(command);
            }
        }

        /// <summary>
        /// Returns false and leaves command unchanged when the queue is null or empty.
        /// </summary>
        private Boolean TryGetNextCommand(ref Object command)
        {
            Boolean valueExtracted = false;
            if (this.SendQueue != null)
            {
                lock (this.SendQueue)
                {
                    if (this.SendQueue.Count > 0)
                    {
                        command = this.SendQueue.Dequeue();
                        valueExtracted = true;
                    }
                }
            }

            return valueExtracted;
        }
        #endregion

        /// <summary>
        /// Each firmware and boot block version part is a single byte read by SendCommandChar, and
        /// a failed read gives 0. FirmwareVersion is read back from the driver after its three
        /// parts are set. The string reads return empty text if their command fails.
        /// </summary>
        private void GetDeviceInfo()
        {
            this.Driver.FirmwareMajorVersion = this.SendCommandChar(CommandId.GetMajorVersion);
            this.Driver.FirmwareMinorVersion = this.SendCommandChar(CommandId.GetMinorVersion);
            this.Driver.FirmwareBuildVersion = this.SendCommandChar(CommandId.GetBuildVersion);

            m_FirmwareVersionProperty.Update(this.Driver.FirmwareVersion);

            // BOOT BLOCK VERSION
            String bootBlockVersion = String.Format(
                CultureInfo.CurrentCulture,
                Define.VersionFormat,
                this.SendCommandChar(CommandId.GetBootBlockMajorVersion),
                this.SendCommandChar(CommandId.GetBootBlockMinorVersion),
                this.SendCommandChar(CommandId.GetBootBlockBuildVersion));
            m_BootBlockVersionProperty.Update(bootBlockVersion);

            // BOOT BLOCK PROPERTIES
            m_BootBlockIdProperty.Update(SendCommand(CommandId.GetBootBlockIdString));

            this.m_SerialNumberProperty.Update(this.SendCommand(CommandId.GetSerialNumber));
        }

        /// <summary>
        /// Aborts rinse and extraction, then asks the device to delay termination for up to the
        /// Define timeout. UpdateDeviceStatus clears DelayTermination again once both controllers
        /// report idle.
        /// </summary>
        internal void DeviceAbortInjection()
        {
            this.RinseController.AbortRinse();
            this.Extraction.AbortExtraction();
            this.m_Device.DelayTermination = true;
            this.m_Device.TerminationTimeout = Define.DelayTerminationTimeout;
            this.m_Device.AbortSample(String.Format(CultureInfo.CurrentCulture, Message.AbortInjection));
        }

        /// <summary>
        /// Detects the end of a software-started calibration in two steps. If the software flag is
        /// set and the firmware reports Calibration mode, the firmware flag is set. A later poll
        /// that reads Control mode with the firmware flag set then refreshes the calibration status
        /// and clears both flags. Without the middle step, a poll taken before the firmware
        /// switches modes would still read Control and be mistaken for the end of calibration.
        /// </summary>
        private void UpdateCalibration()
        {
            // A failed read stores 0 as the operating mode.
            this.ModuleOperatingMode = this.SendCommandShort(CommandId.GetModuleOperatingMode);
            if (this.SoftwareStartedCalibration && this.ModuleOperatingMode == (short)ModuleOperatingModeType.Calibration)
            {
                this.FirmwareStartedCalibration = true;
            }

            if (this.FirmwareStartedCalibration && this.ModuleOperatingMode == (short)ModuleOperatingModeType.Control)
            {
                this.m_Calibration.UpdateStatus();
                this.SoftwareStartedCalibration = false;
                this.FirmwareStartedCalibration = false;
            }
        }

        /// <summary>
        /// Update the device status
        /// </summary>
        private void UpdateDeviceStatus()
        {
            try
            {
                // After a reset both counters restart from 0. Wellness is therefore polled on
                // every tenth call (the count goes 1 to 10), and the other components on every
                // second call.
                this.m_SlowPollNumber++;
                this.m_PollNumber++;

                // The same buffer is passed to every GetMethodState call in this poll.
                Byte[] bufferMethodState = new Byte[Define.BufferSize];

                // Get method extraction state exactly when extraction is started.
                // Extraction object will check if the state transition is expected.
                this.m_Extraction.GetMethodState(bufferMethodState);

                // Update auto calibration status
                this.UpdateCalibration();

                if (this.m_SlowPollNumber >= 10)
                {
                    this.m_SlowPollNumber = 0;
                    this.m_Wellness.UpdateStatus();
                }

                // The method state is read again between each group of slower component reads.
                // These repeated reads keep the time between state reads short, even when the fast
                // group runs.
                this.m_Extraction.GetMethodState(bufferMethodState);

                if (this.m_PollNumber >= 2)
                {
                    this.m_PollNumber = 0;
                    this.m_PumpVolume.UpdateStatus();
                    this.m_CellHeater.UpdateStatus();
                    this.m_PlateHeater.UpdateStatus();
                    this.m_Extraction.GetMethodState(bufferMethodState);
                    this.m_Valve.UpdateStatus();
                    this.m_SystemSetup.UpdateStatus();
                    this.m_Extraction.GetMethodState(bufferMethodState);
                    this.m_RinseController.UpdateStatus();
                    this.m_SolventSelection.UpdateStatus();
                    this.m_Extraction.GetMethodState(bufferMethodState);
                    this.m_Extraction.UpdateStatus();
                    this.m_Method.UpdateStatus();
                    this.m_PressureTransducer.UpdateStatus();
                }

                // Releases the termination delay set by DeviceAbortInjection once rinse and
                // extraction are both idle.
                if (this.m_Device.DelayTermination &&
                    this.m_RinseController.IsRinseIdle &&
                    this.m_Extraction.IsExtractionIdle)
                {
                    this.m_Device.DelayTermination = false;
                }

                this.m_Extraction.GetMethodState(bufferMethodState);
            }
            catch (SEHException ex)
            {
                // A native SEH failure is reported as an error, its stack trace goes to the
                // internal audit level, and the connection is closed. Any other exception is only
                // audited at Info level, and polling goes on with the next call.
                this.AuditMessage(AuditLevel.Error, ex.Message);
                this.AuditMessage(Define.InternalAuditLevel, ex.StackTrace);
                this.Driver.Communication.Disconnect();
            }
            catch (Exception ex)
            {
                this.AuditMessage(AuditLevel.Info, ex.Message);
            }
        }

        private void UpdateDeviceErrorStatus()
        {
            if (!this.IsDeviceConnected)
            {
                return;
            }

            // The buffer holds a 2-byte error count followed by MaxNumberOfErrors entries of 4
            // bytes each, which ProcessErrorBuffer reads.
            Byte[] errorBuffer = new Byte[2 + (Define.MaxNumberOfErrors * 4)];

            // The snapshot runs before the request. If the request fails, every previously active
            // error has already moved to the inactive list, and ReportError does not run for this
            // poll.
            this.TakeSnapshot();
            if (this.Driver.Communication.SendCommand(
                (UInt16)CommandId.GetDeviceErrorStatus,
                errorBuffer,
                (UInt32)errorBuffer.Length))
            {
                this.ProcessErrorBuffer(errorBuffer);
                this.ReportError();
            }
        }

        /// <summary>
        /// Reads a bit field of extra errors. Two known bits are tested separately, and both can be
        /// set at once. All other bits are ignored.
        /// </summary>
        private void UpdateExtraErrorCode()
        {
            if (!this.IsDeviceConnected)
            {
                return;
            }

            Int16 errorCode = this.SendCommandShort(CommandId.GetExtraErrorCode);

            if (errorCode != (Int16)ErrorCode.NoError)
            {
                // Each bit is tested by masking and then comparing with the full flag value, so a
                // flag made of several bits matches only when all of them are set.
                Boolean errorRinseBothBottleMissingOrFull = ((errorCode & (Int16)ErrorCode.RinseBothBottleMissingOrFull) == (Int16)ErrorCode.RinseBothBottleMissingOrFull);
                Boolean errorManualStop = ((errorCode & (Int16)ErrorCode.ManualStop) == (Int16)ErrorCode.ManualStop);

                if (errorRinseBothBottleMissingOrFull || errorManualStop)
                {
                    // Clear the extra error code in N88. CmSim maintains the value in N88 to overwrite
                    // the extra error code returned by the firmware and avoids loss of error code value,
                    // because CmSim does not define a method to configure the N87-N91 in the DDK.
                    this.Driver.Communication.Send((UInt16)SimCommand.SetN88, (Int16)0);
                }

                if (errorRinseBothBottleMissingOrFull)
                {
                    this.AuditMessage(AuditLevel.Error, Message.BothRinseBottlesMissingOrFull);
                }

                if (errorManualStop)
                {
                    this.AuditMessage(AuditLevel.Error, Message.ManualStop);
                }
            }
        }

        /// <summary>
        /// Starts a new error poll. Inactive errors with RepeatCount 0 are removed, and every
        /// active error is moved to the inactive list. ProcessError then moves back to the active
        /// list each error the device still lists, so whatever stays inactive is exactly the set of
        /// errors absent from this poll.
        /// </summary>
        private void TakeSnapshot()
        {
            this.m_InactiveErrors.RemoveAll(inactiveError => inactiveError.RepeatCount == 0);
            this.m_InactiveErrors.AddRange(this.m_ActiveErrors);
            this.m_ActiveErrors.Clear();
        }

        /// <summary>
        /// The count is capped at MaxNumberOfErrors. With a count of 3, the codes are read at
        /// offsets 2, 6 and 10 and the severities at 4, 8 and 12, in the byte order BitConverter
        /// uses on the host.
        /// </summary>
        private void ProcessErrorBuffer(Byte[] errorBuffer)
        {
            Int32 totalErrorCount = Math.Min(BitConverter.ToUInt16(errorBuffer, 0), Define.MaxNumberOfErrors);
            for (Int32 ii = 0; ii < totalErrorCount; ii++)
            {
                UInt16 errorCode = BitConverter.ToUInt16(errorBuffer, 2 + (ii * 4));
                UInt16 severity = BitConverter.ToUInt16(errorBuffer, 4 + (ii * 4));
                this.ProcessError(errorCode, severity);
            }
        }

        /// <summary>
        /// An inactive error that reappears gets RepeatCount + 1 and ClearCount 0 and moves back to
        /// the active list. A new code up to DeviceError.MaxErrorCode becomes a new active
        /// DeviceError. A larger code is audited at once as unknown and is not tracked, so it is
        /// reported on every poll that contains it. If one buffer lists the same code twice, the
        /// second occurrence finds no inactive entry and adds a new DeviceError.
        /// </summary>
        private void ProcessError(UInt16 errorCode, UInt16 severity)
        {
            Boolean inactiveErrorFound = false;
            // The loop stops after the first match, so RemoveAt never shifts an element that is
            // still to be visited.
            for (Int32 ii = 0; ii < this.m_InactiveErrors.Count && !inactiveErrorFound; ii++)
            {
                DeviceError error = this.m_InactiveErrors[ii];
                if (error.ErrorCode == errorCode)
                {
                    error.RepeatCount = error.RepeatCount + 1;
                    error.ClearCount = 0;
                    this.m_ActiveErrors.Add(error);
                    this.m_InactiveErrors.RemoveAt(ii);
                    inactiveErrorFound = true;
                }
            }

            if (!inactiveErrorFound)
            {
                if (errorCode <= DeviceError.MaxErrorCode)
                {
                    this.m_ActiveErrors.Add(new DeviceError(errorCode, severity));
                }
                else
                {
                    String message = String.Format(CultureInfo.CurrentCulture, Resources.UnknownError, errorCode);
                    this.AuditMessage(this.GetAuditLevel(severity), message);
                }
            }
        }

        /// <summary>
        /// Compares the raw device severity with the numeric values of AuditLevel. Info, Notice and
        /// Warning map to themselves. Every other number, including values the device should not
        /// send, maps to Error.
        /// </summary>
        private AuditLevel GetAuditLevel(Int32 errorSeverity)
        {
            AuditLevel auditLevel = AuditLevel.Info;

            switch (errorSeverity)
            {
                case (Int32)AuditLevel.Info:
                    auditLevel = AuditLevel.Info;
                    break;
                case (Int32)AuditLevel.Notice:
                    auditLevel = AuditLevel.Notice;
                    break;
                case (Int32)AuditLevel.Warning:
                    auditLevel = AuditLevel.Warning;
                    break;
                default:
                    auditLevel = AuditLevel.Error;
                    break;
            }

            return auditLevel;
        }

        /// <summary>
        /// Active errors still within the repeat limit are handled by their configured response.
        /// AbortInjection also aborts the running injection, and AbortBatch is only audited at
        /// Error level. Inactive errors that were reported gain one clear count per poll. At the
        /// clear limit they are announced as cleared and marked for removal.
        /// </summary>
        private void ReportError()
        {
            for (Int32 ii = 0; ii < this.m_ActiveErrors.Count; ii++)
            {
                DeviceError error = this.m_ActiveErrors[ii];
                if (error.RepeatCount <= ASE350Device.m_MaxErrorRepeats)
                {
                    switch (error.Response)
                    {
                        case ErrorResponse.Ignore:
                            break;
                        case ErrorResponse.Warning:
                            this.AuditMessage(AuditLevel.Notice, error.Message);
                            break;
                        case ErrorResponse.AbortInjection:
                            this.AuditMessage(AuditLevel.Warning, error.Message);
                            this.DeviceAbortInjection();
                            break;
                        case ErrorResponse.AbortBatch:
                            this.AuditMessage(AuditLevel.Error, error.Message);
                            break;
                    }
                }
            }

            for (Int32 ii = 0; ii < this.m_InactiveErrors.Count; ii++)
            {
                DeviceError error = this.m_InactiveErrors[ii];
                if (error.RepeatCount > 0)
                {
                    error.ClearCount++;
                    if (error.ClearCount >= ASE350Device.m_MinErrorClearCount)
                    {
                        error.RepeatCount = 0;

                        String message = String.Format(CultureInfo.CurrentCulture, Error.ErrorCleared, error.Message);
                        this.AuditMessage(AuditLevel.Info, message);
                    }
                }
            }
        }

        /// <summary>
        /// On success, the whole BufferSize buffer is decoded as ASCII, so any bytes after the
        /// reply text become characters of the string. A failed command returns an empty string.
        /// </summary>
        private String SendCommand(CommandId command)
        {
            Byte[] buf = new Byte[Define.BufferSize];
            String str = String.Empty;

            if (this.Driver.Communication.SendCommand((UInt16)command, buf, (UInt32)(UInt16)Define.BufferSize))
            {
                str = Encoding.ASCII.GetString(buf);
            }

            return str;
        }

        /// <summary>
        /// Requests a 2-byte reply but keeps only its first byte. A failed command returns 0.
        /// </summary>
        private Byte SendCommandChar(CommandId command)
        {
            Byte[] buf = new Byte[Define.BufferSize];
            Byte val = 0;

            if (this.Driver.Communication.SendCommand((UInt16)command, buf, 2))
            {
                val = buf[0];
            }

            return val;
        }

        /// <summary>
        /// Returns 0 on failure, so a failed read cannot be told apart from a reply of 0.
        /// </summary>
        private Int16 SendCommandShort(CommandId command)
        {
            Byte[] buf = new Byte[Define.BufferSize];
            Int16 val = 0;

            if (this.Driver.Communication.SendCommand((UInt16)command, buf, 2))
            {
                val = BitConverter.ToInt16(buf, 0);
            }

            return val;
        }

        /// <summary>
        /// Reads a 4-byte reply as Int32 in host byte order. A failed command returns 0.
        /// </summary>
        private Int32 SendCommandInteger(CommandId command)
        {
            Byte[] buf = new Byte[Define.BufferSize];
            Int32 val = 0;

            if (this.Driver.Communication.SendCommand((UInt16)command, buf, 4))
            {
                val = BitConverter.ToInt32(buf, 0);
            }

            return val;
        }

        /// <summary>
        /// Reads a 4-byte reply as Single in host byte order. A failed command returns 0.0.
        /// </summary>
        private Single SendCommandFloat(CommandId command)
        {
            Byte[] buf = new Byte[Define.BufferSize];
            Single val = 0;

            if (this.Driver.Communication.SendCommand((UInt16)command, buf, 4))
            {
                val = BitConverter.ToSingle(buf, 0);
            }

            return val;
        }

        /// <summary>
        /// Creates the identification and mode properties with placeholder values. GetDeviceInfo
        /// and OnConnect later overwrite the firmware version, boot block fields and serial number.
        /// Model number and model variant keep their Define values. Property names are built by
        /// joining Define fragments.
        /// </summary>
        private void CreateStandardSymbols()
        {
            // FIRMWARE VERSION
            m_FirmwareVersionProperty = m_Device.CreateProperty(Define.Firmware + Define.Version,
                HelpId.FirmwareVersion, m_DDK.CreateString(Define.BufferSize));
            m_FirmwareVersionProperty.AuditLevel = Define.ServiceAuditLevel;
            m_FirmwareVersionProperty.Update(Define.DefaultFirmwareVersion);

            // BOOT BLOCK PROPERTIES
            String bbStr = Define.Boot + Define.Block;

            // BOOT BLOCK Version
            m_BootBlockVersionProperty = m_Device.CreateProperty(bbStr + Define.Version,
                HelpId.BootBlockVersion, m_DDK.CreateString(Define.BufferSize));
            m_BootBlockVersionProperty.AuditLevel = Define.InternalAuditLevel;
            m_BootBlockVersionProperty.Update(Define.DefaultFirmwareVersion);

            // BOOT BLOCK ID STRING
            m_BootBlockIdProperty = m_Device.CreateProperty(bbStr + Define.Id,
                HelpId.BootBlockIdString, m_DDK.CreateString(Define.BufferSize));
            m_BootBlockIdProperty.AuditLevel = Define.InternalAuditLevel;
            m_BootBlockIdProperty.Update(String.Empty);

            // BOOT BLOCK Unique ID STRING
            m_BootBlockUniqueIdProperty = m_Device.CreateProperty(bbStr + Define.Unique + Define.Id,
                HelpId.BootBlockUniqueIdString, m_DDK.CreateString(Define.BufferSize));
            m_BootBlockUniqueIdProperty.AuditLevel = Define.InternalAuditLevel;
            m_BootBlockUniqueIdProperty.Update(String.Empty);

            // MODEL NUMBER
            m_ModelNumberProperty = m_Device.CreateStandardProperty(StandardPropertyID.StdModelNumber,
                m_DDK.CreateString(Define.BufferSize));
            m_ModelNumberProperty.AuditLevel = Define.ReadOnlyAuditLevel;
            m_ModelNumberProperty.Update(Define.ModelNo);

            // MODEL VARIANT
            m_ModelVariantProperty = m_Device.CreateProperty(Define.ModelVariant,
                HelpId.ModelVariant, m_DDK.CreateString(Define.BufferSize));
            m_ModelVariantProperty.AuditLevel = Define.ReadOnlyAuditLevel;
            m_ModelVariantProperty.Update(Define.ModelVariantNo);

            // SERIAL NUMBER
            m_SerialNumberProperty = m_Device.CreateStandardProperty(StandardPropertyID.StdSerialNumber,
                m_DDK.CreateString(Define.BufferSize));
            m_SerialNumberProperty.AuditLevel = Define.ServiceAuditLevel;
            m_SerialNumberProperty.Update(Define.Demo);

            // OPERATING MODE
            ITypeInt intVal;
            // The operating-mode type has named values for the three ModuleOperatingModeType
            // members. UpdateCalibration compares against two of them.
            intVal = m_DDK.CreateInt((Int32)ModuleOperatingModeType.Control, Define.MaxOperatingMode);
            intVal.AddNamedValue(Define.Direct + Define.Control, (Int32)ModuleOperatingModeType.Control);
            intVal.AddNamedValue(Define.Diagnostic, (Int32)ModuleOperatingModeType.Diagnostic);
            intVal.AddNamedValue(Define.Calibration, (Int32)ModuleOperatingModeType.Calibration);

            m_OperatingModeProperty = m_Device.CreateProperty(Define.Operating + Define.Mode,
                HelpId.OperatingMode, intVal);
            m_OperatingModeProperty.AuditLevel = Define.MainDeviceAuditLevel;
            m_OperatingModeProperty.Update((Int32)ModuleOperatingModeType.Control);
        }

        /// <summary>
        /// Locks the queue against concurrent QueueCommand and TryGetNextCommand calls. The queue
        /// must not be null here, because locking a null reference throws.
        /// </summary>
        private void ClearSendQueue()
        {
            lock (this.SendQueue)
            {
                this.SendQueue.Clear();
            }
        }

        /// <summary>
        /// Resets both controllers and discards any commands still queued, so nothing left from the
        /// previous injection is sent afterwards.
        /// </summary>
        private void InitForInjectionStart()
        {
            m_RinseController.ResetRinse();
            m_Extraction.ResetExtraction();
            this.ClearSendQueue();
        }

        /// <summary>
        /// This function should be called only by Device
        /// </summary>
        /// <param name="args"></param>
        private void OnBroadcast(BroadcastEventArgs args)
        {
            if (!this.IsDeviceConnected)
            {
                return;
            }

            // Only the broadcasts listed below do anything. StopBatch and StartMacroCommand abort
            // only when they come with a run context.
            switch (args.Broadcast)
            {
                case Broadcast.StartPreExecCheck:   // 3
                    // An empty position queue means no sample data was prepared for this
                    // injection, so the sample is aborted instead of being started.
                    if (this.m_PositionQueue.Count == 0)
                    {
                        this.m_Device.AbortSample(Error.NoMoreExtractionToRun);
                    }
                    else
                    {
                        this.OnInjectionStart();
                    }
                    break;
                case Broadcast.AbortPreExecCheck:   // 4
                    this.InitForInjectionStart();
                    break;

                case Broadcast.AbortBatch: // 14
                case Broadcast.AbortSample: // 18
                    this.Abort();
                    break;
                case Broadcast.StopBatch: // 15
                case Broadcast.StartMacroCommand: // 21
                    if (args.RunContext != null)
                    {
                        this.Abort();
                    }
                    break;
                // Do nothing for all other broadcasts
                default:
                    break;
            }
        }

        /// <summary>
        /// Acts only when a communication object exists and the driver's main device is connected.
        /// The controllers are aborted before InitForInjectionStart resets them and clears the
        /// queue.
        /// </summary>
        private void Abort()
        {
            if (this.Driver.Communication != null && this.Driver.MainDevice.IsDeviceConnected)
            {
                this.m_RinseController.AbortRinse();
                this.m_Extraction.AbortExtraction();
                this.InitForInjectionStart();

                if (this.Driver.SimulationMode)
                {
                    this.SimulationStopFlag = true;
                }
            }
        }

        /// <summary>
        /// Takes exactly one position and one temperature per injection, in the order they were
        /// queued. The cell and vial numbers are narrowed to Int16 when they are sent. Each
        /// temperature value is sent right after its SetN8C or SetN93 flag command.
        /// </summary>
        private void OnInjectionStart()
        {
            this.InitForInjectionStart();
            if (this.m_PositionQueue.Count > 0)
            {
                Position position = this.m_PositionQueue.Dequeue();
                this.Driver.Communication.Send((UInt16)SimCommand.SetN83, (Int16)position.Cell);
                this.Driver.Communication.Send((UInt16)SimCommand.SetN84, (Int16)position.Vial);
            }

            if (this.m_TemperatureQueue.Count > 0)
            {
                Single temperature = this.m_TemperatureQueue.Dequeue();
                this.Driver.Communication.Send((UInt16)SimCommand.SetN8C, (Int16)1);
                this.Driver.Communication.Send((UInt16)SimCommand.SetN8D, temperature);                              // Update oven temperature setpoint
                this.Driver.Communication.Send((UInt16)SimCommand.SetN93, (Int16)1);
                this.Driver.Communication.Send((UInt16)SimCommand.SetN94, temperature);                              // Update cell heater temperature setpoint
            }
        }

        /// <summary>
        /// Uses the mode stored in the static ExtractPreflightProperties.ExtractMode, so
        /// OnPreflightEnd must set that mode first. The three flow-based modes also include the
        /// solvent selection messages. Any mode not listed here returns an empty string.
        /// </summary>
        private String GetExtractPropertiesNotAtTimeZero()
        {
            String message = String.Empty;
            switch (ExtractPreflightProperties.ExtractMode)
            {
                case ExtractMode.Standard:
                case ExtractMode.Pressure:
                    message = CombineMessages(
                        Message.ExtractPropertiesNotAtTimeZero,
                        m_Method.PropertiesNotAtTimeZero,
                        m_SystemSetup.ExtractPropertiesNotAtTimeZero);
                    break;

                case ExtractMode.Flow:
                case ExtractMode.FixedVolume:
                case ExtractMode.Gradient:
                    String generalExtractMessage = AddMessages(m_SystemSetup.ExtractPropertiesNotAtTimeZero, m_SolventSelection.PropertiesNotAtTimeZero);
                    message = CombineMessages(
                        Message.ExtractPropertiesNotAtTimeZero,
                        m_Method.PropertiesNotAtTimeZero,
                        generalExtractMessage);
                    break;
            }

            return message;
        }

        /// <summary>
        /// Follows the same mode rules as GetExtractPropertiesNotAtTimeZero, but collects the
        /// invalid-property messages instead.
        /// </summary>
        private String GetInvalidExtractProperties()
        {
            String message = String.Empty;
            switch (ExtractPreflightProperties.ExtractMode)
            {
                case ExtractMode.Standard:
                case ExtractMode.Pressure:
                    message = CombineMessages(
                        Message.InvalidExtractProperties,
                        m_Method.InvalidProperties,
                        m_SystemSetup.InvalidExtractProperties);
                    break;

                case ExtractMode.Flow:
                case ExtractMode.FixedVolume:
                case ExtractMode.Gradient:
                    String generalExtractMessage = AddMessages(m_SystemSetup.InvalidExtractProperties, m_SolventSelection.InvalidProperties);
                    message = CombineMessages(
                        Message.InvalidExtractProperties,
                        m_Method.InvalidProperties,
                        generalExtractMessage);
                    break;
            }

            return message;
        }

        /// <summary>
        /// Takes the first assignment to the Mode property that has a value. The result is Standard
        /// if no step assigns a mode. The value is read as an integer property, so the Mode step
        /// must carry an IIntPropertyValue.
        /// </summary>
        private static ExtractMode GetExtractMode(PreflightEventArgs args)
        {
            ExtractMode operatingMode = ExtractMode.Standard;
            foreach (Object step in args.RunContext.ProgramSteps)
            {
                IPropertyAssignmentStep propertyStep = step as IPropertyAssignmentStep;
                if (propertyStep != null && propertyStep.Property.Name == Define.Mode)
                {
                    Int32? value = ((IIntPropertyValue)propertyStep.Value).Value;
                    if (value.HasValue)
                    {
                        operatingMode = (ExtractMode)value.Value;
                        break;
                    }
                }
            }
            return operatingMode;
        }

        /// <summary>
        /// This function should be called only by CM for program validation.
        /// </summary>
        /// <param name="args"></param>
        private void OnBatchPreflightSample(SamplePreflightEventArgs args)
        {
            // Parses the sample position and warns, without rejecting, when the cell or vial lies
            // outside its limits. The vial limit comes from the driver.
            args.BatchPreflight.UpdatesWanted = true;
            Position position = GetPosition(args.SamplePreflight.Position);
            Int32 sampleNumber = args.SamplePreflight.Number;

            if (position.Cell < Define.CellPositionLowLimit || position.Cell > Define.CellPositionHighLimit)
            {
                String message = String.Format(CultureInfo.CurrentCulture, Message.InjectionCellPositionOutOfRange,
                    new object[] { position.Cell.ToString(), sampleNumber, Define.CellPositionLowLimit, Define.CellPositionHighLimit });
                this.AuditMessage(AuditLevel.Warning, message);
            }

            Int32 maximumVialPosition = this.Driver.MaximumVialPosition;
            if (position.Vial < Define.VialPositionLowLimit || position.Vial > maximumVialPosition)
            {
                String message = String.Format(CultureInfo.CurrentCulture, Message.InjectionVialPositionOutOfRange,
                    new object[] { position.Vial.ToString(), sampleNumber, Define.VialPositionLowLimit, maximumVialPosition });
                this.AuditMessage(AuditLevel.Warning, message);
            }

            // Queues the position and temperature only for a connected pre-execution check of a
            // real sample. OnInjectionStart later takes them in the same order.
            if (this.IsDeviceConnected && args.SamplePreflight.RunContext.IsPreExecCheck && args.SamplePreflight.RunContext.IsSample)
            {
                this.m_PositionQueue.Enqueue(position);
                this.m_TemperatureQueue.Enqueue(GetTemperatureSetPoint(args.SamplePreflight.RunContext.ProgramSteps));
            }
        }

        /// <summary>
        /// Starts from the method's current oven set point, and the first oven temperature
        /// assignment in the steps replaces it. The result is narrowed from Double to Single.
        /// </summary>
        private Single GetTemperatureSetPoint(IProgramSteps steps)
        {
            Double temperature = this.m_Method.TemperatureSetPoint;
            Double assignedTemperature;

            foreach (Object step in steps)
            {
                IPropertyAssignmentStep propertyAssignment = step as IPropertyAssignmentStep;
                if ((propertyAssignment != null) &&
                    ASE350Device.GetDoublePropertyValue(propertyAssignment, Define.Oven + Define.Temperature, out assignedTemperature))
                {
                    temperature = assignedTemperature;
                    break;
                }
            }

            return (Single)temperature;
        }

        /// <summary>
        /// This function gets called by CM before program validation
        /// </summary>
        /// <param name="args"></param>
        private void OnPreflightEnd(PreflightEventArgs args)
        {
            // Emergency and manual runs skip all checks. Semantic checks always run them, and
            // ready checks run them only while the device is connected.
            if ((args.RunContext.IsEmergency || args.RunContext.IsManual))
            {
                return;
            }

            if (args.RunContext.IsSemanticCheck || (args.RunContext.IsReadyCheck && this.IsDeviceConnected))
            {
                // The preflight flags are reset and the static extract mode is stored before any
                // step is examined. PreflightCheckProperty and the message builders read that
                // mode.
                this.ResetPreflightFlags();
                ExtractMode operatingMode = GetExtractMode(args);
                ExtractPreflightProperties.ExtractMode = operatingMode;

                String rinsePropertyMessage = String.Empty; // For storing the message of the properties that check was done for Rinse command
                String extractPropertyMessage = String.Empty; // For storing the message of the properties that check was done for Extract command
                String rinsePropertyTimeMessage = String.Empty; // For storing the message of the properties that need to be at time zero for Rinse command
                String extractPropertyTimeMessage = String.Empty; // For storing the message of the properties that need to be at time zero for Extract command
                Boolean isRinseNotAtTimeZero = false;
                Boolean isExtractNotAtTimeZero = false;
                Boolean isRinseInvalid = false;
                Int32 numberOfRinse = 0;
                Int32 numberOfExtract = 0;
                // These defaults apply when the program assigns no such value. In Flow or Gradient
                // mode, an unassigned flow rate of 0 is in no valid list and always produces a
                // warning.
                Cell cellSize = Cell.Size1mL;
                Double flowRate = 0;
                Int32 fixedVolume = Define.FixedExtractionVolumeLowLimit;
                Int32 intValue;
                Double doubleValue;

                // Search the whole program to see if Rinse, Extract and FixedVolume are defined
                foreach (IProgramStep progStep in args.RunContext.ProgramSteps)
                {
                    // Search for Cell size and Flow Rate from Z step of all methods if the extraction is Gradient or Isocratic
                    Boolean zStepCheckRequired = progStep is IPropertyAssignmentStep;

                    if (zStepCheckRequired)
                    {
                        // No break stops the loop, so when several steps assign cell size, flow
                        // rate or fixed volume, the last assignment wins.
                        switch (operatingMode)
                        {
                            case ExtractMode.Flow:
                            case ExtractMode.Gradient:
                            case ExtractMode.FixedVolume:
                                // Get the cell size for calculation of extraction volume (flow * time) in CheckFlowRate() and CheckFixedVolume() 
                                if (ASE350Device.GetIntegerPropertyValue((IPropertyAssignmentStep)progStep, Define.Cell + Define.Size, out intValue))
                                {
                                    cellSize = (Cell)intValue;
                                }

                                break;
                        }

                        switch (operatingMode)
                        {
                            case ExtractMode.Flow:
                            case ExtractMode.Gradient:
                                if (ASE350Device.GetDoublePropertyValue((IPropertyAssignmentStep)progStep, Define.Flow + Define.Rate, out doubleValue))
                                {
                                    flowRate = doubleValue;
                                }
                                
                                break;
                        }

                        switch (operatingMode)
                        {
                            case ExtractMode.FixedVolume:
                                if (ASE350Device.GetIntegerPropertyValue((IPropertyAssignmentStep)progStep, Define.Fixed + Define.Volume, out intValue))
                                {
                                    fixedVolume = intValue;
                                }

                                break;
                        }
                    }

                    this.PreflightCheckProperty(progStep as IPropertyAssignmentStep);

                    ICommandStep commandStep = progStep as ICommandStep;

                    if (commandStep != null)
                    {
                        // properties check for rinse
                        if (commandStep.Command.Name == Define.Rinse)
                        {
                            ++numberOfRinse;
                            // Only the first Rinse command is checked. Its properties message is
                            // read at that point in the loop, and the rinse is marked as misplaced
                            // if an Extract command came before it.
                            if (numberOfRinse == 1)
                            {
                                isRinseNotAtTimeZero = ((IProgramStep)commandStep).Retention != RetentionTimeZero;
                                isRinseInvalid = numberOfExtract >= 1;
                                rinsePropertyMessage = CombineMessages(Message.InvalidRinseProperties, m_SystemSetup.InvalidRinseProperties, m_RinseController.InvalidProperties);
                            }
                        }

                        // properties check for extract
                        if (commandStep.Command.Name == Define.Extract)
                        {
                            ++numberOfExtract;
                            // Only the first Extract command is checked. Its invalid-property
                            // message is read at this point in the loop.
                            if (numberOfExtract == 1)
                            {
                                isExtractNotAtTimeZero = ((IProgramStep)commandStep).Retention != RetentionTimeZero;
                                extractPropertyMessage = this.GetInvalidExtractProperties();
                            }
                        }
                    }
                }

                // The not-at-time-zero messages are built only after every step has been checked.
                rinsePropertyTimeMessage = CombineMessages(Message.RinsePropertiesNotAtTimeZero, m_SystemSetup.RinsePropertiesNotAtTimeZero, m_RinseController.PropertiesNotAtTimeZero);
                extractPropertyTimeMessage = this.GetExtractPropertiesNotAtTimeZero();

                if (!String.IsNullOrEmpty(rinsePropertyMessage))
                {
                    this.AuditMessage(AuditLevel.Warning, rinsePropertyMessage);
                }

                if (!String.IsNullOrEmpty(rinsePropertyTimeMessage))
                {
                    this.AuditMessage(AuditLevel.Warning, rinsePropertyTimeMessage);
                }
                
                if (numberOfRinse > 1)
                {
                    this.AuditMessage(AuditLevel.Warning, Message.MultipleRinseCommand);
                }

                if (isRinseInvalid)
                {
                    this.AuditMessage(AuditLevel.Warning, Message.RinseCmdIsAfterExtractCmd);
                }

                if (isRinseNotAtTimeZero)
                {
                    this.AuditMessage(AuditLevel.Warning, Message.RinseCommandNotAtTimeZero);
                }

                // Without a Rinse command, any rinse-related properties that the program sets are
                // reported as unnecessary.
                if (numberOfRinse == 0)
                {
                    String rinseRequiredMessage = CombineMessages(Message.UnnecessaryRinsePropertiesOrMissingRinseCommand, m_SystemSetup.ExistingProperties, m_RinseController.ExistingProperties);
                    if (!String.IsNullOrEmpty(rinseRequiredMessage))
                    {
                        this.AuditMessage(AuditLevel.Warning, rinseRequiredMessage);
                    }
                }

                if (!String.IsNullOrEmpty(extractPropertyMessage))
                {
                    this.AuditMessage(AuditLevel.Warning, extractPropertyMessage);
                }

                if (!String.IsNullOrEmpty(extractPropertyTimeMessage))
                {
                    this.AuditMessage(AuditLevel.Warning, extractPropertyTimeMessage);
                }

                if (numberOfExtract > 1)
                {
                    this.AuditMessage(AuditLevel.Warning, Message.MultipleExtractCommand);
                }

                if (isExtractNotAtTimeZero)
                {
                    this.AuditMessage(AuditLevel.Warning, Message.ExtractCommandNotAtTimeZero);
                }

                if (numberOfExtract < 1)
                {
                    this.AuditMessage(AuditLevel.Warning, Message.MissingExtractCommand);
                }

                // Each check does something only in the modes it applies to, so both can be called
                // without a test here.
                this.CheckFlowRate(operatingMode, cellSize, flowRate);
                this.CheckFixedVolume(operatingMode, cellSize, fixedVolume);

                if (ExtractPreflightProperties.ExtractMode != ExtractMode.Gradient && !this.m_Method.ExtractPreflightProperties.SolventRatiosNotZero)
                {
                    this.AuditMessage(AuditLevel.Warning, Message.SolventRatiosAreZero);
                }

                if (numberOfRinse != 0 && !this.m_RinseController.RinsePreflightProperties.RinseSolventRatiosNotZero)
                {
                    this.AuditMessage(AuditLevel.Warning, Message.RinseSolventRatiosAreZero);
                }

                if (ExtractPreflightProperties.ExtractMode == ExtractMode.Gradient && !this.m_SolventSelection.ExtractPreflightProperties.SolventGradientStartNotZero)
                {
                    this.AuditMessage(AuditLevel.Warning, Message.SolventStartRatiosAreZero);
                }

                if (ExtractPreflightProperties.ExtractMode == ExtractMode.Gradient && !this.m_SolventSelection.ExtractPreflightProperties.SolventGradientEndNotZero)
                {
                    this.AuditMessage(AuditLevel.Warning, Message.SolventEndRatiosAreZero);
                }
            }
        }

        #region Preflight Helper Functions

        /// <summary>
        /// Returns false and sets value to -1 when the integer assignment holds no value. The
        /// step's value must be an IIntPropertyValue.
        /// </summary>
        internal static Boolean GetIntegerPropertyValue(IPropertyAssignmentStep step, out Int32 value)
        {
            Boolean propertyRead = false;
            value = -1;

            Int32? integerValue = ((IIntPropertyValue)step.Value).Value;
            if (integerValue.HasValue)
            {
                value = integerValue.Value;
                propertyRead = true;
            }

            return propertyRead;
        }

        /// <summary>
        /// Returns false with value 0 when the step assigns a different property or assigns no
        /// value.
        /// </summary>
        private static Boolean GetIntegerPropertyValue(IPropertyAssignmentStep step, String name, out Int32 value)
        {
            Boolean propertyRead = false;
            value = 0;
            if (step.Property.Name == name)
            {
                Int32? integerValue = ((IIntPropertyValue)step.Value).Value;
                if (integerValue.HasValue)
                {
                    value = integerValue.Value;
                    propertyRead = true;
                }
            }

            return propertyRead;
        }

        /// <summary>
        /// Returns false with value 0 when the step assigns a different property or assigns no
        /// value. A matching step must carry an IDoublePropertyValue.
        /// </summary>
        private static Boolean GetDoublePropertyValue(IPropertyAssignmentStep step, String name, out Double value)
        {
            Boolean propertyRead = false;
            value = 0;
            if (step.Property.Name == name)
            {
                Double? doubleValue = ((IDoublePropertyValue)step.Value).Value;
                if (doubleValue.HasValue)
                {
                    value = doubleValue.Value;
                    propertyRead = true;
                }
            }

            return propertyRead;
        }

        /// <summary>
        /// Checks only in Flow and Gradient mode. It writes a warning and returns false when the
        /// rate is not allowed for the cell, and returns true in every other mode.
        /// </summary>
        internal Boolean CheckFlowRate(ExtractMode mode, Cell cellSize, Double flowRate)
        {
            Boolean flowRateIsValid = true;
            if (mode == ExtractMode.Flow || mode == ExtractMode.Gradient)
            {
                String message = CheckFlowRate(cellSize, flowRate);

                if (!String.IsNullOrEmpty(message))
                {
                    this.AuditMessage(AuditLevel.Warning, message);
                    flowRateIsValid = false;
                }
            }

            return flowRateIsValid;
        }

        /// <summary>
        /// Only cells up to 34 mL have an upper limit here, and 66 mL and 100 mL cells pass without
        /// a check. A volume over the small-cell limit produces a warning and false.
        /// </summary>
        internal Boolean CheckFixedVolume(ExtractMode mode, Cell cellSize, Double fixedVolume)
        {
            Boolean fixedVolumeIsValid = true;
            if (mode == ExtractMode.FixedVolume)
            {
                String message = String.Empty;
                switch (cellSize)
                {
                    case Cell.Size1mL:
                    case Cell.Size5mL:
                    case Cell.Size10mL:
                    case Cell.Size22mL:
                    case Cell.Size34mL:
                        if (fixedVolume > Define.FixedExtractionVolumeHighLimitForSmallCells)
                        {
                            message = String.Format(CultureInfo.CurrentCulture, Message.InvalidFixedVolumeForSmallCell, fixedVolume);
                        }

                        break;
                    case Cell.Size66mL:
                    case Cell.Size100mL:
                        break;
                }

                if (!String.IsNullOrEmpty(message))
                {
                    this.AuditMessage(AuditLevel.Warning, message);
                    fixedVolumeIsValid = false;
                }
            }

            return fixedVolumeIsValid;
        }

        /// <summary>
        /// Returns an empty string when the rate is allowed. For example, 2.5 passes for a 34 mL
        /// cell but is rejected for a 10 mL cell. A cell value outside the listed cases also
        /// returns an empty string.
        /// </summary>
        private static String CheckFlowRate(Cell cellSize, Double flowRate)
        {
            String message = String.Empty;

            switch (cellSize)
            {
                case Cell.Size1mL:
                case Cell.Size5mL:
                    if (!m_ValidFlowRate1mL5mL.Contains(flowRate))
                    {
                        message = String.Format(CultureInfo.CurrentCulture, Message.InvalidFlowRateCellSize1mL5mL, flowRate);
                    }

                    break;
                case Cell.Size10mL:
                case Cell.Size22mL:
                    if (!m_ValidFlowRate10mL22mL.Contains(flowRate))
                    {
                        message = String.Format(CultureInfo.CurrentCulture, Message.InvalidFlowRateCellSize10mL22mL, flowRate);
                    }

                    break;
                case Cell.Size34mL:
                    if (!m_ValidFlowRate34mL.Contains(flowRate))
                    {
                        message = String.Format(CultureInfo.CurrentCulture, Message.InvalidFlowRateCellSize34mL, flowRate);
                    }

                    break;
                case Cell.Size66mL:
                    if (!m_ValidFlowRate66mL.Contains(flowRate))
                    {
                        message = String.Format(CultureInfo.CurrentCulture, Message.InvalidFlowRateCellSize66mL, flowRate);
                    }

                    break;
                case Cell.Size100mL:
                    if (!m_ValidFlowRate100mL.Contains(flowRate))
                    {
                        message = String.Format(CultureInfo.CurrentCulture, Message.InvalidFlowRateCellSize100mL, flowRate);
                    }

                    break;
            }

            return message;
        }

        /// <summary>
        /// The cell is the text between the cell marker character and the vial marker, and the vial
        /// is everything after the vial marker. With the cell marker at index 0, the vial marker at
        /// index 2 and a length of 5, the cell is parsed from index 1 and the vial from indices 3
        /// and 4. A part that fails to parse stays 0. If an exception is thrown, for example
        /// because the vial marker is missing or the string is null, the parts not yet parsed also
        /// stay 0.
        /// </summary>
        private static Position GetPosition(String positionString)
        {
            Int32 cell = 0;
            Int32 vial = 0;

            Position position = new Position(cell, vial);
            try
            {
                Int32 cIndex = positionString.IndexOf(Define.CharC);
                Int32 vIndex = positionString.IndexOf(Define.CharV);
                Int32.TryParse(positionString.Substring(cIndex + 1, vIndex - cIndex - 1), out cell);
                position.Cell = cell;
                Int32.TryParse(positionString.Substring(vIndex + 1, positionString.Length - vIndex - 1), out vial);
                position.Vial = vial;
            }
            catch
            {
                // Do nothing
            }

            return position;
        }

        /// <summary>
        /// Clears the preflight state kept in the component objects, so results from an earlier
        /// check do not carry into this one.
        /// </summary>
        private void ResetPreflightFlags()
        {
            // Reset flags
            this.SystemSetup.RinsePreflightProperties.ResetRinseVolumeCycles();
            this.RinseController.RinsePreflightProperties.ResetRinseSolventRatio();
            this.SystemSetup.ExtractPreflightProperties.ResetSystemSetup();
            this.Method.ExtractPreflightProperties.ResetMethod();
            this.SolventSelection.ExtractPreflightProperties.ResetSolventSelection();
        }

        /// <summary>
        /// Rinse, system setup and method see every step. Solvent selection sees steps only in
        /// Gradient and FixedVolume mode. Command steps reach these calls as null, because the
        /// caller uses an as-cast.
        /// </summary>
        private void PreflightCheckProperty(IPropertyAssignmentStep propertyAssignment)
        {
            m_RinseController.CheckProperty(propertyAssignment);
            m_SystemSetup.CheckProperty(propertyAssignment);
            m_Method.CheckProperty(propertyAssignment);

            if (ExtractPreflightProperties.ExtractMode == ExtractMode.Gradient || ExtractPreflightProperties.ExtractMode == ExtractMode.FixedVolume)
            {
                m_SolventSelection.CheckProperty(propertyAssignment);
            }
        }

        /// <summary>
        /// Adds the delimiter only to a non-empty message, so an empty message stays empty.
        /// </summary>
        internal static String AddDelimiter(String message)
        {
            String delimitedMessage = message;
            if (!String.IsNullOrEmpty(message))
            {
                delimitedMessage += Message.Delimiter;
            }

            return delimitedMessage;
        }

        /// <summary>
        /// Joins two messages with the delimiter only when both are non-empty. "a" and "b" give
        /// "a", the delimiter, then "b". An empty string and "b" give "b", and "a" with an empty
        /// string gives "a".
        /// </summary>
        private static String AddMessages(String messageOne, String messageTwo)
        {
            String messages = messageOne;
            if (!String.IsNullOrEmpty(messageTwo))
            {
                if (String.IsNullOrEmpty(messages))
                {
                    messages = messageTwo;
                }
                else
                {
                    messages = AddDelimiter(messages);
                    messages += messageTwo;
                }
            }

            return messages;
        }

        /// <summary>
        /// The header is a format string that takes the joined messages as {0}. When both messages
        /// are empty, the result is empty and the callers skip the audit.
        /// </summary>
        private static String CombineMessages(String header, String messageOne, String messageTwo)
        {
            String allMessages = AddMessages(messageOne, messageTwo);

            if (!String.IsNullOrEmpty(allMessages))
            {
                allMessages = String.Format(CultureInfo.CurrentCulture, header, allMessages);
            }

            return allMessages;
        }
        #endregion  // Preflight Helper Functions

        /// <summary>
        /// Adds the command under the queue lock, so it does not clash with the dequeue in
        /// TryGetNextCommand. Execute sends commands without reading the time stamp. Only the value
        /// types Execute recognizes are ever sent.
        /// </summary>
        internal void QueueCommand<T>(RetentionTime timeStamp, CommandId cmdId, T value) where T : struct
        {
            lock (SendQueue) SendQueue.Enqueue(new Command<T>(cmdId, timeStamp, value));
        }

        /// <summary>
        /// The event args must be SetDoublePropertyEventArgs, because the as-cast yields null for
        /// any other type. An undefined new value raises an ArgumentException.
        /// </summary>
        internal static Single GetFloatValue(SetPropertyEventArgs e)
        {
            SetDoublePropertyEventArgs doubleValue = e as SetDoublePropertyEventArgs;
            if (doubleValue.NewValue.HasValue)
            {
                return (Single)doubleValue.NewValue.Value;
            }

            throw new ArgumentException(Message.ExpressionUndefinedValue);
        }

        /// <summary>
        /// The event args must be SetIntPropertyEventArgs. An undefined new value raises an
        /// ArgumentException.
        /// </summary>
        internal static Int32 GetIntegerValue(SetPropertyEventArgs e)
        {
            SetIntPropertyEventArgs intValue = e as SetIntPropertyEventArgs;
            if (intValue.NewValue.HasValue)
            {
                return intValue.NewValue.Value;
            }

            throw new ArgumentException(Message.ExpressionUndefinedValue);
        }

        /// <summary>
        /// The event args must be SetStringPropertyEventArgs. A null new value raises an
        /// ArgumentException.
        /// </summary>
        internal static String GetStringValue(SetPropertyEventArgs e)
        {
            SetStringPropertyEventArgs stringValue = e as SetStringPropertyEventArgs;

            if (stringValue.NewValue != null)
            {
                return stringValue.NewValue;
            }

            throw new ArgumentException(Message.ExpressionUndefinedValue);
        }

        /// <summary>
        /// Does nothing until Create has made the device.
        /// </summary>
        internal void AuditMessage(AuditLevel auditLevel, String message)
        {
            if (this.m_Device != null)
            {
                this.m_Device.AuditMessage(auditLevel, message);
            }
        }

        /// <summary>
        /// Returns Define.DefaultTimeDisplay for zero or negative input. Otherwise the seconds are
        /// padded to two digits; if SecondsPerMinute is 60, 125 seconds gives "2:05".
        /// </summary>
        internal static String DisplayTimeInMinuteSecond(Int32 timeInSeconds)
        {
            String displayMethodTime = Define.DefaultTimeDisplay;
            if (timeInSeconds > 0)
            {
                Int32 minutes = timeInSeconds / Define.SecondsPerMinute;
                String strMinutes = minutes.ToString();
                Int32 seconds = timeInSeconds % Define.SecondsPerMinute;
                String strSeconds = seconds.ToString();
                displayMethodTime = String.Format(CultureInfo.CurrentCulture, "{0}:{1}", strMinutes, strSeconds.PadLeft(2, '0'));
            }

            return displayMethodTime;
        }

        /// <summary>
        /// This function converts objects into byte arrays.
        /// </summary>
        /// <param name="structure">Object to convert</param>
        /// <returns>Object converted to byte array</returns>
        public static Byte[] ToBytes<T>(Object structure) where T : ITransmittable
        {
            if (structure == null)
            {
                throw new ArgumentNullException("structure");
            }

            // The size comes from T, not from the runtime type of the object passed in. The
            // unmanaged block is always freed in the finally clause.
            Int32 size = Marshal.SizeOf(typeof(T));
            Byte[] bytes = new Byte[size];
            IntPtr structPtr = Marshal.AllocHGlobal(size);

            try
            {
                Marshal.StructureToPtr(structure, structPtr, true);
                Marshal.Copy(structPtr, bytes, 0, size);
            }
            finally
            {
                Marshal.FreeHGlobal(structPtr);
            }

            return bytes;
        }

        /// <summary>
        /// This function converts byte arrays into objects.
        /// </summary>
        /// <param name="bytes">Bytes to convert</param>
        /// <returns>Object converted from byte array</returns>
        public static T BytesToStruct<T>(Byte[] bytes) where T : ITransmittable
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }

            // The array is pinned while PtrToStructure reads Marshal.SizeOf(T) bytes from its
            // start, so it must be at least that long. The handle is always freed in the finally
            // clause.
            GCHandle myGCHandle = GCHandle.Alloc(bytes, GCHandleType.Pinned);

            try
            {
                return (T)Marshal.PtrToStructure(myGCHandle.AddrOfPinnedObject(), typeof(T));
            }
            finally
            {
                myGCHandle.Free();
            }
        }
    }
}
