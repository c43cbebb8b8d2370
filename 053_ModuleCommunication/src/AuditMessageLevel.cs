namespace ModuleCommunication
{
	/// <summary>
	/// This enum describes the importance levels of audit messages
	/// </summary>
	public enum AuditMessageLevel
	{
		/// <summary>
		/// log when in service and debug mode
		/// </summary>
		Service = -64,

		/// <summary>
		/// maintenance and debug interest
		/// </summary>
		Debug = -64,

		/// <summary>
		/// technical detail msg. you must be technically oriented to have an idea what's going on
		/// </summary>
		Expert = -48,

		/// <summary>
		/// information change in the state of the system
		/// </summary>
		Advanced = -32,

		/// <summary>
		/// normal information
		/// </summary>
		Normal = -16,

		/// <summary>
		/// message was sent by software
		/// </summary>
		Message = 0,

		/// <summary>
		/// warning message
		/// </summary>
		Warning = 1,

		/// <summary>
		/// undefined error
		/// </summary>
		Error = 2,

		/// <summary>
		/// abort; the attached message can describe the nature of the abort.
		/// </summary>
		Abort = 3,
	}
}
