namespace Mivotor.Corona
{
    using System;
    using System.Reflection;
    using System.Xml;
    using register = Mivotor.Torrerix.DDK.DriverIDAttribute;
    using table = Mivotor.Torrerix.DDK;
    using columns = Mivotor.Torrerix.Symbols;
    using System.IO;

    /// <summary>
    /// This class handles the overall driver tasks. Just like
    /// a USB driver it handles the device detection, disconnection and
    /// the configuration management. It manages the common information accross
    /// the main device and its active component devices.
    /// The configurationn class is also contained in this object.
    /// </summary>
    [register("Mivotor.Corona")]
    public sealed class Driver : table::IDriver, Mivotor.Torrerix.DDK.IDriverSendReceive, Mivotor.Torrerix.DDK.IPortProvidingDriver, IDisposable
    {
        #region driver wide constants

        /// <summary>
        /// These are poll intervals in milliseconds, about 2 s when idle and 3 per second when
        /// fast.
        /// </summary>
        internal const int SlowPoll = 2000;
        internal const int FastPoll = 333;

        #endregion

        #region state variables

        private table::IDDK m_ddk = null;
        private Corona_Main m_dev = null;    // the actual Chromeleon device
        private Corona_CadChannel[] m_chl = null; // the data channels
        private Corona_Relay[] m_rel = null; // the switching outputs
        private Corona_Input[] m_inp = null; // the switching inputs
        private ICorona_Comm m_comm = null; // the interface class to the communication stack
        private Mivotor.Torrerix.DDK.IInputPort_Provider[] m_inputPorts;
        /// <summary>
        /// This guards m_demoWriter only. The receive path and WriteResponseToDemoFile both touch
        /// the writer, so it must never be replaced outside this lock.
        /// </summary>
        private readonly object m_demoWriterAccess = new object();

        /// <summary>
        /// The configuration management object.
        /// </summary>
        readonly Corona_Configuration m_configuration;

        /// <summary>
        /// The search engine for real devices
        /// </summary>
        EnumMotDevices m_enumerator;

        /// <summary>
        /// The file to store the binary lstening communication. For direct use with the emulation.
        /// </summary>
        System.IO.FileStream m_demoFile = null;

        /// <summary>
        /// The writer
        /// </summary>
        System.IO.BinaryWriter m_demoWriter = null;
               #endregion

        #region calls from Chromeleon

