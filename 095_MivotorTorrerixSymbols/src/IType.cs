using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// A common interface for all variable types.
	/// </summary>
	[System.CLSCompliant( true )]
    public interface IType
	{
		/// <summary>
		/// Data type of values of this property.
		/// </summary>
		Type DataType{ get; }

		/// <summary>
		/// Size of values of this property.
		/// </summary>
		int DataTypeSize{ get; }

		/// <summary>
		/// Raised while a value is being parsed.
		/// </summary>
		event SymbolEventHandler OnValueParse;

		/// <summary>
		/// Determines whetjer values may be accepted only from the named value list.
		/// </summary>
		bool NamedValuesOnly{ get; set; }
	}
}
