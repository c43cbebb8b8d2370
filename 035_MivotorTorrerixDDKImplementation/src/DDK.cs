/*
 * Part of the DDK class that hosts one driver and shares data with it through named shared-memory
 * FIFOs. The expected order of calls is the constructor, then Init, then the Create* methods, then
 * Submit. Init creates a named event and seven FIFOs whose names carry the driver name, wires up
 * auto-configuration when the driver supports it, and starts five background worker threads. The
 * driver then defines devices, channels and PDA channels; each one is checked against the
 * instrument map and appended to Devices. Submit asks every device to write itself into one XML
 * symbol table, optionally saves it to disk, and posts it on the reply FIFO. Static helpers read
 * DDKHost settings from the local-machine registry.
 */
namespace Mivotor.Torrerix.DDK.Implementation
{
    #region Using directives

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Xml;
    using System.Linq;
    using Win32API;
    using SharedFifoAPI;
    using Mivotor.Common;
    using Mivotor.Common.Torrerix.Symbols;
    using Mivotor.Torrerix.DDK.Implementation.Properties;
    using Mivotor.Torrerix.Symbols;
    using Mivotor.Torrerix.DDK;
    using Mivotor.Torrerix.Toolbox.General;
    using Mivotor.Torrerix.Symbols.Extensions;
    #endregion

    public partial class DDK : IDDK
    {
        #region Nested Class Definitions

        // symbol types
        public const string SZ_SYMBOLS = "Symbols";
        public const string SZ_SYSTEM = "System";
        public const string SZ_DEVICE = "Device";
        public const string SZ_CHANNEL = "Channel";
        public const string SZ_GCDUAL_DEVICE = "GCDualDevice";
        public const string SZ_COMMAND = "Command";
        public const string SZ_PROPERTY = "Property";
        public const string SZ_PARAMETER = "Parameter";
        public const string SZ_STRUCT = "Struct";

        /// <summary>
        /// Identity attributes; like the groups above, these are public constants, so any code
        /// holding the DDK type can use the same spelling.
        /// </summary>
        public const string SZ_OWNER = "Owner";
        public const string SZ_TIMEBASE = "timebase";

        /// <summary>
        /// Suffixes 1 and 2 pair with the two entries of the instrumentMap and instrumentDesc
        /// arrays that CreateGCDualDevice accepts.
        /// </summary>
        public const string SZ_GCDUAL_UNIT1 = "GCDualUnit1";
        public const string SZ_GCDUAL_UNIT2 = "GCDualUnit2";
        public const string SZ_GCDUAL_DESC1 = "GCDualDesc1";
        public const string SZ_GCDUAL_DESC2 = "GCDualDesc2";

        // symbol element names        
        public const string SZ_NAME = "Name";
        public const string SZ_TYPE = "Type";
        public const string SZ_LEVEL = "Level";
        public const string SZ_DESCRIPTION = "Description";
        public const string SZ_MIN = "Min";
        public const string SZ_MAX = "Max";
        public const string SZ_DIGITS = "Digits";
        public const string SZ_UNIT = "Unit";
        public const string SZ_ENUMS = "Enums";
        public const string SZ_SIZE = "Size";
        public const string SZ_READONLY = "Read-Only";
        public const string SZ_OPTIONAL = "Optional";
        public const string SZ_BYNAME = "ByName";
        public const string SZ_USESSPECTRUM = "UsesSpectrum";
        public const string SZ_DETECTIONTYPE = "DetectionType";
        public const string SZ_SPECTRALFIELDNAME = "SpectralFieldName";
        public const string SZ_IMMEDIATENOTREADY = "ImmediateNotReady";
        public const string SZ_ADD_TO_CHANNELINFO = "AddToChannelInfo";
        public const string SZ_PHYSICAL_QUANTITY = "PhysicalQuantity";
        public const string SZ_STORE_PERMANENTLY = "StorePermanently";
        public const string SZ_DEVPROPSIZE = "DevPropSize";

        // GC detection types for the Fast GC
        public const string SZ_DT_GENERAL = "general";
        public const string SZ_DT_STRUCT = "struct";
        public const string SZ_DT_ADCHANNEL = "ad-channel";
        public const string SZ_DT_3DCHANNEL = "3d-channel";
        public const string SZ_DT_FLOW = "flow";

        // Groups of LCPump commmands
        public const string SZ_STEPS = "Steps";
        public const string SZ_NEEDS_INTEGRATION = "NeedsIntegration";
        public const string SZ_LEFT_DEFAULT = "LDefault";
        public const string SZ_RIGHT_DEFAULT = "RDefault";

        // Ramp syntax attribute for the LCPump and LCPumpDual commands
        public const string SZ_RAMP_SYNTAX = "RampSyntax";

        // Inject response attributes
        public const string SZ_NOTIFY_INJECT_RESPONSE = "NotifyInjectResponse";
        public const string SZ_SEPARATE_INJECT_PARAM_POSTS = "InjectCommandSeparateParamPosts";

