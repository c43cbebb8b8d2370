using Mivotor.Torrerix.DDK.IC.CDM.Config;

namespace Mivotor.Torrerix.DDK.IC.CDM
{
    /// <summary>
    /// What the driver's messages call the driver.
    /// </summary>
    internal static class DriverInfo
    {
        /// <summary>The driver's ID, which is also the name a new CDM device gets.</summary>
        public static readonly string FriendlyName = ConfigDriver.Id;
    }
}
