namespace GC7890Driver.Properties
{
    /// <summary>Texts of the GC driver's Detector devices (help texts, messages).</summary>
    internal class DetectorResources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("GC7890Driver.Properties.DetectorResources", typeof(DetectorResources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string ERR_AcqOffBeforeAcqOn {
            get { return ResourceManager.GetString("ERR_AcqOffBeforeAcqOn", resourceCulture); }
        }

        internal static string ERR_AcqusitionFailed {
            get { return ResourceManager.GetString("ERR_AcqusitionFailed", resourceCulture); }
        }

        internal static string ERR_CannotSetDCRDuringAcq {
            get { return ResourceManager.GetString("ERR_CannotSetDCRDuringAcq", resourceCulture); }
        }

        internal static string ERR_DecodingDataPackage {
            get { return ResourceManager.GetString("ERR_DecodingDataPackage", resourceCulture); }
        }

        internal static string ERR_LostAcquisitionSocket {
            get { return ResourceManager.GetString("ERR_LostAcquisitionSocket", resourceCulture); }
        }

        internal static string ERR_NoFlameOffDuringAcqusition {
            get { return ResourceManager.GetString("ERR_NoFlameOffDuringAcqusition", resourceCulture); }
        }

        internal static string ERR_NoManualAutozero {
            get { return ResourceManager.GetString("ERR_NoManualAutozero", resourceCulture); }
        }

        internal static string ERR_NoValidDCRValue {
            get { return ResourceManager.GetString("ERR_NoValidDCRValue", resourceCulture); }
        }

        internal static string ERR_OPENING_DETECTOR_SOCKET {
            get { return ResourceManager.GetString("ERR_OPENING_DETECTOR_SOCKET", resourceCulture); }
        }

        internal static string ERR_OnlyOneAcqOnPerRun {
            get { return ResourceManager.GetString("ERR_OnlyOneAcqOnPerRun", resourceCulture); }
        }

        internal static string ERR_PORT_ALREADY_IN_USE {
            get { return ResourceManager.GetString("ERR_PORT_ALREADY_IN_USE", resourceCulture); }
        }

        internal static string ERR_SetDCRDuringAcquisition {
            get { return ResourceManager.GetString("ERR_SetDCRDuringAcquisition", resourceCulture); }
        }

        internal static string ERR_TwoMuchAutozeros {
            get { return ResourceManager.GetString("ERR_TwoMuchAutozeros", resourceCulture); }
        }

        internal static string ERR_WRONG_CM_SERVER_IP {
            get { return ResourceManager.GetString("ERR_WRONG_CM_SERVER_IP", resourceCulture); }
        }

        internal static string HID_AirFlow {
            get { return ResourceManager.GetString("HID_AirFlow", resourceCulture); }
        }

        internal static string HID_Autozero {
            get { return ResourceManager.GetString("HID_Autozero", resourceCulture); }
        }

        internal static string HID_Aux1 {
            get { return ResourceManager.GetString("HID_Aux1", resourceCulture); }
        }

        internal static string HID_Aux2 {
            get { return ResourceManager.GetString("HID_Aux2", resourceCulture); }
        }

        internal static string HID_Back {
            get { return ResourceManager.GetString("HID_Back", resourceCulture); }
        }

        internal static string HID_BeadVoltage {
            get { return ResourceManager.GetString("HID_BeadVoltage", resourceCulture); }
        }

        internal static string HID_ColumnFlow {
            get { return ResourceManager.GetString("HID_ColumnFlow", resourceCulture); }
        }

        internal static string HID_CombinedFlow {
            get { return ResourceManager.GetString("HID_CombinedFlow", resourceCulture); }
        }

        internal static string HID_Ctrl {
            get { return ResourceManager.GetString("HID_Ctrl", resourceCulture); }
        }

        internal static string HID_Data_Collection_Rate {
            get { return ResourceManager.GetString("HID_Data_Collection_Rate", resourceCulture); }
        }

        internal static string HID_Detector_F {
            get { return ResourceManager.GetString("HID_Detector_F", resourceCulture); }
        }

        internal static string HID_Electrometer {
            get { return ResourceManager.GetString("HID_Electrometer", resourceCulture); }
        }

        internal static string HID_FPD_HIVSecondTube {
            get { return ResourceManager.GetString("HID_FPD_HIVSecondTube", resourceCulture); }
        }

        internal static string HID_FlameCtrl {
            get { return ResourceManager.GetString("HID_FlameCtrl", resourceCulture); }
        }

        internal static string HID_Front {
            get { return ResourceManager.GetString("HID_Front", resourceCulture); }
        }

        internal static string HID_GasStatus {
            get { return ResourceManager.GetString("HID_GasStatus", resourceCulture); }
        }

        internal static string HID_GasType {
            get { return ResourceManager.GetString("HID_GasType", resourceCulture); }
        }

        internal static string HID_H2Flow {
            get { return ResourceManager.GetString("HID_H2Flow", resourceCulture); }
        }

        internal static string HID_LitOffset {
            get { return ResourceManager.GetString("HID_LitOffset", resourceCulture); }
        }

        internal static string HID_MakeupFlow {
            get { return ResourceManager.GetString("HID_MakeupFlow", resourceCulture); }
        }

        internal static string HID_MakeupMode {
            get { return ResourceManager.GetString("HID_MakeupMode", resourceCulture); }
        }

        internal static string HID_Nominal {
            get { return ResourceManager.GetString("HID_Nominal", resourceCulture); }
        }

        internal static string HID_Output {
            get { return ResourceManager.GetString("HID_Output", resourceCulture); }
        }

        internal static string HID_TCD_Polarity {
            get { return ResourceManager.GetString("HID_TCD_Polarity", resourceCulture); }
        }

        internal static string HID_TCD_RefFlow {
            get { return ResourceManager.GetString("HID_TCD_RefFlow", resourceCulture); }
        }

        internal static string HID_TempCtrl {
            get { return ResourceManager.GetString("HID_TempCtrl", resourceCulture); }
        }

        internal static string HID_TempStatus {
            get { return ResourceManager.GetString("HID_TempStatus", resourceCulture); }
        }

        internal static string HID_Temperature {
            get { return ResourceManager.GetString("HID_Temperature", resourceCulture); }
        }

        internal static string HID_Value {
            get { return ResourceManager.GetString("HID_Value", resourceCulture); }
        }

        internal static string WARN_ACQON_BUT_DETECTOR_OFF {
            get { return ResourceManager.GetString("WARN_ACQON_BUT_DETECTOR_OFF", resourceCulture); }
        }

        internal static string WARN_UNKNOWN_DETECTOR {
            get { return ResourceManager.GetString("WARN_UNKNOWN_DETECTOR", resourceCulture); }
        }
    }
}