        // more element names
        public const string SZ_ATTRIBUTE = "Attribute";
        public const string SZ_CATEGORY = "Category";
        public const string SZ_FLAGS = "Flags";
        public const string SZ_VALUE = "Value";
        public const string SZ_VALUE_SET = "Value-Set";
        public const string SZ_ELEMENT = "Element";
        public const string SZ_INDEX = "Index";
        public const string SZ_IMMEDIATENOTREADYHYSTERESIS = "ImmediateNotReadyHysteresis";
        public const string SZ_MAX_CHANNELS = "MaxChannels";

        //license attributes        
        public const string SZ_LICENSE_DAD_REQUIRED = "Lic_3DAcq";
        public const string SZ_LICENSE_ICS2000GRAD_REQUIRED = "Lic_ICS2000Grad";
        public const string SZ_LICENSE_BRIMEREL_MS = "Lic_BrimerelMS";
        public const string SZ_PDA_WRITE_MODE = "PDAWriteMode";
        public const string SZ_PDA_PREF_READ_MODE = "PDAPreferredReadMode";
        public const string SZ_COMMANDNAME = "CommandName";
        public const string SZ_PARAMETERNAME = "ParameterName";
        public const string SZ_LICENSE_INSTRUMENT_CLASS = "InstrumentClassUpdate";

        // Fraction Collector attributes
        public const string SZ_FC_USEINTERNALTUBEPOSITION = "FCUseInternalTubePosition";
        public const string SZ_FC_MAXIMUMNUMBEROFDETECTIONCHANNELS = "FCMaximumNumberOfDetectionChannels";
        public const string SZ_FC_SUPPORT_FLUSH = "FCSupportFlush";
        public const string SZ_FC_SUPPRESS_TUBE_CHANGE_ON_FRAC_END = "FCSuppressTubeChangeOnFracEnd";
        public const string SZ_FC_USE_CUSTOMIZED_SECURE_DELAY_TIME = "FCUseCustomizedSecureDelayTime";

        // default arguments
        private const int DEFAULT_FIFO_SIZE = 2 * 1024 * 1024;
        /// <summary>
        /// 1,048,064 is less than half of DEFAULT_FIFO_SIZE (2,097,152), so one chunk fits in the
        /// reply FIFO twice over.
        /// </summary>
        private const int DEFAULT_CHUNK_SIZE = 1048064; // don't exceed the reply FIFO!
        /// <summary>
        /// System.Timers.Timer takes its interval in milliseconds, so m_cmDriverTimer fires once
        /// per second.
        /// </summary>
        private const double CM_DRIVER_TIMER_INTERVAL = 1000.0;
        /// <summary>
        /// Equal to the -1 that both AuditMessage overloads pass when a message belongs to no
        /// device.
        /// </summary>
        internal const int NO_DEVICE_IDX = -1;
        #endregion

        #region Properties

        /// <summary>
        /// Set by Init and possibly null; auto-configuration is wired up, and the status set to OK,
        /// only when it is not null.
        /// </summary>
        private Mivotor.Torrerix.DDK.IDriver m_driver;

        // Driver Interface Properties
        private string m_name;
        private string m_driverID;
        private string m_instrumentName;
        private bool m_inDeveloperEnvironment;
        /// <summary>
        /// Nullable: every reader of .Value in this part first runs
        /// ThrowErrorIfInstrumentMapUnknown, and CreateGCDualDevice also tests HasValue itself.
        /// </summary>
        private long? m_instrumentMap;
        private int? m_NoReplyFifoOverflows;
        private int? m_NoAuditFifoOverflows;

        private System.Xml.XmlDocument m_xmlSymbolTable;

        // Internal Class Attributes
        private string[] m_instrumentNames = new string[16];
        /// <summary>
        /// Set to true in Init just before the worker threads are started.
        /// </summary>
        private bool m_running = false;
        private Thread m_mainThread = null;
        private Thread m_getConfigThread = null;
        private Thread m_preflightThread = null;
        private Thread m_portThread = null;
        private Thread m_asyncTasksThread = null;

        // SharedFifo interface
        private SharedFifo m_auditFifo = new SharedFifo();
        private SharedFifo m_commandFifo = new SharedFifo();
        private SharedFifo m_getConfigFifo = new SharedFifo();
        private SharedFifo m_ReplyFifo = new SharedFifo();
        private SharedFifo m_PreflightFifo = new SharedFifo();
        private SharedFifo m_portFifo = new SharedFifo();
        private SharedFifo m_asyncTasksFifo = new SharedFifo();

        // List of Devices we speak for  ArrayList of Device objects
        private System.Collections.ArrayList m_devices = new System.Collections.ArrayList();

