using System;
using System.IO;
using Telbezo.Palplus.PalPlusApi.Offline;

namespace Telbezo.Palplus.PalPlusApi.Remote
{
    /// <summary>
    /// Provides means to connect to a robot and read status, send commands etc over the network.
    /// </summary>
    public interface IMachineRemoteService : IService
    {
        /// <summary>
        /// Indicate a change in the connection state.
        /// </summary>
        event EventHandler<ConnectionStateEventArgs> ConnectionStateChanged;

        /// <summary>
        /// Indicate progress on opening the connection to the robot.
        /// </summary>
        event EventHandler<ConnectionProgressEventArgs> ConnectionProgressUpdated;

        /// <summary>
        /// Checks whether a client that identifies itself with a role (iRoute, iOperator etc) can access given host. This is a convenience method that ignores and obsoleted output argument.
        /// </summary>
        /// <param name="host">The host name or IP address.</param>
        /// <param name="port">The port the back port listens to, leave 0 for default (818).</param>
        /// <param name="role">The role the client is associated with.</param>
        /// <returns>Indication of the accessibility.</returns>
        ClientCheckResult CheckAvailability(string host, int port, string role);

        /// <summary>
        /// Checks whether a client that identifies itself with a role (iRoute, iOperator etc) can access given host. This is an obsolete overload.
        /// </summary>
        /// <param name="host">The host name or IP address.</param>
        /// <param name="port">The port the back port listens to, leave 0 for default (818).</param>
        /// <param name="role">The role the client is associated with.</param>
        /// <param name="information">Information about the error.</param>
        /// <returns>Indication of the accessibility.</returns>
        ClientCheckResult CheckAvailability(string host, int port, string role, out string information);
        
        /// <summary>
        /// Pre-fills the connection data from an XML serialized file, web service information connection XML file on a robot.
        /// </summary>
        /// <param name="configurationStream">The file stream.</param>
        /// <returns>True if successful, false otherwise.</returns>
        bool PreConnect(Stream configurationStream);
        /// <summary>
        /// Pre-initializes the connect data from the solution manager at given host.
        /// </summary>
        /// <param name="host">The host name, IP address of a robot or the solution manager in default configuration at hostname localhost.</param>
        /// <returns>True if successful, false otherwise.</returns>
        bool PreConnect(string host);

        /// <summary>
        /// Pre-initializes the connect data using a .NET data provider.
        /// </summary>
        /// <param name="dataProvider">The .NET data provider that yields the information provided by the webservice.</param>
        /// <returns>True if successful, false otherwise.</returns>
        bool PreConnect(IPalPlusDataProvider dataProvider);

        /// <summary>
        /// Connects to a robot or service manager using the information provided previously or explicit argument. If the connection fails, you can continue working in offline mode by using given data provider.
        /// </summary>
        /// <param name="host">The hostname, IP address of the solution manager or the robot.</param>
        /// <param name="port">The port the connection should be established at.</param>
        /// <param name="role">The client role the client identifies itself with.</param>
        /// <param name="description">A description that is recorded on the server side - for example this is included in the notification 'Remote Control - Session Opened'.</param>
        void Connect(string host, int port, string role, string description);
        
        /// <summary>
        /// Gets the protocol features supported by the robot.
        /// </summary>
        IProtocolFeatures Features { get; }


        /// <summary>
        /// Disconnects the remote service and stops it. It can be restarted by using a manual overload of PreFill or the host-only overload.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Returns true when connected to robot or solution manager.
        /// </summary>
        bool IsConnected { get; }
        /// <summary>
        /// Gets the connection state.
        /// </summary>
        ConnectionState ConnectionState { get; }
        /// <summary>
        /// Gets the channel state.
        /// </summary>
        ChannelState ChannelState { get; }
        /// <summary>
        /// Gets the endpoint of the connection.
        /// </summary>
        Uri ConnectedEndpoint { get; }
        
        /// <summary>
        /// For backwards compatibility only - does nothing.
        /// </summary>
        bool AutoReconnect { get; set; }

        /// <summary>
        /// Registers an event consumer (delegate) for a given event type. The referenced delegate is invoked when an event of that type is received. Usually, these events are PalPlusWebservice.StatusType but special use cases may have different kind of events. Switch to odd protocol events by using IPartnerForAProtocolRouter.
        /// </summary>
        /// <param name="type">Event type name.</param>
        /// <param name="consumer">The delegate for an event consuming method.</param>
        void RegisterEventConsumer(string type, Action<object, object> consumer);
        /// <summary>
        /// Unregisters a consumer for a given event type.
        /// </summary>
        /// <param name="type">Event type name.</param>
        void UnregisterEventConsumer(string type);
        /// <summary>
        /// Gets the transport factory.
        /// </summary>
        ITransportFactory TransportFactory { get; }
        /// <summary>
        /// Gets the connection context that represents the current connection.
        /// </summary>
        IConnectionContext ConnectionContext { get; }

    }
}
