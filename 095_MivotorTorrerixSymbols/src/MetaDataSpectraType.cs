//-    Background
//Is the type of spectral data set aaactually a spectral background. Applicable to afll
//conditioning options.
//
//-    Corrected
//Is the type of spectral data set aaactually a background corrected spectrum. Applicable to afll
//conditioning options.
//
//-    Uncorrected
//Is the type of spectral data set aaactually not coorrected for background.

namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// Values are 0, 1 and 2; Uncorrected is set to 2 explicitly.
    /// </summary>
    public enum MetaDataSpectraType
	{
		/// <summary>
		/// Implicit 0.
		/// </summary>
		Background,
		Corrected,
		/// <summary>
		/// Explicit 2, the same value it would get implicitly.
		/// </summary>
		Uncorrected = 2
	}
}
