using System;
using System.Collections.Generic;
using System.Management;

namespace Mivotor.Torrerix.DDK.IC.Common.Communication
{
    /// <summary>
    /// Helper class for USB stl comms operation.
    /// </summary>
    public static class UsbHelper
    {
        /// <summary>
        /// Gets a list of USB addresses for a given Vid/Pid.
        /// </summary>
        /// <param name="vidPid">string representation of VID_&lt;id&gt;&amp;PID_&lt;id&gt; or similar</param>
        /// <returns>A list of USB addresses for the given Vid/Pid</returns>
        public static IList<string> GetUsbAddresses(string vidPid)
        {
            // An empty string is rejected here too, because every device id contains the empty
            // string and would match.
            if (String.IsNullOrEmpty(vidPid))
            {
                throw new ArgumentNullException("vidPid");
            }
            
            IList<string> addresses = new List<string>();
            
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * from Win32_USBControllerDevice");
            ManagementObjectCollection devices;
            try
            {
                devices = searcher.Get();
            }
            catch (NotImplementedException)
            {
                // Mono has no WMI: no USB device is found this way.
                return addresses;
            }

            foreach (ManagementObject obj in devices)
            {
                // Dependent holds a WMI object path ending in DeviceID="..."; the quotes are
                // stripped so the part after the first '=' is the bare device id.
                string wmiStr = obj["Dependent"].ToString();
                wmiStr = wmiStr.Replace("\"", string.Empty);
                string[] wmiStrArr = wmiStr.Split(new char[] { '=' });
                string deviceIdStr = wmiStrArr[1];

                if (deviceIdStr.Contains(vidPid))
                {
                    string usbAddr = deviceIdStr.Replace(vidPid, string.Empty);
                    // For an id such as "...VID_x&PID_y_3", removing vidPid leaves a leading '_',
                    // which becomes a space, giving "USB- 3".
                    if (usbAddr[0] == '_')
                    {
                        usbAddr = usbAddr.Remove(0, 1);
                        usbAddr = " " + usbAddr;
                    }
                    addresses.Add("USB-" + usbAddr);
                }
            }
            // Returns an empty list, not null, when nothing matches.
            return addresses;
        }
    }
}
