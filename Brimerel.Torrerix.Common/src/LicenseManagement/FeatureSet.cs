using System;
using System.Collections;
using System.Collections.Generic;

namespace Brimerel.Torrerix.Common.LicenseManagement
{
    /// <summary>
    /// The licensed features a program asks for, each named once.
    /// </summary>
    [Serializable]
    public sealed class FeatureSet : IEnumerable<string>, IFeatureSet
    {
        private readonly HashSet<string> m_Features;

        public FeatureSet(IEnumerable<string> features)
        {
            m_Features = new HashSet<string>(features ?? new string[0], StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The licences of the set.
        /// </summary>
        public IEnumerable<string> LicenseIds
        {
            get { return m_Features; }
        }

        /// <summary>
        /// How many of the licence <paramref name="licenseId"/> the set holds: 1 when it holds it, else 0.
        /// </summary>
        public int this[string licenseId]
        {
            get { return m_Features.Contains(licenseId) ? 1 : 0; }
        }

        public IEnumerator<string> GetEnumerator()
        {
            return m_Features.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
