// The strings of the sensor expansion board (pH, conductivity, temperature) that the SEB files of the driver read
// through Mivotor.DAD3000.SensorExpansionBoard.Resources; the generated class was not among the part's files.
namespace Mivotor.DAD3000.SensorExpansionBoard {
    using System;

    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Mivotor.DAD3000.SensorExpansionBoard.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string ErrorAcquisitionStopped {
            get {
                return ResourceManager.GetString("ErrorAcquisitionStopped", resourceCulture);
            }
        }

        internal static string ErrorBetaOutsideRange {
            get {
                return ResourceManager.GetString("ErrorBetaOutsideRange", resourceCulture);
            }
        }

        internal static string ErrorBoardDefective {
            get {
                return ResourceManager.GetString("ErrorBoardDefective", resourceCulture);
            }
        }

        internal static string ErrorBoardNotAvailable {
            get {
                return ResourceManager.GetString("ErrorBoardNotAvailable", resourceCulture);
            }
        }

        internal static string ErrorCannotCalculateCondTemp {
            get {
                return ResourceManager.GetString("ErrorCannotCalculateCondTemp", resourceCulture);
            }
        }

        internal static string ErrorCannotCalculatepHTemp {
            get {
                return ResourceManager.GetString("ErrorCannotCalculatepHTemp", resourceCulture);
            }
        }

        internal static string ErrorCellDeviationRange {
            get {
                return ResourceManager.GetString("ErrorCellDeviationRange", resourceCulture);
            }
        }

        internal static string ErrorCondIndexOutOfRange {
            get {
                return ResourceManager.GetString("ErrorCondIndexOutOfRange", resourceCulture);
            }
        }

        internal static string ErrorCondMissingBoardCalibration {
            get {
                return ResourceManager.GetString("ErrorCondMissingBoardCalibration", resourceCulture);
            }
        }

        internal static string ErrorCondMissingCalibrationPoints {
            get {
                return ResourceManager.GetString("ErrorCondMissingCalibrationPoints", resourceCulture);
            }
        }

        internal static string ErrorCondMissingCellConstant {
            get {
                return ResourceManager.GetString("ErrorCondMissingCellConstant", resourceCulture);
            }
        }

        internal static string ErrorCondMissingFactoryCalibration {
            get {
                return ResourceManager.GetString("ErrorCondMissingFactoryCalibration", resourceCulture);
            }
        }

        internal static string ErrorCondMissingTemperatureCalibration {
            get {
                return ResourceManager.GetString("ErrorCondMissingTemperatureCalibration", resourceCulture);
            }
        }

        internal static string ErrorCondNTCOverload {
            get {
                return ResourceManager.GetString("ErrorCondNTCOverload", resourceCulture);
            }
        }

        internal static string ErrorCondOverload {
            get {
                return ResourceManager.GetString("ErrorCondOverload", resourceCulture);
            }
        }

        internal static string ErrorCondSensorNotAvailable {
            get {
                return ResourceManager.GetString("ErrorCondSensorNotAvailable", resourceCulture);
            }
        }

        internal static string ErrorCondSetCalibrationPoint {
            get {
                return ResourceManager.GetString("ErrorCondSetCalibrationPoint", resourceCulture);
            }
        }

        internal static string ErrorCondTempCompensation {
            get {
                return ResourceManager.GetString("ErrorCondTempCompensation", resourceCulture);
            }
        }

        internal static string ErrorCondTemperatureOverload {
            get {
                return ResourceManager.GetString("ErrorCondTemperatureOverload", resourceCulture);
            }
        }

        internal static string ErrorCondTemperatureSensorNotInitialized {
            get {
                return ResourceManager.GetString("ErrorCondTemperatureSensorNotInitialized", resourceCulture);
            }
        }

        internal static string ErrorConductivityCalibrationNeedsFactor2 {
            get {
                return ResourceManager.GetString("ErrorConductivityCalibrationNeedsFactor2", resourceCulture);
            }
        }

        internal static string ErrorConductivityOutsideRange {
            get {
                return ResourceManager.GetString("ErrorConductivityOutsideRange", resourceCulture);
            }
        }

        internal static string ErrorConductivityOverload {
            get {
                return ResourceManager.GetString("ErrorConductivityOverload", resourceCulture);
            }
        }

