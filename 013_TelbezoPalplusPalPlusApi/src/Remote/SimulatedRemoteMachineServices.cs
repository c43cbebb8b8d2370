/*
 * Offers the remote machine service interface on top of the simulated machine services, without
 * any network. Availability checks always succeed. PreConnect loads a stored configuration from a
 * file, a recent-connection record, a gzip stream or a data provider, and switches to Offline.
 * Connect and Disconnect change the connection and channel states, open or close the client
 * session, subscribe or unsubscribe data logs, and raise ConnectionStateChanged. The connection
 * context never blocks.
 */
using System;
using Telbezo.Palplus.Base.Exceptions;
using Telbezo.Palplus.Base.Session;
using Telbezo.Palplus.PalPlusApi.Offline;
using Telbezo.Palplus.PalPlusApi.Routing;
using Telbezo.Palplus.PalPlusApi.Simulation;
using NLog;
using System.IO;

namespace Telbezo.Palplus.PalPlusApi.Remote
{
    internal class SimulatedRemoteMachineServices : SimulatedMachineServices, IMachineRemoteService
    {
        private static readonly Logger logger = LogManager.GetLogger(typeof (SimulatedRemoteMachineServices).FullName);

        private Uri endpoint;

        public event EventHandler<ConnectionStateEventArgs> ConnectionStateChanged;

        public event EventHandler<ConnectionProgressEventArgs> ConnectionProgressUpdated;

        public SimulatedRemoteMachineServices()
        {
            // Starts disconnected with a closed channel until PreConnect or Connect runs.
            ConnectionState = ConnectionState.Disconnected;
            ChannelState = ChannelState.Closed;

            ConnectionContext = new OfflineConnectionContext();
        }

        public ClientCheckResult CheckAvailability(string host, int port, string role)
        {
            return ClientCheckResult.Success;
        }

        public ClientCheckResult CheckAvailability(string host, int port, string role, out string information)
        {
            information = string.Empty;
            return ClientCheckResult.Success;
        }

        public bool PreConnect(Stream configurationStream)
        {
            try
            {
                // The gzip provider is disposed after reading. Any failure, including an
                // unreadable stream, returns false.
                using (var dataProvider = new GZipOfflineDataProvider(configurationStream))
                    return PreConnect(dataProvider);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool PreConnect(IPalPlusDataProvider dataProvider)
        {
            try
            {
                ReadConfiguration(dataProvider);
                // The state becomes Offline only after the configuration has been read; on failure
                // it is left unchanged.
                ConnectionState = ConnectionState.Offline;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool PreConnect(string instumentHost)
        {
            try
            {
                // An existing file path is read directly; otherwise the text is treated as a host
                // and its recently stored configuration is used. Exceptions are logged at trace
                // level and return false.
                if (File.Exists(instumentHost))
                {
                    using (var fileStream = File.OpenRead(instumentHost))
                        return PreConnect(fileStream);
                }
                using (var configStream = RecentConnectionsHelper.GetRecentlyConnectedHostConfiguration(instumentHost))
                        return PreConnect(configStream);
            }
            catch (Exception ex)
            {
                logger.Trace("PreConnect to " + instumentHost + " fails! " + ex.Message);
                return false;
            }
        }

        public void Connect(string host, int port, string role, string description)
        {
            // The endpoint always uses the http scheme with the given host and port. The role and
            // description go only to the client session.
            endpoint = new UriBuilder{Host = host, Scheme = "http", Port = port}.Uri;
            var oldState = ConnectionState;
            ConnectionState = ConnectionState.Connected;
            ChannelState = ChannelState.Opened;

            OpenClientSession(ClientId, ClientLocation.Remote, role, description);
            
            _dataLogsMediator.Subscribe();

            // Raised after the new states are set, and also when the old and new states are equal,
            // for example on a second Connect.
            if (ConnectionStateChanged != null)
                ConnectionStateChanged(this, new ConnectionStateEventArgs(oldState, ConnectionState));
        }

        public void Disconnect()
        {
            endpoint = null;
            var oldState = ConnectionState;
            ConnectionState = ConnectionState.Disconnected;
            ChannelState = ChannelState.Closed;
            
            // Data logs are unsubscribed before the client session closes, the reverse of the
            // order in Connect.
            _dataLogsMediator.Unsubscribe();
            CloseClientSession(ClientId);
            
            if (ConnectionStateChanged != null)
                ConnectionStateChanged(this, new ConnectionStateEventArgs(oldState, ConnectionState));
        }

        public bool IsConnected
        {
            get { return ConnectionState == ConnectionState.Connected; }
        }

        public ConnectionState ConnectionState { get; set; }
        public ChannelState ChannelState { get; set; }

        public Uri ConnectedEndpoint
        {
            get { return endpoint; }
        }

        public bool AutoReconnect { get; set; }

        /// <summary>
        /// Consumers are only logged, never stored, so they receive no events.
        /// </summary>
        public void RegisterEventConsumer(string type, Action<object, object> consumer)
        {
            logger.Debug("RegisterEventConsumer {0}", type);
        }

        public void UnregisterEventConsumer(string type)
        {
            logger.Debug("UnregisterEventConsumer {0}", type);
        }

        public ITransportFactory TransportFactory
        {
            // Each read returns a new HTTP factory.
            get { return new HttpTransportFactory(); }
        }

        public IConnectionContext ConnectionContext { get; set; }

        public IProtocolFeatures Features
        {
            get
            {
                // Built fresh on each read from this version's feature code.
                var features = new ProtocolFeaturesManager();
                features.SetByFeatureCode(ProtocolFeaturesManager.GetThisVersionFeatureCode());
                return features;
            }
        }

        /// <summary>
        /// Connection checks always pass and Block returns at once, so simulated calls never wait.
        /// </summary>
        internal class OfflineConnectionContext : IConnectionContext
        {
            public bool CheckOrWait()
            {
                return true;
            }

            public bool Check()
            {
                return true;
            }

            public void Block()
            {
            }
        }

    }
}
