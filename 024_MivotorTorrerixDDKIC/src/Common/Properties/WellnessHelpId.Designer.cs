namespace Mivotor.Torrerix.DDK.IC.Common.Properties
{
    using System.Reflection;
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class WellnessHelpId {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal WellnessHelpId() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Mivotor.Chromeleon.DDK.IC.Common.Properties.WellnessHelpId", typeof(WellnessHelpId).GetTypeInfo().Assembly);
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
        
        internal static string Calibration {
            get {
                return ResourceManager.GetString("Calibration", resourceCulture);
            }
        }
        
        internal static string CalibrationInProgress {
            get {
                return ResourceManager.GetString("CalibrationInProgress", resourceCulture);
            }
        }
        
        internal static string CellConstant {
            get {
                return ResourceManager.GetString("CellConstant", resourceCulture);
            }
        }
        
        internal static string CellConstantCurrentDate {
            get {
                return ResourceManager.GetString("CellConstantCurrentDate", resourceCulture);
            }
        }
        
        internal static string CellConstantCurrentVal {
            get {
                return ResourceManager.GetString("CellConstantCurrentVal", resourceCulture);
            }
        }
        
        internal static string CellConstantFactoryDate {
            get {
                return ResourceManager.GetString("CellConstantFactoryDate", resourceCulture);
            }
        }
        
        internal static string CellConstantFactoryVal {
            get {
                return ResourceManager.GetString("CellConstantFactoryVal", resourceCulture);
            }
        }
        
        internal static string CellConstantPreviousDate {
            get {
                return ResourceManager.GetString("CellConstantPreviousDate", resourceCulture);
            }
        }
        
        internal static string CellConstantPreviousVal {
            get {
                return ResourceManager.GetString("CellConstantPreviousVal", resourceCulture);
            }
        }
        
        internal static string CellElectronic {
            get {
                return ResourceManager.GetString("CellElectronic", resourceCulture);
            }
        }
        
        internal static string CellOffset {
            get {
                return ResourceManager.GetString("CellOffset", resourceCulture);
            }
        }
        
        internal static string CellOffsetSlope {
            get {
                return ResourceManager.GetString("CellOffsetSlope", resourceCulture);
            }
        }
        
        internal static string CellSlope {
            get {
                return ResourceManager.GetString("CellSlope", resourceCulture);
            }
        }
        
        internal static string CellSlopeOffset {
            get {
                return ResourceManager.GetString("CellSlopeOffset", resourceCulture);
            }
        }
        
        internal static string CoarseOffsetCurrentDate {
            get {
                return ResourceManager.GetString("CoarseOffsetCurrentDate", resourceCulture);
            }
        }
        
        internal static string CoarseOffsetCurrentVal {
            get {
                return ResourceManager.GetString("CoarseOffsetCurrentVal", resourceCulture);
            }
        }
        
        internal static string CoarseOffsetFactoryDate {
            get {
                return ResourceManager.GetString("CoarseOffsetFactoryDate", resourceCulture);
            }
        }
        
        internal static string CoarseOffsetFactoryVal {
            get {
                return ResourceManager.GetString("CoarseOffsetFactoryVal", resourceCulture);
            }
        }
        
        internal static string CoarseOffsetPreviousDate {
            get {
                return ResourceManager.GetString("CoarseOffsetPreviousDate", resourceCulture);
            }
        }
        
        internal static string CoarseOffsetPreviousVal {
            get {
                return ResourceManager.GetString("CoarseOffsetPreviousVal", resourceCulture);
            }
        }
        
        internal static string CoarseSlopeCurrentDate {
            get {
                return ResourceManager.GetString("CoarseSlopeCurrentDate", resourceCulture);
            }
        }
        
        internal static string CoarseSlopeCurrentVal {
            get {
                return ResourceManager.GetString("CoarseSlopeCurrentVal", resourceCulture);
            }
        }
        
        internal static string CoarseSlopeFactoryDate {
            get {
                return ResourceManager.GetString("CoarseSlopeFactoryDate", resourceCulture);
            }
        }
        
        internal static string CoarseSlopeFactoryVal {
            get {
                return ResourceManager.GetString("CoarseSlopeFactoryVal", resourceCulture);
            }
        }
        
        internal static string CoarseSlopePreviousDate {
            get {
                return ResourceManager.GetString("CoarseSlopePreviousDate", resourceCulture);
            }
        }
        
        internal static string CoarseSlopePreviousVal {
            get {
                return ResourceManager.GetString("CoarseSlopePreviousVal", resourceCulture);
            }
        }
        
        internal static string CommandNotSuppported {
            get {
                return ResourceManager.GetString("CommandNotSuppported", resourceCulture);
            }
        }
        
        internal static string DacOffsetCurrentDate {
            get {
                return ResourceManager.GetString("DacOffsetCurrentDate", resourceCulture);
            }
        }
        
        internal static string DacOffsetCurrentVal {
            get {
                return ResourceManager.GetString("DacOffsetCurrentVal", resourceCulture);
            }
        }
        
        internal static string DacOffsetFactoryDate {
            get {
                return ResourceManager.GetString("DacOffsetFactoryDate", resourceCulture);
            }
        }
        
        internal static string DacOffsetFactoryVal {
            get {
                return ResourceManager.GetString("DacOffsetFactoryVal", resourceCulture);
            }
        }
        
        internal static string DacOffsetPreviousDate {
            get {
                return ResourceManager.GetString("DacOffsetPreviousDate", resourceCulture);
            }
        }
        
        internal static string DacOffsetPreviousVal {
            get {
                return ResourceManager.GetString("DacOffsetPreviousVal", resourceCulture);
            }
        }
        
        internal static string DacSlopeCurrentDate {
            get {
                return ResourceManager.GetString("DacSlopeCurrentDate", resourceCulture);
            }
        }
        
        internal static string DacSlopeCurrentVal {
            get {
                return ResourceManager.GetString("DacSlopeCurrentVal", resourceCulture);
            }
        }
        
        internal static string DacSlopeFactoryDate {
            get {
                return ResourceManager.GetString("DacSlopeFactoryDate", resourceCulture);
            }
        }
        
        internal static string DacSlopeFactoryVal {
            get {
                return ResourceManager.GetString("DacSlopeFactoryVal", resourceCulture);
            }
        }
        
        internal static string DacSlopePreviousDate {
            get {
                return ResourceManager.GetString("DacSlopePreviousDate", resourceCulture);
            }
        }
        
        internal static string DacSlopePreviousVal {
            get {
                return ResourceManager.GetString("DacSlopePreviousVal", resourceCulture);
            }
        }
        
        internal static string DownloadCalibration {
            get {
                return ResourceManager.GetString("DownloadCalibration", resourceCulture);
            }
        }
        
        internal static string DownloadCalibrationParameter {
            get {
                return ResourceManager.GetString("DownloadCalibrationParameter", resourceCulture);
            }
        }
        
        internal static string DownloadFactoryCalibration {
            get {
                return ResourceManager.GetString("DownloadFactoryCalibration", resourceCulture);
            }
        }
        
        internal static string DownloadFactoryCalibrationParameter {
            get {
                return ResourceManager.GetString("DownloadFactoryCalibrationParameter", resourceCulture);
            }
        }
        
        internal static string ExtendedOffsetCurrentDate {
            get {
                return ResourceManager.GetString("ExtendedOffsetCurrentDate", resourceCulture);
            }
        }
        
        internal static string ExtendedOffsetCurrentVal {
            get {
                return ResourceManager.GetString("ExtendedOffsetCurrentVal", resourceCulture);
            }
        }
        
        internal static string ExtendedOffsetFactoryDate {
            get {
                return ResourceManager.GetString("ExtendedOffsetFactoryDate", resourceCulture);
            }
        }
        
        internal static string ExtendedOffsetFactoryVal {
            get {
                return ResourceManager.GetString("ExtendedOffsetFactoryVal", resourceCulture);
            }
        }
        
        internal static string ExtendedOffsetPreviousDate {
            get {
                return ResourceManager.GetString("ExtendedOffsetPreviousDate", resourceCulture);
            }
        }
        
        internal static string ExtendedOffsetPreviousVal {
            get {
                return ResourceManager.GetString("ExtendedOffsetPreviousVal", resourceCulture);
            }
        }
        
        internal static string ExtendedSlopeCurrentDate {
            get {
                return ResourceManager.GetString("ExtendedSlopeCurrentDate", resourceCulture);
            }
        }
        
        internal static string ExtendedSlopeCurrentVal {
            get {
                return ResourceManager.GetString("ExtendedSlopeCurrentVal", resourceCulture);
            }
        }
        
        internal static string ExtendedSlopeFactoryDate {
            get {
                return ResourceManager.GetString("ExtendedSlopeFactoryDate", resourceCulture);
            }
        }
        
        internal static string ExtendedSlopeFactoryVal {
            get {
                return ResourceManager.GetString("ExtendedSlopeFactoryVal", resourceCulture);
            }
        }
        
        internal static string ExtendedSlopePreviousDate {
            get {
                return ResourceManager.GetString("ExtendedSlopePreviousDate", resourceCulture);
            }
        }
        
        internal static string ExtendedSlopePreviousVal {
            get {
                return ResourceManager.GetString("ExtendedSlopePreviousVal", resourceCulture);
            }
        }
        
        internal static string FineOffsetCurrentDate {
            get {
                return ResourceManager.GetString("FineOffsetCurrentDate", resourceCulture);
            }
        }
        
        internal static string FineOffsetCurrentVal {
            get {
                return ResourceManager.GetString("FineOffsetCurrentVal", resourceCulture);
            }
        }
        
        internal static string FineOffsetFactoryDate {
            get {
                return ResourceManager.GetString("FineOffsetFactoryDate", resourceCulture);
            }
        }
        
        internal static string FineOffsetFactoryVal {
            get {
                return ResourceManager.GetString("FineOffsetFactoryVal", resourceCulture);
            }
        }
        
        internal static string FineOffsetPreviousDate {
            get {
                return ResourceManager.GetString("FineOffsetPreviousDate", resourceCulture);
            }
        }
        
        internal static string FineOffsetPreviousVal {
            get {
                return ResourceManager.GetString("FineOffsetPreviousVal", resourceCulture);
            }
        }
        
        internal static string FineSlopeCurrentDate {
            get {
                return ResourceManager.GetString("FineSlopeCurrentDate", resourceCulture);
            }
        }
        
        internal static string FineSlopeCurrentVal {
            get {
                return ResourceManager.GetString("FineSlopeCurrentVal", resourceCulture);
            }
        }
        
        internal static string FineSlopeFactoryDate {
            get {
                return ResourceManager.GetString("FineSlopeFactoryDate", resourceCulture);
            }
        }
        
        internal static string FineSlopeFactoryVal {
            get {
                return ResourceManager.GetString("FineSlopeFactoryVal", resourceCulture);
            }
        }
        
        internal static string FineSlopePreviousDate {
            get {
                return ResourceManager.GetString("FineSlopePreviousDate", resourceCulture);
            }
        }
        
        internal static string FineSlopePreviousVal {
            get {
                return ResourceManager.GetString("FineSlopePreviousVal", resourceCulture);
            }
        }
        
        internal static string MidOffsetCurrentDate {
            get {
                return ResourceManager.GetString("MidOffsetCurrentDate", resourceCulture);
            }
        }
        
        internal static string MidOffsetCurrentVal {
            get {
                return ResourceManager.GetString("MidOffsetCurrentVal", resourceCulture);
            }
        }
        
        internal static string MidOffsetFactoryDate {
            get {
                return ResourceManager.GetString("MidOffsetFactoryDate", resourceCulture);
            }
        }
        
        internal static string MidOffsetFactoryVal {
            get {
                return ResourceManager.GetString("MidOffsetFactoryVal", resourceCulture);
            }
        }
        
        internal static string MidOffsetPreviousDate {
            get {
                return ResourceManager.GetString("MidOffsetPreviousDate", resourceCulture);
            }
        }
        
        internal static string MidOffsetPreviousVal {
            get {
                return ResourceManager.GetString("MidOffsetPreviousVal", resourceCulture);
            }
        }
        
        internal static string MidSlopeCurrentDate {
            get {
                return ResourceManager.GetString("MidSlopeCurrentDate", resourceCulture);
            }
        }
        
        internal static string MidSlopeCurrentVal {
            get {
                return ResourceManager.GetString("MidSlopeCurrentVal", resourceCulture);
            }
        }
        
        internal static string MidSlopeFactoryDate {
            get {
                return ResourceManager.GetString("MidSlopeFactoryDate", resourceCulture);
            }
        }
        
        internal static string MidSlopeFactoryVal {
            get {
                return ResourceManager.GetString("MidSlopeFactoryVal", resourceCulture);
            }
        }
        
        internal static string MidSlopePreviousDate {
            get {
                return ResourceManager.GetString("MidSlopePreviousDate", resourceCulture);
            }
        }
        
        internal static string MidSlopePreviousVal {
            get {
                return ResourceManager.GetString("MidSlopePreviousVal", resourceCulture);
            }
        }
        
        internal static string pHElectronicOffset {
            get {
                return ResourceManager.GetString("pHElectronicOffset", resourceCulture);
            }
        }
        
        internal static string pHElectronicOffsetCurrentDate {
            get {
                return ResourceManager.GetString("pHElectronicOffsetCurrentDate", resourceCulture);
            }
        }
        
        internal static string pHElectronicOffsetCurrentVal {
            get {
                return ResourceManager.GetString("pHElectronicOffsetCurrentVal", resourceCulture);
            }
        }
        
        internal static string pHElectronicOffsetFactoryDate {
            get {
                return ResourceManager.GetString("pHElectronicOffsetFactoryDate", resourceCulture);
            }
        }
        
        internal static string pHElectronicOffsetFactoryVal {
            get {
                return ResourceManager.GetString("pHElectronicOffsetFactoryVal", resourceCulture);
            }
        }
        
        internal static string pHElectronicOffsetPreviousDate {
            get {
                return ResourceManager.GetString("pHElectronicOffsetPreviousDate", resourceCulture);
            }
        }
        
        internal static string pHElectronicOffsetPreviousVal {
            get {
                return ResourceManager.GetString("pHElectronicOffsetPreviousVal", resourceCulture);
            }
        }
        
        internal static string pHElectronicSlope {
            get {
                return ResourceManager.GetString("pHElectronicSlope", resourceCulture);
            }
        }
        
        internal static string pHElectronicSlopeCurrentDate {
            get {
                return ResourceManager.GetString("pHElectronicSlopeCurrentDate", resourceCulture);
            }
        }
        
        internal static string pHElectronicSlopeCurrentVal {
            get {
                return ResourceManager.GetString("pHElectronicSlopeCurrentVal", resourceCulture);
            }
        }
        
        internal static string pHElectronicSlopeFactoryDate {
            get {
                return ResourceManager.GetString("pHElectronicSlopeFactoryDate", resourceCulture);
            }
        }
        
        internal static string pHElectronicSlopeFactoryVal {
            get {
                return ResourceManager.GetString("pHElectronicSlopeFactoryVal", resourceCulture);
            }
        }
        
        internal static string pHElectronicSlopeParam {
            get {
                return ResourceManager.GetString("pHElectronicSlopeParam", resourceCulture);
            }
        }
        
        internal static string pHElectronicSlopePreviousDate {
            get {
                return ResourceManager.GetString("pHElectronicSlopePreviousDate", resourceCulture);
            }
        }
        
        internal static string pHElectronicSlopePreviousVal {
            get {
                return ResourceManager.GetString("pHElectronicSlopePreviousVal", resourceCulture);
            }
        }
        
        internal static string pHOffset {
            get {
                return ResourceManager.GetString("pHOffset", resourceCulture);
            }
        }
        
        internal static string pHOffsetCurrentDate {
            get {
                return ResourceManager.GetString("pHOffsetCurrentDate", resourceCulture);
            }
        }
        
        internal static string pHOffsetCurrentVal {
            get {
                return ResourceManager.GetString("pHOffsetCurrentVal", resourceCulture);
            }
        }
        
        internal static string pHOffsetPreviousDate {
            get {
                return ResourceManager.GetString("pHOffsetPreviousDate", resourceCulture);
            }
        }
        
        internal static string pHOffsetPreviousVal {
            get {
                return ResourceManager.GetString("pHOffsetPreviousVal", resourceCulture);
            }
        }
        
        internal static string pHSlope {
            get {
                return ResourceManager.GetString("pHSlope", resourceCulture);
            }
        }
        
        internal static string pHSlopeCurrentDate {
            get {
                return ResourceManager.GetString("pHSlopeCurrentDate", resourceCulture);
            }
        }
        
        internal static string pHSlopeCurrentVal {
            get {
                return ResourceManager.GetString("pHSlopeCurrentVal", resourceCulture);
            }
        }
        
        internal static string pHSlopeParam {
            get {
                return ResourceManager.GetString("pHSlopeParam", resourceCulture);
            }
        }
        
        internal static string pHSlopePreviousDate {
            get {
                return ResourceManager.GetString("pHSlopePreviousDate", resourceCulture);
            }
        }
        
        internal static string pHSlopePreviousVal {
            get {
                return ResourceManager.GetString("pHSlopePreviousVal", resourceCulture);
            }
        }
        
        internal static string R1OffsetCurrentDate {
            get {
                return ResourceManager.GetString("R1OffsetCurrentDate", resourceCulture);
            }
        }
        
        internal static string R1OffsetCurrentVal {
            get {
                return ResourceManager.GetString("R1OffsetCurrentVal", resourceCulture);
            }
        }
        
        internal static string R1OffsetFactoryDate {
            get {
                return ResourceManager.GetString("R1OffsetFactoryDate", resourceCulture);
            }
        }
        
        internal static string R1OffsetFactoryVal {
            get {
                return ResourceManager.GetString("R1OffsetFactoryVal", resourceCulture);
            }
        }
        
        internal static string R1OffsetPreviousDate {
            get {
                return ResourceManager.GetString("R1OffsetPreviousDate", resourceCulture);
            }
        }
        
        internal static string R1OffsetPreviousVal {
            get {
                return ResourceManager.GetString("R1OffsetPreviousVal", resourceCulture);
            }
        }
        
        internal static string R1SlopeCurrentDate {
            get {
                return ResourceManager.GetString("R1SlopeCurrentDate", resourceCulture);
            }
        }
        
        internal static string R1SlopeCurrentVal {
            get {
                return ResourceManager.GetString("R1SlopeCurrentVal", resourceCulture);
            }
        }
        
        internal static string R1SlopeFactoryDate {
            get {
                return ResourceManager.GetString("R1SlopeFactoryDate", resourceCulture);
            }
        }
        
        internal static string R1SlopeFactoryVal {
            get {
                return ResourceManager.GetString("R1SlopeFactoryVal", resourceCulture);
            }
        }
        
        internal static string R1SlopePreviousDate {
            get {
                return ResourceManager.GetString("R1SlopePreviousDate", resourceCulture);
            }
        }
        
        internal static string R1SlopePreviousVal {
            get {
                return ResourceManager.GetString("R1SlopePreviousVal", resourceCulture);
            }
        }
        
        internal static string R2OffsetCurrentDate {
            get {
                return ResourceManager.GetString("R2OffsetCurrentDate", resourceCulture);
            }
        }
        
        internal static string R2OffsetCurrentVal {
            get {
                return ResourceManager.GetString("R2OffsetCurrentVal", resourceCulture);
            }
        }
        
        internal static string R2OffsetFactoryDate {
            get {
                return ResourceManager.GetString("R2OffsetFactoryDate", resourceCulture);
            }
        }
        
        internal static string R2OffsetFactoryVal {
            get {
                return ResourceManager.GetString("R2OffsetFactoryVal", resourceCulture);
            }
        }
        
        internal static string R2OffsetPreviousDate {
            get {
                return ResourceManager.GetString("R2OffsetPreviousDate", resourceCulture);
            }
        }
        
        internal static string R2OffsetPreviousVal {
            get {
                return ResourceManager.GetString("R2OffsetPreviousVal", resourceCulture);
            }
        }
        
        internal static string R2SlopeCurrentDate {
            get {
                return ResourceManager.GetString("R2SlopeCurrentDate", resourceCulture);
            }
        }
        
        internal static string R2SlopeCurrentVal {
            get {
                return ResourceManager.GetString("R2SlopeCurrentVal", resourceCulture);
            }
        }
        
        internal static string R2SlopeFactoryDate {
            get {
                return ResourceManager.GetString("R2SlopeFactoryDate", resourceCulture);
            }
        }
        
        internal static string R2SlopeFactoryVal {
            get {
                return ResourceManager.GetString("R2SlopeFactoryVal", resourceCulture);
            }
        }
        
        internal static string R2SlopePreviousDate {
            get {
                return ResourceManager.GetString("R2SlopePreviousDate", resourceCulture);
            }
        }
        
        internal static string R2SlopePreviousVal {
            get {
                return ResourceManager.GetString("R2SlopePreviousVal", resourceCulture);
            }
        }
        
        internal static string R3OffsetCurrentDate {
            get {
                return ResourceManager.GetString("R3OffsetCurrentDate", resourceCulture);
            }
        }
        
        internal static string R3OffsetCurrentVal {
            get {
                return ResourceManager.GetString("R3OffsetCurrentVal", resourceCulture);
            }
        }
        
        internal static string R3OffsetFactoryDate {
            get {
                return ResourceManager.GetString("R3OffsetFactoryDate", resourceCulture);
            }
        }
        
        internal static string R3OffsetFactoryVal {
            get {
                return ResourceManager.GetString("R3OffsetFactoryVal", resourceCulture);
            }
        }
        
        internal static string R3OffsetPreviousDate {
            get {
                return ResourceManager.GetString("R3OffsetPreviousDate", resourceCulture);
            }
        }
        
        internal static string R3OffsetPreviousVal {
            get {
                return ResourceManager.GetString("R3OffsetPreviousVal", resourceCulture);
            }
        }
        
        internal static string R3SlopeCurrentDate {
            get {
                return ResourceManager.GetString("R3SlopeCurrentDate", resourceCulture);
            }
        }
        
        internal static string R3SlopeCurrentVal {
            get {
                return ResourceManager.GetString("R3SlopeCurrentVal", resourceCulture);
            }
        }
        
        internal static string R3SlopeFactoryDate {
            get {
                return ResourceManager.GetString("R3SlopeFactoryDate", resourceCulture);
            }
        }
        
        internal static string R3SlopeFactoryVal {
            get {
                return ResourceManager.GetString("R3SlopeFactoryVal", resourceCulture);
            }
        }
        
        internal static string R3SlopePreviousDate {
            get {
                return ResourceManager.GetString("R3SlopePreviousDate", resourceCulture);
            }
        }
        
        internal static string R3SlopePreviousVal {
            get {
                return ResourceManager.GetString("R3SlopePreviousVal", resourceCulture);
            }
        }
        
        internal static string R4OffsetCurrentDate {
            get {
                return ResourceManager.GetString("R4OffsetCurrentDate", resourceCulture);
            }
        }
        
        internal static string R4OffsetCurrentVal {
            get {
                return ResourceManager.GetString("R4OffsetCurrentVal", resourceCulture);
            }
        }
        
        internal static string R4OffsetFactoryDate {
            get {
                return ResourceManager.GetString("R4OffsetFactoryDate", resourceCulture);
            }
        }
        
        internal static string R4OffsetFactoryVal {
            get {
                return ResourceManager.GetString("R4OffsetFactoryVal", resourceCulture);
            }
        }
        
        internal static string R4OffsetPreviousDate {
            get {
                return ResourceManager.GetString("R4OffsetPreviousDate", resourceCulture);
            }
        }
        
        internal static string R4OffsetPreviousVal {
            get {
                return ResourceManager.GetString("R4OffsetPreviousVal", resourceCulture);
            }
        }
        
        internal static string R4SlopeCurrentDate {
            get {
                return ResourceManager.GetString("R4SlopeCurrentDate", resourceCulture);
            }
        }
        
        internal static string R4SlopeCurrentVal {
            get {
                return ResourceManager.GetString("R4SlopeCurrentVal", resourceCulture);
            }
        }
        
        internal static string R4SlopeFactoryDate {
            get {
                return ResourceManager.GetString("R4SlopeFactoryDate", resourceCulture);
            }
        }
        
        internal static string R4SlopeFactoryVal {
            get {
                return ResourceManager.GetString("R4SlopeFactoryVal", resourceCulture);
            }
        }
        
        internal static string R4SlopePreviousDate {
            get {
                return ResourceManager.GetString("R4SlopePreviousDate", resourceCulture);
            }
        }
        
        internal static string R4SlopePreviousVal {
            get {
                return ResourceManager.GetString("R4SlopePreviousVal", resourceCulture);
            }
        }
    }
}
