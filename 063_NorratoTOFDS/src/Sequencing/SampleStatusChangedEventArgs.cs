/*
 * Event data reporting a new status for one sample, named by its queue, sequence id and sample
 * number; the constructor copies each argument unchanged into the matching field.
 */
using System;
using System.Collections.Generic;

namespace Norrato.TOFDS.Sequencing
{
    [Serializable()]
    public class SampleStatusChangedEventArgs : System.EventArgs
    {
        public string Queue;
        public Guid SequenceId;
        public int SampleNo;
        public Norrato.TOFDS.GlobalObject.SampleStatus Status;

        public SampleStatusChangedEventArgs(string sQueue, Guid idSequence, Int32 iSampleNo, Norrato.TOFDS.GlobalObject.SampleStatus newStatus)
        {
            Queue = sQueue;
            SequenceId = idSequence;
            SampleNo = iSampleNo;
            Status = newStatus;
        }
    }
}
