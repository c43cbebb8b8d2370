/*
 * Implements a detector driver that builds its device objects from an XML configuration, opens
 * either an emulated or a real communication link, and routes incoming text responses to the main
 * device. Init creates the main device and whichever signal channels, relays and inputs the
 * configuration enables, and the null fields mark which ones exist. Connect and Disconnect then
 * walk those same objects. On real hardware, data-set responses start, stop and feed a binary demo
 * recording guarded by one lock. A host XML entry point handles hardware browsing, file listings
 * and firmware download, which runs on a pool thread while a one-second timer audits progress.
 */
using System;
using System.Diagnostics;
using Mivotor.Torrerix;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Mivotor.Common;
using Mivotor.CoronaVeo.Properties;
using System.Xml;
using System.Reflection;
using System.Globalization;
using System.Threading;
using System.IO;
using System.Runtime.InteropServices;

namespace Mivotor.CoronaVeo
{
    /// <summary>
    /// Holds one main device plus optional channel, relay and input objects, and owns the demo
    /// recording, the programming timer and the communication link that Dispose releases. Init must
    /// run before Connect or Dispose, since both walk the arrays Init allocates.
    /// </summary>
    [DriverID("Mivotor.CoronaVeo")]
    public sealed class Driver : IDriver, IDriverSendReceive, IPortProvidingDriver, IDisposable
    {
        #region Declarations

        /// <summary>
        /// Default poll period in milliseconds, assigned to PollIntervalMs by the constructor.
        /// </summary>
        internal const int SlowPoll = 2000;
        /// <summary>
        /// Shorter poll period of 333 ms, about three polls per second.
        /// </summary>
        internal const int FastPoll = 333;
        private IDDK m_ddk;
        private Corona_Main m_dev;
        /// <summary>
        /// Current-signal channels indexed from zero; slot i holds channel "current_(i+1)", or null
        /// when that channel is disabled. Its length, set in Init, bounds every channel loop in
        /// this class.
        /// </summary>
        private Corona_CadChannel[] m_chl;
        /// <summary>
        /// Relay slots for cad_relay_1 and cad_relay_2; a null slot is a disabled relay and is
        /// skipped on dispose.
        /// </summary>
        private Corona_Relay[] m_rel;
        /// <summary>
        /// Input slots for cad_input_1 to cad_input_4, each null when disabled.
        /// </summary>
        private Corona_Input[] m_inp;
        /// <summary>
        /// Each optional signal channel below stays null unless its configuration key was enabled
        /// in Init; Connect and Disconnect test each for null.
        /// </summary>
        private TotalFlowChannel m_totalFlow;
        private FlowRatioChannel m_flowRatio;
        private HighVoltageChannel m_highVoltage;
        private TrapVoltageChannel m_trapVoltage;
        private EvapTubeTempChannel m_evapTubeTemp;
        private ChargerCurrentChannel m_chargerCurrent;
        private ElectromTempChannel m_electromTemp;
        private GasRegPressureChannel m_gasRegPressure;
        /// <summary>
        /// Created anew on each Connect, as the emulator or the real link depending on the
        /// configuration.
        /// </summary>
        private ICorona_Comm m_comm;
        /// <summary>
        /// Assigned only in the constructor; it stays null when the default configuration file
        /// cannot be loaded, and Cfg hands it out unchanged.
        /// </summary>
        private readonly Corona_Configuration m_configuration;
        /// <summary>
        /// Enumeration session for the hardware browse requests; a begin request replaces any open
        /// session and an end request closes it.
        /// </summary>
        private EnumMotDevices m_enumerator;
        /// <summary>
        /// Lock object that serialises use of m_demoWriter between the response handler and
        /// WriteResponseToDemoFile.
        /// </summary>
        private readonly object m_demoWriterAccess = new object();
        /// <summary>
        /// Demo recording stream; m_demoWriter wraps it, so the two are opened and closed as a
        /// pair.
        /// </summary>
        private System.IO.FileStream m_demoFile;
        private System.IO.BinaryWriter m_demoWriter;
        /// <summary>
        /// Timer created for a firmware download that runs GetProgState; Disconnect and Dispose
        /// release it.
        /// </summary>
        private System.Threading.Timer m_progTimer;
        /// <summary>
        /// Set while GetProgState runs so that an overlapping timer tick returns at once without
        /// reading.
        /// </summary>
        private bool busyProgTimer;
        /// <summary>
        /// Arguments handed to the pool thread that performs a firmware download: the file name
        /// relative to the driver folder and the numeric USB port.
        /// </summary>
        private class DownloadParams
        {
            public string fileName;
            public int usbPort;
        }

        #endregion

        #region Construction

        /// <summary>
        /// Loads the default configuration XML that sits beside this assembly and wraps its text in
        /// the configuration object. A missing or malformed file is only traced, which leaves the
        /// configuration null, so Init fails on its first Cfg call.
        /// </summary>
        public Driver()
        {
            PollIntervalMs = SlowPoll;
            XmlDocument xmlDoc = new XmlDocument();
            // The file is resolved against the assembly's directory rather than the working
            // directory, so the lookup works whatever folder the host starts in.
            string fileName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            fileName = Path.Combine(fileName, "CoronaVeoDefaultConfig.xml");
            try
            {
                xmlDoc.Load(fileName);
                m_configuration = new Corona_Configuration(xmlDoc.OuterXml);
            }
            catch (Exception xcp)
            {
                Trace.WriteLine(xcp.Message);
            }
        }

        #endregion

