using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Base interface for parameter values
	/// </summary>
	[System.CLSCompliant( true )]
    public interface IParameterValue
	{
		/// <summary>
		/// The respective parameter object
		/// </summary>
		IParameter Parameter { get; }
	}
}
