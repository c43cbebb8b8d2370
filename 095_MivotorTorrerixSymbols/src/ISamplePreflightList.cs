using System.Collections.Generic;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// The preflight objects of the samples of a sequence, in sequence order.
	/// </summary>
	[System.CLSCompliant( true )]
	public interface ISamplePreflightList : IList<ISamplePreflight>
	{
	}
}
