/*
 * Event data holding the instrument id that a lock, unlock or query targets, fixed at
 * construction.
 */
using System;

namespace Brimerel.Vanquish.Utils
{
    public class LockingEventArgs : EventArgs
    {
        public LockingEventArgs(int instrumentId)
        {
            InstrumentId = instrumentId;
        }

        public int InstrumentId
        {
            get;
            private set;
        }
    }
}
