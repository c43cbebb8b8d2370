/*
 * Turns a numeric error code reported by the ASE350 into a message and a response level, and
 * records one occurrence of that error. A static table keyed by code pairs each code with an
 * ErrorType carrying message text and an ErrorResponse. The constructor looks the code up, puts
 * the formatted code in front of the text and copies the response. Two static flags can downgrade
 * codes 15 and 16 to Warning, but only for instances built while the flag is set. Severity is
 * stored as given and plays no part in the lookup.
 */
#region Using Directives

using System;
using System.Globalization;
using System.Collections.Generic;
using Mivotor.Torrerix.ASE350Driver.Properties;

#endregion Using Directives

namespace Mivotor.Torrerix.ASE350Driver
{
    /// <summary>
    /// Occurence of errors which could be reported by the ASE350 device.
    /// </summary>
    internal class DeviceError
    {
        /// <summary>
        /// Shared by every instance and read only inside the constructor; when true, code 15 is
        /// reported with Warning instead of the table's AbortBatch. Changing it later leaves errors
        /// that were already built untouched.
        /// </summary>
        public static bool LeakAbortBypass = false;
        /// <summary>
        /// Same rule as LeakAbortBypass, applied to code 16.
        /// </summary>
        public static bool HydrocarbonFaultAbortBypass = false;

