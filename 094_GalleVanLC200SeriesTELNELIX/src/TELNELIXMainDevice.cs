/*
 * Runs the instrument's main module. It creates the firmware, range and status properties on the
 * host device and performs the connect handshake. That handshake queues reset, stop and
 * firmware-query commands, then waits up to 5 s while their callbacks set the shared flags
 * m_Connecting, m_ConnectFailed and m_ConnectFailString. Range changes are sent as commands, and
 * the property is updated only after the instrument accepts them. A 2 s timer queues a status
 * query while connected and not acquiring. It pauses itself until the reply arrives. Error
 * responses are forwarded to the driver's error handler.
 */
using System;
using System.Timers;
using Mivotor.Torrerix.Symbols;

namespace GalleVan.LC200Series.TELNELIX
{
	/// <summary>
	/// Control the main module of the PE LC200 DAD.
	/// </summary>
	public class TELNELIXMainDevice
  {
    // Data
    private IDevice m_MyCmDevice;
    private TELNELIXDriver m_MyDriver;
    private TELNELIXEventArgHandler m_EventArgHandler;

    /// <summary>
    /// Enabled from construction, but ticks do nothing until a successful firmware reply sets
    /// m_Connected.
    /// </summary>
    private Timer m_statusPollTimer;

    private bool m_Connected;
    private bool m_Connecting;
    /// <summary>
    /// Set by any failing handshake callback; OnConnect reads it to stop waiting and throw
    /// m_ConnectFailString.
    /// </summary>
    private bool m_ConnectFailed;
    private string m_ConnectFailString;

    /// <summary>
    /// Index i maps to status value i-1, so "Unknown" is -1, "Connected" 0 and "DACMalfunction" 8;
    /// this matches the -1..8 range of the Status property type.
    /// </summary>
    private readonly string[] DeviceStatusStr=new string[]{ 
                                                            "Unknown"
                                                          , "Connected",
                                                            "UVLampNotEluminated",
                                                            "ReplaceUVLamp",
                                                            "IllegalCommand",
                                                            "DiskError",
                                                            "DiskFull",
                                                            "ErrorInParameter",
                                                            "WavelengthParamOutOfRange",
                                                            "DACMalfunction"};

    /// <summary>
    /// Indexed by error code + 1, parallel to DeviceStatusStr: error code 3 selects entry 4,
    /// "Unknown command".
    /// </summary>
    private readonly string[] DeviceStatusExtendedStr=new string[]{   
                                                                      "Unknown error" , 
                                                                      "No error" , 
                                                                      "UV lamp is not eluminated" , 
                                                                      "UV lamp replacement necessary" , 
                                                                      "Unknown command" , 
                                                                      "DAD internal disk error" , 
                                                                      "DAD internal disk is full" , 
                                                                      "Parameter out of range" , 
                                                                      "Chromatogram or reference wavelength out of range", 
                                                                      "A/D converter malfunction" };

    IStringProperty m_firmwareVersion;
    IIntProperty m_deviceStatus;

    IIntProperty m_range;

    /// <summary>
    /// Reset to zero on connect and counted up on each status error reply.
    /// </summary>
    int m_successiveErrors;

    //////////////////////////////////////////////////////////////////////
		public TELNELIXMainDevice( TELNELIXDriver driver )
		{
      m_MyDriver=driver;
      m_EventArgHandler=new TELNELIXEventArgHandler();
      m_Connected=false;
      m_Connecting=false;
      m_ConnectFailed=false;
      m_ConnectFailString="";
      // Setup polling timer (2 sec)
      m_statusPollTimer=new Timer(2000);
      m_statusPollTimer.Elapsed+=new ElapsedEventHandler(OnPollStatus);
      m_statusPollTimer.Enabled=true;
      m_successiveErrors=0;
    }

