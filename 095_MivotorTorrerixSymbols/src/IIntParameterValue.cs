using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Interface for parameter values of type int
	/// </summary>
	[System.CLSCompliant( true )]
    public interface IIntParameterValue : IParameterValue
	{
		/// <summary>
		/// The actual parameter value
		/// </summary>
		Int32? Value { get; }
	}
}
