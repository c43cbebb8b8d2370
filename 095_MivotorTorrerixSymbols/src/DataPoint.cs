using System;

namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This class represents a point on a chromatogram.
    /// </summary>
    [CLSCompliant(true)]
    public class DataPoint
    {
        /// <summary>
        /// Both values are raw integers with no unit fixed by this type; the caller decides the
        /// scale.
        /// </summary>
        private readonly int m_Retention;
        private readonly int m_Data;

        /// <summary>
        /// Constructs an object.
        /// </summary>
        /// <param name="retention">The x value of the chromatogram.</param>
        /// <param name="data">The y value of the chromatogram.</param>
        public DataPoint(int retention, int data)
        {
            // Immutable once constructed, so arrays passed to UpdateData can be shared safely.
            m_Retention = retention;
            m_Data = data;
        }

        /// <summary>
        /// Gets the x value of the chromatogram.
        /// </summary>
        public int Retention
        {
            get { return m_Retention; }
        }

        /// <summary>
        /// Gets the y value of the chromatogram.
        /// </summary>
        public int Data
        {
            get { return m_Data; }
        }
    }
}
