using System;

namespace Norrato.TOFDS.GlobalObject
{
/// <summary>
/// Get type
/// </summary>
    [Flags]
    public enum ScansetGetType
    {
    /// <summary>
    /// The values sit in the high bits, which leaves the low 16 bits free for other data.
    /// </summary>
    Random = 0,
    SeqStart = 0x10000,
    SeqEnd = 0x20000,
    }
}
