using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Interface representing the type of property values with type string.
	/// and named values. Separate lists of negative and positive named values may be defined.
	/// </summary>
	[System.CLSCompliant( true )]
    public interface ITypeString : IType
	{
		/// <summary>
		/// Gets the maximum acceptedlength of the string.
		/// </summary>
		int Length { get; }

		/// <summary>
		/// The result is bounded by Length.
		/// </summary>
		string Parse( string parseString, SymbolParseFlags flags );

		/// <summary>
		/// On false, errorMessage explains why parsing failed.
		/// </summary>
		bool TryParse( string parseString, out string result, SymbolParseFlags flags, out string errorMessage );
	}
}
