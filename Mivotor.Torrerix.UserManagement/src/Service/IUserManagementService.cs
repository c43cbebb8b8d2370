using Mivotor.Torrerix.Common.UserManagement.Data;
using Mivotor.Torrerix.Common.UserManagement.Logon;

namespace Mivotor.Torrerix.Common.UserManagement.Service
{
    /// <summary>
    /// The user-management server, as discovery names it to this machine.
    /// </summary>
    public interface IUserManagementService
    {
        /// <summary>
        /// True when users log on by name and password (user mode).
        /// </summary>
        bool IsUserModeEnabled { get; }

        PolicySettings Policies { get; }

        /// <summary>
        /// The users, with their IDs and roles.
        /// </summary>
        System.Collections.Generic.IEnumerable<User> Users { get; }

        System.Collections.Generic.IEnumerable<Role> Roles { get; }

        /// <exception cref="LogonException">The name or password is wrong.</exception>
        LogonUserData Logon(string userName, string password, UserManagementApplicationType applicationType);

        /// <summary>
        /// True when <paramref name="password"/> is the password of <paramref name="userName"/>.
        /// </summary>
        bool CheckPassword(string userName, string password);

        void Logoff(LogonUserData logon, string comment);

        /// <summary>
        /// The logon of the session <paramref name="sessionId"/> (<see cref="LogonUserData.SessionId"/>) of a user
        /// logged on with a password, for another process that acts in it; null when the session has ended.
        /// </summary>
        LogonUserData ResumeLogon(System.Guid sessionId, UserManagementApplicationType applicationType);

        /// <summary>
        /// The profile setting <paramref name="key"/> of a user as written, or null when there is none.
        /// </summary>
        string ReadUserProfileSetting(string userName, string key);

        void WriteUserProfileSetting(string userName, string key, string value);
    }
}
