namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// A symbol for a double value that has a name (text).
	/// </summary>
	[System.CLSCompliant( true )]
    public interface INamedDouble
	{
		/// <summary>
		/// Name of the double value.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// The double value.
		/// </summary>
		double Value { get; }
	}
}
