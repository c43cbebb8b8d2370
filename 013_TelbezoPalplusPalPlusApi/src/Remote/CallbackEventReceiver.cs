/*
 * Receives server-pushed event notifications over a duplex session and pulls the matching event
 * messages through a separate polling proxy. Start builds the eventing endpoint from the
 * dispatcher's host and port, opens the polling proxy, opens and subscribes the duplex session,
 * and reads the current message id so that only newer messages are fetched. The server's callback
 * reaches UpdateMessages, which fetches messages from currentId and dispatches each one while
 * advancing currentId. When the session channel faults, HandleChannelFaulted aborts it and reopens
 * both proxies, up to three consecutive times, catching up on messages each time. Stop and Dispose
 * unsubscribe and close.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.Exceptions;
using Telbezo.Palplus.PalPlusApi.PalPlusWebservice;
using Telbezo.Palplus.PalPlusApi.Routing;
using NLog;

namespace Telbezo.Palplus.PalPlusApi.Remote
{
    internal class CallbackEventReceiver : EventReceiverBase
    {
        private static readonly Logger logger = LogManager.GetLogger("Telbezo.Palplus.PalPlusApi.Remote.CallbackEventReceiver");

        /// <summary>
        /// Id of the last event message seen; it is -1 until Start reads the server's current id.
        /// Only notifications with a larger id trigger a fetch.
        /// </summary>
        private long currentId = -1;
        
        private readonly EventingCallback callback;
        private readonly InstanceContext instanceContext;

        private EventingServiceClient eventingServiceClient;
        private PalPlusMachineWebserviceSoapClient eventChannel;

        private readonly Binding eventingBinding;
        private EndpointAddress eventingEndpoint;
        private readonly IClientProxyFactory<PalPlusMachineWebserviceSoapClient> proxyFactory;
        private readonly ITransportFactory transportFactory;

        /// <summary>
        /// Counts recovery attempts since the last session that opened and subscribed successfully.
        /// </summary>
        private int faultRetries;

        public CallbackEventReceiver(IConnectionContext connectionContext, IClientProxyFactory<PalPlusMachineWebserviceSoapClient> proxyFactory, ITransportFactory transportFactory)
            : base(connectionContext)
        {

            if (proxyFactory == null) throw new ArgumentNullException("proxyFactory");

            this.proxyFactory = proxyFactory;
            this.transportFactory = transportFactory;

            // The callback object routes server notifications back into this receiver. The
            // instance context wrapping it is reused for every session opened later.
            callback = new EventingCallback(this);
            instanceContext = new InstanceContext(callback);
            eventingBinding = transportFactory.CreateBinding();
        }

        private void OpenSession()
        {
            logger.Trace("OpenSession " + " faultRetries=" + faultRetries);

            eventingServiceClient = new EventingServiceClient(instanceContext, eventingBinding, eventingEndpoint);

            // Hooked before Subscribe, so a fault on this session's channel starts recovery.
            eventingServiceClient.InnerChannel.Faulted += HandleChannelFaulted;
            eventingServiceClient.Subscribe();
            
            // Reached only after Subscribe returns. A failed reopen therefore leaves the count
            // raised, and the next fault counts toward the limit of three.
            faultRetries = 0;

        }


        private void CloseSession()
        {
            logger.Trace("CloseSession " + " faultRetries=" + faultRetries);

            faultRetries = 0;
            // Unsubscribe and Close are skipped on a faulted, closing or closed client, since WCF
            // refuses those calls on a channel in such a state.
            if (eventingServiceClient != null
                && eventingServiceClient.State != CommunicationState.Closed
                && eventingServiceClient.State != CommunicationState.Faulted
                && eventingServiceClient.State != CommunicationState.Closing)
            {
                eventingServiceClient.Unsubscribe();
                eventingServiceClient.Close();
            }
        }

        private void OpenChannel()
        {
            eventChannel = proxyFactory.CreateProxy();
            // Calls on the polling proxy time out after ten seconds.
            eventChannel.InnerChannel.OperationTimeout = new TimeSpan(0, 0, 0, 10);
        }

        #region EventReceiverBase

        public override void Start()
        {
            try
            {
                // The endpoint is rebuilt on every Start from the dispatcher's current host and
                // port, with the fixed service path and no address headers.
                eventingEndpoint = new EndpointAddress(transportFactory.GetEndpointUri(Dispatcher.Host, Dispatcher.Port, "EventingService"), new AddressHeader[0]);
                
                OpenChannel();
                OpenSession();
                
                // Starting from the server's current id means messages older than Start are never
                // fetched. Communication failures are logged and not rethrown, so Start returns
                // normally even if no session was opened.
                currentId = eventChannel.GetEventMessageId();
            }
            catch (FaultException e)
            {
                logger.ErrorException("Error while stopping event dispatcher.", e);
            }
            catch (CommunicationException e)
            {
                logger.ErrorException("Error while stopping event dispatcher.", e);
            }
            catch (TimeoutException e)
            {
                logger.ErrorException("Error while stopping event dispatcher.", e);
            }
        }

        public override void Stop()
        {
            try
            {
                // The session is unsubscribed and closed before the polling proxy is closed.
                CloseSession();

                if (eventChannel != null)
                {
                    eventChannel.Close();
                }

            }
            catch (PalException e)
            {
                logger.ErrorException("Error while stopping event dispatcher.", e);
            }
            catch (CommunicationException e)
            {
                logger.ErrorException("Error while stopping event dispatcher.", e);
            }
            catch (TimeoutException e)
            {
                logger.ErrorException("Error while stopping event dispatcher.", e);
            }
        }
        #endregion

        private void HandleChannelFaulted(object sender, EventArgs args)
        {
            try
            {
                var channel = sender as ICommunicationObject;
                if (channel != null)
                {
                    logger.Trace("HandleChannelFaulted faultRetries:{0} eventChannel state:{1} obj={2}", faultRetries, eventChannel.State, channel.ToString());

                    // The faulted channel is aborted because a faulted WCF channel cannot be
                    // closed or reused.
                    channel.Abort();

                    // Try again ?
                    if (faultRetries < 3)
                    {
                        // Each attempt replaces the polling proxy and the session, then fetches
                        // messages missed while the session was down. Example: with faultRetries
                        // at 2, a fault raises it to 3; the next fault finds 3 and gives up,
                        // unless a session reopened in between.
                        faultRetries++;

                        OpenChannel();
                        OpenSession();

                        UpdateMessages();
                    }
                }
            }
            catch (FaultException e)
            {
                logger.ErrorException("Error while recovering from faulted channel.", e);
            }
            catch (CommunicationException e)
            {
                logger.ErrorException("Error while recovering from faulted channel.", e);
            }
            catch (TimeoutException e)
            {
                logger.ErrorException("Error while recovering from faulted channel.", e);
            }


        }

        /// <summary>
        /// Called from the server callback. Example: with currentId 41, a notification for id 41 or
        /// lower returns at once, while id 42 fetches from 41.
        /// </summary>
        private void UpdateMessages(long newId)
        {
            // We only act on a new id.
            if (currentId >= newId)
            {
                return;
            }

            UpdateMessages();
        }

        private void UpdateMessages()
        {
            Exception exception = null;
            var dispatcher = Dispatcher;

            if (dispatcher == null)
                return;

            try
            {
           
                // The server receives currentId as the starting point. Null results and null
                // entries are ignored.
                var eventMessages = eventChannel.GetEventMessages(currentId);
                if (eventMessages != null)
                {
                    foreach (var eventMessage in eventMessages)
                    {
                        if (eventMessage != null)
                        {
                            // currentId advances before dispatch, so a message whose dispatch
                            // throws is not fetched again on the next notification.
                            currentId = eventMessage.id;

                            logger.Trace("Processing event message with id {0}", eventMessage.id);

                            dispatcher.DispatchEvent(eventMessage);
                        }
                    }
                }
            }
            catch (PalException e)
            {
                // Communication, timeout, disposal and PAL errors are only logged, so a failed
                // fetch does not propagate into the callback or the fault handler. The next
                // notification retries from the last advanced id.
                exception = e;
            }
            catch (TimeoutException e)
            {
                exception = e;
            }
            catch (CommunicationException e)
            {
                exception = e;
            }
            catch (ObjectDisposedException e)
            {
                exception = e;
            }
            catch (Exception e)
            {
                // Any other exception is logged and rethrown to the caller.
                logger.ErrorException("Unexpected error while retrieving event messages.", e);
                throw;
            }
            
            if (exception != null)
            {
                logger.ErrorException("Error while retrieving event messages.", exception);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Stop runs after base disposal, and any exception from it is only logged at debug
            // level, so disposing never throws from Stop.
            base.Dispose(disposing);

            try
            {
                Stop();
            }
            catch (Exception ex )
            {
                logger.Debug("Disposing Stop :" + ex.Message);
            }
        }

        private class EventingCallback : IEventingCallback
        {
            private readonly CallbackEventReceiver dispatcher;

            public EventingCallback(CallbackEventReceiver dispatcher)
            {
                this.dispatcher = dispatcher;
            }

            public void OnEventAvailable(long id)
            {
               // Entry point for server notifications; forwards the announced id to the receiver's
               // id check.
               dispatcher.UpdateMessages(id);
            }
        }
    }
}
