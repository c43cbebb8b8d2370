/*
 * Builds a simulated trap RFID record and serializes it into the buffer returned by
 * BlockDataHelper.AllocateUserData. CreateSimlated fills all fourteen properties from the static
 * values at the end of the class and from shared BlockDataHelper defaults. ToBytes writes most
 * scalars directly with BitConverter and Array.Copy at TrapRfidBlockDataOffsets positions. The
 * pairing fields go through BlockDataHelper setters, and the weekly date, pressure and flow-rate
 * arrays go through BlockDataHelper.SetWeeklyPressureAndFlowRate.
 */
using System;
using Mivotor.Torrerix.DDK.IC.Common;
namespace Mivotor.Torrerix.DDK.IC.CDM
{
    class TrapBlockData
    {
        #region Public Properties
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
        public UInt16 TypicalBackpressure
        {
            get;
            private set;
        }
        public uint DateOfFirstInstall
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
        public uint TotalEluentVolumeSeen
        {
            get;
            private set;
        }

        public uint MaxFlowRateSeen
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
        #region ConstructorsF
        public TrapBlockData()
        { }
        #endregion
        #region Public methods

        public static TrapBlockData CreateSimlated()
        {
            TrapBlockData data = new TrapBlockData();
            data.Capacity = s_Capacity;
            data.MaxPressureAllowed = s_MaxPressureAllowed;
            data.TypicalBackpressure = s_TypicalBackpressure;
            data.DateOfFirstInstall = s_DateOfFirstInstall;
            data.MaxFlowRateSeen = s_MaxFlowRateSeen;
            data.SeparatorPairedWithProductId = s_SeparatorPairedWithProductId;
            data.SeparatorPairedWithSerialNo = s_SeparatorPairedWithSerialNo;
            data.GuardPairedWithProductId = s_GuardPairedWithProductId;
            data.GuardPairedWithSerialNo = s_GuardPairedWithSerialNo;
            data.TotalEluentVolumeSeen = s_TotalEluentVolumeSeen;
            data.EluentTypesSeen = BlockDataHelper.SimulatedEluentTypesSeen;
            data.WeeklyDates = BlockDataHelper.DefaultWeeklyDates();
            data.WeeklyPumpPressureValues = BlockDataHelper.WeeklyBackgroundPressure;
            data.WeeklyPumpFlowRateValues = BlockDataHelper.WeeklyFlowRate;
            return data;
        }

        public static TrapBlockData FromBytes(byte[] bytes)
        {
            throw new NotSupportedException();
        }


        /// <summary>
        /// BitConverter output follows host byte order, so the directly copied fields are
        /// little-endian only on a little-endian host. Capacity gets a full 4 bytes here, whereas
        /// ConcentratorBlockData writes its Capacity with Set3Bytes.
        /// </summary>
        public static byte[] ToBytes(TrapBlockData data)
        {
            byte[] rfidData = BlockDataHelper.AllocateUserData();
            Array.Copy(BitConverter.GetBytes(data.DateOfFirstInstall), 0, rfidData, TrapRfidBlockDataOffsets.DateOfFirstInstall, sizeof(uint));
            Array.Copy(BitConverter.GetBytes(data.Capacity), 0, rfidData, TrapRfidBlockDataOffsets.Capacity, sizeof(uint));
            Array.Copy(BitConverter.GetBytes(data.MaxPressureAllowed), 0, rfidData, TrapRfidBlockDataOffsets.MaxPressureAllowed, sizeof(ushort));
            Array.Copy(BitConverter.GetBytes(data.TypicalBackpressure), 0, rfidData, TrapRfidBlockDataOffsets.TypicalBackpressure, sizeof(ushort));
            // Uses the same packing as the BRILETEC/CRS volume: the value is shifted left 4 bits
            // and the low 3 bytes are kept on a little-endian host. So 1,000,000 is stored as
            // 16,000,000, and volumes above 1,048,575 do not fit.
            Array.Copy(BitConverter.GetBytes(data.TotalEluentVolumeSeen << 4), 0, rfidData, TrapRfidBlockDataOffsets.TotalEluentVolumeSeen, 3);
            Array.Copy(BitConverter.GetBytes(data.MaxFlowRateSeen), 0, rfidData, TrapRfidBlockDataOffsets.MaxFlowRateSeen, sizeof(uint));
            // Needs EluentTypesSeen to hold at least 10 bytes, which land at 339–348.
            Array.Copy(data.EluentTypesSeen, 0, rfidData, TrapRfidBlockDataOffsets.EluentTypesSeen, RfidBlockDataConstants.TotalEluentTypes);
            // The pairing fields run from the guard's product id at 333 down to the separator's
            // serial number at 322, above the weekly history at 316.
            BlockDataHelper.Set3Bytes(rfidData, data.GuardPairedWithProductId, TrapRfidBlockDataOffsets.GuardPairedWithProductId);
            BlockDataHelper.SetIntBytes(rfidData, data.GuardPairedWithSerialNo, TrapRfidBlockDataOffsets.GuardPairedWithSerialNo);
            BlockDataHelper.Set3Bytes(rfidData, data.SeparatorPairedWithProductId, TrapRfidBlockDataOffsets.SeparatorPairedWithProductId);
            BlockDataHelper.SetIntBytes(rfidData, data.SeparatorPairedWithSerialNo, TrapRfidBlockDataOffsets.SeparatorPairedWithSerialNo);

            BlockDataHelper.SetWeeklyPressureAndFlowRate(
                rfidData,
                data.WeeklyDates,
                data.WeeklyPumpPressureValues,
                data.WeeklyPumpFlowRateValues,
                TrapRfidBlockDataOffsets.WeeklyPressure);

            return rfidData;
        }
        #endregion  //public methods

        /// <summary>
        /// Simulated defaults. The product ids 555,555 and 777,777 stay below 16,777,215, the
        /// largest value a 3-byte field holds.
        /// </summary>
        static readonly uint s_Capacity = 99999;
        static readonly UInt16 s_MaxPressureAllowed = 15000;
        static readonly UInt16 s_TypicalBackpressure = 999;
        /// <summary>
        /// Evaluated once, when the class's static fields are initialized, so every simulated trap
        /// in a process shares the same install time. ConcentratorBlockData and
        /// BriletecCrsBlockData instead read BlockDataHelper.DateOfFirstInstall.
        /// </summary>
        static readonly UInt32 s_DateOfFirstInstall = DateTimeHelper.GetFirmwareDateTimeNowOffsetMinutes;
        static readonly UInt32 s_MaxFlowRateSeen = 99999;
        static readonly uint s_SeparatorPairedWithProductId = 555555;
        static readonly uint s_SeparatorPairedWithSerialNo = 166666666;
        static readonly uint s_GuardPairedWithProductId = 777777;
        static readonly uint s_GuardPairedWithSerialNo = 18888888;
        static readonly uint s_TotalEluentVolumeSeen = 1000000;
    }
}
