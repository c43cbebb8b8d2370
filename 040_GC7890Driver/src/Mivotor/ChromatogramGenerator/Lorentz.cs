/*
 * Lorentzian peak centred at half the duration, with Gamma as the full width at half height in
 * milliseconds; offset, inversion and rider summing come from Peak.
 */
using System;

namespace Mivotor.ChromatogramGenerator
{
    class Lorentz : Peak
    {
        private double m_Gamma;
        private double m_x0;

        public Lorentz(TimeSpan Duration, double Offset, double Height, double Gamma, bool bInverted, bool bIsWaterDip) :
            base(Duration, Offset, Height, bInverted, bIsWaterDip)
        {
            m_Gamma = Gamma;
            m_x0 = (double)Duration.TotalMilliseconds / 2.0d;
        }

        public override double GetValue(TimeSpan CurrentTime, ref bool bValid)
        {
            if (!Validate(CurrentTime, ref bValid))
                return 0.0d;

            // Distance from the centre in half-widths: at x0 ± Gamma/2, tmp is ±1 and the peak
            // term drops to half the height.
            double tmp = ((double)CurrentTime.TotalMilliseconds - m_x0) / (m_Gamma / 2.0d);
            double y = (1.0d / (1.0d + tmp * tmp)) * m_InvertionFactor * m_Height + m_Offset + RiderSum(CurrentTime);

            return y;
        }
    }
}
