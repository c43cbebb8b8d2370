// Stand-in for the instrument controller (see Program.cs): a configuration accepted in the driver's
// configuration dialog is handed to the running driver, as the controller hands a stored one at start-up.
namespace Stubs.InstrumentController
{
    using System;
    using Mivotor.Torrerix.DDK.SharedFifoNameSpace;
    using Mivotor.Torrerix.SharedFifoNameSpace;

    internal sealed partial class DriverSession
    {
        /// <summary>Sets the driver's configuration XML (IDriver.Configuration) on the command FIFO.</summary>
        public void SetConfiguration(string configuration)
        {
            Received reply = Request(m_CommandFifo, WithText(new FifoElement(FifoElement_Type.GetConfig, (int)FifoConfiguration_Command.SetConfiguration, 0), configuration), configuration,
                received => received.Fifo == m_CommandFifo
                    && ((received.Element.Type == FifoElement_Type.Configuration && received.Element.Subtype == (int)FifoConfiguration_Command.SetConfiguration)
                        || received.Element.Type == FifoElement_Type.ExceptionMessage));
            if (reply.Element.Type != FifoElement_Type.Configuration || reply.Element.DeviceIndex != 1)
                throw new InvalidOperationException("The driver refused its configuration: " + reply.Text);
        }
    }
}
