using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// Base type for all property symbols
	/// </summary>
	[System.CLSCompliant( true )]
    public interface IParameter : ISymbol
	{
		/// <summary>
		/// ByName and Required are plain flags on the parameter; this interface does not check
		/// them.
		/// </summary>
		bool ByName { get; set; }
		bool Required { get; set; }
		/// <summary>
		/// Type of parameter,
		/// </summary>
		IType ValueType { get; set; }
	}
}
