/*
 * Defines numbered states, from Idle through preparing, ready, inject, aborted, error and
 * unloading variants, with Idle as 0.
 */
namespace Norrato.ThermalDesorber.State
{
    internal enum State
    {
        Idle = 0,
        NotInUse = 1,
        Preparing = 2,
        Ready = 3,
        InjectResponseReceived = 4,
        InjectPending = 5,
        Injected = 6,
        Aborted = 7,
        AbortedIdle = 8,
        AbortedUnloading = 9,
        Error = 10,
        ErrorPending = 11,
        Unloading = 12,
    }
}
