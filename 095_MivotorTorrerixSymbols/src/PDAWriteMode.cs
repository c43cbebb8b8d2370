namespace Mivotor.Torrerix.Symbols
{
	public enum PDAWriteMode
	{
		/// <summary>
		/// Shares values 8 and 9 with PDAPreferredReadMode.
		/// </summary>
		Unknown = 0,
		Raw = 1,
		AbsorbanceDirect = 8,
		LuminanceDirect = 9,
		// names the diode-array detector driver (073) uses: the spectra it writes, counts or absorbance
		kCountsIntensitySpectra = Raw,
		kAbsorbanceSpectra = AbsorbanceDirect,
		WM_STEP = Raw,
	}
}
