using System;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.Common.UserManagement.Core;
using Mivotor.Torrerix.Common.UserManagement.Data;
using Mivotor.Torrerix.Common.UserManagement.Service;

namespace Mivotor.Torrerix.Common.UserManagement.Logon
{
    /// <summary>
    /// What programs that act for users (the SDK) ask of the logon: the users and roles of the user management,
    /// logons in a role, privileges, and a logon of the calling thread only.
    /// </summary>
    public static partial class LogonData
    {
        [ThreadStatic]
        private static LogonUserData t_ThreadLocalLogonUserData;

        /// <summary>
        /// The logon that holds for the calling thread only, in place of <see cref="GlobalLogonUserData"/>; null
        /// when the thread acts for the globally logged-on user.
        /// </summary>
        public static LogonUserData ThreadLocalLogonUserData
        {
            get { return t_ThreadLocalLogonUserData; }
            set { t_ThreadLocalLogonUserData = value; }
        }

        /// <summary>
        /// The users of the user management (none without a user-management server).
        /// </summary>
        public static IEnumerable<User> UserList
        {
            get
            {
                IUserManagementService service = Service;
                return service == null ? Enumerable.Empty<User>() : service.Users;
            }
        }

        public static IEnumerable<Role> AllRoles
        {
            get
            {
                IUserManagementService service = Service;
                return service == null ? Enumerable.Empty<Role>() : service.Roles;
            }
        }

        /// <summary>
        /// The rule sets that grant privileges to roles. The user management here has none: every logged-on user
        /// holds each privilege.
        /// </summary>
        public static IEnumerable<IIdentity> AllRuleSets
        {
            get { return Enumerable.Empty<IIdentity>(); }
        }

        /// <summary>
        /// The access groups that guard items. The user management here has none.
        /// </summary>
        public static IEnumerable<IIdentity> AllAccessGroups
        {
            get { return Enumerable.Empty<IIdentity>(); }
        }

        /// <summary>
        /// The user with the ID <paramref name="userId"/>, or null.
        /// </summary>
        public static User FindFullUserData(Guid userId)
        {
            return UserList.FirstOrDefault(user => ((Identity)user).Id == userId);
        }

        /// <summary>
        /// The user with the logon name <paramref name="userName"/> (any case), or null.
        /// </summary>
        public static User FindFullUserData(string userName)
        {
            return UserList.FirstOrDefault(user => string.Equals(user.Name, userName, StringComparison.OrdinalIgnoreCase));
        }

        /// <exception cref="UserManagementException">No user has the ID <paramref name="userId"/>.</exception>
        public static User GetFullUserData(Guid userId)
        {
            User user = FindFullUserData(userId);
            if (user == null)
            {
                throw new UserManagementException(string.Format("The user management has no user with the ID {0}.", userId));
            }
            return user;
        }

        /// <summary>
        /// The role with the ID <paramref name="roleId"/>, or null.
        /// </summary>
        public static Role FindRole(Guid roleId)
        {
            return AllRoles.FirstOrDefault(role => role.Id == roleId);
        }

        /// <summary>
        /// True when the user may use the privilege: without user mode everyone may; in user mode every
        /// logged-on user holds each privilege (the user management here assigns none separately).
        /// </summary>
        public static bool HasPrivilege(string privilegeId)
        {
            return !IsUserModeEnabled || IsLoggedOn;
        }

        /// <summary>
        /// As <see cref="HasPrivilege"/>: org units are not enabled here, so a privilege holds for every unit.
        /// </summary>
        public static bool HasPrivilegeForOrgUnit(string privilegeId, Guid orgUnit)
        {
            return HasPrivilege(privilegeId);
        }

        public static void CheckPrivilegeForOrgUnit(string privilegeId, Guid orgUnit)
        {
            CheckPrivilege(privilegeId);
        }

        /// <summary>
        /// Logs <paramref name="userName"/> on in <paramref name="role"/>, or in the user's default role when
        /// it is null, in place of any user logged on before. <paramref name="processName"/> names the program
        /// and <paramref name="silent"/> marks a logon without a dialog; the server here records neither.
        /// </summary>
        /// <exception cref="LogonException">The server refuses the logon, or the user is no member of the role.</exception>
        public static void DoLogon(string userName, string password, Role role, string processName, bool silent)
        {
            LogonUserData logon = RequiredService.Logon(userName, password, ApplicationType);
            if (role != null && !logon.User.IsRoleMember(role.Id))
            {
                RequiredService.Logoff(logon, null);
                throw new LogonException(string.Format("The user {0} is no member of the role {1}.", userName, role.Name));
            }
            logon.LogonRole = role ?? FindRole(logon.User.DefaultLogonRole);
            SetLoggedOnUser(logon, null);
        }

        /// <summary>
        /// Logs the user of the operating system on (the logon without user mode).
        /// </summary>
        public static void DoOperatingSystemLogon()
        {
            SetLoggedOnUser(new LogonUserData(new User(Environment.UserName, Environment.UserName), ApplicationType), null);
        }

        /// <summary>
        /// The user <paramref name="userName"/> when <paramref name="password"/> is theirs.
        /// </summary>
        /// <exception cref="UserManagementException">The name or the password is wrong.</exception>
        internal static User Authenticate(string userName, string password)
        {
            User user = FindFullUserData(userName);
            if (user == null || !RequiredService.CheckPassword(user.Name, password))
            {
                throw new UserManagementException("The user name or the password is wrong.");
            }
            return user;
        }
    }

    public sealed partial class LogonUserData
    {
        /// <summary>
        /// The logon of <paramref name="user"/> in <paramref name="logonRole"/> to this program, made by the client
        /// itself (for a user whose password it has checked). The roles, rule sets and access groups grant the
        /// privileges; the user management here grants every logged-on user each privilege.
        /// </summary>
        public LogonUserData(User user, IEnumerable<Role> roles, IEnumerable<IIdentity> ruleSets, IEnumerable<IIdentity> accessGroups, Role logonRole)
            : this(user, LogonData.ApplicationType)
        {
            LogonRole = logonRole;
        }

        /// <summary>
        /// The standard instrument integration (a program that drives instruments for the user) the logon was
        /// made for; null for a logon of the user's own.
        /// </summary>
        public string SiiContext { get; set; }
    }
}
