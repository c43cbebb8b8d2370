/*
 * Declares the user-management contracts and the exceptions of this area. ILogon is the entry
 * point: it logs on interactively or silently, answers privilege questions globally or per org
 * unit, and lists roles, users and org units. It also issues string tokens, which
 * PerformAuthenticatedAction and DestroyToken take back. IRole, IUserData, IOrgUnit and IIdentity
 * are read-only descriptions passed to or returned by it. Every exception type derives from
 * SdkException with the usual three constructors, and only MissingPrivilegeException carries extra
 * data.
 */
using System;

namespace Brimerel.Torrerix.Sdk.Interfaces.UserManagement
{
    /// <summary>Raised by the SDK: ExportMissingPrivilegeException.</summary>
    [Serializable]
    public class ExportMissingPrivilegeException : global::Brimerel.Torrerix.Sdk.Interfaces.Common.SdkException
    {
        /// <summary>
        /// The parameterless, message and message-with-inner constructors mirror those of
        /// Exception, so this type can be raised and wrapped like any other exception.
        /// </summary>
        public ExportMissingPrivilegeException() { }
        public ExportMissingPrivilegeException(string message) : base(message) { }
        public ExportMissingPrivilegeException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>SDK interface IIdentity.</summary>
    public interface IIdentity
    {
        global::System.Guid Id { get; }
        string Name { get; }
    }

    /// <summary>SDK interface ILogon.</summary>
    public interface ILogon
    {
        /// <summary>
        /// These three getters report the logon state without changing it. LoggedOnUserName is a
        /// string, not an IUserData.
        /// </summary>
        bool IsUserModeEnabled { get; }
        string LoggedOnUserName { get; }
        bool IsLoggedOn { get; }
        global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.UserManagement.IRole> AvailableRoles { get; }
        global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.UserManagement.IUserData> AvailableUsers { get; }
        /// <summary>
        /// DoLogon takes no credentials, while the DoSilentLogon overloads below take a user name,
        /// a password and a role.
        /// </summary>
        void DoLogon();
        /// <summary>
        /// One DoLogoff overload takes an extra information string and the other takes none.
        /// </summary>
        void DoLogoff(string additionalInformation);
        void DoLogoff();
        /// <summary>
        /// The two overloads differ only in the password type, string or SecureString. The role
        /// argument is an IRole from AvailableRoles or GetRoles.
        /// </summary>
        void DoSilentLogon(string userName, string password, global::Brimerel.Torrerix.Sdk.Interfaces.UserManagement.IRole role);
        void DoSilentLogon(string userName, global::System.Security.SecureString password, global::Brimerel.Torrerix.Sdk.Interfaces.UserManagement.IRole role);
        /// <summary>
        /// HasPrivilege answers with a bool, while CheckPrivilege below takes the same privilege ID
        /// but returns nothing.
        /// </summary>
        bool HasPrivilege(string privilegeId);
        /// <summary>
        /// The ForOrgUnit variants scope the question to one org unit by its Guid, the same type as
        /// IOrgUnit.Id.
        /// </summary>
        bool HasPrivilegeForOrgUnit(string privilegeId, global::System.Guid forOrgUnit);
        global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.UserManagement.IOrgUnit> AvailableOrgUnits { get; }
        void CheckPrivilege(string privilegeId);
        void CheckPrivilegeForOrgUnit(string privilegeId, global::System.Guid forOrgUnit);
        /// <summary>
        /// CreateToken takes the same arguments as DoSilentLogon but returns a string token. That
        /// string is what PerformAuthenticatedAction and DestroyToken take.
        /// </summary>
        string CreateToken(string userName, string password, global::Brimerel.Torrerix.Sdk.Interfaces.UserManagement.IRole role);
        /// <summary>
        /// This takes an Action to run and a token from CreateToken. InvalidTokenException,
        /// TokenExpiredException and TokenNotFoundException in this namespace are the token-related
        /// exception types.
        /// </summary>
        void PerformAuthenticatedAction(global::System.Action action, string token);
        void DestroyToken(string token);
        /// <summary>
        /// GetRoles looks roles up by user name, while IUserData.Roles gives them from a user
        /// object.
        /// </summary>
        global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.UserManagement.IRole> GetRoles(string userName);
    }

