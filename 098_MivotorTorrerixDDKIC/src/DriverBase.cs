using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Diagnostics;
using System.Collections.Generic;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK.IC.Common;
using Mivotor.Torrerix.DDK.IC.CommonV2;
using Mivotor.Torrerix.DDK.IC.CommonV2.Communication;
using Mivotor.Torrerix.DDK.IC.Common.Communication;
using Mivotor.Torrerix.DDK.IC.Common.Properties;
using System.Globalization;
// the driver runs on the second generation (CommonV2) of the communication layer
using GetStatus = Mivotor.Torrerix.DDK.IC.CommonV2.Communication.GetStatusAttribute;
using ISymbolGroup = Mivotor.Torrerix.DDK.IC.CommonV2.ISymbolGroup;
using Communication = Mivotor.Torrerix.DDK.IC.CommonV2.Communication.Communication;
using DriverHelper = Mivotor.Torrerix.DDK.IC.Common.DriverHelper;

namespace Mivotor.Torrerix.DDK.IC
{
    /// <summary>Base class for the drivers.</summary>
    public abstract partial class DriverBase : SymbolGroup, IAudit, IDriverStates, IDisposable
    {
        /// <summary>Abord audit level for the service because a Virtual Driver.</summary>
        protected readonly AuditLevel m_AuditLevelAbort;

        /// <summary>Driver Development Kit.</summary>
        private IDDK m_DDK;

        /// <summary>Device for resp. in the module with the audit and symbols.</summary>
        private IDevice m_Device;

        /// <summary>Driver's instance name.</summary>
        private string m_Name;

        /// <summary>True if the driver is simulated.</summary>
        private bool m_IsSimulated;

        /// <summary>VId and PId for the firmware.</summary>
        private readonly string m_FirmwareVIdPId;

        /// <summary>Product Name for the firmware.</summary>
        private readonly string m_FirmwareProductName;

        /// <summary>USB Address for driver's <see cref="Communication"/>.</summary>
        private string m_FirmwareUsbAddress;

        /// <summary>Common Symbol with driver's base properties and methods.</summary>
        private DriverCommonSymbols m_CommonSymbol;

        /// <summary>Name of the task currently performed by this driver, is Null if the driver is idle.</summary>
        private string m_TaskName;

        /// <summary>
        /// Previous state of the driver, after a command execution.
        /// </summary>
        private BehaviorStatus m_BehaviorStatePrev = BehaviorStatus.Idle;

        /// <summary>
        /// State of the driver, after a command execution.
        /// </summary>
        private BehaviorStatus m_BehaviorState = BehaviorStatus.Idle;

        /// <summary>
        /// State of the driver communication.
        /// </summary>
        private CommunicationStatus m_CommunicationState;

        /// <summary>
        /// Communication with the firmware.
        /// </summary>
        private Communication m_Communication;

        /// <summary>
        /// Flag that is set to true if a connection has been established with the firmware.
        /// </summary>
        private bool m_IsConnectCommandSuccessful;

        /// <summary>Symbol Groups attached to the driver's data.</summary>
        private readonly List<ISymbolGroup> m_SymbolGroups = new List<ISymbolGroup>();

        /// <summary>
        /// Firmware's status commands.
        /// </summary>
        private readonly List<IFirmwareCommand> m_StatusCommands = new List<IFirmwareCommand>();

        /// <summary>
        /// Lock object for m_Communication and m_CommunicationState properties.
        /// </summary>
        private readonly object m_LockObject = new object();

        /// <summary>Interval in milliseconds for executing the polling commands.</summary>
        private readonly int m_PollingCommnadIntervalMS;

        /// <summary>Firmware's Serial Number.</summary>
        private string m_FirmwareSerialNumber;

        /// <summary>Firmware's Major version number.</summary>
        private int m_FirmwareVersionMajor;

        /// <summary>Firmware's Minor version number.</summary>
        private int m_FirmwareVersionMinor;

        /// <summary>Firmware's Build version number.</summary>
        private int m_FirmwareVersionBuild;

        // Boot block.

        /// <summary>Boot block's Major version number.</summary>
        private int m_FirmwareBootBlockVersionMajor;

        /// <summary>Boot block's Minor version number.</summary>
        private int m_FirmwareBootBlockVersionMinor;

        /// <summary>Boot block's Build version number.</summary>
        private int m_FirmwareBootBlockVersionBuild;

        /// <summary>Boot block's Id as text.</summary>
        private string m_FirmwareBootBlockIdString;

        /// <summary>Boot block's Unique Id.</summary>
        private string m_FirmwareBootBlockUniqueId;

        // Firmware Download.

        /// <summary>
        /// Firmware download communication.
        /// </summary>
        private Communication m_FirmwareDownloadCommunication;

        /// <summary>
        /// Firmware file being downloaded.
        /// </summary>
        private FileStream m_FirmwareFile;

        // Enum.

        /// <summary>Device behavior status (default value is <see cref="BehaviorStatus.Idle"/>).</summary>
        public enum BehaviorStatus
        {
            /// <summary>Device is idle.</summary>
            Idle,

            /// <summary>Device is processing a command.</summary>
            Busy,

            /// <summary>Device is processing a command and an abort command has been received.</summary>
            Aborting,
        }

        /// <summary>Device communication state (default value is <see cref="CommunicationStatus.NotCommunicating"/>).</summary>
        public enum CommunicationStatus
        {
            /// <summary>Communication is closed between the driver and the firmware.</summary>
            NotCommunicating,

            /// <summary>Communication is in the process to be opened between the driver and the firmware.</summary>
            Connecting,

            /// <summary>Communication is opened between the driver and the firmware.</summary>
            Communicating,

            /// <summary>Communication is in the process to be closed between the driver and the firmware.</summary>
            Disconnecting,
        }

        /// <summary>Constructor.</summary>
        /// <param name="name">Driver's instance name.</param>
        /// <param name="vIdPId">Firmware's USB Vendor id and Product id (ex. "0B7BEF_0001").</param>
        /// <param name="productName">Firmware's Product Name (ex. "DX-LC 5000 Autosampler").</param>
        /// <param name="pollingCommnadIntervalMS">Interval in milliseconds for executing the polling commands (FirmwareCmdPollingSetIntervalMS and FirmwareCmdPollingGetIntervalMS).</param>
        /// <param name="auditLevelAbort">Audit level required to abort a started sequence.</param>
        /// <exception cref="ArgumentNullException"><paramref name="vIdPId"/> is Null or empty, or <paramref name="name"/> is Null or empty, or <paramref name="productName"/> is Null or empty.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="pollingCommnadIntervalMS"/> is less than 10.</exception>
        protected DriverBase(string name, string vIdPId, string productName, int pollingCommnadIntervalMS, AuditLevel auditLevelAbort = AuditLevel.Abort)
        {
            // Empty strings are rejected as if they were null, and both throw
            // ArgumentNullException.
            if (string.IsNullOrEmpty(name))  { throw new ArgumentNullException("name"); }
            if (string.IsNullOrEmpty(vIdPId))  { throw new ArgumentNullException("vIdPId"); }
            if (string.IsNullOrEmpty(productName))  { throw new ArgumentNullException("productName"); }
            // Polling intervals below 10 ms are rejected.
            if (pollingCommnadIntervalMS < 10)  { throw new ArgumentOutOfRangeException("pollingCommnadIntervalMS"); }

            m_Name = name;
            m_FirmwareVIdPId = vIdPId;
            m_FirmwareProductName = productName;
            m_PollingCommnadIntervalMS = pollingCommnadIntervalMS;
            m_AuditLevelAbort = auditLevelAbort;

            Trace.WriteLine(Name + " Constructor - Begin");
            try
            {
                Log.Init(Name);

                Log.TaskBegin(Name);

                m_SymbolGroups.Add(this);

                // The initial date and time are reset at construction.
                DateTimeHelper.SetInitialDateTimeToZero();

                Log.TaskEnd(Name);
            }
            catch (Exception ex)
            {
                Log.TaskEnd(Name, ex);
                throw;
            }
        }

