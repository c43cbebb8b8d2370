/*
 * Event data carrying a text message for one sample, identified by its queue name, sequence id and
 * sample number; every value is stored as passed.
 */
using System;
using System.Collections.Generic;

namespace Norrato.TOFDS.Sequencing
{
    [Serializable()]
    public class SampleMessageEventArgs : System.EventArgs
    {
        public string Queue;
        public Guid SequenceId;
        public int SampleNo;
        public string Message;

        public SampleMessageEventArgs(string sQueue, Guid idSequence, Int32 iSampleNo, string sMessage)
        {
            Queue = sQueue;
            SequenceId = idSequence;
            SampleNo = iSampleNo;
            Message = sMessage;
        }
    }
}
