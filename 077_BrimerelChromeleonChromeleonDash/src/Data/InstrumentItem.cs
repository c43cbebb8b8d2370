using System.Collections.Generic;
using System.ComponentModel;

namespace Brimerel.Chromeleon.ChromeleonDashboard.Data
{
    /// <summary>
    /// An instance of an instrument for binding purposes.
    /// This class is necessary to show as a tuple in grid view.
    /// </summary>
    class InstrumentItem
    {
        /// <summary>
        /// The name of the instrument
        /// </summary>
        [DisplayName("Instrument Name")]
        public string InstrumentName { get; set; }

        /// <summary>
        /// The state of the instrument.
        /// </summary>
        [DisplayName("Status")]
        public string InstrumentStatus { get; set; }

        /// <summary>
        /// The IP address or path of the instrument.
        /// </summary>
        [DisplayName("IPC")]
        public string InstrumentIPC { get; set; }

        /// <summary>
        /// The length of the queue to the instrument.
        /// </summary>
        [DisplayName("Queue Length")]
        public int QueueLength { get; set; }

        /// <summary>
        /// Any item in the queue to the instrument.
        /// </summary>
        public IList<QueueItem> QueueItems { get; set; }

        /// <summary>
        /// Build an empty instrument item.
        /// </summary>
        public InstrumentItem()
        {
        }

        /// <summary>
        /// Build an instrument item importing the instrument information.
        /// </summary>
        /// <param name="name">the instrument name</param>
        /// <param name="IPC">the instrument IPC</param>
        /// <param name="status">the instrument status</param>
        public InstrumentItem(string name, string IPC, string status, int queueLength)
        {
            // Only this constructor creates QueueItems; an item built with the parameterless one
            // has a null QueueItems list.
            InstrumentName = name;
            InstrumentIPC = IPC;
            InstrumentStatus = status;
            // QueueLength is stored as given and is not kept in step with the QueueItems count.
            QueueLength = queueLength;
            this.QueueItems = new List<QueueItem>();
        }
    }
}
