/*
 * Holds string constants whose values match their own identifiers, grouped by setting: mode and
 * data rate, temperature control, potential and filter, cell cleaning, four numbered potential and
 * pulse-width pairs, and acquisition timing.
 */
namespace Mivotor.DDK.V2.ECD3000RS.EditorPlugIn
{
	/// <summary>
	/// Being const, each value is compiled into the code that refers to it, so changing a value
	/// means rebuilding that code too.
	/// </summary>
	internal static class SymbolName
	{
		public const string Mode = "Mode";
		public const string Data_Collection_Rate = "Data_Collection_Rate";
		public const string Autozero = "Autozero";
		public const string Ready = "Ready";

		public const string TempCtrl = "TempCtrl";
		public const string Temperature = "Temperature";
		public const string TemperatureNominal = "TemperatureNominal";
		public const string WaitForTempReady = "WaitForTempReady";

		public const string Potential ="Potential";
		public const string FilterConstant = "FilterConstant";

		public const string CellClean = "CellClean";
		public const string CellCleanPotential ="CellCleanPotential";
		public const string CellCleanDuration = "CellCleanDuration";

		/// <summary>
		/// The E1 to E4 entries come in pairs, each a potential followed by its pulse width.
		/// </summary>
		public const string E1_Potential = "E1_Potential";
		public const string E1_PulseWidth = "E1_PulseWidth";
		public const string E2_Potential = "E2_Potential";
		public const string E2_PulseWidth = "E2_PulseWidth";
		public const string E3_Potential = "E3_Potential";
		public const string E3_PulseWidth = "E3_PulseWidth";
		public const string E4_Potential = "E4_Potential";
		public const string E4_PulseWidth = "E4_PulseWidth";

		public const string AcquisitionDelay = "AcquisitionDelay";
		public const string FilterConstantPulse = "FilterConstantPulse";
	}
}
