/*
 * Holds the string constants shared by the plug-in. The driver IDs are attached to the plug-in
 * class as attributes. The symbol names are looked up as children of the device symbol or its
 * channels to build startup settings and method steps.
 */
namespace Mivotor.DDK.V2.PDA.SmartXPlugIn
{
    /// <summary>
    /// Defines a driver-specific information to be used to create methods.
    /// </summary>
    static class DriverID
    {
        /// <summary>
        /// The ID of this PDA driver.
        /// </summary>
        public const string PDA_3000 = "PDA-3000"; 
        /// <summary>
        /// A second driver ID, so the same plug-in class is registered for both drivers.
        /// </summary>
        public const string PDA_3000_ICS = "ICS-3000 PDA"; 
    }

    static class SymbolName
    {
        public const string Wavelength = "Wavelength";
        public const string Bandwidth = "Bandwidth";
        public const string RefWavelength = "RefWavelength";
        public const string RefBandwidth = "RefBandwidth";
        public const string Data_Collection_Rate = "Data_Collection_Rate";
        public const string RiseTime = "Rise_Time";
        public const string Autozero = "Autozero";
        public const string AutoZero_Done = "AZ_Done";
        public const string Ready = "Ready";
        public const string UV_Lamp = "UV_Lamp";
        public const string Visible_Lamp = "Visible_Lamp";
        /// <summary>
        /// These two dotted names are passed to GetChannelSettingsNode in SmartStartup to override
        /// the per-channel default limits.
        /// </summary>
        public const string Noise_UpperLimit = "Noise.UpperLimit";
        public const string Drift_UpperLimit = "Drift.UpperLimit";
        public const string UVLampIntensity = "LampIntensity";
        public const string VisibleLampIntensity = "VisLampIntensity";
        public const string WavelengthVerTest = "WavelengthVerTest";
        public const string DiagnosticInProgress = "DiagnosticInProgress";
        public const string WavelengthVerTestResult = "WavelengthVerTestResult";
        public const string WavelengthCal = "WavelengthCal";
        public const string CalibrationInProgress = "CalibrationInProgress";
        /// <summary>
        /// Each suffix is appended to the device symbol's own name to find a channel, so a device
        /// named PDA gives PDA_Diagnostic and PDA_Calibration.
        /// </summary>
        public const string DiagnosticChannelSuffix = "_Diagnostic";
        public const string CalibrationChannelSuffix = "_Calibration";
    }
}
