/*
 * Seven dialog states, with DialogOk first, so it is the value 0 that an unset field holds.
 */
using System.Windows.Forms;

namespace Mivotor.Torrerix.DDK.Pump4000DriverConfig
{
  public enum DialogState
  {
    DialogOk,
    ThreadsRunning,
    VirtualFileNoLongerAvailable,
    ModuleAddressEmpty,
    FirmwareDownload,
    VirtualFileListEmpty,
    VirtualFileListError
  }
}
