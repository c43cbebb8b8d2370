namespace Mivotor.CouloChemIII.Config
{
    /// <summary>
    /// Represents the dialog for closing
    /// </summary>
    public enum DialogState
    {
        /// <summary>
        /// normal close
        /// </summary>
        DialogOk = 0,
        /// <summary>
        /// threads are still running, no close allowed
        /// </summary>
        ThreadsRunning = 1,
        /// <summary>
        /// virtual file is no longer available
        /// </summary>
        VirtualFileNoLongerAvailable = 2,
        /// <summary>
        /// serial number is not allowed to be empty
        /// </summary>
        SerialNumberEmpty = 3,
        /// <summary>
        /// no firmware available
        /// </summary>
        FirmwareDownload = 4,
        /// <summary>
        /// Virtual file list is empty. switch back to simulation mode off
        /// </summary>
        VirtualFileListEmpty = 5,
        /// <summary>
        /// Virtual file list error. switch back to simulation mode off
        /// </summary>
        VirtualFileListError = 6
    }
}
