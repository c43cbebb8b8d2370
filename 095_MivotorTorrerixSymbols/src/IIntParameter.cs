using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Interface for parameters of type int
	/// </summary>
	[System.CLSCompliant( true )]
    public interface IIntParameter : IParameter
	{
		/// <summary>
		/// Type of parameter,
		/// </summary>
		ITypeInt DataType { get; }
	}
}
