namespace Mivotor.Torrerix.DDK.Implementation
{
	/// <summary>
	/// Gradient curve types.
	/// </summary>
	internal enum GradientCurveEN
	{
		/// <summary>
		/// Linear is 5, not 1, so stored or exchanged numeric values must stay as listed.
		/// </summary>
		Constant = 0,
		Linear = 5,
	}
}
