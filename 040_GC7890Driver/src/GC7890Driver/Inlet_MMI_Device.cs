/*
 * Builds the method symbols of a multimode inlet on top of the generic inlet and checks them
 * during preflight. CreateCmSymbols lets the base class build the shared symbols, then calls one
 * Create method per setting. Each Create method constructs its symbol with limits read from the
 * extended configuration, gives it a method path indexed by m_StrPos, and sets a starting value.
 * The two gas-saver settings are attached to the gas-saver on/off symbol, and the module type is
 * set to MMI last. At preflight, the ready check pairs each mode-specific setting with the
 * injection modes it belongs to.
 */
using System;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK;
using GC7890Driver.Properties;
using System.Diagnostics;


namespace GC7890Driver
{
    internal class Inlet_MMI_Device : InletDevice
    {
        /// <summary>
        /// Mode selector assigned by CreateMode; both preflight checks read its IntProperty, so a
        /// call before CreateCmSymbols succeeded would meet a null field.
        /// </summary>
        protected CmIntSymbol m_Mode = null;
        protected CmDoubleSymbol m_SplitRatio = null;
        protected CmDoubleSymbol m_PulsePressure = null;
        protected CmDoubleSymbol m_PulseTime = null;
        /// <summary>
        /// On/off symbol whose callback GasSaverFlow and GasSaverTime are attached to, so it has to
        /// be created before those two attachments run.
        /// </summary>
        protected CmOnOffSymbol m_GasSaver = null;
        protected CmDoubleSymbol m_GasSaverFlow = null;
        protected CmDoubleSymbol m_GasSaverTime = null;
        protected CmDoubleSymbol m_PurgeFlow = null;
        protected CmDoubleSymbol m_PurgeTime = null;
        /// <summary>
        /// Named VentEndTime, but CreateVentEndTime gives it the method path ending in
        /// Operation.VentTime.
        /// </summary>
        protected CmDoubleSymbol m_VentEndTime = null;
        protected CmDoubleSymbol m_VentFlow = null;
        protected CmDoubleSymbol m_VentPressure = null;
        
        public Inlet_MMI_Device(IDDK ddk, GC7890ConfigHelper.InletConfig InletCfg, DeviceManager DeviceMgr)
            : base(ddk, InletCfg, DeviceMgr)
        {
        }
        
        #region Initialize Symbols
        
        /// <summary>
        /// Returns false without adding anything if the base symbols fail. Otherwise the order of
        /// the calls matters: each Attach uses a field that an earlier Create call assigned. A null
        /// field there would throw, be traced, and turn into a false result.
        /// </summary>
        public override bool CreateCmSymbols(IDevice ParentDevice)
        {
            #region Create Body of Symbols
            if( !base.CreateCmSymbols(ParentDevice) )
                return false;
            #endregion

            #region Create Specific Symbols

            try
            {
                CreateMode();
                CreateSplitRatio();
                CreatePulsePressure();
                CreatePulseTime();
                CreateGasSaver();
                CreateGasSaverFlow();
                // Attaches GasSaverFlow to the gas saver's on/off callback with OnOffState.On, and
                // the same is done for GasSaverTime below; both lines rely on CreateGasSaver
                // having run first.
                m_GasSaverFlow.Attach(new DependendPropertyCallback(m_GasSaver.OnPropertyCallback_OnOff), Agilent.Analytical.WS7890.Client.OnOffState.On);
                CreateGasSaverTime();
                m_GasSaverTime.Attach(new DependendPropertyCallback(m_GasSaver.OnPropertyCallback_OnOff), Agilent.Analytical.WS7890.Client.OnOffState.On);
                CreatePurgeFlow();
                CreatePurgeTime();
                CreateVentEndTime();
                CreateVentFlow();
                CreateVentPressure();
                // The type id is written only after every specific symbol exists, so an exception
                // in any step above skips it.
                m_TypeID.InitialUpdate((int)Agilent.Analytical.WS7890.Client.GCModuleTypeID.MMI);
            }
            catch (Exception ex)
            {
                // Any exception lands here and is only traced; this includes an
                // InvalidCastException when the extended configuration is not an ExtendedConfig.
                // The caller sees false.
                Trace.WriteLine(ex.Message);
                return false;
            }
            #endregion

            return true;
        }
        
