/*
 * Holds separator-column values, including QAR retention, efficiency, asymmetry and resolution
 * series, and turns them into a tag user-data image. CreateSimlated fills every property from
 * constants, from BlockDataHelper's shared simulated arrays and from ranges sized by
 * QarValueCount. ToBytes writes the common fields as GuardBlockData does, then the QAR series,
 * then the weekly history, each at its SeparatorRfidBlockDataOffsets position. The QAR series are
 * split across blocks at indexes from RfidQarIndex. Efficiency and asymmetry go through the nibble
 * packers because their 20- and 12-bit values share bytes.
 */
using System;
using System.Linq;

namespace Mivotor.Torrerix.DDK.IC.CDM
{
    internal class SeparatorBlockData
    {
        /// <summary>
        /// The product id goes through Set3Bytes, so it must stay below 16777215; the serial number
        /// gets four bytes.
        /// </summary>
        static readonly uint s_GuardPairedWithProductId = 199999;
        static readonly uint s_GuardPairedWithSerialNo = 188888888;
        static readonly ushort s_ColumnLength = 999;
        static readonly byte s_ColumnID = 255;
        static readonly byte s_ParticleSize = 255;
        static readonly uint s_Capacity = 99999;
        static readonly byte s_MaxTemperatureAllowed = 99;
        static readonly ushort s_MaxPressureAllowed = 5000;
        static readonly ushort s_InjectionsNumber = 9999;
        /// <summary>
        /// 16000999 stays below 16777215, the most Set3Bytes can hold.
        /// </summary>
        static readonly uint s_InjectionsVolume = 16000999;
        static readonly uint s_MaxFlowRateSeen = 99999;
        static readonly byte s_MaxTemperatureSeen = 99;
        static readonly ushort s_MaxPressureSeen = 15000;
        /// <summary>
        /// 1000000 stays under 1048576, so it fits the 20 bits it shares with column length.
        /// </summary>
        static readonly uint s_TotalEluentVolumeSeen = 1000000;
        static readonly ushort s_QarFlowRate = 999;
        static readonly ushort s_QarPressure = 15000;

        public uint GuardPairedWithProductId { get; private set; }
        public uint GuardPairedWithSerialNo { get; private set; }
        public ushort[] QarRetentionTime { get; private set; }
        public uint[] QarEfficiency { get; private set; }
        public ushort[] QarAsymmetry { get; private set; }
        public ushort[] QarResolution { get; private set; }
        public ushort QarPressure { get; private set; }
        public ushort QarFlowRate { get; private set; }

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

        public ushort[] WeeklyPumpPressureValues { get; private set; }
        public byte[] WeeklyPumpFlowRateValues { get; private set; }
        public uint[] WeeklyDates { get; private set; }

        public byte[] EluentTypesSeen { get; private set; }

        /// <summary>
        /// Leaves every array null; ToBytes indexes the QAR arrays, so it needs an instance from
        /// CreateSimlated.
        /// </summary>
        public SeparatorBlockData()
        {
        }

