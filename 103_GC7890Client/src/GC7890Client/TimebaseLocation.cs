using System;

namespace GC7890Client
{
    /// <summary>
    /// The GC half (timebase) a module belongs to, as bits: the front and back halves may be assigned to
    /// two host instruments, and a module on both carries both bits.
    /// </summary>
    [Flags]
    public enum TimebaseLocation
    {
        None = 0,
        Front = 1,
        Back = 2,
        Both = Front | Back,
        All = Both,
        FrontTimebase = Front,
        BackTimebase = Back,
        Unknown = 4
    }
}

namespace GC7890Client
{
    /// <summary>A yes/no the driver shows as named values (the GC reports "false"/"true").</summary>
    public enum Bool
    {
        FalseValue = 0,
        TrueValue = 1
    }
}