        internal static string ErrorExecuteCalibrationCond {
            get {
                return ResourceManager.GetString("ErrorExecuteCalibrationCond", resourceCulture);
            }
        }

        internal static string ErrorExecuteOnePointCalibration {
            get {
                return ResourceManager.GetString("ErrorExecuteOnePointCalibration", resourceCulture);
            }
        }

        internal static string ErrorInvalidCalibrationPoint {
            get {
                return ResourceManager.GetString("ErrorInvalidCalibrationPoint", resourceCulture);
            }
        }

        internal static string ErrorInvalidTempMeasurementValue {
            get {
                return ResourceManager.GetString("ErrorInvalidTempMeasurementValue", resourceCulture);
            }
        }

        internal static string ErrorInvalidpHonePointCalibration {
            get {
                return ResourceManager.GetString("ErrorInvalidpHonePointCalibration", resourceCulture);
            }
        }

        internal static string ErrorNeedsDifferentTempValue {
            get {
                return ResourceManager.GetString("ErrorNeedsDifferentTempValue", resourceCulture);
            }
        }

        internal static string ErrorNeedsDifferentpHValue {
            get {
                return ResourceManager.GetString("ErrorNeedsDifferentpHValue", resourceCulture);
            }
        }

        internal static string ErrorOffsetRange {
            get {
                return ResourceManager.GetString("ErrorOffsetRange", resourceCulture);
            }
        }

        internal static string ErrorSlopeRange {
            get {
                return ResourceManager.GetString("ErrorSlopeRange", resourceCulture);
            }
        }

        internal static string ErrorTempMissingCalibrationPoints {
            get {
                return ResourceManager.GetString("ErrorTempMissingCalibrationPoints", resourceCulture);
            }
        }

        internal static string ErrorpHMissingCalibration {
            get {
                return ResourceManager.GetString("ErrorpHMissingCalibration", resourceCulture);
            }
        }

        internal static string ErrorpHMissingCalibrationPoints {
            get {
                return ResourceManager.GetString("ErrorpHMissingCalibrationPoints", resourceCulture);
            }
        }

        internal static string ErrorpHMissingTemperature {
            get {
                return ResourceManager.GetString("ErrorpHMissingTemperature", resourceCulture);
            }
        }

        internal static string ErrorpHNTCOverload {
            get {
                return ResourceManager.GetString("ErrorpHNTCOverload", resourceCulture);
            }
        }

        internal static string ErrorpHOutsideRange {
            get {
                return ResourceManager.GetString("ErrorpHOutsideRange", resourceCulture);
            }
        }

        internal static string ErrorpHOverload {
            get {
                return ResourceManager.GetString("ErrorpHOverload", resourceCulture);
            }
        }

        internal static string ErrorpHSensorNotAvailable {
            get {
                return ResourceManager.GetString("ErrorpHSensorNotAvailable", resourceCulture);
            }
        }

        internal static string ErrorpHSetCalibrationPoint {
            get {
                return ResourceManager.GetString("ErrorpHSetCalibrationPoint", resourceCulture);
            }
        }

        internal static string ErrorpHTempCompensation {
            get {
                return ResourceManager.GetString("ErrorpHTempCompensation", resourceCulture);
            }
        }

        internal static string ErrorpHTemperatureOverload {
            get {
                return ResourceManager.GetString("ErrorpHTemperatureOverload", resourceCulture);
            }
        }

        internal static string ErrorpHTemperatureSensorNotInitialized {
            get {
                return ResourceManager.GetString("ErrorpHTemperatureSensorNotInitialized", resourceCulture);
            }
        }

        internal static string InfoCondOnePointCalibration {
            get {
                return ResourceManager.GetString("InfoCondOnePointCalibration", resourceCulture);
            }
        }

        internal static string InfoCondOnePointFactoryCalibration {
            get {
                return ResourceManager.GetString("InfoCondOnePointFactoryCalibration", resourceCulture);
            }
        }

        internal static string InfoCondSetCalibrationPoint {
            get {
                return ResourceManager.GetString("InfoCondSetCalibrationPoint", resourceCulture);
            }
        }

        internal static string InfoCondTwoPointCalibration {
            get {
                return ResourceManager.GetString("InfoCondTwoPointCalibration", resourceCulture);
            }
        }

        internal static string InfopHOnePointCalibration {
            get {
                return ResourceManager.GetString("InfopHOnePointCalibration", resourceCulture);
            }
        }