        #region Audit

        /// <summary>[IAudit] Send an audit message to the Chromeleon server (alarm, audit trail, or ePanel window) and to the driver's log.</summary>
        void IAudit.AuditMessage(AuditLevel auditLevel, string message)
        {
            // CallerMethodName is read here because the explicit interface call adds a stack frame
            // that would otherwise hide the real caller.
            this.AuditMessage(auditLevel, message, CallerMethodName);
        }

        /// <summary>[IAudit] Send an audit message to the Chromeleon server (alarm, audit trail, or ePanel window) and to the driver's log.</summary>
        void IAudit.AuditMessage(AuditLevel auditLevel, Exception ex)
        {
            this.AuditMessage(auditLevel, ex, CallerMethodName);
        }

        /// <summary>Send an audit message to the Chromeleon server (alarm, audit trail, or ePanel window) and to the driver's log.</summary>
        protected void AuditMessage(AuditLevel auditLevel, string message, string callerMethodName = null)
        {
            if (callerMethodName == null)
            {
                callerMethodName = CallerMethodName;
            }

            // When the driver was built with a different abort level, every Abort message is sent
            // at that level instead.
            if ((auditLevel == AuditLevel.Abort) && (m_AuditLevelAbort != AuditLevel.Abort))
            {
                auditLevel = m_AuditLevelAbort;
            }

            // Messages go to the device once it is set, otherwise to the DDK, and otherwise only
            // to the log.
            if (m_Device != null)  { m_Device.AuditMessage(auditLevel, message); }
            else if (m_DDK != null)  { m_DDK.AuditMessage(auditLevel, message); }

            Log.WriteLine(Name, auditLevel, message, callerMethodName);
        }

        /// <summary>Send an audit message to the Chromeleon server (alarm, audit trail, or ePanel window) and to the driver's log.</summary>
        protected void AuditMessage(AuditLevel auditLevel, Exception ex, string callerMethodName = null, bool isTaskEnd = false)
        {
            if (callerMethodName == null)
            {
                callerMethodName = CallerMethodName;
            }

            if ((auditLevel == AuditLevel.Abort) && (m_AuditLevelAbort != AuditLevel.Abort))
            {
                auditLevel = m_AuditLevelAbort;
            }

            string message = (ex != null) ? ex.Message : string.Empty;

            if (m_Device != null)
            {
                m_Device.AuditMessage(auditLevel, message);

                // The full exception text, including the stack, goes out separately at Debug
                // level, so the user-facing message holds only ex.Message.
                if (ex != null)  { m_Device.AuditMessage(AuditLevel.Debug, ex.ToString()); }
            }
            else if (m_DDK != null)
            {
                m_DDK.AuditMessage(auditLevel, message);

                if (ex != null)  { m_DDK.AuditMessage(AuditLevel.Debug, ex.ToString()); }
            }

            // With isTaskEnd the log entry also closes the task opened by Log.TaskBegin.
            if (isTaskEnd)  { Log.TaskEnd(Name, auditLevel, ex, callerMethodName); }
            else  { Log.WriteLine(Name, auditLevel, ex, callerMethodName); }
        }

        /// <summary>Send a debug audit message to the driver's log.</summary>
        protected void DebugAuditMessage(AuditLevel auditLevel, string message, string callerMethodName = null)
        {
            if (callerMethodName == null)
            {
                callerMethodName = CallerMethodName;
            }
            Log.WriteLine(Name, auditLevel, message, callerMethodName);
        }

        #endregion

        /// <summary>Firmware's status commands to read at specific intervalls.</summary>
        protected override IEnumerable<IFirmwareCommand> CreateStatusCommands()
        {
            // The status commands are built once and cached. Later calls return the same list, so
            // the base set is never added twice.
            if (m_StatusCommands.Count == 0)
            {
                IEnumerable<IFirmwareCommand> commands = base.CreateStatusCommands();

                m_StatusCommands.AddRange(commands);
            }

            return m_StatusCommands;
        }

        #region DDK Service

        /// <summary>Initialize the properties of the driver.</summary>
        protected void InitDriverDevice(IDevice driverDevice, DriverCommonSymbols driverCommonSymbol, InstrumentDataList instrumentDataList)
        {
            if (driverDevice == null)  { throw new ArgumentNullException("driverDevice"); }
            if (driverCommonSymbol == null)  { throw new ArgumentNullException("driverCommonSymbol"); }
            if (instrumentDataList == null)  { throw new ArgumentNullException("instrumentDataList"); }

            this.m_Device = driverDevice;
            this.m_CommonSymbol = driverCommonSymbol;
            this.InitPropertiesSymbols();

            // Log the driver folder.

            string driverFolder = AppDomain.CurrentDomain.BaseDirectory;
            string driverFolderText = "Driver Folder \"" + driverFolder + "\"";
            Log.WriteLine(this.Name, driverFolderText);

            // Log the instruments map.

            if (!m_DDK.InstrumentMap.HasValue)  { throw new InvalidOperationException("DDK.InstrumentMap is Null"); }
            long instrumentMap = m_DDK.InstrumentMap.Value;

            if (instrumentMap == 0)  { throw new InvalidOperationException("DDK.InstrumentMap = " + instrumentMap + " must be != " + 0); }

            string instrumentMapBinary = InstrumentData.GetBitMapBinary(instrumentMap);

            string instrumentNames = instrumentDataList.GetNames();

            bool logInFile = this.LogInFile;
            // The log file is named after the first instrument. The list must not be empty, which
            // CreateInstrumentDataList ensures.
            string fileName = instrumentDataList[0].Name;
            Log.Init(this.Name, logInFile, fileName);

            string logText = Environment.NewLine + Environment.NewLine + "\t" + driverFolderText + Environment.NewLine + "\t" + "Name        \"" + Name + "\", IsSimulated = " + IsSimulated + Environment.NewLine + "\t" + "USB Address \"" + this.FirmwareUsbAddress + "\" with Product Name/Id \"" + this.FirmwareProductName + "\"" + Environment.NewLine + "\t" + "DDK.InstrumentMap = " + instrumentMap + " = " + instrumentMapBinary + " = " + instrumentNames + Environment.NewLine;

            Log.WriteLine(this.Name, logText);

            // The driver starts idle after initialization, and the idle state is pushed to the new
            // common symbol.
            this.SetIdle();
        }

        /// <summary>Init the instruments from the DDK's InstrumentMap.</summary>
        protected InstrumentDataList CreateInstrumentDataList()
        {
            // Check the instruments defined in the instrument map.

            if (!m_DDK.InstrumentMap.HasValue)  { throw new InvalidOperationException("DDK.InstrumentMap is Null"); }
            long instrumentMap = m_DDK.InstrumentMap.Value;
            if (instrumentMap == 0)  { throw new InvalidOperationException("DDK.InstrumentMap = " + instrumentMap + " must be != " + 0); }
            string instrumentMapBinary = InstrumentData.GetBitMapBinary(instrumentMap);
            Log.WriteLine(this.Name, "DDK.InstrumentMap = " + instrumentMap + " = " + instrumentMapBinary);

            // Init the instruments.

            InstrumentDataList instrumentDataList = new InstrumentDataList();
            instrumentDataList.Init(m_DDK, instrumentMap);
            // A non-zero map that produces no instruments is still treated as an error, so later
            // code can index element 0.
            if (instrumentDataList.Count < 1)  { throw new InvalidOperationException("Failed to get the instruments from the DDK.InstrumentMap = " + instrumentMap + " = " + instrumentMapBinary); }

            return instrumentDataList;
        }

