using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;


namespace ModuleCommunication
{
    /// <summary>
    /// Base for a module channel. Callers put transactions on m_TransactionQueue. The worker thread
    /// started by Initialize takes them off one at a time through ProcessTransactionQueue.
    /// </summary>
    public abstract class BaseCommunication
    {
        protected Queue<BaseTransaction> m_TransactionQueue = new Queue<BaseTransaction>();
        private object m_TransactionSyncObject = new object();
        /// <summary>
        /// One object guards both the queue and the batch lock. While a batch is held, other
        /// threads block in PostTransaction and the worker cannot dequeue. The owning thread can
        /// still post because Monitor is reentrant.
        /// </summary>
        protected object TransactionSyncObject
        {
            get { return m_TransactionSyncObject; }
        }

        /// <summary>
        /// Nesting depth of BeginBatchTransaction. It is changed only while the monitor is held.
        /// </summary>
        private int m_BatchReentrancyCounter;

        #region Thread handling
        // will be called when the instance is started, all resources are acquired and the
        // response thread can start
        protected Thread m_WorkerThread;
        /// <summary>
        /// Setting this to true ends CyclicWork, but only after the current WorkLoop returns.
        /// </summary>
        protected bool m_bThreadBreak = false;

        /// <summary>
        /// Each call creates and starts a new worker thread. The stop flag is cleared first so the
        /// loop actually runs.
        /// </summary>
        public void Initialize()
        {
            this.m_bThreadBreak = false;

            // initialize worker thread
            m_WorkerThread = new Thread(new ThreadStart(CyclicWork));
            m_WorkerThread.Name = "Communication";
            m_WorkerThread.Start();
        }
        #endregion Thread handling

        #region Connecting and disconnecting handling

        internal abstract bool ExecuteConnect();
        internal abstract bool ExecuteDisconnect();

        /// <summary>
        /// Cleanup all ressources initialized for connection.
        /// </summary>
        protected virtual void DisposeConnectRessources()
        { }

        #endregion Connecting and disconnecting handling

        /// <summary>
        /// Takes the queue monitor and keeps it until the matching EndBatchTransaction. That call
        /// must come from the same thread, or Monitor.Exit throws SynchronizationLockException.
        /// Nested calls only raise the counter and the monitor's own recursion count.
        /// </summary>
        public void BeginBatchTransaction()
        {
            Monitor.Enter(TransactionSyncObject);

            m_BatchReentrancyCounter++;

            if (m_BatchReentrancyCounter > 1)
            {
                Trace.WriteLine("BeginBatchTransaction reentrantly called! Is this intended?");
                return;
            }

            Trace.WriteLine("BeginBatchTransaction called.");
        }

        public void EndBatchTransaction()
        {
            // The counter is decremented before Monitor.Exit, so it is only changed while the
            // monitor is held.
            m_BatchReentrancyCounter--;

            if (m_BatchReentrancyCounter > 0)
            {
                Trace.WriteLine("EndBatchTransaction reentrantly left! Was the previous reentrant enter intended?");
            }
            else
            {
                Trace.WriteLine("EndBatchTransaction called.");
            }
            // Releases one level of the reentrant monitor. Other threads get the queue back only
            // when the outermost level is left.
            Monitor.Exit(TransactionSyncObject);
        }

        /// <summary>
        /// Only enqueues and always returns true. The transaction runs later on the worker thread.
        /// </summary>
        public bool PostTransaction(BaseTransaction TransactionObject)
        {
            lock (TransactionSyncObject)
            {
                // schedule the transaction
                m_TransactionQueue.Enqueue(TransactionObject);
            }
            return true;
        }

