using System;

namespace Brimerel.Vanquish.Utils
{
    /// <summary>
    /// Inter-module interface for requesting locking of the modules in the instrument.
    /// 
    /// Usage:
    /// - To influence locking state call LockForInstrument(int) or LockAll().
    /// - To request unlocking for the instrument call UnlockForInstrument() or UnlockAll().
    /// - To query locking state call GetLockState().
    /// - To implement yourself as a module that can be locked/unlocked or for determining locking state you
    ///   subscribe to the corresponding events.
    /// </summary>
    public interface ILockingManager
    {
        #region Lock

        /// <summary>
        /// Event for notifying modules that locking is desired.
        /// </summary>
        event EventHandler<LockingEventArgs> LockModule;

        /// <summary>
        /// Locking of the modules is desired: Call the <see cref="LockModule"/> event.
        /// </summary>
        /// <param name="instrumentId">Instrument to act on.</param>
        void LockForInstrument(int instrumentId);

        /// <summary>
        /// Locking of the modules is desired: Same as <code>LockForInstrument(InstrumentIdAll)</code>
        /// </summary>
        void LockAll();


        #endregion

        #region Unlock

        /// <summary>
        /// Event for notifying modules that unlocking is desired.
        /// </summary>
        event EventHandler<LockingEventArgs> UnlockModule;

        /// <summary>
        /// Unlocking of the modules is desired: Call the <see cref="UnlockModule"/> event.
        /// </summary>
        /// <param name="instrumentId">Instrument to act on.</param>
        void UnlockForInstrument(int instrumentId);

        /// <summary>
        /// Unlocking of the modules is desired: Same as <code>UnlockForInstrument(InstrumentIdAll)</code>
        /// </summary>
        void UnlockAll();


        #endregion

        #region Get

        /// <summary>
        /// Event for asking modules for akt locking state. 
        /// </summary>
        event EventHandler<LockStateEventArgs> QueryModuleLockState;

        /// <summary>
        /// Aggregated locking state of all modules (or the ones matching <paramref name="instrumentId"/>) - this gives us
        /// the locking state for the whole instrument stack.
        /// </summary>
        LockState GetLockState(int instrumentId);

        /// <summary>
        /// Aggregated locking state of all modules - this gives us
        /// the locking state for the whole instrument stack: Same as <code>GetLockState(InstrumentIdAll)</code>
        /// </summary>
        LockState GetLockState();

        #endregion

    }
}
