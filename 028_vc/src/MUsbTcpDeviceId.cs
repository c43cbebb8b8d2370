/*
 * Wraps a 20-byte native device identifier: a friendly name, product and address as ANSI strings,
 * plus two integers. Setters copy managed strings into temporary unmanaged ANSI buffers, pass them
 * to native setters and free them straight after. Getters read the struct's fields directly and
 * copy strings back into managed ones.
 */
using System;
using System.Runtime.InteropServices;

#nullable disable
namespace Mivotor.Torrerix.CmUsbTcpCommImp;

public sealed partial class MUsbTcpDeviceId : IDisposable
{
  /// <summary>
  /// Public pointer to the native record; null when allocation returned null or after disposal.
  /// </summary>
  public unsafe usbTcpDeviceIdST* m_pC;

  public unsafe MUsbTcpDeviceId()
  {
    usbTcpDeviceIdST* memory = (usbTcpDeviceIdST*) Native.OperatorNew(20U);
    usbTcpDeviceIdST* instance;
    try
    {
      instance = memory != null ? Native.UsbTcpDeviceId_Construct(memory) : null;
    }
    catch
    {
      Native.OperatorDelete((void*) memory, 20U);
      throw;
    }
    this.m_pC = instance;
    GC.KeepAlive(this);
  }

  private unsafe void DeleteNative()
  {
    usbTcpDeviceIdST* instance = this.m_pC;
    if (instance != null)
    {
      Native.UsbTcpDeviceId_Destruct(instance);
      Native.OperatorDelete((void*) instance, 20U);
      // Clearing the pointer makes later Dispose calls skip the destruct and free.
      this.m_pC = null;
    }
    GC.KeepAlive(this);
  }

  public unsafe void SetFriendlyName(string deviceName)
  {
    // The ANSI buffer lives only for the native call and is freed right after, so the native
    // setter has to copy the text; a null name becomes a null pointer.
    sbyte* text = this.GetUnManagedString(deviceName);
    Native.UsbTcpDeviceId_SetFriendlyName(this.m_pC, text);
    Marshal.FreeHGlobal((IntPtr) (void*) text);
    GC.KeepAlive(this);
  }

  public unsafe void SetProduct(string product)
  {
    sbyte* text = this.GetUnManagedString(product);
    Native.UsbTcpDeviceId_SetProduct(this.m_pC, text);
    Marshal.FreeHGlobal((IntPtr) (void*) text);
    GC.KeepAlive(this);
  }

  public unsafe void SetAddress(string address)
  {
    sbyte* text = this.GetUnManagedString(address);
    Native.UsbTcpDeviceId_SetAddress(this.m_pC, text);
    Marshal.FreeHGlobal((IntPtr) (void*) text);
    GC.KeepAlive(this);
  }

  public unsafe void SetDxLanId(int dxLanId)
  {
    Native.UsbTcpDeviceId_SetDxLanId(this.m_pC, dxLanId);
    GC.KeepAlive(this);
  }

  public unsafe void SetPort(int port)
  {
    Native.UsbTcpDeviceId_SetPort(this.m_pC, port);
    GC.KeepAlive(this);
  }

  public unsafe string GetFriendlyName()
  {
    // PtrToStringAnsi copies the text up to its terminator and returns null when the native
    // pointer is null.
    string name = Marshal.PtrToStringAnsi((IntPtr) (void*) this.m_pC->friendlyName);
    GC.KeepAlive(this);
    return name;
  }

  public unsafe string GetProduct()
  {
    string product = Marshal.PtrToStringAnsi((IntPtr) (void*) this.m_pC->product);
    GC.KeepAlive(this);
    return product;
  }

  public unsafe string GetAddress()
  {
    string address = Marshal.PtrToStringAnsi((IntPtr) (void*) this.m_pC->address);
    GC.KeepAlive(this);
    return address;
  }

  public unsafe int GetDxLanId()
  {
    int dxLanId = this.m_pC->dxLanId;
    GC.KeepAlive(this);
    return dxLanId;
  }

  public unsafe int GetPort()
  {
    int port = this.m_pC->port;
    GC.KeepAlive(this);
    return port;
  }

  /// <summary>
  /// The setters above release this buffer with Marshal.FreeHGlobal, which is the same call
  /// FreeUnManagedString makes.
  /// </summary>
  private unsafe sbyte* GetUnManagedString(string s)
  {
    return (sbyte*) Marshal.StringToHGlobalAnsi(s).ToPointer();
  }

  private unsafe void FreeUnManagedString(sbyte* s)
  {
    Marshal.FreeHGlobal((IntPtr) (void*) s);
  }

  protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    if (disposing)
      this.DeleteNative();
  }

  public void Dispose()
  {
    this.Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Field order matters: three string pointers, then the id and the port, laid out in sequence
  /// within the 20 bytes that are allocated.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Size = 20)]
  public unsafe struct usbTcpDeviceIdST
  {
    public sbyte* friendlyName;
    public sbyte* product;
    public sbyte* address;
    public int dxLanId;
    public int port;
  }
}
