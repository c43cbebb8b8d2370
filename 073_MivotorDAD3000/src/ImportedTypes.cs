// Types of the symbol-constants and firmware-updater libraries that the driver names; their assemblies are not among the parts.
namespace CmSymbols
{
}

namespace Mivotor.Torrerix.USB
{
    /// <summary>An object that parses the responses of a USB module.</summary>
    internal interface IResponseParser { }

    /// <summary>Error codes the firmware updater of a USB module reports.</summary>
    internal enum UpdaterErrorCodes
    {
        /// <summary>The boot loader found the device on a USB 1 port, too slow for a download.</summary>
        BldUsbOneDetected = 1
    }
}