        internal static string InfopHTwoPointCalibration {
            get {
                return ResourceManager.GetString("InfopHTwoPointCalibration", resourceCulture);
            }
        }

        internal static string OutputCondBoardCalibration {
            get {
                return ResourceManager.GetString("OutputCondBoardCalibration", resourceCulture);
            }
        }

        internal static string OutputCondCoefficients {
            get {
                return ResourceManager.GetString("OutputCondCoefficients", resourceCulture);
            }
        }

        internal static string OutputCondCumulated {
            get {
                return ResourceManager.GetString("OutputCondCumulated", resourceCulture);
            }
        }

        internal static string OutputCondFactoryCalibration {
            get {
                return ResourceManager.GetString("OutputCondFactoryCalibration", resourceCulture);
            }
        }

        internal static string OutputCondUserCalibration {
            get {
                return ResourceManager.GetString("OutputCondUserCalibration", resourceCulture);
            }
        }

        internal static string OutputRm {
            get {
                return ResourceManager.GetString("OutputRm", resourceCulture);
            }
        }

        internal static string OutputTempFactoryCalibration {
            get {
                return ResourceManager.GetString("OutputTempFactoryCalibration", resourceCulture);
            }
        }

        internal static string OutputTempInitializationValues {
            get {
                return ResourceManager.GetString("OutputTempInitializationValues", resourceCulture);
            }
        }

        internal static string OutputpHBoardCalibration {
            get {
                return ResourceManager.GetString("OutputpHBoardCalibration", resourceCulture);
            }
        }

        internal static string OutputpHFactoryCalibration {
            get {
                return ResourceManager.GetString("OutputpHFactoryCalibration", resourceCulture);
            }
        }

        internal static string OutputpHUserCalibration {
            get {
                return ResourceManager.GetString("OutputpHUserCalibration", resourceCulture);
            }
        }

        internal static string PropertyValue {
            get {
                return ResourceManager.GetString("PropertyValue", resourceCulture);
            }
        }

        internal static string SetTempCalibrationPoint {
            get {
                return ResourceManager.GetString("SetTempCalibrationPoint", resourceCulture);
            }
        }

        internal static string WarningBoardConnectionLost {
            get {
                return ResourceManager.GetString("WarningBoardConnectionLost", resourceCulture);
            }
        }

        internal static string WarningBoardNotCalibrated {
            get {
                return ResourceManager.GetString("WarningBoardNotCalibrated", resourceCulture);
            }
        }

        internal static string WarningCalibrationPointsAlreadySet {
            get {
                return ResourceManager.GetString("WarningCalibrationPointsAlreadySet", resourceCulture);
            }
        }

        internal static string WarningCellDeviationLower {
            get {
                return ResourceManager.GetString("WarningCellDeviationLower", resourceCulture);
            }
        }

        internal static string WarningCellDeviationUpper {
            get {
                return ResourceManager.GetString("WarningCellDeviationUpper", resourceCulture);
            }
        }

        internal static string WarningCondConnectionLost {
            get {
                return ResourceManager.GetString("WarningCondConnectionLost", resourceCulture);
            }
        }

        internal static string WarningCondNtcNotCalibrated {
            get {
                return ResourceManager.GetString("WarningCondNtcNotCalibrated", resourceCulture);
            }
        }

        internal static string WarningCondNtcNotConnected {
            get {
                return ResourceManager.GetString("WarningCondNtcNotConnected", resourceCulture);
            }
        }

        internal static string WarningCondSensorNotCalibrated {
            get {
                return ResourceManager.GetString("WarningCondSensorNotCalibrated", resourceCulture);
            }
        }

        internal static string WarningLinearCompensation {
            get {
                return ResourceManager.GetString("WarningLinearCompensation", resourceCulture);
            }
        }

        internal static string WarningOffsetLower {
            get {
                return ResourceManager.GetString("WarningOffsetLower", resourceCulture);
            }
        }

        internal static string WarningOffsetUpper {
            get {
                return ResourceManager.GetString("WarningOffsetUpper", resourceCulture);
            }
        }

        internal static string WarningSEBConfigured {
            get {
                return ResourceManager.GetString("WarningSEBConfigured", resourceCulture);
            }
        }

        internal static string WarningSEBNotConfigured {
            get {
                return ResourceManager.GetString("WarningSEBNotConfigured", resourceCulture);
            }
        }

