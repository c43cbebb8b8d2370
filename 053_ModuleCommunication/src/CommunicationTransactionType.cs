namespace ModuleCommunication
{
    /// <summary>
    /// Defines different types of transactions.
    /// </summary>
    public enum CommunicationTransactionType
    {
        /// <summary>
        /// Command is value 0, so an unassigned transaction type reads as Command.
        /// </summary>
        Command,
        SetModuleStatus,
        GetModuleStatus
    }

}
