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
		/// Each right is a single bit, so several rights combine with bitwise OR. Values below 16
		/// and the value 8192 are unassigned here.
		/// </summary>
		Monitoring = 16,
		Control = 32,
		Acquisition = 64,
		Batch = 128,
		ControlForeignBatch = 256,
		ChangePerformanceLimit = 512,
		ChangeQualificationInterval = 1024,
		OverrideQualification = 2048,
		ApproveQualification = 4096,
		ManualInjection = 16384,
		ExecuteOnDemandAutoTune = 32768,
		ExecuteOnDemandManualTune = 65536,
		ExecuteAutoTuneWithinSequence = 131072,
		OverrideFailedDiagnostics = 262144,
		// The names of the same rights as IUserInfo asks for them (RunContextImpl).
		MayAcquire = Acquisition,
		MayControlBatch = Batch,
		MayControlForeignBatch = ControlForeignBatch,
		MayChangePerformanceLimit = ChangePerformanceLimit,
		MayChangeQualificationInterval = ChangeQualificationInterval,
		MayOverrideQualification = OverrideQualification,
		MayApproveQualification = ApproveQualification,
		MayExecuteManualInject = ManualInjection,
		MayExecuteOnDemandAutoTune = ExecuteOnDemandAutoTune,
		MayExecuteOnDemandManualTune = ExecuteOnDemandManualTune,
		MayExecuteAutoTuneWithinSequence = ExecuteAutoTuneWithinSequence,
		MayOverrideFailedDiagnostics = OverrideFailedDiagnostics,
	}
}
