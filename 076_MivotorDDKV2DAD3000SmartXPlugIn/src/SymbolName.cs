/*
 * Holds fixed string names in one place so other code need not repeat the literals; being const,
 * each is a compile-time constant usable in switch labels and attribute arguments.
 */
namespace Mivotor.DDK.V2.DAD3000.SmartXPlugIn
{
    internal static class SymbolName
    {
        public const string Wavelength = "Wavelength";
        public const string Bandwidth = "Bandwidth";
        public const string RefWavelength = "RefWavelength";
        public const string RefBandwidth = "RefBandwidth";
        /// <summary>
        /// The value uses underscores, so it differs from the member name; any lookup must use the
        /// value.
        /// </summary>
        public const string DataCollectionRate = "Data_Collection_Rate";
        public const string ResponseTime = "ResponseTime";
        public const string PeakWidth = "PeakWidth";
        public const string Autozero = "Autozero";
        public const string Ready = "Ready";
        public const string UVLamp = "UV_Lamp";
        public const string Shutter = "Shutter";
        public const string VisibleLamp = "Visible_Lamp";
        /// <summary>
        /// These two values contain a dot, unlike the others.
        /// </summary>
        public const string NoiseUpperLimit = "Noise.UpperLimit";
        public const string DriftUpperLimit = "Drift.UpperLimit";
        public const string SlitWidth = "SlitWidth";
        public const string UVLampIntensity = "UVLampIntensity";
        /// <summary>
        /// The value begins with VIS, not Visible.
        /// </summary>
        public const string VisibleLampIntensity = "VISLampIntensity";
    }
}
