/*
 * Wraps two delegates: one turns SetPropertyEventArgs into a T, and the other writes a T into an
 * IProperty. The non-generic members chain these with ByteConverterHelper. TryGetBytesFromProperty
 * goes from args to T to bytes. TryUpdatePropertyFromBytes goes from bytes to T and then into the
 * property. The transmit size and data type are both taken from T.
 */
using System;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.IC.Common.Communication
{
    /// <summary>
    /// Converter between the Firmware and Property.
    /// </summary>
    public class PropertyConverter<T> : IPropertyConverter<T>, IPropertyConverter
    {
        private readonly Func<SetPropertyEventArgs, T> m_FromPropertyConversion;

        private readonly Action<IProperty, T> m_UpdatePropertyAction;

        /// <summary>
        /// A converter built this way supplies only the FromProperty direction; its update delegate
        /// stays null.
        /// </summary>
        public PropertyConverter(Func<SetPropertyEventArgs, T> fromPropertyConversion) : this(fromPropertyConversion, null) { }

        public PropertyConverter(Func<SetPropertyEventArgs, T> fromPropertyConversion, Action<IProperty, T> updatePropertyAction)
        {
            m_FromPropertyConversion = fromPropertyConversion;
            m_UpdatePropertyAction = updatePropertyAction;
        }

        #region IPropertyConverter<T> Members
        public T FromProperty(SetPropertyEventArgs args)
        {
            return m_FromPropertyConversion(args);
        }

        public void UpdateProperty(IProperty property, T value)
        {
            m_UpdatePropertyAction(property, value);
        }

        #endregion

        #region IPropertyConverter Members

        public int FirmwareTransmitSize
        {
            get
            {
                return DriverHelper.GetTransmitSize<T>();
            }
        }

        public Type FirmwareDataType
        {
            get
            {
                return typeof(T);
            }
        }

        public bool TryGetBytesFromProperty(SetPropertyEventArgs args, out byte[] bytes)
        {
            // The cast to the interface reaches the same FromProperty method. Any exception the
            // conversion delegate throws propagates instead of producing false.
            return ByteConverterHelper.TryConvertToBytes(((IPropertyConverter<T>)this).FromProperty(args), out bytes);
        }

        public bool TryUpdatePropertyFromBytes(IProperty property, byte[] bytes)
        {
            T value;
            // If the bytes cannot be converted, the property is left unchanged and false is
            // returned. Exceptions thrown by the update delegate still propagate.
            if (ByteConverterHelper.TryConvertToValue(bytes, out value))
            {
                ((IPropertyConverter<T>)this).UpdateProperty(property, value);
                return true;
            }
            return false;
        }

        #endregion
    }
}
