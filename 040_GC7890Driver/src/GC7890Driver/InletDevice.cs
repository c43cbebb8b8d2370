/*
 * Models one GC inlet as a driver device whose subclass is chosen by the configured type ID. The
 * static factory registers the inlet's front or back pneumatic connection, and CreateCmSymbols
 * then builds the symbol tree (type, temperature, pressure, flow, gas type, septum purge, type ID,
 * EPC flag), binding each symbol to method or status paths indexed by the inlet position. Once the
 * instrument connection exists, RefreshFlowProperty finds the columns that name this inlet,
 * rebinds the flow symbols to that column's flow paths and records the column. The preflight
 * checks use that recorded column to choose between column-protection checks and flow/pressure
 * exclusivity checks. PCM inlets never get pressure, flow or septum purge symbols, so those fields
 * stay null and every consumer here tests them before use.
 */
using System;
using System.Collections.Generic;
using Agilent.Analytical.WS7890.Client;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.Symbols.Extensions;
using Mivotor.DDK.V2.GC7890.EditorPlugIn;
using GC7890Client;
using GC7890ConfigHelper;
using GC7890Driver.Properties;
using GC7890Helper;

namespace GC7890Driver
{
    /// <summary>
    /// Base for all inlet variants; subclasses are created only through CreateDevice and can enable
    /// temperature ramps by overriding NumberOfSupportedTemperatureRamps.
    /// </summary>
    internal class InletDevice : CmDevice, IPressureControlDevice, IFlowControlDevice
    {
        /// <summary>
        /// Holds the friendly type name, written once in CreateType.
        /// </summary>
        protected IStringProperty m_Type = null;

        /// <summary>
        /// Temperature group: Value mirrors the status actual, Nominal is the method setpoint, and
        /// TempCtrl is its on/off state. These are created for every inlet type, including PCM.
        /// </summary>
        protected IStruct m_TempStruct = null;
        protected CmDoubleSymbol m_TempVal = null;
        protected CmDoubleSymbol m_TempNom = null;
        protected CmOnOffSymbol m_TempCtrl = null;

        /// <summary>
        /// Pressure group; created only for non-PCM inlets, otherwise left null.
        /// </summary>
        protected IStruct m_PressStruct = null;
        protected CmDoubleSymbol m_PressVal = null;
        protected CmDoubleSymbol m_PressNom = null;
        protected CmOnOffSymbol m_PressCtrl = null;

        /// <summary>
        /// Flow group; null for PCM inlets. Its symbols get their instrument paths only when
        /// RefreshFlowProperty finds a connected column.
        /// </summary>
        protected IStruct m_FlowStruct = null;
        protected CmDoubleSymbol m_FlowVal = null;
        protected CmDoubleSymbol m_FlowNom = null;
        protected CmOnOffSymbol m_FlowCtrl = null;

        /// <summary>
        /// These getters return null for PCM inlets, because CreatePress and CreateFlow are skipped
        /// for them.
        /// </summary>
        public CmDoubleSymbol PressNom { get { return m_PressNom; } }

        public CmOnOffSymbol PressCtrl { get { return m_PressCtrl; } }

        public CmDoubleSymbol FlowNom { get { return m_FlowNom; } }

        public CmOnOffSymbol FlowCtrl { get { return m_FlowCtrl; } }

        /// <summary>
        /// Septum purge symbols are created only for non-PCM inlets; GasType, TypeID and
        /// EPCInstalled are created for every type.
        /// </summary>
        protected CmOnOffSymbol m_SeptumPurgeCtrl = null;
        protected CmDoubleSymbol m_SeptumPurgeFlow = null;
        protected CmIntSymbol m_GasType = null;
        protected CmIntSymbol m_TypeID = null;
        protected CmBoolSymbol m_EPCInstalled = null;

        /// <summary>
        /// Position data is filled in CreateCmSymbols before any symbol is built. m_StrPos is
        /// spliced into every path, as in "GC_Status.Inlet[" + m_StrPos + "].Thermal.Actual".
        /// </summary>
        protected InletPositionID m_PositionID = default(InletPositionID);
        protected Int32 m_IntPos = 0;
        protected String m_StrPos = string.Empty;
        /// <summary>
        /// Index of the connected column as text; stays "0" until RefreshFlowProperty finds a
        /// column.
        /// </summary>
        protected String m_StrColumnPos = string.Empty;

        /// <summary>
        /// Set by RefreshFlowProperty. Null means no column is linked, which switches the ready
        /// check from column protection to the flow/pressure exclusivity checks.
        /// </summary>
        protected ColumnDevice m_connectedColumn = null;

        /// <summary>
        /// Returns true unconditionally at this level, so callers still have to handle a null
        /// PressNom or PressCtrl on PCM inlets.
        /// </summary>
        public bool hasPressureControl
        {
            get { return true; }
        }

        public bool hasFlowControl
        {
            get { return true; }
        }

