namespace Mivotor.DDK.V2.VAS.SmartXPlugIn
{
    using System;
    using System.Globalization;

    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX;
    using Mivotor.Torrerix.DDK.V2.Symbols;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>
    /// Represents a task that purges the sampler during shutdown
    /// </summary>
    public class SamplerPurgeTask : ISmartXTask
    {
        /// <summary>
        /// Device symbol name: SwitchValve command
        /// </summary>
        private const string SwitchValveSymbolName = "SwitchValve";

        /// <summary>
        /// The device symbol name Ready
        /// </summary>
        private const string ReadySymbolName = "Ready";

        /// <summary>
        /// Device symbol name: Wait command
        /// </summary>
        private const string WaitSymbolName = "Wait";

        /// <summary>
        /// Device symbol name: Delay command
        /// </summary>
        private const string SymbolNameDelay = "Delay";

        /// <summary>
        /// Initializes a new instance of the <see cref="SamplerPurgeTask"/> class.
        /// </summary>
        /// <param name="deviceSymbol">The device symbol to create the task for</param>
        /// <param name="purgeDurationSetting">The setting node containing the purge duration [min]</param>
        public SamplerPurgeTask(ISymbol deviceSymbol, ISmartXValueNode purgeDurationSetting)
        {
            if (deviceSymbol == null)
            {
                throw new ArgumentNullException("deviceSymbol");
            }

            if (purgeDurationSetting == null)
            {
                throw new ArgumentNullException("purgeDurationSetting");
            }

            DeviceSymbol = deviceSymbol;
            PurgeDurationSetting = purgeDurationSetting;

            // The as-cast gives null when the device has no SwitchValve command. Components
            // therefore check CanUseTask before creating this task.
            SwitchValveCommand = DeviceSymbol.Child(SwitchValveSymbolName) as ICommand;
        }

        /// <summary>
        /// Gets the device symbol
        /// </summary>
        private ISymbol DeviceSymbol { get; set; }

        /// <summary>
        /// Gets the setting node containing the purge duration
        /// </summary>
        private ISmartXValueNode PurgeDurationSetting { get; set; }

        /// <summary>
        /// Gets the symbol to switch the valve
        /// </summary>
        private ICommand SwitchValveCommand { get; set; }

        /// <summary>
        /// Determines whether the task can be used with the samplerDevice.
        /// </summary>
        /// <param name="samplerDevice">The samplerDevice to check against</param>
        /// <returns>True if the task can be used with the samplerDevice, otherwise false</returns>
        public static bool CanUseTask(ISymbol samplerDevice)
        {
            if (samplerDevice == null)
            {
                return false;
            }

            // Same lookup as the constructor, so a true result means SwitchValveCommand will not
            // be null.
            return samplerDevice.Child(SwitchValveSymbolName) is ICommand;
        }

        /// <summary>
        /// Called by a SmartX initiate method generator during stage definition phase,
        /// to request registration for stages to be detected.
        /// </summary>
        /// <param name="args">Parameters to provide information for required functions.</param>
        public void OnDefineStages(SmartXDefineStageArgs args)
        {
            // The duration is read at stage definition, not at construction, so the current value
            // is used. The shutdown stage is registered with the full purge length.
            MethodTime purgeDuration = MethodTime.FromMinutes(PurgeDurationSetting.ValueAsDouble.Value);
            args.RegisterStage(SmartShutdownStage.Shutdown, purgeDuration);
        }

        /// <summary>
        /// Called by a SmartX initiate method generator during steps creation phase.  
        /// Use the step creation methods provided in the IEditSmartXMethod interface (first parameter in the SmartXCreateStepsArgs object),
        /// and specify the stage returned by the stage definition phase (second parameter in the SmartXCreateStepsArgs object),
        /// to create specific steps required for the task to perform. 
        /// </summary>
        /// <param name="args">Parameters to provide information for required functions.</param>
        public void OnCreateSteps(SmartXCreateStepsArgs args)
        {
            IEditSmartXMethod smartXEditor = args.Method;
            IStage stage = args.Stage;

            // Add the command to the first time step
            ITimeStep timeStep = stage.TimeSteps[0];
            string readyCondition = string.Format("{0}.{1}", DeviceSymbol.Path, ReadySymbolName);
            // Steps are added in order to the same time step: wait until the device is Ready,
            // switch the valve, then delay for the purge time.
            args.Method.AddSystemCommandStep(stage.TimeSteps[0], WaitSymbolName, readyCondition);

            // Switch the valve to the inject position
            smartXEditor.AddCommandStep(timeStep, SwitchValveCommand, "Position=Inject");

            // Add the delay command to keep the valve open for the purge time
            ICommand delaySymbol = smartXEditor.SymbolTable.Child(SymbolNameDelay) as ICommand;
            // Delay takes seconds: 1 min gives 60 and 2.5 min gives 150.
            double delaySeconds = PurgeDurationSetting.ValueAsDouble.Value * 60d; // PurgeDuration is in minutes, we need seconds
            // Invariant culture keeps '.' as the decimal separator, so the value is written as
            // 150.5 and not 150,5 under a culture that uses commas.
            smartXEditor.AddCommandStep(timeStep, delaySymbol, delaySeconds.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Gets a value indicating whether the instance can create steps.
        /// </summary>
        /// <value><c>true</c> if this instance can create steps; otherwise, <c>false</c>.</value>
        public bool CanCreateSteps
        {
            get
            {
                // Delegates to the duration node, so the task creates steps exactly when that node
                // can.
                return PurgeDurationSetting.CanCreateSteps;
            }
        }
    }
}
