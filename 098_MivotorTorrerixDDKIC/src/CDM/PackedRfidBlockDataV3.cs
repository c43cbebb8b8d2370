/*
 * Holds the byte offsets, within the RFID user-data buffer, at which each device type's fields are
 * written, plus counts and sizes the serializers share. All five tables begin with the common
 * DateOfFirstInstall offset 380 and place their other fields at decreasing offsets, ending with a
 * weekly history region. ConcentratorBlockData, TrapBlockData and BriletecCrsBlockData pass these
 * offsets to BlockDataHelper setters and Array.Copy. Because of that, the gap between two
 * neighbouring offsets has to cover the bytes written at the lower one.
 */
using System;
using System.Security.Cryptography;

using Mivotor.Torrerix;
using Mivotor.Torrerix.DDK.IC.Common;
namespace Mivotor.Torrerix.DDK.IC.CDM
{
    #region Packed RFID data offset related classes

    /// <summary>
    /// The separator layout is the longest table. It puts the Qar retention, efficiency, asymmetry
    /// and resolution fields between the pairing data at 327/323 and the weekly history at 204.
    /// </summary>
    internal static class SeparatorRfidBlockDataOffsets
    {
        public static readonly Int32 DateOfFirstInstall = RfidBlockDataConstants.DateOfFirstInstall;
        public static readonly Int32 InjectionsNumber = 366;
        public static readonly Int32 InjectionsVolume = 363;

        public static readonly Int32 MaxPressureSeen = 361;
        public static readonly Int32 MaxFlowRateSeen = 358;
        public static readonly Int32 MaxTemperatureSeen = 357;
        public static readonly Int32 MaxPressureAllowed = 355;
        public static readonly Int32 ColumnLengthTotalEluentVolumeSeen = 348;
        public static readonly Int32 EluentTypesSeen = 338;
        public static readonly Int32 ParticleSize = 335;
        public static readonly Int32 ColumnId = 334;
        public static readonly Int32 MaxTemperatureAllowed = 333;
        public static readonly Int32 Capacity = 330;
        public static readonly Int32 GuardPairedWithProductId = 327;
        public static readonly Int32 GuardPairedWithSerialNo = 323;

        public static readonly Int32 QarRetentionTimeBlock5 = 318;

        public static readonly Int32 QarRetentionTimeBlock6 = 302;

        public static readonly Int32 QarEfficiencyBlock6 = 293;

        public static readonly Int32 QarEfficiencyCrossBlock = 286;

        public static readonly Int32 QarEfficiencyBlock7 = 281;
        public static readonly Int32 QarEfficiencyBlock7Cont = 276;

        public static readonly Int32 QarEfficiencyBlock8 = 269;

        public static readonly Int32 QarEfficiencyAsymmetry = 263;

        public static readonly Int32 QarAsymmetry3 = 260;
        public static readonly Int32 QarAsymmetry4 = 258;
        public static readonly Int32 QarAsymmetryCrossBlock5 = 255;
        public static readonly Int32 QarAsymmetry6 = 252;
        public static readonly Int32 QarAsymmetry7 = 249;
        public static readonly Int32 QarAsymmetry8 = 246;

        public static readonly Int32 QarResolution1 = 244;
        public static readonly Int32 QarResolution2 = 238;
        public static readonly Int32 QarResolution3 = 222;

        public static readonly Int32 QarPressure = 218;
        public static readonly Int32 QarFlowRate = 216;


        public static readonly Int32 WeeklyPressure = 204;
    }

    /// <summary>
    /// Matches the separator table from 366 down to 330. At 327 and 323 it holds the paired
    /// separator's product id and serial number, in the slots where the separator table holds the
    /// paired guard's, and its weekly history starts at 300.
    /// </summary>
    internal static class GuardRfidBlockDataOffsets
    {
        public static readonly Int32 DateOfFirstInstall = RfidBlockDataConstants.DateOfFirstInstall;
        public static readonly Int32 InjectionsNumber = 366;
        public static readonly Int32 InjectionsVolume = 363;

        public static readonly Int32 MaxPressureSeen = 361;
        public static readonly Int32 MaxFlowRateSeen = 358;
        public static readonly Int32 MaxTemperatureSeen = 357;
        public static readonly Int32 MaxPressureAllowed = 355;
        public static readonly Int32 ColumnLengthTotalEluentVolumeSeen = 348;
        public static readonly Int32 EluentTypesSeen = 338;
        public static readonly Int32 ParticleSize = 335;
        public static readonly Int32 ColumnId = 334;
        public static readonly Int32 MaxTemperatureAllowed = 333;
        public static readonly Int32 Capacity = 330;
        public static readonly Int32 SeparatorPairedWithProductId = 327;
        public static readonly Int32 SeparatorPairedWithSerialNo = 323;
        public static readonly Int32 TypicalBackpressure = 318;

