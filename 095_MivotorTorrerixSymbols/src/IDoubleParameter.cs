using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Interface for parameters of type double
	/// </summary>
	[System.CLSCompliant( true )]
    public interface IDoubleParameter : IParameter
	{
		/// <summary>
		/// Type of parameter,
		/// </summary>
		ITypeDouble DataType { get; }
	}
}
