namespace Mivotor.Torrerix.DDK.IC.Common.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class HelpId {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal HelpId() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Mivotor.Chromeleon.DDK.IC.Common.Properties.HelpId", typeof(HelpId).Assembly);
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

        internal static string ActivationDate {
            get {
                return ResourceManager.GetString("ActivationDate", resourceCulture);
            }
        }
        
        internal static string ActualState {
            get {
                return ResourceManager.GetString("ActualState", resourceCulture);
            }
        }
        
        internal static string AnalogOut {
            get {
                return ResourceManager.GetString("AnalogOut", resourceCulture);
            }
        }
        
        internal static string AnOutOffset {
            get {
                return ResourceManager.GetString("AnOutOffset", resourceCulture);
            }
        }
        
        internal static string AnOutPolarity {
            get {
                return ResourceManager.GetString("AnOutPolarity", resourceCulture);
            }
        }
        
        internal static string AnOutSource {
            get {
                return ResourceManager.GetString("AnOutSource", resourceCulture);
            }
        }
        
        internal static string Autozero {
            get {
                return ResourceManager.GetString("Autozero", resourceCulture);
            }
        }
        
        internal static string AverageCurrent {
            get {
                return ResourceManager.GetString("AverageCurrent", resourceCulture);
            }
        }
        
        internal static string AverageFlowrate {
            get {
                return ResourceManager.GetString("AverageFlowrate", resourceCulture);
            }
        }
        
        internal static string AveragePressure {
            get {
                return ResourceManager.GetString("AveragePressure", resourceCulture);
            }
        }
        
        internal static string BoardType {
            get {
                return ResourceManager.GetString("BoardType", resourceCulture);
            }
        }
        
        internal static string BootBlockIdString {
            get {
                return ResourceManager.GetString("BootBlockIdString", resourceCulture);
            }
        }
        
        internal static string BootBlockUniqueIdString {
            get {
                return ResourceManager.GetString("BootBlockUniqueIdString", resourceCulture);
            }
        }
        
        internal static string BootBlockVersion {
            get {
                return ResourceManager.GetString("BootBlockVersion", resourceCulture);
            }
        }
        
        internal static string CalibrationCurrentDate {
            get {
                return ResourceManager.GetString("CalibrationCurrentDate", resourceCulture);
            }
        }
        
        internal static string CalibrationCurrentValue {
            get {
                return ResourceManager.GetString("CalibrationCurrentValue", resourceCulture);
            }
        }
        
        internal static string CalibrationFactoryDate {
            get {
                return ResourceManager.GetString("CalibrationFactoryDate", resourceCulture);
            }
        }
        
        internal static string CalibrationFactoryValue {
            get {
                return ResourceManager.GetString("CalibrationFactoryValue", resourceCulture);
            }
        }
        
        internal static string CalibrationPreviousDate {
            get {
                return ResourceManager.GetString("CalibrationPreviousDate", resourceCulture);
            }
        }
        
        internal static string CalibrationPreviousValue {
            get {
                return ResourceManager.GetString("CalibrationPreviousValue", resourceCulture);
            }
        }
        
        internal static string CDDetectorDescription {
            get {
                return ResourceManager.GetString("CDDetectorDescription", resourceCulture);
            }
        }
        
        internal static string CDDevice {
            get {
                return ResourceManager.GetString("CDDevice", resourceCulture);
            }
        }
        
        internal static string CellActivationDate {
            get {
                return ResourceManager.GetString("CellActivationDate", resourceCulture);
            }
        }
        
        internal static string CellControl {
            get {
                return ResourceManager.GetString("CellControl", resourceCulture);
            }
        }
        
        internal static string CellInstalled {
            get {
                return ResourceManager.GetString("CellInstalled", resourceCulture);
            }
        }
        
        internal static string CellRunningHours {
            get {
                return ResourceManager.GetString("CellRunningHours", resourceCulture);
            }
        }
        
        internal static string CellSerialNumber {
            get {
                return ResourceManager.GetString("CellSerialNumber", resourceCulture);
            }
        }
        
        internal static string CellStatus {
            get {
                return ResourceManager.GetString("CellStatus", resourceCulture);
            }
        }
        
        internal static string CellType {
            get {
                return ResourceManager.GetString("CellType", resourceCulture);
            }
        }
        
        internal static string ColumnCapacity {
            get {
                return ResourceManager.GetString("ColumnCapacity", resourceCulture);
            }
        }
        
