namespace Mivotor.DDK.V2.VAS.SmartXPlugIn
{
    using System.Linq;

    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.Components;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.ShutdownComponents;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    using Mivotor.DDK.V2.VAS.SmartXPlugIn.Properties;

    /// <summary>
    /// Represents a Component for shutdown and standby SmartX categories for a device
    /// </summary>
    public class ShutdownStandbySamplerDeviceComponent : ShutdownStandbyDeviceBase
    {
        /// <summary>
        /// The name of the device symbol for the temperature control
        /// </summary>
        private const string SymbolNameTemperature = "Temperature";

        /// <summary>
        /// Initializes a new instance of the <see cref="ShutdownStandbySamplerDeviceComponent"/> class.
        /// </summary>
        /// <param name="plugIn">The plug-in to create the component for</param>
        /// <param name="deviceSymbol">The symbol of the device to create the component for</param>
        /// <param name="shutdownParentSettingsNode">The parent node for the Shutdown settings</param>
        /// <param name="standbyParentSettingsNode">The parent node for the Standby settings</param>
        public ShutdownStandbySamplerDeviceComponent(
            ISmartXPlugIn plugIn,
            ISymbol deviceSymbol,
            ISmartXSettingsNode shutdownParentSettingsNode,
            ISmartXSettingsNode standbyParentSettingsNode)
            : base(plugIn, deviceSymbol, shutdownParentSettingsNode, standbyParentSettingsNode)
        {
        }

        /// <summary>
        /// Creates the components.
        /// </summary>
        public override void CreateComponents()
        {
            // Tasks are added in this order: shared device, then purge, then temperature control.
            CreateSharedDeviceComponents();
            CreateSamplerPurgeComponents();
            CreateTempControlComponents();
        }

        /// <summary>
        /// Creates the shared device components.
        /// </summary>
        private void CreateSharedDeviceComponents()
        {
            // If the device supports the shared settings, create the components
            if (SharedDeviceTask.CanUseTask(DeviceSymbol))
            {
                // The lambda is evaluated later, not here, so it reflects the node's state when
                // steps are generated.
                Shutdown.Tasks.Add(
                    SharedDeviceTask.CreateTaskForShutdown(DeviceSymbol, () => ShutdownParentNode.CanCreateSteps),
                    DeviceCategory.SampleChanger);

                Standby.Tasks.Add(
                    SharedDeviceTask.CreateTaskForShutdown(DeviceSymbol, () => StandbyParentNode.CanCreateSteps),
                    DeviceCategory.SampleChanger);
            }
        }

        /// <summary>
        /// Creates the Sampler purge shutdown components.
        /// </summary>
        private void CreateSamplerPurgeComponents()
        {
            // Every child device of the plug-in symbol with an Inject symbol is included.
            // SamplerPurgeComponent itself skips devices that have no SwitchValve command.
            var devices = DeviceSymbol.Children.OfType<IDevice>().Where(dev => dev.Child("Inject") != null);

            foreach (IDevice device in devices)
            {
                // The instances are not stored. Each registers its task with the given shutdown or
                // standby object and subscribes to base-method changes.
                new SamplerPurgeComponent(Shutdown, device, ShutdownParentNode);
                new SamplerPurgeComponent(Standby, device, StandbyParentNode);
            }
        }

        /// <summary>
        /// Creates the temperature control.
        /// </summary>
        private void CreateTempControlComponents()
        {
            // Temperature components are created only when the device exposes a Temperature
            // symbol.
            if (DeviceSymbol.Child(SymbolNameTemperature) != null)
            {
                var shutdownTempCtrl = new TemperatureControlComponent(
                    Shutdown,
                    this.DeviceSymbol,
                    this.ShutdownParentNode,
                    DeviceCategory.SampleChanger,
                    false);

                // The startup help text is assigned after construction, so shutdown and standby
                // show the same text as startup.
                shutdownTempCtrl.TempCtrlNode.HelpText = Resources.StartupSettingSamplerTempControlHelpText;

                var standbyTempCtrl = new TemperatureControlComponent(
                    this.Standby,
                    this.DeviceSymbol,
                    this.StandbyParentNode,
                    DeviceCategory.SampleChanger,
                    true);

                standbyTempCtrl.TempCtrlNode.HelpText = Resources.StartupSettingSamplerTempControlHelpText;
            }
        }
    }
}
