using System;

namespace Mivotor.Torrerix.DDK.Implementation
{
	/// <summary>
	/// Flags describing the run context.
	/// </summary>
	[Flags]
	internal enum RunContextFlag
	{
		/// <summary>
		/// Values are powers of two, so several contexts can be set at once and tested with
		/// HasFlag.
		/// </summary>
		SemanticCheck = 1,
		ReadyCheck = 2,
		PreExecCheck = 4,
		Manual = 8,
		Sample = 16,
		StandAlone = 32,
		TimeMerge = 64,
		Branch = 128,
		Emergency = 256,
		PowerFailure = 512,
	}
}
