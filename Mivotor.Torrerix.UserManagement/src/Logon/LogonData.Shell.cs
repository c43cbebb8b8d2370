using System;
using System.Configuration;
using Mivotor.Torrerix.Common.UserManagement.Data;
using Brimerel.Torrerix.Common.LicenseManagement;
using Mivotor.Common.Utilities;

namespace Mivotor.Torrerix.Common.UserManagement.Logon
{
    /// <summary>
    /// What the main client asks of the logon: the licences it requests in whose name, and the policies.
    /// </summary>
    public static partial class LogonData
    {
        private const string RequestedLicensesSetting = "RequestedLicenses";
        private static readonly string[] s_DefaultRequestedLicenses = { "DataClient", "InstrumentOperation", "ComplianceTools" };
        private static FeatureSet s_RequestedLicenses;
        private static string s_ComputerDefaultOrgUnit;

        public static LogonUserData LogonUserData
        {
            get { return ThreadLocalLogonUserData ?? GlobalLogonUserData; }
        }

        public static string LoggedOnUserName
        {
            get
            {
                User user = LoggedOnUser;
                return user == null ? string.Empty : user.Name;
            }
        }

        /// <summary>
        /// In whose name licences are requested: the user in user mode, else this computer.
        /// </summary>
        public static string LicenseUserIdentification
        {
            get { return IsUserModeEnabled && IsLoggedOn ? LoggedOnUserName : Environment.MachineName; }
        }

        /// <summary>
        /// The licences this client requests: the setting "RequestedLicenses" (comma-separated) or the data client,
        /// instrument operation and compliance tools.
        /// </summary>
        public static FeatureSet RequestedLicenses
        {
            get
            {
                if (s_RequestedLicenses == null)
                {
                    string setting = ConfigurationManager.AppSettings[RequestedLicensesSetting];
                    s_RequestedLicenses = new FeatureSet(string.IsNullOrEmpty(setting)
                        ? s_DefaultRequestedLicenses
                        : setting.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                }
                return s_RequestedLicenses;
            }
        }

        /// <summary>
        /// From now on the client requests only <paramref name="grantedLicenses"/>.
        /// </summary>
        public static void FreezeLicenseRequest(FeatureSet grantedLicenses)
        {
            s_RequestedLicenses = new FeatureSet(grantedLicenses);
        }

        /// <summary>
        /// Logs the user off with <paramref name="comment"/>; with <paramref name="singleSignOut"/> the sign-in of the
        /// single sign-on ends as well (the user management here has no single sign-on: the logon just ends).
        /// </summary>
        public static void DoLogoff(bool singleSignOut, string comment)
        {
            DoLogoff(comment);
        }

        public static GlobalPolicySettings GlobalPolicies
        {
            get { return new GlobalPolicySettings(); }
        }

        /// <summary>
        /// The policies of this computer (outside any user's logon).
        /// </summary>
        public static GlobalPolicySettings GlobalPoliciesOfComputer
        {
            get { return new GlobalPolicySettings(); }
        }

        public static bool InitialisedComputerDefaultOrgUnit
        {
            get { return s_ComputerDefaultOrgUnit != null; }
        }

        public static OrgUnit ComputerDefaultOrgUnit
        {
            get { return string.IsNullOrEmpty(s_ComputerDefaultOrgUnit) ? null : new OrgUnit(Guid.Empty, s_ComputerDefaultOrgUnit); }
        }

        public static void InitComputerDefaultOrgUnit(string orgUnit)
        {
            s_ComputerDefaultOrgUnit = orgUnit ?? string.Empty;
        }
    }
}

namespace Mivotor.Torrerix.Common.UserManagement.Data
{
    /// <summary>
    /// A role of the user management.
    /// </summary>
    [Serializable]
    public sealed class Role : IRole
    {
        public Role(Guid id, string name)
        {
            Id = id;
            Name = name;
        }

        public Guid Id { get; private set; }

        public string Name { get; private set; }
    }

    /// <summary>
    /// The policies that hold for every user of a computer: one copy of the program per Windows user unless
    /// several logons are allowed, network names, licence expiry notices.
    /// </summary>
    public sealed class GlobalPolicySettings
    {
        public bool AllowMultiUserLogon { get; set; }

        public bool LockOtherSessions { get; set; }

        public NetworkNamePolicy NetworkNamePolicy { get; set; }

        public bool LicenseGracePeriodNotificationEnabled { get; set; } = true;

        /// <summary>Days before a licence expires from which its users are told.</summary>
        public int LicenseGracePeriodNoticePeriod { get; set; } = 14;
    }

    public sealed partial class User
    {
        /// <summary>
        /// The user's organizational unit: the unnamed default unit where the user management has none.
        /// </summary>
        public OrgUnit OrgUnit { get; set; } = new OrgUnit(Guid.Empty, string.Empty);
    }
}
