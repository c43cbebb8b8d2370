/*
 * Defines two enums with fixed numeric values: BrowseState's three ordered steps and DialogState's
 * outcomes.
 */
namespace Mivotor.Torrerix.DDK.DriverConfig
{
    public enum BrowseState
    {
        Begin = 0,
        Poll = 1,
        End = 2,
    }

    public enum DialogState
    {
        /// <summary>
        /// Being zero, DialogOk is what an unset DialogState field holds.
        /// </summary>
        DialogOk = 0,
        ThreadsRunning = 1,
        VirtualFileNoLongerAvailable = 2,
        ModuleAddressEmpty = 3,
        FirmwareDownload = 4,
        VirtualFileListEmpty = 5,
        VirtualFileListError = 6
    }
}
