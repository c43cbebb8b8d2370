/*
 * Real or simulated operation; Online and Normal are aliases sharing Real's value 0.
 */
namespace Brimerel.galnovel.CommonDDK.V1
{
	public enum DriverMode
	{
		Real,
		Simulation,
		Online = Real,
		Normal = Real
	}
}
