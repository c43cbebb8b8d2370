/*
 * Builds the pump collection with one Pump per entry in Command.Pumps, in array order, all sharing
 * the same driver, communication and device objects.
 */
using Mivotor.Torrerix.DDK.IC.CommonV2;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.IC.CDM
{
	internal class Pumps : MonitoredDevices<Pump>
	{
		public Pumps(ICDMDriver driver, IAudit audit, CommonV2.Communication.ICommunication communication, IDDK ddk, IDevice device)
		{
			for (int i = 0; i < Command.Pumps.Length; i++)
			{
				Pump pump = new Pump(driver, audit, communication, ddk, device, Command.Pumps[i]);
				this.Add(pump);
			}
		}
	}
}
