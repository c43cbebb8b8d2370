using System;
using System.Text;
using Mivotor.Torrerix.Symbols;
using static CmHelpers.UnitConversion;

namespace Mivotor.Torrerix.DDK.IC.CommonV2
{
    /// <summary>
    /// Creates the drivers' symbols on a device or structure and reads the values a user sets:
    /// booleans are int properties with the values 0 (false) and 1 (true).
    /// </summary>
    public static class Property
    {
        /// <summary>Names of standard properties.</summary>
        public static class Name
        {
            public const string Connected = "Connected";
        }

        /// <summary>The value of a string property that holds nothing.</summary>
        public static readonly string EmptyString = string.Empty;

        /// <summary>The value of a number property that holds nothing.</summary>
        public static readonly int? EmptyNumber = null;

        private const int DefaultStringLength = 100;

        public static bool GetBool(int value) => value != 0;

        public static bool GetBool(uint value) => value != 0;

        /// <summary>No value reads as false.</summary>
        public static bool GetBool(int? value) => value.GetValueOrDefault() != 0;

        public static bool GetBool(SetPropertyEventArgs args) => GetBool(GetInt(args));

        public static short GetBoolNumber(bool value) => (short)(value ? 1 : 0);

        public static int GetInt(SetPropertyEventArgs args)
        {
            if (args is SetIntPropertyEventArgs intArgs)
            {
                return intArgs.NewValue.GetValueOrDefault();
            }

            if (args is SetDoublePropertyEventArgs doubleArgs)
            {
                return (int)doubleArgs.NewValue.GetValueOrDefault();
            }

            throw new ArgumentException("not an int property", nameof(args));
        }

        public static string GetString(SetPropertyEventArgs args)
        {
            if (args is SetStringPropertyEventArgs stringArgs)
            {
                return stringArgs.NewValue;
            }

            throw new ArgumentException("not a string property", nameof(args));
        }

        /// <summary>The bits of <paramref name="value"/>, lowest first, e.g. 5 with 4 bits gives "1010".</summary>
        public static string GetBinaryDisplayText(long value, int bitsCount)
        {
            var text = new StringBuilder(bitsCount);
            for (int bit = 0; bit < bitsCount; bit++)
            {
                text.Append(((value >> bit) & 1) != 0 ? '1' : '0');
            }

            return text.ToString();
        }

        public static bool TryGetParameterString(CommandEventArgs args, string name, out string value)
        {
            value = (GetParameterValue(args, name) as IStringParameterValue)?.Value;
            return value != null;
        }

        public static bool TryGetParameterInt(CommandEventArgs args, string name, out int value)
        {
            int? number = (GetParameterValue(args, name) as IIntParameterValue)?.Value;
            value = number.GetValueOrDefault();
            return number.HasValue;
        }

        public static string GetParameterString(CommandEventArgs args, string name)
        {
            TryGetParameterString(args, name, out string value);
            return value;
        }

        public static bool GetParameterBool(CommandEventArgs args, string name)
        {
            TryGetParameterInt(args, name, out int value);
            return GetBool(value);
        }

        public static ITypeString CreateTypeString(IDDK ddk, int length = DefaultStringLength) => ddk.CreateString(length);

        public static ITypeInt CreateTypeBool(IDDK ddk)
        {
            ITypeInt type = ddk.CreateInt(0, 1);
            type.AddNamedValue(false.ToString(), 0);
            type.AddNamedValue(true.ToString(), 1);
            return type;
        }

        public static IStringProperty CreateString(IDDK ddk, IDevice device, string name, string helpText = null, int length = DefaultStringLength)
            => device.CreateProperty(name, helpText, CreateTypeString(ddk, length));

        public static IStringProperty CreateString(IDDK ddk, IStruct structure, string name, string helpText = null, int length = DefaultStringLength)
            => structure.CreateProperty(name, helpText, CreateTypeString(ddk, length));

        public static IIntProperty CreateInt(IDDK ddk, IDevice device, string name, string helpText = null)
            => device.CreateProperty(name, helpText, ddk.CreateInt(int.MinValue, int.MaxValue));

        public static IIntProperty CreateInt(IDDK ddk, IStruct structure, string name, string helpText = null)
            => structure.CreateProperty(name, helpText, ddk.CreateInt(int.MinValue, int.MaxValue));

        public static IDoubleProperty CreateDouble(IDDK ddk, IDevice device, string name, PhysUnitEnum? unit, string helpText, double min, double max, int digits)
            => device.CreateProperty(name, helpText, CreateTypeDouble(ddk, unit, min, max, digits));

        public static IDoubleProperty CreateDouble(IDDK ddk, IStruct structure, string name, PhysUnitEnum? unit, string helpText, double min, double max, int digits)
            => structure.CreateProperty(name, helpText, CreateTypeDouble(ddk, unit, min, max, digits));

        public static IIntProperty CreateBool(IDDK ddk, IDevice device, string name, string helpText = null)
            => device.CreateProperty(name, helpText, CreateTypeBool(ddk));

        public static IIntProperty CreateBool(IDDK ddk, IStruct structure, string name, string helpText = null)
            => structure.CreateProperty(name, helpText, CreateTypeBool(ddk));

        /// <summary>A boolean shown as "No" (0) and "Yes" (1).</summary>
        public static IIntProperty CreateBoolYN(IDDK ddk, IDevice device, string name, string helpText = null)
            => device.CreateBooleanProperty(name, helpText, "No", "Yes");

        public static IIntProperty CreateBoolYN(IDDK ddk, IStruct structure, string name, string helpText = null)
            => structure.CreateBooleanProperty(name, helpText, "No", "Yes");

        /// <summary>An int property whose values are named after the members of <typeparamref name="T"/>; it starts with <paramref name="value"/>.</summary>
        public static IIntProperty CreateEnum<T>(IDDK ddk, IDevice device, string name, T value = default(T), string helpText = null) where T : struct
        {
            IIntProperty property = device.CreateProperty(name, helpText, Common.DriverHelper.CreateNamedValueIntType(ddk, typeof(T)));
            property.Update(Convert.ToInt32(value));
            return property;
        }

        public static IIntProperty CreateEnum<T>(IDDK ddk, IStruct structure, string name, T value = default(T), string helpText = null) where T : struct
        {
            IIntProperty property = structure.CreateProperty(name, helpText, Common.DriverHelper.CreateNamedValueIntType(ddk, typeof(T)));
            property.Update(Convert.ToInt32(value));
            return property;
        }

        public static IIntProperty CreateEnum<T>(IDDK ddk, IDevice device, string name, string helpText) where T : struct
            => CreateEnum(ddk, device, name, default(T), helpText);

        public static IIntProperty CreateEnum<T>(IDDK ddk, IStruct structure, string name, string helpText) where T : struct
            => CreateEnum(ddk, structure, name, default(T), helpText);

        private static ITypeDouble CreateTypeDouble(IDDK ddk, PhysUnitEnum? unit, double min, double max, int digits)
        {
            ITypeDouble type = ddk.CreateDouble(min, max, digits);
            if (unit.HasValue)
            {
                type.Unit = CmHelpers.UnitConversionEx.PhysUnitName(unit.Value);
            }

            return type;
        }

        private static IParameterValue GetParameterValue(CommandEventArgs args, string name)
        {
            IParameter parameter = args.Command.FindParameter(name);
            return parameter == null ? null : args.ParameterValue(parameter);
        }
    }
}
