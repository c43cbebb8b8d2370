/*
 * Implements a device driver that loads its default configuration, connects to the instrument over
 * USB or an emulated link, and answers text and XML requests from the host. Construction reads the
 * default configuration file; Init then builds the device object, and Connect and Disconnect open
 * and close the shared m_comm link. OnSendReceive is the single entry for host requests: it splits
 * on '#' and dispatches to valve count, firmware version, hardware-option reads, a begin/poll/end
 * hardware browse, and a three-step firmware download. The download relies on state kept between
 * calls (m_comm, m_Stream, m_NeedToConnect), so StartDownloadFW must precede repeated DownloadFW
 * calls and a final EndDownloadFW.
 */
namespace Mivotor.Torrerix.IntegralSS
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Xml;
    using System.Diagnostics;
    using Mivotor.Torrerix.DDK;
    using Mivotor.Torrerix.IntegralSS.Properties;
    using Mivotor.Torrerix.CmUsbTcpCommImp;

    [DriverID("Mivotor.Integral.SS")]
    public partial class Driver : IDriver, IDriverSendReceive, IDisposable
    {
        /// <summary> Contains the default configuration of the driver. </summary>

        readonly Configuration m_Configuration;

        /// <summary>
        /// The product name used to identify the device on the USB connection.
        /// </summary>

        static readonly string m_DriverStringName = "SSPA";
        
        /// <summary> The driver's access to Chromeleon's services. </summary>

        IDDK m_DDK;

        /// <summary> Represents the device to Chromeleon. </summary>

        IntegralSSDevice m_Device;

        /// <summary>
        /// Enumerate the usb device.
        /// </summary>

        MEnumUsbUdpDevices m_Enumerator;

        /// <summary>
        /// usb communication class
        /// </summary>

        IUsbCommunication m_comm;
        
        /// <summary>
        /// Firmware image opened by StartDownloadFw and read 1024 bytes per DownloadFw call.
        /// EndDownloadFw closes it, and Dispose releases it if it is still open.
        /// </summary>
        FileStream m_Stream;

        /// <summary>
        /// Set by StartDownloadFw when it had to close an existing connection, so that
        /// EndDownloadFw calls Connect again afterwards.
        /// </summary>
        bool m_NeedToConnect;

        /// <summary>
        /// Set by GetFirmwareVersion only when it opened its own connection, so that only that
        /// temporary link is closed and an existing one stays open.
        /// </summary>
        bool m_NeedToDisConnect;

        public readonly object DataLock = new object();

        /// <summary>
        /// Loads the XML file from the directory of the executing assembly. Any load or parse
        /// failure is traced and rethrown, so the driver cannot be constructed without that file;
        /// m_Configuration is readonly and is set only here.
        /// </summary>
        public Driver()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                path = Path.Combine(path, "IntegralSSDefaultConfiguration.xml");
                doc.Load(path);
                m_Configuration = new Configuration(doc.OuterXml);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                throw;
            }
        }

        /// <summary>
        /// Passes the XML straight through to the configuration object; a new value replaces the
        /// settings that Init and Connect later read (device name, demo mode, USB address).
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

        /// <summary>
        /// Requires Init to have run, since m_Device is used here. Demo read mode gets an emulated
        /// link; every other mode gets a real USB link bound to the configured address and product
        /// name.
        /// </summary>
        public void Connect()
        {
            if (Cfg.DemoMode() == DemoModeType.DemoModeRead)
                m_comm = new IEmulComm();
            else
                m_comm = new IRealComm();

            m_Device.OnConnect();
            m_comm.Attach(this);
            m_comm.SetAddress(Cfg.UsbAddress());
            m_comm.SetProductName(m_DriverStringName);
            m_comm.Connect();
        }

        /// <summary>
        /// Reverses Connect: notifies the device, disconnects, detaches, disposes the link if it
        /// supports IDisposable, and clears m_comm. The firmware methods read that null through
        /// Comm to tell that no connection is open. Connect must have run first.
        /// </summary>
        public void Disconnect()
        {
            m_Device.OnDisconnect();
            m_comm.Disconnect();
            m_comm.Detach();
            IDisposable res = m_comm as IDisposable;
            if (res != null)
            {
                res.Dispose();
            }
            m_comm = null;
        }

        public void Exit()
        {
            m_Device.Exit();
        }

        /// <summary>
        /// Stores the host services and creates the device under the configured name. This must run
        /// before Connect, Exit or any request that reads Main.
        /// </summary>
        public void Init(IDDK ddk)
        {
            m_DDK = ddk;
            string deviceName = Cfg.DeviceName();
            m_Device = new IntegralSSDevice(this, ddk, deviceName);
            m_Device.Init();
        }

        /// <summary>
        /// The command name is the text before the first '#', and arguments follow by position. For
        /// example, "StartDownloadFW#addr#file.bin" gives sep[1] = "addr" and sep[2] = "file.bin".
        /// The output starts empty, so a case that sets nothing (GetUSBDeviceSN) replies with an
        /// empty string.
        /// </summary>
        public void OnSendReceive(IDDK cmDDK, string inputString, out string outputString)
        {
            outputString = string.Empty;
            string[] sep = inputString.Split('#');
            string cmd = sep[0];
            switch (cmd)
            {
                case "GetNumberOfValves":
                    // Reports the device's stream-valve count as decimal text.
                    outputString = this.Main.StreamValves.ToString(); 
                    break;

                case "GetDownloadFW":
                    { 
                    string udpAdress = sep[1];
                    this.GetFirmwareVersion(udpAdress, ref outputString);
                    break;
                    }

                case "StartDownloadFW":
                    { 
                    string sAdress = sep[1];
                    string strFileName = sep[2];
                    this.StartDownloadFw(sAdress, strFileName, ref outputString);
                    break;
                    }
                case "DownloadFW":
                    this.DownloadFw(ref outputString);
                    break;

                case "EndDownloadFW":
                    this.EndDownloadFw(ref outputString);
                    break;

                case "GetUSBDeviceSN":
                    break;

                default:
                    // Input that matches none of the plain names is treated as XML. If
                    // Command.GetName fails, cmd keeps the text before the first '#' and the
                    // request falls through to ProcessSpecialRequest.
                    try
                    {
                        cmd = Command.GetName(inputString);
                    }
                    catch { }

                    if (cmd == CommandHardwareOptions.CommandName)
                    {
                        try
                        {
                            CommandHardwareOptions com = CommandHardwareOptions.Create(inputString);

                            string hwOption = string.Empty;

                            // A simulated request gets a fixed placeholder with the same seven
                            // '#'-separated fields as a real read: options, streams, temperature,
                            // CPI, degasser, blender and version.
                            if (com.IsSimulated)
                            { 
                                hwOption = uint.MaxValue.ToString() + "#" + uint.MaxValue.ToString() + "#0#0#0#0#0.0.0";
                            }
                            else
                            { 
                                GetHardwareOptions(com.UsbAddress, out hwOption);
                            }
                            
                            CommandHardwareOptionsResponse resp = new CommandHardwareOptionsResponse(hwOption);
                            outputString = resp.GetXmlText();
                        }
                        catch (Exception e)
                        {
                            // Any failure while reading options is returned to the host as an XML
                            // exception response instead of propagating.
                            CommandExceptionResponse resp = new CommandExceptionResponse(cmd, e);
                            outputString = resp.GetXmlText();
                        }
                    }
                    else
                    {
                        ProcessSpecialRequest(inputString, out outputString);
                    }
                    break;
            }
        }

        /// <summary>
        /// Handles the hardware browse, whose root element BrowseForHardware carries a state
        /// attribute. "begin" starts a USB enumeration filtered by product name, each "poll" reads
        /// one result, and "end" closes it. Every reply is a HardwareList; a poll adds at most one
        /// Hardware child. Any other XML throws.
        /// </summary>
        void ProcessSpecialRequest(string inputString, out string outputString)
        {
            XmlDocument doc = new XmlDocument();
            XmlDocument docResponse = new XmlDocument();
            docResponse.CreateNode(XmlNodeType.Element, "BrowseForHardware", string.Empty);
            docResponse.LoadXml(inputString);
            XmlNode node = docResponse.SelectSingleNode("BrowseForHardware[@state=\"begin\"]");
            if (node != null)
            {
                // Closes a query left over from an earlier begin so that a repeated begin does not
                // leave two enumerations open.
                if (null != m_Enumerator)
                {
                    m_Enumerator.DevQueryClose();
                    m_Enumerator = null;
                }

                m_Enumerator = new MEnumUsbUdpDevices();

                // Filters the enumeration by the same product name used when connecting.
                MUsbTcpDeviceId devId = new MUsbTcpDeviceId();
                devId.SetProduct(m_DriverStringName);
                m_Enumerator.Attach(devId);
                m_Enumerator.DevQueryStart();

                XmlNode element = doc.CreateNode(XmlNodeType.Element, "HardwareList", "");
                doc.AppendChild(element);
                outputString = doc.OuterXml;
                return;
            }

            node = docResponse.SelectSingleNode("BrowseForHardware[@state=\"poll\"]");
            if (node != null)
            {
                XmlNode element = doc.CreateNode(XmlNodeType.Element, "HardwareList", string.Empty);
                XmlNode hardwareList = doc.AppendChild(element);
                if (null != m_Enumerator)
                {
                    string databuffer = string.Empty;
                    string serialNumber = string.Empty;
                    string ethernet = string.Empty;
                    string address = string.Empty;
                    string serverName = string.Empty;
                    // An empty address means the enumerator had nothing to report this time, so
                    // the poll returns an empty HardwareList.
                    m_Enumerator.DevQueryRead(ref databuffer, ref serialNumber, ref ethernet, ref address, ref serverName);
                    if (!string.IsNullOrEmpty(address))
                    {
                        element = doc.CreateNode(XmlNodeType.Element, "Hardware", "");
                        XmlNode newNode = hardwareList.AppendChild(element);
                        element = doc.CreateNode(XmlNodeType.Element, "Address", "");
                        newNode.AppendChild(element).InnerText = address;
                        element = doc.CreateNode(XmlNodeType.Element, "SerialNumber", "");
                        newNode.AppendChild(element).InnerText = serialNumber;
                        element = doc.CreateNode(XmlNodeType.Element, "ServerName", "");
                        newNode.AppendChild(element).InnerText = serverName;
                        element = doc.CreateNode(XmlNodeType.Element, "Ethernet", "");
                        newNode.AppendChild(element).InnerText = ethernet;
                    }
                }

                outputString = doc.OuterXml;
                return;
            }

            node = docResponse.SelectSingleNode("BrowseForHardware[@state=\"end\"]");
            if (node != null)
            {
                // An end without a prior begin still replies with an empty list.
                if (null != m_Enumerator)
                {
                    m_Enumerator.DevQueryClose();
                    m_Enumerator = null;
                }
                XmlNode element = doc.CreateNode(XmlNodeType.Element, "HardwareList", "");
                doc.AppendChild(element);
                outputString = doc.OuterXml;
                return;
            }

            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Maps raw type codes 0x10 to 3 and 0x11 to 4; all other values pass through unchanged, so
        /// 2 stays 2.
        /// </summary>
        internal static void ConvertOptionToIndex(ref ushort option)
        {
            if (0x10 == option)
                option = 3;
            else if (0x11 == option)
                option = 4; 
        }

        /// <summary>
        /// Builds six '#'-separated fields: the raw options word, the raw streams word, then four
        /// type values that are "0" whenever their gating bit is clear. For example, options 0x6
        /// and streams 0 give "6#0#0#&lt;type 106&gt;#&lt;type 109&gt;#0".
        /// </summary>
        internal static string ReadHardwareOption(IUsbCommunication comm)
        {
            string hardwareOptions;
            try
            {
                // One buffer is reused for every read. Only its first 4 or 2 bytes are decoded, in
                // the machine's byte order.
                byte[] buffer = new byte[32];
                UInt32 options, stream;

                // installed options
                comm.SendGetCmd((UInt16)769, buffer, 4);
                // The options word decides which of the later type reads take place.
                options = BitConverter.ToUInt32(buffer, 0);
                hardwareOptions = options.ToString() + "#";

                // installed Streams
                comm.SendGetCmd((UInt16)770, buffer, 4);
                stream = BitConverter.ToUInt32(buffer, 0);
                hardwareOptions += stream.ToString();

                // Temperature Sensor
                hardwareOptions += "#";

                UInt16 number;
                // Bit 0x4000 of the streams word, not of the options word, gates the temperature
                // sensor field; it is the pressure transducer's bit, so its type is read.
                if ((stream & 0x4000) > 0)
                {
                    comm.SendGetCmd((UInt16)ControlCmd.cmdGetPressureTransducerType, buffer, 2);
                    number = BitConverter.ToUInt16(buffer, 0);
                    hardwareOptions += number.ToString();
                }
                else
                    hardwareOptions += "0";

                // CPI
                hardwareOptions += "#";

                // The CPI field reads rotary valve 1's type (106), whose bit 0x2 of the options
                // word gates it.
                if ((options & 0x2) > 0)
                {
                    comm.SendGetCmd((UInt16)106, buffer, 2);
                    number = BitConverter.ToUInt16(buffer, 0);
                    ConvertOptionToIndex(ref number);
                    hardwareOptions += number.ToString();
                }
                else
                    hardwareOptions += "0";

                // Degasser
                hardwareOptions += "#";

                // Bit 0x4 of the options word gates the degasser field, read with command 109.
                if ((options & 0x4) > 0)
                {
                    comm.SendGetCmd((UInt16)109, buffer, 2);
                    number = BitConverter.ToUInt16(buffer, 0);
                    ConvertOptionToIndex(ref number);
                    hardwareOptions += number.ToString();
                }
                else
                    hardwareOptions += "0";

                // Blender 
                hardwareOptions += "#";
                // Bit 0x8 of the options word gates the blender field, read with command 112.
                if ((options & 0x8) > 0)
                {
                    comm.SendGetCmd((UInt16)112, buffer, 2);
                    number = BitConverter.ToUInt16(buffer, 0);
                    ConvertOptionToIndex(ref number);
                    hardwareOptions += number.ToString();
                }
                else
                    hardwareOptions += "0";
            }
            catch (SEHException e)
            {
                Trace.Write(e.Message);
                // On failure the result is six zeros, which keeps the field count intact; callers
                // that append a version still end up with seven fields.
                hardwareOptions = "0#0#0#0#0#0";
            }
            catch (Exception e)
            {
                Trace.Write(e.Message);
                hardwareOptions = "0#0#0#0#0#0";
            }

            return hardwareOptions;
        }

        /// <summary>
        /// Opens a temporary real connection separate from m_comm and appends the firmware version
        /// as a seventh field, either freshly read or taken from Main.FirmwareVer. StopDownload
        /// closes the temporary link on success and on failure; ucomm may still be null there,
        /// which StopDownload accepts.
        /// </summary>
        string GetConfigurationString(string usbAddress, bool updateVer)
        {
            string hardwareOptions;
            IUsbCommunication ucomm = null;
            try
            {
                ucomm = new IRealComm();
                ucomm.Attach(this);
                ucomm.SetAddress(usbAddress);
                ucomm.SetProductName(m_DriverStringName);
                ucomm.Connect();
               
                hardwareOptions = ReadHardwareOption(ucomm);
                hardwareOptions += "#";

                // With updateVer false the version comes from the device's cached value, and
                // nothing is read for it.
                if (!updateVer)
                    hardwareOptions += Main.FirmwareVer;
                else
                    hardwareOptions += ReadFirmwareVersion(ucomm);

                StopDownload(ref ucomm);
            }
            catch (SEHException e)
            {
                Trace.WriteLine(e.Message);
                StopDownload(ref ucomm);
                // The failure result keeps seven fields, with version "0.0.0".
                hardwareOptions = "0#0#0#0#0#0#0.0.0";
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                StopDownload(ref ucomm);
                hardwareOptions = "0#0#0#0#0#0#0.0.0";
            }

            return hardwareOptions;
        }

        /// <summary>
        /// Chooses among three paths. With no link, an emulated link or a disconnected device, it
        /// reads options and version over a fresh connection. With a real link whose USB port is
        /// open, it returns the cached option string and version without any device traffic. With a
        /// real link whose port is closed, it reads options afresh but uses the cached version.
        /// </summary>
        internal void GetHardwareOptions(string usbAddress, out string hardwareOptions)
        {
            if (null == m_comm || ((m_comm as IEmulComm) != null) || !m_Device.IsConnected)
            {
                hardwareOptions = GetConfigurationString(usbAddress, true);
                return;
            }

            if (m_comm.GetUsbComm().IsOpenUSB())
            {
                hardwareOptions = Main.OptionString;
                hardwareOptions += "#";
                hardwareOptions += Main.FirmwareVer;
            }
            else
            {
                hardwareOptions = GetConfigurationString(usbAddress, false);
            }
        }

        /// <summary>
        /// Takes the first byte of each of three replies and formats them as major.minor.build. For
        /// example, bytes 2, 5 and 17 give "2.5.17". Any failure returns "0.0.0".
        /// </summary>
        static string ReadFirmwareVersion(IUsbCommunication comm)
        {
            string readBuffer;
            try
            {
                byte[] szBuffer = new byte[32];

                comm.SendGetCmd((UInt16)ControlCmd.cmdGetMajorVersion, szBuffer, 2);
                byte Ver_Major = szBuffer[0];

                comm.SendGetCmd((UInt16)ControlCmd.cmdGetMinorVersion, szBuffer, 2);
                byte ver_Minor = szBuffer[0];

                comm.SendGetCmd((UInt16)ControlCmd.cmdGetBuildVersion, szBuffer, 2);
                byte Ver_Build = szBuffer[0];

                readBuffer = string.Format("{0}.{1}.{2}", Ver_Major, ver_Minor, Ver_Build);
            }
            catch (SEHException e)
            {
                Trace.Write(e.Message);
                readBuffer = "0.0.0";
            }
            catch (Exception e)
            {
                Trace.Write(e.Message);
                readBuffer = "0.0.0";
            }

            return readBuffer;
        }

        /// <summary>
        /// Reuses the open connection if there is one; otherwise it opens m_comm on the given
        /// address and closes it afterwards. The catch handlers stop m_comm whichever path opened
        /// it, so after a failure Comm reads null.
        /// </summary>
        internal void GetFirmwareVersion(string usbAddress, ref string outputString)
        {
            try
            {
                m_NeedToDisConnect = false;
                if (null == Comm)
                {
                    m_NeedToDisConnect = true;
                    m_comm = new IRealComm();
                    m_comm.Attach(this);
                    m_comm.SetAddress(usbAddress);
                    m_comm.SetProductName(m_DriverStringName);
                    m_comm.Connect();
                }

                outputString = ReadFirmwareVersion(m_comm);

                if (m_NeedToDisConnect)
                StopDownload(ref m_comm);
            }
            catch (SEHException e)
            {
                Trace.Write(e.Message);
                StopDownload(ref m_comm);
                outputString = "0.0.0";
            }
            catch (Exception e)
            {
                Trace.Write(e.Message);
                StopDownload(ref m_comm);
                outputString = "0.0.0";
            }
        }

        /// <summary>
        /// Stops the reader task, disconnects, detaches and nulls the caller's reference through
        /// ref. Unlike Disconnect, it neither notifies the device nor disposes the link. A null
        /// reference does nothing.
        /// </summary>
        private static void StopDownload(ref IUsbCommunication comm)
        {
            if (comm != null)
            {
                comm.StopReaderTask();
                comm.Disconnect();
                comm.Detach();
                comm = null;
            }
        }

        /// <summary>
        /// First download step. An open normal connection is closed through Disconnect, which
        /// notifies the device, and is flagged for reconnection in EndDownloadFw. A fresh real link
        /// to the given address then carries command 1 with no payload. The host sees "OK" or
        /// "ABORT" and, on "OK", goes on calling DownloadFW.
        /// </summary>
        internal void StartDownloadFw(string usbAddress, string fileName, ref string outputString)
        {
            try
            {
                m_NeedToConnect = false;

                if (null != Comm)
                {
                    m_NeedToConnect = true;
                    Disconnect();
                }

                m_comm = new IRealComm();
                m_comm.Attach(this);
                m_comm.SetAddress(usbAddress);
                m_comm.SetProductName(m_DriverStringName);
                m_comm.Connect();

                // The image file stays open across later calls until EndDownloadFw or Dispose
                // closes it.
                m_Stream = File.OpenRead(fileName);
                m_Stream.Seek(0, SeekOrigin.Begin);

                if ( m_comm.SendGetCmd((UInt16)1, (byte[])null, 0, (byte)3) )
                    outputString = "OK";
                else
                    outputString = "ABORT";
            }
            catch (SEHException e)
            {
                Trace.Write(e.Message);
                StopDownload(ref m_comm);
                outputString = "ABORT";
            }
            catch (Exception e)
            {
                Trace.Write(e.Message);
                StopDownload(ref m_comm);
                outputString = "ABORT";
            }
        }

        /// <summary>
        /// Each call sends the next chunk as command 2, always as the full 1024-byte buffer, which
        /// is freshly zeroed, so a short last chunk is zero-padded. For a 2500-byte file the calls
        /// return OK, OK, then DONE after 452 bytes. For a 2048-byte file they return OK, OK, then
        /// DONE on a third call that reads nothing and sends nothing.
        /// </summary>
        internal void DownloadFw(ref string outputString)
        {
            try
            {
                byte[] buffer = new byte[1024];
                int read = m_Stream.Read(buffer, 0, 1024);
                if (read > 0)
                {
                    if (m_comm.SendGetCmd((UInt16)2, buffer, 1024, (byte[])null, 0, (byte)3))
                        if (1024 == read)
                            outputString = "OK";
                        else
                            outputString = "DONE";
                    else
                        outputString = "ABORT";
                }
                else
                    outputString = "DONE";
            }
            catch (SEHException e)
            {
                Trace.Write(e.Message);
                outputString = "ABORT";
                // After an ABORT the link is stopped but m_Stream stays open until EndDownloadFw
                // or Dispose.
                StopDownload(ref m_comm);               
            }
            catch (Exception e)
            {
                Trace.Write(e.Message);
                outputString = "ABORT";
                StopDownload(ref m_comm);
            }
        }

        /// <summary>
        /// Closes the file, sends command 3, which returns a 2-byte status, stops the link, blocks
        /// the calling thread for 10 seconds, then reconnects if StartDownloadFw closed a
        /// connection. The success message is returned only when command 3 succeeded and its status
        /// is nonzero.
        /// </summary>
        internal void EndDownloadFw(ref string outputString)
        {
            try
            {
                byte[] buffer = new byte[32];
                m_Stream.Close();

                if (m_comm.SendGetCmd((UInt16)3, buffer, 2, (byte)3))
                    outputString = "DONE";
                else
                    outputString = "ABORT";

                StopDownload(ref m_comm);

                // status stays 0 when command 3 fails, which selects the failure message.
                ushort status = 0;
                if (outputString == "DONE")
                {
                    status = BitConverter.ToUInt16(buffer, 0);
                }

                System.Threading.Thread.Sleep(10000);

                // Connect uses the configured address and demo mode, not the address that was
                // passed to the download.
                if (m_NeedToConnect)
                    Connect();

                if (status > 0)
                    outputString = Resources.MSG_Download_OK;
                else
                    outputString = Resources.MSG_Download_Fail;
            }
            catch (SEHException e)
            {
                Trace.Write(e.Message);
                StopDownload(ref m_comm);
                outputString = "ABORT";
            }
            catch (Exception e)
            {
                Trace.Write(e.Message);
                StopDownload(ref m_comm);
                outputString = "ABORT";
            }
        }

        internal IDDK DDK
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return m_DDK;
            }
        }

        internal IntegralSSDevice Main
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return m_Device;
            }
        }

        internal Configuration Cfg
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return m_Configuration;
            }
        }

        /// <summary>
        /// A null value means no link is open, which is what GetFirmwareVersion and StartDownloadFw
        /// test.
        /// </summary>
        internal IUsbCommunication Comm
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return m_comm;
            }
        }

        #region IDisposable Members
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        bool m_IsDisposed;

        /// <summary>
        /// Only the managed path does work, and the flag makes repeated calls do nothing. The
        /// enumerator and any open firmware stream are released, and exceptions during release are
        /// ignored.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;

            if (m_IsDisposed)
                return;

            m_IsDisposed = true;

            try
            {
                if (null != this.m_Enumerator)
                {
                    m_Enumerator.Dispose();
                    m_Enumerator = null;
                }

                if (null != m_Stream)
                {
                    m_Stream.Dispose();
                    m_Stream = null;
                }
            }
            catch
            {
                // ignore any exception at this point
            }

        }
        #endregion
    }
}
