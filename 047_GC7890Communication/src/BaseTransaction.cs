using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GC7890Communication
{
    /// <summary>
    /// Describes the single transactions stored in the gateways queue.
    /// </summary>
    public abstract class BaseTransaction
    {
        /// <summary>
        /// Helper field to access the communication layer.
        /// </summary>
        internal Communication m_Communication;

        private TransactionStatus m_TransactionStatus;

        /// <summary>
        /// Status of the transaction execution.
        /// </summary>
        public TransactionStatus TransactionStatus
        {
            get { return this.m_TransactionStatus; }
            internal set
            {
                this.m_TransactionStatus = value;
            }
        }

        /// <summary>
        /// The wait able to implement 'synchronous' transaction functions
        /// </summary>
        internal EventWaitHandle m_ExecutedSignal;

        /// <summary>
        /// Standrad Ctor.
        /// </summary>
        public BaseTransaction ()
        {
            // The transaction binds to whichever communication is active when it is constructed.
            // If none has been created yet, this field is null.
            this.m_Communication = Communication.GetCommunication();
            // Manual reset means the signal stays set once raised. A wait after execution returns
            // immediately, and the object cannot signal a second run.
            this.m_ExecutedSignal = new EventWaitHandle(false, EventResetMode.ManualReset);
        }

        /// <summary>
        /// Go into the reentrant mode. All Transaction called afterwards will be note immediately processed.<br />
        /// Those Transactions will be processed when the Respektive <see cref="EndBatchTransaction"/> inverse call is made.<br />
        /// Within this mode the reentrancy is preserved, so it is safe to call <see cref="BeginBatchTransaction()"/>/<see cref="EndBatchTransaction()"/> pairs within and nested.<br />
        /// You do not need to lock/unlock any transaction
        /// synchronozation mechanics or something like that while in reentrant mode. If you have previously entered
        /// reentrant mode with <see cref="BeginBatchTransaction()"/>, the synchronsazing mechanics will be implictily disabled.
        /// </summary>
        public void BeginBatchTransaction()
        {
            m_Communication.BeginBatchTransaction();
        }
        /// <summary>
        /// Leave the reentrant mode. All Transaction called afterwards will be processed asynchronously.<br />
        /// Within this mode the reentrancy is preserved, so it is safe to call <see cref="BeginBatchTransaction()"/>/<see cref="EndBatchTransaction()"/> pairs within and nested.<br />
        /// You do not need to lock/unlock any transaction
        /// synchronozation mechanics or something like that while in reentrant mode. If you have previously entered
        /// reentrant mode with <see cref="BeginBatchTransaction()"/>, the synchronsazing mechanics will be implictily disabled.
        /// </summary>
        public void EndBatchTransaction()
        {
            m_Communication.EndBatchTransaction();
        }
        /// <summary>
        /// Executes the transaction synchronously.
        /// </summary>
        /// <returns>True on success and False on failure.</returns>
        public virtual bool SendTransaction()
        {
            // The status is set before queuing, because the worker may overwrite it as soon as the
            // item is enqueued.
            this.m_TransactionStatus = TransactionStatus.Sent;
            return this.m_Communication.SendTransaction(this);
        }
        /// <summary>
        /// Posts the transaction with the background worker to be processed.<br />
        /// If Batch execution is disabled and after the background worker has finished this transaction,
        ///  you can access the status by polling the field <see cref="TransactionStatus"/>.
        /// </summary>
        /// <returns>True if the transaction was posted.</returns>
        public virtual bool PostTransaction()
        {
            this.m_TransactionStatus = TransactionStatus.Posted;
            return this.m_Communication.PostTransaction(this);
        }
        
        /// <summary>
        /// The base implementation performs no work and reports success. Subclasses override it to
        /// make the actual service call.
        /// </summary>
        internal virtual bool ExecuteTransactionWorkerCode()
        {
            this.m_TransactionStatus = TransactionStatus.Executing;
            return true;
        }
        internal void ExecuteTransaction()
        {
            try
            {
                this.m_TransactionStatus = TransactionStatus.BeforeExecution;
                if (this.ExecuteTransactionWorkerCode())
                {
                    this.m_TransactionStatus = TransactionStatus.ExecutionSuccess;
                }
                else
                {
                    this.m_TransactionStatus = TransactionStatus.ExecutionFailed;
                }
            }
            catch (WebException we)
            {
                // Every branch, and every catch below, ends in Disconnected, which makes the
                // caller tear down the connection.
                Exception e = we.InnerException;
                if (e == null || e.GetType() == typeof(SocketException) || e.GetType() == typeof(IOException))
                {
                    this.m_TransactionStatus = TransactionStatus.Disconnected;
                }
                else
                {
                    this.m_TransactionStatus = TransactionStatus.Disconnected;
                }
            }
            catch (InvalidOperationException e)
            {
                Trace.WriteLine("ExecuteTransaction caught the following exception:\n" + e.Message);
                this.m_TransactionStatus = TransactionStatus.Disconnected;
            }
            catch (Exception e)
            {
                Trace.WriteLine("ExecuteTransaction caught the following unhandled exception:\n" + e.Message);
                this.m_TransactionStatus = TransactionStatus.Disconnected;
            }
            finally
            {
                // The finally block guarantees the signal, even after an exception, so synchronous
                // callers never wait on a transaction that has finished.
                this.SetExecutedSignal();
            }
        }

        internal void WaitUntilExecuted()
        {
            // Waits with no timeout.
            this.m_ExecutedSignal.WaitOne();
        }

        internal void SetExecutedSignal()
        {
            this.m_ExecutedSignal.Set();
        }
    }
}
