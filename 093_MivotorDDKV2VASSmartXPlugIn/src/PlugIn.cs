using System.Collections.Generic;
using Mivotor.Torrerix.DDK.V2.Driver;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;

namespace Mivotor.DDK.V2.VAS.SmartXPlugIn
{
    /// <summary>
    /// Implements the SmartX PlugIn for the Vanquish Split Loop Autosampler
    /// </summary>
    [DriverID("Brimerel.Vanquish.Autosampler")]
    public class PlugIn : IInitSmartXPlugIn
    {
        /// <summary>
        /// The plug-in host instance
        /// </summary>
        private ISmartXPlugIn m_PlugIn;

        /// <summary>
        /// This method is called after the instance is created and properties are set from resources. 
        /// </summary>
        /// <param name="plugIn">The plug-in host.</param>
        public void Initialize(ISmartXPlugIn plugIn)
        {
            // The host is stored first because the defaults below are read for the symbol taken
            // from this field.
            m_PlugIn = plugIn;

            IDictionary<string, double> defaultPropertyValues =
                DefaultPropertyValues.GetDefaultPropertyValues(m_PlugIn.Symbol);

            // Neither object is kept here. Each registers its settings and tasks with the host
            // from its own constructor.
            new SmartStartup(plugIn, defaultPropertyValues);

            new SmartShutdown(plugIn);
        }
    }
}
