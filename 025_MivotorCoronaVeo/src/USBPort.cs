using System;
using System.Runtime.InteropServices;


namespace Mivotor.CoronaVeo
{
    /// <summary>
    /// Sends and receives binary packets of data through a USB port.
    /// </summary>
    internal class UsbPort
    {
        //-------------------------------------------------------------
        // Member functions
        //-------------------------------------------------------------
        internal static uint GetDeviceList(
            int lProductID,
            int lProductID2,
            ref short numDevices,
            short[] idList,
            string fileName)
        {
            return NativeMethods.GetDeviceList(
                lProductID,
                lProductID2,
                ref numDevices,
                idList,
                fileName);
        }

        internal static bool DeviceIsInUse(short idUSB)
        {
            // Only a native result of exactly 1 counts as in use; any other value reads as free.
            return (NativeMethods.DeviceIsInUse(idUSB) == 1) ? true : false;
        }
        /// <summary>
        /// Initialize the USB device and start the threads needed for communication.
        /// </summary>
        /// <param name="idUSB">USB ID of the device to establish communication with.</param>
        /// <param name="fileName">FilewrapperConfig file for threading.</param>
        /// <param name="bSupportFwDl">Boolean indicating if this device will support firmware
        /// download after the threads have been created.</param>
        /// <returns>A 0x0000 status code indicates successful acknowledgement.  All other values
        /// indicate an error.</returns>
        /// <exception cref="UnmappableCharacterException">A character in fileName has
        /// no mapping in the marshaling code page used to make the native method call.</exception>
        internal uint InitializeDeviceConnectionByID(
            short idUSB,
            string fileName,
            bool bSupportFwDl)
        {
            // Every call that goes through this instance takes the same lock, so commands, event
            // reads and shutdown never overlap on one connection.
            lock (this)
            {
                uint status =
                    NativeMethods.InitializeDeviceConnectionByID(idUSB, fileName, bSupportFwDl);
                return status;
            }
        }

        /// <summary>
        /// Sends a packet to the USB device.
        /// </summary>
        /// <param name="requestMsg">Packet to send.</param>
        /// <param name="expectedReplyMsg">Expected packet returned by the USB device.</param>
        /// <param name="replyMsg">String to contain the actual reply returned by the USB device.</param>
        /// <returns>A 0x0000 status code indicates that a reply was received and the reply packet type
        /// is the same as the expected packet type. 0x0001 indicates a reply was received but the reply
        /// packet type is not the same as the expected packet type. 0x0002 indicates that no reply was
        /// received before the time out. Other status codes are unique to the device.</returns>
        /// <exception cref="UnmappableCharacterException">A character in requestMsg or expectedReplyMsg has
        /// no mapping in the marshaling code page used to make the native method call.</exception>
        internal uint SendReceiveMsgPacket(string requestMsg,
                                         string expectedReplyMsg,
                                         ref string replyMsg)
        {
            lock (this)
            {
                // SendReceiveMsgPacket will null-terminate the reply.
                int maxReplyMsgSize = 1025;

                // The buffer is created once and reused by the retry, so a failed first attempt
                // can leave its contents in place for the second call.
                char[] replyChars = new char[maxReplyMsgSize];
                uint status = NativeMethods.SendReceiveMsgPacket(requestMsg, expectedReplyMsg, replyChars, maxReplyMsgSize);

                // If the packet was acknowledged, just return the results.
                if (status == 0)
                {
                    // The whole buffer becomes a string, and everything from the first null onward
                    // is cut off. If no null were written, IndexOf would return -1 and Remove
                    // would throw.
                    replyMsg = new string(replyChars, 0, replyChars.Length);
                    replyMsg = replyMsg.Remove(replyMsg.IndexOf('\0'));
                    return status;
                }

                // On a timeout, try sending a second time to avoid random communications failures.
                else if (status == 2)
                {
                    // The retry sends the same request again, so the device can receive a command
                    // twice if its first reply was only late.
                    status = NativeMethods.SendReceiveMsgPacket(requestMsg, expectedReplyMsg, replyChars, maxReplyMsgSize);
                    if (status == 0)
                    {
                        replyMsg = new string(replyChars, 0, replyChars.Length);
                        replyMsg = replyMsg.Remove(replyMsg.IndexOf('\0'));
                        return status;
                    }
                    // When the retry also fails, its status is returned and the first failure's
                    // status is lost.
                    return status;
                }
                // On any failure replyMsg is not assigned and keeps the value the caller passed
                // in.
                return status;
            }
        }

