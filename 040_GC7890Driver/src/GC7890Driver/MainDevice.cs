/*
 * Provides the main device of a gas chromatograph driver running under a DDK host. It creates the
 * top-level device, either single or dual depending on the configured front and back instrument
 * maps, and attaches status, privilege and soft-start symbols to it. Afterwards it reacts to DDK
 * notifications: method transfer runs directly for manual runs and is otherwise posted as a
 * transaction to the shared sequencer. Preflight end checks are passed on to each device in the
 * device manager. In the dual case, OnComparePrograms decides whether two programs may share the
 * instrument, using per-instrument sequence info collected from sequence start, change and end
 * events. CreateCmSymbols has to run before the handlers, because they rely on the device pointer
 * and symbols it creates.
 */
using System;
using System.Diagnostics;
using Agilent.Analytical.WS7890.Client;
using GC7890Client;
using GC7890ConfigHelper;
using GC7890Driver.Properties;
using GC7890Helper;
using GC7890Sequencer;
using System.Collections.Generic;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK;
using GC7890Communication;
using System.Collections;
using InstrumentID = Agilent.Analytical.WS7890.Client.InstrumentID;

namespace GC7890Driver
{
    /// <summary>
    /// Top-level device of the driver; it owns the DDK device pointer that the other symbols and
    /// notification handlers hang off.
    /// </summary>
    internal class MainDevice : CmDevice
    {
        // audit level used for diagnostic messages and service commands
        private const AuditLevel DiagnosticAuditLevel = unchecked((AuditLevel)(-64));

        // audit level used for service properties
        private const AuditLevel ServiceAuditLevel = unchecked((AuditLevel)(-48));

        // symbol of the "Ready" property of the device
        private CmIntSymbol m_Ready;

        // CmSymbols
        private ICommand m_CmdPrivilegeLevel;

        /// <summary>
        /// The single "Level" parameter of the PrivilegeLevel command; it is kept so
        /// CollectSharableSymbols can register it together with its command.
        /// </summary>
        private IIntParameter m_LevelParameter;

        /// <summary>
        /// Starts with the demo firmware text from resources and is overwritten with the GC
        /// application revision once a connection is established.
        /// </summary>
        protected IStringProperty m_FirmwareVersion = null;

        /// <summary>
        /// Writable 0/1 property that defaults to 1; UseSoftStart() reports true only while its
        /// value is 1.
        /// </summary>
        private IIntProperty m_UseSoftStart = null;

        /// <summary>
        /// Readiness status symbol whose range and names come from the Readiness enum.
        /// </summary>
        private CmIntSymbol m_Readiness;

        /// <summary>
        /// Run state of the ALS, taken from the ALSStatusRunState enum.
        /// </summary>
        private CmIntSymbol m_ALSRunState;

        /// <summary>
        /// Run state of the GC, taken from RunStateEnum.
        /// </summary>
        private CmIntSymbol m_GCRunState;

        /// <summary>
        /// Initially a fixed simulation text, replaced by the instrument's serial number in
        /// OnConnectionEstablished when an instrument ID is available.
        /// </summary>
        private IStringProperty m_SerialNumber = null;

        /// <summary>
        /// Fixed model number text, written once at creation and not updated elsewhere here.
        /// </summary>
        private IStringProperty m_ModelNumber = null;

        /// <summary>
        /// Sequence info keyed by instrument ID cast to int: added on sequence start, replaced on
        /// sequence change, removed on sequence end, and read by ValidInjetorCombintion through the
        /// front and back instrument IDs.
        /// </summary>
        private Dictionary<int, SequencePreflightEventArgs> m_SequenceInfo = new Dictionary<int, SequencePreflightEventArgs>();

        /// <summary>
        /// Timebase (front or back) on which the GC is configured as installed, as read from the
        /// extended configuration.
        /// </summary>
        internal override TimebaseLocation InstalledOnTimebase
        {
            get { return Config.ExtendedConfiguration.InstalledOnInstrument; }
        }

