/*
 * Carries one unit of work between callers and the communication worker: it holds a name, a
 * status, an optional ModuleStatus value and a manual-reset signal. Callers queue it with
 * PostTransaction, or with SendTransaction, which also blocks on the signal. The worker thread
 * later runs ExecuteTransaction, which moves the status through BeforeExecution and Executing to
 * ExecutionSuccess or ExecutionFailed. Every move into a final status sets the signal, and so does
 * the end of ExecuteTransaction even after an exception. A transaction with no communication
 * instance binds itself to CommunicationManager.GetInstance() the first time it needs one.
 */
using System;
using System.Threading;


namespace ModuleCommunication
{
    public abstract class BaseTransaction
    {
        #region Members

        protected string m_name = "";
        public string Name
        {
            get { return m_name; }
        }

        private string m_description = "";
        /// <summary>
        /// Falls back to the name whenever no description, or an empty one, has been set.
        /// </summary>
        public string Description
        {
            get
            {
                if (!string.IsNullOrEmpty(m_description))
                    return m_description;

                return m_name;
            }
            set { m_description = value; }
        }

        protected ModuleStatus m_value;
        public ModuleStatus Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        /// <summary>
        /// Stays null until one of the batch, send or post methods runs, unless a caller assigns
        /// it. The connect and disconnect transactions read it through CommunicationInstance and
        /// only log an error while it is null.
        /// </summary>
        private BaseCommunication m_Communication;
        public BaseCommunication CommunicationInstance
        {
            get { return m_Communication; }
            set { m_Communication = value; }
        }

        /// <summary>
        /// Starts as Initialized and changes only through TransactionStateChanged.
        /// </summary>
        protected TransactionStatus m_TransactionStatus = TransactionStatus.Initialized;
        public TransactionStatus TransactionStatus
        {
            get { return m_TransactionStatus; }
        }

        private ExecutionBehaviour m_executionBehaviour = new ExecutionBehaviour();
        public ExecutionBehaviour ExecutionBehaviour
        {
            get { return m_executionBehaviour; }
        }

        #endregion Members


        public delegate void TransactionStatusChangedDelegate(TransactionStatus status);
        /// <summary>
        /// Raised from TransactionStateChanged before the new status is stored, so a handler
        /// reading TransactionStatus still sees the previous value and has to use its argument.
        /// </summary>
        public event TransactionStatusChangedDelegate OnTransactionChanged;

        /// <summary>
        /// Manual reset and never reset here, so once set it stays set and any later
        /// WaitUntilExecuted returns at once.
        /// </summary>
        private EventWaitHandle m_ExecutedSignal;

        public BaseTransaction()
        {
            m_ExecutedSignal = new EventWaitHandle(false, EventResetMode.ManualReset);
        }

        public BaseTransaction(string name)
        {
            m_name = name;
            m_ExecutedSignal = new EventWaitHandle(false, EventResetMode.ManualReset);
        }

        /// <summary>
        /// Binds to the shared communication instance on first use, so the batch, send and post
        /// calls of one transaction all reach the same instance.
        /// </summary>
        public void BeginBatchTransaction()
        {
            if (m_Communication == null)
            {
                m_Communication = CommunicationManager.GetInstance();
            }
            m_Communication.BeginBatchTransaction();
        }

        public void EndBatchTransaction()
        {
            if (m_Communication == null)
            {
                m_Communication = CommunicationManager.GetInstance();
            }
            m_Communication.EndBatchTransaction();
        }

        /// <summary>
        /// Forces UntilExecuted blocking before handing the transaction over, so IsBlocking stays
        /// true until a final status arrives.
        /// </summary>
        public virtual bool SendTransaction()
        {
            m_executionBehaviour.Blocking = BlockingTransactionType.UntilExecuted;
            if (m_Communication == null)
            {
                m_Communication = CommunicationManager.GetInstance();
            }
            return m_Communication.SendTransaction(this);
        }

        /// <summary>
        /// Returns as soon as the transaction is queued and does not wait for it to run.
        /// </summary>
        public virtual bool PostTransaction()
        {
            if (m_Communication == null)
            {
                m_Communication = CommunicationManager.GetInstance();
            }
            return m_Communication.PostTransaction(this);
        }

