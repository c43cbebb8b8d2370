/*
 * Command transaction that adds nothing to its base beyond its type.
 */
namespace ModuleCommunication
{
    public class TerminateAllDataTransactions : CommandTransaction
    {
        public TerminateAllDataTransactions(string name, ModuleStatus value)
            : base(name, value)
        {
        }
    }
}
