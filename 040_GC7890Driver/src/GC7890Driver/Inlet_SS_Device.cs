/*
 * Builds the split/splitless inlet's method symbols on top of the InletDevice base: septum purge
 * switching, operating mode, split ratio, pulse, gas saver and purge settings, each bound to a
 * GC_Method path indexed by m_StrPos. CreateCmSymbols creates them in a fixed order, and only
 * after the base succeeds. Any exception during creation is traced and turns the result to false.
 * Gas saver flow and time are attached to the gas saver's on/off callback with OnOffState.ON.
 * PreflightEndReadyCheck then lists, for each setpoint, the integer mode values it belongs to, so
 * it needs CreateCmSymbols to have run first.
 */
namespace GC7890Driver
{
    using Agilent.Analytical.WS7890.Client;
    using Mivotor.Torrerix.DDK;
    using Mivotor.Torrerix.Symbols;
    using GC7890ConfigHelper;
    using GC7890Driver.Properties;
    using System;

    internal class Inlet_SS_Device : InletDevice
    {
        protected CmBoolSymbol m_SeptumPurgeMode;
        /// <summary>
        /// Integer mode from 0 to 3 (Split, Splitless, PulsedSplit, PulsedSplitless) that
        /// PreflightEndReadyCheck pairs with the other setpoints.
        /// </summary>
        protected CmIntSymbol m_Mode;
        protected CmDoubleSymbol m_SplitRatio;
        protected CmDoubleSymbol m_PulsePressure;
        protected CmDoubleSymbol m_PulseTime;
        protected CmOnOffSymbol m_GasSaver;
        protected CmDoubleSymbol m_GasSaverFlow;
        protected CmDoubleSymbol m_GasSaverTime;
        protected CmDoubleSymbol m_PurgeFlow;
        protected CmDoubleSymbol m_PurgeTime;

        public Inlet_SS_Device(IDDK ddk, InletConfig InletCfg, DeviceManager DeviceMgr) : base(ddk, InletCfg, DeviceMgr)
        {
        }

        public override bool CreateCmSymbols(IDevice ParentDevice)
        {
            bool created = base.CreateCmSymbols(ParentDevice);
            try
            {
                if (created)
                {
                    this.CreateSeptumPurgeMode();
                    this.CreateMode();
                    this.CreateSplitRatio();
                    this.CreatePulsePressure();
                    this.CreatePulseTime();
                    this.CreateGasSaver();
                    this.CreateGasSaverFlow();
                    // Must follow both CreateGasSaver and CreateGasSaverFlow. If either symbol is
                    // still null, building the delegate or calling Attach throws, the catch below
                    // traces it and CreateCmSymbols returns false.
                    this.m_GasSaverFlow.Attach(new DependendPropertyCallback(this.m_GasSaver.OnPropertyCallback_OnOff), OnOffState.ON);
                    this.CreateGasSaverTime();
                    // Same attachment for the gas saver time, again placed after both symbols
                    // exist.
                    this.m_GasSaverTime.Attach(new DependendPropertyCallback(this.m_GasSaver.OnPropertyCallback_OnOff), OnOffState.ON);
                    this.CreatePurgeFlow();
                    this.CreatePurgeTime();
                    // The type identifier gets 3 (the COC inlet uses 2). It is set last, so it is
                    // written only when every symbol above was created without throwing.
                    base.m_TypeID.InitialUpdate(3);
                }
            }
            catch (Exception exception)
            {
                // Only the message is traced; the exception is swallowed and the caller sees
                // false.
                System.Diagnostics.Trace.WriteLine(exception.Message);
                created = false;
            }
            return created;
        }

