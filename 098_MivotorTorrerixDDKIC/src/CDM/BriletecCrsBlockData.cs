/*
 * Builds a simulated BRILETEC/CRS RFID record and packs it into the user-data buffer returned by
 * BlockDataHelper.AllocateUserData. CreateSimlated fills all six properties from shared
 * BlockDataHelper defaults and from the static values at the end of the class. ToBytes then writes
 * each property at the offset named in BriletecCrsRfidBlockDataOffsets. The weekly conductivity
 * history is laid out two weeks per 16-byte block, moving toward lower offsets.
 */
using System;
using System.Linq;
using Mivotor.Torrerix.DDK.IC.Common;
namespace Mivotor.Torrerix.DDK.IC.CDM
{
    /// <summary>
    /// Simulated RFID block for BRILETEC/CRS devices. It stores injections, eluent volume, eluent types
    /// and a weekly background-conductivity history.
    /// </summary>
    class BriletecCrsBlockData
    {
        #region Public Properties
        public uint DateOfFirstInstall
        {
            get;
            private set;
        }

        public UInt16 InjectionsNumber
        {
            get;
            private set;
        }

        public int TotalEluentVolumeSeen
        {
            get;
            private set;
        }

        public byte[] EluentTypesSeen
        {
            get;
            private set;
        }

        public uint[] WeeklyDates
        {
            get;
            private set;
        }

        public ushort[] WeeklyBackgroundConductivityValues
        {
            get;
            private set;
        }

        #endregion
        #region Constructors
        public BriletecCrsBlockData()
        { }
        #endregion
        #region Public methods

        public static BriletecCrsBlockData CreateSimlated()
        {
            BriletecCrsBlockData data = new BriletecCrsBlockData();
            data.DateOfFirstInstall = BlockDataHelper.DateOfFirstInstall;
            data.InjectionsNumber = s_InjectionsNumber;
            data.TotalEluentVolumeSeen = s_TotalEluentVolumeSeen;
            data.EluentTypesSeen = BlockDataHelper.SimulatedEluentTypesSeen;
            data.WeeklyDates = BlockDataHelper.DefaultWeeklyDates();
            data.WeeklyBackgroundConductivityValues = s_WeeklyBackgroundConductivity;
            return data;
        }

        public static BriletecCrsBlockData FromBytes(byte[] bytes)
        {
            throw new NotSupportedException();
        }


        /// <summary>
        /// Requires WeeklyDates and WeeklyBackgroundConductivityValues to hold at least TotalWeeks
        /// (26) entries, because the loop reads indexes up to 25. EluentTypesSeen must hold at
        /// least TotalEluentTypes (10) bytes.
        /// </summary>
        public static byte[] ToBytes(BriletecCrsBlockData data)
        {
            byte[] rfidData = BlockDataHelper.AllocateUserData();

            BlockDataHelper.SetIntBytes(rfidData, data.DateOfFirstInstall, BriletecCrsRfidBlockDataOffsets.DateOfFirstInstall);
            BlockDataHelper.SetShortBytes(rfidData, data.InjectionsNumber, BriletecCrsRfidBlockDataOffsets.InjectionsNumber);

            // The volume is shifted left 4 bits and the first 3 bytes of the result are copied,
            // which on a little-endian host are the low 24 bits. The default 1,000,000 becomes
            // 16,000,000 (0xF42400), and volumes above 1,048,575 lose their high bits.
            Array.Copy(BitConverter.GetBytes(data.TotalEluentVolumeSeen << 4), 0, rfidData, BriletecCrsRfidBlockDataOffsets.TotalEluentVolumeSeen, 3);
            Array.Copy(data.EluentTypesSeen, 0, rfidData, BriletecCrsRfidBlockDataOffsets.EluentTypesSeen, RfidBlockDataConstants.TotalEluentTypes);

            Int32 backgroundOffset = BriletecCrsRfidBlockDataOffsets.BackgroundConductivity;
            // Each pass writes weeks week and week+1: the first date at backgroundOffset, its
            // value 2 below, the second date 7 below and its value 9 below, then steps 16 bytes
            // down. Weeks 0, 2, ..., 24 give 13 passes, so the last block starts at 332 - 12 * 16
            // = 140.
            for (Int32 week = 0; week < RfidBlockDataConstants.TotalWeeks - 1; week += 2)
            {
                BlockDataHelper.SetIntBytes(rfidData, data.WeeklyDates[week], backgroundOffset);
                BlockDataHelper.SetShortBytes(rfidData, data.WeeklyBackgroundConductivityValues[week], backgroundOffset - 2);
                BlockDataHelper.SetIntBytes(rfidData, data.WeeklyDates[week + 1], backgroundOffset - 4 - 2 - 1);
                BlockDataHelper.SetShortBytes(rfidData, data.WeeklyBackgroundConductivityValues[week + 1], backgroundOffset - 2 - 4 - 2 - 1);
                backgroundOffset -= RfidBlockDataConstants.WeeklyBlockSize;
            }

            return rfidData;
        }
        #endregion  //public methods

        static readonly UInt16 s_InjectionsNumber = 9999;
        static readonly Int32 s_TotalEluentVolumeSeen = 1000000;
        /// <summary>
        /// Yields one value per week, 12 through 37 (26 consecutive values starting at 12).
        /// </summary>
        static readonly UInt16[] s_WeeklyBackgroundConductivity = (from item in Enumerable.Range(12, RfidBlockDataConstants.TotalWeeks)
                                                                   select (UInt16)item).ToArray();
    }
}
