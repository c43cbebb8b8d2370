// Stand-in for the instrument controller (see Program.cs and DriverSession.cs): the batch check the controller
// runs before it starts a queue on instrument 1. Each device of the driver gets the begin of the batch preflight
// (an empty batch, on the preflight FIFO), whose end the driver checks; then the batch preflight is deleted.
namespace Stubs.InstrumentController
{
    using Mivotor.Torrerix.DDK.SharedFifoNameSpace;
    using Mivotor.Torrerix.SharedFifoNameSpace;

    internal sealed partial class DriverSession
    {
        private int m_BatchContext = 1000;

        /// <summary>Runs the batch preflight of an empty queue on instrument 1 through every device of the driver.</summary>
        public void RunBatchPreflight()
        {
            int context = ++m_BatchContext;
            const string batch = "<BatchPreflight />";
            foreach (DeviceEntry device in Symbols.Devices)
            {
                var begin = new BatchPreflightContextInitFE { Subtype = (int)BatchPreflightControl.BatchPreflightBegin, Context = context, DeviceIndex = device.Index, InstrumentID = 1 };
                Request(m_PreflightFifo, WithText(begin, batch), batch,
                    received => received.Fifo == m_PreflightFifo && received.Element.Type == FifoElement_Type.BpfControl && received.Element.Subtype == (int)BatchPreflightControl.BatchPreflightBegin);
            }
            foreach (DeviceEntry device in Symbols.Devices)
                Write(m_PreflightFifo, new FifoElement(FifoElement_Type.BpfControl, (int)BatchPreflightControl.BatchPreflightDelete, device.Index) { Context = context }, null);
        }
    }
}
