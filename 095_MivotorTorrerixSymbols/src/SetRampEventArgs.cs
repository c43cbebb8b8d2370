using System;

namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This class passes data for an event that sets a ramp. The event is triggered
    /// as soon as a device provides a new ramp by means of the device's ramp support
    /// object.
    /// </summary>   
    [CLSCompliant(true)]
    public class SetRampEventArgs : SetPropertyEventArgs
    {
        /// <summary>
        /// Duration is a RetentionTime used as a length, in hundredths of a second, measured from
        /// the inherited start retention.
        /// </summary>
        private readonly RetentionTime m_Duration;

        /// <summary>
        /// Initializes an object based on the given arguments.
        /// </summary>
        /// <param name="property">The property. </param>
        /// <param name="runContext">The run context.</param>
        /// <param name="retention">The retention.</param>
        /// <param name="duration">The duration.</param>
        public SetRampEventArgs(IProperty property, IRunContext runContext,
                                RetentionTime retention, RetentionTime duration)
            : base(property, runContext, retention)
        {
            // Stored as given; no check that it is non-negative.
            m_Duration = duration;
        }

        /// <summary>
        /// Gets the duration.
        /// </summary>
        public RetentionTime Duration
        {
            get { return m_Duration; }
        }
    }
}
