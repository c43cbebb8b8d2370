using System;

namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This class passes data for a runtime event.
    /// </summary>
    [CLSCompliant(true)]
    public class RuntimeEventArgs : EventArgs
    {
        /// <summary>
        /// Stored as given and exposed read-only.
        /// </summary>
        private readonly RunContext_InstrumentID m_instrumentID;

        /// <summary>
        /// Initializes an object based on the given argument.        
        /// </summary>
        /// <param name="id">The instrument that the event is happening in.</param>
        public RuntimeEventArgs(RunContext_InstrumentID id)
        {
            m_instrumentID = id;
        }

        /// <summary>
        /// Gets the instrument.
        /// </summary>
        public RunContext_InstrumentID InstrumentID
        {
            get { return m_instrumentID; }
        }
    }
}
