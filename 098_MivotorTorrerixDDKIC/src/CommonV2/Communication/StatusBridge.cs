/*
 * Copies raw firmware bytes for one primitive type into a property, found by reflection, on a
 * target object. PropertyInfo and Target must be set before UpdateProperty is called. The bytes
 * are converted according to the property's declared type, and the last raw-converted value is
 * kept for DataSize.
 */
namespace Mivotor.Torrerix.DDK.IC.CommonV2.Communication
{
  using Mivotor.Torrerix.DDK.IC.Common;
  using Mivotor.Torrerix.DDK.IC.Common.Properties;
  using Mivotor.Torrerix.Symbols;

  using System;
  using System.Globalization;
  using System.Reflection;
  internal class StatusBridge<TFirmwareType> : IStatusBridge where TFirmwareType : new()
  {
    public PropertyInfo PropertyInfo { get; set; }

    public object Target { get; set; }

    /// <summary>
    /// For the primitive types that the factory creates, m_Value cannot be a project-defined
    /// ITransmittable, so the cached type size is returned.
    /// </summary>
    public int DataSize
    {
      get
      {
        var transmittable = m_Value as ITransmittable;
        if (transmittable == null)
        {
          return GetDataSize();
        }

        return transmittable.Size;
      }
    }

    private static int GetDataSize()
    {
      // s_DataSize is static for each closed generic type, so DriverHelper computes the size once
      // per TFirmwareType and all instances share it.
      if (!s_DataSize.HasValue ||
          !s_DataSize.HasValue)
      {
        s_DataSize = DriverHelper.GetTransmitSize<TFirmwareType>();
      }

      return s_DataSize.Value;
    }

    public void UpdateProperty(byte[] data)
    {
      if (null == PropertyInfo ||
          null == Target)
      {
        throw new InvalidOperationException("StatusBridge not initialized");
      }

      if (PropertyInfo.GetValue(Target, null) == null)
      {
        throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Resources.UpdatePropertyNullError, PropertyInfo.Name));
      }

      // This is an exact type comparison, so a property declared as a concrete class implementing
      // IIntProperty falls through to the raw conversion branch.
      if (PropertyInfo.PropertyType == typeof(IIntProperty))
      {
        // Try specialized IIntProperty firmware bridge that converts the whole property value into an int.
        ((IIntProperty)PropertyInfo.GetValue(Target, null)).Update(DriverHelper.ConvertValue<TFirmwareType, int>(data));
      }
      else if (PropertyInfo.PropertyType == typeof(IDoubleProperty))
      {
        // Try specialized IDoubleProperty firmware bridge that converts the whole property value into a double taking the Precision into account.
        ((IDoubleProperty)PropertyInfo.GetValue(Target, null)).Update(DriverHelper.ConvertValue<TFirmwareType, double>(data));
      }
      else if (ByteConverterHelper.TryConvertToValue(data, out m_Value))
      {
        // m_Value holds the converted bytes. When the conversion fails, nothing is set and no
        // error is raised.
        PropertyInfo.SetValue(Target, m_Value, null);
      }
    }

    public IPropertyConverter PropertyConverter
    {
      get { return PropertyConverterHelper.GetConverter<TFirmwareType>(); }
    }

    private TFirmwareType m_Value;
    private static int? s_DataSize;
  }
}
