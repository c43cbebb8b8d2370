/*
 * Two-state flag telling whether a device is ready.
 */
namespace Brimerel.galnovel.CommonDDK.V1
{
	public enum ReadyState
	{
		NotReady,
		Ready
	}
}
