using System;

namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This class passes data for a sequence preflight event.
    /// </summary>           
    [CLSCompliant(true)]
    public class SequencePreflightEventArgs : EventArgs
    {
        private readonly ISequencePreflight m_SequencePreflight;

        /// <summary>
        /// Initializes an object based on the given argument.
        /// </summary>
        /// <param name="sequencePreflight">The sequence preflight associated with the event.</param>
        public SequencePreflightEventArgs(ISequencePreflight sequencePreflight)
        {
            // Stored as given and may be null.
            m_SequencePreflight = sequencePreflight;
        }

        /// <summary>
        /// Gets the sequence preflight for the event.
        /// </summary>
        public ISequencePreflight SequencePreflight
        {
            get { return m_SequencePreflight; }
        }
    }
}
