using System;

namespace Brimerel.Vanquish.Utils
{
    /// <summary>
    /// Interface for the locking manager.
    /// </summary>
    public interface ILockingManager
    {
        /// <summary>
        /// Gets the overall lock state for the stack controlled by the manager.
        /// This state is also used at startup to determin the lock state of the stack.
        /// </summary>
        /// <returns>The determined lock state.</returns>
        LockState GetLockState();


        /// <summary>
        /// Gets the overall lock state for the stack controlled by the manager.
        /// This state is also used at startup to determin the lock state of the stack.
        /// </summary>
        /// <returns>The determined lock state.</returns>
        LockState GetLockState(Int32 instrumentId);


        /// <summary>
        /// Fires the <see cref="LockingManager.LockModule"/> event with -1 as instrument id.
        /// </summary>
        void LockAll();


        /// <summary>
        /// Fires the <see cref="LockingManager.UnlockModule"/> event with -1 as instrument id.
        /// </summary>
        void UnlockAll();


        /// <summary>
        /// Fires the <see cref="LockingManager.LockModule"/> event with a given instrument id.
        /// </summary>
        /// <param name="instrumentId">Id of the instrument which is used to communicate with the listener.</param>
        void LockForInstrument(Int32 instrumentId);


        /// <summary>
        /// Fires the <see cref="LockingManager.UnlockModule"/> event with a given instrument id.
        /// </summary>
        /// <param name="instrumentId">Id of the instrument which is used to communicate with the listener.</param>
        void UnlockForInstrument(Int32 instrumentId);


        /// <summary>
        /// Event which locks the stack.
        /// </summary>
        event EventHandler<LockingEventArgs> LockModule;


        /// <summary>
        /// Event which is used to query the hardware state of the stack to build up the locking manager.
        /// </summary>
        event EventHandler<LockStateEventArgs> QueryModuleLockState;


        /// <summary>
        /// Event which unlocks the stack.
        /// </summary>
        event EventHandler<LockingEventArgs> UnlockModule;
    }
}
