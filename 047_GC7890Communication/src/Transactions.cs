/*
 * Wraps single calls on the inherited m_Communication object in transaction classes, for
 * connecting, licensing, status polling, configuration checks, methods, commands, valves and data
 * subscription. Each override of ExecuteTransactionWorkerCode first calls the base version, then
 * makes its call. Query results go into private fields that read-only properties expose after
 * execution, and the bool return reports whether the call succeeded. Most classes log a
 * SoapException to Trace and rethrow it as a WebException with a nested IOException.
 * Transaction_HandleGCStatusRequest keeps a static pending flag that its PostTransaction sets and
 * its execution clears, so the flag is shared by every instance.
 */
using System;
using System.Diagnostics;
using System.Net;
using GC7890ConfigHelper;
using GC7890Helper;
using Agilent.Analytical.WS7890.Client;

namespace GC7890Communication
{
    /// <summary>
    /// Delegate for error handling for Transactions
    /// </summary>
    public delegate void ErrorHandler();

    /// <summary>
    /// Delegate called when the connection is closed.
    /// </summary>
    public delegate void DisconnectCallback();

    /// <summary>
    /// Delegate for service audit messages.
    /// </summary>
    /// <param name="msg"></param>
    public delegate void ServiceAuditMessage(string msg);

    /// <summary>
    /// Transaction for connecting to the GC.
    /// </summary>
    public class Transaction_Connect : BaseTransaction
    {
        public Transaction_Connect() { }

        /// <summary>
        /// A false result from Connect is turned into a thrown WebException, so this method never
        /// returns false: it either returns true or throws.
        /// </summary>
        internal override bool ExecuteTransactionWorkerCode() {
            base.ExecuteTransactionWorkerCode(); // Call the base classes ExecuteTransactionWorkerCode
            if ( ! m_Communication.Connect() ) {
                throw new WebException("Connect failed!\n", new System.IO.IOException("Dummy"));
            }
            return true;
        }
    }

    /// <summary>
    /// Transaction for disconnecting from the GC.
    /// </summary>
    public class Transaction_Disconnect : BaseTransaction
    {
        public Transaction_Disconnect()
        {}
        
        /// <summary>
        /// Mirrors Transaction_Connect: a false result from Disconnect becomes a WebException, so
        /// the only value this method returns is true.
        /// </summary>
        internal override bool ExecuteTransactionWorkerCode() {
            base.ExecuteTransactionWorkerCode(); // Call the base classes ExecuteTransactionWorkerCode
            if (!m_Communication.Disconnect()) {
                throw new WebException("Disconnect failed!\n", new System.IO.IOException("Dummy"));
            }
            return true;
        }
    }

    /// <summary>
    /// Transaction for checking whether the GC is connected.
    /// </summary>
    public class Transaction_IsConnected : BaseTransaction
    {
        /// <summary>
        /// Holds false until the transaction has executed, because m_bIsConnected is only written
        /// in ExecuteTransactionWorkerCode.
        /// </summary>
        public bool IsConnected
        { get { return m_bIsConnected; } }
        private bool m_bIsConnected;

        public Transaction_IsConnected()
        {
        }

        /// <summary>
        /// The return value only says that the query ran and is true even when the GC is not
        /// connected. Callers must read IsConnected for the answer. Exceptions from IsConnected are
        /// not caught here.
        /// </summary>
        internal override bool ExecuteTransactionWorkerCode() {
            base.ExecuteTransactionWorkerCode(); // Call the base classes ExecuteTransactionWorkerCode
            m_bIsConnected = m_Communication.IsConnected();
            return true;
        }

    }

    /// <summary>
    /// Transaction for handling an established connection in the device manager.
    /// On success the status updates are enabled.
    /// </summary>
    public class Transaction_ConnectionEstablished : BaseTransaction
    {
        public IDeviceManager m_DeviceManager;
        public Transaction_ConnectionEstablished(IDeviceManager DeviceManager)
        {
            m_DeviceManager = DeviceManager;
        }

