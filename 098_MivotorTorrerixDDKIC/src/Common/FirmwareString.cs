using System;
using System.Linq;

namespace Mivotor.Torrerix.DDK.IC.Common
{
    /// <summary>
    /// Implementation of the ITransmittable interface that represents a non variable size
    /// byte[] array containing ASCII values.
    /// </summary>
    public class FirmwareString : ITransmittable, IConvertible
    {
        /// <summary>
        /// Holds the raw ASCII bytes; Size is always this array's length, so it fixes the width
        /// sent to the firmware.
        /// </summary>
        private readonly byte[] m_Bytes;

        /// <summary>
        /// Constructor for the FirmwareString class.
        /// </summary>
        /// <param name="bytes">Array with the ASCII byte values to be contained in the FirmwareString.</param>
        /// <exception cref="ArgumentNullException">Thrown if bytes is Null.</exception>
        public FirmwareString(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }

            // A private copy is taken so later changes to the caller's array do not alter this
            // string.
            m_Bytes = new byte[bytes.Length];
            Array.Copy(bytes, m_Bytes, m_Bytes.Length);
        }

        /// <summary>
        /// Constructor for the FirmwareString class.
        /// </summary>
        /// <param name="bytes">Array with the ASCII byte values to be contained in the FirmwareString.</param>
        /// <param name="length">Size to contain in the FirmwareString.</param>
        /// <exception cref="ArgumentNullException">Thrown if bytes is Null.</exception>
        public FirmwareString(byte[] bytes, int length)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }

            // Truncates to length but never pads, so a shorter input gives a shorter string. For
            // example 3 bytes with length 8 give Size 3.
            int size = Math.Min(bytes.Length, length);
            m_Bytes = new byte[size];
            Array.Copy(bytes, m_Bytes, m_Bytes.Length);
        }

        /// <summary>
        /// Constructor for the FirmwareString class.
        /// </summary>
        /// <param name="value">String to be represented by the FirmwareString instance.</param>
        /// <param name="length">Size to represent in the class.</param>
        public FirmwareString(string value, int length)
        {
            // A null or empty value becomes a single space, so the first byte is a space and not
            // zero.
            value = GetSpaceIfEmpty(value);
            // The width is always length: a longer value is cut off and a shorter one leaves
            // trailing zero bytes. For example "AB" with length 4 gives 41 42 00 00.
            m_Bytes = new byte[length];
            int min = Math.Min(value.Length, m_Bytes.Length);
            for (int i = 0; i < min; ++i)
            {
                // Each char is cast to a byte, so only its low 8 bits are kept; characters above
                // 0xFF lose their high byte.
                m_Bytes[i] = (byte) value[i];
            }
        }

        /// <summary>
        /// Constructor for the FirmwareString class.
        /// </summary>
        /// <param name="value">String to be represented by the FirmwareString instance.</param>
        /// <param name="firmwareSize">Size to represent in the class.</param>
        /// <param name="fillChar">Padding character used to fill up the firmware string size.</param>
        public FirmwareString(string value, int firmwareSize, char fillChar)
        {
            // Initialize with fill character
            m_Bytes = Enumerable.Repeat((byte) fillChar, firmwareSize).ToArray();
            // Unlike the other string constructors, this one does not map null or empty to a
            // space; an empty value leaves the buffer all fill characters.
            byte[] bytes = value.ToCharArray().Select(c => (byte) c).ToArray();
            // Copies at most Size bytes, so firmwareSize is the fixed width and the rest stays
            // fillChar. For example "AB" with size 4 and fill '-' gives "AB--".
            Array.Copy(bytes, m_Bytes, Math.Min(Size, bytes.Length));
        }

        /// <summary>
        /// Constructor for the FirmwareString class.
        /// </summary>
        public FirmwareString()
            : this(string.Empty)
        {
        }

        /// <summary>
        /// Constructor for the FirmwareString class.
        /// </summary>
        /// <param name="value">String to be represented by the FirmwareString instance.</param>
        public FirmwareString(string value)
        {
            // An empty or null value gives a one-byte string holding a space, never a zero-length
            // one.
            value = GetSpaceIfEmpty(value);
            m_Bytes = new byte[value.Length];

            for (int i = 0; i < m_Bytes.Length; i++)
            {
                m_Bytes[i] = (byte) value[i];
            }
        }

        /// <summary>
        /// Makes sure no constructor that calls this builds a zero-length buffer from a null or
        /// empty string.
        /// </summary>
        private static string GetSpaceIfEmpty(string value)
        {
            return string.IsNullOrEmpty(value) ? " " : value;
        }

        /// <summary>
        /// Overridden method that returns the FirmwareString instance encapsulated byte values as a string representation.
        /// </summary>
        public override string ToString()
        {
            // Helper applies the zero-terminated trimming, so padding zeros never show up in the
            // text.
            var value = Helper.GetTextTrimmedZeroTerminated(m_Bytes);

            return value;
        }

        /// <summary>
        /// Maps every byte to a char and trims only the given characters from the end; zero bytes
        /// stay unless they are in trimCharacters.
        /// </summary>
        public string ToString(char[] trimCharacters)
        {
            var str = new string(m_Bytes.Select(b => (char) b).ToArray());
            return str.TrimEnd(trimCharacters);
        }

        /// <summary>
        /// Returns the byte[] array representation.
        /// </summary>
        public byte[] ToBytes()
        {
            // Returns the internal array itself, so a caller that changes it also changes this
            // instance.
            return m_Bytes;
        }

        #region Data

        /// <summary>
        /// Aggregated property that retrieves the size of the FirmwareString class.
        /// </summary>
        public int Size => m_Bytes.Length;

        #endregion Data

        #region IConvertible

        /// <summary>
        /// Each IConvertible member parses the trimmed text, so the conversions follow string
        /// parsing rules and throw the same errors for text that is not a number.
        /// </summary>
        private IConvertible Convertible => ToString();

        public TypeCode GetTypeCode()
        {
            // Reported as Object because the value is a byte buffer and not a built-in type.
            return TypeCode.Object;
        }

        public bool ToBoolean(IFormatProvider provider)
        {
            return Convertible.ToBoolean(provider);
        }

        public char ToChar(IFormatProvider provider)
        {
            return Convertible.ToChar(provider);
        }

        public sbyte ToSByte(IFormatProvider provider)
        {
            return Convertible.ToSByte(provider);
        }

        public byte ToByte(IFormatProvider provider)
        {
            return Convertible.ToByte(provider);
        }

        public short ToInt16(IFormatProvider provider)
        {
            return Convertible.ToInt16(provider);
        }

        public ushort ToUInt16(IFormatProvider provider)
        {
            return Convertible.ToUInt16(provider);
        }

        public int ToInt32(IFormatProvider provider)
        {
            return Convertible.ToInt32(provider);
        }

        public uint ToUInt32(IFormatProvider provider)
        {
            return Convertible.ToUInt32(provider);
        }

        public long ToInt64(IFormatProvider provider)
        {
            return Convertible.ToInt64(provider);
        }

        public ulong ToUInt64(IFormatProvider provider)
        {
            return Convertible.ToUInt64(provider);
        }

        public float ToSingle(IFormatProvider provider)
        {
            return Convertible.ToSingle(provider);
        }

        public double ToDouble(IFormatProvider provider)
        {
            return Convertible.ToDouble(provider);
        }

        public decimal ToDecimal(IFormatProvider provider)
        {
            return Convertible.ToDecimal(provider);
        }

        public DateTime ToDateTime(IFormatProvider provider)
        {
            return Convertible.ToDateTime(provider);
        }

        public string ToString(IFormatProvider provider)
        {
            return Convertible.ToString(provider);
        }

        public object ToType(Type conversionType, IFormatProvider provider)
        {
            return Convertible.ToType(conversionType, provider);
        }

        #endregion IConvertible

        /// <summary>
        /// Determines the default value to display when the TorrerixServer is not configured yet.
        /// </summary>
        public static readonly FirmwareString Simulation = new FirmwareString(CommonStringId.Simulation.ToString());
    }
}
