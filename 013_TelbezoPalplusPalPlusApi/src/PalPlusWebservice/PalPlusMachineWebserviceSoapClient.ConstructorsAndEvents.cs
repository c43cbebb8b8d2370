/*
 * This partial class is a client for a SOAP machine web service, built on
 * ClientBase<PalPlusMachineWebserviceSoap>. The constructors choose how the endpoint and binding
 * are found. Each operation is offered three ways: a blocking call on base.Channel; a Begin/End
 * pair that forwards to the channel's IAsyncResult pattern; and an XxxAsync method that reports
 * through a matching XxxCompleted event. The Async path goes through ClientBase.InvokeAsync, which
 * calls a private OnBeginXxx adapter, then OnEndXxx once the call finishes, then posts
 * OnXxxCompletedto raise the event. The three delegates for each operation are created on first
 * use and kept in per-operation fields, so later calls reuse them.
 */
namespace Telbezo.Palplus.PalPlusApi.PalPlusWebservice {
    internal partial class PalPlusMachineWebserviceSoapClient : System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>, PalPlusMachineWebserviceSoap {
        /// <summary>
        /// Passes no settings, so ClientBase reads the endpoint for this contract from the
        /// application configuration file; the first use fails if the configuration does not define
        /// a matching endpoint.
        /// </summary>
        public PalPlusMachineWebserviceSoapClient() {
        }

        /// <summary>
        /// Picks a named endpoint element from the application configuration, which is needed when
        /// the configuration holds more than one endpoint for this contract.
        /// </summary>
        public PalPlusMachineWebserviceSoapClient(string endpointConfigurationName) :
                base(endpointConfigurationName) {
        }

        /// <summary>
        /// Takes binding and behaviour settings from the named configuration endpoint but uses the
        /// given address string instead of the configured one, so the same settings can target
        /// different machines.
        /// </summary>
        public PalPlusMachineWebserviceSoapClient(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress) {
        }

        /// <summary>
        /// Same as the string overload, but the address is already an EndpointAddress, which can
        /// also carry identity and headers.
        /// </summary>
        public PalPlusMachineWebserviceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress) {
        }

