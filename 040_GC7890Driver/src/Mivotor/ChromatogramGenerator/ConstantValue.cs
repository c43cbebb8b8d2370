/*
 * Flat segment: returns the fixed offset at any time within the duration, and zero with bValid
 * cleared once the time passes it.
 */
using System;

namespace Mivotor.ChromatogramGenerator
{
    class ConstantValue : ChromatogramElement
    {
        private double m_Offset;
       
        public ConstantValue(TimeSpan Duration, double Offset) :
            base(Duration)
        {
            m_Offset = Offset;
        }        

        public override double GetValue(TimeSpan CurrentTime, ref bool bValid)
        {
            if (!Validate(CurrentTime, ref bValid))
                return 0.0d;

            return m_Offset;
        }
    }
}
