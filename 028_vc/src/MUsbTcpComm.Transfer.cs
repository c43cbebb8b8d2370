using System;

#nullable disable
namespace Mivotor.Torrerix.CmUsbTcpCommImp;

/// <summary>
/// The members of the link that its callers use beyond the ones above: open a module, move bytes.
/// </summary>
public sealed partial class MUsbTcpComm
{
  /// <summary>
  /// Opens the module the id names: over TCP when the id has a port, else over USB by product and
  /// address.
  /// </summary>
  public unsafe void Open(MUsbTcpDeviceId deviceId)
  {
    Native.UsbTcpComm_Open(this.m_pC, deviceId.m_pC);
    GC.KeepAlive(deviceId);
    GC.KeepAlive(this);
  }

  /// <summary>
  /// Reads what has arrived, at most size bytes, without waiting; read is 0 when nothing was there.
  /// </summary>
  public unsafe void Read(byte[] buffer, uint size, ref uint read)
  {
    uint got = 0;
    Native.UsbTcpComm_Read(this.m_pC, buffer, size, &got);
    read = got;
    GC.KeepAlive(this);
  }

  public unsafe void Write(byte[] buffer, uint size, ref uint written)
  {
    uint sent = 0;
    Native.UsbTcpComm_Write(this.m_pC, buffer, size, &sent);
    written = sent;
    GC.KeepAlive(this);
  }

  /// <summary>
  /// The largest transfer one Read returns.
  /// </summary>
  public unsafe uint GetMTU()
  {
    uint mtu = Native.UsbTcpComm_GetMTU(this.m_pC);
    GC.KeepAlive(this);
    return mtu;
  }
}
