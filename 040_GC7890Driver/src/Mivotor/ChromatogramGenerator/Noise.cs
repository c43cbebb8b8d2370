/*
 * Uniform noise source: GetNoise draws from a Random seeded with the clock ticks and returns a
 * value from -Range up to but not including Range, e.g. Range 0.5 spans -0.5 to 0.5; the default
 * Range of zero gives zero.
 */
using System;

namespace Mivotor.ChromatogramGenerator
{
    class Noise
    {
        private double m_Range = 0;
        private System.Random m_Random = new System.Random((int)System.DateTime.Now.Ticks);

        public double Range
        {
            get { return m_Range; }
            set { m_Range = value; }
        }

        public Noise()
        {
            Range = 0;
        }

        public Noise(double range)
        {
            Range = range;
        }
        
        public double GetNoise()
        {
            return (m_Random.NextDouble() - 0.5) * Range * 2;
        }
    }
}
