using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Brimerel.DataImport.Utilities.ImportService
{
    /// <summary>
    /// Where the import service of an endpoint GUID listens, for both sides: net.tcp://localhost:&lt;port&gt;/&lt;endpoint&gt;,
    /// the port taken from the GUID (so the helper's command line names the GUID only). TCP on the loopback stands
    /// in for the named pipe: Mono's WCF has no client channel for NetNamedPipeBinding.
    /// </summary>
    public static class ImportServiceAddress
    {
        private const int FirstPort = 20000;
        private const int PortCount = 20000;

        public static Binding CreateBinding()
        {
            return new NetTcpBinding(SecurityMode.None) { MaxReceivedMessageSize = 99999999 };
        }

        public static Uri GetBaseUri(Guid endpoint)
        {
            int port = FirstPort + (int)(BitConverter.ToUInt32(endpoint.ToByteArray(), 0) % PortCount);
            return new Uri(string.Format("net.tcp://localhost:{0}/", port));
        }

        public static Uri GetUri(Guid endpoint)
        {
            return new Uri(GetBaseUri(endpoint), endpoint.ToString());
        }
    }
}