        private Dictionary<int, RunContextImpl> m_Preflights = new Dictionary<int, RunContextImpl>();
        private Dictionary<int, RunContextImpl> m_RunContexts = new Dictionary<int, RunContextImpl>();
        private Dictionary<int, BatchPreflight> m_BatchPreflights = new Dictionary<int, BatchPreflight>();

        #region Intercepting Incoming Requests

        private IIntProperty m_propConnected;
        private IIntProperty m_propLoggingLevel;
        private ICommand m_CommandConnect;
        private ICommand m_CommandDisconnect;
        private IIntProperty m_maxLatencyToDriver;
        private IIntProperty m_traceLevelProperty;
        private IIntProperty m_CommandQueueLevel;
        private IIntProperty m_GetConfigQueueLevel;
        private IIntProperty m_PortQueueLevel;
        private IIntProperty[] m_GcCollectionCountProperties;

        private bool m_connected = false;

        /// <summary>
        /// Stays Constructor unless Init receives a non-null driver, which switches it to OK.
        /// </summary>
        private DriverStatus m_driverStatus = DriverStatus.Constructor;

        /// <summary>
        /// Set by AutoConfiguration_OnInitialized when the driver raises OnInitialized.
        /// </summary>
        private bool m_autoconfigurationInitialized;

        #region Driver Main Thread Monitoring

        /// <summary>
        /// Started when the object is constructed, not when Init runs.
        /// </summary>
        private Stopwatch m_cmDriverTimerStopWatch = System.Diagnostics.Stopwatch.StartNew();
        private System.Timers.Timer m_cmDriverTimer = new System.Timers.Timer(CM_DRIVER_TIMER_INTERVAL);
        private uint m_cmDriverPID = 0;
        private IntPtr m_cmDriverHandle = IntPtr.Zero;
        private long m_RecentCmDriverTimerEventEnd = 0;

        #endregion

        /// <summary>
        /// Set by Submit only after the symbol table has been handed to the reply FIFO.
        /// </summary>
        bool m_submitted;
        /// <summary>
        /// Set by Submit after every device has written its XML, but before the optional file dump
        /// and the post.
        /// </summary>
        bool m_submitStarted;

        /// <summary>
        /// Starts as the invalid-handle value. Init replaces it with the handle returned by
        /// CreateEvent, or throws if that handle equals Win32.Null.
        /// </summary>
        private IntPtr m_ddkHostEvent = Win32.InvalidHandleValue;

        #endregion

        private int commandFifoLevelReadTime = 0;
        private int getConfigFifoLevelReadTime = 0;
        private int portFifoLevelReadTime = 0;

        private bool m_InShutdown;
        private FileVersionInfo m_ServerVersion;
        private DiagnosticsImpl m_Diagnostics;
        private IDDKLogger m_Logger;
        private string m_latestInternalStageUpdate;
        private string m_latestDisplayStageUpdate;
        private string m_latestPreflightInternalStageUpdate;
        private string m_latestPreflightDisplayStageUpdate;
        /// <summary>
        /// Fixed length of 16 used for port names.
        /// </summary>
        private const int PORTNAME_LEN = 16;
        private int m_rpvCallIndex;

        // Port registrations of port using drivers
        private Dictionary<IPortUsingDriver, Dictionary<string, InputPort_User>> inputPorts_User = new Dictionary<IPortUsingDriver, Dictionary<string, InputPort_User>>();
        private Dictionary<IPortUsingDriver, Dictionary<string, RelayPort_User>> relayPorts_User = new Dictionary<IPortUsingDriver, Dictionary<string, RelayPort_User>>();
        private Dictionary<IPortUsingDriver, Dictionary<string, PumpStrokePort_User>> pumpStrokePorts_User = new Dictionary<IPortUsingDriver, Dictionary<string, PumpStrokePort_User>>();
        private Dictionary<IPortUsingDriver, Dictionary<string, PumpFlowPort_User>> pumpFlowPorts_User = new Dictionary<IPortUsingDriver, Dictionary<string, PumpFlowPort_User>>();
        private Dictionary<IPortUsingDriver, Dictionary<string, SamplerPurgePort_User>> samplerPurgePorts_User = new Dictionary<IPortUsingDriver, Dictionary<string, SamplerPurgePort_User>>();
        private Dictionary<IPortUsingDriver, Dictionary<string, GenericPort_User>> genericPorts_User = new Dictionary<IPortUsingDriver, Dictionary<string, GenericPort_User>>();
        private Dictionary<IPortUsingDriver, Dictionary<string, AdcPort_User>> adcPorts_User = new Dictionary<IPortUsingDriver, Dictionary<string, AdcPort_User>>();

