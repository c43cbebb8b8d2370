/*
 * Defines the transaction kinds and the base transaction, which carries a name, a copied
 * ModuleStatus value, the message id assigned by CommunicationManager.ForwardTransaction, a
 * process-time stopwatch and simulation delays. ExecuteTransaction hands the transaction to the
 * manager and records the status it returns. The manager restarts the stopwatch when it assigns
 * the message id, and CheckForTimeout and the simulation checks read elapsed time from it. The
 * subclasses only fix the transaction type; GetModuleStatusTransaction adds a read that sends
 * itself and extracts the "content" entry from the reply.
 */
using System;
using System.Diagnostics;

namespace ModuleCommunication
{
    public enum CommunicationTransactionType
    {
        GetModuleStatus,
        SetModuleStatus,
        Command,
        SetDataPackage,
        HoldCommunication,
        ContinueCommunication
    }

    public class CommunicationTransaction : BaseTransaction
    {
        CommunicationTransactionType m_transactionType;
        private Stopwatch m_watchProcessTime = new Stopwatch();
        /// <summary>
        /// Guards the stopwatch and the simulation delays; the lock is reentrant, so
        /// IsAcknowledgeTimeElapsed can call GetProcessTime while holding it.
        /// </summary>
        private Object m_transactionSync = new Object();

        /// <summary>
        /// Null until CommunicationManager.ForwardTransaction assigns it; it is then the key of the
        /// manager's transaction table.
        /// </summary>
        string m_messageId;
        public CommunicationTransactionType TransactionType
        {
            get { return m_transactionType;}
        }
        public string MessageId
        {
            get { return m_messageId; }
            set { m_messageId = value; }
        }

        /// <summary>
        /// Each transaction gets its own default: acknowledge after 1 ms, answer after 500 ms, and
        /// no answer object; a delay of zero turns its check off.
        /// </summary>
        SimulationBehaviour m_simulationBehaviour = new SimulationBehaviour(new TimeSpan(0,0,0,0,1),new TimeSpan(0,0,0,0,500),null);
        public SimulationBehaviour SimulationBehaviour
        {
            get { return m_simulationBehaviour; }
            set { m_simulationBehaviour = value; }
        }

        public CommunicationTransaction(CommunicationTransactionType type, string name, ModuleStatus value) 
        {
            m_name = name;
            m_transactionType = type;
            if (value != null)
            {
                // The value is deep-copied so later changes by the caller do not reach the
                // transaction; the as-cast gives null if the copy could not be created.
                this.m_value = CommunicationHelper.CloneObject(value) as ModuleStatus;
            }
        }

        public CommunicationTransaction(CommunicationTransactionType type, string name) 
        {
            m_name = name;
            m_transactionType = type;

            // set value to null to avoid that the function set module status is handled as empty set module status.
            this.m_value = null;            
        }

        /// <summary>
        /// Called by ForwardTransaction when the message id is assigned, so process time counts
        /// from forwarding, not from construction.
        /// </summary>
        internal void StartProcessDurationStopWatch()
        {
            lock (m_transactionSync)
            {
                m_watchProcessTime.Reset();
                m_watchProcessTime.Start();
            }
        }

        internal TimeSpan GetProcessTime()
        {
            TimeSpan ts;
            lock (m_transactionSync)
            {
                ts = m_watchProcessTime.Elapsed;
            }
            return ts;
        }

