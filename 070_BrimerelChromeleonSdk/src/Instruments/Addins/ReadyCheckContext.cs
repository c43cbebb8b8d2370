/*
 * Bundles the user, the target instrument and the queued items that a ready check runs against.
 * Callers outside the class obtain it only through TryCreateContext. That method wraps the logon
 * user, looks up the instrument by URI and turns each queue UI item into a QueueItemInfo. The
 * private constructor then copies those items into the context's own list.
 */
using System;
using System.Collections.Generic;
using Mivotor.Torrerix.Common.UserManagement.Logon;
using Mivotor.Torrerix.Instruments.Client;
using Brimerel.Torrerix.Sdk.Addins.Instruments;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;
using Brimerel.Torrerix.Sdk.Interfaces.UserManagement;
using Brimerel.Torrerix.Sdk.UserManagement;
using IInstrument = Brimerel.Torrerix.Sdk.Interfaces.Instruments.IInstrument;

namespace Brimerel.Torrerix.Sdk.Instruments.Addins
{
    internal class ReadyCheckContext : IReadyCheckContext
    {
        #region Fields

        private readonly List<IQueueItemInfo> m_QueueItems = new List<IQueueItemInfo>();

        #endregion

        #region Constructors

        private ReadyCheckContext(IUserData user, IInstrument instrument, IEnumerable<IQueueItemInfo> queueItems)
        {
            Instrument = instrument;
            User = user;
            // Copies the item references into the private list, so later changes to the caller's
            // sequence do not alter the context.
            m_QueueItems.AddRange(queueItems);
        }

        #endregion

        #region IReadyCheckContext Members

        public IInstrument Instrument { get; private set; }

        public IEnumerable<IQueueItemInfo> QueueItems
        {
            get
            {
                return m_QueueItems;
            }
        }

        public IUserData User { get; private set; }

        public static bool TryCreateContext(LogonUserData user, Uri instrumentUri, IEnumerable<ISequenceQueueUiItem> items, out IReadyCheckContext ctx)
        {
            ctx = null;
            var data = new UserData(user);
            IInstrument instrument;
            // An unknown instrument URI yields false with ctx left null, and the user wrapper
            // built above is discarded.
            if (!CmSdk.GetInstrumentAccess().TryFindInstrument(instrumentUri, out instrument))
            {
                return false;
            }

            var queueItemInfos = new List<IQueueItemInfo>();
            foreach (var sequenceQueueUiItem in items)
            {
                // The UI item's download URI becomes the local URL, and its sequence URI carries
                // over unchanged.
                queueItemInfos.Add(new QueueItemInfo(sequenceQueueUiItem.DownloadUri, sequenceQueueUiItem.SequenceUri));
            }

            ctx = new ReadyCheckContext(data, instrument, queueItemInfos);
            return true;
        }

        #endregion
    }
}