        // Port registrations of port providing drivers
        private Dictionary<IPortProvidingDriver, Dictionary<string, AdcPort_Provider>> adcPorts_Provider = new Dictionary<IPortProvidingDriver, Dictionary<string, AdcPort_Provider>>();
        private Dictionary<IPortProvidingDriver, Dictionary<string, InputPort_Provider>> inputPorts_Provider = new Dictionary<IPortProvidingDriver, Dictionary<string, InputPort_Provider>>();
        private Dictionary<IPortProvidingDriver, Dictionary<string, RelayPort_Provider>> relayPorts_Provider = new Dictionary<IPortProvidingDriver, Dictionary<string, RelayPort_Provider>>();
        private Dictionary<IPortProvidingDriver, Dictionary<string, GenericPort_Provider>> genericPorts_Provider = new Dictionary<IPortProvidingDriver, Dictionary<string, GenericPort_Provider>>();
        private Dictionary<IPortProvidingDriver, Dictionary<string, PumpStrokePort_Provider>> pumpStrokePorts_Provider = new Dictionary<IPortProvidingDriver, Dictionary<string, PumpStrokePort_Provider>>();
        private Dictionary<IPortProvidingDriver, Dictionary<string, PumpFlowPort_Provider>> pumpFlowPorts_Provider = new Dictionary<IPortProvidingDriver, Dictionary<string, PumpFlowPort_Provider>>();

        private List<MonitorCall> m_pendingMonitorCalls = new List<MonitorCall>();
        #endregion

        #region Constructors

        /// <summary>
        /// Only stores the logger. Every shared resource and thread is created later by Init.
        /// </summary>
        public DDK(IDDKLogger logger)
        {
            m_Logger = logger;
        }

        /// <summary>
        /// Used when no logger is supplied; a DummyLogger is passed in its place.
        /// </summary>
        public DDK()
            : this(new DummyLogger())
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Builds the host side of the driver link in a fixed order: identity fields first, because
        /// every kernel-object and thread name below is built from them; then the named event and
        /// the FIFOs; then auto-configuration; then diagnostics; and finally the threads. Any
        /// failure while creating the event or a FIFO throws OutOfMemoryException, and objects
        /// created before that point are not released here. Calling Init twice tries to create the
        /// same names again.
        /// </summary>
        public void Init(
            Mivotor.Torrerix.DDK.IDriver driver,
            string driverID,
            string name,
            bool inDeveloperEnv,
            string instrumentName)
        {
            //Save the driver name and type
            m_name = name;
            m_driver = driver;
            m_driverID = driverID;
            m_inDeveloperEnvironment = inDeveloperEnv;
            m_instrumentName = instrumentName;

            // The arguments give an auto-reset event that starts unsignalled, named for example
            // "DDKHost7_X|Pump" for driver ID "X" and name "Pump".
            m_ddkHostEvent = Win32.CreateEvent(Win32.Null, false, false, "DDKHost7_" + m_driverID + "|" + m_name);
            if (Win32.Null == m_ddkHostEvent)
            {
                throw new OutOfMemoryException(Resources.DdkHostEventCreationFailed);
            }

            //Initialize the Audit FIFO
            if (SharedFifo_Result.Success != m_auditFifo.Create("Audit7_" + m_name, DEFAULT_FIFO_SIZE, 0))
            {
                throw new OutOfMemoryException(Resources.AuditFifoCreationFailed);
            }

            if (SharedFifo_Result.Success != m_commandFifo.Create("Command7_" + m_name, DEFAULT_FIFO_SIZE, 1))
            {
                throw new OutOfMemoryException(Resources.CommandFifoCreationFailed);
            }

            if (SharedFifo_Result.Success != m_getConfigFifo.Create("GetConfig7_" + m_name, DEFAULT_FIFO_SIZE, 1))
            {
                throw new OutOfMemoryException(Resources.CommandFifoCreationFailed);
            }

            //Initialize the Reply FIFO
            if (SharedFifo_Result.Success != m_ReplyFifo.Create("Reply7_" + m_name, DEFAULT_FIFO_SIZE, 0))
            {
                throw new OutOfMemoryException(Resources.ReplyFifoOverflow);
            }

            //Initialize the Preflight FIFO
            if (SharedFifo_Result.Success !=
                    m_PreflightFifo.Create(
                "Preflight7_" + m_name,
                DEFAULT_FIFO_SIZE,
                0))
            {
                throw new OutOfMemoryException(Resources.PreflightFifoCreationFailed);
            }

            //Initialize the Port FIFO
            if (SharedFifo_Result.Success !=
                    m_portFifo.Create(
                            "Port7_" + m_name,
                            DEFAULT_FIFO_SIZE,
                            1))
            {
                throw new OutOfMemoryException(Resources.PortFifoCreationFailed);
            }

            //Initialize the Async Task FIFO
            if (SharedFifo_Result.Success !=
                m_asyncTasksFifo.Create(
                    "AsyncTasks7_" + m_name,
                    DEFAULT_FIFO_SIZE,
                    1))
            {
                throw new OutOfMemoryException(Resources.PortFifoCreationFailed);
            }

            // initialize the auto-configuration mechanism
            if (null != m_driver)
            {
                // Status becomes OK only on this branch; with a null driver it stays Constructor,
                // and the auto-configuration hookup is skipped.
                m_driverStatus = DriverStatus.OK;

                // Auto-configuration is optional: a driver that does not implement
                // IAutoConfiguration yields null here and is left alone.
                Mivotor.Torrerix.DDK.AutoConfiguration.IAutoConfiguration autoConfiguration
                   = m_driver as Mivotor.Torrerix.DDK.AutoConfiguration.IAutoConfiguration;

                if (null != autoConfiguration)
                {
                    // A failure to subscribe is logged and swallowed, so Init goes on and starts
                    // the threads anyway.
                    try
                    {
                        autoConfiguration.OnInitialized += AutoConfiguration_OnInitialized;
                    }
                    catch (Exception ex)
                    {
                        LoggerImpl.LogDDKMessage(LogLevel.Error, "DDK:AutoConfiguration", "Failed to connect to auto-configuration event:", false);
                        LoggerImpl.LogDDKException("DDK:AutoConfiguration", ex);
                    }
                }
            }

            // Built only after the audit and reply FIFOs exist, because it is handed both of them.
            m_Diagnostics = new DiagnosticsImpl(m_auditFifo, m_ReplyFifo);

            // The flag is raised before any thread starts. Each thread is a background thread, so
            // by .NET rules none of them keeps the process alive on its own, and each name carries
            // the driver ID and name to tell hosts apart in a debugger.
            m_running = true;
            m_mainThread = new Thread(new ThreadStart(MainThreadFunc));
            m_mainThread.Name = "DDK main thread " + m_driverID + "_" + m_name;
            m_mainThread.IsBackground = true;
            m_mainThread.Start();

            m_preflightThread = new Thread(new ThreadStart(PreflightThreadFunc));
            m_preflightThread.Name = "DDK ready check thread " + m_driverID + "_" + m_name;
            m_preflightThread.IsBackground = true;
            m_preflightThread.Start();

            m_portThread = new Thread(new ThreadStart(PortThreadFunc));
            m_portThread.Name = "DDK port thread " + m_driverID + "_" + m_name;
            m_portThread.IsBackground = true;
            m_portThread.Start();

            m_asyncTasksThread = new Thread(new ThreadStart(AsyncTasksThreadFunc));
            m_asyncTasksThread.Name = "DDK async tasks thread " + m_driverID + "_" + m_name;
            m_asyncTasksThread.IsBackground = true;
            m_asyncTasksThread.Start();

            m_getConfigThread = new Thread(new ThreadStart(GetConfigThreadFunc));
            m_getConfigThread.Name = "DDK get config thread " + m_driverID + "_" + m_name;
            m_getConfigThread.IsBackground = true;
            m_getConfigThread.Start();
        }

