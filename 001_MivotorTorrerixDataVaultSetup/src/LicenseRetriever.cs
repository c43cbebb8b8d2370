using System;
using System.Collections.Generic;
using Brimerel.Torrerix.Common.LicenseManagement;
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.Common.UserManagement.Logon;

namespace Mivotor.Torrerix.DataVaultSetup
{
    /// <summary>
    /// Asks the licence server which features of the data management are licensed.
    /// </summary>
    internal sealed class LicenseRetriever : IDisposable
    {
        private static readonly string[] s_Features = { "ComplianceTools" };
        private readonly ILicenseClient m_Client;

        public LicenseRetriever()
            : this(ServiceLocator.GetService<ILicenseClient>())
        {
        }

        public LicenseRetriever(ILicenseClient client)
        {
            m_Client = client;
        }

        /// <summary>
        /// Reads the licensed features into <paramref name="summary"/> unless it holds them already; a refusal or a
        /// failure leaves it null and sets <paramref name="error"/>.
        /// </summary>
        public void GetLicenseFeatures(ref LicenseSummary summary, ref Exception error)
        {
            if (summary != null)
            {
                return;
            }
            try
            {
                ILicenseInfo license = m_Client.GetLicense(LogonData.IsLoggedOn ? LogonData.LoggedOnUser.Name : Environment.UserName, new FeatureSet(s_Features));
                if (license.LicenseError != LicenseError.None)
                {
                    throw new LicenseException("The licence server refused the licence: " + license.LicenseError + ".");
                }
                var granted = new List<FeatureLicense>();
                foreach (string feature in s_Features)
                {
                    granted.Add(new FeatureLicense(feature, 1));
                }
                summary = new LicenseSummary(granted);
                error = null;
            }
            catch (Exception ex)
            {
                summary = null;
                error = ex;
            }
        }

        public void Dispose()
        {
        }
    }
}
