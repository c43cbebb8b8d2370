/*
 * Adds the flow cell temperature settings to the SmartX standby section and a shutdown task that
 * sets the flow cell temperature control to 0. SmartShutdown finds the flow cell and its
 * properties from the device symbol, then builds both parts in CreateComponents. The base class
 * receives the plug-in's IsAnyChannelUsed delegate. SwitchFlowCellTempOffTask registers the
 * Standby stage at time zero and adds its step only while the shutdown node can create steps.
 */
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.SmartX.ShutdownComponents;
using Mivotor.Torrerix.DDK.V2.Symbols;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using System;

namespace Mivotor.DDK.V2.VFLD.SmartXPlugIn
{
    class SmartShutdown : ShutdownStandbyDeviceBase
    {
        #region data members

        private const DeviceCategory Category = DeviceCategory.DIODE_ARRAY_DETECTOR_COMPATIBLE;
        private INumericProperty m_FlowCellNominalTemp;
        private INumericProperty m_FlowCellTempCtrl;
        private ISymbol m_FlowCell;

        #endregion data members

        #region constructor

        public SmartShutdown(PlugIn plugIn) : base(plugIn.SmartXPlugIn, plugIn.SmartXPlugIn.Symbol, DeviceCategory.DIODE_ARRAY_DETECTOR_COMPATIBLE, plugIn.IsAnyChannelUsed)
        {
            m_FlowCell = PlugIn.GetFlowCellSymbol(DeviceSymbol);
            m_FlowCellTempCtrl = m_FlowCell.Child(SymbolName.TempCtrl) as INumericProperty;
            m_FlowCellNominalTemp = m_FlowCell.Child(SymbolName.NominalTemp) as INumericProperty;
            // Runs last because both builders read m_FlowCell and m_FlowCellTempCtrl, which are
            // set just above.
            CreateComponents();
        }

        #endregion constructor

        #region methods

        private void CreateStandbyComponents()
        {
            // The component is not kept; the only change made to it is moving its TempCtrl node
            // out of the advanced settings.
            new TemperatureControlComponent(Standby, m_FlowCell, StandbyParentNode, Category, false).TempCtrlNode.IsAdvancedSetting = false;
        }

        private void CreateShutdownComponents()
        {
            // The lambda is evaluated each time SmartX asks, so the task follows the shutdown
            // node's current state rather than its state at construction.
            ShutdownTasks.Add(new SwitchFlowCellTempOffTask(() => ShutdownParentNode.CanCreateSteps, m_FlowCellTempCtrl), Category);
        }

        public override void CreateComponents()
        {
            CreateStandbyComponents();
            CreateShutdownComponents();
        }

        #endregion methods
    }

    class SwitchFlowCellTempOffTask : ISmartXTask
    {
        /// <summary>
        /// Written to the TempCtrl property as the step value, which switches flow cell temperature
        /// control off.
        /// </summary>
        private const double TempOffValue = 0;
        private Func<bool> m_EnableFunc;
        private INumericProperty m_TempControlProperty;

        internal SwitchFlowCellTempOffTask(Func<bool> enableFunc, INumericProperty tempCtrlProperty)
        {
            m_EnableFunc = enableFunc;
            m_TempControlProperty = tempCtrlProperty;
        }

        public bool CanCreateSteps => m_EnableFunc();

        public void OnCreateSteps(SmartXCreateStepsArgs args)
        {
            args.Method.AddPropertyStep(args.Stage, m_TempControlProperty, TempOffValue);
        }

        public void OnDefineStages(SmartXDefineStageArgs args)
        {
            // The property step lands in the Standby stage, registered at MethodTime.Zero.
            args.RegisterStage(SmartShutdownStage.Standby, MethodTime.Zero);
        }
    }

}