        public static SeparatorBlockData FromBytes(byte[] bytes)
        {
            throw new NotSupportedException();
        }
        public static byte[] ToBytes(SeparatorBlockData data)
        {
            var arr = BlockDataHelper.AllocateUserData();

            BlockDataHelper.SetIntBytes(arr, data.DateOfFirstInstall, SeparatorRfidBlockDataOffsets.DateOfFirstInstall);
            BlockDataHelper.SetShortBytes(arr, data.InjectionsNumber, SeparatorRfidBlockDataOffsets.InjectionsNumber);
            BlockDataHelper.Set3Bytes(arr, data.InjectionsVolume, SeparatorRfidBlockDataOffsets.InjectionsVolume);
            BlockDataHelper.SetShortBytes(arr, data.MaxPressureSeen, SeparatorRfidBlockDataOffsets.MaxPressureSeen);
            BlockDataHelper.Set3Bytes(arr, data.MaxFlowRateSeen, SeparatorRfidBlockDataOffsets.MaxFlowRateSeen);

            // Stores the byte value in one byte on a little-endian host, as the other single-byte
            // fields below do.
            Array.Copy(BitConverter.GetBytes((short)data.MaxTemperatureSeen), 0, arr, SeparatorRfidBlockDataOffsets.MaxTemperatureSeen, 1);
            
            BlockDataHelper.SetShortBytes(arr, data.MaxPressureAllowed, SeparatorRfidBlockDataOffsets.MaxPressureAllowed);
            // One call, because column length and eluent volume share the byte at offset+2.
            BlockDataHelper.SetColumnLengthAndEluentVolume(arr, data.ColumnLength, data.TotalEluentVolumeSeen, SeparatorRfidBlockDataOffsets.ColumnLengthTotalEluentVolumeSeen);

            Array.Copy(data.EluentTypesSeen, 0, arr, SeparatorRfidBlockDataOffsets.EluentTypesSeen, RfidBlockDataConstants.TotalEluentTypes);

            Array.Copy(BitConverter.GetBytes((short)data.ParticleSize), 0, arr, SeparatorRfidBlockDataOffsets.ParticleSize, 1);
            Array.Copy(BitConverter.GetBytes((short)data.ColumnId), 0, arr, SeparatorRfidBlockDataOffsets.ColumnId, 1);
            Array.Copy(BitConverter.GetBytes((short)data.MaxTemperatureAllowed), 0, arr, SeparatorRfidBlockDataOffsets.MaxTemperatureAllowed, 1);

            BlockDataHelper.Set3Bytes(arr, data.Capacity, SeparatorRfidBlockDataOffsets.Capacity);
            BlockDataHelper.Set3Bytes(arr, data.GuardPairedWithProductId, SeparatorRfidBlockDataOffsets.GuardPairedWithProductId);
            BlockDataHelper.SetIntBytes(arr, data.GuardPairedWithSerialNo, SeparatorRfidBlockDataOffsets.GuardPairedWithSerialNo);

            // RfidQarIndex.QarRetentionBlock6 is the first index stored in the next block. Entries
            // before it go two bytes apart, downward from QarRetentionTimeBlock5; the rest go
            // downward from QarRetentionTimeBlock6, with their index rebased to zero.
            int startOffset = SeparatorRfidBlockDataOffsets.QarRetentionTimeBlock5;
            for (int i = 0; i < RfidQarIndex.QarRetentionBlock6; i++)
            {
                BlockDataHelper.SetShortBytes(arr, data.QarRetentionTime[i], startOffset - 2 * i);
            }
            startOffset = SeparatorRfidBlockDataOffsets.QarRetentionTimeBlock6;
            for (int i = RfidQarIndex.QarRetentionBlock6; i < RfidBlockDataConstants.QarValueCount; i++)
            {
                // Rebasing keeps this block's first entry at startOffset itself; for example,
                // index QarRetentionBlock6+1 lands at startOffset-2.
                BlockDataHelper.SetShortBytes(arr, data.QarRetentionTime[i], startOffset - 2 * (i - RfidQarIndex.QarRetentionBlock6));
            }

            // Efficiency entries 0 to 9 go in pairs. Entries 2 and 3 use the cross-block packer,
            // whose top byte lands four bytes past its offset.
            BlockDataHelper.Set5NibblePair(arr, data.QarEfficiency[0], data.QarEfficiency[1], SeparatorRfidBlockDataOffsets.QarEfficiencyBlock6);
            BlockDataHelper.SetQarEfficiencyPairCrossBlock(arr, data.QarEfficiency[2], data.QarEfficiency[3], SeparatorRfidBlockDataOffsets.QarEfficiencyCrossBlock);
            BlockDataHelper.Set5NibblePair(arr, data.QarEfficiency[4], data.QarEfficiency[5], SeparatorRfidBlockDataOffsets.QarEfficiencyBlock7);
            BlockDataHelper.Set5NibblePair(arr, data.QarEfficiency[6], data.QarEfficiency[7], SeparatorRfidBlockDataOffsets.QarEfficiencyBlock7Cont);
            BlockDataHelper.Set5NibblePair(arr, data.QarEfficiency[8], data.QarEfficiency[9], SeparatorRfidBlockDataOffsets.QarEfficiencyBlock8);

            // Efficiency 10 (20 bits) and asymmetry 0 (12 bits) fill four bytes together. Since
            // efficiency and asymmetry are both indexed 0 to 10 here, both arrays need at least
            // eleven entries.
            BlockDataHelper.SetQarEfficiencyAsymmetry(arr, data.QarEfficiency[10], data.QarAsymmetry[0], SeparatorRfidBlockDataOffsets.QarEfficiencyAsymmetry);

            // Asymmetry 1 to 10 go in byte-sharing pairs, except 3 alone and 4, whose top nibble
            // is ORed into whatever byte sits at offset+3, so reordering the writes around it can
            // change that byte.
            BlockDataHelper.Set3NibblePair(arr, data.QarAsymmetry[1], data.QarAsymmetry[2], SeparatorRfidBlockDataOffsets.QarAsymmetry3);
            BlockDataHelper.Set3Nibble(arr, data.QarAsymmetry[3], SeparatorRfidBlockDataOffsets.QarAsymmetry4);
            BlockDataHelper.Set3NibbleCrossBlock(arr, data.QarAsymmetry[4], SeparatorRfidBlockDataOffsets.QarAsymmetryCrossBlock5);
            BlockDataHelper.Set3NibblePair(arr, data.QarAsymmetry[5], data.QarAsymmetry[6], SeparatorRfidBlockDataOffsets.QarAsymmetry6);
            BlockDataHelper.Set3NibblePair(arr, data.QarAsymmetry[7], data.QarAsymmetry[8], SeparatorRfidBlockDataOffsets.QarAsymmetry7);
            BlockDataHelper.Set3NibblePair(arr, data.QarAsymmetry[9], data.QarAsymmetry[10], SeparatorRfidBlockDataOffsets.QarAsymmetry8);

            // Resolution spans three blocks, split at QarResolutionBlock9 and
            // QarResolutionBlock10; each part is written downward two bytes apart from its own
            // start, with indexes rebased.
            startOffset = SeparatorRfidBlockDataOffsets.QarResolution1;
            for (int i = 0; i < RfidQarIndex.QarResolutionBlock9; i++)
            {
                BlockDataHelper.SetShortBytes(arr, data.QarResolution[i], startOffset - 2 * i);
            }
            startOffset = SeparatorRfidBlockDataOffsets.QarResolution2;
            for (int i = RfidQarIndex.QarResolutionBlock9; i < RfidQarIndex.QarResolutionBlock10; i++)
            {
                BlockDataHelper.SetShortBytes(arr, data.QarResolution[i], startOffset - 2 * (i - RfidQarIndex.QarResolutionBlock9));
            }

            startOffset = SeparatorRfidBlockDataOffsets.QarResolution3;
            for (int i = RfidQarIndex.QarResolutionBlock10; i < RfidBlockDataConstants.QarValueCount; i++)
            {
                BlockDataHelper.SetShortBytes(arr, data.QarResolution[i], startOffset - 2 * (i - RfidQarIndex.QarResolutionBlock10));
            }

            // Plain 16-bit fields; the simulated 15000 and 999 fit without packing.
            BlockDataHelper.SetShortBytes(arr, data.QarPressure, SeparatorRfidBlockDataOffsets.QarPressure);
            BlockDataHelper.SetShortBytes(arr, data.QarFlowRate, SeparatorRfidBlockDataOffsets.QarFlowRate);

            BlockDataHelper.SetWeeklyPressureAndFlowRate(arr, data.WeeklyDates, data.WeeklyPumpPressureValues,
                                                                                data.WeeklyPumpFlowRateValues,
                                                                                SeparatorRfidBlockDataOffsets.WeeklyPressure);
            return arr;
        }

