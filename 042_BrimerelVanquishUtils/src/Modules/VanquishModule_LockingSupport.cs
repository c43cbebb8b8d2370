using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Timers;

using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;

using Brimerel.Vanquish.Utils.Properties;

namespace Brimerel.Vanquish.Utils.Modules
{
    /// <summary>
    /// Module to support locking its module in Chromeleon (5.2 SR1 and up only!)
    /// </summary>
    public class VanquishModule_LockingSupport : IVanquish_Module, IDisposable
    {
        private class PropertyName
        {
            public static readonly string LockedBy = "LockedBy";
            public static readonly string LockingEnabled = "LockingEnabled";
        }

        #region Private fields

        private IDriverInfo m_DriverInfo;
        private IVanquish_CommunicationLink m_commLink;
        private IDevice m_DdkDevice;

        private IStringProperty m_LockedByProperty;
        private IIntProperty m_LockingEnabledProperty;

        // informational: layers with different scope should use separate property names to prevent interference
        private readonly string m_PropertyPrefix;
        // simulation mode means: the firmware does not support locking, so we use a simulation
        private readonly bool m_SimulationMode;

        // flag indicating whether the firmware of this module supports locking
        private bool m_FirmwareSupportsLocking;

        // the module's instrument ID
        private int m_DeviceInstrumentMap;
        // The IDs of all modules which are currently active in running sequence,
        // either an inject is running on the module or the module has a RUN state.
        private int m_SequencesRunningInstrumentMap;
        // since this is a static variable the driver status command will just be sent once
        private static Boolean s_DriverStatusSent = false;
        // firmware prefix for communication
        private readonly string m_FirmwarePrefix;

        private ILockingManager m_LockingManager;
        // This request is needed until a more reliable notification is implemented in firmware since
        // commands (needed for normal operation) have higher priority.
        // So under certain circumstances a Lock command does not arrive at firmware
        // (module thinks its locked but actually its not).
        private readonly System.Timers.Timer m_moduleLockTimer = null;
        private readonly object m_SequencesRunningAccessLock = new object();

        #endregion

        #region Public events

        public class LockedByEventArgs : EventArgs
        {
            internal LockedByEventArgs(string newValue)
            {
                NewValue = newValue;
            }
            public string NewValue { get; private set; }
        }
        /// <summary>
        /// Fires when the LockedBy property has changed
        /// </summary>
        public event EventHandler<LockedByEventArgs> LockedByPropertyChanged;

