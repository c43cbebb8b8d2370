namespace Mivotor.Torrerix.DDK.Implementation
{
	/// <summary>
	/// Audit levels used for internal messages.
	/// </summary>
	internal enum InternalAuditLevel
	{
		/// <summary>
		/// Four members share -64, so ToString on -64 cannot tell them apart.
		/// </summary>
		UnknownFifoElementType = -64,
		UnknownControl = -64,
		UnknownProperty = -64,
		UnknownCommand = -64,
		NotConnected = 2,
	}
}
