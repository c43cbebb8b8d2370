using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using CmHelpers;
using Mivotor.DAD3000.Properties;
using Mivotor.Torrerix.CmUsbTcpCommImp;


namespace Mivotor.DAD3000
{
    [DriverID("Mivotor.DAD3000")]
    public sealed partial class Driver : IDriver, IDriverSendReceive
    {
        #region Constructors
        /// <summary>
        /// Hooks the process-wide unhandled-exception logger and loads the default configuration
        /// from the folder that holds this assembly. A missing or malformed file is only traced, so
        /// m_configuration stays null and the Cfg accesses in Init and Connect rely on the load
        /// having worked. Every constructed Driver adds one more subscription to the same static
        /// handler.
        /// </summary>
        public Driver()
        {
            /********************/
            /** Debug Tracing **/
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            /************************/
            /** load configuration **/
            XmlDocument configDoc = new XmlDocument();

            string driverFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string cfgFile = Path.Combine(driverFolder, "DAD3000DefaultConfig.xml");
            try
            {
                // XmlDocument.Load throws on a missing file or bad XML. Otherwise the
                // configuration wrapper is built from the whole document, re-serialized through
                // OuterXml.
                configDoc.Load(cfgFile);
                m_configuration = new DAD3000_Configuration(configDoc.OuterXml);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }
        #endregion

        #region event: CurrentDomain_UnhandledException
        /// <summary>
        /// Writes an unhandled exception to the Application event log under the host's event
        /// source, creating that source first if it is missing. Event-log failures, such as lacking
        /// the rights to create a source, are swallowed, so logging never raises a second exception
        /// from inside the handler. When the exception object is not an Exception, the event args
        /// themselves are formatted into the entry, and both branches end in a failed assertion.
        /// </summary>
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception e2 = null;
            if (e != null)
            {
                if (e.ExceptionObject is Exception)
                    e2 = e.ExceptionObject as Exception;
            }

            if (e2 != null)
            {
                try
                {
                    // Creating the source registers it, so on later calls SourceExists is true and
                    // only WriteEntry runs.
                    if (!EventLog.SourceExists("CmDDKHost"))
                        EventLog.CreateEventSource("CmDDKHost", "Application");

                    EventLog.WriteEntry("CmDDKHost", e2.Message + "(global exception handler)" + e2.StackTrace, EventLogEntryType.Error);
                }
                catch
                { }


                Trace.Assert(false);	// let the debugger stop here given one is attached
            }
            else
            {
                try
                {
                    if (!EventLog.SourceExists("CmDDKHost"))
                        EventLog.CreateEventSource("CmDDKHost", "Application");

                    EventLog.WriteEntry("CmDDKHost", e + "(unknow type)", EventLogEntryType.Error);
                }
                catch
                { }


                Trace.Assert(false);	// let the debugger stop here given one is attached
            }
        }
        #endregion

        #region IDriver Members
        /// <summary>
        /// Builds channel objects for the devices that the configuration enables. Disabled ones
        /// leave null slots, and every later loop checks for null before use. Array slots are fixed
        /// positions: ParseTMP and ParseDBG write payload value i to slot i, so a channel's slot
        /// must match its position in the frame. Main and the diagnostics device are always
        /// created, and the diagnostics name is the main name plus a suffix.
        /// </summary>
        public void Init(IDDK ddk)
        {
            Trace.WriteLine("DAD3000_Driver::Init()");

            // Used only to look up the display name of the centigrade unit, which serves as the
            // default signal unit for the two debug temperature channels below.
            UnitConversion unitConversion = new UnitConversion();

            m_ddk = ddk;

            /* order (and index) is important! */
            m_tempChl = new DAD3000_TempChannel[5];
            m_debugChl = new DAD3000_DebugChannel[10];
            m_uvChl = new DAD3000_UvChannel[8];

            m_dev = new DAD3000_Main(this);
            Main.Create(ddk, Cfg.DeviceName("main"));
            m_diag = new DAD3000_Diagnostics(this);
            m_diag.Create(ddk, Cfg.DeviceName("main") + "_Diagnostics");
            m_diag.Device.ExcludeFromSymbolTable = this.Is670OrLess;

            // Each optional device is looked up by a fixed configuration key, and the same key
            // then supplies its name, unit and scaling factor.
            string deviceId = "3dfield";
            if (Cfg.IsDeviceEnabled(deviceId))
            {
                m_3dfield = new DAD3000_3dChannel(this);
                m_3dfield.Create(ddk, Cfg.DeviceName(deviceId));
            }

            // UV channels use the keys uv_vis_1 to uv_vis_8 and receive their 1-based number, so
            // slot 0 holds channel 1 and slot 7 holds channel 8.
            for (uint ndx = 0; ndx != m_uvChl.Length; ++ndx)
            {
                deviceId = "uv_vis_" + (ndx + 1).ToString();
                if (Cfg.IsDeviceEnabled(deviceId))
                {
                    m_uvChl[ndx] = new DAD3000_UvChannel(this);
                    m_uvChl[ndx].Create(ddk,
                        Cfg.DeviceName(deviceId),
                        Cfg.SignalUnit(deviceId, "mAU"),
                        Cfg.SignalFactor(deviceId),
                        ndx + 1
                    );
                }
            }

            // The factor handed to Create is the configured factor divided by a fixed per-signal
            // divisor: 100 here, 10 for target_temp and 1 for the fan signals. A configured factor
            // of 1 therefore becomes 0.01 here and 0.1 for target_temp.
            deviceId = "lamphouse_temp";
            if (Cfg.IsDeviceEnabled(deviceId))
            {
                m_debugChl[0] = new DAD3000_DebugChannel(this);
                m_debugChl[0].Create(ddk,
                    Cfg.DeviceName(deviceId),
                    Cfg.SignalUnit(deviceId, unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.kCentigrade)),
                    Resources.hidTemperature,
                    Cfg.SignalFactor(deviceId) / 100,
                    1,
                    "Temperature",
                    AuditLevel.kDebug);
            }

            deviceId = "target_temp";
            if (Cfg.IsDeviceEnabled(deviceId))
            {
                m_debugChl[1] = new DAD3000_DebugChannel(this);
                m_debugChl[1].Create(ddk,
                    Cfg.DeviceName(deviceId),
                    Cfg.SignalUnit(deviceId, unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.kCentigrade)),
                    Resources.hidTemperature,
                    Cfg.SignalFactor(deviceId) / 10,
                    1,
                    "Temperature",
                    AuditLevel.kDebug);
            }

            deviceId = "system_fan_pwm";
            if (Cfg.IsDeviceEnabled(deviceId))
            {
                m_debugChl[2] = new DAD3000_DebugChannel(this);
                m_debugChl[2].Create(ddk,
                    Cfg.DeviceName(deviceId),
                    Cfg.SignalUnit(deviceId, ""),
                    Resources.hidDebug,
                    Cfg.SignalFactor(deviceId) / 1,
                    4,
                    "PWM",
                    AuditLevel.kDebug);
            }

            deviceId = "system_fan_rotations";
            if (Cfg.IsDeviceEnabled(deviceId))
            {
                m_debugChl[3] = new DAD3000_DebugChannel(this);
                m_debugChl[3].Create(ddk,
                    Cfg.DeviceName(deviceId),
                    Cfg.SignalUnit(deviceId, ""),
                    Resources.hidDebug,
                    Cfg.SignalFactor(deviceId) / 1,
                    4,
                    "rpm",
                    AuditLevel.kDebug);
            }

            deviceId = "lamphouse_fan_pwm";
            if (Cfg.IsDeviceEnabled(deviceId))
            {
                m_debugChl[4] = new DAD3000_DebugChannel(this);
                m_debugChl[4].Create(ddk,
                    Cfg.DeviceName(deviceId),
                    Cfg.SignalUnit(deviceId, ""),
                    Resources.hidDebug,
                    Cfg.SignalFactor(deviceId) / 1,
                    4,
                    "PWM",
                    AuditLevel.kDebug);
            }

            deviceId = "lamphouse_fan_rotations";
            if (Cfg.IsDeviceEnabled(deviceId))
            {
                m_debugChl[5] = new DAD3000_DebugChannel(this);
                m_debugChl[5].Create(ddk,
                    Cfg.DeviceName(deviceId),
                    Cfg.SignalUnit(deviceId, ""),
                    Resources.hidDebug,
                    Cfg.SignalFactor(deviceId) / 1,
                    4,
                    "rpm",
                    AuditLevel.kDebug);
            }

            // Slots 6 to 9 are generic debug signals keyed debug_6 to debug_9, and they get
            // channel number slot+1, that is 7 to 10. The named signals in slots 0 to 5 pass 1 for
            // the two temperatures and 4 for the four fan signals.
            for (uint ndx = 6; ndx != m_debugChl.Length; ++ndx)
            {
                deviceId = "debug_" + ndx.ToString();
                if (Cfg.IsDeviceEnabled(deviceId))
                {
                    m_debugChl[ndx] = new DAD3000_DebugChannel(this);
                    m_debugChl[ndx].Create(ddk,
                        Cfg.DeviceName(deviceId),
                        Cfg.SignalUnit(deviceId, "?"),
                        Resources.hidDebug,
                        Cfg.SignalFactor(deviceId),
                        ndx + 1,
                        "?",
                        AuditLevel.kDebug);
                }
            }

            /* Temperature of Lamphouse */
            deviceId = "temp_lamphouse";
            // Five temperature slots are filled in frame order: lamphouse, ambient, ADC, supply,
            // system. Only the lamphouse temperature uses factor/100 and audit level kAudit; the
            // other four use factor/10 and kDebug.
            if (Cfg.IsDeviceEnabled(deviceId))
            {
                m_tempChl[0] = new DAD3000_TempChannel(this);
                m_tempChl[0].Create(ddk,
                    Cfg.DeviceName(deviceId),
                    Cfg.SignalUnit(deviceId, ""),
                    Resources.hidDebug,
                    Cfg.SignalFactor(deviceId) / 100,
                    4,
                    "Temperatur",
                    AuditLevel.kAudit);
            }

            deviceId = "temp_ambient";
            if (Cfg.IsDeviceEnabled(deviceId))
            {
                m_tempChl[1] = new DAD3000_TempChannel(this);
                m_tempChl[1].Create(ddk,
                    Cfg.DeviceName(deviceId),
                    Cfg.SignalUnit(deviceId, ""),
                    Resources.hidDebug,
                    Cfg.SignalFactor(deviceId) / 10,
                    4,
                    "Temperatur",
                    AuditLevel.kDebug);
            }

