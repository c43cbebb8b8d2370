namespace Mivotor.DDK.V2.VAS.SmartXPlugIn
{
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.ShutdownComponents;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>
    /// Represents SmartX settings for shutdown and standby
    /// </summary>
    internal class SmartShutdown : ShutdownStandbyComponentBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SmartShutdown"/> class.
        /// </summary>
        /// <param name="plugIn">The plug-in to initialize for</param>
        public SmartShutdown(ISmartXPlugIn plugIn)
            : base(plugIn)
        {
            // Must be set first, because both RegisterDevice calls and CreateComponents use it.
            DeviceSymbol = plugIn.Symbol;
            // The device is registered separately with shutdown and standby, giving one device
            // node in each. The sampler component fills both.
            ShutdownDeviceNode = ShutdownSettings.RegisterDevice(DeviceCategory.SampleChanger, DeviceSymbol);
            StandbyDeviceNode = StandbySettings.RegisterDevice(DeviceCategory.SampleChanger, DeviceSymbol);
            // Called last, after both nodes exist, because the component uses them as parent
            // nodes.
            CreateComponents();
        }

        /// <summary>
        /// Gets the symbol to create the component for
        /// </summary>
        private ISymbol DeviceSymbol { get; set; }

        /// <summary>
        /// Gets the shutdown device node
        /// </summary>
        private ISmartXDeviceNode ShutdownDeviceNode { get; set; }

        /// <summary>
        /// Gets the standby device node
        /// </summary>
        private ISmartXDeviceNode StandbyDeviceNode { get; set; }

        /// <summary>
        /// Creates the components.
        /// </summary>
        private void CreateComponents()
        {
            var components = new ShutdownStandbySamplerDeviceComponent(PlugIn, DeviceSymbol, ShutdownDeviceNode, StandbyDeviceNode);
            components.CreateComponents();
        }
    }
}
