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
    }
}
