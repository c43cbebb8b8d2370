/*
 * Wraps a 48-byte native communication object. The constructor allocates it and constructs it with
 * the argument 3. The public methods forward to native functions or read fields at fixed offsets,
 * and Dispose destructs and frees the object. Each call ends with GC.KeepAlive, so the wrapper
 * stays reachable until the native work has returned.
 */
using System;
using System.Runtime.InteropServices;

#nullable disable
namespace Mivotor.Torrerix.CmUsbTcpCommImp;

public sealed partial class MUsbTcpComm : IDisposable
{
  private unsafe CUsbTcpComm* m_pC;

  public unsafe MUsbTcpComm()
  {
    CUsbTcpComm* memory = (CUsbTcpComm*) Native.OperatorNew(48U);
    CUsbTcpComm* instance;
    try
    {
      instance = memory != null ? Native.UsbTcpComm_Construct(memory, 3) : null;
    }
    catch
    {
      Native.OperatorDelete((void*) memory, 48U);
      throw;
    }
    this.m_pC = instance;
    GC.KeepAlive(this);
  }

  private unsafe void DeleteNative()
  {
    CUsbTcpComm* instance = this.m_pC;
    if (instance != null)
    {
      Native.UsbTcpComm_Destruct(instance);
      Native.OperatorDelete((void*) instance, 48U);
      this.m_pC = null;
    }
    GC.KeepAlive(this);
  }

  public unsafe void ReOpen()
  {
    Native.UsbTcpComm_ReOpen(this.m_pC);
    GC.KeepAlive(this);
  }

  public unsafe void Close()
  {
    Native.UsbTcpComm_Close(this.m_pC);
    GC.KeepAlive(this);
  }

  [return: MarshalAs(UnmanagedType.U1)]
  public unsafe bool IsOpen()
  {
    bool open = Native.UsbTcpComm_IsOpen(this.m_pC);
    GC.KeepAlive(this);
    return open;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  public unsafe bool IsOpenUSB()
  {
    // Reads the handle straight from native memory at offset 28; -1 means no USB handle, and any
    // other value counts as open.
    bool open = this.m_pC->m_UsbHandle != -1;
    GC.KeepAlive(this);
    return open;
  }

  public unsafe uint SelectBootCfg()
  {
    // Sends a fixed control code with no input or output buffers and returns the native result
    // unchanged; SelectNormCfg differs only in the code.
    uint result = Native.UsbTcpComm_IoControl(this.m_pC, 0x222028U, null, 0U, null, 0U);
    GC.KeepAlive(this);
    return result;
  }

  public unsafe uint SelectNormCfg()
  {
    uint result = Native.UsbTcpComm_IoControl(this.m_pC, 0x22202CU, null, 0U, null, 0U);
    GC.KeepAlive(this);
    return result;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  public unsafe bool WaitForIO(uint timeout)
  {
    bool result = Native.UsbTcpComm_WaitForIO(this.m_pC, timeout);
    GC.KeepAlive(this);
    return result;
  }

  public unsafe sbyte* GetFriendlyName()
  {
    // Returns the raw pointer stored at offset 0 without copying the text, so it must not be used
    // after Dispose frees the native object.
    sbyte* name = this.m_pC->m_FriendlyName;
    GC.KeepAlive(this);
    return name;
  }

  public unsafe void WarnNoResponse(uint time)
  {
    Native.UsbTcpComm_WarnNoResponse(this.m_pC, time);
    GC.KeepAlive(this);
  }

  public unsafe void DisconnectNoResponse(uint time)
  {
    Native.UsbTcpComm_DisconnectNoResponse(this.m_pC, time);
    GC.KeepAlive(this);
  }

  public unsafe int SetSockOpt(int level, int optname, sbyte* optval, int optlen)
  {
    int result = Native.UsbTcpComm_SetSockOpt(this.m_pC, level, optname, optval, optlen);
    GC.KeepAlive(this);
    return result;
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
  /// Only the name pointer and the USB handle are mapped; the rest of the 48 bytes is reached only
  /// through native calls.
  /// </summary>
  [StructLayout(LayoutKind.Explicit, Size = 48)]
  public unsafe struct CUsbTcpComm
  {
    [FieldOffset(0)]
    public sbyte* m_FriendlyName;
    [FieldOffset(28)]
    public int m_UsbHandle;
  }
}
