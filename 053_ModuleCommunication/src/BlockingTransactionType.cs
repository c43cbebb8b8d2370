namespace ModuleCommunication
{
    /// <summary>
    /// This enum describes the blocking modes of transactions
    /// </summary>
    public enum BlockingTransactionType
    {
        /// <summary>
        /// do not block
        /// </summary>
        None = 0,
        /// <summary>
        /// wait until command has been sent
        /// </summary>
        UntilExecuting = 1,
        /// <summary>
        /// wait until response has been received
        /// </summary>
        UntilExecuted = 2
    }
}
