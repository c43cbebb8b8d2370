/*
 * Contract for objects that compute and store their own answer in place.
 */
namespace Brimerel.galnovel.CommonDDK.V1.SendReceive
{
	public interface IAnswerable
	{
		void Answer();
	}
}
