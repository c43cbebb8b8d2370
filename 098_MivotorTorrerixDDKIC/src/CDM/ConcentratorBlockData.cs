/*
 * Builds a simulated concentrator RFID record and serializes it into the buffer returned by
 * BlockDataHelper.AllocateUserData. CreateSimlated sets every property from shared BlockDataHelper
 * defaults and from the static values at the end of the class. ToBytes then writes each property
 * at its ConcentratorRfidBlockDataOffsets position, mixing 4-byte, 3-byte, 2-byte and 1-byte
 * fields. It hands the weekly date, pressure and flow-rate arrays to
 * BlockDataHelper.SetWeeklyPressureAndFlowRate. Setters are private, so a plain new
 * ConcentratorBlockData keeps zero numbers and null arrays, and Array.Copy in ToBytes does not
 * accept a null source.
 */
using System;
using Mivotor.Torrerix.DDK.IC.Common;
namespace Mivotor.Torrerix.DDK.IC.CDM
{
    class ConcentratorBlockData
    {
        #region Public Properties
        public uint DateOfFirstInstall
        {
            get;
            private set;
        }
        public uint Capacity
        {
            get;
            private set;
        }
        public UInt16 MaxPressureAllowed
        {
            get;
            private set;
        }
        public UInt16 MaxTemperatureAllowed
        {
            get;
            private set;
        }
        public byte MaxTemperatureSeen
        {
            get;
            private set;
        }
        public UInt16 TypicalBackpressure
        {
            get;
            private set;
        }
        public UInt16 SamplesConcentrated
        {
            get;
            private set;
        }
        public UInt32 VolumeOfConcentrations
        {
            get;
            private set;
        }
        public uint SeparatorPairedWithProductId
        {
            get;
            private set;
        }
        public uint SeparatorPairedWithSerialNo
        {
            get;
            private set;
        }
        public uint GuardPairedWithProductId
        {
            get;
            private set;
        }
        public uint GuardPairedWithSerialNo
        {
            get;
            private set;
        }

        public ushort[] WeeklyPumpPressureValues
        {
            get;
            private set;
        }

        public byte[] WeeklyPumpFlowRateValues
        {
            get;
            private set;
        }

        public uint[] WeeklyDates
        {
            get;
            private set;
        }

        public byte[] EluentTypesSeen
        {
            get;
            private set;
        }

        #endregion
        #region Constructors
        public ConcentratorBlockData()
        { }
        #endregion
        #region Public methods

        public static ConcentratorBlockData CreateSimlated()
        {
            ConcentratorBlockData data = new ConcentratorBlockData();
            data.Capacity = s_Capacity;

            data.MaxPressureAllowed = s_MaxPressureAllowed;
            data.TypicalBackpressure = s_TypicalBackpressure;
            data.DateOfFirstInstall = BlockDataHelper.DateOfFirstInstall;
            data.SamplesConcentrated = s_SamplesConcentrated;
            data.VolumeOfConcentrations = s_VolumeOfConcentrations;
            data.SeparatorPairedWithProductId = s_SeparatorPairedWithProductId;
            data.SeparatorPairedWithSerialNo = s_SeparatorPairedWithSerialNo;
            data.GuardPairedWithProductId = s_GuardPairedWithProductId;
            data.GuardPairedWithSerialNo = s_GuardPairedWithSerialNo;
            data.EluentTypesSeen = BlockDataHelper.SimulatedEluentTypesSeen;
            data.MaxTemperatureAllowed = s_MaxTemperatureAllowed;
            data.MaxTemperatureSeen = s_MaxTemperatureSeen;
            data.WeeklyDates = BlockDataHelper.DefaultWeeklyDates();
            data.WeeklyPumpPressureValues = BlockDataHelper.WeeklyBackgroundPressure;
            data.WeeklyPumpFlowRateValues = BlockDataHelper.WeeklyFlowRate;
            return data;
        }

        public static ConcentratorBlockData FromBytes(byte[] bytes)
        {
            throw new NotSupportedException();
        }


