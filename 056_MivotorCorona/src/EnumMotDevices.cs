namespace Mivotor.Corona
{
    using System;

    /// <summary>
    /// Methods to search all the serial and USB devices
    /// </summary>
    class EnumMotDevices
    {
        UsbPort m_usbPort;
        short[] m_idList;
        int m_deviceIndex;

        /// <summary>
        /// Start query, get device list and close query.
        /// </summary>
        public void DevQueryStart()
        {
            m_usbPort = new UsbPort();
            //
            m_deviceIndex = 0;
            short idCount = 0;

            // initial id list and get device id list
            m_idList = new short[10];
            // A -1 marks an empty slot, and DevQueryRead skips those. At most 10 devices are
            // tracked.
            for (int i = 0; i < 10; i++)
            {
                m_idList[i] = -1;
            }

            // Get all device's id according to the pid and vid that is specified

            int pid = (int)ProductIDs.ID_CCPLS;
            // Both product ids are passed to GetDeviceList as its pid and vid arguments.
            int vid = (int)(ProductIDs.ID_CULTRA);

            m_usbPort.GetDeviceList(pid, vid, ref idCount, m_idList, "C:\\debug_cor_dgs.txt");
        }

        /// <summary>
        /// Get module type, serial number and  IP address of device number
        /// </summary>
        /// <returns></returns>
        public int DevQueryRead(ref string module_type, ref string serial_number,
            ref string mac, ref string address, ref string server_addr)
        {
            // This resumes after the last device returned, so each call yields the next found
            // device until -1 is returned.
            for (int i = m_deviceIndex; i < 10; i++)
            {
                if (m_idList[i] > -1)
                {
                    // save the index of the next device
                    m_deviceIndex = i + 1;

                    // For now just Corona
                    module_type = "Corona";

                    string devReply = string.Empty;
                    string queryCommand = "SYSTEM:REMOTE,VERSION\n";
                    string queryExpectedResponse = "SYSTEM,REMOTE,VERSION";
                    // A device that is already open is queried through the existing connection and
                    // is not opened or closed again.
                    if (m_usbPort.DeviceIsInUse(m_idList[i]))
                    {
                        // this device is busy
                        m_usbPort.SendReceiveMsgPacket(queryCommand, queryExpectedResponse, ref devReply);
                    }
                    else
                    {
                        // this device is free
                        // Open Device
                        m_usbPort.InitializeDeviceConnectionByID(m_idList[i], "C:\\debug_cor_dgr.txt", false);
                        // read info
                        m_usbPort.SendReceiveMsgPacket(queryCommand, queryExpectedResponse, ref devReply);
                        // close device
                        m_usbPort.ShutdownDevice(m_idList[i]);
                    }
                    // The serial number is the seventh comma-separated field of the version reply.
                    // A short or empty reply gives "???".
                    string[] arrReply = devReply.Split(',');
                    if (arrReply.Length >= 7)
                    {
                        serial_number = arrReply[6];
                    }
                    else
                    {
                        serial_number = "???";
                    }
                    // The address has the form "USB-<id>"; MotDevicesComm.Open strips the
                    // 4-character prefix to get the id back.
                    address = "USB-" + m_idList[i].ToString(System.Globalization.CultureInfo.InvariantCulture);
                    return 0;
                }
            }
            return -1;
        }

        /// <summary>
        /// Close DevQuery and release memery
        /// </summary>
        public void DevQueryClose()
        {
            m_usbPort = null;
        }

        private enum ProductIDs
        {
            ID_CCPLS = 0x0CB5,
            ID_CULTRA = 0xCAD2,
        }
    }
}
