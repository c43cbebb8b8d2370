using System;

namespace Brimerel.Torrerix.Sdk.Interfaces.Licensing
{
    /// <summary>Carries the new licence state of ILicenseClient.LicenseChanged.</summary>
    public class LicenseChangedEventArgs : EventArgs
    {
        public LicenseChangedEventArgs(ILicenseInfo licenseInfo)
        {
            LicenseInfo = licenseInfo;
        }

        /// <summary>The licence as it stands after the change.</summary>
        public ILicenseInfo LicenseInfo { get; private set; }
    }
}
