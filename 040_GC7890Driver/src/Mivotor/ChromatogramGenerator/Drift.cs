/*
 * Linear drift that scales Value by elapsed time over Time, e.g. Value 2 with a 10-minute Time
 * gives 1 at 5 minutes; it keeps growing past Time, and is zero when either is zero.
 */
using System;

namespace Mivotor.ChromatogramGenerator
{
    class Drift
    {
        private double m_Value;
        private TimeSpan m_Time;

        public Drift(double Value, TimeSpan Time)
        {
            m_Value = Value;
            m_Time = Time;
        }

        public double GetValue(TimeSpan CurrentTime)
        {
            if (m_Value == 0)
                return 0;

            if (m_Time.TotalMilliseconds == 0)
                return 0;

            return (CurrentTime.TotalMilliseconds / m_Time.TotalMilliseconds) * m_Value;
        }
    }
}
