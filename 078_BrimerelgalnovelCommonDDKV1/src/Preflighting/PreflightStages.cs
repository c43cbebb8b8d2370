using System;



namespace Brimerel.galnovel.CommonDDK.V1.Preflighting
{
	/// <summary>
	/// Enumeration of various PreflightStages (pre-check, ready-check and semantic checks) 
	/// a driver can be invoked in
	/// </summary>
	[Flags]
	public enum PreflightStages
	{
		/// <summary>
		/// None
		/// </summary>
		None = 0,

		/// <summary>
		/// Preflight pre-check
		/// </summary>
		PreExec = 1 << 0,

		/// <summary>
		/// Preflight ready-check
		/// </summary>
		ReadyCheck = 1 << 1,

		/// <summary>
		/// Semantic checks
		/// </summary>
		Semantic = 1 << 2,
	}
}
