/*
 * Event data carrying one named report item and its value for a sample in a given queue and
 * sequence.
 */
using System;
using System.Collections.Generic;

namespace Norrato.TOFDS.Sequencing
{
    [Serializable()]
    public class SampleReportItemEventArgs : System.EventArgs
    {
        public string Queue;
        public Guid SequenceId;
        public int SampleNo;
        public string Item;
        public string Value;

        public SampleReportItemEventArgs(string _queueName, Guid _sequenceID, Int32 _itemID, string _reportItem, string _reportValue)
        {
            Queue = _queueName;
            SequenceId = _sequenceID;
            // The _itemID argument is stored as the sample number.
            SampleNo = _itemID;
            Item = _reportItem;
            Value = _reportValue;
        }
    }
}
