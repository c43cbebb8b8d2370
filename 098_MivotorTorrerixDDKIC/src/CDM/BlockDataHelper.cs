/*
 * Packs values into the little-endian fields of a tag user-data buffer (assuming a little-endian
 * host, since BitConverter follows the host) and supplies simulated defaults. Fields of 12 or 20
 * bits share a byte with a neighbour. Most of those packers write the first value shifted up four
 * bits, then read the shared byte back and OR it into the second value before writing that. The
 * writes inside those packers must therefore keep their order.
 */
using System;
using System.Linq;
using Mivotor.Torrerix.DDK.IC.Common;

namespace Mivotor.Torrerix.DDK.IC.CDM
{
    static class BlockDataHelper
    {
        // 12 bit value that crosses blocks, paired with byte from previous block
        public static void Set3NibbleCrossBlock(byte[] bytes, ushort value, int offset)
        {
            ushort prevByte = bytes[offset + 3];
            value |= (ushort)(prevByte << 8);

            byte[] arr = BitConverter.GetBytes(value);

            bytes[offset + 3] = arr[1];
            bytes[offset] = arr[0];
        }

        // use 12 bit value
        // use hardcoded bit shift 
        public static void Set3Nibble(byte[] bytes, ushort value, int offset)
        {
            // 0xABC becomes 0xABC0, written C0 AB, so the low nibble at offset is zero; bits above
            // twelve are lost in the shift.
            value <<= 4;
            Array.Copy(BitConverter.GetBytes(value), 0, bytes, offset, 2);
        }

        // pair of 12 bit values sharing a byte
        // use hardcoded bit shift 
        public static void Set3NibblePair(byte[] bytes, ushort value, ushort value2, int offset)
        {
            // For 0xABC and 0x123, the first write puts C0 AB at offset+1 and the second puts 23
            // C1 at offset, so offset+1 carries a nibble of each value.
            value <<= 4;
            Array.Copy(BitConverter.GetBytes(value), 0, bytes, offset + 1, 2);

            ushort usedInPreviousWrite = bytes[offset + 1];
            value2 |= (ushort)(usedInPreviousWrite << 8);
            Array.Copy(BitConverter.GetBytes(value2), 0, bytes, offset, 2);
        }

        // 20 bit QAR efficiency paired with 12 bit QAR asymmetry
        // use hardcoded bit shift 
        public static void SetQarEfficiencyAsymmetry(byte[] bytes, uint efficiency, ushort asymmetry, int offset)
        {
            // Efficiency 0xABCDE gives E0 CD AB at offset+1, and asymmetry 0x123 then fills 23 E1
            // at offset: 32 bits in four bytes.
            uint value = efficiency << 4;
            Array.Copy(BitConverter.GetBytes(value), 0, bytes, offset + 1, 3);

            ushort sharedByte = bytes[offset + 1];
            sharedByte <<= 8;
            asymmetry |= sharedByte;

            Array.Copy(BitConverter.GetBytes(asymmetry), 0, bytes, offset, 2);
        }

        // use 20 bit pair with shift
        public static void Set5NibblePair(byte[] bytes, uint value1, uint value2, int offset)
        {
            // Spans offset-2 to offset+2, so offset must be at least 2. Values 0xABCDE and 0x12345
            // give 45 23 E1 CD AB.
            value1 <<= 4;
            Array.Copy(BitConverter.GetBytes(value1), 0, bytes, offset, 3);

            uint prevSharedBit = (uint)bytes[offset];
            value2 |= prevSharedBit << 16;

            Array.Copy(BitConverter.GetBytes(value2), 0, bytes, offset - 2, 3);
        }

        // use 20 bit value + shift
        public static void SetQarEfficiencyPairCrossBlock(byte[] bytes, uint value1, uint value2, int offset)
        {
            // The top byte skips offset+2 and offset+3, which stay untouched, and lands at
            // offset+4. For example, 0xABCDE puts E0 CD at offset and AB at offset+4.
            byte[] arr = BitConverter.GetBytes(value1 << 4);

            bytes[offset + 4] = arr[2];
            Array.Copy(arr, 0, bytes, offset, 2);

            uint prevSharedBit = bytes[offset];
            value2 |= prevSharedBit << 16;

            Array.Copy(BitConverter.GetBytes(value2), 0, bytes, offset - 2, 3);
        }

        // full short, write unshifted
        public static void SetShortBytes(byte[] bytes, ushort value, int offset)
        {
            Array.Copy(BitConverter.GetBytes(value), 0, bytes, offset, 2);
        }

