using System;

namespace Mivotor.Torrerix.Common.UserManagement.Data
{
    /// <summary>
    /// The policies of user management that the clients follow.
    /// </summary>
    [Serializable]
    public sealed class PolicySettings
    {
        public PolicySettings(int clientLockingDuration)
        {
            ClientLockingDuration = clientLockingDuration;
        }

        /// <summary>
        /// Minutes without input after which a client locks itself; 0 for never.
        /// </summary>
        public int ClientLockingDuration { get; private set; }

        /// <summary>
        /// Minutes of inactivity after which a console closes itself; 0: never.
        /// </summary>
        public int ConsoleClosingDuration { get; set; }

        /// <summary>
        /// The privileged actions that ask for a comment or a second user's authorization.
        /// </summary>
        public System.Collections.Generic.IList<Core.PrivilegedAction> PrivilegedActions { get; set; } = new System.Collections.Generic.List<Core.PrivilegedAction>();
    }
}
