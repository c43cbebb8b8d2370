/*
 * Keeps a list of SDK instrument wrappers matched to the client's instrument list. UpdateRequired
 * compares the two lists by application URI, in order, and Reset rebuilds the wrappers from the
 * client list. Each wrapper is taken from the InstrumentAccess cache rather than created here, so
 * the same client instrument yields the cached SDK object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.Instruments.Client;
using Mivotor.Common.Utilities;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;
using IInstrument = Mivotor.Torrerix.Instruments.Client.IInstrument;
using IInstrumentAdapter = Brimerel.Torrerix.Sdk.Interfaces.Instruments.IInstrument;

namespace Brimerel.Torrerix.Sdk.Instruments.Collections
{
    internal class InstrumentCollection : NotifyCollection<IInstrument, IInstrumentAdapter>
    {
        public InstrumentCollection(SafeBindingList<IInstrument> adaptee)
            : base(adaptee)
        {
        }

        #region Base Class Overrides

        protected override bool UpdateRequired(IList<IInstrument> adapteeList)
        {
            lock (ThisLock)
            {
                // Order counts: the same instruments in a different order still require an update,
                // and URIs are matched with UriHelper.UriComparer.
                if (!AdapterList.Select(item => item.ApplicationUri)
                                .SequenceEqual(adapteeList.Select(item => item.ApplicationUri),
                                               UriHelper.UriComparer))
                {
                    return true;
                }
                return false;
            }
        }

        protected override void Reset(IList<IInstrument> adapteeList)
        {
            // Clears and refills under ThisLock, the same lock UpdateRequired takes, so a
            // comparison never sees a half-built list.
            lock (ThisLock)
            {
                // Clear the adapter list
                AdapterList.Clear();
                // Rebuild it from the client list
                AdapterList.AddMany(adapteeList.Select(GetSdkWrapper));
            }
        }

        protected override IInstrumentAdapter GetSdkWrapper(IInstrument adaptee)
        {
            var instrumentAccess = CmSdk.GetInstrumentAccess() as InstrumentAccess;
            // The cache lives on the concrete InstrumentAccess type, so any other access
            // implementation is reported as an internal SDK error.
            if (instrumentAccess == null)
            {
                throw new Sdk.Interfaces.Common.SdkException(Properties.ImplResources.InternalError);
            }
            return instrumentAccess.GetInstrumentFromCache(adaptee);
        }

        #endregion
    }
}
