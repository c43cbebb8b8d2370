using System;
using System.Collections;
using System.Collections.Generic;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// List of double values with a name. Basically the same as an enumeration.
	/// </summary>
	public interface INamedDoubleList : IEnumerable <INamedDouble>
	{
		/// <summary>
		/// Get the value (symbol) by its name (text).
		/// </summary>
		/// <param name="index">Name of the double value.</param>
		/// <returns>Named double value.</returns>
		INamedDouble this[ string index ] { get; }

		/// <summary>
		/// Get the value (symbol) by its index.
		/// </summary>
		/// <param name="index">The index in the double value list (starting at 0).</param>
		/// <returns>Named double value.</returns>
		INamedDouble this[ Int32 index ] { get; }

		/// <summary>
		/// Get a value in the list by its name.
		/// </summary>
		/// <param name="name">Name of the value.</param>
		/// <returns>Null if no value of this name is found.</returns>
		INamedDouble Find( string name );

		/// <summary>
		/// Get a value in the list by its value.
		/// </summary>
		/// <param name="value">Value of the value.</param>
		/// <returns>Null if no entry with this value is found.</returns>
		INamedDouble Find( double value );

		/// <summary>
		/// Number of values in this list.
		/// </summary>
		Int32 Count { get; }
	}
}