        /// <summary>
        /// Builds the mode selector from two parallel arrays in which the text at index i names the
        /// value at index i, so both arrays must keep the same length and order.
        /// </summary>
        private void CreateMode()
        {
            string[] ModeText = { "Split",
                                  "Splitless",
                                  "PulsedSplit",
                                  "PulsedSplitless",
                                  "SolventVent",
                                  "DirectInjection"};

            int[] ModeVal = { (int)Agilent.Analytical.WS7890.Client.MMIMode.Split,
                              (int)Agilent.Analytical.WS7890.Client.MMIMode.Splitless,
                              (int)Agilent.Analytical.WS7890.Client.MMIMode.PulsedSplit,
                              (int)Agilent.Analytical.WS7890.Client.MMIMode.PulsedSplitless,
                              (int)Agilent.Analytical.WS7890.Client.MMIMode.SolventVent,
                              (int)Agilent.Analytical.WS7890.Client.MMIMode.DirectInjection};
            // The lower and upper limits are the first and last entries of ModeVal. Split must
            // stay first and DirectInjection last, and the listed values must lie between them, or
            // some modes fall outside the range.
            m_Mode = new CmIntSymbol(m_DDK, m_DdkDevicePointer, null, "Mode", InletResources.HID_VI_MODE,
                                            ModeVal[0], ModeVal[ModeVal.Length - 1], "", ModeText, ModeVal);

            m_Mode.CustomizeSymbol(
                "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.Mode",
                "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.Mode");
            m_Mode.CustomizeSymbol(true);
            // Starts in Splitless, so of the mode-specific settings the ready check pairs only
            // PurgeFlow and PurgeTime with the current mode until it changes.
            m_Mode.InitialUpdate((int)Agilent.Analytical.WS7890.Client.MMIMode.Splitless);
        }
        
