/*
 * Finds a converter for each CLR type that turns SetPropertyEventArgs into a typed value and
 * writes a typed value back into an IProperty. Converters live in two static dictionaries keyed by
 * type: a fixed default table, and a custom table filled through SetCustomConverter. Every lookup
 * searches the default table first. The Try methods catch any converter exception and return
 * false, while GetConverter throws when nothing matches.
 */
namespace Mivotor.Torrerix.DDK.IC.CommonV2.Communication
{
  using System;
  using System.Collections.Generic;
  using System.Globalization;

  using Mivotor.Torrerix.DDK.IC.Common;
  using Mivotor.Torrerix.Symbols;

  public static class PropertyConverterHelper
  {
    /// <summary>
    /// Registering again for the same T replaces the earlier custom converter, because the indexer
    /// overwrites the entry.
    /// </summary>
    public static void SetCustomConverter<T>(Func<SetPropertyEventArgs, T> fromPropertyConversion)
    {
      s_CustomConverters[typeof(T)] = new PropertyConverter<T>(fromPropertyConversion);
    }

    public static void SetCustomConverter<T>(Func<SetPropertyEventArgs, T> fromPropertyConversion,
      Action<IProperty, T> updatePropertyAction)
    {
      s_CustomConverters[typeof(T)] = new PropertyConverter<T>(fromPropertyConversion, updatePropertyAction);
    }

    /// <summary>
    /// These are fixed-length string converters; each argument is the length given to
    /// FirmwareStringPropertyConverter.
    /// </summary>
    public static readonly IPropertyConverter SerialNumberConverter = new FirmwareStringPropertyConverter(32);
    public static readonly IPropertyConverter IdStringConverter = new FirmwareStringPropertyConverter(CommonConstants.ModelVariantSize);

    private static IEnumerable<Dictionary<Type, object>> Converters
    {
      // The order matters because defaults are searched before customs. A custom converter
      // registered for a type that already has a default, such as int, is never returned by these
      // lookups.
      get { return new[] { s_DefaultConverters, s_CustomConverters }; }
    }

    public static IPropertyConverter GetConverter<T>()
    {
      foreach (var converters in Converters)
      {
        if (converters.ContainsKey(typeof(T)))
        {
          // The as cast yields null for an entry of the wrong kind, and the search then moves on
          // to the next dictionary.
          var toReturn = converters[typeof(T)] as IPropertyConverter;
          if (toReturn != null)
          {
            return toReturn;
          }
        }
      }

      throw new InvalidOperationException("No known PropertyConverter for this type.");
    }

    public static bool TryConvertToValue<TValue>(SetPropertyEventArgs args, out TValue value)
    {
      foreach (var converters in Converters)
      {
        if (converters.ContainsKey(typeof(TValue)))
        {
          var converter = converters[typeof(TValue)] as IPropertyConverter<TValue>;
          if (converter != null)
          {
            // Any exception from the converter is caught and the search continues. For example,
            // asking for int when args is a SetDoublePropertyEventArgs fails the cast; with
            // nothing else found, the method returns false and sets value to default(TValue), here
            // 0.
            try
            {
              value = converter.FromProperty(args);
              return true;
            }
            catch
            {
            }
          }
        }
      }

      value = default(TValue);
      return false;
    }

    public static bool TryUpdateProperty<TValue>(IProperty property, TValue value)
    {
      foreach (var converters in Converters)
      {
        if (converters.ContainsKey(typeof(TValue)))
        {
          var converter = converters[typeof(TValue)] as IPropertyConverter<TValue>;
          if (converter != null)
          {
            try
            {
              // A failing update, such as casting property to the wrong property interface, makes
              // this return false instead of throwing.
              converter.UpdateProperty(property, value);
              return true;
            }
            catch
            {
            }
          }
        }
      }

      return false;
    }

    private static readonly Dictionary<Type, object> s_CustomConverters = new Dictionary<Type, object>();

    /// <summary>
    /// Integer-like types read the nullable NewValue of SetIntPropertyEventArgs, where null becomes
    /// 0, and cast it; in an unchecked context 300 read as byte becomes 44. bool maps nonzero to
    /// true and writes back 1 or 0. Floating types read SetDoublePropertyEventArgs and string reads
    /// SetStringPropertyEventArgs. FirmwareString writes back its invariant-culture text. For long,
    /// uint and ulong, write-back casts to int, so their values are narrowed to the int range.
    /// </summary>
    private static readonly Dictionary<Type, object> s_DefaultConverters = new Dictionary<Type, object>
    {
      { typeof(byte), new PropertyConverter<byte>(args => (byte)((SetIntPropertyEventArgs)args).NewValue.GetValueOrDefault(), (property, value) => ((IIntProperty)property).Update((int)value)) },
      { typeof(bool), new PropertyConverter<bool>(args => ((SetIntPropertyEventArgs)args).NewValue.GetValueOrDefault() != 0, (property, value) => ((IIntProperty)property).Update(value ? 1 : 0)) },
      { typeof(char), new PropertyConverter<char>(args => (char)((SetIntPropertyEventArgs)args).NewValue.GetValueOrDefault(), (property, value) => ((IIntProperty)property).Update((int)value)) },
      { typeof(double), new PropertyConverter<double>(args => ((SetDoublePropertyEventArgs)args).NewValue.GetValueOrDefault(), (property, value) => ((IDoubleProperty)property).Update(value)) },
      { typeof(float), new PropertyConverter<float>(args => (float)((SetDoublePropertyEventArgs)args).NewValue.GetValueOrDefault(), (property, value) => ((IDoubleProperty)property).Update(value)) },
      { typeof(int), new PropertyConverter<int>(args => ((SetIntPropertyEventArgs)args).NewValue.GetValueOrDefault(), (property, value) => ((IIntProperty)property).Update(value)) },
      { typeof(long), new PropertyConverter<long>(args => ((SetIntPropertyEventArgs)args).NewValue.GetValueOrDefault(), (property, value) => ((IIntProperty)property).Update((int)value)) },
      { typeof(short), new PropertyConverter<short>(args => (short)((SetIntPropertyEventArgs)args).NewValue.GetValueOrDefault(), (property, value) => ((IIntProperty)property).Update(value)) },
      { typeof(uint), new PropertyConverter<uint>(args => (uint)((SetIntPropertyEventArgs)args).NewValue.GetValueOrDefault(), (property, value) => ((IIntProperty)property).Update((int)value)) },
      { typeof(ulong), new PropertyConverter<ulong>(args => (ulong)((SetIntPropertyEventArgs)args).NewValue.GetValueOrDefault(), (property, value) => ((IIntProperty)property).Update((int)value)) },
      { typeof(ushort), new PropertyConverter<ushort>(args => (ushort)((SetIntPropertyEventArgs)args).NewValue.GetValueOrDefault(), (property, value) => ((IIntProperty)property).Update(value)) },
      { typeof(string), new PropertyConverter<string>(args => ((SetStringPropertyEventArgs)args).NewValue, (property, value) => ((IStringProperty)property).Update(value)) },
      { typeof(FirmwareString), new PropertyConverter<FirmwareString>(args => new FirmwareString(((SetStringPropertyEventArgs)args).NewValue), (property, value) => ((IStringProperty)property).Update(value.ToString(CultureInfo.InvariantCulture))) }
    };
  }
}