        #region IDriver

        /// <summary>
        /// Builds the device objects and registers each one with the DDK. The main device is always
        /// created; each channel, relay and input is created only when its configuration key is
        /// enabled, and its slot or field stays null otherwise. Names, units and scale factors come
        /// from the configuration, with the unit argument passed to SignalUnit together with the
        /// key.
        /// </summary>
        public void Init(IDDK ddk)
        {
            Trace.WriteLine("CoronaVeo_Driver::Init()");

            m_ddk = ddk;

            // These sizes fix the number of possible channels (one), relays (two) and inputs
            // (four); the loops below and IsAcqRunning, NoMoreData and SetDcrIntervalProperties
            // run up to these lengths.
            m_chl = new Corona_CadChannel[1];
            m_rel = new Corona_Relay[2];
            m_inp = new Corona_Input[4];

            m_dev = new Corona_Main(this);
            Main.Create(ddk, Cfg.DeviceName("main"));

            for (uint i = 0; i != m_chl.Length; i++)
            {
                // Keys are one-based, so index 0 maps to "current_1"; InvariantCulture keeps the
                // digits plain whatever the host locale.
                string ch = "current_" + (i + 1).ToString(CultureInfo.InvariantCulture);
                if (Cfg.IsDeviceEnabled(ch))
                {
                    m_chl[i] = new Corona_CadChannel(this);
                    m_chl[i].Create(ddk,
                      Cfg.DeviceName(ch),
                      Cfg.SignalUnit(ch, "pA"),
                      Cfg.SignalFactor(ch));
                }
            }
            // Each optional channel below follows the same pattern: check the key, construct with
            // this driver, then Create with name, unit and factor.
            if (Cfg.IsDeviceEnabled("total_flow"))
            {
                m_totalFlow = new TotalFlowChannel(this);
                m_totalFlow.Create(ddk,
                  Cfg.DeviceName("total_flow"),
                  Cfg.SignalUnit("total_flow", PhysicalUnits.GetNonLocalizedName(PhysicalUnits.Unit.Microlitersperminute)),
                  Cfg.SignalFactor("total_flow"));
            }
            if (Cfg.IsDeviceEnabled("flow_ratio"))
            {
                m_flowRatio = new FlowRatioChannel(this);
                // The unit name here is built from a raw enum value of the physical-unit type
                // rather than a named member.
                m_flowRatio.Create(ddk,
                  Cfg.DeviceName("flow_ratio"),
                  Cfg.SignalUnit("flow_ratio", PhysicalUnits.GetNonLocalizedName((PhysicalUnits.Unit)50)),
                  Cfg.SignalFactor("flow_ratio"));
            }
            if (Cfg.IsDeviceEnabled("high_voltage"))
            {
                m_highVoltage = new HighVoltageChannel(this);
                m_highVoltage.Create(ddk,
                  Cfg.DeviceName("high_voltage"),
                  Cfg.SignalUnit("high_voltage", "kV"),
                  Cfg.SignalFactor("high_voltage"));
            }
            if (Cfg.IsDeviceEnabled("trap_voltage"))
            {
                m_trapVoltage = new TrapVoltageChannel(this);
                m_trapVoltage.Create(ddk,
                  Cfg.DeviceName("trap_voltage"),
                  Cfg.SignalUnit("trap_voltage", "kV"),
                  Cfg.SignalFactor("trap_voltage"));
            }
            if (Cfg.IsDeviceEnabled("evap_tube_temp"))
            {
                m_evapTubeTemp = new EvapTubeTempChannel(this);
                m_evapTubeTemp.Create(ddk,
                  Cfg.DeviceName("evap_tube_temp"),
                  Cfg.SignalUnit("evap_tube_temp", PhysicalUnits.GetNonLocalizedName(PhysicalUnits.Unit.Celsius)),
                  Cfg.SignalFactor("evap_tube_temp"));
            }
            if (Cfg.IsDeviceEnabled("charger_current"))
            {
                m_chargerCurrent = new ChargerCurrentChannel(this);
                m_chargerCurrent.Create(ddk,
                    Cfg.DeviceName("charger_current"),
                    Cfg.SignalUnit("charger_current", PhysicalUnits.GetNonLocalizedName(PhysicalUnits.Unit.Microamperes)),
                    Cfg.SignalFactor("charger_current"));

            }
            if (Cfg.IsDeviceEnabled("electrom_temp"))
            {
                m_electromTemp = new ElectromTempChannel(this);
                m_electromTemp.Create(ddk,
                  Cfg.DeviceName("electrom_temp"),
                  Cfg.SignalUnit("electrom_temp", PhysicalUnits.GetNonLocalizedName(PhysicalUnits.Unit.Celsius)),
                  Cfg.SignalFactor("electrom_temp"));
            }
            if (Cfg.IsDeviceEnabled("gas_reg_pressure"))
            {
                m_gasRegPressure = new GasRegPressureChannel(this);
                m_gasRegPressure.Create(ddk,
                  Cfg.DeviceName("gas_reg_pressure"),
                  Cfg.SignalUnit("gas_reg_pressure", PhysicalUnits.GetNonLocalizedName(PhysicalUnits.Unit.Microlitersperminute)),
                  Cfg.SignalFactor("gas_reg_pressure"));
            }

            for (uint i = 0; i != m_rel.Length; i++)
            {
                string ch = "cad_relay_" + (i + 1).ToString(CultureInfo.InvariantCulture);
                if (Cfg.IsDeviceEnabled(ch))
                {
                    m_rel[i] = new Corona_Relay(this);
                    // Relays also get their one-based number, so slot 0 becomes relay number 1.
                    m_rel[i].Create(ddk, Cfg.DeviceName(ch), i + 1);
                }
            }
            for (uint i = 0; i != m_inp.Length; i++)
            {
                string ch = "cad_input_" + (i + 1).ToString(CultureInfo.InvariantCulture);
                if (Cfg.IsDeviceEnabled(ch))
                {
                    m_inp[i] = new Corona_Input(this);
                    m_inp[i].Create(ddk, Cfg.DeviceName(ch));
                }
            }
        }

