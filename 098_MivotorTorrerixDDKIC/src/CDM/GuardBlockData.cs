/*
 * Holds guard-column values and turns them into a tag user-data image. CreateSimlated fills every
 * property from fixed constants and from BlockDataHelper's simulated arrays. ToBytes then writes
 * each property at its GuardRfidBlockDataOffsets position, packing column length together with
 * eluent volume and writing the weekly history last. Setters are private, so outside code fills an
 * instance only through CreateSimlated.
 */
using System;

namespace Mivotor.Torrerix.DDK.IC.CDM
{
    internal class GuardBlockData
    {
        static readonly uint s_SeparatorPairedWithProductId = 333333;
        static readonly uint s_SeparatorPairedWithSerialNo = 144444444;
        /// <summary>
        /// 999 fits the twelve bits the column-length packer keeps.
        /// </summary>
        static readonly ushort s_ColumnLength = 999;
        static readonly byte s_ColumnID = 255;
        static readonly byte s_ParticleSize = 255;
        static readonly uint s_Capacity = 99999;
        static readonly byte s_MaxTemperatureAllowed = 99;
        static readonly ushort s_MaxPressureAllowed = 15000;
        /// <summary>
        /// Captured when this class is first initialized, separately from
        /// BlockDataHelper.DateOfFirstInstall, on which the simulated weekly dates are based, so
        /// the two are read at different moments.
        /// </summary>
        static readonly uint s_DateOfFirstInstall = Common.DateTimeHelper.GetFirmwareDateTimeNowOffsetMinutes;
        static readonly ushort s_InjectionsNumber = 9999;
        /// <summary>
        /// 16000999 stays under 16777215, the most three bytes hold, and s_TotalEluentVolumeSeen's
        /// 1000000 stays under 1048576, so it fits its 20 bits.
        /// </summary>
        static readonly uint s_InjectionsVolume = 16000999;
        static readonly uint s_MaxFlowRateSeen = 99999;
        static readonly byte s_MaxTemperatureSeen = 99;
        static readonly ushort s_MaxPressureSeen = 15000;
        static readonly uint s_TotalEluentVolumeSeen = 1000000;
        static readonly ushort s_TypicalBackpressure = 999;

        public uint DateOfFirstInstall { get; private set; }
        public uint TotalEluentVolumeSeen { get; private set; }
        public ushort InjectionsNumber { get; private set; }
        public uint Capacity { get; private set; }
        public ushort MaxPressureAllowed { get; private set; }
        public ushort ColumnLength { get; private set; }
        public byte ColumnId { get; private set; }
        public byte ParticleSize { get; private set; }
        public byte MaxTemperatureAllowed { get; private set; }
        public uint InjectionsVolume { get; private set; }
        public uint MaxFlowRateSeen { get; private set; }
        public byte MaxTemperatureSeen { get; private set; }
        public ushort MaxPressureSeen { get; private set; }

        public uint SeparatorPairedWithProductId { get; private set; }
        public uint SeparatorPairedWithSerialNo { get; private set; }
        public ushort TypicalBackpressure { get; private set; }

        public ushort[] WeeklyPumpPressureValues { get; private set; }
        public byte[] WeeklyPumpFlowRateValues { get; private set; }
        public uint[] WeeklyDates { get; private set; }

        public byte[] EluentTypesSeen { get; private set; }

        /// <summary>
        /// Leaves numbers at zero and arrays null; ToBytes copies from EluentTypesSeen and the
        /// weekly arrays, so it throws on such an instance.
        /// </summary>
        public GuardBlockData()
        {

        }

        public static GuardBlockData CreateSimlated()
        {
            var guardData = new GuardBlockData();

            guardData.ColumnLength = s_ColumnLength;
            guardData.ColumnId = s_ColumnID;
            guardData.ParticleSize = s_ParticleSize;
            guardData.Capacity = s_Capacity;
            guardData.MaxTemperatureAllowed = s_MaxTemperatureAllowed;
            guardData.MaxPressureAllowed = s_MaxPressureAllowed;
            guardData.DateOfFirstInstall = s_DateOfFirstInstall;
            guardData.InjectionsNumber = s_InjectionsNumber;
            guardData.InjectionsVolume = s_InjectionsVolume;
            guardData.MaxFlowRateSeen = s_MaxFlowRateSeen;
            guardData.MaxTemperatureSeen = s_MaxTemperatureSeen;
            guardData.MaxPressureSeen = s_MaxPressureSeen;
            guardData.SeparatorPairedWithProductId = s_SeparatorPairedWithProductId;
            guardData.SeparatorPairedWithSerialNo = s_SeparatorPairedWithSerialNo;
            guardData.TotalEluentVolumeSeen = s_TotalEluentVolumeSeen;
            // This and the two weekly value arrays below are the same instances BlockDataHelper
            // holds, not copies, so changing an element changes it for every simulated object;
            // only WeeklyDates is built fresh.
            guardData.EluentTypesSeen = BlockDataHelper.SimulatedEluentTypesSeen;
            guardData.TypicalBackpressure = s_TypicalBackpressure;
            guardData.WeeklyDates = BlockDataHelper.DefaultWeeklyDates();
            guardData.WeeklyPumpPressureValues = BlockDataHelper.WeeklyBackgroundPressure;
            guardData.WeeklyPumpFlowRateValues = BlockDataHelper.WeeklyFlowRate;

            return guardData;
        }

