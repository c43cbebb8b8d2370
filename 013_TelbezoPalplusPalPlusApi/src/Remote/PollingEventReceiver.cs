/*
 * Polls a PalPlus machine web service for event messages on a background thread and hands each
 * message to the controlling EventDispatcher. Start opens a SOAP client proxy and launches the
 * thread. The outer loop in RunInternal waits for the connection, tracks the server's runtime id
 * and message position, then calls ProcessMessages, whose inner loop fetches messages after
 * currentId every 100 ms. Both loops run only while the dispatcher reports running, so the
 * dispatcher's Stop ends them, while Stop here only closes the channel. Faulted channels are
 * replaced through the proxy factory, and gaps are skipped by jumping currentId to the server's
 * current id.
 */
using System;
using System.Diagnostics;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;

using Telbezo.Palplus.PalPlusApi.PalPlusWebservice;
using Telbezo.Palplus.PalPlusApi.Remote;
using Telbezo.Palplus.PalPlusApi.Serialization;

using NLog;

namespace Telbezo.Palplus.PalPlusApi.Remote
{
    using System.Linq;

    using PalPlusWebservice;

    internal class PollingEventReceiver : EventReceiverBase
    {
        #region private members

        /// <summary>
        /// logger member
        /// </summary>
        private static readonly Logger logger = LogManager.GetLogger(typeof(PollingEventReceiver).FullName);

        /// <summary>
        /// Polling thread created by Start and joined or aborted by Dispose.
        /// </summary>
        private Thread thread;
        private IClientProxyFactory<PalPlusMachineWebserviceSoapClient> proxyFactory;
        /// <summary>
        /// Channel used by both loops; the polling thread may swap it for a new proxy after a
        /// fault.
        /// </summary>
        private PalPlusMachineWebserviceSoapClient eventChannel;
        /// <summary>
        /// Pause between outer-loop retries after a failure or after ProcessMessages returns.
        /// </summary>
        private static TimeSpan TRY_RECONNECT_INTERVAL = TimeSpan.FromMilliseconds(5000);
        /// <summary>
        /// log-position
        /// </summary>
        private long currentId = -1;
        /// <summary>
        /// Server runtime id from the last GetDataVersion; a different value resets currentId so
        /// positions from an earlier server run are not reused.
        /// </summary>
        private Guid runtimeId;
        /// <summary>
        /// Time of the last successful connection check or fetch, compared with the recovery limit
        /// in ProcessMessages.
        /// </summary>
        DateTime lastUpdate = DateTime.MinValue;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="PollingEventReceiver"/> class.
        /// </summary>
        /// <param name="connectionContext">The connection that should be shared with other receivers.</param>
        /// <param name="proxyFactory">The channel proxy factory.</param>
        public PollingEventReceiver(IConnectionContext connectionContext, IClientProxyFactory<PalPlusMachineWebserviceSoapClient> proxyFactory)
            : base(connectionContext)
        {
            if (proxyFactory == null)
            {
                // A receiver without a factory could never create its channel in Start.
                throw new ArgumentNullException("proxyFactory");
            }

            this.proxyFactory = proxyFactory;
        }


        /// <summary>
        /// These three properties cast the factory to RemotePalPlusMachineService, so they throw
        /// InvalidCastException if any other factory type was passed in.
        /// </summary>
        private IProtocolFeatures Features { get { return ((RemotePalPlusMachineService)this.proxyFactory).Features; } }
        private RemoteSettings Settings {get { return ((RemotePalPlusMachineService)this.proxyFactory).Settings; }}
        private Guid ClientId { get { return ((RemotePalPlusMachineService)this.proxyFactory).ClientId; } } 

