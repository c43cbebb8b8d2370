using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Interface for parameter values of type double
	/// </summary>
	[System.CLSCompliant( true )]
    public interface IDoubleParameterValue : IParameterValue
	{
		/// <summary>
		/// The actual parameter value
		/// </summary>
		Double? Value { get; }
	}
}