        /// <summary>
        /// Sends a Progress packet to the USB device.
        /// </summary>
        /// <param name="requestMsg">Packet to send.</param>
        /// <returns>0x0000 if success, 0x0001 otherwise.</returns>
        /// <exception cref="UnmappableCharacterException">A character in requestMsg or expectedReplyMsg has
        /// no mapping in the marshaling code page used to make the native method call.</exception>
        internal uint SendProgMsgPacket(string requestMsg)
        {
            lock (this)
            {
                uint status = NativeMethods.SendProgMsgPacket(requestMsg);
                // Every nonzero native status collapses to 1, so the specific error code is not
                // reported to the caller.
                if (status == 0)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
        }

        /// <summary>
        /// Gets any unexpected messages (such as event messages) from the instrument.
        /// </summary>
        /// <param name="msg">Event message, if any, received from the instrument.</param>
        internal void GetEventMessage(out string msg)
        {
            lock (this)
            {
                // GetEventMsgPacket will null-terminate the message.
                int maxMsgSize = 1025;

                char[] replyChars = new char[maxMsgSize];
                // This call has no return status. If no event is waiting, the message is expected
                // to start with a null, so msg comes back empty.
                NativeMethods.GetEventMsgPacket(replyChars, maxMsgSize);
                msg = new string(replyChars, 0, replyChars.Length);
                // This trims at the first null. If the native call wrote no null into the buffer,
                // IndexOf returns -1 and Remove throws.
                msg = msg.Remove(msg.IndexOf('\0'));
            }
        }

        /// <summary>
        /// Gets any unexpected progress messages (such as contact closure messages) from the instrument.
        /// </summary>
        /// <param name="msg">Event message, if any, received from the instrument.</param>
        internal void GetProgEventMessage(out string msg)
        {
            lock (this)
            {
                // GetProgEventMsgPacket will null-terminate the message.
                int maxMsgSize = 1025;

                char[] replyChars = new char[maxMsgSize];
                // This works the same way as GetEventMessage but reads the separate progress-event
                // queue, and the same null-termination rule applies.
                NativeMethods.GetProgEventMsgPacket(replyChars, maxMsgSize);
                msg = new string(replyChars, 0, replyChars.Length);
                msg = msg.Remove(msg.IndexOf('\0'));
            }
        }

        /// <summary>
        /// Shuts down the USB communications device and stops the threads attached to
        /// the device.
        /// </summary>
        /// <param name="idUSB">Index of the USB device to stop.</param>
        /// <returns>A 0x0000 status code indicates successful acknowledgement.  All other values
        /// indicate an error.</returns>
        internal uint ShutdownDevice(short idUSB)
        {
            // Shutdown takes the same lock as sends and reads, so it waits for any call already in
            // progress on this instance.
            lock (this) // Make sure we are the only person doing this
            {
                uint status = NativeMethods.ShutdownDeviceConnection(idUSB);
                return status;
            }
        }
    }


    /// <summary>
    /// These are the P/Invoke declarations for ecdusblib.dll. Strings are marshaled as ANSI, and
    /// where ThrowOnUnmappableChar is set, an unmappable character throws instead of being replaced
    /// with a best-fit character.
    /// </summary>
    class NativeMethods
    {
        /// <summary>
        /// The private constructor means the class is never instantiated; all its members are
        /// static externs.
        /// </summary>
        private NativeMethods()
        {
        }

        /// <summary>
        /// Get a list of the devices available.
        /// </summary>
        /// <param name="lProductID">Product ID to search for.</param>
        /// <param name="lProductID2">Product ID 2nd byte/position to search for.</param>
        /// <param name="numDevices">number of device attached to the computer.</param>
        /// <param name="idList">List of devices by ID.</param>
        /// <param name="fileName">Wrapper DLL configuration file.</param>
        /// <returns>Returns a 16 bit (0000) if the get device was successful.
        /// bits 0xFF000 : indicates level problem is from DLL (01)
        /// Bits 0x0F00  : indicating error in General Status byte
        /// Bits 0x00FF  : indicates error in tray device status byte.</returns>
        ///
        /// <exception cref="UnmappableCharacterException">A character in fileName has
        /// no mapping in the marshaling code page used to make the native method call.</exception>
        [DllImport("ecdusblib.dll",
           CharSet = CharSet.Ansi,
           EntryPoint = "GetDeviceList",
           BestFitMapping = false,
           ThrowOnUnmappableChar = true)]
        internal static extern uint GetDeviceList(
           int lProductID,
           int lProductID2,
           ref short numDevices,
           short[] idList,
           string fileName);


        /// <summary>
        /// Checks whether the device is already in use.
        /// </summary>
        /// <param name="idUSB">device ID number</param>
        /// <returns>=1: device is already in use; = 0: device is not in use</returns>
        [DllImport("ecdusblib.dll",
          EntryPoint="DeviceIsInUse",
           CharSet = CharSet.Ansi)]
        internal static extern int DeviceIsInUse(short idUSB);


