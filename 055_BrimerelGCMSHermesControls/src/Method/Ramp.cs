using System;

namespace Brimerel.GCMS.Hermes.Controls.Method
{
    /// <summary>
    /// Represents a ramp
    /// </summary>
    internal class Ramp : ICloneable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Ramp"/> class.
        /// </summary>
        /// <param name="rate">The rate the ramp heats in degree/minute.</param>
        /// <param name="finalValue">The final value of the ramp in degree celsius.</param>
        /// <param name="holdTime">The hold time of the ramp in minutes.</param>
        public Ramp(double rate, double finalValue, TimeSpan holdTime)
        {
            // Values are stored as given with no range check, so a zero or negative rate reaches
            // the time calculations unchanged.
            Rate = rate;
            FinalValue = finalValue;
            HoldTime = holdTime;
        }

        /// <summary>
        /// Gets or sets the rate the ramp heats in degree/minute.
        /// </summary>
        /// <value>The rate.</value>
        public double Rate { get; set; }

        /// <summary>
        /// Gets or sets the final value of the ramp in degree celsius.
        /// </summary>
        /// <value>The final value.</value>
        public double FinalValue { get; set; }

        /// <summary>
        /// Gets or sets the hold time of the ramp in minutes.
        /// </summary>
        /// <value>The hold time.</value>
        public TimeSpan HoldTime { get; set; }

        /// <summary>
        /// Exposes the hold time as plain minutes; reading and writing go through TimeSpan, so 1.5
        /// here is a hold of 90 seconds.
        /// </summary>
        public double HoldTimeMinutes
        {
            get { return HoldTime.TotalMinutes; }
            set { HoldTime = TimeSpan.FromMinutes(value); }
        }

        #region ICloneable Members

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public object Clone()
        {
            // A shallow copy is enough because every field is a double or a TimeSpan, both value
            // types, so the clone shares no mutable state with this ramp.
            return MemberwiseClone();
        }

        #endregion
    }
}
