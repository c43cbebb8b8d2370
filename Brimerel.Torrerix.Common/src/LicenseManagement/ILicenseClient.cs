namespace Brimerel.Torrerix.Common.LicenseManagement
{
    /// <summary>
    /// Asks the licence server for the licences a program needs.
    /// </summary>
    public interface ILicenseClient : System.IDisposable
    {
        /// <exception cref="LicenseException">No licence server can be reached.</exception>
        ILicenseInfo GetLicense(string userIdentification, FeatureSet requestedFeatures);

        /// <summary>
        /// As <see cref="GetLicense(string, FeatureSet)"/>; <paramref name="startup"/> marks the program's first request.
        /// </summary>
        ILicenseInfo GetLicense(string userIdentification, FeatureSet requestedFeatures, bool startup);

        /// <summary>
        /// What the licence server holds (the totals of each licence).
        /// </summary>
        LicenseManagementInformation GetInformation(LicenseManagementInformationRequest request);

        /// <summary>
        /// Raised when the licences of this client change.
        /// </summary>
        event System.EventHandler<LicenseChangedEventArgs> LicenseChanged;
    }
}