        /// <summary>
        /// Only traces; releasing the link, timer and files is done by Disconnect and Dispose.
        /// </summary>
        public void Exit()
        {
            Trace.WriteLine("CoronaVeo_Driver::Exit()");
        }

        /// <summary>
        /// Creates the link, attaches it to this driver and connects it, then connects the main
        /// device followed by every existing channel. The link is connected first because the
        /// devices use it through Comm. Relays and inputs are not connected here.
        /// </summary>
        public void Connect()
        {
            Trace.WriteLine("CoronaVeo_Driver::Connect()");

            if (Cfg.NeedsEmulator)
            {
                // An emulator link left from an earlier connection is disposed before the new one
                // takes its place.
                if (m_comm != null)
                    m_comm.Dispose();
                m_comm = new Corona_Comm_Emul();
            }
            else
                m_comm = new Corona_Comm_Real();

            m_comm.Attach(this);
            m_comm.Connect();

            Main.Connect();
            foreach (Corona_CadChannel chl in m_chl)
            {
                if (chl != null)
                    chl.Connect();
            }
            if (m_totalFlow != null)
                m_totalFlow.Connect();
            if (m_flowRatio != null)
                m_flowRatio.Connect();
            if (m_highVoltage != null)
                m_highVoltage.Connect();
            if (m_trapVoltage != null)
                m_trapVoltage.Connect();
            if (m_evapTubeTemp != null)
                m_evapTubeTemp.Connect();
            if (m_chargerCurrent != null)
                m_chargerCurrent.Connect();
            if (m_electromTemp != null)
                m_electromTemp.Connect();
            if (m_gasRegPressure != null)
                m_gasRegPressure.Connect();
        }

        /// <summary>
        /// Tears down in the reverse order of Connect: channels first, then the main device, then
        /// the link, so the devices stop before the link is detached. A firmware-progress timer
        /// still running is disposed last.
        /// </summary>
        public void Disconnect()
        {
            Trace.WriteLine("CoronaVeo_Driver::Disconnect()");
            foreach (Corona_CadChannel chl in m_chl)
            {
                if (chl != null)
                    chl.Disconnect();
            }
            if (m_totalFlow != null)
                m_totalFlow.Disconnect();
            if (m_flowRatio != null)
                m_flowRatio.Disconnect();
            if (m_highVoltage != null)
                m_highVoltage.Disconnect();
            if (m_trapVoltage != null)
                m_trapVoltage.Disconnect();
            if (m_evapTubeTemp != null)
                m_evapTubeTemp.Disconnect();
            if (m_chargerCurrent != null)
                m_chargerCurrent.Disconnect();
            if (m_electromTemp != null)
                m_electromTemp.Disconnect();
            if (m_gasRegPressure != null)
                m_gasRegPressure.Disconnect();
            Main.Disconnect();

            // Requires a prior Connect, since m_comm is only assigned there.
            m_comm.Disconnect();
            m_comm.Detach();

            if (m_progTimer != null)
            {
                m_progTimer.Dispose();
                m_progTimer = null;
            }
        }

        /// <summary>
        /// Exposes the configuration as XML text; the setter changes the content of the existing
        /// configuration object, which itself is readonly.
        /// </summary>
        public string Configuration
        {
            get
            {
                return Cfg.XML;
            }
            set
            {
                Cfg.XML = value;
            }
        }

        internal Corona_Configuration Cfg
        {
            get
            {
                return m_configuration;
            }
        }
        #endregion
        
