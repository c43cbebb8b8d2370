using System;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.Common.UserManagement.Logon;

namespace Mivotor.Torrerix.Common.UserManagement.Core
{
    public class UserManagementException : Exception
    {
        public UserManagementException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// The logged-on user lacks a privilege.
    /// </summary>
    public class UserManagementAccessDeniedException : UserManagementException
    {
        public UserManagementAccessDeniedException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Who confirmed a privileged action.
    /// </summary>
    [Serializable]
    public sealed partial class LogonUserToken
    {
        public LogonUserToken()
        {
        }

        public LogonUserToken(string userName)
        {
            UserName = userName;
        }

        public string UserName { get; private set; }
    }

    /// <summary>
    /// An action the user management may ask a user to confirm with a comment (and password).
    /// </summary>
    [Serializable]
    public sealed class PrivilegedAction
    {
        public PrivilegedAction(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; private set; }

        public string Name { get; private set; }

        /// <summary>The user must give a comment.</summary>
        public bool CommentRequired { get; set; }

        /// <summary>A second user must authorize the action with name and password.</summary>
        public bool AuthorizationRequired { get; set; }
    }

    /// <summary>
    /// The privileged actions by their IDs. Only those the user management configures as privileged (its
    /// policies) are asked for.
    /// </summary>
    public static class PrivilegedActions
    {
        public static class DataVault
        {
            public const string Create = "CreateDataVault";
            public const string Mount = "MountDataVault";
            public const string MountCM6 = "MountCM6DataSource";
            public const string Dismount = "DismountDataVault";
            public const string DismountCM6 = "DismountCM6DataSource";
            public const string Rename = "RenameDataVault";
            public const string UpgradeSchema = "UpgradeDataVaultSchema";
            public const string Configure = "ConfigureDataVault";
            public const string ConfigureOrganizationalUnit = "ConfigureDataVaultOrganizationalUnit";
            public const string ServiceSettings = "DataVaultServiceSettings";
        }

        public static IList<PrivilegedAction> GetById(IEnumerable<string> ids)
        {
            var wanted = new HashSet<string>(ids ?? Enumerable.Empty<string>(), StringComparer.OrdinalIgnoreCase);
            return LogonData.Policies.PrivilegedActions.Where(action => wanted.Contains(action.Id)).ToList();
        }
    }
}