        internal static string ColumnId {
            get {
                return ResourceManager.GetString("ColumnId", resourceCulture);
            }
        }
        
        internal static string ColumnLength {
            get {
                return ResourceManager.GetString("ColumnLength", resourceCulture);
            }
        }
        
        internal static string ColumnTcCoefficientHigh {
            get {
                return ResourceManager.GetString("ColumnTcCoefficientHigh", resourceCulture);
            }
        }
        
        internal static string ColumnTcCoefficientLow {
            get {
                return ResourceManager.GetString("ColumnTcCoefficientLow", resourceCulture);
            }
        }
        
        internal static string ColumnTcOffsetHigh {
            get {
                return ResourceManager.GetString("ColumnTcOffsetHigh", resourceCulture);
            }
        }
        
        internal static string ColumnTcOffsetLow {
            get {
                return ResourceManager.GetString("ColumnTcOffsetLow", resourceCulture);
            }
        }
        
        internal static string Concentration {
            get {
                return ResourceManager.GetString("Concentration", resourceCulture);
            }
        }
        
        internal static string Conductivity {
            get {
                return ResourceManager.GetString("Conductivity", resourceCulture);
            }
        }
        
        internal static string ConnectMode {
            get {
                return ResourceManager.GetString("ConnectMode", resourceCulture);
            }
        }
        
        internal static string ControlFrequency {
            get {
                return ResourceManager.GetString("ControlFrequency", resourceCulture);
            }
        }
        
        internal static string ControlValue {
            get {
                return ResourceManager.GetString("ControlValue", resourceCulture);
            }
        }
        
        internal static string CrtcTotalDrivingVoltageHoursSeen {
            get {
                return ResourceManager.GetString("CrtcTotalDrivingVoltageHoursSeen", resourceCulture);
            }
        }
        
        internal static string CtrlFunction {
            get {
                return ResourceManager.GetString("CtrlFunction", resourceCulture);
            }
        }
        
        internal static string CumulativeCurrentExposure {
            get {
                return ResourceManager.GetString("CumulativeCurrentExposure", resourceCulture);
            }
        }
        
        internal static string CumulativeVoltageExposure {
            get {
                return ResourceManager.GetString("CumulativeVoltageExposure", resourceCulture);
            }
        }
        
        internal static string Current {
            get {
                return ResourceManager.GetString("Current", resourceCulture);
            }
        }
        
        internal static string CurrentPhSlope {
            get {
                return ResourceManager.GetString("CurrentPhSlope", resourceCulture);
            }
        }
        
        internal static string DataAcqStatus {
            get {
                return ResourceManager.GetString("DataAcqStatus", resourceCulture);
            }
        }
        
        internal static string DataCollectionRate {
            get {
                return ResourceManager.GetString("DataCollectionRate", resourceCulture);
            }
        }
        
        internal static string DataPolarity {
            get {
                return ResourceManager.GetString("DataPolarity", resourceCulture);
            }
        }
        
        internal static string DateFactoryHeaterTemperatureOffsetCalibration {
            get {
                return ResourceManager.GetString("DateFactoryHeaterTemperatureOffsetCalibration", resourceCulture);
            }
        }
        
        internal static string DateFactoryHeaterTemperatureSlopeCalibration {
            get {
                return ResourceManager.GetString("DateFactoryHeaterTemperatureSlopeCalibration", resourceCulture);
            }
        }
        
        internal static string DateLastHeaterTermperatureOffsetCalibration {
            get {
                return ResourceManager.GetString("DateLastHeaterTermperatureOffsetCalibration", resourceCulture);
            }
        }
        
        internal static string DateLastHeaterTermperatureSlopeCalibration {
            get {
                return ResourceManager.GetString("DateLastHeaterTermperatureSlopeCalibration", resourceCulture);
            }
        }
        
        internal static string DatePreviousHeaterTemperatureOffsetCalibration {
            get {
                return ResourceManager.GetString("DatePreviousHeaterTemperatureOffsetCalibration", resourceCulture);
            }
        }
        
        internal static string DatePreviousHeaterTemperatureSlopeCalibration {
            get {
                return ResourceManager.GetString("DatePreviousHeaterTemperatureSlopeCalibration", resourceCulture);
            }
        }
        
