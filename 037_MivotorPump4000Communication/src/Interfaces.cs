/*
 * Defines the two-way contract between a pump driver and its communication layer. The driver
 * implements the callback interface and is handed to Attach. The communication object then
 * connects, sends packages and runs firmware downloads, calling back for configuration, send-queue
 * processing, auditing and hex file handling. The enums carry command results, whether the link
 * talks to firmware or bootloader, and the stages of a firmware download.
 */
using Mivotor.Torrerix.Symbols;
using Mivotor.Pump4000Utils;
using Mivotor.Torrerix.CmUsbTcpCommImp;

namespace Mivotor.Pump4000Communication
{
    public delegate void Pump4000CommCallback(Pump4000ComPackage cmd);

    public interface IPump4000_DriverCallbacks
    {
        ConfigurationParser Configuration { get; }
        string USBAddress { get; }

        void TriggerNoMoreData();
        void TriggerForceDisconnect();
        void TriggerProcessSendQueue();
        void PumpViewCommand(string cmd);

        void AuditMessage(AuditLevel level, string message);
        void OnSendResponse( Pump4000ComPackage cmd );
        /// <summary>
        /// Implementations return the product and version for the named file through the out
        /// parameters, working on the srec object passed in.
        /// </summary>
        void OpenHexFile(string filename, MScanSRecHexFile srec, out string product, out string version);
        void DumpWithTime(string line, params object[] args);
    }

    public interface IPump4000_Communication
    {
        /// <summary>
        /// Attach gives the communication object the callback target it reports to; Detach ends
        /// that link.
        /// </summary>
        void Attach(IPump4000_DriverCallbacks drv);
        void Detach();

        void Connect();
        void Disconnect();

        void Send(Pump4000ComPackage cmd);
        void PerformDownload(string filename);

        EFirmwareDownloadStatus EFirmwareDownloadStatus{get;}
        ConnectedWith ConnectedWithInstance{get;}
    }

    public enum ECommunicationResults
    {
        Unknown,
        Ok,
        Busy,
        Error,
        Corrupt,
        Data        // data returned unasked from pump
    }
    public enum ConnectedWith
    {
        Unknown,
        Firmware,
        Bootloader
    }

    internal enum DownloadCompleteStatus
    {
        NotSendYet,
        Sent,
        GotBusy,
        GotOk,
        GotError,
    }

    /// <summary>
    /// Stages a link moves through, from no connection, through waiting for the bootloader and
    /// downloading, to waiting for the new firmware to start.
    /// </summary>
    public enum EFirmwareDownloadStatus
    {
        Disconnected,
        CanSendCommands,
        FirmwareDownloadPending,
        FirmwareDownloadWaitForBootloader,
        FirmwareDownloadBootloaderOnline,
        FirmwareDownloadDownloadFirmware,
        FirmwareDownloadWaitForFirmwareStart

    }
}
