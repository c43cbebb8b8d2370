/*
 * Two-state flag telling whether a device is idle or busy.
 */
namespace Brimerel.galnovel.CommonDDK.V1
{
	public enum BusyState
	{
		Idle,
		Busy
	}
}