        /// <summary>
        /// The base step only reports Executing; overrides call it first and then return their own
        /// success flag.
        /// </summary>
        internal virtual bool ExecuteTransactionWorkerCode()
        {
            TransactionStateChanged(TransactionStatus.Executing);
            return true;
        }

        /// <summary>
        /// Runs on the communication worker thread. Example: when the worker code returns false,
        /// the status goes BeforeExecution, Executing, ExecutionFailed, and the signal is set on
        /// entering ExecutionFailed.
        /// </summary>
        internal virtual void ExecuteTransaction()
        {
            try
            {
                TransactionStateChanged(TransactionStatus.BeforeExecution);
                if (ExecuteTransactionWorkerCode())
                {
                    TransactionStateChanged(TransactionStatus.ExecutionSuccess);
                }
                else
                {
                    TransactionStateChanged(TransactionStatus.ExecutionFailed);
                }
            }
            catch (Exception ex)
            {
                // After an exception the status stays at the last value reached, often Executing,
                // and only the audit event reports the failure; the finally block still wakes any
                // waiting caller.
                string message = CommunicationHelper.FormatString(Properties.Resources.Exception_occurred, ex.Message, ex.StackTrace);
                EventManager.GetInstance().RaiseEvent(new CommunicationEvent(Communication.AuditMessage, "NoCommunicationEstablished", new object[] { AuditMessageLevel.Error, message }));
            }
            finally
            {
                // indicate that the transaction is finished in any case
                SetExecutedSignal();
            }
        }

        /// <summary>
        /// Same as the single-argument overload, but also stores the value when it is a
        /// ModuleStatus; any other value, or null, leaves Value as it was.
        /// </summary>
        internal virtual void TransactionStateChanged(TransactionStatus status, object value)
        {
            if (OnTransactionChanged != null)
                OnTransactionChanged(status);

            m_TransactionStatus = status;
            if (value != null && value is ModuleStatus)
            {
                m_value = (ModuleStatus)value;
            }

            if (IsExecuted(status))
            {
                SetExecutedSignal();
            }
        }

        /// <summary>
        /// Stores the status after raising OnTransactionChanged and sets the signal when the status
        /// is final.
        /// </summary>
        internal virtual void TransactionStateChanged(TransactionStatus status)
        {
            if (OnTransactionChanged != null)
                OnTransactionChanged(status);

            m_TransactionStatus = status;

            if (IsExecuted(status))
            {
                SetExecutedSignal();
            }
        }

        public bool IsExecuted()
        {
            return IsExecuted(this.TransactionStatus);
        }

        /// <summary>
        /// Disconnected, ExecutionFailed, ExecutionSuccess, Timeout and NotExecuted count as final;
        /// Initialized, BeforeExecution and Executing do not.
        /// </summary>
        internal bool IsExecuted(TransactionStatus status)
        {
            if (status == TransactionStatus.Disconnected
                || status == TransactionStatus.ExecutionFailed
                || status == TransactionStatus.ExecutionSuccess
                || status == TransactionStatus.Timeout
                || status == TransactionStatus.NotExecuted)
            {
                return true;
            }

            return false;
        }

        public bool IsBlocking()
        {
            return IsBlocking(this.TransactionStatus);
        }

        /// <summary>
        /// With UntilExecuting the caller is released once the status reaches Executing or any
        /// final status; with UntilExecuted only a final status releases it. Any other blocking
        /// type keeps the default and reports blocking.
        /// </summary>
        internal bool IsBlocking(TransactionStatus status)
        {
            bool blocking = true;

            switch (m_executionBehaviour.Blocking)
            {
                case BlockingTransactionType.UntilExecuting:
                {
                    if (status == TransactionStatus.Executing || this.IsExecuted(status))
                    {
                        blocking = false;
                    }
                    break;
                }
                case BlockingTransactionType.UntilExecuted:
                {
                    blocking = !this.IsExecuted(status);
                    break;
                }
            }

            return blocking;
        }

        /// <summary>
        /// Waits without a timeout, so it returns only after SetExecutedSignal has run for this
        /// transaction.
        /// </summary>
        internal void WaitUntilExecuted()
        {
            m_ExecutedSignal.WaitOne();
        }

        /// <summary>
        /// Also called from outside the transaction, for example when queued transactions are
        /// dropped on disconnect, so that blocked senders wake without the transaction having run.
        /// </summary>
        internal void SetExecutedSignal()
        {
            m_ExecutedSignal.Set();
        }
    }
}