        /// <summary>
        /// An exception during forwarding fails the transaction: the manager reports and releases it
        /// as a failed reply, and the executed signal is set. Otherwise the signal is set only if
        /// the transaction reached an executed state.
        /// </summary>
        internal override void ExecuteTransaction()
        {
            try
            {
                TransactionStateChanged(ModuleCommunication.TransactionStatus.BeforeExecution);
                // If the communication instance is not a CommunicationManager, nothing is
                // forwarded and only BeforeExecution is reported.
                CommunicationManager comManager = CommunicationInstance as CommunicationManager;
                if (comManager != null)
                {
                    this.TransactionStateChanged(comManager.ForwardTransaction(this));
                }
            }
            catch (Exception)
            {
                CommunicationManager comManager = CommunicationInstance as CommunicationManager;
                if (comManager != null && !IsExecuted())
                {
                    comManager.MessageReceived(new CommunicationEvent(Communication.TransactionFailed, Name, this, MessageId));
                }
                if (!IsExecuted())
                {
                    TransactionStateChanged(ModuleCommunication.TransactionStatus.ExecutionFailed);
                }
            }
            finally
            {
                if (IsExecuted()) SetExecutedSignal();
            }
        }

        internal virtual bool IsAcknowledgeTimeElapsed()
        {
            bool result = false;
            lock (m_transactionSync)
            {
                // This is a one-shot check: once the process time exceeds the delay, the delay is
                // zeroed so later calls return false. With the default 1 ms, a call at 3 ms
                // returns true and every later call returns false.
                if ((m_simulationBehaviour != null) &&
                    (m_simulationBehaviour.AcknowledgeDelay != TimeSpan.Zero))
                {
                    result = (GetProcessTime() > m_simulationBehaviour.AcknowledgeDelay);
                    if (result)
                    {
                        m_simulationBehaviour.AcknowledgeDelay = TimeSpan.Zero;
                    }
                }
            }
            return result;
        }

        internal virtual bool IsAnswerTimeElapsed()
        {
            bool result = false;
            lock (m_transactionSync)
            {
                // Uses the same one-shot logic as IsAcknowledgeTimeElapsed, applied to the answer
                // delay (500 ms by default).
                if ((m_simulationBehaviour != null) &&
                    (m_simulationBehaviour.AnswerDelay != TimeSpan.Zero))
                {
                    result = (GetProcessTime() > m_simulationBehaviour.AnswerDelay);
                    if (result)
                    {
                        m_simulationBehaviour.AnswerDelay = TimeSpan.Zero;
                    }
                }
            }
            return result;
        }

        internal virtual Object GetSimulationAnswer()
        {
            return m_simulationBehaviour.Answer;
        }

        public override string ToString()
        {
            // For example, a Command named "Reset" gives "Command : Reset".
            return this.m_transactionType.ToString() + " : " + this.m_name;
        }
}

    
    /// <summary>
    /// Transaction for a get/set module status access
    /// </summary>
    public class CommandTransaction : CommunicationTransaction
    {
        public CommandTransaction(string name, ModuleStatus value)
            : base(CommunicationTransactionType.Command, name, value)
        {
        }

        public CommandTransaction(string name)
            : base(CommunicationTransactionType.Command, name)
        {
        }
    }

    public class SetModuleStatusTransaction : CommunicationTransaction
    {
        public SetModuleStatusTransaction(string name, ModuleStatus value) : base (CommunicationTransactionType.SetModuleStatus, name, value)
        {
        }
    }

    public class GetModuleStatusTransaction : CommunicationTransaction
    {
        /// <summary>
        /// Passes no value, so the transaction starts with a null value.
        /// </summary>
        public GetModuleStatusTransaction(string name) : base(CommunicationTransactionType.GetModuleStatus, name, null)
        {
        }
        public virtual bool ReadValueFromModule(out Object content)
        {
            bool result = false;
            content = null;
            // start transaction only by calling transaction.SendTransaction the event are forwarded to FDS and a response is expected for this transaction
            SendTransaction();
            // Returns true only when the send ended in ExecutionSuccess and Value is not null;
            // content can still be null if GetObjectByMeaning returns null, while the result is
            // true.
            if (this.TransactionStatus == ModuleCommunication.TransactionStatus.ExecutionSuccess)
            {
                // event was send to FDS, page is not empty
                ModuleStatus input = this.Value;
                if (input != null)
                {
                    content = input.GetObjectByMeaning("content");
                    result = true;
                }
            }
            return result;
        }
    }
}
