/*
 * Holds a firmware calibration entry, made of a list of float values whose first element is the
 * value as sent plus a uint date, and converts it to and from a byte payload. ToBytes writes the
 * encoded values, one delimiter byte and then the encoded date. FromBytes splits an incoming
 * payload on that delimiter: each delimited segment becomes a value and whatever follows the last
 * delimiter becomes the date. DriverHelper handles the byte encoding of each number.
 */
using System;
using System.Collections.Generic;
using Mivotor.Torrerix.DDK.IC.CommonV2.Communication;

namespace Mivotor.Torrerix.DDK.IC.CommonV2
{
    public class FirmwareCalibrationData
    {
        #region Fields

        /// <summary>
        /// Created lazily by the Values getter, so Values never returns null, even after the
        /// default constructor or a null assignment.
        /// </summary>
        private IList<float> m_Values;

        #endregion

        #region Public Properties

        /// <summary>
        /// The complete list of values (could also be single valued) 
        /// where [0] is the orginal value sent by the firmware
        /// </summary>
        public IList<float> Values
        {
            get
            {
                if (m_Values == null)
                {
                    m_Values = new List<float>();
                }
                return m_Values;
            }
            set { m_Values = value; }
        }

        /// <summary>
        /// The single value of the calibration data, 
        /// should always be the value sent by the firmware
        /// </summary>
        public float Value => Values[0];

        /// <summary>
        /// Stays 0 when a constructor without a date is used, or when FromBytes finds no bytes
        /// after the last delimiter.
        /// </summary>
        public uint Date { get; set; }

        #endregion

        public FirmwareCalibrationData()
        {
        }

        public FirmwareCalibrationData(float value)
            : this(value, 0)
        {
        }

        /// <summary>
        /// Copies data's values into a new list through the IList constructor, so later changes to
        /// either instance's list do not affect the other.
        /// </summary>
        public FirmwareCalibrationData(FirmwareCalibrationData data)
            : this(data.Values, data.Date)
        {
        }

        public FirmwareCalibrationData(float value, uint date)
        {
            Values = new List<float> { value };
            Date = date;
        }

        public FirmwareCalibrationData(IList<float> values, uint date)
        {
            Values = new List<float>(values);
            Date = date;
        }

        /// <summary>
        /// A null argument throws ArgumentNullException before any encoding. Example with one
        /// value: if the value and the date each encode to 4 bytes, the result is 9 bytes, with the
        /// value at 0 to 3, the delimiter at 4 and the date at 5 to 8.
        /// </summary>
        public static byte[] ToBytes(FirmwareCalibrationData data)
        {
            if (ReferenceEquals(data, null))
            {
                throw new ArgumentNullException(nameof(data));
            }
            var valueData = DriverHelper.GetBytesFromListOfValues<float>(data.Values);
            var dateData = DriverHelper.GetBytesFromListOfValues<uint>(new List<uint> { data.Date });
            // The extra byte holds the delimiter between the value block and the date block.
            var calData = new byte[valueData.Length + dateData.Length + 1];
            Array.Copy(valueData, 0, calData, 0, valueData.Length);
            calData[valueData.Length] = CommunicationHelper.FieldDelimiter;
            Array.Copy(dateData, 0, calData, valueData.Length + 1, dateData.Length);
            return calData;
        }

        public static FirmwareCalibrationData FromBytes(byte[] bytes)
        {
            if (ReferenceEquals(bytes, null))
            {
                throw new ArgumentNullException(nameof(bytes));
            }
            var calData = new FirmwareCalibrationData();
            int i;
            int lastIndex = 0;
            // Each delimiter closes a segment that runs from lastIndex up to the byte before it.
            // That segment is decoded as a float and appended, so values come out in payload
            // order.
            for (i = 0; i < bytes.Length; i++)
            {
                if (bytes[i] == CommunicationHelper.FieldDelimiter)
                {
                    var length = i - lastIndex;
                    var valueData = new byte[length];
                    Array.Copy(bytes, lastIndex, valueData, 0, length);
                    var fVal = DriverHelper.ConvertValue<float, float>(valueData);
                    calData.Values.Add(fVal);

                    lastIndex = i + 1;
                }
            }
            // The bytes after the last delimiter form the date. If the payload has no delimiter at
            // all, the whole payload is read as the date and Values stays empty; if it ends with a
            // delimiter, Date stays 0.
            i = bytes.Length - lastIndex;
            if (i > 0)
            {
                var length = bytes.Length - lastIndex;
                var dateData = new byte[length];
                Array.Copy(bytes, lastIndex, dateData, 0, length);
                calData.Date = DriverHelper.ConvertValue<uint, uint>(dateData);
            }
            return calData;
        }

        /// <summary>
        /// Shortcut that passes this instance to the static ToBytes.
        /// </summary>
        public byte[] ToBytes()
        {
            return ToBytes(this);
        }
    }
}
