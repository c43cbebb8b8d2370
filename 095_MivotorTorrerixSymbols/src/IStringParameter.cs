using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Interface for parameters of type string
	/// </summary>
	[System.CLSCompliant( true )]
    public interface IStringParameter : IParameter
	{
		/// <summary>
		/// Type of parameter,
		/// </summary>
		ITypeString DataType { get; }
	}
}
