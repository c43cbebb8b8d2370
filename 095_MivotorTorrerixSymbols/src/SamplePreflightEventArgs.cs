namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This class passes data for a batch preflight event.
    /// </summary>           
    [System.CLSCompliant(true)]
    public class SamplePreflightEventArgs : BatchEntryPreflightEventArgs
    {
        /// <summary>
        /// Initializes an object based on the given arguments.
        /// </summary>
        /// <param name="batchEntryPreflight">The batch entry preflight associated with the event.</param>
        /// <param name="batchPreflight">The batch preflight associated with the event.</param>
        public SamplePreflightEventArgs(IBatchEntryPreflight batchEntryPreflight, IBatchPreflight batchPreflight)
            : base(batchEntryPreflight, batchPreflight)
        {}

        /// <summary>
        /// Gets the sample preflight for the event.
        /// </summary>
        public ISamplePreflight SamplePreflight
        {
            // Returns null when the entry does not implement ISamplePreflight, and also when it is
            // null.
            get { return BatchEntryPreflight as ISamplePreflight; }
        }
    }
}
