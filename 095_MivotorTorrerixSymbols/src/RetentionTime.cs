using System;

namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This class represents a retention time that uses hundredths of a second as unit.
    /// </summary>
    [CLSCompliant(true)]
    public class RetentionTime
    {
        // Member fields.
        private readonly int m_Retention;

        /// <summary>
        /// Constructs an object using an infinite past retention time.
        /// </summary>
        public RetentionTime()
        {
            // Int32.MinValue marks the initial time and sorts before every valid retention,
            // including Minimum (0).
            m_Retention = InvalidValue;
        }

        /// <summary>
        /// Constructs a retention time.
        /// </summary>
        /// <param name="hundredthSeconds">The retention time in hundredths of a second.</param>
        public RetentionTime(int hundredthSeconds)
        {
            m_Retention = hundredthSeconds;
        }

        /// <summary>
        /// Constructs a retention time.
        /// </summary>
        /// <param name="minutes">The retention time in minutes.</param>
        public RetentionTime(double minutes)
        {
            // Rounds half up for non-negative minutes. For example, 1.2345 min × 6000 = 7407.0 +
            // 0.5 → 7407. Negative inputs round toward zero after the offset instead.
            m_Retention = (int)(minutes * FactorMinutesToHundredthOfSeconds + 0.5);
        }

        /// <summary>
        /// Gets the retention time in hundredths of a second.
        /// </summary>
        public int HundredthSeconds
        {
            get { return m_Retention; }
        }

        /// <summary>
        /// Gets the retention time in minutes.
        /// </summary>
        public double Minutes
        {
            // The division is in double because the factor is double. For example, 7407 / 6000 =
            // 1.2345 min. On an initial value this gives a large negative number rather than a
            // marker.
            get { return m_Retention / FactorMinutesToHundredthOfSeconds; }
        }

        /// <summary>
        /// Gets whether the retention time is at the beginning of time.
        /// </summary>
        public bool Initial
        {
            get { return m_Retention == InvalidValue; }
        }

        /// <summary>
        /// Gets the factor for calculating hundredths of seconds from minutes.
        /// </summary>
        public static double FactorMinutesToHundredthOfSeconds
        {
            // 60 s per minute × 100 hundredths per second = 6000.
            get { return 60.0 * 100.0; }
        }

        /// <summary>
        /// Gets an invalid retention time value.
        /// </summary>
        public static int InvalidValue
        {
            get { return Int32.MinValue; }
        }

        /// <summary>
        /// Gets the minimum retention time value.
        /// </summary>
        public static int Minimum
        {
            get { return 0; }
        }

        /// <summary>
        /// Gets the maximum retention time value.
        /// </summary>
        public static int Maximum
        {
            // 1e7 min × 6000 = 6e10, which exceeds Int32.MaxValue, so the value is limited to
            // Int32.MaxValue before the cast.
            get { return (int)Math.Min(1e7 * FactorMinutesToHundredthOfSeconds + 0.5, Int32.MaxValue); }
        }

        /// <summary>
        /// Compares two retention times.
        /// </summary>
        /// <param name="first">The first retention time operand.</param>
        /// <param name="second">The second retention time operand.</param>
        /// <returns>Whether the first operand is smaller than the second.</returns>
        public static bool operator <(RetentionTime first, RetentionTime second)
        {
            // The ordering operators dereference both operands, so a null RetentionTime throws;
            // only == and != accept null.
            return first.HundredthSeconds < second.HundredthSeconds;
        }

        /// <summary>
        /// Compares two retention times.
        /// </summary>
        /// <param name="first">The first retention time operand.</param>
        /// <param name="second">The second retention time operand.</param>
        /// <returns>Whether the first operand is smaller than or equal to the second.</returns>
        public static bool operator <=(RetentionTime first, RetentionTime second)
        {
            return first.HundredthSeconds <= second.HundredthSeconds;
        }

        /// <summary>
        /// Compares two retention times.
        /// </summary>
        /// <param name="first">The first retention time operand.</param>
        /// <param name="second">The second retention time operand.</param>
        /// <returns>Whether the first operand is greater than the second.</returns>
        public static bool operator >(RetentionTime first, RetentionTime second)
        {
            return first.HundredthSeconds > second.HundredthSeconds;
        }

        /// <summary>
        /// Compares two retention times.
        /// </summary>
        /// <param name="first">The first retention time operand.</param>
        /// <param name="second">The second retention time operand.</param>
        /// <returns>Whether the first operand is greater than or equal to the second.</returns>
        public static bool operator >=(RetentionTime first, RetentionTime second)
        {
            return first.HundredthSeconds >= second.HundredthSeconds;
        }

        /// <summary>
        /// Compares two retention times.
        /// </summary>
        /// <param name="first">The first retention time operand.</param>
        /// <param name="second">The second retention time operand.</param>
        /// <returns>Whether the first and second operand are equal.</returns>
        public static bool operator ==(RetentionTime first, RetentionTime second)
        {
            // Goes through the static Equals overload, so null == null is true and null == value
            // is false without throwing.
            return Equals(first, second);
        }

        /// <summary>
        /// Compares two retention times.
        /// </summary>
        /// <param name="first">The first retention time operand.</param>
        /// <param name="second">The second retention time operand.</param>
        /// <returns>Whether the first and second operand are different.</returns>
        public static bool operator !=(RetentionTime first, RetentionTime second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Compares two retention times.
        /// </summary>
        /// <param name="first">The first retention time operand.</param>
        /// <param name="second">The second retention time operand.</param>
        /// <returns>Whether the first and second operand are equal.</returns>        
        public static bool Equals(RetentionTime first, RetentionTime second)
        {
            // The object casts avoid recursing into the overloaded == operator.
            if ((object) first == null && (object) second == null)
                return true;

            return (object) first != null && (object) second != null &&
                   first.HundredthSeconds == second.HundredthSeconds;
        }

        /// <summary>
        /// Compares another object to this retention time.
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public override bool Equals(object o)
        {
            // The 'as' cast yields null for null or for a different type, and that null check uses
            // the overloaded ==, which handles nulls.
            if ((o as RetentionTime) == null)
                return false;

            return Equals(o as RetentionTime, this);
        }

        /// <summary>
        /// Gets a hash code.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // The hash is the hundredths value itself, so equal times give equal hashes, matching
            // Equals.
            return HundredthSeconds;
        }
    }
}
