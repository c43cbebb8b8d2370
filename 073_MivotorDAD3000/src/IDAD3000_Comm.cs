namespace Mivotor.DAD3000
{
    /// <summary>
    /// Communication interface with software commands and
    /// firmware download methods.
    /// </summary>
    internal interface IDAD3000_Comm
    {
        /// <summary>
        /// Binds this channel to the driver it reports to; Detach undoes the binding.
        /// </summary>
        void Attach(Driver drv);
        void Detach();
        void Connect();
        void Disconnect();
        void Send(string id);
        void Send(string id, int value);
        void Send(string id, string value);
        /// <summary>
        /// Reads the firmware version from a hex file, before PerformDownload sends it.
        /// </summary>
        string FirmwareVersionHexFile(string filename);
        string FirmwareProductTag(string filename);
        void PerformDownload(string filename);
    }
}
