/*
 * Supplies HTTP endpoint addresses and a WSHttpBinding for connections without callbacks or
 * sessions. Callers build the service URI with GetEndpointUri and pair it with the binding from
 * CreateBinding. Both capability flags report false, so this transport offers neither duplex
 * callbacks nor sessions.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;

namespace Telbezo.Palplus.PalPlusApi.Remote
{
    /// <summary>
    ///   A factory that provides HTTP transport binding.
    /// </summary>
    internal class HttpTransportFactory : ITransportFactory
    {
        public bool SupportsCallback
        {
            get { return false; }
        }

        public bool SupportsSession
        {
            get { return false; }
        }

        public Uri GetEndpointUri(string host, int port, string path)
        {
            if (host == null) throw new ArgumentNullException("host");

            if (port < 0)
                port = 64000;

            return new UriBuilder("http", host, port, path ?? string.Empty).Uri;
        }

        public global::System.ServiceModel.Channels.Binding CreateBinding()
        {
            // Messages are sent as UTF-8 text, with no cookies, no security and no transaction
            // flow. The default web proxy is not used, and local addresses bypass any proxy.
            // Timeouts are five minutes, received message size is limited only by int.MaxValue,
            // and the reader quotas match the net.tcp factories.
            var customBinding = new WSHttpBinding
                                    {
                                        OpenTimeout = new TimeSpan(0, 0, 5, 0),
                                        ReceiveTimeout = new TimeSpan(0, 0, 5, 0),
                                        SendTimeout = new TimeSpan(0, 0, 5, 0),
                                        AllowCookies = false,
                                        BypassProxyOnLocal = true,
                                        HostNameComparisonMode = HostNameComparisonMode.StrongWildcard,
                                        MaxBufferPoolSize = int.MaxValue,
                                        MaxReceivedMessageSize = int.MaxValue,
                                        MessageEncoding = WSMessageEncoding.Text,
                                        TextEncoding = Encoding.UTF8,
                                        UseDefaultWebProxy = false,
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
                                            },
                                        TransactionFlow = false
                                    };

            return customBinding;
        }

        public TransportProtocol TransportProtocol
        {
            get { return TransportProtocol.Http; }
        }
    }
}
