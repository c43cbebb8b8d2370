/*
 * Declares string constants, each equal to its own name, so every command identifier has one
 * shared spelling that other code can use and compare against.
 */
namespace Mivotor.Torrerix.ASE350Common
{
    public class ASE350SendReceiveCmd
    {
        public const string GetModuleUSBAddress = "GetModuleUSBAddress";
        public const string GetSerialNoAndFirmwareVersion = "GetSerialNoAndFirmwareVersion";
        public const string StartDownloadFirmware = "StartDownloadFirmware";
        public const string DownloadFirmware = "DownloadFirmware";
        public const string EndDownloadFirmware = "EndDownloadFirmware";
        public const string EndGetSerialNoAndFirmwareVersion = "EndGetSerialNoAndFirmwareVersion";
        public const string FirmwareDownloaded = "FirmwareDownloaded";
        public const string IsModuleIdle = "IsModuleIdle";
    }
}
