using System;
using System.ServiceModel.Channels;

namespace Telbezo.Palplus.PalPlusApi.Remote
{
    /// <summary>
    /// Factory that creates the correct binding and cares for the client callback.
    /// </summary>
    public interface ITransportFactory
    {
        /// <summary>
        /// Indicates whether back-calls (callbacks) from robot to client are supported.
        /// </summary>
        bool SupportsCallback { get; }
        /// <summary>
        /// Indicates whether an interaction session (the .NET built in session management) is supported.
        /// </summary>
        bool SupportsSession { get; }
        /// <summary>
        /// Returns an uri to the given host, port and path using this transport factory.
        /// </summary>
        Uri GetEndpointUri(string host, int port, string path = null);
        
        /// <summary>
        /// Creates the transport binding for the given transport type.
        /// </summary>
        /// <returns>Transport binding for the given transport (such as http or netTcp).</returns>
        Binding CreateBinding();
        /// <summary>
        /// Gets the selected transport protocol.
        /// </summary>
        TransportProtocol TransportProtocol { get; }
    }
}
