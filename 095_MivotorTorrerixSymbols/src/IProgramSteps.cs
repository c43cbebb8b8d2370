using System.Collections.Generic;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// The steps of a program, in program order.
	/// </summary>
	[System.CLSCompliant( true )]
	public interface IProgramSteps : IList<IProgramStep>
	{
	}
}
