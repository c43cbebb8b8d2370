using System;

namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This class passes data for an event that targets the modification of a double property.
    /// </summary>
    [CLSCompliant(true)]
    public class SetDoublePropertyEventArgs : SetPropertyEventArgs
    {
        /// <summary>
        /// Null means the event carries no new value; callers must check HasValue.
        /// </summary>
        private readonly Nullable<double> m_Value;

        /// <summary>
        /// Initializes an object based on the given arguments.
        /// </summary>
        /// <param name="property">The property. </param>
        /// <param name="newValue">The new value.</param>
        /// <param name="runContext">The run context.</param>
        /// <param name="retention">The retention.</param>
        public SetDoublePropertyEventArgs(IProperty property, Nullable<double> newValue,
                                          IRunContext runContext, RetentionTime retention)
            : base(property, runContext, retention)
        {
            // Stored as given; no range or digit rounding is applied here.
            m_Value = newValue;
        }

        /// <summary>
        /// Gets the new value.
        /// </summary>
        public Nullable<double> NewValue
        {
            get { return m_Value; }
        }
    }
}