        /// <summary>Add an instance of an emulator to the simulation.</summary>
        /// <param name="commandsEmulator">The command emulator of a specific firmware.</param>
        protected void AddSimulation(FirmwareIdCommandsEmulator commandsEmulator)
        {
            EmulatorHelper emulatorHelper = this.EmulatorHelper;
            Communication.AddSimulation(emulatorHelper, commandsEmulator);
            FirmwareIdCommand.AddSimulation(emulatorHelper, commandsEmulator);
        }

        #endregion

        #region Behavior

        /// <summary>Set the behavior status as Busy and set a property to signal a new communication task to the external programs (ex. ChromeleonWeb).</summary>
        /// <param name="taskName">Name of the task wich will be performed by this driver.</param>
        /// <param name="logText">Text used to log.</param>
        /// <exception cref="ICException.Busy">The driver cannot start a new task because the driver is busy.</exception>
        protected void SetBusy(string taskName, string logText = null)
        {
            string callerMethodName = CallerMethodName;
            Log.TaskBegin(Name, logText, callerMethodName);
            try
            {
                lock (m_LockObject)
                {
                    // Only one task can run at a time. A request while busy or aborting throws
                    // Busy and is logged as the end of the task.
                    if (this.BehaviorState != BehaviorStatus.Idle)  { throw new ICException.Busy(Resources.DriverIsBusy); }
                    this.TaskName = taskName;
                    Log.PropertyChanged(Name, "TaskName", taskName, callerMethodName);
                    this.SetBehaviorState(BehaviorStatus.Busy, callerMethodName);
                }
            }
            catch (Exception ex)
            {
                // The task was begun in the log above, so a failure closes it here. On success the
                // caller must end it.
                Log.TaskEnd(Name, ex, callerMethodName);
                throw;
            }
        }

        /// <summary>Set the behavior state to <see cref="BehaviorStatus.Aborting"/> if the driver is busy.</summary>
        /// <returns>True if device is processing a command => device is aborting, false if the device is idle.</returns>
        protected bool Abort()
        {
            bool isDeviceBusy = false;

            lock (m_LockObject)
            {
                // Both Busy and Aborting count as busy, so a second abort returns true and keeps
                // the Aborting state.
                if (m_BehaviorState != BehaviorStatus.Idle)
                {
                    isDeviceBusy = true;
                    this.SetBehaviorState(BehaviorStatus.Aborting, CallerMethodName);
                }
            }

            return isDeviceBusy;
        }

        /// <summary>Check if the device has received an Abort command.</summary>
        /// <exception cref="ICException.Abort">Driver is aborting.</exception>
        protected void CheckIsAborting()
        {
            lock (m_LockObject)
            {
                // The message names the task being aborted. TaskName is not cleared by SetIdle, so
                // it still holds the last task.
                if (this.BehaviorState == BehaviorStatus.Aborting)  { throw new ICException.Abort(string.Format(CultureInfo.CurrentCulture, Error.TaskIsAborted, this.TaskName)); }
            }
        }

        /// <summary>Set the behavior state as Idle and reset the task name property to Null.</summary>
        /// <param name="ex">Exception for an asynchronous command.</param>
        protected void SetIdle(Exception ex = null)
        {
            // The exception is not used here. Callers pass it only so the idle transition is tied
            // to the failure.
            lock (m_LockObject)
            {
                this.SetBehaviorState(BehaviorStatus.Idle, CallerMethodName);
            }
        }

        /// <summary>Set the behavior status.</summary>
        /// <param name="value">Value of the behavior status.</param>
        private void SetBehaviorState(BehaviorStatus value, string callerMethodName)
        {
            // Setting the same state again changes nothing and does not overwrite the previous
            // state, so BehaviorStatePrev always holds a different state.
            if (m_BehaviorState == value) { return; }

            m_BehaviorStatePrev = m_BehaviorState;
            m_BehaviorState = value;

            // Before InitDriverDevice there is no common symbol, and state changes are only kept
            // in the fields and the log.
            if (this.CommonSymbol != null)
            {
                this.CommonSymbol.BehaviorStatePrev.Update((int)m_BehaviorStatePrev);
                this.CommonSymbol.BehaviorState.Update((int)value);
            }

            Log.PropertyChanged(Name, "BehaviorState", m_BehaviorStatePrev + " -> " + value, callerMethodName);
        }

        #endregion

        #region Debug

        /// <summary>Break into the code in the debugger if the debugger is attached (DEBUG code only ).</summary>
        /// <param name="text">New line of text to log.</param>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void BreakIfDebuggerIsAttached(string text = null)
        {
            Log.WriteLine("DEBUG", "BreakIfDebuggerIsAttached" + ((string.IsNullOrEmpty(text)) ? string.Empty : " - " + text), CallerMethodName);

            // This only runs in DEBUG builds. Calls to it are removed from other builds.
            if (Debugger.IsAttached)  { Debugger.Break(); }
        }

        #endregion

        #region Dispose

        /// <summary>[IDisposable] Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.</summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>[IDisposable] Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.</summary>
        /// <param name="disposing">True when the main form is closing.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Both the normal connection and any download connection still open are released.
            if (disposing)
            {
                this.DisposeCommunication();
                this.FirmwareDownloadCommunicationDispose();
            }
        }

        /// <summary>Dispose the communication service.</summary>
        private void DisposeCommunication()
        {
            if (m_Communication != null)
            {
                // Handlers are removed before disposal, so a Closed event raised while disposing
                // does not call DriverDisconnect.
                this.CommunicationRemoveEventHandlers();
                m_Communication.Dispose();
                m_Communication = null;
            }
        }

        #endregion

