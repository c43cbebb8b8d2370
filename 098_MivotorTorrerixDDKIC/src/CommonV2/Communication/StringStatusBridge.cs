/*
 * Connects fixed-length firmware text to a property. The configured length sets both DataSize and
 * the size of the string converter, and UpdateProperty turns received bytes into a string.
 */
namespace Mivotor.Torrerix.DDK.IC.CommonV2.Communication
{
  using System.Reflection;
  using Mivotor.Torrerix.DDK.IC.Common;

  internal class StringStatusBridge : IStatusBridge
  {
    public StringStatusBridge(int length)
    {
      m_Chars = new char[length];
    }

    public PropertyInfo PropertyInfo { get; set; }

    public object Target { get; set; }

    public int DataSize
    {
      get
      {
        return m_Chars.Length;
      }
    }

    public void UpdateProperty(byte[] bytes)
    {
      if (null == PropertyInfo ||
          null == Target)
      {
        throw new System.InvalidOperationException("StatusBridge not initialized");
      }

      char[] converted;
      // If the bytes cannot be converted, the property is left unchanged. Otherwise the text comes
      // from GetTextTrimmedZeroTerminated.
      if (ByteConverterHelper.TryConvertToValue(bytes, out converted))
      {
        string value = converted.GetTextTrimmedZeroTerminated();
        // An IStringProperty is updated in place; a property of any other declared type has the
        // string assigned through reflection.
        if (PropertyInfo.PropertyType == typeof(Mivotor.Torrerix.Symbols.IStringProperty))
        {
          ((Mivotor.Torrerix.Symbols.IStringProperty)PropertyInfo.GetValue(Target, null)).Update(value);
        }
        else
        {
          PropertyInfo.SetValue(Target, value, null);
        }
      }
    }

    public IPropertyConverter PropertyConverter
    {
      // A new converter is created on each access.
      get { return new FirmwareStringPropertyConverter(DataSize); }
    }

    private char[] m_Chars;
  }
}
