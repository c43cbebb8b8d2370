using System;

namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This class passes data for an event that targets a detector that
    /// has finished acquisition.
    /// </summary>              
    [CLSCompliant(true)]
    public class DataFinishedEventArgs : EventArgs
    {
        private readonly RetentionTime m_FinishTime;

        /// <summary>
        /// Initializes an object based on the given argument.
        /// </summary>
        /// <param name="finishTime">The acquisition finish time.</param>
        public DataFinishedEventArgs(RetentionTime finishTime)
        {
            // Stored as given and may be null.
            m_FinishTime = finishTime;
        }

        /// <summary>
        /// Gets the acquisition finish time.
        /// </summary>
        public RetentionTime DataFinishedTime
        {
            get { return m_FinishTime; }
        }
    }
}
