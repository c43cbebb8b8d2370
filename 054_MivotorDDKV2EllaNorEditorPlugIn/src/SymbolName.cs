namespace Mivotor.DDK.V2.EllaNor.EditorPlugIn
{
	/// <summary>
	/// Several constants differ from their string values, for example ResponseTime is "Response".
	/// Symbols are matched by the string, not by the constant's name.
	/// </summary>
	internal static class SymbolName
	{
		public const string Autozero = "Autozero";					// Autozero value symbol name
		public const string DataCollectionRate = "Data_Collection_Rate";	// Scan rate symbol name
		public const string ResponseTime = "Response";				// Response time symbol name
		public const string SlitWidth = "SlitWidth";					// Slit width symbol name

		public const string MaxWavelength = "MaxWavelength";			// Maximum wavelength symbol name
		public const string MinWavelength = "MinWavelength";			// Minimum wavelength symbol name
		public const string BunchWidth = "BunchWidth";				// Spectral range symbol name

		public const string RefWavelength = "RefWavelength";			// Reference wavelength symbol name
		public const string RefBandwidth = "RefBandwidth";				// Reference bandwidth symbol name

		public const string Wavelength = "Wavelength";				// Single wavelength symbol name
		public const string Bandwidth = "Bandwidth";					// Single bandwidth symbol name
	}
}
