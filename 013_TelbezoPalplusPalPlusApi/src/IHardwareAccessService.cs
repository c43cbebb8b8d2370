using System;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// Collects methods to be able to access to Hardware Peripherals
    /// </summary>
    public interface IHardwareAccessService
    {
        /// <summary>
        /// signals a request to enable wheel-reading feature
        /// </summary>
        void EnableWheel();

        /// <summary>
        /// signals a request to disable wheel-reading feature
        /// </summary>
        void DisableWheel();

        /// <summary>
        /// waits till next reading has been taken and returns it
        /// uses a default timeout of 500ms
        /// may return reading with Id -1 in case no message is received within the timout period
        /// </summary>
        /// <param name="returnOnTimeAbsolute">If there wer no datalogs since this time, Id of returned WheelData object is m_DefaultTimeoutId.</param>
        WheelData WaitForKnobReading(Int32 returnOnTimeAbsolute);

        /// <summary>
        /// path of inserted USB disk (UWP: cropped to root, e.g. "E:/")
        /// </summary>
        string UsbDiskPath { get; }
    }
}
