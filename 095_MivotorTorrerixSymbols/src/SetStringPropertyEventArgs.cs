using System;

namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This class passes data for an event that targets the modification of a string property.
    /// </summary>
    [CLSCompliant(true)]
    public class SetStringPropertyEventArgs : SetPropertyEventArgs
    {
        /// <summary>
        /// Null and empty are distinct values here and are passed through unchanged.
        /// </summary>
        private readonly string m_Value;

        /// <summary>
        /// Initializes an object based on the given arguments.
        /// </summary>
        /// <param name="property">The property. </param>
        /// <param name="newValue">The new value.</param>
        /// <param name="runContext">The run context.</param>
        /// <param name="retention">The retention.</param>
        public SetStringPropertyEventArgs(IProperty property, string newValue,
                                          IRunContext runContext, RetentionTime retention)
            : base(property, runContext, retention)
        {
            // Stored as given, without trimming or validation.
            m_Value = newValue;
        }

        /// <summary>
        /// Gets the new value.
        /// </summary>
        public string NewValue
        {
            get { return m_Value; }
        }
    }
}
