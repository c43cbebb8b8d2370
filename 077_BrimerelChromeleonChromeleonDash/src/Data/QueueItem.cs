using System.ComponentModel;

namespace Brimerel.Chromeleon.ChromeleonDashboard.Data
{
    /// <summary>
    /// An instance of an queue item from a respective instruments queue for binding purposes.
    /// </summary>
    class QueueItem
    {
        /// <summary>
        /// The sequence name of the queued item.
        /// </summary>
        [DisplayName("Sequence Name")]
        public string SequenceName { get; set; }

        /// <summary>
        /// The state of the sequence of the queue item.
        /// </summary>
        [DisplayName("Status")]
        public string SequenceState { get; set; }

        /// <summary>
        /// The number of injections in the queue item.
        /// </summary>
        [DisplayName("# Injections")]
        public int NumberOfInjections { get; set; }

        /// <summary>
        /// Build an empty queue item.
        /// </summary>
        public QueueItem()
        {
        }

        /// <summary>
        /// Build a queue item importing all the queue item information.
        /// </summary>
        /// <param name="name">the sequence name</param>
        /// <param name="state">the sequence status</param>
        /// <param name="numberOfInjections">the number of item to inject</param>
        public QueueItem(string name, string state, int numberOfInjections)
        {
            // Values are stored as given; state is already display text, not the server's enum.
            SequenceName = name;
            SequenceState = state;
            // No range check; a zero or negative count is kept as passed.
            NumberOfInjections = numberOfInjections;
        }
    }
}
