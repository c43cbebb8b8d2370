/*
 * Adds up weighted spectra point by point and returns their mean at each point, dividing by the
 * number of scans added.
 */
using System;

namespace Mivotor.DAD3000
{
    class SpectrumScan
    {
        private double[] m_acc;
        private int m_count;
        public SpectrumScan()
        {
            Clear();
        }
        public void Clear()
        {
            m_acc = null;
            m_count = 0;
        }
        /// <summary>
        /// The first call fixes the accumulator length to pointsUsed; later calls must pass no more
        /// points than that, and measmNMPoints must hold at least pointsUsed values.
        /// </summary>
        public void Add(double[] measmNMPoints, int pointsUsed, double factor)
        {
            if (m_acc == null)
            {
                m_acc = new double[pointsUsed];
                for (int i = 0; i < pointsUsed; i++)
                    m_acc[i] = 0;
            }

            for (int i = 0; i < pointsUsed; i++)
                m_acc[i] = m_acc[i] + measmNMPoints[i] * factor;
            m_count++;
        }
        public int Count
        {
            get
            {
                return m_count;
            }
        }
        public int Points
        {
            get
            {
                return m_acc == null ? 0 : m_acc.Length;
            }
        }
        /// <summary>
        /// Example: adding [2, 4] with factor 1 and [4, 8] with factor 0.5 gives sums [4, 8] over 2
        /// scans, so the results are 2 and 4; with no scans, 0 is returned for any index.
        /// </summary>
        public double ResultAt(int index)
        {
            if (m_count == 0)
                return 0;
            if (index < 0 || index >= Points)
                throw new ArgumentOutOfRangeException("index");

            return m_acc[index] / m_count;
        }
        public double this[int index]
        {
            get
            {
                return ResultAt(index);
            }
        }
    }
}
