using System;
using System.Collections.Generic;

namespace Mivotor.Torrerix.DDK.IC.Common
{
    /// <summary>
    /// Data container generalized for the diagnostic ITransmittable class
    /// </summary>
    public class FirmwareDiagnosticData : ITransmittable
    {
        /// <summary>
        /// Never assigned, so it is always 0; the interface Size therefore counts only the floats.
        /// </summary>
        public static readonly Int32 Size;

        #region Properties

        public IList<float> Values
        {
            get { return m_Values; }

            set { m_Values = value; }
        }

        #endregion

        #region ConstructorTransfer

        public FirmwareDiagnosticData()
            : this(0f)
        {
        }

        private IList<float> m_Values = new List<float>();

        private FirmwareDiagnosticData( float value )
        {
        }

        public static byte[] ToBytes(FirmwareDiagnosticData data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            // Layout is just the values as 4-byte floats, with no header or date. For example, 3
            // values give 12 bytes.
            byte[] buffer = new byte[((ITransmittable)data).Size];

            int valueSize = sizeof(float);
            for (int i = 0; i < data.Values.Count; i++)
            {
                Array.Copy(BitConverter.GetBytes(data.Values[i]), 0, buffer, i * valueSize, valueSize);
            }

            return buffer;
        }

        public static FirmwareDiagnosticData FromBytes(byte[] value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            var data = new FirmwareDiagnosticData();

            var valueSize = sizeof(float);

            // Reads as many whole floats as fit; 1 to 3 leftover bytes are ignored. For example,
            // 10 bytes give 2 values.
            for (int i = 0; i < value.Length / valueSize; i++)
            {
                data.Values.Add(BitConverter.ToSingle(value, valueSize * i));
            }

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
            // Four bytes per value plus the static Size, which is 0.
            get { return m_Values.Count * sizeof(float) + Size; }
        }

        #endregion
    }
}
