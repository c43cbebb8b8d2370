/*
 * Adds flame-detector controls to the shared detector device: a flame switch, a lit offset in
 * millivolts, an electrometer switch and, only for FPD and PFPD types, a second high-voltage tube
 * state. CreateCmSymbols builds these after the base symbols exist. It also wires the flame switch
 * to the base class's fuel and utility flow controls. The preflight checks read these fields, so
 * CreateCmSymbols must run first. At preflight the semantic check constrains the fuel flow
 * setpoint, and the ready check requires electrometer and flame to be on when acquisition is
 * commanded, rejects flame off while data is being acquired, and allows the lit offset only in
 * manual runs.
 */
using System;

using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;

using Agilent.Analytical.WS7890.Client;

using GC7890ConfigHelper;
using GC7890Toolbox;
using GC7890Driver.Properties;

using CmHelpers;
using GC7890Helper;

namespace GC7890Driver {
    class Detector_FxD_Device : DetectorDevice {

        //Symbols
        protected CmOnOffSymbol m_FlameCtrl;
        /// <summary>
        /// Bounded by MinLitOffset and MaxLitOffset from the extended configuration; starts at 5
        /// when the symbols are created.
        /// </summary>
        protected CmDoubleSymbol m_LitOffset;
        protected CmOnOffSymbol m_Electronics;
        /// <summary>
        /// Stays null unless the configured type is FPD or PFPD; no preflight check in this class
        /// reads it.
        /// </summary>
        protected CmDetectorStateCtrlSymbol m_HighVoltageSecondTube;

        public Detector_FxD_Device(IDDK ddk, DetectorConfig DetectorCfg, ChannelInfoConfig[] ChannelInfoConfigList,
            DeviceManager DeviceMgr, string signalSinkIP) :
            base(ddk, DetectorCfg, ChannelInfoConfigList, DeviceMgr, signalSinkIP) {
        }

        override public bool CreateCmSymbols(IDevice ParentDevice) {
            // The base symbols, including the fuel and utility flow controls attached below, must
            // exist first; a base failure returns here before any flame-detector symbol is
            // created.
            if (base.CreateCmSymbols(ParentDevice) == false) {
                return false;
            }

            try {
                UnitConversion unitConv = new UnitConversion();
                String[] flameModes = new String[] { "Off" };

                // Flame Setpoint
                m_FlameCtrl = new CmOnOffSymbol(m_DDK, this.m_DdkDevicePointer, "Flame", DetectorResources.HID_FlameCtrl);
                m_FlameCtrl.CustomizeSymbol(AuditLevel.ErrorManual);
                m_FlameCtrl.CustomizeSymbol(true);
                // Both paths embed the detector index so each detector binds its own entry, e.g.
                // index 1 gives GC_Method.GC.Detector[1].Setpoints.Flame.
                m_FlameCtrl.CustomizeSymbol("GC_Method.GC.Detector[" + this.m_DetectorIndex.ToString() + "].Setpoints.Flame",
                                            "GC_Method.GC.Detector[" + this.m_DetectorIndex.ToString() + "].Setpoints.Flame");

                // Lit offset
                m_LitOffset = new CmDoubleSymbol(m_DDK, this.m_DdkDevicePointer, null, "LitOffset", DetectorResources.HID_LitOffset,
                                                Config.ExtendedConfiguration.MinLitOffset,
                                                Config.ExtendedConfiguration.MaxLitOffset,
                                                1, unitConv.PhysUnitName(UnitConversion.PhysUnitEnum.PU_MV), flameModes, new int[1],
                                                m_DeviceManager.GetInstrumentMap(this.Config.ExtendedConfiguration.InstalledOnInstrument)
                                                );
                m_LitOffset.CustomizeSymbol(AuditLevel.WarningManual);
                m_LitOffset.CustomizeSymbol(true);
                m_LitOffset.CustomizeSymbol("EffectiveConfiguration.Variable.Detector[" + this.m_DetectorIndex.ToString() + "].LitOffset",
                                            "GC_Config.Variable.Detector[" + this.m_DetectorIndex.ToString() + "].LitOffset");

                // Electronics    
                m_Electronics = new CmOnOffSymbol(m_DDK, m_DdkDevicePointer, "Electrometer", DetectorResources.HID_Electrometer);
                m_Electronics.CustomizeSymbol(AuditLevel.WarningManual);
                m_Electronics.CustomizeSymbol(true);
                m_Electronics.CustomizeSymbol("GC_Method.GC.Detector[" + this.m_DetectorIndex.ToString() + "].Setpoints.Electronics",
                                            "GC_Method.GC.Detector[" + this.m_DetectorIndex.ToString() + "].Setpoints.Electronics");

                // Second HIVolatge tube On/Off -  only FPD has second high voltage tube
                if (Config.ExtendedConfiguration.TypeID == DeviceTypeID.FPD ||
                    Config.ExtendedConfiguration.TypeID == DeviceTypeID.PFPD
                    ) {
                    // Built from the configured type ID and the FPDDetectorState type, bound to
                    // this detector's Setpoints.State path, and started at 0.
                    m_HighVoltageSecondTube = new CmDetectorStateCtrlSymbol(m_DDK, m_DdkDevicePointer, "HIVSecondTube", DetectorResources.HID_FPD_HIVSecondTube,
                                                                                 Config.ExtendedConfiguration.TypeID, typeof(FPDDetectorState)
                                                                                );
                    if (this.m_HighVoltageSecondTube != null) {
                        m_HighVoltageSecondTube.CustomizeSymbol(AuditLevel.WarningManual);
                        m_HighVoltageSecondTube.CustomizeSymbol(true);
                        m_HighVoltageSecondTube.CustomizeSymbol("GC_Method.GC.Detector[" + this.m_DetectorIndex.ToString() + "].Setpoints.State",
                                                                "GC_Method.GC.Detector[" + this.m_DetectorIndex.ToString() + "].Setpoints.State");
                        m_HighVoltageSecondTube.InitialUpdate(0);
                    }
                }

                //Add dependant callbacks to the fuel and utility flow controls
                m_FlameCtrl.Attach(new DependendPropertyCallback(m_FuelFlowCtrl.OnPropertyCallback), null);
                // Both flow controls become dependents of the flame switch; if the base class left
                // either one null, the call throws and the catch makes the method return false.
                m_FlameCtrl.Attach(new DependendPropertyCallback(m_UtilFlowCtrl.OnPropertyCallback), null);

                //Set initial update
                m_FlameCtrl.InitialUpdate(0);
                m_LitOffset.InitialUpdate(5);
                m_Electronics.InitialUpdate(0);
            }
            catch (Exception ex) {
                // Failures are only traced; the false result tells the caller creation stopped,
                // and symbols after the failing step stay unset.
                System.Diagnostics.Trace.WriteLine(ex.Message);
                return false;
            }
            return true;
        }


