/*
 * Builds the method setpoints of an inlet with three modes (Split 0, Splitless 1, Direct 5) and
 * validates them during preflight. CreateCmSymbols creates each symbol in turn, attaches the gas
 * saver flow and time to the gas saver's On state, and sets the type symbol to 5.
 * PreflightEndReadyCheck then uses the mode symbol to restrict which setpoints may be set, to warn
 * when the mode changes between Direct and the others, and, in Splitless, to check the purge and
 * gas saver times against the sampling end. The preflight code reads these symbol fields, so
 * CreateCmSymbols must have succeeded first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using GC7890ConfigHelper;

namespace GC7890Driver
{
    internal class Inlet_VI_Device : InletDevice
    {
        #region fields

        /// <summary>
        /// Mode setpoint; its value decides which of the other setpoints preflight accepts.
        /// </summary>
        protected CmIntSymbol           m_Mode;
        protected CmDoubleSymbol        m_SplitRatio;
        /// <summary>
        /// On/off gas saver; the gas saver flow and time setpoints are attached to its On state.
        /// </summary>
        protected CmOnOffSymbol         m_GasSaver;
        protected CmDoubleSymbol        m_GasSaverFlow;
        protected CmDoubleSymbol        m_GasSaverTime;
        protected CmDoubleSymbol        m_PurgeFlow;
        protected CmDoubleSymbol        m_PurgeTime;
        /// <summary>
        /// Sampling end time, bound in the method to the VIInjectTime path rather than to a path
        /// with its own name.
        /// </summary>
        protected CmDoubleSymbol        m_SamplingEnd;

        #endregion

        #region Constructors

        public Inlet_VI_Device(IDDK ddk, InletConfig InletCfg, DeviceManager DeviceMgr)
            : base(ddk, InletCfg, DeviceMgr)
        {

        }

        #endregion

        #region Methods

        public override bool CreateCmSymbols(IDevice ParentDevice)
        {
            // Base symbols, including m_TypeID, must exist first; on failure nothing in this class
            // is created.
            if (!base.CreateCmSymbols(ParentDevice))
            {
                return false;
            }

            try
            {
                CreateMode();
                CreateSplitRatio();
                // The gas saver symbol must exist before the two Attach calls below, which read
                // its callback; in any other order they would throw and this method would return
                // false.
                CreateGasSaver();
                CreateGasSaverFlow();
                m_GasSaverFlow.Attach(m_GasSaver.OnPropertyCallback_OnOff, Agilent.Analytical.WS7890.Client.OnOffState.On);
                CreateGasSaverTime();
                m_GasSaverTime.Attach(m_GasSaver.OnPropertyCallback_OnOff, Agilent.Analytical.WS7890.Client.OnOffState.On);
                CreatePurgeFlow();
                CreatePurgeTime();
                CreateSamplingEnd();
                // Unlike the unknown-inlet device, which sets 0, this inlet type reports 5.
                m_TypeID.InitialUpdate(5);
            }

            catch (Exception ex)
            {
                // Any failure is traced and reported as false, including an invalid cast of the
                // extended configuration inside the symbol builders; symbols created before the
                // failure stay assigned.
                Trace.WriteLine(ex.Message);
                return false;
            }

            return true;
        }

        private void CreateMode()
        {
            // Labels and values are parallel arrays, so label i pairs with value i; for example,
            // Direct maps to 5.
            String[] s = { "Split", "Splitless", "Direct" };
            int[] modes = { 0, 1, 5 };
            // The range runs from the first to the last value, 0 to 5; the values 2 to 4 fall
            // inside the range but have no label.
            m_Mode = new CmIntSymbol(m_DDK, m_DdkDevicePointer,
                                     null,
                                     "Mode",
                                     Properties.InletResources.HID_VI_MODE,
                                     modes[0], modes[modes.Length - 1],
                                     @"", s, modes);
            m_Mode.CustomizeSymbol(@"GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.Mode", @"GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.Mode");
            m_Mode.CustomizeSymbol(true);
            // Starts in Direct (5).
            m_Mode.InitialUpdate(5);
        }

        private void CreateSplitRatio()
        {
            // Limits come from the inlet's extended configuration, and the instrument map from the
            // instrument it is installed on; the cast to ExtendedConfig throws if the
            // configuration is of another type.
            m_SplitRatio = new CmDoubleSymbol(m_DDK, m_DdkDevicePointer,
                                            null,
                                            "SplitRatio",
                                            Properties.InletResources.HID_SPLITRATIO,
                                            Config.ExtendedConfiguration.MinSplitRatio, Config.ExtendedConfiguration.MaxSplitRatio,
                                            1,
                                            "",
                                            null, null,
                                            m_DeviceManager.GetInstrumentMap(((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));
            m_SplitRatio.CustomizeSymbol(@"GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.SplitRatio", @"GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.SplitRatio");
            m_SplitRatio.CustomizeSymbol(true);
            // Starts at 1.0, while the other numeric setpoints here start at 0.0.
            m_SplitRatio.InitialUpdate(1.0);
        }

        private void CreateGasSaver()
        {
            m_GasSaver = new CmOnOffSymbol(m_DDK, m_DdkDevicePointer, "GasSaver", Properties.InletResources.HID_GASSAVER);
            m_GasSaver.CustomizeSymbol(@"GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.GasSaver.State", @"GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.GasSaver.State");
            m_GasSaver.CustomizeSymbol(true);
            m_GasSaver.InitialUpdate(0);
        }

        private void CreateGasSaverFlow()
        {
            // Flow setpoints use the inherited SymbolUnitFlow unit, while the time setpoints use
            // minutes.
            m_GasSaverFlow = new CmDoubleSymbol(m_DDK, m_DdkDevicePointer,
                                                null,
                                                "GasSaverFlow",
                                                Properties.InletResources.HID_GASSAVERFLOW,
                                                Config.ExtendedConfiguration.MinGasSaverFlow, Config.ExtendedConfiguration.MaxGasSaverFlow,
                                                2,
                                                SymbolUnitFlow,
                                                null, null,
                                                m_DeviceManager.GetInstrumentMap(((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));
            m_GasSaverFlow.CustomizeSymbol(@"GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.GasSaver.Flow", @"GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.GasSaver.Flow");
            m_GasSaverFlow.CustomizeSymbol(true);
            m_GasSaverFlow.InitialUpdate(0.0);
        }

        private void CreateGasSaverTime()
        {
            // Time setpoints take their minimum and maximum from the extended configuration, are
            // in minutes and start at 0.0.
            m_GasSaverTime = new CmDoubleSymbol(m_DDK, m_DdkDevicePointer,
                                                null,
                                                "GasSaverTime",
                                                Properties.InletResources.HID_GASSAVERTIME,
                                                Config.ExtendedConfiguration.MinGasSaverTime, Config.ExtendedConfiguration.MaxGasSaverTime,
                                                2,
                                                "min",
                                                null, null,
                                                m_DeviceManager.GetInstrumentMap(((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));
            m_GasSaverTime.CustomizeSymbol(@"GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.GasSaver.Time", @"GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.GasSaver.Time");
            m_GasSaverTime.CustomizeSymbol(true);
            m_GasSaverTime.InitialUpdate(0.0);
        }

        private void CreatePurgeFlow()
        {
            m_PurgeFlow = new CmDoubleSymbol(m_DDK, m_DdkDevicePointer,
                                                null,
                                                "PurgeFlow",
                                                Properties.InletResources.HID_PURGEFLOW,
                                                Config.ExtendedConfiguration.MinPurgeFlow, Config.ExtendedConfiguration.MaxPurgeFlow,
                                                1,
                                                SymbolUnitFlow,
                                                null, null,
                                                m_DeviceManager.GetInstrumentMap(((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));
            m_PurgeFlow.CustomizeSymbol(@"GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.PurgeFlow", @"GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.PurgeFlow");
            m_PurgeFlow.CustomizeSymbol(true);
            m_PurgeFlow.InitialUpdate(0.0);
        }

        private void CreatePurgeTime()
        {
            m_PurgeTime = new CmDoubleSymbol(m_DDK, m_DdkDevicePointer,
                                                null,
                                                "PurgeTime",
                                                Properties.InletResources.HID_PURGETIME,
                                                Config.ExtendedConfiguration.MinPurgeTime, Config.ExtendedConfiguration.MaxPurgeTime,
                                                2,
                                                "min",
                                                null, null,
                                                m_DeviceManager.GetInstrumentMap(((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));
            m_PurgeTime.CustomizeSymbol(@"GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.PurgeTime", @"GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.PurgeTime");
            m_PurgeTime.CustomizeSymbol(true);
            m_PurgeTime.InitialUpdate(0.0);
        }

        private void CreateSamplingEnd()
        {
            m_SamplingEnd = new CmDoubleSymbol(m_DDK, m_DdkDevicePointer,
                                                null,
                                                "SamplingEnd",
                                                Properties.InletResources.HID_SAMPLINGEND,
                                                Config.ExtendedConfiguration.MinSamplingEnd, Config.ExtendedConfiguration.MaxSamplingEnd,
                                                2,
                                                "min",
                                                null, null,
                                                m_DeviceManager.GetInstrumentMap(((ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));
            m_SamplingEnd.CustomizeSymbol(@"GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.VIInjectTime", @"GC_Method.GC.Inlet[" + m_StrPos + "].Setpoints.Operation.VIInjectTime");
            m_SamplingEnd.CustomizeSymbol(true);
            m_SamplingEnd.InitialUpdate(0.0);
        }

        public override void PreflightEndReadyCheck(PreflightEventArgs pgmContext)
        {
            // Base inlet checks run first, then the mode-dependent checks below.
            base.PreflightEndReadyCheck(pgmContext);
            // Allowed modes per setpoint: purge flow and purge time only Splitless (1), sampling
            // end Splitless or Direct (1, 5), split ratio only Split (0). For example, in Direct
            // (5) sampling end is the only one of these four whose list contains the mode.
            Preflighting.SetOnlyInCertainModes(m_DdkDevicePointer, pgmContext, m_PurgeFlow.DoubleProperty, m_Mode.IntProperty, new int[]{1});
            Preflighting.SetOnlyInCertainModes(m_DdkDevicePointer, pgmContext, m_PurgeTime.DoubleProperty, m_Mode.IntProperty, new int[]{1});
            Preflighting.SetOnlyInCertainModes(m_DdkDevicePointer, pgmContext, m_SamplingEnd.DoubleProperty, m_Mode.IntProperty, new int[]{1,5});
            Preflighting.SetOnlyInCertainModes(m_DdkDevicePointer, pgmContext, m_SplitRatio.DoubleProperty, m_Mode.IntProperty, new int[]{0});
            WarnOnModeChanges(pgmContext);
            SamplingEndDependencies(pgmContext);
        }

        private void WarnOnModeChanges(PreflightEventArgs pgmContext)
        {
            // Compares the mode from the run context with the mode property's own value; without a
            // run-context value, no warning is given.
            Int32? currentValue = Preflighting.GetValue(pgmContext.RunContext, m_Mode.IntProperty);
            if (!currentValue.HasValue)
                return;

            // A null property value counts as 0, that is Split. Example: property 1 with
            // run-context value 5 gives the split-removed warning; property 5 with run-context
            // value 0 gives the split-plumbed warning; property 0 with run-context value 1 gives
            // no warning.
            switch (m_Mode.IntProperty.Value.GetValueOrDefault())
            {
                case 0:
                case 1:
                    if (currentValue.Value == 5) 
                            AuditMessage(AuditLevel.Warning, Properties.InletResources.WARN_CHECK_SPLIT_REMOVED);
                    break;
                case 5:
                    if (currentValue.Value != 5)
                            AuditMessage(AuditLevel.Warning, Properties.InletResources.WARN_CHECK_SPLIT_PLUMBED);
                    break;
            }
        }

        private void SamplingEndDependencies(PreflightEventArgs pgmContext)
        {
            // Only in Splitless (1) are the purge time and the gas saver time each checked against
            // the sampling end; in every other mode both checks are skipped.
            if (Preflighting.GetPgmOrActualValue(pgmContext.RunContext, m_Mode.IntProperty) == 1)
            {
                Preflighting.CheckHigher(m_DdkDevicePointer, pgmContext, m_PurgeTime.DoubleProperty, m_SamplingEnd.DoubleProperty);
                Preflighting.CheckHigher(m_DdkDevicePointer, pgmContext, m_GasSaverTime.DoubleProperty, m_SamplingEnd.DoubleProperty);
            }
        }

        #endregion
    }
}
