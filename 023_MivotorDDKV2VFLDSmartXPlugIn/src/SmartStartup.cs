/*
 * Registers the detector with the SmartX startup settings and adds three startup tasks. They cover
 * acquisition on the flow cell, flow cell temperature control, and a wait until the flow cell
 * reports temperature ready. SmartStartup registers the device node first and then builds
 * everything in its constructor. The node's default selection follows the plug-in's cached
 * channel-usage flag. WaitTempReadyTask adds no steps of its own; instead it attaches the Ready
 * property to the system WaitFor task.
 */
using System;
using Mivotor.Torrerix.DDK.V2.ChecklistFramework;
using Mivotor.Torrerix.DDK.V2.Driver;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.Components;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.StartupComponents;

namespace Mivotor.DDK.V2.VFLD.SmartXPlugIn
{
    class SmartStartup : StartupComponentBase
    {
        #region Data member

        private const DeviceCategory Category = DeviceCategory.DIODE_ARRAY_DETECTOR_COMPATIBLE;
        private ISymbol m_DeviceSymbol;
        private ISymbol m_FlowCell;
        private ISmartXSettingsNode m_DeviceNode;
        private PlugIn m_PlugIn;

        #endregion Data member

        #region Constructor

        public SmartStartup(PlugIn plugIn) : base(plugIn.SmartXPlugIn.SmartStartup)
        {
            m_PlugIn = plugIn;
            m_DeviceSymbol = plugIn.SmartXPlugIn.Symbol;
            // Every task below receives this node, so registration must happen before
            // CreateComponents runs.
            m_DeviceNode = SmartX.Settings.RegisterDevice(Category, m_DeviceSymbol);

            m_DeviceNode.OnUpdateSelected += DeviceNode_OnUpdateSelected;

            CreateComponents();
        }

        private void CreateComponents()
        {
            // Assigned before CreateTemperatureComponents, which reads the TempCtrl and
            // Temperature.Nominal children of this symbol.
            m_FlowCell = PlugIn.GetFlowCellSymbol(m_DeviceSymbol);

            Tasks.Add(new AcquisitionTask(m_DeviceNode, m_FlowCell), Category, StartupScope.Device);

            CreateTemperatureComponents();
        }

        private void CreateTemperatureComponents()
        {
            // Each "as" cast gives null when the child is missing or not an INumericProperty; only
            // the resulting TempCtrl setting is checked below.
            var tempDescription = new TemperatureControlDescription()
            {
                TempCtrl = new NumericPropertyDescription(m_FlowCell.Child(SymbolName.TempCtrl) as INumericProperty, Properties.Resources.StartupParameterFlowCellTempControl),
                Nominal = new NumericPropertyDescription(m_FlowCell.Child(SymbolName.NominalTemp) as INumericProperty, Properties.Resources.StartupParameterFlowCellNominalTemp),
            };

            var tempSettings = new TemperatureControlSettings(SmartX, m_DeviceNode, tempDescription);

            // Throwing here aborts construction, and with it plug-in initialization, for a flow
            // cell whose TempCtrl setting is absent.
            if (tempSettings.TempCtrl == null)
                throw new InvalidOperationException($"Expected property '{SymbolName.TempCtrl} not found'. This FLD-3000 driver version is not supported by SmartX.");

            // Makes temperature control visible without opening the advanced settings.
            tempSettings.TempCtrl.IsAdvancedSetting = false;

            // Control runs in the Equilibration stage. The following wait is enabled only while
            // the TempCtrl setting can create steps, so turning temperature control off also drops
            // the wait.
            Tasks.Add(new TemperatureControlTask(tempSettings, SmartStartupStage.Equilibration.ToString()), Category, StartupScope.StandbyRamp);

            //wait for temperature ready
            Tasks.Add(new WaitTempReadyTask(m_FlowCell, () => tempSettings.TempCtrl.CanCreateSteps), Category, StartupScope.StandbyRamp);
        }

        private void DeviceNode_OnUpdateSelected(object sender, SmartXUpdateValueArgs e)
        {
            // Uses the flag PlugIn recomputes on each base-method change, so the default reflects
            // the latest method.
            m_DeviceNode.UpdateDefaultSelected(m_PlugIn.IsAnyChannelUsed());
        }

        #endregion Constructor
    }

    class WaitTempReadyTask : ISmartXTask
    {
        // Temp Ready is named 'Ready' in FLD-3000
        const string TemperatureReadySymbolName = "Ready";

        #region data member

        private Func<bool> m_EnabledFunc;
        /// <summary>
        /// Null when the flow cell has no numeric child named Ready; it is handed to the compare
        /// clause unchanged.
        /// </summary>
        private INumericProperty m_TempReadyProperty;

        #endregion data members

        #region constructor

        public WaitTempReadyTask(ISymbol flowCell, Func<bool> enabledFunc)
        {
            m_EnabledFunc = enabledFunc;
            m_TempReadyProperty = flowCell.Child(TemperatureReadySymbolName) as INumericProperty;
        }

        #endregion constructor

        #region methods

        /// <summary>
        /// The wait becomes a compare clause on the shared WaitFor system task rather than a stage
        /// of its own.
        /// </summary>
        public void OnDefineStages(SmartXDefineStageArgs args)
        {
            (args.SystemTasks.Find(SystemTaskId.WaitFor) as ICommonWaitTask).AddCompareClause(m_TempReadyProperty);
        }

        /// <summary>
        /// Intentionally empty: the readiness wait is carried entirely by the WaitFor clause added
        /// in OnDefineStages.
        /// </summary>
        public void OnCreateSteps(SmartXCreateStepsArgs args)
        {
        }

        /// <summary>
        /// Evaluated on each query, so it tracks the TempCtrl setting's current ability to create
        /// steps.
        /// </summary>
        public bool CanCreateSteps => m_EnabledFunc();

        #endregion methods
    }
}
