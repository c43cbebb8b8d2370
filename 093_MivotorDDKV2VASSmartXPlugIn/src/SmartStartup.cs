namespace Mivotor.DDK.V2.VAS.SmartXPlugIn
{
    using System.Collections.Generic;

    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>
    /// Represents the components to use for SmartStartup
    /// </summary>
    internal class SmartStartup
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SmartStartup"/> class.
        /// </summary>
        /// <param name="plugIn">The SmartX plug-in object</param>
        /// <param name="defaultPropertyValues">The default property values</param>
        public SmartStartup(ISmartXPlugIn plugIn, IDictionary<string, double> defaultPropertyValues)
        {
            // The returned node is the parent of all startup settings for this sampler, so it must
            // exist before the component is built. The component itself is not kept.
            ISmartXDeviceNode deviceNode = plugIn.SmartStartup.Settings.RegisterDevice(DeviceCategory.SampleChanger, plugIn.Symbol);

            // Add the settings
            new StartupSamplerDeviceComponent(plugIn.SmartStartup, plugIn.Symbol, deviceNode, defaultPropertyValues).CreateComponents();
        }
    }
}
