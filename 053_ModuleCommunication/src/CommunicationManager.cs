using System;
using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics;

namespace ModuleCommunication
{
    /// <summary>
    /// CommunicationManager is the implementation of the communication between the protocol and the LD module.
    /// The communication is implemented as singelton, to setup the used formatter and transport layer call 
    /// SetParameters(string formatter, string transportLayer, Dictionary options) first. If this function is not called a default
    /// SimulationFormatter will be set. Here all needed CommunicationTransaction can be forwarded. They will be translated into the used
    /// format by the formatter class and send by the transport layer.
    /// Additionally a background thread for cyclic functions is running to ensure that timeouts of transactions or read timeout of 
    /// commands can be detected.
    /// </summary>
    public class CommunicationManager : BaseCommunication
    {
        /// <summary>
        /// Volatile so the unlocked null check in GetInstance never sees a half-built instance.
        /// </summary>
        private static volatile CommunicationManager s_instance = null;
        private static Object s_creationSyncObject = new Object();
        /// <summary>
        /// Defaults used by GetInstance. With s_transport null no type name matches it, so only the
        /// formatter is chained.
        /// </summary>
        private static string s_formatter = "SimulationFormatter";
        private static string s_transport = null;
        private static Dictionary<string, object> s_options = new Dictionary<string, object>();
        private string m_lastTransaction;

        /// <summary>
        /// Contains all ongoing transactions, where state was already sent to the module. Keyed by message-id.
        /// </summary>
        private Dictionary<string, CommunicationTransaction> m_transactions = new Dictionary<string, CommunicationTransaction>();

        /// <summary>
        /// Interval for the cyclic checks in WorkLoop. Timeouts are therefore detected up to about
        /// one second late.
        /// </summary>
        private static TimeSpan s_limit = new TimeSpan(0, 0, 1);
        private Stopwatch m_lastValidationStopWatch = new Stopwatch();
        protected BaseFormatter m_next;
        private DataPackageOperatorRunMode m_runMode;

        /// <summary>
        /// DataPackage operators running during the connection, based on runmode an file will be delivered.
        /// This could handling of an Alghorithm or the interception of an incomming file
        /// </summary>
        private Dictionary<string, DataPackageOperator> m_dataPackageOperators;
        
        /// <summary>
        /// Constructor
        /// </summary>
        internal CommunicationManager()
        {
            // the CommunicationManager is created internal to protect it from direct instanziation by the client
            Initialize(s_formatter, s_transport, s_options);
        }

        /// <summary>
        /// Constructor for the CommunicationManager
        /// </summary>
        /// <param name="formatter">Formatter that should be used</param>
        /// <param name="transport">TransportLayer that should be used</param>
        /// <param name="options">Options for the TransportLayer and the Formatter.
        /// The Properties must be name after the scheme CLASSNAME.PROPERTYNAME.
        /// The following properties of the CommunicationManager can be set: SimulationFile</param>
        public CommunicationManager(string formatter, string transport, Dictionary<string, object> options)
        {
            // An instance built here is not s_instance, so it never broadcasts
            // ModuleStatusReceived or the Disconnected event. It still reads the static s_options
            // in ExecuteConnect.
            Initialize(formatter, transport, options);
        }

