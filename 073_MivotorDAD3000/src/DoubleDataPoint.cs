/*
 * Immutable pair of an integer retention value and a double data reading, both set only by the
 * constructor.
 */
namespace Mivotor.DAD3000
{
    class DoubleDataPoint
    {
        private int m_retention;
        private double m_data;

        public DoubleDataPoint(int retention, double data)
        {
            m_retention = retention;
            m_data = data;
        }

        public int Retention
        {
            get { return m_retention; }
        }
        public double Data
        {
            get { return m_data; }
        }
    }
}
