namespace Brimerel.Torrerix.Common.LicenseManagement
{
    /// <summary>
    /// Asks the licence server for the licences a program needs.
    /// </summary>
    public interface ILicenseClient
    {
        /// <exception cref="LicenseException">No licence server can be reached.</exception>
        ILicenseInfo GetLicense(string userIdentification, FeatureSet requestedFeatures);
    }
}
