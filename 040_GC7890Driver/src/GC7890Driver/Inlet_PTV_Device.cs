/*
 * Builds one inlet's method setpoints as DDK symbols on top of those that InletDevice creates, and
 * checks them during preflight. The setpoints are injection mode, split ratio, pulse, gas saver,
 * purge and solvent vent. CreateCmSymbols lets the base class create its symbols first, then calls
 * the private Create methods in a fixed order. Each of those methods builds one symbol with limits
 * from the inlet's extended configuration, binds it to a path under GC_Method.GC.Inlet[m_StrPos]
 * and gives it a starting value. The gas-saver flow and time symbols hang on the gas-saver on/off
 * symbol. At preflight, the ready check passes each mode-bound setpoint, with the modes it belongs
 * to, to Preflighting.SetOnlyInCertainModes.
 */
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using GC7890ConfigHelper;
using System;
using InstData = Agilent.Analytical.WS7890.InstData;

namespace GC7890Driver
{
    /// <summary>
    /// Inlet device supporting five injection modes; every field below stays null until
    /// CreateCmSymbols has run.
    /// </summary>
    class Inlet_PTV_Device : InletDevice
    {
        /// <summary>
        /// Injection mode; its IntProperty is the mode compared against the listed modes in every
        /// SetOnlyInCertainModes call of PreflightEndReadyCheck.
        /// </summary>
        protected CmIntSymbol m_Mode;
        protected CmDoubleSymbol m_SplitRatio;
        protected CmDoubleSymbol m_PulsePressure;
        protected CmDoubleSymbol m_PulseTime;
        /// <summary>
        /// On/off state that the gas-saver flow and time symbols are attached to in
        /// CreateCmSymbols, so it must be created before them.
        /// </summary>
        protected CmOnOffSymbol m_GasSaver;
        protected CmDoubleSymbol m_GasSaverFlow;
        protected CmDoubleSymbol m_GasSaverTime;
        protected CmDoubleSymbol m_PurgeFlow;
        protected CmDoubleSymbol m_PurgeTime;
        protected CmDoubleSymbol m_VentEndTime;
        protected CmDoubleSymbol m_VentFlow;
        protected CmDoubleSymbol m_VentPressure;

        /// <summary>
        /// Creates no symbols itself; CreateCmSymbols has to be called before any symbol field or
        /// preflight override is used.
        /// </summary>
        public Inlet_PTV_Device(IDDK ddk, InletConfig InletCfg, DeviceManager DeviceMgr)
            : base(ddk, InletCfg, DeviceMgr)
        {
        }

        public override bool CreateCmSymbols(IDevice ParentDevice)
        {
            // If the base class fails, this method returns at once and none of this inlet's own
            // symbols are created.
            if (!base.CreateCmSymbols(ParentDevice))
                return false;

            // Any exception from the steps below is traced and turned into false; symbols created
            // before the failing step stay assigned.
            try
            {
                CreateMode();
                CreateSplitRatio();
                CreatePulsePressure();
                CreatePulseTime();
                // CreateGasSaver must come before both Attach calls, because the callbacks are
                // bound to the m_GasSaver instance and a null field would throw into the catch
                // below.
                CreateGasSaver();
                CreateGasSaverFlow();
                // Ties the flow symbol to the gas-saver symbol's on/off callback with the ON state
                // as the dependency value.
                m_GasSaverFlow.Attach(new DependendPropertyCallback(m_GasSaver.OnPropertyCallback_OnOff),
                    Agilent.Analytical.WS7890.Client.OnOffState.ON);
                CreateGasSaverTime();
                // Same dependency as for the flow, for the gas-saver time.
                m_GasSaverTime.Attach(new DependendPropertyCallback(m_GasSaver.OnPropertyCallback_OnOff),
                    Agilent.Analytical.WS7890.Client.OnOffState.ON);
                CreatePurgeFlow();
                CreatePurgeTime();
                CreateVentEndTime();
                CreateVentFlow();
                CreateVentPressure();
                // Runs only after every symbol was built, so a failure above leaves m_TypeID
                // untouched by this method.
                m_TypeID.InitialUpdate(4);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
                return false;
            }

            return true;
        }

