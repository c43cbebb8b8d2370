using System;
using Mivotor.Torrerix.Common.UserManagement.Data;
using Mivotor.Torrerix.Common.UserManagement.Logon;

namespace Mivotor.Torrerix.Common.UserManagement.Core
{
    /// <summary>
    /// The user lacks the privilege an action needs.
    /// </summary>
    public class MissingPrivilegeException : UserManagementAccessDeniedException
    {
        public MissingPrivilegeException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// The user belongs to no access group of the item.
    /// </summary>
    public class NotInAnyAccessGroupException : UserManagementAccessDeniedException
    {
        public NotInAnyAccessGroupException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// User mode is on and no user is logged on.
    /// </summary>
    public class NotLoggedOnException : UserManagementAccessDeniedException
    {
        public NotLoggedOnException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// The privileges of the user management, by their IDs.
    /// </summary>
    public static class Privileges
    {
        /// <summary>
        /// The name a privilege is shown with: the user management here keeps no catalogue of privileges, so a
        /// privilege is shown by its ID.
        /// </summary>
        public static string GetPrivilegeName(string privilegeId)
        {
            return privilegeId;
        }
    }

    public sealed partial class LogonUserToken
    {
        /// <summary>
        /// The token of <paramref name="userName"/>, whose <paramref name="password"/> the user-management
        /// server confirms.
        /// </summary>
        /// <exception cref="UserManagementException">The name or the password is wrong.</exception>
        public LogonUserToken(string userName, string password, string comment)
            : this(userName)
        {
            User = LogonData.Authenticate(userName, password);
            Comment = comment;
        }

        /// <summary>
        /// The user whose password confirmed the token; null for a token made without a password.
        /// </summary>
        public UserData User { get; private set; }

        public string Comment { get; private set; }
    }
}
