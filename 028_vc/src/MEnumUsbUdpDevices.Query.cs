using System;

#nullable disable
namespace Mivotor.Torrerix.CmUsbTcpCommImp;

/// <summary>
/// The search for modules: attach the id to look for, start, read one module per call, close.
/// </summary>
public sealed partial class MEnumUsbUdpDevices
{
  /// <summary>
  /// The search keeps its own copy of the id.
  /// </summary>
  public unsafe void Attach(MUsbTcpDeviceId deviceId)
  {
    Native.EnumUsbUdpDevices_SetDevice(this.m_pC, deviceId.m_pC);
    GC.KeepAlive(deviceId);
    GC.KeepAlive(this);
  }

  public unsafe void DevQueryStart()
  {
    Native.EnumUsbUdpDevices_DevQueryStart(this.m_pC);
    GC.KeepAlive(this);
  }

  /// <summary>
  /// Returns 0 with the next module's product, serial number, Ethernet address, address and lookup
  /// name; another value with empty texts when no module is left.
  /// </summary>
  public unsafe int DevQueryRead(ref string product, ref string serialNumber, ref string ethernet, ref string address, ref string lookup)
  {
    string[] found = new string[5];
    int result = Native.EnumUsbUdpDevices_DevQueryRead(this.m_pC, found);
    product = found[0];
    serialNumber = found[1];
    ethernet = found[2];
    address = found[3];
    lookup = found[4];
    GC.KeepAlive(this);
    return result;
  }

  public unsafe void DevQueryClose()
  {
    Native.EnumUsbUdpDevices_DevQueryClose(this.m_pC);
    GC.KeepAlive(this);
  }
}
