/*
 * Internal observer contract that is started, stopped and disposed, and that attaches to or
 * detaches from a webservice client proxy.
 */
using System;
using Telbezo.Palplus.PalPlusApi.PalPlusWebservice;

namespace Telbezo.Palplus.PalPlusApi.Remote
{
    internal interface IChannelObserver : IDisposable
    {
        void Start();
        void Stop();
        void BeginObserve(PalPlusMachineWebserviceSoapClient clientProxy);
        void EndObserve(PalPlusMachineWebserviceSoapClient clientProxy);
    }
}
