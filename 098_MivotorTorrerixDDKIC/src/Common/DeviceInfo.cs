using System;
using System.ServiceModel;

namespace Mivotor.Torrerix.DDK.IC.Common
{
    /// <summary>
    /// Data structure that holds basic information about an instrument
    /// </summary>
    [Serializable]
    public class DeviceInfo
    {
        /// <summary>
        /// Hardware Id which is used by Windows to address a certain type of hardware.
        /// <para>For USB instruments this is normally a vendor and product id - VID_PID.</para>
        /// </summary>
        public string VidPid { get; set; }

        /// <summary>
        /// Hardware Id which is unique for each instrument.
        /// <para>For USB instruments this is normally a port address in the form VID_PID/ADDR.</para>
        /// </summary>
        public string UsbAddress { get; set; }

        /// <summary>
        /// Serial number of the instrument.
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// Version of the firmware.
        /// </summary>
        public string FirmwareVersion { get; set; }

        /// <summary>
        /// Set by MasterList.AddDevice; together with DriverStartTime it tells whether the
        /// registering driver process is still running.
        /// </summary>
        public int DriverProcessId { get; set; }

        /// <summary>
        /// Stored in UTC so it can be compared exactly with the process start time read later.
        /// </summary>
        public DateTime DriverStartTime { get; set; }

        public DeviceInfo(string vidPid, string usbAddress, string serialNumber, string firmwareVersion)
        {
            if (vidPid == null)
            {
                throw new ArgumentNullException("vidPid");
            }

            if (usbAddress == null)
            {
                throw new ArgumentNullException("usbAddress");
            }

            if (serialNumber == null)
            {
                throw new ArgumentNullException("serialNumber");
            }

            if (firmwareVersion == null)
            {
                throw new ArgumentNullException("firmwareVersion");
            }

            VidPid = vidPid;
            UsbAddress = usbAddress;
            SerialNumber = serialNumber;
            FirmwareVersion = firmwareVersion;
        }

        /// <summary>
        /// Copies only the four identity strings; DriverProcessId and DriverStartTime keep their
        /// default values.
        /// </summary>
        public DeviceInfo(DeviceInfo deviceInfo)
        {
            if (deviceInfo == null)
            {
                throw new ArgumentNullException("deviceInfo");
            }

            VidPid = deviceInfo.VidPid;
            UsbAddress = deviceInfo.UsbAddress;
            SerialNumber = deviceInfo.SerialNumber;
            FirmwareVersion = deviceInfo.FirmwareVersion;
        }

        // Required for serialization
        public DeviceInfo()
        {
            // Empty strings, not nulls, keep the non-null rule of the other constructor for
            // deserialized entries.
            VidPid = string.Empty;
            UsbAddress = string.Empty;
            SerialNumber = string.Empty;
            FirmwareVersion = string.Empty;
        }
    }
}
