namespace Mivotor.Torrerix.Symbols.Extensions
{
	/// <summary>
	/// Attributes a symbol carries into the symbol table beside its type: each has a category
	/// (system categories are 0 to 255) and a value.
	/// </summary>
	[System.CLSCompliant( true )]
	public interface IAttributeDefinition
	{
		/// <summary>
		/// Adds a one-byte attribute.
		/// </summary>
		void AddSmall( short category, char smallValue );

		/// <summary>
		/// Adds an attribute that has no value: the category alone marks the symbol.
		/// </summary>
		void AddVoid( short category );

		/// <summary>
		/// Adds a string attribute.
		/// </summary>
		void AddString( short category, string stringValue );

		/// <summary>
		/// Changes the string attributes of the category, also after the symbol table was sent.
		/// </summary>
		void UpdateString( short category, string stringValue );
	}
}
