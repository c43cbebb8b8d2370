using Brimerel.Torrerix.Sdk.Interfaces.Licensing;
using OFeatureSet = Brimerel.Torrerix.Common.LicenseManagement.IFeatureSet;

namespace Brimerel.Torrerix.Sdk.Licensing
{
    /// <summary>
    /// Implementation of <see cref="IFeatureSet"/> which delegates all calls to another <see cref="OFeatureSet"/>.
    /// </summary>
    internal class FeatureSet : IFeatureSet
    {
        /// <summary>
        /// Not null-checked. A null feature set fails only at first access.
        /// </summary>
        private readonly OFeatureSet m_Other;

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureSet"/> class.
        /// </summary>
        /// <param name="other">The feature set to use.</param>
        internal FeatureSet(OFeatureSet other)
        {
            m_Other = other;
        }

        /// <summary>
        /// For each license in the feature set: Resolves the last available ID of that license.
        /// </summary>
        /// <remarks>
        /// <para>
        /// A license has different IDs depending on the AUC version. Because of this, an access to the license
        /// needs to ask the license for the current ID first (i.e. the ID that matches the AUC version).
        /// </para>
        /// <para>
        /// As described here, the license does not know its ID for all AUC versions, but only for those versions
        /// that the installed Torrerix version considers valid. These are all AUC versions up to the AUC version
        /// currently supported by Torrerix. The ID is resolved starting with the latest AUC version and going back
        /// the range of valid AUC versions.
        /// </para>
        /// </remarks>
        public System.Collections.Generic.IEnumerable<string> LicenseIds
        {
            // Contents and order come unchanged from the wrapped feature set.
            get { return m_Other.LicenseIds; }
        }

        /// <summary>
        /// Returns the license for the specified license ID.
        /// </summary>
        /// <param name="licenseId">The license ID.</param>
        /// <returns>The license.</returns>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException"><paramref name="licenseId"/> is not a valid license ID (not part of this feature set).</exception>
        public int this[string licenseId]
        {
            // Unknown IDs are not caught here, so the wrapped set's KeyNotFoundException reaches
            // the caller.
            get { return m_Other[licenseId]; }
        }
    }
}