        /// <summary>
        /// Initialize CommunicationManager for setup
        /// </summary>
        /// <param name="formatter">Formatter that should be used</param>
        /// <param name="transport">TransportLayer that should be used</param>
        /// <param name="options">Options for the TransportLayer and the Formatter.
        /// The Properties must be name after the scheme CLASSNAME.PROPERTYNAME.
        /// The following properties of the CommunicationManager can be set: SimulationFile</param>
        private void Initialize(string formatter, string transport, Dictionary<string, object> options)
        {
            // create data package handler
            m_dataPackageOperators = new Dictionary<string, DataPackageOperator>();

            // clear last transaction
            m_lastTransaction = null;

            // reset cyclic stopwatch
            m_lastValidationStopWatch.Reset();
            // The first cyclic check runs about one second after initialization.
            m_lastValidationStopWatch.Start();

            // look for the named formatter in the loaded assemblies
            BaseFormatter formatterInstance = null;
            BaseTransportLayer transportInstance = null;
            // Only assemblies accepted by IsFldAssembly are searched. Type.Name is the simple name
            // without namespace, so if several types share a name, the last one found wins.
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (CommunicationHelper.IsFldAssembly(assembly))
                {
                    Type[] types = assembly.GetTypes();
                    foreach (Type type in types)
                    {
                        // finded the class
                        if (type.Name == formatter)
                        {
                            formatterInstance = Activator.CreateInstance(type) as BaseFormatter;
                            formatterInstance.Initialize(options);
                        }
                        if (type.Name == transport)
                        {
                            transportInstance = Activator.CreateInstance(type) as BaseTransportLayer;
                            transportInstance.Initialize(options);
                        }
                    }
                }
            }
            // if a formatter was created organize it in chain
            if ((formatterInstance != null) && (transportInstance == null))
            {
                m_next = formatterInstance;
                formatterInstance.Next = null;
                formatterInstance.Previous = this;
            }
            else if ((formatterInstance != null) && (transportInstance != null))
            {
                m_next = formatterInstance;
                formatterInstance.Next = transportInstance;
                transportInstance.Previous = formatterInstance;
                formatterInstance.Previous = this;
            }
            // register at event manager to detect the sent events
            Initialize();
        }

        /// <summary>
        /// Sets the formatter and the transport layer that should be used
        /// </summary>
        /// <param name="formatter">Name of the formatter</param>
        /// <param name="transportLayer">Name of the transport layer</param>
        public static void SetParameters(string formatter, string transportLayer, Dictionary<string, object> options)
        {
            // Only an instance created after this call (through GetInstance after
            // DestroyCommunication) uses the new formatter and transport. The options are also
            // read at every ExecuteConnect, so they change the run mode of existing instances too.
            s_formatter = formatter;
            s_transport = transportLayer;
            s_options = options;
        }

        /// <summary>
        /// Return an instance of  the Communication Manager. CommunicationManager is a Singleton. THe format and 
        /// TransportLayer can be set by SetParameters
        /// </summary>
        /// <returns>The instance of the CommunicationManager</returns>
        public static CommunicationManager GetInstance()
        {
            // Double-checked locking: the lock is taken only while no instance exists.
            if (s_instance == null)
            {
                lock (s_creationSyncObject)
                {
                    if (s_instance == null)
                    {
                        s_instance = new CommunicationManager();
                    }
                }
            }
            return s_instance;
        }

        /// <summary>
        /// DestroyCommunication destroys the communication object
        /// </summary>
        /// <returns></returns>
        public static bool DestroyCommunication()
        {
            // Requires an existing instance. The worker gets five seconds to stop before it is
            // aborted. Clearing s_instance makes the next GetInstance build a new manager from the
            // current static parameters.
            lock (s_creationSyncObject)
            {
                s_instance.m_bThreadBreak = true;
                if (!s_instance.m_WorkerThread.Join(5000))
                {
                    Trace.WriteLine("killing m_WorkerThread thread");
                    s_instance.m_WorkerThread.Abort();
                }
                s_instance = null;
                
                return true;
            }
        }

        /// <summary>
        /// DestroyCommunicationInstance destroys the communication object on instance level
        /// </summary>
        /// <returns></returns>
        public bool DestroyCommunicationInstance()
        {
            // Stops only this instance's worker. s_instance is left untouched.
            lock (s_creationSyncObject)
            {
                m_bThreadBreak = true;
                if (!m_WorkerThread.Join(5000))
                {
                    Trace.WriteLine("killing m_WorkerThread thread");
                    m_WorkerThread.Abort();
                }
                return true;
            }
        }
       
        /// <summary>
        /// Returns if the connection to the module is established
        /// </summary>
        /// <returns>True connection was established</returns>
        public override bool IsConnected()
        {
            return m_next.IsConnected();
        }