            deviceId = "temp_adc";
            if (Cfg.IsDeviceEnabled(deviceId))
            {
                m_tempChl[2] = new DAD3000_TempChannel(this);
                m_tempChl[2].Create(ddk,
                    Cfg.DeviceName(deviceId),
                    Cfg.SignalUnit(deviceId, ""),
                    Resources.hidDebug,
                    Cfg.SignalFactor(deviceId) / 10,
                    4,
                    "Temperatur",
                    AuditLevel.kDebug);
            }

            deviceId = "temp_supply";
            if (Cfg.IsDeviceEnabled(deviceId))
            {
                m_tempChl[3] = new DAD3000_TempChannel(this);
                m_tempChl[3].Create(ddk,
                    Cfg.DeviceName(deviceId),
                    Cfg.SignalUnit(deviceId, ""),
                    Resources.hidDebug,
                    Cfg.SignalFactor(deviceId) / 10,
                    4,
                    "Temperatur",
                    AuditLevel.kDebug);
            }

            deviceId = "temp_system";
            if (Cfg.IsDeviceEnabled(deviceId))
            {
                m_tempChl[4] = new DAD3000_TempChannel(this);
                m_tempChl[4].Create(ddk,
                    Cfg.DeviceName(deviceId),
                    Cfg.SignalUnit(deviceId, ""),
                    Resources.hidDebug,
                    Cfg.SignalFactor(deviceId) / 10,
                    4,
                    "Temperatur",
                    AuditLevel.kDebug);
            }