        /// <summary>
        /// Creates the threads and opens the COM port on the host PC.
        /// </summary>
        /// <param name="idUSB">USB ID for the device in the list obtained from GetDeviceList.</param>
        /// <param name="fileName">Wrapper DLL configuration file.</param>
        /// <param name="bSupportFwDl">False if wrapper only handles documented Tcl/Tk commands.</param>
        /// <returns>Returns a 16 bit (0000) if the connection of the device was successful.
        /// bits 0xFF000 : indicates level problem is from DLL (01)
        /// Bits 0x0F00  : indicating error in General Status byte
        /// Bits 0x00FF  : indicates error in tray device status byte.</returns>
        ///
        /// <exception cref="UnmappableCharacterException">A character in fileName has
        /// no mapping in the marshaling code page used to make the native method call.</exception>
        [DllImport("ecdusblib.dll",
           EntryPoint="InitializeDeviceConnectionByID",
           CharSet = CharSet.Ansi,
           BestFitMapping = false,
           ThrowOnUnmappableChar = true)]
        internal static extern uint InitializeDeviceConnectionByID(
           short idUSB,
           string fileName,
           [MarshalAs(UnmanagedType.Bool)] Boolean bSupportFwDl);

        /// <summary>
        /// Sends the request packket to the device with the given index, waits for the reply packet and
        /// copies it to the reply message parameter.
        /// </summary>
        /// <param name="requestMsg">Packet to send.</param>
        /// <param name="expectedReplyMsg">Packet to expect in the reply.</param>
        /// <param name="replyMsg">[RETURNED] Actual reply from the device if successfully sent.</param>
        /// <param name="replyMsgBufSize">Actual size of the string buffer.</param>
        /// <returns>Returns a 0x0000 if the send and receive was successful.
        /// Returns a 0x0001 if the device connection failed.
        /// Returns a 0x0002 if the read failed.
        /// Returns a 0x0003 if the write failed.
        /// Returns a 0x0004 if the message had a check sum error.
        /// </returns>
        ///
        /// <exception cref="UnmappableCharacterException">A character in requestMsg or lStrParam has
        /// no mapping in the marshaling code page used to make the native method call.</exception>
        [DllImport("ecdusblib.dll",
           CharSet = CharSet.Ansi,
           EntryPoint="SendReceiveMsgPacket",
           BestFitMapping = false,
           ThrowOnUnmappableChar = true)]
        internal static extern uint SendReceiveMsgPacket(string requestMsg,
              string expectedReplyMsg,
           [In, Out] char[] replyMsg,
              int replyMsgBufSize);

        /// <summary>
        /// Stop the device connection with the given index.
        /// </summary>
        /// <param name="idUSB">Index of the device to shut down.</param>
        /// <returns>Returns a 0x0000 if the connection was successfully shut down,
        /// otherwise, returns an appropriate error code.</returns>
        [DllImport("ecdusblib.dll",
           CharSet = CharSet.Ansi,
           EntryPoint="ShutdownDeviceConnection")]
        internal static extern uint ShutdownDeviceConnection(short idUSB);

        /// <summary>
        /// Returns a buffer containing the latest event message packet by copying it
        /// into the mesage buffer parameter and then discarding it from the buffer.
        /// </summary>
        /// <param name="replyMsg">[RETURNED] Reply from the device if any is available.</param>
        /// <param name="msgBufSize">Size of the buffer containing the reply.</param>
        /// <remarks>If this function is called and there are no messages waiting, the output buffer
        /// will be NULL.  This is a NOP function.</remarks>
        [DllImport("ecdusblib.dll",
           CharSet = CharSet.Ansi,
           EntryPoint="GetEventMsgPacket")]
        internal static extern void GetEventMsgPacket(
           [In, Out] char[] replyMsg,
              int msgBufSize);

        /// <summary>
        /// Sends the Progress request packket to the device with the given index.
        /// </summary>
        /// <param name="requestMsg">Packet to send.</param>
        /// <returns>Returns a 0x0000 if the send and receive was successful.
        /// Returns a 0x0001 if the device connection failed.
        /// Returns a 0x0002 if the read failed.
        /// Returns a 0x0003 if the write failed.
        /// Returns a 0x0004 if the message had a check sum error.
        /// </returns>
        /// <exception cref="UnmappableCharacterException">A character in requestMsg or lStrParam has
        /// no mapping in the marshaling code page used to make the native method call.</exception>
        [DllImport("ecdusblib.dll",
           CharSet = CharSet.Ansi,
           EntryPoint="SendProgMsgPacket",
           BestFitMapping = false,
           ThrowOnUnmappableChar = true)]
        internal static extern uint SendProgMsgPacket(
           string requestMsg);

        /// <summary>
        /// Returns a buffer containing the latest event message packet by copying it
        /// into the mesage buffer parameter and then discarding it from the buffer.
        /// </summary>
        /// <param name="replyMsg">[RETURNED] Reply from the device if any is available.</param>
        /// <param name="msgBufSize">Size of the buffer containing the reply.</param>
        /// <remarks>If this function is called and there are no messages waiting, the output buffer
        /// will be NULL.  This is a NOP function.</remarks>
        [DllImport("ecdusblib.dll",
           CharSet = CharSet.Ansi,
           EntryPoint="GetProgEventMsgPacket")]
        internal static extern void GetProgEventMsgPacket(
           [In, Out] char[] replyMsg,
              int msgBufSize);
    }
}
