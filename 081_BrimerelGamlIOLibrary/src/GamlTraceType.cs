namespace Brimerel.GamlIO.Library
{
    /// <summary>
    /// Values 0 to 2 match spcFileType in order; TraceUndefined has no counterpart in spcFileType.
    /// </summary>
    public enum GamlTraceType
    {
        TraceEven           = 0,       // X Values are equally spaced
        TraceXyy            = 1,       // X Values are shared (only one set in file)
        TraceXyxy           = 2,       // Each Y Value Set has its own X Value Set
        TraceUndefined      = 3,      // Undefined
        Trace1d             = TraceEven, // Evenly spaced X values (name used by Trace)
        Trace1dms           = TraceXyy   // Shared X values, not evenly spaced (name used by Trace)
    }
}
