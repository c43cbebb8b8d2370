/*
 * Lays out a 40-byte method record at fixed offsets with no padding, and hands it to
 * ASE350Device.ToBytes for transmission; Size reports the same length.
 */
namespace Mivotor.Torrerix.ASE350Driver {
  using System.Runtime.InteropServices;

  [StructLayout(LayoutKind.Explicit, Pack = 1, Size = 40)]
  internal struct MethodStruct : ITransmittable {
    [FieldOffset(00)] public int Valid;
    [FieldOffset(04)] public float Temperature;
    /// <summary>
    /// The sixteen shorts run from offset 8 to 38, two bytes each, ending exactly at byte 40.
    /// </summary>
    [FieldOffset(08)] public short StaticCycleTime;
    [FieldOffset(10)] public short StaticCycles;
    [FieldOffset(12)] public short PurgeTime;
    [FieldOffset(14)] public short StaticRinseVolume;
    [FieldOffset(16)] public short SolventAType;
    [FieldOffset(18)] public short SolventBType;
    [FieldOffset(20)] public short SolventCType;
    [FieldOffset(22)] public short SolventARatio;
    [FieldOffset(24)] public short SolventBRatio;
    [FieldOffset(26)] public short SolventCRatio;
    [FieldOffset(28)] public short CellType;
    [FieldOffset(30)] public short CellSize;
    [FieldOffset(32)] public short Mode;
    [FieldOffset(34)] public short Pressure;
    [FieldOffset(36)] public short FlowRate;
    [FieldOffset(38)] public short Dummy;  //  MUST be sent

    public byte[] ToBytes() {
      return ASE350Device.ToBytes<MethodStruct>(this);
    }

    /// <summary>
    /// This constant, the StructLayout Size and the field offsets must all change together when
    /// fields are added or removed.
    /// </summary>
    public uint Size {
      get {
        return 40;
      }
    }
  }
}
