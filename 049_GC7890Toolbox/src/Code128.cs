namespace GC7890Toolbox
{
    public class Code128
    {
        /// <summary>
        /// Packs each group of 7 input bytes into 8 output bytes: the low 7 bits of each byte, then
        /// one byte holding the 7 high bits, first byte's bit highest. A partial tail of n bytes
        /// gives n+1 bytes, so 10 bytes become 8 + 4 = 12.
        /// </summary>
        public static void ConvertToCode128(byte[] BinaryData, out byte[] Code128Data)
        {
            byte num = (byte)(BinaryData.Length % 7);
            int num2 = BinaryData.Length / 7 * 8 + (int)((num != 0) ? (num + 1) : 0);
            Code128Data = new byte[num2];
            int num3 = 0;
            byte b = 0;
            for (int i = 0; i < BinaryData.Length; i++)
            {
                byte b2 = BinaryData[i];
                b = (byte)(b << 1);
                if ((b2 & 0x80) != 0)
                {
                    b = (byte)(b | 1u);
                }

                Code128Data[num3] = (byte)(b2 & 0x7F);
                // After the 7th byte of a group the high-bit byte goes in the next slot, which the
                // shared increment below then steps past.
                if (i % 7 == 6)
                {
                    Code128Data[++num3] = b;
                    b = 0;
                }

                num3++;
            }

            // Shifts the collected high bits of a partial group up so the first byte's bit lands
            // in bit 6, matching a full group's layout.
            if (num != 0)
            {
                Code128Data[num3] = (byte)(b << (8 - num - 1));
            }
        }

        /// <summary>
        /// Inverse of ConvertToCode128. A remainder of 1 byte after full 8-byte groups yields no
        /// data, and a length remainder of 1 cannot be produced by the packer.
        /// </summary>
        public static void ConvertFromCode128(byte[] Code128Data, out byte[] BinaryData)
        {
            byte num = (byte)(Code128Data.Length % 8);
            int num2 = Code128Data.Length / 8 * 7 + ((num != 0) ? (num - 1) : 0);
            BinaryData = new byte[num2];
            byte[] array = new byte[7];
            byte b = 0;
            int num3 = 0;
            int i;
            for (i = 0; i < Code128Data.Length; i++)
            {
                b = Code128Data[i];
                if (i % 8 == 7)
                {
                    // Moves bit 6 to bit 7 so each high bit is read from 0x80 as the byte is
                    // shifted left.
                    b = (byte)(b << 1);
                    for (int j = 0; j < 7; j++)
                    {
                        BinaryData[num3++] = (byte)(array[j] | (b & 0x80u));
                        b = (byte)(b << 1);
                    }
                }
                else
                {
                    array[i % 8] = b;
                }
            }

            // The last byte read is taken as the high-bit byte of the partial group; when the
            // length is a multiple of 8 the loop below does not run.
            b = (byte)(b << 1);
            for (int k = 0; k < num - 1; k++)
            {
                BinaryData[num3++] = (byte)(array[k] | (b & 0x80u));
                b = (byte)(b << 1);
            }
        }
    }
}