        /// <summary>
        /// Function used to connect to the module
        /// </summary>
        /// <returns>True, if the connection is established</returns>
        internal override bool ExecuteConnect()
        {
            // Operators, pending transactions and the blocking marker are reset before every
            // connect, so nothing from an earlier session survives.
            bool result = false;
            // clean up old stuff
            m_dataPackageOperators = new Dictionary<string, DataPackageOperator>();
            m_transactions = new Dictionary<string, CommunicationTransaction>();
            m_lastTransaction = null;

            // forward connection wish to formatter
            if (m_next != null)
            {
                result = m_next.Connect();
            }
            // Only an exact, case-sensitive "WRITE" selects writing simulation data. A missing
            // key, null or any other value gives Validating.
            if ((s_options != null) 
                && s_options.ContainsKey("VirtualMode")
                && (s_options["VirtualMode"]?.ToString() ?? "") == "WRITE")
            {
                m_runMode = DataPackageOperatorRunMode.WritingSimulationData;
            }
            else
            {
                m_runMode = DataPackageOperatorRunMode.Validating;
            }
            // Raised whatever the connect result was.
            EventManager.GetInstance().RaiseEvent(new CommunicationEvent(Communication.Connected,"", null));
            return result;
        }

        internal override bool ExecuteDisconnect()
        {
            // Pending transactions are marked Disconnected before the lower layers are closed.
            HandleDisconnect();
            return m_next.Disconnect();
        }

        public void OnDisconnect(DisconnectReasonType reason)
        {
            HandleDisconnect();

            // Only the singleton announces the disconnect to the application.
            if (this == s_instance)
            {
                EventManager.GetInstance().RaiseEvent(new CommunicationEvent(Communication.Disconnected, "MODULE_DISCONNECTED", reason));
            }
        }

        protected override void HandleDisconnect()
        {
            // destroy all existing nextDataPackageOperators
            lock (m_dataPackageOperators)
            {
                foreach (DataPackageOperator dataPackageOperator in m_dataPackageOperators.Values)
                {
                    dataPackageOperator.DestroyObject();
                }
                m_dataPackageOperators.Clear();
            }

            // stop all ongoing transactions
            lock (m_transactions)
            {
                // ValidateTransaction locks m_transactions again. Monitor locks are re-entrant, so
                // this does not deadlock while the lock is held here.
                foreach (CommunicationTransaction transaction in m_transactions.Values)
                {
                    if (transaction != null)
                    {
                        transaction.TransactionStateChanged(TransactionStatus.Disconnected);
                        // This event carries no message id, so ValidateTransaction finds no
                        // transaction for it.
                        CommunicationEvent evt = new CommunicationEvent(Communication.TransactionNotExecuted, transaction.Name, transaction);
                        EventManager.GetInstance().RaiseEvent(evt);
                        ValidateTransaction(evt);
                    }
                }
                m_lastTransaction = null;
                m_transactions.Clear();
            }
        }

        /// <summary>
        /// Function is used to forward the messages from the client (command or set value) to the transport layer.
        /// The messages are expected in the format query/command format
        /// </summary>
        /// <param name="transaction">Transaction that has to be sent</param>
        /// <returns>status of the transaction after forwarding</returns>
        internal TransactionStatus ForwardTransaction(CommunicationTransaction transaction)
        {
            TransactionStatus result;
            if ((m_next != null) && m_next.IsConnected())
            {
                // generate message id 
                string messageId = m_next.GetNextMessageId();

                lock (m_transactions)
                {
                    transaction.StartProcessDurationStopWatch();
                    // lock serialize
                    transaction.MessageId = messageId;
                    m_transactions[messageId] = transaction;
                    // While m_lastTransaction is set, WorkLoop takes no new transaction from the
                    // queue.
                    if (transaction.ExecutionBehaviour.Blocking != BlockingTransactionType.None)
                    {
                        m_lastTransaction = messageId;
                    }
                }
                // forward message to the layer next to the client
                result = m_next.ForwardMessage(transaction, messageId);

                // remove executed transactions from the queue
                if (transaction.IsExecuted(result))
                {
                    // Any executed status other than the three below is reported as
                    // TansactionDisconnected.
                    Communication evtType = Communication.TansactionDisconnected;
                    switch (result)
                    {
                        case TransactionStatus.ExecutionSuccess:
                            evtType = Communication.TransactionSucceeded;
                            break;
                        case TransactionStatus.ExecutionFailed:
                            evtType = Communication.TransactionFailed;
                            break;
                        case TransactionStatus.NotExecuted:
                            evtType = Communication.TransactionNotExecuted;
                            break;
                    }

                    CommunicationEvent evt = new CommunicationEvent(evtType, transaction.Name, transaction, messageId);
                    EventManager.GetInstance().RaiseEvent(evt);
                    // Removes the transaction from m_transactions and updates the data package
                    // operators.
                    ValidateTransaction(evt);
                }
            }
            else
            {
                // not connected
                string ErrorMessage = CommunicationHelper.FormatString(Properties.Resources.transaction_failure_not_connected, transaction);
                EventManager.GetInstance().RaiseEvent(new CommunicationEvent(Communication.AuditMessage, "", new Object[] { AuditMessageLevel.Service, ErrorMessage }));
                // A transaction that is not connected is never registered, so it can neither block
                // the queue nor time out.
                result = TransactionStatus.NotExecuted;
            }
            return result;
        }