        internal static string WarningSEBUnknownID {
            get {
                return ResourceManager.GetString("WarningSEBUnknownID", resourceCulture);
            }
        }

        internal static string WarningSlopeLower {
            get {
                return ResourceManager.GetString("WarningSlopeLower", resourceCulture);
            }
        }

        internal static string WarningSlopeUpper {
            get {
                return ResourceManager.GetString("WarningSlopeUpper", resourceCulture);
            }
        }

        internal static string WarningpHConnectionLost {
            get {
                return ResourceManager.GetString("WarningpHConnectionLost", resourceCulture);
            }
        }

        internal static string WarningpHNtcNotCalibrated {
            get {
                return ResourceManager.GetString("WarningpHNtcNotCalibrated", resourceCulture);
            }
        }

        internal static string WarningpHNtcNotConnected {
            get {
                return ResourceManager.GetString("WarningpHNtcNotConnected", resourceCulture);
            }
        }

        internal static string WarningpHSensorNotCalibrated {
            get {
                return ResourceManager.GetString("WarningpHSensorNotCalibrated", resourceCulture);
            }
        }

        internal static string ae_internalError_expressionHasUndefinedValue {
            get {
                return ResourceManager.GetString("ae_internalError_expressionHasUndefinedValue", resourceCulture);
            }
        }

        internal static string hidBoardCalibLastDate {
            get {
                return ResourceManager.GetString("hidBoardCalibLastDate", resourceCulture);
            }
        }

        internal static string hidBoardCalibStatus {
            get {
                return ResourceManager.GetString("hidBoardCalibStatus", resourceCulture);
            }
        }

        internal static string hidBoardSerialNumber {
            get {
                return ResourceManager.GetString("hidBoardSerialNumber", resourceCulture);
            }
        }

        internal static string hidBoardStatus {
            get {
                return ResourceManager.GetString("hidBoardStatus", resourceCulture);
            }
        }

        internal static string hidBoardVersion {
            get {
                return ResourceManager.GetString("hidBoardVersion", resourceCulture);
            }
        }

        internal static string hidCoeffA {
            get {
                return ResourceManager.GetString("hidCoeffA", resourceCulture);
            }
        }

        internal static string hidCoeffB {
            get {
                return ResourceManager.GetString("hidCoeffB", resourceCulture);
            }
        }

        internal static string hidCoeffC {
            get {
                return ResourceManager.GetString("hidCoeffC", resourceCulture);
            }
        }

        internal static string hidCondCalibPoint1 {
            get {
                return ResourceManager.GetString("hidCondCalibPoint1", resourceCulture);
            }
        }

        internal static string hidCondCalibPoint1Raw {
            get {
                return ResourceManager.GetString("hidCondCalibPoint1Raw", resourceCulture);
            }
        }

        internal static string hidCondCalibPoint1Status {
            get {
                return ResourceManager.GetString("hidCondCalibPoint1Status", resourceCulture);
            }
        }

        internal static string hidCondCalibPoint2 {
            get {
                return ResourceManager.GetString("hidCondCalibPoint2", resourceCulture);
            }
        }

        internal static string hidCondCalibPoint2Raw {
            get {
                return ResourceManager.GetString("hidCondCalibPoint2Raw", resourceCulture);
            }
        }

        internal static string hidCondCalibPoint2Status {
            get {
                return ResourceManager.GetString("hidCondCalibPoint2Status", resourceCulture);
            }
        }

        internal static string hidCondCalibProgress {
            get {
                return ResourceManager.GetString("hidCondCalibProgress", resourceCulture);
            }
        }

        internal static string hidCondCalibValue1 {
            get {
                return ResourceManager.GetString("hidCondCalibValue1", resourceCulture);
            }
        }

        internal static string hidCondCalibValue2 {
            get {
                return ResourceManager.GetString("hidCondCalibValue2", resourceCulture);
            }
        }

        internal static string hidCondCalibrationProgressTmp {
            get {
                return ResourceManager.GetString("hidCondCalibrationProgressTmp", resourceCulture);
            }
        }

        internal static string hidCondCalibrationType {
            get {
                return ResourceManager.GetString("hidCondCalibrationType", resourceCulture);
            }
        }

        internal static string hidCondFactoryLastDate {
            get {
                return ResourceManager.GetString("hidCondFactoryLastDate", resourceCulture);
            }
        }

