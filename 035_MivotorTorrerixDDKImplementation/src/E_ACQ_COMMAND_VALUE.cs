namespace Mivotor.Torrerix.DDK.Implementation
{
	/// <summary>
	/// Values of a PDA channel's acquisition state while an acquisition runs that a command (AcquisitionOnCommand)
	/// started: armed, started but no data yet, receiving data, finishing. 0 stays Idle and 1 is the running state
	/// that SpectralChannel calls InsideRun.
	/// </summary>
	internal enum E_ACQ_COMMAND_VALUE
	{
		ACQ_ON_COMMAND_STARTED_RUNNING = 1,
		ACQ_ON_COMMAND_STARTED_BEFORE = 2,
		ACQ_FINISH_ON_COMMAND = 3,
		ACQ_START_ON_COMMAND = 4,
	}
}
