// Stand-in for the instrument controller (see Program.cs): a configuration accepted in the driver's
// configuration dialog takes effect as the controller makes a changed configuration take effect: the driver host
// is ended and started again on it (the DDK takes one configuration per host: the ports and the symbol table that
// it makes from the configuration are made once).
namespace Stubs.InstrumentController
{
    using System.Collections.Generic;

    internal sealed partial class DriverSession
    {
        /// <summary>Restarts the driver on the configuration XML (IDriver.Configuration).</summary>
        public void SetConfiguration(string configuration)
        {
            Dispose();
            m_Closing = false;
            m_Readers.Clear();
            Start(new KeyValuePair<string, string>[0], configuration);
        }
    }
}