        internal static string DcVoltage {
            get {
                return ResourceManager.GetString("DcVoltage", resourceCulture);
            }
        }
        
        internal static string DemoFilename {
            get {
                return ResourceManager.GetString("DemoFilename", resourceCulture);
            }
        }
        
        internal static string DetectorChannel {
            get {
                return ResourceManager.GetString("DetectorChannel", resourceCulture);
            }
        }
        
        internal static string DetTemperature {
            get {
                return ResourceManager.GetString("DetTemperature", resourceCulture);
            }
        }
        
        internal static string DeviceOff {
            get {
                return ResourceManager.GetString("DeviceOff", resourceCulture);
            }
        }
        
        internal static string DeviceOff1 {
            get {
                return ResourceManager.GetString("DeviceOff1", resourceCulture);
            }
        }
        
        internal static string DeviceOn {
            get {
                return ResourceManager.GetString("DeviceOn", resourceCulture);
            }
        }
        
        internal static string DeviceOn1 {
            get {
                return ResourceManager.GetString("DeviceOn1", resourceCulture);
            }
        }
        
        internal static string DeviceState {
            get {
                return ResourceManager.GetString("DeviceState", resourceCulture);
            }
        }
        
        internal static string DeviceState1 {
            get {
                return ResourceManager.GetString("DeviceState1", resourceCulture);
            }
        }
        
        internal static string DeviceStateDuration {
            get {
                return ResourceManager.GetString("DeviceStateDuration", resourceCulture);
            }
        }
        
        internal static string DeviceStateDuration1 {
            get {
                return ResourceManager.GetString("DeviceStateDuration1", resourceCulture);
            }
        }
        
        internal static string DoorSwitchSensor {
            get {
                return ResourceManager.GetString("DoorSwitchSensor", resourceCulture);
            }
        }
        
        internal static string EDDetectorDescription {
            get {
                return ResourceManager.GetString("EDDetectorDescription", resourceCulture);
            }
        }
        
        internal static string EDDevice {
            get {
                return ResourceManager.GetString("EDDevice", resourceCulture);
            }
        }
        
        internal static string EDSignalUnit {
            get {
                return ResourceManager.GetString("EDSignalUnit", resourceCulture);
            }
        }
        
        internal static string EgcTypesUsed {
            get {
                return ResourceManager.GetString("EgcTypesUsed", resourceCulture);
            }
        }
        
        internal static string Electrode {
            get {
                return ResourceManager.GetString("Electrode", resourceCulture);
            }
        }
        
        internal static string ElectrodeStatus {
            get {
                return ResourceManager.GetString("ElectrodeStatus", resourceCulture);
            }
        }
        
        internal static string EluentType {
            get {
                return ResourceManager.GetString("EluentType", resourceCulture);
            }
        }
        
        internal static string EluentTypesSeen {
            get {
                return ResourceManager.GetString("EluentTypesSeen", resourceCulture);
            }
        }
        
        internal static string FirmwareVersion {
            get {
                return ResourceManager.GetString("FirmwareVersion", resourceCulture);
            }
        }
        
        internal static string FlowRate {
            get {
                return ResourceManager.GetString("FlowRate", resourceCulture);
            }
        }
        
        internal static string FullScale {
            get {
                return ResourceManager.GetString("FullScale", resourceCulture);
            }
        }
        
        internal static string GainRegion {
            get {
                return ResourceManager.GetString("GainRegion", resourceCulture);
            }
        }
        
        internal static string HeadAmpStatus {
            get {
                return ResourceManager.GetString("HeadAmpStatus", resourceCulture);
            }
        }
        
        internal static string Heater {
            get {
                return ResourceManager.GetString("Heater", resourceCulture);
            }
        }
        
        internal static string HeaterCalibrationCommand {
            get {
                return ResourceManager.GetString("HeaterCalibrationCommand", resourceCulture);
            }
        }
        
        internal static string HeatsinkTemperature {
            get {
                return ResourceManager.GetString("HeatsinkTemperature", resourceCulture);
            }
        }
        
        internal static string IDString {
            get {
                return ResourceManager.GetString("IDString", resourceCulture);
            }
        }
        
        internal static string InjectPosition {
            get {
                return ResourceManager.GetString("InjectPosition", resourceCulture);
            }
        }
        
        internal static string InputDevice {
            get {
                return ResourceManager.GetString("InputDevice", resourceCulture);
            }
        }
        
