/*
 * Accepts raw SOAP messages on two endpoints of one host and relays each to a machine or a
 * scheduler proxy, chosen by the path of the message's To address. Start opens the incoming host
 * and the shared EventingService on the same listening address; SetEndpoint must then create the
 * outgoing proxies and set the started flag before ProcessMessage or any proxy-backed operation
 * works. Most operations first require the controller to report Connected. Data logging is
 * answered locally: soap subscriptions are registered with StatusService using
 * ReceiveDataLoggingUpdate as the callback, which caches the latest packet per parameter and
 * object, and GetDataLoggingUpdate filters that cache by topic. The shared dictionaries are
 * guarded by lockHandle because calls run concurrently.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Web.Services.Protocols;
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.Exceptions;
using Telbezo.Palplus.PalPlusApi.PalPlusWebservice;
using Telbezo.Palplus.PalPlusApi.Remote;
using RobotResources = Telbezo.Palplus.PalPlusApi.PalPlusWebservice.RobotResources;

namespace Telbezo.Palplus.PalPlusApi.Routing
{
    /// <summary>
    /// Multiple concurrency lets calls run on several threads at once, so the dictionaries below
    /// are only touched under lockHandle. AddressFilterMode.Any accepts messages whatever their To
    /// address, and ValidateMustUnderstand false stops headers the service does not process from
    /// faulting the relay.
    /// </summary>
    [ServiceBehavior(UseSynchronizationContext = false
        , Namespace = "http://vendor.example/pal3/api/v1/"
        , InstanceContextMode = InstanceContextMode.Single
        , ConcurrencyMode = ConcurrencyMode.Multiple
        , AddressFilterMode = AddressFilterMode.Any
        , ValidateMustUnderstand = false)]
    internal sealed class RouterService : IRouterService, IDisposable
    {
        /// <summary>
        /// Holds the last data version returned by GetDataVersion.
        /// </summary>
        private PalPlusWebservice.DataVersionType dataVersion;

        private readonly string cacheVersion = string.Empty;
        private bool disposed;
        private bool started;
        private readonly IRoutingController controller;
        /// <summary>
        /// Keyed by the id StatusService returned for the subscription; the value is the caller's
        /// original request, whose topicId GetDataLoggingUpdate uses as the filter.
        /// </summary>
        private readonly Dictionary<int, StatusSubscriptionType> statusSubscriptions = new Dictionary<int, StatusSubscriptionType>();
        /// <summary>
        /// Holds the latest packet per key of parameter name followed by object id; a newer packet
        /// for the same pair replaces the older one.
        /// </summary>
        private readonly Dictionary<string, StatusTypePacket> dataLoggingPackets = new Dictionary<string, StatusTypePacket>();

        private ServiceHost serviceHost;
        private IRouterService machineServiceProxy;
        private IRouterService schedulerServiceProxy;
        private readonly EventingService eventingService;
        private readonly object lockHandle = new object();

        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        public RouterService(IRoutingController controller, EventingService eventingService)
        {
            if (eventingService == null)
            {
                throw new ArgumentNullException("eventingService");
            }
            if (controller == null)
            {
                throw new ArgumentNullException("controller");
            }

            this.eventingService = eventingService;
            this.controller = controller;


            // HACK: set it to 10
            ServicePointManager.DefaultConnectionLimit = 10;
        }

        #region Properties

        /// <summary>
        /// Both proxy properties throw until SetEndpoint has created the proxies, so any operation
        /// that reaches them earlier fails with a CommunicationException.
        /// </summary>
        private IRouterService MachineServiceProxy
        {
            get
            {
                if (machineServiceProxy == null)
                {
                    // ThrowException always throws, so the return below is reached only with a
                    // proxy in place; the message reads "CommunicationException: The routing
                    // service is not available."
                    ThrowException<CommunicationException>("The routing service is not available.");
                }

                return machineServiceProxy;
            }
        }

        private IRouterService SchedulerServiceProxy
        {
            get
            {
                if (schedulerServiceProxy == null)
                {
                    ThrowException<CommunicationException>("The routing service is not available.");
                }

                return schedulerServiceProxy;
            }
        }

        public EventingService EventingService
        {
            get
            {
                return eventingService;
            }
        }

        #endregion

        /// <summary>
        /// Builds the incoming host from the controller's incoming transport, then starts eventing
        /// and opens the host. Only invalid-operation, faulted and timeout failures are wrapped in
        /// a PalOperationFailedException; any other exception propagates unchanged.
        /// </summary>
        internal void Start(IPEndPoint listeningEndpoint)
        {
            Exception exception = null;
            try
            {
                var service = controller.GetIncomingTransport();
                var endpoint = service.GetEndpointUri(listeningEndpoint.Address.ToString(), listeningEndpoint.Port);

                serviceHost = new ServiceHost(this, endpoint);
                serviceHost.AddServiceEndpoint(typeof(IRouterService), service.CreateBinding(), "/PalPlusWebservice");
                // The same contract is exposed twice; the second path starts with
                // /PalPlusScheduler, which is what RelayMessage checks to send a message to the
                // scheduler proxy.
                serviceHost.AddServiceEndpoint(typeof(IRouterService), service.CreateBinding(), "/PalPlusSchedulerWebservice");

                // configure debugging.
                ServiceDebugBehavior debuggerBehavior = serviceHost.Description.Behaviors.Find<ServiceDebugBehavior>();
                // ServiceHost always adds a ServiceDebugBehavior, so Find does not return null
                // here. Exception details are not sent to clients in faults.
                debuggerBehavior.IncludeExceptionDetailInFaults = false;

                // Eventing starts before the router host opens, on the same IP and port but
                // through its own transport factory and its own /EventingService path.
                eventingService.Start(listeningEndpoint);
                serviceHost.Open();
            }
            catch (InvalidOperationException ex)
            {
                exception = ex;
            }
            catch (CommunicationObjectFaultedException ex)
            {
                exception = ex;
            }
            catch (TimeoutException ex)
            {
                exception = ex;
            }

            if (exception != null)
            {
                throw new PalOperationFailedException("Driver startup failed.", exception);
            }
        }

        /// <summary>
        /// Stops eventing first; serviceHost is null when Start never ran, and a faulted host is
        /// not closed because closing it would throw.
        /// </summary>
        internal void Stop()
        {
            eventingService.Stop();
            if ((serviceHost != null) && (serviceHost.State != CommunicationState.Faulted))
            {
                serviceHost.Close();
            }
        }

        /// <summary>
        /// Assigned from outside; while it is null, AddDataLoggingSubscription returns -1, and the
        /// call in RemoveDataLoggingSubscription throws inside its try block and is only logged.
        /// </summary>
        internal IMachineStatusService StatusService { get; set; }

        /// <summary>
        /// Set the driver Endpoint from outside. This is required to connect to host
        /// computer directly outside the driver boundaries.
        /// </summary>
        /// <param name="host"></param>
        /// <param name="port"></param>
        internal void SetEndpoint(string host, int port)
        {
            // Only a disposed instance and a null host are rejected; the port is passed through
            // unchecked.
            if (disposed)
            {
                throw new ObjectDisposedException(ToString());
            }
            if (host == null)
            {
                throw new ArgumentNullException("host");
            }

            // Both proxies share one binding from the controller's outgoing transport and differ
            // only in the path, PalPlusWebservice or PalPlusSchedulerWebservice.
            var service = controller.GetOutgoingTransport();
            var binding = service.CreateBinding();

            var endpoint = new EndpointAddress(service.GetEndpointUri(host, port, "PalPlusWebservice"));
            var factory = new ChannelFactory<IRouterService>(binding, endpoint);
            // MustUnderstandBehavior(false) keeps the proxy from faulting on mustUnderstand
            // headers in replies it does not process, matching ValidateMustUnderstand false on the
            // incoming side.
            factory.Endpoint.Behaviors.Add(new MustUnderstandBehavior(false));
            // The proxy is also an IContextChannel, so the next statement sets a per-call timeout
            // of 20 minutes (0 days, 0 hours, 20 minutes, 0 seconds) on the machine proxy only;
            // the scheduler proxy keeps its default.
            machineServiceProxy = factory.CreateChannel();
            ((IContextChannel)MachineServiceProxy).OperationTimeout = new TimeSpan(0, 0, 20, 0);

            endpoint = new EndpointAddress(service.GetEndpointUri(host, port, "PalPlusSchedulerWebservice"));
            factory = new ChannelFactory<IRouterService>(binding, endpoint);
            factory.Endpoint.Behaviors.Add(new MustUnderstandBehavior(false));
            schedulerServiceProxy = factory.CreateChannel();
            // Setting started here, not in Start, is what lets ProcessMessage relay; before
            // SetEndpoint it throws InvalidOperationException.
            started = true;
        }

        /// <summary>
        /// Does not check the controller connection. A known subscription id returns only cached
        /// packets with the same topicId, for example only topic 3 packets for a topic 3
        /// subscription; an unknown id, including -1, returns every cached packet.
        /// </summary>
        public StatusType GetDataLoggingUpdate(int subscriptionId)
        {
            StatusType status = new StatusType();
            lock (lockHandle)
            {
                StatusSubscriptionType subscription;
                if(statusSubscriptions.TryGetValue(subscriptionId, out subscription))
                {
                    List<StatusTypePacket> list = new List<StatusTypePacket>();
                    foreach (StatusTypePacket packet in dataLoggingPackets.Values)
                    {
                        if (packet.topicId == subscription.topicId)
                        {
                            list.Add(packet);
                        }
                    }
                    status.Packet = list.ToArray();
                }
                else
                {
                    status.Packet = dataLoggingPackets.Values.ToArray();
                }
            }

            return status;
        }

        public GetEventMessagesResponse GetEventMessages(GetEventMessagesRequest request)
        {
            CheckConnected();
            return eventingService.GetEventMessages(request);
        }

        private void CheckConnected()
        {
            if (controller.ConnectionState != ConnectionState.Connected)
            {
                throw new CommunicationException("The main service is not connected!");
            }
        }

        public long GetEventMessageId()
        {
            CheckConnected();
            return eventingService.GetEventMessageId();
        }

        /// <summary>
        /// Returns -1 when StatusService is unset, the address is null, or the address starts with
        /// udp, tcp or anything other than soap; only a soap address registers a subscription.
        /// CheckConnected runs only when StatusService is set, and the controller's ClientId is
        /// sent instead of the clientId argument.
        /// </summary>
        public int AddDataLoggingSubscription(Guid clientId, StatusSubscriptionType subscription)
        {
            if (StatusService != null)
            {
                CheckConnected();
                if (subscription.address != null)
                {
                    if (subscription.address.StartsWith("udp"))
                    {
                        return -1;
                    }
                    if (subscription.address.StartsWith("tcp"))
                    {
                        return -1;
                    }
                    if (subscription.address.StartsWith("soap"))
                    {
                        // StatusService receives a local endpoint that calls
                        // ReceiveDataLoggingUpdate, with topicId cast directly to
                        // SubscriptionTopics; the id it returns is both stored and handed back to
                        // the caller.
                        var id = StatusService.AddDataLoggingSubscription(controller.ClientId,
                            new StatusSubscriptionData(DataLoggerEndpoint.CreateLocal(ReceiveDataLoggingUpdate), (SubscriptionTopics)subscription.topicId));
                        lock (lockHandle)
                        {
                            statusSubscriptions.Put(id, subscription);
                        }
                        
                        return id;
                    }
                }
            }
            return -1;
        }

        public void RemoveDataLoggingSubscription(int subscriptionId)
        {
            // The local entry is removed before the remote call, so GetDataLoggingUpdate treats
            // the id as unknown afterwards even when the remote removal fails.
            CheckConnected();
            lock (lockHandle)
            {
                statusSubscriptions.Remove(subscriptionId);
            }
            try
            {
                // Any exception here, including a NullReferenceException when StatusService is
                // unset, is caught below and only logged at debug level.
                StatusService.RemoveDataLoggingSubscription(subscriptionId);
            }
            catch (Exception e)
            {
                logger.Debug("Error RemoveDataLoggingSubscription for {0}! This may happen on a Reboot. Exception:{1}", subscriptionId, e.Message);
                // Its OK if this fails. We lost the controller because of reboot.
            }
        }

        public string[] GetProtocolInformation()
        {
            CheckConnected();
            // Forwarded straight to the machine proxy, so it fails with a CommunicationException
            // before SetEndpoint.
            return MachineServiceProxy.GetProtocolInformation();
        }

        /// <summary>
        /// Ignores clientId and resource: locking asks the controller for maintenance access with
        /// true, and any exception from the controller becomes false.
        /// </summary>
        public bool LockResource(Guid clientId, RobotResources resource)
        {
            try
            {
                if(controller.AllowMaintenanceAccess(true))
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Always returns true without contacting the controller.
        /// </summary>
        public bool UnlockResource(Guid clientId, RobotResources resource)
        {
            return true;
        }

        public bool CanLockResource(Guid clientId, RobotResources resource)
        {
            // Same controller call with false; unlike LockResource, an exception here reaches the
            // caller.
            return controller.AllowMaintenanceAccess(false);
        }

        /// <summary>
        /// Returns the controller's own ClientId whatever clientId, role and description are
        /// passed.
        /// </summary>
        public Guid OpenClientSession(Guid clientId, string role, string description)
        {
            CheckConnected();
            return controller.ClientId;
        }

        public void CloseClientSession(Guid clientId)
        {
            CheckConnected();
        }

        public DataVersionType GetDataVersion()
        {
            CheckConnected();
            // The fetched version is stored in dataVersion before being returned.
            return dataVersion = MachineServiceProxy.GetDataVersion();
        }

        public Message ProcessMessage(Message requestMessage)
        {
            // The checks run in order: disposed, not yet given an endpoint, controller not
            // connected; each throws instead of returning a fault message.
            if (disposed)
            {
                throw new ObjectDisposedException(ToString());
            }
            if (!started)
            {
                throw new InvalidOperationException("RouterService has not been started yet.");
            }

            CheckConnected();
            // Buffers the request, limited by the binding's quotas, into a fresh message for forwarding.
            var bufferMessage = requestMessage.CreateBufferedCopy(int.MaxValue);
            // A message body can be read only once, so a new message is created from the buffer
            // for the proxy to send.
            var message = bufferMessage.CreateMessage();

            // check if request is for master or slave scheduler.
            return RelayMessage(message);
        }

        /// <summary>
        /// Transports the specified message.
        /// </summary>
        /// <exception cref="PalOperationFailedException">Relaying the message has failed.</exception>
        private Message RelayMessage(Message requestMessage)
        {
            // Any failure, including a missing proxy or a null To header, is turned into a SOAP
            // fault message and returned, so no exception leaves this method and the caller
            // receives the fault instead.
            try
            {
                Message response;
                // Paths such as /PalPlusSchedulerWebservice go to the scheduler proxy; every other
                // path, including /PalPlusWebservice, goes to the machine proxy.
                if (requestMessage.Headers.To.AbsolutePath.StartsWith("/PalPlusScheduler"))
                {
                    response = SchedulerServiceProxy.ProcessMessage(requestMessage);
                }
                else
                {
                    response = MachineServiceProxy.ProcessMessage(requestMessage);
                }
                if (logger.IsTraceEnabled)
                {
                    logger.Trace("RelayMessage {0}", requestMessage.Headers.Action);
                }
                return response;
            }
            catch (Exception exception)
            {
                return GenerateException("PalOperationFailedException", exception.Message);
            }
        }

        private static Message GenerateException(string exceptionType, string message)
        {
            // Builds a SOAP 1.2 WS-Addressing 1.0 fault with the Receiver code, the reason
            // "PalOperationFailedException: <message>", an empty action and no detail.
            return Message.CreateMessage(MessageVersion.Soap12WSAddressing10, new FaultCode(Soap12FaultCodes.ReceiverFaultCode.Name, Soap12FaultCodes.ReceiverFaultCode.Namespace), string.Format("{0}: {1}", exceptionType, message), string.Empty, null);
        }

        /// <summary>
        /// Always throws a CommunicationException whatever TException is; the type argument only
        /// supplies the name prefixed to the message.
        /// </summary>
        private static void ThrowException<TException>(string message) where TException : Exception
        {
            // reflective creation of exception is not possible because of analyzer warnings.
            throw new CommunicationException(string.Format("{0}: {1}", typeof(TException).Name, message));
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// The finalizer path only marks the instance disposed and does not stop the hosts.
        /// </summary>
        ~RouterService()
        {
            Dispose(false);
        }

        private void Dispose(bool disposing)
        {
            if (disposed == false)
            {
                if (disposing)
                {
                    Stop();
                }

                disposed = true;
            }
        }

        /// <param name="data">
        /// Database can not be references from driver.
        /// data is de-serialized in 2nd place. 
        /// </param>
        private void ReceiveDataLoggingUpdate(object data)
        {
            // The cast throws InvalidCastException for anything other than a DataLoggingPacket;
            // only packets reporting IsValid are cached.
            DataLoggingPacket packet = (DataLoggingPacket)data;
            if (packet.IsValid)
            {
                lock (lockHandle)
                {
                    StatusTypePacket topicPacket = new StatusTypePacket()
                    {
                        name = packet.ParameterName,
                        objectId = packet.ObjectId.ToString(),
                        timestamp = packet.TimeStamp.Ticks,
                        topicId = (int)packet.Topic,
                        Items = new object[] { packet.Data },
                    };
                    // Example: parameter "Speed" with an object id whose text is 7 is stored under
                    // "Speed7", replacing any earlier packet for that pair; the timestamp is kept
                    // as ticks.
                    dataLoggingPackets.Put(packet.ParameterName + packet.ObjectId, topicPacket);
                }
            }
            else
            {
                // Invalid packets are not cached; they are logged with the data's type name,
                // falling back to this text when Data is null.
                string typeName = @"unknown";
                if (packet.Data != null)
                {
                    typeName = packet.Data.GetType().Name;
                }
                logger.Error("Cannot handle DataLoggingUpdate. Invalid  DataPacket data type {0}", typeName);
            }
        }
    }
}