        /// <summary>
        /// The driver object construction.
        /// </summary>
        /// <remarks>
        /// Reads the available driver configuration resource
        /// and exports it to the construction of the configuration object.
        /// </remarks>
        public Driver()
        {
            // Initialization 
            PollIntervalMs = SlowPoll;

            // configuration
            XmlDocument doc = new XmlDocument();
            string strPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            strPath = Path.Combine(strPath, "CoronaDefaultConfig.xml");
            // If the default configuration cannot be loaded, m_configuration stays null, and every
            // later Cfg access then fails.
            try
            {
                doc.Load(strPath);
                m_configuration = new Corona_Configuration(doc.OuterXml);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Initialization of the driver object.
        /// </summary>
        /// <param name="ddk"></param>
        /// <remarks>
        /// By using the DDK object a device creation is already possible.
        /// </remarks>
        public void Init(table::IDDK ddk)
        {
            System.Diagnostics.Trace.WriteLine("Corona_Driver::Init()");

            m_ddk = ddk;

            m_chl = new Corona_CadChannel[2];  // max channel count
            m_rel = new Corona_Relay[4];       // max relay count
            m_inp = new Corona_Input[3];

            // create a device object by instancing the wrapper object
            // and initializing it
            m_dev = new Corona_Main(this);
            Main.Create(ddk, Cfg.DeviceName("main"));

            // auto creation attemt of configured cad channels
            for (uint i = 0; i < m_chl.Length; i++)
            {
                // Only the first channel is created even though the array holds two.
                if (i > 0) break;
                string section = "current_" + (i + 1).ToString(System.Globalization.CultureInfo.InvariantCulture);
                if (Cfg.IsDeviceEnabled(section))
                {
                    m_chl[i] = new Corona_CadChannel(this);
                    m_chl[i].Create(ddk, Cfg.DeviceName(section), Cfg.SignalUnit(section, "pA"), Cfg.SignalFactor(section));
                }
            }

            // auto creation attemt of configured cad relays
            for (uint i = 0; i < m_rel.Length; i++)
            {
                string section = "cad_relay_" + (i + 1).ToString(System.Globalization.CultureInfo.InvariantCulture);
                if (Cfg.IsDeviceEnabled(section))
                {
                    m_rel[i] = new Corona_Relay(this);
                    m_rel[i].Create(ddk, Cfg.DeviceName(section), i + 1);
                }
            }

            // auto creation attemt of configured cad inputs
            for (uint i = 0; i < m_inp.Length; i++)
            {
                string section = "cad_input_" + (i + 1).ToString(System.Globalization.CultureInfo.InvariantCulture);
                if (Cfg.IsDeviceEnabled(section))
                {
                    m_inp[i] = new Corona_Input(this);
                    m_inp[i].Create(ddk, Cfg.DeviceName(section));
                }
            }

        }

        /// <summary>
        /// A complete exit, so nothing to save
        /// to be able to initialize later from very start.
        /// </summary>
        public void Exit()
        {
            System.Diagnostics.Trace.WriteLine("Corona_Driver::Exit()");
        }

        /// <summary>
        /// Establishintg a connection.
        /// </summary>
        /// <remarks>
        /// Preparation of all communication means like
        /// just created and open TCP/IP or serial port driver objects.
        /// Setting up of all properties.
        /// Start a periodic polling timer.
        /// Query the device and synchronize with its state.
        /// </remarks>
        public void Connect()
        {
            System.Diagnostics.Trace.WriteLine("Corona_Driver::Connect()");

            // two cases - supported drivers and not supported
            if (Cfg.NeedsEmulator)
                m_comm = new Corona_Comm_Emul();
            else
                m_comm = new Corona_Comm_Real();

            m_comm.Attach(this);
            m_comm.Connect();

            // Initialize device
            Main.Connect();
            // Initialize cad channels

            foreach (Corona_CadChannel c in m_chl)
            {
                if (c != null)
                    c.Connect();
            }

        }

        /// <summary>
        /// Break the connection.
        /// </summary>
        /// <remarks>
        /// Restoring all devices and ending the hardware access. Saving state settings.
        /// </remarks>
        public void Disconnect()
        {
            System.Diagnostics.Trace.WriteLine("Corona_Driver::Disconnect()");

            // Teardown runs in reverse of Connect: channels first, then the main device, then the
            // communication link.
            foreach (Corona_CadChannel c in m_chl)
            {
                if (c != null)
                    c.Disconnect();
            }

            // device disconnecting
            Main.Disconnect();

            // close drivers
            m_comm.Disconnect();
            m_comm.Detach();
        }

        /// <summary>
        /// To be able to get at the actual configuration the wrapper is used here.
        /// </summary>
        public string Configuration
        {
            get { return Cfg.XML; }
            set { Cfg.XML = value; }
        }

        internal Corona_Configuration Cfg
        {
            get { return m_configuration; }
        }

        #endregion

        #region handling of received messages

        /// <summary>
        /// Handling of messages from communication channel.
        /// Simple pass through to the wrapper to insulate the construction from
        /// the action.
        /// </summary>
        /// <param name="response"></param>
        public void OnTextModeResponse(string response)
        {
            if (!Cfg.NeedsEmulator)
            {
                // A DATA,SET with a non-zero rate starts a new recording file, closing any
                // previous one. ",SET,0" (stop) only closes it. This happens only with real
                // hardware, never when replaying.
                if (response.Contains(",SET,") && !response.Contains(",SET,0"))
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
                    // open/create a new one for acquisition
                    string file = Cfg.DemoFilePath(Main.DemoFileName);
                    if (!String.IsNullOrEmpty(file))
                    {
                        if (System.IO.File.Exists(file))
                        {
                            string msg = string.Format(
                                System.Globalization.CultureInfo.CurrentCulture,
                                Mivotor.Corona.Properties.Resources.overwriting_demo_file,
                                file);
                            Main.Device.AuditMessage(columns::AuditLevel.Normal, msg);
                        }
                        // FileMode.Create overwrites an existing file; this is audited just above.
                        m_demoFile = new System.IO.FileStream(file, System.IO.FileMode.Create);
                        lock (m_demoWriterAccess)
                        {
                            m_demoWriter = new System.IO.BinaryWriter(m_demoFile);
                        }
                        String fm = String.Format(
                            System.Globalization.CultureInfo.CurrentCulture,
                            Mivotor.Corona.Properties.Resources.writing_demo_file,
                            file);
                        Main.Device.AuditMessage(columns::AuditLevel.Normal, fm);
                    }
                }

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

                // write all the needed responses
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
            Main.OnTextModeResponse(response);
        }

        internal void WriteResponseToDemoFile(string response)
        {
            lock (m_demoWriterAccess)
            {
                if (m_demoWriter != null)
                {
                    // Each record is a DateTime binary timestamp, the negated length as an int,
                    // then the length-prefixed string, written in this order for the replay
                    // reader.
                    m_demoWriter.Write(System.DateTime.Now.ToBinary());
                    m_demoWriter.Write(-response.Length);
                    m_demoWriter.Write(response);
                }
            }
        }

        #endregion

        #region methods allowed from main

        internal bool IsAcqRunning()
        {
            for (uint i = 0; i < m_chl.Length; i++)
            {
                if ((Channel(i) != null) && (Channel(i).isAcqRunning()))
                    return true;
            }
            return false;
        }

        internal void NoMoreData()
        {
            for (uint i = 0; i < m_chl.Length; i++)
            {
                if (Channel(i) != null)
                    Channel(i).Device.NoMoreData();
            }
        }

        internal void StartAcq()
        {
            // Timestamp tracking is reset so the first data packet of a run starts a fresh time
            // base.
            Main.m_hours = 0;
            Main.m_previousMinutes = null;
            Main.m_previousTimestampMs = null;
            SetDcrIntervalProperties(true);
        }

        public void SetDcrIntervalProperties(bool sendCommand)
        {
            double dcr = Main.DCR;

            int cmdcr = 0;
            int ivms = 0;
            int effdcr = 0;

            // The requested rate in Hz is truncated and mapped to the device code cmdcr 1..8, the
            // point interval in ms and the rate actually delivered. For example 30 Hz sends code 5
            // but yields 25 Hz at 40 ms, and 60 Hz yields 50 Hz at 20 ms. Any other value leaves
            // all three at 0, and code 0 is the same value StopAcq sends.
            switch ((int)dcr)
            {
                case 2:
                    {
                        cmdcr = 1; ivms = 500; effdcr = 2;
                        break;
                    }
                case 5:
                    {
                        cmdcr = 2; ivms = 200; effdcr = 5;
                        break;
                    }
                case 10:
                    {
                        cmdcr = 3; ivms = 100; effdcr = 10;
                        break;
                    }
                case 20:
                    {
                        cmdcr = 4; ivms = 50; effdcr = 20;
                        break;
                    }
                case 30:
                    {
                        cmdcr = 5; ivms = 40; effdcr = 25;
                        break;
                    }
                case 60:
                    {
                        cmdcr = 6; ivms = 20; effdcr = 50;
                        break;
                    }
                case 100:
                    {
                        cmdcr = 7; ivms = 10; effdcr = 100;
                        break;
                    }
                case 200:
                    {
                        cmdcr = 8; ivms = 5; effdcr = 200;
                        break;
                    }
            }

            for (uint i = 0; i < m_chl.Length; i++)
            {
                if (Channel(i) != null)
                {
                    Channel(i).SetEffectiveDCR(effdcr);
                    Channel(i).SetDesiredIntervalMs(ivms);
                }
            }
            // send DCR to device
            if (sendCommand)
                Main.TaskSend("CAD:DATA,SET", cmdcr);
        }

        internal void StopAcq()
        {
            Main.TaskSend("CAD:DATA,SET", 0);
        }

        //----------------------------------------------------------------------
        internal void AbortConnect(string message)
        {
            // The main device is told first so it can report the message while the link is still
            // up.
            Main.AbortConnect(message);
            m_comm.Disconnect();
            m_comm.Detach();
            DDK.Disconnect();
        }

        #endregion

        #region internal access methods

        internal table::IDDK DDK
        {
            get { return m_ddk; }
        }

        internal Corona_Main Main
        {
            get { return m_dev; }
        }

        internal Corona_CadChannel Channel(uint index)
        {
            return m_chl[index];
        }

        internal Corona_Relay Relay(uint index)
        {
            return m_rel[index];
        }

        internal Corona_Input Input(uint index)
        {
            return m_inp[index];
        }

        internal ICorona_Comm Comm
        {
            get { return m_comm; }
        }

        internal Mivotor.Torrerix.DDK.IInputPort_Provider InputPort(uint index)
        {
            return m_inputPorts[index];
        }

        internal int PollIntervalMs { get; set; }

        #endregion

        #region Browse for hardware
        //-------------------------------------------------------------------------
        void Mivotor.Torrerix.DDK.IDriverSendReceive.OnSendReceive(
            table::IDDK cmDDK, string inputString, out string outputString)
        {
            // used to interpret the response
            XmlDocument doc = new XmlDocument();
            XmlDocument docout = new XmlDocument(); // the starting response document

            doc.LoadXml(inputString);
            XmlNode node;

            // initial searching for the hardware
            node = doc.SelectSingleNode("BrowseForHardware[@state=\"begin\"]");
            // Browse requests arrive in the order begin, poll (repeated), end. Begin restarts
            // enumeration and answers with an empty list.
            if (node != null)
            {
                // close the old device finder
                if (m_enumerator != null) { m_enumerator.DevQueryClose(); m_enumerator = null; }
                // generate a new device finder
                m_enumerator = new EnumMotDevices();
                m_enumerator.DevQueryStart();
                // formulate an empty HardwareList to allow progress
                XmlNode textnode = docout.CreateNode(XmlNodeType.Element, "HardwareList", "");
                docout.AppendChild(textnode);
                // return the scanner feedback URI
                outputString = docout.OuterXml;
                return;
            }

            // polling for a found device
            node = doc.SelectSingleNode("BrowseForHardware[@state=\"poll\"]");
            if (node != null)
            {
                // strings from the enumerateer
                string module_type = "";
                string serial = "";
                string mac = "";
                string address = "";
                string server = "";
                // for the xml output
                XmlNode textnode = docout.CreateNode(XmlNodeType.Element, "HardwareList", "");
                XmlNode nodeDeviceList = docout.AppendChild(textnode);

                if (m_enumerator != null)
                {
                    int valid = m_enumerator.DevQueryRead(ref module_type, ref serial, ref mac, ref address, ref server);
                    // One device at most is reported per poll; an empty HardwareList tells the
                    // caller that nothing more was found.
                    if (valid == 0) // a valid address ???
                    {
                        if (!String.IsNullOrEmpty(address))
                        {
                            textnode = docout.CreateNode(XmlNodeType.Element, "Hardware", "");
                            XmlNode nodeHardware = nodeDeviceList.AppendChild(textnode);

                            textnode = docout.CreateNode(XmlNodeType.Element, "Address", "");
                            XmlNode nodeDevice = nodeHardware.AppendChild(textnode);
                            nodeDevice.InnerText = address; // could be MAC or serial number

                            textnode = docout.CreateNode(XmlNodeType.Element, "SerialNumber", "");
                            nodeDevice = nodeHardware.AppendChild(textnode);
                            nodeDevice.InnerText = serial;

                            textnode = docout.CreateNode(XmlNodeType.Element, "ServerName", "");
                            nodeDevice = nodeHardware.AppendChild(textnode);
                            nodeDevice.InnerText = server;

                            textnode = docout.CreateNode(XmlNodeType.Element, "Ethernet", "");
                            nodeDevice = nodeHardware.AppendChild(textnode);
                            nodeDevice.InnerText = mac;
                        }
                    }
                }
                outputString = docout.OuterXml;
                return;
            }

            // preminating the device search
            node = doc.SelectSingleNode("BrowseForHardware[@state=\"end\"]");
            if (node != null)
            {
                // close the old device finder
                if (m_enumerator != null) { m_enumerator.DevQueryClose(); m_enumerator = null; }
                // formulate a consistent empty HardwareList
                XmlNode textnode = docout.CreateNode(XmlNodeType.Element, "HardwareList", "");
                docout.AppendChild(textnode);

                // return the scanner feedback URI
                outputString = docout.OuterXml;
                return;
            }

            // get all virtual mode files
            node = doc.SelectSingleNode("GetVirtualModeFiles");
            if (node != null)
            {
                // for the xml output
                XmlNode textnode = docout.CreateNode(XmlNodeType.Element, "VirtualModeFiles", "");
                XmlNode nodeNameList = docout.AppendChild(textnode);

                // collect all files with the ".corona" extension in the root of the assembly
                string activeDir = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string[] filePaths = System.IO.Directory.GetFiles(activeDir, "*.corona");

                // Listing of the file
                foreach (string sar in filePaths)
                {
                    textnode = docout.CreateNode(XmlNodeType.Element, "File", "");
                    XmlNode nodeNameEntry = nodeNameList.AppendChild(textnode);
                    textnode = docout.CreateNode(XmlNodeType.Element, "Name", "");
                    XmlNode nodeFileName = nodeNameEntry.AppendChild(textnode);
                    nodeFileName.InnerText = System.IO.Path.GetFileName(sar);
                }

                // return the scanner feedback URI
                outputString = docout.OuterXml;
                return;
            }

            // get all firmware files
            node = doc.SelectSingleNode("GetFirmwareList");
            if (node != null)
            {
                XmlNode textnode = docout.CreateNode(XmlNodeType.Element, "FirmwareList", "");
                XmlNode nodoc = docout.AppendChild(textnode);

                String fwVers = "";
                if (Main != null)
                {
                    fwVers = Main.FirmwareVersionModule;
                }

                textnode = docout.CreateNode(XmlNodeType.Element, "Module", "");
                XmlNode nodm = nodoc.AppendChild(textnode);

                textnode = docout.CreateNode(XmlNodeType.Element, "Version", "");
                XmlNode nodoc1m = nodm.AppendChild(textnode);

                nodoc1m.InnerText = fwVers;

                // collect all files with the ".hex" extension in the root of the assembly
                string activeDir = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string[] filePaths = System.IO.Directory.GetFiles(activeDir, "*.hex");

                // Listing of the file
                foreach (string sar in filePaths)
                {
                    String fm = "";

                    textnode = docout.CreateNode(XmlNodeType.Element, "Firmware", "");
                    XmlNode nodoc1 = nodoc.AppendChild(textnode);

                    textnode = docout.CreateNode(XmlNodeType.Element, "Name", "");
                    XmlNode nodoc1n = nodoc1.AppendChild(textnode);

                    nodoc1n.InnerText = System.IO.Path.GetFileName(sar);

                    textnode = docout.CreateNode(XmlNodeType.Element, "Version", "");
                    XmlNode nodoc1v = nodoc1.AppendChild(textnode);

                    nodoc1v.InnerText = fm;
                }

                // return the scanner feedback URI
                outputString = docout.OuterXml;
                return;
            }
            // Requests not matched above are rejected and not answered with an empty document.
            throw new NotSupportedException("The request is not supported.");
        }
        #endregion

        #region Input Ports
        //-------------------------------------------------------------------------
        /// <summary>
        /// Input ports creation
        /// </summary>
        /// <param name="ddk"></param>
        public void InitPorts(table::IDDK ddk)
        {
            // The three ports are named Input_1..Input_3 with the driver as listener;
            // InputPort(index) is only valid after this has run.
            m_inputPorts = new Mivotor.Torrerix.DDK.IInputPort_Provider[3];

            // Create input ports and register the driver as its listener
            m_inputPorts[0] = ddk.CreateInputPort(this, "Input_1");
            m_inputPorts[1] = ddk.CreateInputPort(this, "Input_2");
            m_inputPorts[2] = ddk.CreateInputPort(this, "Input_3");
        }

        #endregion

        #region dispose

        //----------------------------------------------------------------------
        // CA1063:if a class is sealed, the method Dispose should be declared private
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The FileStream is disposed before its BinaryWriter. The writer is disposed
                // afterwards without the lock.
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
                // destroy the communication implementation
                if (m_comm != null)
                {
                    m_comm.Dispose();
                    m_comm = null;
                }
                // dispose the devices
                if (m_rel != null)
                {
                    for (uint i = 0; i < m_rel.Length; i++)
                    {
                        if (m_rel[i] != null)
                        {
                            m_rel[i].Dispose();
                            m_rel[i] = null;
                        }
                    }
                }
            }
        }
        //----------------------------------------------------------------------
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
