namespace Telbezo.Palplus.PalPlusApi.PalPlusWebservice {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlSerializerAssemblyAttribute()]
    [System.ServiceModel.XmlSerializerFormatAttribute()]
    internal partial class PalPlusMachineWebserviceSoapClient : System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>, PalPlusMachineWebserviceSoap {
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginDeleteValveDriveConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndDeleteValveDriveConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteValveDriveConfigurationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginExecutePlausibilityChecksDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndExecutePlausibilityChecksDelegate;
        
        private System.Threading.SendOrPostCallback onExecutePlausibilityChecksCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginEmitActivityEventDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndEmitActivityEventDelegate;
        
        private System.Threading.SendOrPostCallback onEmitActivityEventCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginEmitStatusMessageDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndEmitStatusMessageDelegate;
        
        private System.Threading.SendOrPostCallback onEmitStatusMessageCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetActivityEventsDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetActivityEventsDelegate;
        
        private System.Threading.SendOrPostCallback onGetActivityEventsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetSupportedStatusEndpointsDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetSupportedStatusEndpointsDelegate;
        
        private System.Threading.SendOrPostCallback onGetSupportedStatusEndpointsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginAddDataLoggingSubscriptionDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndAddDataLoggingSubscriptionDelegate;
        
        private System.Threading.SendOrPostCallback onAddDataLoggingSubscriptionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginNotifyTopicDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndNotifyTopicDelegate;
        
        private System.Threading.SendOrPostCallback onNotifyTopicCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginCheckAccessLevelsDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndCheckAccessLevelsDelegate;
        
        private System.Threading.SendOrPostCallback onCheckAccessLevelsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginRemoveDataLoggingSubscriptionDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndRemoveDataLoggingSubscriptionDelegate;
        
        private System.Threading.SendOrPostCallback onRemoveDataLoggingSubscriptionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetStorageDeviceStateDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetStorageDeviceStateDelegate;
        
        private System.Threading.SendOrPostCallback onGetStorageDeviceStateCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetDataLoggingUpdateDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetDataLoggingUpdateDelegate;
        
        private System.Threading.SendOrPostCallback onGetDataLoggingUpdateCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetIncompleteCompositesDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetIncompleteCompositesDelegate;
        
        private System.Threading.SendOrPostCallback onGetIncompleteCompositesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetIncompleteDeviceFunctionsDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetIncompleteDeviceFunctionsDelegate;
        
        private System.Threading.SendOrPostCallback onGetIncompleteDeviceFunctionsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetPalBusDevicesDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetPalBusDevicesDelegate;
        
        private System.Threading.SendOrPostCallback onGetPalBusDevicesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetPalBusDevicesWithIdentificationDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetPalBusDevicesWithIdentificationDelegate;
        
        private System.Threading.SendOrPostCallback onGetPalBusDevicesWithIdentificationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetCandidatesForDeviceFunctionDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetCandidatesForDeviceFunctionDelegate;
        
        private System.Threading.SendOrPostCallback onGetCandidatesForDeviceFunctionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginAddToCompositeDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndAddToCompositeDelegate;
        
        private System.Threading.SendOrPostCallback onAddToCompositeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginRemoveFromCompositeDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndRemoveFromCompositeDelegate;
        
        private System.Threading.SendOrPostCallback onRemoveFromCompositeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetMissingDevicesDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetMissingDevicesDelegate;
        
        private System.Threading.SendOrPostCallback onGetMissingDevicesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetCandidatesForMissingDeviceDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetCandidatesForMissingDeviceDelegate;
        
        private System.Threading.SendOrPostCallback onGetCandidatesForMissingDeviceCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginReplaceMissingDeviceDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndReplaceMissingDeviceDelegate;
        
        private System.Threading.SendOrPostCallback onReplaceMissingDeviceCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginChangeRobotTypeDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndChangeRobotTypeDelegate;
        
        private System.Threading.SendOrPostCallback onChangeRobotTypeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginChangeRobotArmTypeDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndChangeRobotArmTypeDelegate;
        
        private System.Threading.SendOrPostCallback onChangeRobotArmTypeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginRebrandModuleIdentificationDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndRebrandModuleIdentificationDelegate;
        
        private System.Threading.SendOrPostCallback onRebrandModuleIdentificationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginPurgeMachineObjectDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndPurgeMachineObjectDelegate;
        
        private System.Threading.SendOrPostCallback onPurgeMachineObjectCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginEmitSystemMessageDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndEmitSystemMessageDelegate;
        
        private System.Threading.SendOrPostCallback onEmitSystemMessageCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetDateTimeDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetDateTimeDelegate;
        
        private System.Threading.SendOrPostCallback onGetDateTimeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginSetDateTimeDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndSetDateTimeDelegate;
        
        private System.Threading.SendOrPostCallback onSetDateTimeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetSystemSettingsDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetSystemSettingsDelegate;
        
        private System.Threading.SendOrPostCallback onGetSystemSettingsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetSupportedTimeZonesDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetSupportedTimeZonesDelegate;
        
        private System.Threading.SendOrPostCallback onGetSupportedTimeZonesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetSupportedCulturesDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetSupportedCulturesDelegate;
        
        private System.Threading.SendOrPostCallback onGetSupportedCulturesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetSupportedUICulturesDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetSupportedUICulturesDelegate;
        
        private System.Threading.SendOrPostCallback onGetSupportedUICulturesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginSetSystemSettingsDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndSetSystemSettingsDelegate;
        
        private System.Threading.SendOrPostCallback onSetSystemSettingsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetNumberOfChunksForBackupDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetNumberOfChunksForBackupDelegate;
        
        private System.Threading.SendOrPostCallback onGetNumberOfChunksForBackupCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetBackupDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetBackupDelegate;
        
        private System.Threading.SendOrPostCallback onGetBackupCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginCreateDiagnosticsBackupDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndCreateDiagnosticsBackupDelegate;
        
        private System.Threading.SendOrPostCallback onCreateDiagnosticsBackupCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginCreateUserBackupDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndCreateUserBackupDelegate;
        
        private System.Threading.SendOrPostCallback onCreateUserBackupCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginIsBackupRunningDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndIsBackupRunningDelegate;
        
        private System.Threading.SendOrPostCallback onIsBackupRunningCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetBackupArchivesDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetBackupArchivesDelegate;
        
        private System.Threading.SendOrPostCallback onGetBackupArchivesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginRestoreBackupDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndRestoreBackupDelegate;
        
        private System.Threading.SendOrPostCallback onRestoreBackupCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginCopyBackupDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndCopyBackupDelegate;
        
        private System.Threading.SendOrPostCallback onCopyBackupCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginResetConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndResetConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onResetConfigurationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetConfigurationsDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetConfigurationsDelegate;
        
        private System.Threading.SendOrPostCallback onGetConfigurationsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginRestartSystemDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndRestartSystemDelegate;
        
        private System.Threading.SendOrPostCallback onRestartSystemCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginPrepareSystemForDowngradeToSeries1Delegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndPrepareSystemForDowngradeToSeries1Delegate;
        
        private System.Threading.SendOrPostCallback onPrepareSystemForDowngradeToSeries1CompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginShutdownSystemDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndShutdownSystemDelegate;
        
        private System.Threading.SendOrPostCallback onShutdownSystemCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginTestRountripDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndTestRountripDelegate;
        
        private System.Threading.SendOrPostCallback onTestRountripCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginTestExpensiveOperationDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndTestExpensiveOperationDelegate;
        
        private System.Threading.SendOrPostCallback onTestExpensiveOperationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginResetAllMachineObjectParametersDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndResetAllMachineObjectParametersDelegate;
        
        private System.Threading.SendOrPostCallback onResetAllMachineObjectParametersCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginResetMachineObjectParametersDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndResetMachineObjectParametersDelegate;
        
        private System.Threading.SendOrPostCallback onResetMachineObjectParametersCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginImportTemplatesDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndImportTemplatesDelegate;
        
        private System.Threading.SendOrPostCallback onImportTemplatesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginRegisterTemplatesDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndRegisterTemplatesDelegate;
        
        private System.Threading.SendOrPostCallback onRegisterTemplatesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginExportTemplatesDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndExportTemplatesDelegate;
        
        private System.Threading.SendOrPostCallback onExportTemplatesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginImportDeviceConfigDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndImportDeviceConfigDelegate;
        
        private System.Threading.SendOrPostCallback onImportDeviceConfigCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginExportDeviceConfigDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndExportDeviceConfigDelegate;
        
        private System.Threading.SendOrPostCallback onExportDeviceConfigCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginPersistDeviceConfigDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndPersistDeviceConfigDelegate;
        
        private System.Threading.SendOrPostCallback onPersistDeviceConfigCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginResetTeachPointsDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndResetTeachPointsDelegate;
        
        private System.Threading.SendOrPostCallback onResetTeachPointsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginResetTeachingAndCalibrationDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndResetTeachingAndCalibrationDelegate;
        
        private System.Threading.SendOrPostCallback onResetTeachingAndCalibrationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginSetStackDrawerMagnetPlateLocationDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndSetStackDrawerMagnetPlateLocationDelegate;
        
        private System.Threading.SendOrPostCallback onSetStackDrawerMagnetPlateLocationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginSetTeachingReferenceDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndSetTeachingReferenceDelegate;
        
        private System.Threading.SendOrPostCallback onSetTeachingReferenceCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginSetToolCalibrationDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndSetToolCalibrationDelegate;
        
        private System.Threading.SendOrPostCallback onSetToolCalibrationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginTeachDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndTeachDelegate;
        
        private System.Threading.SendOrPostCallback onTeachCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginExecuteToolTeachingAdapterActionDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndExecuteToolTeachingAdapterActionDelegate;
        
        private System.Threading.SendOrPostCallback onExecuteToolTeachingAdapterActionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginEnableToolEepromAccessDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndEnableToolEepromAccessDelegate;
        
        private System.Threading.SendOrPostCallback onEnableToolEepromAccessCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginDisableToolEepromAccessDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndDisableToolEepromAccessDelegate;
        
        private System.Threading.SendOrPostCallback onDisableToolEepromAccessCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginIsToolEepromAccessEnabledDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndIsToolEepromAccessEnabledDelegate;
        
        private System.Threading.SendOrPostCallback onIsToolEepromAccessEnabledCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginEnableCollisionAvoidanceDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndEnableCollisionAvoidanceDelegate;
        
        private System.Threading.SendOrPostCallback onEnableCollisionAvoidanceCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginSetIsTerminalOperationDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndSetIsTerminalOperationDelegate;
        
        private System.Threading.SendOrPostCallback onSetIsTerminalOperationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetMachineObjectByGuidDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetMachineObjectByGuidDelegate;
        
        private System.Threading.SendOrPostCallback onGetMachineObjectByGuidCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginCanRenameDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndCanRenameDelegate;
        
        private System.Threading.SendOrPostCallback onCanRenameCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginRenameMachineObjectDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndRenameMachineObjectDelegate;
        
        private System.Threading.SendOrPostCallback onRenameMachineObjectCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetUnavailableToolsDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetUnavailableToolsDelegate;
        
        private System.Threading.SendOrPostCallback onGetUnavailableToolsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginSuspendSystemFeaturesDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndSuspendSystemFeaturesDelegate;
        
        private System.Threading.SendOrPostCallback onSuspendSystemFeaturesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginResumeSystemFeaturesDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndResumeSystemFeaturesDelegate;
        
        private System.Threading.SendOrPostCallback onResumeSystemFeaturesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginResetAllDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndResetAllDelegate;
        
        private System.Threading.SendOrPostCallback onResetAllCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginAllowFwWebDownloadDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndAllowFwWebDownloadDelegate;
        
        private System.Threading.SendOrPostCallback onAllowFwWebDownloadCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginDisallowFwWebDownloadDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndDisallowFwWebDownloadDelegate;
        
        private System.Threading.SendOrPostCallback onDisallowFwWebDownloadCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginExchangeNeedleDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndExchangeNeedleDelegate;
        
        private System.Threading.SendOrPostCallback onExchangeNeedleCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetCandidatesForNeedleExchangeDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetCandidatesForNeedleExchangeDelegate;
        
        private System.Threading.SendOrPostCallback onGetCandidatesForNeedleExchangeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginPushSmartSyringeDataDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndPushSmartSyringeDataDelegate;
        
        private System.Threading.SendOrPostCallback onPushSmartSyringeDataCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginReplacePlungerDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndReplacePlungerDelegate;
        
        private System.Threading.SendOrPostCallback onReplacePlungerCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetValveDriveConfigurationFileNamesDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetValveDriveConfigurationFileNamesDelegate;
        
        private System.Threading.SendOrPostCallback onGetValveDriveConfigurationFileNamesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetValveDriveConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetValveDriveConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onGetValveDriveConfigurationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetAllValveDriveConfigurationsDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetAllValveDriveConfigurationsDelegate;
        
        private System.Threading.SendOrPostCallback onGetAllValveDriveConfigurationsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginStoreValveDriveConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndStoreValveDriveConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onStoreValveDriveConfigurationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetEventMessagesDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetEventMessagesDelegate;
        
        private System.Threading.SendOrPostCallback onGetEventMessagesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetEventMessagesForClientDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetEventMessagesForClientDelegate;
        
        private System.Threading.SendOrPostCallback onGetEventMessagesForClientCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginEnableEventTypesForClientDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndEnableEventTypesForClientDelegate;
        
        private System.Threading.SendOrPostCallback onEnableEventTypesForClientCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetEventMessageIdDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetEventMessageIdDelegate;
        
        private System.Threading.SendOrPostCallback onGetEventMessageIdCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetDataVersionDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetDataVersionDelegate;
        
        private System.Threading.SendOrPostCallback onGetDataVersionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetProtocolInformationDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetProtocolInformationDelegate;
        
        private System.Threading.SendOrPostCallback onGetProtocolInformationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetSystemInformationDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetSystemInformationDelegate;
        
        private System.Threading.SendOrPostCallback onGetSystemInformationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetMachineObjectByNameDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetMachineObjectByNameDelegate;
        
        private System.Threading.SendOrPostCallback onGetMachineObjectByNameCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetMachineObjectByNamePathDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetMachineObjectByNamePathDelegate;
        
        private System.Threading.SendOrPostCallback onGetMachineObjectByNamePathCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetMachineObjectPathDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetMachineObjectPathDelegate;
        
        private System.Threading.SendOrPostCallback onGetMachineObjectPathCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetMachineObjectDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetMachineObjectDelegate;
        
        private System.Threading.SendOrPostCallback onGetMachineObjectCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetObstaclesDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetObstaclesDelegate;
        
        private System.Threading.SendOrPostCallback onGetObstaclesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginSaveMachineObjectDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndSaveMachineObjectDelegate;
        
        private System.Threading.SendOrPostCallback onSaveMachineObjectCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginSetSignalDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndSetSignalDelegate;
        
        private System.Threading.SendOrPostCallback onSetSignalCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginPersistMachineConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndPersistMachineConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onPersistMachineConfigurationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginCreateMachineObjectDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndCreateMachineObjectDelegate;
        
        private System.Threading.SendOrPostCallback onCreateMachineObjectCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginCreateMachineObjectChildDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndCreateMachineObjectChildDelegate;
        
        private System.Threading.SendOrPostCallback onCreateMachineObjectChildCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginCopyMachineObjectDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndCopyMachineObjectDelegate;
        
        private System.Threading.SendOrPostCallback onCopyMachineObjectCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginCreateVialDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndCreateVialDelegate;
        
        private System.Threading.SendOrPostCallback onCreateVialCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetVolatileObjectDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetVolatileObjectDelegate;
        
        private System.Threading.SendOrPostCallback onGetVolatileObjectCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginDeleteMachineObjectDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndDeleteMachineObjectDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteMachineObjectCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetMachineObjectsReferencesDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetMachineObjectsReferencesDelegate;
        
        private System.Threading.SendOrPostCallback onGetMachineObjectsReferencesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetMatchingMachineObjectsDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetMatchingMachineObjectsDelegate;
        
        private System.Threading.SendOrPostCallback onGetMatchingMachineObjectsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetMachineObjectsDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetMachineObjectsDelegate;
        
        private System.Threading.SendOrPostCallback onGetMachineObjectsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginHasMachineObjectsDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndHasMachineObjectsDelegate;
        
        private System.Threading.SendOrPostCallback onHasMachineObjectsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetMachineObjectsRecursiveDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetMachineObjectsRecursiveDelegate;
        
        private System.Threading.SendOrPostCallback onGetMachineObjectsRecursiveCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetMachineObjectsOfTypeDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetMachineObjectsOfTypeDelegate;
        
        private System.Threading.SendOrPostCallback onGetMachineObjectsOfTypeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetMachineObjectTreeDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetMachineObjectTreeDelegate;
        
        private System.Threading.SendOrPostCallback onGetMachineObjectTreeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetMachineObjectDescriptionByInstanceDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetMachineObjectDescriptionByInstanceDelegate;
        
        private System.Threading.SendOrPostCallback onGetMachineObjectDescriptionByInstanceCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetMachineObjectDescriptionsDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetMachineObjectDescriptionsDelegate;
        
        private System.Threading.SendOrPostCallback onGetMachineObjectDescriptionsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetSupportedMachineObjectChildrenDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetSupportedMachineObjectChildrenDelegate;
        
        private System.Threading.SendOrPostCallback onGetSupportedMachineObjectChildrenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetMachineObjectDescriptionDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetMachineObjectDescriptionDelegate;
        
        private System.Threading.SendOrPostCallback onGetMachineObjectDescriptionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetCapabilityDescriptionsDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetCapabilityDescriptionsDelegate;
        
        private System.Threading.SendOrPostCallback onGetCapabilityDescriptionsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetCapabilityDescriptionDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetCapabilityDescriptionDelegate;
        
        private System.Threading.SendOrPostCallback onGetCapabilityDescriptionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetActivityDescriptionsDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetActivityDescriptionsDelegate;
        
        private System.Threading.SendOrPostCallback onGetActivityDescriptionsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetActivityDescrtiptionDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetActivityDescrtiptionDelegate;
        
        private System.Threading.SendOrPostCallback onGetActivityDescrtiptionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetUtilityActivitiesDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetUtilityActivitiesDelegate;
        
        private System.Threading.SendOrPostCallback onGetUtilityActivitiesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginLockResourceDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndLockResourceDelegate;
        
        private System.Threading.SendOrPostCallback onLockResourceCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginUnlockResourceDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndUnlockResourceDelegate;
        
        private System.Threading.SendOrPostCallback onUnlockResourceCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginCanLockResourceDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndCanLockResourceDelegate;
        
        private System.Threading.SendOrPostCallback onCanLockResourceCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginKeepAliveDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndKeepAliveDelegate;
        
        private System.Threading.SendOrPostCallback onKeepAliveCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginCanOpenClientSessionDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndCanOpenClientSessionDelegate;
        
        private System.Threading.SendOrPostCallback onCanOpenClientSessionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginOpenClientSessionDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndOpenClientSessionDelegate;
        
        private System.Threading.SendOrPostCallback onOpenClientSessionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginCloseClientSessionDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndCloseClientSessionDelegate;
        
        private System.Threading.SendOrPostCallback onCloseClientSessionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginEnterActivityExecutionModeDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndEnterActivityExecutionModeDelegate;
        
        private System.Threading.SendOrPostCallback onEnterActivityExecutionModeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetStateDescriptionDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetStateDescriptionDelegate;
        
        private System.Threading.SendOrPostCallback onGetStateDescriptionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetRunningActivitiesDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetRunningActivitiesDelegate;
        
        private System.Threading.SendOrPostCallback onGetRunningActivitiesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginMoveToPositionSynchronizedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndMoveToPositionSynchronizedDelegate;
        
        private System.Threading.SendOrPostCallback onMoveToPositionSynchronizedCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginMoveToPositionDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndMoveToPositionDelegate;
        
        private System.Threading.SendOrPostCallback onMoveToPositionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginMoveToolToPositionDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndMoveToolToPositionDelegate;
        
        private System.Threading.SendOrPostCallback onMoveToolToPositionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginMoveHeadToPositionDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndMoveHeadToPositionDelegate;
        
        private System.Threading.SendOrPostCallback onMoveHeadToPositionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetPositionDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetPositionDelegate;
        
        private System.Threading.SendOrPostCallback onGetPositionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetToolPositionDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetToolPositionDelegate;
        
        private System.Threading.SendOrPostCallback onGetToolPositionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetToolTipPositionDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetToolTipPositionDelegate;
        
        private System.Threading.SendOrPostCallback onGetToolTipPositionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetHeadPositionDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetHeadPositionDelegate;
        
        private System.Threading.SendOrPostCallback onGetHeadPositionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginDisableTeachingDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndDisableTeachingDelegate;
        
        private System.Threading.SendOrPostCallback onDisableTeachingCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginEnableTeachingDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndEnableTeachingDelegate;
        
        private System.Threading.SendOrPostCallback onEnableTeachingCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginExecuteActivityDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndExecuteActivityDelegate;
        
        private System.Threading.SendOrPostCallback onExecuteActivityCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginPauseActivityExecutionDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndPauseActivityExecutionDelegate;
        
        private System.Threading.SendOrPostCallback onPauseActivityExecutionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginResumeActivityExecutionDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndResumeActivityExecutionDelegate;
        
        private System.Threading.SendOrPostCallback onResumeActivityExecutionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginAbortActivityDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndAbortActivityDelegate;
        
        private System.Threading.SendOrPostCallback onAbortActivityCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginAbortActivitySessionDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndAbortActivitySessionDelegate;
        
        private System.Threading.SendOrPostCallback onAbortActivitySessionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginEnterOperationSetupModeDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndEnterOperationSetupModeDelegate;
        
        private System.Threading.SendOrPostCallback onEnterOperationSetupModeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginEnterBackupRestoreModeDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndEnterBackupRestoreModeDelegate;
        
        private System.Threading.SendOrPostCallback onEnterBackupRestoreModeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginSetExclusiveAccessDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndSetExclusiveAccessDelegate;
        
        private System.Threading.SendOrPostCallback onSetExclusiveAccessCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginSetSharedAccessDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndSetSharedAccessDelegate;
        
        private System.Threading.SendOrPostCallback onSetSharedAccessCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGetSystemMessagesDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGetSystemMessagesDelegate;
        
        private System.Threading.SendOrPostCallback onGetSystemMessagesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginResolveAlarmDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndResolveAlarmDelegate;
        
        private System.Threading.SendOrPostCallback onResolveAlarmCompletedDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginGenerateObjectNameDelegate;
        
        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndGenerateObjectNameDelegate;

        private System.Threading.SendOrPostCallback onGenerateObjectNameCompletedDelegate;

        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginCreateActivitySessionDelegate;

        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndCreateActivitySessionDelegate;

        private System.Threading.SendOrPostCallback onCreateActivitySessionCompletedDelegate;

        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginCloseActivitySessionDelegate;

        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndCloseActivitySessionDelegate;

        private System.Threading.SendOrPostCallback onCloseActivitySessionCompletedDelegate;

        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginOpenSampleScopeDelegate;

        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndOpenSampleScopeDelegate;

        private System.Threading.SendOrPostCallback onOpenSampleScopeCompletedDelegate;

        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginCloseSampleScopeDelegate;

        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndCloseSampleScopeDelegate;

        private System.Threading.SendOrPostCallback onCloseSampleScopeCompletedDelegate;

        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.BeginOperationDelegate onBeginExecuteActivityAsyncDelegate;

        private System.ServiceModel.ClientBase<PalPlusMachineWebserviceSoap>.EndOperationDelegate onEndExecuteActivityAsyncDelegate;

        private System.Threading.SendOrPostCallback onExecuteActivityAsyncCompletedDelegate;
    }
}
