/*
 * Converts strings to and from the wire form used for device text. EscapeSpecialCharacters writes
 * each listed character as "&" plus two uppercase hex digits, and RestoreSpecialCharacters
 * reverses it. EncodeStringUtf8 turns text into one char per UTF-8 byte, and the two decode
 * methods rebuild text from such bytes. Outgoing text is escaped first and then byte-encoded;
 * incoming text is decoded first and then unescaped, so the hex escapes stay plain ASCII in both
 * directions.
 */
using System;
using System.Text;

namespace Brimerel.Vanquish.Utils.PropertyHandling
{
    public static class StringEncoding
    {
        /// <summary>
        /// Every control character from 0x00 to 0x1F, plus quote, ampersand and comma; escaping
        /// "&amp;" itself keeps the restore step unambiguous.
        /// </summary>
        private static readonly char[] s_SpecialCharacters = new char[]
   {
            '\0', '\x0001', '\x0002', '\x0003', '\x0004',
            '\x0005', '\x0006', '\a', '\b', '\t', '\n',
            '\v', '\f', '\r', '\x000E', '\x000F', '\x0010',
            '\x0011', '\x0012', '\x0013', '\x0014', '\x0015',
            '\x0016', '\x0017', '\x0018', '\x0019', '\x001A',
            '\x001B', '\x001C', '\x001D', '\x001E', '\x001F',
            '"', '&', ','
   };
        private static UTF8Encoding m_Encoding = null;

        private static UTF8Encoding EncodingInstance
        {
            get
            {
                if (m_Encoding == null)
                {
                    // Invalid bytes on decoding raise DecoderFallbackException, an
                    // ArgumentException, which the decode methods catch to switch to their
                    // fallbacks. Characters that cannot be encoded become a replacement instead of
                    // raising an error.
                    m_Encoding = Encoding.GetEncoding("utf-8",
                               EncoderFallback.ReplacementFallback,
                               DecoderFallback.ExceptionFallback) as UTF8Encoding;
                }
                return m_Encoding;
            }
        }

        public static string EscapeSpecialCharacters(string stringValue)
        {
            StringBuilder decodedString = new StringBuilder(stringValue.Length);

            for (int i = 0; i < stringValue.Length; ++i)
            {
                char currChar = stringValue[i];

                if (Array.IndexOf(s_SpecialCharacters, currChar) >= 0)
                {
                    // Example: "," (0x2C) becomes "&2C" and a line feed becomes "&0A".
                    decodedString.AppendFormat("&{0:X2}", (int)currChar);
                }
                else
                {
                    decodedString.Append(currChar);
                }
            }
            return decodedString.ToString();
        }

        public static string EncodeStringUtf8(string stringValue)
        {
            byte[] origBytes = EncodingInstance.GetBytes(stringValue);

            // due to a bug in Pyramid, all bytes need to be shaped in such
            // that Pyramid can understand it, which basically means
            // that 0xxxxxxx -> 0xxxxxxx, 10xxxxxx -> 110xxxxx 10xxxxxx
            StringBuilder builder = new StringBuilder(origBytes.Length);

            for (int i = 0; i < origBytes.Length; ++i)
            {
                // Each byte becomes the char with the same code, so "é" turns into the two chars
                // 0xC3 and 0xA9.
                builder.Append((char)origBytes[i]);
            }

            return builder.ToString();
        }

        public static string RestoreSpecialCharacters(string stringValue)
        {
            StringBuilder convertedString = new StringBuilder(stringValue.Length);

            for (int i = 0; i < stringValue.Length; ++i)
            {
                char currChar = stringValue[i];

                // Needs at least two characters after the "&"; a trailing "&" or "&4" is copied as
                // is.
                if (currChar == '&' && i < stringValue.Length - 2)
                {
                    try
                    {
                        // <convert>
                        byte replacement = Convert.ToByte(stringValue.Substring(i + 1, 2), 16);

                        convertedString.Append((char)replacement);
                        // Together with the loop increment this skips both hex digits, so "a&2Cb"
                        // restores to "a,b".
                        i += 2;

                        // </convert>
                    }
                    catch (FormatException)
                    {
                        // escape sequence improperly formed, leave it as is
                        convertedString.Append(currChar);
                    }
                    catch (ArgumentException)
                    {
                        // no special character escape sequence identified
                        convertedString.Append(currChar);
                    }
                }
                else
                {
                    convertedString.Append(currChar);
                }
            }

            return convertedString.ToString();
        }

        public static string DecodeUtf8Bytes
           (byte[] sourceBytes, int length = -1)
        {
            // default to use all bytes if it still default
            if (length < 0)
            {
                // A negative length, which is the default, means the whole array.
                length = sourceBytes.Length;
            }

            // use EncodingInstance unless there's exception where we
            // just simply convert it to char
            try
            {
                return EncodingInstance.GetString(sourceBytes, 0, length);
            }
            catch (ArgumentException)
            {
                // Fallback for invalid UTF-8: each byte becomes the char with the same code
                // instead of the call failing.
                StringBuilder returnString = new StringBuilder(length);

                for (int i = 0; i < length; ++i)
                {
                    returnString.Append((char)sourceBytes[i]);
                }

                return returnString.ToString();
            }
        }

        public static string DecodeUtf8String(string stringValue)
        {
            try
            {
                byte[] byteArray = new byte[stringValue.Length];

                for (int i = 0; i < stringValue.Length; ++i)
                {
                    char currChar = stringValue[i];

                    // if the character is beyond the valid byte representation,
                    // we will put in the '?'
                    if (currChar > byte.MaxValue)
                    {
                        // Chars above 255 cannot come from EncodeStringUtf8 and are stored as "?",
                        // so the array stays one byte per char.
                        byteArray[i] = (byte)63; // question mark
                    }
                    else
                    {
                        byteArray[i] = (byte)currChar;
                    }
                }

                return EncodingInstance.GetString(byteArray);
            }
            catch (ArgumentException)
            {
                // when all fails, we will return the encoding string
                return stringValue;
            }
        }
    }
}
