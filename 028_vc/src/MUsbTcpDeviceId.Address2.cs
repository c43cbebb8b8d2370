using System;
using System.Runtime.InteropServices;

#nullable disable
namespace Mivotor.Torrerix.CmUsbTcpCommImp;

public sealed partial class MUsbTcpDeviceId
{
  /// <summary>
  /// Sets the module's USB address (its serial number), into the same field as SetAddress.
  /// </summary>
  public unsafe void SetAddress2(string address)
  {
    sbyte* text = this.GetUnManagedString(address);
    Native.UsbTcpDeviceId_SetAddress(this.m_pC, text);
    Marshal.FreeHGlobal((IntPtr) (void*) text);
    GC.KeepAlive(this);
  }
}
