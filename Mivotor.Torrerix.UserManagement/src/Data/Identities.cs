using System;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.Common.UserManagement.Interfaces;

namespace Mivotor.Torrerix.Common.UserManagement.Data
{
    /// <summary>
    /// Something the user management knows by a unique ID and a name: a user or a role.
    /// </summary>
    public interface IIdentity
    {
        Guid Id { get; }

        string Name { get; }
    }

    /// <summary>
    /// A role of the user management.
    /// </summary>
    public interface IRole : IIdentity
    {
    }

    [Serializable]
    public class Identity : IIdentity
    {
        public Guid Id { get; set; }

        public string Name { get; protected set; }
    }

    /// <summary>
    /// What the user management holds of a user besides the logon name.
    /// </summary>
    [Serializable]
    public class UserData : Identity
    {
        public string FullName { get; protected set; }

        public string JobTitle { get; set; }

        /// <summary>
        /// A retired user keeps the records signed in the name but can no longer log on.
        /// </summary>
        public bool IsRetired { get; set; }

        /// <summary>
        /// False for an account that programs use (no person logs on with it).
        /// </summary>
        public bool IsInteractive { get; set; } = true;

        /// <summary>
        /// The ID of the role the user logs on in when the logon names none.
        /// </summary>
        public Guid DefaultLogonRole { get; set; }
    }

    public sealed partial class User : UserData, ILogonUser
    {
        private Guid[] m_Roles = new Guid[0];

        /// <summary>
        /// The IDs of the roles the user is a member of.
        /// </summary>
        public IEnumerable<Guid> Roles
        {
            get { return m_Roles; }
            set { m_Roles = (value ?? Enumerable.Empty<Guid>()).ToArray(); }
        }

        public bool IsRoleMember(Guid roleId)
        {
            return m_Roles.Contains(roleId);
        }
    }

    public sealed partial class OrgUnit
    {
        public string Description { get; set; }

        /// <summary>
        /// True for the unit whose data every unit shares.
        /// </summary>
        public bool IsCommonOrgUnit { get; set; }
    }
}

namespace Mivotor.Torrerix.Common.UserManagement.Interfaces
{
    /// <summary>
    /// A user as logged on to a program.
    /// </summary>
    public interface ILogonUser
    {
    }
}
