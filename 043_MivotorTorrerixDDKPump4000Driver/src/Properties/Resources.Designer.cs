namespace Mivotor.Torrerix.DDK.Pump4000DriverConfig.Properties
{
    using System.Reflection;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Mivotor.Torrerix.DDK.Pump4000DriverConfig.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AskDeviceTypeChanged {
            get {
                return ResourceManager.GetString("AskDeviceTypeChanged", resourceCulture);
            }
        }
        
        internal static string AskDeviceTypeChangedCaption {
            get {
                return ResourceManager.GetString("AskDeviceTypeChangedCaption", resourceCulture);
            }
        }
        
        internal static string CantDownloadFirmware {
            get {
                return ResourceManager.GetString("CantDownloadFirmware", resourceCulture);
            }
        }
        
        internal static string CoBo_Degasser_External {
            get {
                return ResourceManager.GetString("CoBo_Degasser_External", resourceCulture);
            }
        }
        
        internal static string CoBo_Degasser_Internal {
            get {
                return ResourceManager.GetString("CoBo_Degasser_Internal", resourceCulture);
            }
        }
        
        internal static string CoBo_Degasser_None {
            get {
                return ResourceManager.GetString("CoBo_Degasser_None", resourceCulture);
            }
        }
        
        internal static string ColumnDeviceNameExists {
            get {
                return ResourceManager.GetString("ColumnDeviceNameExists", resourceCulture);
            }
        }
        
        internal static string ConfigurationEmptyModuleAddress {
            get {
                return ResourceManager.GetString("ConfigurationEmptyModuleAddress", resourceCulture);
            }
        }
        
        internal static string ConfigurationProblemCaption {
            get {
                return ResourceManager.GetString("ConfigurationProblemCaption", resourceCulture);
            }
        }

        internal static string DebugType
        {
            get {
                return ResourceManager.GetString("DebugType", resourceCulture);
            }
        }

        internal static string DefaultSerivceChannelAlreadyPresent1 {
            get {
                return ResourceManager.GetString("DefaultSerivceChannelAlreadyPresent1", resourceCulture);
            }
        }

        internal static string DefaultSerivceChannelAlreadyPresent2 {
            get {
                return ResourceManager.GetString("DefaultSerivceChannelAlreadyPresent2", resourceCulture);
            }
        }
        
        internal static string DegasserType {
            get {
                return ResourceManager.GetString("DegasserType", resourceCulture);
            }
        }
        
        internal static string DeviceAcquiringDataNoFirmwareDownload {
            get {
                return ResourceManager.GetString("DeviceAcquiringDataNoFirmwareDownload", resourceCulture);
            }
        }
        
        internal static string DeviceNameEmpty {
            get {
                return ResourceManager.GetString("DeviceNameEmpty", resourceCulture);
            }
        }
        
        internal static string DeviceNameInvalid {
            get {
                return ResourceManager.GetString("DeviceNameInvalid", resourceCulture);
            }
        }
        
        internal static string DeviceNamePump {
            get {
                return ResourceManager.GetString("DeviceNamePump", resourceCulture);
            }
        }
        
        internal static string DeviceNamePumpMain {
            get {
                return ResourceManager.GetString("DeviceNamePumpMain", resourceCulture);
            }
        }
        
        internal static string DeviceNameTooLong {
            get {
                return ResourceManager.GetString("DeviceNameTooLong", resourceCulture);
            }
        }
        
        internal static string DlgTitleConfiguration_F {
            get {
                return ResourceManager.GetString("DlgTitleConfiguration_F", resourceCulture);
            }
        }
        
        internal static string DownloadFirmwareQuestion {
            get {
                return ResourceManager.GetString("DownloadFirmwareQuestion", resourceCulture);
            }
        }
        
        internal static string DownloadFirmwareQuestionCaption {
            get {
                return ResourceManager.GetString("DownloadFirmwareQuestionCaption", resourceCulture);
            }
        }
        
        internal static string DownloadFirmwareToolTip {
            get {
                return ResourceManager.GetString("DownloadFirmwareToolTip", resourceCulture);
            }
        }
        
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        internal static string ErrorDeviceNameInvalid {
            get {
                return ResourceManager.GetString("ErrorDeviceNameInvalid", resourceCulture);
            }
        }
        
        internal static string ErrorIdenticalPurgePortsSelected {
            get {
                return ResourceManager.GetString("ErrorIdenticalPurgePortsSelected", resourceCulture);
            }
        }
        
        internal static string ErrorIndividualRelaisReserved {
            get {
                return ResourceManager.GetString("ErrorIndividualRelaisReserved", resourceCulture);
            }
        }

        internal static string ErrorOnlyOneOASSyncPossible {
            get {
                return ResourceManager.GetString("ErrorOnlyOneOASSyncPossible", resourceCulture);
            }
        }

        internal static string ErrorPumpLinkReserved {
            get {
                return ResourceManager.GetString("ErrorPumpLinkReserved", resourceCulture);
            }
        }

        internal static string ErrorTwoCoronaAndOASSync {
            get {
                return ResourceManager.GetString("ErrorTwoCoronaAndOASSync", resourceCulture);
            }
        }
        
        internal static string ErrorViscosityDuplicateName {
            get {
                return ResourceManager.GetString("ErrorViscosityDuplicateName", resourceCulture);
            }
        }
        
        internal static string ErrorViscosityNameContainsWhitespaces {
            get {
                return ResourceManager.GetString("ErrorViscosityNameContainsWhitespaces", resourceCulture);
            }
        }
        
        internal static string ErrorViscosityNameEmpty {
            get {
                return ResourceManager.GetString("ErrorViscosityNameEmpty", resourceCulture);
            }
        }

        internal static string ErrorViscosityNameInvalidCharacters {
            get {
                return ResourceManager.GetString("ErrorViscosityNameInvalidCharacters", resourceCulture);
            }
        }

        internal static string ErrorViscosityNameStartsWithDigit {
            get {
                return ResourceManager.GetString("ErrorViscosityNameStartsWithDigit", resourceCulture);
            }
        }

        internal static string ErrorViscosityNoNameAddedYet {
            get {
                return ResourceManager.GetString("ErrorViscosityNoNameAddedYet", resourceCulture);
            }
        }
        
        internal static string ErrorViscosityUpdateFailed {
            get {
                return ResourceManager.GetString("ErrorViscosityUpdateFailed", resourceCulture);
            }
        }
        
        internal static string ErrorViscosityValueOutOfRange {
            get {
                return ResourceManager.GetString("ErrorViscosityValueOutOfRange", resourceCulture);
            }
        }
        
        internal static string External {
            get {
                return ResourceManager.GetString("External", resourceCulture);
            }
        }
        
        internal static string FactorValueInvalid {
            get {
                return ResourceManager.GetString("FactorValueInvalid", resourceCulture);
            }
        }
        
        internal static string FetchFileListWait {
            get {
                return ResourceManager.GetString("FetchFileListWait", resourceCulture);
            }
        }
        
        internal static string FetchFirmwareFilesAgainWait {
            get {
                return ResourceManager.GetString("FetchFirmwareFilesAgainWait", resourceCulture);
            }
        }
        
        internal static string FetchFirmwareFilesError {
            get {
                return ResourceManager.GetString("FetchFirmwareFilesError", resourceCulture);
            }
        }
        
        internal static string FetchVirtualFilesError {
            get {
                return ResourceManager.GetString("FetchVirtualFilesError", resourceCulture);
            }
        }
        
        internal static string FirmwareDownload {
            get {
                return ResourceManager.GetString("FirmwareDownload", resourceCulture);
            }
        }
        
        internal static string FirmwareFileListHandlingError {
            get {
                return ResourceManager.GetString("FirmwareFileListHandlingError", resourceCulture);
            }
        }
        
        internal static string FirmwareFileNullReference {
            get {
                return ResourceManager.GetString("FirmwareFileNullReference", resourceCulture);
            }
        }
        
        internal static string InputColumnEnabled {
            get {
                return ResourceManager.GetString("InputColumnEnabled", resourceCulture);
            }
        }
        
        internal static string InputColumnName {
            get {
                return ResourceManager.GetString("InputColumnName", resourceCulture);
            }
        }
        
        internal static string InputDeviceNameExists {
            get {
                return ResourceManager.GetString("InputDeviceNameExists", resourceCulture);
            }
        }
        
        internal static string Internal {
            get {
                return ResourceManager.GetString("Internal", resourceCulture);
            }
        }
        
        internal static string LeftPump {
            get {
                return ResourceManager.GetString("LeftPump", resourceCulture);
            }
        }

        internal static string LeftPumpLink {
            get {
                return ResourceManager.GetString("LeftPumpLink", resourceCulture);
            }
        }

        internal static string LeftRightPump {
            get {
                return ResourceManager.GetString("LeftRightPump", resourceCulture);
            }
        }
        
        internal static string LimitsLeftPump {
            get {
                return ResourceManager.GetString("LimitsLeftPump", resourceCulture);
            }
        }
        
        internal static string LimitsLoadingPump {
            get {
                return ResourceManager.GetString("LimitsLoadingPump", resourceCulture);
            }
        }
        
        internal static string LimitsNanoPump {
            get {
                return ResourceManager.GetString("LimitsNanoPump", resourceCulture);
            }
        }
        
        internal static string LimitsRightPump {
            get {
                return ResourceManager.GetString("LimitsRightPump", resourceCulture);
            }
        }
        
        internal static string LoadingPump {
            get {
                return ResourceManager.GetString("LoadingPump", resourceCulture);
            }
        }

        internal static string MainDeviceNameExists {
            get {
                return ResourceManager.GetString("MainDeviceNameExists", resourceCulture);
            }
        }
        
        internal static string MeasurementType {
            get {
                return ResourceManager.GetString("MeasurementType", resourceCulture);
            }
        }
        
        internal static string ModuleAddressEmpty {
            get {
                return ResourceManager.GetString("ModuleAddressEmpty", resourceCulture);
            }
        }
        
        internal static string NanoCapPump {
            get {
                return ResourceManager.GetString("NanoCapPump", resourceCulture);
            }
        }

        internal static string NCP3200RS_Firmware_NewerThan_1_10 {
            get {
                return ResourceManager.GetString("NCP3200RS_Firmware_NewerThan_1_10", resourceCulture);
            }
        }
        
        internal static string NoFirmwareFilesAvailable {
            get {
                return ResourceManager.GetString("NoFirmwareFilesAvailable", resourceCulture);
            }
        }
        
        internal static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        internal static string NotYetImplemented {
            get {
                return ResourceManager.GetString("NotYetImplemented", resourceCulture);
            }
        }
        
        internal static string OvenChannelDeviceNameExists {
            get {
                return ResourceManager.GetString("OvenChannelDeviceNameExists", resourceCulture);
            }
        }
        
        internal static string OvenDeviceNameExists {
            get {
                return ResourceManager.GetString("OvenDeviceNameExists", resourceCulture);
            }
        }
        
        internal static string PressureType {
            get {
                return ResourceManager.GetString("PressureType", resourceCulture);
            }
        }
        
        internal static string PropertyNotFound {
            get {
                return ResourceManager.GetString("PropertyNotFound", resourceCulture);
            }
        }
        
        internal static string PropertyRepositoryNullReference {
            get {
                return ResourceManager.GetString("PropertyRepositoryNullReference", resourceCulture);
            }
        }
        
        internal static string Pump4000_ValveType_None {
            get {
                return ResourceManager.GetString("Pump4000_ValveType_None", resourceCulture);
            }
        }
        
        internal static string Pump4000_ValveType_Valco_06_2 {
            get {
                return ResourceManager.GetString("Pump4000_ValveType_Valco_06_2", resourceCulture);
            }
        }
        
        internal static string Pump4000_ValveType_Valco_10_2 {
            get {
                return ResourceManager.GetString("Pump4000_ValveType_Valco_10_2", resourceCulture);
            }
        }
        
        internal static string PumpDeviceNameExistsDGP {
            get {
                return ResourceManager.GetString("PumpDeviceNameExistsDGP", resourceCulture);
            }
        }
        
        internal static string PumpDeviceNameExistsDGPPump {
            get {
                return ResourceManager.GetString("PumpDeviceNameExistsDGPPump", resourceCulture);
            }
        }
        
        internal static string PumpDeviceNameExistsSinglePump {
            get {
                return ResourceManager.GetString("PumpDeviceNameExistsSinglePump", resourceCulture);
            }
        }
        
        internal static string PumpName_Label {
            get {
                return ResourceManager.GetString("PumpName_Label", resourceCulture);
            }
        }
        
        internal static string PumpNameLeft_Label {
            get {
                return ResourceManager.GetString("PumpNameLeft_Label", resourceCulture);
            }
        }
        
        internal static string PumpNameRight_Label {
            get {
                return ResourceManager.GetString("PumpNameRight_Label", resourceCulture);
            }
        }
        
        internal static string PumpPage {
            get {
                return ResourceManager.GetString("PumpPage", resourceCulture);
            }
        }
        
        internal static string ReferenceType {
            get {
                return ResourceManager.GetString("ReferenceType", resourceCulture);
            }
        }
        
        internal static string RelayColumnEnabled {
            get {
                return ResourceManager.GetString("RelayColumnEnabled", resourceCulture);
            }
        }
        
        internal static string RelayColumnName {
            get {
                return ResourceManager.GetString("RelayColumnName", resourceCulture);
            }
        }
        
        internal static string RelayDeviceNameExists {
            get {
                return ResourceManager.GetString("RelayDeviceNameExists", resourceCulture);
            }
        }
        
        internal static string ReportColumnDevices {
            get {
                return ResourceManager.GetString("ReportColumnDevices", resourceCulture);
            }
        }
        
        internal static string ReportDeviceName {
            get {
                return ResourceManager.GetString("ReportDeviceName", resourceCulture);
            }
        }
        
        internal static string ReportDeviceNameMain {
            get {
                return ResourceManager.GetString("ReportDeviceNameMain", resourceCulture);
            }
        }
        
        internal static string ReportEnabled_F {
            get {
                return ResourceManager.GetString("ReportEnabled_F", resourceCulture);
            }
        }
        
        internal static string ReportFactor {
            get {
                return ResourceManager.GetString("ReportFactor", resourceCulture);
            }
        }
        
        internal static string ReportFlowmeterClassic {
            get {
                return ResourceManager.GetString("ReportFlowmeterClassic", resourceCulture);
            }
        }
        
        internal static string ReportFlowmeterProFlow {
            get {
                return ResourceManager.GetString("ReportFlowmeterProFlow", resourceCulture);
            }
        }
        
        internal static string ReportFlowmeterSolventList {
            get {
                return ResourceManager.GetString("ReportFlowmeterSolventList", resourceCulture);
            }
        }
        
        internal static string ReportFlowmeterType {
            get {
                return ResourceManager.GetString("ReportFlowmeterType", resourceCulture);
            }
        }
        
        internal static string ReportFlowUnit {
            get {
                return ResourceManager.GetString("ReportFlowUnit", resourceCulture);
            }
        }
        
        internal static string ReportFlowUnitNumber {
            get {
                return ResourceManager.GetString("ReportFlowUnitNumber", resourceCulture);
            }
        }
        
        internal static string ReportInstrumentList {
            get {
                return ResourceManager.GetString("ReportInstrumentList", resourceCulture);
            }
        }
        
        internal static string ReportLeft {
            get {
                return ResourceManager.GetString("ReportLeft", resourceCulture);
            }
        }
        
        internal static string ReportLoadingFlowUnit {
            get {
                return ResourceManager.GetString("ReportLoadingFlowUnit", resourceCulture);
            }
        }
        
        internal static string ReportNanoFlowUnit {
            get {
                return ResourceManager.GetString("ReportNanoFlowUnit", resourceCulture);
            }
        }
        
        internal static string ReportNo {
            get {
                return ResourceManager.GetString("ReportNo", resourceCulture);
            }
        }
        
        internal static string ReportNone {
            get {
                return ResourceManager.GetString("ReportNone", resourceCulture);
            }
        }

        internal static string ReportOASPumpLink {
            get {
                return ResourceManager.GetString("ReportOASPumpLink", resourceCulture);
            }
        }
        
        internal static string ReportOvenUnit {
            get {
                return ResourceManager.GetString("ReportOvenUnit", resourceCulture);
            }
        }
        
        internal static string ReportPurgeViaSampler {
            get {
                return ResourceManager.GetString("ReportPurgeViaSampler", resourceCulture);
            }
        }
        
        internal static string ReportPurgeViaSamplerNone {
            get {
                return ResourceManager.GetString("ReportPurgeViaSamplerNone", resourceCulture);
            }
        }
        
        internal static string ReportRight {
            get {
                return ResourceManager.GetString("ReportRight", resourceCulture);
            }
        }
        
        internal static string ReportSharedEluentBottles {
            get {
                return ResourceManager.GetString("ReportSharedEluentBottles", resourceCulture);
            }
        }
        
        internal static string ReportSharedWasteBottle {
            get {
                return ResourceManager.GetString("ReportSharedWasteBottle", resourceCulture);
            }
        }
        
        internal static string ReportSupportCoronaShutdown {
            get {
                return ResourceManager.GetString("ReportSupportCoronaShutdown", resourceCulture);
            }
        }
        
        internal static string ReportTemperatureChannel {
            get {
                return ResourceManager.GetString("ReportTemperatureChannel", resourceCulture);
            }
        }
        
        internal static string ReportType {
            get {
                return ResourceManager.GetString("ReportType", resourceCulture);
            }
        }
        
        internal static string ReportUnit {
            get {
                return ResourceManager.GetString("ReportUnit", resourceCulture);
            }
        }
        
        internal static string ReportUsbAddress {
            get {
                return ResourceManager.GetString("ReportUsbAddress", resourceCulture);
            }
        }
        
        internal static string ReportUsedInputs {
            get {
                return ResourceManager.GetString("ReportUsedInputs", resourceCulture);
            }
        }
        
        internal static string ReportUsedPump {
            get {
                return ResourceManager.GetString("ReportUsedPump", resourceCulture);
            }
        }
        
        internal static string ReportUsedRelays {
            get {
                return ResourceManager.GetString("ReportUsedRelays", resourceCulture);
            }
        }
        
        internal static string ReportUsedSignals {
            get {
                return ResourceManager.GetString("ReportUsedSignals", resourceCulture);
            }
        }
        
        internal static string ReportUserDefinedViscosityList {
            get {
                return ResourceManager.GetString("ReportUserDefinedViscosityList", resourceCulture);
            }
        }
        
        internal static string ReportValveType {
            get {
                return ResourceManager.GetString("ReportValveType", resourceCulture);
            }
        }
        
        internal static string ReportVirtualModeOff {
            get {
                return ResourceManager.GetString("ReportVirtualModeOff", resourceCulture);
            }
        }
        
        internal static string ReportVirtualModeOn {
            get {
                return ResourceManager.GetString("ReportVirtualModeOn", resourceCulture);
            }
        }
        
        internal static string ReportYes {
            get {
                return ResourceManager.GetString("ReportYes", resourceCulture);
            }
        }
        
        internal static string RightPump {
            get {
                return ResourceManager.GetString("RightPump", resourceCulture);
            }
        }
        
        internal static string SignalColumnEnabled {
            get {
                return ResourceManager.GetString("SignalColumnEnabled", resourceCulture);
            }
        }
        
        internal static string SignalColumnFactor {
            get {
                return ResourceManager.GetString("SignalColumnFactor", resourceCulture);
            }
        }
        
        internal static string SignalColumnName {
            get {
                return ResourceManager.GetString("SignalColumnName", resourceCulture);
            }
        }
        
        internal static string SignalColumnParameter {
            get {
                return ResourceManager.GetString("SignalColumnParameter", resourceCulture);
            }
        }
        
        internal static string SignalColumnType {
            get {
                return ResourceManager.GetString("SignalColumnType", resourceCulture);
            }
        }
        
        internal static string SignalColumnUnit {
            get {
                return ResourceManager.GetString("SignalColumnUnit", resourceCulture);
            }
        }
        
        internal static string SignalDeviceNameExists {
            get {
                return ResourceManager.GetString("SignalDeviceNameExists", resourceCulture);
            }
        }
        
        internal static string SolventsLeftPump {
            get {
                return ResourceManager.GetString("SolventsLeftPump", resourceCulture);
            }
        }
        
        internal static string SolventsLoadingPump {
            get {
                return ResourceManager.GetString("SolventsLoadingPump", resourceCulture);
            }
        }
        
        internal static string SolventsNanoPump {
            get {
                return ResourceManager.GetString("SolventsNanoPump", resourceCulture);
            }
        }
        
        internal static string SolventsRightPump {
            get {
                return ResourceManager.GetString("SolventsRightPump", resourceCulture);
            }
        }
        
        internal static string ThreadsRunning {
            get {
                return ResourceManager.GetString("ThreadsRunning", resourceCulture);
            }
        }
        
        internal static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }
        
        internal static string VirtualFileListEmpty {
            get {
                return ResourceManager.GetString("VirtualFileListEmpty", resourceCulture);
            }
        }
        
        internal static string VirtualFileListError {
            get {
                return ResourceManager.GetString("VirtualFileListError", resourceCulture);
            }
        }
        
        internal static string VirtualFileListHandlingError {
            get {
                return ResourceManager.GetString("VirtualFileListHandlingError", resourceCulture);
            }
        }
        
        internal static string VirtualFileNoLongerAvailable {
            get {
                return ResourceManager.GetString("VirtualFileNoLongerAvailable", resourceCulture);
            }
        }
        
        internal static string VirtualModeFileContainsSeparator {
            get {
                return ResourceManager.GetString("VirtualModeFileContainsSeparator", resourceCulture);
            }
        }
        
        internal static string VirtualModeFileEmpty {
            get {
                return ResourceManager.GetString("VirtualModeFileEmpty", resourceCulture);
            }
        }
        
        internal static string VirtualModeFileExists {
            get {
                return ResourceManager.GetString("VirtualModeFileExists", resourceCulture);
            }
        }
        
        internal static string VirtualModeFileInvalid {
            get {
                return ResourceManager.GetString("VirtualModeFileInvalid", resourceCulture);
            }
        }
        
        internal static string ViscosityName {
            get {
                return ResourceManager.GetString("ViscosityName", resourceCulture);
            }
        }
        
        internal static string ViscosityNoNameAddedYet {
            get {
                return ResourceManager.GetString("ViscosityNoNameAddedYet", resourceCulture);
            }
        }
        
        internal static string ViscositySolventNameTooltip {
            get {
                return ResourceManager.GetString("ViscositySolventNameTooltip", resourceCulture);
            }
        }
        
        internal static string ViscosityValue {
            get {
                return ResourceManager.GetString("ViscosityValue", resourceCulture);
            }
        }
        
        internal static string ViscosityValueTooltip {
            get {
                return ResourceManager.GetString("ViscosityValueTooltip", resourceCulture);
            }
        }
        
        internal static string WarningCaption {
            get {
                return ResourceManager.GetString("WarningCaption", resourceCulture);
            }
        }
        
        internal static string WarningCouldNotDetermineFlowmeterSettings {
            get {
                return ResourceManager.GetString("WarningCouldNotDetermineFlowmeterSettings", resourceCulture);
            }
        }
    }
}
