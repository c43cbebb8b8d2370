using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// A continuous ramp in the program.
	/// </summary>
	[System.CLSCompliant( true )]
    public interface IRampStep : IProgramStep
	{
		/// <summary>
		/// The length of this ramp.
		/// </summary>
		RetentionTime Duration { get; }

		/// <summary>
		/// The start value of this ramp.
		/// </summary>
		IPropertyValue StartValue { get; }

		/// <summary>
		/// The end value of this ramp.
		/// </summary>
		IPropertyValue EndValue { get; }
	}
}
