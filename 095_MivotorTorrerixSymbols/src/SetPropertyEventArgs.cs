using System;

namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This class passes data for an event that targets the modification of a property.
    /// </summary>
    [CLSCompliant(true)]
    public class SetPropertyEventArgs : EventArgs
    {
        private readonly IRunContext m_RunContext;
        private readonly IProperty m_Property;
        /// <summary>
        /// Retention is the time the property change applies to; it may be an Initial
        /// (Int32.MinValue) instance.
        /// </summary>
        private readonly RetentionTime m_Retention;

        /// <summary>
        /// Initializes an object based on the given arguments.
        /// </summary>
        /// <param name="property">The property. </param>
        /// <param name="runContext">The run context.</param>
        /// <param name="retention">The retention.</param>
        public SetPropertyEventArgs(IProperty property, IRunContext runContext,
                                    RetentionTime retention)
        {
            // All three references are stored as given, without null checks.
            m_Property = property;
            m_RunContext = runContext;
            m_Retention = retention;
        }

        /// <summary>
        /// Gets the property.
        /// </summary>
        public IProperty Property
        {
            get { return m_Property; }
        }

        /// <summary>
        /// Gets the timebased run
        /// context.
        /// </summary>
        /// <value></value>
        public IRunContext RunContext
        {
            get { return m_RunContext; }
        }

        /// <summary>
        /// Gets the retention.
        /// </summary>
        public RetentionTime RetentionTime
        {
            get { return m_Retention; }
        }
    }
}
