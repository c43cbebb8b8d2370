/*
 * Defines licence modes, a request flag and the snapshot of licence totals that a licence server
 * reports. The snapshot copies the given totals into a case-insensitive dictionary. LicenseTotal
 * hands out a small struct over that dictionary whose indexer answers 0 for any unknown licence.
 * Extension methods turn a LicenseError into display text.
 */
using System;
using System.Collections.Generic;

namespace Brimerel.Torrerix.Common.LicenseManagement
{
    public enum LicenseMode
    {
        None,
        Browse,
        Regular,
        PendingActivation,
    }

    public class LicenseManagementInformationRequest
    {
        public bool RequestLicenseTotal { get; set; }
    }

    /// <summary>
    /// What a licence server holds: the total of each licence (0 for one it doesn't hold).
    /// </summary>
    [Serializable]
    public class LicenseManagementInformation
    {
        private readonly Dictionary<string, int> m_Totals;

        public LicenseManagementInformation(IDictionary<string, int> totals)
        {
            // The copy means later changes to the caller's dictionary are not seen. Two keys that
            // differ only in case make the copy throw ArgumentException.
            m_Totals = new Dictionary<string, int>(totals ?? new Dictionary<string, int>(), StringComparer.OrdinalIgnoreCase);
        }

        public LicenseTotals LicenseTotal
        {
            get { return new LicenseTotals(m_Totals); }
        }

        public struct LicenseTotals
        {
            private readonly Dictionary<string, int> m_Totals;

            internal LicenseTotals(Dictionary<string, int> totals)
            {
                m_Totals = totals;
            }

            public int this[string licenseId]
            {
                get
                {
                    int total;
                    // A default LicenseTotals has no dictionary and returns 0 for every id. With
                    // totals {"A": 3}, both ["A"] and ["a"] give 3.
                    return m_Totals != null && m_Totals.TryGetValue(licenseId, out total) ? total : 0;
                }
            }
        }
    }

    public static class LicenseErrorExtensions
    {
        public static string ToLocalizedString(this LicenseError error)
        {
            // Only NotGranted gets fixed English text; every other value falls back to its enum
            // name.
            return error == LicenseError.NotGranted ? "License not granted" : error.ToString();
        }

        public static string GetLocalizedDescription(this LicenseError error)
        {
            return error == LicenseError.NotGranted
                ? "The license server did not grant the licenses this client asks for."
                : string.Empty;
        }
    }
}