        // full 24 bit, write unshifted
        public static void Set3Bytes(byte[] bytes, uint value, int offset)
        {
            // Only the low three bytes are kept, so values above 16777215 lose their top byte.
            Array.Copy(BitConverter.GetBytes(value), 0, bytes, offset, 3);
        }

        // full int, write unshifted
        public static void SetIntBytes(byte[] bytes, uint value, int offset)
        {
            Array.Copy(BitConverter.GetBytes(value), 0, bytes, offset, 4);
        }


        // full byte
        public static void SetByte(byte[] bytes, byte value, int offset)
        {
            bytes[offset] = value;
        }

        public static void SetWeeklyPressureAndFlowRate(byte[] bytes, uint[] dates, ushort[] pressure, byte[] flowrate, int offset)
        {
            // Each pass writes two weeks into fourteen bytes running down from offset+3 to
            // offset-10, then steps down one block. Weeks go in pairs, so an odd TotalWeeks leaves
            // the last one out.
            for (int i = 0; i < RfidBlockDataConstants.TotalWeeks - 1; i += 2)
            {
                SetIntBytes(bytes, dates[i], offset);
                SetShortBytes(bytes, pressure[i], offset - 2);
                SetByte(bytes, flowrate[i], offset - 3);
                SetIntBytes(bytes, dates[i + 1], offset - 4 - 2 - 1);
                SetShortBytes(bytes, pressure[i + 1], offset - 2 - 4 - 2 - 1);
                SetByte(bytes, flowrate[i + 1], offset - 2 - 4 - 2 - 1 - 1);
                offset -= RfidBlockDataConstants.WeeklyBlockSize;
            }
        }

        // uses a shift
        public static void SetColumnLengthAndEluentVolume(byte[] data, ushort columnLength, uint volume, int offset)
        {
            // Length 999 and volume 1000000 (0xF4240) give 40 42 7F 3E: the volume's low 16 bits,
            // then its bits 16-19 under the length's low nibble, then the length's upper byte.
            ushort tempColLength = (ushort)(columnLength << 4);
            byte[] colBytes = BitConverter.GetBytes(tempColLength);
            Array.Copy(colBytes, 0, data, offset + 2, 2);

            byte[] volBytes = BitConverter.GetBytes(volume);
            var sharedByte = (byte)(colBytes[0] | volBytes[2]);
            data[offset + 2] = sharedByte;
            Array.Copy(volBytes, 0, data, offset, 2);
        }

        private static readonly byte[] s_SimulatedEluentTypesSeen = { 1, 2, 3, 21, 22, 31, 32, 33, 51, 52 };
        /// <summary>
        /// Reversed, so the tag gets 52 first and 1 last; every simulated object shares this one
        /// array.
        /// </summary>
        public static readonly byte[] SimulatedEluentTypesSeen = Enumerable.Reverse(s_SimulatedEluentTypesSeen).ToArray();

        static readonly uint s_OneWeekOffset = 60u * 168u; // 60 mins * 168 hours

        public static readonly uint DateOfFirstInstall = DateTimeHelper.GetFirmwareDateTimeNowOffsetMinutes;

        /// <summary>
        /// Static initializers run in text order, so this line must stay below the two fields it
        /// reads, or it would see zeros. Every entry is the install date minus TotalWeeks weeks.
        /// </summary>
        static readonly uint[] s_WeeklyDates = Enumerable.Repeat((int)DateOfFirstInstall - (int)((long)s_OneWeekOffset * RfidBlockDataConstants.TotalWeeks),
                                                                    RfidBlockDataConstants.TotalWeeks).Select(item => (uint)item).ToArray();

        public static readonly ushort[] WeeklyBackgroundPressure = Enumerable.Range(14999 - RfidBlockDataConstants.TotalWeeks, RfidBlockDataConstants.TotalWeeks).Select(item => (ushort)item).ToArray();


        public static readonly byte[] WeeklyFlowRate = Enumerable.Range(255 - RfidBlockDataConstants.TotalWeeks, RfidBlockDataConstants.TotalWeeks).Select(item => (byte)item).ToArray();

        public static uint[] DefaultWeeklyDates()
        {
            var arr = new uint[RfidBlockDataConstants.TotalWeeks];
            for (uint i = 0; i < RfidBlockDataConstants.TotalWeeks; i++)
            {
                // Entry i is i weeks after that start, so the dates end one week before install;
                // each call returns a new array.
                arr[i] = s_WeeklyDates[i] + s_OneWeekOffset * i;
            }
            return arr;
        }

        public static byte[] AllocateUserData()
        {
            var arr = Enumerable.Repeat<byte>(255 , RfidTag.UserDataLength).ToArray();
            return arr;
        }
    }
}
