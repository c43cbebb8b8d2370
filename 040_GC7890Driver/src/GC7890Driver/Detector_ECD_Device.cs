/*
 * Adds an on/off electrometer setpoint to the common detector symbols and checks it during
 * preflight. CreateCmSymbols must run and succeed before PreflightEndReadyCheck, because the check
 * reads m_Electronics, which stays null until the symbol is created.
 */
using System;
using System.Diagnostics;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using GC7890ConfigHelper;

namespace GC7890Driver
{
    internal class Detector_ECD_Device : DetectorDevice
    {
        #region fields

        /// <summary>
        /// Null until CreateCmSymbols reaches its creation step; an exception there can leave it
        /// null or only partly set up.
        /// </summary>
        protected CmOnOffSymbol                         m_Electronics;

        #endregion

        #region Constructors

        public Detector_ECD_Device(IDDK ddk, DetectorConfig DetectorCfg,
                                   ChannelInfoConfig[] ChannelInfoConfigList, DeviceManager DeviceMgr, string signalSinkIP)
            : base(ddk, DetectorCfg, ChannelInfoConfigList, DeviceMgr, signalSinkIP)
        {
        }

        #endregion

        #region Other Methods

        public override bool CreateCmSymbols(IDevice ParentDevice)
        {
            // Base symbols come first; if they fail, this class creates none of its own and the
            // caller sees false.
            if (!base.CreateCmSymbols(ParentDevice))
            {
                return false;
            }

            try
            {
                m_Electronics = new CmOnOffSymbol(m_DDK, m_DdkDevicePointer, XmlConfigDefinition.EDetectorFeature.Electrometer.ToString(), Properties.DetectorResources.HID_Electrometer);
                m_Electronics.CustomizeSymbol(AuditLevel.ActualValue | AuditLevel.ActualValueOut | AuditLevel.Event);
                m_Electronics.CustomizeSymbol(true);
                // Binds the symbol to this detector's method path; for example, index 2 gives
                // GC_Method.GC.Detector[2].Setpoints.Electronics for both arguments.
                m_Electronics.CustomizeSymbol(@"GC_Method.GC.Detector[" + m_DetectorIndex + "].Setpoints.Electronics",
                                              "GC_Method.GC.Detector[" + m_DetectorIndex + "].Setpoints.Electronics");
                m_Electronics.InitialUpdate(0);
            }
            catch (Exception ex)
            {
                // Any error during creation is only traced and reported as false, not rethrown.
                Trace.WriteLine(ex.Message);
                return false;
            }

            return true;
        }

        public override void PreflightEndReadyCheck(PreflightEventArgs pgmContext)
        {
            base.PreflightEndReadyCheck(pgmContext);
            // Reads m_Electronics, so a failed or skipped CreateCmSymbols makes this line throw a
            // NullReferenceException.
            Preflighting.CheckSwitchedOnIfCommandPresent(m_DdkDevicePointer, pgmContext, m_Electronics.IntProperty, m_Channel.AcquisitionOnCommand);
        }

        #endregion
    }
}
