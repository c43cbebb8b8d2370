/*
 * Names communication event kinds: errors, connection changes, transaction stages, received status
 * or data, and missing data.
 */
namespace ModuleCommunication
{
    public enum Communication
    {
        /// <summary>
        /// Value zero, so an unset Communication reads as Error.
        /// </summary>
        Error,
        ErrorLog,
        AuditMessage,
        Custom,
        Connected,
        Disconnected,
        TransactionForwarded,
        TransactionExecuting,
        TransactionSucceeded,
        TransactionFailed,
        TransactionTimeout,
        TansactionDisconnected,
        TransactionNotExecuted,
        ModuleStatusReceived,
        DataPackageReceived,
        MissingData
    }

}
