namespace Mivotor.Torrerix.Common.UserManagement.Logon
{
    /// <summary>
    /// Which changes the audit trail of a new item records, as the user-management server sets it for the
    /// logged-on session (here: every change).
    /// </summary>
    public sealed class AuditTrailEventConfiguration
    {
    }

    public static partial class LogonData
    {
        private static readonly AuditTrailEventConfiguration s_AuditTrailEventConfiguration = new AuditTrailEventConfiguration();

        /// <summary>The audit trail configuration a sequence created in this session takes.</summary>
        public static AuditTrailEventConfiguration ActiveAuditTrailEventConfiguration
        {
            get { return s_AuditTrailEventConfiguration; }
        }
    }
}
