using System;
using System.Collections.Generic;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Base type for all property symbols
	/// </summary>
	[System.CLSCompliant( true )]
    public interface ITypeInt : IType
	{
		/// <summary>
		/// Minimum value of this variable.
		/// </summary>
		int? Minimum{ get; set; }

		/// <summary>
		/// Maximum value of this variable.
		/// </summary>
		int? Maximum{ get; set; }
	
		/// <summary>
		/// Unit string of this variable.
		/// </summary>
		string Unit{ get; set; }
		
		/// <summary>
		/// List of named values of this variable.
		/// </summary>
		INamedIntList NamedValues{ get; }
		
		/// <summary>
		/// List of values that values of the variable may have.
		/// </summary>
		int[] LegalValues{ get; set; }

		/// <summary>
		/// Setting the legal values to be enforced means, that admissable
		/// values for this variable must be element of the list LegalValues.
		/// </summary>
		bool EnforceLegalValues{ get; set; }

		/// <summary>
		/// Named values are similar to enumerated values that are more or
		/// less listed here.
		/// </summary>
		INamedInt AddNamedValue( string name, int value );

		/// <summary>
		/// True if the value is a boolean (true is on, false is off, in case of
		/// named values Minimum and Maximum are 0 and 1)
		/// </summary>
		bool Boolean{ get; }
		
		/// <summary>
		/// Same as the ITypeDouble parse methods, for int values.
		/// </summary>
		Int32? Parse( string parseString, SymbolParseFlags flags );

		/// <summary>
		/// On false, errorMessage explains why parsing failed.
		/// </summary>
		bool TryParse( string parseString, out Int32? result, SymbolParseFlags flags, out string errorMessage );

		/// <summary>
		/// Formats an int value using this type's settings.
		/// </summary>
		string ToString( Int32 value );

		/// <summary>
		/// Static helper function that checks for value beeing legal, that is between
		/// (including) Minimum and Maximum and that it is one of the LegalValues if
		/// EnforceLegalValues is true.
		/// </summary>
		/// <param name="value">The value that is checked.</param>
		/// <param name="errorMessage">Out parameter with an explanation if the function
		/// returns false.</param>
		bool CheckLimits( Int32 value, out string errorMessage );
	}
}
