/*
 * Appends audit entries for this station to a shared log file under the common application data
 * folder. Each call writes one tab-separated line and creates the folder if it is missing.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using Mivotor.Torrerix.Common.UserManagement.Logon;

namespace Mivotor.Torrerix.Common.UserManagement.AuditTrail
{
    /// <summary>
    /// The audit trail of this station: one line per entry (time, computer, user, kind, category, message) in
    /// %ProgramData%\Mivotor\AuditTrail\Station.log.
    /// </summary>
    public static class StationAuditTrailHelper
    {
        /// <summary>
        /// Serializes appends within this process so that lines written by different threads do not
        /// interleave.
        /// </summary>
        private static readonly object s_Sync = new object();

        public static string AuditTrailFile
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Mivotor", "AuditTrail", "Station.log"); }
        }

        public static void AddStationAudit(string message, string category, EventLogEntryType entryType)
        {
            AddStationAudit(message, category, entryType, Environment.MachineName);
        }

        public static void AddStationAudit(string message, string category, EventLogEntryType entryType, string computerName)
        {
            // The time is written in round-trip "o" format with its offset. Line breaks in the
            // message become spaces so that each entry stays on one line, and a null message is
            // written as empty.
            string line = string.Join("\t", DateTimeOffset.Now.ToString("o", CultureInfo.InvariantCulture), computerName,
                LogonData.LoggedOnUserName, entryType, category, (message ?? string.Empty).Replace(Environment.NewLine, " "));
            lock (s_Sync)
            {
                // Creates the directory on first use; the call does nothing when the directory
                // already exists.
                Directory.CreateDirectory(Path.GetDirectoryName(AuditTrailFile));
                File.AppendAllText(AuditTrailFile, line + Environment.NewLine);
            }
        }
    }
}
