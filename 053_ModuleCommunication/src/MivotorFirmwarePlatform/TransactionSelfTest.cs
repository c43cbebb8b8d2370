namespace ModuleCommunication.MivotorFirmwarePlatform
{
    /// <summary>
    /// Represents a command to trigger a module self test
    /// </summary>
    public class TransactionSelfTest : CommunicationTransaction
    {
        /// <summary>
        /// A command named "SelfTest" that carries no parameters of its own.
        /// </summary>
        public TransactionSelfTest()
            : base(CommunicationTransactionType.Command, "SelfTest")
        {
        }
    }
}
