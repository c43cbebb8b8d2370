using System;

namespace Mivotor.Torrerix.DDK.Implementation
{
	/// <summary>
	/// Access rights that can be granted.
	/// </summary>
	[Flags]
	internal enum AccessControl
	{
		/// <summary>
		/// Each right is a single bit, so several rights combine with bitwise OR. Values below 64
		/// and the value 8192 are unassigned here.
		/// </summary>
		MayAcquire = 64,
		MayControlBatch = 128,
		MayControlForeignBatch = 256,
		MayChangePerformanceLimit = 512,
		MayChangeQualificationInterval = 1024,
		MayOverrideQualification = 2048,
		MayApproveQualification = 4096,
		MayExecuteManualInject = 16384,
		MayExecuteOnDemandAutoTune = 32768,
		MayExecuteOnDemandManualTune = 65536,
		MayExecuteAutoTuneWithinSequence = 131072,
		MayOverrideFailedDiagnostics = 262144,
	}
}
