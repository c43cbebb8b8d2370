/*
 * Stands in for a real connection by answering transactions from memory on a background thread.
 * ForwardMessage stores each transaction under its message id and merges SetModuleStatus values
 * into a status cache, which may be seeded through the "DefaultValues" option. Connect starts
 * WorkLoop, which first reports every cached status and then, in each cycle, runs CyclicWork,
 * sends an executing notice for transactions whose acknowledge time has passed, sends an answer
 * for those whose answer time has passed, and removes the answered ones. All notices go up through
 * Previous.MessageReceived, with the transaction's message id as the event id.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace ModuleCommunication
{
    public class SimulationFormatter : BaseFormatter
    {
        /// <summary>
        /// Source of message ids; GetNextMessageId turns it into strings "1", "2", and so on.
        /// </summary>
        private int counter;
        
        private Thread m_simulationThread;

        /// <summary>
        /// The loop condition of WorkLoop; clearing it lets the thread finish its current cycle and
        /// exit.
        /// </summary>
        private bool m_simulationRunning;

        /// <summary>
        /// Pending transactions keyed by message id, shared between ForwardMessage and the
        /// simulation thread under a lock on this dictionary.
        /// </summary>
        protected Dictionary<string, CommunicationTransaction> m_transactions = new Dictionary<string, CommunicationTransaction>();

        /// <summary>
        /// Last known status per module name, shared between ForwardMessage, WorkLoop and answer
        /// sending under a lock on this dictionary.
        /// </summary>
        protected Dictionary<string, ModuleStatus> m_moduleStatus = new Dictionary<string, ModuleStatus>();

        private object m_simulationSyncObject = new object();

        public SimulationFormatter()
        {
        }

        public override void Initialize(Dictionary<string, object> options)
        {
            base.Initialize(options);

            // If given, the caller's dictionary is used as the status cache itself, so later
            // SetModuleStatus merges also change that dictionary.
            if (options.ContainsKey("DefaultValues") && options["DefaultValues"] is Dictionary<string, ModuleStatus>)
            {
                m_moduleStatus = options["DefaultValues"] as Dictionary<string, ModuleStatus>;
            }
        }

        /// <summary>
        /// The lock keeps two concurrent Connect calls from both starting a thread; an already
        /// running simulation thread is aborted before a new one starts.
        /// </summary>
        public override bool Connect()
        {
            bool val = base.Connect();
            lock (m_simulationSyncObject)
            {
                //do not start more than one simulation thread
                if (m_simulationThread != null)
                {
                    Trace.WriteLine("Abort the simulation Thread because of a new Connect");
                    m_simulationThread.Abort();
                }
                m_simulationThread = new Thread(WorkLoop);
                m_simulationThread.Name = "Communication.Simulation";
                m_simulationRunning = true;
                m_simulationThread.Start();
                // Reports success whatever base.Connect returned.
                val = true;
            }

            // Transactions left over from an earlier connection are discarded.
            m_transactions = new Dictionary<string, CommunicationTransaction>();
            return val;
        }

        /// <summary>
        /// Waits up to 10 seconds for WorkLoop to end after its flag is cleared, then aborts the
        /// thread and waits up to 10 seconds more. The disconnect is reported to the layer above as
        /// requested in either case.
        /// </summary>
        public override bool Disconnect()
        {
            //wait 10 seconds and then abort
            m_simulationRunning = false;
            if (!m_simulationThread.Join(10000))
            {
                Trace.WriteLine("killing simulation thread");
                m_simulationThread.Abort();
                //wait again
                if (!m_simulationThread.Join(10000))
                {
                    Trace.WriteLine("Simulation thread didn't stop");
                }
                else
                {
                    Trace.WriteLine("simulation thread stopped after killing");
                }
                // The thread field is cleared only on the abort path; after a normal stop it keeps
                // the finished thread.
                m_simulationThread = null;
            }
            else
            {
                Trace.WriteLine("simulation thread stopped");
            }

            Previous.OnDisconnect(DisconnectReasonType.Request);

            return true;
        }

        /// <summary>
        /// Reflects only the loop flag, so it turns false as soon as Disconnect starts, before the
        /// thread has ended.
        /// </summary>
        public override bool IsConnected()
        {
            return m_simulationRunning;
        }

        public override void OnDisconnect(DisconnectReasonType reason)
        { }

        public override string GetNextMessageId()
        {
            counter++;
            return counter.ToString();
        }

        /// <summary>
        /// A SetModuleStatus value is merged into the cached status for that module, or stored as
        /// the first one. Every non-null transaction is then queued under messageId, replacing any
        /// earlier transaction with the same id. The result is Forwarded in every case, even for
        /// null.
        /// </summary>
        public override TransactionStatus ForwardMessage(CommunicationTransaction transaction, string messageId)
        {
            if (transaction != null)
            {
                CommunicationTransactionType transactionType = transaction.TransactionType;
                var name = transaction.Name;
                var value = transaction.Value;
                
                //store all ModuleStatus set from outside in memory that the simulation
                //can also provide the StatusFields which are not set in the modules 
                if (transactionType == CommunicationTransactionType.SetModuleStatus)
                {
                    lock (m_moduleStatus)
                    {
                        if (m_moduleStatus.ContainsKey(name))
                        {
                            m_moduleStatus[name].Merge(value);
                        }
                        else
                        {
                            m_moduleStatus[name] = value;
                        }
                    }
                }

                lock (m_transactions)
                {
                    m_transactions[messageId] = transaction;
                }
            }
            return TransactionStatus.Forwarded;
        }

        public override void MessageReceived(string messageText, Dictionary<string, string> header)
        { }

        private void WorkLoop()
        {
            
            //show the already as set recognized modulestatus containers
            List<KeyValuePair<string, ModuleStatus>> initialStatus;
            lock (m_moduleStatus)
            {
                // Takes a snapshot so the lock is not held while notifications are passed to the
                // layer above.
                initialStatus = new List<KeyValuePair<string, ModuleStatus>>(m_moduleStatus);
            }
            foreach (var item in initialStatus)
            {
                // Announces every cached status at start, with "0" as the event id since no
                // transaction belongs to it.
                Previous.MessageReceived(new CommunicationEvent(Communication.ModuleStatusReceived, item.Key, item.Value, "0"));
            }
            
            while (m_simulationRunning)
            {
                try
                {
                    //Do the simulation itself
                    CyclicWork();

                    //handle transactions
                    Dictionary<string, CommunicationTransaction> sendAck;
                    Dictionary<string, CommunicationTransaction> sendAnswer;
                    // Both dictionaries are built in a single locked pass over the pending
                    // transactions. Acks are then sent before answers, and only answered
                    // transactions are removed, so a transaction stays queued until its answer
                    // time has passed.
                    CollectTransactionForNotification(out sendAck, out sendAnswer);
                    SendAckNotification(sendAck);
                    SendAnswerNotification(sendAnswer);
                    CleanupTransactions(sendAnswer);

                    // A 1 ms pause keeps the loop from spinning a processor core at full load.
                    Thread.Sleep(1);
                }
                catch (Exception ex)
                {
                    // A failing cycle is reported as an error audit message through the shared
                    // EventManager, and the loop continues with the next cycle.
                    Trace.WriteLine("Exception " + ex.GetType());
                    var error = CommunicationHelper.FormatString(Properties.Resources.Exception_SimulationThread, ex.Message, ex.StackTrace);
                    EventManager.GetInstance().RaiseEvent(new CommunicationEvent(Communication.AuditMessage, "SimulationThread", new object[] { AuditMessageLevel.Error, error }));
                }
            }
        }

        /// <summary>
        /// Hook for subclasses, called just before each notification is passed up; the base class
        /// does nothing.
        /// </summary>
        protected virtual void TransactionStatusChanged(CommunicationTransaction transaction, Communication status)
        {
         }

        /// <summary>
        /// Hook for subclass simulation work, run once per cycle before transactions are handled.
        /// </summary>
        protected virtual void CyclicWork() { }

        private void CollectTransactionForNotification(out Dictionary<string, CommunicationTransaction> sendAck, out Dictionary<string, CommunicationTransaction> sendAnswer)
        {
            sendAck = new Dictionary<string, CommunicationTransaction>();
            sendAnswer = new Dictionary<string, CommunicationTransaction>();

            lock (m_transactions)
            {
                foreach (var kvp in m_transactions)
                {
                    //check for an acknowledge notification
                    if (kvp.Value != null && kvp.Value.IsAcknowledgeTimeElapsed())
                    {
                        // A transaction can land in both sendAck and sendAnswer in the same cycle
                        // when both its times have passed.
                        sendAck[kvp.Key] = kvp.Value;
                    }

                    //check for an answer notificaion
                    if (kvp.Value != null && kvp.Value.IsAnswerTimeElapsed())
                    {
                        sendAnswer[kvp.Key] = kvp.Value;
                    }
                }
            }
        }

        /// <summary>
        /// For each due transaction, reports the executing state to the subclass hook and then to
        /// the layer above.
        /// </summary>
        private void SendAckNotification(Dictionary<string, CommunicationTransaction> sendAck)
        {
            foreach (var kvp in sendAck)
            {
                var id = kvp.Key;
                var transaction = kvp.Value;

                if (transaction != null)
                {
                    //execute the AcknowledgeTime
                    TransactionStatusChanged(transaction, Communication.TransactionExecuting);
                    Previous.MessageReceived(new CommunicationEvent(Communication.TransactionExecuting, transaction.Name, null, id));
                }
            }
        }

        private void SendAnswerNotification(Dictionary<string, CommunicationTransaction> sendAnswer)
        {
            foreach (var kvp in sendAnswer)
            {
                var id = kvp.Key;
                var transaction = kvp.Value;

                if (transaction != null)
                {
                    //send answer event with the module status
                    if (transaction.TransactionType != CommunicationTransactionType.SetModuleStatus &&
                         transaction.GetSimulationAnswer() == null)
                    {
                        // For a request that is not SetModuleStatus and has no preset simulation
                        // answer, the reply is the cached status of that module, which is null if
                        // nothing is cached for that name.
                        ModuleStatus status = null;

                        lock (m_moduleStatus)
                        {
                            if (m_moduleStatus.ContainsKey(transaction.Name))
                            {
                                status = m_moduleStatus[transaction.Name];
                            }
                        }
                        TransactionStatusChanged(transaction, Communication.ModuleStatusReceived);
                        Previous.MessageReceived(new CommunicationEvent(Communication.ModuleStatusReceived, transaction.Name, status, id));
                    }
                    else
                    {
                        CommunicationEvent transactionEvent = null;
                        // Otherwise a SetModuleStatus without a preset answer succeeds. Any
                        // transaction with a preset simulation answer fails, and the answer object
                        // is passed along with the event.
                        if (transaction.GetSimulationAnswer() == null)
                        {
                            TransactionStatusChanged(transaction, Communication.TransactionSucceeded);
                            transactionEvent = new CommunicationEvent(Communication.TransactionSucceeded, transaction.Name, null, id);
                        }
                        else
                        {
                            TransactionStatusChanged(transaction, Communication.TransactionFailed);
                            transactionEvent = new CommunicationEvent(Communication.TransactionFailed, transaction.Name, transaction.GetSimulationAnswer(), id);
                        }
                        Previous.MessageReceived(transactionEvent);
                    }
                }
            }
        }

        /// <summary>
        /// Removes only the transactions that received an answer in this cycle; acknowledged but
        /// unanswered ones stay queued.
        /// </summary>
        private void CleanupTransactions(Dictionary<string, CommunicationTransaction> sendAnswer)
        {
            //cleanup transactions
            lock (m_transactions)
            {
                foreach (var id in sendAnswer.Keys)
                {
                    m_transactions.Remove(id);
                }
            }
        }
    }
}