        /// <summary>
        /// Besides base construction, it subscribes to the AppDomain-wide unhandled exception
        /// event, so exceptions on any thread are routed to CurrentDomain_UnhandledException.
        /// </summary>
        public MainDevice(IDDK ddk, MainDeviceConfig MainDeviceCfg,
            DeviceManager DeviceMgr)
            : base(ddk, MainDeviceCfg, DeviceMgr)
        {
            // Add a exception handler for all unhandled command exceptions.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        }

        /// <summary>
        /// Set by CreateCmSymbols: true only when a dual device was created for two instruments.
        /// </summary>
        internal bool DualConfiguration { get; private set; }
        /// <summary>
        /// Builds the DDK device and all of its symbols, then wires the DDK and sequencer events;
        /// it returns false when no GC is installed or when any step throws, in which case only the
        /// exception message is traced.
        /// </summary>
        public override bool CreateCmSymbols(IDevice ParentDevice)
        {
            try
            {
                // if we dont't have a GC we can stop here
                if (!Config.ExtendedConfiguration.Installed)
                    return false;

                // Bit map of the instrument the GC is installed on, used below to tell whether it
                // covers one instrument or more.
                long gcMap = m_DeviceManager.GetInstrumentMap(Config.ExtendedConfiguration.InstalledOnInstrument);
                // Kept parallel to names: index 0 is Front and index 1 is Back, and both arrays go
                // to CreateGCDualDevice in this order.
                long[] maps = new long[] {
                    m_DeviceManager.GetInstrumentMap(TimebaseLocation.Front),
                    m_DeviceManager.GetInstrumentMap(TimebaseLocation.Back)
                };
                string[] names = new string[] { "Front", "Back" };

                // gcMap & (gcMap - 1) clears the lowest set bit, so it is zero when at most one
                // bit is set. For example, gcMap 4 (binary 100) gives 4 & 3 = 0, a single device,
                // while gcMap 6 (binary 110) gives 6 & 5 = 4, which is dual if both timebase maps
                // are non-zero. A zero map on either side also forces the single device.
                if ((maps[0] == 0) || (maps[1] == 0) || ((gcMap & (gcMap - 1)) == 0))
                {
                    DualConfiguration = false;
                    // create device on ENTIRE system
                    m_DdkDevicePointer = m_DDK.CreateDevice(Config.ExtendedConfiguration.DeviceName,
                        MainResources.HID_MAIN_DEVICE);
                }
                else
                {
                    // The dual device is given OnComparePrograms as its callback, so the host asks
                    // this class whether the programs of the two instruments are compatible.
                    DualConfiguration = true;
                    IGCDualDevice device = m_DDK.CreateGCDualDevice(Config.ExtendedConfiguration.DeviceName,
                        MainResources.HID_MAIN_DEVICE,
                        maps, names, OnComparePrograms);

                    // The dual timeout is pushed to the device only when flexible dual control is
                    // enabled; otherwise the property keeps whatever value the DDK gives it.
                    if (Config.ExtendedConfiguration.EnableFlexibleDualControl)
                    {
                        device.DualTimeoutProperty.Update(Config.ExtendedConfiguration.DualTimeout);
                    }

                    m_DdkDevicePointer = device;
                }

                // The device is not ready in the ticket manager until it connects.
                m_DdkDevicePointer.ImmediateNotReady = true;

                // The symbols below all need m_DdkDevicePointer, which is why they are created
                // only after the single or dual branch has run.
                CreateFirmwareVersion();

                Create_PrivilegeLevel_Command();
                CreateReady();
                CreateUseSoftStart();
                CreateReadiness();
                CreateGCRunState();
                CreateALSRunState();
                CreateSerialNo();
                CreateModelNo();

                // Needs the privilege command, its parameter and the soft-start property, so it
                // must come after the Create calls above.
                CollectSharableSymbols();
                CreateDDKNotificationHandler();

                // The sequencer controls termination delay and timeout through these events, which
                // DelayTermination and SetTerminationTimeout forward to the DDK device.
                m_DeviceManager.Sequencer.DelayTerminationEvent += new GC7890Sequencer.DelayTerminationEventHandler(DelayTermination);
                m_DeviceManager.Sequencer.TerminationTimeoutEvent += new GC7890Sequencer.TerminationTimeoutEventHandler(SetTerminationTimeout);
            }
            catch (Exception x)
            {
                // Any failure while creating symbols is reported only through Trace, and the false
                // result tells the caller the device was not set up.
                Trace.WriteLine(x.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates the PrivilegeLevel command with one integer parameter limited to the range
        /// Unknown..Owner and named after the three PrivilegeLevel values; both the command and the
        /// parameter are audited at the diagnostic level.
        /// </summary>
        private void Create_PrivilegeLevel_Command()
        {
            ITypeInt PrivilegeEnum = m_DDK.CreateInt(
                (int)PrivilegeLevel.Unknown,
                (int)PrivilegeLevel.Owner);
            PrivilegeEnum.AddNamedValue("Unknown", (int)PrivilegeLevel.Unknown);
            PrivilegeEnum.AddNamedValue("User", (int)PrivilegeLevel.User);
            PrivilegeEnum.AddNamedValue("Owner", (int)PrivilegeLevel.Owner);

            m_CmdPrivilegeLevel = m_DdkDevicePointer.CreateCommand("PrivilegeLevel",
                MainResources.HID_PRIVILEGE_LEVEL);
            m_CmdPrivilegeLevel.AuditLevel = DiagnosticAuditLevel;
            m_LevelParameter = m_CmdPrivilegeLevel.AddParameter("Level",
                MainResources.HID_LEVEL, PrivilegeEnum);
            m_LevelParameter.AuditLevel = DiagnosticAuditLevel;
            m_CmdPrivilegeLevel.OnCommand +=
                this.CmdPrivilegeLevel_OnCommand;
        }

        /// <summary>
        /// The Ready symbol shares the "GC_Status.Readiness" customization with the Readiness
        /// symbol created in CreateReadiness.
        /// </summary>
        private void CreateReady()
        {
            m_Ready = new CmReadySymbol(m_DDK, m_DdkDevicePointer);
            m_Ready.CustomizeSymbol("GC_Status.Readiness");
            m_Ready.InitialUpdate(0);
        }

        private void CreateFirmwareVersion()
        {
            m_FirmwareVersion = CmCommonProperties.CreateStringProperty(m_DDK,
                m_DdkDevicePointer, CmCommonProperties.StringPropertyID.FIRMWARE_VERSION);
            m_FirmwareVersion.Update(Resources.MSG_DEMO_FIRMWARE);
        }

        /// <summary>
        /// Writable on/off property: named values False=0 and True=1, audited at the service level,
        /// starting at 1, with set requests handled by m_UseSoftStart_OnSetProperty.
        /// </summary>
        private void CreateUseSoftStart()
        {
            ITypeInt OnOffIntType = m_DDK.CreateInt(0, 1);
            OnOffIntType.AddNamedValue("False", 0);
            OnOffIntType.AddNamedValue("True", 1);
            m_UseSoftStart = m_DdkDevicePointer.CreateProperty("UseSoftwareStart",
                MainResources.HID_SOFT_START, OnOffIntType);
            m_UseSoftStart.AuditLevel = ServiceAuditLevel;
            m_UseSoftStart.Writeable = true;
            m_UseSoftStart.Update(1);
            m_UseSoftStart.OnSetProperty += m_UseSoftStart_OnSetProperty;
        }

        private void CreateReadiness()
        {
            // Enum.GetValues returns the values ordered by their unsigned magnitude, so the first
            // and last entries serve as the symbol's minimum and maximum; the names and values
            // arrays are passed alongside so each value gets its enum name.
            Array rEnum = Enum.GetValues(typeof(Readiness));
            int rMin = Convert.ToInt32(rEnum.GetValue(0));
            int rMax = Convert.ToInt32(rEnum.GetValue(rEnum.Length - 1));

            m_Readiness = new CmIntSymbol(m_DDK, m_DdkDevicePointer, null, "Readiness",
                MainResources.HID_READINESS, rMin, rMax, String.Empty,
                Enum.GetNames(typeof(Readiness)), rEnum);
            m_Readiness.CustomizeSymbol("GC_Status.Readiness");
            m_Readiness.CustomizeSymbol(ServiceAuditLevel);
            m_Readiness.InitialUpdate(3);
        }

        private void CreateGCRunState()
        {
            // Same range and name construction as CreateReadiness, here for RunStateEnum.
            Array rEnum = Enum.GetValues(typeof(RunStateEnum));
            int rMin = Convert.ToInt32(rEnum.GetValue(0));
            int rMax = Convert.ToInt32(rEnum.GetValue(rEnum.Length - 1));

            m_GCRunState = new CmIntSymbol(m_DDK, m_DdkDevicePointer, null, "GCRunState",
                MainResources.HID_GC_RUN_STATE, rMin, rMax, String.Empty,
                Enum.GetNames(typeof(RunStateEnum)), rEnum);
            m_GCRunState.CustomizeSymbol("GC_Status.RunState");
            m_GCRunState.CustomizeSymbol(ServiceAuditLevel);
            m_GCRunState.InitialUpdate(1);
        }

        private void CreateALSRunState()
        {
            // Same range and name construction, here for ALSStatusRunState.
            Array rEnum = Enum.GetValues(typeof(ALSStatusRunState));
            int rMin = Convert.ToInt32(rEnum.GetValue(0));
            int rMax = Convert.ToInt32(rEnum.GetValue(rEnum.Length - 1));

            m_ALSRunState = new CmIntSymbol(m_DDK, m_DdkDevicePointer, null, "ALSRunState",
                MainResources.HID_ALS_RUN_STATE, rMin, rMax, String.Empty,
                Enum.GetNames(typeof(ALSStatusRunState)), rEnum);
            m_ALSRunState.CustomizeSymbol("GC_Status.ALS.RunState");
            m_ALSRunState.CustomizeSymbol(ServiceAuditLevel);
            m_ALSRunState.InitialUpdate(1);
        }


        private void CreateSerialNo()
        {
            // Standard serial-number property with a 32-character string type; the simulation text
            // stays until a real instrument ID is read on connect.
            m_SerialNumber = m_DdkDevicePointer.CreateStandardProperty(StandardPropertyID.SerialNo,
                m_DDK.CreateString(32));
            m_SerialNumber.Update("SimulationSerialNo.1");
        }

        private void CreateModelNo()
        {
            m_ModelNumber = m_DdkDevicePointer.CreateStandardProperty(
                StandardPropertyID.ModelNo, m_DDK.CreateString(32));
            m_ModelNumber.Update("7890");
        }

         /// <summary>
         /// Clears SharableSymbols and fills it with the privilege command (with its Level
         /// parameter) and the soft-start property (with no parameters).
         /// </summary>
         private void CollectSharableSymbols()
        {
            SharableSymbols.Clear();
            SharableSymbols.Add(m_CmdPrivilegeLevel,
                new IParameter[] { m_LevelParameter });
            SharableSymbols.Add(m_UseSoftStart, null);
        }

        private void CreateDDKNotificationHandler()
        {
            // These are the DDK notifications this device handles: method transfer, batch
            // preflight, broadcasts, preflight end and the three sequence lifecycle events.
            m_DdkDevicePointer.OnTransferPreflightToRun += this.OnTransferPreflightToRun;
            m_DdkDevicePointer.OnBatchPreflightBegin += this.OnBatchPreflightBegin;
            m_DdkDevicePointer.OnBroadcast += this.MainDevice_OnBroadcast;
            m_DdkDevicePointer.OnPreflightEnd += this.OnPreflightEnd;
            m_DdkDevicePointer.OnSequenceStart += new SequencePreflightEventHandler(OnSequenceStart);
            m_DdkDevicePointer.OnSequenceChange += new SequenceChangeEventHandler(OnSequenceChange);
            m_DdkDevicePointer.OnSequenceEnd += new SequencePreflightEventHandler(OnSequenceEnd);
        }

        /// <summary>
        /// Runs after the connection is up: it warns when the GC is not idle, loads the firmware
        /// revision and serial number from the instrument, and warns when the firmware is older
        /// than the version GCDevice asks for. It always reports success.
        /// </summary>
        internal override bool OnConnectionEstablished()
        {
            // update GC status PropertyBag of the main device
            Agilent.Analytical.WS7890.Client.Status gcStatus = m_DeviceManager.StatusManager.GetGCStatus();

            // With no status available the idle check is skipped, and no warning is issued.
            if (gcStatus != null)
            {
                if (gcStatus.RunState != RunStateEnum.ReadyGreen)
                {
                    AuditMessage(AuditLevel.Warning, MainResources.MSG_GC_NOT_IDLE);
                }
            }

            GC_Configuration cfg = m_DeviceManager.StatusManager.GetGCConfig();

            if (cfg != null)
            {
                // Update firmware version to the current GC firmware version.
                m_FirmwareVersion.Update(cfg.Fixed.FWRevision.GCApplication);
            }

            // The warning text includes the desired firmware version from
            // GCDevice.GetDesiredFirmwareVersion.
            if (Communication.GetCommunication().FirmwareTooOld)
            {
                AuditMessage(AuditLevel.Warning, string.Format(MainResources.MSG_FIRMWARE_TOO_OLD, GCDevice.GetDesiredFirmwareVersion()));

            }

            InstrumentID instrumentID = Communication.GetCommunication().Instrument_ID;

            // Without an instrument ID the serial number keeps its simulation value.
            if (instrumentID != null)
            {
                m_SerialNumber.Update(instrumentID.SN);
            }

            return true;
        }

        #region DDK-Notifications

        /// <summary>
        /// This method is called by Chromeleon (via DDK) to let the device update
        /// volatile properties that affect sequencing. In general, it is not 
        /// necessary to update ANY property before preflight checks are being done.
        /// </summary>
        /// <param name="args"></param>
        private void OnBatchPreflightBegin(BatchPreflightEventArgs args)
        {
            // Both the arguments and their batch preflight object may be null; in that case
            // nothing is requested.
            if ((args != null) && (args.BatchPreflight != null))
            {
                // This is here to tell Chromeleon that we need to know about sequence updates.
                args.BatchPreflight.UpdatesWanted = true;
            }
        }

        /// <summary>
        /// Each broadcast is posted to the sequencer as a transaction; RetentionZeroCrossed is also
        /// written to the audit trail at the diagnostic level first.
        /// </summary>
        private void MainDevice_OnBroadcast(BroadcastEventArgs args)
        {
            if(args.Broadcast == Broadcast.RetentionZeroCrossed)
            {
                AuditMessage(DiagnosticAuditLevel, "MainDevice_OnBroadcast: Received RetentionZeroCrossed broadcast");
            }
            m_DeviceManager.Sequencer.PostTransaction(new SequenceBroadCastTransaction(args));
        }


        /// <summary>
        /// This method is called by Chromeleon (via DDK) right before the method is sent to
        /// the device. The device gets the chance to translate the method into device specific
        /// commands. This is only called once per method. If it is not possible to send the
        /// entire method at once, sending multiple batches can be performed.
        /// </summary>
        /// <param name="args"></param>
        private void OnTransferPreflightToRun(PreflightEventArgs args)
        {
            // Empty programs and programs that only connect or disconnect are left alone: nothing
            // is downloaded and no transaction is posted.
            if (Preflighting.IsEmptyPGM(args)
                || Preflighting.IsOnlyConnectDisconnect(args))
            {
                // don't send empty programs or the connect / disconnect method.
                return;
            }

            if (!Preflighting.IsReadyForMethodDownload(this, args))
            {
                return;
            }

            Status GcStatus;
            Method method;
            GC_Configuration Config;

            // A combined snapshot of status, configuration and method is taken once and wrapped in
            // PreflightData, so the later steps all work from the same state.
            m_DeviceManager.StatusManager.GetGCCombinedStatus(out GcStatus, out Config, out method);

            PreflightData Data = new PreflightData(args, GcStatus, Config, method);

            // Manual runs prepare the method at once on this thread, while sequence runs hand the
            // data to the sequencer queue.
            if (args.RunContext.IsManual)
            {
                PrepareMethod(Data);
            }
            else
            {
                // OnPreflightEnd sets CustomData to a new object for emergency or power-failure
                // programs; that marker selects the emergency transaction here.
                if (args.RunContext.CustomData == null)
                {
                    m_DeviceManager.Sequencer.PostTransaction(new SequencePreflightTransaction(Data));
                }
                else
                {
                    m_DeviceManager.Sequencer.PostTransaction(new SequenceEmergencyCalledTransaction(Data));
                }
            }
        }

        /// <summary>
        /// For manual runs, programs whose first command or property step is handled by a command
        /// are skipped. Otherwise it checks ownership (warning only), aborts if downloading is not
        /// allowed, broadcasts the program to all CmSymbols, and for manual runs downloads the
        /// method together with the configuration.
        /// </summary>
        internal override void PrepareMethod(PreflightData Data)
        {
            if (Data.PreflightEventArguments.RunContext.IsManual
                && CommandHandlesPreflightTransferToRun(Data.PreflightEventArguments))
            {
                return;
            }

            // A failed or negative ownership check only warns and does not stop preparation;
            // DownloadNotAllowed is the check that aborts it.
            CheckOwnership(AuditLevel.Warning);

            if (Preflighting.DownloadNotAllowed(m_DeviceManager.StatusManager,
                Data.PreflightEventArguments))
            {
                AuditMessage(AuditLevel.Abort, MainResources.MSG_SET_METHOD_NOT_ALLOWED);
                return;
            }

            Broadcast_OnTransferPreflightToRun_ToCmSymbols(Data);
            if (Data.PreflightEventArguments.RunContext.IsManual)
            {
                SetGetMethod(Data, true);
            }
        }

        /// <summary>
        /// Sends either the method plus the variable part of the configuration, or the method
        /// alone, and then requests a GC status refresh. A failed transaction at any stage logs the
        /// same abort message and skips the rest.
        /// </summary>
        internal void SetGetMethod(PreflightData Data, bool setConfig)
        {
            if(setConfig)
            {
                Transaction_SetMethodAndConfig methodAndConfig = new Transaction_SetMethodAndConfig(Data.GC_Method, Data.GC_Config.Variable);
                methodAndConfig.SendTransaction();                
                if (methodAndConfig.TransactionStatus != TransactionStatus.Success)
                {
                    AuditMessage(AuditLevel.Abort, MainResources.MSG_METHOD_DOWNLOAD_ERROR);
                    return;
                }
            }
            else
            {
                Transaction_SetMethod setMethod = new Transaction_SetMethod(Data.GC_Method);
                setMethod.SendTransaction();
                if (setMethod.TransactionStatus != TransactionStatus.Success)
                {
                    AuditMessage(AuditLevel.Abort, MainResources.MSG_METHOD_DOWNLOAD_ERROR);
                    return;
                }
            }

            // The status request runs only after a successful download, so the status reflects the
            // new method.
            Transaction_HandleGCStatusRequest GCStatus = new Transaction_HandleGCStatusRequest(true);
            GCStatus.SendTransaction();
            if (GCStatus.TransactionStatus != TransactionStatus.Success)
            {
                AuditMessage(AuditLevel.Abort, MainResources.MSG_METHOD_DOWNLOAD_ERROR);
                return;
            }
        }


        /// <summary>
        /// Lets every registered CmSymbol read its property assignments from the program; double
        /// symbols also record their ramp steps, and event-typed symbols record their event
        /// assignments.
        /// </summary>
        private void Broadcast_OnTransferPreflightToRun_ToCmSymbols(PreflightData Data)
        {
            if (BaseCmSymbol.CmSymbolList == null)
            {
                return;
            }

            // The ramp tracker is cleared before any CmDoubleSymbol records ramp steps for this
            // program.
            DeviceManager.ClearRampTracker();

            foreach (BaseCmSymbol symbol in BaseCmSymbol.CmSymbolList)
            {
                symbol.OnTransferPreflightToRun_PropertyAssignment(Data);

                if (symbol is CmDoubleSymbol)
                    ((CmDoubleSymbol)symbol).OnTransferPreflightToRun_RampStep(Data);

                if (symbol.SemanticType == BaseCmSymbol.semanticType.EVENT)
                    symbol.OnTransferPreflightToRun_EventAssignment(Data);
            }
        }
        #endregion

        #region CommandsProperties

        /// <summary>
        /// Reads the Level parameter value, casts it to PrivilegeLevel and sends it to the
        /// instrument. A missing value only produces a warning, and a failed transaction is
        /// reported as an error that names the requested level.
        /// </summary>
        private void CmdPrivilegeLevel_OnCommand(CommandEventArgs args)
        {
            IIntParameter CmdParamter;
            IIntParameterValue CmdValue;
            PrivilegeLevel Level;

            CmdParamter = args.Command.FindParameter("Level") as IIntParameter;
            CmdValue = args.ParameterValue(CmdParamter) as IIntParameterValue;

            if (null == CmdValue)
            {
                AuditMessage(AuditLevel.Warning, MainResources.MSG_NO_PRIVILEGE_LEVEL_SPECIFIED);
                return;
            }

            //set the file privilege lavel command
            Level = (PrivilegeLevel)CmdValue.Value;
            // The second constructor argument is passed as false here; its meaning is defined by
            // Transaction_SetPrivilegeLevel.
            Transaction_SetPrivilegeLevel cPrivilege = new Transaction_SetPrivilegeLevel(Level, false);

            cPrivilege.SendTransaction();

            if (cPrivilege.TransactionStatus != TransactionStatus.Success)
            {
                AuditMessage(AuditLevel.Error,
                    string.Format(MainResources.MSG_PRIVILEGE_LEVEL_NOT_SET, Level.ToString()));
            }
        }

        #endregion

        /// <summary>
        /// Dispatches the end-of-preflight checks to every device in the device manager according
        /// to which check flags are set. Ready and pre-execution checks run only while connected;
        /// when disconnected, a single diagnostic message notes they were skipped.
        /// </summary>
        private void OnPreflightEnd(PreflightEventArgs pgmContext)
        {
            // Packs the three flags into a bit set with pre-execution = 4, ready = 2 and semantic
            // = 1. For example, a ready plus semantic check gives 0 + 2 + 1 = 3, and a
            // pre-execution check alone gives 4.
            int checkType =
                (Convert.ToInt32(pgmContext.RunContext.IsPreExecCheck) << 2) +
                (Convert.ToInt32(pgmContext.RunContext.IsReadyCheck) << 1) +
                Convert.ToInt32(pgmContext.RunContext.IsSemanticCheck);
            bool isConnected = m_DeviceManager.IsConnected();
            // The semantic check runs in each non-zero case, and any case with the pre-execution
            // bit also runs the ready check.
            switch (checkType)
            {
                case 1: // semantic
                    foreach (ICmDevice device in m_DeviceManager)
                    {
                        device.PreflightEndSemanticCheck(pgmContext);
                    }
                    break;
                case 2: // ready
                case 3: // ready, semantic
                    foreach (ICmDevice device in m_DeviceManager)
                    {
                        device.PreflightEndSemanticCheck(pgmContext);
                        if (isConnected)
                        {
                            device.PreflightEndReadyCheck(pgmContext);
                        }
                    }
                    if (!isConnected)
                    {
                        m_DdkDevicePointer.AuditMessage(DiagnosticAuditLevel, MainResources.MSG_PREFLIGHT_CHECK_SKIPPED);
                    }
                    break;
                case 4: // fpe
                case 5: // fpe, semantic
                case 6: // fpe, ready
                case 7: // fpe, ready, semantic
                    foreach (ICmDevice device in m_DeviceManager)
                    {
                        device.PreflightEndSemanticCheck(pgmContext);
                        if (isConnected)
                        {
                            device.PreflightEndReadyCheck(pgmContext);
                            device.PreflightEndPreExecCheck(pgmContext);
                        }
                    }
                    if (!isConnected)
                    {
                        m_DdkDevicePointer.AuditMessage(DiagnosticAuditLevel, MainResources.MSG_PREFLIGHT_CHECK_SKIPPED);
                    }
                    break;
                // No flags set means there is no check to run.
                case 0:
                default:
                    break;
            }

            // The non-null CustomData marks the program as an emergency or power-failure program
            // for OnTransferPreflightToRun, which then posts SequenceEmergencyCalledTransaction.
            if (pgmContext.RunContext.IsEmergency || pgmContext.RunContext.IsPowerFailure)
            {
                pgmContext.RunContext.CustomData = new object();
            }
        }

        /// <summary>
        /// Accepts any value the host sets; the 0..1 range is enforced by the property's int type,
        /// and a null new value leaves the property unchanged.
        /// </summary>
        void m_UseSoftStart_OnSetProperty(SetPropertyEventArgs args)
        {
            SetIntPropertyEventArgs typedargs = args as SetIntPropertyEventArgs;
            if (typedargs.NewValue != null)
            {
                m_UseSoftStart.Update(typedargs.NewValue.Value);
            }
        }

        #region Private Helpers
        /// <summary>
        /// Drops the tracked sequence of the instrument whose sequence ended, so
        /// ValidInjetorCombintion no longer counts it.
        /// </summary>
        private void OnSequenceEnd(SequencePreflightEventArgs args)
        {
            m_SequenceInfo.Remove((int)args.SequencePreflight.InstrumentID);
        }

        /// <summary>
        /// The entry is keyed by the old sequence's instrument ID and now holds the new sequence's
        /// arguments.
        /// </summary>
        private void OnSequenceChange(SequencePreflightEventArgs oldSequenceArgs, SequencePreflightEventArgs newSequenceArgs)
        {
            m_SequenceInfo[(int)oldSequenceArgs.SequencePreflight.InstrumentID] = newSequenceArgs;
        }
        /// <summary>
        /// Dictionary.Add throws if an entry for this instrument ID is already present;
        /// OnSequenceEnd is what removes the entry.
        /// </summary>
        private void OnSequenceStart(SequencePreflightEventArgs args)
        {
            m_SequenceInfo.Add((int)args.SequencePreflight.InstrumentID, args);
        }

        // Return true if the program sent by Chromeleon contains a main_* command
        // or the xxx:connected@on|off command.
        private bool CommandHandlesPreflightTransferToRun(PreflightEventArgs args)
        {
            // Only the first step that is a command step or a property-assignment step decides the
            // result; each branch returns at once, and steps of other kinds are skipped over.
            foreach (IProgramStep step in args.RunContext.ProgramSteps)
            {
                ICommandStep cmdStep = step as ICommandStep;

                if (cmdStep != null)
                {
                    // Recognized command names: PrivilegeLevel, Connect, Disconnect and
                    // StopInject.
                    switch (cmdStep.Command.Name)
                    {
                        case "PrivilegeLevel":
                        case "Connect":
                        case "Disconnect":
                        case "StopInject":
                            return true;
                        default:
                            return false;
                    }
                }

                IPropertyAssignmentStep propStep = step as IPropertyAssignmentStep;

                if (propStep != null)
                {
                    if (propStep.Property.Name == "Connected")
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }

            }

            return false;
        }
        /// <summary>
        /// Asks the instrument whether this client holds ownership and reports an unknown or
        /// missing ownership at the caller's audit level. It returns nothing, so callers go on
        /// regardless of the result.
        /// </summary>
        public void CheckOwnership(AuditLevel level)
        {
            Transaction_HasOwnership hasOwnership = new Transaction_HasOwnership();
            hasOwnership.SendTransaction();

            if (hasOwnership.TransactionStatus != TransactionStatus.Success)
            {
                AuditMessage(level, MainResources.MSG_UNKNOWN_OWNERSHIP);
                return;
            }

            if (!hasOwnership.HasOwnership)
            {
                AuditMessage(level, MainResources.MSG_MISSING_OWNERSHIP);
                return;
            }
        }

        
        #endregion

        /// <summary>
        /// True only while the soft-start property holds 1.
        /// </summary>
        internal bool UseSoftStart()
        {
            return m_UseSoftStart.Value.Value == 1;
        }

        /// <summary>
        /// Is null if the stored configuration is not a MainDeviceConfig.
        /// </summary>
        internal MainDeviceConfig Config
        {
            get
            {
                return m_Config as MainDeviceConfig;
            }
        }

        /// <summary>
        /// Called by the sequencer's DelayTerminationEvent; forwards the flag to the DDK device.
        /// </summary>
        void DelayTermination(bool term)
        {
            m_DdkDevicePointer.DelayTermination = term;
        }

        /// <summary>
        /// Called by the sequencer's TerminationTimeoutEvent; forwards the timeout unchanged to the
        /// DDK device.
        /// </summary>
        void SetTerminationTimeout(int timeout)
        {
            m_DdkDevicePointer.TerminationTimeout = timeout;
        }

        /// <summary>
        /// After the base checks, it runs the time, hold/continue, flow, ramp, property-assignment
        /// and GC event constraint checks in that order.
        /// </summary>
        public override void PreflightEndSemanticCheck(PreflightEventArgs pgmContext)
        {
            base.PreflightEndSemanticCheck(pgmContext);

            Preflighting.TimeConstraints(this, pgmContext);
            Preflighting.HoldContinueConstraints(this, pgmContext);
            Preflighting.FlowConstraints(this, pgmContext);
            Preflighting.RampConstraints(this, pgmContext);
            Preflighting.PropertyAssignmentConstraints(this, pgmContext);
            Preflighting.GCEventAssignmentConstraints(this, pgmContext);
        }

        public override void PreflightEndReadyCheck(PreflightEventArgs pgmContext)
        {
            base.PreflightEndReadyCheck(pgmContext);
        }

        /// <summary>
        /// Adds the disconnect check after the base pre-execution check.
        /// </summary>
        public override void PreflightEndPreExecCheck(PreflightEventArgs pgmContext)
        {
            base.PreflightEndPreExecCheck(pgmContext);
            Preflighting.DisconnectCheck(this, pgmContext);
        }

        /// <summary>
        /// Dual-device callback that marks the two instruments' programs as equal only if every
        /// test passes in turn: same ProgramTime minutes, matching sharable properties, a valid
        /// injector combination, and the device manager agreeing that sharing is possible. Each
        /// later test runs only while the earlier ones have held.
        /// </summary>
        private void OnComparePrograms(object sender, CompareProgramEventHandlerArgs args)
        {
            bool isEqual = false;
            isEqual = (args.RunContext(1).ProgramTime.Minutes == args.RunContext(2).ProgramTime.Minutes);
            if (isEqual)
            {
                isEqual = isEqual && Preflighting.CompareSharable(((IGCDualDevice)m_DdkDevicePointer).SharableProperty, args);
            }
            if (isEqual)
            {
                isEqual = isEqual && ValidInjetorCombintion(args);
            }
            if (isEqual)
            {
                isEqual = isEqual && m_DeviceManager.IsSharingPossible(args);
            }
            args.IsEqual = isEqual;
        }

        /// <summary>
        /// Requires both programs to agree on using Inject and Stop, and forbids exactly one
        /// injector injecting. When both programs are pre-execution checks and two sequences are
        /// tracked, it also compares the running samples; a missing running sample on either side
        /// fails the check.
        /// </summary>
        private bool ValidInjetorCombintion(CompareProgramEventHandlerArgs args)
        {
            // initial equality tests, one GC instrument more specific slightly below
            bool isEqual = Preflighting.IsUsed(args.RunContext(1), Broadcast.Inject) == Preflighting.IsUsed(args.RunContext(2), Broadcast.Inject);
            isEqual = isEqual && Preflighting.IsUsed(args.RunContext(1), Broadcast.Stop) == Preflighting.IsUsed(args.RunContext(2), Broadcast.Stop);

            // Collects each injector device that finds an inject command in the compared programs.
            List<IInjector> injectorsUsed = new List<IInjector>();
            foreach (IInjector inj in GetAllInjectors())
            {
                if (inj.InjectCommandFound(args))
                {
                    injectorsUsed.Add(inj);
                }
            }

            bool isSecondLevelCheck = args.RunContext(1).IsPreExecCheck && args.RunContext(2).IsPreExecCheck;

            // A count of 1 means only one side injects, which fails the comparison; 0 or 2 may
            // still pass.
            isEqual = isEqual && (injectorsUsed.Count != 1);
            if (injectorsUsed.Count == 2) // both are injecting
            {
                isEqual = isEqual && (injectorsUsed[0].Type == injectorsUsed[1].Type);
                // Sample comparison needs both front and back entries in m_SequenceInfo and both
                // programs in pre-execution checking.
                if (isEqual && m_SequenceInfo.Count == 2 && isSecondLevelCheck) //one gc allowed samples different?
                {
                    ISamplePreflight sample1 = m_SequenceInfo[Config.ExtendedConfiguration.FrontInstrument].SequencePreflight.RunningSample;
                    ISamplePreflight sample2 = m_SequenceInfo[Config.ExtendedConfiguration.BackInstrument].SequencePreflight.RunningSample;
                    if (sample1 == null || sample2 == null)
                    {
                        return false;
                    }
                    switch (injectorsUsed[0].Type)
                    {
                        // For ALS injectors the positions must differ, unless the first position
                        // contains ":" or both sample types are Unknown. For example, positions
                        // "1" and "1" with known sample types fail, while "1" and "2" pass.
                        case InjectorType.ALS:
                            isEqual = isEqual &&
                            (!(sample1.Position == sample2.Position)
                            || sample1.Position.Contains(":") // special filtering for Blue Box/TELBEZO/Other ALS in a blue box
                            || (sample1.SampleType == SampleType.Unknown &&
                                sample2.SampleType == SampleType.Unknown));
                            break;
                        // For GAS injectors the rule is reversed: the positions must match, unless
                        // both sample types are Unknown.
                        case InjectorType.GAS:
                            isEqual = isEqual &&
                                (sample1.Position == sample2.Position
                                || (sample1.SampleType == SampleType.Unknown &&
                                   sample2.SampleType == SampleType.Unknown));
                            break;
                    }
                }
            }

            // Applies to every injector outcome: the two running samples must be either both
            // Unknown or both of a known type.
            if (m_SequenceInfo.Count == 2 && isSecondLevelCheck)
            {
                ISamplePreflight sample1 = m_SequenceInfo[Config.ExtendedConfiguration.FrontInstrument].SequencePreflight.RunningSample;
                ISamplePreflight sample2 = m_SequenceInfo[Config.ExtendedConfiguration.BackInstrument].SequencePreflight.RunningSample;
                if (sample1 == null || sample2 == null)
                {
                    return false;
                }
                isEqual = isEqual && ((sample1.SampleType == SampleType.Unknown && sample2.SampleType == SampleType.Unknown) ||
                    (sample1.SampleType != SampleType.Unknown && sample2.SampleType != SampleType.Unknown));
            }

            return isEqual;
        }

        /// <summary>
        /// Lazily yields each device in the device list that implements IInjector, in list order.
        /// </summary>
        private IEnumerable<IInjector> GetAllInjectors()
        {
            foreach (ICmDevice device in m_DeviceManager.DeviceList)
            {
                if (device is IInjector)
                {
                    yield return (IInjector)device;
                }
            }
        }
        /// <summary>
        /// Writes the message, source and stack trace of the unhandled exception, plus those of its
        /// first inner exception, to the audit trail at abort level. If auditing throws, the same
        /// entries go to a named source in the Windows Application event log, which is created
        /// first if it does not exist.
        /// </summary>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (e != null)
            {
                Exception x = null;
                x = e.ExceptionObject as Exception;
                if (x != null)
                {
                    try
                    {
                        // This may not be possible.
                        AuditMessage(AuditLevel.Abort, x.Message);
                        AuditMessage(AuditLevel.Abort, x.Source);
                        AuditMessage(AuditLevel.Abort, x.StackTrace);
                        if (x.InnerException != null)
                        {
                            AuditMessage(AuditLevel.Abort, x.InnerException.Message);
                            AuditMessage(AuditLevel.Abort, x.InnerException.Source);
                            AuditMessage(AuditLevel.Abort, x.InnerException.StackTrace);
                        }

                    }
                    catch
                    {
                        if (!EventLog.SourceExists("CmDDKHost"))
                        {
                            EventLog.CreateEventSource("CmDDKHost", "Application");
                        }
                        EventLog.WriteEntry("CmDDKHost", x.Message);
                        EventLog.WriteEntry("CmDDKHost", x.Source);
                        EventLog.WriteEntry("CmDDKHost", x.StackTrace);
                        if (x.InnerException != null)
                        {
                            EventLog.WriteEntry("CmDDKHost", x.InnerException.Message);
                            EventLog.WriteEntry("CmDDKHost", x.InnerException.Source);
                            EventLog.WriteEntry("CmDDKHost", x.InnerException.StackTrace);
                        }

                    }

                }
            }
        }
    }   // class
}
