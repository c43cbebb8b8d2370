/*
 * Connects the communication instance as a queued transaction, so the connection is made on the
 * communication worker thread.
 */
using System;

namespace ModuleCommunication
{
    /// <summary>
    /// Transaction that establishes the connection of the communication instance. 
    /// </summary>
    public class TransactionConnect : BaseTransaction
    {
        /// <summary>
        /// Null after a successful call; an exception thrown by Connect is kept here instead of
        /// being passed on.
        /// </summary>
        private Exception m_lastException;

        public TransactionConnect()
        {

        }

        /// <summary>
        /// Returns false when no communication instance is set or Connect throws, so
        /// ExecuteTransaction reports ExecutionFailed. When no instance is set, m_lastException
        /// keeps whatever an earlier run stored.
        /// </summary>
        internal override bool ExecuteTransactionWorkerCode()
        {
            bool result = false;

            // Reports Executing before the connection attempt starts.
            base.ExecuteTransactionWorkerCode();

            if (this.CommunicationInstance == null)
            {
                string message = CommunicationHelper.FormatString(Properties.Resources.Failure_Communication_not_initialized, "SendTransaction");
                EventManager.GetInstance().RaiseEvent(new CommunicationEvent(Communication.AuditMessage, "NoCommunicationEstablished", new object[] { AuditMessageLevel.Error, message }));
            }
            else
            {
                try
                {
                    m_lastException = null;
                    result = this.CommunicationInstance.Connect();
                }
                catch(Exception ex)
                {
                    m_lastException = ex;
                }
            }

            return result;
        }

        public Exception GetLastException()
        {
            return m_lastException;
        }
    }
}
