namespace Brimerel.Torrerix.Common.LicenseManagement
{
    /// <summary>
    /// The licence server, as discovery names it to this machine.
    /// </summary>
    public interface ILicenseServer
    {
        /// <summary>
        /// Asks for the licences of <paramref name="requestedFeatures"/> for a user; a program that is
        /// <paramref name="standalone"/> asks in its own name.
        /// </summary>
        ILicenseInfo RequestLicense(string userIdentification, FeatureSet requestedFeatures, bool standalone);

        /// <summary>
        /// The licences the server holds.
        /// </summary>
        LicenseManagementInformation GetInformation(LicenseManagementInformationRequest request);
    }
}