        public static SeparatorBlockData CreateSimlated()
        {
            var separatorBlockData = new SeparatorBlockData();

            separatorBlockData.ColumnLength = s_ColumnLength;
            separatorBlockData.ColumnId = s_ColumnID;
            separatorBlockData.ParticleSize = s_ParticleSize;
            separatorBlockData.Capacity = s_Capacity;
            separatorBlockData.MaxTemperatureAllowed = s_MaxTemperatureAllowed;
            separatorBlockData.MaxPressureAllowed = s_MaxPressureAllowed;
            // The largest QarValueCount values below 0xFFF, so each asymmetry fills the 12 bits
            // the packers keep without overflowing them.
            separatorBlockData.QarAsymmetry = Enumerable.Range(0xFFF - RfidBlockDataConstants.QarValueCount, RfidBlockDataConstants.QarValueCount).Select(item => (ushort)item).ToArray();
            // Likewise, the top values below 0xFFFFF fill the 20 bits of an efficiency field.
            separatorBlockData.QarEfficiency = Enumerable.Range(0xFFFFF - RfidBlockDataConstants.QarValueCount, RfidBlockDataConstants.QarValueCount).Select(item => (uint)item).ToArray();
            separatorBlockData.QarFlowRate = s_QarFlowRate;
            separatorBlockData.QarPressure = s_QarPressure;
            // The resolution and retention ranges end at 9999 and 9998, well inside the 16 bits
            // SetShortBytes writes.
            separatorBlockData.QarResolution = Enumerable.Range(10000 - RfidBlockDataConstants.QarValueCount, RfidBlockDataConstants.QarValueCount).Select(item => (ushort)item).ToArray();
            separatorBlockData.QarRetentionTime = Enumerable.Range(9999 - RfidBlockDataConstants.QarValueCount, RfidBlockDataConstants.QarValueCount).Select(item => (ushort)item).ToArray();
            // Uses the helper's install date, the same one the weekly dates below are counted back
            // from.
            separatorBlockData.DateOfFirstInstall = BlockDataHelper.DateOfFirstInstall;
            separatorBlockData.InjectionsNumber = s_InjectionsNumber;
            separatorBlockData.InjectionsVolume = s_InjectionsVolume;
            separatorBlockData.MaxFlowRateSeen = s_MaxFlowRateSeen;
            separatorBlockData.MaxTemperatureSeen = s_MaxTemperatureSeen;
            separatorBlockData.MaxPressureSeen = s_MaxPressureSeen;
            separatorBlockData.GuardPairedWithProductId = s_GuardPairedWithProductId;
            separatorBlockData.GuardPairedWithSerialNo = s_GuardPairedWithSerialNo;
            separatorBlockData.TotalEluentVolumeSeen = s_TotalEluentVolumeSeen;
            // EluentTypesSeen and the two weekly value arrays are BlockDataHelper's shared
            // instances, not copies; only WeeklyDates is a new array.
            separatorBlockData.EluentTypesSeen = BlockDataHelper.SimulatedEluentTypesSeen;
            separatorBlockData.WeeklyDates = BlockDataHelper.DefaultWeeklyDates();
            separatorBlockData.WeeklyPumpPressureValues = BlockDataHelper.WeeklyBackgroundPressure;
            separatorBlockData.WeeklyPumpFlowRateValues = BlockDataHelper.WeeklyFlowRate;

            return separatorBlockData;
        }
    }

}
