/*
 * Base for device preflight check sets, storing the device name once at construction for derived
 * classes to use.
 */
using Mivotor.Torrerix.Symbols;
using Brimerel.galnovel.CommonDDK.V1.Preflighting.Assignments;

namespace Brimerel.galnovel.CommonDDK.V1.Preflighting
{
	public abstract class PreflightChecks
	{
		#region Read-Only Fields

		protected readonly string DeviceName;

		#endregion Read-Only Fields

		#region Constructors

		protected PreflightChecks(string deviceName)
		{
			DeviceName = deviceName;
		}

		#endregion Constructors
	}
}