        /// <summary>
        /// Any exception from the device manager is caught, logged to Trace and reported as false
        /// instead of propagating. Status updates are switched on only when
        /// HandleConnectionEstablished returns true, so a failed or throwing handler leaves
        /// DoStatusUpdates untouched.
        /// </summary>
        internal override bool ExecuteTransactionWorkerCode() {
            base.ExecuteTransactionWorkerCode(); // Call the base classes ExecuteTransactionWorkerCode
            
            try {
                bool ReturnStatus = m_DeviceManager.HandleConnectionEstablished();
                if (ReturnStatus) {
                    // The flag is set on the object returned by the static
                    // Communication.GetCommunication(), not on the inherited m_Communication field
                    // used by the other transactions.
                    Communication comm = Communication.GetCommunication();
                    comm.DoStatusUpdates = true;
                }
                return ReturnStatus;
            }
            catch( Exception ex ) {
                Trace.WriteLine("Exception on call to ConnectionEstablished():\n" + ex.Message);
                return false;
            }
        }
    }

    /// <summary>
    /// Transaction for requesting a privilege level (license) from the GC.
    /// </summary>
    public class Transaction_SetPrivilegeLevel : BaseTransaction
    {
        public PrivilegeLevel PrivilegeLevel
        {
            get { return m_PrivilegeLevel; }
            set { m_PrivilegeLevel = value; }
        }
        
        /// <summary>
        /// Defaults to Ownership, so the parameterless constructor requests ownership.
        /// </summary>
        private PrivilegeLevel m_PrivilegeLevel = Agilent.Analytical.WS7890.Client.PrivilegeLevel.Ownership;

        public bool ForceDisconnect
        {
            get { return m_bForceDisconnect; }
            set { m_bForceDisconnect = value; }
        }

        /// <summary>
        /// Defaults to true, so with the parameterless constructor any licensing failure throws
        /// instead of returning false.
        /// </summary>
        private bool m_bForceDisconnect = true;

        public Transaction_SetPrivilegeLevel()
        {
        }

        /// <summary>
        /// Chaining to this() runs the empty constructor first, and then both field defaults are
        /// overwritten by the arguments.
        /// </summary>
        public Transaction_SetPrivilegeLevel(PrivilegeLevel PrivLevel, bool bForceDisconnect)
            : this()
        {
            m_PrivilegeLevel = PrivLevel;
            m_bForceDisconnect = bForceDisconnect;
        }

        /// <summary>
        /// Trace of the four outcomes: RequestLicense true returns true; false with ForceDisconnect
        /// true throws WebException; false with ForceDisconnect false returns false; a
        /// SoapException with ForceDisconnect false also returns false and, unlike the forced case,
        /// is not written to Trace.
        /// </summary>
        internal override bool ExecuteTransactionWorkerCode() {
            base.ExecuteTransactionWorkerCode(); // Call the base classes ExecuteTransactionWorkerCode

            try {
                bool bRetValue = m_Communication.RequestLicense(m_PrivilegeLevel);
                // The throw here is inside the try, but it is a WebException, not a SoapException,
                // so the catch below does not intercept it and it reaches the caller.
                if (!bRetValue && m_bForceDisconnect) {
                    throw new WebException("SetPrivilegeLevel failed!\n", new System.IO.IOException("Dummy"));
                }
            
                return bRetValue;
            }
            catch (System.Web.Services.Protocols.SoapException ex) {
                if (m_bForceDisconnect) {
                    Trace.WriteLine("SoapException on call to SetPrivilegeLevel():\n" + ex.Message);
                    throw new WebException("SetPrivilegeLevel failed!\n", new System.IO.IOException("Dummy"));
                }
                else
                    return false;
            }
        }
    }

    /// <summary>
    /// Transaction for checking whether this client has ownership of the GC.
    /// </summary>
    public class Transaction_HasOwnership : BaseTransaction
    {
        public bool HasOwnership
        {
            get { return m_bHasOwnership; }
        }
        
        private bool m_bHasOwnership;

