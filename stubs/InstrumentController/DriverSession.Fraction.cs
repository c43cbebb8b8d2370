// Stand-in for the instrument controller (see Program.cs): the fraction collection of a run, the way the
// controller tells a fraction collector (IFractionCollection) to start a fraction in a tube, switch to the next
// tube and end the fraction, on the command FIFO.
namespace Stubs.InstrumentController
{
    using Mivotor.Torrerix.DDK.SharedFifoNameSpace;

    internal sealed partial class DriverSession
    {
        /// <summary>Step: 1 start, 2 switch, 3 end of a fraction (FractionEventFE's subtypes); tube: 1-based.</summary>
        public void CollectFraction(DeviceEntry device, int step, int tube)
        {
            Write(m_CommandFifo, new FractionEventFE { Subtype = step, DeviceIndex = device.Index, TubeNumber = tube, IsFracEnd = step == 3 ? 1 : 0 }, null);
        }
    }
}
