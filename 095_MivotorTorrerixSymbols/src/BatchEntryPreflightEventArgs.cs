namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This class passes data for a batch entry preflight event.
    /// </summary>           
    [System.CLSCompliant(true)]
    public class BatchEntryPreflightEventArgs : BatchPreflightEventArgs
    {
        private readonly IBatchEntryPreflight m_BatchEntryPreflight;

        /// <summary>
        /// Initializes an object based on the given arguments.
        /// </summary>
        /// <param name="batchEntryPreflight">The batch entry preflight associated with the event.</param>
        /// <param name="batchPreflight">The batch preflight associated with the event.</param>
        public BatchEntryPreflightEventArgs(IBatchEntryPreflight batchEntryPreflight,
                                            IBatchPreflight batchPreflight)
            : base(batchPreflight)
        {
            // The entry and its owning batch are kept separately; the base class holds the batch.
            m_BatchEntryPreflight = batchEntryPreflight;
        }

        /// <summary>
        /// Gets the batch entry preflight for the event.
        /// </summary>
        public IBatchEntryPreflight BatchEntryPreflight
        {
            get { return m_BatchEntryPreflight; }
        }
    }
}
