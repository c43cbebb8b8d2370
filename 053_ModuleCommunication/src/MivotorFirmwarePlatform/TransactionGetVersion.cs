using System;


namespace ModuleCommunication.MivotorFirmwarePlatform
{
    /// <summary>
    /// Represents a request for the module version status
    /// </summary>
    public class TransactionGetVersion : CommunicationTransaction
    {
        /// <summary>
        /// A status request named "Version", the same name that ModuleStatusVersion declares.
        /// </summary>
        public TransactionGetVersion()
            : base(CommunicationTransactionType.GetModuleStatus, "Version")
        {
        }
    }
}
