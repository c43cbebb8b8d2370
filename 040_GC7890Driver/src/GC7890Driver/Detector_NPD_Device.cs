/*
 * Extends the generic detector device with a bead voltage setpoint and extra preflight rules.
 * CreateCmSymbols first builds the base symbols, then creates the bead voltage symbol with its
 * limits, audit levels and reflection paths for this detector's index. The two preflight overrides
 * run the base checks first, then add fuel flow constraints and a manual-mode-only rule for the
 * bead voltage.
 */
using System;
using System.Diagnostics;

using System.Xml.Serialization;

using Agilent.Analytical.WS7890.Client;

using CmHelpers;

using Mivotor.Torrerix.Symbols;

using GC7890ConfigHelper;

using IDevice = Mivotor.Torrerix.Symbols.IDevice;

using GC7890Driver.Properties;

namespace GC7890Driver
{
    /// <summary>
    /// A representation of an NPD device.
    /// </summary>
    class Detector_NPD_Device : DetectorDevice
    {
        protected CmDoubleSymbol m_BeadVoltage;

        public Detector_NPD_Device(Mivotor.Torrerix.DDK.IDDK ddk, DetectorConfig DetectorCfg, ChannelInfoConfig[] ChannelInfoConfigList, DeviceManager DeviceMgr, string signalSinkIP)
         : base(ddk, DetectorCfg, ChannelInfoConfigList, DeviceMgr, signalSinkIP)
        {
        }

        public override bool CreateCmSymbols(IDevice ParentDevice)
        {
            // If the base symbols fail, the bead voltage is never created and false is returned.
            if (!base.CreateCmSymbols(ParentDevice))
                return false;

            try
            {
                UnitConversion cmHelper = new UnitConversion();

                // The upper limit is fixed at 4095, the lower limit comes from the configuration,
                // and the value 0 is shown as "Off".
                m_BeadVoltage = new CmDoubleSymbol(m_DDK, m_DdkDevicePointer, default,
                                                    "BeadVoltage", DetectorResources.HID_BeadVoltage, Config.ExtendedConfiguration.MinBeadVoltage, 4095,
                                                    3, cmHelper.PhysUnitName(UnitConversion.PhysUnitEnum.V), cmHelper.PhysUnitName(UnitConversion.PhysUnitEnum.DriverBits),
                                                    new string[] { "Off" }, new int[] { 0 },
                                                    m_DeviceManager.GetInstrumentMap(Config.ExtendedConfiguration.InstalledOnInstrument)) { };
                //the minimum is not available if the device is offline -> then Config.ExtendedConfiguration.MinBeadVoltage.Value = 0
                m_BeadVoltage.CustomizeSymbol(AuditLevel.BelowInfo | AuditLevel.BelowMinAudit | AuditLevel.BelowPreflightAudit);
                m_BeadVoltage.CustomizeSymbol(setpointPIDpropertyMap: true);
                // Both paths embed the detector index; index 1 gives
                // "EffectiveConfiguration.Variable.Detector[1].BeadVoltage" and
                // "GC_Config.Variable.Detector[1].BeadVoltage".
                m_BeadVoltage.CustomizeSymbol("EffectiveConfiguration.Variable.Detector[" + m_DetectorIndex.ToString() + "].BeadVoltage",
                                             "GC_Config.Variable.Detector[" + m_DetectorIndex.ToString() + "].BeadVoltage");
                m_BeadVoltage.InitialUpdate(0);//the value gets changed in DetectorDevice.CompareConfigAuditOffline to the right value after it has been read out
            }
            catch (Exception e)
            {
                // Any exception during creation is only traced, and the caller sees false.
                Trace.WriteLine(e.Message);
                return false;
            }

            return true;
        }

        public override void PreflightEndSemanticCheck(PreflightEventArgs pgmContext)
        {
            base.PreflightEndSemanticCheck(pgmContext);
            // Fuel flow constraints apply only when a fuel flow control symbol exists.
            if (m_FuelFlowCtrl != null)
                Preflighting.ControlSetpointConstraints(m_DdkDevicePointer, pgmContext, m_FuelFlowCtrl.IntProperty, m_FuelFlowNom.DoubleProperty);
        }

        public override void PreflightEndReadyCheck(PreflightEventArgs pgmContext)
        {
            base.PreflightEndReadyCheck(pgmContext);

            // Relies on m_BeadVoltage having been created by CreateCmSymbols.
            Preflighting.OnlySettableInManualMode(m_DdkDevicePointer, pgmContext, m_BeadVoltage.DoubleProperty);
        }
    }
}