        internal static string hidCondFactoryValid {
            get {
                return ResourceManager.GetString("hidCondFactoryValid", resourceCulture);
            }
        }

        internal static string hidCondNTCFactoryLastDate {
            get {
                return ResourceManager.GetString("hidCondNTCFactoryLastDate", resourceCulture);
            }
        }

        internal static string hidCondNTCFactoryValid {
            get {
                return ResourceManager.GetString("hidCondNTCFactoryValid", resourceCulture);
            }
        }

        internal static string hidCondOnePointCalibration {
            get {
                return ResourceManager.GetString("hidCondOnePointCalibration", resourceCulture);
            }
        }

        internal static string hidCondOnePointFactoryCalibration {
            get {
                return ResourceManager.GetString("hidCondOnePointFactoryCalibration", resourceCulture);
            }
        }

        internal static string hidCondReferenceTemp {
            get {
                return ResourceManager.GetString("hidCondReferenceTemp", resourceCulture);
            }
        }

        internal static string hidCondResetCalibration {
            get {
                return ResourceManager.GetString("hidCondResetCalibration", resourceCulture);
            }
        }

        internal static string hidCondSensor {
            get {
                return ResourceManager.GetString("hidCondSensor", resourceCulture);
            }
        }

        internal static string hidCondSensorSerialNumber {
            get {
                return ResourceManager.GetString("hidCondSensorSerialNumber", resourceCulture);
            }
        }

        internal static string hidCondSensorStatus {
            get {
                return ResourceManager.GetString("hidCondSensorStatus", resourceCulture);
            }
        }

        internal static string hidCondSensorTemperature {
            get {
                return ResourceManager.GetString("hidCondSensorTemperature", resourceCulture);
            }
        }

        internal static string hidCondSetCalibrationPoint1 {
            get {
                return ResourceManager.GetString("hidCondSetCalibrationPoint1", resourceCulture);
            }
        }

        internal static string hidCondSetCalibrationPoint2 {
            get {
                return ResourceManager.GetString("hidCondSetCalibrationPoint2", resourceCulture);
            }
        }

        internal static string hidCondTemp {
            get {
                return ResourceManager.GetString("hidCondTemp", resourceCulture);
            }
        }

        internal static string hidCondTempCompensation {
            get {
                return ResourceManager.GetString("hidCondTempCompensation", resourceCulture);
            }
        }

        internal static string hidCondTwoPointCalibration {
            get {
                return ResourceManager.GetString("hidCondTwoPointCalibration", resourceCulture);
            }
        }

        internal static string hidCondUserComment {
            get {
                return ResourceManager.GetString("hidCondUserComment", resourceCulture);
            }
        }

        internal static string hidCondUserLastDate {
            get {
                return ResourceManager.GetString("hidCondUserLastDate", resourceCulture);
            }
        }

        internal static string hidCondUserValid {
            get {
                return ResourceManager.GetString("hidCondUserValid", resourceCulture);
            }
        }

        internal static string hidConductivity {
            get {
                return ResourceManager.GetString("hidConductivity", resourceCulture);
            }
        }

        internal static string hidEffectiveCellConstant {
            get {
                return ResourceManager.GetString("hidEffectiveCellConstant", resourceCulture);
            }
        }

        internal static string hidEffectiveCellConstantLowerLimit {
            get {
                return ResourceManager.GetString("hidEffectiveCellConstantLowerLimit", resourceCulture);
            }
        }

        internal static string hidEffectiveCellConstantLowerWarning {
            get {
                return ResourceManager.GetString("hidEffectiveCellConstantLowerWarning", resourceCulture);
            }
        }

        internal static string hidEffectiveCellConstantUpperLimit {
            get {
                return ResourceManager.GetString("hidEffectiveCellConstantUpperLimit", resourceCulture);
            }
        }

        internal static string hidEffectiveCellConstantUpperWarning {
            get {
                return ResourceManager.GetString("hidEffectiveCellConstantUpperWarning", resourceCulture);
            }
        }

        internal static string hidGenericDouble {
            get {
                return ResourceManager.GetString("hidGenericDouble", resourceCulture);
            }
        }

        internal static string hidMeasuredRho {
            get {
                return ResourceManager.GetString("hidMeasuredRho", resourceCulture);
            }
        }