    /// <summary>Raised by the SDK: InvalidTokenException.</summary>
    [Serializable]
    public class InvalidTokenException : global::Brimerel.Torrerix.Sdk.Interfaces.Common.SdkException
    {
        public InvalidTokenException() { }
        public InvalidTokenException(string message) : base(message) { }
        public InvalidTokenException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>SDK interface IOrgUnit.</summary>
    public interface IOrgUnit
    {
        global::System.Guid Id { get; }
        string Name { get; }
        string Description { get; }
        bool IsCommonOrgUnit { get; }
    }

    /// <summary>SDK interface IRole.</summary>
    public interface IRole
    {
        /// <summary>
        /// IRole is passed into DoSilentLogon and CreateToken, and it is returned by
        /// AvailableRoles, GetRoles and IUserData.
        /// </summary>
        global::System.Guid Id { get; }
        string Name { get; }
    }

    /// <summary>SDK interface IUserData.</summary>
    public interface IUserData
    {
        string FullName { get; }
        string JobTitle { get; }
        /// <summary>
        /// IsRetired and IsInteractive are read-only flags of each user that AvailableUsers
        /// returns.
        /// </summary>
        bool IsRetired { get; }
        bool IsInteractive { get; }
        global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.UserManagement.IRole> Roles { get; }
        /// <summary>
        /// This is a single IRole beside the Roles sequence.
        /// </summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.UserManagement.IRole DefaultLogonRole { get; }
        /// <summary>
        /// Id and Name form the same pair that IIdentity declares, although IUserData does not
        /// inherit IIdentity.
        /// </summary>
        global::System.Guid Id { get; }
        string Name { get; }
    }

    /// <summary>Raised by the SDK: MissingPrivilegeException.</summary>
    [Serializable]
    public class MissingPrivilegeException : global::Brimerel.Torrerix.Sdk.Interfaces.Common.SdkException
    {
        /// <summary>
        /// Only the (message, privilegeId) constructor sets PrivilegeId, so these three leave it
        /// null. A null second argument must be cast, because both two-argument constructors accept
        /// it.
        /// </summary>
        public MissingPrivilegeException() { }
        public MissingPrivilegeException(string message) : base(message) { }
        public MissingPrivilegeException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>The user lacks the privilege <paramref name="privilegeId"/>.</summary>
        public MissingPrivilegeException(string message, string privilegeId) : base(message) { PrivilegeId = privilegeId; }
        /// <summary>The ID of the missing privilege; null when not known.</summary>
        public string PrivilegeId { get; private set; }
    }

    /// <summary>Raised by the SDK: NotInAnyAccessGroupException.</summary>
    [Serializable]
    public class NotInAnyAccessGroupException : global::Brimerel.Torrerix.Sdk.Interfaces.Common.SdkException
    {
        public NotInAnyAccessGroupException() { }
        public NotInAnyAccessGroupException(string message) : base(message) { }
        public NotInAnyAccessGroupException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>Raised by the SDK: NotLoggedOnException.</summary>
    [Serializable]
    public class NotLoggedOnException : global::Brimerel.Torrerix.Sdk.Interfaces.Common.SdkException
    {
        public NotLoggedOnException() { }
        public NotLoggedOnException(string message) : base(message) { }
        public NotLoggedOnException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>Raised by the SDK: TokenExpiredException.</summary>
    [Serializable]
    public class TokenExpiredException : global::Brimerel.Torrerix.Sdk.Interfaces.Common.SdkException
    {
        public TokenExpiredException() { }
        public TokenExpiredException(string message) : base(message) { }
        public TokenExpiredException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>Raised by the SDK: TokenNotFoundException.</summary>
    [Serializable]
    public class TokenNotFoundException : global::Brimerel.Torrerix.Sdk.Interfaces.Common.SdkException
    {
        public TokenNotFoundException() { }
        public TokenNotFoundException(string message) : base(message) { }
        public TokenNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>Raised by the SDK: UserManagementException.</summary>
    [Serializable]
    public class UserManagementException : global::Brimerel.Torrerix.Sdk.Interfaces.Common.SdkException
    {
        public UserManagementException() { }
        public UserManagementException(string message) : base(message) { }
        public UserManagementException(string message, Exception innerException) : base(message, innerException) { }
    }
}