        /// <summary>
        /// Function used to forward a received transcation
        /// </summary>

        public void MessageReceived(CommunicationEvent evt)
        {

            if (evt != null)
            {
                switch (evt.Type)
                {
                    case Communication.ModuleStatusReceived:
                        // Every instance validates the status, where it counts as
                        // ExecutionSuccess, but only the singleton broadcasts it.
                        if (s_instance == this)
                        {
                            EventManager.GetInstance().RaiseEvent(evt);
                        }
                        ValidateTransaction(evt);
                        break;

                    case Communication.TransactionExecuting:
                    case Communication.TransactionSucceeded:
                    case Communication.TransactionFailed:
                    case Communication.TransactionTimeout:
                    case Communication.MissingData:
                        EventManager.GetInstance().RaiseEvent(evt);
                        ValidateTransaction(evt);
                        break;

                    case Communication.DataPackageReceived:
                        EventManager.GetInstance().RaiseEvent(evt);

                        lock (m_dataPackageOperators)
                        {
                            // Packages are routed by evt.Name to the operator stored under that
                            // identifier. Unknown or empty names are only broadcast.
                            if ((!String.IsNullOrEmpty(evt.Name)) && m_dataPackageOperators.ContainsKey(evt.Name))
                            {
                                m_dataPackageOperators[evt.Name].Update(evt.AdditionalData as DataPackage);
                            }
                        }
                        ValidateTransaction(evt);
                        break;

                    default:
                        EventManager.GetInstance().RaiseEvent(evt);
                        break;
                }
            }
        }

        protected override void WorkLoop()
        {
            // first process all outstanding transactions to refresh lastMessageId to be able to wait for connection closed acknowledge of PUT MODE DISCONNECTED.
            if (m_lastTransaction == null)
            {
                if (ProcessTransactionQueue() == false)
                {
                    base.WorkLoop();
                }
            }
            else base.WorkLoop();

            // validate the ongoing data packages and queued transaction
            if (m_lastValidationStopWatch.Elapsed > s_limit)
            {
                CheckForTimeout();
                List<CommunicationEvent> eventList = new List<CommunicationEvent>();

                lock (m_dataPackageOperators)
                {
                    foreach (DataPackageOperator package in m_dataPackageOperators.Values)
                    {
                        eventList.AddRange(package.CyclicWork());
                    }
                }

                // Events are dispatched after the lock is released and the enumeration has ended.
                // Validation can remove operators, which would break an enumeration still in
                // progress.
                foreach (CommunicationEvent evt in eventList)
                {
                    MessageReceived(evt);
                }
                m_lastValidationStopWatch.Reset();
                m_lastValidationStopWatch.Start();
            }
        }

