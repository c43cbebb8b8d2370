/*
 * Builds one remote machine service from a transport factory, a client id and settings, then
 * registers that same object under seven service interfaces, so each of them resolves to the
 * shared instance. The protocol-based constructors turn a TransportProtocol into a transport
 * factory through CreateTransport. The constructors that take no client id or settings supply a
 * new random Guid and default RemoteSettings.
 */
namespace Telbezo.Palplus.PalPlusApi.Remote
{
    using System;

    /// <summary>
    /// Creates an implementation of <see cref="IMachineRemoteService"/> that allows remote access to one
    /// or more PalPlus machines via a web service.
    /// </summary>
    public class RemoteMachineServiceFactory : ServiceFactoryBase
    {
        /// <summary>
        /// Gets the default port for a SOAP over TCP service.
        /// </summary>
        public const int DefaultPort = 64000;

        /// <summary>
        /// Gets the default port for a service hosted directly over HTTP.
        /// </summary>
        public const int DefaultHttpPort = 64000;

        private readonly RemotePalPlusMachineService remoteMachineServices;

        internal RemoteMachineServiceFactory(TransportProtocol protocol)
            : this(CreateTransport(protocol), Guid.NewGuid(), new RemoteSettings())
        {
        }

        internal RemoteMachineServiceFactory(TransportProtocol protocol, Guid clientId)
            : this(CreateTransport(protocol), clientId, new RemoteSettings())
        {
        }

        internal RemoteMachineServiceFactory(TransportProtocol protocol, Guid clientId, RemoteSettings settings)
            : this(CreateTransport(protocol), clientId, settings)
        {
        }

        internal RemoteMachineServiceFactory(ITransportFactory transportFactory)
            : this(transportFactory, Guid.NewGuid(), new RemoteSettings())
        {
        }

        internal RemoteMachineServiceFactory(ITransportFactory transportFactory, Guid clientId, RemoteSettings settings)
        {
            // Settings must not be null, because Clone is called on them here before the service
            // is built.
            this.remoteMachineServices = new RemotePalPlusMachineService(transportFactory, clientId, settings.Clone());

            // All seven registrations pass the same instance, so data, control, status, execution,
            // maintenance and mediator calls share one connection state.
            this.RegisterService(typeof(IMachineRemoteService), this.remoteMachineServices);
            this.RegisterService(typeof(IMachineDataService), this.remoteMachineServices);
            this.RegisterService(typeof(IMachineControlService), this.remoteMachineServices);
            this.RegisterService(typeof(IMachineStatusService), this.remoteMachineServices);
            this.RegisterService(typeof(IMachineExecutionService), this.remoteMachineServices);
            this.RegisterService(typeof(IMachineMaintenanceService), this.remoteMachineServices);
            this.RegisterService(typeof(IDataLogsToEventsMediator), this.remoteMachineServices);
        }

        /// <summary>
        /// Only Http and NetTcp are supported, and any other value, such as an integer cast to
        /// TransportProtocol, throws an ArgumentException that names the value.
        /// </summary>
        public static ITransportFactory CreateTransport(TransportProtocol protocol)
        {
            switch (protocol)
            {
                case TransportProtocol.Http:
                    return new HttpTransportFactory();

                case TransportProtocol.NetTcp:
                    return new NetTcpTransportFactory();

                default:
                    throw new ArgumentException("Unsupported protocol: " + protocol);
            }
        }
    }
}
