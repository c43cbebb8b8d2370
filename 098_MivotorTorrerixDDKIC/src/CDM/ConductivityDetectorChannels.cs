/*
 * Builds the conductivity detector channel collection: one ConductivityDetectorChannel per
 * Command.CDs entry, in array order, all sharing the same driver, audit, communication, DDK and
 * device objects.
 */
using Mivotor.Torrerix.DDK.IC.CommonV2.Communication;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.IC.CDM
{
    internal class ConductivityDetectorChannels : MonitoredDevices<ConductivityDetectorChannel>
    {
        public ConductivityDetectorChannels(ICDMDriver driver, IAudit audit, ICommunication communication, IDDK ddk, IDevice device)
        {
            for (int i = 0; i < Command.CDs.Length; i++)
            {
                ConductivityDetectorChannel cd = new ConductivityDetectorChannel(driver, audit, communication, ddk, device, Command.CDs[i]);
                Add(cd);
            }
        }
    }
}
