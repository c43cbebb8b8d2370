/*
 * Translates core user-management exceptions into the SDK exception types of the same names. Each
 * caught exception is logged as an error, then rethrown as the SDK type with the same message and
 * the original as its inner exception. CheckPrivilege maps only a missing privilege, while
 * PerformUserManagementAction maps four kinds. Any other exception passes through unlogged and
 * unchanged.
 */
using System;
using log4net;
using Brimerel.Torrerix.Sdk.Interfaces.UserManagement;
using UserManagementData = Mivotor.Torrerix.Common.UserManagement.Data;
using UserManagementLogon = Mivotor.Torrerix.Common.UserManagement.Logon;
using UserManagementCore = Mivotor.Torrerix.Common.UserManagement.Core;

namespace Brimerel.Torrerix.Sdk.UserManagement
{
    internal static class UserManagementHelper
    {
        private static readonly ILog s_Logger = LogManager.GetLogger(typeof(Logon));

        public static void CheckPrivilege(string privilegeId)
        {
            try
            {
                UserManagementLogon.LogonData.CheckPrivilege(privilegeId);
            }
            catch (UserManagementCore.MissingPrivilegeException exception)
            {
                s_Logger.Error(exception.Message, exception);
                throw new MissingPrivilegeException(exception.Message, exception);
            }
        }
        
        /// <summary>
        /// Builds the exception but does not throw it, so the caller must throw it. The message
        /// fills the resource template with the privilege's display name, and the raw id is passed
        /// to the exception too.
        /// </summary>
        internal static MissingPrivilegeException CreateException(string privilegeId)
        {
            var privilegeName = UserManagementCore.Privileges.GetPrivilegeName(privilegeId);
            return new MissingPrivilegeException(string.Format(Properties.ImplResources.MissingPrivilege, privilegeName), privilegeId);
        }

        /// <summary>
        /// Runs the invoker synchronously on the calling thread, and only the exceptions caught
        /// below are translated.
        /// </summary>
        internal static void PerformUserManagementAction(Action invoker)
        {
            try
            {
                invoker.Invoke();
            }
            catch (UserManagementCore.MissingPrivilegeException exception)
            {
                s_Logger.Error(exception.Message, exception);
                throw new MissingPrivilegeException(exception.Message, exception);
            }
            catch (UserManagementCore.NotInAnyAccessGroupException exception)
            {
                s_Logger.Error(exception.Message, exception);
                throw new NotInAnyAccessGroupException(exception.Message, exception);
            }
            catch (UserManagementCore.NotLoggedOnException exception)
            {
                s_Logger.Error(exception.Message, exception);
                throw new NotLoggedOnException(exception.Message, exception);
            }
            catch (UserManagementCore.UserManagementException exception)
            {
                // Handles any other core UserManagementException that the handlers above did not
                // catch, mapping it to the general SDK UserManagementException.
                s_Logger.Error(exception.Message, exception);
                throw new UserManagementException(exception.Message, exception);
            }
        }
    }
}
