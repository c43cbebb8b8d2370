using System;
using System.Collections;
using System.Collections.Generic;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// List of int values with a name. Basically the same as an enumeration.
	/// </summary>
	public interface INamedIntList : IEnumerable <INamedInt>
	{
		/// <summary>
		/// Get the value (symbol) by its name (text).
		/// </summary>
		/// <param name="index">Name of the int value.</param>
		/// <returns>Named int value.</returns>
		INamedInt this[ string index ] { get; }

		/// <summary>
		/// Get the value (symbol) by its index.
		/// </summary>
		/// <param name="index">The index in the int value list (starting at 0).</param>
		/// <returns>Named int value.</returns>
		INamedInt this[ Int32 index ] { get; }

		/// <summary>
		/// Get a value in the list by its name.
		/// </summary>
		/// <param name="name">Name of the value.</param>
		/// <returns>Null if no value of this name is found.</returns>
		INamedInt Find( string name );

		/// <summary>
		/// Get a value in the list by its value.
		/// </summary>
		/// <param name="value">Value of the value.</param>
		/// <returns>Null if no entry with this value is found.</returns>
		INamedInt Find( int value );

		/// <summary>
		/// Number of values in this list.
		/// </summary>
		Int32 Count { get; }
	}
}
