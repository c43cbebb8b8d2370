/*
 * Holds a raw data point inside a value type and exposes its X and Y coordinates through the SDK
 * interface.
 */
using Mivotor.Torrerix.RawData;
using Brimerel.Torrerix.Sdk.Interfaces.RawData;

namespace Brimerel.Torrerix.Sdk.RawData
{
    internal struct DataPoint : IDataPoint
    {
        private Mivotor.Torrerix.RawData.DataPoint m_DataPointAdapter;

        public DataPoint(Mivotor.Torrerix.RawData.DataPoint adaptee)
        {
            m_DataPointAdapter = adaptee;
        }

        /// <summary>
        /// Builds the inner point from the given coordinates, so SDK code can create points without
        /// a raw one.
        /// </summary>
        public DataPoint(double x, double y)
        {
            m_DataPointAdapter = new Mivotor.Torrerix.RawData.DataPoint(x, y);
        }

        public double X => m_DataPointAdapter.X;
        public double Y => m_DataPointAdapter.Y;
    }
}