        public Transaction_HasOwnership()
        {
        }

        /// <summary>
        /// Returning true only means the query completed. The ownership answer is in HasOwnership,
        /// which keeps its previous value (false if never run) when a SoapException is thrown.
        /// </summary>
        internal override bool ExecuteTransactionWorkerCode() {
            base.ExecuteTransactionWorkerCode(); // Call the base classes ExecuteTransactionWorkerCode

            try {
                m_bHasOwnership = m_Communication.HasOwnership();
                return true;
            }
            catch (System.Web.Services.Protocols.SoapException ex) {
                Trace.WriteLine("SoapException on call to Transaction_HasOwnership():\n" + ex.Message);
                throw new WebException("Transaction_HasOwnership failed!\n", new System.IO.IOException("Dummy"));
            }
        }
    }

    /// <summary>
    /// Transaction for setting the keyboard lock mode of the GC.
    /// </summary>
    public class Transaction_SetKeyboardLock : BaseTransaction
    {
        private KeyboardLockModeEnum m_LockMode;

        public Transaction_SetKeyboardLock(KeyboardLockModeEnum LockMode)
        {
            m_LockMode = LockMode;
            
        }

        /// <summary>
        /// The result of SetKeyboardLock is returned as is, so a refused lock change yields false
        /// rather than an exception. Only a SoapException is converted to WebException.
        /// </summary>
        internal override bool ExecuteTransactionWorkerCode() {
            base.ExecuteTransactionWorkerCode(); // Call the base classes ExecuteTransactionWorkerCode

            try {
                return m_Communication.SetKeyboardLock (m_LockMode);
            }
            catch (System.Web.Services.Protocols.SoapException ex) {
                Trace.WriteLine("SoapException on call to SetKeyboardLock():\n" + ex.Message);
                throw new WebException("SetKeyboardLock failed!\n", new System.IO.IOException("Dummy"));
            }
        }
    }

    /// <summary>
    /// Transaction for getting the effective configuration of the GC.
    /// </summary>
    public class Transaction_GetEffectiveConfiguration : BaseTransaction
    {
        public GC_Configuration EffectiveConfiguration
        {
            get { return m_EffectiveConfiguration; }
        }

        private GC_Configuration m_EffectiveConfiguration;

        public Transaction_GetEffectiveConfiguration()
        { }

        /// <summary>
        /// The out argument writes straight into m_EffectiveConfiguration. C# requires the callee
        /// to assign an out parameter before it returns normally, so the field is overwritten even
        /// when the call returns false.
        /// </summary>
        internal override bool ExecuteTransactionWorkerCode() {
            base.ExecuteTransactionWorkerCode(); // Call the base classes ExecuteTransactionWorkerCode
            try {
                return m_Communication.GetEffectiveConfiguration(out m_EffectiveConfiguration);
            }
            catch (System.Web.Services.Protocols.SoapException ex) {
                Trace.WriteLine("SoapException on call to GetEffectiveConfiguration():\n" + ex.Message);
                throw new WebException("GetEffectiveConfiguration failed!\n", new System.IO.IOException("Dummy"));
            }
        }
    }

    /// <summary>
    /// Transaction to open communication and get the effective configuration.
    /// </summary>
    public class Transaction_OpenAndGetEffectiveConfiguration : BaseTransaction
    {
        private string m_sIP;
        private uint m_Port;

        public GC_Configuration EffectiveConfiguration
        {
            get { return m_EffectiveConfiguration; }
        }

        private GC_Configuration m_EffectiveConfiguration;

        /// <summary>
        /// The address and port are only stored here. They are used when the transaction executes,
        /// so nothing is opened at construction.
        /// </summary>
        public Transaction_OpenAndGetEffectiveConfiguration(string sIP, uint Port)
        {
            m_sIP = sIP;
            m_Port = Port;
        }