        /// <summary>
        /// The split ratio has an empty unit text and starts at 1; its limits come from
        /// MinSplitRatio and MaxSplitRatio of the extended configuration.
        /// </summary>
        private void CreateSplitRatio()
        {
            // Create "SplitRatio" symbol
            m_SplitRatio = new CmDoubleSymbol(m_DDK, m_DdkDevicePointer, null, "SplitRatio",
                InletResources.HID_SPLITRATIO, ((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).MinSplitRatio, ((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).MaxSplitRatio,
                1, "", null, null, m_DeviceManager.GetInstrumentMap(((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));

            // Both arguments are the same method path; for example, if m_StrPos holds "1", the
            // path reads GC_Method.GC.Inlet[1].Setpoints.Operation.SplitRatio.
            m_SplitRatio.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.SplitRatio",
                "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.SplitRatio");
            m_SplitRatio.CustomizeSymbol(true);
            m_SplitRatio.InitialUpdate(1);
        }
        
        /// <summary>
        /// Uses the shared flow unit and the purge flow limits, and starts at 0 like every numeric
        /// setting here except the split ratio.
        /// </summary>
        private void CreatePurgeFlow()
        {
            // Create "PurgeFlow" symbol
            m_PurgeFlow = new CmDoubleSymbol(m_DDK, m_DdkDevicePointer, null, "PurgeFlow",
                InletResources.HID_PURGEFLOW, ((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).MinPurgeFlow, ((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).MaxPurgeFlow,
                1, SymbolUnitFlow, null, null, m_DeviceManager.GetInstrumentMap(((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));

            m_PurgeFlow.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.PurgeFlow",
                "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.PurgeFlow");
            m_PurgeFlow.CustomizeSymbol(true);
            m_PurgeFlow.InitialUpdate(0);
        }
        
        /// <summary>
        /// Time settings in this class are given the literal unit text "min" rather than a unit
        /// property such as SymbolUnitFlow or SymbolUnitPressure.
        /// </summary>
        private void CreatePurgeTime()
        {
            // Create "PurgeTime" symbol
            m_PurgeTime = new CmDoubleSymbol(m_DDK, m_DdkDevicePointer, null, "PurgeTime",
                InletResources.HID_PURGETIME, ((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).MinPurgeTime, ((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).MaxPurgeTime,
                2, "min", null, null, m_DeviceManager.GetInstrumentMap(((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));

            m_PurgeTime.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.PurgeTime",
                "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.PurgeTime");
            m_PurgeTime.CustomizeSymbol(true);
            m_PurgeTime.InitialUpdate(0);
        }

        /// <summary>
        /// Takes MinPressure and MaxPressure, the same limits the vent pressure does not use, so
        /// pulse pressure is bounded like the inlet's general pressure.
        /// </summary>
        private void CreatePulsePressure()
        {
            // Create "PulsePressure" symbol
            m_PulsePressure = new CmDoubleSymbol(m_DDK, m_DdkDevicePointer, null, "PulsePressure",
                InletResources.HID_PULSEPRESSURE, ((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).MinPressure, ((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).MaxPressure,
                2, SymbolUnitPressure, null, null, m_DeviceManager.GetInstrumentMap(((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));

            m_PulsePressure.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.PulsePressure",
                "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.PulsePressure");
            m_PulsePressure.CustomizeSymbol(true);
            m_PulsePressure.InitialUpdate(0);
        }

        /// <summary>
        /// Limits come from MinPulseTime and MaxPulseTime; the starting value is 0.
        /// </summary>
        private void CreatePulseTime()
        {
            // Create "PulseTime" symbol
            m_PulseTime = new CmDoubleSymbol(m_DDK, m_DdkDevicePointer, null, "PulseTime",
                InletResources.HID_PULSETIME, ((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).MinPulseTime, ((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).MaxPulseTime,
                2, "min", null, null, m_DeviceManager.GetInstrumentMap(((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));

            m_PulseTime.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.PulseTime",
                "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.PulseTime");
            m_PulseTime.CustomizeSymbol(true);
            m_PulseTime.InitialUpdate(0);
        }

        /// <summary>
        /// On/off symbols take only a name and help text. The gas saver starts Off and sits under
        /// Setpoints.GasSaver rather than the Operation group.
        /// </summary>
        private void CreateGasSaver()
        {
            m_GasSaver = new CmOnOffSymbol(m_DDK, m_DdkDevicePointer, "GasSaver",
                InletResources.HID_GASSAVER);

            m_GasSaver.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.GasSaver.State",
                "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.GasSaver.State");
            m_GasSaver.CustomizeSymbol(true);
            m_GasSaver.InitialUpdate((int)Agilent.Analytical.WS7890.Client.OnOffState.Off);
        }

        /// <summary>
        /// Flow reserved for the gas saver, limited by MinGasSaverFlow and MaxGasSaverFlow and
        /// placed under the GasSaver method path.
        /// </summary>
        private void CreateGasSaverFlow()
        {
            m_GasSaverFlow = new CmDoubleSymbol(m_DDK, m_DdkDevicePointer, null, "GasSaverFlow",
                InletResources.HID_GASSAVERFLOW, ((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).MinGasSaverFlow, ((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).MaxGasSaverFlow,
                2, SymbolUnitFlow, null, null, m_DeviceManager.GetInstrumentMap(((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));

            m_GasSaverFlow.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.GasSaver.Flow",
                "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.GasSaver.Flow");
            m_GasSaverFlow.CustomizeSymbol(true);
            m_GasSaverFlow.InitialUpdate(0);
        }

        /// <summary>
        /// Time reserved for the gas saver, limited by MinGasSaverTime and MaxGasSaverTime and
        /// placed under the same GasSaver path as the flow.
        /// </summary>
        private void CreateGasSaverTime()
        {
            m_GasSaverTime = new CmDoubleSymbol(m_DDK, m_DdkDevicePointer, null, "GasSaverTime",
                InletResources.HID_GASSAVERTIME, ((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).MinGasSaverTime, ((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).MaxGasSaverTime,
                2, "min", null, null, m_DeviceManager.GetInstrumentMap(((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));

            m_GasSaverTime.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.GasSaver.Time",
                "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.GasSaver.Time");
            m_GasSaverTime.CustomizeSymbol(true);
            m_GasSaverTime.InitialUpdate(0);
        }

        private void CreateVentEndTime()
        {
            m_VentEndTime = new CmDoubleSymbol(m_DDK, m_DdkDevicePointer, null, "VentEndTime",
                InletResources.HID_VENTENDTIME, ((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).MinVentEndTime, ((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).MaxVentEndTime,
                2, "min", null, null, m_DeviceManager.GetInstrumentMap(((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));

            // The method path ends in VentTime while the symbol is named VentEndTime, so lookups
            // by path must use VentTime.
            m_VentEndTime.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.VentTime",
                "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.VentTime");
            m_VentEndTime.CustomizeSymbol(true);
            m_VentEndTime.InitialUpdate(0);
        }

        /// <summary>
        /// Uses the HID_VENTENDFLOW help text with the vent flow limits and the flow unit.
        /// </summary>
        private void CreateVentFlow()
        {
            // Create "VentFlow" symbol
            m_VentFlow = new CmDoubleSymbol(m_DDK, m_DdkDevicePointer, null, "VentFlow",
                InletResources.HID_VENTENDFLOW, ((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).MinVentFlow, ((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).MaxVentFlow,
                2, SymbolUnitFlow, null, null, m_DeviceManager.GetInstrumentMap(((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));

            m_VentFlow.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.VentFlow",
                "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.VentFlow");
            m_VentFlow.CustomizeSymbol(true);
            m_VentFlow.InitialUpdate(0);
        }

        /// <summary>
        /// Vent pressure has its own limits, MinVentPressure and MaxVentPressure, unlike the pulse
        /// pressure.
        /// </summary>
        private void CreateVentPressure()
        {
            // Create "VentPressure" symbol
            m_VentPressure = new CmDoubleSymbol(m_DDK, m_DdkDevicePointer, null, "VentPressure",
                InletResources.HID_VENTENDPRESSURE, ((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).MinVentPressure, ((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).MaxVentPressure,
                2, SymbolUnitPressure, null, null, m_DeviceManager.GetInstrumentMap(((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));

            m_VentPressure.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.VentPressure",
                "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.VentPressure");
            m_VentPressure.CustomizeSymbol(true);
            m_VentPressure.InitialUpdate(0);
        }
        #endregion
        
        #region Device Overrides
        /// <summary>
        /// Fixes the ramp count for this inlet at three, independent of the configuration.
        /// </summary>
        protected override int NumberOfSupportedTemperatureRamps()
        {
            return 3;
        }
        
        /// <summary>
        /// Runs the base semantic checks first, then applies ramp constraints to the inherited
        /// temperature setpoint m_TempNom.
        /// </summary>
        public override void PreflightEndSemanticCheck(PreflightEventArgs pgmContext)
        {
            base.PreflightEndSemanticCheck(pgmContext);

            Preflighting.RampConstraints(m_DdkDevicePointer, pgmContext, m_TempNom);            
        }
        
        /// <summary>
        /// After the base ready checks, each mode-specific setting is passed with the list of mode
        /// values it belongs to. DirectInjection appears in no list, so none of these settings is
        /// paired with it.
        /// </summary>
        public override void PreflightEndReadyCheck(PreflightEventArgs pgmContext)
        {
            base.PreflightEndReadyCheck(pgmContext);

            // The three vent settings are listed for SolventVent only.
            Preflighting.SetOnlyInCertainModes(m_DdkDevicePointer, pgmContext, m_VentEndTime.DoubleProperty, m_Mode.IntProperty, new int[] { (int)Agilent.Analytical.WS7890.Client.MMIMode.SolventVent });
            Preflighting.SetOnlyInCertainModes(m_DdkDevicePointer, pgmContext, m_VentFlow.DoubleProperty, m_Mode.IntProperty, new int[] { (int)Agilent.Analytical.WS7890.Client.MMIMode.SolventVent });
            Preflighting.SetOnlyInCertainModes(m_DdkDevicePointer, pgmContext, m_VentPressure.DoubleProperty, m_Mode.IntProperty, new int[] { (int)Agilent.Analytical.WS7890.Client.MMIMode.SolventVent });
            // Purge flow and purge time are listed for every mode that contains a splitless phase:
            // Splitless, PulsedSplitless and SolventVent.
            Preflighting.SetOnlyInCertainModes(m_DdkDevicePointer, pgmContext, m_PurgeFlow.DoubleProperty, m_Mode.IntProperty, new int[] { (int)Agilent.Analytical.WS7890.Client.MMIMode.Splitless, (int)Agilent.Analytical.WS7890.Client.MMIMode.PulsedSplitless, (int)Agilent.Analytical.WS7890.Client.MMIMode.SolventVent });
            Preflighting.SetOnlyInCertainModes(m_DdkDevicePointer, pgmContext, m_PurgeTime.DoubleProperty, m_Mode.IntProperty, new int[] { (int)Agilent.Analytical.WS7890.Client.MMIMode.Splitless, (int)Agilent.Analytical.WS7890.Client.MMIMode.PulsedSplitless, (int)Agilent.Analytical.WS7890.Client.MMIMode.SolventVent });
            // The pulse settings are listed for the two pulsed modes only.
            Preflighting.SetOnlyInCertainModes(m_DdkDevicePointer, pgmContext, m_PulsePressure.DoubleProperty, m_Mode.IntProperty, new int[] { (int)Agilent.Analytical.WS7890.Client.MMIMode.PulsedSplit, (int)Agilent.Analytical.WS7890.Client.MMIMode.PulsedSplitless });
            Preflighting.SetOnlyInCertainModes(m_DdkDevicePointer, pgmContext, m_PulseTime.DoubleProperty, m_Mode.IntProperty, new int[] { (int)Agilent.Analytical.WS7890.Client.MMIMode.PulsedSplit, (int)Agilent.Analytical.WS7890.Client.MMIMode.PulsedSplitless });
            // Split ratio is listed for Split and PulsedSplit. For example, with Mode =
            // PulsedSplit, the pulse settings and split ratio are in their lists, while the vent
            // and purge settings are not.
            Preflighting.SetOnlyInCertainModes(m_DdkDevicePointer, pgmContext, m_SplitRatio.DoubleProperty, m_Mode.IntProperty, new int[] { (int)Agilent.Analytical.WS7890.Client.MMIMode.Split, (int)Agilent.Analytical.WS7890.Client.MMIMode.PulsedSplit });
        }
        #endregion
    }
}