        /// <summary>
        /// Writes fields in descending offset order, from 380 down to the weekly history at 316.
        /// The 3-byte fields (Capacity, VolumeOfConcentrations and the two product ids) can hold at
        /// most 16,777,215, which each default here fits, for example 999,999.
        /// </summary>
        public static byte[] ToBytes(ConcentratorBlockData data)
        {
            byte[] rfidData = BlockDataHelper.AllocateUserData();
            BlockDataHelper.SetIntBytes(rfidData, data.DateOfFirstInstall, ConcentratorRfidBlockDataOffsets.DateOfFirstInstall);
            BlockDataHelper.Set3Bytes(rfidData, data.Capacity, ConcentratorRfidBlockDataOffsets.Capacity);
            BlockDataHelper.SetShortBytes(rfidData, data.MaxPressureAllowed, ConcentratorRfidBlockDataOffsets.MaxPressureAllowed);
            BlockDataHelper.SetShortBytes(rfidData, data.TypicalBackpressure, ConcentratorRfidBlockDataOffsets.TypicalBackpressure);
            BlockDataHelper.SetShortBytes(rfidData, data.SamplesConcentrated, ConcentratorRfidBlockDataOffsets.SamplesConcentrated);
            BlockDataHelper.Set3Bytes(rfidData, data.VolumeOfConcentrations, ConcentratorRfidBlockDataOffsets.VolumeOfConcentrations);
            BlockDataHelper.Set3Bytes(rfidData, data.GuardPairedWithProductId, ConcentratorRfidBlockDataOffsets.GuardPairedWithProductId);
            BlockDataHelper.SetIntBytes(rfidData, data.GuardPairedWithSerialNo, ConcentratorRfidBlockDataOffsets.GuardPairedWithSerialNo);
            BlockDataHelper.Set3Bytes(rfidData, data.SeparatorPairedWithProductId, ConcentratorRfidBlockDataOffsets.SeparatorPairedWithProductId);
            BlockDataHelper.SetIntBytes(rfidData, data.SeparatorPairedWithSerialNo, ConcentratorRfidBlockDataOffsets.SeparatorPairedWithSerialNo);
            Array.Copy(data.EluentTypesSeen, 0, rfidData, ConcentratorRfidBlockDataOffsets.EluentTypesSeen, RfidBlockDataConstants.TotalEluentTypes);
            // MaxTemperatureAllowed is a UInt16 narrowed to Byte before the copy, so in the
            // default unchecked context only 0–255 survive; 300 would be stored as 44. One byte of
            // the converted result is copied, which is the low byte on a little-endian host.
            Array.Copy(BitConverter.GetBytes((Byte)data.MaxTemperatureAllowed), 0, rfidData, ConcentratorRfidBlockDataOffsets.MaxTemperatureAllowed, 1);
            // MaxTemperatureSeen is already a byte, so widening it to Int16 and copying one byte
            // writes the value itself on a little-endian host.
            Array.Copy(BitConverter.GetBytes((Int16)data.MaxTemperatureSeen), 0, rfidData, ConcentratorRfidBlockDataOffsets.MaxTemperatureSeen, 1);

            // The weekly history goes through the same helper that TrapBlockData uses. Here it
            // starts at offset 316, with the dates, pump pressures and flow rates passed together.
            BlockDataHelper.SetWeeklyPressureAndFlowRate(
                rfidData,
                data.WeeklyDates,
                data.WeeklyPumpPressureValues,
                data.WeeklyPumpFlowRateValues,
                ConcentratorRfidBlockDataOffsets.WeeklyPressure);
            return rfidData;
        }
        #endregion  //public methods

        /// <summary>
        /// These simulated defaults are copied into each CreateSimlated result. The temperatures of
        /// 99 fit the single byte each gets in ToBytes, and the serial numbers go into 4-byte
        /// fields.
        /// </summary>
        static readonly uint s_Capacity = 99999;
        static readonly UInt16 s_MaxPressureAllowed = 15000;
        static readonly UInt16 s_TypicalBackpressure = 999;
        static readonly Byte s_MaxTemperatureAllowed = 99;
        static readonly Byte s_MaxTemperatureSeen = 99;
        static readonly UInt16 s_SamplesConcentrated = 9999;
        static readonly UInt32 s_VolumeOfConcentrations = 999999;
        static readonly uint s_SeparatorPairedWithProductId = 999999;
        static readonly uint s_SeparatorPairedWithSerialNo = 166666666;
        static readonly uint s_GuardPairedWithProductId = 999998;
        static readonly uint s_GuardPairedWithSerialNo = 188888888;
    }
}
