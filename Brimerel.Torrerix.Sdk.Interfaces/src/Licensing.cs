using System;

namespace Brimerel.Torrerix.Sdk.Interfaces.Licensing
{
    /// <summary>SDK interface IFeatureSet.</summary>
    public interface IFeatureSet
    {
        global::System.Collections.Generic.IEnumerable<string> LicenseIds { get; }
        /// <summary>Returns the license for the specified license ID.</summary>
        int this[string licenseId] { get; }
    }

    /// <summary>SDK interface ILicenseClient.</summary>
    public interface ILicenseClient : global::System.IDisposable
    {
        event global::System.EventHandler<global::Brimerel.Torrerix.Sdk.Interfaces.Licensing.LicenseChangedEventArgs> LicenseChanged;
        /// <summary>Requests the listed licenses for the current logon user.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Licensing.ILicenseInfo ConsumeLicense(global::System.Collections.Generic.IList<string> licenseIdList);
        /// <summary>Returns false only when unsubscribing or disposing the client throws.</summary>
        bool TryReleaseLicense();
    }

    /// <summary>SDK interface ILicenseInfo.</summary>
    public interface ILicenseInfo
    {
        string LicenseServer { get; }
        long SerialNumber { get; }
        string SerialNumbers { get; }
        global::System.DateTimeOffset? ExpirationDate { get; }
        bool CanExpire { get; }
        bool Expired { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Licensing.IFeatureSet GrantedLicense { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Licensing.IFeatureSet GrantedFloatingLicense { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Licensing.IFeatureSet GrantedFixedLicense { get; }
    }
}