        /// <summary>
        /// Opening and reading the configuration happen in one Communication call, so a single bool
        /// covers both steps, and EffectiveConfiguration is assigned through the out parameter
        /// whenever the call returns normally.
        /// </summary>
        internal override bool ExecuteTransactionWorkerCode() {
            base.ExecuteTransactionWorkerCode(); // Call the base classes ExecuteTransactionWorkerCode
            try {
                return m_Communication.OpenAndGetEffectiveConfiguration(m_sIP, m_Port, out m_EffectiveConfiguration);
            }
            catch (System.Web.Services.Protocols.SoapException ex) {
                Trace.WriteLine("SoapException on call to GetEffectiveConfiguration():\n" + ex.Message);
                throw new WebException("GetEffectiveConfiguration failed!\n", new System.IO.IOException("Dummy"));
            }
        }
    }

    /// <summary>
    /// Delegate to call the communication helper.
    /// </summary>
    /// <param name="StatusTransaction"></param>
    public delegate void CommunicationStatusHandler(Transaction_HandleGCStatusRequest StatusTransaction);

    /// <summary>
    /// Transaction for polling the GC for its status information... 
    /// After Transaction finishes it calls the CommunicationStatusHandler delegate
    /// </summary>
    public class Transaction_HandleGCStatusRequest : BaseTransaction
    {
        /// <summary>
        /// When true, executing also fetches the current GC method into GC_Method. When false,
        /// GC_Method keeps whatever was assigned through its setter or stays null.
        /// </summary>
        public bool UpdateMethod
        {
            get { return m_bUpdateMethod; }
            set { m_bUpdateMethod = value; }
        }

        private bool m_bUpdateMethod;

        public Agilent.Analytical.WS7890.Client.Status GC_Status
        {
            get { return m_GC_Status; }
        }

        private Agilent.Analytical.WS7890.Client.Status m_GC_Status;

        public Agilent.Analytical.WS7890.Client.GC_Configuration EffectiveConfiguration
        {
            get { return m_EffectiveConfiguration; }
        }

        private Agilent.Analytical.WS7890.Client.GC_Configuration m_EffectiveConfiguration;

        public Agilent.Analytical.WS7890.Client.Method GC_Method
        {
            get { return m_GC_Method; }
            set { m_GC_Method = value; }
        }

        private Agilent.Analytical.WS7890.Client.Method m_GC_Method;

        /// <summary>
        /// Static, so one flag serves all instances: PostTransaction sets it to true and the start
        /// of ExecuteTransactionWorkerCode sets it to false. It reads true between posting a status
        /// request and the moment that request begins executing.
        /// </summary>
        static private bool m_bHandleGCStatusRequestPending = false;
        static internal bool HandleGCStatusRequestPending
        {
            get { return m_bHandleGCStatusRequestPending; }
        }

        public Transaction_HandleGCStatusRequest() 
        {
        }

        /// <summary>
        /// bForceMethodUpdate only initialises UpdateMethod. The property can still be changed
        /// before the transaction executes.
        /// </summary>
        public Transaction_HandleGCStatusRequest(bool bForceMethodUpdate) : this()
        {
            m_bUpdateMethod = bForceMethodUpdate;
        }

        internal override bool ExecuteTransactionWorkerCode() {
            base.ExecuteTransactionWorkerCode(); // Call the base classes ExecuteTransactionWorkerCode

            // Cleared before any GC call, so the pending flag drops even when the calls below fail
            // or throw.
            m_bHandleGCStatusRequestPending = false;

            try {
                bool bRetValue = true;

                // The call is placed left of && so that it always runs. If the operands were
                // reversed, short-circuiting would skip later fetches after the first failure.
                // Example: status fetch false gives bRetValue false, yet the configuration and
                // method are still fetched.
                bRetValue = m_Communication.GetGC_Status(out m_GC_Status) && bRetValue;
                bRetValue = m_Communication.GetEffectiveConfiguration(out m_EffectiveConfiguration) && bRetValue;
                if (m_bUpdateMethod) {
                    bRetValue = m_Communication.GetGC_Method(out m_GC_Method) && bRetValue;
                }

                // UpdateStatus receives this transaction, so it can read GC_Status,
                // EffectiveConfiguration and GC_Method. It runs only when every fetch succeeded,
                // and an exception from it is logged and reported as false instead of escaping.
                if (bRetValue) {
                    try {
                        m_Communication.UpdateStatus(this);
                    }
                    catch (Exception ex) {
                        Trace.WriteLine("Unexpected exception on call to ExecuteTransactionWorkerCode()"
                            + " - programmers error:\n" + ex.Message);
                        bRetValue = false;
                    }
                }
                return bRetValue;
            }
            catch (System.Web.Services.Protocols.SoapException ex) {
                Trace.WriteLine("SoapException on call to GetGC_Status():\n" + ex.Message);
                throw new WebException("Connect failed!\n", new System.IO.IOException("Dummy"));
            }
        }

