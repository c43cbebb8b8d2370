/*
 * Moves firmware reply bytes into a property found through reflection. PropertyInfo and Target
 * must be assigned first, or UpdateProperty throws InvalidOperationException. The declared
 * property type picks the path. IIntProperty and IDoubleProperty receive a number converted
 * through DriverHelper.ConvertValue. Any other property type gets the bytes converted to
 * TFirmwareType and assigned directly.
 */
using Mivotor.Torrerix.Symbols;
using System;
using System.Reflection;

namespace Mivotor.Torrerix.DDK.IC.Common.Communication
{
    /// <summary>
    /// Byte -> unsigned (known) -> signed (known) -> ... (defaulted, or custom)
    /// </summary>
    internal class StatusBridge<TFirmwareType> : IStatusBridge where TFirmwareType : new()
    {
        /// <summary>
        /// Starts as default(TFirmwareType) and changes only on the direct-assignment path of
        /// UpdateProperty.
        /// </summary>
        private TFirmwareType m_Value;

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
                // A value that implements ITransmittable reports its own Size; for anything else,
                // a size cached per type is used.
                var transmittable = m_Value as ITransmittable;
                if (transmittable == null)
                {
                    return GetDataSize();
                }
                return transmittable.Size;
            }
        }

        /// <summary>
        /// A static field in a generic class, so each closed type has its own cache;
        /// StatusBridge&lt;int&gt; and StatusBridge&lt;short&gt; do not share one.
        /// </summary>
        static int? m_DataSize;

        private static int GetDataSize()
        {
            if (!m_DataSize.HasValue || m_DataSize == null)
            {
                m_DataSize = DriverHelper.GetTransmitSize<TFirmwareType>();
            }
            return m_DataSize.Value;
        }

        public void UpdateProperty(byte[] data)
        {
            if (null == PropertyInfo || Target == null)
            {
                throw new InvalidOperationException("StatusBridge not initialized");
            }

            if (PropertyInfo.PropertyType == typeof(IIntProperty))
            {
                ((IIntProperty)PropertyInfo.GetValue(Target, null)).Update(DriverHelper.ConvertValue<TFirmwareType, int>(data));
            }
            else if (PropertyInfo.PropertyType == typeof(IDoubleProperty))
            {
                ((IDoubleProperty)PropertyInfo.GetValue(Target, null)).Update(DriverHelper.ConvertValue<TFirmwareType, double>(data));
            }
            else if (ByteConverterHelper.TryConvertToValue(data, out m_Value))
            {
                // The converted value stays in m_Value, so DataSize can afterwards use it when it
                // is ITransmittable. If the conversion fails, the property is left unchanged.
                PropertyInfo.SetValue(Target, m_Value, null);
            }
        }

        public IPropertyConverter PropertyConverter
        {
            get
            {
                // For the numeric types the factory builds, this is the default converter. A type
                // that is not registered makes GetConverter throw InvalidOperationException.
                return PropertyConverterHelper.GetConverter<TFirmwareType>();
            }
        }
    }
}
