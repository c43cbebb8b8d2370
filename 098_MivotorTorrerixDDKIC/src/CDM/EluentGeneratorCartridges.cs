/*
 * Builds the eluent generator cartridge collection: one EluentGeneratorCartridge per Command.EGCs
 * entry, in array order, all sharing the same driver, audit, communication, DDK and device.
 */
using Mivotor.Torrerix.DDK.IC.CommonV2.Communication;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.IC.CDM
{
    internal class EluentGeneratorCartridges : MonitoredDevices<EluentGeneratorCartridge>
    {
        public EluentGeneratorCartridges(ICDMDriver driver, IAudit audit, ICommunication communication, IDDK ddk, IDevice device)
        {
            for (int i = 0; i < Command.EGCs.Length; i++)
            {
                EluentGeneratorCartridge egc = new EluentGeneratorCartridge(driver, audit, communication, ddk, device, Command.EGCs[i]);
                Add(egc);
            }
        }
    }
}
