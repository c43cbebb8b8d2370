using System;
using System.Collections.Generic;

namespace Brimerel.Torrerix.Common.LicenseManagement
{
    /// <summary>
    /// The licences of one feature: how many the licence server grants.
    /// </summary>
    public sealed class FeatureLicense
    {
        public FeatureLicense(string feature, int licensesTotal)
        {
            Feature = feature;
            LicensesTotal = licensesTotal;
        }

        public string Feature { get; private set; }

        public int LicensesTotal { get; private set; }
    }

    /// <summary>
    /// The features the licence server granted; a feature it did not grant has no licences.
    /// </summary>
    public sealed class LicenseSummary
    {
        private readonly Dictionary<string, FeatureLicense> m_Features = new Dictionary<string, FeatureLicense>(StringComparer.OrdinalIgnoreCase);

        public LicenseSummary(IEnumerable<FeatureLicense> features)
        {
            foreach (FeatureLicense feature in features)
            {
                m_Features[feature.Feature] = feature;
            }
        }

        public FeatureLicense this[string feature]
        {
            get
            {
                FeatureLicense license;
                return m_Features.TryGetValue(feature, out license) ? license : new FeatureLicense(feature, 0);
            }
        }
    }
}
