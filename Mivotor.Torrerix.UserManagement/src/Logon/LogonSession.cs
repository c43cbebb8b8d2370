using System;
using Mivotor.Torrerix.Common.UserManagement.Service;

namespace Mivotor.Torrerix.Common.UserManagement.Logon
{
    public sealed partial class LogonUserData
    {
        /// <summary>
        /// The logon session on the user-management server: another process of this program (the data importer's
        /// helper) goes on in it with <see cref="LogonData.ResumeLogon"/>. Empty when the server keeps none.
        /// </summary>
        public Guid SessionId { get; set; }
    }

    public static partial class LogonData
    {
        /// <summary>
        /// The logon of the session <paramref name="sessionId"/> while it lasts (no password is asked); null when
        /// there is no user-management server or no such session.
        /// </summary>
        public static LogonUserData ResumeLogon(Guid sessionId)
        {
            IUserManagementService service = Service;
            return service == null ? null : service.ResumeLogon(sessionId, ApplicationType);
        }
    }
}
