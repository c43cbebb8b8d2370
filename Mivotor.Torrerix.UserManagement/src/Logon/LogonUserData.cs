using System;
using Mivotor.Torrerix.Common.UserManagement.Data;

namespace Mivotor.Torrerix.Common.UserManagement.Logon
{
    /// <summary>
    /// A logon granted by the user-management server: the user and the program logged on to.
    /// </summary>
    [Serializable]
    public sealed partial class LogonUserData
    {
        public LogonUserData(User user, UserManagementApplicationType applicationType)
        {
            User = user;
            ApplicationType = applicationType;
        }

        public User User { get; private set; }

        public UserManagementApplicationType ApplicationType { get; private set; }

        /// <summary>
        /// The role the user logged on in; null when the logon names none.
        /// </summary>
        public Role LogonRole { get; set; }
    }
}
