/*
 * Receives status updates over a SOAP channel by polling for them. StartReceiver creates one
 * background thread on its first call, and when any subscription handler exists it opens a proxy
 * channel, sets the running flag and signals an auto-reset event. The thread then loops once a
 * second, asking the channel for a data-logging update for each subscription handler and passing
 * each packet to that subscription's local data-logger endpoint. StopReceiver clears the running
 * flag so the inner loop ends and the thread waits on the event again, and disposing signals the
 * event so the waiting thread wakes up.
 */
namespace Telbezo.Palplus.PalPlusApi.Remote
{
    using System;
    using System.Linq;
    using System.Threading;
    using Base;
    using Base.Exceptions;
    using NLog;
    using PalPlusWebservice;

    internal class PollingStatusSubscriptionReceiver : StatusReceiverBase
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        private PalPlusMachineWebserviceSoapClient statusChannel;

        private IClientProxyFactory<PalPlusMachineWebserviceSoapClient> proxyFactory;

        private bool running;

        private Thread pollThread;

        /// <summary>
        /// Auto-reset, so each Set releases the waiting poll thread once and then the event resets
        /// itself.
        /// </summary>
        private readonly AutoResetEvent start = new AutoResetEvent(false);

        /// <summary>
        /// Poll period in milliseconds, also used as the pause after a failed connection check.
        /// </summary>
        private const int interval = 1000;

        public PollingStatusSubscriptionReceiver(
            IConnectionContext connectionContext, 
            IClientProxyFactory<PalPlusMachineWebserviceSoapClient> proxyFactory)
            : base(connectionContext)
        {
            this.proxyFactory = proxyFactory;
        }

        private void PollStatus(object unused)
        {
            try
            {
                this.PollStatusInternal();              // Wrapping for exception logging
            }
            catch (Exception ex)
            {
                logger.FatalException("Unhandled exception occurred.", ex);
                // After logging, the exception is rethrown and stays unhandled on this background
                // thread.
                throw;
            }
        }

        private void PollStatusInternal()
        {
            // The outer loop blocks until StartReceiver or Dispose signals the event and exits
            // once the receiver is disposed, while the inner loop polls for as long as running
            // stays true.
            while (!this.Disposed && this.start.WaitOne())          // Thread runs indefinitely 
            {
                while (this.running)                                // While running (started - stopped), poll for statuses
                {
                    try
                    {
                        // If the connection check throws, this cycle skips polling and sleeps one
                        // interval, so a lost connection is retried once a second while running
                        // stays true.
                        this.ConnectionContext.CheckOrWait();
                    }
                    catch (Exception ex)
                    {
                        logger.WarnException("Connection unavailable while polling.", ex);
                        Thread.Sleep(interval);
                        continue;
                    }

                    if (this.statusChannel != null)
                    {
                        // ToArray takes a snapshot, so handlers added or removed on other threads
                        // during this cycle do not disturb the enumeration.
                        foreach (var subscriptionHandler in this.SubscriptionHandlers.ToArray())
                        {
                            try
                            {
                                if (this.statusChannel == null)
                                {
                                    continue;
                                }

                                // A PalException or TimeoutException from this call is ignored, so
                                // that handler just gets no update in this cycle.
                                var status = this.statusChannel.GetDataLoggingUpdate(subscriptionHandler.SubscriptionId);
                                if (status != null)
                                {
                                    this.Consume(subscriptionHandler, status);
                                }
                            }
                            catch (PalException)
                            {
                            }
                            catch (System.ServiceModel.CommunicationException ex)
                            {
                                logger.WarnException("Status poll failed.", ex);
                                // Only a faulted channel is aborted and replaced by a new proxy
                                // with the same ten-second timeout, and the remaining handlers in
                                // this cycle use the new channel.
                                var faulted = this.statusChannel;
                                if (faulted != null && faulted.State == System.ServiceModel.CommunicationState.Faulted)
                                {
                                    faulted.Abort();
                                    var channel = this.proxyFactory.CreateProxy();
                                    channel.InnerChannel.OperationTimeout = new TimeSpan(0, 0, 0, 10);
                                    this.statusChannel = channel;
                                }
                            }
                            catch (TimeoutException)
                            {
                            }
                        }
                    }

                    Thread.Sleep(interval);                 // Need to make polling not spin
                }
            }
        }

        private void Consume(StatusSubscriptionHandler subscriptionHandler, StatusType statusData)
        {
            // Only subscriptions whose endpoint is a LocalDataLoggerEndpoint receive data, and all
            // others are skipped.
            var dataLogEndpoint = subscriptionHandler.Subscription.SubscriberEndpoint as LocalDataLoggerEndpoint;

            if (dataLogEndpoint != null && statusData.Packet != null)
            {
                foreach (var packet in statusData.Packet)
                {
                    // Packets with an empty item array are dropped, and for the others only the
                    // first item is forwarded.
                    if (packet != null && packet.Items.Length > 0)
                    {
                        // The object id is parsed into a Guid, the raw topic id is cast to
                        // SubscriptionTopics and the timestamp is read as DateTime ticks.
                        dataLogEndpoint.NotifyStatusUpdate(new DataLoggingPacket
                        {
                            ObjectId = new Guid(packet.objectId),
                            ParameterName = packet.name,
                            Data = packet.Items[0],
                            Topic = (SubscriptionTopics)packet.topicId,
                            TimeStamp = new DateTime(packet.timestamp)
                        });
                    }
                }
            }
        }

        public override void Connect()
        {
            // Do nothing
        }

        public override void Disconnect()
        {
            // Do nothing
        }

        public override bool Supports(Uri address)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }

            return address.Scheme == "soap";
        }

        protected override void StartReceiver()
        {
            // The thread is created only once, so later starts reuse it and only signal the event.
            if (this.pollThread == null)
            {
                this.pollThread = new Thread(this.PollStatus);          // Thread is alive as long as polling is needed i.e. consumers subscribed
                this.pollThread.IsBackground = true;
                this.pollThread.Start();
            }

            // With no subscription handlers no channel is opened, running is not set and the
            // thread keeps waiting.
            if (this.SubscriptionHandlers.FirstOrDefault() != null)     // Start polling (i.e. this wakes the thread)
            {
                this.statusChannel = this.proxyFactory.CreateProxy();
                this.statusChannel.InnerChannel.OperationTimeout = new TimeSpan(0, 0, 0, 10);   // Since poll prevents normal session idle timeout, set longer
                this.running = true;
                this.start.Set();
            }
        }

        protected override void StopReceiver()
        {
            // The inner loop sees the cleared flag only after its current cycle and sleep, and
            // Reset drops a signal that has not been used yet, so polling does not start again on
            // its own.
            this.running = false;           // Stop polling
            this.start.Reset();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                // The signal wakes a thread blocked in WaitOne so that it can check the disposed
                // state and leave its outer loop.
                this.start.Set();
            }
        }
    }
}
