/*
 * A static registry of property converters keyed by value type, shared by the whole process. The
 * default table covers the numeric types, bool, char, String and FirmwareString.
 * SetCustomConverter adds entries to a separate custom table or replaces them there. Every lookup
 * searches the default table first and the custom table second. As a result, GetConverter returns
 * the default entry for a type that has one. The Try methods reach a custom converter only when
 * the type has no default or the default converter throws.
 */
using Mivotor.Torrerix.Symbols;
using System;
using System.Collections.Generic;

namespace Mivotor.Torrerix.DDK.IC.Common.Communication
{
    public static class PropertyConverterHelper
    {
        /// <summary>
        /// A shared converter for firmware strings of length 32.
        /// </summary>
        public static readonly IPropertyConverter SerialNumberConverter = new FirmwareStringPropertyConverter(32);

        public static readonly IPropertyConverter IdStringConverter = new FirmwareStringPropertyConverter(CommonConstants.ModelVariantSize);

        /// <summary>
        /// SetCustomConverter writes into this table by type, so registering a type again replaces
        /// its earlier custom converter.
        /// </summary>
        private static Dictionary<Type, object> m_CustomConverters = new Dictionary<Type, object>();

        /// <summary>
        /// Integer-like types read SetIntPropertyEventArgs.NewValue.Value and narrow it with a
        /// cast, while float and double read SetDoublePropertyEventArgs. On update, long, uint and
        /// ulong are cast to int before IIntProperty.Update. The bool converter treats any nonzero
        /// value as true and writes back 1 or 0. Passing the wrong args or property subtype makes
        /// the cast throw InvalidCastException.
        /// </summary>
        private static readonly Dictionary<Type, object> m_DefaultConverters = new Dictionary<Type, object>
        {
            { typeof(byte), new PropertyConverter<byte>(args => (byte)((SetIntPropertyEventArgs)args).NewValue.Value, (property, value) => ((IIntProperty)property).Update(value)) },
            { typeof(bool), new PropertyConverter<bool>(args => ((SetIntPropertyEventArgs)args).NewValue.Value != 0, (property, value) => ((IIntProperty)property).Update(value ? 1 : 0)) },
            { typeof(char), new PropertyConverter<char>(args => (char)((SetIntPropertyEventArgs)args).NewValue.Value, (property, value) => ((IIntProperty)property).Update(value)) },
            { typeof(double), new PropertyConverter<double>(args => ((SetDoublePropertyEventArgs)args).NewValue.Value, (property, value) => ((IDoubleProperty)property).Update(value)) },
            { typeof(float), new PropertyConverter<float>(args => (float)((SetDoublePropertyEventArgs)args).NewValue.Value, (property, value) => ((IDoubleProperty)property).Update(value)) },
            { typeof(int), new PropertyConverter<int>(args => ((SetIntPropertyEventArgs)args).NewValue.Value, (property, value) => ((IIntProperty)property).Update(value)) },
            { typeof(long), new PropertyConverter<long>(args => ((SetIntPropertyEventArgs)args).NewValue.Value, (property, value) => ((IIntProperty)property).Update((int)value)) },
            { typeof(short), new PropertyConverter<short>(args => (short)((SetIntPropertyEventArgs)args).NewValue.Value, (property, value) => ((IIntProperty)property).Update(value)) },
            { typeof(uint), new PropertyConverter<uint>(args => (uint)((SetIntPropertyEventArgs)args).NewValue.Value, (property, value) => ((IIntProperty)property).Update((int)value)) },
            { typeof(ulong), new PropertyConverter<ulong>(args => (ulong)((SetIntPropertyEventArgs)args).NewValue.Value, (property, value) => ((IIntProperty)property).Update((int)value)) },
            { typeof(ushort), new PropertyConverter<ushort>(args => (ushort)((SetIntPropertyEventArgs)args).NewValue.Value, (property, value) => ((IIntProperty)property).Update(value)) },
            { typeof(String), new PropertyConverter<String>(args => ((SetStringPropertyEventArgs)args).NewValue, (property, value) => ((IStringProperty)property).Update(value)) },
            { typeof(FirmwareString), new PropertyConverter<FirmwareString>(args => new FirmwareString(((SetStringPropertyEventArgs)args).NewValue), (property, value) => ((IStringProperty)property).Update(value.ToString())) }
        };

        /// <summary>
        /// Allows for setting custom IPropertyConverter<typeparamref name="T"/>'s to satisfy special cases.
        /// </summary>
        /// <typeparam name="T">Desired IPropertyConverter's value type.</typeparam>
        /// <param name="fromPropertyConversion">Custom definition of FromProperty</param>
        public static void SetCustomConverter<T>(Func<SetPropertyEventArgs, T> fromPropertyConversion)
        {
            // This overload leaves the update delegate null, so the converter only serves
            // FromProperty.
            m_CustomConverters[typeof(T)] = new PropertyConverter<T>(fromPropertyConversion);
        }

        /// <summary>
        /// Allows for setting custom IPropertyConverter<typeparamref name="T"/>'s to satisfy special cases.
        /// </summary>
        /// <typeparam name="T">Desired IPropertyConverter's value type.</typeparam>
        /// <param name="fromPropertyConversion">Custom definition of FromProperty</param>
        /// <param name="updatePropertyAction">Custom definition of UpdateProperty</param>
        public static void SetCustomConverter<T>(Func<SetPropertyEventArgs, T> fromPropertyConversion, Action<IProperty, T> updatePropertyAction)
        {
            m_CustomConverters[typeof(T)] = new PropertyConverter<T>(fromPropertyConversion, updatePropertyAction);
        }

        /// <summary>
        /// Builds a new array on each access. Its order sets priority: defaults come before
        /// customs.
        /// </summary>
        private static Dictionary<Type, object>[] Converters
        {
            get
            {
                return new[] { m_DefaultConverters, m_CustomConverters };

            }
        }

        /// <summary>
        /// Returns the first entry for T that implements IPropertyConverter. If neither table has
        /// T, InvalidOperationException is thrown.
        /// </summary>
        public static IPropertyConverter GetConverter<T>()
        {
            foreach (var converters in Converters)
            {
                if (converters.ContainsKey(typeof(T)))
                {
                    var converter = converters[typeof(T)] as IPropertyConverter;
                    if (converter != null)
                    {
                        return converter;
                    }
                }
            }
            throw new InvalidOperationException("No known PropertyConverter for this type.");
        }

        /// <summary>
        /// Any exception from a converter is swallowed and the search moves on to the next table.
        /// For example, if the int default is given SetDoublePropertyEventArgs, its cast throws,
        /// and a custom int converter gets a turn. An entry that does not implement
        /// IPropertyConverter&lt;TValue&gt; is skipped.
        /// </summary>
        public static bool TryConvertToValue<TValue>(SetPropertyEventArgs args, out TValue value)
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
                            value = converter.FromProperty(args);
                            return true;
                        }
                        catch
                        {
                            continue;
                        }
                    }
                }
            }
            // Reached when no table has a usable converter or every candidate threw; value is set
            // to its default and false is returned.
            value = default(TValue);
            return false;
        }

        /// <summary>
        /// Uses the same table order and the same fallback-on-exception rule as TryConvertToValue,
        /// but in the update direction. For example, a property that does not implement the
        /// interface the default expects makes the cast throw, and the next table is tried.
        /// </summary>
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
                            converter.UpdateProperty(property, value);
                            return true;
                        }
                        catch
                        {
                            continue;
                        }
                    }
                }
            }
            value = default(TValue);
            return false;
        }
    }
}
