namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// A symbol for an int value that has a name (text).
	/// </summary>
	[System.CLSCompliant( true )]
    public interface INamedInt
	{
		/// <summary>
		/// Name of the int value.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// The int value.
		/// </summary>
		int Value { get; }
	}
}
