namespace Mivotor.Torrerix.Symbols
{
  /// <summary>
  /// Command ids; Count comes last.
  /// </summary>
  public enum StandardCommandID
  {
	/// <summary>
	/// The order sets the implicit values.
	/// </summary>
	Reset,
	AcqOn,
	AcqOff,
	Inject,
	Connect,
	Disconnect,
	/// <summary>
	/// Count comes after the commands and equals their number, 6.
	/// </summary>
	Count,
	// Further names the DDK runtime uses for the IDs above.
	AcquisitionOn = AcqOn,
	AcquisitionOnCommand = AcqOn,
	AcquisitionOff = AcqOff,
	AcquisitionOffCommand = AcqOff,
	NumCmds = Count
  }
}
