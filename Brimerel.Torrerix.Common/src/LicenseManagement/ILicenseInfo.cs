using System;

namespace Brimerel.Torrerix.Common.LicenseManagement
{
    /// <summary>
    /// The licence server's answer to a request.
    /// </summary>
    public partial interface ILicenseInfo
    {
        LicenseError LicenseError { get; }

        LicenseMode Mode { get; }

        /// <summary>The licences granted, with their counts.</summary>
        FeatureSet GrantedLicense { get; }

        bool CanExpire { get; }

        DateTimeOffset? ExpirationDate { get; }

        DateTimeOffset? SubscriptionExpirationDate { get; }
    }
}