    internal IDevice Create( Mivotor.Torrerix.DDK.IDDK cmDDK , string name)
		{
			// Create main device
      m_MyCmDevice = cmDDK.CreateDevice( name , Properties.Resources.HID_PEDAD_IDENTIFIER);

      // Create properties of the level 0 instrument.
      ITypeString firmwareVersionType=cmDDK.CreateString( 16 );
      // The Firmware property receives the text of each successful status reply with its first
      // character dropped.
      m_firmwareVersion=m_MyCmDevice.CreateProperty( "Firmware" , Properties.Resources.HID_FIRMWARE_VERSION , firmwareVersionType );

      //
      ITypeInt rtype=cmDDK.CreateInt( 1 , 10);
      // Only 1, 2, 5 and 10 AU are accepted, within the 1..10 bounds of the type.
      rtype.LegalValues=new int[] { 1 , 2 , 5 , 10 };
      m_range=m_MyCmDevice.CreateStandardProperty( StandardPropertyID.CellRange , rtype );
      m_range.AuditLevel = AuditLevel.Debug;
      m_range.OnPreflightSetProperty+=new SetPropertyEventHandler(OnPreflightSetRange);
      // The instrument is commanded from OnSetRange; the property value changes only when the
      // command succeeds.
      m_range.OnSetProperty+=new SetPropertyEventHandler(OnSetRange);
      m_range.Writeable=true;


      ITypeInt statusPropType=cmDDK.CreateInt( -1 , 8);
      for(int i=0;i<DeviceStatusStr.GetLength(0);++i)
      {
        // Registers names so the host shows, for example, "Connected" for value 0 and "Unknown"
        // for -1.
        statusPropType.AddNamedValue(DeviceStatusStr[i] , i-1 );
      }
      m_deviceStatus=m_MyCmDevice.CreateProperty( "Status" , Properties.Resources.HID_DEVICE_STATUS , statusPropType );

      m_firmwareVersion.Update("");
      m_range.Update( null );
      // Range and status start with no value; OnConnect later defaults the range to 1 if the
      // instrument left it unset.
      m_deviceStatus.Update( null );

      // Event handlers for the main module
      m_MyCmDevice.OnPreflightEnd+=new PreflightEventHandler(OnPreflightEnd);

			// onwards we are done
			return m_MyCmDevice;
		}

    //////////////////////////////////////////////////////////////////////
    // Event handlers
    //////////////////////////////////////////////////////////////////////
    #region Events

    //////////////////////////////////////////////////////////////////////
    // From driver: Connect to device
    internal void OnConnect()
    {
      // The flags must be set before any command is queued so the callbacks treat the replies as
      // part of this handshake.
      m_Connecting=true;
      m_ConnectFailed=false;
      m_ConnectFailString="";
      m_successiveErrors=0;
      SendReset();
      StopData();
      // StopData() is required to stop data transmission in case a disconnection took place while acquisition.

      AskForFirmware();
      // We wait for max 5 secs until we give up
      DateTime t1=DateTime.Now;
      DateTime t2=DateTime.Now;
      // Polls every 100 ms for up to 5000 ms; the loop ends when OnFirmwareCallback clears
      // m_Connecting or any callback sets m_ConnectFailed.
      while( m_Connecting && (!m_ConnectFailed) && ((t2 - t1) < TimeSpan.FromMilliseconds( 5000 ) ) )
      {
        t2=DateTime.Now;
        System.Threading.Thread.Sleep( 100 );
      }

      // A callback failure takes precedence over the timeout; both paths clear the flags so that
      // late callbacks are ignored.
      if( m_ConnectFailed )
      {
        m_Connecting=false;
        m_ConnectFailed=false;
        throw( new Exception( m_ConnectFailString ) );
      }

      if( m_Connecting )
      {
        m_Connecting=false;
        m_ConnectFailed=false;
        throw( new Exception( Properties.Resources.MSG_PEDAD_TIMEOUT ));
      }

      // Set range to 1 AU if not readable on device
      if( m_range.Value == null )
      {
        m_range.Update( 1 );
      }
    }
    //////////////////////////////////////////////////////////////////////
    // From driver: Disconnect from device
    internal void OnDisconnect()
    {
      m_firmwareVersion.Update("");
      m_deviceStatus.Update( -1 );
      m_Connected=false;
      m_Connecting=false;
    }
    //////////////////////////////////////////////////////////////////////
    // Set the range in AU.
    // Have a "reject" negotiation with the instrument as in the Comprehensive user manual.
    // Only accept:
    //  a) the commanded value after SetRange
    //  b) the actual value AFTER acquisition has stopped and the instrument has returned the actual range parameter back to us.
    //------------------------------------------------------------------------------------------
    private void OnSetRange( SetPropertyEventArgs args )
    {
      // A null value from the event arguments means nothing is sent.
      Nullable<int> newRange = m_EventArgHandler.GetInteger( args );
      if( newRange != null)
      {
        // The value is formatted with two digits: 5 gives "RA05" and 10 gives "RA10". The command
        // carries the property and the new value so the callback can apply them.
        TELNELIXCommand cmd = new TELNELIXCommand( String.Format( "RA{0:d2}" , newRange) , m_range , (int)newRange , new CommandCallback( OnUpdateParameter ) );
        m_MyDriver.Comm.PushCommand( cmd );
      }
    }