        private void CreateMode()
        {
            // Display texts paired by index with vals below; the two arrays must keep the same
            // length and order.
            var txts = new string[]
            {
                "Split",
                "Splitless",
                "PulsedSplit",
                "PulsedSplitless",
                "SolventVent"
            };
            // The last entry is the vent-exit mode, which the texts list as SolventVent and the
            // ready check uses for the vent setpoints.
            var vals = new int[]
            {
                (int)Agilent.Analytical.WS7890.InstData.InjOperationMode.InjMode_Split,
                (int)Agilent.Analytical.WS7890.InstData.InjOperationMode.InjMode_SplitLess,
                (int)Agilent.Analytical.WS7890.InstData.InjOperationMode.InjMode_PulsedSplit,
                (int)Agilent.Analytical.WS7890.InstData.InjOperationMode.InjMode_PulsedSplitLess,
                (int)Agilent.Analytical.WS7890.InstData.InjOperationMode.InjMode_VentExit
            };

            // The lower and upper limits are the first and last elements of vals, so the array
            // order sets the range; a new mode belongs at an end or between them.
            m_Mode = new CmIntSymbol(m_DDK,
                m_DdkDevicePointer,
                null,
                "Mode",
                GC7890Driver.Properties.InletResources.HID_VI_MODE,
                vals[0],
                vals[vals.Length - 1],
                "",
                txts,
                vals);
            // Both arguments get the same method path, indexed by this inlet's position string
            // m_StrPos.
            m_Mode.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.Mode",
                "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.Mode");
            m_Mode.CustomizeSymbol(true);
            // Starts at the raw integer 1, which is not read from vals.
            m_Mode.InitialUpdate(1);
        }