        public class LockingEnabledEventArgs : EventArgs
        {
            internal LockingEnabledEventArgs(int newValue)
            {
                NewValue = newValue;
            }
            public int NewValue { get; private set; }
        }
        /// <summary>
        /// Fires when the LockingEnabled property has changed
        /// </summary>
        public event EventHandler<LockingEnabledEventArgs> LockingEnabledPropertyChanged;

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!m_Disposed)
            {
                if (disposing)
                {
                    // Detaching from the lock manager keeps it from calling into a disposed timer.
                    // On the finalizer path nothing is released, and the object is only marked as
                    // disposed.
                    ConnectToLockManager(null);
                    m_moduleLockTimer.Dispose();
                }
            }
            m_Disposed = true;
        }

        private bool m_Disposed = false;

        ~VanquishModule_LockingSupport()
        {
            Dispose(false);
        }

        #endregion

        #region Constructor / Init / Connect / Disconnect / Available

        /// <summary>
        /// Initialize VanquishModule_LockingSupport.
        /// </summary>
        /// <param name="simulationMode">
        /// true: The firmware does not support locking, but you want to use
        /// locking in the driver. In this case the locking protocol is simulated.
        /// </param>
        public VanquishModule_LockingSupport(bool simulationMode)
            : this(String.Empty, String.Empty, simulationMode)
        {
        }

        /// <summary>
        /// Initialize VanquishModule_LockingSupport with firmware support.
        /// </summary>
        /// <param name="firmwarePrefix">
        /// Prefix for the Locking commands used in the firmware. Not the same prefix as used in the module!
        /// The module usually has a prefix of "Pump" while its locking support often uses "LS"
        /// </param>
        /// <param name="simulationMode">
        /// false (!simulationMode): The firmware of the module supports locking. The firmwarePrefix must be set as well!
        /// </param>
        public VanquishModule_LockingSupport(string firmwarePrefix, bool simulationMode)
            : this(String.Empty, firmwarePrefix, simulationMode)
        {
        }

        /// <summary>
        /// Initialize VanquishModule_LockingSupport with firmware support and a custom
        /// property prefix. Useful if you need different scopes.
        /// 
        /// The firmware of the module supports locking. The firmwarePrefix must be set as well!
        /// 
        /// The layering works like this: If the LockingEnabled property is set to No (0) the
        /// driver will stop accessing the firmware. If the LockingSupport layer is used to do that
        /// there is no way that a driver layer on top of it could accidently access the firmware
        /// (otherwise locking would well be meaningless). A method was implemented where a higher
        /// layer could access the firmware nevertheless:
        /// 
        /// A "trick" is used where two lock levels are used: a "firmware" level and a "logic level".
        /// In this case the propertyPrefix must be set to "Logic" so that the additional properties
        /// are named LogicLockedBy and LogicLockingEnabled.
        /// 
        /// As soon as the LogicLockingEnabled property is set to No the additional lock level will not
        /// be evaluated if the module needs to be locked or not. In this case the LockingEnabled property
        /// must be set to No so that the firmware level is switched off as well.
        /// </summary>
        /// <param name="propertyPrefix">
        /// optional, can be string.Empty
        /// </param>
        /// <param name="firmwarePrefix">
        /// Prefix for the Locking commands used in the firmware. Not the same prefix as used in the module!
        /// The module usually has a prefix of "Pump" while its locking support often uses "LS"
        /// </param>
        /// <param name="simulationMode">
        /// must be false as firmware supports the new locking and not this simulation
        /// </param>
        public VanquishModule_LockingSupport(string propertyPrefix, string firmwarePrefix, bool simulationMode)
        {
            m_SimulationMode = simulationMode;
            // Normalises the prefix to end in a dot, e.g. "LS" and "LS." both give "LS.Lock". Null
            // or empty gives the bare "Lock" and "Unlock" commands.
            if (String.IsNullOrEmpty(firmwarePrefix))
            {
                m_FirmwarePrefix = String.Empty;
            }
            else if(firmwarePrefix.EndsWith("."))
            {
                m_FirmwarePrefix = firmwarePrefix;
            }
            else
            {
                m_FirmwarePrefix = firmwarePrefix + ".";
            }
            m_PropertyPrefix = propertyPrefix;

            // 1000 ms interval for re-sending Lock. Started only by LockModule.
            m_moduleLockTimer = new System.Timers.Timer(1000);
            m_moduleLockTimer.Elapsed += new ElapsedEventHandler(ModuleLockTimer_Elapsed);
        }

        /// <summary>
        /// Init device.
        /// </summary>
        /// <param name="driverInfo">DDK driver info.</param>
        /// <param name="commLink">Communication layer to use.</param>
        /// <param name="owner">DdkDevice object.</param>
        public void Init(IDriverInfo driverInfo, IVanquish_CommunicationLink commLink, IDevice owner)
        {
            m_DriverInfo = driverInfo;

            m_commLink = commLink;

            m_DdkDevice = owner;
            ITypeString dataTypeString = m_DriverInfo.DDK.CreateString(24);
            // The prefix makes a separate layer's properties distinct, e.g. "Logic" gives
            // "LogicLockedBy".
            m_LockedByProperty = m_DdkDevice.CreateProperty(
                m_PropertyPrefix + PropertyName.LockedBy,
                Resources.HID_LockedBy,
                dataTypeString);
            m_LockedByProperty.AuditLevel = AuditLevel.None;
            // Only in simulation mode can the LockedBy value be written from outside. Otherwise it
            // changes only through firmware broadcasts and Disconnect.
            if (m_SimulationMode) m_LockedByProperty.OnSetProperty += OnSetPropertyLockedBy;

            // Property LockingEnabled
            m_LockingEnabledProperty = m_DdkDevice.CreateBooleanProperty(
                m_PropertyPrefix + PropertyName.LockingEnabled,
                Resources.HID_LockingEnabled,
                "No", "Yes"); // (false, true);
            // Starts disabled. Because the stored value is 0 and not null, the default of 1 in
            // LockingEnabled does not apply.
            m_LockingEnabledProperty.Update(0); // false

            // assume firmware does not support locking until the module reports a firmware version which supports it
            m_FirmwareSupportsLocking = false;

            m_LockingEnabledProperty.AuditLevel = AuditLevel.None;
            m_LockingEnabledProperty.OnSetProperty += OnSetPropertyLockingEnabled;

            m_DdkDevice.OnSequenceStart += OnSequenceStart;
            m_DdkDevice.OnSequenceEnd += OnSequenceEnd;
            m_DdkDevice.OnBatchPreflightBegin += OnBatchPreflightBegin;

            // instrument map - get it only once
            m_DeviceInstrumentMap = (int)m_DdkDevice.InstrumentMap;
            // For some modules InstrumentMap is not set initially. In this case the DriverInfo may contain it.
            if (m_DeviceInstrumentMap == 0)
                m_DeviceInstrumentMap = (int)m_DriverInfo.DDK.InstrumentMap.GetValueOrDefault();
        }

        /// <summary>
        /// Connect to module.
        /// </summary>
        public bool Connect()
        {
            m_SequencesRunningInstrumentMap = 0;
            // s_DriverStatusSent is static, so across all instances in the process only the first
            // Connect with locking enabled sends Driver.Status. Any Disconnect clears it for every
            // instance.
            if (LockingEnabled && !s_DriverStatusSent)
            {
                s_DriverStatusSent = true;
                // if locking is enabled and the driver is starting send the driver status message, because due to
                // long init time the message may have been sent before the driver was started
                m_commLink.TaskSend(new VanquishCommPackage(
                    "Driver.Status",
                    1,
                    new VanquishCommandCallback(DriverStatusCommandCallback)));
            }

            return true;
        }

        /// <summary>
        /// Disconnect from module.
        /// </summary>
        public bool Disconnect()
        {
            m_moduleLockTimer.Stop();

            m_LockedByProperty.Update(null as string);
            m_SequencesRunningInstrumentMap = 0;
            // Locking stays disabled after a disconnect until the firmware broadcasts LockedBy
            // again in OnStatusChange.
            m_LockingEnabledProperty.Update(0); // false
            m_FirmwareSupportsLocking = false;
            s_DriverStatusSent = false;
            
            return true;
        }

        /// <summary>
        /// Module available or not?
        /// </summary>
        /// <returns>True if module available</returns>
        public bool ReadyForInject()
        {
            // Only a lock held by another client blocks injection. Our own lock or no lock returns
            // true.
            return (GetModuleLockState(m_DeviceInstrumentMap) != LockState.LockedExternally);
        }

        #endregion

        /// <summary>
        /// Module Name.
        /// </summary>
        /// <returns>Name of the Module.</returns>
        public string ModuleName()
        {
            return this.DDKDevice.Name + "_LockingSupport";
        }

        #region Property and Timer handling

        void OnSetPropertyLockedBy(SetPropertyEventArgs args)
        {
            var valueArgs = args as SetStringPropertyEventArgs;
            m_LockedByProperty.Update(valueArgs.NewValue);
            FireLockedByPropertyChanged(valueArgs.NewValue);
        }

        void OnSetPropertyLockingEnabled(SetPropertyEventArgs args)
        {
            // A null value from the data system is taken as enabled (1).
            int locking = (args as SetIntPropertyEventArgs).NewValue ?? 1; // locking default = enabled
            m_LockingEnabledProperty.Update(locking);
            FireLockingEnabledPropertyChanged(locking);
        }

        void FireLockedByPropertyChanged(string newValue)
        {
            if (LockedByPropertyChanged != null)
                LockedByPropertyChanged(this, new LockedByEventArgs(newValue));
        }

        void FireLockingEnabledPropertyChanged(int newValue)
        {
            if (LockingEnabledPropertyChanged != null)
                LockingEnabledPropertyChanged(this, new LockingEnabledEventArgs(newValue));
        }

        private void OnBatchPreflightBegin(BatchPreflightEventArgs args)
        {
            // indentifies at Taskpreflightbegin if the module has been locked
            if (GetModuleLockState((int)args.BatchPreflight.InstrumentID) == LockState.LockedExternally)
            {
                string msg = string.Format(
                    AuditTrailMessages.Err_ModuleIsLocked,
                    m_LockedByProperty.Value);
                m_DdkDevice.AuditMessage(AuditLevel.Error, msg);
            }
        }

        private void OnSequenceStart(SequencePreflightEventArgs args)
        {
            // Runs at sequence start, where a LockNotAvailableException or TimeoutException from
            // LockModule can be thrown.
            LockModule((int)args.SequencePreflight.InstrumentID);
        }

        private void OnSequenceEnd(SequencePreflightEventArgs args)
        {
            UnlockModule((int)args.SequencePreflight.InstrumentID);
        }

        #endregion

        #region Lock/Unlock

        /// <summary>
        /// Locking enabled?
        /// Note: If locking support cannot be enabled by configuration (system config value LockingEnabled),
        ///       then this is read-only in Chromeleon (DDK says allowUD=false), and always "No" (0) here.
        /// </summary>
        public bool LockingEnabled { get { return m_LockingEnabledProperty.Value.GetValueOrDefault(1) > 0; } }

        /// <summary>
        /// Masks the requested instruments with this module's own map, so a request for an
        /// instrument the module doesn't belong to is always NotLocked. An empty LockedBy is also
        /// NotLocked. If every comma-separated entry starts with "USB-", the lock counts as ours
        /// when one of the masked bits matches an entry exactly. For example, with map 6, request 7
        /// and LockedBy "USB-4", bit 4 matches and the result is LockedByMe. Any other entry,
        /// including one with a leading space, gives LockedExternally.
        /// </summary>
        private LockState GetModuleLockState(int instrumentId)
        {
            instrumentId &= m_DeviceInstrumentMap;
            if ((instrumentId == 0) ||
                (string.IsNullOrEmpty(m_LockedByProperty.Value)))
            {
                return LockState.NotLocked;
            }
            int checkId;
            string[] parts = m_LockedByProperty.Value.Split(',');
            if (parts.All(p => p.StartsWith("USB-")))
            {
                // Only the 16 bits from 1 to 32768 are compared, and each entry must equal "USB-"
                // followed by the bit's decimal value. All entries starting with "USB-" but none
                // matching a masked bit means NotLocked.
                for (checkId = 1; checkId <= 32768; checkId <<= 1)
                {
                    if ((checkId & instrumentId) != 0 &&
                        parts.Any(p => p == String.Format("USB-{0}", checkId)))
                    {
                        return LockState.LockedByMe;
                    }
                }
                return LockState.NotLocked;
            }
            return LockState.LockedExternally;
        }

        private void LockModule(int instrumentId)
        {
            // locking support disabled? don't talk to the module
            if (!LockingEnabled)
            {
                return;
            }

            instrumentId &= m_DeviceInstrumentMap;
            // module does not support locking? don't talk to the module
            if (instrumentId == 0)
            {
                return;
            }

            // send the lock command now and wait for the response
            if (SendLockCommandWaitFinished(instrumentId) != ECommunicationResults.Ok)
            {
                // throwing an exception here is the simplest solution - because this method is only called
                // at places where an exception can be thrown (sequencer start)
                throw new LockNotAvailableException();
            }

            lock (m_SequencesRunningAccessLock)
            {
                // check if it is locked for the first time
                if (m_SequencesRunningInstrumentMap == 0)
                {
                    m_moduleLockTimer.Start();
                    m_SequencesRunningInstrumentMap = instrumentId;                    
                }
                else
                {
                    m_SequencesRunningInstrumentMap |= instrumentId;
                }                
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread every second while any bit is set in the running map. It
        /// holds the same lock as LockModule and UnlockModule while waiting up to 5 s per bit, so
        /// those calls can block until it finishes. Overlapping ticks queue on that lock.
        /// </summary>
        void ModuleLockTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // This request is needed until a more reliable notification is implemented in firmware since
            // commands (needed for normal operation) have higher priority.
            // So under certain circumstances a Lock command does not arrive at firmware
            // (module thinks its locked but actually its not).
            try
            {
                lock (m_SequencesRunningAccessLock)
                {
                    for (int checkId = 1; checkId <= 32768; checkId <<= 1)
                    {
                        if ((checkId & m_SequencesRunningInstrumentMap) != 0)
                        {
                            if (SendLockCommandWaitFinished(checkId) != ECommunicationResults.Ok)
                            {
                                // Bits after the first failed Lock are skipped until the next
                                // tick.
                                break;
                            }
                        }
                    }
                }
            }
            catch { } // if we cannot send due to an exception the module may be in error or the comm connection is not yet rdy, etc. So lets try it next time
        }

        /// <summary>
        /// Blocks the caller for up to 5 s and throws TimeoutException if no reply arrives. The
        /// callback stores the result before signalling, so the value read after WaitOne is the one
        /// from the reply. Failures are also written to the audit trail by LockCommandCallback.
        /// </summary>
        private ECommunicationResults SendLockCommandWaitFinished(int instrumentID)
        {
            var result = ECommunicationResults.Unknown;
            var handle = new AutoResetEvent(false);
            m_commLink.TaskSend(new VanquishCommPackage(m_FirmwarePrefix + "Lock", instrumentID,
                (cmd) => { LockCommandCallback(cmd); result = cmd.Result; handle.Set(); }));

            if (!handle.WaitOne(TimeSpan.FromSeconds(5)))
                throw new TimeoutException("Lock command timed out!");

            return result;
        }

        private void UnlockModule(int instrumentId)
        {
            if (!LockingEnabled)
            {
                return;
            }

            instrumentId &= m_DeviceInstrumentMap;

            // Unlock module, only if it has been locked
            if (instrumentId == 0)
                return;
            // Only instruments locked by this client are unlocked. For an externally held or free
            // lock no command is sent and the running map is left as is.
            if (GetModuleLockState(instrumentId) == LockState.LockedByMe)
            {
                lock (m_SequencesRunningAccessLock)
                {
                    // The bits are cleared before Unlock is sent, so the refresh timer cannot lock
                    // the instrument again afterwards.
                    m_SequencesRunningInstrumentMap &= ~instrumentId;
                    // no more sequences running?
                    if (m_SequencesRunningInstrumentMap == 0)
                    {
                        m_moduleLockTimer.Stop();
                    }
                }
                
                // Sent without waiting. A failure is only audited by UnlockCommandCallback.
                m_commLink.TaskSend(new VanquishCommPackage(m_FirmwarePrefix + "Unlock", instrumentId,
                    new VanquishCommandCallback(UnlockCommandCallback)));
            }
        }
        #endregion

        #region Lock Manager

        /// <summary>
        /// Use this method to connect/disconnect the module support to/from 
        /// the global lock manager for handling data system and driver access requests.
        /// </summary>
        public void ConnectToLockManager(ILockingManager lockingManager)
        {
            // disconnect from previous manager - if any
            if (m_LockingManager != null)
            {
                m_LockingManager.LockModule -= LockingManager_LockModule;
                m_LockingManager.UnlockModule -= LockingManager_UnlockModule;
                m_LockingManager.QueryModuleLockState -= LockingManager_QueryLockState;
            }

            // connect to new lock manager
            m_LockingManager = lockingManager;

            // connect to new manager - if any
            if (m_LockingManager != null)
            {
                m_LockingManager.LockModule += LockingManager_LockModule;
                m_LockingManager.UnlockModule += LockingManager_UnlockModule;
                m_LockingManager.QueryModuleLockState += LockingManager_QueryLockState;
            }
        }

        void LockingManager_LockModule(object sender, LockingEventArgs e)
        {
            LockModule(e.InstrumentId);
        }

        void LockingManager_UnlockModule(object sender, LockingEventArgs e)
        {
            UnlockModule(e.InstrumentId);
        }

        void LockingManager_QueryLockState(object sender, LockStateEventArgs e)
        {
            e.State = GetModuleLockState(e.InstrumentId);
        }

        #endregion

        #region Other command callbacks

        private void LockCommandCallback(VanquishCommPackage package)
        {
            if (package.Result != ECommunicationResults.Ok)
            {
                m_DdkDevice.AuditMessage(AuditLevel.Abort, AuditTrailMessages.Err_LockCommandFailed);
                ParseErrorMessage.ParseAndWriteMessage(m_commLink, package.Response);
            }
        }

        private void UnlockCommandCallback(VanquishCommPackage package)
        {
            if (package.Result != ECommunicationResults.Ok)
            {
                m_DdkDevice.AuditMessage(AuditLevel.Abort, AuditTrailMessages.Err_UnlockCommandFailed);
                ParseErrorMessage.ParseAndWriteMessage(m_commLink, package.Response);
            }
        }

        private void DriverStatusCommandCallback(VanquishCommPackage package)
        {
            // Busy is accepted as a normal reply to Driver.Status.
            if (package.Result != ECommunicationResults.Ok && package.Result != ECommunicationResults.Busy)
            {
                // The audit text carries the package ID, not the command name.
                m_DdkDevice.AuditMessage(AuditLevel.Abort, String.Format(AuditTrailMessages.Err_internal_CouldNotSetParameter, package.ID));
            }
        }

        #endregion
        #region IVanquish_Device

        /// <summary>
        /// Retrieve DDK Device object (you must have called Init() before!)
        /// </summary>
        public IDevice DDKDevice { get { return m_DdkDevice; } }

        /// <summary>
        /// Receive broadcasts from firmware and redirect them here to store the current locking state.
        /// </summary>
        /// <param name="package">Communication package.</param>
        public void OnStatusChange(VanquishCommPackage package)
        {
            if (package.IsStatusFromProperty(m_FirmwarePrefix + "LockedBy"))
            {
                // The first LockedBy broadcast proves firmware support and switches locking on,
                // overriding the "No" set in Init or Disconnect.
                if (!m_FirmwareSupportsLocking)
                {
                    m_LockingEnabledProperty.Update(1);
                    m_FirmwareSupportsLocking = true;
                }

                string locker = VanquishUtilities.GetParametersFromResponse(package.Response);
                // A reply without parameters (null) leaves the property unchanged. An empty
                // parameter clears it and raises LockedByPropertyChanged.
                if (locker != null)
                {
                    // when a module is locked the response can be for example "Systems-USB-1, systems-USB-2"
                    if(locker.Length == 0)
                    {
                        // LockedBy property with no value received
                        m_LockedByProperty.Update(String.Empty);
                        FireLockedByPropertyChanged(String.Empty);
                    }
                    else
                    {
                        // Capacity is only a starting size taken from the 24-character property
                        // type. It does not cap the result.
                        var sb = new StringBuilder((int) m_LockedByProperty.DataType.Length);

                        // Empty entries are dropped and the rest are rejoined with a bare comma,
                        // e.g. "USB-1,,USB-2" becomes "USB-1,USB-2". This is the form
                        // GetModuleLockState splits.
                        foreach (var s in locker.Split(','))
                        {
                            // spaces are encoded to + instead of %20, other special chars like "\"" are encoded correctly
                            var val = VanquishUtilities.DecodeResponseString(s, VanquishUtilities.StringEncodingMode.EscapeOnly);
                            if(!string.IsNullOrEmpty(val))
                            {
                                if (sb.Length > 0)
                                {
                                    sb.Append(',');
                                }
                                sb.Append(val);
                            }
                        }

                        var newValue = sb.ToString();
                        
                        m_LockedByProperty.Update(newValue);
                        FireLockedByPropertyChanged(newValue);
                    }                                        
                }
            }
        }

        /// <summary>
        /// Occurs when the module is revoked from device by another instance.
        /// </summary>
        /// <param name="port">New connection to use.</param>
        public void OnRevoked(IPort_User port)
        {
            // this is not done in the locking module (at least not only in that one)
        }

        /// <summary>
        /// Get list of child modules. For a locking module there are none.
        /// </summary>
        /// <returns>List of modules</returns>
        public IEnumerable<IVanquish_Module> ChildModules
        {
            get { return Enumerable.Empty<IVanquish_Module>(); }
        }

        /// <summary>
        /// If the module is locked the cause is "Locked"
        /// </summary>
        /// <returns>List of strings</returns>
        public IEnumerable<string> NotReadyCauses()
        {
            var retval = new List<string>();

            // Same rule as ReadyForInject: only an external lock adds the "Locked" cause.
            if (GetModuleLockState(m_DeviceInstrumentMap) == LockState.LockedExternally)
                retval.Add("Locked");

            return retval.ToArray();

        }

        #endregion
    }
}