        /// <summary>
        /// Two-state on/off symbol starting at 0; gas saver flow and time attach to its
        /// OnPropertyCallback_OnOff.
        /// </summary>
        private void CreateGasSaver()
        {
            this.m_GasSaver = new CmOnOffSymbol(this.m_DDK, this.m_DdkDevicePointer, "GasSaver", InletResources.HID_GASSAVER);
            this.m_GasSaver.CustomizeSymbol("GC_Method.GC.Inlet[" + this.m_StrPos + "].Setpoints.GasSaver.State", "GC_Method.GC.Inlet[" + this.m_StrPos + "].Setpoints.GasSaver.State");
            this.m_GasSaver.CustomizeSymbol(true);
            this.m_GasSaver.InitialUpdate(0);
        }

        private void CreateGasSaverFlow()
        {
            // Limits come from the extended config's gas saver flow bounds and the unit from the
            // base's flow unit. The cast to ExtendedConfig, repeated in every double symbol here,
            // throws InvalidCastException for another configuration type, which CreateCmSymbols
            // catches.
            this.m_GasSaverFlow = new CmDoubleSymbol(this.m_DDK, this.m_DdkDevicePointer, null, "GasSaverFlow", InletResources.HID_GASSAVERFLOW, base.Config.ExtendedConfiguration.MinGasSaverFlow, base.Config.ExtendedConfiguration.MaxGasSaverFlow, 2, base.SymbolUnitFlow, null, null, base.m_DeviceManager.GetInstrumentMap(((ExtendedConfig) base.Config.ExtendedConfiguration).InstalledOnInstrument));
            this.m_GasSaverFlow.CustomizeSymbol("GC_Method.GC.Inlet[" + this.m_StrPos + "].Setpoints.GasSaver.Flow", "GC_Method.GC.Inlet[" + this.m_StrPos + "].Setpoints.GasSaver.Flow");
            this.m_GasSaverFlow.CustomizeSymbol(true);
            this.m_GasSaverFlow.InitialUpdate(0.0);
        }

        private void CreateGasSaverTime()
        {
            // Time symbols use a fixed "min" unit instead of a base-supplied one; limits come from
            // MinGasSaverTime and MaxGasSaverTime.
            this.m_GasSaverTime = new CmDoubleSymbol(this.m_DDK, this.m_DdkDevicePointer, null, "GasSaverTime", InletResources.HID_GASSAVERTIME, base.Config.ExtendedConfiguration.MinGasSaverTime, base.Config.ExtendedConfiguration.MaxGasSaverTime, 2, "min", null, null, base.m_DeviceManager.GetInstrumentMap(((ExtendedConfig) base.Config.ExtendedConfiguration).InstalledOnInstrument));
            this.m_GasSaverTime.CustomizeSymbol("GC_Method.GC.Inlet[" + this.m_StrPos + "].Setpoints.GasSaver.Time", "GC_Method.GC.Inlet[" + this.m_StrPos + "].Setpoints.GasSaver.Time");
            this.m_GasSaverTime.CustomizeSymbol(true);
            this.m_GasSaverTime.InitialUpdate(0.0);
        }

        private void CreateMode()
        {
            // displayOptions and valueOptions are parallel: display entry i is stored as value i,
            // so Split is 0 and PulsedSplitless is 3.
            string[] displayOptions = new string[] { "Split", "Splitless", "PulsedSplit", "PulsedSplitless" };
            int[] valueOptions = new int[] { 0, 1, 2, 3 };
            // Limits are read from the first and last values, giving a range of 0 to 3. Adding a
            // mode means extending both arrays while keeping the last value the largest.
            this.m_Mode = new CmIntSymbol(this.m_DDK, this.m_DdkDevicePointer, null, "Mode", InletResources.HID_SS_MODE, valueOptions[0], valueOptions[valueOptions.Length - 1], "", displayOptions, valueOptions);
            this.m_Mode.CustomizeSymbol("GC_Method.GC.Inlet[" + this.m_StrPos + "].Setpoints.Operation.Mode", "GC_Method.GC.Inlet[" + this.m_StrPos + "].Setpoints.Operation.Mode");
            this.m_Mode.CustomizeSymbol(true);
            // Starts in Splitless (value 1).
            this.m_Mode.InitialUpdate(1);
        }

