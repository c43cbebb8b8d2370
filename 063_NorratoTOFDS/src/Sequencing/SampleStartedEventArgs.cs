/*
 * Event data for a sample that has started, giving its queue, sequence and method ids, sample
 * number and remote key-value pairs.
 */
using System;
using System.Collections.Generic;

namespace Norrato.TOFDS.Sequencing
{
    [Serializable()]
    public class SampleStartedEventArgs : System.EventArgs
    {
        public string Queue;
        public Guid SequenceId;
        public Guid MethodId;
        public int SampleNo;

        public List<KeyValuePair<string, string>> RemoteAddrs;

        public SampleStartedEventArgs(string sQueue, Guid idSequence, Guid idMethod, Int32 iSampleNo, List<KeyValuePair<string, string>> remoteAddrs)
        {
            Queue = sQueue;
            SequenceId = idSequence;
            MethodId = idMethod;
            SampleNo = iSampleNo;
            // The list reference is kept as given, not copied.
            RemoteAddrs = remoteAddrs;
        }
    }
}