        internal static string hidMeasuredTemp {
            get {
                return ResourceManager.GetString("hidMeasuredTemp", resourceCulture);
            }
        }

        internal static string hidMeasuredpH {
            get {
                return ResourceManager.GetString("hidMeasuredpH", resourceCulture);
            }
        }

        internal static string hidOffsetLowerLimit {
            get {
                return ResourceManager.GetString("hidOffsetLowerLimit", resourceCulture);
            }
        }

        internal static string hidOffsetLowerWarning {
            get {
                return ResourceManager.GetString("hidOffsetLowerWarning", resourceCulture);
            }
        }

        internal static string hidOffsetUpperLimit {
            get {
                return ResourceManager.GetString("hidOffsetUpperLimit", resourceCulture);
            }
        }

        internal static string hidOffsetUpperWarning {
            get {
                return ResourceManager.GetString("hidOffsetUpperWarning", resourceCulture);
            }
        }

        internal static string hidReferenceRho {
            get {
                return ResourceManager.GetString("hidReferenceRho", resourceCulture);
            }
        }

        internal static string hidResetTempCalibration {
            get {
                return ResourceManager.GetString("hidResetTempCalibration", resourceCulture);
            }
        }

        internal static string hidSEB {
            get {
                return ResourceManager.GetString("hidSEB", resourceCulture);
            }
        }

        internal static string hidSetCalibrationComment {
            get {
                return ResourceManager.GetString("hidSetCalibrationComment", resourceCulture);
            }
        }

        internal static string hidSetCalibrationCond {
            get {
                return ResourceManager.GetString("hidSetCalibrationCond", resourceCulture);
            }
        }

        internal static string hidSetCalibrationTemp {
            get {
                return ResourceManager.GetString("hidSetCalibrationTemp", resourceCulture);
            }
        }

        internal static string hidSetCalibrationTemperature {
            get {
                return ResourceManager.GetString("hidSetCalibrationTemperature", resourceCulture);
            }
        }

        internal static string hidSlopeLowerLimit {
            get {
                return ResourceManager.GetString("hidSlopeLowerLimit", resourceCulture);
            }
        }

        internal static string hidSlopeLowerWarning {
            get {
                return ResourceManager.GetString("hidSlopeLowerWarning", resourceCulture);
            }
        }

        internal static string hidSlopeUpperLimit {
            get {
                return ResourceManager.GetString("hidSlopeUpperLimit", resourceCulture);
            }
        }

        internal static string hidSlopeUpperWarning {
            get {
                return ResourceManager.GetString("hidSlopeUpperWarning", resourceCulture);
            }
        }

        internal static string hidTempCondFactoryCalibration {
            get {
                return ResourceManager.GetString("hidTempCondFactoryCalibration", resourceCulture);
            }
        }

        internal static string hidTempSetCalibrationPoint {
            get {
                return ResourceManager.GetString("hidTempSetCalibrationPoint", resourceCulture);
            }
        }

        internal static string hidTemppHFactoryCalibration {
            get {
                return ResourceManager.GetString("hidTemppHFactoryCalibration", resourceCulture);
            }
        }

        internal static string hidpH {
            get {
                return ResourceManager.GetString("hidpH", resourceCulture);
            }
        }

        internal static string hidpHCalibLastDate {
            get {
                return ResourceManager.GetString("hidpHCalibLastDate", resourceCulture);
            }
        }

        internal static string hidpHCalibOffset {
            get {
                return ResourceManager.GetString("hidpHCalibOffset", resourceCulture);
            }
        }

        internal static string hidpHCalibOffsetValue {
            get {
                return ResourceManager.GetString("hidpHCalibOffsetValue", resourceCulture);
            }
        }

        internal static string hidpHCalibPoint1 {
            get {
                return ResourceManager.GetString("hidpHCalibPoint1", resourceCulture);
            }
        }

        internal static string hidpHCalibPoint1Raw {
            get {
                return ResourceManager.GetString("hidpHCalibPoint1Raw", resourceCulture);
            }
        }

        internal static string hidpHCalibPoint1Status {
            get {
                return ResourceManager.GetString("hidpHCalibPoint1Status", resourceCulture);
            }
        }

        internal static string hidpHCalibPoint1Temp {
            get {
                return ResourceManager.GetString("hidpHCalibPoint1Temp", resourceCulture);
            }
        }

