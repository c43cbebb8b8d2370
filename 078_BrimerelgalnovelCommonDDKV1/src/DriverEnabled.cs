/*
 * On/off switch; Disabled and Enabled are aliases equal to Off (0) and On (1).
 */
namespace Brimerel.galnovel.CommonDDK.V1
{
	public enum DriverEnabled
	{
		Off,
		On,
		Disabled = Off,
		Enabled = On
	}
}
