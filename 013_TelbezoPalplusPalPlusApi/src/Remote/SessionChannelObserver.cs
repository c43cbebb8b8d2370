/*
 * Watches a client proxy's channel for sessionful transports. BeginObserve hooks the channel's
 * Opening, Opened and Faulted events and lowers the operation timeout to ten seconds while the
 * channel opens, then restores the saved timeout once it is open. EndObserve removes the same
 * handlers. A fault on the service's current proxy makes the machine service reopen it.
 */
using System;
using System.ServiceModel;
using Telbezo.Palplus.PalPlusApi.PalPlusWebservice;
using NLog;

namespace Telbezo.Palplus.PalPlusApi.Remote
{
    internal class SessionChannelObserver : IChannelObserver
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        private readonly RemotePalPlusMachineService machineService;
        /// <summary>
        /// Operation timeout saved by the latest BeginObserve and restored when a channel opens.
        /// </summary>
        private TimeSpan openTimeout;

        public SessionChannelObserver(RemotePalPlusMachineService machineService)
        {
            if (machineService == null) throw new ArgumentNullException("machineService");

            this.machineService = machineService;
        }

        public void Start()
        {
        }

        public void Stop()
        {
        }

        public void BeginObserve(PalPlusMachineWebserviceSoapClient clientProxy)
        {
            clientProxy.InnerChannel.Faulted += HandleChannelFaulted;
            clientProxy.InnerChannel.Opened += InnerChannel_Opened;
            clientProxy.InnerChannel.Opening += InnerChannelOnOpening;
            
            openTimeout = clientProxy.InnerChannel.OperationTimeout;
            // Example: a proxy with a one-minute timeout is saved as one minute and set to ten
            // seconds. Opening sets ten seconds again, and Opened restores one minute.
            clientProxy.InnerChannel.OperationTimeout = TimeSpan.FromSeconds(10);
        }

        private void InnerChannelOnOpening(object sender, EventArgs eventArgs)
        {
            ((IClientChannel)sender).OperationTimeout = TimeSpan.FromSeconds(10);
        }

        private void InnerChannel_Opened(object sender, EventArgs e)
        {
            ((IClientChannel)sender).OperationTimeout = openTimeout;
        }

        public void EndObserve(PalPlusMachineWebserviceSoapClient clientProxy)
        {
            // This must remove exactly the handlers BeginObserve added, or the old proxy keeps
            // calling into this observer.
            clientProxy.InnerChannel.Faulted -= HandleChannelFaulted;
            clientProxy.InnerChannel.Opened -= InnerChannel_Opened;
            clientProxy.InnerChannel.Opening -= InnerChannelOnOpening;
        }

        private void HandleChannelFaulted(object sender, EventArgs e)
        {
            var channel = (IClientChannel) sender;

            // Reopens only when the service's current proxy is also faulted, so a fault from an
            // older proxy does not replace the current one.
            if (channel.State == CommunicationState.Faulted
                && machineService.ClientProxy.InnerChannel.State == CommunicationState.Faulted)
            {
                logger.Info("channel faulted - re-create your client and then try again");

                machineService.ReopenProxy();
            }
        }

        public void Dispose()
        {}
    }
}