    //-----------------------------------------------------------------------------------------------------
    private void OnUpdateParameter( TELNELIXCommandResponse result , TELNELIXCommand cmd )
    {
      string deviceError=null;
      if( result.Response == CommandResponseEnums.Success)
      {
        if( cmd.IntegerProperty != null)
        {
          // Only the property carried by the command is updated, and only after the instrument
          // reports success.
          cmd.IntegerProperty.Update( cmd.NewIntValue );
        }
        else if( cmd.DoubleProperty != null)
        {
          cmd.DoubleProperty.Update( cmd.NewDoubleValue );
        }
      }
      else if( result.Response == CommandResponseEnums.Error )
      {
        // An instrument rejection is turned into an error text naming the range property and
        // passed to the error handler with the result.
        deviceError = "Reject parameter " + m_range.Name;
      }
      // Also handel error detection of the response itself
      m_MyDriver.ErrorHandler.HandleResponse( m_MyCmDevice , result , deviceError );
    }

    //-----------------------------------------------------------------------------------------------------
    // Stop sampling and evaluation at the instrument.
    // Stopping evaluation increases data rate here.
    //-----------------------------------------------------------------------------------------------------
    private void StopData()
    {
      TELNELIXCommand cmd=new TELNELIXCommand("CR0" , new CommandCallback( OnResetCallback ) );
      m_MyDriver.Comm.PushCommand( cmd );
    }
    //-----------------------------------------------------------------------------------------------------
    private void SendReset()
    {
      TELNELIXCommand cmd=new TELNELIXCommand("RE" , new CommandCallback( OnResetCallback ) );
      m_MyDriver.Comm.PushCommand( cmd );
    }
    //-----------------------------------------------------------------------------------------------------
    private void OnResetCallback(TELNELIXCommandResponse result , TELNELIXCommand cmd )
    {
      // Shared by the reset and stop commands; replies arriving outside a handshake are ignored,
      // and success needs no action.
      if( !m_Connecting )
        return; // We are not here for this callback. 

      if( result.Response != CommandResponseEnums.Success )
      {
        // In case of any error connecting has failed.
        if( result.Response == CommandResponseEnums.Timeout )
        {
          m_Connected=false;
          m_ConnectFailed=true;
          m_ConnectFailString=Properties.Resources.MSG_PEDAD_CONNECT_FAILED;
        }
        else if( result.Response == CommandResponseEnums.Error )
        {
          m_Connected=false;
          m_ConnectFailed=true;
          // The error code is shown both as a number and as its DeviceStatusExtendedStr text,
          // looked up at code + 1.
          m_ConnectFailString=String.Format( Properties.Resources.MSG_PEDAD_CONNECT_ERROR_F , (int)result.ErrorCode , DeviceStatusExtendedStr[((int)result.ErrorCode)+1] );
        }
        else
        {
          m_Connected=false;
          m_ConnectFailed=true;
          m_ConnectFailString=Properties.Resources.MSG_PREAD_CONNECT_UNKNOWN_ERROR;
        }
      }
    }
    //-----------------------------------------------------------------------------------------------------
    private void AskForFirmware()
    {
      TELNELIXCommand cmd=new TELNELIXCommand("RY" , new CommandCallback( OnFirmwareCallback ) );
      m_MyDriver.Comm.PushCommand( cmd );
    }
    //-----------------------------------------------------------------------------------------------------
    private void OnFirmwareCallback(TELNELIXCommandResponse result , TELNELIXCommand cmd )
    {
      // If an earlier reset or stop reply already failed, that failure message is kept and this
      // reply is ignored.
      if( !m_Connecting || m_ConnectFailed)
        return; // We are not here for this callback. 

      if( result.Response == CommandResponseEnums.Success )
      {
        m_Connected=true;
        // The first character of the reply is dropped before the remaining text is written to the
        // audit log as the firmware version.
        String txt=String.Format( Properties.Resources.MSG_FIRMWARE_VERSION_F , cmd.PollResponse.Substring(1) );
        m_MyCmDevice.AuditMessage( AuditLevel.Verbose , txt );
      }
      else if( result.Response == CommandResponseEnums.Timeout )
      {
        m_Connected=false;
        m_ConnectFailed=true;
        m_ConnectFailString=Properties.Resources.MSG_PEDAD_CONNECT_FAILED;
      }
      else if( result.Response == CommandResponseEnums.Error )
      {
        m_Connected=false;
        m_ConnectFailed=true;
        m_ConnectFailString=String.Format( Properties.Resources.MSG_PEDAD_CONNECT_ERROR_F , (int)result.ErrorCode , DeviceStatusExtendedStr[((int)result.ErrorCode)+1] );
      }
      else
      {
        m_Connected=false;
        m_ConnectFailed=true;
        m_ConnectFailString=Properties.Resources.MSG_PREAD_CONNECT_UNKNOWN_ERROR;
      }

      // Clearing this flag in every handled case is what releases the wait loop in OnConnect.
      m_Connecting=false;
    }

