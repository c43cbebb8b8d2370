using System;

namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This class passes data for a batch preflight event.
    /// </summary>           
    [CLSCompliant(true)]
    public class BatchPreflightEventArgs : EventArgs
    {
        private readonly IBatchPreflight m_BatchPreflight;

        /// <summary>
        /// Initializes an object based on the given argument.
        /// </summary>
        /// <param name="batchPreflight">The batch preflight associated with the event.</param>
        public BatchPreflightEventArgs(IBatchPreflight batchPreflight)
        {
            // Stored as given and may be null.
            m_BatchPreflight = batchPreflight;
        }

        /// <summary>
        /// Gets the batch preflight for the event.
        /// </summary>
        public IBatchPreflight BatchPreflight
        {
            get { return m_BatchPreflight; }
        }
    }
}