        /// <summary>
        /// The flag is set before base.PostTransaction. If the base version hands the transaction
        /// to another thread, that execution clears the flag, and setting it afterwards could leave
        /// it true with no request waiting.
        /// </summary>
        public override bool PostTransaction() {
            m_bHandleGCStatusRequestPending = true;
            return base.PostTransaction();
        }
    }

    /// <summary>
    /// Transaction for loading the Effective Config from the GC and  
    /// compare with devices' settings.
    /// </summary>
    public class Transaction_CompareConfiguration : BaseTransaction
    {
        private IDeviceManager m_DeviceManager;

        public Transaction_CompareConfiguration(IDeviceManager iDeviceManager)
        {
            m_DeviceManager = iDeviceManager;
        }

        /// <summary>
        /// Reads the GC's effective configuration and builds a ConfigManager from it, then asks
        /// every device in the manager's list to compare itself against it. A full match enables
        /// the device manager's status handler. Any failure disconnects until the connection
        /// reference counter reaches zero, and throws if it does not.
        /// </summary>
        internal override bool ExecuteTransactionWorkerCode() {
            base.ExecuteTransactionWorkerCode(); // Call the base classes ExecuteTransactionWorkerCode

            bool bRetValue = true;

            ConfigManager cm = new ConfigManager();
            try {

                // Load effective configuration from GC
                GC_Configuration HardwareConfig;
                // bRetValue starts as the result of this fetch. CreateConfigFromHardware runs even
                // when the fetch returned false, using whatever the out parameter received.
                bRetValue = m_Communication.GetEffectiveConfiguration(out HardwareConfig);
                cm.CreateConfigFromHardware(HardwareConfig);
            }
            catch (System.Web.Services.Protocols.SoapException ex) {
                Trace.WriteLine("SoapException on call to GetGC_Status():\n" + ex.Message);
                throw new WebException("Connect failed!\n", new System.IO.IOException("Dummy"));
            }
            
            // Check to be sure that the configurations are proper.
            try {
                foreach (ICmDevice Device in m_DeviceManager.DeviceList) {

                    // CompareConfig is evaluated before && so that every device is compared even
                    // after an earlier mismatch. Example: three devices returning true, false and
                    // true leave bRetValue false after calling all three.
                    bRetValue = Device.CompareConfig(cm) && bRetValue;
                }
            }
            catch(Exception) {
                // An exception from any device, or from reading DeviceList, counts as a mismatch
                // and goes into the disconnect path below.
                bRetValue = false;
            }

            if (bRetValue) {
                m_DeviceManager.EnableStatusHandler();
            }
            else {
                // Dump the reference counter...
                while (m_Communication.ConnectReferenceCounter > 0 && m_Communication.Disconnect()) {
                }
                // The loop above ends either when the counter is no longer positive or when
                // Disconnect returns false. Any non-zero count left over, including a negative
                // one, is raised as a WebException, so the method returns false only after a clean
                // disconnect.
                if (m_Communication.ConnectReferenceCounter != 0) {
                    throw new WebException("Disconnect failed!\n", new System.IO.IOException("Dummy"));
                }
            }
            return bRetValue;
        }
    }

    /// <summary>
    /// Transaction for getting current GC method.
    /// </summary>
    public class Transaction_GetMethod : BaseTransaction
    {
        private Agilent.Analytical.WS7890.Client.Method m_GC_Method;

