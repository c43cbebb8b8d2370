using System.Collections.Generic;
using System.Linq;

namespace Mivotor.Torrerix.DDK.IC.CommonV2.Communication
{
    /// <summary>
    /// Indicates when the callback passed into AddCommand() is called.
    /// </summary>
    public enum CallbackTime
    {
        None,
        AfterSent,
        AfterReceived,
    }

    /// <summary>
    /// The types of commands: Get/Set/Control/Read/Write/Handshake
    /// </summary>
    public enum CommandType
    {
        None,
        /// <summary>
        /// From host to master firmware
        /// </summary>
        Get,
        /// <summary>
        /// From host to master firmware
        /// </summary>
        Set,
        /// <summary>
        /// From host to master firmware
        /// </summary>
        Control,
        /// <summary>
        /// From host to master firmware, initial connection to detect the current session status
        /// </summary>
        Handshake,
        /// <summary>
        /// From host to master firmware, get mass cell data
        /// </summary>
        UploadData,
        /// <summary>
        /// From host to slave firmware, firmware update
        /// </summary>
        DownloadFirmware,
        /// <summary>
        /// Response from the master firmware for an error type command
        /// </summary>
        Error,
        /// <summary>
        /// Command initiated by the slave firmware for reading from the host. This is not a host initiated command.
        /// Example: Slave firmware initiated Upload Heartbeat.
        /// </summary>
        Read,
        /// <summary>
        /// Command initiated by the slave firmware for writing to the host. This is not a host initiated command.
        /// Example: Slave firmware initiated Status Request.
        /// </summary>
        Write
    };

    /// <summary>
    /// The communication session states
    /// </summary>
    public enum CommunicationSession
    {
        /// <summary>
        /// Configuring comes first and is therefore the default session state.
        /// </summary>
        Configuring,
        Connecting,
        Connected
    };

    /// <summary>
    /// The possible error response levels that are sent by the pump firmware.
    /// </summary>
    public enum FirmwareErrorLevel
    {
        /// <summary>
        /// Unknown is zero and therefore the default level.
        /// </summary>
        Unknown,
        Info,
        Warning,
        Serious
    }

    /// <summary>
    /// Exposes the command infos a model uses.
    /// </summary>
    public interface ICommandData
    {
        IEnumerable<IFirmwareCommandInfo> CommandInfos { get; }
    }
}
