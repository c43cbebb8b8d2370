/*
 * Wraps functions of the native ecdusblib.dll for listing, opening, messaging and shutting down
 * USB devices. UsbPort forwards each call to the P/Invoke declarations in NativeMethods. Every
 * wrapper except GetDeviceList and DeviceIsInUse locks the UsbPort instance, so those locked calls
 * never run at once on the same instance. Reply and event text is read into 1025-char buffers and
 * cut at the first null character.
 */
using System;
using System.Runtime.InteropServices;

namespace Mivotor.Corona
{
  class UsbPort
  {
    // Wrapper for Native method by the same signature
    internal uint GetDeviceList(int lProductID, int lProductID2, ref short numDevices, short[] idList, string fileName)
    {
      uint nRtn;
      nRtn = NativeMethods.GetDeviceList(lProductID, lProductID2, ref numDevices, idList, fileName);
      return nRtn;
    }

    // Wrapper for Native method by the same signature
    internal bool DeviceIsInUse(short idUSB)
    {
        // The native call signals in-use with 1, and any other return value maps to false.
        int retval = NativeMethods.DeviceIsInUse(idUSB);
        return retval == 1;
    }

    // Wrapper for Native method by the same signature
    internal uint InitializeDeviceConnectionByID(short idUSB, string fileName, bool bSupportFwDl)
    {
        uint nRtn;
        lock (this)
        {
            nRtn = NativeMethods.InitializeDeviceConnectionByID(idUSB, fileName, bSupportFwDl);
        }
        return nRtn;
    }

    // Wrapper for Native method by the same signature with marshalling for address transfer
    internal uint SendReceiveMsgPacket(string requestMsg, string expectedReplyMsg, ref string replyMsg)
    {
      const int replyMsgBufSize = 1025;

      uint nRtn;
      lock (this)
      {
        // A new buffer is made for each call, and the retry after status 2 passes this same buffer
        // again.
        char[] replyBuffer = new char[replyMsgBufSize];
        nRtn = NativeMethods.SendReceiveMsgPacket(requestMsg, expectedReplyMsg, replyBuffer, replyMsgBufSize);
        // Status 0 means success. replyMsg is set only on success here or on a successful retry,
        // and on any other status it keeps the caller's value.
        if (nRtn == 0u)
        {
          // Length is the whole buffer capacity of 1025, not the reply length, so the string is
          // trimmed at the first '\0' below.
          int replyMsgLen = replyBuffer.Length;
          replyMsg = new string(replyBuffer, 0, replyMsgLen);
          int ix = replyMsg.IndexOf('\0');
          // Remove(ix) drops the first '\0' and everything after it, so a buffer holding "OK" and
          // then nulls becomes "OK".
          replyMsg = replyMsg.Remove(ix);
        }
        else if (nRtn == 2u)
        {
          // requery buffer for correct response
          nRtn = NativeMethods.SendReceiveMsgPacket(requestMsg, expectedReplyMsg, replyBuffer, replyMsgBufSize);
          // After status 2 the request is repeated only once, and if that also fails its status is
          // returned.
          if (nRtn == 0u)
          {
            int replyMsgLen = replyBuffer.Length;
            replyMsg = new string(replyBuffer, 0, replyMsgLen);
            int ix = replyMsg.IndexOf('\0');
            replyMsg = replyMsg.Remove(ix);
          }
          else
          {
            // still errors
            return nRtn;
          }
        }
        else
        {
          // error
          return nRtn;
        }
      }
      // This line is reached only with status 0, so a non-zero status always leaves through an
      // earlier return.
      return nRtn;
    }

    // Wrapper for Native method by the same signature
    internal void GetEventMessage(out string msg) 
    {
        lock (this)
        {
            const int msgBufSize = 1025;
            char[] msgBuffer = new char[msgBufSize];
            // The buffer starts zeroed, so if nothing is written into it, IndexOf finds '\0' at
            // index 0 and msg becomes an empty string.
            NativeMethods.GetEventMsgPacket(msgBuffer, msgBufSize);
            int len = msgBuffer.Length;
            msg = new string(msgBuffer, 0, len);
            int ix = msg.IndexOf('\0');
            msg = msg.Remove(ix);
        }
    }

    // Wrapper for Native method by the same signature
    internal uint ShutdownDevice(short idUSB)
    {
      uint nRtn;
      lock (this)
      {
        nRtn = NativeMethods.ShutdownDeviceConnection(idUSB);
      }
      return nRtn;
    }
  }

  // Native method declarations go here
  class NativeMethods
  {
    /// <summary>
    /// The private constructor prevents instances, since the class only holds static extern
    /// declarations.
    /// </summary>
    private NativeMethods()
    {
    }

    /// <summary>
    /// With BestFitMapping off and ThrowOnUnmappableChar on, a string holding a character with no
    /// ANSI equivalent throws instead of being replaced by a similar character.
    /// </summary>
    [DllImport("ecdusblib.dll", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
    internal static extern uint GetDeviceList(
            int lProductID,
            int lProductID2, 
            ref short numDevices,
            short[] idList, 
            string fileName);

    [DllImport("ecdusblib.dll", CharSet = CharSet.Ansi)]
    internal static extern int DeviceIsInUse(
            short idUSB);

    [DllImport("ecdusblib.dll", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
    internal static extern uint InitializeDeviceConnectionByID(
            short idUSB, 
            string fileName,
            bool bSupportFwDl);

    /// <summary>
    /// [In, Out] copies the char array back after the call, so the wrapper can read the reply text
    /// from its own buffer.
    /// </summary>
    [DllImport("ecdusblib.dll", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)] 
    internal static extern uint SendReceiveMsgPacket(
            string requestMsg, 
            string expectedReplyMsg, 
            [In, Out] char[] replyMsg, 
            int replyMsgBufSize);

    [DllImport("ecdusblib.dll", CharSet = CharSet.Ansi)] 
    internal static extern uint ShutdownDeviceConnection(
            short idUSB);

    /// <summary>
    /// This call is declared void, so GetEventMessage gets no status to check.
    /// </summary>
    [DllImport("ecdusblib.dll", CharSet = CharSet.Ansi)]
    internal static extern void GetEventMsgPacket(
            [In, Out] char[] replyMsg, 
            int msgBufSize);
  }
}
