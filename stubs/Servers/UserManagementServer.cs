// Stand-in for the user-management (logon) server: users and policies come from the local user list users.xml
// beside this assembly (read at each request); profile settings are kept per user in files under the local
// application data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Mivotor.Torrerix.Common.UserManagement.Data;
using Mivotor.Torrerix.Common.UserManagement.Logon;
using Mivotor.Torrerix.Common.UserManagement.Service;

namespace Stubs.Servers
{
    public sealed class UserManagementServer : IUserManagementService
    {
        public static readonly UserManagementServer Instance = new UserManagementServer();

        private readonly string m_UserListPath = Path.Combine(Path.GetDirectoryName(typeof(UserManagementServer).Assembly.Location), "users.xml");
        private readonly string m_ProfileFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ServerStandIns", "Profiles");
        private readonly HashSet<LogonUserData> m_Logons = new HashSet<LogonUserData>();

        private UserManagementServer()
        {
        }

        internal bool IsAvailable
        {
            get { return File.Exists(m_UserListPath); }
        }

        public bool IsUserModeEnabled
        {
            get { return IsAvailable && ReadUserList().Elements("User").Any(); }
        }

        public PolicySettings Policies
        {
            get { return new PolicySettings(IsAvailable ? (int?)ReadUserList().Attribute("ClientLockingDuration") ?? 0 : 0); }
        }

        /// <summary>
        /// The users of the list, for the stand-in admin plug-in (stubs/AdminConsolePlugins).
        /// </summary>
        public IEnumerable<User> Users
        {
            get
            {
                return ReadUserList().Elements("User")
                    .Select(user => new User((string)user.Attribute("Name"), (string)user.Attribute("FullName")))
                    .ToList();
            }
        }

        public LogonUserData Logon(string userName, string password, UserManagementApplicationType applicationType)
        {
            XElement user = FindUser(userName);
            if (user == null || (string)user.Attribute("Password") != password)
            {
                throw new LogonException("The user name or the password is wrong.");
            }
            var logon = new LogonUserData(new User((string)user.Attribute("Name"), (string)user.Attribute("FullName")), applicationType);
            lock (m_Logons)
            {
                m_Logons.Add(logon);
            }
            return logon;
        }

        public bool CheckPassword(string userName, string password)
        {
            XElement user = FindUser(userName);
            return user != null && (string)user.Attribute("Password") == password;
        }

        public void Logoff(LogonUserData logon, string comment)
        {
            lock (m_Logons)
            {
                m_Logons.Remove(logon);
            }
        }

        public string ReadUserProfileSetting(string userName, string key)
        {
            string path = ProfileSettingPath(userName, key);
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }

        public void WriteUserProfileSetting(string userName, string key, string value)
        {
            string path = ProfileSettingPath(userName, key);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, value);
        }

        private string ProfileSettingPath(string userName, string key)
        {
            return Path.Combine(m_ProfileFolder, userName.ToLowerInvariant(), key.Replace('/', '_').Replace('\\', '_') + ".xml");
        }

        private XElement FindUser(string userName)
        {
            return ReadUserList().Elements("User")
                .FirstOrDefault(user => string.Equals((string)user.Attribute("Name"), userName, StringComparison.OrdinalIgnoreCase));
        }

        private XElement ReadUserList()
        {
            if (!IsAvailable)
            {
                throw new LogonException("User management is not available: its user list " + m_UserListPath + " is missing.");
            }
            return XDocument.Load(m_UserListPath).Root;
        }
    }
}