        public Agilent.Analytical.WS7890.Client.Method GC_Method
        {
            get { return m_GC_Method; }
        }

        public Transaction_GetMethod()
            : base()
        {
        }
        
        /// <summary>
        /// Returns the result of GetGC_Method, and GC_Method receives the out value whenever the
        /// call returns normally.
        /// </summary>
        internal override bool ExecuteTransactionWorkerCode()
        {
            base.ExecuteTransactionWorkerCode(); // Call the base classes ExecuteTransactionWorkerCode
            try {
                return m_Communication.GetGC_Method(out m_GC_Method);
            }
            catch (System.Web.Services.Protocols.SoapException ex) {
                Trace.WriteLine("SoapException on call to GetGC_Method():\n" + ex.Message);
                throw new WebException("GetGC_Method failed!\n", new System.IO.IOException("Dummy"));
            }
        }
    }

    /// <summary>
    /// Transaction to set the GC method and the user configuration on the GC.
    /// </summary>
    public class Transaction_SetMethodAndConfig : BaseTransaction
    {
        private Agilent.Analytical.WS7890.Client.Method m_GC_Method;
        private VariableConfiguration m_VariableConfiguration;

        /// <summary>
        /// The method is sent as given except for PostRunHoldTime, which is forced to zero here at
        /// construction. MethodToSend and its GC member must be non-null, or this constructor
        /// throws a NullReferenceException.
        /// </summary>
        public Transaction_SetMethodAndConfig 
            (Agilent.Analytical.WS7890.Client.Method MethodToSend,
            VariableConfiguration variableConfigurationToSend)
        {
            m_GC_Method = MethodToSend;
            m_GC_Method.GC.PostRunHoldTime = 0;  // Not yet support in the 789x
            m_VariableConfiguration = variableConfigurationToSend;
        }

        internal override bool ExecuteTransactionWorkerCode() {
            base.ExecuteTransactionWorkerCode(); // Call the base classes ExecuteTransactionWorkerCode
            try {
                // The method is sent first and the user configuration second. Because
                // SetUserConfiguration sits left of &&, it runs even when SetGC_Method returned
                // false, and the result is true only if both succeed.
                bool bRetValue = m_Communication.SetGC_Method(m_GC_Method);
                bRetValue = (m_Communication.SetUserConfiguration(m_VariableConfiguration) && bRetValue);
                return bRetValue;
            }
            catch (System.Web.Services.Protocols.SoapException exception) {
                Trace.WriteLine("SoapException on call to SetMethodAndConfig():\n" + exception.Message);
                throw new WebException("SetMethodAndConfig failed!\n", 
                    new System.IO.IOException("Dummy"));
            }
        }
    }

    /// <summary>
    /// Transaction to set GC method on GC.
    /// </summary>
    public class Transaction_SetMethod : BaseTransaction
    {
        private Agilent.Analytical.WS7890.Client.Method m_GC_Method;

        /// <summary>
        /// Same construction rule as Transaction_SetMethodAndConfig: PostRunHoldTime is zeroed
        /// before the method is stored, and a null method or null GC member throws here.
        /// </summary>
        public Transaction_SetMethod(Agilent.Analytical.WS7890.Client.Method MethodToSend)
        {
            m_GC_Method = MethodToSend;
            m_GC_Method.GC.PostRunHoldTime = 0;  // Not yet support in the 789x
        }

        internal override bool ExecuteTransactionWorkerCode()
        {
            base.ExecuteTransactionWorkerCode(); // Call the base classes ExecuteTransactionWorkerCode
            try
            {
                return m_Communication.SetGC_Method(m_GC_Method);
            }
            catch (System.Web.Services.Protocols.SoapException exception)
            {
                Trace.WriteLine("SoapException on call to SetMethod():\n" + exception.Message);
                throw new WebException("SetMethod failed!\n",
                    new System.IO.IOException("Dummy"));
            }
        }
    }