        #region Utilities
        /// <summary>
        /// Handles every text response from the link. On real hardware a data-set response with a
        /// nonzero rate opens a fresh demo file, a rate of zero closes it, and data, status and
        /// data-set responses are appended to it; in emulator mode none of this happens. Example: a
        /// response containing ",SET,3" closes any open recording and starts a new one, while
        /// ",SET,0" only closes it.
        /// </summary>
        internal void OnTextModeResponse(string response)
        {
            if(!Cfg.NeedsEmulator)
            {
                // The ",SET,0" exclusion keeps a stop response from reopening the file; any other
                // ",SET," value starts a new recording.
                if (response.Contains(",SET,") && !response.Contains(",SET,0"))
                {
                    // The writer is closed and cleared under the lock so WriteResponseToDemoFile
                    // never writes through a closed writer; the stream is closed afterwards.
                    lock (m_demoWriterAccess)
                    {
                        if (m_demoWriter != null)
                        {
                            m_demoWriter.Close();
                            m_demoWriter = null;
                        }
                    }
                    if (m_demoFile != null)
                    {
                        m_demoFile.Close();
                        m_demoFile = null;
                    }
                    // When the configured path comes back null or empty, no file is opened and
                    // recording stays off.
                    string fileName = Cfg.DemoFilePath(Main.DemoFileName);
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        String message;
                        // An existing file is overwritten; the audit message records this before
                        // FileMode.Create truncates it.
                        if (File.Exists(fileName))
                        {
                            message = String.Format(CultureInfo.CurrentCulture, Resources.overwriting_demo_file, fileName);
                            Main.Device.AuditMessage(AuditLevel.Info, message);
                        }
                        m_demoFile = new System.IO.FileStream(fileName, System.IO.FileMode.Create);
                        lock (m_demoWriterAccess)
                        {
                            m_demoWriter = new System.IO.BinaryWriter(m_demoFile);
                        }
                        message = String.Format(CultureInfo.CurrentCulture, Resources.writing_demo_file, fileName);
                        Main.Device.AuditMessage(AuditLevel.Info, message);
                    }
                }
                // A zero rate stops recording: writer and stream are closed and cleared.
                if (response.Contains(",SET,0"))
                {
                    lock (m_demoWriterAccess)
                    {
                        if (m_demoWriter != null)
                        {
                            m_demoWriter.Close();
                            m_demoWriter = null;
                        }
                    }
                    if (m_demoFile != null)
                    {
                        m_demoFile.Close();
                        m_demoFile = null;
                    }
                }
                // The three checks are independent, so a response matching more than one pattern
                // is written once per match.
                if (response.Contains("CAD,DATA"))
                {
                    WriteResponseToDemoFile(response);
                }
                if (response.Contains("CAD,STATUS"))
                {
                    WriteResponseToDemoFile(response);
                }
                if (response.Contains("DATA,SET"))
                {
                    WriteResponseToDemoFile(response);
                }
            }
            // Forwarding happens in both modes and after any recording, so the main device sees
            // every response.
            Main.OnTextModeResponse(response);
        }
        /// <summary>
        /// Appends one record: the local time as DateTime.ToBinary (8 bytes), the negated character
        /// count as a 4-byte int, then the string in BinaryWriter's length-prefixed UTF-8 form.
        /// Example: "CAD,DATA,1" has 10 characters, so -10 is written before it. Nothing is written
        /// while no recording is open.
        /// </summary>
        internal void WriteResponseToDemoFile(string response)
        {
            lock (m_demoWriterAccess)
            {
                if (m_demoWriter != null)
                {
                    m_demoWriter.Write(DateTime.Now.ToBinary());
                    m_demoWriter.Write(-response.Length);
                    m_demoWriter.Write(response);
                }
            }
        }

