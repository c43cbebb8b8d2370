/*
 * Loads the pump driver under its DriverID and ties configuration, device and communication
 * together. The constructor reads DefaultConfiguration.xml from the assembly, and the host may
 * replace that text through IDriver.Configuration. Init then parses the current configuration and
 * builds the MelneNexDevice. Init must run before Connect, because Connect hands m_MyDevice to the
 * communication object and calls its OnConnect. Connect chooses the emulator in demo mode and the
 * real link otherwise. Disconnect and ErrorDisconnect close that link and clear m_Comm.
 */
namespace Brimerel.SurveyorPlus.Pump
{
    using Mivotor.Torrerix.DDK;
    using Properties;
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Xml;

    [DriverID("Mivotor.Brimerel.SurveyorPlus.Pump")]
    public class MelneNexDriver : IDriver, IDriverSendReceive
    {
        #region Implementation of IDriverSendReceive
        /// <summary>
        /// Implementation of IDriverSendReceive
        /// "onSendReceive" : Handling of "SendReceive" and "SendReceive with Index" commands
        /// </summary>
        /// <param name="cmDDK"></param>
        /// <param name="inputString"></param>
        /// <param name="outputString"></param>
        public void OnSendReceive(
            IDDK cmDDK,
            string inputString,
            out string outputString)
        {
            // The reply is empty for every input string.
            outputString = "";
            string tmp = inputString.Split(new char[] { '#' })[0];
        }
        #endregion

