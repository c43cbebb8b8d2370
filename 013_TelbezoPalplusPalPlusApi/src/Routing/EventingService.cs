/*
 * Hosts a duplex WCF eventing endpoint that records each event in a fixed ring buffer of 1000
 * slots, keyed by message id, and pushes only the new id to every subscribed callback channel.
 * Clients register through Subscribe, which keys their callback by WCF session id, and then pull
 * message bodies by polling GetEventMessageId and GetEventMessages with the last id they saw. Two
 * locks guard the shared state: the subscriptions dictionary and the message array, each locked on
 * itself. Start opens the host once, Stop closes it and Dispose calls Stop; EventingServiceClient
 * is the matching client proxy that forwards Subscribe and Unsubscribe over its channel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.Exceptions;
using Telbezo.Palplus.PalPlusApi.PalPlusWebservice;
using Telbezo.Palplus.PalPlusApi.Remote;

namespace Telbezo.Palplus.PalPlusApi.Routing
{
    /// <summary>
    /// Start builds the host around this existing instance, which WCF allows only with single
    /// instance mode; reentrant concurrency lets a call in progress make outgoing callback calls
    /// without deadlocking on the service itself.
    /// </summary>
    [ServiceBehavior(Namespace = "http://vendor.example/pal3/api/v1/",
        UseSynchronizationContext = false,
        ConcurrencyMode = ConcurrencyMode.Reentrant,
        InstanceContextMode = InstanceContextMode.Single)]
    public class EventingService : IEventingService, IDisposable
    {
        private static readonly NLog.Logger logger = NLog.LogManager.GetLogger("Telbezo.Palplus.PalPlusApi.EventingService");

        private ServiceHost serviceHost;
        private bool running;
        private bool disposed;

        private readonly ITransportFactory transportFactory;

        /// <summary>
        /// Maps a WCF session id to that session's callback channel; every read and write locks the
        /// dictionary itself, and notification works on a copied array so removals can happen while
        /// it iterates.
        /// </summary>
        private readonly Dictionary<string, IEventingCallback> subscriptions = new Dictionary<string, IEventingCallback>();
        /// <summary>
        /// Ring buffer: the message with id n lives in slot n % 1000, so id 1234 and id 234 share
        /// slot 234 and the newer one overwrites the older.
        /// </summary>
        private readonly EventMessageType[] messages = new EventMessageType[1000];
        /// <summary>
        /// Id of the most recently queued message, taken straight from that message rather than
        /// counted; -1 means nothing has been queued yet.
        /// </summary>
        private long currentIndex = -1L;

        public EventingService(ITransportFactory transportFactory)
        {
            if (transportFactory == null)
            {
                throw new ArgumentNullException("transportFactory");
            }

            this.transportFactory = transportFactory;
        }

        /// <summary>
        /// Starts the service by opening web service.
        /// </summary>
        /// <param name="listeningEndpoint">Local endpoint to open web service on.</param>
        public void Start(IPEndPoint listeningEndpoint)
        {
            // The running flag turns repeated Start calls into no-ops until Stop clears it.
            if (running == false)
            {
                running = true;

                Binding binding = transportFactory.CreateBinding();
                // The base address comes from the transport factory for the given IP and port, and
                // the service endpoint sits at the relative path /EventingService under it.
                serviceHost = new ServiceHost(this, transportFactory.GetEndpointUri(listeningEndpoint.Address.ToString(), listeningEndpoint.Port));
                serviceHost.AddServiceEndpoint(typeof (IEventingService), binding, "/EventingService");

                // Adds a default metadata behavior only when the host description has none, so an
                // already configured one is kept.
                System.ServiceModel.Description.ServiceMetadataBehavior smb = serviceHost.Description.Behaviors.Find<System.ServiceModel.Description.ServiceMetadataBehavior>();
                if (smb == null)
                {
                    smb = new System.ServiceModel.Description.ServiceMetadataBehavior();
                    serviceHost.Description.Behaviors.Add(smb);
                }

                serviceHost.Open();
            }
        }

        /// <summary>
        /// Closes the service and releases any acquired resources.
        /// </summary>
        public void Stop()
        {
            if (running == true)
            {
                running = false;

                // Closing a faulted communication object throws, so a faulted host is left as it
                // is; running is cleared either way, so a later Start builds a new host.
                if (serviceHost.State != CommunicationState.Faulted)
                {
                    serviceHost.Close();
                }
            }
        }

        /// <summary>
        /// Sends event messages to all subscriptions.
        /// </summary>
        public void OnEventAvailable(EventMessageType eventMessage)
        {
            // cache the message.
            QueueEventMessage(eventMessage);

            // notify all subscribers.
            KeyValuePair<string, IEventingCallback>[] snapshot;
            // The copy is taken under the lock and the callbacks run outside it, so a slow client
            // does not block Subscribe or Unsubscribe, and TerminateSubscription can remove
            // entries without disturbing the loop.
            lock (subscriptions)
            {
                snapshot = subscriptions.ToArray();
            }
            foreach (KeyValuePair<string, IEventingCallback> item in snapshot)
            {
                try
                {
                    // Only the id goes to the client, which then fetches the body through
                    // GetEventMessages; queueing above happens first so the message is already
                    // readable when the id arrives.
                    item.Value.OnEventAvailable(eventMessage.id);
                }
                catch (CommunicationObjectAbortedException)
                {
                    // Aborted, faulted and timed-out channels are dropped from the subscriptions;
                    // a client dropped this way must call Subscribe again to be notified.
                    logger.Trace("Removing aborted subscription.");
                    TerminateSubscription(item.Key);
                }
                catch (CommunicationObjectFaultedException)
                {
                    logger.Error("Removing faulted subscription.");
                    TerminateSubscription(item.Key);
                }
                catch (TimeoutException ex)
                {
                    logger.ErrorException("Removing timed out subscription.", ex);
                    TerminateSubscription(item.Key);
                }
                catch (CommunicationException ex)
                {
                    // Other communication errors are only logged and the subscription stays, so
                    // the next event is tried on the same channel. The more specific communication
                    // exceptions must be caught above this one because they derive from
                    // CommunicationException.
                    logger.ErrorException("Error while transporting message to client.", ex);
                }
                catch (PalException ex)
                {
                    logger.ErrorException("Error while transporting message to client.", ex);
                }
            }
        }

        private void TerminateSubscription(string subscriptionId)
        {
            lock (subscriptions)
            {
                subscriptions.Remove(subscriptionId);
            }
        }

        private void QueueEventMessage(EventMessageType message)
        {
            lock (messages)
            {
                // Example: queueing id 1234 sets currentIndex to 1234 and stores the message in
                // slot 234.
                currentIndex = message.id;
                messages[message.id % messages.Length] = message;
            }
        }

        public long GetEventMessageId()
        {
            lock (messages)
            {
                return currentIndex;
            }
        }

        internal GetEventMessagesResponse GetEventMessages(GetEventMessagesRequest request)
        {
            return new GetEventMessagesResponse(ReceiveMessages(request.currentId));
        }

        private EventMessageType[] ReceiveMessages(long lastReceivedId)
        {
            lock (messages)
            {
                // only the most recent messages are kept in the ring buffer.
                lastReceivedId = Math.Max(lastReceivedId, Math.Max(currentIndex - messages.Length, -1L));
                // Example: with currentIndex 2500 and a client that last saw id 100, the floor
                // 2500 - 1000 = 1500 raises lastReceivedId to 1500, diff is 1000, and ids 1501 to
                // 2500 come back in order from slots 501 to 999 then 0 to 500. A client at or
                // beyond currentIndex, or any caller before the first event, gets an empty array.
                long diff = currentIndex - lastReceivedId;
                if (diff > 0)
                {
                    EventMessageType[] values = new EventMessageType[diff];
                    for (long i = lastReceivedId + 1; i <= currentIndex; ++i)
                    {
                        // Position i - lastReceivedId - 1 puts the first id after lastReceivedId
                        // at index 0 of the result.
                        values[i - lastReceivedId - 1] = messages[i % messages.Length];
                    }
                    return values;
                }
                return new EventMessageType[0];
            }
        }

        /// <summary>
        /// Opens a new connection from current thread to service.
        /// </summary>
        public void Subscribe()
        {
            // Relies on the WCF operation context of the current call; its session id becomes the
            // subscription key, and a null session id or callback registers nothing.
            OperationContext context = OperationContext.Current;
            string sessionId = context.SessionId;
            var callback = context.GetCallbackChannel<IEventingCallback>();

            if (sessionId != null && callback != null)
            {                
                // Called under the lock used by TerminateSubscription; re-subscribing from the
                // same session replaces the callback.
                lock (subscriptions)
                subscriptions.Put(context.SessionId, callback);             
            }
        }

        /// <summary>
        /// Closes connection to service for current thread.
        /// </summary>
        public void Unsubscribe()
        {
            OperationContext context = OperationContext.Current;
            lock (subscriptions)
            {
                // Removes the entry for the calling session; a session that never subscribed
                // leaves the dictionary unchanged.
                subscriptions.Remove(context.SessionId);
            }
        }

        /// <summary>
        /// Disposes the service instance.
        /// </summary>
        /// <param name="disposing"><code>true</code> to call close the service connection.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes repeated Dispose calls, and a finalizer run after an
            // explicit Dispose, do nothing further.
            if (disposed == false)
            {
                if (disposing)
                {
                    // Only the explicit Dispose path stops the host; the finalizer passes false
                    // and leaves managed objects untouched.
                    Stop();
                }

                disposed = true;
            }
        }

        /// <summary>
        /// Finalizes the service instance.
        /// </summary>
        ~EventingService()
        {
            Dispose(false);
        }

        /// <summary>
        /// Disposes all resources of this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose the finalizer is skipped, since it would only repeat the
            // no-op.
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Synchronous proxy for <see cref="IEventingService"/>.
    /// </summary>
    internal class EventingServiceClient : ClientBase<IEventingService>, IEventingService, IDisposable
    {
        /// <summary>
        /// Passing an InstanceContext lets the proxy host the client's callback object, which the
        /// service reaches through GetCallbackChannel during Subscribe.
        /// </summary>
        public EventingServiceClient(InstanceContext instanceContext, Binding binding, EndpointAddress endpoint)
            : base(instanceContext, binding, endpoint)
        {
        }

        public void Subscribe()
        {
            Channel.Subscribe();
        }

        public void Unsubscribe()
        {
            Channel.Unsubscribe();
        }
    }
}
