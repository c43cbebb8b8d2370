/*
 * Polynomial baseline evaluated at the elapsed time in milliseconds, with Coeffs ordered from the
 * constant term upward. Times past the duration, and null or empty coefficient arrays, both return
 * zero with bValid cleared.
 */
using System;

namespace Mivotor.ChromatogramGenerator
{
    class Polynomial : ChromatogramElement
    {
        private System.Array m_Coeffs;

        public Polynomial(TimeSpan Duration, System.Array Coeffs) :
            this(Duration, Coeffs, false)
        {
        }

        public Polynomial(TimeSpan Duration, System.Array Coeffs, bool bIsWaterDip) :
            base(Duration, bIsWaterDip)
        {
            m_Coeffs = Coeffs;
        }

        public override double GetValue(TimeSpan CurrentTime, ref bool bValid)
        {
            if (!Validate(CurrentTime, ref bValid))
                return 0.0d;

            if (m_Coeffs == null || m_Coeffs.GetLength(0) == 0)
            {
                bValid = false;
                return 0.0d;
            }

            // Each element is unboxed as double, so coefficients must be stored as doubles.
            double y = (double)m_Coeffs.GetValue(0);

            double x = CurrentTime.TotalMilliseconds;
            double p = 1;

                // p holds x raised to i, so coefficients {1, 0.5, 2} at x = 10 give 1 + 5 + 200 =
                // 206.
                for (int i = 1; i < m_Coeffs.GetLength(0); i++)
                {
                    p = p * x;
                    y += (double)m_Coeffs.GetValue(i) * p;
                }

            return y;
        }
    }
}
