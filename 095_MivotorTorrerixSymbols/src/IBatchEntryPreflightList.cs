using System.Collections.Generic;

namespace Mivotor.Torrerix.Symbols
{
	/// <summary>
	/// The preflight objects of the entries of a batch, in batch order.
	/// </summary>
	[System.CLSCompliant( true )]
	public interface IBatchEntryPreflightList : IList<IBatchEntryPreflight>
	{
	}
}