        /// <summary>
        /// Read from the extended configuration; the same value picks the instrument map passed to
        /// every double symbol below.
        /// </summary>
        internal override TimebaseLocation InstalledOnTimebase
        {
            get { return ((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument; }
        }

        #region Creator methods
        /// <summary>
        /// Returns null for inlets not marked installed. Otherwise it first records the pneumatic
        /// connection and then picks the subclass. Example: Location "Back" with TypeID Jet adds
        /// PneumaticConnectionEnum.Back and returns an Inlet_SS_Device. A Location other than
        /// "Front" or "Back" adds no connection, but a device is still created.
        /// </summary>
        public static InletDevice CreateDevice(IDDK ddk, InletConfig InletCfg, DeviceManager DeviceMgr)
        {
            if (!((ExtendedConfig)InletCfg.ExtendedConfiguration).Installed)
                return null;

            switch (InletCfg.ExtendedConfiguration.Location)
            {
                case "Front":
                    DeviceMgr.AvailableInletConnections.Add(PneumaticConnectionEnum.Front);
                    break;

                case "Back":
                    DeviceMgr.AvailableInletConnections.Add(PneumaticConnectionEnum.Back);
                    break;
            }
            // SS, FS and Jet share one implementation; any type not listed falls through to
            // Inlet_General_Device.
            switch (((Standard2FixedConfig)InletCfg.FixedConfiguration).TypeID)
            {
                case DeviceTypeID.COC:
                    return new Inlet_COC_Device(ddk, InletCfg, DeviceMgr);
                case DeviceTypeID.SS:
                case DeviceTypeID.FS:
                case DeviceTypeID.Jet:
                    return new Inlet_SS_Device(ddk, InletCfg, DeviceMgr);
                case DeviceTypeID.VI:
                    return new Inlet_VI_Device(ddk, InletCfg, DeviceMgr);
                case DeviceTypeID.PTV:
                    return new Inlet_PTV_Device(ddk, InletCfg, DeviceMgr);
                case DeviceTypeID.MMI:
                    return new Inlet_MMI_Device(ddk, InletCfg, DeviceMgr);
                case DeviceTypeID.PCM:
                    return new Inlet_PCM_Device(ddk, InletCfg, DeviceMgr);
                default:
                    return new Inlet_General_Device(ddk, InletCfg, DeviceMgr);
            }
        }

        /// <summary>
        /// Protected so that instances come only from the factory or from subclasses.
        /// </summary>
        protected InletDevice(IDDK ddk, InletConfig InletCfg, DeviceManager DeviceMgr)
            : base(ddk, InletCfg, DeviceMgr)
        { }

        /// <summary>
        /// Returns false if the base step fails or if any step inside the try throws. In the second
        /// case the symbols built before the exception remain. The order matters: the position
        /// strings must be set before the Create* methods that splice them into paths, and each
        /// nominal/control pair must exist before Attach links them.
        /// </summary>
        public override bool CreateCmSymbols(IDevice ParentDevice)
        {
            if (!base.CreateCmSymbols(ParentDevice))
                return false;

            try
            {
                // Device
                m_DdkDevicePointer = CreateDevice(((ExtendedConfig)Config.ExtendedConfiguration).DeviceName, InletResources.HID_INLET_DEVICE, ((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument);
                SetOwner();

                // Must come before any Create* call, since m_StrPos is derived from this value.
                m_PositionID = GC7890Converter.Get_InletPositionID_FromString(Config.ExtendedConfiguration.Location);

                // store position info in qualified drive string
                m_StrPos = GC7890Converter.Get_InletPositionID(m_PositionID);
                m_IntPos = (int)m_PositionID;
                // Placeholder until RefreshFlowProperty sets the index of a real column.
                m_StrColumnPos = "0";  // inital non-existing column position

                IAttributeDefinition attributable = m_DdkDevicePointer as IAttributeDefinition;
                // Publishes the position on the DDK device as a small-integer attribute under the
                // PositionID key.
                attributable.AddSmall((short)CmSymbolUtils.INT_PropertyID.PositionID, (char)m_PositionID);

                // add void attribute for all Flow/Pressure related functions; will be removed when compound is connected
                attributable.AddVoid((short)CmSymbolUtils.INT_PropertyID.VoidID);

                // create type & all sub symbols
                CreateType();
                // CreateTemp and CreateTempCtrl must both run before the Attach below, which
                // dereferences both fields.
                CreateTemp();
                CreateTempCtrl();
                // Links the temperature nominal to the TempCtrl on/off callback for the On state;
                // the same pattern is used for pressure, flow and septum purge.
                m_TempNom.Attach(new DependendPropertyCallback(m_TempCtrl.OnPropertyCallback_OnOff), OnOffState.On);

                // Enum.Parse throws on a TypeID string that is not a DeviceTypeID name; that
                // exception is caught below and makes the method return false.
                if ((DeviceTypeID)Enum.Parse(typeof(DeviceTypeID), Config.ExtendedConfiguration.TypeID) != DeviceTypeID.PCM)
                {
                    CreatePress();
                    CreatePressCtrl();
                    m_PressNom.Attach(new DependendPropertyCallback(m_PressCtrl.OnPropertyCallback_OnOff), OnOffState.On);

                    CreateFlow();
                    CreateFlowCtrl();
                    m_FlowNom.Attach(new DependendPropertyCallback(m_FlowCtrl.OnPropertyCallback_OnOff), OnOffState.On);
                }

                // Gas type is created for every inlet type; the list of gases it offers depends on
                // the type.
                CreateGasType();

                // Second PCM test; pressure, flow and septum purge are all skipped for PCM, so the
                // corresponding preflight checks see null fields.
                if ((DeviceTypeID)Enum.Parse(typeof(DeviceTypeID), Config.ExtendedConfiguration.TypeID) != DeviceTypeID.PCM)
                {
                    CreateSeptumPurgeCtrl();
                    CreateSeptumPurgeFlow();
                    m_SeptumPurgeFlow.Attach(new DependendPropertyCallback(m_SeptumPurgeCtrl.OnPropertyCallback_OnOff), OnOffState.On);
                }
                CreateTypeID();
                CreateEPCInstalled();
            }
            catch (Exception exc)
            {
                // Only the message is traced; the stack trace is not kept.
                System.Diagnostics.Trace.WriteLine(exc.Message);
                return false;
            }
            return true;
        }
        #endregion


        /// <summary>
        /// Returns null if m_Config is not an InletConfig, and most methods here dereference it
        /// without a check.
        /// </summary>
        internal InletConfig Config
        {
            get { return m_Config as InletConfig; }
        }


        /// <summary>
        /// With the default count of 0 this is false, so CreateTemp adds ramp support only for
        /// subclasses that override NumberOfSupportedTemperatureRamps.
        /// </summary>
        protected virtual bool SupportsTemperatureRamps()
        {
            return (NumberOfSupportedTemperatureRamps() > 0);
        }

        protected virtual int NumberOfSupportedTemperatureRamps()
        {
            return 0;
        }

        /// <summary>
        /// Reports success even when RefreshFlowProperty finds no column; that case is only audited
        /// as a warning.
        /// </summary>
        internal override bool OnConnectionEstablished()
        {
            RefreshFlowProperty();
            return true;
        }

        /// <summary> 
        /// Looking for the column connected to the inlet after connecting the compounds.
        /// </summary>
        internal bool RefreshFlowProperty()
        {
            // update gc config cache
            m_DeviceManager.StatusManager.GetGCConfig();
            // The call above reloads the GC configuration cache before the column list is scanned.
            // For each column whose ConnectedInlet is this inlet, the single-name strings are
            // overwritten, so the last match wins, and the multiple-name string grows
            // "#"-separated. Example: columns 1 and 2 give the nominal
            // "...Column[2]...InitialValue" and the multiple string
            // "...Column[1]...InitialValue#...Column[2]...InitialValue".
            String qualifiedNameOfFlowNominal = String.Empty;
            String multipleQualifiedNameOfFlowNominal = String.Empty;
            String qualifiedNameOfFlowActual = String.Empty;
            Int32 connectedColumns = 0;

            foreach (ColumnDevice column in m_DeviceManager.ColumnDeviceList)
            {
                if (column.ConnectedInlet == this)
                {
                    // Assigned on each match, so with several columns the last one in
                    // ColumnDeviceList is the one kept.
                    m_connectedColumn = column;

                    m_StrColumnPos = column.m_ColumnIndex.ToString();
                    qualifiedNameOfFlowNominal = String.Format("GC_Method.GC.Column[{0}].Setpoints.Flow.InitialValue", m_StrColumnPos);
                    multipleQualifiedNameOfFlowNominal += String.Format("GC_Method.GC.Column[{0}].Setpoints.Flow.InitialValue#", m_StrColumnPos);
                    qualifiedNameOfFlowActual = String.Format("GC_Status.ColumnFlow[{0}]", m_StrColumnPos);
                    ++connectedColumns;
                }
            }
            // Removes the "#" left after the last appended entry.
            multipleQualifiedNameOfFlowNominal = multipleQualifiedNameOfFlowNominal.TrimEnd('#');

            if (connectedColumns > 0)
            {
                // Flow symbols are null for PCM inlets, so rebinding is skipped for them while the
                // warnings still apply.
                if (m_FlowNom != null && m_FlowVal != null)
                {
                    m_FlowNom.CustomizeSymbol(qualifiedNameOfFlowNominal, multipleQualifiedNameOfFlowNominal);
                    // Invalidates the cached old value so the next read under the new path is not
                    // compared with data from an earlier binding.
                    m_FlowNom.InvalidateOldValue();
                    m_FlowVal.CustomizeSymbol(qualifiedNameOfFlowActual);
                    m_FlowVal.InvalidateOldValue();
                }
                // Several columns on one inlet are allowed, but they produce a warning that
                // carries the count.
                if (connectedColumns > 1)
                {
                    m_DdkDevicePointer.AuditMessage(AuditLevel.Warning, String.Format(InletResources.ERR_MULTIPLE_COLUMNS_CONNECTED, connectedColumns));
                }
            }
            else
            {
                // With no column, the flow symbols lose their paths and are set to null (no
                // value), and m_connectedColumn is cleared, which makes CheckFlow report flow as
                // not settable.
                m_DdkDevicePointer.AuditMessage(AuditLevel.Warning, InletResources.ERR_COLUMN_NOT_FOUND);
                if (m_FlowNom != null && m_FlowVal != null)
                {
                    m_FlowNom.ClearAllReflectionStrings();
                    m_FlowNom.DoubleProperty.Update(null);
                    m_FlowNom.InvalidateOldValue();
                    m_FlowVal.ClearAllReflectionStrings();
                    m_FlowVal.DoubleProperty.Update(null);
                    m_FlowVal.InvalidateOldValue();
                }
                m_connectedColumn = null;
            }
            // True when at least one column is linked.
            return connectedColumns > 0;
        }

        /// <summary>
        /// Finds the instrument's inlet config with the same Location. The result is false if none
        /// is found, if it is not installed, if the model names differ, or if MaxInjectCount
        /// differs. Each failure audits an error.
        /// </summary>
        public override bool CompareConfig(ConfigManager configManager)
        {
            bool isEqual = base.CompareConfig(configManager);

            InletConfig ConfigurationData = configManager.GetInletConfig().Find(
                delegate(InletConfig config)
                {
                    return Config.ExtendedConfiguration.Location == config.ExtendedConfiguration.Location;
                }
                );

            if (ConfigurationData != null && ((ExtendedConfig)ConfigurationData.ExtendedConfiguration).Installed)
            {
                // isEqual is placed after the call so that CheckModelName always runs and can
                // issue its own audit even when an earlier check has already failed.
                isEqual = ConfigCompareHelper.CheckModelName(m_DdkDevicePointer,
                    Config.ExtendedConfiguration.TypeID,
                    ConfigurationData.ExtendedConfiguration.TypeID,
                    Resources.DEVICE) && isEqual;
                if (Config.ExtendedConfiguration.MaxInjectCount != ConfigurationData.ExtendedConfiguration.MaxInjectCount)
                {
                    m_DdkDevicePointer.AuditMessage(AuditLevel.Error, InletResources.ERR_INJECT_COUNT_DIFFER);
                    isEqual = false;
                }

            }
            else
            {
                m_DdkDevicePointer.AuditMessage(AuditLevel.Error, Resources.ERR_DEVICE_NOT_INSTALLED);
                isEqual = false;
            }
            return isEqual;
        }
        

        #region Create Symbol methods
        /// <summary>
        /// The friendly name comes from the parsed TypeID; an unknown TypeID string throws here as
        /// well.
        /// </summary>
        private void CreateType()
        {
            string friendlyName = GC7890DeviceTypeIDHelper.GetFriendlyName((DeviceTypeID)Enum.Parse(typeof(DeviceTypeID), Config.ExtendedConfiguration.TypeID));
            m_Type = CmCommonProperties.CreateTypeProperty(m_DDK, m_DdkDevicePointer, InletResources.INLET);
            m_Type.Update(friendlyName);
        }

        /// <summary>
        /// Value and Nominal share the configured temperature range. Value reads the status actual,
        /// while Nominal reads and writes the method's initial setpoint at the same path.
        /// </summary>
        private void CreateTemp()
        {
            //Value
            m_TempStruct = m_DdkDevicePointer.CreateStruct("Temperature", InletResources.HID_TEMP);
            m_TempVal = new CmDoubleSymbol(
                m_DDK,
                m_TempStruct,
                StandardPropertyID.Value,
                "Value",
                InletResources.HID_TEMPVAL,
                Config.ExtendedConfiguration.MinTemperature,
                Config.ExtendedConfiguration.MaxTemperature,
                1,
                SymbolUnitTemperature,
                null,
                null,
                m_DeviceManager.GetInstrumentMap(((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument)
                );

            m_TempVal.CustomizeSymbol("GC_Status.Inlet[" + m_StrPos + "].Thermal.Actual");

            // nominal
            m_TempNom = new CmDoubleSymbol(
                m_DDK,
                m_TempStruct,
                StandardPropertyID.Nominal,
                "Nominal",
                InletResources.HID_TEMPNOM,
                Config.ExtendedConfiguration.MinTemperature,
                Config.ExtendedConfiguration.MaxTemperature,
                1,
                SymbolUnitTemperature,
                null,
                null,
                m_DeviceManager.GetInstrumentMap(((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument)
                );

            m_TempNom.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Temperature.InitialValue", "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Temperature.InitialValue");
            m_TempNom.CustomizeSymbol(true);   //IsSettable
            // Ramp support is added only when a subclass reports a ramp count above zero. The max
            // rate comes from the configuration, and the comment below limits the program to 3
            // ramps.
            if (SupportsTemperatureRamps())
            {
                m_TempNom.DoubleProperty.RampSyntax = true;
                (m_TempNom.DoubleProperty as IAttributeDefinition).AddVoid((short)CmSymbolUtils.INT_PropertyID.VoidID);
                m_TempNom.InitializeRampHandling(m_TempNom.DoubleProperty,
                    Config.ExtendedConfiguration.MaxTemperatureRate,   // max. heat-up rate (>0)
                    3,    // max. number of temp ramps (>0)
                    1,
                    3);
                m_TempNom.CustomizeRamp(String.Format("GC_Method.GC.Inlet[{0}].Setpoints.Temperature", m_StrPos));
            }
            // Default get/set let the struct itself be read as the actual value and written as the
            // nominal.
            m_TempStruct.DefaultGetProperty = m_TempVal.DoubleProperty;
            m_TempStruct.DefaultSetProperty = m_TempNom.DoubleProperty;
            // Both symbols start at 20 until instrument data replaces the value.
            m_TempVal.InitialUpdate(20);
            m_TempNom.InitialUpdate(20);
        }


        /// <summary>
        /// Two CustomizeSymbol overloads bind the same Temperature.State path: one with a flag and
        /// one with a null first argument.
        /// </summary>
        private void CreateTempCtrl()
        {
            m_TempCtrl = new CmOnOffSymbol(m_DDK, m_DdkDevicePointer, "TempCtrl", InletResources.HID_TEMPCTRL);
            m_TempCtrl.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Temperature.State", true);
            m_TempCtrl.CustomizeSymbol(null, "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Temperature.State");
            m_TempCtrl.InitialUpdate(0);
        }

        /// <summary>
        /// Mirrors CreateTemp over the configured pressure range but adds no ramp handling; instead
        /// a preflight handler warns about timed pressure changes.
        /// </summary>
        private void CreatePress()
        {
            m_PressStruct = m_DdkDevicePointer.CreateStruct("Pressure", InletResources.HID_PRESS);
            m_PressVal = new CmDoubleSymbol(
                m_DDK,
                m_PressStruct,
                StandardPropertyID.Value,
                "Value",
                InletResources.HID_PRESSVAL,
                Config.ExtendedConfiguration.MinPressure,
                Config.ExtendedConfiguration.MaxPressure,
                4,
                SymbolUnitPressure,
                null,
                null,
                m_DeviceManager.GetInstrumentMap(((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument)
                );

            m_PressVal.CustomizeSymbol("GC_Status.Inlet[" + m_StrPos + "].EPC.PressureActual");

            // nominal
            m_PressNom = new CmDoubleSymbol(
                m_DDK,
                m_PressStruct,
                StandardPropertyID.Nominal,
                "Nominal",
                InletResources.HID_PRESSNOM,
                Config.ExtendedConfiguration.MinPressure,
                Config.ExtendedConfiguration.MaxPressure,
                4,
                SymbolUnitPressure,
                null,
                null,
                m_DeviceManager.GetInstrumentMap(((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument)
                );

            m_PressNom.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Pressure.InitialValue", "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Pressure.InitialValue");
            m_PressNom.CustomizeSymbol(true);   //IsSettable
            // Runs on every preflight set of the pressure nominal; see OnPreflightSetPropPress.
            m_PressNom.DoubleProperty.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightSetPropPress);

            m_PressStruct.DefaultGetProperty = m_PressVal.DoubleProperty;
            m_PressStruct.DefaultSetProperty = m_PressNom.DoubleProperty;
            m_PressVal.InitialUpdate(0.0);
            m_PressNom.InitialUpdate(0.0);
        }

        /// <summary>
        /// Check for illegal ramping of Pressure
        /// </summary>
        /// <param name="args"></param>
        private void OnPreflightSetPropPress(SetPropertyEventArgs args)
        {
            // Warns only in sample runs for sets after time zero. Example: a set at 1.5 minutes
            // warns, while a set at 0.0 or any set outside a sample run does not. The set is not
            // rejected.
            if (args.RunContext.IsSample && args.RetentionTime.Minutes > 0.0)
            {
                m_DdkDevicePointer.AuditMessage(AuditLevel.Warning, InletResources.ERR_NO_INLET_PRESSURE_RAMP);
            }
        }

        /// <summary>
        /// Binds the same TotalFlowState path as CreateFlowCtrl, so PressCtrl and FlowCtrl both map
        /// to one instrument setting.
        /// </summary>
        private void CreatePressCtrl()
        {
            m_PressCtrl = new CmOnOffSymbol(m_DDK, m_DdkDevicePointer, "PressCtrl", InletResources.HID_PRESSCTRL);
            m_PressCtrl.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.TotalFlowState", "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.TotalFlowState");
            m_PressCtrl.CustomizeSymbol(true);   //IsSettable?
            m_PressCtrl.InitialUpdate(0);
        }


        /// <summary>
        /// Unlike temperature and pressure, no instrument paths are bound here; RefreshFlowProperty
        /// supplies the column flow paths later or leaves the symbols unbound.
        /// </summary>
        private void CreateFlow()
        {
            // Value
            m_FlowStruct = m_DdkDevicePointer.CreateStruct("Flow", InletResources.HID_FLOW);
            m_FlowVal = new CmDoubleSymbol(
                m_DDK,
                m_FlowStruct,
                StandardPropertyID.Value,
                "Value",
                InletResources.HID_FLOWVAL,
                Config.ExtendedConfiguration.MinFlow,
                Config.ExtendedConfiguration.MaxFlow,
                3,
                SymbolUnitFlow,
                null,
                null,
                m_DeviceManager.GetInstrumentMap(((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument)
                );

            // nominal
            m_FlowNom = new CmDoubleSymbol(
                m_DDK,
                m_FlowStruct,
                StandardPropertyID.Nominal,
                "Nominal",
                InletResources.HID_FLOWNOM,
                Config.ExtendedConfiguration.MinFlow,
                Config.ExtendedConfiguration.MaxFlow,
                3,
                SymbolUnitFlow,
                null,
                null,
                m_DeviceManager.GetInstrumentMap(((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument)
                );
            m_FlowNom.CustomizeSymbol(true);   //IsSettable
            m_FlowNom.DoubleProperty.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightSetPropFlow);
            //  values are connected with another flow channel when instrument is completely connected
            m_FlowStruct.DefaultGetProperty = m_FlowVal.DoubleProperty;
            m_FlowStruct.DefaultSetProperty = m_FlowNom.DoubleProperty;
            m_FlowVal.InitialUpdate(0.0);
            m_FlowNom.InitialUpdate(0.0);
        }

        /// <summary>
        /// Check for illegal ramping of Flow
        /// </summary>
        /// <param name="args"></param>
        private void OnPreflightSetPropFlow(SetPropertyEventArgs args)
        {
            // Same rule as for pressure: only sample-run sets after time zero raise the warning.
            if (args.RunContext.IsSample && args.RetentionTime.Minutes > 0.0)
            {
                m_DdkDevicePointer.AuditMessage(AuditLevel.Warning, InletResources.ERR_NO_INLET_FLOW_RAMP);
            }
        }


        private void CreateFlowCtrl()
        {
            m_FlowCtrl = new CmOnOffSymbol(m_DDK, m_DdkDevicePointer, "FlowCtrl", InletResources.HID_FLOWCTRL);
            m_FlowCtrl.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.TotalFlowState", "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.TotalFlowState");
            m_FlowCtrl.CustomizeSymbol(true);   //IsSettable
            m_FlowCtrl.InitialUpdate(0);
        }

        /// <summary>
        /// Checks for PCM again on its own, so it also leaves m_SeptumPurgeFlow null if it is
        /// called directly for a PCM inlet.
        /// </summary>
        private void CreateSeptumPurgeFlow()
        {
            // Septum purge valve is not available for PCM inlets
            if ((DeviceTypeID)Enum.Parse(typeof(DeviceTypeID), Config.ExtendedConfiguration.TypeID) != DeviceTypeID.PCM)
            {
                m_SeptumPurgeFlow = new CmDoubleSymbol(
                    m_DDK,
                    m_DdkDevicePointer,
                    null,
                    "SeptumPurgeFlow",
                    InletResources.HID_SEPTUMPURGEFLOW,
                    Config.ExtendedConfiguration.MinSeptumPurgeFlow,
                    Config.ExtendedConfiguration.MaxSeptumPurgeFlow,
                    2,
                    SymbolUnitFlow,
                    null,
                    null,
                    m_DeviceManager.GetInstrumentMap(((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument)
                    );
                m_SeptumPurgeFlow.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.SeptumPurgeFlow", "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.SeptumPurgeFlow");
                m_SeptumPurgeFlow.CustomizeSymbol(true);   //IsSettable?
                // Marked as an event symbol of type SeptumGasFlow. int.Parse requires m_StrPos to
                // be numeric; otherwise it throws inside CreateCmSymbols, which then returns
                // false.
                m_SeptumPurgeFlow.SemanticType = BaseCmSymbol.semanticType.EVENT;
                m_SeptumPurgeFlow.SetEventInformation(EventType.SeptumGasFlow, int.Parse(m_StrPos));

                m_SeptumPurgeFlow.InitialUpdate(0.0);
            }
        }


        /// <summary>
        /// Creates the on/off partner of the septum purge flow; it must exist before the Attach in
        /// CreateCmSymbols.
        /// </summary>
        private void CreateSeptumPurgeCtrl()
        {
            // Septum purge valve is not available for PCM inlets
            if ((DeviceTypeID)Enum.Parse(typeof(DeviceTypeID), Config.ExtendedConfiguration.TypeID) != DeviceTypeID.PCM)
            {
                m_SeptumPurgeCtrl = new CmOnOffSymbol(m_DDK, m_DdkDevicePointer, "SeptumPurgeCtrl", InletResources.HID_SEPTUMPURGECTRL);
                m_SeptumPurgeCtrl.CustomizeSymbol("GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.SeptumPurgeState", "GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.SeptumPurgeState");
                m_SeptumPurgeCtrl.CustomizeSymbol(true);   //IsSettable
                m_SeptumPurgeCtrl.InitialUpdate(0);
            }
        }

        /// <summary>
        /// Reads from the effective configuration path but writes to the GC_Config path, and starts
        /// at N2 before instrument data arrives.
        /// </summary>
        private void CreateGasType()
        {
            List<GasID> gasTypeList = GetGasTypeList((DeviceTypeID)Enum.Parse(typeof(DeviceTypeID), Config.ExtendedConfiguration.TypeID));     

            m_GasType = new CmGasTypeSymbol(m_DDK, m_DdkDevicePointer, null, "GasType", InletResources.HID_GASTYPE, gasTypeList);
            m_GasType.CustomizeSymbol("EffectiveConfiguration.Variable.Inlet[" + m_StrPos + "].Gas", "GC_Config.Variable.Inlet[" + m_StrPos + "].Gas");
            m_GasType.CustomizeSymbol(true);   //IsSettable
            m_GasType.InitialUpdate((int)GasID.N2);
        }

        /// <summary>
        /// COC, SS, FS, Jet, PTV, PCM and MMI offer He, H2, N2 and CustomGas; VI offers only He and
        /// H2; any other type gets the wider list that includes Air and NotInstalled.
        /// </summary>
        private List<GasID> GetGasTypeList(DeviceTypeID device)
        {
            List<GasID> gasTypeList = new List<GasID>();
            switch (device)
            {
                case DeviceTypeID.COC:
                case DeviceTypeID.SS:
                case DeviceTypeID.FS:
                case DeviceTypeID.Jet:
                case DeviceTypeID.PTV:
                case DeviceTypeID.PCM:
                case DeviceTypeID.MMI:
                    gasTypeList.Add(GasID.He);
                    gasTypeList.Add(GasID.H2);
                    gasTypeList.Add(GasID.N2);
                    gasTypeList.Add(GasID.CustomGas);
                    break;
                case DeviceTypeID.VI:
                    gasTypeList.Add(GasID.He);
                    gasTypeList.Add(GasID.H2);
                    break;
                default:
                    gasTypeList.Add(GasID.Air);
                    gasTypeList.Add(GasID.GC);
                    gasTypeList.Add(GasID.CustomGas);
                    gasTypeList.Add(GasID.H2);
                    gasTypeList.Add(GasID.He);
                    gasTypeList.Add(GasID.N2);
                    gasTypeList.Add(GasID.NotInstalled);
                    break;
            }

            return gasTypeList;
        }
   
        /// <summary>
        /// Enum.GetValues orders values by unsigned magnitude, so the first and last entries give
        /// the range when all InletType values are non-negative. Names and values are passed
        /// together as the symbol's text table. No InitialUpdate is made.
        /// </summary>
        private void CreateTypeID()
        {
            Array values = Enum.GetValues(typeof(InletType));
            int minValue = Convert.ToInt32(values.GetValue(0));
            int maxValue = Convert.ToInt32(values.GetValue(values.Length - 1));
            m_TypeID = new CmIntSymbol(m_DDK, m_DdkDevicePointer, null, "TypeId", InletResources.HID_TYPEID, minValue, maxValue, string.Empty, Enum.GetNames(typeof(InletType)), values);
            m_TypeID.CustomizeSymbol(AuditLevel.Ignore);             
        }
       
        /// <summary>
        /// Starts as true, stored as the integer 1, and is marked AuditLevel.Ignore like TypeId.
        /// </summary>
        private void CreateEPCInstalled()
        {
            m_EPCInstalled = new CmBoolSymbol(m_DDK, m_DdkDevicePointer, null, "EPCInstalled", InletResources.HID_EPCINSTALLED, typeof(GC7890Client.Bool));
            m_EPCInstalled.CustomizeSymbol(AuditLevel.Ignore);             
            m_EPCInstalled.InitialUpdate(Convert.ToInt32(true));
        }
        #endregion

        /// <summary>
        /// Checks the timing, etc for inconsistencies.
        /// </summary>
        /// <param name="pgmContext"></param>
        public override void PreflightEndSemanticCheck(PreflightEventArgs pgmContext)
        {
            // Checks that each used nominal fits the range its control mode allows. Temperature is
            // always checked; the other pairs are checked only when both symbols exist.
            base.PreflightEndSemanticCheck(pgmContext);

            // Mode-Nominal greater or equal Min and Nominal less or equal Max. Check applies to auto sensing devices also.
            Preflighting.ControlSetpointConstraints(m_DdkDevicePointer, pgmContext, m_TempCtrl.IntProperty, m_TempNom.DoubleProperty);
            // For PCM inlets the pressure and flow fields are never created, so these checks are
            // skipped for them.
            if (m_PressCtrl != null && m_PressNom != null)
                Preflighting.ControlSetpointConstraints(m_DdkDevicePointer, pgmContext, m_PressCtrl.IntProperty, m_PressNom.DoubleProperty);
            if (m_FlowCtrl != null && m_FlowNom != null)
                Preflighting.ControlSetpointConstraints(m_DdkDevicePointer, pgmContext, m_FlowCtrl.IntProperty, m_FlowNom.DoubleProperty);
            // For PCM inlets the septum purge fields stay null, so this check is skipped for
            // them.
            if (m_SeptumPurgeCtrl != null && m_SeptumPurgeFlow != null)
                Preflighting.ControlSetpointConstraints(m_DdkDevicePointer, pgmContext, m_SeptumPurgeCtrl.IntProperty, m_SeptumPurgeFlow.DoubleProperty);
        }

        /// <summary>
        /// The gas type may be changed only in manual mode. After that come the flow and
        /// exclusivity checks, and the column protection against the oven temperature runs only
        /// when a column is linked and all four pressure/flow symbols exist.
        /// </summary>
        public override void PreflightEndReadyCheck(PreflightEventArgs pgmContext)
        {
            base.PreflightEndReadyCheck(pgmContext);

            // Only in manual mode (GC in not-ready-state) or for Preinjection events!              
            Preflighting.OnlySettableInManualMode(m_DdkDevicePointer, pgmContext, m_GasType.IntProperty);

            // CheckFlow and the two exclusivity checks rely on m_connectedColumn, so their result
            // depends on the latest RefreshFlowProperty call.
            CheckFlow(pgmContext);
            CheckExclusiveFlowAndPressureUse(pgmContext);
            CheckExclusiveFlowCtrlAndPressureCtrlUse(pgmContext);

            if (m_connectedColumn != null && m_PressCtrl != null && m_PressNom != null && m_FlowCtrl != null && m_FlowNom != null)
            {
                Preflighting.ProtectColumnContrains(m_DdkDevicePointer, pgmContext, m_PressCtrl.IntProperty,
                    m_DeviceManager.OvenDevice.TempCtrl.IntProperty, m_DeviceManager.OvenDevice.TempNom.DoubleProperty);
                Preflighting.ProtectColumnContrains(m_DdkDevicePointer, pgmContext, m_PressNom.DoubleProperty,
                    m_DeviceManager.OvenDevice.TempCtrl.IntProperty, m_DeviceManager.OvenDevice.TempNom.DoubleProperty);
                Preflighting.ProtectColumnContrains(m_DdkDevicePointer, pgmContext, m_FlowCtrl.IntProperty,
                    m_DeviceManager.OvenDevice.TempCtrl.IntProperty, m_DeviceManager.OvenDevice.TempNom.DoubleProperty);
                Preflighting.ProtectColumnContrains(m_DdkDevicePointer, pgmContext, m_FlowNom.DoubleProperty,
                    m_DeviceManager.OvenDevice.TempCtrl.IntProperty, m_DeviceManager.OvenDevice.TempNom.DoubleProperty);
            }
        }

        /// <summary>
        /// Applies only when the flow nominal is used in the run context. With a linked column, the
        /// column must be defined; without one, flow cannot be set at all, and either case audits
        /// an error.
        /// </summary>
        protected void CheckFlow(PreflightEventArgs pgmContext)
        {
            if (m_FlowNom != null && Preflighting.IsUsed(pgmContext.RunContext, m_FlowNom.DoubleProperty))
            {
                // flow must be set  manually or by the linked column
                if (m_connectedColumn != null)
                {
                    if (!m_connectedColumn.IsColumnDefinded())
                    {
                        AuditMessage(AuditLevel.Error, String.Format(Resources.ERR_UNDEFINED_COLUMN, Preflighting.BuildQualifiedSymbolName(m_FlowNom.DoubleProperty, DdkDevicePointer), m_connectedColumn.DdkDevicePointer.Name));
                    }
                }
                else
                {
                    AuditMessage(AuditLevel.Error, String.Format(InletResources.ERR_FLOW_NOT_SETTABLE, Preflighting.BuildQualifiedSymbolName(m_FlowNom.DoubleProperty, m_DdkDevicePointer)));
                }
            }
        }

        #region Checks for exclusiveness of pressure and flow use
        // Find current command with exclusive pressure or flow constraints
        private void CheckExclusiveFlowAndPressureUse(PreflightEventArgs pgmContext)
        {
            // Runs only when no column is linked; a flow nominal and a pressure nominal in one
            // command then count as mutually exclusive setpoints.
            if (m_connectedColumn == null && m_FlowNom != null && m_PressNom != null)
            {
                // define "exclusive constraints" given in the MST PressureFlowConstraint sense:
                List<IProperty> exclusivities = new List<IProperty>();
                exclusivities.Add(m_FlowNom.DoubleProperty);
                exclusivities.Add(m_PressNom.DoubleProperty);
                // do the preflight checks for all exclusive variables in the current command
                Preflighting.ExclusiveSetpointConstraint(DdkDevicePointer, pgmContext, exclusivities);
            }
        }

        private void CheckExclusiveFlowCtrlAndPressureCtrlUse(PreflightEventArgs pgmContext)
        {
            // Same rule for the on/off controls, again only when no column is linked.
            if (m_connectedColumn == null && m_FlowCtrl != null && m_PressCtrl != null)
            {
                // define "exclusive constraints" given in the MST PressureFlowConstraint sense:
                List<IProperty> exclusivities = new List<IProperty>();
                exclusivities.Add(m_FlowCtrl.IntProperty);
                exclusivities.Add(m_PressCtrl.IntProperty);
                // do the preflight checks for all exclusive variables in the current command
                Preflighting.ExclusiveSetpointConstraint(DdkDevicePointer, pgmContext, exclusivities);
            }
        }

        /// <summary>
        /// Returns true when any pressure or flow control or nominal is used. When any of the four
        /// symbols is missing, as for PCM inlets, it returns true without checking.
        /// </summary>
        public bool FlowOrPressureAreSet(PreflightEventArgs pgmContext)
        {
            bool isFlowOrPressureSet = true;

            if (m_PressCtrl != null && m_PressNom != null && m_FlowCtrl != null && m_FlowNom != null)
            {
                isFlowOrPressureSet = Preflighting.IsUsed(pgmContext.RunContext, m_PressCtrl.IntProperty ) || Preflighting.IsUsed(pgmContext.RunContext, m_PressNom.DoubleProperty) ||
                    Preflighting.IsUsed(pgmContext.RunContext, m_FlowCtrl.IntProperty) || Preflighting.IsUsed(pgmContext.RunContext, m_FlowNom.DoubleProperty);
            }
            return isFlowOrPressureSet;
        }

        #endregion
    }
}
