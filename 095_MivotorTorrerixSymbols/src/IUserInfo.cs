namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// Rights of the current user; drivers check them before doing actions that need them.
    /// </summary>
    public interface IUserInfo
	{
		/// <summary>
		/// Access to the user name prevents fukled data in a non typed field
		/// </summary>
		string Name { get; }

		/// <summary>
		/// if false suspend acquisition whenever instrument is not controlled
		/// </summary>
		bool MayAcquire { get; }

		/// <summary>
		/// If false, you need to ask for user credentials
		/// </summary>
		bool MayControlBatch { get; }

		/// <summary>
		/// if false you may still ask for elevated user credentials, at present does not work - disallowed because user does not have running rights
		/// </summary>
		bool MayControlForeignBatch { get; }

		/// <summary>
		/// Necessary for Injection performance limit changes and enhancing user comment info field
		/// </summary>
		bool MayChangePerformanceLimit { get; }

		/// <summary>
		/// Necessary for injection service interval as well as molecular filter changes and qualification issues in molar hit detector qualifications.
		/// </summary>
		bool MayChangeQualificationInterval { get; }

		/// <summary>
		/// necessary for failed injection qualification and silences warnings for failed diagnostics and overrides very sensitive limits, also suggestions for batch delays and automatic injections
		/// </summary>
		bool MayOverrideQualification { get; }

		/// <summary>
		/// Shows whether the user may approve qualification.
		/// </summary>
		bool MayApproveQualification { get; }

		/// <summary>
		/// necessary to add valid and verified user comments, eg audit trail user info
		/// </summary>
		bool MayExecuteManualInject { get; }

		/// <summary>
		/// Depends on batch control rights only
		/// </summary>
		bool MayExecuteOnDemandAutoTune { get; }
		/// <summary>
		/// depends on system control only
		/// </summary>
		bool MayExecuteOnDemandManualTune { get; }

		/// <summary>
		/// comes into play automatically by either triggering ondemand autotune or starting sequences through assert rights for
		/// sample running at present as system controller activation for file storage, etc..
		/// </summary>
		bool MayExecuteAutoTuneWithinSequence { get; }

		/// <summary>
		/// As per MIDAS maintainability comes into play for injections and autotunes
		/// </summary>
		bool MayOverrideFailedDiagnostics { get; }
	}
}
