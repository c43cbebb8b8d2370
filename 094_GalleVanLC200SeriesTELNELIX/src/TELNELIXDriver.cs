/*
 * Loads a default XML configuration from an embedded resource when constructed, and that text may
 * be replaced through Configuration until Init parses it. Init builds the config parser, the error
 * handler, an optional debug dump file, the main device and up to two channel devices. Connect
 * picks a serial or demo communication object, wires each channel's data callback into it, then
 * runs the main-device and channel connect steps. Disconnect and the error path close the port and
 * drop the communication object. OnSendReceive answers one text query, and dumpT appends
 * timestamped lines to the debug file.
 */
using System;
using System.Reflection;
using System.Text;
using System.IO;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK;
using GalleVan.LC200Series.TELNELIXUtils;

namespace GalleVan.LC200Series.TELNELIX
{
  [DriverIDAttribute("Mivotor.GalleVan.LC200.DAD")]
  public class TELNELIXDriver : IDriver, IDriverSendReceive
  {
    private IDDK m_DDK;
    /// <summary>
    /// Raw XML configuration text; Init reads it once, so changes made after Init have no effect.
    /// </summary>
    private string m_Configuration;

    private TELNELIXMainDevice m_MainDevice;
    /// <summary>
    /// Always two slots once Init has run; a slot stays null when the configuration names no
    /// channel for it.
    /// </summary>
    private TELNELIXSingleChannel[] m_ChannelDevices;

    /// <summary>
    /// Null before Connect and again after Disconnect or OnErrorDisconnect; a serial or demo
    /// implementation is chosen in Connect.
    /// </summary>
    private ITELNELIXCommunication m_Comm;

    private TELNELIXConfigParser m_ConfigParser;

    private PELCDADErrorHandler m_ErrorHandler;

    private bool m_DebugMode;
    /// <summary>
    /// Open only when debug mode is on and a file name is configured; otherwise null, and dumpT
    /// then writes nothing.
    /// </summary>
    private StreamWriter m_DebugFile;



    ////////////////////////////////////
    #region IDriver Implementation:
    ////////////////////////////////////

    public IDDK DDK { get { return m_DDK; } }
    public string Configuration
    {
      get { return m_Configuration; }
      set { m_Configuration = value; }
    }

    ////////////////////////////////////
    #endregion
    ////////////////////////////////////

    #region Driver internal stuff

    public TELNELIXMainDevice MainDevice { get { return m_MainDevice; } }
    /// <summary>
    /// Returns null both for an index outside 0..1 and for an unconfigured slot, so callers must
    /// null-check: Channel(2) gives null.
    /// </summary>
    internal TELNELIXSingleChannel Channel(int idx) { if ((idx >= 0) && (idx < 2)) return m_ChannelDevices[idx]; return null; }
    public ITELNELIXCommunication Comm { get { return m_Comm; } }
    public TELNELIXConfigParser ConfigurationParser { get { return m_ConfigParser; } }
    public PELCDADErrorHandler ErrorHandler { get { return m_ErrorHandler; } }

    #endregion

    // Driver functions ///////////////////////////////////////////////////
    public TELNELIXDriver()
    {
      // The using block disposes the reader once the whole default configuration has been read
      // into memory.
      using( StreamReader sr=new StreamReader( this.GetType().Assembly.GetManifestResourceStream("GalleVan.LC200Series.TELNELIX.DefaultConfig.xml") ) )
      {
        m_Configuration=sr.ReadToEnd();
      }
    }
    ///////////////////////////////////////////////////////////////////////
    public void Init( IDDK cmDDK )
    {
      m_DDK = cmDDK;
      // The parser is built from whatever Configuration holds at this moment, either the embedded
      // default or a value set by the host.
      m_ConfigParser=new TELNELIXConfigParser( m_Configuration );

      // The handler calls back OnErrorDisconnect when it decides the connection must be dropped.
      m_ErrorHandler=new PELCDADErrorHandler( OnErrorDisconnect );

      // Open debug file if enabled
      m_DebugFile=null;
      m_DebugMode=m_ConfigParser.IsDebugMode();
      if( m_DebugMode )
      {
        if( m_ConfigParser.DebugFileName() !=null )
        {
          string path=System.IO.Path.GetDirectoryName( Assembly.GetExecutingAssembly().Location );
          // The configured name gets ".dmp" appended and sits next to the driver assembly: "trace"
          // becomes "<assembly dir>/trace.dmp". AppendText keeps earlier sessions in the file.
          string noDir=m_ConfigParser.DebugFileName()+".dmp";
          string wPath=System.IO.Path.Combine( path , noDir);
          m_DebugFile=File.AppendText( wPath );
          if( m_DebugFile != null )
          {
            m_DebugFile.WriteLine("======================================================================");
            m_DebugFile.WriteLine("Driver created at "+DateTime.Now.ToString()+" "+DateTime.Now.Millisecond.ToString());
            m_DebugFile.WriteLine("");
          }
        }
      }
      
      // Create main (control) module
      m_MainDevice=new TELNELIXMainDevice( this );
      // The main device must exist first because each channel device is created beneath the host
      // device returned here.
      IDevice cmDev=m_MainDevice.Create( cmDDK, m_ConfigParser.GetDeviceName("MainDevice") );

      // Create Channel devices
      m_ChannelDevices=new TELNELIXSingleChannel[2];
      for( int i=0; i < 2;++i)
      {
        string chlName=m_ConfigParser.GetChannelName(i);
        if( chlName != null )
        {
          m_ChannelDevices[i]=new TELNELIXSingleChannel( i ,this );
          m_ChannelDevices[i].Create( m_DDK, cmDev, chlName );
        }
        else
        {
          m_ChannelDevices[i]=null;
        }
      }

    }