        /// <summary>Device connect. This method can be called by the end-user in the advanced display (ADV command) or by Chromeleon automatically at startup or when the end-usre is closing the Chromeleon Configuration Manager form.</summary>
        /// <exception cref="ICException.Communication">Error during firmware communication.</exception>
        /// <exception cref="ICException.Busy">The driver is busy.</exception>
        protected void DriverConnect()
        {
            // InitProperties(IDDK) and InitDriverDevice must both have run, and the communication
            // object is expected to be created already.
            if (this.m_DDK == null || this.Device == null || this.CommonSymbol == null)  { throw new InvalidOperationException("The driver is not initialized (IDriver.Init has not been called)"); }

            Log.TaskBegin(this.Name);
            try
            {
                lock (m_LockObject)
                {
                    // A repeated connect to the same open USB address does nothing and does not
                    // mark the driver busy.
                    if ((this.IsCommunicating) && m_Communication.IsOpened && (m_Communication.UsbAddress == this.FirmwareUsbAddress))
                    {
                        Log.TaskEnd(this.Name, "Connect operation skipped - already connected");
                        return;
                    }

                    // The busy check and the move to Connecting happen under one lock. A second
                    // connect, or any other task, started meanwhile throws Busy instead of
                    // starting.
                    this.SetBusy(Resources.Connect, "Called by " + CallerMethodName);
                    this.CommunicationState = CommunicationStatus.Connecting;
                }

                // This is reset before each attempt, so a failed connect never leaves the result
                // of an earlier success.
                m_IsConnectCommandSuccessful = false;

                try
                {
                    Log.WriteLine(Name, "ProductName \"" + this.FirmwareProductName + "\", VIdPId \"" + this.FirmwareVIdPId + "\", IsSimulated " + IsSimulated + ", USB Address \"" + this.FirmwareUsbAddress + "\"");

                    // Look for the devices.

                    this.CheckIsAborting();

                    string usbAddress = this.FirmwareUsbAddress;
                    IList<string> usbAddresses = UsbHelper.GetUsbAddresses(this.FirmwareVIdPId);

                    if (this.IsSimulated)
                    {
                        // In simulation the demo address is always used and is added to the list
                        // of addresses found, so the existence check below passes without
                        // hardware.
                        usbAddress = CommonConstants.Demo;

                        if (!usbAddresses.Contains(usbAddress))  { usbAddresses.Add(usbAddress); }
                    }

                    // The configured address must be among the devices with this VId and PId. If
                    // it is not, the connect fails before any port is opened.
                    if (!usbAddresses.Contains(usbAddress))  { throw new ICException.Communication(string.Format(CultureInfo.CurrentCulture, Resources.DeviceWithVIdPIdIsNotFound, this.FirmwareVIdPId)); }

                    // Init the communication (Open()).

                    this.CheckIsAborting();

                    m_Communication.Open(usbAddress);

                    // The address is stored only after Open succeeded, so a failed open keeps the
                    // earlier address.
                    this.FirmwareUsbAddress = usbAddress;

                    // Init the communication (Connect()).

                    this.CheckIsAborting();

                    // The firmware's identity is logged after Connect and before the connectable
                    // groups run their after-connect tasks.
                    m_Communication.Connect(out m_IsConnectCommandSuccessful);

                    this.LogFirmwareConfiguration();

                    this.DriverCommunicationInit();

                    // Init the communication (ThreadStart()).

                    this.CheckIsAborting();

                    // The polling thread starts only after initialization, so the status commands
                    // run only once the symbol groups are set up.
                    m_Communication.ThreadStart();

                    this.DriverCommunicationStarted();

                    // Done.

                    this.CheckIsAborting();

                    lock (m_LockObject)
                    {
                        // Communicating is set, and the driver goes back to idle, in one lock, so
                        // IsCommunicating and idle become visible together.
                        this.CommunicationState = CommunicationStatus.Communicating;

                        this.SetIdle();
                    }

                    Log.TaskEnd(this.Name);
                }
                catch (Exception e1)
                {
                    try
                    {
                        Log.WriteLine(this.Name, e1);

                        // Close the communication.

                        this.DriverDisconnect(false, true);
                    }
                    catch (Exception e2)
                    {
                        // A failure while closing is only logged at Debug level, so the original
                        // connect exception is the one rethrown.
                        this.AuditMessage(AuditLevel.Debug, e2);
                    }
                    finally
                    {
                        // Idle is restored even if the disconnect fails, so later commands are not
                        // blocked by Busy.
                        this.SetIdle(e1);
                    }

                    throw;
                }
            }
            catch (Exception ex)
            {
                Log.TaskEnd(this.Name, ex);
                throw;
            }
        }

        /// <summary>Method called by <see cref="DriverConnect"/> after the communication with the firmware has been opened.</summary>
        protected virtual void DriverCommunicationInit()
        {
            Log.WriteLine(this.Name, "Connectable Symbol Groups - DoTasksAfterConnect - Begin");

            List<IConnectableSymbolGroup> connectableSymbolGroups = this.m_SymbolGroups.OfType<IConnectableSymbolGroup>().ToList();

            foreach (IConnectableSymbolGroup connectableSymbolGroup in connectableSymbolGroups)
            {
                this.CheckIsAborting();
                connectableSymbolGroup.DoTasksAfterConnect();
            }

            Log.WriteLine(this.Name, "Connectable Symbol Groups - DoTasksAfterConnect - End");
        }

        /// <summary>Method called by <see cref="DriverConnect"/> after the communication thread with the firmware has been started.</summary>
        protected virtual void DriverCommunicationStarted()
        {
        }

        /// <summary>Log the firmware configuration.</summary>
        protected virtual void LogFirmwareConfiguration()
        {
            string logText = Environment.NewLine + Environment.NewLine + "\t" + "USB Address      \"" + this.FirmwareUsbAddress + "\"" + Environment.NewLine + "\t" + "Serial Number    \"" + this.FirmwareSerialNumber + "\"" + Environment.NewLine + "\t" + "Firmware Version " + this.FirmwareVersion + Environment.NewLine;

            Log.WriteLine(this.Name, logText);
        }

        /// <summary>Create the communication object.</summary>
        protected void CreateCommunication()
        {
            // Any earlier communication is disposed, and its handlers removed, before a new one
            // replaces it.
            this.DisposeCommunication();

            Communication communication = new Communication(this.Name, this.FirmwareProductName, this.IsSimulated, this.m_SymbolGroups, this, m_PollingCommnadIntervalMS);

            m_Communication = communication;

            AddCommunicationEventHandlers(communication);
        }

        /// <summary>Remove the event handlers to the communication.</summary>
        private void CommunicationRemoveEventHandlers()
        {
            Communication communication = m_Communication;
            if (communication == null) { return; }

            RemoveCommunicationEventHandlers(communication);
        }

        /// <summary>Add the event handlers to the communication. Warning: this method is internal because it is also used by the firmware configuration service.</summary>
        internal virtual void AddCommunicationEventHandlers(Communication communication)
        {
            // This subscribes to the field just assigned in CreateCommunication, not to the
            // parameter.
            m_Communication.EventCommandsExecutingThreadStopped += OnCommunicationCommandsExecutingThreadStopped;
            m_Communication.EventClosed += OnCommunicationClosed;
        }

        /// <summary>Remove the event handlers to the communication. Warning: this method is internal because it is also used by the firmware configuration service.</summary>
        internal virtual void RemoveCommunicationEventHandlers(Communication communication)
        {
            communication.EventCommandsExecutingThreadStopped -= this.OnCommunicationCommandsExecutingThreadStopped;
            communication.EventClosed -= OnCommunicationClosed;
        }

        /// <summary>Device exit. This method is called when the firmware is disconnected (ADV command) or when Chromeleon is exiting.</summary>
        protected void DriverExit()
        {
            // Only log the exit.

            Log.WriteLine(this.Name, "Exit - Called by " + CallerMethodName);
        }

        /// <summary>Device/Service <see cref="DriverDisconnect"/> event handler when the communication thread also stopped because the commands executing thread stopped.</summary>
        private void OnCommunicationCommandsExecutingThreadStopped()
        {
            // When the polling thread stops, the driver disconnects without treating it as a user
            // request.
            this.DriverDisconnect(false, false);
        }

        /// <summary>Device/Service <see cref="DriverDisconnect"/> event handler when the communication has been closed.</summary>
        private void OnCommunicationClosed()
        {
            this.DriverDisconnect(false, false);
        }

        #region Init Simulated Driver / Firmware Configuration

