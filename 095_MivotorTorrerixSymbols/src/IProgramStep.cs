using System;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// A step in the program.
	/// </summary>
	[System.CLSCompliant( true )]
    public interface IProgramStep
	{
		/// <summary>
		/// The program time of the beginning of this step.
		/// </summary>
		RetentionTime Retention { get; }
	}
}
