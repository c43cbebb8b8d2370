using System;

namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This class passes data for a fraction collection event.
    /// </summary>           
    [CLSCompliant(true)]
    public class FractionCollectionEventArgs : EventArgs
    {
        /// <summary>
        /// Through the single-argument constructor, IsFracEnd and FlushOn stay false.
        /// </summary>
        private readonly int m_TubeNumber;        
        private readonly bool m_isFracEnd;
        private readonly bool m_flushOn;

        /// <summary>
        /// Initializes an object based on the given argument.
        /// </summary>
        /// <param name="tubeNumber">The number of the fraction collection to trigger.</param>
        public FractionCollectionEventArgs(int tubeNumber)
        {
            m_TubeNumber = tubeNumber;
        }

        /// <summary>
        /// Initializes an object based on the given argument.
        /// </summary>
        /// <param name="tubeNumber">The number of the fraction collection.</param>
        /// <param name="isFracEnd">Indicates if the fraction end has been reached.</param>
        /// <param name="flushOn">Indicates if the flush is on.</param>
        public FractionCollectionEventArgs(int tubeNumber, bool isFracEnd, bool flushOn):
            this(tubeNumber)
        {            
            // The tube number is assigned first by the chained constructor.
            m_isFracEnd = isFracEnd;
            m_flushOn = flushOn;
        }

        /// <summary>
        /// Gets the number of the fraction collection.
        /// </summary>
        public int TubeNumber
        {
            get { return m_TubeNumber; }
        }

        /// <summary>
        /// Gets whether the fraction end has been reached.
        /// </summary>
        public bool IsFracEnd
        {
            get { return m_isFracEnd; }
        }

        /// <summary>
        /// Gets whether the flush is on.
        /// </summary>
        public bool FlushOn
        {
            get { return m_flushOn; }
        }
    }
}
