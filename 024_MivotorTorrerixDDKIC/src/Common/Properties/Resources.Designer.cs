namespace Mivotor.Torrerix.DDK.IC.Common.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションを指定して ResGen
    // を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Mivotor.Chromeleon.DDK.IC.Common.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての resource 検索に対する
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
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
        
        internal static string AcquisitionCommandsMismatch {
            get {
                return ResourceManager.GetString("AcquisitionCommandsMismatch", resourceCulture);
            }
        }
        
        internal static string AcquisitionOffNotSameTime {
            get {
                return ResourceManager.GetString("AcquisitionOffNotSameTime", resourceCulture);
            }
        }
        
        internal static string AcquisitionOnBeforeOff {
            get {
                return ResourceManager.GetString("AcquisitionOnBeforeOff", resourceCulture);
            }
        }
        
        internal static string AcquisitionOnNotSameTime {
            get {
                return ResourceManager.GetString("AcquisitionOnNotSameTime", resourceCulture);
            }
        }
        
        internal static string AdjustConcentrationBasedOnFlow {
            get {
                return ResourceManager.GetString("AdjustConcentrationBasedOnFlow", resourceCulture);
            }
        }
        
        internal static string BadNumericNumber {
            get {
                return ResourceManager.GetString("BadNumericNumber", resourceCulture);
            }
        }
        
        internal static string BadUnit {
            get {
                return ResourceManager.GetString("BadUnit", resourceCulture);
            }
        }
        
        internal static string Calibrating {
            get {
                return ResourceManager.GetString("Calibrating", resourceCulture);
            }
        }
        
        internal static string CalibrationFinished {
            get {
                return ResourceManager.GetString("CalibrationFinished", resourceCulture);
            }
        }
        
        internal static string CalibrationInProgressCommandIngored {
            get {
                return ResourceManager.GetString("CalibrationInProgressCommandIngored", resourceCulture);
            }
        }
        
        internal static string CannotQueueCommandDuringDownloadFirmware {
            get {
                return ResourceManager.GetString("CannotQueueCommandDuringDownloadFirmware", resourceCulture);
            }
        }
        
        internal static string CantChangeAcquisitionParameters {
            get {
                return ResourceManager.GetString("CantChangeAcquisitionParameters", resourceCulture);
            }
        }
        
        internal static string CantChangeModeDuringAcquisition {
            get {
                return ResourceManager.GetString("CantChangeModeDuringAcquisition", resourceCulture);
            }
        }
        
        internal static string CantNavigateToOtherPages {
            get {
                return ResourceManager.GetString("CantNavigateToOtherPages", resourceCulture);
            }
        }
        
        internal static string CantSetElectrodePdH {
            get {
                return ResourceManager.GetString("CantSetElectrodePdH", resourceCulture);
            }
        }
        
        internal static string CantTalkToModule {
            get {
                return ResourceManager.GetString("CantTalkToModule", resourceCulture);
            }
        }
        
        internal static string CantTurnOffCellDuringAcquisition {
            get {
                return ResourceManager.GetString("CantTurnOffCellDuringAcquisition", resourceCulture);
            }
        }
        
        internal static string CantTurnOnCell {
            get {
                return ResourceManager.GetString("CantTurnOnCell", resourceCulture);
            }
        }
        
        internal static string CellControlDisconnected {
            get {
                return ResourceManager.GetString("CellControlDisconnected", resourceCulture);
            }
        }
        
        internal static string CellHeaterDescription {
            get {
                return ResourceManager.GetString("CellHeaterDescription", resourceCulture);
            }
        }
        
        internal static string CellMustOnBeforeAcqOn {
            get {
                return ResourceManager.GetString("CellMustOnBeforeAcqOn", resourceCulture);
            }
        }
        
        internal static string CellOffTooEarly {
            get {
                return ResourceManager.GetString("CellOffTooEarly", resourceCulture);
            }
        }
        
        internal static string CellTemperatureTooLow {
            get {
                return ResourceManager.GetString("CellTemperatureTooLow", resourceCulture);
            }
        }
        
        internal static string ColumnTemperatureTooLow {
            get {
                return ResourceManager.GetString("ColumnTemperatureTooLow", resourceCulture);
            }
        }
        
        internal static string CommandParameterIncorrectType {
            get {
                return ResourceManager.GetString("CommandParameterIncorrectType", resourceCulture);
            }
        }
        
        internal static string CommandParameterNotProvided {
            get {
                return ResourceManager.GetString("CommandParameterNotProvided", resourceCulture);
            }
        }
        
        internal static string CommandParameterValueIsEmpty {
            get {
                return ResourceManager.GetString("CommandParameterValueIsEmpty", resourceCulture);
            }
        }
        
        internal static string CommandParameterValueNotFound {
            get {
                return ResourceManager.GetString("CommandParameterValueNotFound", resourceCulture);
            }
        }
        
        internal static string CommandTimeout {
            get {
                return ResourceManager.GetString("CommandTimeout", resourceCulture);
            }
        }
        
        internal static string CommunicationException {
            get {
                return ResourceManager.GetString("CommunicationException", resourceCulture);
            }
        }
        
        internal static string CommunicationSehException {
            get {
                return ResourceManager.GetString("CommunicationSehException", resourceCulture);
            }
        }
        
        internal static string ConfigurationMismatch {
            get {
                return ResourceManager.GetString("ConfigurationMismatch", resourceCulture);
            }
        }
        
        internal static string ConfiguredModuleNotFound {
            get {
                return ResourceManager.GetString("ConfiguredModuleNotFound", resourceCulture);
            }
        }
        
        internal static string Connect {
            get {
                return ResourceManager.GetString("Connect", resourceCulture);
            }
        }
        
        internal static string CounterExceedsLimit {
            get {
                return ResourceManager.GetString("CounterExceedsLimit", resourceCulture);
            }
        }
        
        internal static string CounterExceedsWarning {
            get {
                return ResourceManager.GetString("CounterExceedsWarning", resourceCulture);
            }
        }
        
        internal static string DemoFileOpenReadErrorFormat {
            get {
                return ResourceManager.GetString("DemoFileOpenReadErrorFormat", resourceCulture);
            }
        }
        
        internal static string DemoFileOpenWriteErrorFormat {
            get {
                return ResourceManager.GetString("DemoFileOpenWriteErrorFormat", resourceCulture);
            }
        }
        
        internal static string DemoFileTooSmallErrorFormat {
            get {
                return ResourceManager.GetString("DemoFileTooSmallErrorFormat", resourceCulture);
            }
        }
        
        internal static string DemolModeFileContainsSeparator {
            get {
                return ResourceManager.GetString("DemolModeFileContainsSeparator", resourceCulture);
            }
        }
        
        internal static string DemoModeFileInvalid {
            get {
                return ResourceManager.GetString("DemoModeFileInvalid", resourceCulture);
            }
        }
        
        internal static string DetectInvalidWaveform {
            get {
                return ResourceManager.GetString("DetectInvalidWaveform", resourceCulture);
            }
        }
        
        internal static string DeviceNotFound {
            get {
                return ResourceManager.GetString("DeviceNotFound", resourceCulture);
            }
        }
        
        internal static string DeviceWithVIdPIdIsNotFound {
            get {
                return ResourceManager.GetString("DeviceWithVIdPIdIsNotFound", resourceCulture);
            }
        }
        
        internal static string Disconnecting {
            get {
                return ResourceManager.GetString("Disconnecting", resourceCulture);
            }
        }
        
        internal static string DisconnectingDone {
            get {
                return ResourceManager.GetString("DisconnectingDone", resourceCulture);
            }
        }
        
        internal static string DisconnectingFailed {
            get {
                return ResourceManager.GetString("DisconnectingFailed", resourceCulture);
            }
        }
        
        internal static string DownloadFailed {
            get {
                return ResourceManager.GetString("DownloadFailed", resourceCulture);
            }
        }
        
        internal static string DownloadOK {
            get {
                return ResourceManager.GetString("DownloadOK", resourceCulture);
            }
        }
        
        internal static string DownloadWaitRestart {
            get {
                return ResourceManager.GetString("DownloadWaitRestart", resourceCulture);
            }
        }
        
        internal static string DriverIsBusy {
            get {
                return ResourceManager.GetString("DriverIsBusy", resourceCulture);
            }
        }
        
        internal static string DriverIsDisconnected {
            get {
                return ResourceManager.GetString("DriverIsDisconnected", resourceCulture);
            }
        }
        
        internal static string DuplicateAnalogOutName {
            get {
                return ResourceManager.GetString("DuplicateAnalogOutName", resourceCulture);
            }
        }
        
        internal static string DuplicateChannelName {
            get {
                return ResourceManager.GetString("DuplicateChannelName", resourceCulture);
            }
        }
        
        internal static string DuplicateName {
            get {
                return ResourceManager.GetString("DuplicateName", resourceCulture);
            }
        }
        
        internal static string DuplicateNamePleaseRename {
            get {
                return ResourceManager.GetString("DuplicateNamePleaseRename", resourceCulture);
            }
        }
        
        internal static string EdModeNotSet {
            get {
                return ResourceManager.GetString("EdModeNotSet", resourceCulture);
            }
        }
        
        internal static string EDSignalColumnNames {
            get {
                return ResourceManager.GetString("EDSignalColumnNames", resourceCulture);
            }
        }
        
        internal static string EDSignalDCFactor {
            get {
                return ResourceManager.GetString("EDSignalDCFactor", resourceCulture);
            }
        }
        
        internal static string EDSignalDCUnit {
            get {
                return ResourceManager.GetString("EDSignalDCUnit", resourceCulture);
            }
        }
        
        internal static string EDSignalIAFactor {
            get {
                return ResourceManager.GetString("EDSignalIAFactor", resourceCulture);
            }
        }
        
        internal static string EDSignalIAUnit {
            get {
                return ResourceManager.GetString("EDSignalIAUnit", resourceCulture);
            }
        }
        
        internal static string EDValidDataCollectionRate {
            get {
                return ResourceManager.GetString("EDValidDataCollectionRate", resourceCulture);
            }
        }
        
        internal static string EluentAnionOther {
            get {
                return ResourceManager.GetString("EluentAnionOther", resourceCulture);
            }
        }
        
        internal static string EluentBicarbonate {
            get {
                return ResourceManager.GetString("EluentBicarbonate", resourceCulture);
            }
        }
        
        internal static string EluentCarbonate {
            get {
                return ResourceManager.GetString("EluentCarbonate", resourceCulture);
            }
        }
        
        internal static string EluentCarbonateBicarbonate {
            get {
                return ResourceManager.GetString("EluentCarbonateBicarbonate", resourceCulture);
            }
        }
        
        internal static string EluentCarbonateHydroxide {
            get {
                return ResourceManager.GetString("EluentCarbonateHydroxide", resourceCulture);
            }
        }
        
        internal static string EluentCationOther {
            get {
                return ResourceManager.GetString("EluentCationOther", resourceCulture);
            }
        }
        
        internal static string EluentH2SO4 {
            get {
                return ResourceManager.GetString("EluentH2SO4", resourceCulture);
            }
        }
        
        internal static string EluentH2SO4MSA {
            get {
                return ResourceManager.GetString("EluentH2SO4MSA", resourceCulture);
            }
        }
        
        internal static string EluentHydroxide {
            get {
                return ResourceManager.GetString("EluentHydroxide", resourceCulture);
            }
        }
        
        internal static string EluentHydroxideTetraborate {
            get {
                return ResourceManager.GetString("EluentHydroxideTetraborate", resourceCulture);
            }
        }
        
        internal static string EluentMSA {
            get {
                return ResourceManager.GetString("EluentMSA", resourceCulture);
            }
        }
        
        internal static string EluentTetraborate {
            get {
                return ResourceManager.GetString("EluentTetraborate", resourceCulture);
            }
        }
        
        internal static string ErrorIsCleared {
            get {
                return ResourceManager.GetString("ErrorIsCleared", resourceCulture);
            }
        }
        
        internal static string ErrorPropertyValue_ConvertingToNumberFailed {
            get {
                return ResourceManager.GetString("ErrorPropertyValue_ConvertingToNumberFailed", resourceCulture);
            }
        }
        
        internal static string ErrorPropertyValue_NameNotFound {
            get {
                return ResourceManager.GetString("ErrorPropertyValue_NameNotFound", resourceCulture);
            }
        }
        
        internal static string ErrorPropertyValue_NoUnit {
            get {
                return ResourceManager.GetString("ErrorPropertyValue_NoUnit", resourceCulture);
            }
        }
        
        internal static string ErrorPropertyValue_ParamArgsIsNull {
            get {
                return ResourceManager.GetString("ErrorPropertyValue_ParamArgsIsNull", resourceCulture);
            }
        }
        
        internal static string ErrorPropertyValue_ReceivingResponseTiemedOut {
            get {
                return ResourceManager.GetString("ErrorPropertyValue_ReceivingResponseTiemedOut", resourceCulture);
            }
        }
        
        internal static string ExpressionUndefinedValue {
            get {
                return ResourceManager.GetString("ExpressionUndefinedValue", resourceCulture);
            }
        }
        
        internal static string FailedToStartDownload {
            get {
                return ResourceManager.GetString("FailedToStartDownload", resourceCulture);
            }
        }
        
        internal static string FileExists {
            get {
                return ResourceManager.GetString("FileExists", resourceCulture);
            }
        }
        
        internal static string FirmwareDownload {
            get {
                return ResourceManager.GetString("FirmwareDownload", resourceCulture);
            }
        }
        
        internal static string FirmwareDownloaded {
            get {
                return ResourceManager.GetString("FirmwareDownloaded", resourceCulture);
            }
        }
        
        internal static string FirmwareFileFilter {
            get {
                return ResourceManager.GetString("FirmwareFileFilter", resourceCulture);
            }
        }
        
        internal static string FirmwareReturnsNullCommandData {
            get {
                return ResourceManager.GetString("FirmwareReturnsNullCommandData", resourceCulture);
            }
        }
        
        internal static string GetAllTimeOut {
            get {
                return ResourceManager.GetString("GetAllTimeOut", resourceCulture);
            }
        }
        
        internal static string GetFirmwareConfiguration {
            get {
                return ResourceManager.GetString("GetFirmwareConfiguration", resourceCulture);
            }
        }
        
        internal static string IncompatiblePump {
            get {
                return ResourceManager.GetString("IncompatiblePump", resourceCulture);
            }
        }
        
        internal static string InstalFwFromNetwork {
            get {
                return ResourceManager.GetString("InstalFwFromNetwork", resourceCulture);
            }
        }
        
        internal static string InstrumentAccessDenied {
            get {
                return ResourceManager.GetString("InstrumentAccessDenied", resourceCulture);
            }
        }
        
        internal static string IntAmpCantSetVoltage {
            get {
                return ResourceManager.GetString("IntAmpCantSetVoltage", resourceCulture);
            }
        }
        
        internal static string IntransitStateNotSettable {
            get {
                return ResourceManager.GetString("IntransitStateNotSettable", resourceCulture);
            }
        }
        
        internal static string Invalid {
            get {
                return ResourceManager.GetString("Invalid", resourceCulture);
            }
        }
        
        internal static string InvalidAnalyticalEgc {
            get {
                return ResourceManager.GetString("InvalidAnalyticalEgc", resourceCulture);
            }
        }
        
        internal static string InvalidCapillaryEgc {
            get {
                return ResourceManager.GetString("InvalidCapillaryEgc", resourceCulture);
            }
        }
        
        internal static string InvalidCharactersForModuleName {
            get {
                return ResourceManager.GetString("InvalidCharactersForModuleName", resourceCulture);
            }
        }
        
        internal static string InvalidEluentTypeSeen {
            get {
                return ResourceManager.GetString("InvalidEluentTypeSeen", resourceCulture);
            }
        }
        
        internal static string InvalidModuleNameLength {
            get {
                return ResourceManager.GetString("InvalidModuleNameLength", resourceCulture);
            }
        }
        
        internal static string InvalidSerialNo {
            get {
                return ResourceManager.GetString("InvalidSerialNo", resourceCulture);
            }
        }
        
        internal static string InvalidSerialNoLength {
            get {
                return ResourceManager.GetString("InvalidSerialNoLength", resourceCulture);
            }
        }
        
        internal static string Live {
            get {
                return ResourceManager.GetString("Live", resourceCulture);
            }
        }
        
        internal static string LostCommunication {
            get {
                return ResourceManager.GetString("LostCommunication", resourceCulture);
            }
        }
        
        internal static string MaximumNumberOfSharedInstruments {
            get {
                return ResourceManager.GetString("MaximumNumberOfSharedInstruments", resourceCulture);
            }
        }
        
        internal static string MinIntrumentsrequiredAreNotSelected {
            get {
                return ResourceManager.GetString("MinIntrumentsrequiredAreNotSelected", resourceCulture);
            }
        }
        
        internal static string ModuleData_FailedToLoadFromDisk {
            get {
                return ResourceManager.GetString("ModuleData_FailedToLoadFromDisk", resourceCulture);
            }
        }
        
        internal static string ModuleData_FailedToSaveToDisk {
            get {
                return ResourceManager.GetString("ModuleData_FailedToSaveToDisk", resourceCulture);
            }
        }
        
        internal static string ModuleData_FileDataTypeDoesNotMatchTheRequestedOne {
            get {
                return ResourceManager.GetString("ModuleData_FileDataTypeDoesNotMatchTheRequestedOne", resourceCulture);
            }
        }
        
        internal static string ModuleData_FileIsNotCreatedYet {
            get {
                return ResourceManager.GetString("ModuleData_FileIsNotCreatedYet", resourceCulture);
            }
        }
        
        internal static string ModuleIsInUse {
            get {
                return ResourceManager.GetString("ModuleIsInUse", resourceCulture);
            }
        }
        
        internal static string ModuleNotFound {
            get {
                return ResourceManager.GetString("ModuleNotFound", resourceCulture);
            }
        }
        
        internal static string MoreThanMaxInstrumentsAreSelected {
            get {
                return ResourceManager.GetString("MoreThanMaxInstrumentsAreSelected", resourceCulture);
            }
        }
        
        internal static string MultipleAnanlogOutSource {
            get {
                return ResourceManager.GetString("MultipleAnanlogOutSource", resourceCulture);
            }
        }
        
        internal static string MustSetDCRBeforeAcqOn {
            get {
                return ResourceManager.GetString("MustSetDCRBeforeAcqOn", resourceCulture);
            }
        }
        
        internal static string MustSetModeBeforeAcqOn {
            get {
                return ResourceManager.GetString("MustSetModeBeforeAcqOn", resourceCulture);
            }
        }
        
        internal static string NeedPdHToTurnOnElectrodePower {
            get {
                return ResourceManager.GetString("NeedPdHToTurnOnElectrodePower", resourceCulture);
            }
        }
        
        internal static string NoAnanlogOutSource {
            get {
                return ResourceManager.GetString("NoAnanlogOutSource", resourceCulture);
            }
        }
        
        internal static string NoConfigurationChange {
            get {
                return ResourceManager.GetString("NoConfigurationChange", resourceCulture);
            }
        }
        
        internal static string NoFirmwareDownload {
            get {
                return ResourceManager.GetString("NoFirmwareDownload", resourceCulture);
            }
        }
        
        internal static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        internal static string NotApplicable {
            get {
                return ResourceManager.GetString("NotApplicable", resourceCulture);
            }
        }
        
        internal static string OnlyMismatchingChannel {
            get {
                return ResourceManager.GetString("OnlyMismatchingChannel", resourceCulture);
            }
        }
        
        internal static string pHCalibrationFailed {
            get {
                return ResourceManager.GetString("pHCalibrationFailed", resourceCulture);
            }
        }
        
        internal static string PhOutsideRange {
            get {
                return ResourceManager.GetString("PhOutsideRange", resourceCulture);
            }
        }
        
        internal static string pHSlopeIgnoredDueTopHOffsetFailed {
            get {
                return ResourceManager.GetString("pHSlopeIgnoredDueTopHOffsetFailed", resourceCulture);
            }
        }
        
        internal static string PumpFlowPortNotAvailable {
            get {
                return ResourceManager.GetString("PumpFlowPortNotAvailable", resourceCulture);
            }
        }
        
        internal static string QAR {
            get {
                return ResourceManager.GetString("QAR", resourceCulture);
            }
        }
        
        internal static string QdBoardChanged {
            get {
                return ResourceManager.GetString("QdBoardChanged", resourceCulture);
            }
        }
        
        internal static string QDCellNotInstalled {
            get {
                return ResourceManager.GetString("QDCellNotInstalled", resourceCulture);
            }
        }
        
        internal static string QDetNotReady {
            get {
                return ResourceManager.GetString("QDetNotReady", resourceCulture);
            }
        }
        
        internal static string ReadDemoChromatogram {
            get {
                return ResourceManager.GetString("ReadDemoChromatogram", resourceCulture);
            }
        }
        
        internal static string ReadingFromDemoFile {
            get {
                return ResourceManager.GetString("ReadingFromDemoFile", resourceCulture);
            }
        }
        
        internal static string ReasonDisconnect {
            get {
                return ResourceManager.GetString("ReasonDisconnect", resourceCulture);
            }
        }
        
        internal static string ReasonFlow0 {
            get {
                return ResourceManager.GetString("ReasonFlow0", resourceCulture);
            }
        }
        
        internal static string ReasonPumpError {
            get {
                return ResourceManager.GetString("ReasonPumpError", resourceCulture);
            }
        }
        
        internal static string ReasonPumpPriming {
            get {
                return ResourceManager.GetString("ReasonPumpPriming", resourceCulture);
            }
        }
        
        internal static string SelectFirmwareFile {
            get {
                return ResourceManager.GetString("SelectFirmwareFile", resourceCulture);
            }
        }
        
        internal static string SendLastCommandTimeOut {
            get {
                return ResourceManager.GetString("SendLastCommandTimeOut", resourceCulture);
            }
        }
        
        internal static string SetNearestDataCollectionRateForFilitering {
            get {
                return ResourceManager.GetString("SetNearestDataCollectionRateForFilitering", resourceCulture);
            }
        }
        
        internal static string SignalFactor {
            get {
                return ResourceManager.GetString("SignalFactor", resourceCulture);
            }
        }
        
        internal static string SignalName {
            get {
                return ResourceManager.GetString("SignalName", resourceCulture);
            }
        }
        
        internal static string SignalUnit {
            get {
                return ResourceManager.GetString("SignalUnit", resourceCulture);
            }
        }
        
        internal static string Simulation {
            get {
                return ResourceManager.GetString("Simulation", resourceCulture);
            }
        }
        
        internal static string TemperatureDeviceDoorOpened {
            get {
                return ResourceManager.GetString("TemperatureDeviceDoorOpened", resourceCulture);
            }
        }
        
        internal static string TrendAcquisitionOff {
            get {
                return ResourceManager.GetString("TrendAcquisitionOff", resourceCulture);
            }
        }
        
        internal static string TrendAcquisitionOn {
            get {
                return ResourceManager.GetString("TrendAcquisitionOn", resourceCulture);
            }
        }
        
        internal static string TrendProgramStart {
            get {
                return ResourceManager.GetString("TrendProgramStart", resourceCulture);
            }
        }
        
        internal static string TrendTimeFormat {
            get {
                return ResourceManager.GetString("TrendTimeFormat", resourceCulture);
            }
        }
        
        internal static string TurnOffCellControl {
            get {
                return ResourceManager.GetString("TurnOffCellControl", resourceCulture);
            }
        }
        
        internal static string TurnOffElectrodePower {
            get {
                return ResourceManager.GetString("TurnOffElectrodePower", resourceCulture);
            }
        }
        
        internal static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }
        
        internal static string UnknownCommand {
            get {
                return ResourceManager.GetString("UnknownCommand", resourceCulture);
            }
        }
        
        internal static string UpdatePropertyNullError {
            get {
                return ResourceManager.GetString("UpdatePropertyNullError", resourceCulture);
            }
        }
        
        internal static string UsbAddressNotFound {
            get {
                return ResourceManager.GetString("UsbAddressNotFound", resourceCulture);
            }
        }
        
        internal static string UsbStillAlive {
            get {
                return ResourceManager.GetString("UsbStillAlive", resourceCulture);
            }
        }
        
        internal static string ValueOutOfRange {
            get {
                return ResourceManager.GetString("ValueOutOfRange", resourceCulture);
            }
        }
        
        internal static string VirtualModeFileExists {
            get {
                return ResourceManager.GetString("VirtualModeFileExists", resourceCulture);
            }
        }
        
        internal static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
        
        internal static string WarningExceedsLimit {
            get {
                return ResourceManager.GetString("WarningExceedsLimit", resourceCulture);
            }
        }
        
        internal static string WFBadFirstStepTime {
            get {
                return ResourceManager.GetString("WFBadFirstStepTime", resourceCulture);
            }
        }
        
        internal static string WFBadLastStepTime {
            get {
                return ResourceManager.GetString("WFBadLastStepTime", resourceCulture);
            }
        }
        
        internal static string WFFirstFormBeforeAcquisition {
            get {
                return ResourceManager.GetString("WFFirstFormBeforeAcquisition", resourceCulture);
            }
        }
        
        internal static string WFGainRegionEnd {
            get {
                return ResourceManager.GetString("WFGainRegionEnd", resourceCulture);
            }
        }
        
        internal static string WFGainRegionOnFirstStep {
            get {
                return ResourceManager.GetString("WFGainRegionOnFirstStep", resourceCulture);
            }
        }
        
        internal static string WFGainRegionStart {
            get {
                return ResourceManager.GetString("WFGainRegionStart", resourceCulture);
            }
        }
        
        internal static string WFIntegrationEndsBeforeLastStep {
            get {
                return ResourceManager.GetString("WFIntegrationEndsBeforeLastStep", resourceCulture);
            }
        }
        
        internal static string WFIntegrationPriorLastStep {
            get {
                return ResourceManager.GetString("WFIntegrationPriorLastStep", resourceCulture);
            }
        }
        
        internal static string WFMultipleGainRegion {
            get {
                return ResourceManager.GetString("WFMultipleGainRegion", resourceCulture);
            }
        }
        
        internal static string WFMultipleIntegration {
            get {
                return ResourceManager.GetString("WFMultipleIntegration", resourceCulture);
            }
        }
        
        internal static string WFNoCommands {
            get {
                return ResourceManager.GetString("WFNoCommands", resourceCulture);
            }
        }
        
        internal static string WFNoIntegration {
            get {
                return ResourceManager.GetString("WFNoIntegration", resourceCulture);
            }
        }
        
        internal static string WFNoLastStep {
            get {
                return ResourceManager.GetString("WFNoLastStep", resourceCulture);
            }
        }
        
        internal static string WFNotAllowedInDcAmp {
            get {
                return ResourceManager.GetString("WFNotAllowedInDcAmp", resourceCulture);
            }
        }
        
        internal static string WFNotAllowedInDCAmpMode {
            get {
                return ResourceManager.GetString("WFNotAllowedInDCAmpMode", resourceCulture);
            }
        }
        
        internal static string WFOverlimit {
            get {
                return ResourceManager.GetString("WFOverlimit", resourceCulture);
            }
        }
        
        internal static string WFSamePeriodForMultiForms {
            get {
                return ResourceManager.GetString("WFSamePeriodForMultiForms", resourceCulture);
            }
        }
        
        internal static string WFStepResolution {
            get {
                return ResourceManager.GetString("WFStepResolution", resourceCulture);
            }
        }
        
        internal static string WFTimeDuplicated {
            get {
                return ResourceManager.GetString("WFTimeDuplicated", resourceCulture);
            }
        }
        
        internal static string WFTooLessSteps {
            get {
                return ResourceManager.GetString("WFTooLessSteps", resourceCulture);
            }
        }
        
        internal static string WFTooManySteps {
            get {
                return ResourceManager.GetString("WFTooManySteps", resourceCulture);
            }
        }
    }
}
