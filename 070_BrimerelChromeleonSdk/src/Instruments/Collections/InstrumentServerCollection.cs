/*
 * Keeps a list of SDK instrument-server wrappers matched to the client's server list. Servers are
 * compared by address, position by position, to decide whether an update is needed. Reset rebuilds
 * the wrappers, and each one is taken from the InstrumentAccess server cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.Instruments.Client;
using Mivotor.Common.Utilities;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;
using IInstrumentServer = Mivotor.Torrerix.Instruments.Client.IInstrumentServer;
using IInstrumentServerAdapter = Brimerel.Torrerix.Sdk.Interfaces.Instruments.IInstrumentServer;

namespace Brimerel.Torrerix.Sdk.Instruments.Collections
{
    class InstrumentServerCollection : NotifyCollection<IInstrumentServer, IInstrumentServerAdapter>
    {
        public InstrumentServerCollection(SafeBindingList<IInstrumentServer> adaptee) : base(adaptee)
        {
        }

        protected override bool UpdateRequired(IList<IInstrumentServer> adapteeList)
        {
            lock (ThisLock)
            {
                // A different count, order or address in either list makes this return true.
                if (!AdapterList.Select(item => item.Address)
                                .SequenceEqual(adapteeList.Select(item => item.Address),
                                               UriHelper.UriComparer))
                {
                    return true;
                }
                return false;
            }
        }

        protected override void Reset(IList<IInstrumentServer> adapteeList)
        {
            // Holding ThisLock across Clear and AddMany keeps the address comparison from running
            // against a partly rebuilt list.
            lock (ThisLock)
            {
                // Clear the adapter list
                AdapterList.Clear();
                // Rebuild it from the client list
                AdapterList.AddMany(adapteeList.Select(GetSdkWrapper));
            }
        }

        protected override IInstrumentServerAdapter GetSdkWrapper(IInstrumentServer adaptee)
        {
            var instrumentAccess = CmSdk.GetInstrumentAccess() as InstrumentAccess;
            // Only the concrete InstrumentAccess exposes the server cache, so anything else ends
            // in an internal SDK error.
            if (instrumentAccess == null)
            {
                throw new Sdk.Interfaces.Common.SdkException(Properties.ImplResources.InternalError);
            }
            return instrumentAccess.GetInstrumentServerFromCache(adaptee);
        }
    }
}
