namespace Mivotor.DDK.V2.VAS.SmartXPlugIn
{
    using System.Collections.Generic;
    using System.Linq;

    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.Components;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.StartupComponents;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    using Mivotor.DDK.V2.VAS.SmartXPlugIn.Properties;

    /// <summary>
    /// Represents a Component for settings a device can have at startup
    /// </summary>
    public class StartupSamplerDeviceComponent : StartupDeviceBase
    {
        /// <summary>
        /// The SmartX category of the device
        /// </summary>
        private const DeviceCategory Category = DeviceCategory.SampleChanger;

        /// <summary>
        /// Initializes a new instance of the <see cref="StartupSamplerDeviceComponent"/> class.
        /// </summary>
        /// <param name="startup">The SmartX Startup to create the component for</param>
        /// <param name="deviceSymbol">The symbol of the device to create the component for</param>
        /// <param name="parentSettingsNode">The parent node for the settings</param>
        /// <param name="defaultPropertyValues">The default property values</param>
        public StartupSamplerDeviceComponent(
            ISmartStartup startup,
            ISymbol deviceSymbol,
            ISmartXSettingsNode parentSettingsNode,
            IDictionary<string, double> defaultPropertyValues)
            : base(startup)
        {
            // No null checks here. CreateComponents dereferences DeviceSymbol, so it must not be
            // null.
            DeviceSymbol = deviceSymbol;
            DeviceNode = parentSettingsNode;
            DefaultPropertyValues = defaultPropertyValues;
        }

        /// <summary>
        /// Creates the components.
        /// </summary>
        public override void CreateComponents()
        {
            CreateTemperatureComponents();
            CreateChannelComponents();
        }

        private void CreateTemperatureComponents()
        {
            // Inside this class the nested SymbolName shadows the namespace-level class of the
            // same name. Both define Temperature as "Temperature".
            if (DeviceSymbol.Child(SymbolName.Temperature) != null)
            {
                TemperatureControlSettings tempCtrlSettings = new TemperatureControlSettings(
                          SmartX,
                          DeviceNode,
                          DeviceSymbol,
                          DeviceSymbol.Child(SymbolName.Temperature));

                // Shown as a regular setting rather than an advanced one.
                tempCtrlSettings.TempCtrl.IsAdvancedSetting = false;

                tempCtrlSettings.TempCtrl.HelpText = Resources.StartupSettingSamplerTempControlHelpText;

                // Unlike the channel tasks below, this task is added with StartupScope.Always and
                // is bound to the SampleChanger stage name as a string.
                Tasks.Add(new TemperatureControlTask(tempCtrlSettings, SmartStartupStage.SampleChanger.ToString()), DeviceCategory.SampleChanger, StartupScope.Always);
            }
        }

        private void CreateChannelComponents()
        {
            // One acquisition task is added per qualifying channel. None are added when the device
            // has no such channels.
            foreach (ISymbol channelSymbol in GetChannels())
            {
                // Channel Task
                Tasks.Add(new AcquisitionTask(DeviceNode, channelSymbol), DeviceCategory.SampleChanger);
            }
        }

        /// <summary>
        /// Gets a collection of the channel symbols in the device
        /// </summary>
        /// <returns>A collection of channel symbols</returns>
        private IEnumerable<ISymbol> GetChannels()
        {
            // Only analog channels with audit level Standard or higher are returned. The iterator
            // is lazy, so the filter runs only when the caller enumerates it.
            foreach (
                ISymbol symbol in DeviceSymbol.ChildrenOfType(SymbolType.AnalogChannel)
                    .Where(sym => sym.AuditLevel >= AuditLevel.Standard))
            {
                yield return symbol;
            }
        }

        /// <summary>
        /// Gets the symbol of the device to create the component for
        /// </summary>
        private ISymbol DeviceSymbol { get; set; }

        /// <summary>
        /// Gets the parent node for the settings
        /// </summary>
        private ISmartXSettingsNode DeviceNode { get; set; }

        /// <summary>
        /// Gets the default property values
        /// </summary>
        private IDictionary<string, double> DefaultPropertyValues { get; set; }

        /// <summary>
        /// Names of the device properties used by this component
        /// </summary>
        internal static class SymbolName
        {
            /// <summary>
            /// The Temperature device symbol name
            /// </summary>
            public const string Temperature = "Temperature";

            /// <summary>
            /// The split loop volume symbol name
            /// </summary>
            public const string Volume = "Volume";

            /// <summary>
            /// The dispense speed device symbol name
            /// </summary>
            public const string DispSpeed = "DispSpeed";

            /// <summary>
            /// The wash speed device symbol name
            /// </summary>
            public const string WashSpeed = "WashSpeed";

            /// <summary>
            /// The waste speed device symbol name
            /// </summary>
            public const string WasteSpeed = "WasteSpeed";

            /// <summary>
            /// The SyringeVolume device symbol name
            /// </summary>
            public const string SyringeVolume = "Syringe";

            /// <summary>
            /// The Switch valve device symbol name
            /// </summary>
            public const string SwitchValve = "SwitchValve";
        }
    }
}