        /// <summary>Init the properties of the instance from the service or the test form used to simulate a firmware without Chromeleon.</summary>
        protected void InitProperties(string name, bool isSimulated, string usbAddress, string firmwareVersion)
        {
            string callerMethodName = CallerMethodName;

            // An empty name keeps the current name. The change is logged under the old name so it
            // can be traced.
            if (!string.IsNullOrEmpty(name))
            {
                string instanceName = this.Name;
                m_Name = name;
                Log.PropertyChanged(instanceName, "Name", Name, callerMethodName);
            }

            m_IsSimulated = isSimulated;
            Log.PropertyChanged(Name, "IsSimulated", IsSimulated, callerMethodName);

            this.FirmwareUsbAddress = usbAddress;

            if (!string.IsNullOrEmpty(firmwareVersion))
            {
                Version version = null;

                // A version that cannot be parsed is only logged, and the earlier version numbers
                // stay.
                try { version = new Version(firmwareVersion); }
                catch (Exception ex) { Log.WriteLine(Name, ex, "Parsing Firmware Version"); }

                if (version != null)
                {
                    this.FirmwareVersionMajor = version.Major;
                    this.FirmwareVersionMinor = version.Minor;
                    // For "1.2" the Build value is -1, which is stored as 0 so FirmwareVersion
                    // can build a Version.
                    this.FirmwareVersionBuild = Math.Max(version.Build, 0);
                }

                Log.PropertyChanged(Name, "FirmwareVersion", FirmwareVersion, callerMethodName);
            }
        }

        /// <summary>Init the properties of the driver instance.</summary>
        protected void InitProperties(IDDK ddk)
        {
            if (ddk == null) { throw new ArgumentNullException("ddk"); }

            m_DDK = ddk;
        }

        /// <summary>Init the public properties of this instance.</summary>
        private void InitPropertiesSymbols()
        {
            // The stored values are written again through the setters so the common symbol, now
            // set, shows them.
            this.FirmwareSerialNumber = m_FirmwareSerialNumber;
            this.FirmwareUsbAddress = m_FirmwareUsbAddress;
            this.FirmwareVersionMajor = m_FirmwareVersionMajor;
            this.FirmwareVersionMinor = m_FirmwareVersionMinor;
            this.FirmwareVersionBuild = m_FirmwareVersionBuild;
        }

        #endregion

        #region State symbols and Common symbol properties

        /// <summary>Name of the task currently performed by this driver, is Null if the driver is idle.</summary>
        public string TaskName
        {
            [DebuggerStepThrough]
            get { return m_TaskName; }
            private set { m_TaskName = value; }
        }

        /// <summary>
        /// Previous state of the driver, after a command execution.
        /// </summary>
        public BehaviorStatus BehaviorStatePrev
        {
            [DebuggerStepThrough]
            get { return m_BehaviorStatePrev; }
        }

        /// <summary>
        /// State of the driver, after a command execution.
        /// </summary>
        public BehaviorStatus BehaviorState
        {
            [DebuggerStepThrough]
            get { return m_BehaviorState; }
        }

        /// <summary>
        /// State of the driver communication.
        /// </summary>
        public CommunicationStatus CommunicationState
        {
            [DebuggerStepThrough]
            get { return m_CommunicationState; }

            private set
            {
                // The symbol is updated even when the value is unchanged, while the log records
                // only real changes.
                bool isDifferent = m_CommunicationState != value;

                m_CommunicationState = value;

                if (this.CommonSymbol != null)  { this.CommonSymbol.CommunicationState.Update((int)value); }

                if (isDifferent)  { Log.PropertyChanged(Name, "CommunicationState", value.ToString(), CallerMethodName); }
            }
        }

        /// <summary>
        /// True if the driver is communication with the firmware.
        /// </summary>
        public bool IsCommunicating
        {
            [DebuggerStepThrough]
            get { return (this.CommunicationState == CommunicationStatus.Communicating); }
        }

        /// <summary><see cref="Abort"/> the driver operation if it is disconnected.</summary>
        public void CheckIsCommunicating()
        {
            if (!this.IsCommunicating)
            {
                string msg = this.GetDriverIsDisconnectedErrorText();
                throw new ICException.Abort(msg);
            }
        }

        protected virtual string GetDriverIsDisconnectedErrorText() { return Resources.DriverIsDisconnected; }

        /// <summary>Boolean: activate the FILE log for the service (<see cref="Log"/>). Default is false: FILE log is off.</summary>
        public bool LogInFile
        {
            get { return Property.GetBool(this.CommonSymbol.LogInFile.Value.GetValueOrDefault()); }

            private set
            {
                // Nothing happens only when both the symbol and the log already match. Otherwise
                // both are set, so a log that is out of step is fixed.
                if ((this.LogInFile == value) && (Log.LogInFile == value))  { return; }

                // Update the symbol.

                this.CommonSymbol.LogInFile.Update((int)Property.GetBoolNumber(value));

                Log.PropertyChanged(Name, this.CommonSymbol.LogInFile, CallerMethodName);

                // Update the log sink.

                Log.InitFileLogging(this.Name, value);
            }
        }

        #endregion

        #region Main Properties

        /// <summary>Method name.</summary>
        protected static string MethodName { [DebuggerStepThrough] get { return Log.GetMethodName(new StackFrame(1).GetMethod()); } }

        /// <summary>Caller's method name - This method automatically uses the service log name as the log name.</summary>
        protected static string CallerMethodName { [DebuggerStepThrough] get { return Log.GetMethodName(new StackFrame(2).GetMethod()); } }

        /// <summary>Driver's instance name.</summary>
        public string Name { [DebuggerStepThrough] get { return m_Name; } }

        /// <summary>True if the driver is simulated.</summary>
        public bool IsSimulated { [DebuggerStepThrough] get { return m_IsSimulated; } }

        /// <summary>Driver Development Kit for the service.</summary>
        protected IDDK DDK { [DebuggerStepThrough] get { return m_DDK; } }

        /// <summary>Device for resp. in the module.</summary>
        protected IDevice Device { [DebuggerStepThrough] get { return m_Device; } }

        /// <summary>Common Symbol with driver's base properties and methods.</summary>
        protected DriverCommonSymbols CommonSymbol { [DebuggerStepThrough] get { return m_CommonSymbol; } }

        /// <summary>Communication with the firmware.</summary>
        internal Communication Communication { [DebuggerStepThrough] get { return m_Communication; } }

        /// <summary>Symbol Groups attached to the driver's data.</summary>
        internal IList<ISymbolGroup> SymbolGroups { [DebuggerStepThrough] get { return m_SymbolGroups; } }

        /// <summary>Firmware's USB Vendor id and Product id (ex. "1234_0001").</summary>
        public string FirmwareVIdPId { [DebuggerStepThrough] get { return m_FirmwareVIdPId; } }

        /// <summary>Firmware's Product Name (as specified in the Chromeleon master list).</summary>
        public string FirmwareProductName { [DebuggerStepThrough] get { return m_FirmwareProductName; } }

        /// <summary>Firmware's USB Address (ex. "5&3af1eecd&0&2").</summary>
        public string FirmwareUsbAddress
        {
            [DebuggerStepThrough]
            get { return m_FirmwareUsbAddress; }

            private set
            {
                bool isDifferent = m_FirmwareUsbAddress != value;

                m_FirmwareUsbAddress = value;

                if (this.CommonSymbol != null)  { this.CommonSymbol.FirmwareUsbAddress.Update(value); }

                if (isDifferent)  { Log.PropertyChanged(Name, "UsbAddress", value, CallerMethodName); }
            }
        }

        /// <summary>Firmware's Serial Number (ex. "ASI123456").</summary>
        [GetStatus(0, "sernumb", 32)]
        public string FirmwareSerialNumber
        {
            [DebuggerStepThrough]
            get { return this.m_FirmwareSerialNumber; }

            protected set
            {
                // Padding from the fixed 32-character firmware field is trimmed before comparing
                // and storing.
                if (!string.IsNullOrEmpty(value))  { value = value.Trim(); }

                bool isDifferent = m_FirmwareSerialNumber != value;

                m_FirmwareSerialNumber = value;

                if (this.CommonSymbol != null)  { this.CommonSymbol.FirmwareSerialNumber.Update(value); }

                if (isDifferent)  { Log.PropertyChanged(Name, "FirmwareSerialNumber", value, CallerMethodName); }
            }
        }

