namespace Mivotor.Torrerix.DDK.IC.Common.Communication
{
    public enum ProtocolMarkerType
    {
        /// <summary>
        /// Protocol versions 1 and 2; Marker is 0x5A.
        /// </summary>
        Protocol = 1,
        Protocol2 = 2,
        Marker = 0x5A,
    }

    /// <summary>
    /// The possible error responses that are sent by the pump firmware.
    /// The entire twelve-byte response is of the form: <02> <11> <undefined-byte> <Error> <undefined-byte x 7>
    /// </summary>
    public enum ResponseError
    {
        /// <summary>
        /// The error code is the fourth byte of the twelve-byte response; NoError is zero.
        /// </summary>
        NoError,
        InvalidParameter,
        UnknownCommand,
        ModuleInDirectControl,
        DiagnosticIsRunning,
        CalibrationIsRunning,
        CRCChecksumFailed,
        ResynchronizationOccurred,
        CommunicationBufferOverflowed,
        /// <summary>
        /// HardwareNotInstalled has the value 9.
        /// </summary>
        HardwareNotInstalled
    }

    /// <summary>
    /// The possible error responses that are sent by the pump firmware
    /// The entire response is of the form: <Error <0x01> <Command ID> <Undefined Byte> <Info: 65 bytes>
    /// </summary>
    public enum SerialPortResponseError
    {
        /// <summary>
        /// Values are set explicitly, so they match firmware codes rather than member order.
        /// </summary>
        UnknownError = 0,
        InvalidParameter = 1,
        UnknownCommand = 2,
        InvalidState = 3,
        DiagnosticIsRunning = 4,
        CalibrationIsRunning = 5,
        CRCChecksumFailed = 6
    }

    public enum SerialPortSystemCmdType
    {
        /// <summary>
        /// The mode (read/write/control/download) of the command, second byte of the command
        /// </summary>
        Read = 0x01,
        /// <summary>
        /// Write, Control and Download follow Read as 0x02, 0x03 and 0x04; Error is 0x0F.
        /// </summary>
        Write,
        Control,
        Download,
        Error = 0x0F
    }

    public enum SystemCmdType
    {
        /// <summary>
        /// The mode (control/upload/download/group) of the command, second byte of the command
        /// </summary>
        Control = 0x01,
        /// <summary>
        /// Upload, Download and Group follow Control as 0x02, 0x03 and 0x04.
        /// </summary>
        Upload,
        Download,
        Group,
        Error = 0x0F
    }

    public enum UploadMassCommandId
    {
        /// <summary>
        /// Identifiers for bulk data uploads from detector cells.
        /// </summary>
        GetCDCellConductivityData = 0x0000,
        GetEDCellIntegratedData = 0x0001,
        GetEDCellRawData = 0x0002,
        GetQDData = 0x0003
    };
}