        private void CreatePulsePressure()
        {
            // Pulse pressure uses the inlet's general MinPressure/MaxPressure limits and the
            // base's pressure unit rather than pulse-specific bounds.
            this.m_PulsePressure = new CmDoubleSymbol(this.m_DDK, this.m_DdkDevicePointer, null, "PulsePressure", InletResources.HID_PULSEPRESSURE, base.Config.ExtendedConfiguration.MinPressure, base.Config.ExtendedConfiguration.MaxPressure, 2, base.SymbolUnitPressure, null, null, base.m_DeviceManager.GetInstrumentMap(((ExtendedConfig) base.Config.ExtendedConfiguration).InstalledOnInstrument));
            this.m_PulsePressure.CustomizeSymbol("GC_Method.GC.Inlet[" + this.m_StrPos + "].Setpoints.Operation.PulsePressure", "GC_Method.GC.Inlet[" + this.m_StrPos + "].Setpoints.Operation.PulsePressure");
            this.m_PulsePressure.CustomizeSymbol(true);
            this.m_PulsePressure.InitialUpdate(0.0);
        }

        private void CreatePulseTime()
        {
            this.m_PulseTime = new CmDoubleSymbol(this.m_DDK, this.m_DdkDevicePointer, null, "PulseTime", InletResources.HID_PULSETIME, base.Config.ExtendedConfiguration.MinPulseTime, base.Config.ExtendedConfiguration.MaxPulseTime, 2, "min", null, null, base.m_DeviceManager.GetInstrumentMap(((ExtendedConfig) base.Config.ExtendedConfiguration).InstalledOnInstrument));
            this.m_PulseTime.CustomizeSymbol("GC_Method.GC.Inlet[" + this.m_StrPos + "].Setpoints.Operation.PulseTime", "GC_Method.GC.Inlet[" + this.m_StrPos + "].Setpoints.Operation.PulseTime");
            this.m_PulseTime.CustomizeSymbol(true);
            this.m_PulseTime.InitialUpdate(0.0);
        }

        private void CreatePurgeFlow()
        {
            // Passes 1 where most other double symbols in this class pass 2 in the same argument
            // position.
            this.m_PurgeFlow = new CmDoubleSymbol(this.m_DDK, this.m_DdkDevicePointer, null, "PurgeFlow", InletResources.HID_PURGEFLOW, base.Config.ExtendedConfiguration.MinPurgeFlow, base.Config.ExtendedConfiguration.MaxPurgeFlow, 1, base.SymbolUnitFlow, null, null, base.m_DeviceManager.GetInstrumentMap(((ExtendedConfig) base.Config.ExtendedConfiguration).InstalledOnInstrument));
            this.m_PurgeFlow.CustomizeSymbol("GC_Method.GC.Inlet[" + this.m_StrPos + "].Setpoints.Operation.PurgeFlow", "GC_Method.GC.Inlet[" + this.m_StrPos + "].Setpoints.Operation.PurgeFlow");
            this.m_PurgeFlow.CustomizeSymbol(true);
            this.m_PurgeFlow.InitialUpdate(0.0);
        }

        private void CreatePurgeTime()
        {
            this.m_PurgeTime = new CmDoubleSymbol(this.m_DDK, this.m_DdkDevicePointer, null, "PurgeTime", InletResources.HID_PURGETIME, base.Config.ExtendedConfiguration.MinPurgeTime, base.Config.ExtendedConfiguration.MaxPurgeTime, 2, "min", null, null, base.m_DeviceManager.GetInstrumentMap(((ExtendedConfig) base.Config.ExtendedConfiguration).InstalledOnInstrument));
            this.m_PurgeTime.CustomizeSymbol("GC_Method.GC.Inlet[" + this.m_StrPos + "].Setpoints.Operation.PurgeTime", "GC_Method.GC.Inlet[" + this.m_StrPos + "].Setpoints.Operation.PurgeTime");
            this.m_PurgeTime.CustomizeSymbol(true);
            this.m_PurgeTime.InitialUpdate(0.0);
        }