        /// <summary>Firmware's Major version number.</summary>
        [GetStatus(1, "fwmajor", typeof(byte))]
        public int FirmwareVersionMajor
        {
            [DebuggerStepThrough]
            get { return m_FirmwareVersionMajor; }

            protected set
            {
                bool isDifferent = m_FirmwareVersionMajor != value;

                m_FirmwareVersionMajor = value;

                // Any of the three parts refreshes the combined text. For Major 2, Minor 0 and
                // Build 5 the text is "2.0.5".
                if (this.CommonSymbol != null)  { this.CommonSymbol.FirmwareVersion.Update(this.FirmwareVersion); }

                if (isDifferent)  { Log.PropertyChanged(Name, "FirmwareVersionMajor", value, CallerMethodName); }
            }
        }

        /// <summary>Firmware's Minor version number.</summary>
        [GetStatus(2, "fwminor", typeof(byte))]
        public int FirmwareVersionMinor
        {
            [DebuggerStepThrough]
            get { return m_FirmwareVersionMinor; }

            protected set
            {
                bool isDifferent = m_FirmwareVersionMinor != value;

                m_FirmwareVersionMinor = value;

                if (this.CommonSymbol != null)  { this.CommonSymbol.FirmwareVersion.Update(this.FirmwareVersion); }

                if (isDifferent)  { Log.PropertyChanged(Name, "FirmwareVersionMinor", value, CallerMethodName); }
            }
        }

        /// <summary>Firmware's Build version number.</summary>
        [GetStatus(3, "fwbuild", typeof(byte))]
        public int FirmwareVersionBuild
        {
            [DebuggerStepThrough]
            get { return m_FirmwareVersionBuild; }

            protected set
            {
                bool isDifferent = m_FirmwareVersionBuild != value;

                m_FirmwareVersionBuild = value;

                if (this.CommonSymbol != null)  { this.CommonSymbol.FirmwareVersion.Update(this.FirmwareVersion); }

                if (isDifferent)  { Log.PropertyChanged(Name, "FirmwareVersionBuild", value, CallerMethodName); }
            }
        }

        /// <summary>Firmware's version text (ex. "1.1.1").</summary>
        public string FirmwareVersion
        {
            get
            {
                // Version throws if any part is negative.
                Version version = new Version(this.FirmwareVersionMajor, this.FirmwareVersionMinor, this.FirmwareVersionBuild);
                return version.ToString();
            }
        }

        /// <summary>Boot block's Major version number.</summary>
        [GetStatus(4, "bbmajor", typeof(byte))]
        public int FirmwareBootBlockVersionMajor
        {
            [DebuggerStepThrough]
            get { return m_FirmwareBootBlockVersionMajor; }

            protected set
            {
                // Unlike the firmware version setters, the boot block setters return early when
                // nothing changed, and they require the common symbol to be set.
                if (m_FirmwareBootBlockVersionMajor == value)  { return; /* No change */ }

                m_FirmwareBootBlockVersionMajor = value;

                this.CommonSymbol.FirmwareBootBlockVersion.Update(this.FirmwareBootBlockVersion);

                Log.PropertyChanged(Name, "FirmwareBootBlockVersionMajor", value, CallerMethodName);
            }
        }

        /// <summary>Boot block's Minor version number.</summary>
        [GetStatus(5, "bbminor", typeof(byte))]
        public int FirmwareBootBlockVersionMinor
        {
            [DebuggerStepThrough]
            get { return m_FirmwareBootBlockVersionMinor; }

            protected set
            {
                if (m_FirmwareBootBlockVersionMinor == value)  { return; /* No change */ }

                m_FirmwareBootBlockVersionMinor = value;

                this.CommonSymbol.FirmwareBootBlockVersion.Update(this.FirmwareBootBlockVersion);

                Log.PropertyChanged(Name, "FirmwareBootBlockVersionMinor", value, CallerMethodName);
            }
        }

        /// <summary>Boot block's Build version number.</summary>
        [GetStatus(6, "bbbuild", typeof(byte))]
        public int FirmwareBootBlockVersionBuild
        {
            [DebuggerStepThrough]
            get { return m_FirmwareBootBlockVersionBuild; }

            protected set
            {
                if (m_FirmwareBootBlockVersionBuild == value)  { return; /* No change */ }

                m_FirmwareBootBlockVersionBuild = value;

                this.CommonSymbol.FirmwareBootBlockVersion.Update(this.FirmwareBootBlockVersion);

                Log.PropertyChanged(Name, "FirmwareBootBlockVersionBuild", value, CallerMethodName);
            }
        }

        /// <summary>Boot block's version text (ex. "0.3.4").</summary>
        public string FirmwareBootBlockVersion
        {
            get
            {
                Version version = new Version(this.FirmwareBootBlockVersionMajor, this.FirmwareBootBlockVersionMinor, this.FirmwareBootBlockVersionBuild);
                return version.ToString();
            }
        }

        /// <summary>Boot block's Id.</summary>
        [GetStatus(7, "bbidstr", 32)]
        public string FirmwareBootBlockIdString
        {
            [DebuggerStepThrough]
            get { return m_FirmwareBootBlockIdString; }

            protected set
            {
                // Trimming happens before the comparison, so values that differ only by padding
                // count as unchanged.
                if (!string.IsNullOrEmpty(value))  { value = value.Trim(); }

                if (m_FirmwareBootBlockIdString == value)  { return; /* No change */ }

                m_FirmwareBootBlockIdString = value;

                this.CommonSymbol.FirmwareBootBlockIdString.Update(value);

                Log.PropertyChanged(Name, "FirmwareBootBlockIdString", value, CallerMethodName);
            }
        }

        /// <summary>Boot block's Unique Id.</summary>
        [GetStatus(8, "bbid", 32)]
        public string FirmwareBootBlockUniqueId
        {
            [DebuggerStepThrough]
            get { return m_FirmwareBootBlockUniqueId; }

            protected set
            {
                if (!string.IsNullOrEmpty(value))  { value = value.Trim(); }

                if (m_FirmwareBootBlockUniqueId == value)  { return; /* No change */ }

                m_FirmwareBootBlockUniqueId = value;

                this.CommonSymbol.FirmwareBootBlockUniqueId.Update(value);

                Log.PropertyChanged(Name, "FirmwareBootBlockUniqueId", value, CallerMethodName);
            }
        }

        #endregion

        #region Symbol event handlers

        /// <summary>Add the event handlers for the symbol set properties.</summary>
        protected virtual void AddSymbolsEventHandlers()
        {
            if (this.CommonSymbol == null)  { throw new InvalidOperationException("DriverSymbol is Null"); }

            // Handlers are removed before they are added, so calling this more than once never
            // subscribes twice.
            this.RemoveSymbolsEventHandlers();

            this.CommonSymbol.LogInFile.OnSetProperty += OnPropertySetLogInFile;

            this.CommonSymbol.FirmwareSerialNumberSet.OnPreflightSetProperty += OnPropertyFirmwareSerialNumberSetPreflight;
            this.CommonSymbol.FirmwareSerialNumberSet.OnSetProperty += OnPropertyFirmwareSerialNumberSet;
        }

        /// <summary>Remove the event handlers for the symbol set properties.</summary>
        protected virtual void RemoveSymbolsEventHandlers()
        {
            if (this.CommonSymbol == null)  return;

            this.CommonSymbol.LogInFile.OnSetProperty -= OnPropertySetLogInFile;

            this.CommonSymbol.FirmwareSerialNumberSet.OnPreflightSetProperty -= OnPropertyFirmwareSerialNumberSetPreflight;
            this.CommonSymbol.FirmwareSerialNumberSet.OnSetProperty -= OnPropertyFirmwareSerialNumberSet;
        }