        /// <summary>
        /// Chech if the transcation is executed
        /// </summary>
        /// <param name="evt"></param>
        private void ValidateTransaction(CommunicationEvent evt)
        {       
            string messageId = evt.MessageId;

            // Event types not listed below, such as DataPackageReceived and MissingData, leave
            // the state Undefined.
            TransactionStatus state = TransactionStatus.Undefined;
            switch (evt.Type)
            {
                case Communication.TransactionExecuting:
                    state = TransactionStatus.Executing;
                    break;
                case Communication.TansactionDisconnected:
                    state = TransactionStatus.Disconnected;
                    break;
                case Communication.TransactionFailed:
                    state = TransactionStatus.ExecutionFailed;
                    break;
                case Communication.TransactionForwarded:
                    state = TransactionStatus.Forwarded;
                    break;
                case Communication.TransactionTimeout:
                    state = TransactionStatus.Timeout;
                    break;
                case Communication.TransactionNotExecuted:
                    state = TransactionStatus.NotExecuted;
                    break;
                case Communication.TransactionSucceeded:
                case Communication.ModuleStatusReceived:
                    state = TransactionStatus.ExecutionSuccess;
                    break;
            }

            CommunicationTransaction transaction = null;
            lock (m_transactions)
            {
                if (!String.IsNullOrEmpty(messageId))
                {
                    if (m_transactions.ContainsKey(messageId))
                    {
                        transaction = m_transactions[messageId];
                    }
                }
            }
            if (transaction != null)
            {
                // check if transaction is executed
                if (transaction.IsBlocking() && (!transaction.IsBlocking(state)))
                {
                    lock (m_transactions)
                    {
                        if (m_lastTransaction == messageId)
                        {
                            m_lastTransaction = null;
                        }
                    }
                }
            
                if (transaction.IsExecuted(state))
                {
                    // remove transaction from queue
                    lock (m_transactions)
                    {
                        if (m_transactions.ContainsKey(messageId))
                        {
                            m_transactions.Remove(messageId);
                        }
                    }
                }
                // Applied even when the state is Undefined, after the transaction may already have
                // been removed.
                transaction.TransactionStateChanged(state, evt.AdditionalData);

                // handle start, stop and abort acquisition
                ValidateDataPackageOperator(transaction, state);
            }
        }

        /// <summary>
        /// Function is called for every transaction, and starts or stops the reception of the related files. 
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="status"></param>
        private void ValidateDataPackageOperator(CommunicationTransaction transaction, TransactionStatus status)
        {
            // start recieving the result file 
            if (transaction is SpectrumTransaction)
            {
                // SAG SPEKTROMETER - upload sweep
                SpectrumTransaction acqTransaction = transaction as SpectrumTransaction;
                // Executing or Forwarded (re)creates the scan operator. Every other state,
                // including success and Undefined, destroys it.
                if ((status == TransactionStatus.Executing) || (status == TransactionStatus.Forwarded))
                {
                    StartSpectrenScan(acqTransaction, acqTransaction.DataPackageIdentifier, acqTransaction.Filename);
                }
                else
                {
                    StopSpectrenScan(acqTransaction, acqTransaction.DataPackageIdentifier);
                }
            }
            // SAG START ACQUSISTION - UPLOAD FILE
            else if (transaction is StartAcqTransaction)
            {
                // Acquisition data is collected only after the start command succeeded.
                if (status == TransactionStatus.ExecutionSuccess)
                {
                    StartAcqTransaction startAcq = transaction as StartAcqTransaction;
                    StartAcquisition(startAcq, startAcq.DataPackageIdentifier, startAcq.Filename);
                }
            }
            // stop SAG START ACQUISTION - UPLOAD FILE
            else if (transaction is StopAcqTransaction)
            {
                // Runs for every state update of a stop transaction, not only on success.
                StopAcqTransaction stopAcq = transaction as StopAcqTransaction;
                StopAcquisition(stopAcq, stopAcq.DataPackageIdentifier);
            }
            // SAG TERMINATE ALL DATA TRANSACTIONS
            else if (transaction is TerminateAllDataTransactions)
            {
                RemoveAllDataPackageOperators();
            }
            else if (transaction is HoldTransaction)
            {
                // Hold and Continue only suspend or resume the operators' timeouts. The operators
                // themselves stay in place.
                if (status == TransactionStatus.ExecutionSuccess)
                {
                    lock (m_dataPackageOperators)
                    {
                        foreach (DataPackageOperator operators in m_dataPackageOperators.Values)
                        {
                            operators.SupressTimeout();
                        }
                    }                    
                }
            }
            else if (transaction is ContinueTransaction)
            {
                if (status == TransactionStatus.ExecutionSuccess)
                {
                    lock (m_dataPackageOperators)
                    {
                        foreach (DataPackageOperator operators in m_dataPackageOperators.Values)
                        {
                            operators.ReleaseTimeout();
                        }
                    }
                }
            }
        }