        public static GuardBlockData FromBytes(byte[] bytes)
        {
            throw new NotSupportedException();
        }

        public static byte[] ToBytes(GuardBlockData data)
        {
            // Starts from a buffer filled with 0xFF, so any offset this method never writes keeps
            // 0xFF.
            var arr = BlockDataHelper.AllocateUserData();

            BlockDataHelper.SetIntBytes(arr, data.DateOfFirstInstall, GuardRfidBlockDataOffsets.DateOfFirstInstall);
            BlockDataHelper.SetShortBytes(arr, data.InjectionsNumber, GuardRfidBlockDataOffsets.InjectionsNumber);
            BlockDataHelper.Set3Bytes(arr, data.InjectionsVolume, GuardRfidBlockDataOffsets.InjectionsVolume);
            BlockDataHelper.SetShortBytes(arr, data.MaxPressureSeen, GuardRfidBlockDataOffsets.MaxPressureSeen);
            BlockDataHelper.Set3Bytes(arr, data.MaxFlowRateSeen, GuardRfidBlockDataOffsets.MaxFlowRateSeen);

            // Widening to short and copying one byte stores the byte value itself on a
            // little-endian host.
            Array.Copy(BitConverter.GetBytes((short)data.MaxTemperatureSeen), 0, arr, GuardRfidBlockDataOffsets.MaxTemperatureSeen, 1);

            BlockDataHelper.SetShortBytes(arr, data.MaxPressureAllowed, GuardRfidBlockDataOffsets.MaxPressureAllowed);
            // Column length and total eluent volume share a byte, so they are written by one call
            // rather than two separate writes.
            BlockDataHelper.SetColumnLengthAndEluentVolume(arr, data.ColumnLength, data.TotalEluentVolumeSeen, GuardRfidBlockDataOffsets.ColumnLengthTotalEluentVolumeSeen);

            // Copies exactly TotalEluentTypes bytes; a shorter EluentTypesSeen makes Array.Copy
            // throw.
            Array.Copy(data.EluentTypesSeen, 0, arr, GuardRfidBlockDataOffsets.EluentTypesSeen, RfidBlockDataConstants.TotalEluentTypes);

            Array.Copy(BitConverter.GetBytes((short)data.ParticleSize), 0, arr, GuardRfidBlockDataOffsets.ParticleSize, 1);
            Array.Copy(BitConverter.GetBytes((short)data.ColumnId), 0, arr, GuardRfidBlockDataOffsets.ColumnId, 1);
            Array.Copy(BitConverter.GetBytes((short)data.MaxTemperatureAllowed), 0, arr, GuardRfidBlockDataOffsets.MaxTemperatureAllowed, 1);

            BlockDataHelper.Set3Bytes(arr, data.Capacity, GuardRfidBlockDataOffsets.Capacity);
            BlockDataHelper.Set3Bytes(arr, data.SeparatorPairedWithProductId, GuardRfidBlockDataOffsets.SeparatorPairedWithProductId);
            BlockDataHelper.SetIntBytes(arr, data.SeparatorPairedWithSerialNo, GuardRfidBlockDataOffsets.SeparatorPairedWithSerialNo);
            BlockDataHelper.SetShortBytes(arr, data.TypicalBackpressure, GuardRfidBlockDataOffsets.TypicalBackpressure);

            // Dates, pressures and flow rates are written in pairs of weeks at falling offsets
            // from the WeeklyPressure position.
            BlockDataHelper.SetWeeklyPressureAndFlowRate(arr, data.WeeklyDates, data.WeeklyPumpPressureValues,
                                                                                data.WeeklyPumpFlowRateValues,
                                                                                GuardRfidBlockDataOffsets.WeeklyPressure);
            return arr;
        }
    }
}
