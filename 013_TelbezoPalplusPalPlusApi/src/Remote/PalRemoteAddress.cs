/*
 * Holds a server address as host, port and transport protocol, and converts it to and from text.
 * TryParse accepts either a URI string or a colon-separated host:port:transport string. Both paths
 * end in the main constructor, which replaces a port of -1 with the protocol's default. The Port
 * setter rejects values outside 1 to 65535, so every constructed address has a valid port or the
 * constructor throws. ToString and ToUri write the scheme as the lowercased protocol name.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Telbezo.Palplus.PalPlusApi.Remote
{
    /// <summary>
    ///   Represents a Pal+ server's address.
    /// </summary>
    [DataContract]
    public class PalRemoteAddress
    {
        private string host;
        private int port;
        
        /// <summary>
        ///   Initializes a new instance of the <see cref="PalRemoteAddress" /> class.
        /// </summary>
        public PalRemoteAddress()
        {
            // The port is set through the setter, so the range check applies. The host defaults to
            // empty.
            Host = string.Empty;
            Port = 64000;
            TransportProtocol = TransportProtocol.NetTcp;
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref="PalRemoteAddress" /> class.
        /// </summary>
        /// <param name="host">The host.</param>
        /// <param name="port">The port.</param>
        /// <param name="protocol">The protocol.</param>
        public PalRemoteAddress(string host, int port, TransportProtocol protocol)
        {
            Host = host;
            TransportProtocol = protocol;

            // A port of -1 means automatic: 64000 for Http and 64001 for NetTcp. For any other
            // protocol, -1 is kept and the Port setter throws ArgumentOutOfRangeException.
            if (port == -1)
            {
                switch (protocol)
                {
                    case TransportProtocol.Http:
                        port = 64000;
                        break;
                    case TransportProtocol.NetTcp:
                        port = 64001;
                        break;
                }

            }

            Port = port;
        }

      /// <summary>
      ///   Initializes a new instance of the <see cref="PalRemoteAddress" /> class.
      /// </summary>
      /// <param name="uri">The URI.</param>
      public PalRemoteAddress(Uri uri) : this(uri.Host, uri.Port, (TransportProtocol) Enum.Parse(typeof (TransportProtocol), uri.Scheme, true))
      { }

        /// <summary>
        ///   Initializes a new instance of the <see cref="PalRemoteAddress" /> class.
        /// </summary>
        /// <param name="address">The address.</param>
        public PalRemoteAddress(PalRemoteAddress address)
            : this(address.Host, address.Port, address.TransportProtocol)
        {}

        /// <summary>
        ///   Gets or sets the host name or IPv4 address of the instrument's Pal+ server.
        /// </summary>
        [DataMember]
        public string Host
        {
            get { return host; }
            set
            {
                if (host != value)
                {
                    // Null is stored as an empty string, so Host never returns null.
                    host = value ?? string.Empty;
                }
            }
        }

        /// <summary>
        ///   Gets or sets the port the instrument's Pal+ server is listening. 
        ///   <para>
        ///     Note the port must be in the range from 1 to 65,535.
        ///   </para>
        /// </summary>
        [DataMember]
        public int Port
        {
            get { return port; }
            set
            {
                // Example: 0 and 65536 throw, while 1 and 65535 are accepted.
                if (value > 65535 || value < 1)
                    throw new ArgumentOutOfRangeException("value");

                port = value;
            }
        }

        public TransportProtocol TransportProtocol { get; set; }
        
        public static bool TryParse(string addressText, out PalRemoteAddress address)
        {
          address = null;
            
          try
          {
            // Any text containing "://" is parsed as a URI, with its scheme read as a protocol
            // name; everything else uses the host:port:transport form. Any exception on either
            // path, including one from a null text, makes TryParse return false with address still
            // null.
            if(addressText.Contains("://"))
            {
              // Uri format
              address = new PalRemoteAddress(new Uri(addressText));

              return true;
            }

            // Host:Port:Transport
            address = ParseEndpointOldFormat(addressText);

            return true;
          }
          catch(Exception)
          {
            return false;
          }
        }

        public static bool TryParse(string[] arguments, out PalRemoteAddress address)
        {
          address = null;

          // Only the first argument is parsed; an empty array returns false.
          var head = arguments.FirstOrDefault();
          
          if (head != null && TryParse(head, out address))
            return true;

          return false;
        } 
        
        public static PalRemoteAddress FromUri(Uri uri)
        {
          return new PalRemoteAddress(uri);
        }

    /// <summary>
    /// Missing parts fall back to port -1 and Http, which the constructor turns into port 64000.
    /// </summary>
    private static PalRemoteAddress ParseEndpointOldFormat(string endpointString)
    {
      var host = endpointString;
      var port = -1;
      var protocol = TransportProtocol.Http;

      if (endpointString.Contains(":"))
      {
        // Example: "srv:8080:NetTcp" gives host srv, port 8080 and NetTcp. "srv:Auto" and "srv"
        // both give port -1 and Http. Parts beyond the third are ignored.
        var parts = endpointString.Split(':');
        if (parts.Length > 1)
        {
          host = parts[0];
          if (string.Equals(parts[1], "Auto", StringComparison.InvariantCultureIgnoreCase))
            port = -1;
          else
          {
            try
            {
              // A non-numeric port is ignored and stays -1, so it becomes the protocol default. A
              // number outside the valid range passes here, but the Port setter throws, and
              // TryParse then returns false.
              port = int.Parse(parts[1]);
            }
            catch (FormatException)
            {}
          }
        }
        if (parts.Length > 2)
        {
          try
          {
            protocol = (TransportProtocol) Enum.Parse(typeof (TransportProtocol), parts[2], true);
          }
          catch (FormatException)
          {}
        }
      }

      return new PalRemoteAddress(host, port, protocol);
    }

    public Uri ToUri()
    {
      // Produces the same text as ToString, wrapped in a Uri.
      return new Uri(string.Format("{0}://{1}:{2}", TransportProtocol.ToString().ToLower(), Host, Port));
    }


    public override string ToString()
    {
      return string.Format("{0}://{1}:{2}", TransportProtocol.ToString().ToLower(), Host, Port);
    }
  }
}