        /// <summary>
        /// Keys run from 0 to 67 without gaps, one entry per code, so MaxErrorCode can derive the
        /// highest code from the entry count; a new code has to take the next number to keep that
        /// true. Responses fall into four levels: Ignore for codes 0 and 63, then Warning,
        /// AbortInjection and AbortBatch.
        /// </summary>
        private static readonly Dictionary<UInt16, ErrorType> m_Errors = new Dictionary<ushort, ErrorType>()
        {
            { 0, new ErrorType(Error.Id0NoError, ErrorResponse.Ignore) },
            { 1, new ErrorType(Error.Id1NitrogenCompressionPressureLow, ErrorResponse.AbortBatch) },
            { 2, new ErrorType(Error.Id2SystemAirPressureLowError, ErrorResponse.AbortBatch) },
            { 3, new ErrorType(Error.Id3CellPressureHigh, ErrorResponse.AbortBatch) },
            { 4, new ErrorType(Error.Id4OvenTemperatureTimeout, ErrorResponse.AbortBatch) },
            { 5, new ErrorType(Error.Id5RinseVolumeTimeout, ErrorResponse.AbortBatch) },
            { 6, new ErrorType(Error.Id6CollectionVesselLoadingTimeout, ErrorResponse.AbortBatch) },
            { 7, new ErrorType(Error.Id7CellLoadingTimeout, ErrorResponse.AbortBatch) },
            { 8, new ErrorType(Error.Id8CollectionVesselFull, ErrorResponse.Warning) },
            { 9, new ErrorType(Error.Id9CollectionVesselOrRinseBottleMissing, ErrorResponse.Warning) },
            { 10, new ErrorType(Error.Id10PlateHighTemperatureError, ErrorResponse.AbortBatch) },
            { 11, new ErrorType(Error.Id11PlateLowTemperatureError, ErrorResponse.AbortBatch) },
            { 12, new ErrorType(Error.Id12OvenHighTemperatureError, ErrorResponse.AbortBatch) },
            { 13, new ErrorType(Error.Id13OvenLowTemperatureError, ErrorResponse.AbortBatch) },
            { 14, new ErrorType(Error.Id14TemperatureRTD, ErrorResponse.AbortBatch) },
            { 15, new ErrorType(Error.Id15LiquidLeakAlarm, ErrorResponse.AbortBatch) },
            { 16, new ErrorType(Error.Id16HydrocarbonVaporAlarm, ErrorResponse.AbortBatch) },
            { 17, new ErrorType(Error.Id17CellSize, ErrorResponse.Warning) },
            { 18, new ErrorType(Error.Id18AutoSealCloseCommandFailed, ErrorResponse.AbortBatch) },
            { 19, new ErrorType(Error.Id19AutoSealOpenCommandFailed, ErrorResponse.AbortBatch) },
            { 20, new ErrorType(Error.Id20AuotsealGoToTrayFailed, ErrorResponse.AbortBatch) },
            { 21, new ErrorType(Error.Id21AuotsealGoToOvenFailed, ErrorResponse.AbortBatch) },
            { 22, new ErrorType(Error.Id22AutoSealCommandRejected, ErrorResponse.AbortBatch) },
            { 23, new ErrorType(Error.Id23NeedleUpCommandFailed, ErrorResponse.AbortBatch) },
            { 24, new ErrorType(Error.Id24NeedleDownCommandFailed, ErrorResponse.AbortBatch) },
            { 25, new ErrorType(Error.Id25NeedleInCommandFailed, ErrorResponse.AbortBatch) },
            { 26, new ErrorType(Error.Id26NeedleOutCommandFailed, ErrorResponse.AbortBatch) },
            { 27, new ErrorType(Error.Id27NeedleCommandRejected, ErrorResponse.AbortBatch) },
            { 28, new ErrorType(Error.Id28PositionInCellTrayNotFound, ErrorResponse.AbortBatch) },
            { 29, new ErrorType(Error.Id29CellTrayCommandRejected, ErrorResponse.AbortBatch) },
            { 30, new ErrorType(Error.Id30CellTrayCommandRejected, ErrorResponse.AbortBatch) },
            { 31, new ErrorType(Error.Id31PositionNotFoundInVialTray, ErrorResponse.AbortBatch) },
            { 32, new ErrorType(Error.Id32VialTrayCommandRejected, ErrorResponse.AbortBatch) },
            { 33, new ErrorType(Error.Id33VialTrayCommandRejected, ErrorResponse.AbortBatch) },
            { 34, new ErrorType(Error.Id34Error, ErrorResponse.Warning) },
            { 35, new ErrorType(Error.Id35ForgetSaveMethod, ErrorResponse.Warning) },
            { 36, new ErrorType(Error.Id36ForgetSaveSequence, ErrorResponse.Warning) },
            { 37, new ErrorType(Error.Id37InputOutOfRange, ErrorResponse.Warning) },
            { 38, new ErrorType(Error.Id38UserLogScreeen, ErrorResponse.Warning) },
            { 39, new ErrorType(Error.Id39InvalidFieldInMethod, ErrorResponse.Warning) },
            { 40, new ErrorType(Error.Id40Error, ErrorResponse.Warning) },
            { 41, new ErrorType(Error.Id41Error, ErrorResponse.Warning) },
            { 42, new ErrorType(Error.Id42Error, ErrorResponse.Warning) },
            { 43, new ErrorType(Error.Id43TrayTypeMismatched, ErrorResponse.AbortBatch) },
            { 44, new ErrorType(Error.Id44CellRinseTubeMissing, ErrorResponse.Warning) },
            { 45, new ErrorType(Error.Id45NoRinseTube, ErrorResponse.AbortBatch) },
            { 46, new ErrorType(Error.Id46RinseBottleFullOrMissing, ErrorResponse.Warning) },
            { 47, new ErrorType(Error.Id47CellSizeTooBig, ErrorResponse.AbortInjection) },
            { 48, new ErrorType(Error.Id48PumpError, ErrorResponse.AbortBatch) },
            { 49, new ErrorType(Error.Id49CellSizeTooSmall, ErrorResponse.AbortInjection) },
            { 50, new ErrorType(Error.Id50Error, ErrorResponse.Warning) },
            { 51, new ErrorType(Error.Id51SafetyShieldNotInPosition, ErrorResponse.AbortBatch) },
            { 52, new ErrorType(Error.Id52OvenHeaterVoltageHigh, ErrorResponse.AbortBatch) },
            { 53, new ErrorType(Error.Id53PlateHeaterVoltageHigh, ErrorResponse.AbortBatch) },
            { 54, new ErrorType(Error.Id54CellSizeNotRight, ErrorResponse.AbortInjection) },
            { 55, new ErrorType(Error.Id55OvenHeaterMalfunction, ErrorResponse.AbortBatch) },
            { 56, new ErrorType(Error.Id56PlateHeaterMalfunction, ErrorResponse.AbortBatch) },
            { 57, new ErrorType(Error.Id57CorruptedMethodData, ErrorResponse.AbortBatch) },
            { 58, new ErrorType(Error.Id58CorruptedSequenceData, ErrorResponse.AbortBatch) },
            { 59, new ErrorType(Error.Id59InvalidMethodDataInSequence, ErrorResponse.AbortBatch) },
            { 60, new ErrorType(Error.Id60SettingChanged, ErrorResponse.AbortBatch) },
            { 61, new ErrorType(Error.Id61SolventRatioAllZero, ErrorResponse.AbortBatch) },
            { 62, new ErrorType(Error.Id62VialOrBottleNumberIsZero, ErrorResponse.AbortBatch) },
            { 63, new ErrorType(Error.Id63InvalidEntryInRemoteControl, ErrorResponse.Ignore) },
            { 64, new ErrorType(Error.Id64CollectionVesselFull, ErrorResponse.AbortInjection) },
            { 65, new ErrorType(Error.Id65CollectionVesselMissing, ErrorResponse.AbortInjection) },
            { 66, new ErrorType(Error.Id66CellMissing, ErrorResponse.AbortInjection) },
            { 67, new ErrorType(Error.Id67FailToReducePressure, ErrorResponse.AbortBatch) }
        };

