using System;

namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This class represents a point on a chromatogram.
    /// </summary>
    [CLSCompliant(true)]
    public class DataPointEx
    {
        /// <summary>
        /// A double-precision counterpart of DataPoint; the values are stored as given, without
        /// rounding or unit conversion.
        /// </summary>
        private readonly double m_Retention;
        private readonly double m_Data;

        /// <summary>
        /// Constructs an object.
        /// </summary>
        /// <param name="retention">The x value of the chromatogram.</param>
        /// <param name="data">The y value of the chromatogram.</param>
        public DataPointEx(double retention, double data)
        {
            // Immutable after construction.
            m_Retention = retention;
            m_Data = data;
        }

        /// <summary>
        /// Gets the x value of the chromatogram.
        /// </summary>
        public double Retention
        {
            get { return m_Retention; }
        }

        /// <summary>
        /// Gets the y value of the chromatogram.
        /// </summary>
        public double Data
        {
            get { return m_Data; }
        }
    }
}