        public static readonly Int32 WeeklyPressure = 300;
    }

    /// <summary>
    /// Each pairing field pair puts the product id 4 bytes above the serial number (349/345 and
    /// 342/338), leaving room for the 4-byte serial that SetIntBytes writes below it.
    /// </summary>
    internal static class ConcentratorRfidBlockDataOffsets
    {
        public static readonly Int32 DateOfFirstInstall = RfidBlockDataConstants.DateOfFirstInstall;
        public static readonly Int32 Capacity = 365;

        public static readonly Int32 MaxPressureAllowed = 363;
        public static readonly Int32 TypicalBackpressure = 361;
        public static readonly Int32 SamplesConcentrated = 359;
        public static readonly Int32 VolumeOfConcentrations = 356;
        public static readonly Int32 GuardPairedWithProductId = 349;
        public static readonly Int32 GuardPairedWithSerialNo = 345;
        public static readonly Int32 SeparatorPairedWithProductId = 342;
        public static readonly Int32 SeparatorPairedWithSerialNo = 338;
        public static readonly Int32 EluentTypesSeen = 326;
        public static readonly Int32 MaxTemperatureAllowed = 325;
        public static readonly Int32 MaxTemperatureSeen = 324;

        public static readonly Int32 WeeklyPressure = 316;
    }

    /// <summary>
    /// TrapBlockData.ToBytes fills this layout with Array.Copy. Capacity takes 4 bytes at 365–368,
    /// MaxPressureAllowed and TypicalBackpressure take 2 bytes each at 363 and 361, and
    /// TotalEluentVolumeSeen takes 3 bytes at 358–360. EluentTypesSeen takes 10 bytes at 339–348,
    /// directly below MaxFlowRateSeen at 349.
    /// </summary>
    internal static class TrapRfidBlockDataOffsets
    {
        public static readonly Int32 DateOfFirstInstall = RfidBlockDataConstants.DateOfFirstInstall;
        public static readonly Int32 Capacity = 365;
        public static readonly Int32 MaxPressureAllowed = 363;
        public static readonly Int32 TypicalBackpressure = 361;
        public static readonly Int32 TotalEluentVolumeSeen = 358;
        public static readonly Int32 MaxFlowRateSeen = 349;
        public static readonly Int32 EluentTypesSeen = 339;
        public static readonly Int32 GuardPairedWithProductId = 333;
        public static readonly Int32 GuardPairedWithSerialNo = 329;
        public static readonly Int32 SeparatorPairedWithProductId = 326;
        public static readonly Int32 SeparatorPairedWithSerialNo = 322;



        public static readonly Int32 WeeklyPressure = 316;

    }
    /// <summary>
    /// BRILETEC/CRS offsets. The background conductivity history starts at 332 and extends downward in
    /// 16-byte blocks, to offset 140 at its lowest block.
    /// </summary>
    internal static class BriletecCrsRfidBlockDataOffsets
    {
        public static readonly Int32 DateOfFirstInstall = RfidBlockDataConstants.DateOfFirstInstall;

        public static readonly Int32 InjectionsNumber = 366;
        public static readonly Int32 TotalEluentVolumeSeen = 363;

        /// <summary>
        /// EluentTypesSeen receives TotalEluentTypes (10) bytes, 342 through 351.
        /// TotalEluentVolumeSeen receives 3 bytes, 363 through 365, just below InjectionsNumber at
        /// 366.
        /// </summary>
        public static readonly Int32 EluentTypesSeen = 342;
        public static readonly Int32 BackgroundConductivity = 332;

    }

    /// <summary>
    /// The ToBytes methods copy TotalEluentTypes bytes of eluent types. The BRILETEC/CRS history
    /// writes TotalWeeks entries, stepping WeeklyBlockSize bytes down per two-week block.
    /// </summary>
    internal static class RfidBlockDataConstants
    {
        public static readonly Int32 TotalEluentTypes = 10;
        public static readonly Int32 QarValueCount = 11;

        public static readonly Int32 TotalWeeks = 26;
        public static readonly Int32 CircularQueueWeeksStart = 2;

        public static readonly Int32 WeeklyBlockSize = 16;

        /// <summary>
        /// All five offset tables use this as their DateOfFirstInstall, and it lies above every
        /// other offset in them.
        /// </summary>
        public static readonly Int32 DateOfFirstInstall = 380;
    }

    internal static class RfidQarIndex
    {
        public static readonly Int32 QarResolutionBlock9 = 2;
        public static readonly Int32 QarRetentionBlock6 = 7;
        public static readonly Int32 QarResolutionBlock10 = 9;
    }

    #endregion
}
