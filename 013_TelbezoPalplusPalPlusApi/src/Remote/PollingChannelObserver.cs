/*
 * Keeps a connection alive by running a KeepAliveObserver while started. Start creates and starts
 * the observer if none is running, and Stop and Dispose stop and drop it. The per-proxy observe
 * calls do nothing here.
 */
using System;
using System.Net.Sockets;
using System.ServiceModel;
using Telbezo.Palplus.PalPlusApi.PalPlusWebservice;
using NLog;

namespace Telbezo.Palplus.PalPlusApi.Remote
{
    internal class PollingChannelObserver : IChannelObserver
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        private KeepAliveObserver keepAliveThread;
        private readonly RemotePalPlusMachineService machineService;


        public PollingChannelObserver(RemotePalPlusMachineService machineService)
        {
            if (machineService == null) throw new ArgumentNullException("machineService");

            this.machineService = machineService;

        }

        public void Start()
        {
            if (keepAliveThread == null)
            {
                keepAliveThread = new KeepAliveObserver(machineService);

                keepAliveThread.Start();
            }
        }

        public void Stop()
        {
            if (keepAliveThread != null)
            {

                keepAliveThread.Stop();

                // Dropping the stopped observer lets a later Start create a fresh one, since an
                // observer's thread cannot be started twice.
                keepAliveThread = null;
            }
        }

        public void BeginObserve(PalPlusMachineWebserviceSoapClient clientProxy)
        {
        }

        public void EndObserve(PalPlusMachineWebserviceSoapClient clientProxy)
        {
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
