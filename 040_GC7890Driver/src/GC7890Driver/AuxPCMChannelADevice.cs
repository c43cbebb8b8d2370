/*
 * Models channel A of an auxiliary PCM module, which has pressure and total-flow setpoints sharing
 * one pneumatics on/off state, plus a choice between constant-flow and constant-pressure mode.
 * CreateDevice registers the connection and builds the device only when it is configured as
 * installed. CreateCmSymbols then creates the symbols, bound to PCM[Index] ChannelA paths. On
 * connection, RefreshConnectedColumn looks for a column fed by this device and, if it finds one,
 * rebinds the flow symbols to that column's flow paths. That column reference also decides which
 * preflight checks apply: column protection when a column is connected, or the rule that flow and
 * pressure are exclusive when none is.
 */
namespace GC7890Driver
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using Agilent.Analytical.WS7890.Client;
    using Mivotor.Torrerix.DDK;
    using Mivotor.Torrerix.Symbols;
    using Mivotor.Torrerix.Symbols.Extensions;
    using GC7890ConfigHelper;
    using GC7890Helper;
    using GC7890Client;

    internal class AuxPCMChannelADevice : CmDevice, IPressureControlDevice
    {
        private IStruct m_PressStruct;
        private CmDoubleSymbol m_PressVal;
        private CmDoubleSymbol m_PressNom;
        private CmOnOffSymbol m_PressCtrl;

        private IStruct m_FlowStruct;
        private CmDoubleSymbol m_FlowVal;
        private CmDoubleSymbol m_FlowNom;

        private CmIntSymbol m_GasType;
        private CmIntSymbol m_Mode;
        public CmDoubleSymbol PressNom { get { return this.m_PressNom; } }
        public CmOnOffSymbol PressCtrl { get { return this.m_PressCtrl; } }
        public bool hasPressureControl { get { return true; } }
        public bool hasFlowControl { get { return false; } }

        protected ColumnDevice m_connectedColumn;


        #region CreateChromeleonSymbols
        private ExtendedConfig ExtConfig { get { return (ExtendedConfig)this.Config.ExtendedConfiguration; } }

        internal override TimebaseLocation InstalledOnTimebase { get { return this.ExtConfig.InstalledOnInstrument; } }


        /// <summary>
        /// Two configuration entries share one PCM module: Index 4 and 5 both give 2, and Index 5
        /// gives PCM 2.
        /// </summary>
        internal int Index { get { return this.Config.ExtendedConfiguration.Index / 2; } }

        /// <summary>
        /// Returns null when the channel is not installed. Otherwise the connection value is
        /// AuxEPC_1 offset by the configuration Index (Index 3 gives AuxEPC_1 + 3), added to both
        /// the inlet and outlet lists before construction.
        /// </summary>
        public static AuxPCMChannelADevice CreateDevice(IDDK ddk, AuxPCMConfig AuxPCMCfg, DeviceManager DeviceMgr)
        {
            if(!AuxPCMCfg.ExtendedConfiguration.Installed){
                return null;
            }
                PneumaticConnectionEnum pneumaticConnection = (PneumaticConnectionEnum)((int)PneumaticConnectionEnum.AuxEPC_1 + AuxPCMCfg.ExtendedConfiguration.Index);
                DeviceMgr.AvailableInletConnections.Add(pneumaticConnection);
                DeviceMgr.AvailableOutletConnections.Add(pneumaticConnection);

                return new AuxPCMChannelADevice(ddk, AuxPCMCfg, DeviceMgr);
            }

        protected AuxPCMChannelADevice(IDDK ddk, AuxPCMConfig AuxPCMCfg, DeviceManager DeviceMgr)
            : base(ddk, AuxPCMCfg, DeviceMgr)
        {
        }

        /// <summary>
        /// Returns false if the base call fails or any step throws; the exception message goes to
        /// Trace. CreatePressCtrl must precede CreateFlow's Attach, because both nominal pressure
        /// and nominal flow hook into the same m_PressCtrl on/off callback.
        /// </summary>
        public override bool CreateCmSymbols(IDevice ParentDevice)
        {
            if (!base.CreateCmSymbols(ParentDevice))
                return false;

            try
            {
                this.m_DdkDevicePointer = CreateDevice(this.ExtConfig.DeviceName, Properties.AuxPCMResources.HID_AUXPCM, this.ExtConfig.InstalledOnInstrument);

                // Mark this device as AuxPCM device in method
                IAttributeDefinition defDeviceType = this.m_DdkDevicePointer as IAttributeDefinition;
                defDeviceType.AddVoid((short)StandardPropertyID.Shared);
                defDeviceType.AddSmall(GC7890Device.CoupledMethodeDeviceType, GC7890Device.CoupledDeviceTypeID);
                // Stores the PCM module index (configuration Index / 2), not the raw configuration
                // index.
                defDeviceType.AddSmall((short)1055, (char)this.Index);

                this.CreatePress();
                this.CreatePressCtrl();
                this.m_PressNom.Attach(new DependendPropertyCallback(this.m_PressCtrl.OnPropertyCallback_OnOff), OnOffState.Set);

                this.CreateFlow();
                this.m_FlowNom.Attach(new DependendPropertyCallback(this.m_PressCtrl.OnPropertyCallback_OnOff), OnOffState.Set);

                this.CreateGasType();
                this.CreateMode();

                this.SetOwner();
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Pressure limits come from the configuration with 4 decimals. The actual value reads
        /// PCM[Index].PressureActual, and the nominal reads and writes ChannelA.Setpoints.Pressure,
        /// with ramp handling bounded by MaxPressureRate.
        /// </summary>
        private void CreatePress()
        {
            double min = this.Config.ExtendedConfiguration.MinPressure;
            double max = this.Config.ExtendedConfiguration.MaxPressure;

            this.m_PressStruct = this.m_DdkDevicePointer.CreateStruct("Pressure", Properties.InletResources.HID_PRESS);

            this.m_PressVal = new CmDoubleSymbol(this.m_DDK, this.m_PressStruct, StandardPropertyID.Actual, "Value", Properties.InletResources.HID_PRESSVAL, min, max, 4, SymbolUnitPressure, null,
                                            null, this.m_DeviceManager.GetInstrumentMap(this.ExtConfig.InstalledOnInstrument));
            this.m_PressVal.CustomizeSymbol("GC_Status.PCM[" + this.Index + "].PressureActual");

            this.m_PressNom = new CmDoubleSymbol(this.m_DDK, this.m_PressStruct, StandardPropertyID.Nominal, "Nominal", Properties.InletResources.HID_PRESSNOM, min, max, 4, SymbolUnitPressure, null,
                                            null, this.m_DeviceManager.GetInstrumentMap(this.ExtConfig.InstalledOnInstrument));
            this.m_PressNom.CustomizeSymbol("GC_Method.GC.PCM[" + this.Index + "].ChannelA.Setpoints.Pressure", "GC_Method.GC.PCM[" + this.Index + "].ChannelA.Setpoints.Pressure");
            this.m_PressNom.CustomizeSymbol(true);
            ((IAttributeDefinition)this.m_PressStruct).AddVoid((short)StandardPropertyID.Shared);
            this.m_PressNom.InitializeRampHandling(this.m_PressNom.DoubleProperty, Config.ExtendedConfiguration.MaxPressureRate, 3, 4, 3);

            // A plain get on the Pressure struct returns the actual value, and a plain set writes
            // the nominal.
            this.m_PressStruct.DefaultGetProperty = this.m_PressVal.DoubleProperty;
            this.m_PressStruct.DefaultSetProperty = this.m_PressNom.DoubleProperty;
            this.m_PressNom.DebugBreak(false, false, false);

            this.m_PressVal.InitialUpdate(0.0);
            this.m_PressNom.InitialUpdate(0.0);
        }

        /// <summary>
        /// The symbol is named PneumaticsCtrl and bound to the channel's Pneumatics.State, which
        /// covers both the pressure and the flow setpoints. It starts at 0.
        /// </summary>
        private void CreatePressCtrl()
        {
            this.m_PressCtrl = new CmOnOffSymbol(this.m_DDK, this.m_DdkDevicePointer, "PneumaticsCtrl", Properties.InletResources.HID_PRESSCTRL);
            {
                this.m_PressCtrl.CustomizeSymbol("GC_Method.GC.PCM[" + this.Index + "].ChannelA.Setpoints.Pneumatics.State",
                                                 "GC_Method.GC.PCM[" + this.Index + "].ChannelA.Setpoints.Pneumatics.State");
                this.m_PressCtrl.CustomizeSymbol(true);
                this.m_PressCtrl.InitialUpdate(0);
            }
        }

        /// <summary>
        /// Offers five gases. The value is read from the effective configuration and written to
        /// GC_Config, and it starts as H2.
        /// </summary>
        private void CreateGasType()
        {
            List<GasID> gasTypes = new List<GasID>();
            gasTypes.Add(GasID.Air);
            gasTypes.Add(GasID.He);
            gasTypes.Add(GasID.H2);
            gasTypes.Add(GasID.N2);
            gasTypes.Add(GasID.NoGasBlock);

            this.m_GasType = new CmGasTypeSymbol(this.m_DDK, this.m_DdkDevicePointer, (StandardPropertyID?)null, "GasType", Properties.InletResources.HID_GASTYPE, gasTypes);
            this.m_GasType.CustomizeSymbol("EffectiveConfiguration.Variable.PCM[" + this.Index + "].ChannelA.Gas",
                                                "GC_Config.Variable.PCM[" + this.Index + "].ChannelA.Gas");
            this.m_GasType.CustomizeSymbol(true);
            this.m_GasType.InitialUpdate((int)GasID.H2);
        }

        /// <summary>
        /// Only ConstantFlow and ConstantPressure are offered, and the mode starts as
        /// ConstantPressure.
        /// </summary>
        private void CreateMode()
        {
            List<PressureControlModeID> modes = new List<PressureControlModeID>();
            modes.Add(PressureControlModeID.ConstantFlow);
            modes.Add(PressureControlModeID.ConstantPressure);

            this.m_Mode = new CmModeSymbol(this.m_DDK, this.m_DdkDevicePointer, (StandardPropertyID?)null, "Mode", Properties.InletResources.HID_CONTROL_MODE, modes);
            this.m_Mode.CustomizeSymbol("GC_Method.GC.PCM[" + this.Index + "].ChannelA.Setpoints.Mode", "GC_Method.GC.PCM[" + this.Index + "].ChannelA.Setpoints.Mode");
            {
                this.m_Mode.CustomizeSymbol(true);
                this.m_Mode.InitialUpdate((int)PressureControlModeID.ConstantPressure);
            }
        }

        /// <summary>
        /// Flow limits are fixed at 0 to 200 with 3 decimals, not taken from the configuration. The
        /// paths set here are the PCM's own total-flow paths, and RefreshConnectedColumn replaces
        /// them while a column is connected.
        /// </summary>
        private void CreateFlow()
        {
            double min = 0.0;
            double max = 200.0;

            this.m_FlowStruct = this.m_DdkDevicePointer.CreateStruct("TotalFlow", Properties.InletResources.HID_FLOW);

            this.m_FlowVal = new CmDoubleSymbol(this.m_DDK, this.m_FlowStruct, StandardPropertyID.Actual, "Value", Properties.InletResources.HID_FLOWVAL, min, max, 3, SymbolUnitFlow, null,
                                            null, this.m_DeviceManager.GetInstrumentMap(this.ExtConfig.InstalledOnInstrument));
            this.m_FlowVal.CustomizeSymbol("GC_Status.PCM[" + this.Index + "].FlowActual");

            this.m_FlowNom = new CmDoubleSymbol(this.m_DDK, this.m_FlowStruct, StandardPropertyID.Nominal, "Nominal", Properties.InletResources.HID_FLOWNOM, min, max, 3, SymbolUnitFlow, null,
                                            null, this.m_DeviceManager.GetInstrumentMap(this.ExtConfig.InstalledOnInstrument));
            this.m_FlowNom.CustomizeSymbol("GC_Method.GC.PCM[" + this.Index + "].ChannelA.Setpoints.TotalFlow", "GC_Method.GC.PCM[" + this.Index + "].ChannelA.Setpoints.TotalFlow");
            this.m_FlowNom.CustomizeSymbol(true);

            // A plain get on TotalFlow returns the actual flow, and a plain set writes the
            // nominal.
            this.m_FlowStruct.DefaultGetProperty = this.m_FlowVal.DoubleProperty;
            this.m_FlowStruct.DefaultSetProperty = this.m_FlowNom.DoubleProperty;

            this.m_FlowVal.InitialUpdate(0.0);
            this.m_FlowNom.InitialUpdate(0.0);
        }
        #endregion

        #region "helper functions"
        internal AuxPCMConfig Config { get { return this.m_Config as AuxPCMConfig; } }
        #endregion

        /// <summary>
        /// Checks both the nominal pressure and the nominal flow against the one shared pneumatics
        /// on/off state.
        /// </summary>
        public override void PreflightEndSemanticCheck(PreflightEventArgs pgmContext)
        {
            base.PreflightEndSemanticCheck(pgmContext);
            Preflighting.ControlSetpointConstraints(this.m_DdkDevicePointer, pgmContext, PressCtrl.IntProperty, PressNom.DoubleProperty);
            Preflighting.ControlSetpointConstraints(this.m_DdkDevicePointer, pgmContext, PressCtrl.IntProperty, m_FlowNom.DoubleProperty);
        }

        /// <summary>
        /// The gas type is limited to manual mode. The exclusive-setpoint rule applies without a
        /// column, and column protection applies with one, covering the control state, nominal
        /// pressure and nominal flow against the oven temperature control and nominal.
        /// </summary>
        public override void PreflightEndReadyCheck(PreflightEventArgs pgmContext)
        {
            base.PreflightEndReadyCheck(pgmContext);
            Preflighting.OnlySettableInManualMode(this.m_DdkDevicePointer, pgmContext, m_GasType.IntProperty);
            CheckExclusiveFlowAndPressureUse(pgmContext);

            if (this.m_connectedColumn != null)
            {
                Preflighting.ProtectColumnContrains(m_DdkDevicePointer, pgmContext, PressCtrl.IntProperty, m_DeviceManager.OvenDevice.TempCtrl.IntProperty, m_DeviceManager.OvenDevice.TempNom.DoubleProperty);
                Preflighting.ProtectColumnContrains(m_DdkDevicePointer, pgmContext, PressNom.DoubleProperty, m_DeviceManager.OvenDevice.TempCtrl.IntProperty, m_DeviceManager.OvenDevice.TempNom.DoubleProperty);
                Preflighting.ProtectColumnContrains(m_DdkDevicePointer, pgmContext, m_FlowNom.DoubleProperty, m_DeviceManager.OvenDevice.TempCtrl.IntProperty, m_DeviceManager.OvenDevice.TempNom.DoubleProperty);
            }
        }

        internal override bool OnConnectionEstablished()
        {
            this.RefreshConnectedColumn();

            return true;
        }

        /// <summary>
        /// Runs only when no column is connected, and passes the nominal flow and the nominal
        /// pressure together to ExclusiveSetpointConstraint.
        /// </summary>
        private void CheckExclusiveFlowAndPressureUse(PreflightEventArgs pgmContext)
        {
            if(this.m_connectedColumn == null){
                List<IProperty> setpoints = new List<IProperty>();
                setpoints.Add(this.m_FlowNom.DoubleProperty);
                setpoints.Add(this.m_PressNom.DoubleProperty);
                Preflighting.ExclusiveSetpointConstraint(this.DdkDevicePointer, pgmContext, setpoints);
            }
        }

        /// <summary>
        /// Only presence and the Installed flag are checked. A missing or uninstalled entry logs an
        /// error and forces false; otherwise the base result is returned unchanged.
        /// </summary>
        public override bool CompareConfig(ConfigManager configManager)
        {
            bool confMatch = base.CompareConfig(configManager);

            AuxPCMConfig cfg = configManager.GetAuxPCMConfig().Find(config => this.Config.ExtendedConfiguration.Index == config.ExtendedConfiguration.Index);

            if (cfg == null || ! cfg.ExtendedConfiguration.Installed)
            {
                this.m_DdkDevicePointer.AuditMessage(AuditLevel.Error, Properties.Resources.ERR_DEVICE_NOT_INSTALLED);
                confMatch = false;
            }
            return confMatch;
        }

        /// <summary>
        /// Scans every column whose inlet is this device. The current setpoint path and the actual
        /// path keep the last match, while the refresh path collects every match's setpoint path
        /// separated by '#'.
        /// </summary>
        internal void RefreshConnectedColumn()
        {
            this.m_connectedColumn = null;
            string newSetPointCur = String.Empty;
            string newSetPointRefresh = String.Empty;
            string newActualCur = String.Empty;
            int numOfColumnsConnected = 0;
            foreach (ColumnDevice col in m_DeviceManager.ColumnDeviceList)
            {
                if (col.ConnectedInlet == this)
                {
                    this.m_connectedColumn = col;
                    string colIndex = col.m_ColumnIndex.ToString();
                    newSetPointCur = String.Format("GC_Method.GC.Column[{0}].Setpoints.Flow.InitialValue", colIndex);
                    // With columns 1 and 3 connected, this builds
                    // "GC_Method.GC.Column[1].Setpoints.Flow.InitialValue#GC_Method.GC.Column[3].Setpoints.Flow.InitialValue#",
                    // and the trailing '#' is trimmed below.
                    newSetPointRefresh += String.Format("GC_Method.GC.Column[{0}].Setpoints.Flow.InitialValue#", colIndex);
                    newActualCur = String.Format("GC_Status.ColumnFlow[{0}]", colIndex);
                    numOfColumnsConnected += 1;
                }
            }

            newSetPointRefresh = newSetPointRefresh.TrimEnd(new char[]{'#'});

            if (numOfColumnsConnected > 0)
            {
                // The flow symbols exist only after CreateCmSymbols. If this runs earlier, only
                // m_connectedColumn changes and the symbols keep their bindings.
                if (this.m_FlowNom != null && this.m_FlowVal != null)
                {
                    this.m_FlowNom.CustomizeSymbol(newSetPointCur, newSetPointRefresh);
                    this.m_FlowNom.InvalidateOldValue();
                    this.m_FlowVal.CustomizeSymbol(newActualCur);
                    this.m_FlowVal.InvalidateOldValue();
                }
                // With more than one column, a timestamped message reports the count, while the
                // current and actual bindings stay on the last column found.
                if (numOfColumnsConnected > 1)
                {
                    // status message
                    this.m_DdkDevicePointer.AuditMessage(AuditLevel.TimeStamp, String.Format(Properties.AuxPCMResources.ERR_MULTIPLE_COLUMNS_CONNECTED, numOfColumnsConnected));
                }
            }
            else
            {
                // With no column, the message is logged and the flow symbols go back to the PCM's
                // own TotalFlow and FlowActual paths. Each rebound symbol has InvalidateOldValue
                // called on it.
                this.m_DdkDevicePointer.AuditMessage(AuditLevel.TimeStamp, Properties.AuxPCMResources.ERR_COLUMN_NOT_FOUND);
                if (this.m_FlowNom != null && this.m_FlowVal != null)
                {
                    this.m_FlowNom.CustomizeSymbol("GC_Method.GC.PCM[" + this.Index + "].ChannelA.Setpoints.TotalFlow", "GC_Method.GC.PCM[" + this.Index + "].ChannelA.Setpoints.TotalFlow");
                    this.m_FlowNom.InvalidateOldValue();
                    this.m_FlowVal.CustomizeSymbol("GC_Status.PCM[" + this.Index + "].FlowActual");
                    this.m_FlowVal.InvalidateOldValue();
                }
                this.m_connectedColumn = null;
            }
        }

        /// <summary>
        /// Only the pneumatics on/off state and the nominal pressure are consulted here; the
        /// nominal flow is not.
        /// </summary>
        public bool FlowOrPressureAreSet(PreflightEventArgs pgmContext)
        {
            return Preflighting.IsUsed(pgmContext.RunContext, this.PressCtrl.IntProperty) ||
                   Preflighting.IsUsed(pgmContext.RunContext, this.PressNom.DoubleProperty);
        }
    }
}
