/*
 * Holds the two URIs describing one queued item, a local URL and a sequence URL, set only by the
 * constructor and exposed read-only through the queue-item interface.
 */
using System;
using Brimerel.Torrerix.Sdk.Addins.Instruments;

namespace Brimerel.Torrerix.Sdk.Instruments.Addins
{
    internal class QueueItemInfo : IQueueItemInfo
    {
        #region Constructors

        public QueueItemInfo(Uri localUrl, Uri sequenceUrl)
        {
            LocalUrl = localUrl;
            SequenceUrl = sequenceUrl;
        }

        #endregion

        #region IQueueItemInfo Members

        public Uri LocalUrl { get; private set; }

        public Uri SequenceUrl { get; private set; }

        #endregion
    }
}