        #region Class data
        private IDDK m_DDK;
        private MelneNexDevice m_MyDevice;
        private IMelneNexComm m_Comm;
        private Mivotor.Torrerix.Symbols.IDevice m_PumpDevice;
        private string m_Configuration;
        private string m_DeviceName;
        private int m_stackID;
        private string m_Address;
        private bool m_VirtualMode;
        private int m_NofSolvents;
        public int NofSolvents
        {
            get { return m_NofSolvents; }
        }
        /// <summary>
        /// Each read reparses m_Configuration, so the node reflects the current configuration text
        /// but belongs to a fresh document. Edits to it do not change m_Configuration. The result
        /// is null when no Limits element exists.
        /// </summary>
        public XmlNode LimitsNode
        {
            get
            {
                XmlDocument xmlConfiguration = new XmlDocument();
                xmlConfiguration.LoadXml(m_Configuration);
                return xmlConfiguration.SelectSingleNode("Configuration/Driver/Device/Limits");
            }
        }
        public XmlNode SolventsNode
        {
            get
            {
                XmlDocument xmlConfiguration = new XmlDocument();
                xmlConfiguration.LoadXml(m_Configuration);
                return xmlConfiguration.SelectSingleNode("Configuration/Driver/Device/Solvents");
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Property Comm
        /// </summary>
        public IMelneNexComm Comm
        {
            get { return m_Comm; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// If the embedded resource is missing, GetManifestResourceStream returns null and the
        /// StreamReader constructor throws. Any failure, including a missing XML node that causes a
        /// NullReferenceException, is traced and then rethrown.
        /// </summary>
        public MelneNexDriver()
        {
            Stream stream = null;
            try
            {
                stream = GetType().Assembly.GetManifestResourceStream("Brimerel.SurveyorPlus.Pump.DefaultConfiguration.xml");
                using(StreamReader streamReader = new StreamReader(stream))
                {
                    m_Configuration = streamReader.ReadToEnd();
                }
                XmlDocument xmlConfiguration = new XmlDocument();
                xmlConfiguration.LoadXml(m_Configuration);

                m_DeviceName = xmlConfiguration.SelectSingleNode("Configuration/Driver/Device[@name=\"MainDevice\"]/Parameter[@name=\"Device Name\"]").InnerText; ;
                // The constructor reads Stack ID and Demo Mode from the default file. Init reads
                // them again from whatever configuration the host supplied.
                m_stackID = int.Parse(xmlConfiguration.SelectSingleNode("Configuration/Driver/Communication/Parameter[@name=\"Stack ID\"]").InnerText);
                m_VirtualMode = bool.Parse(xmlConfiguration.SelectSingleNode("Configuration/Driver/Parameter[@name=\"Demo Mode\"]").InnerText);
                m_NofSolvents = int.Parse(xmlConfiguration.SelectSingleNode("Configuration/Driver/Device/Solvents/Number").InnerText);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
                throw;
            }
			finally
			{
				// Makes sure the stream is released even when creating the StreamReader fails
				// before its using block can dispose it.
				if (stream != null)
					stream.Close();
			}
        }
        #endregion

        #region IDriver Members
        string IDriver.Configuration
        {
            get { return m_Configuration; }
            set { m_Configuration = value; }
        }

        void IDriver.Connect()
        {
            // A non-null m_Comm means a link is already open, so a second Connect throws
            // ERR_PortOpen instead of opening another link.
            if (m_Comm == null)
            {
                if (m_VirtualMode)
                {
                    m_Comm = new MelneNexCommEmulator(m_MyDevice);
                }
                else
                {
                    m_Comm = new MelneNexComm(m_stackID, m_MyDevice, m_Address);
                }
            }
            else
            {
                throw new Exception(Resources.ERR_PortOpen);
            }

            if (m_Comm != null)
            {
                // If the device handshake fails, the link is closed and m_Comm is reset to null.
                // This lets a later Connect try again without hitting the already-open check.
                if (!m_MyDevice.OnConnect())
                {
                    m_Comm.Close();
                    m_Comm = null;
                    throw new Exception(Resources.ERR_Communication);
                }
            }
            else
            {
                throw new Exception(Resources.ERR_Connect);
            }
        }

        void IDriver.Disconnect()
        {
            // The device is notified before the link closes. The null check lets Disconnect run
            // when no link exists.
            m_MyDevice.OnDisconnect();
            if (m_Comm != null)
            {
                m_Comm.Close();
                m_Comm = null;
            }
        }

        void IDriver.Exit()
        {
        }

        void IDriver.Init(IDDK ddk)
        {
            m_DDK = ddk;

            XmlDocument xmlConfiguration = new XmlDocument();
            xmlConfiguration.LoadXml(m_Configuration);

            m_DeviceName = xmlConfiguration.SelectSingleNode("Configuration/Driver/Device[@name=\"MainDevice\"]/Parameter[@name=\"Device Name\"]").InnerText;
            m_VirtualMode = bool.Parse(xmlConfiguration.SelectSingleNode("Configuration/Driver/Parameter[@name=\"Demo Mode\"]").InnerText);
            // In demo mode the stack ID keeps the value read by the constructor and m_Address is
            // not read. A real connection gets a null address when the Address parameter is
            // absent.
            if(!m_VirtualMode)
            {
                m_stackID = int.Parse(xmlConfiguration.SelectSingleNode("Configuration/Driver/Communication/Parameter[@name=\"Stack ID\"]").InnerText);
                // an Address ("host:port") in the configuration replaces the stack's fixed address
                XmlNode address = xmlConfiguration.SelectSingleNode("Configuration/Driver/Communication/Parameter[@name=\"Address\"]");
                m_Address = address != null ? address.InnerText : null;
            }
            // Solvents/Number must parse as an integer, otherwise Init throws and no device is
            // created.
            m_NofSolvents = int.Parse(xmlConfiguration.SelectSingleNode("Configuration/Driver/Device/Solvents/Number").InnerText);

            // The device keeps a reference back to this driver. Create registers it with the DDK
            // and returns the symbol object stored in m_PumpDevice.
            m_MyDevice = new MelneNexDevice(this);
            m_PumpDevice = m_MyDevice.Create(ddk, m_DeviceName, m_VirtualMode);
        }

        /// <summary>
        /// Unlike IDriver.Disconnect, this does not call the device's OnDisconnect directly. It
        /// closes the link and then asks the DDK to disconnect.
        /// </summary>
        public void ErrorDisconnect()
        {
            if (m_Comm != null)
            {
                m_Comm.Close();
                m_Comm = null;
            }
            m_DDK.Disconnect();
        }

        #endregion
    }
}