        private void Run()
        {
            try
            {
                this.RunInternal();
            }
            catch (Exception ex)
            {
                // A ThreadAbortException, as raised by Dispose after a failed join, is reset so
                // the thread ends quietly; any other exception is logged and rethrown.
                PollingEventReceiver.logger.FatalException("Unhandled exception occurred.", ex);
                if (ex is System.Threading.ThreadAbortException)
                    System.Threading.Thread.ResetAbort();
                else
                    throw;

            }

        }
        private void RunInternal()
        {
            PollingEventReceiver.logger.Info("PollingEventReceiver: Polling thread started...");
            var context = this.ConnectionContext;
            do
            {
                try
                {
                    PollingEventReceiver.logger.Debug("PollingEventReceiver: Check connection started.");
                    // Blocks until the shared connection is usable, so nothing is polled while it
                    // is down.
                    context.CheckOrWait();
                    lastUpdate = DateTime.Now;
                    PollingEventReceiver.logger.Debug("PollingEventReceiver: Check connection done.");
                    var dataVersion = this.eventChannel.GetDataVersion();
                    var newRuninId = new Guid(dataVersion.runtimeId);
                    if (!newRuninId.Equals(this.runtimeId))
                    {
                        this.currentId = -1;
                        this.runtimeId = newRuninId;
                    }
                    // Only a reset or fresh position asks the server for its current message id,
                    // so polling starts at the newest message and earlier ones are not replayed.
                    if (this.currentId < 0)
                    {
                        var newCurrentId = this.eventChannel.GetEventMessageId();
                        this.currentId = newCurrentId;
                    }

                    // Returns when the connection check fails or the dispatcher stops; the outer
                    // loop then sleeps and reconnects.
                    this.ProcessMessages();

                }
                catch (SocketException e)
                {
                    logger.WarnException("Socket error", e);
                }
                catch (CommunicationException com)
                {
                    // Configuration error?
                    // Or maybe the machine isn't running? Either way, sleep for a while before retrying.
                    logger.WarnException("Cannot connect EventDispatcher to endpoint", com);
                }
                catch (TimeoutException)
                {
                    // The replacement proxy gets the same 10 second timeout that Start sets, and
                    // is left for the next call to open.
                    logger.Warn("Timeout connect EventDispatcher to endpoint");
                    // okay - event collection was cancelled, go for a retry
                    // A faulted channel cannot be used again and is replaced by a new proxy.
                    if (this.IsRunning && this.eventChannel.State == CommunicationState.Faulted)
                    {
                        this.eventChannel.Abort();
                        this.eventChannel = this.proxyFactory.CreateProxy();
                        this.eventChannel.InnerChannel.OperationTimeout = TimeSpan.FromSeconds(10);
                    }
                }
                catch (ObjectDisposedException)
                {
                    // also: okay - event collection was cancelled or disposed, go for a retry
                }

                // Skipping the sleep once stopped lets the thread end without waiting out the 5
                // second interval.
                if (this.IsRunning)
                {
                    // Either the connection isn't open or we didn't get any events. Sleep for a while before trying again.
                    Thread.Sleep(PollingEventReceiver.TRY_RECONNECT_INTERVAL);
                }
            }
            while (this.IsRunning);

            PollingEventReceiver.logger.Info("PollingEventReceiver: Polling thread terminated (run out).");
        }