        internal static string InputFunction {
            get {
                return ResourceManager.GetString("InputFunction", resourceCulture);
            }
        }
        
        internal static string InputMode {
            get {
                return ResourceManager.GetString("InputMode", resourceCulture);
            }
        }
        
        internal static string InputState {
            get {
                return ResourceManager.GetString("InputState", resourceCulture);
            }
        }
        
        internal static string InstalledDate {
            get {
                return ResourceManager.GetString("InstalledDate", resourceCulture);
            }
        }
        
        internal static string InstalledOption {
            get {
                return ResourceManager.GetString("InstalledOption", resourceCulture);
            }
        }
        
        internal static string IntegratedDataReading {
            get {
                return ResourceManager.GetString("IntegratedDataReading", resourceCulture);
            }
        }
        
        internal static string Integration {
            get {
                return ResourceManager.GetString("Integration", resourceCulture);
            }
        }
        
        internal static string InternalUsed {
            get {
                return ResourceManager.GetString("InternalUsed", resourceCulture);
            }
        }
        
        internal static string LastStep {
            get {
                return ResourceManager.GetString("LastStep", resourceCulture);
            }
        }
        
        internal static string LoadPosition {
            get {
                return ResourceManager.GetString("LoadPosition", resourceCulture);
            }
        }
        
        internal static string LocalRemote {
            get {
                return ResourceManager.GetString("LocalRemote", resourceCulture);
            }
        }
        
        internal static string Location {
            get {
                return ResourceManager.GetString("Location", resourceCulture);
            }
        }
        
        internal static string MainDevice {
            get {
                return ResourceManager.GetString("MainDevice", resourceCulture);
            }
        }
        
        internal static string ManualOverride {
            get {
                return ResourceManager.GetString("ManualOverride", resourceCulture);
            }
        }
        
        internal static string MaxCurrentSeen {
            get {
                return ResourceManager.GetString("MaxCurrentSeen", resourceCulture);
            }
        }
        
        internal static string MaximumFlowRateSeen {
            get {
                return ResourceManager.GetString("MaximumFlowRateSeen", resourceCulture);
            }
        }
        
        internal static string MaximumPressureAllowed {
            get {
                return ResourceManager.GetString("MaximumPressureAllowed", resourceCulture);
            }
        }
        
        internal static string MaximumPressureSeen {
            get {
                return ResourceManager.GetString("MaximumPressureSeen", resourceCulture);
            }
        }
        
        internal static string MaximumTemperatureAllowed {
            get {
                return ResourceManager.GetString("MaximumTemperatureAllowed", resourceCulture);
            }
        }
        
        internal static string MaximumTemperatureSeen {
            get {
                return ResourceManager.GetString("MaximumTemperatureSeen", resourceCulture);
            }
        }
        
        internal static string MaxVoltageSeen {
            get {
                return ResourceManager.GetString("MaxVoltageSeen", resourceCulture);
            }
        }
        
        internal static string Mode {
            get {
                return ResourceManager.GetString("Mode", resourceCulture);
            }
        }
        
        internal static string ModuleDataCollectionRate {
            get {
                return ResourceManager.GetString("ModuleDataCollectionRate", resourceCulture);
            }
        }
        
        internal static string NumberOfSamplesConcentrated {
            get {
                return ResourceManager.GetString("NumberOfSamplesConcentrated", resourceCulture);
            }
        }
        
        internal static string OperatingMode {
            get {
                return ResourceManager.GetString("OperatingMode", resourceCulture);
            }
        }
        
        internal static string OperatingStatus {
            get {
                return ResourceManager.GetString("OperatingStatus", resourceCulture);
            }
        }
        
        internal static string ParticleSize {
            get {
                return ResourceManager.GetString("ParticleSize", resourceCulture);
            }
        }
        
        internal static string PdHElectrodePower {
            get {
                return ResourceManager.GetString("PdHElectrodePower", resourceCulture);
            }
        }
        
        internal static string pH {
            get {
                return ResourceManager.GetString("pH", resourceCulture);
            }
        }
        
        internal static string pHCalibrationResult {
            get {
                return ResourceManager.GetString("pHCalibrationResult", resourceCulture);
            }
        }
        
        internal static string pHCalibResult {
            get {
                return ResourceManager.GetString("pHCalibResult", resourceCulture);
            }
        }
        