            // The sensor expansion board object exists only when it is configured. While m_seb is
            // null, binary SEB frames are ignored and SEB text responses at most raise a warning.
            if (Cfg.IsSensorExpansionBoardConfigured())
            {
                m_seb = new SEBDevice(this, ddk);
            }
        }

        public void Exit()
        {
            Trace.WriteLine("DAD3000_Driver::Exit()");
        }

        /// <summary>
        /// Chooses the emulated or the real link from the configuration and attaches it to this
        /// driver. It then connects the main device, 3D field, UV, debug and temperature channels
        /// and the SEB in that order, and opens the link last. A fresh m_runningChannels list is
        /// created on each connect, so channels recorded as running in an earlier session are
        /// forgotten.
        /// </summary>
        public void Connect()
        {
            Trace.WriteLine("DAD3000_Driver::Connect()");

            if (Cfg.NeedsEmulator)
                m_comm = new DAD3000_Comm_Emul();
            else
                m_comm = new DAD3000_Comm_Real();

            m_comm.Attach(this);

            /* reset list of running channels to be empty */
            m_runningChannels = new ArrayList();

            Main.Connect();
            if (m_3dfield != null)
                m_3dfield.Connect();

            foreach (DAD3000_UvChannel driverChannel in m_uvChl)
                if (driverChannel != null)
                    driverChannel.Connect();

            foreach (DAD3000_DebugChannel driverChannel in m_debugChl)
                if (driverChannel != null)
                    driverChannel.Connect();


            foreach (DAD3000_TempChannel driverChannel in m_tempChl)
                if (driverChannel != null)
                    driverChannel.Connect();

            if (m_seb != null)
            {
                m_seb.Connect();
            }

            m_comm.Connect();   // Open Communication Channel
        }

        /// <summary>
        /// Tears down in roughly the reverse order: the temperature, debug and UV channels, the 3D
        /// field and the SEB first, then the main device, and finally the link is disconnected and
        /// detached. m_comm is only assigned in Connect, so Disconnect needs a prior Connect.
        /// </summary>
        public void Disconnect()
        {
            Trace.WriteLine("DAD3000_Driver::Disconnect()");

            /* Disconnect all channels first */
            foreach (DAD3000_TempChannel driverChannel in m_tempChl)
                if (driverChannel != null)
                    driverChannel.Disconnect();


            foreach (DAD3000_DebugChannel driverChannel in m_debugChl)
                if (driverChannel != null)
                    driverChannel.Disconnect();

            foreach (DAD3000_UvChannel driverChannel in m_uvChl)
                if (driverChannel != null)
                    driverChannel.Disconnect();

            if (m_3dfield != null)
                m_3dfield.Disconnect();

            if (m_seb != null)
            {
                m_seb.Disconnect();
            }

            /* and after all channels disconnect finally the main device */
            Main.Disconnect(true);

            m_comm.Disconnect();
            m_comm.Detach();
        }
        #endregion

        #region IDriverSendReceive Members
        /// <summary>
        /// Answers XML requests from the host by checking the root element in a fixed order.
        /// BrowseForHardware with state begin, poll or end drives a device search; GetFirmwareList
        /// and GetVirtualModeFiles list files beside the assembly; DownloadFirmware starts a
        /// download. Only the first match is answered, and anything else throws
        /// NotSupportedException. LoadXml throws on malformed input before any branch runs.
        /// </summary>
        void IDriverSendReceive.OnSendReceive(IDDK cmDDK, string inputString, out string outputString)
        {
            XmlDocument outputXML = new XmlDocument();
            XmlDocument inputXML = new XmlDocument();

            inputXML.LoadXml(inputString);

            // Hardware Search begin
            XmlNode beginNode = inputXML.SelectSingleNode("BrowseForHardware[@state=\"begin\"]");
            // Any search still open is closed first, so only one enumerator is live. The reply to
            // begin is always an empty HardwareList, and results arrive only through later polls.
            if (beginNode != null)
            {
                if (m_enumerator != null)
                {
                    m_enumerator.DevQueryClose();
                    m_enumerator = null;
                }

                // The enumerator is restricted to one product identifier before the query is
                // started.
                m_enumerator = new MEnumUsbUdpDevices();
                MUsbTcpDeviceId deviceId = new MUsbTcpDeviceId();
                deviceId.SetProduct("DAD-3000");
                m_enumerator.Attach(deviceId);
                m_enumerator.DevQueryStart();

                XmlNode listNode = outputXML.CreateNode(XmlNodeType.Element, "HardwareList", "");
                outputXML.AppendChild(listNode);
                outputString = outputXML.OuterXml;
                return;
            }

            // Hardware Search poll
            beginNode = inputXML.SelectSingleNode("BrowseForHardware[@state=\"poll\"]");
            // Each poll reads at most one device from the enumerator and answers with a
            // HardwareList holding zero or one Hardware entry, so collecting several devices takes
            // several polls. A non-zero read result, an empty bus address, or a poll before begin
            // or after end all yield an empty list.
            if (beginNode != null)
            {
                string addr = "";
                string serial = "";
                string ether = "";
                string busAddr = "";
                string servername = "";
                XmlNode listNode = outputXML.CreateNode(XmlNodeType.Element, "HardwareList", "");
                XmlNode listAccess = outputXML.AppendChild(listNode);

                if (m_enumerator != null)
                {
                    // The strings are filled by reference. The Address element of the reply
                    // carries busAddr, and serial, servername and ether fill the other three
                    // elements.
                    int res = m_enumerator.DevQueryRead(ref addr, ref serial, ref ether, ref busAddr, ref servername);
                    if (res == 0 && !string.IsNullOrEmpty(busAddr))
                    {
                        listNode = outputXML.CreateNode(XmlNodeType.Element, "Hardware", "");
                        XmlNode hardwareAccess = listAccess.AppendChild(listNode);

                        listNode = outputXML.CreateNode(XmlNodeType.Element, "Address", "");
                        XmlNode tempAccess = hardwareAccess.AppendChild(listNode);
                        tempAccess.InnerText = busAddr;
                        listNode = outputXML.CreateNode(XmlNodeType.Element, "SerialNumber", "");
                        tempAccess = hardwareAccess.AppendChild(listNode);
                        tempAccess.InnerText = serial;
                        listNode = outputXML.CreateNode(XmlNodeType.Element, "ServerName", "");
                        tempAccess = hardwareAccess.AppendChild(listNode);
                        tempAccess.InnerText = servername;
                        listNode = outputXML.CreateNode(XmlNodeType.Element, "Ethernet", "");
                        tempAccess = hardwareAccess.AppendChild(listNode);
                        tempAccess.InnerText = ether;
                    }
                }
                outputString = outputXML.OuterXml;
                return;
            }

            // Hardware Search end
            beginNode = inputXML.SelectSingleNode("BrowseForHardware[@state=\"end\"]");
            // Closes and drops the enumerator if one is open, so a later poll returns an empty
            // list until the next begin.
            if (beginNode != null)
            {
                if (m_enumerator != null)
                {
                    m_enumerator.DevQueryClose();
                    m_enumerator = null;
                }

                XmlNode listNode = outputXML.CreateNode(XmlNodeType.Element, "HardwareList", "");
                outputXML.AppendChild(listNode);
                outputString = outputXML.OuterXml;
                return;
            }

            // Get active Firmware
            XmlNode getFirmwareListNode = inputXML.SelectSingleNode("GetFirmwareList");
            // Builds one Module entry with the running main-module version, which is empty when
            // Main is null, then one Firmware entry per .hex file in the assembly folder. A file's
            // version is read through the link, so before Connect, while Comm is null, every file
            // version is reported empty.
            if (getFirmwareListNode != null)
            {
                XmlNode listNode = outputXML.CreateNode(XmlNodeType.Element, "FirmwareList", "");
                XmlNode listAccess = outputXML.AppendChild(listNode);

                string mainModuleVersion = "";
                if (Main != null)
                {
                    mainModuleVersion = Main.FirmwareVersionModule;
                }

                listNode = outputXML.CreateNode(XmlNodeType.Element, "Module", "");
                XmlNode moduleAccess = listAccess.AppendChild(listNode);
                listNode = outputXML.CreateNode(XmlNodeType.Element, "Version", "");
                XmlNode versionAccess = moduleAccess.AppendChild(listNode);
                versionAccess.InnerText = mainModuleVersion;

                string directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string[] filePaths = Directory.GetFiles(directory, "*.hex");

                foreach (string filePath in filePaths)
                {
                    // Only one leading zero and one trailing .00 are removed. For example,
                    // 01.23.00 becomes 1.23 and 00.40 becomes 0.40.
                    string hexFileVersion = "";
                    if (Comm != null)
                    {
                        hexFileVersion = Comm.FirmwareVersionHexFile(filePath);
                    }

                    // remove leading "0"
                    if (hexFileVersion.StartsWith("0"))
                    {
                        hexFileVersion = hexFileVersion.Remove(0, 1);
                    }

                    // remove current ".00" suffix
                    if (hexFileVersion.EndsWith(".00"))
                    {
                        hexFileVersion = hexFileVersion.Remove(hexFileVersion.Length - 3, 3);
                    }

                    listNode = outputXML.CreateNode(XmlNodeType.Element, "Firmware", "");
                    moduleAccess = listAccess.AppendChild(listNode);
                    listNode = outputXML.CreateNode(XmlNodeType.Element, "Name", "");
                    versionAccess = moduleAccess.AppendChild(listNode);
                    versionAccess.InnerText = Path.GetFileName(filePath);
                    listNode = outputXML.CreateNode(XmlNodeType.Element, "Version", "");
                    versionAccess = moduleAccess.AppendChild(listNode);
                    versionAccess.InnerText = hexFileVersion;
                }

                outputString = outputXML.OuterXml;
                return;
            }

            // Download Firmware
            XmlNode downloadFirmwareNode = inputXML.SelectSingleNode("DownloadFirmware");
            // Expects a DownloadFirmware/Firmware/Name path. If a child is missing,
            // SelectSingleNode returns null and the next member access throws
            // NullReferenceException. The download runs on a thread-pool thread and Success comes
            // back at once, so the reply only confirms that the download was queued, not that it
            // finished.
            if (downloadFirmwareNode != null)
            {
                XmlNode firmwareNode = downloadFirmwareNode.SelectSingleNode("Firmware");
                XmlNode nameNode = firmwareNode.SelectSingleNode("Name");
                string name = nameNode.InnerText;

                ThreadPool.QueueUserWorkItem(DownloadFirmwareThread, name);

                XmlNode listNode = outputXML.CreateNode(XmlNodeType.Element, "Success", "");
                outputXML.AppendChild(listNode);
                outputString = outputXML.OuterXml;
                return;
            }

            // Get Vitual Mode Files
            XmlNode getVirtualModeFilesNode = inputXML.SelectSingleNode("GetVirtualModeFiles");
            // Lists the bare file names of the files with the virtual-mode extension in the
            // assembly folder, one File/Name entry each; an empty folder gives an empty
            // VirtualModeFiles element.
            if (getVirtualModeFilesNode != null)
            {
                XmlNode listNode = outputXML.CreateNode(XmlNodeType.Element, "VirtualModeFiles", "");
                XmlNode listAccess = outputXML.AppendChild(listNode);

                string directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string[] filePaths = Directory.GetFiles(directory, "*.dad3000");

                foreach (string filePath in filePaths)
                {
                    listNode = outputXML.CreateNode(XmlNodeType.Element, "File", "");
                    XmlNode fileAccess = listAccess.AppendChild(listNode);
                    listNode = outputXML.CreateNode(XmlNodeType.Element, "Name", "");
                    XmlNode nameAccess = fileAccess.AppendChild(listNode);
                    nameAccess.InnerText = Path.GetFileName(filePath);
                }

                outputString = outputXML.OuterXml;
                return;
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        #endregion

        #region Device driver configuration
        /// <summary>
        /// Null when the constructor could not load the default configuration.
        /// </summary>
        internal DAD3000_Configuration Cfg
        {
            get { return m_configuration; }
        }

        /// <summary>
        /// Host-facing configuration text; setting it replaces the XML that the Cfg wrapper holds,
        /// which Init and Connect read afterwards.
        /// </summary>
        public string Configuration
        {
            get { return Cfg.XML; }
            set { Cfg.XML = value; }
        }
        #endregion

        /************************/
        /** Textmode Message Processing **/
        #region OnTextModeResponse
        internal void OnBinaryModeResponse(
            string response,
            int timestampOffsetMs
            )
        {
            #region Precondition
            // Decodes one binary frame: '@', a three-letter type at positions 1-3, the frame time
            // as 8 hex digits at 4-11, a data length as 4 hex digits at 12-15, and the base64
            // payload from position 16 on. For example, '@TMP0000012C0014' followed by a payload
            // gives type TMP, time 0x12C = 300 ms and length 0x14 = 20. An empty response or a
            // missing '@' throws FormatException before anything is recorded.
            if (string.IsNullOrEmpty(response))
                throw new FormatException(Resources.fe_newValue_null);

            if (!response.StartsWith("@"))
                throw new FormatException(Resources.fe_binaryData_noAtSign);

            #endregion

            // While a demo recording is open, each binary response is appended raw, after a
            // binary-encoded local timestamp, in the same record layout that
            // WriteResponseToDemoFile uses for text responses.
            if (m_demoWriter != null)
            {
                /* can only store responses received through serial interface */
                m_demoWriter.Write(DateTime.Now.ToBinary());
                m_demoWriter.Write(response);
            }

            /********************************/
            /** Parse Binary responses here **/
            string frameType = response.Substring(1, 3);
            // Unknown types are rejected before the header numbers are parsed, so a frame of
            // unknown type never reaches a parser.
            if (frameType != "STD"
                && frameType != "3DD"
                && frameType != "3Dc"
                && frameType != "BIN"
                && frameType != "3DZ"
                && frameType != "CUA"
                && frameType != "CHO"
                && frameType != "CUB"
                && frameType != "DBG"
                && frameType != "TMP"
                && frameType != "SEB"
                )
                throw new FormatException(Resources.fe_binaryData_unknown_frame_type + frameType);

            // Substring throws ArgumentOutOfRangeException on a frame shorter than 16 characters,
            // and Parse with HexNumber throws FormatException on non-hex digits.
            Int32 frameTimeMilliSeconds = Int32.Parse(response.Substring(4, 8), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            Int32 dataLength = Int32.Parse(response.Substring(12, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            byte[] numbers = null;
            try
            {
                // A bad base64 payload is recorded as a debug audit message together with the
                // whole response, then rethrown to the caller.
                numbers = Convert.FromBase64String(response.Substring(16));
            }
            catch (SystemException ex)
            {
                Main.Device.AuditMessage(AuditLevel.kDebug, ex.Message + "-" + response);
                throw;
            }
            /** parse STD frame */
            if (frameType == "STD")
            {
                // The type names are distinct, so exactly one of these branches runs for any
                // accepted frame.
                ParseSTD(frameTimeMilliSeconds, numbers, timestampOffsetMs);
            }//if STD

            /** parse 3Dd frame */
            if (frameType == "3DD")
            {
                Parse3DD(frameTimeMilliSeconds, numbers, timestampOffsetMs, false);
            }//if 3DD

            /** parse 3Dc frame */
            if (frameType == "3Dc")
            {
                Parse3Dc(frameTimeMilliSeconds, numbers, timestampOffsetMs, false);
            }//if 3Dc

            /** parse 3DZ frame */
            if (frameType == "3DZ")
            {
                // In emulator mode, the spline tables are rebuilt from the current calibration
                // before each autozero frame, so an emulated autozero picks up coefficients set
                // since the run started. The frame is then parsed like a 3DD frame with the
                // autozero flag set.
                if (Cfg.NeedsEmulator)
                {
                    /* create LUT and weights for smoothing spline */
                    SetupSmoothingSplineFromCalibration();
                }

                Parse3DD(frameTimeMilliSeconds, numbers, timestampOffsetMs, true);
            }//if 3DZ

            /** parse BIN frame */
            if (frameType == "BIN")
            {
                ParseBIN(frameTimeMilliSeconds, numbers, timestampOffsetMs);
            }//if BIN

            /** CUA */
            if (frameType == "CUA")
            {
                ParseCUA(frameTimeMilliSeconds, numbers);
            }//if CUA

            /** CHO */
            if (frameType == "CHO")
            {
                ParseCHO(frameTimeMilliSeconds, numbers);
            }//if CHO

            /** CUB */
            if (frameType == "CUB")
            {
                ParseCUB(frameTimeMilliSeconds, numbers);
            }//if CUB

            /** DBG */
            if (frameType == "DBG")
            {
                ParseDBG(frameTimeMilliSeconds, numbers, timestampOffsetMs);
            }//if DBG

            /** TMP */
            if (frameType == "TMP")
            {
                ParseTMP(frameTimeMilliSeconds, numbers, timestampOffsetMs);
            }//if TMP

            // SEB frames are ignored when no sensor expansion board was configured.
            if (frameType == "SEB" && m_seb != null)
            {
                m_seb.HandleBinaryResponse(frameTimeMilliSeconds, numbers, timestampOffsetMs);
            }
        }//End OnBinaryModeResponse

        #region ParseSTD
        internal void ParseSTD(
            int frameTimeMilliSeconds,
            byte[] payload,
            int timestampOffsetMs
            )
        {
            // Decodes the status frame: a big-endian 16-bit state word followed by 8 records of 12
            // bytes each (16-bit, 32-bit, 16-bit and 32-bit values, high byte first). The payload
            // must therefore hold at least 2 + 8×12 = 98 bytes, or indexing throws.
            frameTimeMilliSeconds += timestampOffsetMs;

            int currentMainState = payload[0] * 256 + payload[1];

            int pos = 2;
            for (uint ndx = 0; ndx != 8; ++ndx)
            {
                // C# evaluates operands left to right, so each pos++ in one expression reads the
                // next byte in sequence and the high byte comes first.
                int a = payload[pos++] * 256 + payload[pos++];

                int b = payload[pos++] * 256 * 256 * 256 +
                    payload[pos++] * 256 * 256 +
                    payload[pos++] * 256 +
                    payload[pos++];

                int c = payload[pos++] * 256 + payload[pos++];

                int d = payload[pos++] * 256 * 256 * 256 +
                    payload[pos++] * 256 * 256 +
                    payload[pos++] * 256 +
                    payload[pos++];
            }
        }
        #endregion

        #region Parse3DD
        internal void Parse3DD(
            int frameTimeMilliSeconds,
            byte[] payload,
            int timestampOffsetMs,
            bool isAutozero = false)
        {
            // Frame times from the device are shifted by the caller's offset before anything is
            // stored.
            frameTimeMilliSeconds += timestampOffsetMs;

            // The first header word is passed on to StoreSpectrum as its sample count, from which
            // the integration time is derived.
            int executionTime = payload[0] * 256 + payload[1];
            int unknown = payload[2] * 256 + payload[3];

            // After the 4-byte header, the payload is read as big-endian 32-bit diode counts, and
            // leftover bytes that do not fill a whole value are ignored. A 4100-byte payload gives
            // (4100-4)/4 = 1024 counts, the only count StoreSpectrum accepts.
            int nofPayloadSamples = (payload.GetLength(0) - 4) / 4;
            Int32[] dataCountsPerDiode = new Int32[nofPayloadSamples];
            int pos = 4;
            for (int diodeNr = 0; diodeNr < nofPayloadSamples; ++diodeNr)
            {
                // Unless the build enables overflow checking, a top byte of 128 or more wraps the
                // sum to a negative int; CopyDataCountsToMeasmValues later clamps such values to
                // zero.
                dataCountsPerDiode[diodeNr] =
                    payload[pos++] * 256 * 256 * 256 +
                    payload[pos++] * 256 * 256 +
                    payload[pos++] * 256 +
                    payload[pos++];
            }

            StoreSpectrum(frameTimeMilliSeconds, executionTime, dataCountsPerDiode, isAutozero);
        }//End Parse3DD
        #endregion

        #region Parse3Dc
        internal void Parse3Dc(
            int frameTimeMilliSeconds,
            byte[] payload,
            int timestampOffsetMs,
            bool isAutozero = false)
        {
        }
        #endregion

        #region ForceBaselineSpectrum
        /// <summary>
        /// Requests that the next fully stored spectrum also be kept as the autozero baseline, as
        /// if it came from a 3DZ frame.
        /// </summary>
        internal void ForceBaselineSpectrum()
        {
            m_isBaselineSpectrum = true;
        }
        #endregion

        #region StoreSpectrum
        internal void StoreSpectrum(int timeStampMs, int numOfSamples, Int32[] dataCountsPerDiode, bool isAutozero = false)
        {
            // Turns one 1024-diode spectrum into stored data. It clamps negatives and resamples to
            // 1 nm through the spline, then either hands the result to a running wavelength scan
            // or normalizes it, keeps a baseline, bunches it, and stores it for the 3D field and
            // the UV channels. Frames that arrive while nothing acquires and no scan runs are
            // dropped.
            if (!isAcqRunning() && !Main.ScanInProgress)
                return;

            // A wrong-size frame is audited as an error and skipped, and a pending baseline
            // request stays in place.
            if(dataCountsPerDiode.Length != 1024)
            {
                Main.Device.AuditMessage(AuditLevel.kError, "Received a 3DD data frame that contains "+dataCountsPerDiode.Length+" data points. Ignoring it.");
                return;
            }

            CopyDataCountsToMeasmValues(dataCountsPerDiode);
            int size = CalculateSpectrumAtOneNmResolution();

            if (Main.ScanInProgress)
            {
                // A scan receives the resampled spectrum with the fixed size 610 and the raw
                // sample count, before any rate normalization or baseline handling.
                Main.StoreSpectrumScan(m_DataPointsMeasm, size, numOfSamples);
                return;
            }

            // The sample count is treated as milliseconds and scaled in the two listed ADC modes;
            // for example, 40 samples in ADCMODE_1000Hz become 200 ms. Any other mode leaves it
            // unchanged.
            int integrationTimeMs = numOfSamples;
            switch (Main.m_prop_ADCMode.Value.Value)
            {
                case (int)ADCMode.ADCMODE_1000Hz:
                    /* normalize to 5000 Hz */
                    integrationTimeMs *= 5;
                    break;
                case (int)ADCMode.ADCMODE_2000Hz:
                    /* normalize to 10000 Hz */
                    integrationTimeMs *= 10;
                    break;
            }

            /* as long as the downloaded Firmware cannot take care of that, add here a quick fix */
            int targetIntegrationTime = (int)(1000.0 / Main.DataCollectionRateHz.Value);
            // Counts are rescaled in proportion to the integration time implied by the data rate.
            // At 5 Hz the target is 1000/5 = 200 ms, so a spectrum measured over 100 ms has every
            // value doubled and is then labelled 200 ms. The int cast truncates: 3 Hz gives 333
            // ms.
            if (integrationTimeMs != targetIntegrationTime)
            {
                for (int ndx =0; ndx < m_DataPointsMeasm.GetLength(0); ndx++)
                {
                    m_DataPointsMeasm[ndx] *= (double)targetIntegrationTime;
                    m_DataPointsMeasm[ndx] /= (double)integrationTimeMs;
                }

                integrationTimeMs = targetIntegrationTime;
            }

            /* even when not demanded, store
             * a) the baseline autozero data (see below) because UV channels are using baseline spectra
             * b) the range from 0..189nm is zero-filled, MS channel will see spikes in the spectrum because of that
             */
            isAutozero |= m_isBaselineSpectrum;
            // Copies the whole 1 nm measurement spectrum into m_DataPointsAutozero, which
            // UpdateAutozeroCounts later samples for the UV channel baselines.
            if(isAutozero)
            {
                for (int ndx = 0; ndx < m_DataPointsMeasm.GetLength(0); ndx++)
                    m_DataPointsAutozero[ndx] = m_DataPointsMeasm[ndx];
            }

            // Bunched counts are computed for every spectrum, but they are stored only when the 3D
            // field is in counts mode.
            CalculateBunchedCountsSpectrum();
            // Device time plus the retention offset captured at StartChannel, converted from
            // hundredths of a second: an offset of 1234 hundredths adds 12340 ms.
            int timestampMs = timeStampMs + (m_retentionTimeOffset.HundredthSeconds * 10);

            // The write mode picks counts, absorbance or neither for the 3D field, and the UV
            // channels are fed in every case.
            if (m_3dfield.Device.WriteMode == PDAWriteMode.kCountsIntensitySpectra)
            { 
                StoreBunchedCountsSpectrum(timestampMs, integrationTimeMs, isAutozero);
            }

            if (m_3dfield.Device.WriteMode == PDAWriteMode.kAbsorbanceSpectra)
            {
                // Absorbance spectra are stored under the retention time of the last filtered
                // point, which differs from timestampMs when an IIR filter delays its output.
                int? timeStampMsAbs = CalculateBunchedAbsorbanceSpectrum(timestampMs, integrationTimeMs, isAutozero);
                StoreBunchedAbsorbanceSpectrum(timeStampMsAbs, integrationTimeMs, isAutozero);
            }

            /* all UV/PDA channels will transfer wavelengths (UV see autozero spectrum, PDA see actual spectrum) */
            CalculateAndStoreExtractChannels(timestampMs, integrationTimeMs, isAutozero);

            // Cleared only here, after a complete store. The early returns above, including the
            // scan path, leave a pending baseline request in place for the next spectrum.
            m_isBaselineSpectrum = false;
        }//End StoreSpectrum
        #endregion

        #region ParseCUA
        internal void ParseBIN(
            int frameTimeMilliSeconds,
            byte[] payload,
            int timestampOffsetMs)
        {
        }//End ParseBIN
        #endregion

        #region ParseCUA
        /// <summary>
        /// CUA, CHO and CUB frames each fill one reference spectrum of the wavelength calibration
        /// object: d2Sp1, hoSp and d2Sp2 respectively. Such frames are ignored while no calibration
        /// object is set.
        /// </summary>
        internal void ParseCUA(
            int frameTimeMilliSeconds,
            byte[] payload)
        {
            if (m_wavelengthCalibration == null)
                return;

            ParseCalibSpec(m_wavelengthCalibration.d2Sp1, payload);
        }//End ParseCUA
        #endregion

        #region ParseCHO
        internal void ParseCHO(
            int frameTimeMilliSeconds,
            byte[] payload)
        {
            if (m_wavelengthCalibration == null)
                return;

            ParseCalibSpec(m_wavelengthCalibration.hoSp, payload);
        }//End ParseCHO
        #endregion

        #region ParseCUB
        internal void ParseCUB(
            int frameTimeMilliSeconds,
            byte[] payload)
        {
            if (m_wavelengthCalibration == null)
                return;

            ParseCalibSpec(m_wavelengthCalibration.d2Sp2, payload);
        }//End ParseCUB
        #endregion

        #region ParseCalibSpec
        /// <summary>
        /// Uses the same layout as a 3DD payload: a 4-byte header, then big-endian 32-bit counts
        /// written into spec from index 0. spec must have room for (length-4)/4 values. Each value
        /// is formed as a 32-bit int and only then widened to Int64.
        /// </summary>
        internal void ParseCalibSpec(
            Int64[] spec,
            byte[] payload)
        {
            int executionTime = payload[0] * 256 + payload[1];
            int unknown = payload[2] * 256 + payload[3];

            int nofPayloadSamples = (payload.GetLength(0) - 4) / 4;
            int pos = 4;
            for (int diodeNr = 0; diodeNr < nofPayloadSamples; ++diodeNr)
            {
                spec[diodeNr] =
                    payload[pos++] * 256 * 256 * 256 +
                    payload[pos++] * 256 * 256 +
                    payload[pos++] * 256 +
                    payload[pos++];
            }
        }//End ParseCalibSpec
        #endregion

        #region ParseDBG
        /// <summary>
        /// Reads ten big-endian 32-bit values (40 bytes) and hands value i, with the shifted frame
        /// time, to debug slot i. Bytes for disabled slots are still consumed, so later values keep
        /// their positions.
        /// </summary>
        internal void ParseDBG(
            int frameTimeMilliSeconds,
            byte[] payload,
            int timestampOffsetMs)
        {
            frameTimeMilliSeconds += timestampOffsetMs;

            int pos = 0;
            for (uint ndx = 0; ndx != 10; ++ndx)
            {
                int dataCount = payload[pos++] * 256 * 256 * 256 +
                    payload[pos++] * 256 * 256 +
                    payload[pos++] * 256 +
                    payload[pos++];

                if (DebugChannel(ndx) != null)
                {
                    DebugChannel(ndx).StorePoint(frameTimeMilliSeconds, dataCount);
                }
            }
        }//End ParseDBG
        #endregion

        #region ParseTMP
        /// <summary>
        /// Same scheme with five values (20 bytes) for the five temperature slots, in the order
        /// Init fills them: lamphouse, ambient, ADC, supply, system.
        /// </summary>
        internal void ParseTMP(
            int frameTimeMilliSeconds,
            byte[] payload,
            int timestampOffsetMs)
        {
            frameTimeMilliSeconds += timestampOffsetMs;

            int pos = 0;
            for (uint ndx = 0; ndx != 5; ++ndx)
            {
                int tempCount = payload[pos++] * 256 * 256 * 256 +
                    payload[pos++] * 256 * 256 +
                    payload[pos++] * 256 +
                    payload[pos++];

                if (TempChannel(ndx) != null)
                {
                    TempChannel(ndx).StorePoint(frameTimeMilliSeconds, tempCount);
                }
            }
        }//End ParseTMP
        #endregion


        /// <summary>
        /// Handles one text response. If character 4 is '~', the first four characters are removed,
        /// so "ABCD~Stop=OK" becomes "~Stop=OK". The method then drives the demo recording on run
        /// and stop, copies selected settings into the recording, keeps firmware-download replies,
        /// and routes the text to the SEB, the main device, or both, according to
        /// SEBDevice.CheckSEBProperty.
        /// </summary>
        internal void OnTextModeResponse(string response)
        {
            /* remove the RS232 wrapper, the emulator doesn't send one */
            if (response[4] == '~')
                response = response.Remove(0, 4).Trim();

            // Each run starts a new recording. Any open writer and file are closed first. When the
            // configuration maps the main device's demo file name to a path, that file is
            // recreated, with an audit note if it already existed, and the current ADC mode, data
            // rate and calibration are written first, so the recording begins with the settings it
            // was taken with.
            if (response == "~Run=3D")
            {
                /* write this to log file, if enabled */
                if (m_demoWriter != null)
                {
                    m_demoWriter.Close();
                    m_demoWriter = null;
                }
                if (m_demoFile != null)
                {
                    m_demoFile.Close();
                    m_demoFile = null;
                }

                string filename = Cfg.DemoFilePath(Main.DemoFileName);
                if (!(string.IsNullOrEmpty(filename)))
                {
                    if(File.Exists(filename))
                    {
                        string msg = string.Format(CultureInfo.CurrentCulture, Resources.overwriting_demo_file, filename);
                        Main.Device.AuditMessage(AuditLevel.kCommandInfo, msg);
                    }
                    m_demoFile = new FileStream(filename, FileMode.Create);
                    m_demoWriter = new BinaryWriter(m_demoFile);

                    /* as a courtesy to the user, write line to the response stream */
                    string auditMsg = string.Format(CultureInfo.CurrentCulture, Resources.writing_demo_file, filename);
                    Main.Device.AuditMessage(AuditLevel.kCommandInfo, auditMsg);

                    /* write these messages to log file, like we receive them online */
                    WriteResponseToDemoFile("~ADCMode=" + Main.m_prop_ADCMode.Value.ToString());
                    WriteResponseToDemoFile("~DataRate=" + Main.DataCollectionRateHz.Value.ToString());
                    // Calibration parameters are written multiplied by 1E+6, and a null parameter
                    // formats as an empty field. For example, a missing first parameter gives
                    // "~Calibration=,x,y,1".
                    WriteResponseToDemoFile("~Calibration=" +
                        ((Main.m_prop_CalibrationParam0.Value == null) ? (double?)null : (Main.m_prop_CalibrationParam0.Value.Value * 1E+6)).ToString() +
                        "," +
                        ((Main.m_prop_CalibrationParam1.Value == null) ? (double?)null : (Main.m_prop_CalibrationParam1.Value.Value * 1E+6)).ToString() +
                        "," +
                        ((Main.m_prop_CalibrationParam2.Value == null) ? (double?)null : (Main.m_prop_CalibrationParam2.Value.Value * 1E+6)).ToString() +
                        ",1"
                        );
                }
            }

            // Stop closes the recording, and the closing audit message is sent only when a file
            // was actually open.
            if (response == "~Stop=OK")
            {
                if (m_demoWriter != null)
                {
                    m_demoWriter.Close();
                    m_demoWriter = null;
                }
                if (m_demoFile != null)
                {
                    Main.Device.AuditMessage(AuditLevel.kCommandInfo, Resources.Closing_demo_file);
                    m_demoFile.Close();
                    m_demoFile = null;
                }
            }

            // These setting responses are appended to the recording as they arrive, so a replay
            // sees the same changes as the live run.
            if (
                response.StartsWith("~ADCMode")
                || response.StartsWith("~DataRate")
                || response.StartsWith("~3DField")
                || response.StartsWith("~Calibration")
            )
            {
                /* write these messages to log file, like we receive them online */
                WriteResponseToDemoFile(response);
            }

            // Responses reworked at the FWs request
            if (response.StartsWith("~Firmware") ||
                response.StartsWith("~Bootloader") ||
                response.StartsWith("~Download")
            )
            {
                // The whole reply is kept for the download logic to read, and each new reply
                // overwrites the previous one.
                m_moduleResponse = response;
            }

            // After wrapper removal the text normally starts with '~', which is dropped together
            // with surrounding whitespace and trailing newlines; for example, "~DataRate=10\n"
            // becomes "DataRate=10". The second branch drops a 5-character prefix that is still
            // present, and any other shape throws FormatException.
            string strippedResponse = string.Empty;
            if (response[0] == '~')
            {
                strippedResponse = response.Remove(0, 1).Trim();
                // Remove the CL
                strippedResponse = strippedResponse.TrimEnd(new char[] { '\n' });
            }
            else if (response[4] == '~')
            {
                strippedResponse = response.Remove(0, 5).Trim();
                // Remove the CL
                strippedResponse = strippedResponse.TrimEnd(new char[] { '\n' });
            }
            else
            {
                throw new FormatException();
            }

            bool error = false;
            bool isSEBProperty = false;
            bool isGeneralProperty = false;
            // A response can be classed as SEB, general or both. The SEB handler receives the
            // stripped text, while the main device receives the unwrapped response with its '~'. A
            // SEB response without a configured board raises a warning only when the check also
            // reports an error.
            SEBDevice.CheckSEBProperty(strippedResponse, out isSEBProperty, out isGeneralProperty, out error);
            if (isSEBProperty)
            {
                if (m_seb != null)
                {
                    m_seb.HandleTextModeResponse(strippedResponse);
                }
                else if (error)
                {
                    Main.Device.AuditMessage(AuditLevel.kWarning, Mivotor.DAD3000.SensorExpansionBoard.Resources.WarningSEBNotConfigured);
                }
            }
            if (isGeneralProperty)
            {
                Main.OnTextModeResponse(response);
            }
        }
        #endregion


        /****************************/
        /********* Binary Mode helper functions *********/
        #region CopyDataCountsToMeasmValues
        internal void CopyDataCountsToMeasmValues(Int32[] dataCountsPerDiode)
        {
            // Copies exactly 1024 counts into the spline input buffer and clamps negatives to
            // zero. The caller must pass at least 1024 values, which StoreSpectrum checks first.
            for (int ndx = 0; ndx < 1024; ++ndx)
            {
                m_MeasmValues[ndx] = dataCountsPerDiode[ndx];
                if (m_MeasmValues[ndx] < 0)
                    m_MeasmValues[ndx] = 0;
            }
        }
        #endregion
        #region CalculateSpectrumAtOneNmResolution
        /// <summary>
        /// Resamples the 1024 diode values into m_DataPointsMeasm through the smoothing spline,
        /// whose wavelength and weight tables come from SetupSmoothingSplineFromCalibration. Index
        /// i of the result is read by CalculateCounts as (190 + i) nm. Negative spline output is
        /// clamped to zero, and the fixed upper limit 610 is returned as the spectrum size used on
        /// the scan path.
        /// </summary>
        internal int CalculateSpectrumAtOneNmResolution()
        {
            // determine upper limit of tempspectrum / transformedSpectrum
            int upperLimit = (int)Math.Ceiling(610.0);

            m_SmoothingSpline.cubSplineSmooth(
                m_MeasmValues,
                19000,
                100,
                upperLimit,
                m_DataPointsMeasm
                );

            // just to be sure... 
            int i;
            for (i = 0; i < m_DataPointsMeasm.Length; ++i)
            {
                if (m_DataPointsMeasm[i] < 0)
                    m_DataPointsMeasm[i] = 0;
            }

            return upperLimit;
        }
        #endregion
        #region CalculateBunchedCountsSpectrum
        /// <summary>
        /// Fills m_DataCountsBunchedPartialRange with one averaged count per bunch. Bunches start
        /// at the run's minimum wavelength and step by the run's bunch width, and each is centred
        /// on the 1 nm index (wavelength - 190). The window uses the 3D field's current bunch width
        /// rounded to whole nm. The loop stops early once a centre index is negative or greater
        /// than the grid length.
        /// </summary>
        internal void CalculateBunchedCountsSpectrum()
        {
            /*** bunching algorithm described in IR207232 Comment#4 ***/
            uint bunchWidthRounded = (uint)Math.Round(m_3dfield.Device.BunchWidthProperty.Value.Value, 0);

            // For an even width w, the centre adds once to the sum but twice to the divisor, the
            // pair at ±w/2 adds half a value each and one each to the divisor, and every inner
            // pair adds full values and two each to the divisor. For w = 4 the sum is centre + x±1
            // + 0.5·x±2, divided by 2+1+1+2+2 = 8.
            if (bunchWidthRounded % 2 == 0)
            {
                /* even bunchwidth: 20nm means center +10 and -10 */
                int minNdx = 0;
                int maxNdx = m_DataPointsMeasm.GetLength(0);

                double ndx = m_minimumWavelength;
                for (int i = 0; i < m_DataCountsBunchedPartialRange.GetLength(0); ++i)
                {
                    int ndx_int = (int)(ndx - 190);
                    if (ndx_int < minNdx || ndx_int > maxNdx)
                    {
                        break;
                    }

                    int spectrNumber = 0;
                    double accumulSpectrum = m_DataPointsMeasm[ndx_int];
                    spectrNumber += 2;
                    uint step = bunchWidthRounded / 2;
                    if (step > 0)
                    {
                        /* the outermost points count half */
                        if (ndx_int - step >= minNdx && ndx_int + step < maxNdx)
                        {
                            accumulSpectrum += 0.5 * m_DataPointsMeasm[ndx_int - step];
                            spectrNumber += 1;
                            accumulSpectrum += 0.5 * m_DataPointsMeasm[ndx_int + step];
                            spectrNumber += 1;
                        }
                        --step;
                    }
                    while (step > 0)
                    {
                        // Mixing int and uint promotes to long, so ndx_int - step goes negative
                        // instead of wrapping, and the bounds test rejects pairs that reach below
                        // 190 nm; a rejected pair also leaves the divisor unchanged.
                        if (ndx_int - step >= minNdx && ndx_int + step < maxNdx)
                        {
                            accumulSpectrum += m_DataPointsMeasm[ndx_int - step];
                            spectrNumber += 2;
                            accumulSpectrum += m_DataPointsMeasm[ndx_int + step];
                            spectrNumber += 2;
                        }
                        --step;
                    }

                    m_DataCountsBunchedPartialRange[i] = (int)(accumulSpectrum / spectrNumber);
                    // Centres advance by the unrounded m_bunchWidth captured at StartChannel. A
                    // width of 2.5 visits 190, 192.5, 195…, whose centre indices truncate to 0, 2,
                    // 5.
                    ndx += m_bunchWidth;
                }
            }
            else
            {
                /* odd bunchwidth: e.g. 21nm means center -10..0..+10  */
                int minNdx;
                // For an odd width, every point from centre-(w-1)/2 to centre+(w-1)/2 weighs one.
                // With w = 5 and five values of 100, the sum is 500 and the divisor 5, giving 100.
                // Near the grid edges, a pair with a missing outer partner is left out with both
                // its members.
                int maxNdx;
                minNdx = 0;
                maxNdx = m_DataPointsMeasm.GetLength(0);

                double ndx = m_minimumWavelength;
                for (int i = 0; i < m_DataCountsBunchedPartialRange.GetLength(0); ++i)
                {
                    int ndx_int = (int)(ndx - 190); // cast
                    if (ndx_int < minNdx || ndx_int > maxNdx)
                    {
                        break;
                    }

                    int spectrNumber = 0;
                    double accumulSpectrum = m_DataPointsMeasm[ndx_int];
                    spectrNumber++;

                    for (uint i2 = bunchWidthRounded / 2; i2 > 0; --i2)
                    {
                        if (ndx_int - i2 >= minNdx && ndx_int + i2 < maxNdx)
                        {
                            accumulSpectrum += m_DataPointsMeasm[ndx_int - i2];
                            spectrNumber += 1;
                            accumulSpectrum += m_DataPointsMeasm[ndx_int + i2];
                            spectrNumber += 1;
                        }
                    }
                    m_DataCountsBunchedPartialRange[i] = (int)(accumulSpectrum / spectrNumber);
                    ndx += m_bunchWidth;
                }
            }
        }
        #endregion
        #region StoreBunchedCountsSpectrum
        /// <summary>
        /// Skips storing while the 3D acquisition is stopped. While it is finishing, a debug audit
        /// records the spectrum count and summed integration time so far, and the spectrum is still
        /// stored. InvalidOperationException from UpdateData is only audited, so a rejected
        /// spectrum does not stop processing of later frames.
        /// </summary>
        internal void StoreBunchedCountsSpectrum(
            int timeStampMs,
            int integrationTimeMs,
            bool isAutozero = false)
        {
            if (m_3dfield.Device.AcquisitionStateProperty.Value.Value == (int)AcquisitionState.kAcquisitionStopped)
            {
                return;
            }

            if (m_3dfield.Device.AcquisitionStateProperty.Value.Value == (int)AcquisitionState.kAcquisitionFinishing)
            {
                string infoString = string.Format(
                    "3D StoreWhileFinishing timestamp {2} ms, # spectra so far {0}, sum step {1} ms",
                    m_nofSpectra, m_cumulatedStep, timeStampMs
                );

                this.Main.Device.AuditMessage(AuditLevel.kDebug, infoString);
            }

            // The counters advance before UpdateData, so a spectrum whose update throws is still
            // counted.
            m_nofSpectra++;
            m_cumulatedStep += integrationTimeMs;

            try
            {
                int endOfDataTimestampMs = timeStampMs;
                m_3dfield.Device.UpdateData(
                    isAutozero,
                    endOfDataTimestampMs,
                    integrationTimeMs,
                    m_DataCountsBunchedPartialRange
                );
            }
            catch (InvalidOperationException e)
            {
                Main.Device.AuditMessage(AuditLevel.kDebug, e.ToString());
            }
        }
        #endregion
        #region CalculateCounts
        /// <summary>
        /// Averages the 1 nm spectrum around one wavelength with the same weighting as the bunching
        /// code. The index is (wavelength - 190) truncated toward zero, so 254.7 nm gives index 64,
        /// and anything from 189 to 190 nm also maps to index 0. A null wavelength or bandwidth, or
        /// a centre below that, returns 0.
        /// </summary>
        internal int CalculateCounts(
            double[] dataPointsMeasm,
            double? wavelength,
            double? bandwidth)
        {
            if (wavelength == null)
                return 0;

            if (bandwidth == null)
                return 0;

            uint bandwidthRounded = (uint)Math.Round(bandwidth.Value, 0);
            // Same weighting as the even bunching branch. For a bandwidth of 8 the sum is centre +
            // 0.5·(x−4 + x+4) + the pairs at ±1..±3, divided by 2 + 2 + 3×4 = 16.
            if (bandwidthRounded % 2 == 0)
            {
                /* bandwidth of e.g.8 means integrate lambda-4..lambda..lambda+4 */
                int minNdx = 0;
                int maxNdx = dataPointsMeasm.GetLength(0);

                double ndx = wavelength.Value;
                int ndx_int = (int)(ndx - 190); // cast
                if (ndx_int < minNdx)
                {
                    return 0;
                }
                if (ndx_int > maxNdx)
                {
                    return 0;
                }

                int spectrNumber = 0;
                double accumulSpectrum = dataPointsMeasm[ndx_int];
                spectrNumber += 2;
                uint step = bandwidthRounded / 2;
                if (step > 0)
                {
                    /* the outermost points count half */
                    if (ndx_int - step >= minNdx && ndx_int + step < maxNdx)
                    {
                        accumulSpectrum += 0.5 * dataPointsMeasm[ndx_int - step];
                        spectrNumber += 1;
                        accumulSpectrum += 0.5 * dataPointsMeasm[ndx_int + step];
                        spectrNumber += 1;
                    }
                    --step;
                }
                while (step > 0)
                {
                    if (ndx_int - step >= minNdx && ndx_int + step < maxNdx)
                    {
                        accumulSpectrum += dataPointsMeasm[ndx_int - step];
                        spectrNumber += 2;
                        accumulSpectrum += dataPointsMeasm[ndx_int + step];
                        spectrNumber += 2;
                    }
                    --step;
                }
                return (int)(accumulSpectrum / spectrNumber);
            }
            else
            {
                /* bandwidth of 9 means integrate lambda-4..lambda+4 */
                int minNdx = 0;
                int maxNdx = dataPointsMeasm.GetLength(0);

                double ndx = wavelength.Value;
                int ndx_int = (int)(ndx - 190); // cast
                if (ndx_int < minNdx)
                {
                    return 0;
                }
                if (ndx_int > maxNdx)
                {
                    return 0;
                }

                int spectrNumber = 0;
                double accumulSpectrum = dataPointsMeasm[ndx_int];
                spectrNumber++;

                for (uint ndx_i2 = bandwidthRounded / 2; ndx_i2 > 0; --ndx_i2)
                {
                    if (ndx_int - ndx_i2 >= minNdx && ndx_int + ndx_i2 < maxNdx)
                    {
                        accumulSpectrum += dataPointsMeasm[ndx_int - ndx_i2];
                        spectrNumber += 1;
                        accumulSpectrum += dataPointsMeasm[ndx_int + ndx_i2];
                        spectrNumber += 1;
                    }
                }
                return (int)(accumulSpectrum / spectrNumber);
            }
        }
        #endregion
        #region CalculateAbsorption
        /// <summary>
        /// Returns log10(autozeroCounts / counts), the absorbance relative to the baseline: a
        /// baseline of 1000 over 100 measured gives 1.0, and equal counts give 0. A ratio that is
        /// zero, negative or NaN yields +∞, and a zero measured count with a positive baseline also
        /// reaches +∞ through the division.
        /// </summary>
        internal double CalculateAbsorption(
            double counts,
            double autozeroCounts)
        {
            double absorption = double.PositiveInfinity;

            double fraction = autozeroCounts / counts;
            if (fraction > 0)
            {
                absorption = Math.Log(fraction, 10);
            }
            return absorption;
        }
        #endregion
        #region CalculateBunchedAbsorbanceSpectrum
        /// <summary>
        /// Computes one absorbance per bunch for the 3D field. For each wavelength from the 3D
        /// field's minimum to its maximum, stepped by the rounded bunch width, counts per ms are
        /// compared with the stored baseline of the same index. The reference-wavelength absorbance
        /// is subtracted when a reference wavelength is set. On an autozero spectrum the baselines
        /// are first replaced by the current counts, so that spectrum itself comes out as 0 AU
        /// wherever its counts are positive.
        /// </summary>
        internal int? CalculateBunchedAbsorbanceSpectrum(int timeStampMs,
            double integrationTimeMs,
            bool isAutozero = false)
        {
            /*** bunching algorithm described in IR207232 Comment#4 ***/
            uint bunchWidthRounded = (uint)Math.Round(m_3dfield.Device.BunchWidthProperty.Value.Value, 0);

            int counts = CalculateCounts(m_DataPointsMeasm,
                m_3dfield.Device.ReferenceWavelengthProperty.Value.Value,
                m_3dfield.Device.ReferenceBandwidthProperty.Value.Value
            );
            if (isAutozero)
            {
                m_AutozeroRefCounts = counts / integrationTimeMs;
            }
            // The reference absorbance is computed once per spectrum and reused for every bunch in
            // the loop below.
            double absorptionRef = CalculateAbsorption(counts / integrationTimeMs, m_AutozeroRefCounts);

            int? timeCalculatedAbs = null;
            // With minimum 200, maximum 210 and rounded width 5, the loop visits 200, 205 and 210
            // at indices 0, 1 and 2. The arrays sized at StartChannel from the same range hold
            // ceil(10/5)+1 = 3 entries.
            uint measuringWavelength = (uint)(m_3dfield.MinimumWavelength);

            for (uint i = 0; measuringWavelength <= (uint)m_3dfield.MaximumWavelength; ++i, measuringWavelength += bunchWidthRounded)
            {
                int countsMeasm = CalculateCounts(m_DataPointsMeasm,
                    measuringWavelength,
                    m_3dfield.Device.BunchWidthProperty.Value.Value
                    );
                if (isAutozero)
                {
                    m_AutozeroMeasmCounts[i] = countsMeasm / integrationTimeMs;
                }

                double absorptionMeasm = CalculateAbsorption(countsMeasm / integrationTimeMs,
                    m_AutozeroMeasmCounts[i]);

                double absorption = absorptionMeasm;
                if (m_3dfield.Device.ReferenceWavelengthProperty.Value.Value != 0.0)
                {
                    absorption -= absorptionRef;
                }

                // bound to realistic limits: -5AU .. 5AU
                double minAU = -5;
                double maxAU = 5;
                // Non-finite values, such as those from a zero measured count, are pinned to +5
                // before the ±5 clamp is applied.
                if (double.IsNaN(absorption) || double.IsInfinity(absorption))
                    absorption = maxAU;
                if (absorption < minAU)
                    absorption = minAU;
                if (absorption > maxAU)
                    absorption = maxAU;

                // Each bunch index has its own filter state, so filtering runs over time for one
                // wavelength. The value returned from the method is the retention time of the last
                // filtered bunch.
                Mivotor.Torrerix.Symbols.DataPoint filteredPoint = ApplyFilter(i, timeStampMs, absorption);
                int chromData = filteredPoint.Data;
                timeCalculatedAbs = filteredPoint.Retention;
                m_AbsorbancesBunchedPartialRange[i] = chromData;
            }
            return timeCalculatedAbs;
        }
        #endregion
        #region StoreBunchedAbsorbanceSpectrum
        /// <summary>
        /// Works like StoreBunchedCountsSpectrum for the absorbance array, with an added timing
        /// check against the previous stored 3D timestamp. timeStampMs must have a value, since
        /// .Value throws on null.
        /// </summary>
        internal void StoreBunchedAbsorbanceSpectrum(
            int? timeStampMs,
            int integrationTimeMs,
            bool isAutozero = false)
        {
            if (m_3dfield.Device.AcquisitionStateProperty.Value.Value == (int)AcquisitionState.kAcquisitionStopped)
            {
                return;
            }

            if (m_3dfield.Device.AcquisitionStateProperty.Value.Value == (int)AcquisitionState.kAcquisitionFinishing)
            {
                string infoString = string.Format(
                    "3D StoreWhileFinishing timestamp {2} ms, # spectra so far {0}, sum step {1} ms",
                    m_nofSpectra, m_cumulatedStep, timeStampMs.Value
                );

                this.Main.Device.AuditMessage(AuditLevel.kDebug, infoString);
            }

            m_nofSpectra++;
            m_cumulatedStep += integrationTimeMs;

            try
            {
                // chromeleon vendor data storage is very sensitive to sampling rate variations!
                // seen +-10ms deviation in time, referencing the target rate generate "FCH 3D data step failure" in chrom
                if (m_3dfield.m_lastTimestampMs != null)
                {
                    if (Main.DataCollectionRateHz != null)
                    {
                        int timestampDelta = timeStampMs.Value - m_3dfield.m_lastTimestampMs.Value;
                        double timeDelta = timestampDelta / 1000.0; //s
                        double countDelta = Main.DataCollectionRateHz.Value * timeDelta;
                        double filterFault = 0.1;
                        // At 10 Hz, a 100 ms gap gives 1.0 expected steps and passes. A 115 ms gap
                        // gives 1.15, outside 0.9–1.1, and a debug audit reports the step, but the
                        // spectrum is stored either way.
                        if (countDelta < 1 - filterFault || countDelta > 1 + filterFault)
                        {
                            string auditMsg
                                = string.Format("3D data step failure: {0} ms", timestampDelta);
                            m_3dfield.Device.AuditMessage(AuditLevel.kDebug, auditMsg);
                        }
                    }
                }
                // Kept on the 3D channel for the next comparison. It is null before the first
                // stored spectrum, which therefore skips the check.
                m_3dfield.m_lastTimestampMs = timeStampMs.Value;

                int endOfDataTimestampMs = timeStampMs.Value;
                m_3dfield.Device.UpdateData(
                    isAutozero,
                    endOfDataTimestampMs,
                    integrationTimeMs,
                    m_AbsorbancesBunchedPartialRange
                );
            }
            catch (InvalidOperationException e)
            {
                Main.Device.AuditMessage(AuditLevel.kDebug, e.ToString());
            }
        }
        #endregion
        /// <summary>
        /// Converts one absorbance in AU to an integer data point scaled by the 3D field's OneAU.
        /// With the filter off or a zero response time, the point passes straight through.
        /// Otherwise it goes through the first IIR stage for this index and, for kFilterBC_x2,
        /// through a second stage too. Returns null when the first stage yields no output for this
        /// input, and the first-stage result when the second stage yields none.
        /// </summary>
        private Mivotor.Torrerix.Symbols.DataPoint ApplyFilter(
            uint index,
            int timeStampMs,
            double absorption
            )
        {
            /* if no filter selected or response time is 0.0 ms, store data immediately */
            Mivotor.Torrerix.Symbols.DataPoint chromData = null;
            DoubleDataPoint inputPoint = new DoubleDataPoint(timeStampMs, absorption);
            if (m_3dfield.Filter == (int)UvFilterType.kFilterOff || Main.ResponseTimeS.Value == 0.0)
            {
                chromData = new Mivotor.Torrerix.Symbols.DataPoint(
                    inputPoint.Retention,
                    (int)(inputPoint.Data * m_3dfield.Device.OneAU)
                );
            }
            else
            {
                /* calculate buffers needed for IIR filter algorithm */
                DoubleDataPoint[] chromDataArray = new DoubleDataPoint[2];
                if (m_3dfield.m_filter1[index].Next_IIR(inputPoint, out chromDataArray[0]))
                {
                    chromData = new Mivotor.Torrerix.Symbols.DataPoint(
                        chromDataArray[0].Retention,
                        (int)(chromDataArray[0].Data * m_3dfield.Device.OneAU)
                    );
                    if (m_3dfield.Filter == (int)UvFilterType.kFilterBC_x2)
                    {
                        if (m_3dfield.m_filter2[index].Next_IIR(chromDataArray[0], out chromDataArray[1]))
                        {
                            chromData = new Mivotor.Torrerix.Symbols.DataPoint(
                                chromDataArray[1].Retention,
                                (int)(chromDataArray[1].Data * m_3dfield.Device.OneAU)
                            );
                        }
                    }
                }
            }
            return chromData;
        }
        #region UpdateAutozeroCounts
        /// <summary>
        /// Recomputes the per-ms baseline counts at each enabled UV channel's measuring and
        /// reference wavelengths from the stored autozero spectrum. Nothing is updated until an
        /// autozero integration time has been recorded, so the division never uses a zero time.
        /// </summary>
        internal void UpdateAutozeroCounts()
        {
            for (uint ndx = 0; ndx != 8; ++ndx)
            {
                DAD3000_UvChannel driverChannel = Channel(ndx);
                if (driverChannel != null)
                {
                    if (m_AutozeroIntegrationTimeMs == 0.0)
                        continue;
                    double integrationTimeMs = m_AutozeroIntegrationTimeMs;

                    int counts = CalculateCounts(m_DataPointsAutozero,
                        driverChannel.Wavelength,
                        driverChannel.Bandwidth);
                    driverChannel.AutozeroMeasmCounts = counts / integrationTimeMs;

                    int countsRef = CalculateCounts(m_DataPointsAutozero,
                        driverChannel.ReferenceWavelength,
                        driverChannel.ReferenceBandwidth);
                    driverChannel.AutozeroRefCounts = countsRef / integrationTimeMs;
                }
            }
        }//End UpdateAutozeroCounts
        #endregion
        #region CalculateAndStoreExtractChannels
        /// <summary>
        /// For each enabled UV channel, measures counts per ms at its wavelength and at its
        /// reference wavelength in the current spectrum. Both are converted to absorbance against
        /// the channel's baselines, the reference part is subtracted when a reference wavelength is
        /// set, and the point is stored. On an autozero spectrum, the integration time is recorded
        /// and all channel baselines are refreshed before the channel's absorbance is computed, so
        /// that spectrum reads 0 AU for positive counts.
        /// </summary>
        internal void CalculateAndStoreExtractChannels(int timeStampMs, double integrationTimeMs, bool isAutozero = false)
        {
            for (uint ndx = 0; ndx != 8; ++ndx)
            {
                DAD3000_UvChannel driverChannel = Channel(ndx);
                if (null != driverChannel)
                {
                    /* without the autozero flag the device will take the latest autozero data */
                    if (isAutozero == true)
                    {
                        m_AutozeroIntegrationTimeMs = integrationTimeMs;
                        UpdateAutozeroCounts();
                    }

                    int count = CalculateCounts(m_DataPointsMeasm,
                        driverChannel.Wavelength,
                        driverChannel.Bandwidth);
                    double absorption = CalculateAbsorption(count / integrationTimeMs,
                        driverChannel.AutozeroMeasmCounts);

                    int countRef = CalculateCounts(m_DataPointsMeasm,
                        driverChannel.ReferenceWavelength,
                        driverChannel.ReferenceBandwidth);
                    double absorptionRef = CalculateAbsorption(countRef / integrationTimeMs,
                        driverChannel.AutozeroRefCounts);

                    double absorbMeasRef = absorption;
                    if (driverChannel.ReferenceWavelength != 0.0)
                    {
                        absorbMeasRef -= absorptionRef;
                    }

                    driverChannel.StorePoint(timeStampMs, absorbMeasRef);
                }
            }//for

        }//End CalculateAndStoreExtractChannels
        #endregion

        /// <summary>
        /// Passes three coefficients to the current calibration. The spline tables change only when
        /// SetupSmoothingSplineFromCalibration runs, which this class does at StartChannel and on
        /// emulated 3DZ frames.
        /// </summary>
        internal void SetNewCoefficients(double w0, double w1, double w2)
        {
            m_currentCalibration.SetNewCoefficients(w0, w1, w2);
        }

        /// <summary>
        /// Rebuilds the spline tables from the calibration's 1024 diode wavelengths. Each
        /// wavelength is stored in hundredths of a nm truncated to uint, so 254.378 nm becomes
        /// 25437, and every diode gets the same weight. The lookup table has 1025 entries, but only
        /// the first 1024 are written here.
        /// </summary>
        internal void SetupSmoothingSplineFromCalibration()
        {
            m_currentCalibration.CopyLambdasTo(m_LambdasNm);

            for (uint i = 0; i < 1024; i++)
            {
                m_LambdasLUT[i] = (uint)(m_LambdasNm[i] * 100);
                m_WeightsLUT[i] = 1.0 / 20000;
            }

            m_SmoothingSpline.setLambdaLUT(m_LambdasLUT);
            m_SmoothingSpline.setWeightsLUT(m_WeightsLUT);
        }

        /********************/
        /********** IDriverSendReceive Members ************/
        #region Public Functions exported via GetProperty() to device
        /***** Data Acquisition *****/
        public void StartChannel(RetentionTime retentionTime, object channel)
        {
            // Only the first channel to start begins a run. It captures the retention-time offset,
            // resets the 3D ADC-average property, requests a baseline spectrum, rebuilds the
            // spline tables, reallocates every per-run buffer and then starts acquisition. Later
            // channels are only added to the running list and share the run already in progress.
            if (m_runningChannels.Count == 0)
            {
                /* remember timestamps */
                m_retentionTimeOffset = retentionTime;
                /* handle timestamps that 3FCH-3D returns - quick fix */
                m_3dfield.m_prop_AdcAverage.Update(null);
                /* make use of baseline spectrum changes */
                this.ForceBaselineSpectrum();

                /* prepare the spectrum buffers */
                SetupSmoothingSplineFromCalibration();

                // determine max needed data array (upper border) and create one 
                int upperLimit = (int)Math.Ceiling(610.0);
                // 610nm is fixed, so maxArrayLength is 610+1 = 611 = 0x26B
                int maxArrayLength = upperLimit + 1;

                // These buffers replace the 1024-element field defaults, so every later 1 nm index
                // must stay below 611.
                m_DataPointsMeasm = new double[maxArrayLength];
                m_DataPointsAutozero = new double[maxArrayLength];
                m_DataCountsOneNmFullRange = new int[maxArrayLength];

                /* prepare bunching arrays */
                m_minimumWavelength = m_3dfield.Device.MinimumWavelengthProperty.Value.Value;
                m_maximumWavelength = m_3dfield.Device.MaximumWavelengthProperty.Value.Value;
                m_bunchWidth = m_3dfield.Device.BunchWidthProperty.Value.Value;

                // determine max needed data array (upper border) and create one
                upperLimit = (int)Math.Ceiling((m_maximumWavelength - m_minimumWavelength) / m_bunchWidth);
                // With minimum 190, maximum 800 and width 4, ceil(610/4) = 153, so each bunched
                // array gets 154 entries.
                maxArrayLength = upperLimit + 1;

                m_DataCountsBunchedPartialRange = new int[maxArrayLength];
                m_AbsorbancesBunchedPartialRange = new int[maxArrayLength];
                m_AutozeroMeasmCounts = new double[maxArrayLength];

                m_nofSpectra = 0;
                m_cumulatedStep = 0;

                // In diagnostic mode, the diagnostics device drives the acquisition and the main
                // state is set to acquiring. Otherwise Run=3D is sent, unless an autozero or a
                // scan is in progress; in that case an error is audited and no run command goes
                // out, yet the channel is still added to the running list.
                if (Diagnostics.DiagnosticMode != DAD3000_DiagnosticMode.kDiagnosticModeOff)
                {
                    Diagnostics.StartDiagAcqChannel(retentionTime, channel as DAD3000_UvChannel);
                    Main.m_prop_acqState.Update((int)AcqState.AcqStateAcquiring);
                }
                else
                {
                    if (Main.AutoZeroInProgress)
                    {
                        Main.Device.AuditMessage(AuditLevel.kError, Resources.Acq_while_Autozero);
                    }
                    else
                    {
                        if (Main.ScanInProgress)
                        {
                            Main.Device.AuditMessage(AuditLevel.kError, Resources.Not_while_Scan);
                        }
                        else
                        {
                            Main.TaskSend("Run=3D");
                        }
                    }
                }
            }

            /* add to list of running channels */
            m_runningChannels.Add(channel);
        }

        /// <summary>
        /// The last channel to stop ends the run. Normally this sends Stop; in diagnostic mode,
        /// "~Stop=OK" is fed straight to the main device's response handler, without passing
        /// through OnTextModeResponse. Removing a channel that is not in the list changes nothing,
        /// and a call on an already empty list sends the stop again.
        /// </summary>
        public void StopChannel(object channel)
        {
            /* remove to list of running channels */
            m_runningChannels.Remove(channel);

            if (m_runningChannels.Count == 0)
            {
                if (Diagnostics.DiagnosticMode == DAD3000_DiagnosticMode.kDiagnosticModeOff)
                {
                    Main.TaskSend("Stop");
                }
                else
                {
                    Main.OnTextModeResponse("~Stop=OK");
                }
            }
        }

        /****************************/
        /********** Device Driver Functions ************/
        internal void WriteResponseToDemoFile(string response)
        {
            // Appends one record: the DateTime.ToBinary timestamp as 8 bytes, then the response as
            // a BinaryWriter length-prefixed string. Nothing is written outside a recording.
            if (m_demoWriter != null)
            {
                /* write this message to log file, if enabled */
                m_demoWriter.Write(DateTime.Now.ToBinary());
                m_demoWriter.Write(response);
            }
        }

        /// <summary>
        /// True as soon as the 3D field or any created UV, debug or temperature channel reports
        /// acquisition. StoreSpectrum drops spectra when this is false and no scan runs.
        /// </summary>
        internal bool isAcqRunning()
        {
            if (m_3dfield.isAcqRunning())
            {
                return true;
            }
            for (uint ndx = 0; ndx != 8; ++ndx)
            {
                if (Channel(ndx) != null)
                {
                    if (Channel(ndx).isAcqRunning())
                        return true;
                }
            }
            for (uint ndx = 0; ndx != 10; ++ndx)
            {
                if (DebugChannel(ndx) != null)
                {
                    if (DebugChannel(ndx).isAcqRunning())
                        return true;
                }
            }
            for (uint ndx = 0; ndx != 5; ++ndx)
            {
                if (TempChannel(ndx) != null)
                {
                    if (TempChannel(ndx).isAcqRunning())
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Asks every created UV channel, and the 3D field if present, to recompute its
        /// coefficients.
        /// </summary>
        internal void RecalculateCoefficients()
        {
            for (uint ndx = 0; ndx != 8; ++ndx)
            {
                if (Channel(ndx) != null)
                {
                    Channel(ndx).RecalculateCoefficients();
                }
            }
            if (m_3dfield != null)
                m_3dfield.RecalculateCoefficients();
        }

        #region NoMoreData
        /// <summary>
        /// Signals end of data to the device of every created channel, the 3D field included.
        /// </summary>
        internal void NoMoreData()
        {
            for (uint ndx = 0; ndx != 8; ++ndx)
            {
                if (Channel(ndx) != null)
                {
                    Channel(ndx).Device.NoMoreData();
                }
            }

            for (uint ndx = 0; ndx != 10; ++ndx)
            {
                if (DebugChannel(ndx) != null)
                {
                    DebugChannel(ndx).Device.NoMoreData();
                }
            }

            for (uint ndx = 0; ndx != 5; ++ndx)
            {
                if (TempChannel(ndx) != null)
                {
                    TempChannel(ndx).Device.NoMoreData();
                }
            }

            if (ThreeDField() != null)
            {
                ThreeDField().Device.NoMoreData();
            }
        }
        #endregion
        #endregion


        /****************************/
        /********** private functions ************/
        #region private Functions for internal use
        internal IDDK DDK
        {
            get { return m_ddk; }
        }

        internal DAD3000_Main Main
        {
            get { return m_dev; }
        }

        internal DAD3000_3dChannel ThreeDField()
        {
            return m_3dfield;
        }

        /// <summary>
        /// Valid indices are 0–7 here, 0–9 for debug channels and 0–4 for temperature channels, and
        /// any slot may be null for a disabled channel.
        /// </summary>
        internal DAD3000_UvChannel Channel(uint index)
        {
            return m_uvChl[index];
        }

        internal DAD3000_DebugChannel DebugChannel(uint index)
        {
            return m_debugChl[index];
        }

        internal DAD3000_TempChannel TempChannel(uint index)
        {
            return m_tempChl[index];
        }

        internal IDAD3000_Comm Comm
        {
            get { return m_comm; }
        }

        internal DAD3000_Diagnostics Diagnostics
        {
            get
            {
                return m_diag;
            }
        }

        /// <summary>
        /// True when the host server's file version is below 6.80; major 7 or higher, or major 6
        /// with minor 80 or more, counts as newer. For example, 6.70 gives true, while 6.80 and 7.0
        /// give false. Init uses this to keep the diagnostics device out of the symbol table on
        /// older servers.
        /// </summary>
        internal bool Is670OrLess
        {
            get
            {
                bool is670 = this.DDK.ServerVersion.FileMajorPart >= 7;
                is670 |= this.DDK.ServerVersion.FileMajorPart == 6 && (this.DDK.ServerVersion.FileMinorPart >= 80);
                return !is670;
            }
        }
        #endregion

        #region Private Functions for Firmware Download
        /// <summary>
        /// Runs on a thread-pool thread. An exception from PerformDownload there is not caught here
        /// and reaches the process-wide handler registered in the constructor.
        /// </summary>
        void DownloadFirmwareThread(object stateInfo)
        {
            Comm.PerformDownload(stateInfo as string);
        }
        #endregion

        /// <summary>
        /// Set by ForceBaselineSpectrum and cleared at the end of a complete StoreSpectrum; while
        /// it is set, the next stored spectrum is treated as autozero.
        /// </summary>
        private bool m_isBaselineSpectrum;
        /// <summary>
        /// Channels started and not yet stopped. The list is recreated empty on Connect, so
        /// StartChannel and StopChannel need a prior Connect.
        /// </summary>
        private ArrayList m_runningChannels;
        /// <summary>
        /// Retention time captured when the first channel starts, and added to every stored
        /// spectrum timestamp.
        /// </summary>
        private RetentionTime m_retentionTimeOffset;

        /* currently two calibration are possible */
        private DAD3000_Calibration m_currentCalibration = new DAD3000_Calibration();

        /// <summary>
        /// Spline tables: diode wavelengths in nm, their ×100 integer lookup and the per-diode
        /// weights, all rebuilt by SetupSmoothingSplineFromCalibration.
        /// </summary>
        private double[] m_LambdasNm = new double[1024];
        private uint[] m_LambdasLUT = new uint[1024 + 1];
        private double[] m_WeightsLUT = new double[1024];
        /// <summary>
        /// Spline input holding the current 1024 clamped diode counts.
        /// </summary>
        private double[] m_MeasmValues = new double[1024];
        private SmoothingSpline m_SmoothingSpline = new SmoothingSpline(1024);
        /// <summary>
        /// The 1 nm spectrum of the current frame and of the last baseline frame, both reallocated
        /// to 611 entries by StartChannel.
        /// </summary>
        private double[] m_DataPointsMeasm = new double[1024];
        private double[] m_DataPointsAutozero = new double[1024];

        /* measuring inside bunched area */
        private int[] m_DataCountsOneNmFullRange = new int[1024];
        /// <summary>
        /// Bunching range and step, copied from the 3D field at StartChannel; these defaults apply
        /// only before the first start.
        /// </summary>
        private double m_minimumWavelength = 190.0; //nm
        private double m_maximumWavelength = 800.0; //nm
        private double m_bunchWidth = 1.0; // nm
        /// <summary>
        /// Per-bunch counts, absorbances and baselines, reallocated at StartChannel to the run's
        /// bunch count.
        /// </summary>
        private int[] m_DataCountsBunchedPartialRange = new int[1024];
        private int[] m_AbsorbancesBunchedPartialRange = new int[1024];
        private double[] m_AutozeroMeasmCounts = new double[1024];

        /// <summary>
        /// Baseline counts per ms at the 3D reference wavelength, and the integration time of the
        /// last autozero spectrum, which stays 0 until one arrives and keeps UpdateAutozeroCounts
        /// idle.
        /// </summary>
        private double m_AutozeroRefCounts = 0.0;
        private double m_AutozeroIntegrationTimeMs = 0.0;

        /// <summary>
        /// Number of spectra stored since the run began and their summed integration time, reported
        /// only in finishing-state audits.
        /// </summary>
        internal int m_nofSpectra;
        internal int m_cumulatedStep;

        private IDDK m_ddk;
        private DAD3000_Main m_dev;
        private SEBDevice m_seb;
        private DAD3000_3dChannel m_3dfield;
        private DAD3000_UvChannel[] m_uvChl;
        private DAD3000_DebugChannel[] m_debugChl;
        private DAD3000_TempChannel[] m_tempChl;
        private DAD3000_Diagnostics m_diag;

        private IDAD3000_Comm m_comm;

        private DAD3000_Configuration m_configuration;
        /// <summary>
        /// Live device search between BrowseForHardware begin and end.
        /// </summary>
        private MEnumUsbUdpDevices m_enumerator;

        /// <summary>
        /// Open only between a ~Run=3D response with a configured demo path and the next ~Stop=OK
        /// or run response.
        /// </summary>
        private FileStream m_demoFile;
        private BinaryWriter m_demoWriter;

        /// <summary>
        /// When set, receives the CUA, CHO and CUB spectra; those frames are ignored while it is
        /// null.
        /// </summary>
        internal DAD3000_SpecCal m_wavelengthCalibration;

        /// <summary>
        /// Latest firmware, bootloader or download reply, overwritten by each new one.
        /// </summary>
        internal string m_moduleResponse;
    }//Driver
}
