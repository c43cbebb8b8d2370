using System;
using System.Collections;
using System.Collections.Generic;

namespace Brimerel.Torrerix.Common.LicenseManagement
{
    /// <summary>
    /// The licensed features a program asks for, each named once.
    /// </summary>
    [Serializable]
    public sealed class FeatureSet : IEnumerable<string>
    {
        private readonly HashSet<string> m_Features;

        public FeatureSet(IEnumerable<string> features)
        {
            m_Features = new HashSet<string>(features ?? new string[0], StringComparer.OrdinalIgnoreCase);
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
