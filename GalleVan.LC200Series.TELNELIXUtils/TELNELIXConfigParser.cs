using System.Globalization;
using System.Xml;

namespace GalleVan.LC200Series.TELNELIXUtils
{
  /// <summary>
  /// Reads the detector driver's configuration: Configuration/Driver holds the Parameters "Demo Mode",
  /// "Demo Write Mode", "Demo File", "Debug Mode" and "Debug File", Communication/Parameter "Port", and the
  /// Devices "MainDevice" (Parameter "Device Name"), "Channel1" and "Channel2" (Parameter "Channel Name" and
  /// further channel parameters such as Factor, Offset and Unit). A channel without a name is not used.
  /// </summary>
  public class TELNELIXConfigParser
  {
    private readonly XmlDocument m_Document = new XmlDocument();

    public TELNELIXConfigParser( string configuration )
    {
      m_Document.LoadXml( configuration );
    }

    public string GetCOMPortName()
    {
      return Text( "Configuration/Driver/Communication/Parameter[@name='Port']" );
    }

    public string GetDeviceName( string device )
    {
      return Text( "Configuration/Driver/Device[@name='" + device + "']/Parameter[@name='Device Name']" );
    }

    /// <summary>The name of channel <paramref name="index"/> (0 or 1), or null when it has none.</summary>
    public string GetChannelName( int index )
    {
      return ChannelParameter( index, "Channel Name", null );
    }

    /// <summary>The text of a channel's parameter, or <paramref name="defaultValue"/> when it is not set.</summary>
    public string ChannelParameter( int index, string name, string defaultValue )
    {
      string value = Text( "Configuration/Driver/Device[@name='Channel" + ( index + 1 ).ToString( CultureInfo.InvariantCulture ) + "']/Parameter[@name='" + name + "']" );
      return value ?? defaultValue;
    }

    public bool IsDemoMode()
    {
      return Flag( "Demo Mode" );
    }

    /// <summary>Whether the data of a real acquisition are recorded into the demo file.</summary>
    public bool IsDemoWriteMode()
    {
      return Flag( "Demo Write Mode" );
    }

    /// <summary>The demo file's name without its extension .ped, or null.</summary>
    public string DemoFileName()
    {
      return Text( "Configuration/Driver/Parameter[@name='Demo File']" );
    }

    public bool IsDebugMode()
    {
      return Flag( "Debug Mode" );
    }

    /// <summary>The debug file's name without its extension .dmp, or null.</summary>
    public string DebugFileName()
    {
      return Text( "Configuration/Driver/Parameter[@name='Debug File']" );
    }

    private bool Flag( string name )
    {
      string value = Text( "Configuration/Driver/Parameter[@name='" + name + "']" );
      return value != null && bool.Parse( value );
    }

    // the trimmed text of the node, or null when the node is missing or empty
    private string Text( string path )
    {
      XmlNode node = m_Document.SelectSingleNode( path );
      string text = node == null ? null : node.InnerText.Trim();
      return string.IsNullOrEmpty( text ) ? null : text;
    }
  }
}
