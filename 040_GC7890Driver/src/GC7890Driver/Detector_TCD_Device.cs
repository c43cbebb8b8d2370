/*
 * Adds thermal-conductivity detector controls to the shared detector device: a filament on/off
 * switch and a polarity state control bound to this detector's Setpoints.State path.
 * CreateCmSymbols builds both after the base symbols. The ready check then requires the filament
 * to be on whenever the program contains the channel's acquisition-on command.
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
    class Detector_TCD_Device : DetectorDevice {

        //Symbols
        protected CmOnOffSymbol m_Electronics;
        protected CmDetectorStateCtrlSymbol m_Polarity;

        public Detector_TCD_Device(IDDK ddk, DetectorConfig DetectorCfg, ChannelInfoConfig[] ChannelInfoConfigList,
            DeviceManager DeviceMgr, string signalSinkIP) :
            base(ddk, DetectorCfg, ChannelInfoConfigList, DeviceMgr, signalSinkIP) {
        }

        override public bool CreateCmSymbols(IDevice ParentDevice) {
            // A base failure returns at once, so neither TCD symbol is created.
            if (base.CreateCmSymbols(ParentDevice) == false) {
                return false;
            }

            try {
                //Create Electorincs control
                m_Electronics = new CmOnOffSymbol(m_DDK, m_DdkDevicePointer, "Filament", DetectorResources.HID_Electrometer);
                if (m_Electronics != null) {
                    m_Electronics.CustomizeSymbol(AuditLevel.WarningManual);
                    m_Electronics.CustomizeSymbol(true);
                    m_Electronics.CustomizeSymbol("GC_Method.GC.Detector[" + this.m_DetectorIndex.ToString() + "].Setpoints.Electronics",
                                                "GC_Method.GC.Detector[" + this.m_DetectorIndex.ToString() + "].Setpoints.Electronics");
                    m_Electronics.InitialUpdate(0);
                }

                //Polarity
                m_Polarity = new CmDetectorStateCtrlSymbol(m_DDK, m_DdkDevicePointer, "Polarity", DetectorResources.HID_TCD_Polarity,
                                                           Config.ExtendedConfiguration.TypeID, typeof(TCDPolarity));
                if (m_Polarity != null) {
                    m_Polarity.CustomizeSymbol(AuditLevel.WarningManual);
                    m_Polarity.CustomizeSymbol(true);
                    m_Polarity.CustomizeSymbol("GC_Method.GC.Detector[" + this.m_DetectorIndex.ToString() + "].Setpoints.State",
                                               "GC_Method.GC.Detector[" + this.m_DetectorIndex.ToString() + "].Setpoints.State");
                    // Marked as an event symbol carrying the pulse-state event ID and this
                    // detector's index before its initial value 0 is set.
                    m_Polarity.SemanticType = BaseCmSymbol.semanticType.EVENT;
                    m_Polarity.SetEventInformation(EventType.EID_PulseState, m_DetectorIndex.Value);
                    m_Polarity.InitialUpdate(0);
                }
            }
            catch (Exception ex) {
                // Failures are traced and reported as false; a symbol created before the failure
                // keeps its assigned field.
                System.Diagnostics.Trace.WriteLine(ex.Message);
                return false;
            }
            return true;
        }

        public override void PreflightEndReadyCheck(PreflightEventArgs pgmContext) {
            base.PreflightEndReadyCheck(pgmContext);
            // m_Electronics is used without a null check, so CreateCmSymbols must have created it
            // before preflight runs.
            Preflighting.CheckSwitchedOnIfCommandPresent(m_DdkDevicePointer, pgmContext, m_Electronics.IntProperty, m_Channel.AcquisitionOnCommand);
        }
    }
}
