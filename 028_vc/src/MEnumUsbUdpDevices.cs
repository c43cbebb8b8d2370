/*
 * Wraps a native enumerator in a 36-byte block: the constructor allocates and constructs it, and
 * Dispose destructs and frees it at most once.
 */
using System;
using System.Runtime.InteropServices;

#nullable disable
namespace Mivotor.Torrerix.CmUsbTcpCommImp;

/// <summary>
/// Owns a 36-byte native enumerator; the device search is in MEnumUsbUdpDevices.Query.cs.
/// </summary>
public sealed partial class MEnumUsbUdpDevices : IDisposable
{
  /// <summary>
  /// Null when allocation returned null or after DeleteNative has run.
  /// </summary>
  private unsafe CEnumUsbUdpDevices* m_pC;

  public unsafe MEnumUsbUdpDevices()
  {
    CEnumUsbUdpDevices* memory = (CEnumUsbUdpDevices*) Native.OperatorNew(36U);
    CEnumUsbUdpDevices* instance;
    try
    {
      instance = memory != null ? Native.EnumUsbUdpDevices_Construct(memory) : null;
    }
    catch
    {
      // If the native constructor throws, the raw block is freed before the exception propagates.
      Native.OperatorDelete((void*) memory, 36U);
      throw;
    }
    this.m_pC = instance;
    GC.KeepAlive(this);
  }

  private unsafe void DeleteNative()
  {
    CEnumUsbUdpDevices* instance = this.m_pC;
    if (instance != null)
    {
      Native.EnumUsbUdpDevices_Destruct(instance);
      Native.OperatorDelete((void*) instance, 36U);
      // Clearing the pointer turns a second Dispose into a no-op instead of a second free.
      this.m_pC = null;
    }
    GC.KeepAlive(this);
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
  /// Opaque layout with no fields; its 36-byte size equals the size given to OperatorNew and
  /// OperatorDelete.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Size = 36)]
  public struct CEnumUsbUdpDevices
  {
  }
}
