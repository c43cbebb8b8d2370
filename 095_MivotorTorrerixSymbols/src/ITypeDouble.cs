using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Interface representing the type of property values with type double.
	/// </summary>
	[System.CLSCompliant( true )]
    public interface ITypeDouble : IType
	{

		/// <summary>
		/// Gets or sets the minimum acceptable value for this property.
		/// Set Minimum to null to remove the that limit.
		/// </summary>
		double? Minimum { get; set; }

		/// <summary>
		/// Gets or sets the maximum acceptable value for this property.
		/// Set Maximum to null to remove the that limit.
		/// </summary>
		double? Maximum { get; set; }

		/// <summary>
		/// Gets or sets the unit of this property.
		/// </summary>
		string Unit { get; set; }
		
		/// <summary>
		/// Gets the named values of this property.
		/// </summary>
		INamedDoubleList NamedValues { get; }
		
		/// <summary>
		/// Gets or sets a list of double values that are considered legal.
		/// If EnforceLegalValues is true no other values are acceptable.
		/// </summary>
		double[] LegalValues { get; set; }

		/// <summary>
		/// Gets or sets a value that defines if only legal values are allowed for
		/// this property in reaction to the property setter.
		/// If false legal values are suggested for values-setting, but not necessarily enforced.
		/// </summary>
		bool EnforceLegalValues { get; set; }

		/// <summary>
		/// Gets or sets a value that defines how many places after the floating comma are
		/// considered for execution, while values are displayed smarter.
		/// </summary>
		int Digits { get; set; }

		/// <summary>
		/// Adds a named value (enumeration member) to the enumeration list.
		/// </summary>
		/// <param name="name">Name of the enumeration value.</param>
		/// <param name="value">Value of the value.</param>
		INamedDouble AddNamedValue( string name, double value );

		/// <summary>
		/// Parse returns the value; TryParse reports failure through its return value and
		/// errorMessage.
		/// </summary>
		Double? Parse( string parseString, SymbolParseFlags flags );

		/// <summary>
		/// On false, errorMessage explains why parsing failed.
		/// </summary>
		bool TryParse( string parseString, out Double? result, SymbolParseFlags flags, out string errorMessage );

		/// <summary>
		/// Formats a value using this type's settings.
		/// </summary>
		string ToString( double value );

		/// <summary>
		/// Static helper function that checks for value beeing legal, that is between
		/// (including) Minimum and Maximum and that it is one of the LegalValues if
		/// EnforceLegalValues is true.
		/// </summary>
		/// <param name="value">The value that is checked.</param>
		/// <param name="errorMessage">Out parameter with an explanation if the function
		/// returns false.</param>
		bool CheckLimits( double value, out string errorMessage );
	}
}