        private void CreateSplitRatio()
        {
            // Unitless ratio (empty unit string) with limits from the extended configuration; the
            // cast to ExtendedConfig throws if the configuration has another type, and
            // CreateCmSymbols catches that.
            m_SplitRatio = new CmDoubleSymbol(m_DDK,
                m_DdkDevicePointer,
                null,
                "SplitRatio",
                GC7890Driver.Properties.InletResources.HID_SPLITRATIO,
                Config.ExtendedConfiguration.MinSplitRatio,
                Config.ExtendedConfiguration.MaxSplitRatio,
                1,
                "",
                null,
                null,
                m_DeviceManager.GetInstrumentMap(((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));
            // Path under Setpoints.Operation, the same branch that the mode, pulse, purge and vent
            // setpoints use.
            m_SplitRatio.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.SplitRatio",
                "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.SplitRatio");
            m_SplitRatio.CustomizeSymbol(true);
            // The only setpoint here that starts at 1.00 rather than 0.0 or 0.
            m_SplitRatio.InitialUpdate(1.00);
        }

        private void CreatePurgeFlow()
        {
            // Uses the base class flow unit; the instrument map comes from the device manager for
            // the instrument this inlet is installed on.
            m_PurgeFlow = new CmDoubleSymbol(m_DDK,
                m_DdkDevicePointer,
                null,
                "PurgeFlow",
                GC7890Driver.Properties.InletResources.HID_PURGEFLOW,
                Config.ExtendedConfiguration.MinPurgeFlow,
                Config.ExtendedConfiguration.MaxPurgeFlow,
                1,
                SymbolUnitFlow,
                null,
                null,
                m_DeviceManager.GetInstrumentMap(((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));
            m_PurgeFlow.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.PurgeFlow",
                "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.PurgeFlow");
            m_PurgeFlow.CustomizeSymbol(true);
            m_PurgeFlow.InitialUpdate(0.0);
        }

        private void CreatePurgeTime()
        {
            // Time in minutes, with its own min and max pair from the extended configuration.
            m_PurgeTime = new CmDoubleSymbol(m_DDK,
                m_DdkDevicePointer,
                null,
                "PurgeTime",
                GC7890Driver.Properties.InletResources.HID_PURGETIME,
                Config.ExtendedConfiguration.MinPurgeTime,
                Config.ExtendedConfiguration.MaxPurgeTime,
                2,
                "min",
                null,
                null,
                m_DeviceManager.GetInstrumentMap(((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));
            m_PurgeTime.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.PurgeTime",
                "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.PurgeTime");
            m_PurgeTime.CustomizeSymbol(true);
            m_PurgeTime.InitialUpdate(0.0);
        }

        private void CreatePulsePressure()
        {
            // Takes the general MinPressure and MaxPressure limits, not a pulse-specific pair, and
            // the base pressure unit.
            m_PulsePressure = new CmDoubleSymbol(m_DDK,
                m_DdkDevicePointer,
                null,
                "PulsePressure",
                GC7890Driver.Properties.InletResources.HID_PULSEPRESSURE,
                Config.ExtendedConfiguration.MinPressure,
                Config.ExtendedConfiguration.MaxPressure,
                2,
                SymbolUnitPressure,
                null,
                null,
                m_DeviceManager.GetInstrumentMap(((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));
            m_PulsePressure.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.PulsePressure",
                "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.PulsePressure");
            m_PulsePressure.CustomizeSymbol(true);
            m_PulsePressure.InitialUpdate(0.0);
        }

        private void CreatePulseTime()
        {
            // Minutes, limited by MinPulseTime and MaxPulseTime.
            m_PulseTime = new CmDoubleSymbol(m_DDK,
                m_DdkDevicePointer,
                null,
                "PulseTime",
                GC7890Driver.Properties.InletResources.HID_PULSETIME,
                Config.ExtendedConfiguration.MinPulseTime,
                Config.ExtendedConfiguration.MaxPulseTime,
                2,
                "min",
                null,
                null,
                m_DeviceManager.GetInstrumentMap(((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));
            m_PulseTime.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.PulseTime",
                "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.PulseTime");
            m_PulseTime.CustomizeSymbol(true);
            m_PulseTime.InitialUpdate(0.0);
        }

        private void CreateGasSaver()
        {
            // On/off symbol with no limits, unit or instrument map, unlike the double symbols.
            m_GasSaver = new CmOnOffSymbol(m_DDK,
                m_DdkDevicePointer,
                "GasSaver",
                GC7890Driver.Properties.InletResources.HID_GASSAVER);
            // Stored under Setpoints.GasSaver rather than Setpoints.Operation, like the two
            // dependent gas-saver symbols.
            m_GasSaver.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.GasSaver.State",
                "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.GasSaver.State");
            m_GasSaver.CustomizeSymbol(true);
            // Starts at 0, the off state that the dependent flow and time symbols are compared
            // with.
            m_GasSaver.InitialUpdate(0);
        }

        private void CreateGasSaverFlow()
        {
            // Flow limits from MinGasSaverFlow and MaxGasSaverFlow, with the base flow unit.
            m_GasSaverFlow = new CmDoubleSymbol(m_DDK,
                m_DdkDevicePointer,
                null,
                "GasSaverFlow",
                GC7890Driver.Properties.InletResources.HID_GASSAVERFLOW,
                Config.ExtendedConfiguration.MinGasSaverFlow,
                Config.ExtendedConfiguration.MaxGasSaverFlow,
                2,
                SymbolUnitFlow,
                null,
                null,
                m_DeviceManager.GetInstrumentMap(((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));
            m_GasSaverFlow.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.GasSaver.Flow",
                "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.GasSaver.Flow");
            m_GasSaverFlow.CustomizeSymbol(true);
            m_GasSaverFlow.InitialUpdate(0.0);
        }

        private void CreateGasSaverTime()
        {
            // Minutes, limited by MinGasSaverTime and MaxGasSaverTime.
            m_GasSaverTime = new CmDoubleSymbol(m_DDK,
                m_DdkDevicePointer,
                null,
                "GasSaverTime",
                GC7890Driver.Properties.InletResources.HID_GASSAVERTIME,
                Config.ExtendedConfiguration.MinGasSaverTime,
                Config.ExtendedConfiguration.MaxGasSaverTime,
                2,
                "min",
                null,
                null,
                m_DeviceManager.GetInstrumentMap(((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));
            m_GasSaverTime.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.GasSaver.Time",
                "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.GasSaver.Time");
            m_GasSaverTime.CustomizeSymbol(true);
            m_GasSaverTime.InitialUpdate(0.0);
        }

        private void CreateVentEndTime()
        {
            // The symbol is named VentEndTime, but its method path below ends in
            // Operation.VentTime, so searching for one name will not find the other.
            m_VentEndTime = new CmDoubleSymbol(m_DDK,
                m_DdkDevicePointer,
                null,
                "VentEndTime",
                GC7890Driver.Properties.InletResources.HID_VENTENDTIME,
                Config.ExtendedConfiguration.MinVentEndTime,
                Config.ExtendedConfiguration.MaxVentEndTime,
                2,
                "min",
                null,
                null,
                m_DeviceManager.GetInstrumentMap(((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));
            m_VentEndTime.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.VentTime",
                "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.VentTime");
            m_VentEndTime.CustomizeSymbol(true);
            m_VentEndTime.InitialUpdate(0.0);
        }

        private void CreateVentFlow()
        {
            // Labelled with the HID_VENTENDFLOW resource, though the symbol and the path use
            // VentFlow.
            m_VentFlow = new CmDoubleSymbol(m_DDK,
                m_DdkDevicePointer,
                null,
                "VentFlow",
                GC7890Driver.Properties.InletResources.HID_VENTENDFLOW,
                Config.ExtendedConfiguration.MinVentFlow,
                Config.ExtendedConfiguration.MaxVentFlow,
                2,
                SymbolUnitFlow,
                null,
                null,
                m_DeviceManager.GetInstrumentMap(((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));
            m_VentFlow.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.VentFlow",
                "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.VentFlow");
            m_VentFlow.CustomizeSymbol(true);
            m_VentFlow.InitialUpdate(0.0);
        }

        private void CreateVentPressure()
        {
            // Pressure limits from MinVentPressure and MaxVentPressure, separate from the pulse
            // pressure limits.
            m_VentPressure = new CmDoubleSymbol(m_DDK,
                m_DdkDevicePointer,
                null,
                "VentPressure",
                GC7890Driver.Properties.InletResources.HID_VENTENDPRESSURE,
                Config.ExtendedConfiguration.MinVentPressure,
                Config.ExtendedConfiguration.MaxVentPressure,
                2,
                SymbolUnitPressure,
                null,
                null,
                m_DeviceManager.GetInstrumentMap(((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));
            m_VentPressure.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.VentPressure",
                "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.VentPressure");
            m_VentPressure.CustomizeSymbol(true);
            m_VentPressure.InitialUpdate(0.0);
        }
        /// <summary>
        /// Reports three temperature ramps for this inlet type.
        /// </summary>
        protected override int NumberOfSupportedTemperatureRamps()
        {
            return 3;
        }

        /// <summary>
        /// Runs the base semantic check first, then adds the ramp constraints on the nominal
        /// temperature symbol m_TempNom.
        /// </summary>
        public override void PreflightEndSemanticCheck(PreflightEventArgs pgmContext)
        {
            base.PreflightEndSemanticCheck(pgmContext);
            Preflighting.RampConstraints(this.m_DdkDevicePointer, pgmContext, this.m_TempNom);
        }
        /// <summary>
        /// After the base ready check, binds each mode-specific setpoint to the modes it applies
        /// to; the calls are independent, so their order does not matter.
        /// </summary>
        public override void PreflightEndReadyCheck(PreflightEventArgs pgmContext)
        {
            base.PreflightEndReadyCheck(pgmContext);
            // The three vent setpoints belong only to vent-exit mode, shown as SolventVent.
            Preflighting.SetOnlyInCertainModes(this.m_DdkDevicePointer, pgmContext, m_VentEndTime.DoubleProperty, m_Mode.IntProperty, (int)InstData.InjOperationMode.InjMode_VentExit);
            Preflighting.SetOnlyInCertainModes(this.m_DdkDevicePointer, pgmContext, m_VentFlow.DoubleProperty, m_Mode.IntProperty, (int)InstData.InjOperationMode.InjMode_VentExit);
            Preflighting.SetOnlyInCertainModes(this.m_DdkDevicePointer, pgmContext, m_VentPressure.DoubleProperty, m_Mode.IntProperty, (int)InstData.InjOperationMode.InjMode_VentExit);
            // Purge flow and purge time belong to splitless, pulsed splitless and vent-exit mode,
            // all of them modes without a split ratio check.
            Preflighting.SetOnlyInCertainModes(this.m_DdkDevicePointer, pgmContext, m_PurgeFlow.DoubleProperty, m_Mode.IntProperty, (int)InstData.InjOperationMode.InjMode_SplitLess, (int)InstData.InjOperationMode.InjMode_PulsedSplitLess, (int)InstData.InjOperationMode.InjMode_VentExit);
            Preflighting.SetOnlyInCertainModes(this.m_DdkDevicePointer, pgmContext, m_PurgeTime.DoubleProperty, m_Mode.IntProperty, (int)InstData.InjOperationMode.InjMode_SplitLess, (int)InstData.InjOperationMode.InjMode_PulsedSplitLess, (int)InstData.InjOperationMode.InjMode_VentExit);
            // The pulse pressure and pulse time belong only to the two pulsed modes.
            Preflighting.SetOnlyInCertainModes(this.m_DdkDevicePointer, pgmContext, m_PulsePressure.DoubleProperty, m_Mode.IntProperty, (int)InstData.InjOperationMode.InjMode_PulsedSplit, (int)InstData.InjOperationMode.InjMode_PulsedSplitLess);
            Preflighting.SetOnlyInCertainModes(this.m_DdkDevicePointer, pgmContext, m_PulseTime.DoubleProperty, m_Mode.IntProperty, (int)InstData.InjOperationMode.InjMode_PulsedSplit, (int)InstData.InjOperationMode.InjMode_PulsedSplitLess);
            // The split ratio belongs to split and pulsed split; of the mode-bound setpoints
            // checked here, it is the only one that covers plain split mode.
            Preflighting.SetOnlyInCertainModes(this.m_DdkDevicePointer, pgmContext, m_SplitRatio.DoubleProperty, m_Mode.IntProperty, (int)InstData.InjOperationMode.InjMode_Split, (int)InstData.InjOperationMode.InjMode_PulsedSplit);
        }
    }
}
