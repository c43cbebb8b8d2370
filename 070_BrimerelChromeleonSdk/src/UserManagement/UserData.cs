/*
 * Wraps a user-management user record behind IUserData. Name, job title and the retired and
 * interactive flags are read straight from the wrapped object, while Id and Name are read through
 * its Identity view. Roles and the default logon role are looked up through LogonData on first
 * read, wrapped as Role objects, and cached. Both caches share one lock, so concurrent first reads
 * build each cache only once.
 */
using System;
using System.Collections.Generic;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.UserManagement;

namespace Brimerel.Torrerix.Sdk.UserManagement
{
    using Data = Mivotor.Torrerix.Common.UserManagement.Data;
    /// <summary>
    /// This class wraps the Mivotor.Torrerix.Common.UserManagement.Data.UserData class.
    /// </summary>
    class UserData : AdapterItem<Data.UserData>, IUserData
    {
        public UserData(Data.UserData adaptee)
            : base(adaptee)
        {
        }

        /// <summary>
        /// Wraps the User held by the logon data; the cast throws InvalidCastException if that User
        /// is not a Data.UserData.
        /// </summary>
        public UserData(Mivotor.Torrerix.Common.UserManagement.Logon.LogonUserData adaptee)
            : base((Data.UserData)adaptee.User)
        {
        }

        public string FullName
        {
            get { return Adaptee.FullName; }
        }
        public string JobTitle { get { return Adaptee.JobTitle; } }
        public bool IsRetired { get { return Adaptee.IsRetired; } }
        public bool IsInteractive { get { return Adaptee.IsInteractive; } }

        private readonly object m_Sync = new object();

        /// <summary>
        /// Null until Roles is first read; after that the same list is kept and never rebuilt.
        /// </summary>
        private List<Role> m_RolesAdapter;
        public IEnumerable<IRole> Roles
        {
            get
            {
                lock (m_Sync)
                {
                    // Roles are found by looking up the full user record by Id, not read from the
                    // adaptee. If no record is found, the cached list stays empty for good. Role
                    // ids that FindRole cannot resolve are skipped, so ids A and B where only A
                    // resolves give one role.
                    if (m_RolesAdapter == null)
                    {
                        m_RolesAdapter = new List<Role>();
                        var fullUser = Mivotor.Torrerix.Common.UserManagement.Logon.LogonData.FindFullUserData(((Data.Identity)Adaptee).Id);
                        if (fullUser != null)
                        {
                            foreach (var roleId in fullUser.Roles)
                            {
                                var role = Mivotor.Torrerix.Common.UserManagement.Logon.LogonData.FindRole(roleId);
                                if (role != null)
                                {
                                    m_RolesAdapter.Add(new Role(role));
                                }
                            }
                        }
                    }

                    // Returns the cached list itself rather than a copy.
                    return m_RolesAdapter;
                }
            }
        }

        private IRole m_DefaultLogonRoleAdapter;
        public IRole DefaultLogonRole
        {
            get
            {
                lock (m_Sync)
                {
                    // Unlike Roles, a failed lookup leaves the cache null, so each later read
                    // retries FindRole and returns null until a role is found.
                    if (m_DefaultLogonRoleAdapter == null)
                    {
                        var role = Mivotor.Torrerix.Common.UserManagement.Logon.LogonData.FindRole(Adaptee.DefaultLogonRole);
                        if (role != null)
                        {
                            m_DefaultLogonRoleAdapter = new Role(role);
                        }
                    }

                    return m_DefaultLogonRoleAdapter;
                }
            }
        }

        /// <inheritdoc />
        public Guid Id
        {
            get { return ((Data.Identity)Adaptee).Id; }
        }

        /// <inheritdoc />
        public string Name
        {
            get { return ((Data.Identity)Adaptee).Name; }
        }
    }
}
