/*
 * Wraps a thermal-desorber instrument object behind the host's driver interfaces and manages its
 * life cycle. The constructor prepares the data directory, tracer, retry timer and request
 * dispatcher, and loads a default configuration. The host then assigns Configuration, calls Init
 * to create MainDevice, the instrument object and the standby registry values, and calls Connect,
 * which starts the instrument and waits until its status callback reports something other than
 * dpaOFF. Most access to m_BonanzaInstrument is made under m_BonanzaInstrumentSync, and Disconnect
 * replaces the instrument object with a fresh one. RunMethod hands method data to the instrument,
 * and a timer keeps requesting the running state until the status callback confirms it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;

using GcUtils.Modules;

using Norrato.TOFDS;
using Norrato.TOFDS.Instrument;
using BonanzaTD = Norrato.TOFDS.Instrument.BonanzaTD;
using Norrato.TOFDS.TracerUtils;
using Norrato.TOFDS.GlobalObject;

using Microsoft.Win32;
using System.IO.Ports;
using System.Text;

namespace Norrato.ThermalDesorber {
    [DriverID("Norrato.ThermalDesorber")]
    public class LanroVio : IDriver, IDriverInfo, IDisposable, IDriverSendReceive {
        /// <summary>
        /// Parsed settings, replaced by the default in the constructor and on each assignment to
        /// Configuration; read by Connect, logging, RunMethod and the registry writer.
        /// </summary>
        internal NorratoTDConfig Config { get; private set; }

        internal MainDevice MainDevice { get; private set; }

        readonly ConfigHelper m_ConfigurationHelper;
        /// <summary>
        /// Raw configuration text returned by the Configuration getter, kept beside Config so the
        /// host gets back exactly the text it set.
        /// </summary>
        string m_ConfigurationString;

        // Only access the member variable below when holding this lock:
        readonly object m_BonanzaInstrumentSync = new object();
        /// <summary>
        /// Null until Init or a Disconnect creates it, and null again after
        /// DisposeOfBonanzaInstrument.
        /// </summary>
        BonanzaTDInstrument m_BonanzaInstrument;

        StreamWriter m_DebugFile;
        readonly object m_DumpFileLock = new object();
        /// <summary>
        /// Last status recorded by OnInstrumentStatusChange; Connect polls it to detect that the
        /// instrument has come up, and disposal of the instrument resets it to dpaOFF.
        /// </summary>
        DPAStatus m_LastInstrumentStatus;
        bool m_Disposed;
        bool m_HasMutex;
        /// <summary>
        /// Named mutex shared by all processes on the machine; CheckMutex takes it without waiting
        /// to detect a second driver instance, and m_HasMutex remembers a successful take.
        /// </summary>
        Mutex m_Mutex = new Mutex(false, "Norrato.ThermalDesorber.Chromeleon");

        readonly System.Threading.Timer m_CheckRunningTimer;
        /// <summary>
        /// Set by the status callback once the instrument reports dpaRunning; OnCheckRunning stops
        /// retrying when it sees true, and RunMethod clears it before each run.
        /// </summary>
        bool m_MethodRunning;

        #region Life Cycle
        public LanroVio() {
            MainTDModule = "Undefined";
            // Must call before the first OnStatusChange event is triggered
            PrepareForDriverStartup();

            // Set in the process environment before any tracer or instrument code runs in this
            // constructor.
            Environment.SetEnvironmentVariable("KMP_DUPLICATE_LIB_OK", "TRUE");
            // Tracer needs to be initialized before any call to Norrato.TOFDS.TracerUtils.Tracer.WriteTrace()
            Tracer.Initialize(Preferences.AppSubKeyName, Preferences.AppDataPath(string.Empty), false, true,
                     Norrato.TOFDS.GlobalObject.Localization.LocalizeMsgBox);

            // Created without a due time, so it stays idle until RunMethod arms it.
            m_CheckRunningTimer = new System.Threading.Timer(OnCheckRunning);

            m_ConfigurationHelper = new ConfigHelper();

            // Requests run one at a time; the dispatcher is started in Connect and stopped by the
            // Disconnected handler.
            RequestDispatcher = new CmHelpers.CommunicationUtils.TimedRequestDispatcher { ExecuteRequestInParallel = false };

            // OnConnected can veto a connection by throwing, and OnDisconnected shuts the
            // dispatcher down; both run synchronously inside Connect and Disconnect.
            Connected += OnConnected;
            Disconnected += OnDisconnected;

            try {
                var type = GetType();
                // A failure here is traced and rethrown, so the driver cannot be constructed
                // without a readable default configuration.
                Config = m_ConfigurationHelper.GetDefaultConfiguration(type, out var configurationString);
                m_ConfigurationString = configurationString;
            } catch (Exception ex) {
                Trace.WriteLine($"Norrato TD driver: Unable to read XML - {ex.Message}");
                throw;
            }
        }

        // Must call before the first OnStatusChange
        void PrepareForDriverStartup() {
            // Remove the stored configuration file on driver startup
            var norratoDir = Preferences.AppDataPath(string.Empty);
            var assemblyDir = Path.GetDirectoryName(typeof(BonanzaTDInstrument).Assembly.Location); // "... \\Server\\Lib\\xxx.dll"
            if (File.Exists(norratoDir + "\\Configuration.xml"))
                File.Delete(norratoDir + "\\Configuration.xml");

            // Copy the simulation files into the Norrato data directory, overwriting existing versions
            // Must do this on driver startup, before the BonanzaTDInstrument has read the *.sim files
            foreach (var sim in Directory.GetFiles(assemblyDir + "\\Simulation", "*.sim")) {
                var dst = norratoDir + "\\" + Path.GetFileName(sim);
                // The third argument overwrites existing copies; Directory.GetFiles throws if the
                // Simulation folder is missing, which aborts construction.
                File.Copy(sim, dst, true);
            }
        }

        /// <summary>
        /// True when a COM-port variable in the current configuration has the value Simulate;
        /// recomputed on each Configuration assignment.
        /// </summary>
        public bool IsDemoModeActive { get; private set; }
        #endregion

        #region Configuration / Connection
        /// <summary>
        /// Property that allows the IDriver (the Chromeleon driver) to pass over the genuine configuration.
        /// (Here Config is our own place holder for all configuration settings for our driver.)
        /// </summary>
        public string Configuration {
            get => m_ConfigurationString;
            set {
                try {
                    m_ConfigurationString = value;
                    Config = m_ConfigurationHelper.ExtractConfiguration(value);

                    // Both flags are reset before the scan so values from a previous configuration
                    // cannot persist.
                    IsDemoModeActive = false;
                    ConfigurationContainsKori = false;
                    // A temporary setup object built from the instrument part of the configuration
                    // exposes each configuration variable; it is disposed when the scan ends.
                    using (var setup = (BonanzaTD.NewInstrumentSetup)BonanzaTDInstrument.InstrumentConnectionSetup(null, Config.BonanzaInstrumentConfig)) {
                        foreach (var item in setup.ConfigurationVariables) {
                            var description = string.Empty;
                            var varName = string.Empty;
                            Type varType = null;
                            double min = double.MinValue;
                            double max = double.MaxValue;
                            var valuesList = new List<string>();

                            // Fills in the type and allowed values of the variable; the
                            // description, name, min and max outputs are not used here.
                            setup.ConfigurationVariableDescription(item.Key, ref description, ref varName, ref varType, ref min, ref max, ref valuesList);

                            if (varType == typeof(BonanzaTD.NewInstrumentSetup.COMPort) && item.Value == "Simulate") {
                                IsDemoModeActive = true;
                            }
                            // For this variable the second allowed value becomes MainTDModule;
                            // with fewer than two entries MainTDModule keeps its earlier value,
                            // which starts as Undefined.
                            if (item.Key == "Remove from configured") {
                                if (valuesList.Count > 1) {
                                    MainTDModule = valuesList[1];
                                }
                                if (valuesList.Contains("Kori-xr")) {
                                    ConfigurationContainsKori = true;
                                }
                            }
                        }
                    }
                } catch (Exception ex) {
                    // Any failure is rethrown with its message inserted into the localized
                    // SetConfiguration text; the original exception is not attached as the inner
                    // exception.
                    throw new Exception(string.Format(Properties.ErrorMessages.SetConfiguration, ex.Message));
                }
            }
        }

        /// <summary>
        /// Raised again by OnAddReportItem for each report item the instrument produces.
        /// </summary>
        internal event AddReportItemEventHandler AddReportItem;
        internal event EventHandler Connected;
        internal event EventHandler Disconnected;
        internal CmHelpers.CommunicationUtils.IRequestDispatcher RequestDispatcher { get; private set; }

        /// <summary>
        /// Set only after the Connected handlers return without throwing, and cleared by
        /// OnDisconnected.
        /// </summary>
        internal bool IsConnected { get; private set; }

        public void Connect() {
            // Repeated calls while connected do nothing.
            if (IsConnected) {
                return;
            }

            // Reset so the wait below only ends on a status reported after this call.
            m_LastInstrumentStatus = DPAStatus.dpaOFF;

            // A null Config counts as logging disabled.
            if (Config?.EnableLogging ?? false) {
                CreateDumpFile();
            }

            // Requires the instrument object created by Init or Disconnect. Initialization errors
            // are ignored here; a failed start shows up as the status staying dpaOFF through the
            // wait.
            try {
                lock (m_BonanzaInstrumentSync) {
                    m_BonanzaInstrument.InstrumentInitialize(Config.BonanzaInstrumentConfig);
                }
            } catch (Exception) {
            }

            // Wait for a few seconds (to allow the instrument to establish its connection) ...
            for (var loop = 0; loop < 300 /* 30 sec */; loop++) {
                // Exits early once OnInstrumentStatusChange records a status other than dpaOFF;
                // that handler records nothing while MainDevice is null, so the wait needs Init to
                // have run.
                if (m_LastInstrumentStatus != DPAStatus.dpaOFF)
                    break;

                Thread.Sleep(100);
            }

            // ... and then check the instrument's status
            if (m_LastInstrumentStatus == DPAStatus.dpaOFF) {
                // The instrument object that failed to come up is replaced so the next attempt
                // starts from a new instance.
                lock (m_BonanzaInstrumentSync) {
                    DisposeOfBonanzaInstrument();
                    CreateNewBonanzaInstrument();
                    // Throwing the exception will prevent AutoConnect from repeatedly calling this method
                }

                throw new TimeoutException("did not connect in 30 seconds");
            }

            // Handlers run before IsConnected is set; if OnConnected throws, the exception leaves
            // Connect and the driver stays disconnected.
            Connected?.Invoke(this, EventArgs.Empty);

            IsConnected = true;

            if (MainDevice != null) {
                // MainDevice can still be null if Connect is called before Init
                var worker = "NorratoTDWorkerThread" + Guid.NewGuid().ToString();
                // The GUID makes each worker thread name unique across reconnects.
                RequestDispatcher.Start(worker, ThreadPriority.Normal);
            }
        }

        public void Disconnect() {
            if (!IsConnected) {
                return;
            }

            // OnDisconnected runs first, draining and stopping the request dispatcher and clearing
            // IsConnected before the instrument is torn down.
            Disconnected?.Invoke(this, EventArgs.Empty);

            // The Chromeleon drivers don't get connected and disconnected very often (say 10 times/day again the 100 - 1000
            // times for which the driver has to run reliably).
            // Because of this we can create a new (instead of re-using the old)
            // instance of  m_BonanzaInstrument each time.  This just simplifies things when there are problems as there
            // is no old state to get in the way of the the new connection.
            //
            lock (m_BonanzaInstrumentSync) {
                DisposeOfBonanzaInstrument();
                CreateNewBonanzaInstrument();
            }

            CloseDumpFile();
        }

        /// <summary>
        /// Subscribes the driver's handlers to the new instance, and DisposeOfBonanzaInstrument
        /// removes them again; callers that already hold the lock can enter because C# locks are
        /// reentrant.
        /// </summary>
        void CreateNewBonanzaInstrument() {
            lock (m_BonanzaInstrumentSync) {
                m_BonanzaInstrument = new BonanzaTDInstrument("TD Instrument");
                m_BonanzaInstrument.StatusChange += OnInstrumentStatusChange;
                m_BonanzaInstrument.AddReportItem += OnAddReportItem;
            }
        }

        void DisposeOfBonanzaInstrument() {
            lock (m_BonanzaInstrumentSync) {
                if (m_BonanzaInstrument != null) {
                    // AllowClose is set before OnClose is called; errors from closing and from
                    // Dispose are swallowed so a failing close does not stop the unsubscribe and
                    // the reset below.
                    m_BonanzaInstrument.AllowClose = true;

                    try {
                        m_BonanzaInstrument.OnClose(null, null);
                    } catch (Exception) {
                    }

                    m_BonanzaInstrument.StatusChange -= OnInstrumentStatusChange;
                    m_BonanzaInstrument.AddReportItem -= OnAddReportItem;
                    try {
                        m_BonanzaInstrument.Dispose();
                    } catch (Exception) {
                    }

                    m_BonanzaInstrument = null;

                    // A discarded instrument counts as off, which is the starting condition
                    // Connect waits on.
                    m_LastInstrumentStatus = DPAStatus.dpaOFF;
                }
            }
        }

        public void Exit() {
            // Shuts the driver down without recreating the instrument: the retry timer is stopped,
            // the dispatcher disposed and dropped, MainDevice released and the dump file closed.
            m_CheckRunningTimer.Change(Timeout.Infinite, Timeout.Infinite);
            if (RequestDispatcher != null) {
                RequestDispatcher.Dispose();
                RequestDispatcher = null;
            }

            if (MainDevice != null) {
                MainDevice = null;
            }

            if (m_DebugFile != null) {
                m_DebugFile.Dispose();
                m_DebugFile = null;
            }

            DisposeOfBonanzaInstrument();
        }

        /// <summary>
        /// Called after the "Detect" button of the device configuration dialog was pressed.
        /// For a better understanding of all what it can be used:
        /// http://www.mivotor.com/en-us/Documents/MivotorHelp/Chromeleon_60/Driverkit/html/dda13e55-1b57-41e2-a649-4618c11ba62a.htm
        /// </summary>
        public void Init(IDDK cmDDK) {
            // MainDevice is created first so the mutex check below can already report through it.
            MainDevice = new MainDevice(this);

            // A second instance is only reported as a critical audit message; initialization
            // continues.
            if (!CheckMutex()) {
                MainDevice.AuditMessage(AuditLevel.Critical2, Properties.ErrorMessages.MultipleInstances);
            }

            // Reads Config, so a configuration must be in place; the standby values are rewritten
            // on every Init.
            StoreStandbySettingsInRegistry();

            // The instrument object exists from here on, which Connect requires.
            CreateNewBonanzaInstrument();
            DDK = cmDDK;

            // Runs last, after DDK is assigned.
            MainDevice.Init();
        }

        bool CheckMutex() {
            // WaitOne(0) tries the mutex without blocking; once it succeeds the result is cached
            // and later calls return true without touching the mutex again.
            if (m_HasMutex || m_Mutex.WaitOne(0)) {
                m_HasMutex = true;
            }
            return m_HasMutex;
        }

        void StoreStandbySettingsInRegistry() {
            var key = Registry.LocalMachine;
            // The whole subtree at BonanzaRegistryKey under HKEY_LOCAL_MACHINE is deleted before
            // the values are written again.
            if (key.OpenSubKey(StringConstants.BonanzaRegistryKey) != null) {
                key.DeleteSubKeyTree(StringConstants.BonanzaRegistryKey);
            }
            // Walks RegistrySubKeys as a path from HKEY_LOCAL_MACHINE, creating each missing level
            // and opening it writable, so key ends on the last subkey.
            foreach (var rkey in StringConstants.RegistrySubKeys) {
                if (!key.GetSubKeyNames().Contains(rkey)) {
                    key.CreateSubKey(rkey, RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                key = key.OpenSubKey(rkey, RegistryKeyPermissionCheck.ReadWriteSubTree);
            }

            // All standby values are stored as strings; the Peltier timeout flag is converted to
            // True or False.
            key.SetValue("StandbySettings_UseMethodParameters", "False", RegistryValueKind.String);
            key.SetValue("StandbySettings_DedicatedStandbyMethod", "True", RegistryValueKind.String);
            key.SetValue("StandbySettings_EnableStandbyTimeout", "True", RegistryValueKind.String);
            key.SetValue("StandbySettings_StandbyTimeout", Config.StandbyTimeout, RegistryValueKind.String);

            key.SetValue("StandbySettings_StandbySplit", Config.StandbySplitOn, RegistryValueKind.String);
            key.SetValue("StandbySettings_StandbyFlow", Config.StandbySplitFlow, RegistryValueKind.String);
            key.SetValue("StandbySettings_FlowPathTemp", Config.StandbyFlowPathTemp, RegistryValueKind.String);
            key.SetValue("StandbySettings_TrapLow", Config.StandbyTrapLowTemp, RegistryValueKind.String);
            key.SetValue("StandbySettings_KoriTrapLow", Config.StandbyKoriTrapLowTemp, RegistryValueKind.String);
            key.SetValue("StandbySettings_EnablePeltierTimeout", Config.EnablePeltierTimeout ? "True" : "False", RegistryValueKind.String);
            key.SetValue("StandbySettings_PeltierTimeout", Config.PeltierTimeout, RegistryValueKind.String);
            key.SetValue("StandbySettings_CanisterLinesTemp", Config.CanisterLinesTemp, RegistryValueKind.String);
            key.SetValue("StandbySettings_StandbyTube", Config.StandbyTube, RegistryValueKind.String);
        }

        /// <summary>
        /// Disconnects locally and then, when DDK is set, asks the host to disconnect as well;
        /// called when the instrument reports dpaOFF.
        /// </summary>
        internal void ErrorDisconnect() {
            Disconnect();
            DDK?.Disconnect();
        }

        internal void OnConnected(object sender, EventArgs e) {
            // Throwing here leaves Connect before IsConnected is set.
            if (!AreConnectionChecksSuccessful()) {
                throw new InvalidOperationException(Norrato.ThermalDesorber.Properties.ErrorMessages.ErrInvalidConfiguration);
            }
        }

        internal void OnDisconnected(object sender, EventArgs e) {
            if (RequestDispatcher != null) {
                // Pending requests are cleared, the worker is given up to 2000 ms to stop, and any
                // requests still running are aborted.
                RequestDispatcher.ClearAllRequest();
                RequestDispatcher.Stop(true, 2000 /* ms */);
                RequestDispatcher.AbortAllRequest();
            }

            IsConnected = false;
        }
        #endregion

        #region Debug / Logging
        void CreateDumpFile() {
            // Only one dump file is open at a time; a second call while it is open does nothing.
            if (m_DebugFile != null)
                return;

            string outputFolder = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

            // The name combines the short date and short time of the current culture, with
            // separators replaced by underscores, so a time such as 14:05 contributes 14_05.
            string filename = "NorratoTD" + DateTime.Now.ToShortDateString() + "_" + DateTime.Now.ToShortTimeString();
            filename = filename.Replace(":", "_");
            filename = filename.Replace(".", "_");
            filename = filename.Replace("/", "_");
            filename = filename + ".dmp";

            if (outputFolder != null) {
                // Recreate (not append to) the file with each new connection
                var fs = File.Open(Path.Combine(outputFolder, filename), FileMode.Create, FileAccess.Write, FileShare.Read);
                m_DebugFile = new StreamWriter(fs);
            }

            if (m_DebugFile != null) {
                m_DebugFile.WriteLine("======================================================================");
                // The header is flushed at once so it reaches the file even if nothing else is
                // written.
                m_DebugFile.WriteLine("Driver created at " + DateTime.Now.ToString() + " " + DateTime.Now.Millisecond.ToString());
                m_DebugFile.WriteLine("");
                m_DebugFile.Flush();
            }
        }

        void CloseDumpFile() {
            if (m_DebugFile != null) {
                // Dropping the writer lets the next Connect with logging enabled create a new
                // file.
                m_DebugFile.Flush();
                m_DebugFile.Close();
                m_DebugFile = null;
            }
        }

        public IDDK DDK { get; private set; }

        public IDevice DDKMainDevice { get; internal set; }

        /// <summary>
        /// Does nothing unless logging is enabled. With a dump file open, each line gets an
        /// invariant-culture timestamp, the milliseconds and a tab, and is flushed at once; without
        /// one, the formatted text goes to the host's audit log at debug level.
        /// </summary>
        public void DumpWithTime(string line, params object[] args) {
            if (Config?.EnableLogging ?? false) {
                // Log the body of the message to the TD driver's data file.

                if (m_DebugFile != null) {
                    try {
                        // The lock keeps lines from concurrent callers from interleaving in the
                        // file.
                        lock (m_DumpFileLock) {
                            var sb = new StringBuilder();

                            var timeStamp = DateTime.Now;
                            sb.Append(timeStamp.ToString(CultureInfo.InvariantCulture));
                            sb.Append(" ");
                            sb.Append(timeStamp.Millisecond.ToString(CultureInfo.InvariantCulture));
                            sb.Append("\t");
                            // Without arguments the text is appended as is, so braces in it are
                            // not treated as format items.
                            if (args.Length > 0) {
                                sb.AppendFormat(CultureInfo.InvariantCulture, line, args);
                            } else {
                                sb.Append(line);
                            }

                            m_DebugFile.WriteLine(sb.ToString());
                            m_DebugFile.Flush();
                        }
                    } catch (Exception ex) {
                        // Write failures are traced rather than thrown, so logging does not break
                        // the caller.
                        Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exp message: {0}{1}{2}", ex.Message, Environment.NewLine, ex.StackTrace));
                    }
                } else {
                    DDK.AuditMessage(AuditLevel.Debug, string.Format(CultureInfo.InvariantCulture, line, args));
                }
            }
        }

        /// <summary>
        /// For checks after the connection has been established. Should throw the corresponding exception with a descriptive message
        /// in case a consistency check fails.
        /// Although it is currently always true, may be handy in the future.
        /// </summary>
        bool AreConnectionChecksSuccessful() {
            return true;
        }
        #endregion

        #region IDispose Methods
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Repeated calls return at once through m_Disposed; members are released only when called
        /// from Dispose(), and the instrument is closed without being recreated.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (m_Disposed) {
                return;
            }

            if (disposing) {
                if (m_CheckRunningTimer != null) {
                    m_CheckRunningTimer.Dispose();
                }

                if (m_Mutex != null) {
                    m_Mutex.Close();
                }
                if (MainDevice != null) {
                    MainDevice.Dispose();
                }
                if (m_DebugFile != null) {
                    m_DebugFile.Dispose();
                }

                DisposeOfBonanzaInstrument();
            }

            m_Disposed = true;
        }
        #endregion

        /// <summary>
        /// Timer callback armed by RunMethod. Once the status callback has seen dpaRunning the
        /// timer is cancelled; otherwise, while MainDevice and the instrument exist, it audits the
        /// retry and asks again for the running state.
        /// </summary>
        void OnCheckRunning(object state) {
            if (m_MethodRunning) {
                // Cancel timer
                m_CheckRunningTimer.Change(Timeout.Infinite, Timeout.Infinite);
                return;
            }
            lock (m_BonanzaInstrumentSync) {
                var device = MainDevice;
                if (device == null || m_BonanzaInstrument == null) {
                    return;
                }
                device.AuditMessage(AuditLevel.Debug, Norrato.ThermalDesorber.Properties.Resources.RetryStart);
                DumpWithTime("Retrying setting DPAState to running, currently {0}", m_BonanzaInstrument.Status);
                m_BonanzaInstrument.ChangeDPAState(DPAStatus.dpaRunning);
            }
        }

        internal void RunMethod(BonanzaTDInstrument.BonanzaVolatileData methodData) {
            // Config must be set; each method variable is logged as one key and value line.
            if (Config.EnableLogging) {
                DumpWithTime("Downloading method to Norrato Framework");
                foreach (var keyValuePair in methodData.MethodVariables) {
                    DumpWithTime("Parameter {0} = {1}", keyValuePair.Key, keyValuePair.Value);
                }
            }
            // Cleared before the request so only a dpaRunning status reported after it stops the
            // retries.
            m_MethodRunning = false;
            lock (m_BonanzaInstrumentSync) {
                m_BonanzaInstrument.Method = methodData;
                DumpWithTime("Set DPAState to running, was {0}", m_BonanzaInstrument.Status);
                m_BonanzaInstrument.ChangeDPAState(DPAStatus.dpaRunning);
            }
            // First retry after 5000 ms, then every 5000 ms until OnCheckRunning sees
            // m_MethodRunning.
            m_CheckRunningTimer.Change(5000, 5000);
        }

        internal byte[] PollInstrumentStatus() {
            lock (m_BonanzaInstrumentSync) {
                // The lock keeps the instrument object from being replaced during the poll.
                return m_BonanzaInstrument.PollInstrumentStatus();
            }
        }

        internal void AbortRunningMethod() {
            lock (m_BonanzaInstrumentSync) {
                m_BonanzaInstrument.InstrumentStopSamplePrep(Guid.Empty);
            }
        }

        internal void RequestUnloadTube() {
            lock (m_BonanzaInstrumentSync) {
                // Tube unloading is requested by signalling the instrument that its sequence queue
                // is complete.
                m_BonanzaInstrument.InstrumentSequenceQueueComplete();
            }
        }

        #region IDriverSendReceive
        public void OnSendReceive(IDDK cmDDK, string inputString, out string outputString) {
            // Decodes a request from the host, sets Success by request type and returns the same
            // request serialized; unknown request types report failure.
            var request = SendReceiveHelper.Deserialize(inputString);

            switch (request.RequestType) {
                case SendReceiveRequestType.GetUid:
                    request.Success = true;
                    break;
                case SendReceiveRequestType.CheckMultipleInstances:
                    request.Success = CheckMutex();
                    break;
                case SendReceiveRequestType.EnumerateComPorts:
                    // Success means the port list could be read; an empty list still counts as
                    // success.
                    request.Success = (request.ComPorts = GetComPorts()) != null;
                    break;
                default:
                    request.Success = false;
                    break;
            }
            outputString = SendReceiveHelper.Serialize(request);
        }
        #endregion

        internal List<string> GetComPorts() {
            try {
                // Errors are written to the audit log at Critical1 and signalled by a null result.
                return new List<string>(SerialPort.GetPortNames());
            } catch (Exception ex) {
                DDK.AuditMessage(AuditLevel.Critical1, string.Format(CultureInfo.InvariantCulture, Properties.ErrorMessages.ExceptionGetComPorts, ex.Message, Environment.NewLine, ex.StackTrace));
                return null;
            }
        }

        /// <summary>
        /// True when the Remove from configured variable lists Kori-xr among its values.
        /// </summary>
        internal bool ConfigurationContainsKori { get; private set; }
        internal string MainTDModule { get; private set; }

        /// <summary>
        /// Event handler for the instrument's StatusChange event.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">Event argument for the new NorratoTD driver status.</param>
        void OnInstrumentStatusChange(object sender, EventArgs e) {
            var device = MainDevice;
            // Acts only on a change of status and only once MainDevice exists; otherwise
            // m_LastInstrumentStatus is left unchanged.
            if (m_BonanzaInstrument.Status != m_LastInstrumentStatus && device != null) {
                device.AuditMessage(AuditLevel.Debug, string.Format(Properties.Resources.NorratoFrameworkStatus, m_BonanzaInstrument.Status));

                switch (m_BonanzaInstrument.Status) {
                    case DPAStatus.dpaOFF:
                        // An instrument that goes off disconnects the driver and asks the host to
                        // disconnect too.
                        ErrorDisconnect();
                        break;
                    case DPAStatus.dpaRunning:
                        m_MethodRunning = true;
                        break;
                }
                // Recorded after the switch, which is what ends Connect's wait loop.
                m_LastInstrumentStatus = m_BonanzaInstrument.Status;
            }
        }

        void OnAddReportItem(object sender, AddReportItemEventArgs e) {
            // Logged, then passed on to the driver's AddReportItem subscribers with the original
            // sender.
            DumpWithTime("LanroVio.OnAddReportItem called with '{0}', '{1}'", e.Item, e.Value);
            AddReportItem?.Invoke(sender, e);
        }
    }
}
