/*
 * Finds and talks to USB detector modules. EnumMotDevices is used in order: DevQueryStart, then
 * repeated DevQueryRead, then DevQueryClose. Start fills a ten-slot id list for the two product
 * ids. Each read returns the next found device's type, serial number and address, taken from a
 * version query over USB. Close drops the port. MotDevicesComm opens one device by the "USB-"
 * address that DevQueryRead builds, wraps its send, receive and event reads, and turns nonzero USB
 * return codes into exceptions.
 */
using System;
using System.Globalization;
using Mivotor.CoronaVeo.Properties;

namespace Mivotor.CoronaVeo
{
  internal class EnumMotDevices
  {
    enum ProductIDs
    {
      ID_CAD3 = 0xCAD3,        // USB PID for CAD3 detector USB SOC module
      ID_CULTRA = 0xCAD2,
    } // ProductIDs

    private UsbPort m_usbPort;
    private short[] m_idList;
    private int m_deviceIndex;

    public void DevQueryStart()
    {
      m_usbPort = new UsbPort();
      m_deviceIndex = 0;
      short device_count = 0;

      // Ten slots, each preset to -1, so slots the device list does not fill are skipped by
      // DevQueryRead.
      m_idList = new short[10];
      for (int i = 0; i < 10; ++i)
      {
        m_idList[i] = -1;
      }

      UsbPort.GetDeviceList((ushort)ProductIDs.ID_CAD3, (ushort)ProductIDs.ID_CULTRA, ref device_count, m_idList, "C:\\debug_cor_dgs.txt");
    } // DevQueryStart

    public Int32 DevQueryRead(
      ref String module_type, ref String serial_number, ref String address,
      ref String detector_type)
    {
      // Resumes from m_deviceIndex so each call yields the next valid id. It returns 0 with the
      // ref values set, or -1 once no slots remain.
      for (int i = m_deviceIndex; i < 10; ++i)
      {
        if (m_idList[i] > -1)
        {
          m_deviceIndex = i + 1;
          module_type = "Corona";

          string version = "";
          // A device already in use is queried over the existing connection. Otherwise it is
          // opened just for the version query and shut down again.
          if (UsbPort.DeviceIsInUse(m_idList[i]))
          {
            m_usbPort.SendReceiveMsgPacket("SYSTEM:REMOTE,VERSION" + '\n', "SYSTEM,REMOTE,VERSION", ref version);
          }
          else
          {
            m_usbPort.InitializeDeviceConnectionByID(m_idList[i], "C:\\debug_cor_dgr.txt", false);
            m_usbPort.SendReceiveMsgPacket("SYSTEM:REMOTE,VERSION" + '\n', "SYSTEM,REMOTE,VERSION", ref version);
            m_usbPort.ShutdownDevice(m_idList[i]);
          }

          // The sample reply below splits into seven fields. Index 5 "A" gives RS and any other
          // value gives SD; index 6 is the serial. With fewer than six fields, detector_type keeps
          // the caller's value.
          String[] versions = version.Split(',');

          // SYSTEM,REMOTE,VERSION,RELEASE,3.16,A,CAD1237-RS1234

          if (versions.Length >= 6)
          {
            detector_type = (versions[5] == "A" ? "Corona Veo RS" : "Corona Veo SD");
          }

          if (versions.Length >= 7)
          {
            serial_number = versions[6];
          }
          else
          {
            serial_number = "???";
          }

          // This "USB-" plus id form is what MotDevicesComm.Open parses back into an id.
          address = "USB-" + m_idList[i].ToString(CultureInfo.InvariantCulture);

          return 0;
        }
      }
      return -1;
    } // DevQueryRead
     
    public void DevQueryClose()
    {
      m_usbPort = null;
    } // DevQueryClose

  } // EnumMotDevices

  internal class MotDevicesComm
  {
    public MotDevicesComm()
    {
      m_usbPort = new UsbPort();
    } // MotDevicesComm

    public void Open(string usbAddress)
    {
      // Strips the four-character "USB-" prefix, so "USB-3" becomes id 3. A non-numeric remainder
      // makes short.Parse throw.
      usbAddress = usbAddress.Remove(0, 4);
      m_usbID = short.Parse(usbAddress, CultureInfo.InvariantCulture);

      UInt32 iret = m_usbPort.InitializeDeviceConnectionByID(m_usbID, "C:\\debug_cad3.txt", true);
      if (iret != 0)
      {
        throw new Exception(Resources.err_fail_open_USB);
      }
    } // Open

    public void Close()
    {
      UInt32 iret = m_usbPort.ShutdownDevice(m_usbID);
      if (iret != 0)
      {
        throw new Exception(Resources.err_fail_close_USB);
      }
    } // Close

    public void SendReceiveMsgPacket(string requestMsg, string expectedReplyMsg, ref string replyMsg)
    {
      UInt32 iret = m_usbPort.SendReceiveMsgPacket(requestMsg, expectedReplyMsg, ref replyMsg);
      // Code 2 has its own message; 1 and any other nonzero code share the read/write error.
      switch (iret)
      {
        case 0:     // success
          break;
        case 1:
          throw new Exception(Resources.err_fail_rw_USB);
        case 2:
          throw new Exception(Resources.err_fail_to_USB);
        default:
          throw new Exception(Resources.err_fail_rw_USB);
      }
    } // SendReceiveMsgPacket

    public void SendProgNoWaitForResponse(string requestMsg)
    {
      UInt32 iret = m_usbPort.SendProgMsgPacket(requestMsg);
      switch (iret)
      {
        case 0:     // success
          break;
        case 1:
          throw new Exception(Resources.err_fail_rw_USB);
        case 2:
          throw new Exception(Resources.err_fail_to_USB);
        default:
          throw new Exception(Resources.err_fail_rw_USB);
      }
    } // SendProgNoWaitForResponse

    public void GetProgEventMessage(out string msg)
    {
      m_usbPort.GetProgEventMessage(out msg);
    } // GetProgEventMessage

    public void GetEventMessage(out string msg)
    {
      m_usbPort.GetEventMessage(out msg);
    } // GetEventMessage

    private readonly UsbPort m_usbPort;
    /// <summary>
    /// Set by Open and reused by Close; a Close before Open uses 0.
    /// </summary>
    private Int16 m_usbID;
  } // MotDevicesComm
}
