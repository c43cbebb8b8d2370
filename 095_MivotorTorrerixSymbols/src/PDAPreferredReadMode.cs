namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Values are not consecutive and must keep their numbers.
	/// </summary>
	public enum PDAPreferredReadMode
	{
		Unknown = 0,
		/// <summary>
		/// AbsorbanceDirect and LuminanceDirect have the same values as in PDAWriteMode.
		/// </summary>
		Absorbance = 5,
		AbsorbanceDirect = 8,
		LuminanceDirect = 9,
		/// <summary>
		/// The first derivative of the absorbance.
		/// </summary>
		FirstDerivative = 6
	}
}
