using System;
using System.Collections.Generic;
using System.Linq;

namespace Mivotor.Torrerix.DDK.IC.Common
{
    /// <summary>
    /// Provides helper methods to convert values to <see cref="ITransmittable.ToBytes"/> byte arrays and vice versa.
    /// </summary>
    /// <remarks><para>For custom types a custom helper can be specified via <see cref="SetCustomConverter{T}"/>.</para></remarks>
    public static class ByteConverterHelper
    {
        /// <summary>
        /// This method provides the ability to overwrite an existing ByteConverter for a specific type.
        /// <para>This may apply if the default implementation doesn't suit your needs.</para>
        /// </summary>
        /// <typeparam name="T">The type to create the converter for.</typeparam>
        /// <param name="toBytesConversion">Conversion to be executed to convert from the given type to a byte[] array.</param>
        /// <param name="fromBytesConversion">Conversion to be executed to convert from a byte[] array to the given type.</param>
        public static void SetCustomConverter<T>(Func<T, byte[]> toBytesConversion, Func<byte[], T> fromBytesConversion)
        {
            // Custom converters are looked up after the defaults, so a custom entry for a type
            // replaces the default one. This static dictionary is written without locking.
            m_CustomConverters[typeof(T)] = new ByteConverter<T>(toBytesConversion, fromBytesConversion);
        }

        /// <summary>
        /// The order matters: defaults first, customs second, so in TryGetConverter the last match
        /// wins.
        /// </summary>
        private static Dictionary<Type, object>[] Converters
        {
            get { return new[] {m_DefaultConverters, m_CustomConverters}; }
        }

        private static Dictionary<Type, object> m_CustomConverters = new Dictionary<Type, object>();

        /// <summary>
        /// Multi-byte values use BitConverter, so their byte order is the machine's own, which is
        /// little-endian on Windows.
        /// </summary>
        private static readonly Dictionary<Type, object> m_DefaultConverters =
            new Dictionary<Type, object>
                {
                    {
                        typeof (byte),
                        new ByteConverter<byte>(
                            data => new[] {data},
                            data => data[0])
                    },
                    {
                        typeof (bool),
                        new ByteConverter<bool>(
                            BitConverter.GetBytes,
                            data => BitConverter.ToBoolean(data, 0))
                    },
                    {
                        typeof (char),
                        new ByteConverter<char>(
                            BitConverter.GetBytes,
                            data => BitConverter.ToChar(data, 0))
                    },
                    {
                        typeof (double),
                        new ByteConverter<double>(
                            BitConverter.GetBytes,
                            data => BitConverter.ToDouble(data, 0))
                    },
                    {
                        typeof (float),
                        new ByteConverter<float>(
                            BitConverter.GetBytes,
                            data => BitConverter.ToSingle(data, 0))
                    },
                    {
                        typeof (int),
                        new ByteConverter<int>(
                            BitConverter.GetBytes,
                            data => BitConverter.ToInt32(data, 0))
                    },
                    {
                        typeof (long),
                        new ByteConverter<long>(
                            BitConverter.GetBytes,
                            data => BitConverter.ToInt64(data, 0))
                    },
                    {
                        typeof (short),
                        new ByteConverter<short>(
                            BitConverter.GetBytes,
                            data => BitConverter.ToInt16(data, 0))
                    },
                    {
                        typeof (uint),
                        new ByteConverter<uint>(
                            BitConverter.GetBytes,
                            data => BitConverter.ToUInt32(data, 0))
                    },
                    {
                        typeof (ulong),
                        new ByteConverter<ulong>(
                            BitConverter.GetBytes,
                            data => BitConverter.ToUInt64(data, 0))
                    },
                    {
                        typeof (ushort),
                        new ByteConverter<ushort>(
                            BitConverter.GetBytes,
                            data => BitConverter.ToUInt16(data, 0))
                    },
                    {
                        typeof (byte[]),
                        new ByteConverter<byte[]>(
                            data => data,
                            data => data)
                    },
                    {
                        typeof (char[]),
                        new ByteConverter<char[]>(
                            data => data.Select(item => (byte) item).ToArray(),
                            data => data.Select(item => (char) item).ToArray())
                    },
                    {
                        typeof (FirmwareErrorResponse),
                        new ByteConverter<FirmwareErrorResponse>(
                            response => response.ToBytes(),
                            data => FirmwareErrorResponse.FromBytes(data))
                    },
                    {
                        typeof (FirmwareCalibrationData),
                        new ByteConverter<FirmwareCalibrationData>(
                            calibrationData => calibrationData.ToBytes(),
                            data => FirmwareCalibrationData.FromBytes(data))
                    },
                    {
                        typeof (FirmwareString),
                        new ByteConverter<FirmwareString>(
                            response => response.ToBytes(),
                            data => new FirmwareString(data))
                    },
                    {
                        typeof (FirmwareDiagnosticData),
                        new ByteConverter<FirmwareDiagnosticData>(
                            diagnosticData => diagnosticData.ToBytes(),
                            data => FirmwareDiagnosticData.FromBytes(data))
                    },
                };