    /// <summary>
    /// Transaction for sending a start request to the GC.
    /// </summary>
    public class Transaction_GC_StartRequest : BaseTransaction
    {
        private Agilent.Analytical.WS7890.Client.StartRequest m_StartRequest;
        
        public Transaction_GC_StartRequest(Agilent.Analytical.WS7890.Client.StartRequest startRequest)
        {
            m_StartRequest = startRequest;
        }

        /// <summary>
        /// The start request object is passed through unchanged, and the bool result of
        /// GC_StartRequest is returned directly.
        /// </summary>
        internal override bool ExecuteTransactionWorkerCode() {
            base.ExecuteTransactionWorkerCode(); // Call the base classes ExecuteTransactionWorkerCode
            
            try {
                return m_Communication.GC_StartRequest(m_StartRequest);
            }
            catch (System.Web.Services.Protocols.SoapException ex) {
                Trace.WriteLine("SoapException on call to GC_StartRequest(...):\n" + ex.Message);
                throw new WebException("GC_StartRequest failed!\n", new System.IO.IOException("Dummy"));
            }
        }
    }

    /// <summary>
    /// Transaction for sending a command to the GC.
    /// </summary>
    public class Transaction_GC_Command : BaseTransaction
    {
        /// <summary>
        /// The aliases share underlying values with the first five names (ContinueInjection 0,
        /// StopRun 1, AlsAbort 2, PrepareSamples 3, Prepare 4), so for example RunStop, PostRunStop
        /// and StopRun are the same value. ToString on such a value may give any of its names.
        /// </summary>
        public enum Type {
            ContinueInjection,
            StopRun,
            AlsAbort,
            PrepareSamples,
            Prepare,
            // the names the driver (040) and the sequencer (046) use for the same commands
            RunStop = StopRun,
            PostRunStop = StopRun,
            HALT_INJECT = AlsAbort,
            Advance = PrepareSamples,
            Inject = ContinueInjection,
            Prepared = Prepare,
        } ;

        private Type m_Command;

        public Transaction_GC_Command(Type Command)
        {
            m_Command = Command;
        }

        internal override bool ExecuteTransactionWorkerCode() {
            base.ExecuteTransactionWorkerCode(); // Call the base classes ExecuteTransactionWorkerCode
            
            try {
                // Only the enum value is passed, so aliased names send the same command as their
                // base name.
                return m_Communication.GC_Command (m_Command);
            }
            catch (System.Web.Services.Protocols.SoapException ex) {
                Trace.WriteLine("SoapException on call to GC_Command(...):\n" + ex.Message);
                throw new WebException("GC_Command failed!\n", new System.IO.IOException("Dummy"));
            }
        }
    }

    /// <summary>
    /// Transaction for setting the valve states of the GC.
    /// </summary>
    public class Transaction_Set_Vavles : BaseTransaction
    {
        private SetValveStatusRequestValve[] m_SetValveRequest;

        public Transaction_Set_Vavles(SetValveStatusRequestValve[] setValveRequest)
        {
            m_SetValveRequest = setValveRequest;
        }

        /// <summary>
        /// The valve array is forwarded as one request, so success or failure covers all listed
        /// valves together.
        /// </summary>
        internal override bool ExecuteTransactionWorkerCode() {
            base.ExecuteTransactionWorkerCode(); // Call the base classes ExecuteTransactionWorkerCode

            try {
                return m_Communication.SetValves(m_SetValveRequest);
            }
            catch (System.Web.Services.Protocols.SoapException ex) {
                Trace.WriteLine("SoapException on call to GC_Command(...):\n" + ex.Message);
                throw new WebException("GC_Command failed!\n", new System.IO.IOException("Dummy"));
            }
        }
    }

    /// <summary>
    /// Transaction to represent a sample preparation command to the Autosampler.
    /// </summary>
    public interface ISamplePrepTransaction
    {
        /// <summary>
        /// Location values come from PreparationLocation, whose aliases Injector, Left and Right
        /// equal Tray, Front and Back.
        /// </summary>
        PreparationLocation PrepLocation { get; }

