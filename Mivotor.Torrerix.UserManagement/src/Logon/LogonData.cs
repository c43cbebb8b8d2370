using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Mivotor.Torrerix.Common.UserManagement.Data;
using Mivotor.Torrerix.Common.UserManagement.Service;
using Mivotor.Torrerix.Discovery.Client;

namespace Mivotor.Torrerix.Common.UserManagement.Logon
{
    /// <summary>
    /// The logon of this program: which program it is, who is logged on, the policies and the user's profile.
    /// The user-management server is the one that discovery names.
    /// </summary>
    public static partial class LogonData
    {
        private const string ProfileSettingElement = "ProfileSetting";

        private static readonly object s_Sync = new object();
        private static LogonUserData s_GlobalLogonUserData;

        public static UserManagementApplicationType ApplicationType { get; set; }

        public static string ApplicationName { get; set; }

        public static string ShortApplicationName { get; set; }

        /// <summary>
        /// The comment of the next logoff that is given none.
        /// </summary>
        public static string NextLogoffComment { get; set; }

        public static event EventHandler GlobalLoggedOnUserChanged;

        /// <summary>
        /// The logged-on user, or null.
        /// </summary>
        public static LogonUserData GlobalLogonUserData
        {
            get
            {
                lock (s_Sync)
                {
                    return s_GlobalLogonUserData;
                }
            }
            set { SetLoggedOnUser(value, null); }
        }

        public static bool IsLoggedOn
        {
            get { return (ThreadLocalLogonUserData ?? GlobalLogonUserData) != null; }
        }

        public static bool IsUserModeEnabled
        {
            get
            {
                IUserManagementService service = Service;
                return service != null && service.IsUserModeEnabled;
            }
        }

        public static PolicySettings Policies
        {
            get
            {
                IUserManagementService service = Service;
                return service == null ? new PolicySettings(0) : service.Policies;
            }
        }

        /// <summary>
        /// Profiles are kept per user, so only for a user logged on in user mode.
        /// </summary>
        public static bool AreUserProfilesSupported
        {
            get { return IsLoggedOn && IsUserModeEnabled; }
        }

        private static IUserManagementService Service
        {
            get { return DiscoveryAccess.Instance.GetService<IUserManagementService>(); }
        }

        private static IUserManagementService RequiredService
        {
            get
            {
                IUserManagementService service = Service;
                if (service == null)
                {
                    throw new LogonException("User management is not available.");
                }
                return service;
            }
        }

        /// <summary>
        /// Fills <paramref name="setting"/> from the logged-on user's profile; false when the profile holds no
        /// setting <paramref name="key"/>.
        /// </summary>
        public static bool ReadUserProfileSetting(string key, IXmlSerializable setting)
        {
            LogonUserData logon = GlobalLogonUserData;
            if (logon == null)
            {
                return false;
            }
            string text = RequiredService.ReadUserProfileSetting(logon.User.Name, key);
            if (text == null)
            {
                return false;
            }
            using (XmlReader reader = XmlReader.Create(new StringReader(text)))
            {
                reader.MoveToContent();
                setting.ReadXml(reader);
            }
            return true;
        }

        public static void WriteUserProfileSetting(string key, IXmlSerializable setting)
        {
            LogonUserData logon = GlobalLogonUserData;
            if (logon == null)
            {
                return;
            }
            var text = new StringWriter();
            using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement(ProfileSettingElement);
                setting.WriteXml(writer);
                writer.WriteEndElement();
            }
            RequiredService.WriteUserProfileSetting(logon.User.Name, key, text.ToString());
        }

        /// <summary>
        /// Logs the user on to this program, in place of any user logged on before.
        /// </summary>
        /// <exception cref="LogonException">The server refuses the logon or cannot be reached.</exception>
        internal static void DoLogon(string userName, string password)
        {
            LogonUserData logon = RequiredService.Logon(userName, password, ApplicationType);
            SetLoggedOnUser(logon, null);
        }

        /// <summary>
        /// True when <paramref name="password"/> is the logged-on user's password.
        /// </summary>
        internal static bool CheckPassword(string password)
        {
            LogonUserData logon = GlobalLogonUserData;
            return logon != null && RequiredService.CheckPassword(logon.User.Name, password);
        }

        /// <summary>
        /// True when <paramref name="password"/> is the password of <paramref name="userName"/>.
        /// </summary>
        internal static bool CheckPassword(string userName, string password)
        {
            return RequiredService.CheckPassword(userName, password);
        }

        public static void DoLogoff()
        {
            DoLogoff(null);
        }

        /// <summary>
        /// Logs the user off with <paramref name="comment"/>, or with <see cref="NextLogoffComment"/> when it
        /// is null.
        /// </summary>
        public static void DoLogoff(string comment)
        {
            SetLoggedOnUser(null, comment ?? NextLogoffComment);
            NextLogoffComment = null;
        }

        private static void SetLoggedOnUser(LogonUserData logon, string logoffComment)
        {
            LogonUserData previous;
            lock (s_Sync)
            {
                previous = s_GlobalLogonUserData;
                s_GlobalLogonUserData = logon;
            }
            if (previous == null && logon == null)
            {
                return;
            }
            if (previous != null)
            {
                IUserManagementService service = Service;
                if (service != null)
                {
                    service.Logoff(previous, logoffComment);
                }
            }
            EventHandler handler = GlobalLoggedOnUserChanged;
            if (handler != null)
            {
                handler(null, EventArgs.Empty);
            }
        }
    }
}
