namespace ModuleCommunication.MivotorFirmwarePlatform
{
    /// <summary>
    /// Represents a command to Reset the device to factory settings
    /// </summary>
    public class TransactionReset : CommunicationTransaction
    {
        /// <summary>
        /// A command named "Reset" that carries no parameters of its own.
        /// </summary>
        public TransactionReset()
            : base( CommunicationTransactionType.Command, "Reset" )
        { }
    }
}
