/*
 * Packs arbitrary bytes into 7-bit bytes, and unpacks them again. Each group of seven input bytes
 * becomes those seven bytes with bit 7 cleared, followed by one byte that collects their high
 * bits, with the first byte's bit at bit 6. A shorter tail group of n bytes becomes n + 1 bytes in
 * the same layout. Every output byte stays below 0x80.
 */
namespace GC7890Toolbox
{
    public class Code128
    {
        public static void ConvertToCode128(byte[] BinaryData, out byte[] Code128Data)
        {
            byte tailLength = (byte)(BinaryData.Length % 7);
            // Full groups grow from 7 to 8 bytes, and a tail of n bytes grows to n + 1; for
            // example, 16 input bytes become 2 × 8 + 3 = 19 bytes.
            Code128Data = new byte[BinaryData.Length / 7 * 8 + ((tailLength != 0) ? (tailLength + 1) : 0)];
            int outIndex = 0;
            byte highBits = 0;
            for (int i = 0; i < BinaryData.Length; i++)
            {
                byte inputByte = BinaryData[i];
                highBits = (byte)(highBits << 1);
                if ((inputByte & 0x80) != 0)
                {
                    highBits = (byte)(highBits | 1u);
                }

                Code128Data[outIndex] = (byte)(inputByte & 0x7F);
                // After the seventh byte of a group, the collected high bits are written in the
                // slot just after it.
                if (i % 7 == 6)
                {
                    Code128Data[++outIndex] = highBits;
                    highBits = 0;
                }

                outIndex++;
            }

            if (tailLength != 0)
            {
                // Shifts the tail's bits up so the first tail byte's bit also sits at bit 6; for
                // example, {0x81, 0x02} has highBits 0b10, and shifting by 5 gives 0x40, so the
                // output is {0x01, 0x02, 0x40}.
                Code128Data[outIndex] = (byte)(highBits << (8 - tailLength - 1));
            }
        }

        public static void ConvertFromCode128(byte[] Code128Data, out byte[] BinaryData)
        {
            byte tailLength = (byte)(Code128Data.Length % 8);
            BinaryData = new byte[Code128Data.Length / 8 * 7 + ((tailLength != 0) ? (tailLength - 1) : 0)];
            byte[] lowBits = new byte[7];
            byte b = 0;
            int outIndex = 0;
            int i;
            for (i = 0; i < Code128Data.Length; i++)
            {
                b = Code128Data[i];
                // The left shift moves bit 6 to bit 7, so each of the seven bytes takes bit 7 and
                // then shifts in the next bit.
                if (i % 8 == 7)
                {
                    b = (byte)(b << 1);
                    for (int j = 0; j < 7; j++)
                    {
                        BinaryData[outIndex++] = (byte)(lowBits[j] | (b & 0x80u));
                        b = (byte)(b << 1);
                    }
                }
                else
                {
                    lowBits[i % 8] = b;
                }
            }

            // The tail's high-bit byte is the last byte read, and it supplies tailLength - 1 bits;
            // when the length is a multiple of 8 the loop count is -1 and nothing runs.
            b = (byte)(b << 1);
            for (int k = 0; k < tailLength - 1; k++)
            {
                BinaryData[outIndex++] = (byte)(lowBits[k] | (b & 0x80u));
                b = (byte)(b << 1);
            }
        }
    }
}