        /// <summary>
        /// Static, so a handler attached here is shared by every DDK instance in the process, not
        /// by one driver.
        /// </summary>
        public static event FifoElementHandler fHandler;

        public static event FifoElementHandler fUpdateHandler;

        public static event ExitHandler exitHandler;

        #region Public Interface For DDK

        /// <summary>
        /// Must run after all devices are created. A failure in a device's Submit or in the
        /// optional file save throws before the DefineSymbols post, leaving m_submitStarted true
        /// and m_submitted false.
        /// </summary>
        public void Submit()
        {
            //
            //  - Build the symbol tables.
            //  - Write it to the device's reply fifo
            //
            m_xmlSymbolTable = new System.Xml.XmlDocument();
            XmlNode definitionRoot = m_xmlSymbolTable.CreateElement("Driver");
            m_xmlSymbolTable.AppendChild(definitionRoot);

            // Devices are written in the order they were added, which is the creation order of the
            // Create* calls.
            foreach (Device device in Devices)
            {
                device.Submit(m_xmlSymbolTable, definitionRoot);
            }
            //Submit must be started before gc properties are created.
            m_submitStarted = true;
            WriteSymbolTable();

            //
            // now post it - SymbolTable == DefineSymbols in V7
            //
            FifoElement defSymFe = FifoElement.CreateDefineSymbols(m_xmlSymbolTable.InnerXml);
            // The same XML text goes both into the FIFO element and as a separate argument to
            // WriteToReplyFifo.
            WriteToReplyFifo(defSymFe, m_xmlSymbolTable.InnerXml, 0);
            // Raised only once the post has returned, so a throw from WriteToReplyFifo leaves it
            // false.
            m_submitted = true;
        }
        #endregion

        #region Static methods

        /// <summary>
        /// Opens the DDKHost key under HKEY_LOCAL_MACHINE; OpenSubKey with one argument opens it
        /// read-only. A missing key or missing value yields string.Empty, and a present value of
        /// any kind other than REG_SZ, including REG_EXPAND_SZ, throws ArgumentException.
        /// </summary>
        public static string GetRegistryString(string name)
        {
            Microsoft.Win32.RegistryKey driversRegKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
                    "SOFTWARE\\Mivotor\\Chromeleon\\DDK\\DDKHost");
            string result = string.Empty;

