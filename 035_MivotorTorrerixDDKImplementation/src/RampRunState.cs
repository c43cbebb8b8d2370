namespace Mivotor.Torrerix.DDK.Implementation
{
	/// <summary>
	/// Run states of a ramp.
	/// </summary>
	internal enum RampRunState
	{
		/// <summary>
		/// Run is 0, so a default-initialized RampRunState reads as Run.
		/// </summary>
		Run = 0,
		Hold = 1,
		Stop = 2,
	}
}
