using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using Mivotor.Torrerix.DDK.IC.Common;

namespace Mivotor.Torrerix.DDK.IC.CommonV2.Communication
{
    /// <summary>
    /// Provides a static utility class that handles all conversions between firmware bytes and other types.
    /// Values that cannot be converted can be registered with the SetCustomConverter method.
    /// </summary>
    public static class ByteConverterHelper
    {
        /// <summary>
        /// Custom converters can be added at run time through SetCustomConverter, while the default
        /// converters are fixed.
        /// </summary>
        private static readonly Dictionary<Type, object> s_CustomConverters = new Dictionary<Type, object>();

        private static readonly Dictionary<Type, object> s_DefaultConverters = new Dictionary<Type, object>()
        {
            // for fixed length types
            { typeof(byte), new ByteConverter<byte>(data => Encoding.ASCII.GetBytes(data.ToString(CultureInfo.InvariantCulture)), data => Byte.Parse(Encoding.ASCII.GetString(data), CultureInfo.InvariantCulture)) },
            { typeof(bool), new ByteConverter<bool>(data => Encoding.ASCII.GetBytes(data.ToString()), data => Boolean.Parse(Encoding.ASCII.GetString(data))) },
            { typeof(char), new ByteConverter<char>(data => Encoding.ASCII.GetBytes(data.ToString(CultureInfo.InvariantCulture)), data => Char.Parse(Encoding.ASCII.GetString(data))) },
            { typeof(double), new ByteConverter<double>(data => Encoding.ASCII.GetBytes(data.ToString(CultureInfo.InvariantCulture)), data => Double.Parse(Encoding.ASCII.GetString(data), CultureInfo.InvariantCulture)) },
            { typeof(float), new ByteConverter<float>(data => Encoding.ASCII.GetBytes(data.ToString(CultureInfo.InvariantCulture)), data => Single.Parse(Encoding.ASCII.GetString(data), CultureInfo.InvariantCulture)) },
            { typeof(int), new ByteConverter<int>(data => Encoding.ASCII.GetBytes(data.ToString(CultureInfo.InvariantCulture)), data => Int32.Parse(Encoding.ASCII.GetString(data), CultureInfo.InvariantCulture)) },
            { typeof(long), new ByteConverter<long>(data => Encoding.ASCII.GetBytes(data.ToString(CultureInfo.InvariantCulture)), data => Int64.Parse(Encoding.ASCII.GetString(data), CultureInfo.InvariantCulture)) },
            { typeof(short), new ByteConverter<short>(data => Encoding.ASCII.GetBytes(data.ToString(CultureInfo.InvariantCulture)), data => Int16.Parse(Encoding.ASCII.GetString(data), CultureInfo.InvariantCulture)) },
            { typeof(uint), new ByteConverter<uint>(data => Encoding.ASCII.GetBytes(data.ToString(CultureInfo.InvariantCulture)), data => UInt32.Parse(Encoding.ASCII.GetString(data), CultureInfo.InvariantCulture)) },
            { typeof(ulong), new ByteConverter<ulong>(data => Encoding.ASCII.GetBytes(data.ToString(CultureInfo.InvariantCulture)), data => UInt64.Parse(Encoding.ASCII.GetString(data), CultureInfo.InvariantCulture)) },
            { typeof(ushort), new ByteConverter<ushort>(data => Encoding.ASCII.GetBytes(data.ToString(CultureInfo.InvariantCulture)), data => UInt16.Parse(Encoding.ASCII.GetString(data), CultureInfo.InvariantCulture)) },

            // for arrays of values
            { typeof(byte[]), new ByteConverter<byte[]>(data => data, data => data) },
            { typeof(char[]), new ByteConverter<char[]>(data => Encoding.ASCII.GetBytes(data), data => Encoding.ASCII.GetChars(data)) },

            // for FirmwareVariable types
            { typeof(FirmwareCalibrationData), new ByteConverter<FirmwareCalibrationData>(calibrationData => calibrationData.ToBytes(), FirmwareCalibrationData.FromBytes) },
            { typeof(FirmwareString), new ByteConverter<FirmwareString>(response => response.ToBytes(), data => new FirmwareString(data)) },
        };

