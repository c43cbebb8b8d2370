/*
 * Connects the driver framework to a CDMDevice and turns numeric firmware error codes into
 * localized, leveled audit messages. The constructor builds a firmware-ID emulator and a
 * communication object. The Configuration setter stores the parsed config, which Init reads. Init
 * then creates m_CDM, registers it as a symbol group and installs event handlers and the emulator.
 * Most interface members forward to m_CDM, so they need Init to have run first. Firmware errors
 * from the communication event or from ICDMDriver.HandleFirmwareError all pass through
 * HandleError, which throttles, looks up s_Errors, adds tag identity and then audits or aborts.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Globalization;

using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK.IC.Common;
using Mivotor.Torrerix.DDK.IC.Common.Communication;
using Mivotor.Torrerix.DDK.IC.CommonV2;
using Mivotor.Torrerix.DDK.IC.CommonV2.Communication;
using Mivotor.Torrerix.DDK.IC.CDM.Config;

#endregion Using directives




namespace Mivotor.Torrerix.DDK.IC.CDM
{
  /// <summary>
  /// CDM driver class inherits the base class DriverBase. The class provides extension and implementation of abstract methods prescribed
  /// in the base class (such as registration functions for symbol groups and commands). In addition the driver class provide implementations
  /// for generic (such as IDriver) interfaces as well as some functionality for the CDMDevice.
  /// </summary>
  [DriverID("CDM")]
  public sealed class CDMDriver : DriverBase, IDriver, ICDMDriver, IDriverSendReceive, IDriverStates
  {
#region Members

    /// <summary>
    /// Parsed driver configuration; null until IDriver.Configuration is set, and Init reads
    /// m_ConfigDriver.ConfigCDM, so the setter must run before Init.
    /// </summary>
    private ConfigDriver m_ConfigDriver;
    /// <summary>
    /// Maps a raw firmware error code to the UTC time it was last seen; HandleError only reads or
    /// writes it for RfidCommandWhenNotReady, to throttle repeated audits of that code.
    /// </summary>
    private readonly Dictionary<int, DateTime> m_ErrorCodesDateTimes = new Dictionary<int, DateTime>();

    // Device
    private CDMDevice m_CDM;

    #endregion




#region Firmware error codes
    /// <summary>
    /// Firmware error codes
    /// </summary>
    public enum ErrorCode
    {
      /// <summary>
      /// HandleError casts error.Code straight to this enum, so each value must equal the number
      /// the firmware reports; a code with no member here still casts, but ToString then yields
      /// just the digits.
      /// </summary>
      I2C_Bus_Serious_Problem = 1,
      MemoryLocalAllocationForFlashIsTooSmall = 2,
      MemoryFlashResetToDefaults = 3,
      ThermalCompartmentDoorIsOpened = 4,
      ThermalCompartmentDoorIsClosed = 5,
      ColumnHeaterDoorIsOpened = 6,
      ColumnHeaterDoorClosed = 7,
      /// <summary>
      /// Some numbers (for example 8, 9, 14, 42 and 47) have no member; such codes miss s_Errors
      /// and fall back to HandleErrorByFirmwareSeverity.
      /// </summary>
      RfidTags_AreNotFound = 10,
      RfidWriteFailedCheckTagOrientation = 11,
      RfidReadFailedCheckTagOrientation = 12,
      RfidUserDataAccessFailed = 13,
      RfidCommandWhenNotReady = 15,
      /// <summary>
      /// Tags 01 to 25 take consecutive values 16 to 40; HandleError turns a code into a zero-based
      /// tag index by subtracting the block's first value, so each of the four per-tag blocks must
      /// stay contiguous and in tag order.
      /// </summary>
      RfidTag01ChecksumError = 16,
      RfidTag02ChecksumError = 17,
      RfidTag03ChecksumError = 18,
      RfidTag04ChecksumError = 19,
      RfidTag05ChecksumError = 20,
      RfidTag06ChecksumError = 21,
      RfidTag07ChecksumError = 22,
      RfidTag08ChecksumError = 23,
      RfidTag09ChecksumError = 24,
      RfidTag10ChecksumError = 25,
      RfidTag11ChecksumError = 26,
      RfidTag12ChecksumError = 27,
      RfidTag13ChecksumError = 28,
      RfidTag14ChecksumError = 29,
      RfidTag15ChecksumError = 30,
      RfidTag16ChecksumError = 31,
      RfidTag17ChecksumError = 32,
      RfidTag18ChecksumError = 33,
      RfidTag19ChecksumError = 34,
      RfidTag20ChecksumError = 35,
      RfidTag21ChecksumError = 36,
      RfidTag22ChecksumError = 37,
      RfidTag23ChecksumError = 38,
      RfidTag24ChecksumError = 39,
      RfidTag25ChecksumError = 40,
      RfidWriteIsAborted = 41,
      RfidScanIsAborted = 43,
      RfidPowerSenseTimedOut = 44,
      RfidAntennaTuningFailed = 45,
      RfidReaderInitializationFailed = 46,
      FirmwareLostCommunicationWithDriver = 48,
      /// <summary>
      /// Second per-tag block, 49 to 73; for example code 53 gives tag index 53 - 49 = 4, the fifth
      /// tag.
      /// </summary>
      RfidTag01TypeNotRecognized = 49,
      RfidTag02TypeNotRecognized = 50,
      RfidTag03TypeNotRecognized = 51,
      RfidTag04TypeNotRecognized = 52,
      RfidTag05TypeNotRecognized = 53,
      RfidTag06TypeNotRecognized = 54,
      RfidTag07TypeNotRecognized = 55,
      RfidTag08TypeNotRecognized = 56,
      RfidTag09TypeNotRecognized = 57,
      RfidTag10TypeNotRecognized = 58,
      RfidTag11TypeNotRecognized = 59,
      RfidTag12TypeNotRecognized = 60,
      RfidTag13TypeNotRecognized = 61,
      RfidTag14TypeNotRecognized = 62,
      RfidTag15TypeNotRecognized = 63,
      RfidTag16TypeNotRecognized = 64,
      RfidTag17TypeNotRecognized = 65,
      RfidTag18TypeNotRecognized = 66,
      RfidTag19TypeNotRecognized = 67,
      RfidTag20TypeNotRecognized = 68,
      RfidTag21TypeNotRecognized = 69,
      RfidTag22TypeNotRecognized = 70,
      RfidTag23TypeNotRecognized = 71,
      RfidTag24TypeNotRecognized = 72,
      RfidTag25TypeNotRecognized = 73,
      /// <summary>
      /// Third per-tag block, 74 to 98, handled by the same subtraction in HandleError.
      /// </summary>
      RfidTag01UserDataReadError = 74,
      RfidTag02UserDataReadError = 75,
      RfidTag03UserDataReadError = 76,
      RfidTag04UserDataReadError = 77,
      RfidTag05UserDataReadError = 78,
      RfidTag06UserDataReadError = 79,
      RfidTag07UserDataReadError = 80,
      RfidTag08UserDataReadError = 81,
      RfidTag09UserDataReadError = 82,
      RfidTag10UserDataReadError = 83,
      RfidTag11UserDataReadError = 84,
      RfidTag12UserDataReadError = 85,
      RfidTag13UserDataReadError = 86,
      RfidTag14UserDataReadError = 87,
      RfidTag15UserDataReadError = 88,
      RfidTag16UserDataReadError = 89,
      RfidTag17UserDataReadError = 90,
      RfidTag18UserDataReadError = 91,
      RfidTag19UserDataReadError = 92,
      RfidTag20UserDataReadError = 93,
      RfidTag21UserDataReadError = 94,
      RfidTag22UserDataReadError = 95,
      RfidTag23UserDataReadError = 96,
      RfidTag24UserDataReadError = 97,
      RfidTag25UserDataReadError = 98,
      /// <summary>
      /// Fourth per-tag block, 99 to 123; 123 - 99 = 24 is the largest index any block can produce.
      /// </summary>
      RfidTag01UserDataWriteError = 99,
      RfidTag02UserDataWriteError = 100,
      RfidTag03UserDataWriteError = 101,
      RfidTag04UserDataWriteError = 102,
      RfidTag05UserDataWriteError = 103,
      RfidTag06UserDataWriteError = 104,
      RfidTag07UserDataWriteError = 105,
      RfidTag08UserDataWriteError = 106,
      RfidTag09UserDataWriteError = 107,
      RfidTag10UserDataWriteError = 108,
      RfidTag11UserDataWriteError = 109,
      RfidTag12UserDataWriteError = 110,
      RfidTag13UserDataWriteError = 111,
      RfidTag14UserDataWriteError = 112,
      RfidTag15UserDataWriteError = 113,
      RfidTag16UserDataWriteError = 114,
      RfidTag17UserDataWriteError = 115,
      RfidTag18UserDataWriteError = 116,
      RfidTag19UserDataWriteError = 117,
      RfidTag20UserDataWriteError = 118,
      RfidTag21UserDataWriteError = 119,
      RfidTag22UserDataWriteError = 120,
      RfidTag23UserDataWriteError = 121,
      RfidTag24UserDataWriteError = 122,
      RfidTag25UserDataWriteError = 123,
      /// <summary>
      /// The codes from 9991 to 9999 map to message texts from the Common.Properties.Error
      /// resources rather than the CDM firmware resources.
      /// </summary>
      InvalidParameter = 9991,
      UnknownCommand = 9992,
      ModuleInDirectControl = 9993,
      DiagnosticIsRunning = 9994,
      CalibrationIsRunning = 9995,
      CRCChecksumFailed = 9996,
      ResynchronizationOccurred = 9997,
      CommunicationBufferOverflowed = 9998,
      HardwareNotInstalled = 9999
    }

    /// <summary>
    /// Fixed table from error code to message text and driver severity, and every ErrorCode member
    /// has one entry. All per-tag codes in a block share one base text, to which HandleError
    /// prefixes the tag's identity. Only codes 1 and 2 use AbortBatch, which makes HandleError
    /// throw; the table uses no Ignore or AbortInjection entries. The initializer calls Add, so a
    /// duplicate key would throw when the type initializes.
    /// </summary>
    private static readonly Dictionary<ErrorCode, DriverError> s_Errors = new Dictionary<ErrorCode, DriverError>
    {
      { ErrorCode.I2C_Bus_Serious_Problem,                    new DriverError(Properties.FirmwareError.I2C_Bus_Serious_Problem,                      DriverErrorLevel.AbortBatch) },
      { ErrorCode.MemoryLocalAllocationForFlashIsTooSmall,    new DriverError(Properties.FirmwareError.MemoryLocalAllocationForFlashIsTooSmall,      DriverErrorLevel.AbortBatch) },
      { ErrorCode.MemoryFlashResetToDefaults,                 new DriverError(Properties.FirmwareError.MemoryFlashResetToDefaults,                   DriverErrorLevel.Warning) },
      { ErrorCode.ThermalCompartmentDoorIsOpened,             new DriverError(Properties.FirmwareError.ThermalCompartment_DoorIsOpened,              DriverErrorLevel.Message) },
      { ErrorCode.ThermalCompartmentDoorIsClosed,             new DriverError(Properties.FirmwareError.ThermalCompartment_DoorIsClosed,              DriverErrorLevel.Message) },
      { ErrorCode.ColumnHeaterDoorIsOpened,                   new DriverError(Properties.FirmwareError.ColumnHeater_DoorIsOpened,                    DriverErrorLevel.Warning) },
      { ErrorCode.ColumnHeaterDoorClosed,                     new DriverError(Properties.FirmwareError.ColumnHeater_DoorClosed,                      DriverErrorLevel.Message) },
      { ErrorCode.RfidTags_AreNotFound,                       new DriverError(Properties.FirmwareError.RFID_Tags_AreNotFound,                        DriverErrorLevel.Warning) },
      { ErrorCode.RfidWriteFailedCheckTagOrientation,         new DriverError(Properties.FirmwareError.RFID_WriteFailedCheckTagOrientation,          DriverErrorLevel.Warning) },
      { ErrorCode.RfidReadFailedCheckTagOrientation,          new DriverError(Properties.FirmwareError.RFID_ReadFailedCheckTagOrientation,           DriverErrorLevel.Warning) },
      { ErrorCode.RfidUserDataAccessFailed,                   new DriverError(Properties.FirmwareError.RFID_UserDataAccessFailed,                    DriverErrorLevel.Warning) },
      { ErrorCode.RfidCommandWhenNotReady,                    new DriverError(Properties.FirmwareError.RFID_CommandWhenNotReady,                     DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag01ChecksumError,                     new DriverError(Properties.FirmwareError.RFID_Tag_ChecksumError,                       DriverErrorLevel.Service) },
      { ErrorCode.RfidTag02ChecksumError,                     new DriverError(Properties.FirmwareError.RFID_Tag_ChecksumError,                       DriverErrorLevel.Service) },
      { ErrorCode.RfidTag03ChecksumError,                     new DriverError(Properties.FirmwareError.RFID_Tag_ChecksumError,                       DriverErrorLevel.Service) },
      { ErrorCode.RfidTag04ChecksumError,                     new DriverError(Properties.FirmwareError.RFID_Tag_ChecksumError,                       DriverErrorLevel.Service) },
      { ErrorCode.RfidTag05ChecksumError,                     new DriverError(Properties.FirmwareError.RFID_Tag_ChecksumError,                       DriverErrorLevel.Service) },
      { ErrorCode.RfidTag06ChecksumError,                     new DriverError(Properties.FirmwareError.RFID_Tag_ChecksumError,                       DriverErrorLevel.Service) },
      { ErrorCode.RfidTag07ChecksumError,                     new DriverError(Properties.FirmwareError.RFID_Tag_ChecksumError,                       DriverErrorLevel.Service) },
      { ErrorCode.RfidTag08ChecksumError,                     new DriverError(Properties.FirmwareError.RFID_Tag_ChecksumError,                       DriverErrorLevel.Service) },
      { ErrorCode.RfidTag09ChecksumError,                     new DriverError(Properties.FirmwareError.RFID_Tag_ChecksumError,                       DriverErrorLevel.Service) },
      { ErrorCode.RfidTag10ChecksumError,                     new DriverError(Properties.FirmwareError.RFID_Tag_ChecksumError,                       DriverErrorLevel.Service) },
      { ErrorCode.RfidTag11ChecksumError,                     new DriverError(Properties.FirmwareError.RFID_Tag_ChecksumError,                       DriverErrorLevel.Service) },
      { ErrorCode.RfidTag12ChecksumError,                     new DriverError(Properties.FirmwareError.RFID_Tag_ChecksumError,                       DriverErrorLevel.Service) },
      { ErrorCode.RfidTag13ChecksumError,                     new DriverError(Properties.FirmwareError.RFID_Tag_ChecksumError,                       DriverErrorLevel.Service) },
      { ErrorCode.RfidTag14ChecksumError,                     new DriverError(Properties.FirmwareError.RFID_Tag_ChecksumError,                       DriverErrorLevel.Service) },
      { ErrorCode.RfidTag15ChecksumError,                     new DriverError(Properties.FirmwareError.RFID_Tag_ChecksumError,                       DriverErrorLevel.Service) },
      { ErrorCode.RfidTag16ChecksumError,                     new DriverError(Properties.FirmwareError.RFID_Tag_ChecksumError,                       DriverErrorLevel.Service) },
      { ErrorCode.RfidTag17ChecksumError,                     new DriverError(Properties.FirmwareError.RFID_Tag_ChecksumError,                       DriverErrorLevel.Service) },
      { ErrorCode.RfidTag18ChecksumError,                     new DriverError(Properties.FirmwareError.RFID_Tag_ChecksumError,                       DriverErrorLevel.Service) },
      { ErrorCode.RfidTag19ChecksumError,                     new DriverError(Properties.FirmwareError.RFID_Tag_ChecksumError,                       DriverErrorLevel.Service) },
      { ErrorCode.RfidTag20ChecksumError,                     new DriverError(Properties.FirmwareError.RFID_Tag_ChecksumError,                       DriverErrorLevel.Service) },
      { ErrorCode.RfidTag21ChecksumError,                     new DriverError(Properties.FirmwareError.RFID_Tag_ChecksumError,                       DriverErrorLevel.Service) },
      { ErrorCode.RfidTag22ChecksumError,                     new DriverError(Properties.FirmwareError.RFID_Tag_ChecksumError,                       DriverErrorLevel.Service) },
      { ErrorCode.RfidTag23ChecksumError,                     new DriverError(Properties.FirmwareError.RFID_Tag_ChecksumError,                       DriverErrorLevel.Service) },
      { ErrorCode.RfidTag24ChecksumError,                     new DriverError(Properties.FirmwareError.RFID_Tag_ChecksumError,                       DriverErrorLevel.Service) },
      { ErrorCode.RfidTag25ChecksumError,                     new DriverError(Properties.FirmwareError.RFID_Tag_ChecksumError,                       DriverErrorLevel.Service) },
      { ErrorCode.RfidWriteIsAborted,                         new DriverError(Properties.FirmwareError.RFID_WriteIsAborted,                          DriverErrorLevel.Warning) },
      { ErrorCode.RfidScanIsAborted,                          new DriverError(Properties.FirmwareError.RFID_ScanIsAborted,                           DriverErrorLevel.Warning) },
      { ErrorCode.RfidPowerSenseTimedOut,                     new DriverError(Properties.FirmwareError.RFID_PowerSenseTimedOut,                      DriverErrorLevel.Service) },
      { ErrorCode.RfidAntennaTuningFailed,                    new DriverError(Properties.FirmwareError.RFID_AntennaTuningFailed,                     DriverErrorLevel.Service) },
      { ErrorCode.RfidReaderInitializationFailed,             new DriverError(Properties.FirmwareError.RFID_ReaderInitializationFailed,              DriverErrorLevel.Warning) },
      { ErrorCode.FirmwareLostCommunicationWithDriver,        new DriverError(Properties.FirmwareError.FirmwareLostCommunicationWithDriver,         DriverErrorLevel.Service) },
      { ErrorCode.RfidTag01TypeNotRecognized,                 new DriverError(Properties.FirmwareError.RFID_Tag_TypeNotRecognized,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag02TypeNotRecognized,                 new DriverError(Properties.FirmwareError.RFID_Tag_TypeNotRecognized,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag03TypeNotRecognized,                 new DriverError(Properties.FirmwareError.RFID_Tag_TypeNotRecognized,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag04TypeNotRecognized,                 new DriverError(Properties.FirmwareError.RFID_Tag_TypeNotRecognized,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag05TypeNotRecognized,                 new DriverError(Properties.FirmwareError.RFID_Tag_TypeNotRecognized,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag06TypeNotRecognized,                 new DriverError(Properties.FirmwareError.RFID_Tag_TypeNotRecognized,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag07TypeNotRecognized,                 new DriverError(Properties.FirmwareError.RFID_Tag_TypeNotRecognized,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag08TypeNotRecognized,                 new DriverError(Properties.FirmwareError.RFID_Tag_TypeNotRecognized,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag09TypeNotRecognized,                 new DriverError(Properties.FirmwareError.RFID_Tag_TypeNotRecognized,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag10TypeNotRecognized,                 new DriverError(Properties.FirmwareError.RFID_Tag_TypeNotRecognized,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag11TypeNotRecognized,                 new DriverError(Properties.FirmwareError.RFID_Tag_TypeNotRecognized,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag12TypeNotRecognized,                 new DriverError(Properties.FirmwareError.RFID_Tag_TypeNotRecognized,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag13TypeNotRecognized,                 new DriverError(Properties.FirmwareError.RFID_Tag_TypeNotRecognized,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag14TypeNotRecognized,                 new DriverError(Properties.FirmwareError.RFID_Tag_TypeNotRecognized,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag15TypeNotRecognized,                 new DriverError(Properties.FirmwareError.RFID_Tag_TypeNotRecognized,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag16TypeNotRecognized,                 new DriverError(Properties.FirmwareError.RFID_Tag_TypeNotRecognized,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag17TypeNotRecognized,                 new DriverError(Properties.FirmwareError.RFID_Tag_TypeNotRecognized,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag18TypeNotRecognized,                 new DriverError(Properties.FirmwareError.RFID_Tag_TypeNotRecognized,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag19TypeNotRecognized,                 new DriverError(Properties.FirmwareError.RFID_Tag_TypeNotRecognized,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag20TypeNotRecognized,                 new DriverError(Properties.FirmwareError.RFID_Tag_TypeNotRecognized,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag21TypeNotRecognized,                 new DriverError(Properties.FirmwareError.RFID_Tag_TypeNotRecognized,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag22TypeNotRecognized,                 new DriverError(Properties.FirmwareError.RFID_Tag_TypeNotRecognized,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag23TypeNotRecognized,                 new DriverError(Properties.FirmwareError.RFID_Tag_TypeNotRecognized,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag24TypeNotRecognized,                 new DriverError(Properties.FirmwareError.RFID_Tag_TypeNotRecognized,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag25TypeNotRecognized,                 new DriverError(Properties.FirmwareError.RFID_Tag_TypeNotRecognized,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag01UserDataReadError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataReadError,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag02UserDataReadError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataReadError,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag03UserDataReadError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataReadError,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag04UserDataReadError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataReadError,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag05UserDataReadError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataReadError,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag06UserDataReadError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataReadError,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag07UserDataReadError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataReadError,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag08UserDataReadError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataReadError,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag09UserDataReadError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataReadError,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag10UserDataReadError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataReadError,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag11UserDataReadError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataReadError,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag12UserDataReadError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataReadError,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag13UserDataReadError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataReadError,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag14UserDataReadError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataReadError,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag15UserDataReadError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataReadError,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag16UserDataReadError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataReadError,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag17UserDataReadError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataReadError,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag18UserDataReadError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataReadError,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag19UserDataReadError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataReadError,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag20UserDataReadError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataReadError,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag21UserDataReadError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataReadError,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag22UserDataReadError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataReadError,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag23UserDataReadError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataReadError,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag24UserDataReadError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataReadError,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag25UserDataReadError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataReadError,                  DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag01UserDataWriteError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataWriteError,                 DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag02UserDataWriteError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataWriteError,                 DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag03UserDataWriteError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataWriteError,                 DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag04UserDataWriteError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataWriteError,                 DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag05UserDataWriteError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataWriteError,                 DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag06UserDataWriteError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataWriteError,                 DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag07UserDataWriteError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataWriteError,                 DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag08UserDataWriteError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataWriteError,                 DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag09UserDataWriteError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataWriteError,                 DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag10UserDataWriteError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataWriteError,                 DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag11UserDataWriteError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataWriteError,                 DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag12UserDataWriteError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataWriteError,                 DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag13UserDataWriteError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataWriteError,                 DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag14UserDataWriteError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataWriteError,                 DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag15UserDataWriteError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataWriteError,                 DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag16UserDataWriteError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataWriteError,                 DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag17UserDataWriteError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataWriteError,                 DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag18UserDataWriteError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataWriteError,                 DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag19UserDataWriteError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataWriteError,                 DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag20UserDataWriteError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataWriteError,                 DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag21UserDataWriteError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataWriteError,                 DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag22UserDataWriteError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataWriteError,                 DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag23UserDataWriteError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataWriteError,                 DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag24UserDataWriteError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataWriteError,                 DriverErrorLevel.Warning) },
      { ErrorCode.RfidTag25UserDataWriteError,                 new DriverError(Properties.FirmwareError.RFID_Tag_UserDataWriteError,                 DriverErrorLevel.Warning) },
      { ErrorCode.InvalidParameter,                           new DriverError(Common.Properties.Error.InvalidParameter,                          DriverErrorLevel.Warning) },
      { ErrorCode.UnknownCommand,                             new DriverError(Common.Properties.Error.UnknownCommand,                            DriverErrorLevel.Warning) },
      { ErrorCode.ModuleInDirectControl,                      new DriverError(Common.Properties.Error.ModuleIsInDirectControl,                   DriverErrorLevel.Warning) },
      { ErrorCode.DiagnosticIsRunning,                        new DriverError(Common.Properties.Error.DiagnosticIsRunning,                       DriverErrorLevel.Warning) },
      { ErrorCode.CalibrationIsRunning,                       new DriverError(Common.Properties.Error.CalibrationIsRunning,                      DriverErrorLevel.Warning) },
      { ErrorCode.CRCChecksumFailed,                          new DriverError(Common.Properties.Error.CRCChecksumFailed,                         DriverErrorLevel.Warning) },
      { ErrorCode.ResynchronizationOccurred,                  new DriverError(Common.Properties.Error.ResynchronizationOccurred,                 DriverErrorLevel.Warning) },
      { ErrorCode.CommunicationBufferOverflowed,              new DriverError(Common.Properties.Error.CommunicationBufferOverflowed,             DriverErrorLevel.Warning) },
      { ErrorCode.HardwareNotInstalled,                       new DriverError(Common.Properties.Error.HardwareNotInstalled,                      DriverErrorLevel.Warning) }
    };
#endregion


#region Constructor and termination

    /// <summary>
    /// Built once in the constructor with fixed identity values and handed to AddSimulation at the
    /// end of Init.
    /// </summary>
    private readonly FirmwareIdCommandsEmulator m_FirmwareIdCommandsEmulator;
    
    /// <summary>
    /// Passed to the base constructor together with the product name and polling interval; the
    /// doubled backslashes in this non-verbatim literal each yield two backslash characters in the
    /// string.
    /// </summary>
    static readonly string s_VIdPId = "USB\\\\VID_0994&PID_0181\\\\";
    static readonly string s_ProductName = "DC Consumable Device Monit";
    /// <summary>
    /// Polling interval handed to DriverBase; its use lies in the base class.
    /// </summary>
    static readonly int s_PollingCommnadIntervalMS = 500;

    #region Constructors

    /// <summary>
    /// Passes the device type, matching strings, polling interval and AuditLevel.Error up to
    /// DriverBase, then builds the emulator and communication between TaskBegin and TaskEnd log
    /// markers.
    /// </summary>
    public CDMDriver() : base(CDMDevice.Type, s_VIdPId, s_ProductName, s_PollingCommnadIntervalMS, AuditLevel.Error)
    {
      Log.TaskBegin(Name);
      try
      {
        // Fixed identity values the emulator reports; they are not read from the device or config.
        const string productName    = "Simulated 777";
        Version firmwareVersion     = new Version(1, 2, 3);
        Version bootLoaderVersion   = new Version(44, 55, 66);
        const string firmwareBootBlockUniqueId = "BBId1";

        m_FirmwareIdCommandsEmulator = new FirmwareIdCommandsEmulator(productName, firmwareVersion, bootLoaderVersion, null, firmwareBootBlockUniqueId);

        // Communication exists from construction on; Init calls CreateCommunication again after
        // InitProperties(ddk).
        CreateCommunication();

        Log.TaskEnd(Name);
      }
      catch (Exception ex)
      {
        // The failure is logged with the task end, and a bare throw then passes the original
        // exception and its stack trace to the caller.
        Log.TaskEnd(Name, ex);
        throw;
      }
    }

#endregion

    /// <summary>
    /// Base disposal runs first, then symbol event handlers are removed and the device is disposed;
    /// m_CDM is null when Init never ran, hence the check.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
      if (disposing)
      {
        RemoveSymbolsEventHandlers();
        if (m_CDM != null)
        {
          m_CDM.Dispose();
        }
      }
    }
#endregion




#region IDriver Members

    string IDriver.Configuration
    {
      get
      {
        // Before any config is set the getter returns the default XML, so a caller can read a
        // usable template from a fresh driver.
        return (m_ConfigDriver != null ? m_ConfigDriver.XmlText : ConfigDriver.DefaultXmlText);
      }
      set
      {
        // Each assignment parses the XML into a new ConfigDriver and replaces the old one, then
        // feeds its name, simulation flag, USB address and firmware version to InitProperties.
        m_ConfigDriver = new ConfigDriver(value);

        string     name = m_ConfigDriver.Name;
        bool isSimulated = m_ConfigDriver.IsSimulated;
        string  address  = m_ConfigDriver.UsbAddress;
        string  version  = m_ConfigDriver.FirmwareVersion;

        InitProperties(name, isSimulated, address, version);
      }
    }

    /// <summary>
    /// Order matters: properties, then communication, then parameter list, then device, since the
    /// device constructor takes Communication and the parameter list. The symbol handlers are added
    /// only once m_CDM exists, and the emulator is installed last. A failure is logged and
    /// rethrown, and it can leave m_CDM set.
    /// </summary>
    void IDriver.Init(IDDK ddk)
    {
      Log.TaskBegin(Name);
      try
      {
        // Takes the DDK here so that the DDK property passed to the CDMDevice constructor below is
        // set.
        InitProperties(ddk);

        // Create communication
        CreateCommunication();

        // Create instrument data
        InstrumentDataList parametersModule = CreateInstrumentDataList();

        // Create device: Pass command channels and parameters down to devices
        m_CDM = new CDMDevice(DDK, this, Communication, m_ConfigDriver.ConfigCDM, parametersModule, Name, FirmwareVIdPId, FirmwareProductName, m_AuditLevelAbort);
        // Registers the device so its symbols take part in the driver's symbol group handling.
        SymbolGroups.Add(m_CDM);

        // Init driver device
        InitDriverDevice(m_CDM.Device, m_CDM.DriverCommonSymbol, parametersModule);

        // Writes the full active configuration XML to the driver log, framed by blank lines, for
        // later diagnosis.
        Log.WriteLine(Name, Environment.NewLine + Environment.NewLine +
                            "Driver Config XML" + Environment.NewLine + Environment.NewLine +
                            m_ConfigDriver.XmlText + Environment.NewLine);

        // Placed after the device and driver-device symbols are created; Dispose removes these
        // same handlers.
        AddSymbolsEventHandlers();

        // Replace firmware Id commands with emulator implementation
        AddSimulation(m_FirmwareIdCommandsEmulator);

        Log.TaskEnd(Name);
      }
      catch (Exception ex)
      {
        Log.TaskEnd(Name, ex);
        throw;
      }
    }

    /// <summary>
    /// Adds the three boot-block values to the base firmware report, each on a tab-indented line,
    /// with the Id and unique Id in quotes so blank values stay visible.
    /// </summary>
    protected override void LogFirmwareConfiguration()
    {
      Log.WriteLine(Name, Environment.NewLine + Environment.NewLine);

      base.LogFirmwareConfiguration();

      var info = Environment.NewLine + Environment.NewLine
        + "\tBoot Block Version   " + FirmwareBootBlockVersion + Environment.NewLine
        + "\tBoot Block Id String \"" + FirmwareBootBlockIdString + "\"" + Environment.NewLine
        + "\tBoot Block Unique Id \"" + FirmwareBootBlockUniqueId + "\"" + Environment.NewLine;

      Log.WriteLine(Name, info);
    }

    /// <summary>
    /// Explicit IDriverSendReceive entry point that forwards unchanged to the class's own
    /// OnSendReceive.
    /// </summary>
    void IDriverSendReceive.OnSendReceive(IDDK ddk, string argumentsText, out string response)
    {
      this.OnSendReceive(ddk, argumentsText, out response);
    }
    
    /// <summary>
    /// The module counts as idle only when the base reports idle and the device is not running
    /// injections; before Init, m_CDM is null and the base value stands.
    /// </summary>
    protected override bool IsModuleIdle
    {
      get
      {
        bool isModuleIdle = base.IsModuleIdle;

        // The device is only consulted when the base already says idle, so a busy base result is
        // returned as is.
        if (isModuleIdle)
        {
          bool isRunningInjections = m_CDM != null ? m_CDM.IsRunningInjections : false;
          isModuleIdle = !isRunningInjections;
        }

        return isModuleIdle;
      }
    }

#endregion

    #region ICDMDriver flow paths

    /// <summary>
    /// Reads straight through to m_CDM without a null check, so it must not be called before Init.
    /// </summary>
    uint ICDMDriver.FlowPathsApproved
    {
      get
      {
        return m_CDM.FlowPathsApproved;
      }
    }
    #endregion ICDMDriver flow paths

    #region ICDMDriver Members

    /// <summary>
    /// Returns the current IsCommunicating value; when false it also audits the disconnected text
    /// at Error level so the preflight shows why it failed.
    /// </summary>
    bool ICDMDriver.IsCommunicatingPreflightSuccess()
    {
      bool isConnected = IsCommunicating;

      if (!isConnected)
      {
        var message = GetDriverIsDisconnectedErrorText();
        AuditMessage(AuditLevel.Error, message);
      }
      
      return isConnected;
    }

    void ICDMDriver.ResumeCommunicationPreflight(CommandEventArgs args)
    {
      // When the DDK side already reports connected there is nothing to audit and the method
      // returns.
      bool DdkConnected = m_CDM.GetDdkConnected();

      if (DdkConnected)
        return;

      // Audit only connection during the preflight; we are not allowed to call
      // DriverConnect/DriverDisconnect during preflight
      if (CommunicationState != CommunicationStatus.Communicating)
      {
        AuditMessage(AuditLevel.Error, global::Mivotor.Torrerix.DDK.IC.CDM.Properties.Message.DriverIsNotConnected);
      }
    }

    /// <summary>
    /// Calls DriverConnect with no check on the current state, unlike the preflight version, which
    /// only audits.
    /// </summary>
    void ICDMDriver.ResumeCommunication(CommandEventArgs args)
    {
      DriverConnect();
    }

    /// <summary>
    /// Forwards to the device; args and instrumentName pass through unchanged.
    /// </summary>
    void ICDMDriver.ExecuteCommandConsumablesApproveFromFile(CommandEventArgs args, string instrumentName)
    {
      m_CDM.ExecuteCommandConsumablesApproveFromFile(args, instrumentName);
    }

    #endregion




#region IDriverInterface Members

    /// <summary>
    /// IDriver entry points map onto DriverBase operations; Disconnect passes two fixed flags whose
    /// meaning lies in DriverBase.
    /// </summary>
    void IDriver.Connect()
    {
      DriverConnect();
    }

    /// <summary>
    /// Base initialization runs before the device's so the device can rely on the base state; m_CDM
    /// must exist, so this must not run before Init.
    /// </summary>
    protected override void DriverCommunicationInit()
    {
      base.DriverCommunicationInit();
      m_CDM.CommunicationInit();
    }

    /// <summary>
    /// Same order as DriverCommunicationInit: base first, then the device's start hook.
    /// </summary>
    protected override void DriverCommunicationStarted()
    {
      base.DriverCommunicationStarted();
      m_CDM.CommunicationStarted();
    }

    void IDriver.Exit()
    {
      DriverExit();
    }

    void IDriver.Disconnect()
    {
      DriverDisconnect(true, false);
    }

#endregion




#region implementation details

#region Communication

    /// <summary>
    /// Adds the firmware-error subscription on top of the base handlers;
    /// RemoveCommunicationEventHandlers must undo exactly this subscription or the handler stays
    /// attached to a replaced communication object.
    /// </summary>
    internal override void AddCommunicationEventHandlers(CommonV2.Communication.Communication communication)
    {
      base.AddCommunicationEventHandlers(communication);
      communication.EventFirmwareError += OnCommunicationFirmwareError;
    }

    internal override void RemoveCommunicationEventHandlers(CommonV2.Communication.Communication communication)
    {
      base.RemoveCommunicationEventHandlers(communication);
      communication.EventFirmwareError -= OnCommunicationFirmwareError;
    }

#endregion

#region Error handling

    /// <summary>
    /// Formats number, enum name, text and optional command; for code 16 with text "x" it yields
    /// "16 RfidTag01ChecksumError x". A null error gives an empty string, and a null command omits
    /// the " - command:" suffix.
    /// </summary>
    public static string GetErrorText(FirmwareErrorEx error, IFirmwareCommand command = null)
    {
      if (error == null)
      {
        return string.Empty;
      }

      return (int)(ErrorCode)error.Code + " " +
             (ErrorCode)error.Code + " " + error.Text +
             ((command == null) ? string.Empty : " - command: " + command.ToString());
    }

    /// <summary>
    /// Lets the device report errors from its own commands through the same path as errors raised
    /// by the communication event.
    /// </summary>
    void ICDMDriver.HandleFirmwareError(IFirmwareCommand command, FirmwareErrorEx error)
    {
      HandleError(command, error, CallerMethodName);
    }

    /// <summary>
    /// Send Torrerix message, audit in instrument log, write driver log
    /// </summary>
    void OnCommunicationFirmwareError(IFirmwareCommand command, FirmwareErrorEx error)
    {
      // Event handler for communication firmware errors; it forwards to HandleError, which may
      // throw ICException.Abort back into the raiser of the event.
      HandleError(command, error, CallerMethodName);
    }

    /// <exception cref="ICException.Abort"></exception>
    public void HandleError(IFirmwareCommand command, FirmwareErrorEx error, string callerMethodName)
    {
      // Both arguments are required because the command text goes into every log and audit line; a
      // no-error code returns before anything is logged.
      if (command == null) { throw new ArgumentNullException("command"); }
      if (error == null) { throw new ArgumentNullException("error"); }
      if (error.Code == FirmwareErrorEx.Code_NoError) { return; }

      var drvName = Name + " FW Error";

      // Any integer casts; with no matching member, codeText becomes the number itself, for
      // example "8".
      ErrorCode errCode = (ErrorCode)error.Code;
      var codeText = errCode.ToString();

      var drvLog = "Firmware error: " + (int)errCode + " " + codeText + " " + error.Text + " - command: " + command.ToString();
      // The driver log gets every error, including ones the throttle below keeps out of the audit.
      Log.WriteLine(drvName, drvLog, callerMethodName);

      DriverError def;

      // Only RfidCommandWhenNotReady is throttled. The first occurrence records its time and is
      // audited. A later one is audited only when at least 3 seconds passed since the previous
      // occurrence, and the stored time moves forward even when the audit is dropped. So errors at
      // 0, 2, 4 and 6 s audit only at 0, because each gap is 2 s; a steady burst stays muted until
      // a 3 s pause.
      if (errCode == ErrorCode.RfidCommandWhenNotReady)
      {
        if (m_ErrorCodesDateTimes.ContainsKey(error.Code))
        {
          var now = DateTime.UtcNow;
          var related = m_ErrorCodesDateTimes[error.Code];
          var timeSpan = now - related;

          // update last access time
          m_ErrorCodesDateTimes[error.Code] = now;

          // Audit messages are too frequent. Filter out messages with frequency less than 3 seconds
          if (timeSpan.TotalSeconds < 3)
          {
            // Returns before any audit or abort, so a filtered error has no effect beyond the log
            // line above.
            return; // audit filtered out
          }
        }
        else
        {
          // First sighting: the time is stored and processing goes on to the audit.
          m_ErrorCodesDateTimes.Add(error.Code, DateTime.UtcNow);
        }
      }

      // def stays null when the code has no entry, which sends it to the firmware-severity path
      // below.
      s_Errors.TryGetValue(errCode, out def);

      if (def != null)
      {
        // indx becomes the first value of the per-tag block that holds errCode, or stays 0 for
        // codes outside all four blocks; the blocks do not overlap, so the order of the checks
        // does not matter.
        int indx = 0;
        if ((int)errCode >= (int)ErrorCode.RfidTag01ChecksumError && (int)errCode <= (int)ErrorCode.RfidTag25ChecksumError)
        {
          indx = (int)ErrorCode.RfidTag01ChecksumError;
        }

        else if ((int)errCode >= (int)ErrorCode.RfidTag01UserDataReadError && (int)errCode <= (int)ErrorCode.RfidTag25UserDataReadError)
        {
          indx = (int)ErrorCode.RfidTag01UserDataReadError;
        }
        else if ((int)errCode >= (int)ErrorCode.RfidTag01TypeNotRecognized && (int)errCode <= (int)ErrorCode.RfidTag25TypeNotRecognized)
        {
          indx = (int)ErrorCode.RfidTag01TypeNotRecognized;
        }
        else if ((int)errCode >= (int)ErrorCode.RfidTag01UserDataWriteError && (int)errCode <= (int)ErrorCode.RfidTag25UserDataWriteError)
        {
          indx = (int)ErrorCode.RfidTag01UserDataWriteError;
        }

        // Each block start is positive, so indx > 0 means a per-tag code was matched.
        if (indx > 0)
        {
          // For example errCode 20 in the checksum block gives 20 - 16 = 4, the fifth tag.
          var tagIndex = (int)errCode - indx;

          // The index is bounds-checked against RfidTags.Count before m_CDM.Tags is indexed; when
          // it is out of range the untagged table message is used instead.
          if (tagIndex >= 0 && tagIndex < RfidTags.Count)
          {
            var tag = m_CDM.Tags[tagIndex];
            // Builds the tag's identity text from its product id and serial number, then appends
            // the table message; the new DriverError keeps the table's level.
            var txt = string.Format(CultureInfo.CurrentCulture, global::Mivotor.Torrerix.DDK.IC.CDM.Properties.FirmwareError.ConsumableIdentifier, tag.ProductId, tag.ProductSerialNumber) + " - " + def.Message;
            def = new DriverError(txt, def.Level);
          }
        }

        // Known codes take their severity from the table, and the firmware's own Severity is
        // ignored.
        HandleErrorByDriverSeveriry(command, errCode, def);
      }
      else
      {
        // Unknown codes first get a debug audit naming the number, text and command, and then are
        // leveled by the severity the firmware sent.
        this.DebugAuditMessage(AuditLevel.Error, "Firmware error " + (int)errCode + " \"" + error.Text + "\" is not defined in the CM driver. Command: " + command.ToString());
        HandleErrorByFirmwareSeverity(command, error);
      }
    }

    /// <exception cref="ICException.Abort"></exception>
    private void HandleErrorByDriverSeveriry(IFirmwareCommand command, ErrorCode errCode, DriverError error)
    {
      // Maps table levels to audit levels; Ignore audits nothing, AbortInjection audits at Error
      // without throwing, and only AbortBatch throws.
      DriverError df = error;

      // The audit text is "Code N: message", for example "Code 1: <text>".
      var errorLocalized = GetFirmwareErrorText((int)errCode, error.Message);

      switch (df.Level)
      {
        case DriverErrorLevel.Service:
          AuditMessage(AuditLevel.Service, errorLocalized);
          break;

        case DriverErrorLevel.Ignore:
          break;

        case DriverErrorLevel.Message:
          AuditMessage(AuditLevel.Message, errorLocalized);
          break;

        case DriverErrorLevel.Warning:
          AuditMessage(AuditLevel.Warning, errorLocalized);
          break;

        case DriverErrorLevel.AbortInjection:
          AuditMessage(AuditLevel.Error, errorLocalized);
          break;

        case DriverErrorLevel.AbortBatch:
          // Before the throw a debug audit records the command and enum name, which the Abort
          // message itself does not carry.
          DebugAuditMessage(AuditLevel.Error, "Firmware irrecoverable error on command " + command.ToString() + ": " + errCode.ToString() + " \"" + errorLocalized + "\"");
          throw new ICException.Abort(errorLocalized);

        default:
          // A level not listed here is audited as a warning, plus a debug audit naming the level
          // so it can be added.
          AuditMessage(AuditLevel.Warning, errorLocalized);
          this.DebugAuditMessage(AuditLevel.Error, "Not supported driver error level (severity) \"" + error.Level.ToString() + "\". Error text: " + errorLocalized + ". Command \"" + command.ToString() + "\"", CallerMethodName);
          break;
      }
    }

    /// <exception cref="ICException.Abort"></exception>
    private void HandleErrorByFirmwareSeverity(IFirmwareCommand command, FirmwareErrorEx error)
    {
      // Used only for codes missing from s_Errors; the firmware's text and Severity decide the
      // audit.
      var errorLocalized = GetFirmwareErrorText(error.Code, error.Text);

      switch (error.Severity)
      {
        case FirmwareErrorEx.SeverityLevel.Info:
          AuditMessage(AuditLevel.Message, errorLocalized);
          break;

        case FirmwareErrorEx.SeverityLevel.Warning:
          AuditMessage(AuditLevel.Warning, errorLocalized);
          break;

        case FirmwareErrorEx.SeverityLevel.Error:
          AuditMessage(AuditLevel.Error, errorLocalized);
          break;

        // Serious is audited at the same Error level as Error; only Critical throws.
        case FirmwareErrorEx.SeverityLevel.Serious:
          AuditMessage(AuditLevel.Error, errorLocalized);
          break;

        case FirmwareErrorEx.SeverityLevel.Critical:
          // The cast is only used to name the code in the debug audit; for a code with no enum
          // member that name is just the number.
          ErrorCode errCode = (ErrorCode)error.Code;
          DebugAuditMessage(AuditLevel.Error, "Firmware irrecoverable error on command " + command.ToString() + ": " + errCode.ToString() + " \"" + errorLocalized + "\"");
          throw new ICException.Abort(errorLocalized);

        default:
          AuditMessage(AuditLevel.Warning, errorLocalized);
          this.DebugAuditMessage(AuditLevel.Error, "Not supported firmware error severity level \"" + error.Severity.ToString() + "\" Error text: " + errorLocalized + ". Command \"" + command.ToString() + "\"", CallerMethodName);
          break;
      }
    }

    private static string GetFirmwareErrorText(int errCode, string errText)
    {
      // The invariant culture keeps the code digits free of culture-specific group separators, for
      // example "Code 9996: text".
      return("Code " + errCode.ToString(CultureInfo.InvariantCulture) + ": " + errText);
    }

#endregion

    /// <summary>
    /// Chooses between two resource texts: the plain not-connected text, or, when the DDK side is
    /// connected but communication is not, a text formatted with the name of the
    /// resume-communication command.
    /// </summary>
    protected override string GetDriverIsDisconnectedErrorText()
    {
      string error = global::Mivotor.Torrerix.DDK.IC.CDM.Properties.Message.DriverIsNotConnected;

      // Before Init m_CDM is null and the plain not-connected text is returned.
      if (m_CDM != null)
      {
        bool DdkConnected = m_CDM.GetDdkConnected();

        if (DdkConnected)
        {
          error = string.Format(CultureInfo.CurrentCulture, global::Mivotor.Torrerix.DDK.IC.CDM.Properties.Message.DriverIsNotCommunicating, CDMDevice.CommandResumeCommunicationName);
        }
      }

      return error;
    }

#endregion
  }
}
