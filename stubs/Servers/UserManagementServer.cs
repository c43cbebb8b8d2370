// Stand-in for the user-management (logon) server: users and policies come from the local user list users.xml
// beside this assembly, or the one USER_LIST names (read at each request); profile settings are kept per user in
// files under the local application data folder, and each password logon's session in a file there while it lasts
// (removed at log-off, and ended with the process that logged on), so that another process can go on in it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Mivotor.Torrerix.Common.UserManagement.Core;
using Mivotor.Torrerix.Common.UserManagement.Data;
using Mivotor.Torrerix.Common.UserManagement.Logon;
using Mivotor.Torrerix.Common.UserManagement.Service;

namespace Stubs.Servers
{
    public sealed class UserManagementServer : IUserManagementService
    {
        public static readonly UserManagementServer Instance = new UserManagementServer();

        private readonly string m_DefaultUserListPath = Path.Combine(Path.GetDirectoryName(typeof(UserManagementServer).Assembly.Location), "users.xml");
        private readonly string m_ProfileFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ServerStandIns", "Profiles");
        private readonly string m_SessionFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ServerStandIns", "Sessions");
        private readonly HashSet<LogonUserData> m_Logons = new HashSet<LogonUserData>();

        private UserManagementServer()
        {
        }

        /// <summary>The list USER_LIST names, else users.xml beside this assembly.</summary>
        private string UserListPath
        {
            get { return Environment.GetEnvironmentVariable("USER_LIST") ?? m_DefaultUserListPath; }
        }

        internal bool IsAvailable
        {
            get { return File.Exists(UserListPath); }
        }

        public bool IsUserModeEnabled
        {
            get { return IsAvailable && ReadUserList().Elements("User").Any(); }
        }

        /// <summary>
        /// ClientLockingDuration of the list, and its PrivilegedAction elements: Id (the ID the callers use), Name,
        /// Comment and Authorization (true when the action needs a comment, a second user's authorization).
        /// </summary>
        public PolicySettings Policies
        {
            get
            {
                XElement list = IsAvailable ? ReadUserList() : new XElement("UserManagement");
                return new PolicySettings((int?)list.Attribute("ClientLockingDuration") ?? 0)
                {
                    PrivilegedActions = list.Elements("PrivilegedAction").Select(action => new PrivilegedAction((string)action.Attribute("Id"), (string)action.Attribute("Name") ?? (string)action.Attribute("Id"))
                    {
                        CommentRequired = (bool?)action.Attribute("Comment") ?? false,
                        AuthorizationRequired = (bool?)action.Attribute("Authorization") ?? false
                    }).ToList()
                };
            }
        }

        /// <summary>
        /// The users of the list, for the stand-in admin plug-in (stubs/AdminConsolePlugins).
        /// </summary>
        public IEnumerable<User> Users
        {
            get
            {
                return ReadUserList().Elements("User").Select(ToUser).ToList();
            }
        }

        /// <summary>
        /// The roles of the list: Role elements with an Id (a GUID) and a Name.
        /// </summary>
        public IEnumerable<Role> Roles
        {
            get
            {
                return ReadUserList().Elements("Role")
                    .Select(role => new Role((Guid)role.Attribute("Id"), (string)role.Attribute("Name")))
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
            var logon = new LogonUserData(ToUser(user), applicationType) { SessionId = Guid.NewGuid() };
            Directory.CreateDirectory(m_SessionFolder);
            foreach (string session in Directory.GetFiles(m_SessionFolder, "*.xml"))
            {
                // drops the files of sessions whose process ended without logging off
                Lasts(session);
            }
            new XElement("Session", new XAttribute("User", logon.User.Name), new XAttribute("ProcessId", Process.GetCurrentProcess().Id))
                .Save(SessionPath(logon.SessionId));
            lock (m_Logons)
            {
                m_Logons.Add(logon);
            }
            return logon;
        }

        public LogonUserData ResumeLogon(Guid sessionId, UserManagementApplicationType applicationType)
        {
            string path = SessionPath(sessionId);
            if (!File.Exists(path))
            {
                return null;
            }
            XElement user = FindUser((string)XDocument.Load(path).Root.Attribute("User"));
            if (user == null || !Lasts(path))
            {
                return null;
            }
            var logon = new LogonUserData(ToUser(user), applicationType) { SessionId = sessionId };
            lock (m_Logons)
            {
                m_Logons.Add(logon);
            }
            return logon;
        }

        /// <summary>True while the process that logged on runs; the file of an ended session is removed.</summary>
        private static bool Lasts(string sessionPath)
        {
            try
            {
                Process.GetProcessById((int)XDocument.Load(sessionPath).Root.Attribute("ProcessId")).Dispose();
                return true;
            }
            catch (ArgumentException)
            {
                File.Delete(sessionPath);
                return false;
            }
            catch (Exception e) when (e is IOException || e is System.Xml.XmlException)
            {
                // removed or being written by another process
                return false;
            }
        }

        private string SessionPath(Guid sessionId)
        {
            return Path.Combine(m_SessionFolder, sessionId.ToString("N") + ".xml");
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
            // the session ends when the process that logged on logs off (not when one that went on in it does)
            string path = SessionPath(logon.SessionId);
            if (File.Exists(path) && (int)XDocument.Load(path).Root.Attribute("ProcessId") == Process.GetCurrentProcess().Id)
            {
                File.Delete(path);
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

        /// <summary>
        /// A User element: Name, FullName, Id (a GUID), JobTitle, Roles (the names of its roles, blank-separated),
        /// DefaultRole (a role name), Retired, Interactive.
        /// </summary>
        private User ToUser(XElement element)
        {
            List<Role> roles = Roles.ToList();
            string[] roleNames = ((string)element.Attribute("Roles") ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            Role defaultRole = roles.FirstOrDefault(role => role.Name == (string)element.Attribute("DefaultRole"));
            var user = new User((string)element.Attribute("Name"), (string)element.Attribute("FullName"))
            {
                JobTitle = (string)element.Attribute("JobTitle"),
                Roles = roles.Where(role => roleNames.Contains(role.Name)).Select(role => role.Id),
                DefaultLogonRole = defaultRole == null ? Guid.Empty : defaultRole.Id,
                IsRetired = (bool?)element.Attribute("Retired") ?? false,
                IsInteractive = (bool?)element.Attribute("Interactive") ?? true
            };
            // User.Id is the logon name; the user management's own ID is the Identity's.
            ((Identity)user).Id = (Guid?)element.Attribute("Id") ?? Guid.Empty;
            return user;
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
                throw new LogonException("User management is not available: its user list " + UserListPath + " is missing.");
            }
            return XDocument.Load(UserListPath).Root;
        }
    }
}
