/*
 * Adapts the Torrerix user-management layer to the SDK. Logon state, roles, users and org units
 * are read from LogonData and wrapped in adapter objects, while logon, logoff and privilege checks
 * go through UserManagementHelper.PerformUserManagementAction. It also issues opaque tokens:
 * CreateToken checks role membership, stores a per-user LogonUserData under a fresh Guid, and
 * returns that Guid and the user name serialized with protobuf-net, encrypted and Base64-encoded.
 * PerformAuthenticatedAction decodes such a string, finds its entry and runs a delegate with that
 * user data as the thread-local logon data. DestroyToken removes the entry, and all three share
 * m_TokenDict under a lock on it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using Mivotor.Torrerix.Common.UserManagement.Core;
using Mivotor.Torrerix.Common.UserManagement.Logon;
using log4net;
using ProtoBuf;
using Brimerel.Torrerix.Sdk.Properties;
using Brimerel.Torrerix.Sdk.Utilities;

namespace Brimerel.Torrerix.Sdk.UserManagement
{
  /// <summary>
  /// Provides access to UserManagement's authentication and authorization.
  /// </summary>
  internal partial class Logon : Interfaces.UserManagement.ILogon
  {
    /// <summary>
    /// Class defining the content of the logon token
    /// </summary>
    [ProtoContract]
    public class LogonToken
    {
      /// <summary>
      /// Gives protobuf-net a parameterless constructor for Deserialize; the properties stay unset
      /// until the wire fields fill them.
      /// </summary>
      protected LogonToken()
      {
      }

      /// <summary>
      /// LogonToken constructor
      /// </summary>
      /// <param name="userName">User name of the user who is performing the action</param>
      public LogonToken( string userName)
      {
        UserName = userName;
        // A new Guid per token keeps tokens for the same user distinct; this Id, not the string,
        // is the key into m_TokenDict.
        Id = Guid.NewGuid();
      }

      /// <summary>
      /// Username of the caller
      /// </summary>
      [ProtoMember( 1)]
      public string UserName
      {
        // Field 1 on the wire, with Id as field 2; renumbering either stops strings that were
        // already handed out from decoding.
        get;
        set;
      }

      /// <summary>
      /// Unique identifier of the token
      /// </summary>
      [ProtoMember( 2)]
      public Guid Id
      {
        get;
        set;
      }
    }

    /// <summary>
    ///   Class to combine information we need to keep track of with each token
    /// </summary>
    private class TokenInfo
    {
      public TokenInfo()
      {
      }

      /// <summary>
      /// User Data Object
      /// </summary>
      public LogonUserData UserData
      {
        // Built in CreateToken for the token's user and chosen role, and installed as the
        // thread-local logon data while an authenticated action runs.
        get;
        set;
      }

      /// <summary>
      /// Last accessed date/time
      /// </summary>
      public DateTimeOffset LastAccess
      {
        // Set at creation and reset by each PerformAuthenticatedAction, so the expiry window
        // slides forward with every use.
        get;
        set;
      }
      public LogonToken Token
      {
        get;
        set;
      }
    }


    private static readonly ILog s_Logger = LogManager.GetLogger( typeof( Logon));

    // Declaring salt used for the token encryption.
    private static readonly string _salt = "t!m?ow~N#thMQNno92LMధ(*)t взَ⸮хぢ€";

    /// <summary>
    /// Live tokens keyed by LogonToken.Id. Every read and write locks this dictionary, and entries
    /// leave it only through DestroyToken.
    /// </summary>
    private readonly Dictionary<Guid, TokenInfo> m_TokenDict = new Dictionary<Guid, TokenInfo>();
    /// <summary>
    /// Adapter lists are built on first access from LogonData and then reused as they are on later
    /// calls.
    /// </summary>
    private List<Interfaces.UserManagement.IRole> m_RoleAdapter;
    private List<Interfaces.UserManagement.IUserData> m_UsersAdapter;
    private List<Interfaces.UserManagement.IOrgUnit> m_OrgUnitsAdapter;

    /// <summary>
    /// Builds the string form of a token: protobuf-net bytes, encrypted with the key
    /// GetRijndaelManaged derives from _salt and a value read from the assembly's binary resource,
    /// then Base64 so it travels as text. GetLogonTokenFromToken must use the same key to reverse
    /// it.
    /// </summary>
    private static string ComputeToken( LogonToken token)
    {
      using ( var memStream = new MemoryStream())
      {
        Serializer.Serialize( memStream, token);

        return Convert.ToBase64String( Encrypt( memStream.ToArray(), GetRijndaelManaged( _salt, AssemblyMetadata.BinaryResourceReader.ReadInt32( 40)))); 
      }
    }

    /// <summary>
    /// Reverses ComputeToken. A failure at any step is logged and rethrown as
    /// InvalidTokenException, with the original as the inner exception: a string that is not
    /// Base64, bytes that do not decrypt, or data that is not a LogonToken.
    /// </summary>
    private static LogonToken GetLogonTokenFromToken( string token)
    {
      try
      {
        // Decoding the string from Base64
        byte[] bytes = Convert.FromBase64String( token);
        byte[] key = GetRijndaelManaged( _salt, AssemblyMetadata.BinaryResourceReader.ReadInt32( 40));

        using (MemoryStream datastream = new MemoryStream(Decrypt(bytes, key)))
        {
          return Serializer.Deserialize<LogonToken>(datastream);
        }
      }
      catch (Exception exp)
      {
        s_Logger.Error("Token decryption failed", exp);
        throw new Interfaces.UserManagement.InvalidTokenException(ImplResources.TokenExceptionMessage, exp);
      }

    }

    /// <summary>
    /// Is the UserManager available
    /// </summary>
    public bool IsUserModeEnabled
    {
      get { return LogonData.IsUserModeEnabled; }
    }

    /// <inheritdoc/>
    public string LoggedOnUserName
    {
      get { return LogonData.LoggedOnUserName; }
    }

    /// <inheritdoc/>
    public bool IsLoggedOn
    {
      get { return LogonData.IsLoggedOn; }
    }

    /// <inheritdoc/>
    public IEnumerable<Interfaces.UserManagement.IRole> AvailableRoles
    {
      get
      {
        // Filled on the first call only; later calls return the same list even if
        // LogonData.AllRoles has changed since.
        if ( m_RoleAdapter == null)
        {
          m_RoleAdapter = new List<Interfaces.UserManagement.IRole>();

          // Each data-layer role is wrapped in a Role adapter, so callers see only the SDK
          // interface.
          foreach ( var currentRole in LogonData.AllRoles)
            m_RoleAdapter.Add( new Role( currentRole));
        }

        return m_RoleAdapter;
      }
    }

    /// <inheritdoc/>
    public IEnumerable<Interfaces.UserManagement.IUserData> AvailableUsers
    {
      get
      {
        // Same one-time caching as AvailableRoles, here over LogonData.UserList.
        if ( m_UsersAdapter == null)
        {
          m_UsersAdapter = new List<Interfaces.UserManagement.IUserData>();

          foreach ( var currentUser in LogonData.UserList)
            m_UsersAdapter.Add( new UserData( currentUser));
        }

        return m_UsersAdapter;
      }
    }

    /// <inheritdoc/>
    public void DoLogon()
    {
      UserManagementHelper.PerformUserManagementAction( () =>
        {
          s_Logger.Debug( "Updating/Acquiring license");

          Mivotor.Torrerix.UserManager.UserInterface.UserInterface.DoLogonDialog();
        });
    }

    /// <inheritdoc/>
    public void DoLogoff( string additionalInformation)
    {
      UserManagementHelper.PerformUserManagementAction( () =>
                                  {
                                    s_Logger.Debug( "SDK: Calling DoLogoff()");

                                    LogonData.DoLogoff( additionalInformation);
                                  });
    }

    /// <inheritdoc/>
    public void DoLogoff()
    {
      // Same as calling the overload with no additional information.
      DoLogoff( null);
    }

    /// <inheritdoc/>
    public void DoSilentLogon( string userName, string password, Interfaces.UserManagement.IRole role)
    {
      try
      {
        // With user mode on, the name, password and optional role go to LogonData.DoLogon. With it
        // off, the operating-system account is used and the userName, password and role arguments
        // are ignored.
        if ( LogonData.IsUserModeEnabled)
        {
          Mivotor.Torrerix.Common.UserManagement.Data.Role dataRole = null;

          // The process name and the main module's file version are handed to LogonData before
          // logon, together with the console application type.
          var processName = Process.GetCurrentProcess().ProcessName;
          // reload process info because they were cached and do not reload on CTRL+R
          var applicationVersion = Process.GetCurrentProcess().MainModule.FileVersionInfo.FileVersion;

          // A null role is allowed and passed on as null. A role whose Id LogonData cannot find
          // stops the logon before DoLogon is called.
          if ( role != null)
          {
            dataRole = LogonData.FindRole( role.Id);

            if ( dataRole == null)
              throw new Interfaces.UserManagement.UserManagementException( ImplResources.LogonFailedRoleNotFound);
          }

          LogonData.ApplicationVersion = applicationVersion;
          LogonData.ApplicationType = UserManagementApplicationType.TorrerixConsole;
          LogonData.DoLogon( userName, password, dataRole, processName, true);
        }
        else
        {
          LogonData.DoOperatingSystemLogon();
        }
      }
      catch ( UserManagementException exp)
      {
        // Data-layer user-management errors keep their own message in the SDK exception.
        s_Logger.Error( "Login failed");
        throw new Interfaces.UserManagement.UserManagementException( exp.Message, exp);
      }
      catch ( Exception exp)
      {
        // Any other failure gets the generic LogonFailed message, with the cause kept as the inner
        // exception.
        s_Logger.Error( "Login failed");
        throw new Interfaces.UserManagement.UserManagementException( ImplResources.LogonFailed, exp);
      }
    }

    /// <inheritdoc/>
    public void DoSilentLogon( string userName, SecureString password, Interfaces.UserManagement.IRole role)
    {
      // Starts at zero so the finally block has a defined value even if marshaling throws.
      var passwordPtr = IntPtr.Zero;

      try
      {
        // Create a Marshaled string from securestring, do this outside of try catch. We don’t want to present the users with error dialogs as they can contain passwords
        // If that happens we are not going to handle that error
        var indirectionPasswordExtractionString = password ?? new SecureString();
        // A null SecureString is treated as an empty password. Its contents are copied to
        // unmanaged memory and then into a managed string for the string overload.
        passwordPtr = Marshal.SecureStringToGlobalAllocUnicode( indirectionPasswordExtractionString);
        var plainTextPassword = Marshal.PtrToStringUni( passwordPtr);

        DoSilentLogon( userName, plainTextPassword, role);
      }
      finally
      {
        // Zeroes the unmanaged copy before freeing it, whether or not the logon succeeded.
        Marshal.ZeroFreeGlobalAllocUnicode( passwordPtr);
      }
    }
    
    /// <inheritdoc/>
    public bool HasPrivilege( string privilegeId)
    {
      // The helper takes an Action, so the result comes back through this captured local, which
      // stays false if the lambda does not assign it.
      var hasPrivilege = false;

      UserManagementHelper.PerformUserManagementAction( () => hasPrivilege = LogonData.HasPrivilege( privilegeId));

      return hasPrivilege;
    }

    /// <inheritdoc/>
    public bool HasPrivilegeForOrgUnit( string privilegeId, Guid forOrgUnit)
    {
      var hasPrivilege = false;

      UserManagementHelper.PerformUserManagementAction( () => hasPrivilege = LogonData.HasPrivilegeForOrgUnit( privilegeId, forOrgUnit));

      return hasPrivilege;
    }

    /// <inheritdoc/>
    public IEnumerable<Interfaces.UserManagement.IOrgUnit> AvailableOrgUnits
    {
      get
      {
        // Same one-time caching as AvailableRoles, here over LogonData.OrgUnits.
        if ( m_OrgUnitsAdapter == null)
        {
          m_OrgUnitsAdapter = new List<Interfaces.UserManagement.IOrgUnit>();

          foreach ( var currentOrgUnit in LogonData.OrgUnits)
          {
            m_OrgUnitsAdapter.Add( new OrgUnit( currentOrgUnit));
          }
        }

        return m_OrgUnitsAdapter;
      }
    }

    /// <inheritdoc/>
    public void CheckPrivilege( string privilegeId)
    {
      UserManagementHelper.PerformUserManagementAction( () => LogonData.CheckPrivilege( privilegeId));
    }

    /// <inheritdoc/>
    public void CheckPrivilegeForOrgUnit( string privilegeId, Guid forOrgUnit)
    {
      UserManagementHelper.PerformUserManagementAction( () => LogonData.CheckPrivilegeForOrgUnit( privilegeId, forOrgUnit));
    }

    /// <inheritdoc/>
    public string CreateToken( string userName, string password, Interfaces.UserManagement.IRole role)
    {
      // The lambda assigns this captured local, and it is read after the helper returns.
      var token = string.Empty;

      UserManagementHelper.PerformUserManagementAction( () =>
        {
          // The user's Id comes from a LogonUserToken built from the given name and password, and
          // is then used to fetch the full user data.
          var fullUserData = LogonData.GetFullUserData( new LogonUserToken( userName, password, null).User.Id);

          // The user must belong to the requested role; otherwise no token is made and the
          // exception names the role.
          if ( !fullUserData.IsRoleMember( role.Id))
          {
            throw new Interfaces.UserManagement.UserManagementException( string.Format( ImplResources.NoRoleMember, role.Name));
          }

          var currentRole = LogonData.FindRole( role.Id);

          // The token is created and registered under the dictionary lock that
          // PerformAuthenticatedAction and DestroyToken also take.
          lock ( m_TokenDict)
          {
            var logonToken = new LogonToken(userName);

            token = ComputeToken( logonToken);

            // Holds the full user, all roles, rule sets and access groups, and the chosen role. It
            // is built once here and reused by every action on this token.
            var userData = new LogonUserData( fullUserData, LogonData.AllRoles, LogonData.AllRuleSets, LogonData.AllAccessGroups, currentRole);

            TokenInfo tokenInfo = new TokenInfo
                                  {
                                    UserData = userData,
                                    LastAccess = DateTimeOffset.Now,
                                    Token = logonToken
                                  };

            m_TokenDict[logonToken.Id] = tokenInfo;
          }
        });

      return token;
    }


    /// <inheritdoc/>
    public void PerformAuthenticatedAction( Action action, string token)
    {
      var tokenInfo = default( TokenInfo);

      // A malformed string throws InvalidTokenException here, before any lock is taken.
      LogonToken logonToken = GetLogonTokenFromToken( token);
      // Get info on this Token, and make sure it exists
      lock ( m_TokenDict)
      {
        // A well-formed token whose Id is not registered, for example one already destroyed, gives
        // TokenNotFoundException.
        if ( !m_TokenDict.TryGetValue( logonToken.Id, out tokenInfo))
          throw new Interfaces.UserManagement.TokenNotFoundException();
      }

      // Make sure not stale
      if ( DateTimeOffset.Now - tokenInfo.LastAccess > TimeSpan.FromHours(SdkConfiguration.Instance.TokenExpirationHours))
        throw new Interfaces.UserManagement.TokenExpiredException();

      // Switch the logon data for the calling thread
      var saved = LogonData.ThreadLocalLogonUserData;

      try
      {
        // Example: with TokenExpirationHours at 8, a token last used 9 hours ago is rejected
        // above. One used 7 hours ago passes, and this reset to now gives it another 8 hours.
        tokenInfo.LastAccess = DateTimeOffset.Now;
        LogonData.ThreadLocalLogonUserData = tokenInfo.UserData;

        action();
      }
      finally
      {
        // Restoring in finally puts the thread back on its own logon data even when the action
        // throws.
        LogonData.ThreadLocalLogonUserData = saved;
      }
    }

    /// <inheritdoc/>
    public void DestroyToken( string token)
    {
      // Every error, including InvalidTokenException for a malformed string, is logged and
      // swallowed, so the caller gets no exception.
      try
      {
        LogonToken logonToken = GetLogonTokenFromToken( token);

        // Get info on this Token and remove it
        lock ( m_TokenDict)
        {
          // An Id that is not registered is simply ignored.
          if ( m_TokenDict.ContainsKey( logonToken.Id))
            m_TokenDict.Remove( logonToken.Id);
        }
      }
      catch ( Exception exp)
      {
        s_Logger.Error( "Destroy token failed, error is unrecoverable.", exp);
      }
    }

    /// <inheritdoc/>
    public IEnumerable<Interfaces.UserManagement.IRole> GetRoles( string userName)
    {
      var rolesToReturn = new List<Interfaces.UserManagement.IRole>();

      UserManagementHelper.PerformUserManagementAction( () =>
      {
        // An unknown user name leaves the list empty rather than raising an error.
        var fullUserData = LogonData.FindFullUserData( userName);

        if ( fullUserData != null)
        {
          // Role Ids go into a HashSet for constant-time matching. The result follows the order of
          // AvailableRoles and reuses its cached adapters.
          var userRoles = new HashSet<Guid>( fullUserData.Roles);
          rolesToReturn.AddRange( AvailableRoles.Where( availableRole => userRoles.Contains( availableRole.Id)));
        }
      });
      return rolesToReturn;
    }
  }
}