        /// <summary>
        /// Unlike BaseTransaction overrides, this worker method takes the GCDevice as an argument
        /// and returns nothing.
        /// </summary>
        void ExecuteTransactionWorkerCode(GCDevice gcDevice);
        /// <summary>
        /// Receives the integer error code of an executed preparation command.
        /// </summary>
        void OnPrepCmdExecuted(int errorCode);
        void ReleaseEventSubscriber();
    }

    /// <summary>
    /// Transaction for GC SubscribeToData call.
    /// </summary>
    public class Transaction_SubscribeToData : BaseTransaction
    {
        /// <summary>
        /// The parameterless constructor leaves this null until SdrInfo is assigned. The
        /// setter-only property gives no way to read it back.
        /// </summary>
        private Agilent.Analytical.WS7890.Client.SubscribeToDataRequest m_sdr;
        public Agilent.Analytical.WS7890.Client.SubscribeToDataRequest SdrInfo 
        {
            set { m_sdr = value; }
        }

        /// <summary>
        /// Null when the parameterless constructor was used, which is why every call site checks
        /// for null first.
        /// </summary>
        private event ErrorHandler m_ErrorHandler;

        private event ServiceAuditMessage m_ServiceAuditMessageHandler;

        public Transaction_SubscribeToData()
            : base()
        {
        }

        // Constructor with the parameter to enable service-site diagnostics
        public Transaction_SubscribeToData(Agilent.Analytical.WS7890.Client.SubscribeToDataRequest sdr,
            ErrorHandler errorHandler, ServiceAuditMessage serviceAuditMessage)
            : this()
        {
            m_sdr = sdr;
            m_ErrorHandler = errorHandler;
            m_ServiceAuditMessageHandler = serviceAuditMessage;
        }

        /// <summary>
        /// Writes an audit line before and after SubscribeToData and returns its result. On a
        /// SoapException it calls the error handler, sends four audit lines, traces and throws a
        /// WebException. On any other exception it calls the error handler, sends audit lines and
        /// rethrows the original exception.
        /// </summary>
        internal override bool ExecuteTransactionWorkerCode() {
            base.ExecuteTransactionWorkerCode(); // Call the base classes ExecuteTransactionWorkerCode
            try {
                if (m_ServiceAuditMessageHandler != null)
                {
                    m_ServiceAuditMessageHandler("Request GC for acq data");
                }

                bool bStatus = m_Communication.SubscribeToData(m_sdr);

                if (m_ServiceAuditMessageHandler != null)
                {
                    m_ServiceAuditMessageHandler("GC processed acq data request: " + bStatus.ToString());
                }

                return bStatus;
            }
            catch (System.Web.Services.Protocols.SoapException ex) {
                if (m_ErrorHandler != null)
                {
                    m_ErrorHandler();
                }

                if (m_ServiceAuditMessageHandler != null)
                {
                    m_ServiceAuditMessageHandler("SubscribeToData failed (1)");
                    m_ServiceAuditMessageHandler(ex.ToString());
                    m_ServiceAuditMessageHandler(ex.Message);
                    m_ServiceAuditMessageHandler(ex.StackTrace);
                }

                Trace.WriteLine("SoapException on call to SubscribeToData():\n" + ex.Message);
                throw new WebException("SubscribeToData failed!\n", new System.IO.IOException("Dummy"));
            }
            catch (Exception e)
            {
                if (m_ErrorHandler != null)
                {
                    m_ErrorHandler();
                }

                if (m_ServiceAuditMessageHandler != null)
                {
                    m_ServiceAuditMessageHandler("SubscribeToData failed (2)");
                    m_ServiceAuditMessageHandler(e.ToString());
                    m_ServiceAuditMessageHandler(e.Message);
                    m_ServiceAuditMessageHandler(e.StackTrace);
                }

                // The audit lines above record e.StackTrace before this point, because throw e
                // resets the exception's stack trace to this method.
                throw e;
            }
        }
    }
}
