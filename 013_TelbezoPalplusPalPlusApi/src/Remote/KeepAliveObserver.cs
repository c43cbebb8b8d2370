/*
 * Runs a background thread that sends a keep-alive beat to the server every five seconds while the
 * machine service's channel is opened or faulted. The thread uses its own proxy, created through
 * the machine service and recreated when the service's endpoint changes or its proxy faults. A
 * successful beat clears the retry count and triggers Reconnect if the channel was faulted.
 * Repeated failures eventually mark the channel faulted or report a lost connection, depending on
 * AutoReconnect. Start launches the thread once; Stop only sets flags the loop reads, so the
 * thread ends at its next check.
 */
using System;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.Exceptions;
using NLog;
using Telbezo.Palplus.PalPlusApi.PalPlusWebservice;
using Notification = Telbezo.Palplus.Base.Notification;

namespace Telbezo.Palplus.PalPlusApi.Remote
{
    internal class KeepAliveObserver
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Two-minute limit passed to WaitForFunctionCallFinished before each beat.
        /// </summary>
        private readonly TimeSpan MaxFunctionCallWaitTimeOut = TimeSpan.FromMinutes(2);

        private const int KeepAliveBeepTime = 5000;
        private const int MaxKeepAliveRetries = 8;
        private readonly Thread keepAliveThread;
        private readonly RemotePalPlusMachineService machineService;

        /// <summary>
        /// Volatile because Stop writes it from another thread. It is reset to zero on every
        /// successful beat.
        /// </summary>
        private volatile int keepAliveRetries;
        /// <summary>
        /// Set by Stop and read by the loop between beats. The loop ends after the current sleep.
        /// </summary>
        private bool isStopped;

        public KeepAliveObserver(RemotePalPlusMachineService machineService)
        {
            if (machineService == null) throw new ArgumentNullException("machineService");

            this.machineService = machineService;

            // Runs as a background thread, so it does not keep the process alive on exit.
            keepAliveThread = new Thread(RunKeepAlive)
                                  {
                                      Name = "KeepAlive PollingChannel Observer",
                                      IsBackground = true
                                  };
        }

        public void Start()
        {
            isStopped = false;
            // A thread can be started only once, so calling Start again on the same observer
            // throws. PollingChannelObserver creates a new observer for each start.
            keepAliveThread.Start();
        }

        public void Stop()
        {
            // A second Stop throws PalOperationFailedException.
            if (isStopped)
                throw new PalOperationFailedException("KeepAliveThread already stopped!");

            isStopped = true;
            // Setting the count to int.MaxValue sends any failure still in flight to the give-up
            // branch instead of counting another retry.
            keepAliveRetries = int.MaxValue;
        }
        
        private void RunKeepAlive()
        {
            try
            {
                RunKeepAliveInternal();
            }
            catch (Exception e)
            {
                logger.FatalException("Unhandled exception occurred.", e);
                // The exception is rethrown after logging, which leaves it unhandled on this
                // thread.
                throw;
            }

        }

