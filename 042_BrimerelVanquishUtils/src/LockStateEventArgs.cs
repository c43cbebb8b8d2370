/*
 * Carries a module's answer to a lock-state query; State stays NotLocked unless a handler changes
 * it.
 */
namespace Brimerel.Vanquish.Utils
{
    public class LockStateEventArgs : LockingEventArgs
    {
        public LockStateEventArgs(int instrumentId)
            : base(instrumentId)
        {
            State = LockState.NotLocked;
        }

        public LockState State
        {
            get;
            set;
        }
    }
}
