/*
 * Sequential layout keeps field order int, sbyte, sbyte, short when marshalled natively.
 */
namespace Norrato.TOFDS.GlobalObject
{
  using System;
using System.Runtime.InteropServices;

[Serializable]
[StructLayout(LayoutKind.Sequential)]
 public struct NIST_RECLOC
{
      public int loc;
      public sbyte ftype;
      public sbyte lib;
      public short nsc;
}
}