    //////////////////////////////////////////////////////////////////////
    // Pre-Flight related stuff
    //////////////////////////////////////////////////////////////////////
    //-----------------------------------------------------------------------------------------------------
    public void OnPreflightSetRange( SetPropertyEventArgs args )
    {
    }

    //-----------------------------------------------------------------------------------------------------
    public void OnPreflightEnd( PreflightEventArgs args )
    {
      // One entry per channel; an entry stays null when neither the current rate nor a program
      // step gives a value.
      Nullable<double>[] samplingRate=new Nullable<double>[2];
      for( int i=0 ; i < 2 ; ++i)
      {
        // 1.) Ballparkfigure before action: Take the current value (if any chance we have an instrument)
        if( args.RunContext.IsReadyCheck && m_MyDriver.Channel(i) != null )
        {
          // The current rate is used only for a ready check and only for a configured channel.
          samplingRate[i]=m_MyDriver.Channel(i).CurrentSamplingRate;
        }
        
        // 2.) But override that with a setProperty in the preflight 
        foreach( IProgramStep prgStep in args.RunContext.ProgramSteps )
        {
          IPropertyAssignmentStep psa=prgStep as IPropertyAssignmentStep;
          // Any assignment to the channel's sampling-rate property in the program overrides the
          // current rate; the last matching step wins.
          if( (psa != null) && (m_MyDriver.Channel(i)!=null) && (psa.Property == m_MyDriver.Channel(i).SamplingRateProp) )
          {
            IDoublePropertyValue pVal=psa.Value as IDoublePropertyValue;
            if( pVal != null )
            {
              samplingRate[i]=pVal.Value;
            }
          }
        }
      }
      // Comparisons with a null rate are false, so the warning needs both rates known: 100 and 100
      // warn, while 100 and 50 do not.
      if( (samplingRate[0] > 66.7 ) && (samplingRate[1] >= 66.7) )
      {
        m_MyCmDevice.AuditMessage( AuditLevel.Warning , Properties.Resources.MSG_PEDAD_NO_100HZ_BOTH_CHL );
      }
    }

    //////////////////////////////////////////////////////////////////////
    // Status polling
    private void OnPollStatus( object source , ElapsedEventArgs e )
    {
      // Status is not polled before a connection is made or while data acquisition is running.
      if( !m_Connected || m_MyDriver.Comm.AcquisitionRunning)
        return;

      // The timer is paused so that no second query is queued before the reply;
      // OnGetStatusResponse re-enables it.
      m_statusPollTimer.Enabled=false;

      TELNELIXCommand cmd=new TELNELIXCommand("RY" , new CommandCallback( OnGetStatusResponse ) );
      m_MyDriver.Comm.PushCommand( cmd );
    }
    private void OnGetStatusResponse( TELNELIXCommandResponse result , TELNELIXCommand cmd)
    {
      if( result.Response == CommandResponseEnums.Success )
      {
        // Only replies longer than one character are used, because the first character is
        // stripped.
        if( (cmd.PollResponse != null) && (cmd.PollResponse.Length>1))
        {
          // Strip leading char and update
          String strippedStatus=cmd.PollResponse.Substring(1);
          m_firmwareVersion.Update(strippedStatus);
          // Value 0 is the "Connected" entry in the status names.
          m_deviceStatus.Update(0);   // In Status string first byte (with space stripped) is on.

          m_MyDriver.ErrorHandler.HandleResponse( m_MyCmDevice , result , null );
        }
      }
      else if( result.Response == CommandResponseEnums.Error )
      {
        String auditMsg=null;
        // Generate audit message if the detetced error has changed
        if( m_deviceStatus.Value != (int)result.ErrorCode )
        {
          auditMsg=String.Format( Properties.Resources.MSG_PEDAD_DEVICE_ERROR_F , (int)result.ErrorCode , DeviceStatusExtendedStr[((int)result.ErrorCode)+1] );
        }
        // The status property takes the error code directly, so code 3 shows as the name stored at
        // index 4.
        m_deviceStatus.Update( (int)result.ErrorCode );

        // Error detection
        m_successiveErrors++;
        m_MyDriver.ErrorHandler.HandleResponse( m_MyCmDevice , result , auditMsg ); 
      }
      else
      {
        // Timeouts and other non-success results still go to the error handler so that it can
        // count them.
        m_MyDriver.ErrorHandler.HandleResponse( m_MyCmDevice , result , null ); 
      }

      // Re-armed after every reply, whatever its outcome, so polling resumes after 2 s.
      m_statusPollTimer.Enabled=true;
    }
    #endregion
  }//class TELNELIXMainDevice
}//namespace
