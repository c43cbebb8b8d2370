using System;
using Mivotor.Torrerix.DDK.IC.Common;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.IC.CommonV2.Communication
{
  /// <summary>
  /// PropertyConverter combines the conversion from firmware data type to 
  /// <see cref="Mivotor.Chromeleon.Symbols.SetPropertyEventArgs"/> and the actual
  /// update-properties call.
  /// </summary>
  /// <typeparam name="T">The type of the t firmware data type.</typeparam>
  public class PropertyConverter<T> : IPropertyConverter<T>, IPropertyConverter
  {
    private readonly Func<SetPropertyEventArgs, T> m_FromPropertyConversion;
    /// <summary>
    /// Null when the single-argument constructor is used, in which case UpdateProperty and
    /// TryUpdatePropertyFromBytes cannot complete.
    /// </summary>
    private readonly Action<IProperty, T> m_UpdatePropertyAction;

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyConverter{T}"/> class.
    /// </summary>
    /// <param name="fromPropertyConversion">From property conversion.</param>
    public PropertyConverter(Func<SetPropertyEventArgs, T> fromPropertyConversion)
      : this(fromPropertyConversion, null)
    { }

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyConverter{T}"/> class.
    /// </summary>
    /// <param name="fromPropertyConversion">From property conversion.</param>
    /// <param name="updatePropertyAction">The update property action.</param>
    public PropertyConverter(Func<SetPropertyEventArgs, T> fromPropertyConversion, Action<IProperty, T> updatePropertyAction)
    {
      m_FromPropertyConversion = fromPropertyConversion;
      m_UpdatePropertyAction = updatePropertyAction;
    }

    /// <summary>
    /// Converts from property to a concrete instance of the specified type using the converter.
    /// </summary>
    /// <param name="args">The <see cref="Mivotor.Chromeleon.Symbols.SetPropertyEventArgs"/> instance containing the event data.</param>
    /// <returns>instance of the specified type</returns>
    public T FromProperty(SetPropertyEventArgs args)
    {
      return m_FromPropertyConversion(args);
    }

      /// <summary>
      /// Updates the property due to a command's response from the device.
      /// </summary>
      /// <param name="property">The property.</param>
      /// <param name="value">The value.</param>
      public void UpdateProperty(IProperty property, T value)
      {
        m_UpdatePropertyAction(property, value);
      }

    /// <summary>
    /// Gets the firmware size of the transmit.
    /// </summary>
    /// <value>The size of the transmit.</value>
    public Int32 FirmwareTransmitSize
    {
      get
      {
        // Byte size of T as the firmware transmits it, supplied by DriverHelper.
        return Mivotor.Torrerix.DDK.IC.Common.DriverHelper.GetTransmitSize<T>();
      }
    }

    /// <summary>
    /// Gets firmware data type.
    /// </summary>
    /// <value>The type of the firmware data.</value>
    public Type FirmwareDataType
    {
      get { return typeof(T); }
    }

    /// <summary>
    /// Tries to convert bytes to property.
    /// </summary>
    /// <param name="args">The <see cref="Mivotor.Chromeleon.Symbols.SetPropertyEventArgs"/> instance containing the event data.</param>
    /// <param name="bytes">The bytes.</param>
    public Boolean TryGetBytesFromProperty(SetPropertyEventArgs args, out Byte[] bytes)
    {
      // The property value is first turned into T by the supplied conversion, then into bytes;
      // false means no byte converter handled T.
      return ByteConverterHelper.TryConvertToBytes(FromProperty(args), out bytes);
    }

    /// <summary>
    /// Tries to convert from bytes to property.
    /// </summary>
    /// <param name="property">The property.</param>
    /// <param name="bytes">The bytes.</param>
    /// <exception cref="System.ArgumentNullException">
    /// property
    /// or
    /// bytes
    /// </exception>
    public Boolean TryUpdatePropertyFromBytes(IProperty property, Byte[] bytes)
    {
      if (property == null)
      {
        throw new ArgumentNullException("property");
      }
      if (bytes == null)
      {
        throw new ArgumentNullException("bytes");
      }
      T value;
      // The property is only updated when the bytes convert to T; otherwise it is left untouched
      // and false is returned.
      if (ByteConverterHelper.TryConvertToValue(bytes, out value))
      {
        UpdateProperty(property, value);
        return true;
      }

      return false;
    }


  }
}
