namespace GC7890Communication
{
    /// <summary>
    /// Represents the current status of an ITransaction.
    /// </summary>
    public enum TransactionStatus
    {
        /// <summary>
        /// Transaction is initialized but not posted in queue.
        /// </summary>
        Initialized = 0,
        /// <summary>
        /// Transaction is posted in queue but the thread is still not running it. This is basically a intemediate state.
        /// Not sure if this status could ever be used.
        /// </summary>
        Sent,
        /// <summary>
        /// Transaction is posted, in queue and is registered by the thread but not executed yet.
        /// Only possible in Asynchrnous mode.
        /// </summary>
        Posted,
        /// <summary>
        /// Transaction is posted, in queue and is registered by the thread but not executed yet.
        /// Only possible in Asynchrnous mode.
        /// </summary>
        BeforeExecution,

        /// <summary>
        /// Transaction is executing...
        /// </summary>
        Executing,
        /// <summary>
        /// Transaction executed succesfully.
        /// </summary>
        ExecutionSuccess,
        /// <summary>
        /// Transaction execution failed. Possible reasons include:
        /// Communication errors.
        /// GC is already acquiring data.
        /// </summary>
        ExecutionFailed,
        /// <summary>
        /// Transaction, means connection is disconencted.
        /// </summary>
        Disconnected,
        /// <summary>
        /// Transaction is posted but is not executed because there is no connection...
        /// </summary>
        NotExecuted,
        // the names the driver (040) uses for ExecutionSuccess
        Success = ExecutionSuccess,
        OK = ExecutionSuccess,
    };
}
