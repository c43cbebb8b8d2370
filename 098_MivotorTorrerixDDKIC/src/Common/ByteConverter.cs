using System;

namespace Mivotor.Torrerix.DDK.IC.Common
{
    /// <summary>
    /// Provides conversions with values encapsulated by a <see cref="ITransmittable"/> instance.
    /// </summary>
    /// <typeparam name="T">The Type of value that is represented by the <see cref="ITransmittable"/> instance.</typeparam>
    public class ByteConverter<T> : IByteConverter<T>
    {
        /// <summary>
        /// Both delegates are stored without a null check; a null one only fails when its
        /// conversion is called.
        /// </summary>
        private readonly Func<T, byte[]> m_ToBytesConversion;
        private readonly Func<byte[], T> m_FromBytesConversion;

        /// <summary>
        /// Constructor for the <see cref="ByteConverter{T}"/>.
        /// </summary>
        /// <param name="toBytesConversion">Conversion to be executed to convert from the <see cref="Type"/> the <see cref="ByteConverter{T}"/> is composed of to a byte[] array.</param>
        /// <param name="fromBytesConversion">Conversion to be executed to convert from a byte[] array to the <see cref="Type"/> the <see cref="ByteConverter{T}"/> is composed of.</param>
        public ByteConverter(Func<T, byte[]> toBytesConversion, Func<byte[], T> fromBytesConversion)
        {
            m_ToBytesConversion = toBytesConversion;
            m_FromBytesConversion = fromBytesConversion;
        }

        /// <summary>
        /// Gets the byte[] array representation of the value provided.
        /// </summary>
        /// <param name="value">The value to retrieve the byte[] array representation.</param>
        public byte[] ToBytes(T value)
        {
            // Any exception from the delegate reaches the caller; ByteConverterHelper catches it
            // in its Try methods.
            return m_ToBytesConversion(value);
        }

        /// <summary>
        /// Converts a byte[] array representation of the value the <see cref="ByteConverter{T}"/> is composed of.
        /// </summary>
        /// <param name="bytes">The byte[] array to convert to the actual value.</param>
        public T FromBytes(byte[] bytes)
        {
            // The delegate defines how a short or oversized array is handled; this class does no
            // length check.
            return m_FromBytesConversion(bytes);
        }
    }
}