        private void ProcessMessages()
        {
            var dispatcher = this.Dispatcher;
            var context = this.ConnectionContext;
            while (this.IsRunning && dispatcher != null)
            {
                try
                {
                    // A failed check hands control back to RunInternal, whose CheckOrWait waits
                    // for the connection to return.
                    if (!context.Check()) break;
                    // After a long gap, such as a pause or lost connection, old messages are
                    // skipped: with currentId 120 and server id 150, a warning names 120 to 150 as
                    // lost and polling resumes from 150.
                    if (DateTime.Now - this.lastUpdate > Settings.MaximalInterruptedTimeToRecoverEventMessages)
                    {
                         long actualId = this.eventChannel.GetEventMessageId();
                        if (actualId != this.currentId)
                        {
                            logger.Warn(
                                String.Format(
                                    "The system was interrupted for {0} ! Event messages from {1} to {2} got lost!",
                                    DateTime.Now - this.lastUpdate, this.currentId, actualId));
                        }
                        this.currentId = actualId;
                    }

                    EventMessageType[] events = null;
                    // Servers with the MachineObjectDataWithParent feature are asked for messages
                    // for this client's id; others use the general request.
                    if (this.Features.IsActive(ProtocolFeatures.MachineObjectDataWithParent))
                    {
                        events = eventChannel.GetEventMessagesForClient(this.ClientId, this.currentId);
                    }
                    else
                    {
                        events = eventChannel.GetEventMessages(this.currentId);
                    }

                    // Each successful fetch counts as activity, so the gap check only fires after
                    // fetches stop succeeding.
                    this.lastUpdate = DateTime.Now;

                    if (events != null && events.Any())
                    {
                        foreach (var e in events)
                        {
                            // Null entries are skipped here and by the check below.
                            if (e != null && logger.IsTraceEnabled)
                            {
                                object dataObj = null;
                                if (e.Detail != null && e.Detail.Args != null) { dataObj = e.Detail.Args; }
                                logger.Trace("Message received <{1}> ({0}) {2} ", e.id, e.type, TypeHelper.DescribeObject(dataObj));
                            }
                            if (e != null)
                            {
                                // Update in any case, even if dispatcher did not find a consumer.
                                // Otherwise this message will be sent again forever.
                                this.currentId = e.id;
                                // Dispatch runs on the polling thread, so a slow consumer delays
                                // the next fetch; an exception from a consumer leaves this method
                                // as well.
                                dispatcher.DispatchEvent(e);
                            }
                        }

                    }

                    // Caps polling at roughly ten requests per second while connected.
                    Thread.Sleep(100);
                }
                catch (TimeoutException)
                {
                    // This is a timeout exception during wait for any event message.
                    // Reopen the client if it was closed by the timeout.
                    if (this.IsRunning && this.eventChannel.State != CommunicationState.Opened)
                    {
                        // A faulted channel cannot be reopened and is replaced by a new proxy.
                        if (this.eventChannel.State == CommunicationState.Faulted)
                        {
                            this.eventChannel.Abort();
                            this.eventChannel = this.proxyFactory.CreateProxy();
                            this.eventChannel.InnerChannel.OperationTimeout = TimeSpan.FromSeconds(10);
                        }
                        // A channel that is closed but not faulted is reopened as is; a faulted
                        // one is first replaced with a new proxy.
                        eventChannel.Open();
                    }
                }
                catch (CommunicationException ex)
                {
					// Only deserialization failures are handled here, by matching the exception
					// message text; any other communication error goes back to RunInternal, which
					// logs it and retries after the interval.
					if (!ex.Message.StartsWith("Error in deserializing"))
                        throw;

                    logger.Error("Cannot deserialize the events messages from currentId:" + this.currentId);
                    // Messages that could not be deserialized are skipped by moving to the
                    // server's current id, so the same bad batch is not requested over and over.
                    var actualId = eventChannel.GetEventMessageId();
                    if (actualId != this.currentId)
                    {
                        logger.Warn(string.Format("Event messages from {0} to {1} got lost!", this.currentId, actualId));
                    }
                    this.currentId = actualId;
                }

                
            }
        }
        #region override of overrideable methods

        public override void Start()
        {
            // The channel is opened before the thread starts, so an open failure throws to the
            // caller of Start and no thread is created.
            this.eventChannel = this.proxyFactory.CreateProxy();
            this.eventChannel.Open();
            this.eventChannel.InnerChannel.OperationTimeout = TimeSpan.FromSeconds(10);
            this.thread = new Thread(Run);
            // A background thread does not keep the process alive on exit.
            this.thread.IsBackground = true;
            this.thread.Name = "Event-polling-thread";
            this.thread.Start();
        }

        /// <summary>
        /// Only closes the channel; the thread exits once the dispatcher is no longer running and
        /// the next call fails or the loop condition is checked.
        /// </summary>
        public override void Stop()
        {
            try
            {
                logger.Info("Stop called");
                if (this.eventChannel != null)
                {
                    this.eventChannel.Close();
                }
            }
            catch (Exception e)
            {
                logger.ErrorException("Error while stopping event receiver.", e);
                throw;
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Sets the disposed flag in the base class; the teardown below runs on each call,
            // including from the finalizer.
            base.Dispose(disposing);

            try
            {
                this.Stop();

                if ((this.thread != null) && (this.thread.IsAlive))
                {
                    // Gives the polling thread 10 seconds to leave its loops, which can include
                    // one 5 second sleep, before aborting it.
                    if (!this.thread.Join(TimeSpan.FromSeconds(10)))
                    {
                        // hard abort of connecting thread after 10 seconds
                        this.thread.Abort();
                    }
                }
            }
            catch (Exception e)
            {
                // Errors from Stop or the join are logged at debug level only, so disposal still
                // clears the fields below.
                logger.Debug("Disposing Stop :" + e.Message);
            }

            this.thread = null;
            this.eventChannel = null;
            this.proxyFactory = null;
            // Clearing the dispatcher makes IsRunning false for any remaining loop.
            this.Dispatcher = null;
        }
        #endregion

    }
}