        internal static string PhLimit {
            get {
                return ResourceManager.GetString("PhLimit", resourceCulture);
            }
        }
        
        internal static string PhValue {
            get {
                return ResourceManager.GetString("PhValue", resourceCulture);
            }
        }
        
        internal static string Potential {
            get {
                return ResourceManager.GetString("Potential", resourceCulture);
            }
        }
        
        internal static string PreAmpSerialNumber {
            get {
                return ResourceManager.GetString("PreAmpSerialNumber", resourceCulture);
            }
        }
        
        internal static string PressureChannel {
            get {
                return ResourceManager.GetString("PressureChannel", resourceCulture);
            }
        }
        
        internal static string ProductDataBestUsedByDate {
            get {
                return ResourceManager.GetString("ProductDataBestUsedByDate", resourceCulture);
            }
        }
        
        internal static string ProductDataConsumable {
            get {
                return ResourceManager.GetString("ProductDataConsumable", resourceCulture);
            }
        }
        
        internal static string ProductDataLotNo {
            get {
                return ResourceManager.GetString("ProductDataLotNo", resourceCulture);
            }
        }
        
        internal static string ProductDataProductId {
            get {
                return ResourceManager.GetString("ProductDataProductId", resourceCulture);
            }
        }
        
        internal static string ProductDataSerialNo {
            get {
                return ResourceManager.GetString("ProductDataSerialNo", resourceCulture);
            }
        }
        
        internal static string ProductDataType {
            get {
                return ResourceManager.GetString("ProductDataType", resourceCulture);
            }
        }
        
        internal static string PumpDeviceName {
            get {
                return ResourceManager.GetString("PumpDeviceName", resourceCulture);
            }
        }
        
        internal static string QDAppliedVoltage {
            get {
                return ResourceManager.GetString("QDAppliedVoltage", resourceCulture);
            }
        }
        
        internal static string QDDetectorDescription {
            get {
                return ResourceManager.GetString("QDDetectorDescription", resourceCulture);
            }
        }
        
        internal static string QDDevice {
            get {
                return ResourceManager.GetString("QDDevice", resourceCulture);
            }
        }
        
        internal static string QdReady {
            get {
                return ResourceManager.GetString("QdReady", resourceCulture);
            }
        }
        
        internal static string QDVoltage {
            get {
                return ResourceManager.GetString("QDVoltage", resourceCulture);
            }
        }
        
        internal static string Ramp {
            get {
                return ResourceManager.GetString("Ramp", resourceCulture);
            }
        }
        
        internal static string ReadyForAcq {
            get {
                return ResourceManager.GetString("ReadyForAcq", resourceCulture);
            }
        }
        
        internal static string ReadyTempDelta {
            get {
                return ResourceManager.GetString("ReadyTempDelta", resourceCulture);
            }
        }
        
        internal static string RealTimeTotalInjections {
            get {
                return ResourceManager.GetString("RealTimeTotalInjections", resourceCulture);
            }
        }
        
        internal static string RecommendedVoltageSetting {
            get {
                return ResourceManager.GetString("RecommendedVoltageSetting", resourceCulture);
            }
        }
        
        internal static string RecorderCalibration {
            get {
                return ResourceManager.GetString("RecorderCalibration", resourceCulture);
            }
        }
        
        internal static string RecorderMark {
            get {
                return ResourceManager.GetString("RecorderMark", resourceCulture);
            }
        }
        
        internal static string RecorderRange {
            get {
                return ResourceManager.GetString("RecorderRange", resourceCulture);
            }
        }
        
        internal static string RelayClosed {
            get {
                return ResourceManager.GetString("RelayClosed", resourceCulture);
            }
        }
        
        internal static string RelayOpen {
            get {
                return ResourceManager.GetString("RelayOpen", resourceCulture);
            }
        }
        
        internal static string ResultFactoryHeaterTemperatureOffsetCalibration {
            get {
                return ResourceManager.GetString("ResultFactoryHeaterTemperatureOffsetCalibration", resourceCulture);
            }
        }
        
        internal static string ResultFactoryHeaterTemperatureSlopeCalibration {
            get {
                return ResourceManager.GetString("ResultFactoryHeaterTemperatureSlopeCalibration", resourceCulture);
            }
        }
        
        internal static string ResultLastHeaterTemperatureOffsetCalibration {
            get {
                return ResourceManager.GetString("ResultLastHeaterTemperatureOffsetCalibration", resourceCulture);
            }
        }
        