        private void RunKeepAliveInternal()
        {
            PalPlusMachineWebserviceSoapClient keepAliveProxy = null;
            EndpointAddress initialEndpoint = null;

            logger.Debug("Keep-alive observer started.");

            while (!machineService.IsDisposed && !isStopped)
            {
                var activeProxy = machineService.ClientProxy;

                machineService.WaitForFunctionCallFinished(MaxFunctionCallWaitTimeOut);

                var channelState = machineService.ChannelState;
                // Beats are sent only while the channel is opened or faulted; in any other state
                // the loop just sleeps.
                if (channelState == ChannelState.Opened || channelState == ChannelState.Faulted)
                {
                    if (activeProxy != null)
                    {
                        // The keep-alive proxy is rebuilt on the first pass, when the service now
                        // points at another endpoint, or when the service's proxy has faulted.
                        // Otherwise the same proxy is reused.
                        if (keepAliveProxy == null 
                            || !Equals(initialEndpoint, activeProxy.Endpoint.Address) 
                            || activeProxy.State == CommunicationState.Faulted)
                        {
                            initialEndpoint = machineService.ClientProxy.Endpoint.Address;
                            keepAliveProxy = ((IClientProxyFactory <PalPlusMachineWebserviceSoapClient>) machineService).CreateProxy(initialEndpoint);
                            // Each beat times out after ten seconds.
                            keepAliveProxy.InnerChannel.OperationTimeout = new TimeSpan(0, 0, 0, 10);
                        }
                        
                        Exception exception = null;

                        try
                        {
                            // A false reply is only logged and still counts as a successful
                            // exchange, so it resets the retry count.
                            if (!keepAliveProxy.KeepAlive(machineService.ClientId))
                            {
                                logger.Error("Sent Keep Alive beat to Client:{0} Failed!", machineService.ClientId);
                            }
                            else
                            {
                                logger.Trace("Sent Keep Alive beat to Client:{0}.", machineService.ClientId);
                            }

                            // Success
                            keepAliveRetries = 0;

                            // A beat that gets through while the channel is marked faulted leads
                            // to Reconnect.
                            if (machineService.ChannelState == ChannelState.Faulted)
                            {
                                machineService.Reconnect();
                            }
                        }
                        catch (TimeoutException e)
                        {
                            exception = e;
                        }
                        catch (SocketException e)
                        {
                            exception = e;
                        }
                        catch (CommunicationException e)
                        {
                            exception = e;
                        }
                        
                        if (exception != null)
                        {
                            logger.Debug("KeepAlive encountered a problem! Retries:{1}. {0}", exception.Message, keepAliveRetries);

                            // Example: starting from 0, eight failures raise the count to 8. The
                            // ninth consecutive failure finds 8 and gives up. Since the count is
                            // not raised again, every further failure also gives up until a beat
                            // succeeds.
                            if (keepAliveRetries >= MaxKeepAliveRetries)
                            {
                                var currentState = machineService.ChannelState;
                                // With AutoReconnect, the channel is marked faulted and the lost
                                // connection is recorded, so a later successful beat reconnects.
                                // Without it, subscribers get a LostConnection notification. Both
                                // are skipped while the channel is closing or closed.
                                if(machineService.AutoReconnect)
                                {
                                    if (currentState != ChannelState.Closing
                                        && currentState != ChannelState.Closed)
                                    {
                                        if(currentState != ChannelState.Faulted)
                                            machineService.ChannelState = ChannelState.Faulted;

                                        machineService.LostUnderlyingConnection = true;
                                    }

                                }
                                else
                                {
                                    if (currentState != ChannelState.Closing
                                        && currentState != ChannelState.Closed)
                                    {
                                        machineService.OnNotificationReceived(new NotificationEventArgs(Notification.LostConnection));
                                    }
                                }

                                if (machineService.ChannelState == ChannelState.Faulted)
                                {
                                    // Calls waiting on activity execution are interrupted whenever
                                    // the channel is faulted at this point.
                                    machineService.InterruptAllWaitingActivityExecuteAsyncCalls();
                                }
                            }
                            else
                            {
                                keepAliveRetries++;
                                logger.Info("Keep-alive call failed, retries {0}", keepAliveRetries);
                            }
                        }
                    }
                }

                // Sleeps five seconds between passes, including passes that sent nothing.
                Thread.Sleep(KeepAliveBeepTime);
            }

            logger.Debug("Keep-alive terminated normally.");
        }

       

        public void Abort()
        {
            if (keepAliveThread != null)
            {
                try
                {
                    // Any exception from aborting the thread is swallowed and logged at trace
                    // level.
                    keepAliveThread.Abort();
                }
                catch(Exception)
                {
                    logger.Trace("KeepAlive Thread Aborted by user.");
                }
            }
        }
    }
}