    //////////////////////////////////////////////////////////////////////
    public void Exit()
    {
      if( m_DebugFile != null )
      {
        m_DebugFile.WriteLine("Driver stopped at "+DateTime.Now.ToString()+" "+DateTime.Now.Millisecond.ToString());
        m_DebugFile.WriteLine("======================================================================");
        m_DebugFile.Close();
      }
    }
    //////////////////////////////////////////////////////////////////////
    public void Connect()
    {
      // Callback slot i matches channel i; a null entry marks an absent channel for the
      // communication object.
      DataPackageCallback[] cbF=new DataPackageCallback[2];
      for( int i=0; i < 2;++i)
      {
        if( m_ChannelDevices[i] !=null)
        {
          cbF[i] = new DataPackageCallback( m_ChannelDevices[i].OnDataPackageReceived );
        }
        else
        {
          cbF[i]=null;
        }
      }
      
      if( !m_ConfigParser.IsDemoMode() )
      {
        m_Comm=new TELNELIXComm( m_ConfigParser.GetCOMPortName(), this, cbF );
      }
      else
      {
        m_Comm=new TELNELIXDemo( m_ConfigParser.GetCOMPortName(), this, cbF );
      }

      // If any connect step throws, the port opened by the constructor above is closed before the
      // exception is rethrown to the host.
      try
      {
        // The main device runs its handshake before the channels are connected.
        m_MainDevice.OnConnect();

        for( int i=0; i < 2;++i)
        {
          if( m_ChannelDevices[i] !=null)
            m_ChannelDevices[i].OnConnect();
        }
      }
      catch(Exception ex)
      {
        m_Comm.CloseCOMPort();
        throw(ex);
      }
    }
    //////////////////////////////////////////////////////////////////////
    public void Disconnect()
    {
      // Disconnecting is refused while acquisition runs; the port and state are left as they are.
      if( m_Comm.AcquisitionRunning )
      {
        throw(new Exception(Properties.Resources.HID_PEDAD_CANT_DISCONNECT_ACQ));
      }
      m_MainDevice.OnDisconnect();
      m_Comm.CloseCOMPort();
      m_Comm=null;
    }
    //////////////////////////////////////////////////////////////////////
    public void OnSendReceive(IDDK cmDDK, string inputString, out string outputString)
    {
      StringBuilder sbOut = new StringBuilder();

      try
      {
        // Only the exact text "GetDemoFiles" is answered: the names of all .ped files beside the
        // assembly, each followed by ";", such as "a;b;".
        if( inputString.CompareTo("GetDemoFiles") == 0 )
        {
          DirectoryInfo info = new DirectoryInfo( Path.GetDirectoryName( Assembly.GetExecutingAssembly().Location ) );
          foreach(FileInfo fi in info.GetFiles("*.ped"))
          {
            string s = Path.GetFileNameWithoutExtension( fi.Name);
            sbOut.Append(s);
            sbOut.Append(";");
          }
        }
        else
        {
          outputString = null;
        }
      }
      catch( Exception ex )
      {
        // Failures are reported in the output text with an "@Error:" prefix rather than thrown to
        // the caller.
        sbOut.AppendFormat("@Error:{0:s}", ex.Message);
      }
      outputString=sbOut.ToString();
    }
    // Error handling /////////////////////////////////////////////////

    //////////////////////////////////////////////////////////////////////
    // This is called from within the error handler after at least one failed retry.
    public void OnErrorDisconnect(IDevice dev)
    {
      // Nulling m_Comm below makes repeated calls no-ops until the next Connect.
      if(m_Comm != null)
      {
        if( dev != null)
        {
          dev.AuditMessage( AuditLevel.Error , Properties.Resources.MSG_PEDAD_ERROR_DISCONNECT );
        }

        m_MainDevice.OnDisconnect();
        m_Comm.CloseCOMPort();
        m_Comm=null;
        // Tells the host framework that the driver is now disconnected.
        m_DDK.Disconnect();
      }
    }

    public void dumpT(bool bDontAssert , string s, string detail , params Object[] args )
    {
      // Silently does nothing unless debug mode is on and the dump file was opened.
      if( !m_DebugMode || m_DebugFile == null) return;

      StringBuilder sb=new StringBuilder();
      sb.Append( System.DateTime.Now.ToString());
      sb.Append(" ");
      sb.Append( System.DateTime.Now.Millisecond.ToString());
      sb.Append("\t");
      // s is a composite format string filled from args; detail, when given, goes on the following
      // line unformatted.
      sb.AppendFormat( s , args );
      if( detail != null)
      {
        sb.Append("\n");
        sb.Append( detail );
      }

      m_DebugFile.WriteLine(sb.ToString());
    }


  }//class TELNELIXDriver
}//namespace
