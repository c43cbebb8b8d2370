namespace Mivotor.Corona
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Provide all the external interface functions for instantiation of hardware communication links method.
    /// It will call UsbPort to implement MotDevicesComm list of interface functions.
    /// </summary>
    class MotDevicesComm
    {
        readonly UsbPort m_usbPort;
        
        private short m_usbID;

        /// <summary>
        /// Constructor of the communication class
        /// </summary>
        public MotDevicesComm()
        {
            m_usbPort = new UsbPort();
        }

        /// <summary>
        /// Open the USB port for communication.
        /// </summary>
        /// <param name="usbAddress">USB Port address.</param>
        /// <remarks>
        /// It should not accept a comma-balnk separated string which is supposed to be
        /// parsed from JNET format.
        /// </remarks>
        public void Open(string usbAddress)
        {
            // This expects the exact "USB-<n>" form from enumeration; other text makes Remove or
            // short.Parse throw.
            usbAddress = usbAddress.Remove(0, 4);
            m_usbID = short.Parse(usbAddress);

            uint error = m_usbPort.InitializeDeviceConnectionByID(m_usbID, "C:\\debug_cor.txt", false);
            if (error != 0)
            {
                throw new Exception(Mivotor.Corona.Properties.Resources.err_fail_open_USB);
            }
        }

        /// <summary>
        /// Closes the USB port for communication.
        /// </summary>
        public void Close()
        {
            uint error = m_usbPort.ShutdownDevice(m_usbID);
            if (error != 0)
            {
                throw new Exception(Mivotor.Corona.Properties.Resources.err_fail_close_USB);
            }
        }

        /// <summary>
        /// Call UsbPort's SendReceiveMsgPacket to send Text mode messages to USB hardware.
        /// </summary>
        /// <param name="requestMsg"></param>
        /// <param name="expectedReplyMsg"></param>
        /// <param name="replyMsg"></param>
        public void SendReceiveMsgPacket(string requestMsg, string expectedReplyMsg, ref string replyMsg)
        {
            const uint FAIL_TO_SEND_MSG = 0x1; // Fail to send a packet to USB
            const uint TIME_OUT = 0x2; // Time out for empty trans

	        // Any non-zero status is raised as an exception, so callers only see a normal return
	        // on success.
	        switch (m_usbPort.SendReceiveMsgPacket(requestMsg, expectedReplyMsg, ref replyMsg))
	        {
	        case FAIL_TO_SEND_MSG:
                throw new Exception(Mivotor.Corona.Properties.Resources.err_fail_rw_USB);

	        case TIME_OUT:
                throw new Exception(Mivotor.Corona.Properties.Resources.err_fail_to_USB);

	        default:
                throw new Exception(Mivotor.Corona.Properties.Resources.err_fail_rw_USB);
	        case 0:
		        break;
	        }
        }

        /// <summary>
        /// Query the device about the events
        /// </summary>
        /// <param name="msg"></param>
        public void GetEventMessage(out string msg)
        {
            m_usbPort.GetEventMessage(out msg);
        }
    }
}
