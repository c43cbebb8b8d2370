/*
 * Bridge for fixed-length character fields, whose DataSize is the length given at construction.
 * UpdateProperty converts the reply bytes to a char array, trims trailing NUL characters, and then
 * either calls Update on an IStringProperty or assigns the string directly. PropertyInfo and
 * Target must be set first.
 */
using Mivotor.Torrerix.Symbols;
using System;
using System.Reflection;

namespace Mivotor.Torrerix.DDK.IC.Common.Communication
{
    internal class StringStatusBridge : IStatusBridge
    {
        /// <summary>
        /// The length given at construction fixes DataSize.
        /// </summary>
        private char[] m_Value;

        public StringStatusBridge(int length)
        {
            // Only the array's Length is used; its contents are never read.
            m_Value = new char[length];
        }

        public PropertyInfo PropertyInfo { get; set; }

        /// <summary>
        /// The object being updated.
        /// </summary>
        public Object Target { get; set; }

        /// <summary>
        /// The size of the firmware's bytes.
        /// </summary>
        public int DataSize
        {
            get
            {
                return m_Value.Length;
            }
        }

        public void UpdateProperty(byte[] data)
        {
            if (null == PropertyInfo || Target == null)
            {
                throw new InvalidOperationException("StatusBridge not initialized");
            }

            char[] converted;
            // If the bytes cannot be converted, the property stays unchanged and no error is
            // raised.
            if (ByteConverterHelper.TryConvertToValue(data, out converted))
            {
                // For example, the characters 'A','B','\0','\0' become "AB". Only trailing NUL
                // characters are removed; one in the middle stays.
                var valueString = new String(converted).TrimEnd((char)0);

                if (PropertyInfo.PropertyType == typeof(IStringProperty))
                {
                    ((IStringProperty)PropertyInfo.GetValue(Target, null)).Update(valueString);
                }
                else
                {
                    PropertyInfo.SetValue(Target, valueString, null);
                }
            }
        }

        public IPropertyConverter PropertyConverter
        {
            get
            {
                // Each access creates a new converter sized to the same length.
                return new FirmwareStringPropertyConverter(DataSize);
            }
        }
    }
}
