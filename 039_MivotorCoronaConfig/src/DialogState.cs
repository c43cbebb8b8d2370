/*
 * Seven dialog outcome codes: one success value and six conditions, such as running threads.
 */
namespace Mivotor.Corona.Config {
    public enum DialogState {
        DialogOk,
        ThreadsRunning,
        VirtualFileNoLongerAvailable,
        SerialNumberEmpty,
        FirmwareDownload,
        VirtualFileListEmpty,
        VirtualFileListError
    }
}
