using System;
using System.Collections.Generic;
using System.Linq;

namespace Mivotor.Torrerix.DDK.IC.Common.Communication
{
    /// <summary>
    /// Derived class from CommunicationLockBase
    /// All the API in the base class can be used
    /// </summary>
    public class CommunicationLock : CommunicationLockBase
    {
        /// <summary>
        /// Creator
        /// </summary>
        /// <param name="lockCommandId">The command that was triggering UI to display the dialog</param>
        /// <param name="callback">The call back function to update UI based on the current status</param>
        /// <param name="lockDuration">The lock timeout value in the SetPropertyEventArgs for the command</param>
        /// <param name="exclusiveCommandsList">All the command names that allowed to execute when in lock status</param>
        public CommunicationLock(uint lockCommandId, Action<CommunicationLockState> callback, TimeSpan lockDuration, IEnumerable<uint> exclusiveCommandsList)
            : base(lockCommandId, callback, lockDuration, exclusiveCommandsList)
        {
        }
        /// <summary>
        /// Creator
        /// </summary>
        /// <param name="lockCommandId">The command that was triggering UI to display the dialog</param>
        /// <param name="callback">The call back function to update UI based on the current status</param>
        /// <param name="lockDuration">The lock timeout value in the SetPropertyEventArgs for the command</param>
        public CommunicationLock(uint lockCommandId, Action<CommunicationLockState> callback, TimeSpan lockDuration)
            : base(lockCommandId, callback, lockDuration, null)
        {
        }
        /// <summary>
        /// Checks whether the command is on the permitted list while the communication is locked
        /// </summary>
        /// <param name="command">The command to check</param>
        public bool CanExecuteCommand(Command command)
        {
            // Only the command id is compared, so two commands that share an id are treated alike.
            // PermittedCommands comes from the base class, and the three-argument constructor
            // passes null for that list.
            return PermittedCommands != null && PermittedCommands.Contains(command.CmdId);
        }
    }
}
