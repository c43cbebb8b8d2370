namespace ModuleCommunication
{
    public enum TransactionStatus
    {
        /// <summary>
        /// Undefined is value 0, so a status never assigned reads as Undefined.
        /// </summary>
        Undefined,
        Initialized,
        BeforeExecution,
        Forwarded,
        Executing,
        ExecutionSuccess,
        ExecutionFailed,
        Disconnected,
        NotExecuted,
        Timeout,
        /// <summary>
        /// Waits to be executed later; times out like BeforeExecution and Forwarded.
        /// </summary>
        Later
    }

}
