using System;

namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This class represents a point on a chromatogram.
    /// </summary>
    [CLSCompliant(true)]
    public class DataPointInt64
    {
        /// <summary>
        /// A 64-bit counterpart of DataPoint for values that exceed the range of int; the values
        /// are stored as given.
        /// </summary>
        private readonly long m_Retention;
        private readonly long m_Data;

        /// <summary>
        /// Constructs an object.
        /// </summary>
        /// <param name="retention">The x value of the chromatogram.</param>
        /// <param name="data">The y value of the chromatogram.</param>
        public DataPointInt64(long retention, long data)
        {
            // Immutable after construction.
            m_Retention = retention;
            m_Data = data;
        }

        /// <summary>
        /// Gets the x value of the chromatogram.
        /// </summary>
        public long Retention
        {
            get { return m_Retention; }
        }

        /// <summary>
        /// Gets the y value of the chromatogram.
        /// </summary>
        public long Data
        {
            get { return m_Data; }
        }
    }
}
