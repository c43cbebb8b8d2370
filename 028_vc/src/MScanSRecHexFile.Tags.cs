using System;
using System.Runtime.InteropServices;

#nullable disable
namespace Mivotor.Torrerix.CmUsbTcpCommImp;

/// <summary>
/// Opening the file and reading its tags (Name=Value texts in its S0 records, e.g. Product and Version).
/// </summary>
public sealed partial class MScanSRecHexFile
{
  private const int TagSize = 256;

  /// <summary>
  /// Opens the file and goes back to its start.
  /// </summary>
  public unsafe void rewind(string fileName)
  {
    sbyte* text = this.GetUnManagedString(fileName);
    try
    {
      Native.ScanSRecHexFile_Rewind(this.m_pC, text);
    }
    finally
    {
      this.FreeUnManagedString(text);
    }
    GC.KeepAlive(this);
  }

  /// <summary>
  /// Reads the tag at the scan position and moves on; false when no tag is left.
  /// </summary>
  public unsafe bool ScanNextTag(ref string tag, ref string value)
  {
    sbyte* name = stackalloc sbyte[TagSize];
    sbyte* text = stackalloc sbyte[TagSize];
    bool found = Native.ScanSRecHexFile_ScanNextTag(this.m_pC, name, TagSize, text, TagSize);
    if (found)
    {
      tag = Marshal.PtrToStringAnsi((IntPtr) name);
      value = Marshal.PtrToStringAnsi((IntPtr) text);
    }
    GC.KeepAlive(this);
    return found;
  }
}
