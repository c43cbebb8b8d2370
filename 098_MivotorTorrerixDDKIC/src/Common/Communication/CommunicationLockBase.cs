using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace Mivotor.Torrerix.DDK.IC.Common.Communication
{
    /// <summary>
    /// Defines the base class for IC instrument communication lock requests
    /// </summary>
    public class CommunicationLockBase
    {
        /// <summary>
        /// Gets or sets the lock command id for this lock request
        /// </summary>
        public uint LockCommandId { get; set; }

        /// <summary>
        /// Gets the start time for this lock request
        /// </summary>
        public DateTime StartTime
        {
            // Fixed when the instance is constructed, so the lock duration is counted from
            // creation, not from when the lock is granted or used.
            get { return s_StartTime; }
        }

        /// <summary>
        /// Gets or sets the exlusive commands list for this lock request
        /// </summary>
        public IEnumerable<uint> PermittedCommands { get; set; }

        /// <summary>
        /// Gets or sets the callback function for this lock request
        /// </summary>
        public Action<CommunicationLockState> Callback { get; set; }

        /// <summary>
        /// Gets or sets whether the instrument range has been changed for this lock request
        /// </summary>
        public bool ModeChanged { get; set; }

        /// <summary>
        /// Gets whether current lock time has elapsed
        /// </summary>
        public bool HasLockTimeElapsed
        {
            get
            {
                // While ModeChanged is true the lock never reports as elapsed, however long it has
                // been held; it expires only once the flag is cleared again.
                if (!ModeChanged)
                    return (DateTime.Now.Subtract(StartTime) > LockDuration);

                return false;
            }
        }

        /// <summary>
        /// Gets or sets the lock time for this request
        /// </summary>
        private TimeSpan LockDuration { get; set; }

        /// <summary>
        /// Initialized from DateTime.Now (local time). A clock or daylight-saving change can
        /// shorten or lengthen the measured lock time.
        /// </summary>
        private readonly DateTime s_StartTime = DateTime.Now;
        
        /// <summary>
        /// Create a CommunicationLockBase from a series of parameters given for the 
        /// register comm event for communication lock function.
        /// </summary>
        /// <param name="lockCommandId">original command id executed to lock</param>
        /// <param name="callback">callback that will receive notification about lock state.</param>
        /// <param name="lockDuration">desired lock time</param>
        /// <param name="exclusiveCommandsList">exclusive command list to unlock during lock state.</param>
        public CommunicationLockBase(uint lockCommandId, Action<CommunicationLockState> callback, TimeSpan lockDuration, IEnumerable<uint> exclusiveCommandsList)
        {
            // No arguments are checked. Callback and the permitted command list may be null, and a
            // zero or negative duration makes the lock count as elapsed on the first check.
            LockCommandId = lockCommandId;
            Callback = callback;
            LockDuration = lockDuration;
            // The caller's sequence is stored by reference and not copied, so later changes made
            // through it show up in this lock.
            PermittedCommands = exclusiveCommandsList;
        }
        
        /// <summary>
        /// Create a CommunicationLockBase from a series of parameters given for the 
        /// register comm event for communication lock function.
        /// </summary>
        /// <param name="lockCommandId">original command id executed to lock</param>
        /// <param name="callback">callback that will receive notification about lock state.</param>
        /// <param name="lockDuration">desired lock time</param>
        public CommunicationLockBase(uint lockCommandId, Action<CommunicationLockState> callback, TimeSpan lockDuration)
            : this(lockCommandId, callback, lockDuration, null)
        {
        }
    }
}
