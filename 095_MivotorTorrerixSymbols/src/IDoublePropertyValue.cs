using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Interface for a property value of type double
	/// </summary>
    [System.CLSCompliant(true)]
    public interface IDoublePropertyValue : IPropertyValue
	{
		/// <summary>
		/// The value of a property.
		/// </summary>
		Double? Value { get; }
	}
}
