using System;
using System.Windows.Forms;

namespace Brimerel.Vanquish.Utils
{
    /// <summary>
    /// Only forwards requests to subscribed modules. It keeps no lock state of its own.
    /// </summary>
    public class LockingManager : ILockingManager
    {
        #region ILockingManager Members

        #region Lock

        /// <summary>
        /// Event for notifying modules that locking is desired.
        /// </summary>
        public event EventHandler<LockingEventArgs> LockModule;

        /// <summary>
        /// Locking of the modules is desired: Call the <see cref="LockModule"/> event.
        /// </summary>
        /// <param name="instrumentId">Instrument to act on.</param>
        public void LockForInstrument(int instrumentId)
        {
            LockingEventArgs eventArgs = new LockingEventArgs(instrumentId);

            // With no subscribers, the request does nothing.
            if (LockModule != null)
            {
                LockModule(this, eventArgs);
            }
        }

        /// <summary>
        /// Id meaning every instrument. Handlers must recognise this value themselves.
        /// </summary>
        internal const int InstrumentIdAll = 1073741823;

        /// <summary>
        /// Locking of the modules is desired: Same as <code>LockForInstrument(InstrumentIdAll)</code>
        /// </summary>
        public void LockAll()
        {
            LockForInstrument(InstrumentIdAll);
        }
        #endregion

        #region Unlock

        /// <summary>
        /// Event for notifying modules that unlocking is desired.
        /// </summary>
        public event EventHandler<LockingEventArgs> UnlockModule;

        /// <summary>
        /// Unlocking of the modules is desired: Call the <see cref="UnlockModule"/> event.
        /// </summary>
        /// <param name="instrumentId">Instrument to act on.</param>
        public void UnlockForInstrument(int instrumentId)
        {
            LockingEventArgs eventArgs = new LockingEventArgs(instrumentId);

            if (UnlockModule != null)
            {
                UnlockModule(this, eventArgs);
            }
        }

        /// <summary>
        /// Unlocking of the modules is desired: Same as <code>UnlockForInstrument(InstrumentIdAll)</code>
        /// </summary>
        public void UnlockAll()
        {
            UnlockForInstrument(InstrumentIdAll);
        }
        #endregion

        #region Get

        /// <summary>
        /// Event for asking modules for akt locking state. 
        /// </summary>
        public event EventHandler<LockStateEventArgs> QueryModuleLockState;

        /// <summary>
        /// Aggregated locking state of all modules (or the ones matching <paramref name="instrumentId"/>) - this gives us
        /// the locking state for the whole instrument stack.
        /// </summary>
        public LockState GetLockState(int instrumentId)
        {
            // LockedExternally outranks LockedByMe, and LockedByMe outranks NotLocked. With no
            // subscribers the result is NotLocked. An exception from a handler propagates and ends
            // the query.
            LockState lockState = LockState.NotLocked;

            if (QueryModuleLockState != null)
            {
                // manually invoke every module without exception handling
                var invocationList = QueryModuleLockState.GetInvocationList();
                foreach (var eventSink in invocationList)
                {
                    var lockStateHandler = eventSink as EventHandler<LockStateEventArgs>;
                    if (lockStateHandler != null)
                    {
                        // Each handler gets fresh args, so one module's answer cannot carry over
                        // to the next.
                        var lockStateArgs = new LockStateEventArgs(instrumentId);
                        lockStateHandler(this, lockStateArgs);

                        if (lockStateArgs.State == LockState.LockedExternally)
                        {
                            lockState = LockState.LockedExternally;
                            // The remaining handlers are not asked, because the result cannot get
                            // any higher.
                            break;
                        }
                        else if (lockStateArgs.State == LockState.LockedByMe)
                        {
                            lockState = LockState.LockedByMe;
                        }
                    }
                }
            }

            return lockState;
        }

        /// <summary>
        /// Aggregated locking state of all modules - this gives us
        /// the locking state for the whole instrument stack: Same as <code>GetLockState(InstrumentIdAll)</code>
        /// </summary>
        public LockState GetLockState()
        {
            return GetLockState(InstrumentIdAll);
        }
        #endregion

        #endregion
    }
}
