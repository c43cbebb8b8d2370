using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Interface for parameter values of type string
	/// </summary>
	[System.CLSCompliant( true )]
    public interface IStringParameterValue : IParameterValue
	{
		/// <summary>
		/// The actual parameter value
		/// </summary>
        String Value { get; }
	}
}