        public override void PreflightEndSemanticCheck(PreflightEventArgs pgmContext) {
            base.PreflightEndSemanticCheck(pgmContext);

            //Constrain fuel flow control and setpoint
            if (m_FuelFlowCtrl != null) {
                // Runs only when the base class created a fuel flow control; links the fuel
                // control switch to the fuel nominal setpoint.
                Preflighting.ControlSetpointConstraints(this.m_DdkDevicePointer, pgmContext, this.m_FuelFlowCtrl.IntProperty, this.m_FuelFlowNom.DoubleProperty);
            }
        }

        public override void PreflightEndReadyCheck(PreflightEventArgs pgmContext) {
            base.PreflightEndReadyCheck(pgmContext);
            //Ready semantic for Acquistion on command
            Preflighting.CheckSwitchedOnIfCommandPresent(m_DdkDevicePointer, pgmContext, m_Electronics.IntProperty, m_Channel.AcquisitionOnCommand);
            // Each switch is checked against the channel's acquisition-on command, so a program
            // that starts acquisition needs both electrometer and flame switched on.
            Preflighting.CheckSwitchedOnIfCommandPresent(m_DdkDevicePointer, pgmContext, m_FlameCtrl.IntProperty, m_Channel.AcquisitionOnCommand);

            NoFlameOffDuringAcqusition(pgmContext);
            // The lit offset is bound to configuration paths and may only be set in a manual run.
            Preflighting.OnlySettableInManualMode(this.m_DdkDevicePointer, pgmContext, m_LitOffset.DoubleProperty);
        }

        private void NoFlameOffDuringAcqusition(PreflightEventArgs pgmContext) {
            //Check if flame off during the acqusiton
            if (m_acquiringData) {
                // Null means the run context holds no flame value and raises nothing; only an
                // explicit 0 (off) while m_acquiringData is true raises the error.
                int? flameOn = Preflighting.GetValue(pgmContext.RunContext, m_FlameCtrl.IntProperty);
                if (flameOn.HasValue && flameOn.Value == 0) {
                    m_DdkDevicePointer.AuditMessage(AuditLevel.Error, DetectorResources.ERR_NoFlameOffDuringAcqusition);
                }
            }
        }
    }
}
