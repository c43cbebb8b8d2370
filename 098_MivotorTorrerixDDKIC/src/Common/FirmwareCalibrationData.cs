using System;
using System.Collections.Generic;

namespace Mivotor.Torrerix.DDK.IC.Common
{
    /// <summary>
    /// Data container generalized for the calibration ITransmittable class
    /// </summary>
    public class FirmwareCalibrationData : ITransmittable
    {
        /// <summary>
        /// Byte size of the trailing Date field, which every calibration block has even when Values
        /// is empty.
        /// </summary>
        public static readonly int BaseSize = sizeof(uint);

        #region Properties

        /// <summary>
        /// "Generic" catch-all list
        /// </summary>
        public IList<float> Values
        {
            get { return m_Values; }
            set { m_Values = value; }
        }

        /// <summary>
        /// Convenience property to get or set the first value
        /// </summary>
        public float Value
        {
            get
            {
                // Throws when Values is empty; the getter does not add an element.
                return m_Values[0];
            }

            set
            {
                // The setter adds the first element when the list is empty, so Value can be set on
                // a new instance.
                if (m_Values.Count == 0)
                {
                    m_Values.Add(value);
                }
                else
                {
                    m_Values[0] = value;
                }
            }
        }

        /// <summary>
        /// Unix time of last calibration
        /// </summary>
        public UInt32 Date { get; set; }

        #endregion

        private IList<float> m_Values = new List<float>();

        #region Constructor

        public FirmwareCalibrationData()
        {

        }

        private FirmwareCalibrationData( float value )
 : this( value, 0 )
        {
        }

        public FirmwareCalibrationData(float value, UInt32 date)
        {
            Value = value;
            Date = date;
        }

        #endregion

        #region Transfer
        public static byte[] ToBytes(FirmwareCalibrationData data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            // Layout is each value as a 4-byte float followed by the 4-byte Date. For example, 2
            // values give 12 bytes, with Date at offset 8.
            byte[] buffer = new byte[((ITransmittable)data).Size];

            int valueSize = sizeof(float);
            for (int i = 0; i < data.Values.Count; i++)
            {
                Array.Copy(BitConverter.GetBytes(data.Values[i]), 0, buffer, i * valueSize, valueSize);
            }

            Array.Copy(BitConverter.GetBytes(data.Date), 0, buffer, valueSize * data.Values.Count, sizeof(UInt32));

            return buffer;
        }

        public static FirmwareCalibrationData FromBytes(byte[] value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            var data = new FirmwareCalibrationData();

            var valueSize = sizeof(float);

            // Everything before the last 4 bytes is read as floats. For example, 12 bytes give 2
            // values; extra bytes that do not make a whole float are skipped, so Date is read
            // right after the last whole float.
            int valuesCount = (value.Length - sizeof(UInt32)) / valueSize;

            for(int i = 0; i < valuesCount; i++)
            {
                data.Values.Add(BitConverter.ToSingle(value, valueSize * i));
            }

            // Throws for arrays shorter than 4 bytes, because there is no room for Date.
            data.Date = BitConverter.ToUInt32(value, valuesCount * valueSize);

            return data;
        }

        /// <summary>
        /// Conversion to bytes (done with this method explicitly for homogenous naming with FromBytes()).
        /// <remarks>
        /// Normally, we would write: byte[] ITransmittable::ToBytes(), but
        /// there seems to be a discontinuity between .Net 3.0 and 3.5 on how
        /// this statement is interpreted, and this generates a conversion error.
        /// </remarks>
        /// </summary>
        /// <returns>A byte array representing the information contained in this class.</returns>
        public byte[] ToBytes()
        {
            return ToBytes(this);
        }

        #endregion

        #region ITransmittable Members

        int ITransmittable.Size
        {
            // Four bytes per value plus BaseSize for Date; ToBytes uses this to size its buffer.
            get { return m_Values.Count * sizeof(float) + BaseSize; }
        }

        #endregion
    }
}
