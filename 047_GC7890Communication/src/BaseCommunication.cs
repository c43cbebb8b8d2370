using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace GC7890Communication
{
    /// <summary>
    /// Abstract base for the instrument connection. A single active instance lives in a static
    /// field. It holds a transaction queue that a worker thread started in the constructor drains,
    /// plus separate reference counts for instance users and for connects.
    /// </summary>
    public abstract class BaseCommunication
    {
        /// <summary>
        /// static member pointing to the active object
        /// </summary>
        protected static BaseCommunication m_Communication;

        /// <summary>
        /// Count the number of DreamICS instance
        /// </summary>
        protected int m_InstanceCount;
        internal int InstanceCount
        {
            get { return m_InstanceCount; }
            set { m_InstanceCount = value; }
        }

        /// <summary>
        /// Serves as syncronization object when posting and unposting transactions
        /// </summary>
        protected Queue<BaseTransaction> m_TransactionQueue = new Queue<BaseTransaction>();
        private object m_TransactionSyncObject = new object();

        /// <summary>
        /// Static lock, so concurrent DestroyCommunication calls cannot both decrement the shared
        /// count or both tear down the same instance.
        /// </summary>
        private static object m_DestroyMutex = new object();

        /// <summary>
        /// The currently registered event handler for a connection loss.
        /// </summary>
        protected DisconnectCallback m_DisconnectHandler;

        public bool DoStatusUpdates {get; set;}

        private int m_BatchReentrancyCounter;

        /// <summary>
        /// Counter for connect operations.
        /// </summary>
        protected int m_ConnectReferenceCounter;

        public object TransactionSyncObject { get { return m_TransactionSyncObject; } }
        internal int ConnectReferenceCounter { get { return this.m_ConnectReferenceCounter; } }

        /// <summary>
        /// Ctor
        /// </summary>
        protected BaseCommunication()
        {
            DoStatusUpdates = false;
            // Create worker thread:
            m_WorkerThread = new Thread(this.CyclicWork);
            m_WorkerThread.Name = "CyclicWork";
            m_WorkerThread.Start();
        }

        /// <summary>
        /// Function to dispose all connect relevant resources.
        /// <para>Used for disconnects.</para>
        /// </summary>
        protected virtual void DisposeConnectRessources()
        {}

        /// <summary>
        /// Destroys the sockets
        /// </summary>
        /// <returns>
        /// true if destroy was successful
        /// false if communication socket does not exist or break failed
        /// </returns>
        public static bool DestroyCommunication()
        {
            lock (m_DestroyMutex)
            {
                if (m_Communication == null)
                {
                    // No instance exists, either because none was created or because an earlier
                    // destroy already removed it.
                    return false;
                }

                // Decrement the instance count by one return if there are still users connected
                if (--m_Communication.InstanceCount > 0)
                {
                    // Other users still hold the instance, so only the count drops and the
                    // connection and worker keep running.
                    return true;
                }

                // Call the disconnect function do disconnect procedure and clean up various socket structures
                m_Communication.HandleDisconnect();

                // Break the thread and shut down
                m_Communication.m_bThreadBreak = true;
                // The worker checks the break flag only between WorkLoop cycles. The join
                // therefore waits for the current cycle to finish, which may include a running
                // transaction or the 10 ms idle sleep.
                m_Communication.m_WorkerThread.Join();

                // Cleared only after the worker has stopped, so a later CreateCommunication builds
                // a fresh instance with its own worker thread.
                m_Communication = null;
            }
            // Everything is Ok.
            return true;
        }
        /// <summary>
        /// Holds the queue monitor from here until the matching EndBatchTransaction. The worker
        /// cannot dequeue while it is held, so transactions posted in between pile up and run after
        /// the last End. Nested pairs work because Monitor is reentrant, and the counter tracks the
        /// depth.
        /// </summary>
        internal void BeginBatchTransaction()
        {
            Monitor.Enter(TransactionSyncObject);
            m_BatchReentrancyCounter++;
            if (m_BatchReentrancyCounter > 1)
            {
                Trace.WriteLine("BeginBatchTransaction reentrantly called! Is this intended?");
            }
            else
            {
                Trace.WriteLine("BeginBatchTransaction called.");
            }
        }
        /// <summary>
        /// Must run on the same thread that called BeginBatchTransaction, because Monitor.Exit
        /// requires the calling thread to own the lock.
        /// </summary>
        internal void EndBatchTransaction()
        {
            m_BatchReentrancyCounter--;
            if (m_BatchReentrancyCounter > 0)
            {
                Trace.WriteLine("EndBatchTransaction reentrantly left! Was the previous reentrant enter intended?");
            }
            else
            {
                Trace.WriteLine("EndBatchTransaction called.");
            }
            Monitor.Exit(TransactionSyncObject);
        }

        /// <summary>
        /// Posts the given data to the transaction queue.
        /// </summary>
        /// <param name="TransactionObject">The transaction that should be added to the queu.</param>
        /// <returns>True if the Transaction could be queued and false otherwise.</returns>
        internal bool PostTransaction(BaseTransaction TransactionObject)
        {
            // The lock keeps Enqueue from racing the worker's Dequeue. While a batch is open on
            // another thread, this waits until the batch ends.
            lock (TransactionSyncObject)
            {
                m_TransactionQueue.Enqueue(TransactionObject);
            }
            return true;
        }
        /// <summary>
        /// Posts the transaction and waits until it has been executed.
        /// </summary>
        /// <param name="TransactionObject">The transaction to execute.</param>
        /// <returns>True if the transaction could be queued.</returns>
        internal bool SendTransaction(BaseTransaction TransactionObject)
        {
            var ret = this.PostTransaction(TransactionObject);
            // The transaction is already queued at this point. Waiting inside a batch would block
            // forever, because the worker needs the lock this thread holds, so this throws
            // instead.
            if (this.m_BatchReentrancyCounter != 0)
            {
                throw new Exception("Deadlock implemented!");
            }
            // Returns after the worker has executed the transaction, or after HandleDisconnect has
            // marked it NotExecuted.
            TransactionObject.WaitUntilExecuted();
            return ret;
        }

        /// <summary>
        /// Handle disconnects. This might be called by the Worker thread (f.i. if a transaction discovers a disconnect)
        /// or by the Application (because the user writes a variable).
        /// </summary>
        protected void HandleDisconnect()
        {
            // Runs under the queue lock so the worker cannot start a new transaction while
            // connection resources are being disposed. Resetting both counters makes IsConnected
            // return false from here on.
            lock (TransactionSyncObject)
            {
                this.m_BatchReentrancyCounter = 0;
                this.m_ConnectReferenceCounter = 0;
                DoStatusUpdates = false;
                this.DisposeConnectRessources();
                // Tell all waiting transactions that we did not execute them at all (hopefully postponing them may help to start from scratch)
                while (this.m_TransactionQueue.Count > 0)
                {
                    BaseTransaction t = this.m_TransactionQueue.Dequeue();
                    // Tell the transactions specifically the status was different from executed. We do this by
                    // making the Worker thread finish all transactions in queue without executing them.
                    t.TransactionStatus = TransactionStatus.NotExecuted;
                    // Waking each drained transaction lets blocked SendTransaction callers return
                    // instead of waiting on work that will never run.
                    t.SetExecutedSignal();
                }
                // Now, Notify the DreamLCClient API that if it wants to, it can clear Stuff like the InstrumentTree and the DataExport subscriptions after any pending transactions are finished.
                // This should prevent race conditions between the user-enqueued Transactions and the disconnect stuff clearing away many object caches the API might be accessing.
                if (this.m_DisconnectHandler != null)
                {
                    // The handler fires at most once per registration. It is cleared after the
                    // call, so it must be set again after reconnecting.
                    this.m_DisconnectHandler();
                    this.m_DisconnectHandler = null;
                }
            }
        }
        /// <summary>
        /// Executes the next transaction in the queue, if any.
        /// </summary>
        /// <returns>True if a transaction was taken from the queue.</returns>
        protected bool ProcessTransactionQueue()
        {
            BaseTransaction t = null;
            // Only the dequeue happens under the lock. The slow web call runs outside it, so
            // posting is not blocked while a transaction executes.
            lock (this.TransactionSyncObject)
            {
                if (this.m_TransactionQueue.Count == 0)
                {
                    return false;
                }
                t = this.m_TransactionQueue.Dequeue();
            }

            // Execute command
            // All exceptions that signal connection loss should be caught in the transactions and signal the status to be disconnected
            try
            {
                t.ExecuteTransaction();
                if (t.TransactionStatus != TransactionStatus.ExecutionSuccess)
                {
                    Trace.WriteLine("TransactionStatus = " + t.TransactionStatus.ToString());
                    if (t.TransactionStatus == TransactionStatus.Disconnected)
                    {
                        // A Disconnected status tears down the whole connection, which also drains
                        // and signals every transaction still in the queue.
                        this.HandleDisconnect();
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("Exception in ProcessTransactionQueue caught!\n" + e.Message);
            }
            
            // Returns true even when the transaction failed, so WorkLoop skips its idle sleep and
            // takes the next item at once.
            return true;
        }

        /// <summary>
        /// Check whether the Socket is already connected to server.
        /// </summary>
        /// <returns>
        /// TRUE if connection is set up
        /// FALSE otherwise.
        /// </returns>
        public virtual bool IsConnected()
        {
            return (this.m_ConnectReferenceCounter > 0);
        }

        /// <summary>
        /// Connect to the server.
        /// </summary>
        /// <returns>
        /// TRUE if connection is successful.
        /// </returns>
        internal bool Connect()
        {
            // Only the first Connect contacts the instrument; later calls just increment the
            // count. If ExecuteConnect fails or throws, the count stays unchanged.
            if (this.IsConnected())
            {
                this.m_ConnectReferenceCounter++;
                return true;
            }
            try
            {
                if (this.ExecuteConnect())
                {
                    this.m_ConnectReferenceCounter = 1;
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                Trace.WriteLine("Failed connect (read license key for connection) due to the following reason:\n" + e.Message);
            }
            return false;
        }

        internal abstract bool ExecuteConnect();
        /// <summary>
        /// Disconnect from DreamICS
        /// </summary>
        /// <returns>
        /// TRUE if disconnected
        /// FALSE otherwise
        /// </returns>
        internal bool Disconnect()
        {
            // Only the last holder actually disconnects. A count of 0 or 1 goes on to
            // ExecuteDisconnect.
            if (this.m_ConnectReferenceCounter > 1)
            {
                this.m_ConnectReferenceCounter--;
                return true;
            }
            try
            {
                if (this.ExecuteDisconnect())
                {
                    HandleDisconnect();
                    return true;
                }
                return false;
            }
            catch(Exception e)
            {
                Trace.WriteLine("Failed to disconnect due to the following reason!\n" + e.Message);
            }
            return false;
        }
        internal abstract bool ExecuteDisconnect();

        /// <summary>
        /// Any objects that want to be notified of a lost connection can register an event here.
        /// </summary>
        /// <param name="DisconnectHandler">The event method that needs to be called when connection loss is detected.</param>
        public void SetDisconnectHandler(DisconnectCallback DisconnectHandler)
        {
            // Only one handler is kept, and setting a new one replaces the previous one.
            this.m_DisconnectHandler = DisconnectHandler;
        }

        private Thread m_WorkerThread;
        private bool m_bThreadBreak;

        /// <summary>
        /// Exceptions from a cycle are swallowed so the worker keeps looping until the break flag
        /// is set.
        /// </summary>
        private void CyclicWork()
        {
            while (!m_bThreadBreak)
            {
                try
                {
                    WorkLoop();
                }
                catch (Exception)
                {}
            }
        }
        /// <summary>
        /// One cycle of the worker thread.
        /// </summary>
        protected virtual void WorkLoop()
        {
            // Idle pause when the queue was empty, which stops the loop from spinning.
            Thread.Sleep(10);
        }
    }
}
