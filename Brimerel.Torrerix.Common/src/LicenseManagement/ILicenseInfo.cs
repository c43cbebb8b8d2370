namespace Brimerel.Torrerix.Common.LicenseManagement
{
    /// <summary>
    /// The licence server's answer to a request.
    /// </summary>
    public interface ILicenseInfo
    {
        LicenseError LicenseError { get; }
    }
}