        /// <summary>
        /// Enqueues the transaction, then blocks until its executed signal is set.
        /// </summary>
        internal bool SendTransaction(BaseTransaction TransactionObject)
        {
            bool result = PostTransaction(TransactionObject);

            if (m_BatchReentrancyCounter != 0)
            {
                // Deadlock! SendTransaction() is locking, so any case of m_BatchReentrancyCounter != 0 would block. If entering batch mode via EndBatchTransaction() outside of this 
                // communication thread, there is no deadlock, because the contemporary call to WorkLoop(), which would call SendTransaction() internally, is blocked too.
                // IMPORTANT: In case of batch transactions, they must be executed by the communication thread and ExecuteCommandSet() may work then.
                throw new Exception("Deadlock implemented!");
            }

            
            // wait until the transaction is executed
            TransactionObject.WaitUntilExecuted();

            return result;
        }

        /// <summary>
        /// Marks every pending transaction NotExecuted and releases any SendTransaction caller
        /// waiting on it. The batch counter is reset to zero.
        /// </summary>
        protected virtual void HandleDisconnect()
        {
            lock (TransactionSyncObject)
            {
                m_BatchReentrancyCounter = 0;
                // we got disconnected so definitly no further transaction will be processed.
                while (m_TransactionQueue.Count > 0)
                {
                    BaseTransaction TransactionObject = m_TransactionQueue.Dequeue();
                    // This raises OnTransactionChanged handlers while the queue lock is still
                    // held.
                    TransactionObject.TransactionStateChanged(TransactionStatus.NotExecuted);
                    TransactionObject.SetExecutedSignal();

                    if (TransactionObject != null)
                    {
                        EventManager.GetInstance().RaiseEvent(new CommunicationEvent(Communication.TansactionDisconnected, TransactionObject.Name, TransactionObject));
                    }
                }
            }
        }

        /// <summary>
        /// Processes the exchange of transactions
        /// </summary>
        /// <returns></returns>
        protected bool ProcessTransactionQueue()
        {
            // check if there are commands pending and wait for them
            BaseTransaction TransactionObject = null;

            // Only the dequeue is under the lock. The transaction runs outside it, so other
            // threads can post during execution. Returns false for an empty queue and true after
            // one transaction was handled, whatever its result.
            lock (TransactionSyncObject)
            {
                if (m_TransactionQueue.Count == 0)
                {
                    return false;
                }

                TransactionObject = m_TransactionQueue.Dequeue();
            }

            try
            {
                // ExecuteTransaction sets the executed signal in its finally block, so senders are
                // released even if it throws.
                TransactionObject.ExecuteTransaction();
                if (TransactionObject.TransactionStatus != TransactionStatus.ExecutionSuccess)
                {
                    Trace.WriteLine("TransactionStatus = " + TransactionObject.TransactionStatus.ToString());

                    // A Disconnected result empties the rest of the queue as NotExecuted.
                    if (TransactionObject.TransactionStatus == TransactionStatus.Disconnected)
                    {
                        // if the communication could not be established within the given timespan - assume a disconnect
                        HandleDisconnect();
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is only traced. The method still returns true, so the item counts
                // as consumed.
                Trace.WriteLine("Exception in ProcessTransactionQueue caught!\n" + ex.Message);
            }
            return true;
        }

        /// <summary>
        /// The base always reports not connected. Subclasses override this.
        /// </summary>
        public virtual bool IsConnected()
        {
            return false;
        }

        internal bool Connect()
        {
            return ExecuteConnect();
        }

        internal bool Disconnect()
        {
            return this.ExecuteDisconnect();
        }

        /// <summary>
        /// An exception from WorkLoop is reported as an Error audit event and the loop goes on, so
        /// one failure does not end the thread.
        /// </summary>
        private void CyclicWork()
        {
            while (!this.m_bThreadBreak)
            {
                try
                {
                    WorkLoop();
                }
                catch (Exception e)
                {
                    string message = CommunicationHelper.FormatString(Properties.Resources.Exception_occurred, e.Message, e.StackTrace);
                    EventManager.GetInstance().RaiseEvent(new CommunicationEvent(Communication.AuditMessage, "", new object[] { AuditMessageLevel.Error, message }));
                }
            }
        }

        /// <summary>
        /// The default just sleeps 10 ms. An override that neither blocks nor sleeps makes
        /// CyclicWork spin.
        /// </summary>
        protected virtual void WorkLoop()
        {
            Thread.Sleep(10);
        }
    }
}
