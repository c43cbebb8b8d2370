namespace Brimerel.Torrerix.Common.LicenseManagement
{
    public sealed class LicenseInfo : ILicenseInfo
    {
        public LicenseInfo(LicenseError licenseError)
        {
            LicenseError = licenseError;
        }

        public LicenseError LicenseError { get; private set; }
    }
}