        /// <summary>
        /// Returns true as soon as any existing current channel reports acquisition running; false
        /// when all are absent or idle.
        /// </summary>
        internal bool IsAcqRunning()
        {
            for (uint ch = 0; ch < m_chl.Length; ch++)
            {
                if (this.Channel(ch) != null && this.Channel(ch).isAcqRunning())
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Signals end of data to the Device of each existing current channel; disabled slots are
        /// skipped.
        /// </summary>
        internal void NoMoreData()
        {
            for (uint ch = 0; ch < m_chl.Length; ch++)
            {
                if (this.Channel(ch) != null)
                    this.Channel(ch).Device.NoMoreData();
            }
        }

        /// <summary>
        /// Clears the main device's hour counter and previous minute and timestamp values before
        /// data starts, then applies the data rate to the channels and sends it to the instrument.
        /// </summary>
        internal void StartAcq()
        {
            Main.m_hours = 0;
            Main.m_previousMinutes = null;
            Main.m_previousTimestampMs = null;
            SetDcrIntervalProperties(true);
        }

        /// <summary>
        /// Maps the main device's DCR in hertz to an instrument rate code, an output interval of
        /// 1000 divided by the rate, and the effective rate. The value is truncated to int before
        /// matching, so 5.9 selects the 5 Hz row (code 2, 200 ms). A rate outside the table leaves
        /// all three at 0. Every existing channel gets the rate and interval; the command is sent
        /// only when sendCommand is true, so channels can be updated without touching the
        /// instrument.
        /// </summary>
        internal void SetDcrIntervalProperties(bool sendCommand)
        {
            double dcrHz = Main.DCR;
            int iDcr = 0;
            int outputIntervalMs = 0;
            int effectiveDcr = 0;
            // Example: 25 Hz gives code 5, an interval of 1000 / 25 = 40 ms, and an effective rate
            // of 25.
            switch ((int)(dcrHz))
            {
                case 2: iDcr = 1; outputIntervalMs = 500; effectiveDcr = 2; break;
                case 5: iDcr = 2; outputIntervalMs = 200; effectiveDcr = 5; break;
                case 10: iDcr = 3; outputIntervalMs = 100; effectiveDcr = 10; break;
                case 20: iDcr = 4; outputIntervalMs = 50; effectiveDcr = 20; break;
                case 25: iDcr = 5; outputIntervalMs = 40; effectiveDcr = 25; break;
                case 50: iDcr = 6; outputIntervalMs = 20; effectiveDcr = 50; break;
                case 100: iDcr = 7; outputIntervalMs = 10; effectiveDcr = 100; break;
                case 200: iDcr = 8; outputIntervalMs = 5; effectiveDcr = 200; break;
            }

            for (uint ch = 0; ch < m_chl.Length; ch++)
            {
                if (this.Channel(ch) != null)
                {
                    this.Channel(ch).SetEffectiveDCR(effectiveDcr);
                    this.Channel(ch).SetDesiredIntervalMs(outputIntervalMs);
                }
            }
            if (sendCommand)
            {
                Main.TaskSend("CAD:DATA,SET", iDcr);
            }
        }

        /// <summary>
        /// Sends rate code 0, below the 1 to 8 range that SetDcrIntervalProperties sends for table
        /// rates.
        /// </summary>
        internal void StopAcq()
        {
            Main.TaskSend("CAD:DATA,SET", 0);

        }

        /// <summary>
        /// The main device handles the message first, then the link is disconnected and detached,
        /// then the DDK disconnect is requested. Requires a link created by Connect, since m_comm
        /// is used without a null check.
        /// </summary>
        internal void AbortConnect(string message)
        {
            Main.AbortConnect(message);
            m_comm.Disconnect();
            m_comm.Detach();
            this.DDK.Disconnect();
        }
        #endregion

        #region Accessors
        internal IDDK DDK
        {
            get
            {
                return m_ddk;
            }
        }

        internal Corona_Main Main
        {
            get
            {
                return m_dev;
            }
        }

        /// <summary>
        /// Returns null for a disabled channel and throws IndexOutOfRangeException for an index at
        /// or past the array length of one.
        /// </summary>
        internal Corona_CadChannel Channel(uint index)
        {
            return m_chl[index];
        }

        /// <summary>
        /// Each of these accessors returns null when its channel is disabled in the configuration.
        /// </summary>
        internal TotalFlowChannel TotalFlow()
        {
            return m_totalFlow;
        }

        internal FlowRatioChannel FlowRatio()
        {
            return m_flowRatio;
        }

        internal HighVoltageChannel HighVoltage()
        {
            return m_highVoltage;
        }

        internal TrapVoltageChannel TrapVoltage()
        {
            return m_trapVoltage;
        }

        internal EvapTubeTempChannel EvapTubeTemp()
        {
            return m_evapTubeTemp;
        }

        internal ChargerCurrentChannel ChargerCurrent()
        {
            return m_chargerCurrent;
        }

        internal ElectromTempChannel ElectromTemp()
        {
            return m_electromTemp;
        }

        internal GasRegPressureChannel GasRegPressure()
        {
            return m_gasRegPressure;
        }

        
        /// <summary>
        /// Indices are zero-based, so Relay(0) is cad_relay_1; null when that relay is disabled.
        /// </summary>
        internal Corona_Relay Relay(uint index)
        {
            return m_rel[index];
        }

        internal ICorona_Comm Comm
        {
            get
            {
                return m_comm;
            }
        }

        /// <summary>
        /// Usable only after InitPorts has filled the array; index 0 is the gas-off input, 1
        /// autozero, 2 start and 3 divert flow.
        /// </summary>
        internal IInputPort_Provider InputPort(uint index)
        {
            return m_inputPorts[index];
        }

        internal int PollIntervalMs { get; set; }
        #endregion

        #region IDriverSendReceive
        /// <summary>
        /// Dispatches an XML request from the host by its root element and returns the XML reply.
        /// The hardware browse runs in three steps, begin, poll and end, sharing m_enumerator;
        /// other requests list virtual-mode files, list firmware files, or start a firmware
        /// download. Each branch returns right after building its reply, and an unrecognised
        /// request throws NotImplementedException. Malformed input makes LoadXml throw before any
        /// branch runs.
        /// </summary>
        void IDriverSendReceive.OnSendReceive(IDDK cmDDK, string inputString, out string outputString)
        {
            XmlDocument xmlSend = new XmlDocument();
            XmlDocument xmlRecv = new XmlDocument();
            xmlRecv.LoadXml(inputString);
            // A relative path on the document matches the root element, so the state attribute
            // selects the browse step.
            XmlNode nBrowse = xmlRecv.SelectSingleNode("BrowseForHardware[@state=\"begin\"]");
            if (nBrowse != null)
            {
                // A begin while a session is open closes the old one first, so at most one
                // enumeration is active.
                if (m_enumerator != null)
                {
                    m_enumerator.DevQueryClose();
                    m_enumerator = null;
                }
                m_enumerator = new EnumMotDevices();
                m_enumerator.DevQueryStart();
                // The begin reply is an empty HardwareList element; results come from later poll
                // requests.
                XmlNode parentNode = xmlSend.CreateNode(XmlNodeType.Element, "HardwareList", "");
                xmlSend.AppendChild(parentNode);
                outputString = xmlSend.OuterXml;
                return;
            }
            nBrowse = xmlRecv.SelectSingleNode("BrowseForHardware[@state=\"poll\"]");
            if (nBrowse != null)
            {
                string owner = "";
                string serialNumber = "";
                string address = "";
                string detectorType = "";
                XmlNode parentNode = xmlSend.CreateNode(XmlNodeType.Element, "HardwareList", "");
                XmlNode xmlNode = xmlSend.AppendChild(parentNode);
                // A poll reports at most one device: one Hardware element when the read returns 0
                // with a non-empty address, otherwise an empty list. The host keeps polling to
                // collect further devices, and a poll without a begin yields an empty list.
                if (m_enumerator != null)
                {
                    int res = m_enumerator.DevQueryRead(ref owner, ref serialNumber, ref address, ref detectorType);
                    if (res == 0 && !string.IsNullOrEmpty(address))
                    {
                        parentNode = xmlSend.CreateNode(XmlNodeType.Element, "Hardware", "");
                        XmlNode node2 = xmlNode.AppendChild(parentNode);

                        parentNode = xmlSend.CreateNode(XmlNodeType.Element, "Address", "");
                        XmlNode node = node2.AppendChild(parentNode);
                        node.InnerText = address;

                        parentNode = xmlSend.CreateNode(XmlNodeType.Element, "SerialNumber", "");
                        node = node2.AppendChild(parentNode);
                        node.InnerText = serialNumber;
                        
                        parentNode = xmlSend.CreateNode(XmlNodeType.Element, "DetectorType", "");
                        node = node2.AppendChild(parentNode);
                        node.InnerText = detectorType;
                    }
                }
                outputString = xmlSend.OuterXml;
                return;
            }
            nBrowse = xmlRecv.SelectSingleNode("BrowseForHardware[@state=\"end\"]");
            if (nBrowse != null)
            {
                if (m_enumerator != null)
                {
                    m_enumerator.DevQueryClose();
                    m_enumerator = null;
                }
                XmlNode parentNode = xmlSend.CreateNode(XmlNodeType.Element, "HardwareList", "");
                xmlSend.AppendChild(parentNode);
                outputString = xmlSend.OuterXml;
                return;
            }
            // Lists every file with the virtual-mode extension in the assembly folder, by file
            // name only; an empty folder gives an empty VirtualModeFiles element.
            nBrowse = xmlRecv.SelectSingleNode("GetVirtualModeFiles");
            if (nBrowse != null)
            {
                XmlNode parentNode = xmlSend.CreateNode(XmlNodeType.Element, "VirtualModeFiles", "");
                XmlNode virtualModeFilesNode = xmlSend.AppendChild(parentNode);

                string fileName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string[] fileNames = Directory.GetFiles(fileName, "*.coronaveo");
                foreach (string vmName in fileNames)
                {
                    parentNode = xmlSend.CreateNode(XmlNodeType.Element, "File", "");
                    XmlNode node3 = virtualModeFilesNode.AppendChild(parentNode);

                    parentNode = xmlSend.CreateNode(XmlNodeType.Element, "Name", "");
                    XmlNode node = node3.AppendChild(parentNode);
                    node.InnerText = Path.GetFileName(vmName);
                }
                outputString = xmlSend.OuterXml;
                return;
            }
            nBrowse = xmlRecv.SelectSingleNode("GetFirmwareList");
            if (nBrowse != null)
            {
                XmlNode parentNode = xmlSend.CreateNode(XmlNodeType.Element, "FirmwareList", "");
                XmlNode firmwareListNode = xmlSend.AppendChild(parentNode);

                // Attach a child node to the <FirmwareList> element parent node.
                string fws = "";
                // Main is null before Init, in which case the module version is reported as an
                // empty string.
                if (Main != null)
                {
                    fws = Main.FirmwareVersionModule;
                }
                parentNode = xmlSend.CreateNode(XmlNodeType.Element, "Module", "");
                XmlNode module = firmwareListNode.AppendChild(parentNode);

                parentNode = xmlSend.CreateNode(XmlNodeType.Element, "Version", "");
                XmlNode moduleNode = module.AppendChild(parentNode);
                moduleNode.InnerText = fws;

                // Each .run file in the assembly folder is listed with the version parsed from its
                // name by GetDownloadFileVersion.
                string fileName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string[] fileNames = Directory.GetFiles(fileName, "*.run");
                foreach (string fwName in fileNames)
                {
                    string version = GetDownloadFileVersion(fwName);
                    parentNode = xmlSend.CreateNode(XmlNodeType.Element, "Firmware", "");
                    XmlNode node3 = firmwareListNode.AppendChild(parentNode);

                    parentNode = xmlSend.CreateNode(XmlNodeType.Element, "Name", "");
                    XmlNode node = node3.AppendChild(parentNode);
                    node.InnerText = Path.GetFileName(fwName);

                    parentNode = xmlSend.CreateNode(XmlNodeType.Element, "Version", "");
                    node = node3.AppendChild(parentNode);
                    node.InnerText = version;
                }
                outputString = xmlSend.OuterXml;
                return;
            }
            // Expects Firmware/Name and Firmware/UsbID child elements; a missing one throws
            // NullReferenceException, and a non-numeric UsbID makes int.Parse throw.
            nBrowse = xmlRecv.SelectSingleNode("DownloadFirmware");
            if (nBrowse != null)
            {
                XmlNode node = nBrowse.SelectSingleNode("Firmware");
                XmlNode nodeName = node.SelectSingleNode("Name");
                XmlNode nodeUsbID = node.SelectSingleNode("UsbID");
                string strName = nodeName.InnerText;
                string strUsbID = nodeUsbID.InnerText;
                // With a live link the main device is marked as downloading and the instrument is
                // sent a fixed set of status, run, limit and remote commands; their replies are
                // not examined.
                if ((Comm != null) && Comm.Connected())
                {
                    m_dev.IsDownloading = true;
                    string result;
                    Comm.SendReceive("CAD:STATUS,ENABLE", 0, out result);
                    Comm.SendReceive("CAD:RUN", 0, out result);
                    Comm.SendReceive("SYSTEM:LIMIT,PRES,HIGH", out result);
                    Comm.SendReceive("SYSTEM:LIMIT,PRES,LOW", out result);
                    Comm.SendReceive("SYSTEM:LIMIT,FLOW_RATIO,HIGH", out result);
                    Comm.SendReceive("SYSTEM:LIMIT,FLOW_RATIO,LOW", out result);
                    Comm.SendReceive("SYSTEM:LIMIT,TOTAL_FLOW,HIGH", out result);
                    Comm.SendReceive("SYSTEM:LIMIT,TOTAL_FLOW,LOW", out result);
                    Comm.SendReceive("SYSTEM:REMOTE,NORM", 0, out result);
                }
                // The progress timer fires at once and then every second, and the download runs on
                // a pool thread, so the host gets the Success reply before the transfer finishes.
                m_progTimer = new System.Threading.Timer(GetProgState, this, 0, 1000);
                DownloadParams dp = new DownloadParams();
                dp.fileName = strName;
                dp.usbPort = int.Parse(strUsbID, CultureInfo.InvariantCulture);
                System.Threading.ThreadPool.QueueUserWorkItem(ThreadProc, dp);
                XmlNode parentNode = xmlSend.CreateNode(XmlNodeType.Element, "Success", "");
                xmlSend.AppendChild(parentNode);
                outputString = xmlSend.OuterXml;
                return;
            }

            throw new NotImplementedException("The method or operation is not implemented.");
        }

        /// <summary>
        /// Timer callback that reads one programming event message from the link and audits it.
        /// PROG,1 to PROG,3 map to step messages, PROG,4 to the last step plus a done notice,
        /// PROG,-1 to a checksum message plus an error notice, and any other text longer than one
        /// character to an unknown-step message. Nothing is read without a connected link.
        /// </summary>
        private void GetProgState(Object state)
        {
            if (busyProgTimer)
                return;
            busyProgTimer = true;
            bool bExit = false;
            bool bError = false;
            if ((Comm != null) && Comm.Connected())
            {
                string result;
                Comm.GetProgEventMessage(out result);

                // Messages of zero or one character count as no event and produce no audit entry.
                if (result.Length > 1)
                {
                    string strMessage; 
                    if (result.Contains("PROG,1"))
                        strMessage = Mivotor.CoronaVeo.Properties.Resources.download_step1;
                    else if (result.Contains("PROG,2"))
                        strMessage = Mivotor.CoronaVeo.Properties.Resources.download_step2;
                    else if (result.Contains("PROG,3"))
                        strMessage = Mivotor.CoronaVeo.Properties.Resources.download_step3;
                    else if (result.Contains("PROG,4"))
                    {
                        strMessage = Mivotor.CoronaVeo.Properties.Resources.download_step4;
                        bExit = true;
                    }
                    else if (result.Contains("PROG,-1"))
                    {
                        strMessage = Mivotor.CoronaVeo.Properties.Resources.download_checksum_error;
                        bError = true;
                    }
                    else 
                        strMessage = Mivotor.CoronaVeo.Properties.Resources.download_step_unknown;
                    // Every event, known or unknown, is audited at Info level through the prefix
                    // format before any done or error notice.
                    Main.Device.AuditMessage(AuditLevel.Info, string.Format(CultureInfo.InvariantCulture, 
                        Mivotor.CoronaVeo.Properties.Resources.download_prefix_format, strMessage));
                    if (bExit)
                    {
                        Main.Device.AuditMessage(AuditLevel.Normal, Mivotor.CoronaVeo.Properties.Resources.download_step_done);
                    }
                    if (bError)
                    {
                        Main.Device.AuditMessage(AuditLevel.Error, Mivotor.CoronaVeo.Properties.Resources.download_step_done_with_error);
                    }
                }
            }
            busyProgTimer = false;
        }

        /// <summary>
        /// Returns the text between the first "-v" and the first ".run" in the name, or an empty
        /// string when that span has three or fewer characters. Example: in "fw-v1.2.3.run", "-v"
        /// is at index 2 so the start is 4, ".run" is at 9, and the 5 characters "1.2.3" are
        /// returned.
        /// </summary>
        private static string GetDownloadFileVersion(string fileName)
        {
            string version = string.Empty;
            int i = fileName.IndexOf("-v", StringComparison.Ordinal);
            i += 2;
            int j = fileName.IndexOf(".run", StringComparison.Ordinal);
            if (i > 0 && j > 0 && (j - i) > 3)
            {
                version = fileName.Substring(i, j - i);
            }
            return version;
        }


        // This thread procedure performs the task.
        private void ThreadProc(Object stateInfo)
        {
            // Unpacks the queued parameters and runs the whole download on this pool thread.
            DownloadParams dp = (DownloadParams)stateInfo;
            PerformDownload(dp.fileName, dp.usbPort);
        }

        /// <summary>
        /// Streams a firmware file line by line to the instrument. The name is combined with the
        /// assembly folder and rejected unless its full path stays inside that folder. Before the
        /// first line a revision request is sent; each line must start with S or s, and the first
        /// that does not aborts the transfer with a closing record and a warning audit. Exceptions
        /// are traced, not rethrown.
        /// </summary>
        internal void PerformDownload(string filename, int usbPort)
        {
            string fileName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            filename = Path.Combine(fileName, filename);

            try
            {
                // The trailing separator keeps a sibling folder whose name starts with the same
                // text, such as a folder "drv2" beside "drv", from passing the prefix test.
                string basePath = Path.GetFullPath(fileName);
                if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
                    basePath += Path.DirectorySeparatorChar;
                string fullPath = Path.GetFullPath(filename);
                // Names containing ".." or an absolute path that resolves outside the folder are
                // traced and skipped; the comparison ignores case.
                if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                {
                    Trace.WriteLine("Firmware file is not located in the driver folder: " + filename);
                    return;
                }
                filename = fullPath;

                StreamReader reader = null;
                bool bFirstLine = false;
                string msgError = String.Empty;
                bool bAbortDownload = false;
                MotDevicesComm motComm = null;
                if (filename.Length > 0)
                {
                    // When the driver's own link is down, a separate connection opened as "USB-"
                    // plus the port number carries the transfer; it is closed at the end or on an
                    // exception.
                    if ((Comm == null) || !Comm.Connected())
                    {
                        motComm = new MotDevicesComm();
                        motComm.Open(string.Format(CultureInfo.InvariantCulture, "USB-{0}", usbPort)); // usbID
                    }
                    try
                    {
                        long cntLines = 0;
                        FileInfo fi = new FileInfo(filename);
                        if ((reader = fi.OpenText()) != null)
                        {
                            string line;
                            while (((line = reader.ReadLine()) != null) && !bAbortDownload)
                            {
                                // This branch runs once, for the first line: it checks the record
                                // marker and sends the revision request that comes before the
                                // records.
                                if (!bFirstLine)
                                {
                                    // An empty line makes line[0] throw IndexOutOfRangeException,
                                    // which the catch below traces.
                                    if ((line[0] != 'S') && (line[0] != 's'))
                                    { // S..., first send download firmware packet else update firmware packet
                                        msgError = Mivotor.CoronaVeo.Properties.Resources.download_abort_dl_packet_not_initialized;
                                        bAbortDownload = true;
                                        break;
                                    }
                                    if ((Comm != null) && Comm.Connected())
                                    {
                                        Comm.SendProgNoWaitForResponse("PROG_REV;\n");
                                    }
                                    else
                                    {
                                        motComm.SendProgNoWaitForResponse("PROG_REV;\n");
                                    }
                                    bFirstLine = true;
                                }
                                // Every line, the first included, must start with S or s; the
                                // first one that does not sets the abort message and leaves the
                                // loop.
                                if ((line[0] != 'S') && (line[0] != 's'))
                                { // S..., first send download firmware packet else update firmware packet
                                    msgError = Mivotor.CoronaVeo.Properties.Resources.download_abort_ul_packet_not_initialized;
                                    bAbortDownload = true;
                                    break;
                                }
                                if ((Comm != null) && Comm.Connected())
                                {
                                    Comm.SendProgNoWaitForResponse(line + "\n");
                                } 
                                else
                                {
                                    motComm.SendProgNoWaitForResponse(line + "\n");
                                }
                                cntLines++;
                                // Pacing: after every 100th line the thread sleeps 20 ms, so a
                                // 1,000-line file adds about 200 ms.
                                if ((cntLines % 100) == 0)
                                    System.Threading.Thread.Sleep(20);
                            }
                            reader.Close();
                            reader = null;
                            // On abort a fixed terminating record is sent, the warning is audited,
                            // and the thread waits 500 ms before any separate connection is
                            // closed.
                            if (bAbortDownload)
                            {
                                line = "SX1020303404\n";
                                if ((Comm != null) && Comm.Connected())
                                {
                                    Comm.SendProgNoWaitForResponse(line);
                               }
                                else
                                {
                                    motComm.SendProgNoWaitForResponse(line);
                                }
                                Main.Device.AuditMessage(AuditLevel.Warning, msgError);
                                System.Threading.Thread.Sleep(500);
                            }
                            if (motComm != null)
                            {
                                motComm.Close();
                            }
                            motComm = null;
                        }
                    }
                    catch (Exception xcp)
                    {
                        Trace.WriteLine(xcp.Message);
                        // A failure during the transfer closes the reader and any separate
                        // connection before the method returns.
                        if (reader != null)
                        {
                            reader.Close();
                        }
                        if (motComm != null)
                        {
                            motComm.Close();
                        }
                    }
                }
            }
            catch (System.Runtime.InteropServices.SEHException xcp)
            {
                // Native errors surface as SEHException and are traced the same way as any other
                // exception.
                Trace.WriteLine(xcp.Message);
            }
            catch (Exception xcp)
            {
                Trace.WriteLine(xcp.Message);
            }
        }

        #endregion

        #region IPortProvidingDriver

        /// <summary>
        /// Creates the four input ports with the DDK in the order InputPort indexes them; a null
        /// DDK returns without creating any.
        /// </summary>
        public void InitPorts(IDDK ddk)
        {
            if (ddk == null)
                return;
            m_inputPorts = new IInputPort_Provider[4];
            m_inputPorts[0] = ddk.CreateInputPort(this, "InputGasOff");
            m_inputPorts[1] = ddk.CreateInputPort(this, "InputAutozero");
            m_inputPorts[2] = ddk.CreateInputPort(this, "InputStart");
            m_inputPorts[3] = ddk.CreateInputPort(this, "InputDivertFlow");
        }
        private IInputPort_Provider[] m_inputPorts;

        #endregion

        #region IDisposable

        /// <summary>
        /// When disposing is true, releases the demo stream and writer, the progress timer, the
        /// link and every existing relay, clearing each field; with false it does nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_demoFile != null)
                {
                    m_demoFile.Dispose();
                    m_demoFile = null;
                }

                if (m_demoWriter != null)
                {
                    m_demoWriter.Dispose();
                    m_demoWriter = null;
                }

                if (m_progTimer != null)
                {
                    m_progTimer.Dispose();
                    m_progTimer = null;
                }

                if (m_comm != null)
                {
                    m_comm.Dispose();
                    m_comm = null;
                }


                // m_rel is allocated in Init, so this loop expects Init to have run.
                for (uint nRel = 0; nRel != m_rel.Length; nRel++)
                {
                    if (m_rel[nRel] != null)
                    {
                        m_rel[nRel].Dispose();
                        m_rel[nRel] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Runs the disposing path, then tells the runtime that no finalization is needed for this
        /// object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
