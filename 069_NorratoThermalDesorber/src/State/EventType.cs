/*
 * Defines numbered event kinds, from sample and manual starts through readiness, injection, zero
 * crossing, aborts and unloading, with None as 0.
 */
namespace Norrato.ThermalDesorber.State
{
    internal enum EventType
    {
        None = 0,
        SampleStart = 1,
        OverlappedStart = 2,
        ManualStart = 3,
        Ready = 4,
        InjectCommand = 5,
        Injected = 6,
        Abort = 7,
        Idle = 8,
        ZeroCrossed = 9,
        SampleEnd = 10,
        AbortFromTD = 11,
        UnloadRequested = 12,
        NoUnloadOccurring = 13,
    }
}
