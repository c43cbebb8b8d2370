using System;
using System.Net;
using Brimerel.Torrerix.Instrumentation.Configuration;

namespace Mivotor.Common.Utilities
{
    /// <summary>
    /// Host names and URIs as the programs compare them.
    /// </summary>
    public static partial class UriHelper
    {
        /// <summary>
        /// The URI options that the program's instrumentation configuration gives; null when it
        /// gives none.
        /// </summary>
        public static UriInstrumentationOptions UriInstrumentationOptions { get; set; }

        /// <summary>
        /// The name of this computer.
        /// </summary>
        public static string LocalHostName
        {
            get { return Dns.GetHostName(); }
        }

        /// <summary>
        /// True when <paramref name="hostName"/> names this computer: "localhost", ".", a loopback
        /// address, its name (also fully qualified) or one of its addresses. Case is ignored.
        /// </summary>
        public static bool IsHostLocal(string hostName)
        {
            if (string.IsNullOrEmpty(hostName))
            {
                return false;
            }
            string host = hostName.Trim();
            if (host == ".")
            {
                return true;
            }
            host = host.TrimEnd('.');
            if (string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            string local = LocalHostName;
            if (string.Equals(host, local, StringComparison.OrdinalIgnoreCase)
                || host.StartsWith(local + ".", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            IPAddress address;
            if (IPAddress.TryParse(host.Trim('[', ']'), out address))
            {
                if (IPAddress.IsLoopback(address))
                {
                    return true;
                }
                try
                {
                    foreach (IPAddress localAddress in Dns.GetHostAddresses(local))
                    {
                        if (localAddress.Equals(address))
                        {
                            return true;
                        }
                    }
                }
                catch (System.Net.Sockets.SocketException)
                {
                }
            }
            return false;
        }
    }
}
