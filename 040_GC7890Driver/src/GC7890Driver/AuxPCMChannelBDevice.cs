/*
 * Represents channel B of an installed auxiliary pressure control module as a pressure-only device
 * that a column can use as its inlet. CreateDevice registers a connection number with the device
 * manager and constructs the device. CreateCmSymbols then builds the DDK device and its pressure,
 * on/off, gas type and mode symbols, each bound to a status, method or configuration path that
 * contains the module slot from Index. Preflight checks constrain the pressure ramp and setpoint
 * and keep the gas type manual-only. When a column is connected, they also tie the pressure
 * settings to the oven, and RefreshConnectedColumn, run once the connection is established,
 * decides whether that column check applies.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;

using Mivotor.Torrerix.DDK;         // For IDDK2...
using Mivotor.Torrerix.Symbols;     // for IDevice
using Mivotor.Torrerix.Symbols.Extensions;     // for IDevice


using CmHelpers;
using Agilent.Analytical.WS7890.Client;
using GC7890Client;
using GC7890ConfigHelper;
using GC7890Helper;
using GC7890Toolbox;

namespace GC7890Driver
{
    class AuxPCMChannelBDevice : CmDevice, IPressureControlDevice
    {
        /// <summary>
        /// Groups the actual and nominal pressure symbols; CreatePress fills it and routes its
        /// default read and write to them.
        /// </summary>
        IStruct m_PressStruct;
        CmDoubleSymbol m_PressVal;
        CmDoubleSymbol m_PressNom;
        CmOnOffSymbol m_PressCtrl;
        CmIntSymbol m_GasType;
        CmIntSymbol m_Mode;


        /// <summary>
        /// Set only by RefreshConnectedColumn; PreflightEndReadyCheck runs the column protection
        /// checks only while it is not null.
        /// </summary>
        protected ColumnDevice m_connectedColumn = null;

        public CmDoubleSymbol PressNom { get { return m_PressNom; } }
        public CmOnOffSymbol PressCtrl { get { return m_PressCtrl; } }

        /// <summary>
        /// Reports pressure control but no flow control, which is why FlowOrPressureAreSet looks
        /// only at pressure symbols.
        /// </summary>
        public bool hasPressureControl { get { return true; } }
        public bool hasFlowControl { get { return false; } }

        internal override TimebaseLocation InstalledOnTimebase { get { return Config.ExtendedConfiguration.InstalledOnInstrument; } }

        /// <summary>
        /// Integer division maps two configuration indices onto one module slot, e.g. Index 4 and 5
        /// both give 2; this slot number goes into every status, method and configuration path
        /// below.
        /// </summary>
        internal int Index { get { return Config.ExtendedConfiguration.Index / 2; } }

        /// <summary>
        /// Returns null without touching the device manager when the configuration is not
        /// installed, so callers must handle a missing device.
        /// </summary>
        public static AuxPCMChannelBDevice CreateDevice(IDDK ddk, AuxPCMConfig AuxPCMCfg, DeviceManager DeviceMgr)
        {
            if (!AuxPCMCfg.ExtendedConfiguration.Installed)
            {
                return null;
            }
            // The connection number is 12 plus the configured index, e.g. index 3 gives 15;
            // CreateCmSymbols advertises the same sum as CONNECTION_NO, so both must change
            // together.
            PneumaticConnectionEnum conn = (PneumaticConnectionEnum)(12 + AuxPCMCfg.ExtendedConfiguration.Index);
            // The same number is offered both as an inlet and as an outlet connection.
            DeviceMgr.AvailableInletConnections.Add(conn);
            DeviceMgr.AvailableOutletConnections.Add(conn);
            return new AuxPCMChannelBDevice(ddk, AuxPCMCfg, DeviceMgr);
        }




        protected AuxPCMChannelBDevice(IDDK ddk, AuxPCMConfig AuxPCMCfg, DeviceManager DeviceMgr)
            : base(ddk, AuxPCMCfg, DeviceMgr)
        {
        }

        /// <summary>
        /// Base symbols are created first; if that fails, neither the DDK device nor any symbol
        /// here is built.
        /// </summary>
        public override bool CreateCmSymbols(IDevice ParentDevice)
        {
            // createDDKsymbols first
            if (!(base.CreateCmSymbols(ParentDevice)))
            {
                return false;
            }

            // Any exception during creation is written to the trace and turns into a false result,
            // leaving the later symbols uncreated.
            try
            {
                m_DdkDevicePointer = base.CreateDevice(this.Config.ExtendedConfiguration.DeviceName, Properties.AuxPCMResources.HID_AUXPCM, this.Config.ExtendedConfiguration.InstalledOnInstrument);
                IAttributeDefinition DdkDeviceAttribPtr = m_DdkDevicePointer as IAttributeDefinition;
                DdkDeviceAttribPtr.AddVoid(AttributeIDLC.ALLOW_RAMP_IN_SEQUENCE);
                // Declares that only an inlet connection can be made to this device.
                DdkDeviceAttribPtr.AddSmall((short)AttributeIDGC.CANCONNECT, ((char)(int)ConnectionTypeFlags.INLET));
                // Advertises the registered connection number so a column connection can name this device.
                DdkDeviceAttribPtr.AddSmall((short)AttributeIDGC.CONNECTION_NO, ((char)(12 + this.Config.ExtendedConfiguration.Index)));
                CreatePress();
                CreatePressCtrl();
                // Must follow CreatePress and CreatePressCtrl because both symbols have to exist;
                // it registers the on/off callback of PressCtrl as a dependent of PressNom,
                // passing the On state.
                m_PressNom.Attach(new DependendPropertyCallback(m_PressCtrl.OnPropertyCallback_OnOff), OnOffState.OnOff_On);
                CreateGasType();
                CreateMode();

                this.SetOwner();
            }
            catch (Exception Ex)
            {
                Trace.WriteLine(Ex.Message);
                return false;
            }
            return true;
        }



        /// <summary>
        /// The actual and nominal symbols share the configured MinPressure and MaxPressure as their
        /// bounds.
        /// </summary>
        private void CreatePress()
        {
            double Min = Config.ExtendedConfiguration.MinPressure;
            double Max = Config.ExtendedConfiguration.MaxPressure;
            m_PressStruct = m_DdkDevicePointer.CreateStruct("Pressure", Properties.InletResources.HID_PRESS);
            m_PressVal = new CmDoubleSymbol(m_DDK, m_PressStruct, StandardPropertyID.ActualValue, "Value", Properties.InletResources.HID_PRESSVAL,
                Min, Max, 4, SymbolUnitPressure, null, null, m_DeviceManager.GetInstrumentMap(Config.ExtendedConfiguration.InstalledOnInstrument));
            // The actual value is read from this slot's status path, while the nominal below reads
            // and writes the method path.
            m_PressVal.CustomizeSymbol("GC_Status.PCM[" + Index.ToString() + "].APC_Channel_Actual");

            m_PressNom = new CmDoubleSymbol(m_DDK, m_PressStruct, StandardPropertyID.NominalValue, "Nominal", Properties.InletResources.HID_PRESSNOM,
                Min, Max, 4, SymbolUnitPressure, null, null, m_DeviceManager.GetInstrumentMap(Config.ExtendedConfiguration.InstalledOnInstrument));
            m_PressNom.CustomizeSymbol("GC_Method.GC.PCM[" + Index.ToString() + "].ChannelB.Pressure.InitialValue", "GC_Method.GC.PCM[" + Index.ToString() + "].ChannelB.Pressure.InitialValue");
            // Ramp syntax is enabled and bound to the method's ChannelB pressure ramp, with the
            // maximum ramp rate taken from the configuration.
            m_PressNom.DoubleProperty.RampSyntax = true;
            m_PressNom.CustomizeRamp("GC_Method.GC.PCM[" + Index.ToString() + "].ChannelB.Pressure");
            m_PressNom.CustomizeSymbol(true);
            (m_PressStruct as IAttributeDefinition).AddVoid(AttributeIDLC.ALLOW_RAMP_IN_SEQUENCE);
            m_PressNom.InitializeRampHandling(m_PressNom.DoubleProperty, Config.ExtendedConfiguration.MaxPressureRate, 3, 4, 3);

            // Reading the Pressure struct itself returns the actual value, and writing it sets the
            // nominal value.
            m_PressStruct.DefaultGetProperty = m_PressVal.DoubleProperty;
            m_PressStruct.DefaultSetProperty = m_PressNom.DoubleProperty;
            m_PressNom.DebugBreak(false, false, false);
            // Both start at 0 until status updates replace them.
            m_PressVal.InitialUpdate(0);
            m_PressNom.InitialUpdate(0);
        }

        private void CreatePressCtrl()
        {
            m_PressCtrl = new CmOnOffSymbol(m_DDK, m_DdkDevicePointer, "PressCtrl", Properties.InletResources.HID_PRESSCTRL);
            // The same method path is used for reading and writing the on/off state.
            m_PressCtrl.CustomizeSymbol("GC_Method.GC.PCM[" + Index.ToString() + "].ChannelB.Pressure.State", "GC_Method.GC.PCM[" + Index.ToString() + "].ChannelB.Pressure.State");
            m_PressCtrl.CustomizeSymbol(true);
            m_PressCtrl.InitialUpdate(0);
        }

        private void CreateGasType()
        {
            // Only these five gases are offered, and the initial value N2 is among them.
            List<GasID> GasTypes = new List<GasID> { GasID.GasID_He_Argon_SFM65, GasID.GasID_Neon, GasID.N2, GasID.GasID_Xenon, GasID.He };
            m_GasType = new CmGasTypeSymbol(m_DDK, m_DdkDevicePointer, null, "GasType", Properties.InletResources.HID_GASTYPE, GasTypes);
            // Gas type is read from the effective configuration and written to the GC
            // configuration, not to the method.
            m_GasType.CustomizeSymbol("EffectiveConfiguration.Variable.PCM[" + Index.ToString() + "].ChannelB.Gas", "GC_Config.Variable.PCM[" + Index.ToString() + "].ChannelB.Gas");
            m_GasType.CustomizeSymbol(true);
            m_GasType.InitialUpdate((int)GasID.N2);
        }

        private void CreateMode()
        {
            // Only constant pressure and pressure plus flow are offered as modes.
            List<PressureControlModeID> Modes = new List<PressureControlModeID> { PressureControlModeID.PressureMode_ConstPressure, PressureControlModeID.PressureMode_PressurePlusFlow };
            m_Mode = new CmModeSymbol(m_DDK, m_DdkDevicePointer, null, "Mode", Properties.InletResources.HID_CONTROL_MODE, Modes);
            m_Mode.CustomizeSymbol("EffectiveConfiguration.Variable.PCM[" + Index.ToString() + "].ChannelB.ControlMode", "GC_Config.Variable.PCM[" + Index.ToString() + "].ChannelB.ControlMode");
            m_Mode.CustomizeSymbol(true);
            m_Mode.InitialUpdate((int)PressureControlModeID.PressureMode_ConstPressure); // constant pressure
        }

        /// <summary>
        /// Yields null if the stored configuration is not an AuxPCMConfig.
        /// </summary>
        internal AuxPCMConfig Config { get { return m_Config as AuxPCMConfig; } }


        public override void PreflightEndSemanticCheck(PreflightEventArgs pgmContext)
        {
            // After the base check, the nominal pressure ramp is checked, and the on/off state is
            // checked together with the nominal setpoint.
            base.PreflightEndSemanticCheck(pgmContext);

            Preflighting.RampConstraints(m_DdkDevicePointer, pgmContext, m_PressNom);
            Preflighting.ControlSetpointConstraints(m_DdkDevicePointer, pgmContext, m_PressCtrl.IntProperty, m_PressNom.DoubleProperty);
        }

        public override void PreflightEndReadyCheck(PreflightEventArgs pgmContext)
        {
            base.PreflightEndReadyCheck(pgmContext);

            // Gas type may only be changed in manual mode, not from within a program.
            Preflighting.OnlySettableInManualMode(m_DdkDevicePointer, pgmContext, m_GasType.IntProperty);


            // only do "protect column" check if we are actually connected to a column
            // using a connection group monitor update may not have happened yet after changing ConnectedColumn
            if (m_connectedColumn != null)
            {
                // The on/off state and the nominal pressure are each checked against the oven's
                // temperature control and nominal temperature.
                Preflighting.ProtectColumnContrains(m_DdkDevicePointer, pgmContext, m_PressCtrl.IntProperty,
                m_DeviceManager.OvenDevice.TempCtrl.IntProperty, m_DeviceManager.OvenDevice.TempNom.DoubleProperty);

                Preflighting.ProtectColumnContrains(m_DdkDevicePointer, pgmContext, m_PressNom.DoubleProperty,
                    m_DeviceManager.OvenDevice.TempCtrl.IntProperty, m_DeviceManager.OvenDevice.TempNom.DoubleProperty);
            }
        }

        internal override bool OnConnectionEstablished()
        {
            // Refreshes the column link on every connection; the result has no effect on the
            // return value.
            RefreshConnectedColumn();
            return true;
        }

        public override bool CompareConfig(ConfigManager configManager)
        {
            // The base result is kept, and it is forced to false with a warning only when the
            // loaded configuration has no entry with the same Index or that entry is not
            // installed.
            bool confMatch = base.CompareConfig(configManager);
            AuxPCMConfig configItem = configManager.GetAuxPCMConfig().Find(config => Config.ExtendedConfiguration.Index == config.ExtendedConfiguration.Index);
            if (configItem == null || !configItem.ExtendedConfiguration.Installed)
            {
                m_DdkDevicePointer.AuditMessage(AuditLevel.WARNING, Properties.Resources.ERR_DEVICE_NOT_INSTALLED);
                confMatch = false;
            }

            return confMatch;
        }

        internal void RefreshConnectedColumn()
        {
            // Rescans all columns for those whose inlet is this device. With two or more matches
            // the last one in the list is kept and an error giving the count is audited, e.g. two
            // matches give count 2 and the second column. With no match an error is audited and
            // the reference stays null.
            m_connectedColumn = null;
            int columnscounter = 0;

            // Go through all columns and check if any column is connected with this AuxPCM
            foreach (ColumnDevice column in m_DeviceManager.ColumnDeviceList)
            {
                if (column.ConnectedInlet == this)
                {
                    m_connectedColumn = column;
                    columnscounter++;
                }
            }

            if (columnscounter > 0)
            {
                if (columnscounter > 1)
                {
                    string str = string.Format(Properties.AuxPCMResources.ERR_MULTIPLE_COLUMNS_CONNECTED, columnscounter);
                    m_DdkDevicePointer.AuditMessage(AuditLevel.ERROR, str); // multiple columns connected
                }
            }
            else
            {
                m_DdkDevicePointer.AuditMessage(AuditLevel.ERROR, Properties.AuxPCMResources.ERR_COLUMN_NOT_FOUND); // no column connected
                m_connectedColumn = null;
            }
        }

        public bool FlowOrPressureAreSet(PreflightEventArgs pgmContext)
        {
            // True when the program uses either the on/off state or the nominal pressure.
            return Preflighting.IsUsed(pgmContext.RunContext, m_PressCtrl.IntProperty) ||
                Preflighting.IsUsed(pgmContext.RunContext, m_PressNom.DoubleProperty);
        }
    }
}