        private void CreateSeptumPurgeMode()
        {
            this.m_SeptumPurgeMode = new CmBoolSymbol(this.m_DDK, this.m_DdkDevicePointer, null, "SeptumPurgeMode", InletResources.HID_SEPTUMPURGEMODE, typeof(SeptumPurgeModes));
            this.m_SeptumPurgeMode.CustomizeSymbol("GC_Method.GC.Inlet[" + this.m_StrPos + "].Setpoints.SeptumPurgeSwitching", "GC_Method.GC.Inlet[" + this.m_StrPos + "].Setpoints.SeptumPurgeSwitching");
            this.m_SeptumPurgeMode.CustomizeSymbol(true);
            this.m_SeptumPurgeMode.InitialUpdate(0);
        }

        private void CreateSplitRatio()
        {
            // Split ratio has an empty unit string, starts at 1.0 and takes its limits from
            // MinSplitRatio and MaxSplitRatio.
            this.m_SplitRatio = new CmDoubleSymbol(this.m_DDK, this.m_DdkDevicePointer, null, "SplitRatio", InletResources.HID_SPLITRATIO, base.Config.ExtendedConfiguration.MinSplitRatio, base.Config.ExtendedConfiguration.MaxSplitRatio, 1, "", null, null, base.m_DeviceManager.GetInstrumentMap(((ExtendedConfig) base.Config.ExtendedConfiguration).InstalledOnInstrument));
            this.m_SplitRatio.CustomizeSymbol("GC_Method.GC.Inlet[" + this.m_StrPos + "].Setpoints.Operation.SplitRatio", "GC_Method.GC.Inlet[" + this.m_StrPos + "].Setpoints.Operation.SplitRatio");
            this.m_SplitRatio.CustomizeSymbol(true);
            this.m_SplitRatio.InitialUpdate(1.0);
        }

        public override void PreflightEndReadyCheck(PreflightEventArgs pgmContext)
        {
            base.PreflightEndReadyCheck(pgmContext);
            // The mode lists follow the values set in CreateMode: {1, 3} ties purge flow, purge
            // time and septum purge switching to Splitless and PulsedSplitless.
            Preflighting.SetOnlyInCertainModes(this.m_DdkDevicePointer, pgmContext, this.m_PurgeFlow.DoubleProperty, this.m_Mode.IntProperty, new int[] { 1, 3 });
            Preflighting.SetOnlyInCertainModes(this.m_DdkDevicePointer, pgmContext, this.m_PurgeTime.DoubleProperty, this.m_Mode.IntProperty, new int[] { 1, 3 });
            Preflighting.SetOnlyInCertainModes(this.m_DdkDevicePointer, pgmContext, this.m_SeptumPurgeMode.IntProperty, this.m_Mode.IntProperty, new int[] { 1, 3 });
            // {0, 2} ties the split ratio to Split and PulsedSplit.
            Preflighting.SetOnlyInCertainModes(this.m_DdkDevicePointer, pgmContext, this.m_SplitRatio.DoubleProperty, this.m_Mode.IntProperty, new int[] { 0, 2 });
            // {2, 3} ties pulse pressure and pulse time to the two pulsed modes.
            Preflighting.SetOnlyInCertainModes(this.m_DdkDevicePointer, pgmContext, this.m_PulsePressure.DoubleProperty, this.m_Mode.IntProperty, new int[] { 2, 3 });
            Preflighting.SetOnlyInCertainModes(this.m_DdkDevicePointer, pgmContext, this.m_PulseTime.DoubleProperty, this.m_Mode.IntProperty, new int[] { 2, 3 });
        }

        /// <summary>
        /// Members take the default values 0 and 1; the septum purge symbol starts at Standard (0).
        /// </summary>
        private enum SeptumPurgeModes
        {
            Standard,
            Switched
        }
    }
}
