/*
 * Carries the outcome of a licence request: the error it was constructed with, the mode, the
 * granted feature set and the expiry data.
 */
namespace Brimerel.Torrerix.Common.LicenseManagement
{
    public sealed partial class LicenseInfo : ILicenseInfo
    {
        public LicenseInfo(LicenseError licenseError)
        {
            LicenseError = licenseError;
        }

        public LicenseError LicenseError { get; private set; }

        /// <summary>A refused request: no mode, nothing granted.</summary>
        public LicenseMode Mode { get; set; }

        /// <summary>
        /// Starts as an empty feature set, so it is non-null until a caller assigns null.
        /// </summary>
        public FeatureSet GrantedLicense { get; set; } = new FeatureSet(new string[0]);

        public bool CanExpire { get; set; }

        public System.DateTimeOffset? ExpirationDate { get; set; }

        public System.DateTimeOffset? SubscriptionExpirationDate { get; set; }
    }
}
