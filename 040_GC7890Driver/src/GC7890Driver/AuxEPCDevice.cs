/*
 * Models one auxiliary pressure channel as a driver device that offers pressure control only.
 * CreateDevice returns an instance only for an installed channel, and it first adds that channel's
 * pneumatic connection to the manager's inlet and outlet lists. CreateCmSymbols then builds the
 * DDK device node and its pressure, on/off and gas-type symbols, binding each to a status, method
 * or configuration path built from the channel's indexes. The preflight overrides,
 * FlowOrPressureAreSet and CompareConfig dereference those symbols, so they need a successful
 * CreateCmSymbols first. Column protection checks run only after RefreshConnectedColumn, called
 * from OnConnectionEstablished, has found a column fed by this device.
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

    internal class AuxEPCDevice : CmDevice, IPressureControlDevice
    {
        private IStruct m_PressStruct;
        private CmDoubleSymbol m_PressVal;
        private CmDoubleSymbol m_PressNom;
        private CmOnOffSymbol m_PressCtrl;
        private CmIntSymbol m_GasType;
        public CmDoubleSymbol PressNom { get { return this.m_PressNom; } }
        public CmOnOffSymbol PressCtrl { get { return this.m_PressCtrl; } }
        public bool hasPressureControl { get { return true; } }
        public bool hasFlowControl { get { return false; } }

        /// <summary>
        /// Null when no column's ConnectedInlet is this device; set only by RefreshConnectedColumn
        /// and read by PreflightEndReadyCheck.
        /// </summary>
        protected ColumnDevice m_connectedColumn;


        #region CreateChromeleonSymbols
        private ExtendedConfig ExtConfig { get { return (ExtendedConfig)this.Config.ExtendedConfiguration; } }

        internal override TimebaseLocation InstalledOnTimebase { get { return this.ExtConfig.InstalledOnInstrument; } }


        internal int MethodIndex { get { return this.Config.ExtendedConfiguration.Index; } }

        /// <summary>
        /// The configuration Index counts channels across groups of three, so Index 4 gives
        /// APCIndex 1 and ChannelIndex 1, and Index 2 gives APCIndex 0 and ChannelIndex 2.
        /// </summary>
        internal int APCIndex { get { return this.Config.ExtendedConfiguration.Index / 3; } }

        internal int ChannelIndex { get { return this.Config.ExtendedConfiguration.Index % 3; } }


        /// <summary>
        /// Returns null for a channel that is not installed, so callers must skip it. For an
        /// installed one the connection value is AuxEPC_1 offset by Index (Index 2 gives AuxEPC_1 +
        /// 2), and it goes into both the inlet and the outlet list, so it can serve as either end
        /// of a column.
        /// </summary>
        public static AuxEPCDevice CreateDevice(IDDK ddk, AuxEPCConfig AuxEPCCfg, DeviceManager DeviceMgr)
        {
            if(!AuxEPCCfg.ExtendedConfiguration.Installed){
                return null;
            }
            PneumaticConnectionEnum pneumaticConnection = (PneumaticConnectionEnum)((int)PneumaticConnectionEnum.AuxEPC_1 + AuxEPCCfg.ExtendedConfiguration.Index);
            DeviceMgr.AvailableInletConnections.Add(pneumaticConnection);
            DeviceMgr.AvailableOutletConnections.Add(pneumaticConnection);

            return new AuxEPCDevice(ddk, AuxEPCCfg, DeviceMgr);
        }

        protected AuxEPCDevice(IDDK ddk, AuxEPCConfig AuxEPCCfg, DeviceManager DeviceMgr)
            : base(ddk, AuxEPCCfg, DeviceMgr)
        {
        }

        /// <summary>
        /// Nothing is built unless the base call succeeds. Any exception is traced and turned into
        /// false, and symbols created before the throw stay assigned.
        /// </summary>
        public override bool CreateCmSymbols(IDevice ParentDevice)
        {
            if (!base.CreateCmSymbols(ParentDevice))
                return false;

            try
            {
                this.m_DdkDevicePointer = CreateDevice(this.ExtConfig.DeviceName, Properties.AuxEPCResouces.HID_AUXEPC, this.ExtConfig.InstalledOnInstrument);

                // Mark this device as AuxEPC device in method
                IAttributeDefinition defDeviceType = this.m_DdkDevicePointer as IAttributeDefinition;
                defDeviceType.AddVoid((short)StandardPropertyID.Shared);
                defDeviceType.AddSmall(GC7890Device.CoupledMethodeDeviceType, GC7890Device.CoupledDeviceTypeID);
                defDeviceType.AddSmall((short)1055, (char)this.MethodIndex);

                // CreatePress and CreatePressCtrl must both run before the Attach below, because
                // it dereferences m_PressNom and m_PressCtrl; the on/off callback is hooked to the
                // nominal pressure for OnOffState.Set.
                this.CreatePress();
                this.CreatePressCtrl();
                this.m_PressNom.Attach(new DependendPropertyCallback(this.m_PressCtrl.OnPropertyCallback_OnOff), OnOffState.Set);

                this.CreateGasType();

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
        /// Both pressure symbols take their limits from MinPressure and MaxPressure with 4
        /// decimals. The actual value reads the APC channel status path, and the nominal reads and
        /// writes the method's AuxPressure[MethodIndex] pressure with ramp syntax enabled.
        /// </summary>
        private void CreatePress()
        {
            double min = this.Config.ExtendedConfiguration.MinPressure;
            double max = this.Config.ExtendedConfiguration.MaxPressure;

            this.m_PressStruct = this.m_DdkDevicePointer.CreateStruct("Pressure", Properties.InletResources.HID_PRESS);

            this.m_PressVal = new CmDoubleSymbol(this.m_DDK, this.m_PressStruct, StandardPropertyID.Actual, "Value", Properties.InletResources.HID_PRESSVAL, min, max, 4, SymbolUnitPressure, null,
                                            null, this.m_DeviceManager.GetInstrumentMap(this.ExtConfig.InstalledOnInstrument));
            this.m_PressVal.CustomizeSymbol("GC_Status.APC[" + this.APCIndex + "].Channel[" + this.ChannelIndex + "].Actual");

            this.m_PressNom = new CmDoubleSymbol(this.m_DDK, this.m_PressStruct, StandardPropertyID.Nominal, "Nominal", Properties.InletResources.HID_PRESSNOM, min, max, 4, SymbolUnitPressure, null,
                                            null, this.m_DeviceManager.GetInstrumentMap(this.ExtConfig.InstalledOnInstrument));
            this.m_PressNom.CustomizeSymbol("GC_Method.GC.AuxPressure[" + this.MethodIndex + "].Pressure.InitialValue", "GC_Method.GC.AuxPressure[" + this.MethodIndex + "].Pressure.InitialValue");
            this.m_PressNom.DoubleProperty.RampSyntax = true;
            this.m_PressNom.CustomizeRamp("GC_Method.GC.AuxPressure[" + this.MethodIndex + "].Pressure");
            this.m_PressNom.CustomizeSymbol(true);
            ((IAttributeDefinition)this.m_PressStruct).AddVoid((short)StandardPropertyID.Shared);
            // Ramp handling is limited by the configured MaxPressureRate.
            this.m_PressNom.InitializeRampHandling(this.m_PressNom.DoubleProperty, Config.ExtendedConfiguration.MaxPressureRate, 3, 4, 3);

            // A plain get on the Pressure struct returns the actual value, and a plain set writes
            // the nominal.
            this.m_PressStruct.DefaultGetProperty = this.m_PressVal.DoubleProperty;
            this.m_PressStruct.DefaultSetProperty = this.m_PressNom.DoubleProperty;
            this.m_PressNom.DebugBreak(false, false, false);

            // Both values start at 0.0 until the instrument reports.
            this.m_PressVal.InitialUpdate(0.0);
            this.m_PressNom.InitialUpdate(0.0);
        }

        private void CreatePressCtrl()
        {
            this.m_PressCtrl = new CmOnOffSymbol(this.m_DDK, this.m_DdkDevicePointer, "PressCtrl", Properties.InletResources.HID_PRESSCTRL);
            {
                this.m_PressCtrl.CustomizeSymbol("GC_Method.GC.AuxPressure[" + this.MethodIndex + "].Pressure.State", "GC_Method.GC.AuxPressure[" + this.MethodIndex + "].Pressure.State");
                this.m_PressCtrl.CustomizeSymbol(true);
                this.m_PressCtrl.InitialUpdate(0);
            }
        }

        /// <summary>
        /// Offers five gas choices. The value is read from the effective configuration and written
        /// to GC_Config, and it starts as H2.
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
            this.m_GasType.CustomizeSymbol("EffectiveConfiguration.Variable.APC[" + this.APCIndex + "].Channel[" + this.ChannelIndex + "].Gas",
                                            "GC_Config.Variable.APC[" + this.APCIndex + "].Channel[" + this.ChannelIndex + "].Gas");
            this.m_GasType.CustomizeSymbol(true);
            this.m_GasType.InitialUpdate((int)GasID.H2);
        }
        #endregion

        #region "helper functions"
        internal AuxEPCConfig Config { get { return this.m_Config as AuxEPCConfig; } }
        #endregion

        /// <summary>
        /// Checks ramp limits on the nominal pressure and its consistency with the on/off control
        /// state.
        /// </summary>
        public override void PreflightEndSemanticCheck(PreflightEventArgs pgmContext)
        {
            base.PreflightEndSemanticCheck(pgmContext);
            Preflighting.RampConstraints(this.m_DdkDevicePointer, pgmContext, PressNom);
            Preflighting.ControlSetpointConstraints(this.m_DdkDevicePointer, pgmContext, PressCtrl.IntProperty, PressNom.DoubleProperty);
        }

        /// <summary>
        /// The gas type may only be set in manual mode. Column protection ties the pressure control
        /// state and the nominal to the oven's temperature control and nominal, but only while a
        /// column is connected.
        /// </summary>
        public override void PreflightEndReadyCheck(PreflightEventArgs pgmContext)
        {
            base.PreflightEndReadyCheck(pgmContext);
            Preflighting.OnlySettableInManualMode(this.m_DdkDevicePointer, pgmContext, m_GasType.IntProperty);
            if (this.m_connectedColumn != null)
            {
                Preflighting.ProtectColumnContrains(m_DdkDevicePointer, pgmContext, PressCtrl.IntProperty, m_DeviceManager.OvenDevice.TempCtrl.IntProperty, m_DeviceManager.OvenDevice.TempNom.DoubleProperty);
                Preflighting.ProtectColumnContrains(m_DdkDevicePointer, pgmContext, PressNom.DoubleProperty, m_DeviceManager.OvenDevice.TempCtrl.IntProperty, m_DeviceManager.OvenDevice.TempNom.DoubleProperty);
            }
        }

        internal override bool OnConnectionEstablished()
        {
            this.RefreshConnectedColumn();

            return true;
        }

        /// <summary>
        /// Finds the configuration entry with the same Index. A missing or uninstalled entry logs
        /// an error and forces false; otherwise a model-name check is ANDed into the base result.
        /// </summary>
        public override bool CompareConfig(ConfigManager configManager)
        {
            bool confMatch = base.CompareConfig(configManager);

            AuxEPCConfig cfg = configManager.GetAuxEPCConfig().Find(config => this.Config.ExtendedConfiguration.Index == config.ExtendedConfiguration.Index);

            if (cfg != null && cfg.ExtendedConfiguration.Installed)
            {
                confMatch &= ConfigCompareHelper.CheckModelName(this.m_DdkDevicePointer, DeviceTypeID.AuxEPC.ToString(), cfg.FixedConfiguration.TypeID.ToString(), Properties.Resources.DEVICE);
            }
            else
            {
                this.m_DdkDevicePointer.AuditMessage(AuditLevel.Error, Properties.Resources.ERR_DEVICE_NOT_INSTALLED);
                confMatch = false;
            }
            return confMatch;
        }

        /// <summary>
        /// Resets the column to null first, so a removed connection is cleared. If several columns
        /// use this inlet, the last one in ColumnDeviceList wins.
        /// </summary>
        internal void RefreshConnectedColumn()
        {
            this.m_connectedColumn = null;
            foreach (ColumnDevice col in m_DeviceManager.ColumnDeviceList)
            {
                if (col.ConnectedInlet == this)
                    this.m_connectedColumn = col;
            }
        }

        /// <summary>
        /// True when the run uses either the pressure on/off state or the nominal pressure.
        /// </summary>
        public bool FlowOrPressureAreSet(PreflightEventArgs pgmContext)
        {
            return Preflighting.IsUsed(pgmContext.RunContext, this.PressCtrl.IntProperty) ||
                   Preflighting.IsUsed(pgmContext.RunContext, this.PressNom.DoubleProperty);
        }
    }
}