        private void StartSpectrenScan(CommunicationTransaction transaction, String packageIdentifier, String filename)
        {
            // create new data package operator
            DataPackageOperator newOperator = new DataPackageOperator(m_runMode, filename, transaction);
            lock (m_dataPackageOperators)
            {
                // always override last, a scan can be stopped by abort
                m_dataPackageOperators[packageIdentifier] = newOperator;
            }
        }

        private void StopSpectrenScan(CommunicationTransaction transaction, String packageIdentifier)
        {
            RemoveDataPackageOperator(packageIdentifier);
        }

        private void StartAcquisition(CommunicationTransaction transaction, String packageIdentifier, String filename)
        {
            // create new data package operator
            DataPackageOperator newOperator = new DataPackageOperator(m_runMode, filename, transaction);
            lock (m_dataPackageOperators)
            {
                // always override last, a scan can be stopped by abort
                m_dataPackageOperators[packageIdentifier] = newOperator;
            }
        }

        private void StopAcquisition(CommunicationTransaction transaction, String packageIdentifier)
        {
            RemoveDataPackageOperator(packageIdentifier);
        }

        private void RemoveDataPackageOperator(String identifier)
        {
            lock (m_dataPackageOperators)
            {
                if(m_dataPackageOperators.ContainsKey(identifier))
                {
                    m_dataPackageOperators[identifier].DestroyObject();
                    m_dataPackageOperators.Remove(identifier);
                }
            }
        }

        private void RemoveAllDataPackageOperators()
        {
            lock (m_dataPackageOperators)
            {
                foreach (DataPackageOperator op in m_dataPackageOperators.Values)
                {
                    op.DestroyObject();
                }
                m_dataPackageOperators.Clear();
            }
        }

        /// <summary>
        /// The function ensures that no message is beeing stuck forever. It checks the transactions and read the transactions from the queue
        /// but it does not reset the nextProcessor, this must be done in the implementaiton of the layer
        /// </summary>
        private void CheckForTimeout()
        {
            // A snapshot is taken because raising a timeout runs ValidateTransaction, which can
            // remove entries from m_transactions.
            List<CommunicationTransaction> validationList = new List<CommunicationTransaction>();
            lock (m_transactions)
            {
                foreach (CommunicationTransaction transaction in m_transactions.Values)
                {
                    validationList.Add(transaction);
                }
            }

            foreach (CommunicationTransaction transaction in validationList)
            {
                if (transaction != null && transaction.ExecutionBehaviour != null)
                {
                    TimeSpan duration = transaction.GetProcessTime();
                    ExecutionBehaviour behaviour = transaction.ExecutionBehaviour;
                    bool isElapsed = false;
                    // The duration counts from forwarding. With the default 5 s/10 s,
                    // UntilExecuting times out a Forwarded transaction at over 5 s, and an
                    // Executing one only at over 10 s. UntilExecuted uses only the 10 s limit.
                    // Other blocking types and unlisted statuses never time out here.
                    switch (behaviour.Blocking)
                    {
                        case BlockingTransactionType.UntilExecuting:
                            switch (transaction.TransactionStatus)
                            {
                                case TransactionStatus.BeforeExecution:
                                case TransactionStatus.Later:
                                case TransactionStatus.Forwarded:
                                    {
                                        isElapsed = (duration > behaviour.MaxDurationUntilExecuting)
                                                    || (duration > behaviour.MaxDurationUntilExecuted);
                                        break;
                                    }
                                case TransactionStatus.Executing:
                                    {
                                        isElapsed = (duration > behaviour.MaxDurationUntilExecuted);
                                        break;
                                    }
                            }
                            break;

                        case BlockingTransactionType.UntilExecuted:
                            switch (transaction.TransactionStatus)
                            {
                                case TransactionStatus.BeforeExecution:
                                case TransactionStatus.Later:
                                case TransactionStatus.Forwarded:
                                case TransactionStatus.Executing:
                                    {
                                        isElapsed = (duration > behaviour.MaxDurationUntilExecuted);
                                        break;
                                    }
                            }
                            break;
                    }
                    if (isElapsed)
                    {
                        CommunicationEvent evt = new CommunicationEvent(Communication.TransactionTimeout, transaction.Name, transaction, transaction.MessageId);
                        // Routed through MessageReceived so the timeout is broadcast and validated
                        // like a module reply.
                        MessageReceived(evt);
                    }
                }
            }
        }
    }
}