        internal static string hidpHCalibPoint2 {
            get {
                return ResourceManager.GetString("hidpHCalibPoint2", resourceCulture);
            }
        }

        internal static string hidpHCalibPoint2Raw {
            get {
                return ResourceManager.GetString("hidpHCalibPoint2Raw", resourceCulture);
            }
        }

        internal static string hidpHCalibPoint2Status {
            get {
                return ResourceManager.GetString("hidpHCalibPoint2Status", resourceCulture);
            }
        }

        internal static string hidpHCalibPoint2Temp {
            get {
                return ResourceManager.GetString("hidpHCalibPoint2Temp", resourceCulture);
            }
        }

        internal static string hidpHCalibProgress {
            get {
                return ResourceManager.GetString("hidpHCalibProgress", resourceCulture);
            }
        }

        internal static string hidpHCalibSlope {
            get {
                return ResourceManager.GetString("hidpHCalibSlope", resourceCulture);
            }
        }

        internal static string hidpHCalibSlopeValue {
            get {
                return ResourceManager.GetString("hidpHCalibSlopeValue", resourceCulture);
            }
        }

        internal static string hidpHCalibValue1 {
            get {
                return ResourceManager.GetString("hidpHCalibValue1", resourceCulture);
            }
        }

        internal static string hidpHCalibValue2 {
            get {
                return ResourceManager.GetString("hidpHCalibValue2", resourceCulture);
            }
        }

        internal static string hidpHCalibrationProgressTmp {
            get {
                return ResourceManager.GetString("hidpHCalibrationProgressTmp", resourceCulture);
            }
        }

        internal static string hidpHCalibrationStatus {
            get {
                return ResourceManager.GetString("hidpHCalibrationStatus", resourceCulture);
            }
        }

        internal static string hidpHCalibrationTemperature {
            get {
                return ResourceManager.GetString("hidpHCalibrationTemperature", resourceCulture);
            }
        }

        internal static string hidpHCalibrationType {
            get {
                return ResourceManager.GetString("hidpHCalibrationType", resourceCulture);
            }
        }

        internal static string hidpHCalibrationpHNominal {
            get {
                return ResourceManager.GetString("hidpHCalibrationpHNominal", resourceCulture);
            }
        }

        internal static string hidpHNTCFactoryLastDate {
            get {
                return ResourceManager.GetString("hidpHNTCFactoryLastDate", resourceCulture);
            }
        }

        internal static string hidpHNTCFactoryValid {
            get {
                return ResourceManager.GetString("hidpHNTCFactoryValid", resourceCulture);
            }
        }

        internal static string hidpHOnePointCalibration {
            get {
                return ResourceManager.GetString("hidpHOnePointCalibration", resourceCulture);
            }
        }

        internal static string hidpHResetCalibration {
            get {
                return ResourceManager.GetString("hidpHResetCalibration", resourceCulture);
            }
        }

        internal static string hidpHSensor {
            get {
                return ResourceManager.GetString("hidpHSensor", resourceCulture);
            }
        }

        internal static string hidpHSensorSerialNumber {
            get {
                return ResourceManager.GetString("hidpHSensorSerialNumber", resourceCulture);
            }
        }

        internal static string hidpHSensorStatus {
            get {
                return ResourceManager.GetString("hidpHSensorStatus", resourceCulture);
            }
        }

        internal static string hidpHSensorTemperature {
            get {
                return ResourceManager.GetString("hidpHSensorTemperature", resourceCulture);
            }
        }

        internal static string hidpHSetCalibrationPoint1 {
            get {
                return ResourceManager.GetString("hidpHSetCalibrationPoint1", resourceCulture);
            }
        }

        internal static string hidpHSetCalibrationPoint2 {
            get {
                return ResourceManager.GetString("hidpHSetCalibrationPoint2", resourceCulture);
            }
        }

        internal static string hidpHTemp {
            get {
                return ResourceManager.GetString("hidpHTemp", resourceCulture);
            }
        }

        internal static string hidpHTempCompensation {
            get {
                return ResourceManager.GetString("hidpHTempCompensation", resourceCulture);
            }
        }

        internal static string hidpHTwoPointCalibration {
            get {
                return ResourceManager.GetString("hidpHTwoPointCalibration", resourceCulture);
            }
        }

        internal static string privilege_performance_limits {
            get {
                return ResourceManager.GetString("privilege_performance_limits", resourceCulture);
            }
        }
    }
}
