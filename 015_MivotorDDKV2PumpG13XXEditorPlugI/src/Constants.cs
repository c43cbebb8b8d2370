/*
 * Holds the driver identifier string, the three model-number strings that the pump plug-in
 * registers under, and an enum naming pump model variants.
 */
namespace Mivotor.DDK.V2.PumpG13XX.EditorPlugIn
{
	internal static class DriverId
	{
		public const string HPG_3x00RS = "Mivotor.PumpHPG3X00RS";
	}

    internal static class ModelNo
    {
        public const string G1310 = "G1310";
        public const string G1311 = "G1311";
        public const string G1312 = "G1312"; 
    }

    internal enum PumpModelVariants
    {
        Unknown,
        Isocratic,
        LowPressureGradient,
        HighPressureGradient,
        DualGradientPump,
        DualPump
    }
}
