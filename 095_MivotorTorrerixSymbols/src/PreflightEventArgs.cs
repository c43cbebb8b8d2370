using System;

namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This class passes data for a preflight event.
    /// </summary>    
    [CLSCompliant(true)]
    public class PreflightEventArgs : EventArgs
    {
        /// <summary>
        /// Stored as given and may be null.
        /// </summary>
        private readonly IRunContext m_runContext;

        /// <summary>
        /// Initializes an object based on the given argument.        
        /// </summary>
        /// <param name="runContext">The run context that the event is happening in.</param>
        public PreflightEventArgs(IRunContext runContext)
        {
            m_runContext = runContext;
        }

        /// <summary>
        /// Gets the run context.
        /// </summary>
        public IRunContext RunContext
        {
            get { return m_runContext; }
        }
    }
}
