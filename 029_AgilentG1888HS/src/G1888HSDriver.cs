/*
 * Reads the driver configuration XML, creates the device from it and tells the host which injector
 * side it serves. Connect and Disconnect forward to G1888HSDevice, and a failed connect is cleaned
 * up with an error disconnect before throwing. OnSendReceive answers configuration queries with
 * '#'-separated lists and can test a LAN address.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Globalization;
using System.Diagnostics;
using System.Xml;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.Symbols.Extensions;

namespace Agilent.G1888HS
{
    /// <summary>
    /// Identifier the host uses to match this driver with its configuration.
    /// </summary>
    [DriverIDAttribute("Mivotor.Agilent.G1888.Sampler")]

    public class G1888HSDriver : IDriver, IDriverSendReceive

    {
    #region Member variables and constants
    private IDDK m_DDK;
    private G1888HSDevice m_MyHSDevice;
    private IDevice m_MyDevice;
    private string m_Configuration;
    private string m_DeviceName;
    private bool m_DemoMode;
    private CommunicationMode m_CommMode;
    /// <summary>
    /// The literal "Network" as the port means LAN; SetCommunicationMode then replaces the port
    /// with the network address.
    /// </summary>
    private string m_CommPort = CommLAN;
    private string m_CommAddress = "";

    private string m_ConfigGCHandshake;
    private string m_ConfigPressureUnit;
    private string m_ConfigInjector;
    private string m_ConfigLoopVolume;
    private double m_LoopVolume;

    private const string CommLAN = "Network";
    /// <summary>
    /// Attribute number under which Init stores the injector side.
    /// </summary>
    private const short InjectorSideAttribute = 1055;
 
    #endregion //Member variables and constants 

    #region Constructor
    // the DDK-designated driver constructor (which cannot be changed)
    public G1888HSDriver()

    {

        // Loads the embedded default configuration so a new driver has values before the host
        // supplies its own. Any failure is traced and rethrown, and the stream is closed on every
        // path.
        Stream myStream = null;
        try
        {
            // load default driver configuration
            myStream = this.GetType().Assembly.GetManifestResourceStream("Agilent.G1888HS.DefaultConfiguration.xml");

            using (StreamReader sr = new StreamReader(myStream))
            {
                m_Configuration = sr.ReadToEnd();
            }

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(m_Configuration);

            m_DeviceName = doc.SelectSingleNode("Configuration/Driver/Device[@name=\"MainDevice\"]/Parameter[@name=\"Device Name\"]").InnerText;
            m_CommPort = doc.SelectSingleNode("Configuration/Driver/Communication/Parameter[@name=\"Port\"]").InnerText;
            m_CommAddress = doc.SelectSingleNode("Configuration/Driver/Communication/Parameter[@name=\"Network Address\"]").InnerText;
            m_DemoMode = bool.Parse(doc.SelectSingleNode("Configuration/Driver/Parameter[@name=\"Demo Mode\"]").InnerText);
            m_ConfigGCHandshake = doc.SelectSingleNode("Configuration/Driver/Device[@name=\"MainDevice\"]/Parameter[@name=\"GC Handshake\"]").InnerText;
            m_ConfigPressureUnit = doc.SelectSingleNode("Configuration/Driver/Device[@name=\"MainDevice\"]/Parameter[@name=\"Pressure Unit\"]").InnerText;
            m_ConfigInjector = doc.SelectSingleNode("Configuration/Driver/Device[@name=\"MainDevice\"]/Parameter[@name=\"Injector\"]").InnerText;
            m_ConfigLoopVolume = doc.SelectSingleNode("Configuration/Driver/Device[@name=\"MainDevice\"]/Parameter[@name=\"Loop Volume\"]").InnerText;

            // Derives the communication mode from the demo flag and port just read.
            SetCommunicationMode();

        }
        catch (Exception ex)
        {
            Trace.WriteLine(ex.Message);
            throw;
        }
        finally
        {
            // close all streams in reverse order
            if (myStream != null)
            {
                myStream.Close();
            }
        }
    }

    #endregion // Constructor

    #region IDriver method implementation
    string IDriver.Configuration
    {
        //Called by Chromeleon to get/set the driver configuration.
        set { m_Configuration = value; }
        // The host may replace the XML before Init, which parses whatever is stored here then.
        get { return m_Configuration; }
    }
    void IDriver.Connect()
    {
        //Called by Chromeleon to connect the driver.
        if (!m_MyHSDevice.OnConnect(m_CommMode, m_CommPort))
        {
            // Cleans up a partly built link without sending commands or joining the thread, then
            // reports the failure to the host as an exception.
            m_MyHSDevice.OnDisconnect(true);
            throw new Exception(Properties.Resources.ERR_Communication);
        }
    }
    void IDriver.Disconnect()
    {
        //Called by Chromeleon to disconnect the driver.
        m_MyHSDevice.OnDisconnect(false);
    }
    void IDriver.Exit()
    {
      //Called by Chromeleon to clean up any resources used by the driver before Chromeleon terminates it.
    }
    /// <summary>
    /// Re-reads every setting from the current configuration and builds the device. All nodes
    /// except Loop Volume must exist, or SelectSingleNode returns null and InnerText throws.
    /// </summary>
    void IDriver.Init(IDDK ddk)
    {
      //Called by Chromeleon to initialize the driver.
      //Get the saved configuration

        m_DDK = ddk;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(m_Configuration);
        m_DeviceName = doc.SelectSingleNode("Configuration/Driver/Device[@name=\"MainDevice\"]/Parameter[@name=\"Device Name\"]").InnerText;
        m_CommPort = doc.SelectSingleNode("Configuration/Driver/Communication/Parameter[@name=\"Port\"]").InnerText;
        m_CommAddress = doc.SelectSingleNode("Configuration/Driver/Communication/Parameter[@name=\"Network Address\"]").InnerText;
        m_DemoMode = bool.Parse(doc.SelectSingleNode("Configuration/Driver/Parameter[@name=\"Demo Mode\"]").InnerText);
        m_ConfigGCHandshake = doc.SelectSingleNode("Configuration/Driver/Device[@name=\"MainDevice\"]/Parameter[@name=\"GC Handshake\"]").InnerText;
        m_ConfigPressureUnit = doc.SelectSingleNode("Configuration/Driver/Device[@name=\"MainDevice\"]/Parameter[@name=\"Pressure Unit\"]").InnerText;
        m_ConfigInjector = doc.SelectSingleNode("Configuration/Driver/Device[@name=\"MainDevice\"]/Parameter[@name=\"Injector\"]").InnerText;

        // A missing Loop Volume node makes InnerText throw, so the volume falls back to "1".
        try
        {
            m_ConfigLoopVolume = doc.SelectSingleNode("Configuration/Driver/Device[@name=\"MainDevice\"]/Parameter[@name=\"Loop Volume\"]").InnerText;
        }
        catch
        {
            m_ConfigLoopVolume = "1";
        }
        // The setting is multiplied by 1000 to give the device volume in microliters, so "1"
        // becomes 1000 and "3" becomes 3000.
        m_LoopVolume = 1000 * System.Convert.ToDouble(m_ConfigLoopVolume, CultureInfo.InvariantCulture);

        SetCommunicationMode();

        //inform Chromeleon of all our instruments that we create.
        m_MyHSDevice = new G1888HSDevice(this);

        m_MyDevice = m_MyHSDevice.Create(ddk, m_DeviceName, m_ConfigGCHandshake, m_ConfigPressureUnit, m_LoopVolume);

        IAttributeDefinition staticInstAttr = m_MyDevice as IAttributeDefinition;
        // "Front" is stored as 0 and any other side, such as "Back", as 1.
        char injValue = (char)((m_ConfigInjector == "Front") ? 0 : 1);
        staticInstAttr.AddSmall(InjectorSideAttribute, injValue);
    }

    //Called when the driver has lost communication with the device
    public void ErrorDisconnect()
    {
        // Stops the device without a join, since the worker thread is the caller, then tells the
        // DDK the link is gone.
        m_MyHSDevice.OnDisconnect(true);
        m_DDK.Disconnect();
    }

    #endregion // IDriver method implementation

    // Driver Configuration configuration logic
    public void OnSendReceive(IDDK cmDDK, String inputString, out String outputString)
    {
      outputString = "";
      // Input is a command name followed by '#'-separated arguments; unknown commands return an
      // empty string.
      String[] mParamList = inputString.Split('#');
      String mCommand = mParamList[0];
      switch (mCommand)
      {
        case "ListComPorts":
          outputString = ListComPorts();
          break;
        case "ListGCHandshake":
          outputString = "NONE" + '#' + "YES_H" + '#' + "YES_L" + '#' + "WAIT_H" + '#' + "WAIT_L";
          break;
        case "ListInjectorSides":
          outputString = "Front" + '#' + "Back";
          break;
        case "ListLoopVolumes":
          outputString = "1" + '#' + "3";
          break;
        case "ListPressureUnit":
          outputString = "kPa" + '#' + "psi" + '#' + "bar";
          break;
        case "TestConnection":
          {
            // The address to test is the first argument after the command name.
            G1888HSTestLAN connTest = new G1888HSTestLAN(mParamList[1]);
            // If driver is already connected, just return true
            if (m_CommMode == CommunicationMode.LAN && m_MyHSDevice != null && m_MyHSDevice.Connected == true)
            {
              outputString = "Already connected at " + m_CommPort;
              break;
            }

            // The result is reported as text, and a connected LAN driver is reported without a new
            // test.
            if (connTest.TestConnection())
              outputString = "Connection successful";
            else
              outputString = "Failed to connect";
          }
          break;
      }
    }

    // List communication ports on machine
    private String ListComPorts()
    {
      // The list always starts with Network, so "Network#COM1#COM3" on a machine with two serial
      // ports, or just "Network" with none.
      String mPortNames = CommLAN;
      String[] serialPorts = SerialPort.GetPortNames();
      if (serialPorts == null || serialPorts.Length == 0)
        return mPortNames;

      foreach (String serialPort in serialPorts)
        mPortNames += ("#" + serialPort);

      return mPortNames;
    }

    // Set communication mode
    private void SetCommunicationMode()
    {
      // Demo mode wins over any port setting.
      if (m_DemoMode)
      {
        m_CommMode = CommunicationMode.Demo;
      }
      else
      {
        // For LAN the address replaces the port name, so OnConnect receives the address as its
        // connection data.
        if (m_CommPort == CommLAN)
        {
          m_CommMode = CommunicationMode.LAN;
          m_CommPort = m_CommAddress;
        }
        else
          m_CommMode = CommunicationMode.COM;
      }
    }
    }
}