        internal static string ResultLastHeaterTemperatureSlopeCalibration {
            get {
                return ResourceManager.GetString("ResultLastHeaterTemperatureSlopeCalibration", resourceCulture);
            }
        }
        
        internal static string ResultPreviousHeaterTemperatureOffsetCalibration {
            get {
                return ResourceManager.GetString("ResultPreviousHeaterTemperatureOffsetCalibration", resourceCulture);
            }
        }
        
        internal static string ResultPreviousHeaterTemperatureSlopeCalibration {
            get {
                return ResourceManager.GetString("ResultPreviousHeaterTemperatureSlopeCalibration", resourceCulture);
            }
        }
        
        internal static string Rise_Time {
            get {
                return ResourceManager.GetString("Rise_Time", resourceCulture);
            }
        }
        
        internal static string RiseTime {
            get {
                return ResourceManager.GetString("RiseTime", resourceCulture);
            }
        }
        
        internal static string SetCellSerialNumber {
            get {
                return ResourceManager.GetString("SetCellSerialNumber", resourceCulture);
            }
        }
        
        internal static string SetPreAmpSerNum {
            get {
                return ResourceManager.GetString("SetPreAmpSerNum", resourceCulture);
            }
        }
        
        internal static string SetSerialNumber {
            get {
                return ResourceManager.GetString("SetSerialNumber", resourceCulture);
            }
        }
        
        internal static string SetVoltage {
            get {
                return ResourceManager.GetString("SetVoltage", resourceCulture);
            }
        }
        
        internal static string State {
            get {
                return ResourceManager.GetString("State", resourceCulture);
            }
        }
        
        internal static string SuppressorConstant {
            get {
                return ResourceManager.GetString("SuppressorConstant", resourceCulture);
            }
        }
        
        internal static string TECFrontFanControl {
            get {
                return ResourceManager.GetString("TECFrontFanControl", resourceCulture);
            }
        }
        
        internal static string TECRearFanControl {
            get {
                return ResourceManager.GetString("TECRearFanControl", resourceCulture);
            }
        }
        
        internal static string TempCompensation {
            get {
                return ResourceManager.GetString("TempCompensation", resourceCulture);
            }
        }
        
        internal static string TemperatureActual {
            get {
                return ResourceManager.GetString("TemperatureActual", resourceCulture);
            }
        }
        
        internal static string TemperatureActual1Parameter {
            get {
                return ResourceManager.GetString("TemperatureActual1Parameter", resourceCulture);
            }
        }
        
        internal static string TemperatureActual2Parameter {
            get {
                return ResourceManager.GetString("TemperatureActual2Parameter", resourceCulture);
            }
        }
        
        internal static string TemperatureBlowerControlMode {
            get {
                return ResourceManager.GetString("TemperatureBlowerControlMode", resourceCulture);
            }
        }
        
        internal static string TemperatureBlowerControlValue {
            get {
                return ResourceManager.GetString("TemperatureBlowerControlValue", resourceCulture);
            }
        }
        
        internal static string TemperatureCalibrationReset {
            get {
                return ResourceManager.GetString("TemperatureCalibrationReset", resourceCulture);
            }
        }
        
        internal static string TemperatureDisplay {
            get {
                return ResourceManager.GetString("TemperatureDisplay", resourceCulture);
            }
        }
        
        internal static string TemperatureLowSpeedLimit {
            get {
                return ResourceManager.GetString("TemperatureLowSpeedLimit", resourceCulture);
            }
        }
        
        internal static string TemperatureMode {
            get {
                return ResourceManager.GetString("TemperatureMode", resourceCulture);
            }
        }
        
        internal static string TemperatureMode2 {
            get {
                return ResourceManager.GetString("TemperatureMode2", resourceCulture);
            }
        }
        
        internal static string TemperatureSet {
            get {
                return ResourceManager.GetString("TemperatureSet", resourceCulture);
            }
        }
        
        internal static string TemperatureSetPoint1Parameter {
            get {
                return ResourceManager.GetString("TemperatureSetPoint1Parameter", resourceCulture);
            }
        }
        
        internal static string TemperatureSetPoint2Parameter {
            get {
                return ResourceManager.GetString("TemperatureSetPoint2Parameter", resourceCulture);
            }
        }
        
        internal static string TemperatureState {
            get {
                return ResourceManager.GetString("TemperatureState", resourceCulture);
            }
        }
        
