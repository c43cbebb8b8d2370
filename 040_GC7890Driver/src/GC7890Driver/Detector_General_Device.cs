using System;

using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;

using Agilent.Analytical.WS7890.Client;

using GC7890ConfigHelper;
using GC7890Driver.Properties;
using GC7890Helper;
using GC7890Toolbox;

using CmHelpers;

namespace GC7890Driver {
    #region General-Detector

    /// <summary>
    /// Detector General type.
    /// </summary>
    internal class Detector_General_Device : DetectorDevice {

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="ddk">DDK interface.</param>
        /// <param name="DetectorCfg">Detector configuration.</param>
        /// <param name="ChannelInfoConfigList">Channel info configuration list</param>
        public Detector_General_Device(IDDK ddk, DetectorConfig DetectorCfg, ChannelInfoConfig[] ChannelInfoConfigList, DeviceManager DeviceMgr, string signalSinkIP) :
            base(ddk, DetectorCfg, ChannelInfoConfigList, DeviceMgr, signalSinkIP) {
        }


        /// <summary>
        /// Creates the Chromeleon device.
        /// </summary>
        /// <param name="ParentDevice">The parent device in the device hierarchy.</param>
        /// <returns>true if successful.</returns>
        override public bool CreateCmSymbols(IDevice ParentDevice) {

            // The base class must have created the device and its symbols first; the audit message
            // below is sent through m_DdkDevicePointer, which that call sets up.
            if (!base.CreateCmSymbols(ParentDevice)) {
                return false;
            }

            // Every detector of this fallback type raises a warning once its symbols exist, so the
            // user sees that the detector type was not recognised.
            try {
                //Trigger audit message
                m_DdkDevicePointer.AuditMessage(AuditLevel.Warning, DetectorResources.WARN_UNKNOWN_DETECTOR);
            }
            catch (Exception ex) {
                // A failed audit message counts as a failed creation, so the caller sees false
                // rather than a half-created device.
                System.Diagnostics.Trace.WriteLine(ex.Message);
                return false;
            }

            return true;
        }

    }


    #endregion
}
