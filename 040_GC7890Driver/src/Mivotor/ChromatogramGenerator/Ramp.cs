/*
 * Linear ramp from From at the start to To at the end of the duration, e.g. 10 to 20 over 10
 * minutes gives 15 at 5 minutes; past the duration it returns zero and clears bValid.
 */
using System;

namespace Mivotor.ChromatogramGenerator
{
    class Ramp : ChromatogramElement
    {
        private double m_From = 10.0d;
        private double m_To = 20.0d;

        public Ramp(TimeSpan Duration, double From, double To) :
            base(Duration)
        {
            m_From = From;
            m_To = To;
        }

        public override double GetValue(TimeSpan CurrentTime, ref bool bValid)
        {
            if (!Validate(CurrentTime, ref bValid))
                return 0.0d;

            double y = m_From + GetRelativeTime(CurrentTime) * (m_To - m_From);

            return y;
        }
    }
}