        private void OnPropertySetLogInFile(SetPropertyEventArgs args)
        {
            bool logInFile = Property.GetBool(args);
            this.LogInFile = logInFile;
        }

        private void OnPropertyFirmwareSerialNumberSetPreflight(SetPropertyEventArgs args)
        {
            try
            {
                DriverHelper.PreflightSetSerialNo(this.Device, args);
            }
            catch (Exception ex)
            {
                // The error is audited and not rethrown, so the set request still goes ahead
                // unless PreflightSetSerialNo marked it in args.
                this.AuditMessage(AuditLevel.Error, ex);
            }
        }

        private void OnPropertyFirmwareSerialNumberSet(SetPropertyEventArgs args)
        {
            try
            {
                IFirmwareCommandInfo commandInfo = FirmwareIdCommand.SerialNumber.Command.Setter();
                // The serial number is queued as a firmware command on the running communication
                // rather than set on the property directly.
                this.Communication.AddCommand<FirmwareString>(commandInfo, args);
            }
            catch (Exception ex)
            {
                this.AuditMessage(AuditLevel.Error, ex);
            }
        }
        #endregion

        #region SendReceive and Firmware Download

        protected void OnSendReceive(IDDK ddk, string argumentsText, out string response)
        {
            if (ddk == null)  { throw new ArgumentNullException("ddk"); }

            response = string.Empty;
            bool setAuditLevelService = false;

            try
            {
                if (string.IsNullOrEmpty(argumentsText))  { throw new ArgumentNullException("argumentsText"); }

                // Element 0 is always the command name. Split always returns at least one element,
                // so this index is valid.
                string[] arguments = argumentsText.Split(CommonConstants.DelimiterChar);

                string commandName = arguments[0];

                // By this point argumentsText is never null, because an empty or null value has
                // already thrown.
                Log.TaskBegin(Name, "Command \"" + commandName + "\", Parameters \"" + ((argumentsText != null) ? argumentsText : "Null") + "\" ");

                switch (commandName)
                {
                    case "IsModuleIdle":
                        response = (this.IsModuleIdle) ? CommonConstants.Yes : CommonConstants.No;
                        break;

                    case "GetModuleUsbAddress":
                        string uniqueId = this.FirmwareUsbAddress;
                        // The simulated address is not a real device, so it is passed as empty
                        // when the master list builds the address response.
                        if (uniqueId == CommonConstants.Demo)  { uniqueId = string.Empty; }
                        response = MasterList.GetSendReceiveUsbAddresses(FirmwareVIdPId, uniqueId);
                        break;

                    case "GetSerialNumber_FirmwareVersion_HardwareOptions":
                        response = this.GetSerialNumber_FirmwareVersion_HardwareOptions(arguments, false, out setAuditLevelService);
                        break;

                    default:
                        // Commands that are not firmware download commands fall through to
                        // OnSendReceiveSpecific, which derived drivers can override. The base
                        // version leaves the response empty.
                        if (!this.OnSendReceiveFirmware(ddk, commandName, arguments, false, out response))
                        {
                            this.OnSendReceiveSpecific(commandName, arguments, out response);
                        }
                        break;
                }

                Log.TaskEnd(this.Name, "Response = \"" + response + "\"");
            }
            catch (Exception e)
            {
                Log.TaskEnd(this.Name, e);

                AuditLevel auditLevel = AuditLevel.Error;

                // The Debug level applies only to an SEHException while the temporary connection
                // was opening. Every other failure goes to the DDK as an Error.
                if (setAuditLevelService && (e is System.Runtime.InteropServices.SEHException))  { auditLevel = AuditLevel.Debug; }

                // Exceptions are not rethrown. The caller gets the empty or partly set response,
                // and the error reaches Chromeleon only as an audit message.
                ddk.AuditMessage(auditLevel, e.Message);
            }
        }

        protected virtual bool OnSendReceiveSpecific(string commandName, string[] arguments, out string response)
        {
            response = string.Empty;
            return (false);
        }

        /// <summary>
        /// The idle state is read under the lock so it cannot race with SetBusy or Abort.
        /// </summary>
        protected virtual bool IsModuleIdle
        {
            get
            {
                bool isModuleIdle;
                lock (m_LockObject)  { isModuleIdle = (this.BehaviorState == BehaviorStatus.Idle); }
                return isModuleIdle;
            }
        }

        private string GetSerialNumber_FirmwareVersion_HardwareOptions(string[] arguments, bool isConfigSimulated, out bool setAuditLevelService)
        {
            setAuditLevelService = false;

            // The expected arguments are the command name followed by the USB address.
            if (arguments.Length < 2)  { throw new ArgumentException("The number of arguments is " + arguments.Length + ", but must be 2"); }

            string usbAddress = arguments[1];

            if (string.IsNullOrEmpty(usbAddress))  { throw new ArgumentNullException("usbAddress"); }

            // The driver must be idle, otherwise this throws Busy before any connection is
            // touched.
            this.SetBusy(Resources.GetFirmwareConfiguration);

            string response;

            try
            {
                // The driver's own connection is reused only when its simulation mode and USB
                // address match the request.
                if ((m_Communication != null) && (m_Communication.IsSimulated == isConfigSimulated) && (m_Communication.UsbAddress == usbAddress))
                {
                    // If the driver's connection is not open, it is opened only for this
                    // configuration read and always closed again. An already open connection is
                    // used as is, without a new read.
                    if (!m_Communication.IsOpened)
                    {
                        try
                        {
                            m_Communication.Open(usbAddress);
                            m_Communication.ExecuteGetConfig();
                        }
                        finally
                        {
                            m_Communication.Close();
                        }
                    }

                    // The response is built from the firmware properties, which the last
                    // configuration read has filled.
                    response = this.SerialNumber_FirmwareVersion_HardwareOptions_Response;
                }
                else
                {
                    // The requested address is not the one the driver's own connection uses, so a
                    // short-lived connection with its own name reads the configuration and is
                    // disposed by the using block.
                    using (Communication communication = new Communication(this.Name + "_Temp_GetConfig", this.FirmwareProductName, isConfigSimulated, m_SymbolGroups, this, m_PollingCommnadIntervalMS))
                    {
                        // This flag is true only while Open runs, so an SEHException raised by
                        // Open is reported at Debug level rather than Error level in
                        // OnSendReceive.
                        setAuditLevelService = true;
                        communication.Open(usbAddress);
                        setAuditLevelService = false;

                        try
                        {
                            communication.ExecuteGetConfig();
                            response = this.SerialNumber_FirmwareVersion_HardwareOptions_Response;
                        }
                        finally
                        {
                            // ExecuteGetConfig writes into the shared firmware properties. When
                            // the driver's own connection is open, it reads them again so the
                            // properties show its module again rather than the temporary one.
                            if ((m_Communication != null) && m_Communication.IsOpened)  { m_Communication.ExecuteGetConfig(); }
                        }
                    }
                }

                this.SetIdle();
            }
            catch (Exception ex)
            {
                this.SetIdle(ex);
                throw;
            }

            return response;
        }

        private string SerialNumber_FirmwareVersion_HardwareOptions_Response { get { return this.FirmwareSerialNumber + CommonConstants.Delimiter + this.FirmwareVersion; } }

