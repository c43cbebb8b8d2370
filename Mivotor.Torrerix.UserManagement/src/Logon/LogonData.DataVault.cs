using System;
using System.Collections.Generic;
using System.Reflection;
using Mivotor.Torrerix.Common.UserManagement.Core;
using Mivotor.Torrerix.Common.UserManagement.Data;

namespace Mivotor.Torrerix.Common.UserManagement.Logon
{
    public static partial class LogonData
    {
        /// <summary>
        /// The logged-on user, or null.
        /// </summary>
        public static User LoggedOnUser
        {
            get
            {
                LogonUserData logon = ThreadLocalLogonUserData ?? GlobalLogonUserData;
                return logon == null ? null : logon.User;
            }
        }

        private static string s_ApplicationVersion;

        /// <summary>
        /// The version of the program: as set, else the entry assembly's.
        /// </summary>
        public static string ApplicationVersion
        {
            get
            {
                Assembly program = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
                return s_ApplicationVersion ?? program.GetName().Version.ToString();
            }
            set { s_ApplicationVersion = value; }
        }

        /// <summary>
        /// Organizational units are a feature of a domain's user management; the server here has none.
        /// </summary>
        public static bool AreOrgUnitsEnabled
        {
            get { return false; }
        }

        public static IEnumerable<OrgUnit> OrgUnits
        {
            get { return new OrgUnit[0]; }
        }

        /// <summary>
        /// Whether the cloud connection ("Luna") is configured; it is not here.
        /// </summary>
        public static bool IsLunaEnabled
        {
            get { return false; }
        }

        /// <summary>
        /// True when the user-management server offers <paramref name="feature"/> (logon and profiles only here).
        /// </summary>
        public static bool IsFeatureSupportedByUserManagementServer(string feature)
        {
            return false;
        }

        /// <summary>
        /// Throws when user mode is on and no user is logged on. The user-management server here grants every
        /// logged-on user each privilege.
        /// </summary>
        /// <exception cref="UserManagementAccessDeniedException">No user is logged on.</exception>
        public static void CheckPrivilege(string privilege)
        {
            if (IsUserModeEnabled && !IsLoggedOn)
            {
                throw new NotLoggedOnException("You need to log on for the privilege " + privilege + ".");
            }
        }
    }
}
