/*
 * Event data for a completed sample, identified by queue, sequence id and sample number, with a
 * time stamp and a list of remote key-value pairs.
 */
using System;
using System.Collections.Generic;

namespace Norrato.TOFDS.Sequencing
{
    [Serializable()]
    public class SampleCompletedEventArgs : System.EventArgs
    {
        public string Queue;
        public Guid SequenceId;
        public DateTime DateTimeStamp;
        public int SampleNo;

        /// <summary>
        /// The constructor stores the given list reference, so later changes to that list show
        /// through here.
        /// </summary>
        public List<KeyValuePair<string, string>> RemoteAddrs;

        public SampleCompletedEventArgs(string sQueue, Guid idSequence, DateTime dtStamp, Int32 iSampleNo, List<KeyValuePair<string, string>> remoteAddrs)
        {
            Queue = sQueue;
            SequenceId = idSequence;
            DateTimeStamp = dtStamp;
            SampleNo = iSampleNo;
            RemoteAddrs = remoteAddrs;
        }
    }
}
