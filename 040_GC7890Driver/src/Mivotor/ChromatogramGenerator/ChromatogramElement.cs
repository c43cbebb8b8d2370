/*
 * Base for time-bounded signal segments. Each segment has a duration (ten minutes unless set) and
 * a water-dip flag, and GetValue gives the signal at a time measured from the segment's start.
 * Subclasses call Validate first and return zero once the time passes the duration. The base
 * GetValue always reports valid and returns zero.
 */
using System;

namespace Mivotor.ChromatogramGenerator
{
    class ChromatogramElement
    {
        private TimeSpan m_Duration = new TimeSpan(0, 0, 10, 0);
        private bool m_bIsWaterDip = false;

        public TimeSpan Duration
        {
            get { return m_Duration; }
            set { m_Duration = value; }
        }

        public bool IsWaterDip
        {
            get { return m_bIsWaterDip; }
            set { m_bIsWaterDip = value; }
        }

        public ChromatogramElement(TimeSpan Duration)
        {
            this.m_Duration = Duration;
            this.IsWaterDip = false;
        }

        public ChromatogramElement(TimeSpan Duration, bool bIsWaterDip)
        {
            this.m_Duration = Duration;
            this.IsWaterDip = bIsWaterDip;
        }

        /// <summary>
        /// Fraction of the duration elapsed, e.g. 5 of 10 minutes gives 0.5.
        /// </summary>
        public virtual double GetRelativeTime(TimeSpan CurrentTime)
        {
            return (double)CurrentTime.TotalMilliseconds / (double)Duration.TotalMilliseconds;
        }

        public virtual bool Validate(TimeSpan CurrentTime, ref bool bValid)
        {
            // A time equal to the duration still counts as valid; only later times fail.
            if (CurrentTime > Duration)
                bValid = false;
            else
                bValid = true;
            return bValid;
        }

        public virtual double GetValue(TimeSpan CurrentTime, ref bool bValid)
        {
            bValid = true;
            return 0.0d;
        }
    }
}
