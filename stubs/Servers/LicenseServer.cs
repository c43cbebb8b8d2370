// Stand-in for the licence server: it refuses every request; no program gets a licence from it.
using Brimerel.Torrerix.Common.LicenseManagement;

namespace Stubs.Servers
{
    public sealed class LicenseServer : ILicenseServer
    {
        public ILicenseInfo RequestLicense(string userIdentification, FeatureSet requestedFeatures, bool standalone)
        {
            return new LicenseInfo(LicenseError.NotGranted);
        }

        public LicenseManagementInformation GetInformation(LicenseManagementInformationRequest request)
        {
            return new LicenseManagementInformation(null);
        }
    }
}
