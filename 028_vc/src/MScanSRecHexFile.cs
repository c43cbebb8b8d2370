/*
 * Wraps a 1056-byte native scanner. Construction and disposal pair native allocate and construct
 * with destruct and free. ScanFirstTag and ScanNextByte forward to native code, while Address,
 * Byte and Hop read the scanner's current state from fixed offsets in its memory.
 */
using System;
using System.Runtime.InteropServices;

#nullable disable
namespace Mivotor.Torrerix.CmUsbTcpCommImp;

public sealed partial class MScanSRecHexFile : IDisposable
{
  /// <summary>
  /// Public pointer to the native object; null when allocation returned null or after disposal.
  /// </summary>
  public unsafe CScanSRecHexFile* m_pC;

  public unsafe MScanSRecHexFile()
  {
    CScanSRecHexFile* memory = (CScanSRecHexFile*) Native.OperatorNew(1056U);
    CScanSRecHexFile* instance;
    try
    {
      instance = memory != null ? Native.ScanSRecHexFile_Construct(memory) : null;
    }
    catch
    {
      Native.OperatorDelete((void*) memory, 1056U);
      throw;
    }
    this.m_pC = instance;
    GC.KeepAlive(this);
  }

  private unsafe void DeleteNative()
  {
    CScanSRecHexFile* instance = this.m_pC;
    if (instance != null)
    {
      Native.ScanSRecHexFile_Destruct(instance);
      Native.OperatorDelete((void*) instance, 1056U);
      // Nulling the pointer makes repeated Dispose calls do nothing.
      this.m_pC = null;
    }
    GC.KeepAlive(this);
  }

  [return: MarshalAs(UnmanagedType.U1)]
  public unsafe bool ScanNextByte()
  {
    bool result = Native.ScanSRecHexFile_ScanNextByte(this.m_pC);
    GC.KeepAlive(this);
    return result;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  public unsafe bool ScanFirstTag()
  {
    bool result = Native.ScanSRecHexFile_ScanFirstTag(this.m_pC);
    GC.KeepAlive(this);
    return result;
  }

  public unsafe uint Address()
  {
    uint address = this.m_pC->m_Address;
    GC.KeepAlive(this);
    return address;
  }

  public unsafe byte Byte()
  {
    byte value = this.m_pC->m_Byte;
    GC.KeepAlive(this);
    return value;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  public unsafe bool Hop()
  {
    // Any non-zero byte counts as true: 0x01 and 0xFF both give true, and only 0 gives false.
    bool hop = this.m_pC->m_Hop != (byte) 0;
    GC.KeepAlive(this);
    return hop;
  }

  /// <summary>
  /// Returns an ANSI copy in unmanaged memory that must be released with FreeUnManagedString; a
  /// null string yields a null pointer.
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
  /// Only three fields are mapped; their offsets must match the native object, and the 1056 size
  /// matches the allocation.
  /// </summary>
  [StructLayout(LayoutKind.Explicit, Size = 1056)]
  public struct CScanSRecHexFile
  {
    [FieldOffset(1040)]
    public uint m_Address;
    [FieldOffset(1044)]
    public byte m_Byte;
    [FieldOffset(1045)]
    public byte m_Hop;
  }
}
