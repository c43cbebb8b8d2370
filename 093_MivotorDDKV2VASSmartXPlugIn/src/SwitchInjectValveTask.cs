namespace Mivotor.DDK.V2.VAS.SmartXPlugIn
{
    using System;

    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX;
    using Mivotor.Torrerix.DDK.V2.Symbols;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>
    /// Represents a task for switching the inject valve to the inject position prior to desired <see cref="IStage"/> via command step
    /// </summary>
    public class SwitchInjectValveTask : ISmartXTask
    {
        /// <summary>
        /// The device symbol corresponding to <see cref="ICommand"/> that can switch the valve
        /// </summary>
        private const string SymbolNameSwitchValve = "SwitchValve";

        /// <summary>
        /// Device symbol name corresponding to <see cref="ICommand"/> that can delay commands 
        /// </summary>
        private const string SymbolNameDelay = "Delay";
        
        /// <summary>
        /// The delay time in seconds to wait after switching the injection valve to inject, and before moving onto the next stage
        /// </summary>
        private const double SwitchDelayTimeSeconds = 10;

        /// <summary>
        /// The command used to switch the valve
        /// </summary>
        private readonly ICommand m_SwitchValve;

        /// <summary>
        /// Initializes a new instance of the <see cref="SwitchInjectValveTask"/> class.
        /// </summary>
        /// <param name="device">The device to create the task for</param>
        public SwitchInjectValveTask(ISymbol device)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }
            // Unlike SamplerPurgeTask, a device without a SwitchValve command fails construction
            // here instead of leaving the command null.
            m_SwitchValve = device.Child(SymbolNameSwitchValve) as ICommand;
            if (m_SwitchValve == null)
            {
                throw new ArgumentException("Device must have a SwitchValve command", "device");
            }
        }

        /// <summary>
        /// Called by a SmartX initiate method generator during stage definition phase,
        /// to request registration for stages to be detected.
        /// </summary>
        /// <param name="args">Parameters to provide information for required functions.</param>
        public void OnDefineStages(SmartXDefineStageArgs args)
        {
            // The Equilibration stage is registered with zero duration, so this task requests no
            // extra time.
            args.RegisterStage(SmartStartupStage.Equilibration, MethodTime.Zero);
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
        }

        /// <summary>
        /// Gets a value indicating whether the instance can create steps.
        /// </summary>
        /// <value><c>true</c> if this instance can create steps; otherwise, <c>false</c>.</value>
        public bool CanCreateSteps
        {
            get
            {
                // There is no setting to depend on, so this always reports that steps can be
                // created.
                return true;
            }
        }
    }
}