        /// <summary>
        /// The order matters: TryGetConverter checks every dictionary and keeps the last match, so
        /// a custom converter overrides a default one for the same type.
        /// </summary>
        private static readonly Dictionary<Type, object>[] s_Converters = new Dictionary<Type, object>[] { s_DefaultConverters, s_CustomConverters };

        /// <summary>
        /// Sets a custom converter for user defined value types.
        /// </summary>
        /// <typeparam name="T">The type of value to convert</typeparam>
        /// <param name="toBytesConversion">Specifies the function that converts a value to firmware bytes.</param>
        /// <param name="fromBytesConversion">Specifies the function that converts firmware bytes to a value.</param>
        public static void SetCustomConverter<T>(Func<T, byte[]> toBytesConversion, Func<byte[], T> fromBytesConversion)
        {
            // The indexer replaces an earlier registration for the same type, and the dictionary
            // is not locked, so registration should not run alongside conversions.
            s_CustomConverters[typeof(T)] = new ByteConverter<T>(toBytesConversion, fromBytesConversion);
        }

        /// <summary>
        /// Converts from value (defined by type TValue) to firmware bytes. Returns false if the conversion failed.
        /// </summary>
        /// <typeparam name="TValue">Specifies the type of value to convert.</typeparam>
        /// <param name="value"> The value to convert</param>
        /// <param name="bytes">The converted result</param>
        /// <returns>The function returns true if the conversion succeeds, false otherwise.</returns>
        public static bool TryConvertToBytes<TValue>(TValue value, out byte[] bytes)
        {
            IByteConverter<TValue> converter;
            if (TryGetConverter<TValue>(out converter))
            {
                // Any exception from the converter gives false with bytes set to null, so the
                // caller cannot tell a failed conversion from an unknown type.
                try
                {
                    bytes = converter.ToBytes(value);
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
        /// Converts from firmware bytes to a value (defined by type TValue). Returns false if the conversion failed.
        /// </summary>
        /// <typeparam name="TValue">Specifies the type of value to convert.</typeparam>
        /// <param name="bytes">The bytes to convert</param>
        /// <param name="value">The value produced by the conversion</param>
        /// <returns>The function returns true if the conversion succeeds, false otherwise.</returns>
        public static bool TryConvertToValue<TValue>(byte[] bytes, out TValue value)
        {
            IByteConverter<TValue> converter;
            if (TryGetConverter<TValue>(out converter))
            {
                try
                {
                    value = converter.FromBytes(bytes);
                    return true;
                }
                catch (Exception exception)
                {
                    // Parse errors, such as a value out of range for the type, are only traced;
                    // the caller gets false and the default value.
                    Trace.WriteLine(string.Format("ByteConverterHelper.TryConvertToValue failed: {0}", exception.Message));
                }
            }

            value = default(TValue);
            return false;
        }

        /// <summary>
        /// Gets a converter.
        /// </summary>
        /// <typeparam name="T">Specifies the value type.</typeparam>
        /// <returns>The converter.</returns>
        public static IByteConverter<T> GetConverter<T>()
        {
            IByteConverter<T> converter;
            if (TryGetConverter<T>(out converter))
            {
                return converter;
            }

            // Throws instead of returning null, so callers that are not sure a type is registered
            // should use the Try methods.
            throw new InvalidOperationException("No known ByteConverter for this type.");
        }

        private static bool TryGetConverter<TValue>(out IByteConverter<TValue> converter)
        {
            converter = null;
            foreach (Dictionary<Type, object> currentConverters in s_Converters)
            {
                if (currentConverters.ContainsKey(typeof(TValue)))
                {
                    // The as cast gives null when the stored object is not an IByteConverter of
                    // this type, which then counts as having no converter.
                    converter = currentConverters[typeof(TValue)] as IByteConverter<TValue>;
                }
            }

            return converter != null;
        }
    }
}
