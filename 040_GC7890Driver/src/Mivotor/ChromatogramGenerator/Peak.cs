/*
 * Raised-cosine peak over its duration, optionally inverted, plus any riders: smaller Peak or
 * Lorentz elements held in a list, each centred at a RiderPosition relative to the host's start.
 * GetValue validates the time, computes the base shape and adds RiderSum. RiderSum shifts the time
 * into each overlapping rider's own frame and sums their values. CreateRider and
 * CreateLorentzRider only accept riders that fit wholly inside the host's duration.
 */
using System;
using System.Collections.Generic;

namespace Mivotor.ChromatogramGenerator
{
    class Peak : ChromatogramElement
    {
        private TimeSpan m_RiderPosition;        
        protected double m_Height = 10.0d;
        protected double m_Offset = 0;
        protected double m_InvertionFactor = 1;
        /// <summary>
        /// Riders are built with a zero offset, so only their shapes add to the host's value.
        /// </summary>
        protected System.Collections.Generic.List<Peak> m_RiderList = new System.Collections.Generic.List<Peak>();

        public TimeSpan RiderPosition
        {
            get { return m_RiderPosition; }
            set { m_RiderPosition = value; }
        }

        public Peak(TimeSpan Duration, double Offset, double Height) :
            base(Duration)
        {
            m_Offset = Offset;
            m_Height = Height;
        }

        public Peak(TimeSpan Duration, double Offset, double Height, bool bInverted, bool bIsWaterDip) :
            base(Duration, bIsWaterDip)
        {
            m_Offset = Offset;
            m_Height = Height;
            m_InvertionFactor = bInverted ? -1.0d : 1.0d;
        }

        protected double RiderSum(TimeSpan CurrentTime)
        {
            double rSum = 0;

            foreach (Peak p in m_RiderList)
            {
                // A rider contributes only while CurrentTime is within half its duration of
                // RiderPosition, e.g. position 60 s with duration 20 s covers 50 s to 70 s.
                if (CurrentTime.TotalMilliseconds >= (p.RiderPosition.TotalMilliseconds - (p.Duration.TotalMilliseconds / 2.0)) &&
                    CurrentTime.TotalMilliseconds <= (p.RiderPosition.TotalMilliseconds + (p.Duration.TotalMilliseconds / 2.0)))
                {
                    double sRiderStart = (p.RiderPosition.TotalMilliseconds - (p.Duration.TotalMilliseconds / 2.0));
                    // The rider's start is cut to whole milliseconds before the time is shifted
                    // into the rider's frame.
                    TimeSpan tsRiderStart = new TimeSpan(0, 0, 0, 0, (int)sRiderStart);
                    // The rider's validity result is not used; the window check above already
                    // keeps the shifted time within the rider's duration.
                    bool bTmpValid = false;
                    double tmpRieder = p.GetValue(CurrentTime - tsRiderStart, ref bTmpValid);
                    rSum += tmpRieder;
                }
            }

            return rSum;
        }

        public override double GetValue(TimeSpan CurrentTime, ref bool bValid)
        {
            if (!Validate(CurrentTime, ref bValid))
                return 0.0d;

            double y = 0.0d;         

            // Raised cosine: zero at the start and end, full height at mid-duration, e.g. relative
            // time 0.5 gives (1 - cos π)/2 = 1 times the height.
            y = (1.0d - System.Math.Cos(GetRelativeTime(CurrentTime) * 2.0d * System.Math.PI)) / 2.0d * m_InvertionFactor * m_Height + m_Offset + RiderSum(CurrentTime);

            return y;
        }

        public bool CreateRider(TimeSpan Duration, TimeSpan Position, double Height, bool bInverted)
        {
            // Rejects a rider that would start before zero or end after this peak's duration.
            if (Position.TotalMilliseconds < Duration.TotalMilliseconds / 2.0 || 
                Position.TotalMilliseconds + Duration.TotalMilliseconds / 2.0 > this.Duration.TotalMilliseconds)
                return false;

            Peak p = new Peak(Duration, 0, Height, bInverted, false);
            p.RiderPosition = Position;

            m_RiderList.Add(p);

            return true;
        }

        public bool CreateLorentzRider(TimeSpan Duration, TimeSpan Position, double Height, double Gamma, bool bInverted)
        {
            if (Position.TotalMilliseconds < Duration.TotalMilliseconds / 2.0 ||
                Position.TotalMilliseconds + Duration.TotalMilliseconds / 2.0 > this.Duration.TotalMilliseconds)
                return false;

            Lorentz p = new Lorentz(Duration, 0, Height, Gamma, bInverted, false);
            p.RiderPosition = Position;

            m_RiderList.Add(p);

            return true;
        }
    }
}