        /// <summary>
        /// Builds the client from code alone, with no configuration file; the caller supplies both
        /// the binding and the address, and they must match what the service expects.
        /// </summary>
        public PalPlusMachineWebserviceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress) {
        }

        /// <summary>
        /// Raised after DeleteValveDriveConfigurationAsync finishes; the operation returns nothing,
        /// so the plain AsyncCompletedEventArgs carries only Error, Cancelled and UserState. A
        /// handler must check Error before assuming the delete succeeded.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteValveDriveConfigurationCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ExecutePlausibilityChecksCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> EmitActivityEventCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> EmitStatusMessageCompleted;

        /// <summary>
        /// Operations with a dedicated event-args type, such as GetActivityEventsCompletedEventArgs
        /// here, use that type instead of plain AsyncCompletedEventArgs so that the handler can be
        /// given the call's result.
        /// </summary>
        public event System.EventHandler<GetActivityEventsCompletedEventArgs> GetActivityEventsCompleted;

        public event System.EventHandler<GetSupportedStatusEndpointsCompletedEventArgs> GetSupportedStatusEndpointsCompleted;

        public event System.EventHandler<AddDataLoggingSubscriptionCompletedEventArgs> AddDataLoggingSubscriptionCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> NotifyTopicCompleted;

        public event System.EventHandler<CheckAccessLevelsCompletedEventArgs> CheckAccessLevelsCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RemoveDataLoggingSubscriptionCompleted;

        public event System.EventHandler<GetStorageDeviceStateCompletedEventArgs> GetStorageDeviceStateCompleted;

        public event System.EventHandler<GetDataLoggingUpdateCompletedEventArgs> GetDataLoggingUpdateCompleted;

        public event System.EventHandler<GetIncompleteCompositesCompletedEventArgs> GetIncompleteCompositesCompleted;

        public event System.EventHandler<GetIncompleteDeviceFunctionsCompletedEventArgs> GetIncompleteDeviceFunctionsCompleted;

        public event System.EventHandler<GetPalBusDevicesCompletedEventArgs> GetPalBusDevicesCompleted;

        public event System.EventHandler<GetPalBusDevicesWithIdentificationCompletedEventArgs> GetPalBusDevicesWithIdentificationCompleted;

        public event System.EventHandler<GetCandidatesForDeviceFunctionCompletedEventArgs> GetCandidatesForDeviceFunctionCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> AddToCompositeCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RemoveFromCompositeCompleted;

        public event System.EventHandler<GetMissingDevicesCompletedEventArgs> GetMissingDevicesCompleted;

        public event System.EventHandler<GetCandidatesForMissingDeviceCompletedEventArgs> GetCandidatesForMissingDeviceCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ReplaceMissingDeviceCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ChangeRobotTypeCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ChangeRobotArmTypeCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RebrandModuleIdentificationCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> PurgeMachineObjectCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> EmitSystemMessageCompleted;

        public event System.EventHandler<GetDateTimeCompletedEventArgs> GetDateTimeCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetDateTimeCompleted;

        public event System.EventHandler<GetSystemSettingsCompletedEventArgs> GetSystemSettingsCompleted;

        public event System.EventHandler<GetSupportedTimeZonesCompletedEventArgs> GetSupportedTimeZonesCompleted;

        public event System.EventHandler<GetSupportedCulturesCompletedEventArgs> GetSupportedCulturesCompleted;

        public event System.EventHandler<GetSupportedUICulturesCompletedEventArgs> GetSupportedUICulturesCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetSystemSettingsCompleted;

        public event System.EventHandler<GetNumberOfChunksForBackupCompletedEventArgs> GetNumberOfChunksForBackupCompleted;

        public event System.EventHandler<GetBackupCompletedEventArgs> GetBackupCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CreateDiagnosticsBackupCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CreateUserBackupCompleted;

        public event System.EventHandler<IsBackupRunningCompletedEventArgs> IsBackupRunningCompleted;

        public event System.EventHandler<GetBackupArchivesCompletedEventArgs> GetBackupArchivesCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RestoreBackupCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CopyBackupCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ResetConfigurationCompleted;

        public event System.EventHandler<GetConfigurationsCompletedEventArgs> GetConfigurationsCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RestartSystemCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> PrepareSystemForDowngradeToSeries1Completed;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ShutdownSystemCompleted;

        public event System.EventHandler<TestRountripCompletedEventArgs> TestRountripCompleted;

        public event System.EventHandler<TestExpensiveOperationCompletedEventArgs> TestExpensiveOperationCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ResetAllMachineObjectParametersCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ResetMachineObjectParametersCompleted;

        public event System.EventHandler<ImportTemplatesCompletedEventArgs> ImportTemplatesCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RegisterTemplatesCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ExportTemplatesCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ImportDeviceConfigCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ExportDeviceConfigCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> PersistDeviceConfigCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ResetTeachPointsCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ResetTeachingAndCalibrationCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetStackDrawerMagnetPlateLocationCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetTeachingReferenceCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetToolCalibrationCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> TeachCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ExecuteToolTeachingAdapterActionCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> EnableToolEepromAccessCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DisableToolEepromAccessCompleted;

        public event System.EventHandler<IsToolEepromAccessEnabledCompletedEventArgs> IsToolEepromAccessEnabledCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> EnableCollisionAvoidanceCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetIsTerminalOperationCompleted;

        public event System.EventHandler<GetMachineObjectByGuidCompletedEventArgs> GetMachineObjectByGuidCompleted;

        public event System.EventHandler<CanRenameCompletedEventArgs> CanRenameCompleted;

        public event System.EventHandler<RenameMachineObjectCompletedEventArgs> RenameMachineObjectCompleted;

        public event System.EventHandler<GetUnavailableToolsCompletedEventArgs> GetUnavailableToolsCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SuspendSystemFeaturesCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ResumeSystemFeaturesCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ResetAllCompleted;

        public event System.EventHandler<AllowFwWebDownloadCompletedEventArgs> AllowFwWebDownloadCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DisallowFwWebDownloadCompleted;

        public event System.EventHandler<ExchangeNeedleCompletedEventArgs> ExchangeNeedleCompleted;

        public event System.EventHandler<GetCandidatesForNeedleExchangeCompletedEventArgs> GetCandidatesForNeedleExchangeCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> PushSmartSyringeDataCompleted;

        public event System.EventHandler<ReplacePlungerCompletedEventArgs> ReplacePlungerCompleted;

        public event System.EventHandler<GetValveDriveConfigurationFileNamesCompletedEventArgs> GetValveDriveConfigurationFileNamesCompleted;

        public event System.EventHandler<GetValveDriveConfigurationCompletedEventArgs> GetValveDriveConfigurationCompleted;

        public event System.EventHandler<GetAllValveDriveConfigurationsCompletedEventArgs> GetAllValveDriveConfigurationsCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> StoreValveDriveConfigurationCompleted;

        public event System.EventHandler<GetEventMessagesCompletedEventArgs> GetEventMessagesCompleted;

        public event System.EventHandler<GetEventMessagesForClientCompletedEventArgs> GetEventMessagesForClientCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> EnableEventTypesForClientCompleted;

        public event System.EventHandler<GetEventMessageIdCompletedEventArgs> GetEventMessageIdCompleted;

        public event System.EventHandler<GetDataVersionCompletedEventArgs> GetDataVersionCompleted;

        public event System.EventHandler<GetProtocolInformationCompletedEventArgs> GetProtocolInformationCompleted;

        public event System.EventHandler<GetSystemInformationCompletedEventArgs> GetSystemInformationCompleted;

        public event System.EventHandler<GetMachineObjectByNameCompletedEventArgs> GetMachineObjectByNameCompleted;

        public event System.EventHandler<GetMachineObjectByNamePathCompletedEventArgs> GetMachineObjectByNamePathCompleted;

        public event System.EventHandler<GetMachineObjectPathCompletedEventArgs> GetMachineObjectPathCompleted;

        public event System.EventHandler<GetMachineObjectCompletedEventArgs> GetMachineObjectCompleted;

        public event System.EventHandler<GetObstaclesCompletedEventArgs> GetObstaclesCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SaveMachineObjectCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetSignalCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> PersistMachineConfigurationCompleted;

        public event System.EventHandler<CreateMachineObjectCompletedEventArgs> CreateMachineObjectCompleted;

        public event System.EventHandler<CreateMachineObjectChildCompletedEventArgs> CreateMachineObjectChildCompleted;

        public event System.EventHandler<CopyMachineObjectCompletedEventArgs> CopyMachineObjectCompleted;

        public event System.EventHandler<CreateVialCompletedEventArgs> CreateVialCompleted;

        public event System.EventHandler<GetVolatileObjectCompletedEventArgs> GetVolatileObjectCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteMachineObjectCompleted;

        public event System.EventHandler<GetMachineObjectsReferencesCompletedEventArgs> GetMachineObjectsReferencesCompleted;

        public event System.EventHandler<GetMatchingMachineObjectsCompletedEventArgs> GetMatchingMachineObjectsCompleted;

        public event System.EventHandler<GetMachineObjectsCompletedEventArgs> GetMachineObjectsCompleted;

        public event System.EventHandler<HasMachineObjectsCompletedEventArgs> HasMachineObjectsCompleted;

        public event System.EventHandler<GetMachineObjectsRecursiveCompletedEventArgs> GetMachineObjectsRecursiveCompleted;

        public event System.EventHandler<GetMachineObjectsOfTypeCompletedEventArgs> GetMachineObjectsOfTypeCompleted;

        public event System.EventHandler<GetMachineObjectTreeCompletedEventArgs> GetMachineObjectTreeCompleted;

        public event System.EventHandler<GetMachineObjectDescriptionByInstanceCompletedEventArgs> GetMachineObjectDescriptionByInstanceCompleted;

        public event System.EventHandler<GetMachineObjectDescriptionsCompletedEventArgs> GetMachineObjectDescriptionsCompleted;

        public event System.EventHandler<GetSupportedMachineObjectChildrenCompletedEventArgs> GetSupportedMachineObjectChildrenCompleted;

        public event System.EventHandler<GetMachineObjectDescriptionCompletedEventArgs> GetMachineObjectDescriptionCompleted;

        public event System.EventHandler<GetCapabilityDescriptionsCompletedEventArgs> GetCapabilityDescriptionsCompleted;

        public event System.EventHandler<GetCapabilityDescriptionCompletedEventArgs> GetCapabilityDescriptionCompleted;

        public event System.EventHandler<GetActivityDescriptionsCompletedEventArgs> GetActivityDescriptionsCompleted;

        public event System.EventHandler<GetActivityDescrtiptionCompletedEventArgs> GetActivityDescrtiptionCompleted;

        public event System.EventHandler<GetUtilityActivitiesCompletedEventArgs> GetUtilityActivitiesCompleted;

        public event System.EventHandler<LockResourceCompletedEventArgs> LockResourceCompleted;

        public event System.EventHandler<UnlockResourceCompletedEventArgs> UnlockResourceCompleted;

        public event System.EventHandler<CanLockResourceCompletedEventArgs> CanLockResourceCompleted;

        public event System.EventHandler<KeepAliveCompletedEventArgs> KeepAliveCompleted;

        public event System.EventHandler<CanOpenClientSessionCompletedEventArgs> CanOpenClientSessionCompleted;

        public event System.EventHandler<OpenClientSessionCompletedEventArgs> OpenClientSessionCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseClientSessionCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> EnterActivityExecutionModeCompleted;

        public event System.EventHandler<GetStateDescriptionCompletedEventArgs> GetStateDescriptionCompleted;

        public event System.EventHandler<GetRunningActivitiesCompletedEventArgs> GetRunningActivitiesCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> MoveToPositionSynchronizedCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> MoveToPositionCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> MoveToolToPositionCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> MoveHeadToPositionCompleted;

        public event System.EventHandler<GetPositionCompletedEventArgs> GetPositionCompleted;

        public event System.EventHandler<GetToolPositionCompletedEventArgs> GetToolPositionCompleted;

        public event System.EventHandler<GetToolTipPositionCompletedEventArgs> GetToolTipPositionCompleted;

        public event System.EventHandler<GetHeadPositionCompletedEventArgs> GetHeadPositionCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DisableTeachingCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> EnableTeachingCompleted;

        /// <summary>
        /// ExecuteActivityCompleted and ExecuteActivityAsyncCompleted further down are separate
        /// events, so a handler attached to one is not raised when the other call completes.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ExecuteActivityCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> PauseActivityExecutionCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ResumeActivityExecutionCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> AbortActivityCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> AbortActivitySessionCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> EnterOperationSetupModeCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> EnterBackupRestoreModeCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetExclusiveAccessCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetSharedAccessCompleted;

        public event System.EventHandler<GetSystemMessagesCompletedEventArgs> GetSystemMessagesCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ResolveAlarmCompleted;

        public event System.EventHandler<GenerateObjectNameCompletedEventArgs> GenerateObjectNameCompleted;

        public event System.EventHandler<CreateActivitySessionCompletedEventArgs> CreateActivitySessionCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseActivitySessionCompleted;

        public event System.EventHandler<OpenSampleScopeCompletedEventArgs> OpenSampleScopeCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseSampleScopeCompleted;

        public event System.EventHandler<ExecuteActivityAsyncCompletedEventArgs> ExecuteActivityAsyncCompleted;

        /// <summary>
        /// Blocking call: the calling thread waits for the service reply, and any exception from
        /// the channel, such as a communication error or SOAP fault, reaches the caller directly.
        /// </summary>
        public void DeleteValveDriveConfiguration(string filename) {
            base.Channel.DeleteValveDriveConfiguration(filename);
        }

        /// <summary>
        /// Starts the call in the IAsyncResult style and returns at once; the callback runs when
        /// the reply arrives, and asyncState is handed back unchanged through
        /// IAsyncResult.AsyncState.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDeleteValveDriveConfiguration(string filename, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteValveDriveConfiguration(filename, callback, asyncState);
        }

        /// <summary>
        /// Must be given the IAsyncResult returned by BeginDeleteValveDriveConfiguration; it
        /// completes the call and throws any error that happened, so it must be called even though
        /// the operation returns nothing.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndDeleteValveDriveConfiguration(System.IAsyncResult result) {
            base.Channel.EndDeleteValveDriveConfiguration(result);
        }

        /// <summary>
        /// Adapter that InvokeAsync calls: it unpacks the argument array built in
        /// DeleteValveDriveConfigurationAsync, where slot 0 is the file name, and starts the call.
        /// The index used here must match the order of the array built there.
        /// </summary>
        private System.IAsyncResult OnBeginDeleteValveDriveConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string filename = ((string)(inValues[0]));
            return this.BeginDeleteValveDriveConfiguration(filename, callback, asyncState);
        }

        /// <summary>
        /// InvokeAsync expects an object array of results; the operation has none, so null is
        /// returned, and End is still called so that failures turn into the Error of the completion
        /// args.
        /// </summary>
        private object[] OnEndDeleteValveDriveConfiguration(System.IAsyncResult result) {
            this.EndDeleteValveDriveConfiguration(result);
            return null;
        }

        /// <summary>
        /// InvokeAsync posts this callback through the synchronization context captured when the
        /// call started, so on a UI thread the event is raised back on that thread.
        /// </summary>
        private void OnDeleteValveDriveConfigurationCompleted(object state) {
            // With no subscriber, the result is dropped, including any Error, so callers that need
            // to know about failures must attach a handler before calling
            // DeleteValveDriveConfigurationAsync.
            if ((this.DeleteValveDriveConfigurationCompleted != null)) {
                // The state posted by ClientBase is its InvokeAsyncCompletedEventArgs, which holds
                // the outcome of OnEndDeleteValveDriveConfiguration along with cancellation and
                // the caller's user state.
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                // A new plain AsyncCompletedEventArgs is built from the three fields, because this
                // operation has no result to pass on.
                this.DeleteValveDriveConfigurationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Convenience overload that passes a null userState, so handlers get null in e.UserState
        /// and cannot tell overlapping calls apart by it.
        /// </summary>
        public void DeleteValveDriveConfigurationAsync(string filename) {
            this.DeleteValveDriveConfigurationAsync(filename, null);
        }

        /// <summary>
        /// Event-style entry point: it returns at once, and the result arrives only through
        /// DeleteValveDriveConfigurationCompleted. userState is returned in the event args, which
        /// lets a handler match completions to calls when several run at once.
        /// </summary>
        public void DeleteValveDriveConfigurationAsync(string filename, object userState) {
            // The three delegates are created on the first call only and then reused; each wraps
            // one of the private adapters above.
            if ((this.onBeginDeleteValveDriveConfigurationDelegate == null)) {
                this.onBeginDeleteValveDriveConfigurationDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginDeleteValveDriveConfiguration);
            }
            if ((this.onEndDeleteValveDriveConfigurationDelegate == null)) {
                this.onEndDeleteValveDriveConfigurationDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndDeleteValveDriveConfiguration);
            }
            if ((this.onDeleteValveDriveConfigurationCompletedDelegate == null)) {
                this.onDeleteValveDriveConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteValveDriveConfigurationCompleted);
            }
            // The argument array is the only way the file name reaches
            // OnBeginDeleteValveDriveConfiguration, which reads it back as element 0.
            base.InvokeAsync(this.onBeginDeleteValveDriveConfigurationDelegate, new object[] {
                        filename}, this.onEndDeleteValveDriveConfigurationDelegate, this.onDeleteValveDriveConfigurationCompletedDelegate, userState);
        }

        /// <summary>
        /// Parameterless blocking operation; errors from the service or channel are thrown to the
        /// caller.
        /// </summary>
        public void ExecutePlausibilityChecks() {
            base.Channel.ExecutePlausibilityChecks();
        }

        /// <summary>
        /// Asynchronous start with no service arguments; only the callback and state pass through
        /// to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginExecutePlausibilityChecks(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginExecutePlausibilityChecks(callback, asyncState);
        }

        /// <summary>
        /// Completes the call started by BeginExecutePlausibilityChecks and throws any error it
        /// met; it must receive that call's IAsyncResult.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndExecutePlausibilityChecks(System.IAsyncResult result) {
            base.Channel.EndExecutePlausibilityChecks(result);
        }

        /// <summary>
        /// inValues is not read here, because ExecutePlausibilityChecksAsync passes null as the
        /// argument array and there is nothing to unpack.
        /// </summary>
        private System.IAsyncResult OnBeginExecutePlausibilityChecks(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginExecutePlausibilityChecks(callback, asyncState);
        }

        /// <summary>
        /// Returns null as the result array because the operation returns nothing; calling End is
        /// what surfaces a failure to the completion callback.
        /// </summary>
        private object[] OnEndExecutePlausibilityChecks(System.IAsyncResult result) {
            this.EndExecutePlausibilityChecks(result);
            return null;
        }

        /// <summary>
        /// Raises ExecutePlausibilityChecksCompleted on the captured synchronization context; if
        /// nobody has subscribed, the outcome, errors included, is not reported anywhere.
        /// </summary>
        private void OnExecutePlausibilityChecksCompleted(object state) {
            if ((this.ExecutePlausibilityChecksCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ExecutePlausibilityChecksCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Overload that supplies a null userState.
        /// </summary>
        public void ExecutePlausibilityChecksAsync() {
            this.ExecutePlausibilityChecksAsync(null);
        }

        /// <summary>
        /// Same lazy setup of the begin, end and completed delegates as the other Async methods,
        /// using fields kept for this operation only.
        /// </summary>
        public void ExecutePlausibilityChecksAsync(object userState) {
            if ((this.onBeginExecutePlausibilityChecksDelegate == null)) {
                this.onBeginExecutePlausibilityChecksDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginExecutePlausibilityChecks);
            }
            if ((this.onEndExecutePlausibilityChecksDelegate == null)) {
                this.onEndExecutePlausibilityChecksDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndExecutePlausibilityChecks);
            }
            if ((this.onExecutePlausibilityChecksCompletedDelegate == null)) {
                this.onExecutePlausibilityChecksCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnExecutePlausibilityChecksCompleted);
            }
            // null is passed as the argument array because the operation takes no parameters and
            // OnBeginExecutePlausibilityChecks ignores it.
            base.InvokeAsync(this.onBeginExecutePlausibilityChecksDelegate, null, this.onEndExecutePlausibilityChecksDelegate, this.onExecutePlausibilityChecksCompletedDelegate, userState);
        }

        /// <summary>
        /// Blocking call that sends an activity event for the given scope id; the call returns only
        /// after the service replies.
        /// </summary>
        public void EmitActivityEvent(uint scopeId, ActivityEventDataType activityEventData) {
            base.Channel.EmitActivityEvent(scopeId, activityEventData);
        }

        /// <summary>
        /// Starts the call in the IAsyncResult style; the channel receives both arguments together
        /// with the callback and state.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginEmitActivityEvent(uint scopeId, ActivityEventDataType activityEventData, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginEmitActivityEvent(scopeId, activityEventData, callback, asyncState);
        }

        /// <summary>
        /// Finishes a BeginEmitActivityEvent call and throws any error it met.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndEmitActivityEvent(System.IAsyncResult result) {
            base.Channel.EndEmitActivityEvent(result);
        }

        /// <summary>
        /// Unpacks the array in the order EmitActivityEventAsync built it: slot 0 holds the scope
        /// id and slot 1 holds the event data. For example, a call of EmitActivityEventAsync(7,
        /// data) gives inValues {7u, data}. The boxed 7u unboxes here only because it was boxed as
        /// a uint, so changing the parameter type on one side alone would cause an
        /// InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginEmitActivityEvent(object[] inValues, System.AsyncCallback callback, object asyncState) {
            uint scopeId = ((uint)(inValues[0]));
            ActivityEventDataType activityEventData = ((ActivityEventDataType)(inValues[1]));
            return this.BeginEmitActivityEvent(scopeId, activityEventData, callback, asyncState);
        }

        /// <summary>
        /// Returns null because the operation has no output; exceptions from End become e.Error in
        /// the completion event.
        /// </summary>
        private object[] OnEndEmitActivityEvent(System.IAsyncResult result) {
            this.EndEmitActivityEvent(result);
            return null;
        }

        /// <summary>
        /// Reports completion through EmitActivityEventCompleted; the plain args type carries no
        /// result, since the service returns nothing.
        /// </summary>
        private void OnEmitActivityEventCompleted(object state) {
            if ((this.EmitActivityEventCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.EmitActivityEventCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Overload with a null userState; all other behaviour matches the three-argument version.
        /// </summary>
        public void EmitActivityEventAsync(uint scopeId, ActivityEventDataType activityEventData) {
            this.EmitActivityEventAsync(scopeId, activityEventData, null);
        }

        /// <summary>
        /// Queues the call through ClientBase.InvokeAsync after making sure its three delegates
        /// exist; the method returns before the service has replied.
        /// </summary>
        public void EmitActivityEventAsync(uint scopeId, ActivityEventDataType activityEventData, object userState) {
            if ((this.onBeginEmitActivityEventDelegate == null)) {
                this.onBeginEmitActivityEventDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginEmitActivityEvent);
            }
            if ((this.onEndEmitActivityEventDelegate == null)) {
                this.onEndEmitActivityEventDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndEmitActivityEvent);
            }
            if ((this.onEmitActivityEventCompletedDelegate == null)) {
                this.onEmitActivityEventCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnEmitActivityEventCompleted);
            }
            // The element order, scope id and then event data, is the contract with
            // OnBeginEmitActivityEvent, which reads index 0 and index 1.
            base.InvokeAsync(this.onBeginEmitActivityEventDelegate, new object[] {
                        scopeId,
                        activityEventData}, this.onEndEmitActivityEventDelegate, this.onEmitActivityEventCompletedDelegate, userState);
        }

        /// <summary>
        /// Blocking call that sends a status message tied to an activity session id.
        /// </summary>
        public void EmitStatusMessage(uint activitySessionId, StatusMessageType statusMessage) {
            base.Channel.EmitStatusMessage(activitySessionId, statusMessage);
        }

        /// <summary>
        /// IAsyncResult-style start that forwards the session id, message, callback and state to
        /// the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginEmitStatusMessage(uint activitySessionId, StatusMessageType statusMessage, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginEmitStatusMessage(activitySessionId, statusMessage, callback, asyncState);
        }

        /// <summary>
        /// Completes a BeginEmitStatusMessage call; it must get that call's IAsyncResult and throws
        /// any failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndEmitStatusMessage(System.IAsyncResult result) {
            base.Channel.EndEmitStatusMessage(result);
        }

        /// <summary>
        /// Reads slot 0 as the session id (a boxed uint) and slot 1 as the message, matching the
        /// array built in EmitStatusMessageAsync.
        /// </summary>
        private System.IAsyncResult OnBeginEmitStatusMessage(object[] inValues, System.AsyncCallback callback, object asyncState) {
            uint activitySessionId = ((uint)(inValues[0]));
            StatusMessageType statusMessage = ((StatusMessageType)(inValues[1]));
            return this.BeginEmitStatusMessage(activitySessionId, statusMessage, callback, asyncState);
        }

        /// <summary>
        /// Returns null for the result array since nothing comes back; a failure thrown by End
        /// becomes e.Error in the event.
        /// </summary>
        private object[] OnEndEmitStatusMessage(System.IAsyncResult result) {
            this.EndEmitStatusMessage(result);
            return null;
        }

        /// <summary>
        /// Raises EmitStatusMessageCompleted only if a handler is attached; otherwise the outcome
        /// is dropped.
        /// </summary>
        private void OnEmitStatusMessageCompleted(object state) {
            if ((this.EmitStatusMessageCompleted != null)) {
                System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.EmitStatusMessageCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Overload with a null userState.
        /// </summary>
        public void EmitStatusMessageAsync(uint activitySessionId, StatusMessageType statusMessage) {
            this.EmitStatusMessageAsync(activitySessionId, statusMessage, null);
        }

        /// <summary>
        /// Creates the begin, end and completed delegates on first use, then starts the call
        /// through InvokeAsync and returns at once.
        /// </summary>
        public void EmitStatusMessageAsync(uint activitySessionId, StatusMessageType statusMessage, object userState) {
            if ((this.onBeginEmitStatusMessageDelegate == null)) {
                this.onBeginEmitStatusMessageDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate(this.OnBeginEmitStatusMessage);
            }
            if ((this.onEndEmitStatusMessageDelegate == null)) {
                this.onEndEmitStatusMessageDelegate = new System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate(this.OnEndEmitStatusMessage);
            }
            if ((this.onEmitStatusMessageCompletedDelegate == null)) {
                this.onEmitStatusMessageCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnEmitStatusMessageCompleted);
            }
            // Packs the session id and message in the order OnBeginEmitStatusMessage expects.
            base.InvokeAsync(this.onBeginEmitStatusMessageDelegate, new object[] {
                        activitySessionId,
                        statusMessage}, this.onEndEmitStatusMessageDelegate, this.onEmitStatusMessageCompletedDelegate, userState);
        }

        /// <summary>
        /// Blocking call that returns the service's array of activity events for a scope id; its
        /// Async form reports through GetActivityEventsCompleted, whose dedicated args type carries
        /// the result.
        /// </summary>
        public ActivityEventDataType[] GetActivityEvents(uint scopeId) {
            return base.Channel.GetActivityEvents(scopeId);
        }
    }
}
