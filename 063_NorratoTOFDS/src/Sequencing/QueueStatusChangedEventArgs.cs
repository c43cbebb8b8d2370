/*
 * Event data naming the queue whose status changed; the name is stored as passed.
 */
using System;
using System.Collections.Generic;

namespace Norrato.TOFDS.Sequencing
{
    [Serializable()]
    public class QueueStatusChangedEventArgs : System.EventArgs
    {
        public string Queue;
        public QueueStatusChangedEventArgs(string sQueue)
        {
            Queue = sQueue;
        }
    }
}
