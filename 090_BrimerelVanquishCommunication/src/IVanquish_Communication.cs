using System;
using System.Linq;
using Brimerel.Vanquish.Utils;
using Mivotor.Torrerix.CmUsbTcpCommImp;

namespace Brimerel.Vanquish.Communication
{
    /// <summary>
    /// if a listener is defined to start Firmware download, Connect instance automatically without sending handshake.
    /// </summary>
    public enum ConnectedWith
    {
        /// <summary>
        /// Connection state with bootloader or firmware unknown yet.
        /// </summary>
        Unknown,
        /// <summary>
        /// Is connected with firmware, where regular communication is possible.
        /// </summary>
        Firmware,
        /// <summary>
        /// Is connected with bootloader, where firmware download is possible.
        /// </summary>
        Bootloader
    }


    /// <summary>
    /// None is 0, so a default or unset value means no encoding.
    /// </summary>
    public enum CommunicationEncoding
    {
        None = 0,
        Utf8 = 1
    }

    /// <summary>
    /// Enum containing possible Firmware download status.
    /// </summary>
    public enum EFirmwareDownloadStatus
    {
        /// <summary>
        /// No instance connected.
        /// </summary>
        Disconnected,
        /// <summary>
        /// Can send commands to device.
        /// </summary>
        CanSendCommands,
        /// <summary>
        /// Firmware download Pending.
        /// </summary>
        FirmwareDownloadPending,
        /// <summary>
        /// Firmware download waiting to switch instance to bootloader state.
        /// </summary>
        FirmwareDownloadWaitForBootloader,
        /// <summary>
        /// Bootloader online, firmware download can be started.
        /// </summary>
        FirmwareDownloadBootloaderOnline,
        /// <summary>
        /// Firmware Download is running.
        /// </summary>
        FirmwareDownloadDownloadFirmware,
        /// <summary>
        /// Waiting for start of firmware.
        /// </summary>
        FirmwareDownloadWaitForFirmwareStart
    }

    /// <summary>
    /// Notification about a PumpView client connecting or disconnecting.
    /// </summary>
    public delegate void PumpViewConnectStatusChange();

    /// <summary>
    /// Notification about a command received from a PumpView client.
    /// </summary>
    public delegate void GotPumpViewCommand(string cmdStr);


    /// <summary>
    /// the callback interface has to be implemented by the creator of the Communication object
    /// </summary>
    public interface IVanquish_DriverCallbacks
    {
        /// <summary>
        /// These two members have no documentation, and the shown code assigns them no meaning.
        /// </summary>
        String USBAddress { get; }
        String DeviceID { get; }                              

        /// <summary>
        /// Called by communication, if serial port reports not more data.
        /// </summary>
        void TriggerNoMoreData();
        
        /// <summary>
        /// Called by communication, if serial port reports forced disconnection from driver.
        /// </summary>
        void TriggerForceDisconnect();

        /// <summary>
        /// Triggers driver to send next command in queue.
        /// </summary>
        void TriggerProcessSendQueue();
        
        /// <summary>
        /// Delivers an audit message to driver.
        /// </summary>
        void AuditMessage(Mivotor.Torrerix.Symbols.AuditLevel level, String message);
        
        /// <summary>
        /// Delivers command response package to driver.
        /// </summary>
        /// <param name="cmd">Response package.</param>
        void OnSendResponse(VanquishCommPackage cmd);

        /// <summary>
        /// Dump to Chrom's log File (if log file is turned on)
        /// </summary>
        void DumpWithTime(string line, params Object[] args);
        /// <summary>
        /// Register VF file to insert into method component parameter and get version header for versionCheck.
        /// </summary>
        /// <param name="filename">File name of file to open.</param>
        /// <param name="srec">MScanSRecHexFile class instance file from FW DL library to keep file reference.</param>
        void OpenHexFile(String filename, MScanSRecHexFile srec, out String product, out String version);

        /// <summary>
        /// Returns if PumpView is activated or not
        /// </summary>
        Boolean ActivatePumpView { get; }

        /// <summary>
        /// Receives a text command from PumpView; presumably this is fed by the PumpViewGotCommand
        /// event of PumpViewPlugin, which is raised once for each non-empty LF-terminated line.
        /// </summary>
        void PumpViewCommand(string cmd);
    }

    /// <summary>
    /// the callback interface has to be implemented by the creator of the Communication object
    /// </summary>
    public interface IVanquish_DriverCallbacksTcpIp : IVanquish_DriverCallbacks
    {
        /// <summary>
        /// IP address of device.
        /// </summary>
        String IPAddress { get; }
        /// <summary>
        /// IP port of device.
        /// </summary>
        Int32 Port { get; }
        /// <summary>
        /// Friendly name of device, used for file transfer, optional.
        /// </summary>
        String FriendlyName { get; }
    }

    /// <summary>
    /// Interface implemented in Communication library, instance created by drivers to communicate with VanquishDevice for send/receive commands and firmware download.
    /// </summary>
    public interface IVanquish_Communication
    {
        /// <summary>
        /// Attach instance to drivers callback interface to get notifications about messages, responses etc.
        /// </summary>
        /// <param name="drv">Driver callback interface.</param>
        void Attach(IVanquish_DriverCallbacks drv);

        /// <summary>
        /// Detach instance from driver.
        /// </summary>
        void Detach();

        /// <summary>
        /// Connect to Device.
        /// </summary>
        void Connect();

        /// <summary>
        /// Disconnect from Device.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Send Command to device.
        /// </summary>
        /// <param name="cmd">Command package.</param>
        void Send(VanquishCommPackage cmd);
            
        /// <summary>
        /// Perform firmware download to device.
        /// </summary>
        /// <param name="filename">Firmware file name.</param>
        void PerformDownload(String filename);

        /// <summary>
        /// Get current firmware download status.
        /// </summary>
        EFirmwareDownloadStatus EFirmwareDownloadStatus { get; }

        /// <summary>
        /// Get if we are connected with bootoloader (download allowed) or firmware (with bootloader '1!' command only)
        /// </summary>
        ConnectedWith ConnectedWithInstance { get; }

    }
}