        /// <summary>
        /// Error code
        /// </summary>
        public UInt16 ErrorCode { get; set; }

        /// <summary>
        /// Error severity
        /// </summary>
        public UInt16 Severity { get; set; }

        /// <summary>
        /// Error response from ASE350 device.
        /// </summary>
        public ErrorResponse Response { get; set; }

        /// <summary>
        /// Error message
        /// </summary>
        public String Message { get; set; }

        /// <summary>
        /// Number of times an error has occurred before it is cleared.
        /// </summary>
        public UInt32 RepeatCount { get; set; }

        /// <summary>
        /// Number of Errors cleared
        /// </summary>
        public UInt32 ClearCount { get; set; }

        /// <summary>
        /// Maximum code of the known errors.
        /// </summary>
        public static UInt16 MaxErrorCode
        {
            get
            {
                // With 68 entries for codes 0 through 67, Count - 1 gives 67.
                return (UInt16)(m_Errors.Count - 1);
            }
        }

        /// <summary>
        /// errorCode must be a key of the table, that is 0 through MaxErrorCode; any other value
        /// makes the dictionary indexer throw KeyNotFoundException before the object is complete.
        /// </summary>
        public DeviceError(UInt16 errorCode, UInt16 severity)
        {
            this.ErrorCode = errorCode;
            this.Severity = severity;
            // The Error.Code resource is used as a composite format pattern with the code as its
            // only argument, formatted with the current culture. The table's text for that code
            // follows directly after it, with no separator added here.
            this.Message = string.Format(CultureInfo.CurrentCulture, Error.Code, errorCode) + m_Errors[errorCode].Message;
            // Construction counts as the first occurrence, so a new error starts at 1; nothing in
            // this class increments it.
            this.RepeatCount = 1;
            // ClearCount starts at zero, and this class never changes it.
            this.ClearCount = 0;
            // Taken from the table first so that the bypass check below can override it.
            this.Response = m_Errors[errorCode].Response;

            // Only codes 15 and 16 can be downgraded. Example: code 15 with LeakAbortBypass true
            // ends as Warning; code 15 with it false keeps AbortBatch; code 16 is unaffected by
            // LeakAbortBypass and depends only on HydrocarbonFaultAbortBypass.
            if ((errorCode == 15 && LeakAbortBypass) || (errorCode == 16 && HydrocarbonFaultAbortBypass))
            {
                // This replaces AbortBatch, the table's response for both codes.
                this.Response = ErrorResponse.Warning;
            }
        }
    }
}
