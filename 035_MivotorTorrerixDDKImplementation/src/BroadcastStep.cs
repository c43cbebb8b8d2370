using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{
    /// <summary>
    /// A step in a Controller program which broadcasts a message.
    /// </summary>
    class BroadcastStep : ProgramStep, IBroadcastStep
    {
        private Broadcast m_Broadcast;

        /// <summary>
        /// The retention time goes to ProgramStep; the broadcast is stored as given, with no null
        /// check.
        /// </summary>
        internal BroadcastStep(RetentionTime retentionTime, Broadcast broadcast)
            : base(retentionTime)
        {
            m_Broadcast = broadcast;
        }

        #region IBroadcastStep Members

        /// <summary>
        /// The broadcast to send.
        /// </summary>
        public Broadcast Broadcast
        {
            get { return m_Broadcast; }
        }

        #endregion
    }
}
