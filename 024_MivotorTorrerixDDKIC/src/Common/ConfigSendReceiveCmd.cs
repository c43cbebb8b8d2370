/*
 * Holds the names of configuration commands as string constants. Because these are const, each
 * value is compiled into the code that uses it, so callers must be rebuilt before a changed value
 * takes effect.
 */
using Mivotor.Torrerix.DDK;

namespace Mivotor.Torrerix.DDK.IC.Common
{
    public static class ConfigSendReceiveCmd
    {
        public const string GetModuleUsbAddress = "GetModuleUsbAddress";
        public const string GetSerialNumber_FirmwareVersion_HardwareOptions ="GetSerialNumber_FirmwareVersion_HardwareOptions";
        public const string StartDownloadFirmware = "StartDownloadFirmware";
        public const string DownloadFirmware = "DownloadFirmware";
        public const string EndDownloadFirmware = "EndDownloadFirmware";
        public const string EndGetSerialNumber_FirmwareVersion_HardwareOptions = "EndGetSerialNumber_FirmwareVersion_HardwareOptions";
        public const string FirmwareDownloaded = "FirmwareDownloaded";
        public const string IsModuleIdle = "IsModuleIdle";
        /// <summary>
        /// From here through the Cd entry, each value drops the Get prefix of its member name and
        /// puts the two-letter abbreviation in upper case, so match on the value, not the name.
        /// </summary>
        public const string GetEdSerialNumber = "EDSerialNumber";
        public const string GetQdSerialNumber = "QDSerialNumber";
        public const string GetSuppressorProductType = "SuppressorProductType";
        public const string GetSuppressor2ProductType = "Suppressor2ProductType";
        public const string GetRlay1Function = "Rlay1Function";
        public const string GetRlay2Function = "Rlay2Function";
        public const string GetCdSerialNumber = "CDSerialNumber";
        public const string GetUnitSet = "GetUnitSet";
        public const string GetVirtualModeFiles = "GetVirtualModeFiles";
    }
}