        private bool OnSendReceiveFirmware(IDDK ddk, string commandName, string[] arguments, bool isConfigSimulated, out string response)
        {
            bool isFirmwareCommand = true;

            switch (commandName)
            {
                case "StartDownloadFirmware":   this.FirmwareDownloadStart(isConfigSimulated, arguments, out response); break;
                case "DownloadFirmware":        this.FirmwareDownloadSendData(ddk, out response); break;
                case "EndDownloadFirmware":     this.FirmwareDownloadEnd(out response); break;
                default: response = string.Empty; isFirmwareCommand = false; break;
            }

            return isFirmwareCommand;
        }

        private void FirmwareDownloadStart(bool isConfigSimulated, string[] arguments, out string response)
        {
            // Abort is returned whenever an exception prevents the method from finishing. OK is
            // set only after the download start command succeeded.
            response = CommonConstants.Abort;

            if (arguments == null)  { throw new ArgumentNullException("arguments"); }
            // The expected arguments are the command name, the USB address and the firmware file
            // name, split from the SendReceive text.
            if (arguments.Length < 3)  { throw new ArgumentException("The number of arguments is " + arguments.Length + ", but must be 3"); }

            string usbAddress = arguments[1];

            if (string.IsNullOrEmpty(usbAddress))  { throw new ArgumentNullException("usbAddress"); }

            string fileName = arguments[2];

            // An empty file name passes this check and fails later in File.OpenRead.
            if (fileName == null)  { throw new ArgumentNullException("fileName"); }

            // This sets the driver busy for the whole download, from Start through End. Every
            // later step that fails, and the End step itself, return it to idle through
            // FirmwareDownloadCompleted.
            this.SetBusy(Resources.FirmwareDownload);

            Log.TaskBegin(Name, "USB Address \"" + usbAddress + "\", File Name \"" + fileName + "\"");

            try
            {
                // Any file or connection left over from a previous download that did not finish is
                // released before a new one starts.
                this.FirmwareDownloadFileDispose();
                this.FirmwareDownloadCommunicationDispose();

                m_FirmwareFile = File.OpenRead(fileName);
                // This seek makes sure the first chunk sent is the first byte of the file.
                m_FirmwareFile.Seek(0, SeekOrigin.Begin);

                // The normal connection is closed before the temporary download connection opens
                // the same USB address, so only one connection talks to the firmware during the
                // download.
                this.DriverDisconnect(false, false);

                m_FirmwareDownloadCommunication = new Communication(this.Name + "_Temp_FirmwareDownload", this.FirmwareProductName, isConfigSimulated, m_SymbolGroups, this, m_PollingCommnadIntervalMS);
                m_FirmwareDownloadCommunication.Open(usbAddress);
                m_FirmwareDownloadCommunication.ExecuteFirmwareDownloadStart();

                response = CommonConstants.OK;
                Log.TaskEnd(Name);

            }
            catch (Exception ex)
            {
                Log.TaskEnd(Name, ex);
                // On any failure the file and the download connection are released and the driver
                // returns to idle, so the next StartDownloadFirmware is not rejected as busy.
                this.FirmwareDownloadCompleted();
                throw;
            }
        }

        private void FirmwareDownloadSendData(IDDK ddk, out string response)
        {
            // The default response is Abort, and it becomes OK or Done only after the chunk was
            // handed to the device.
            response = CommonConstants.Abort;

            if (ddk == null)  { throw new ArgumentNullException("ddk"); }
            if (m_FirmwareFile == null)  { throw new InvalidOperationException("m_FirmwareFile is Null"); }
            if (m_FirmwareDownloadCommunication == null)  { throw new InvalidOperationException("m_FirmwareDownloadCommunication is Null"); }

            Log.TaskBegin(Name);
            try
            {
                // Each DownloadFirmware call sends at most one 1,024-byte chunk, so the caller
                // repeats the command until the response is Done.
                byte[] firmwareData = new byte[1 * 1024];

                // Read the firmware binary file.

                int firmwareDataLength = m_FirmwareFile.Read(firmwareData, 0, firmwareData.Length);

                // A read of zero bytes means the previous chunk already ended exactly on the
                // buffer size, so this call sends nothing and only reports completion.
                bool isFileDownloadCompleted = (firmwareDataLength <= 0);

                if (!isFileDownloadCompleted)
                {
                    // A short read marks the last chunk. For example, a 2,600-byte file is sent as
                    // 1,024, 1,024 and then 552 bytes, and only the third call answers Done.
                    isFileDownloadCompleted = (firmwareDataLength < firmwareData.Length);

                    if (isFileDownloadCompleted)
                    {
                        // Reduce the firmware array length.

                        byte[] firmwareDataShort = new byte[firmwareDataLength];
                        Array.Copy(firmwareData, 0, firmwareDataShort, 0, firmwareDataLength);
                        firmwareData = firmwareDataShort;
                    }

                    // Send the firmware data to the device.

                    m_FirmwareDownloadCommunication.ExecuteFirmwareDownload(firmwareData);

                    Log.WriteLine(Name, "Downloaded " + firmwareDataLength.ToString("N0") + " bytes");
                }

                if (isFileDownloadCompleted)
                {
                    // All the data are sent.

                    response = CommonConstants.Done;

                    string fileName = (m_FirmwareFile != null) ? m_FirmwareFile.Name : string.Empty;
                    string logText = string.Format(CultureInfo.CurrentCulture, Resources.FirmwareDownloaded, fileName);
                    ddk.AuditMessage(AuditLevel.Warning, logText);
                    Log.WriteLine(Name, logText);

                    // The file is released once the last chunk is sent. FirmwareDownloadEnd checks
                    // that the file is null to confirm that the whole file was sent.
                    this.FirmwareDownloadFileDispose();
                }
                else  { response = CommonConstants.OK; }

                Log.TaskEnd(Name);
            }
            catch (Exception e)
            {
                Log.TaskEnd(Name, e);
                this.FirmwareDownloadCompleted();
                throw;
            }
        }

        private void FirmwareDownloadEnd(out string response)
        {
            // The default response is the failure text, and it becomes the success text only once
            // the end command has run.
            response = Resources.DownloadFailed;

            Log.TaskBegin(Name);
            try
            {
                // Checks.

                if (m_FirmwareFile != null)  { throw new InvalidOperationException("The firmware file has not been downloaded yet. Call the FirmwareDownloadSendData method until the file is completely downloaded."); }

                // The address is captured before the end command because the connection is
                // disposed later in FirmwareDownloadCompleted.
                string usbAddress = m_FirmwareDownloadCommunication.UsbAddress;

                m_FirmwareDownloadCommunication.ExecuteFirmwareDownloadEnd();

                response = Resources.DownloadOK;

                this.FirmwareDownloadFileDispose();

                // The download connection stays open until the module has been detected again at
                // the same USB address, with a 100000 limit passed to Detect, and only then is it
                // disposed and the driver set idle.
                m_FirmwareDownloadCommunication.Detect(usbAddress, 100000);

                this.FirmwareDownloadCompleted();

                Log.TaskEnd(Name);
            }
            catch (Exception e)
            {
                Log.TaskEnd(Name, e);
                this.FirmwareDownloadCompleted();
                throw;
            }
        }

        private void FirmwareDownloadCompleted()
        {
            this.FirmwareDownloadFileDispose();
            this.FirmwareDownloadCommunicationDispose();
            this.SetIdle();
        }

        private void FirmwareDownloadCommunicationDispose()
        {
            if (m_FirmwareDownloadCommunication == null)  { return; }

            m_FirmwareDownloadCommunication.Dispose();
            m_FirmwareDownloadCommunication = null;
        }

        private void FirmwareDownloadFileDispose()
        {
            if (m_FirmwareFile == null)  { return; }

            m_FirmwareFile.Dispose();
            m_FirmwareFile = null;
        }

        #endregion
    }
}