        internal static string TemperatureStatus {
            get {
                return ResourceManager.GetString("TemperatureStatus", resourceCulture);
            }
        }
        
        internal static string Time {
            get {
                return ResourceManager.GetString("Time", resourceCulture);
            }
        }
        
        internal static string TotalConductivity {
            get {
                return ResourceManager.GetString("TotalConductivity", resourceCulture);
            }
        }
        
        internal static string TotalCurrent {
            get {
                return ResourceManager.GetString("TotalCurrent", resourceCulture);
            }
        }
        
        internal static string TotalCurrentHoursSeen {
            get {
                return ResourceManager.GetString("TotalCurrentHoursSeen", resourceCulture);
            }
        }
        
        internal static string TotalEluentVolumeSeen {
            get {
                return ResourceManager.GetString("TotalEluentVolumeSeen", resourceCulture);
            }
        }
        
        internal static string TotalInjections {
            get {
                return ResourceManager.GetString("TotalInjections", resourceCulture);
            }
        }
        
        internal static string TotalIntegratedDataReading {
            get {
                return ResourceManager.GetString("TotalIntegratedDataReading", resourceCulture);
            }
        }
        
        internal static string TotalVoltageSetHoursSeen {
            get {
                return ResourceManager.GetString("TotalVoltageSetHoursSeen", resourceCulture);
            }
        }
        
        internal static string TTLInput_1 {
            get {
                return ResourceManager.GetString("TTLInput_1", resourceCulture);
            }
        }
        
        internal static string TypicalBackPressure {
            get {
                return ResourceManager.GetString("TypicalBackPressure", resourceCulture);
            }
        }
        
        internal static string ValveA {
            get {
                return ResourceManager.GetString("ValveA", resourceCulture);
            }
        }
        
        internal static string ValveB {
            get {
                return ResourceManager.GetString("ValveB", resourceCulture);
            }
        }
        
        internal static string ValveCyclesCounter {
            get {
                return ResourceManager.GetString("ValveCyclesCounter", resourceCulture);
            }
        }
        
        internal static string ValveCyclesCounterError {
            get {
                return ResourceManager.GetString("ValveCyclesCounterError", resourceCulture);
            }
        }
        
        internal static string ValveCyclesCounterValue {
            get {
                return ResourceManager.GetString("ValveCyclesCounterValue", resourceCulture);
            }
        }
        
        internal static string ValveCyclesCounterWarning {
            get {
                return ResourceManager.GetString("ValveCyclesCounterWarning", resourceCulture);
            }
        }
        
        internal static string ValveCyclesReset {
            get {
                return ResourceManager.GetString("ValveCyclesReset", resourceCulture);
            }
        }
        
        internal static string ValveType {
            get {
                return ResourceManager.GetString("ValveType", resourceCulture);
            }
        }
        
        internal static string VolumeOfConcentrations {
            get {
                return ResourceManager.GetString("VolumeOfConcentrations", resourceCulture);
            }
        }
        
        internal static string VolumeOfInjections {
            get {
                return ResourceManager.GetString("VolumeOfInjections", resourceCulture);
            }
        }
        
        internal static string Waveform {
            get {
                return ResourceManager.GetString("Waveform", resourceCulture);
            }
        }
        
        internal static string WaveformDescription {
            get {
                return ResourceManager.GetString("WaveformDescription", resourceCulture);
            }
        }
        
        internal static string WavewformName {
            get {
                return ResourceManager.GetString("WavewformName", resourceCulture);
            }
        }
        
        internal static string WeeklyAverageCurrent {
            get {
                return ResourceManager.GetString("WeeklyAverageCurrent", resourceCulture);
            }
        }
        
        internal static string WeeklyAverageVoltage {
            get {
                return ResourceManager.GetString("WeeklyAverageVoltage", resourceCulture);
            }
        }
        
        internal static string WeeklyBackgroundConductivity {
            get {
                return ResourceManager.GetString("WeeklyBackgroundConductivity", resourceCulture);
            }
        }
        
        internal static string WeeklyPumpPressure {
            get {
                return ResourceManager.GetString("WeeklyPumpPressure", resourceCulture);
            }
        }
        
        internal static string WeeklyStartDate {
            get {
                return ResourceManager.GetString("WeeklyStartDate", resourceCulture);
            }
        }
    }
}
