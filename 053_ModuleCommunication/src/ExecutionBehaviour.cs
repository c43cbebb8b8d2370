using System;


namespace ModuleCommunication
{
    /// <summary>
    /// Defines the behaviour to that all transactions has to comply.
    /// </summary>
    public class ExecutionBehaviour
    {
        /// <summary>
        /// Blocking is not guarded by m_syncObject. Only the two durations are.
        /// </summary>
        public BlockingTransactionType Blocking
        {
            get { return m_blocking; }
            set { m_blocking = value; }
        }

        public TimeSpan MaxDurationUntilExecuting
        {
            get
            {
                lock(m_syncObject)
                {
                    return m_maxDurationUntilExecuting;
                }
            }
            set
            {
                lock (m_syncObject)
                {
                    m_maxDurationUntilExecuting = value;
                }
            }
        }

        public TimeSpan MaxDurationUntilExecuted
        {
            get
            {
                lock (m_syncObject)
                {
                    return m_maxDurationUntilExecuted;
                }
            }
            set
            {
                lock (m_syncObject)
                {
                    m_maxDurationUntilExecuted = value;
                }
            }
        }

        /// <summary>
        /// Defines which type event should block other transactions.
        /// </summary>
        private BlockingTransactionType m_blocking = BlockingTransactionType.UntilExecuting;

        /// <summary>
        /// Maximum Duration for a transaction to be executing
        /// </summary>
        private TimeSpan m_maxDurationUntilExecuting = new TimeSpan(0, 0, 5);

        /// <summary>
        /// Maximum Duration for a transaction to be finished
        /// </summary>
        private TimeSpan m_maxDurationUntilExecuted = new TimeSpan(0, 0, 10);

        /// <summary>
        /// Object used to synchronize the access to the instance fields
        /// </summary>
        private Object m_syncObject = new Object();

        public ExecutionBehaviour()
        {
        }

        /// <summary>
        /// Limits are not checked against each other. If the executing limit exceeds the executed
        /// one, the executed limit governs before execution as well.
        /// </summary>
        public ExecutionBehaviour(
            BlockingTransactionType blocking,
            TimeSpan maxDurationUntilExcecuting,
            TimeSpan maxDurationUntilExcecuted)
        {
            m_blocking = blocking;
            m_maxDurationUntilExecuting = maxDurationUntilExcecuting;
            m_maxDurationUntilExecuted = maxDurationUntilExcecuted;
        }
    }
}
