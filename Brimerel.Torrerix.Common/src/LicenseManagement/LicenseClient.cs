using Mivotor.Torrerix.Discovery.Client;

namespace Brimerel.Torrerix.Common.LicenseManagement
{
    /// <summary>
    /// The licence client of a program: it asks the licence server that discovery names.
    /// </summary>
    public partial class LicenseClient : ILicenseClient
    {
        private readonly bool m_Standalone;

        public LicenseClient()
            : this(false)
        {
        }

        /// <param name="standalone">True for a program that asks for licences in its own name, not in the
        /// name of a running console.</param>
        public LicenseClient(bool standalone)
        {
            m_Standalone = standalone;
        }

        public ILicenseInfo GetLicense(string userIdentification, FeatureSet requestedFeatures)
        {
            ILicenseServer server = DiscoveryAccess.Instance.GetService<ILicenseServer>();
            if (server == null)
            {
                throw new LicenseException("No licence server is available.");
            }
            return server.RequestLicense(userIdentification, requestedFeatures, m_Standalone);
        }

        public ILicenseInfo GetLicense(string userIdentification, FeatureSet requestedFeatures, bool startup)
        {
            return GetLicense(userIdentification, requestedFeatures);
        }

        public LicenseManagementInformation GetInformation(LicenseManagementInformationRequest request)
        {
            ILicenseServer server = DiscoveryAccess.Instance.GetService<ILicenseServer>();
            if (server == null)
            {
                throw new LicenseException("No licence server is available.");
            }
            return server.GetInformation(request);
        }

        public event System.EventHandler<LicenseChangedEventArgs> LicenseChanged;
    }
}
