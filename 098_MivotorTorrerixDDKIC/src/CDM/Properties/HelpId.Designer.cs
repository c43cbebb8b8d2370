namespace Mivotor.Torrerix.DDK.IC.CDM.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // Этот класс был автоматически создан при помощи StronglyTypedResourceBuilder
    // класс с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX, а затем перезапустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class HelpId {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal HelpId() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Mivotor.Torrerix.DDK.IC.CDM.Properties.HelpId", typeof(HelpId).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Replaces the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (CDM/CDM_1_2.html).
        /// </summary>
        internal static string BoardVoltage_1_2 {
            get {
                return ResourceManager.GetString("BoardVoltage_1_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (CDM/CDM_1_5.html).
        /// </summary>
        internal static string BoardVoltage_1_5 {
            get {
                return ResourceManager.GetString("BoardVoltage_1_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (CDM/CDM_3_3.html).
        /// </summary>
        internal static string BoardVoltage_3_3 {
            get {
                return ResourceManager.GetString("BoardVoltage_3_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (CDM/CDM_5.html).
        /// </summary>
        internal static string BoardVoltage_5 {
            get {
                return ResourceManager.GetString("BoardVoltage_5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_CheckTags).
        /// </summary>
        internal static string CommandCheckTags {
            get {
                return ResourceManager.GetString("CommandCheckTags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_ConsumablesApproveManually).
        /// </summary>
        internal static string CommandConsumablesApprove {
            get {
                return ResourceManager.GetString("CommandConsumablesApprove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_ConsumablesApproveFromFile).
        /// </summary>
        internal static string CommandConsumablesApproveFromFile {
            get {
                return ResourceManager.GetString("CommandConsumablesApproveFromFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_IC_InstrumentConsumables_Disapprove).
        /// </summary>
        internal static string CommandConsumablesDisapprove {
            get {
                return ResourceManager.GetString("CommandConsumablesDisapprove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_RfidReadWriteDisable).
        /// </summary>
        internal static string CommandRfidDisable {
            get {
                return ResourceManager.GetString("CommandRfidDisable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_RfidReadWriteEnable).
        /// </summary>
        internal static string CommandRfidEnable {
            get {
                return ResourceManager.GetString("CommandRfidEnable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_SaveUserData).
        /// </summary>
        internal static string CommandSaveUserData {
            get {
                return ResourceManager.GetString("CommandSaveUserData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_ScanForTags).
        /// </summary>
        internal static string CommandScan {
            get {
                return ResourceManager.GetString("CommandScan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_RfidScanUserData).
        /// </summary>
        internal static string CommandScanUserData {
            get {
                return ResourceManager.GetString("CommandScanUserData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_TagsDisableTracking).
        /// </summary>
        internal static string CommandTrackDisable {
            get {
                return ResourceManager.GetString("CommandTrackDisable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_TagsEnableTracking).
        /// </summary>
        internal static string CommandTrackEnable {
            get {
                return ResourceManager.GetString("CommandTrackEnable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_ConsumableEnableTracking).
        /// </summary>
        internal static string ConsumableCommandTrackEnable {
            get {
                return ResourceManager.GetString("ConsumableCommandTrackEnable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_Consumable).
        /// </summary>
        internal static string ConsumableNamePrefix {
            get {
                return ResourceManager.GetString("ConsumableNamePrefix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_ConsumablesGroups).
        /// </summary>
        internal static string ConsumablesGroups {
            get {
                return ResourceManager.GetString("ConsumablesGroups", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_ConsumablesGroupsParsingResult).
        /// </summary>
        internal static string ConsumablesGroupsParsingResult {
            get {
                return ResourceManager.GetString("ConsumablesGroupsParsingResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_InjectionsVolume).
        /// </summary>
        internal static string InjectionsVolume {
            get {
                return ResourceManager.GetString("InjectionsVolume", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_InjectionsVolumeFW).
        /// </summary>
        internal static string InjectionsVolumeFW {
            get {
                return ResourceManager.GetString("InjectionsVolumeFW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (InstrumentsConsumables_Approve_Manually_Disapprove).
        /// </summary>
        internal static string InstrumentsConsumablesDisapprove {
            get {
                return ResourceManager.GetString("InstrumentsConsumablesDisapprove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (InstrumentsShared).
        /// </summary>
        internal static string InstrumentsShared {
            get {
                return ResourceManager.GetString("InstrumentsShared", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_FW_IrrecoverableError).
        /// </summary>
        internal static string IrrecoverableError {
            get {
                return ResourceManager.GetString("IrrecoverableError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_IsScanningProductData).
        /// </summary>
        internal static string IsScanningProductData {
            get {
                return ResourceManager.GetString("IsScanningProductData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_RfidLastSuccessfulReadOrUpdate_Minutes).
        /// </summary>
        internal static string MinutesSinceDataStale {
            get {
                return ResourceManager.GetString("MinutesSinceDataStale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_ProductTypeName).
        /// </summary>
        internal static string ProductTypeName {
            get {
                return ResourceManager.GetString("ProductTypeName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_QarAsymmetry).
        /// </summary>
        internal static string QarAsymmetry {
            get {
                return ResourceManager.GetString("QarAsymmetry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_QarEfficiency).
        /// </summary>
        internal static string QarEfficiency {
            get {
                return ResourceManager.GetString("QarEfficiency", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_QarFlowRate).
        /// </summary>
        internal static string QarFlowRate {
            get {
                return ResourceManager.GetString("QarFlowRate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_QarPressure).
        /// </summary>
        internal static string QarPressure {
            get {
                return ResourceManager.GetString("QarPressure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_QarResolution).
        /// </summary>
        internal static string QarResolution {
            get {
                return ResourceManager.GetString("QarResolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_QarRetentionTime).
        /// </summary>
        internal static string QarRetentionTime {
            get {
                return ResourceManager.GetString("QarRetentionTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_RfidReadWritesStatus).
        /// </summary>
        internal static string ReadWriteStatus {
            get {
                return ResourceManager.GetString("ReadWriteStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_RfidAntenna).
        /// </summary>
        internal static string RfidAntenna {
            get {
                return ResourceManager.GetString("RfidAntenna", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_RfidAntennaTune).
        /// </summary>
        internal static string RfidAntennaTune {
            get {
                return ResourceManager.GetString("RfidAntennaTune", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_RfidDisabled).
        /// </summary>
        internal static string RfidDisabled {
            get {
                return ResourceManager.GetString("RfidDisabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_RfidLastGuardColumnPairedProductID).
        /// </summary>
        internal static string RfidLastGuardColumnPairedProductId {
            get {
                return ResourceManager.GetString("RfidLastGuardColumnPairedProductId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_RfidLastGuardColumnPairedSerialNumber).
        /// </summary>
        internal static string RfidLastGuardColumnPairedSerialNumber {
            get {
                return ResourceManager.GetString("RfidLastGuardColumnPairedSerialNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_RfidLastSeparatorColumnPairedProductID).
        /// </summary>
        internal static string RfidLastSeparatorColumnPairedProductId {
            get {
                return ResourceManager.GetString("RfidLastSeparatorColumnPairedProductId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_RfidLastSeparatorColumnPairedSerialNumber).
        /// </summary>
        internal static string RfidLastSeparatorColumnPairedSerialNumber {
            get {
                return ResourceManager.GetString("RfidLastSeparatorColumnPairedSerialNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_RfidOption).
        /// </summary>
        internal static string RfidOption {
            get {
                return ResourceManager.GetString("RfidOption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_RfidReadWritesProgress).
        /// </summary>
        internal static string RfidReadWriteProgress {
            get {
                return ResourceManager.GetString("RfidReadWriteProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_RfidReadWritesProgressPercent).
        /// </summary>
        internal static string RfidReadWriteProgressPercent {
            get {
                return ResourceManager.GetString("RfidReadWriteProgressPercent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_RfidReady).
        /// </summary>
        internal static string RfidReady {
            get {
                return ResourceManager.GetString("RfidReady", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_RfidRegion).
        /// </summary>
        internal static string RfidRegion {
            get {
                return ResourceManager.GetString("RfidRegion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_RfidScanUserData).
        /// </summary>
        internal static string RfidScanUserData {
            get {
                return ResourceManager.GetString("RfidScanUserData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_TagDisableTracking).
        /// </summary>
        internal static string TagCommandTrackDisable {
            get {
                return ResourceManager.GetString("TagCommandTrackDisable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_TagEnableTracking).
        /// </summary>
        internal static string TagCommandTrackEnable {
            get {
                return ResourceManager.GetString("TagCommandTrackEnable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_TagConsumableIsDetected).
        /// </summary>
        internal static string TagConsumableIsDetected {
            get {
                return ResourceManager.GetString("TagConsumableIsDetected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_TagIsTracked).
        /// </summary>
        internal static string TagConsumableIsTracked {
            get {
                return ResourceManager.GetString("TagConsumableIsTracked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_TagIsUserDataRead).
        /// </summary>
        internal static string TagConsumableIsUserDataRead {
            get {
                return ResourceManager.GetString("TagConsumableIsUserDataRead", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_TagFlowPaths).
        /// </summary>
        internal static string TagFlowPaths {
            get {
                return ResourceManager.GetString("TagFlowPaths", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_TagFlowPathsBinary).
        /// </summary>
        internal static string TagFlowPathsBinary {
            get {
                return ResourceManager.GetString("TagFlowPathsBinary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_TagInjectionsNumber).
        /// </summary>
        internal static string TagInjectionsNumber {
            get {
                return ResourceManager.GetString("TagInjectionsNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_TagInjectionsVolume).
        /// </summary>
        internal static string TagInjectionsVolume {
            get {
                return ResourceManager.GetString("TagInjectionsVolume", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_TagIsUserDataStale).
        /// </summary>
        internal static string TagIsUserDataStale {
            get {
                return ResourceManager.GetString("TagIsUserDataStale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_TagMaxPumpFlowRateSeen).
        /// </summary>
        internal static string TagMaxPumpFlowRateSeen {
            get {
                return ResourceManager.GetString("TagMaxPumpFlowRateSeen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_TagMaxPumpPressureSeen).
        /// </summary>
        internal static string TagMaxPumpPressureSeen {
            get {
                return ResourceManager.GetString("TagMaxPumpPressureSeen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_TagMaxTemperatureSeen).
        /// </summary>
        internal static string TagMaxTemperatureSeen {
            get {
                return ResourceManager.GetString("TagMaxTemperatureSeen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_SerialNumber).
        /// </summary>
        internal static string TagNumber {
            get {
                return ResourceManager.GetString("TagNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_TagsDisableTracking).
        /// </summary>
        internal static string TagsCommandTrackDisable {
            get {
                return ResourceManager.GetString("TagsCommandTrackDisable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_TagsEnableTracking).
        /// </summary>
        internal static string TagsCommandTrackEnable {
            get {
                return ResourceManager.GetString("TagsCommandTrackEnable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_TagsReadStatus).
        /// </summary>
        internal static string TagsReadStatus {
            get {
                return ResourceManager.GetString("TagsReadStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_TagsReadWriteWhileRunningInjectionsEnabled).
        /// </summary>
        internal static string TagsReadWriteWhileRunningInjectionsEnabled {
            get {
                return ResourceManager.GetString("TagsReadWriteWhileRunningInjectionsEnabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_TagsReadWriteWhileRunningInjectionsEnabledAllowUserChange).
        /// </summary>
        internal static string TagsReadWriteWhileRunningInjectionsEnabledAllowUserChange {
            get {
                return ResourceManager.GetString("TagsReadWriteWhileRunningInjectionsEnabledAllowUserChange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_TagsWriteStatus).
        /// </summary>
        internal static string TagsWriteStatus {
            get {
                return ResourceManager.GetString("TagsWriteStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar (GUID_CMM_TagTemeratureCompartment).
        /// </summary>
        internal static string TagTemperatureCompartment {
            get {
                return ResourceManager.GetString("TagTemperatureCompartment", resourceCulture);
            }
        }
    }
}
