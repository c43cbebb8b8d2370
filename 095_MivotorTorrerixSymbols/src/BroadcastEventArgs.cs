using System;

namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// This class passes data for a broadcast event.
    /// </summary>    
    [CLSCompliant(true)]
    public class BroadcastEventArgs : EventArgs
    {
        private readonly IRunContext m_runContext;
        private readonly Broadcast m_broadcast;
        /// <summary>
        /// Only one of m_runContext or m_instrumentID is set, depending on which constructor was
        /// used.
        /// </summary>
        private readonly RunContext_InstrumentID m_instrumentID;

        /// <summary>
        /// Initializes an object based on the given arguments.
        /// </summary>
        /// <param name="broadcast">The broadcast.</param>
        /// <param name="runContext">The run context.</param>
        public BroadcastEventArgs(Broadcast broadcast, IRunContext runContext)
        {
            m_runContext = runContext;
            m_broadcast = broadcast;
        }

        /// <summary>
        /// Initializes an object based on the given arguments.
        /// </summary>
        /// <param name="broadcast">The broadcast.</param>
        /// <param name="instrumentID">The instrument that the broadcast 
        /// event is happening in.</param>
        public BroadcastEventArgs(Broadcast broadcast, RunContext_InstrumentID instrumentID)
        {
            m_instrumentID = instrumentID;
            m_broadcast = broadcast;
        }

        /// <summary>
        /// Gets the broadcast.
        /// </summary>
        public Broadcast Broadcast
        {
            get { return m_broadcast; }
        }

        /// <summary>
        /// Gets the run context.
        /// </summary>
        public IRunContext RunContext
        {
            get { return m_runContext; }
        }

        /// <summary>
        /// Gets the instrument.
        /// </summary>
        public RunContext_InstrumentID InstrumentID
        {
            // When a run context was given, its InstrumentID takes priority; otherwise the stored
            // ID is returned, which is the default value if neither was supplied.
            get { return m_runContext != null ? m_runContext.InstrumentID : m_instrumentID; }
        }
    }
}
