// Stand-in for the instrument controller (see Program.cs and DriverSession.cs): the batch check the controller
// runs before it starts a queue on instrument 1. Each device of the driver gets the begin of the batch preflight
// (on the preflight FIFO), whose end the driver checks; then the batch preflight is deleted. A sample runs as the
// one sample of a sequence: its check is the one entry of the batch, the batch is transferred to the run (the
// sequence's start) and, after the sample, from the run (its end), then deleted.
namespace Stubs.InstrumentController
{
    using System.Globalization;
    using System.Security;
    using Mivotor.Torrerix.DDK.SharedFifoNameSpace;
    using Mivotor.Torrerix.SharedFifoNameSpace;

    internal sealed partial class DriverSession
    {
        private int m_BatchContext = 1000;

        /// <summary>Runs the batch preflight of an empty queue on instrument 1 through every device of the driver.</summary>
        public void RunBatchPreflight()
        {
            int context = BeginBatchPreflight("<BatchPreflight />");
            foreach (DeviceEntry device in Symbols.Devices)
                Write(m_PreflightFifo, new FifoElement(FifoElement_Type.BpfControl, (int)BatchPreflightControl.BatchPreflightDelete, device.Index) { Context = context }, null);
        }

        /// <summary>The batch check of a queue whose one entry is the sample checked in run context <paramref name="sample"/>.</summary>
        private int BeginSampleBatch(int sample, string position, double injectVolume)
        {
            string batch = "<BatchPreflight><Entry><Context>" + sample.ToString(CultureInfo.InvariantCulture) + "</Context><Comment />"
                + "<Name>Sample 1</Name><ID>" + sample.ToString(CultureInfo.InvariantCulture) + "</ID>"
                + "<InjectVolume>" + injectVolume.ToString(CultureInfo.InvariantCulture) + "</InjectVolume><IsRepeated>False</IsRepeated>"
                + "<Number>1</Number><Position>" + SecurityElement.Escape(position) + "</Position><SampleType>0</SampleType><LocalUrl /></Entry></BatchPreflight>";
            return BeginBatchPreflight(batch);
        }

        private int BeginBatchPreflight(string batch)
        {
            int context = ++m_BatchContext;
            foreach (DeviceEntry device in Symbols.Devices)
            {
                var begin = new BatchPreflightContextInitFE { Subtype = (int)BatchPreflightControl.BatchPreflightBegin, Context = context, DeviceIndex = device.Index, InstrumentID = 1 };
                Request(m_PreflightFifo, WithText(begin, batch), batch,
                    received => received.Fifo == m_PreflightFifo && received.Element.Type == FifoElement_Type.BpfControl && received.Element.Subtype == (int)BatchPreflightControl.BatchPreflightBegin);
            }
            return context;
        }

        /// <summary>Hands the run on instrument 1 from one batch to another: from none to a batch is the sequence's
        /// start, from a batch to none its end.</summary>
        private void TransferBatch(int oldContext, int newContext)
        {
            foreach (DeviceEntry device in Symbols.Devices)
                Write(m_CommandFifo, new BatchPreflightToRunFE { Subtype = (int)BatchPreflightControl.TransferToActiveDev, DeviceIndex = device.Index, OldContext = oldContext, NewContext = newContext, InstrumentID = 1 }, null);
        }

        private void DeleteBatch(int context)
        {
            foreach (DeviceEntry device in Symbols.Devices)
                Write(m_CommandFifo, new FifoElement(FifoElement_Type.BatchPreflightControl, (int)BatchPreflightControl.DeleteBatchPreflight, device.Index) { Context = context }, null);
        }
    }
}
