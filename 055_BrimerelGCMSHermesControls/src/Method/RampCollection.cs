/*
 * Keeps an ordered list of temperature ramps and works out the total run time from them: the first
 * ramp adds only its hold time, and each later ramp adds the time to reach its final value from
 * the previous one at its own rate, plus its hold time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Brimerel.GCMS.Hermes.Controls.Method
{
    /// <summary>
    /// Represendts a collection of <see cref="Ramp"/> objects.
    /// </summary>
    internal class RampCollection : Collection<Ramp>
    {
        /// <summary>
        /// Gets the total time in <see cref="TimeSpan"/>.
        /// </summary>
        public TimeSpan TotalTime
        {
            get
            {
                var result = TimeSpan.Zero;
                for (int i = 0; i < Count; i++)
                {
                    Ramp ramp = this[i];
                    // Example: previous final 100, this final 250, rate 10 gives 15 minutes; Abs
                    // counts cooling as positive time, and a zero rate adds only hold time.
                    if (i > 0 && ramp.Rate != 0)
                        result += TimeSpan.FromMinutes(Math.Abs((ramp.FinalValue - this[i - 1].FinalValue) / ramp.Rate));
                    result += ramp.HoldTime;
                }
                return result;
            }
        }

        public void AddRange(IEnumerable<Ramp> ramps)
        {
            // Null input adds nothing instead of throwing.
            if (ramps == null)
                return;
            foreach (Ramp ramp in ramps)
                Add(ramp);
        }

        public Ramp[] ToRampArray()
        {
            // The array holds the same Ramp instances, not clones.
            var result = new Ramp[Count];
            for (int i = 0; i < Count; i++)
                result[i] = this[i];
            return result;
        }
    }
}
