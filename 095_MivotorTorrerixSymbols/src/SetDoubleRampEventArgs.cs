using System;

namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This class passes data for an event that sets a double ramp.
    /// </summary>             
    [CLSCompliant(true)]
    public class SetDoubleRampEventArgs : SetRampEventArgs
    {
        /// <summary>
        /// Either end of the ramp may be null. Null means that end carries no value in this event.
        /// </summary>
        private readonly Nullable<double> m_StartValue;
        private readonly Nullable<double> m_EndValue;

        /// <summary>
        /// Initializes an object based on the given arguments.
        /// </summary>
        /// <param name="property">The property. </param>
        /// <param name="startValue">The start value.</param>
        /// <param name="endValue">The end value.</param>
        /// <param name="runContext">The run context.</param>
        /// <param name="retention">The retention.</param>
        /// <param name="duration">The duration.</param>
        public SetDoubleRampEventArgs(IProperty property, Nullable<double> startValue,
                                      Nullable<double> endValue, IRunContext runContext,
                                      RetentionTime retention, RetentionTime duration)
            : base(property, runContext, retention, duration)
        {
            // Start and end are stored independently; no ordering between them is enforced, so
            // descending ramps are allowed.
            m_StartValue = startValue;
            m_EndValue = endValue;
        }

        /// <summary>
        /// Gets the start value.
        /// </summary>
        public Nullable<double> StartValue
        {
            get { return m_StartValue; }
        }

        /// <summary>
        /// Gets the end value.
        /// </summary>
        public Nullable<double> EndValue
        {
            get { return m_EndValue; }
        }
    }
}
