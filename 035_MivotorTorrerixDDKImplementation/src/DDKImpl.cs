/*
 * Turns driver-side port and event calls into small XML text messages written to a reply FIFO, and
 * keeps per-driver dictionaries of the port objects it hands out. Each message method builds a
 * string, sets the FIFO element's DataSize from its length and passes both to WriteToReplyFifo.
 * Port users are registered under their full identifier and removed again in FreePort, while
 * providers are registered under their port name. Property-value requests are queued in
 * m_pendingMonitorCalls under that list's monitor and matched to responses by call index and path
 * in HandleMonitorResponse. Tune reports are hashed and copied to a temp file before a
 * NUL-separated message announces them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;

using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.DDK.Implementation;
using Mivotor.Torrerix.DDK.Implementation.Properties;
using System.Runtime.CompilerServices;


namespace Mivotor.Torrerix.DDK.Implementation
{
  /// <summary>
  /// Implementation of DDK for a CS driver.
  /// <para>
  /// The driver developer usually directly uses this version of the DDK. It is not possible to run multiple instances of a driver at the same time.
  /// </para>
  /// </summary>
  public partial class DDK : IDDK
  {
    /// <summary>
    /// Implements the Disconnect command.
    /// </summary>
    public void Disconnect()
    {
      // Channels still acquiring (a nonzero acquisition state) are told there is no more data
      // before the connection flag drops, so open acquisitions end first; other device types are
      // skipped.
      foreach (IDevice device in Devices)
      {
        if (device.Type == SymbolType.Channel)
        {
          IChannel ch = device as IChannel;
          if (ch.AcquisitionStateProperty.Value != 0)
            ch.NoMoreData();
        }

        // PDA channels are a separate symbol type with their own interface, so they need their own
        // check and cast.
        if (device.Type == SymbolType.PDAChannel)
        {
          IPDAChannel ch = device as IPDAChannel;
          if (ch.AcquisitionStateProperty.Value != 0)
            ch.NoMoreData();
        }
      }

      // The local flag, the connected property and the audit entry are updated in this order, and
      // only after every channel has been handled.
      m_connected = false;
      m_propConnected.Update((int)VBConnectionStatesCM.VB_Disconnected);
      AuditMessage(0, AuditLevel.Information, Resources.DeviceHasDisconnected);
    }

    /// <summary>
    /// This event is called before a preflight disconnect. Make sure this event is
    /// always signaled if the device does not reach the event final disconnect.
    /// </summary>
    public event CommandEventHandler OnPreflightDisconnect;

    
    #region Private Helpers

    /// <summary>
    /// Returns the Trace Level as selected by the user.
    /// </summary>
    public TraceLevel TraceLevel
    {
      // Casts the stored integer of the trace-level property to System.Diagnostics.TraceLevel, so
      // the numeric values must match that enum.
      get { return (TraceLevel)m_traceLevelProperty.Value.Value; }
    }

    /// <summary>
    /// Returns the version of this DDK instance.
    /// </summary>
    public FileVersionInfo ServerVersion
    {
      get { return m_ServerVersion; }
    }
    #endregion

    #region IDDK Members

    /// <summary>
    /// Returns the simple (callback) implementation of IGenericPort_User.
    /// </summary>
    /// <param name="driver">The driver instance that is allocatig this port.</param>    
    /// <param name="portType">The type of the port that should be created.</param>
    /// <param name="portIdentifier">The port name of the port to be created.</param>
    /// <returns>Null or the newly create port object.</returns>
    public IPort_User AllocatePort(IPortUsingDriver driver, PortTypes portType, string portIdentifier)
    {
      // A null driver yields null at once and sends nothing, unlike an identifier without a
      // backslash, which is still announced below.
      if (driver == null)
        return null;

      AllocatePortFE fe = new AllocatePortFE();
      fe.Type = FifoElement_Type.Alloc_Port;

      // The message is built by plain concatenation, so the identifier goes in unescaped: for
      // "Pump\Flow" and Input the text is
      // <AllocatePort><PortIdentifier>Pump\Flow</PortIdentifier><PortType>inputPort</PortType></AllocatePort>.
      String aBuffText1 = "<AllocatePort>";
      aBuffText1 += "<PortIdentifier>" + portIdentifier + "</PortIdentifier>";

      switch (portType)
      {
        case PortTypes.Input: { aBuffText1 += "<PortType>inputPort</PortType>"; } break;
        case PortTypes.Relay: { aBuffText1 += "<PortType>relayPort</PortType>"; } break;
        case PortTypes.PumpStroke: { aBuffText1 += "<PortType>pumpStrokePort</PortType>"; } break;
        case PortTypes.PumpFlow: { aBuffText1 += "<PortType>pumpFlowPort</PortType>"; } break;
        case PortTypes.SamplerPurge: { aBuffText1 += "<PortType>samplerPurgePort</PortType>"; } break;
        case PortTypes.Generic: { aBuffText1 += "<PortType>genericPort</PortType>"; } break;
        case PortTypes.Adc: { aBuffText1 += "<PortType>adcPort</PortType>"; } break;
        // These types add no PortType element; the message still goes out, and the second switch
        // returns null for them.
        case PortTypes.Bolt:
        case PortTypes.MicrobeADC:
        case PortTypes.Serial:
        case PortTypes.LeakSensors:
          break;
      }

      aBuffText1 += "</AllocatePort>";

      // Size in bytes of the text as UTF-16 plus one terminating character: the 101-character
      // Pump\Flow example gives (101 + 1) * 2 = 204.
      fe.DataSize = ((aBuffText1.Length) + 1) * 2;

      // Written before the identifier is checked, so an identifier without a backslash is still
      // announced even though null is returned.
      WriteToReplyFifo(fe, aBuffText1, -1);

      // Only identifiers of the form driver\port get a local port object.
      if (!portIdentifier.Contains(@"\"))
        return null;

      // Splitting "Pump\Flow" gives driver name "Pump" and port name "Flow"; with "A\B\C" the
      // third part is ignored and the port name is "B".
      string portname = portIdentifier.Split('\\')[1];
      string drivername = portIdentifier.Split('\\')[0];

      switch (portType)
      {
        // Each case creates the driver's inner dictionary on first use, then stores the new port
        // under the full identifier. Dictionary.Add throws ArgumentException if the same driver
        // allocates the same identifier twice, and by then the allocate message has already been
        // sent.
        case PortTypes.Input:
          InputPort_User inputUser = new InputPort_User(this, drivername, portname);
          if (!inputPorts_User.ContainsKey(driver))
            inputPorts_User.Add(driver, new Dictionary<string, InputPort_User>());
          inputPorts_User[driver].Add(portIdentifier, inputUser);
          return inputUser;
        case PortTypes.Relay:
          RelayPort_User relayUser = new RelayPort_User(this, drivername, portname);
          if (!relayPorts_User.ContainsKey(driver))
            relayPorts_User.Add(driver, new Dictionary<string, RelayPort_User>());
          relayPorts_User[driver].Add(portIdentifier, relayUser);
          return relayUser;
        case PortTypes.PumpStroke:
          PumpStrokePort_User pumpStrokeUser = new PumpStrokePort_User(this, drivername, portname);
          if (!pumpStrokePorts_User.ContainsKey(driver))
            pumpStrokePorts_User.Add(driver, new Dictionary<string, PumpStrokePort_User>());
          pumpStrokePorts_User[driver].Add(portIdentifier, pumpStrokeUser);
          return pumpStrokeUser;
        case PortTypes.PumpFlow:
          PumpFlowPort_User pumpFlowUser = new PumpFlowPort_User(this, drivername, portname);
          if (!pumpFlowPorts_User.ContainsKey(driver))
            pumpFlowPorts_User.Add(driver, new Dictionary<string, PumpFlowPort_User>());
          pumpFlowPorts_User[driver].Add(portIdentifier, pumpFlowUser);
          return pumpFlowUser;
        case PortTypes.SamplerPurge:
          SamplerPurgePort_User purgeUser = new SamplerPurgePort_User(this, drivername, portname);
          if (!samplerPurgePorts_User.ContainsKey(driver))
            samplerPurgePorts_User.Add(driver, new Dictionary<string, SamplerPurgePort_User>());
          samplerPurgePorts_User[driver].Add(portIdentifier, purgeUser);
          return purgeUser;
        case PortTypes.Generic:
          GenericPort_User genericUser = new GenericPort_User(this, drivername, portname);
          if (!genericPorts_User.ContainsKey(driver))
            genericPorts_User.Add(driver, new Dictionary<string, GenericPort_User>());
          genericPorts_User[driver].Add(portIdentifier, genericUser);
          return genericUser;
        case PortTypes.Adc:
          AdcPort_User adcUser = new AdcPort_User(this, drivername, portname);
          if (!adcPorts_User.ContainsKey(driver))
            adcPorts_User.Add(driver, new Dictionary<string, AdcPort_User>());
          adcPorts_User[driver].Add(portIdentifier, adcUser);
          return adcUser;
        default:
          break;
      }

      // Reached for Bolt, MicrobeADC, Serial, LeakSensors and any unlisted value.
      return null;

    }

    /// <summary>
    /// Frees one of the IPort_Users.
    /// </summary>
    /// <param name="driver">The driver instance that requests to free the port.</param>
    /// <param name="port">The port object returned by AllocatePort to be freed.</param>
    public void FreePort(IPortUsingDriver driver, IPort_User port)
    {
      // Null arguments return quietly without sending a message.
      if (driver == null)
        return;

      if (port == null)
        return;

      // Removal below finds the entry only when this rebuilt string equals the identifier given to
      // AllocatePort, that is one backslash between the two names; Remove on a missing key just
      // returns false.
      String portIdentifier = port.DriverName + @"\" + port.PortName;

      FreePortByNameFE fe = new FreePortByNameFE();
      fe.Type = FifoElement_Type.Free_Port;

      String aBuffText1 = "<FreePort>";

      aBuffText1 += "<PortIdentifier>" + portIdentifier + "</PortIdentifier>";

      // The type tests run in this order and the first match wins, so a port implementing several
      // user interfaces is treated as an ADC port first. The outer dictionary's indexer throws
      // KeyNotFoundException if this driver never allocated a port of that type. A port matching
      // none of the interfaces is announced without a PortType element.
      if (port is IAdcPort_User)
      {
        aBuffText1 += "<PortType>adcPort</PortType>";
        adcPorts_User[driver].Remove(portIdentifier);
      }
      else if (port is IInputPort_User)
      {
        aBuffText1 += "<PortType>inputPort</PortType>";
        inputPorts_User[driver].Remove(portIdentifier);
      }
      else if (port is IRelayPort_User)
      {
        aBuffText1 += "<PortType>relayPort</PortType>";
        relayPorts_User[driver].Remove(portIdentifier);
      }
      else if (port is IPumpStrokePort_User)
      {
        aBuffText1 += "<PortType>pumpStrokePort</PortType>";
        pumpStrokePorts_User[driver].Remove(portIdentifier);
      }
      else if (port is IPumpFlowPort_User)
      {
        aBuffText1 += "<PortType>pumpFlowPort</PortType>";
        pumpFlowPorts_User[driver].Remove(portIdentifier);
      }
      else if (port is ISamplerPurgePort_User)
      {
        aBuffText1 += "<PortType>samplerPurgePort</PortType>";
        samplerPurgePorts_User[driver].Remove(portIdentifier);
      }
      else if (port is IGenericPort_User)
      {
        aBuffText1 += "<PortType>genericPort</PortType>";
        genericPorts_User[driver].Remove(portIdentifier);
      }

      aBuffText1 += "</FreePort>";

      fe.DataSize = ((aBuffText1.Length) + 1) * 2;

      WriteToReplyFifo(fe, aBuffText1, -1);
    }

    /// <summary>
    /// Creates a new IAdcPort_Provider.
    /// </summary>
    /// <param name="driver">The driver instance that allocates this port.</param>
    /// <param name="portName">The port name of this port.</param>
    /// <param name="dataBufferSize">The size of the local data buffer.</param>
    /// <returns>Null or the newly create port object.</returns>
    public IAdcPort_Provider CreateAdcPort(IPortProvidingDriver driver, string portName, int dataBufferSize)
    {
      // Delegates with null data rates, leaving their handling to AdcPort_Provider.
      return CreateAdcPort(driver, portName, dataBufferSize, null);
    }

    public IAdcPort_Provider CreateAdcPort(IPortProvidingDriver driver, string portName, int dataBufferSize, double[] dataRates)
    {
      // DriverName is set to this DDK's Name, not to anything from the driver argument, so every
      // provider identifier in later messages starts with the DDK name. The port is stored under
      // its bare port name in the driver's dictionary, created on first use; a repeated name for
      // the same driver makes Add throw. Unlike AllocatePort, no FIFO message is sent here.
      AdcPort_Provider adcProvider = new AdcPort_Provider(portName, this, dataBufferSize, dataRates);
      adcProvider.DriverName = this.Name;
      if (!adcPorts_Provider.ContainsKey(driver))
        adcPorts_Provider.Add(driver, new Dictionary<string, AdcPort_Provider>());
      adcPorts_Provider[driver].Add(portName, adcProvider);

      return adcProvider;
    }

    /// <summary>
    /// Creates a new IInputPort_Provider of a generic driver.
    /// </summary>
    /// <param name="driver">The driver instance that allocates this port.</param>
    /// <param name="portName">The port name of this port.</param>
    /// <returns>Null or the newly create port object.</returns>
    public IInputPort_Provider CreateInputPort(IPortProvidingDriver driver, string portName)
    {
      // Same registration as CreateAdcPort: the DDK name as driver name, keyed by bare port name,
      // duplicates throw.
      InputPort_Provider inputProvider = new InputPort_Provider(portName, this);
      inputProvider.DriverName = this.Name;
      if (!inputPorts_Provider.ContainsKey(driver))
        inputPorts_Provider.Add(driver, new Dictionary<string, InputPort_Provider>());
      inputPorts_Provider[driver].Add(portName, inputProvider);

      return inputProvider;

    }

    /// <summary>
    /// Creates a new IRelayPort_Provider of a generic driver.
    /// </summary>
    /// <param name="driver">The driver instance that allocates this port.</param>
    /// <param name="portName">The port name of this port.</param>
    /// <returns>Null or the newly create port object.</returns>
    public IRelayPort_Provider CreateRelayPort(IPortProvidingDriver driver, string portName)
    {
      // Registers in relayPorts_Provider under the same rules as the other Create methods.
      RelayPort_Provider relayProvider = new RelayPort_Provider(portName, this);
      relayProvider.DriverName = this.Name;
      if (!relayPorts_Provider.ContainsKey(driver))
        relayPorts_Provider.Add(driver, new Dictionary<string, RelayPort_Provider>());
      relayPorts_Provider[driver].Add(portName, relayProvider);

      return relayProvider;
    }

    /// <summary>
    /// Creates a new IGenericPort_Provider.
    /// </summary>
    /// <param name="driver">The driver instance that allocates this port.</param>
    /// <param name="portName">The port name of this port.</param>
    /// <returns>Null or the newly create port object.</returns>
    public IGenericPort_Provider CreateGenericPort(IPortProvidingDriver driver, string portName)
    {
      // Registers in genericPorts_Provider under the same rules as the other Create methods.
      GenericPort_Provider genericProvider = new GenericPort_Provider(portName, this);
      genericProvider.DriverName = this.Name;
      if (!genericPorts_Provider.ContainsKey(driver))
        genericPorts_Provider.Add(driver, new Dictionary<string, GenericPort_Provider>());
      genericPorts_Provider[driver].Add(portName, genericProvider);

      return genericProvider;
    }

    public IPumpStrokePort_Provider CreatePumpStrokePort(IPortProvidingDriver driver, string portName)
    {
      // Registers in pumpStrokePorts_Provider under the same rules as the other Create methods.
      PumpStrokePort_Provider pumpStrokeProvider = new PumpStrokePort_Provider(portName, this);
      pumpStrokeProvider.DriverName = this.Name;
      if (!pumpStrokePorts_Provider.ContainsKey(driver))
        pumpStrokePorts_Provider.Add(driver, new Dictionary<string, PumpStrokePort_Provider>());
      pumpStrokePorts_Provider[driver].Add(portName, pumpStrokeProvider);

      return pumpStrokeProvider;
    }

    public IPumpFlowPort_Provider CreatePumpFlowPort(IPortProvidingDriver driver, string portName)
    {
      // Registers in pumpFlowPorts_Provider under the same rules as the other Create methods.
      PumpFlowPort_Provider pumpFlowProvider = new PumpFlowPort_Provider(portName, this);
      pumpFlowProvider.DriverName = this.Name;
      if (!pumpFlowPorts_Provider.ContainsKey(driver))
        pumpFlowPorts_Provider.Add(driver, new Dictionary<string, PumpFlowPort_Provider>());
      pumpFlowPorts_Provider[driver].Add(portName, pumpFlowProvider);

      return pumpFlowProvider;
    }

    #region Generic Ports
    /// <summary>
    /// Fires an IGenericPort_Provider port asynchronous event.
    /// </summary>
    /// <param name="port">The port that fires the event.</param>
    /// <param name="someXml"><![CDATA[The your xml string eg <Instrument name="pump" type="UHLC_Pump" model="4100"><Device name="pump" type="Quaternary_Pump" /></Instrument>]]></param>
    public void FireAsyncEvent(IGenericPort_Provider port, string someXml)
    {
      // The Fire and Update methods from here on build the identifier as DriverName\PortName,
      // which for providers created above is the DDK name followed by the port name; a null port
      // throws here.
      String portIdentifier = port.DriverName + @"\" + port.PortName;

      CallBackFE fe = new CallBackFE();
      fe.Type = FifoElement_Type.CallBack;

      String aBuffText1 = "<CallBack>";

      aBuffText1 += "<PortIdentifier>" + portIdentifier + "</PortIdentifier>";
      aBuffText1 += "<PortType>genericPort</PortType>";
      aBuffText1 += "<FunctionName>FireAsyncEvent</FunctionName>";
      // someXml is pasted verbatim, so its markup becomes child elements of Parameter rather than
      // text.
      aBuffText1 += "<Parameter>" + someXml + "</Parameter>";
      aBuffText1 += "</CallBack>";

      fe.DataSize = ((aBuffText1.Length) + 1) * 2;

      WriteToReplyFifo(fe, aBuffText1, -1);
    }

    /// <summary>
    /// Signals an asynchronous error from driver to Chromeleon
    /// </summary>
    /// <param name="port">IGenericPort_Provider</param>
    /// <param name="errorCode">error code</param>
    /// <param name="errorMessage">error message</param>
    public void FireAsyncError(IGenericPort_Provider port, int errorCode, string errorMessage)
    {
      String portIdentifier = port.DriverName + @"\" + port.PortName;

      CallBackFE fe = new CallBackFE();
      fe.Type = FifoElement_Type.CallBack;

      String aBuffText1 = "<CallBack>";

      aBuffText1 += "<PortIdentifier>" + portIdentifier + "</PortIdentifier>";
      aBuffText1 += "<PortType>genericPort</PortType>";
      aBuffText1 += "<FunctionName>FireAsyncError</FunctionName>";

      // The error is nested as an Exception element holding Code and Message; FirePurgeError and
      // FireStrokeError use the same layout.
      aBuffText1 += "<Exception>"; //begin of exception xml
      aBuffText1 += "<Code>" + errorCode.ToString() + "</Code>";
      aBuffText1 += "<Message>" + errorMessage + "</Message>";
      aBuffText1 += "</Exception>"; //end of exception xml

      aBuffText1 += "</CallBack>";

      fe.DataSize = ((aBuffText1.Length) + 1) * 2;

      WriteToReplyFifo(fe, aBuffText1, -1);
    }
    #endregion

    #region Sampler Purge Ports
    /// <summary>
    /// Fires an ISamplerPurgePort_Provider port started event.
    /// </summary>
    /// <param name="port">The port that fires the event.</param>
    public void FirePurgeStarted(ISamplerPurgePort_Provider port)
    {
      // Start, stop and error messages of a sampler purge port differ only in FunctionName and,
      // for errors, the Exception element.
      String portIdentifier = port.DriverName + @"\" + port.PortName;

      CallBackFE fe = new CallBackFE();
      fe.Type = FifoElement_Type.CallBack;

      String aBuffText1 = "<CallBack>";

      aBuffText1 += "<PortIdentifier>" + portIdentifier + "</PortIdentifier>";
      aBuffText1 += "<PortType>samplerPurgePort</PortType>";
      aBuffText1 += "<FunctionName>FirePurgeStarted</FunctionName>";
      aBuffText1 += "</CallBack>";

      fe.DataSize = ((aBuffText1.Length) + 1) * 2;

      WriteToReplyFifo(fe, aBuffText1, -1);
    }

    /// <summary>
    /// Fires an ISamplerPurgePort_Provider port stopped event.
    /// </summary>
    /// <param name="port">The port that fires the event.</param>
    public void FirePurgeStopped(ISamplerPurgePort_Provider port)
    {
      String portIdentifier = port.DriverName + @"\" + port.PortName;

      CallBackFE fe = new CallBackFE();
      fe.Type = FifoElement_Type.CallBack;

      String aBuffText1 = "<CallBack>";

      aBuffText1 += "<PortIdentifier>" + portIdentifier + "</PortIdentifier>";
      aBuffText1 += "<PortType>samplerPurgePort</PortType>";
      aBuffText1 += "<FunctionName>FirePurgeStopped</FunctionName>";
      aBuffText1 += "</CallBack>";

      fe.DataSize = ((aBuffText1.Length) + 1) * 2;

      WriteToReplyFifo(fe, aBuffText1, -1);

    }

    /// <summary>
    /// Fires an ISamplerPurgePort_Provider port error event.
    /// </summary>
    /// <param name="port">The port that fires the event.</param>
    public void FirePurgeError(ISamplerPurgePort_Provider port, int errorCode, string errorMessage)
    {
      String portIdentifier = port.DriverName + @"\" + port.PortName;

      CallBackFE fe = new CallBackFE();
      fe.Type = FifoElement_Type.CallBack;

      String aBuffText1 = "<CallBack>";

      aBuffText1 += "<PortIdentifier>" + portIdentifier + "</PortIdentifier>";
      aBuffText1 += "<PortType>samplerPurgePort</PortType>";
      aBuffText1 += "<FunctionName>FirePurgeError</FunctionName>";

      aBuffText1 += "<Exception>"; //begin of exception xml
      aBuffText1 += "<Code>" + errorCode.ToString() + "</Code>";
      aBuffText1 += "<Message>" + errorMessage + "</Message>";
      aBuffText1 += "</Exception>"; //end of exception xml

      aBuffText1 += "</CallBack>";

      fe.DataSize = ((aBuffText1.Length) + 1) * 2;

      WriteToReplyFifo(fe, aBuffText1, -1);
    }
    #endregion

    #region Pump Stroke Ports
    /// <summary>
    /// Fires an IPumpStrokePort_Provider port synchronization point event.
    /// </summary>
    /// <param name="port">The port that fires the event.</param>
    public void FireSyncPoint(IPumpStrokePort_Provider port)
    {
      // Carries no payload; the function name alone tells the receiver that a stroke sync point
      // occurred.
      String portIdentifier = port.DriverName + @"\" + port.PortName;

      CallBackFE fe = new CallBackFE();
      fe.Type = FifoElement_Type.CallBack;

      String aBuffText1 = "<CallBack>";

      aBuffText1 += "<PortIdentifier>" + portIdentifier + "</PortIdentifier>";
      aBuffText1 += "<PortType>pumpStrokePort</PortType>";
      aBuffText1 += "<FunctionName>FireSyncPoint</FunctionName>";
      aBuffText1 += "</CallBack>";

      fe.DataSize = ((aBuffText1.Length) + 1) * 2;

      WriteToReplyFifo(fe, aBuffText1, -1);

    }
    #endregion

    #region Pump Flow Ports
    /// <summary>
    /// Fires an IPumpFlowPort_Provider port flow changed event.
    /// </summary>
    /// <param name="port">The port that fires the event.</param>
    public void FireSetFlowRate(IPumpFlowPort_Provider port, float flValue)
    {
      String portIdentifier = port.DriverName + @"\" + port.PortName;

      CallBackFE fe = new CallBackFE();
      fe.Type = FifoElement_Type.CallBack;

      String aBuffText1 = "<CallBack>";

      aBuffText1 += "<PortIdentifier>" + portIdentifier + "</PortIdentifier>";
      aBuffText1 += "<PortType>pumpFlowPort</PortType>";
      aBuffText1 += "<FunctionName>FireSetFlowRate</FunctionName>";
      // Invariant culture keeps '.' as decimal separator whatever the machine's locale: 1.5f
      // becomes "1.5", not "1,5".
      aBuffText1 += "<FlValue>" + flValue.ToString(System.Globalization.CultureInfo.InvariantCulture) + "</FlValue>";
      aBuffText1 += "</CallBack>";

      fe.DataSize = ((aBuffText1.Length) + 1) * 2;

      WriteToReplyFifo(fe, aBuffText1, -1);

    }

    /// <summary>
    /// Fires an IPumpFlowPort_Provider port message event.
    /// </summary>
    /// <param name="port">The port that fires the event.</param>
    /// <param name="pumpMsg">The message. e.g. PumpFlowPort_MessageEN.Ready</param>
    public void FirePumpMessage(IPumpFlowPort_Provider port, PumpFlowPort_MessageEN pumpMsg)
    {
      String portIdentifier = port.DriverName + @"\" + port.PortName;

      CallBackFE fe = new CallBackFE();
      fe.Type = FifoElement_Type.CallBack;

      String aBuffText1 = "<CallBack>";

      aBuffText1 += "<PortIdentifier>" + portIdentifier + "</PortIdentifier>";
      aBuffText1 += "<PortType>pumpFlowPort</PortType>";
      aBuffText1 += "<FunctionName>FirePumpMessage</FunctionName>";
      // The enum travels as its integer value, so both sides must agree on PumpFlowPort_MessageEN
      // numbering.
      aBuffText1 += "<PumpMsg>" + Convert.ToInt32(pumpMsg).ToString() + "</PumpMsg>";
      aBuffText1 += "</CallBack>";

      fe.DataSize = ((aBuffText1.Length) + 1) * 2;

      WriteToReplyFifo(fe, aBuffText1, -1);

    }

    /// <summary>
    /// Signals stroke failure event.
    /// </summary>
    /// <param name="port">IPumpStrokePort_Provider</param>
    /// <param name="errorCode">error code</param>
    /// <param name="errorMessage">error message</param>
    public void FireStrokeError(IPumpStrokePort_Provider port, int errorCode, string errorMessage)
    {
      String portIdentifier = port.DriverName + @"\" + port.PortName;

      CallBackFE fe = new CallBackFE();
      fe.Type = FifoElement_Type.CallBack;

      String aBuffText1 = "<CallBack>";

      aBuffText1 += "<PortIdentifier>" + portIdentifier + "</PortIdentifier>";
      aBuffText1 += "<PortType>pumpStrokePort</PortType>";
      aBuffText1 += "<FunctionName>FireStrokeError</FunctionName>";

      aBuffText1 += "<Exception>"; //begin of exception xml
      aBuffText1 += "<Code>" + errorCode.ToString() + "</Code>";
      aBuffText1 += "<Message>" + errorMessage + "</Message>";
      aBuffText1 += "</Exception>"; //end of exception xml

      aBuffText1 += "</CallBack>";

      fe.DataSize = ((aBuffText1.Length) + 1) * 2;

      WriteToReplyFifo(fe, aBuffText1, -1);
    }

    #endregion



    /// <summary>
    /// Updates the current state of an IInputPort_Provider port/>.
    /// </summary>
    /// <param name="port">The port that fires this event.</param>
    /// <param name="newValue">The new port state.</param>
    public void UpdateInputPort(IInputPort_Provider port, bool newValue)
    {
      // State changes use an UpdateState element instead of CallBack, and carry no FunctionName.
      String portIdentifier = port.DriverName + @"\" + port.PortName;

      UpdateStateFE fe = new UpdateStateFE();
      fe.Type = FifoElement_Type.UpdateState;

      String aBuffText1 = "<UpdateState>";

      aBuffText1 += "<PortIdentifier>" + portIdentifier + "</PortIdentifier>";
      aBuffText1 += "<PortType>inputPort</PortType>";
      // Convert.ToInt32 maps true to 1 and false to 0.
      aBuffText1 += "<Parameter>" + Convert.ToInt32(newValue).ToString() + "</Parameter>";
      aBuffText1 += "</UpdateState>";

      fe.DataSize = ((aBuffText1.Length) + 1) * 2;

      WriteToReplyFifo(fe, aBuffText1, -1);
    }

    /// <summary>
    /// Updates the current state of an IAdcPort_Provider port/>.
    /// </summary>
    /// <param name="port">The port that fires this event.</param>
    /// <param name="newValues">The new port data.</param>
    public void PushAdcPortData(IAdcPort_Provider port, int[] newValues)
    {
      // Null port and null or empty data are dropped silently, which also guarantees that
      // newValues[0] exists below.
      if (port == null || newValues == null || newValues.Length == 0)
        return;

      String portIdentifier = port.DriverName + @"\" + port.PortName;

      UpdateStateFE fe = new UpdateStateFE();
      fe.Type = FifoElement_Type.UpdateState;

      // A StringBuilder avoids repeated string copies for long sample arrays; 512 is only the
      // starting capacity.
      StringBuilder aBuffText1 = new StringBuilder("<UpdateState>", 512);
      aBuffText1.AppendFormat("<PortIdentifier>{0}</PortIdentifier>", portIdentifier);
      aBuffText1.Append("<PortType>adcPort</PortType>");
      aBuffText1.Append("<ParameterType>PortData</ParameterType>");
      // The first value is written without a comma and the rest with a leading one: {5, -3, 12}
      // gives <Parameter>5,-3,12</Parameter>, with invariant culture keeping the number format
      // locale-independent.
      aBuffText1.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "<Parameter>{0}", newValues[0]);
      for (int i = 1; i < newValues.Length; i++)
        aBuffText1.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, ",{0}", newValues[i]);
      aBuffText1.Append("</Parameter></UpdateState>");

      // The builder's Length is the same character count its ToString result will have, so the
      // size formula matches the other messages.
      fe.DataSize = ((aBuffText1.Length) + 1) * 2;

      WriteToReplyFifo(fe, aBuffText1.ToString(), -1);
    }

    /// <summary>
    /// Updates the current state of an IRelayPort_Provider port/>.
    /// </summary>
    /// <param name="port">The port that fires this event.</param>
    /// <param name="newValue">The new port state.</param>
    public void UpdateRelayPort(IRelayPort_Provider port, bool newValue)
    {
      String portIdentifier = port.DriverName + @"\" + port.PortName;

      UpdateStateFE fe = new UpdateStateFE();
      fe.Type = FifoElement_Type.UpdateState;

      String aBuffText1 = "<UpdateState>";

      aBuffText1 += "<PortIdentifier>" + portIdentifier + "</PortIdentifier>";
      aBuffText1 += "<PortType>relayPort</PortType>";
      aBuffText1 += "<Parameter>" + Convert.ToInt32(newValue).ToString() + "</Parameter>";
      aBuffText1 += "</UpdateState>";

      fe.DataSize = ((aBuffText1.Length) + 1) * 2;

      WriteToReplyFifo(fe, aBuffText1, -1);
    }

    public void SaveTuneReport(System.IO.Stream reportReader, TuneReportMetaData metaData)
    {
      // File operations go through the IUtilities object passed to SaveTuneReportImpl; this entry
      // point supplies a new Utilities.
      SaveTuneReportImpl(reportReader, metaData, new Utilities());
    }
    #endregion

    #region IDDK Members

    /// <summary>
    /// Returns Diagnostics interface.
    /// </summary>
    public IDiagnostics Diagnostics
    {
      get { return this.m_Diagnostics; }
    }

    #endregion

    #region IDDK Members

    /// <summary>
    /// Logger and LoggerImpl return the same m_Logger object through two interfaces; this class
    /// uses LoggerImpl for its DDK-specific logging calls.
    /// </summary>
    public ILogger Logger
    {
      get
      {
        return this.m_Logger;
      }
    }
    #endregion

    internal IDDKLogger LoggerImpl
    {
      get
      {
        return this.m_Logger;
      }
    }

    internal void SaveTuneReportImpl(System.IO.Stream reportReader, TuneReportMetaData metaData, IUtilities util)
    {
      // Argument checks sit outside the try, so these exceptions reach the caller; every later
      // failure is caught, audited and logged instead.
      if (reportReader == null)
      {
        throw new ArgumentNullException("reportReader");
      }
      if (metaData == null)
      {
        throw new ArgumentNullException("metaData");
      }
      try
      {
        // If getting the name fails there is no file to delete, so this call lies outside the
        // inner try and goes straight to the outer handler.
        string fileName = util.GetTempFileName();
        try
        {
          // The report is read only once: each chunk is fed to the hash and written to the temp
          // file in the same loop.
          using (System.Security.Cryptography.SHA256 sha = System.Security.Cryptography.SHA256.Create())
          {
            // use the buffer to hold the file content and read it only once.
            byte[] buffer = new byte[sha.InputBlockSize];
            using (System.IO.Stream writer = util.GetFileStreamWriter(fileName))
            {
              int bytesCount;
              // Read returns 0 at end of stream, ending the loop; a short chunk is hashed and
              // written with its actual byte count.
              while ((bytesCount = reportReader.Read(buffer, 0, buffer.Length)) > 0)
              {
                // The output buffer only receives a copy of the input, so passing the same buffer
                // is allowed.
                sha.TransformBlock(buffer, 0, bytesCount, buffer, 0);
                writer.Write(buffer, 0, bytesCount);
              }
            }
            // Finalising with an empty block is needed before sha.Hash can be read; the file
            // stream is already closed at this point.
            sha.TransformFinalBlock(new byte[0], 0, 0);
            // Fields are separated by '\0' in a fixed order: file name, instrument, first device,
            // report base name, start, end, user, result; none of them may contain '\0' without
            // shifting the fields after it.
            var sb = new StringBuilder();
            sb.Append(fileName);
            sb.Append('\0');
            // Throws if the instrument map has more than one bit set; the inner catch then deletes
            // the temp file.
            sb.Append(GetFirstInstrumentName());
            sb.Append('\0');
            // A null result from FindDevice throws here and is handled like any other failure.
            sb.Append(FindDevice(0).Name);
            sb.Append('\0');
            sb.Append(metaData.ReportBaseName);
            sb.Append('\0');
            // ReSharper disable once FormatStringProblem
            sb.Append(metaData.Started.ToString(System.Globalization.CultureInfo.InvariantCulture));
            sb.Append('\0');
            // ReSharper disable once FormatStringProblem
            sb.Append(metaData.Ended.ToString(System.Globalization.CultureInfo.InvariantCulture));
            sb.Append('\0');
            sb.Append(metaData.UserName);
            sb.Append('\0');
            // The outcome travels as the literal text Passed or Failed.
            sb.Append(metaData.IsSuccessfull ? "Passed" : "Failed");

            // The element carries the hash and the character count of the text, not the (Length +
            // 1) * 2 byte size used by the port messages.
            var fe = new SaveTuneReportFE(0, sha.Hash, sb.Length);
            var succeeded = SendSaveTuneReportMessage(fe, sb.ToString());
            // When the message cannot be sent the temp file is deleted here; on success it is
            // kept, and its name is the first field of the message.
            if (!succeeded)
            {
              AuditMessage(0, AuditLevel.Information,
                string.Format(Resources.SaveTuneReport_Error, Resources.SaveTuneReportPipe_Error));
              util.FileDelete(fileName);
            }
          }
        }
        catch (Exception)
        {
          // Cleanup on failure: an error while deleting is swallowed so that the original
          // exception is the one rethrown.
          try
          {
            util.FileDelete(fileName);
          }
          catch (Exception)
          {
          }
          throw;
        }
      }
      catch (Exception e)
      {
        // Every failure ends here: audited with the exception text and logged together with one
        // level of inner exception, but not rethrown.
        AuditMessage(0, AuditLevel.Information, string.Format(Resources.SaveTuneReport_Error, e.Message));
        LoggerImpl.LogDDKException("DDK:SaveTuneReport", e);
        if (e.InnerException != null)
        {
          LoggerImpl.LogDDKException("DDK:SaveTuneReportInnerException", e.InnerException);
        }
      }
    }

    private string GetFirstInstrumentName()
    {
      // Returns the name at the single set bit among the low PORTNAME_LEN bits of InstrumentMap. A
      // map of 4 (binary 100) yields m_instrumentNames[2], a map of 0 yields the empty string, and
      // a map of 5 (binary 101) throws when its second set bit is reached.
      long actualMap = this.InstrumentMap.Value;
      string firstInstrument = string.Empty;
      bool first = false;
      for (int i = 0; i < PORTNAME_LEN; ++i)
      {
        if ((actualMap & (1 << i)) != 0)
        {
          if (first)
          {
            throw new Exception("This functionalitay cannot be used for shared modules");
          }
          firstInstrument = this.m_instrumentNames[i];
          first = true;
        }
      }
      return firstInstrument;
    }

    public void RequestPropertyValue(string instrumentName, string deviceName, string propertyName,
      RequestPropertyValueCallback cb)
    {
      // All three names must be non-empty; otherwise the else branch logs and throws.
      if (!string.IsNullOrEmpty(instrumentName) && !string.IsNullOrEmpty(deviceName) && !string.IsNullOrEmpty(propertyName))
      {
        try
        {
          // One lock guards both the pending list and the call index, so assigning an index and
          // registering the call cannot interleave with HandleMonitorResponse.
          Monitor.Enter(m_pendingMonitorCalls);
          var fe = new MonitorPropertyFE(instrumentName, deviceName, propertyName, m_rpvCallIndex);
          var call = new MonitorCall(m_rpvCallIndex, instrumentName, deviceName, propertyName, cb);
          // The call is registered before the request is written, so a fast response already finds
          // it pending.
          m_pendingMonitorCalls.Add(call);
          // The index wraps from int.MaxValue to int.MinValue instead of overflowing: a request
          // made at int.MaxValue is followed by one using int.MinValue.
          if (m_rpvCallIndex < int.MaxValue)
          {
            ++m_rpvCallIndex;
          }
          else
          {
            m_rpvCallIndex = int.MinValue;
          }
          // The payload is the path instrument\device\property; here the third argument is 0, not
          // -1 as in the port messages.
          WriteToReplyFifo(fe, instrumentName + '\\' + deviceName + '\\' + propertyName, 0);

        }
        catch (Exception exception)
        {
          // Exceptions are logged and swallowed, so the caller sees no error and the callback may
          // never run.
          LoggerImpl.LogDDKException("DDK:RequestPropertyValue", exception);
        }
        finally
        {
          Monitor.Exit(m_pendingMonitorCalls);
        }
      }
      else
      {
        // The checks run in order and later ones overwrite earlier ones, so the last empty
        // argument is reported: with both instrument and property empty the message names
        // propertyname.
        string argumentname = string.Empty;
        if (string.IsNullOrEmpty(instrumentName))
        {
          argumentname = "instrumentname";
        }
        if (string.IsNullOrEmpty(deviceName))
        {
          argumentname = "devicename";
        }
        if (string.IsNullOrEmpty(propertyName))
        {
          argumentname = "propertyname";
        }
        LoggerImpl.LogMessage(LogLevel.Error, "DDK:RequestPropertyValue:" + propertyName,
          string.Format(Resources.Argument_Empty_Error, argumentname));
        throw new ArgumentException(string.Format(Resources.Argument_Empty_Error, argumentname));
      }
    }

    private void HandleMonitorResponse(FifoElement fifoElement, string response)
    {
      try
      {
        // Held for the whole scan, callback included, so a running callback blocks requests from
        // other threads; Monitor is reentrant, so the callback may call RequestPropertyValue on
        // the same thread.
        Monitor.Enter(m_pendingMonitorCalls);
        var propmonfe = fifoElement as MonitorPropertyFE;
        // Responses of another element type or with empty text are ignored.
        if (propmonfe != null && !string.IsNullOrEmpty(response))
        {
          RequestPropertyValueArgs args = new RequestPropertyValueArgs(response);
          foreach (var call in m_pendingMonitorCalls)
          {
            // A pending call matches only when its call index and all three names agree with the
            // parsed response; unmatched responses leave the list unchanged.
            if (call.IsIdenticalTo(propmonfe.CallIndex, args.Instrument, args.DeviceName, args.PropertyName))
            {
              if (call.Callback != null)
              {
                // If the callback throws, the Remove below is skipped and the call stays pending;
                // the catch logs the exception.
                call.Callback(args);
              }
              // Removing inside foreach does not upset the enumeration only because the loop
              // breaks right away, before the enumerator moves on.
              m_pendingMonitorCalls.Remove(call);
              break;
            }
          }
        }
      }
      catch (Exception ex)
      {
        LoggerImpl.LogDDKException("DDK:HandleMonitorResponse", ex);
      }
      finally
      {
        Monitor.Exit(m_pendingMonitorCalls);
      }
    }

    internal void StandardPropertyHandler(SetPropertyEventArgs args)
    {
      if (args.Property == m_propConnected)
      {
        // The cast assumes the connected property is an int property; a null NewValue compares
        // unequal to VB_Connect and leads to disconnect.
        int? cnct = (args as SetIntPropertyEventArgs).NewValue;
        // Any value other than VB_Connect, not only VB_Disconnected, disconnects.
        if (cnct == (int)VBConnectionStatesCM.VB_Connect)
        {
          DoConnect();
        }
        else
        {
          DoDisconnect();
        }
      }
    }
  }
}
