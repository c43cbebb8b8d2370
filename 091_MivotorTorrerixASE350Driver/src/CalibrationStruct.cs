/*
 * Packs one calibration float and a uint date into an 8-byte block that ASE350Device.ToBytes
 * serializes.
 */
namespace Mivotor.Torrerix.ASE350Driver {
  using System.Runtime.InteropServices;

  [StructLayout(LayoutKind.Explicit, Pack = 1, Size = 8)]
  internal struct CalibrationStruct : ITransmittable {
    [FieldOffset(00)] public float Value;
    [FieldOffset(04)] public uint date;

    public byte[] ToBytes() {
      return ASE350Device.ToBytes<CalibrationStruct>(this);
    }

    /// <summary>
    /// The returned 8 matches the layout: 4-byte float plus 4-byte uint.
    /// </summary>
    public uint Size {
      get {
        return 8;
      }
    }
  }
}
