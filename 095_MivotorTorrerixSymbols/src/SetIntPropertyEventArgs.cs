using System;

namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This class passes data for an event that targets the modification of an integer property.
    /// </summary>
    [CLSCompliant(true)]
    public class SetIntPropertyEventArgs : SetPropertyEventArgs
    {
        /// <summary>
        /// Null means the event carries no new value; callers must check HasValue before reading
        /// it.
        /// </summary>
        private readonly Nullable<int> m_Value;

        /// <summary>
        /// Initializes an object based on the given arguments.
        /// </summary>
        /// <param name="property">The property. </param>
        /// <param name="newValue">The new value.</param>
        /// <param name="runContext">The run context.</param>
        /// <param name="retention">The retention.</param>
        public SetIntPropertyEventArgs(IProperty property, Nullable<int> newValue,
                                       IRunContext runContext, RetentionTime retention)
            : base(property, runContext, retention)
        {
            // Stored as given; no range check against the property type is made here.
            m_Value = newValue;
        }

        /// <summary>
        /// Gets the new value.
        /// </summary>
        public Nullable<int> NewValue
        {
            get { return m_Value; }
        }
    }
}
