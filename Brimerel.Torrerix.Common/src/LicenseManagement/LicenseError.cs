namespace Brimerel.Torrerix.Common.LicenseManagement
{
    /// <summary>
    /// Why a licence was not granted.
    /// </summary>
    public enum LicenseError
    {
        None,
        NotGranted
    }
}