        #region Convert

        /// <summary>
        /// Converts a value to its byte[] representation.
        /// <para>Follow <see cref="ITransmittable.ToBytes"/> for further details about conversion rules to the byte[] array.</para>
        /// </summary>
        /// <typeparam name="TValue">The type of the value to be converted.</typeparam>
        /// <param name="value">Value to be converted to the byte[] array representation.</param>
        /// <param name="bytes">The byte[] array of the value.</param>
        /// <returns>True if conversion was successful. False if the conversion failed or the converter for the given Type is not implemented.</returns>
        public static bool TryConvertToBytes<TValue>(TValue value, out byte[] bytes)
        {
            // Any exception from the converter, including from a null value, is turned into a
            // false return.
            IByteConverter<TValue> byteConverter;

            if (TryGetConverter(out byteConverter))
            {
                try
                {
                    bytes = byteConverter.ToBytes(value);
                    return true;
                }
                catch
                {
                }
            }
            bytes = null;
            return false;
        }

        /// <summary>
        /// Converts the byte[] array to its value representation.
        /// </summary>
        /// <typeparam name="TValue">The type of the value to convert to.</typeparam>
        /// <param name="bytes">The byte[] representation of the value.</param>
        /// <param name="value">The actual value converted from the byte[].</param>
        /// <returns>True if conversion was successful. False if bytes is null, the conversion failed or the converter for the given Type is not implemented.</returns>
        public static bool TryConvertToValue<TValue>(byte[] bytes, out TValue value)
        {
            IByteConverter<TValue> byteConverter;

            // A null array returns false before any converter runs; a too-short array fails inside
            // BitConverter and also returns false.
            if (bytes != null && TryGetConverter(out byteConverter))
            {
                try
                {
                    value = byteConverter.FromBytes(bytes);
                    return true;
                }
                catch
                {
                }
            }
            value = default(TValue);
            return false;
        }

        #endregion

        #region Get

        /// <summary>
        /// Returns the ByteConverter for the given Type.
        /// </summary>
        /// <typeparam name="T">The type to get the ByteConverter for.</typeparam>
        /// <returns>The found ByteConverter instance.</returns>
        /// <exception cref="InvalidOperationException">Thrown when no known ByteConverter can be found for the Type.</exception>
        public static IByteConverter<T> GetConverter<T>()
        {
            IByteConverter<T> byteConverter;
            if (TryGetConverter(out byteConverter))
            {
                return byteConverter;
            }

            // Types not in either dictionary, including derived types, have no converter, because
            // the lookup matches the exact type only.
            throw new InvalidOperationException("No known ByteConverter for this type.");
        }

        private static bool TryGetConverter<TValue>(out IByteConverter<TValue> converter)
        {
            converter = null;
            // Keeps looking after the first match, so a custom entry found later replaces the
            // default one.
            foreach (var converters in Converters)
            {
                if (converters.ContainsKey(typeof(TValue)))
                {
                    // The "as" cast gives null if the stored object does not fit TValue, which
                    // leads to a false return.
                    converter = converters[typeof(TValue)] as IByteConverter<TValue>;
                }
            }
            return converter != null;
        }

        #endregion
    }
}
