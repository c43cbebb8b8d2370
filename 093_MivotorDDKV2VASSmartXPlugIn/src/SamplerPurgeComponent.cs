namespace Mivotor.DDK.V2.VAS.SmartXPlugIn
{
    using System;
    using System.Linq;

    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.ShutdownComponents;
    using Mivotor.Torrerix.DDK.V2.Symbols;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    using Mivotor.DDK.V2.VAS.SmartXPlugIn.Properties;

    /// <summary>
    /// Represents a Component that provides the sampler purge settings and task
    /// </summary>
    internal class SamplerPurgeComponent : ShutdownComponentBase
    {
        /// <summary>
        /// The default purge duration in minutes
        /// </summary>
        private const double DefaultPurgeDurationMinutes = 1;

        /// <summary>
        /// The shutdown/standby category containing the settings
        /// </summary>
        private ISmartXCategoryNode m_CategoryNode;

        /// <summary>
        /// Initializes a new instance of the <see cref="SamplerPurgeComponent"/> class.
        /// </summary>
        /// <param name="smartX">The SmartX to create the component for</param>
        /// <param name="deviceSymbol">The symbol of the device to create the component for</param>
        /// <param name="parentNode">The parent node for the settings</param>
        public SamplerPurgeComponent(ISmartX smartX, ISymbol deviceSymbol, ISmartXSettingsNode parentNode)
            : base(smartX)
        {
            // Both arguments are checked before anything is stored, since CreateComponents and the
            // event handler dereference them.
            if (deviceSymbol == null)
            {
                throw new ArgumentNullException("deviceSymbol");
            }
            if (parentNode == null)
            {
                throw new ArgumentNullException("parentNode");
            }

            DeviceSymbol = deviceSymbol;
            ParentNode = parentNode;
            // Must be set before CreateComponents, because it becomes the initial value of the
            // duration parameter node.
            PurgeDurationMinutes = DefaultPurgeDurationMinutes;

            CreateComponents();

            // When the base method changes, the category's enabled state is recomputed so it
            // follows the method's current Inject step.
            smartX.PlugIn.BaseMethodChanged += OnBaseMethodChanged;
        }

        /// <summary>
        /// Creates the components.
        /// </summary>
        public void CreateComponents()
        {
            // Without a SwitchValve command on the device, neither settings nor task are created,
            // and the component adds nothing.
            if (SamplerPurgeTask.CanUseTask(DeviceSymbol))
            {
                // Settings come before the task, because the task is built with the duration node
                // that CreateSettings assigns.
                CreateSettings();
                CreateTasks();
            }
        }

        /// <summary>
        /// Gets the symbol of the device to create the component for
        /// </summary>
        private ISymbol DeviceSymbol { get; set; }

        /// <summary>
        /// Gets the parent node for the settings
        /// </summary>
        private ISmartXSettingsNode ParentNode { get; set; }

        /// <summary>
        /// Gets the parameter node containing the purge duration
        /// </summary>
        private ISmartXParameterNode PurgeDurationSetting { get; set; }

        /// <summary>
        /// Gets or sets the purge duration in minutes
        /// </summary>
        private double PurgeDurationMinutes { get; set; }

        /// <summary>
        /// Creates the settings.
        /// </summary>
        private void CreateSettings()
        {
            string displayName = string.Format(Resources.ShutdownSamplerPurgeDisplayName, DeviceSymbol);

            // The ID combines the device symbol with a fixed name, so each device gets its own
            // category.
            m_CategoryNode = Settings.CreateCategoryNode(new SettingsID(DeviceSymbol, "PurgeSamplerCategory"), displayName);
            m_CategoryNode.HelpText = Resources.ShutdownSamplerPurgeHelpText;

            m_CategoryNode.IsAdvancedSetting = false;
            m_CategoryNode.SetSelectable(true);

            ParentNode.Children.Add(m_CategoryNode);

            // The duration is limited to 0–1000 min. The task converts it to seconds, so the upper
            // end gives a 60000 s delay.
            IRange<double> range = Settings.CreateRange(0, 1000);
            ITypeNumeric type = Settings.CreateNumericType(range, 3, "min");

            PurgeDurationSetting = Settings.CreateParameterNode(
                new SettingsID(DeviceSymbol, "PurgeSampler"),
                Resources.ShutdownSamplerPurgeDurationDisplayName,
                type,
                PurgeDurationMinutes);

            m_CategoryNode.Children.Add(PurgeDurationSetting);

            // Update the initial enabled state of the category
            UpdateActiveSampler();
        }

        /// <summary>
        /// Updates the enabled state of the category node based on whether the device is the active sampler
        /// </summary>
        private void UpdateActiveSampler()
        {
            // Enabled is written only when it changes, so method changes that give the same result
            // leave the node untouched.
            bool newState = IsActiveSampler();

            if (newState != m_CategoryNode.Enabled)
            {
                m_CategoryNode.Enabled = newState;
            }
        }

        /// <summary>
        /// Determines if the injector is the active sampler in the instrument method
        /// </summary>
        /// <returns>True (enabled) if the injector is the device used in a Inject command in the method, otherwise false (disabled)</returns>
        private bool IsActiveSampler()
        {
            // Only the first Inject command step is examined, matched by name regardless of case.
            // With no Inject step the category is disabled.
            var injectCommands = ParentNode.BaseMethod.GetAllSymbolSteps().OfType<ICommandStep>()
                .FirstOrDefault(step => step.Symbol.Name.Equals("Inject", StringComparison.InvariantCultureIgnoreCase));
            // The category is enabled only for the device that owns that first Inject command.
            return injectCommands != null && injectCommands.Symbol.Parent == DeviceSymbol;
        }

        /// <summary>
        /// Creates the tasks.
        /// </summary>
        private void CreateTasks()
        {
            // The task reads the node's value when steps are generated, so later edits by the user
            // are picked up.
            Tasks.Add(new SamplerPurgeTask(DeviceSymbol, PurgeDurationSetting), DeviceCategory.SampleChanger);
        }

        /// <summary>
        /// Called when the base method has changed
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">The event context</param>
        private void OnBaseMethodChanged(object sender, SmartXMethodChangedArgs e)
        {
            if (m_CategoryNode != null)
            {
                UpdateActiveSampler();
            }
        }
    }
}
