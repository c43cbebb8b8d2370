/*
 * Supplies a duplex, session-capable net.tcp transport by building net.tcp endpoint URIs and an
 * unsecured NetTcpBinding with reliable sessions enabled. Callers pair the URI from GetEndpointUri
 * with the binding from CreateBinding to reach a service.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Telbezo.Palplus.PalPlusApi.Remote
{
    internal class DuplexNetTcpTransportFactory : ITransportFactory
    {
        
        public bool SupportsCallback
        {
            get { return true; }
        }

        public bool SupportsSession
        {
            get { return true; }
        }

        public Uri GetEndpointUri(string host, int port, string path)
        {
            if (host == null) throw new ArgumentNullException("host");

            if (port < 0)
                port = 64001;

            // A null path becomes empty, leaving a URI with only host and port.
            return new UriBuilder("net.tcp", host, port, path ?? string.Empty).Uri;
        }

        public global::System.ServiceModel.Channels.Binding CreateBinding()
        {
            // Open, receive and send timeouts are five minutes each. Message size limits are
            // int.MaxValue, but the reader quotas still cap nesting depth at 64 and string content
            // at 8192 characters per message.
            var customBinding = new NetTcpBinding(SecurityMode.None, true)
            {
                 OpenTimeout = new TimeSpan(0, 0, 5, 0),
                 ReceiveTimeout = new TimeSpan(0, 0, 5, 0),
                 SendTimeout = new TimeSpan(0, 0, 5, 0),
                 HostNameComparisonMode = HostNameComparisonMode.StrongWildcard,
                 MaxBufferPoolSize = int.MaxValue,
                 MaxReceivedMessageSize = int.MaxValue,
                 MaxBufferSize = int.MaxValue,
                 ReaderQuotas =
                     {
                         MaxDepth = 64,
                         MaxStringContentLength = 8192,
                         MaxArrayLength = 16384,
                         MaxBytesPerRead = 962144,
                         MaxNameTableCharCount = 16384,
                     },
                 Security =
                     {
                         Mode = SecurityMode.None
                     }
            };

            return customBinding;
        }

        public TransportProtocol TransportProtocol
        {
            get { return TransportProtocol.NetTcp; }
        }
    }
}