            if (driversRegKey != null)
            {
                object value = driversRegKey.GetValue(name);
                if (value != null)
                {
                    if (driversRegKey.GetValueKind(name) != Microsoft.Win32.RegistryValueKind.String)
                    {
                        throw new ArgumentException(string.Format(Resources.RegistryStringError,
                                                                  name));
                    }

                    result = (string)value;
                }
            }

            return result;
        }

        /// <summary>
        /// Same lookup as GetRegistryString, but it returns 0 for a missing key or value and throws
        /// ArgumentException for a non-DWORD value.
        /// </summary>
        public static uint GetRegistryDWORD(string name)
        {
            Microsoft.Win32.RegistryKey driversRegKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
                "SOFTWARE\\Mivotor\\Chromeleon\\DDK\\DDKHost");
            uint result = 0;

            if (driversRegKey != null)
            {
                object value = driversRegKey.GetValue(name);
                if (value != null)
                {
                    if (driversRegKey.GetValueKind(name) != Microsoft.Win32.RegistryValueKind.DWord)
                    {
                        throw new ArgumentException(string.Format(Resources.RegistryDwordError, name));
                    }

                    // The registry hands a DWORD back as int. The unchecked cast keeps the bit
                    // pattern, so a stored 0xFFFFFFFF comes back as -1 and is returned as
                    // 4294967295.
                    result = (uint)((int)value);
                }
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Runs on whatever thread the driver raises OnInitialized from, not necessarily a DDK
        /// worker thread.
        /// </summary>
        private void AutoConfiguration_OnInitialized(object sender, EventArgs e)
        {
            m_autoconfigurationInitialized = true;

            // fake SendAutoConfiguration call that is equivalent to the absence of the free cell
            // SendAutoConfiguration will not be called unless the driver receives the free cell
            HandleSendAutoConfiguration(false);
        }

        /// <summary>
        /// Debug dump, written only when the DDKHost key exists and holds a value named
        /// WriteSymbolTable; the data of that value is ignored, so even 0 enables it.
        /// SymbolTablePath must be a string value or the cast throws. When it is absent,
        /// Path.Combine("", file) leaves a bare file name relative to the current directory, for
        /// example "X_Pump_SymbolTable.xml" for driver ID "X" and name "Pump".
        /// </summary>
        private void WriteSymbolTable()
        {
            Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Mivotor\\Chromeleon\\DDK\\DDKHost");

            if ((null != registryKey) && (null != registryKey.GetValue("WriteSymbolTable")))
            {
                string symbolTablePath = "";
                object objSymbolTablePath = registryKey.GetValue("SymbolTablePath");
                if (objSymbolTablePath != null)
                {
                    symbolTablePath = (string)objSymbolTablePath;
                }
                m_xmlSymbolTable.Save(Path.Combine(symbolTablePath, m_driverID + "_" + m_name + "_SymbolTable.xml"));
            }
        }

        /// <summary>
        /// Driver-level messages: both overloads forward to the four-argument form with device
        /// index -1, and this one passes a null resourceId.
        /// </summary>
        public void AuditMessage(AuditLevel auditLevel, string messageText)
        {
            // pass -1 to indicate no device for managed driver
            AuditMessage(-1, auditLevel, messageText, null);
        }

        /// <summary>
        /// Same as the overload above, but passes the caller's resourceId through unchanged.
        /// </summary>
        public void AuditMessage(AuditLevel auditLevel, string messageText, string resourceId)
        {
            // pass -1 to indicate no device for managed driver
            AuditMessage(-1, auditLevel, messageText, resourceId);
        }

        /// <summary>
        /// Places the device on the driver-wide instrument map, so that map must be known before
        /// this is called.
        /// </summary>
        public IDevice CreateDevice(string name, string helpText)
        {
            ThrowErrorIfSubmitted();
            ThrowErrorIfInstrumentMapUnknown();

            return CreateDeviceOnInstrument(name, helpText, m_instrumentMap.Value);
        }

        /// <summary>
        /// Creates a device that has separate instruments on Unit 1 and Unit 2.
        /// </summary>
        /// <param name="name">Driver defined name</param>
        /// <param name="helpText">Driver defined help text</param>
        /// <param name="instrumentMap">Instrument ID map.  Use the {@link InstrumentID} enum for values.
        /// Both instruments must be of the same type/model.  The array index refers to the unit.  The instrumentMaps
        /// should not overlap and should not be put on the same unit. The class will OR the two values to create device's instrument lock.</param>
        /// <param name="instrumentDesc">The instrument names to appear on the EQ and System status pages if the instruments lock or unlock.</param>
        /// <param name="EqProgramsCallback"> The callback for deciding if the programs are compatible.</param>
        /// <returns><see cref="IDevice"></see></returns>
        public IGCDualDevice CreateGCDualDevice(string name, string helpText, long[] instrumentMap, string[] instrumentDesc, CompareProgramsEventHandler EqProgramsCallback)
        {
            // The array order matters: index 0 is unit 1 and index 1 is unit 2, both in
            // instrumentMap and in instrumentDesc.
            ThrowErrorIfSubmitted();
            ThrowErrorIfInstrumentMapUnknown();

            // Duplicate names are looked up against the combined map of both units.
            if (FindDeviceOnInstrument(name, instrumentMap[0] | instrumentMap[1]) != null)
            {
                throw new ArgumentException(String.Format(Resources.DeviceChannelNameExists_F, name), "name");
            }

            if (EqProgramsCallback == null)
            {
                throw new ArgumentException(Resources.MayNotBeNull, "EqProgramsCallback");
            }
            // The two unit maps ORed together must equal the driver's whole map. With a driver map
            // of 0b11, unit maps 0b01 and 0b10 give 0b11 and pass, while 0b01 and 0b01 give 0b01
            // and are rejected.
            if (!m_instrumentMap.HasValue || instrumentDesc == null || instrumentDesc.Length != 2 ||
                instrumentMap == null || instrumentMap.Length != 2 || m_instrumentMap.Value != (instrumentMap[0] | instrumentMap[1]))
            {
                throw new ArgumentException(Resources.InstrumentsDontMatch, "instrumentMap1/instrumentMap2");
            }

            // The new device's index is the count before adding, so the first entry in Devices
            // gets 0. Its parent argument is null.
            GCDualDevice device = new GCDualDevice(Devices.Count, name, helpText, null, this, instrumentMap, instrumentDesc);
            // The caller's handler is wrapped in a new delegate and added, so it is invoked
            // whenever the device raises EqualProgramsCallback.
            device.EqualProgramsCallback += new CompareProgramsEventHandler(EqProgramsCallback);
            Devices.Add(device);
            return device;
        }

        /// <summary>
        /// Creates a device with a custom instrument map
        /// </summary>
        ///<param name="name">Driver defined name</param>
        ///<param name="helpText">Driver defined help text</param>
        /// <param name="instrumentMap">Instrument ID map.  Use the {@link InstrumentID} enum for values.  Use OR to create the bit map.</param>
        ///<returns><see cref="IDevice"></see></returns>
        public IDevice CreateDeviceOnInstrument(string name, string helpText, long instrumentMap)
        {
            // Unlike CreateDevice, this does not need the driver-wide map: it checks only the
            // supplied map with ThrowErrorIfInvalidInstrument.
            ThrowErrorIfSubmitted();
            ThrowErrorIfInvalidInstrument(instrumentMap);

            // A duplicate name is rejected only when FindDeviceOnInstrument finds it for this map.
            if (FindDeviceOnInstrument(name, instrumentMap) != null)
            {
                throw new ArgumentException(String.Format(Resources.DeviceChannelNameExists_F, name), "name");
            }

            Device device = new Device(Devices.Count, name, helpText, null, this, instrumentMap);
            Devices.Add(device);
            return device;
        }

        /// <summary>
        /// Wrapper that applies the driver-wide instrument map, the same way CreateDevice does.
        /// </summary>
        public IChannel CreateChannel(string name, string helpText, IType signalType)
        {
            ThrowErrorIfSubmitted();
            ThrowErrorIfInstrumentMapUnknown();

            return CreateChannelOnInstrument(name, helpText, signalType, m_instrumentMap.Value);
        }

        public IChannel CreateChannelOnInstrument(string name, string helpText, IType signalType, long instrumentMap)
        {
            ThrowErrorIfSubmitted();
            ThrowErrorIfInvalidInstrument(instrumentMap);
            // On top of the validity check, the map goes through ThrowErrorIfNotSingleInstrument,
            // which receives the "Channel" label.
            ThrowErrorIfNotSingleInstrument(instrumentMap, SZ_CHANNEL);

            if (FindChannelOnInstrument(name, instrumentMap) != null)
            {
                throw new ArgumentException(String.Format(Resources.DeviceChannelNameExists_F, name), "name");
            }

            // Channels are stored in Devices too and share its index sequence, so a channel
            // created after two devices gets index 2.
            Channel channel = new Channel(Devices.Count, name, helpText, null, this, signalType, instrumentMap);
            Devices.Add(channel);
            return channel;
        }

        /// <summary>
        /// Wrapper that applies the driver-wide instrument map and forwards all PDA arguments
        /// unchanged.
        /// </summary>
        public IPDAChannel CreatePDAChannel(string name, string helpText, Mivotor.Torrerix.Symbols.ITypeDouble wavelengthType, ITypeDouble referenceWavelengthType, ITypeDouble referenceBandwidthType, ITypeDouble bunchWidthType, int maximumNumberOfDataPoints, PDAWriteMode writeMode)
        {
            ThrowErrorIfSubmitted();
            ThrowErrorIfInstrumentMapUnknown();

            return CreatePDAChannelOnInstrument(
                name,
                helpText, wavelengthType,
                referenceWavelengthType,
                referenceBandwidthType,
                bunchWidthType,
                maximumNumberOfDataPoints,
                writeMode,
                m_instrumentMap.Value);
        }

        public IPDAChannel CreatePDAChannelOnInstrument(string name, string helpText, Mivotor.Torrerix.Symbols.ITypeDouble wavelengthType, ITypeDouble referenceWavelengthType, ITypeDouble referenceBandwidthType, ITypeDouble bunchWidthType, int maximumNumberOfDataPoints, PDAWriteMode writeMode, long instrumentMap)
        {
            ThrowErrorIfSubmitted();
            ThrowErrorIfInvalidInstrument(instrumentMap);
            ThrowErrorIfNotSingleInstrument(instrumentMap, "PDAChannel");

            // Names are checked with Find3DChannelOnInstrument, a different lookup from the one
            // CreateChannelOnInstrument uses.
            if (Find3DChannelOnInstrument(name, instrumentMap) != null)
            {
                throw new ArgumentException(String.Format(Resources.DeviceChannelNameExists_F, name), "name");
            }

            // The signal range is ±2^30, that is ±1,073,741,824, with 3 decimal digits, and its
            // unit is the localized name of AU.
            ITypeDouble dataType = CreateDouble(-Math.Pow(2, 30), Math.Pow(2, 30), 3);
            dataType.Unit = PhysicalUnits.GetLocalizedName(PhysicalUnits.Unit.AU);

            PDAChannel channel = new PDAChannel(Devices.Count, name, helpText, null, this,
                dataType, wavelengthType, referenceWavelengthType, referenceBandwidthType, bunchWidthType, maximumNumberOfDataPoints, writeMode, instrumentMap);

            Devices.Add(channel);
            return channel;
        }

        /// <summary>
        /// Only the sixteen single IDs are mapped, InstrumentID1 to slot 0 through InstrumentID16
        /// to slot 15. Any other value, such as a combination of IDs, returns string.Empty.
        /// </summary>
        public string GetInstrumentName(InstrumentID id)
        {
            switch (id)
            {
                case InstrumentID.InstrumentID1:
                    return m_instrumentNames[0];
                case InstrumentID.InstrumentID2:
                    return m_instrumentNames[1];
                case InstrumentID.InstrumentID3:
                    return m_instrumentNames[2];
                case InstrumentID.InstrumentID4:
                    return m_instrumentNames[3];
                case InstrumentID.InstrumentID5:
                    return m_instrumentNames[4];
                case InstrumentID.InstrumentID6:
                    return m_instrumentNames[5];
                case InstrumentID.InstrumentID7:
                    return m_instrumentNames[6];
                case InstrumentID.InstrumentID8:
                    return m_instrumentNames[7];
                case InstrumentID.InstrumentID9:
                    return m_instrumentNames[8];
                case InstrumentID.InstrumentID10:
                    return m_instrumentNames[9];
                case InstrumentID.InstrumentID11:
                    return m_instrumentNames[10];
                case InstrumentID.InstrumentID12:
                    return m_instrumentNames[11];
                case InstrumentID.InstrumentID13:
                    return m_instrumentNames[12];
                case InstrumentID.InstrumentID14:
                    return m_instrumentNames[13];
                case InstrumentID.InstrumentID15:
                    return m_instrumentNames[14];
                case InstrumentID.InstrumentID16:
                    return m_instrumentNames[15];
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Reading this property runs the same unknown-map check as the Create* methods before
        /// returning the nullable field.
        /// </summary>
        public long? InstrumentMap
        {
            get
            {
                ThrowErrorIfInstrumentMapUnknown();
                return m_instrumentMap;
            }
        }

        /// <summary>
        /// There is no submission check here or in CreateInt, so these two types can be created
        /// after Submit as far as this code goes.
        /// </summary>
        public ITypeDouble CreateDouble(double min, double max, int digits)
        {
            return new TypeDouble(min, max, digits, this);
        }

        public ITypeInt CreateInt(int min, int max)
        {
            return new TypeInt(min, max, this);
        }

        /// <summary>
        /// Runs the submission check, so string types must be created before Submit.
        /// </summary>
        public ITypeString CreateString(int length)
        {
            ThrowErrorIfSubmitted();
            return new TypeString(length, this);
        }

        public ITypeDouble CreateRetentionTime()
        {
            ThrowErrorIfSubmitted();
            // A double type from 0 to 10,000,000 with 3 digits and unit "min"; it runs the same
            // submission check as CreateString.
            return new TypeDouble(0.0, 1e7, 3, this) { Unit = "min" };
        }

        /// <summary>
        /// Read-only view of m_driverStatus, which is Constructor before Init and OK after Init
        /// with a non-null driver.
        /// </summary>
        public DriverStatus DriverStatus
        {
            get
            {
                return m_driverStatus;
            }
        }

        #endregion
    }
}
