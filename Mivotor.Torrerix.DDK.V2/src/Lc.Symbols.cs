namespace Mivotor.Torrerix.DDK.V2.Symbols.Client
{
    using System.Globalization;
    using Mivotor.Torrerix.DDK.V2.Symbols;

    /// <summary>A data channel of a device (a Channel or DeviceChannel element of the symbol table).</summary>
    public interface IChannel : IDevice
    {
    }

    /// <summary>The numeric type's texts in a given format.</summary>
    public static class TypeNumericFormat
    {
        /// <summary>The value as the type shows it; with <see cref="NumericFormatInfo.UseUnits"/> followed by the unit.</summary>
        public static string ToString(this ITypeNumeric type, double value, FormatInfo format)
        {
            string text = type.ToString(value);
            var numeric = format as NumericFormatInfo;
            return numeric != null && numeric.UseUnits && !string.IsNullOrEmpty(type.Unit) && type.DiscreteValues.Count == 0 ? text + " " + type.Unit : text;
        }

        /// <summary>As above; empty for no value.</summary>
        public static string ToString(this ITypeNumeric type, double? value, FormatInfo format)
        {
            return value.HasValue ? ToString(type, value.Value, format) : string.Empty;
        }
    }
}

namespace Mivotor.Torrerix.DDK.V2.Symbols
{
    using System;

    /// <summary>How a value is written as text; <see cref="DefaultFormat"/> is the form the method's values take.</summary>
    public class FormatInfo
    {
        public static readonly FormatInfo DefaultFormat = new NumericFormatInfo();
    }

    public class NumericFormatInfo : FormatInfo
    {
        /// <summary>Whether the unit follows the number.</summary>
        public bool UseUnits { get; set; }
    }

    /// <summary>The value of a string property.</summary>
    public interface IStringSymbolValue : ISymbolValue
    {
        string Value { get; set; }
    }

    /// <summary>Raised when a value has been entered and is checked (ISymbolValue.OnValidation).</summary>
    public class ValidationEventArgs : EventArgs
    {
    }

    public partial interface ISymbolValue
    {
        /// <summary>Raised after each new value is entered, so rules over several values are checked again.</summary>
        event EventHandler<ValidationEventArgs> OnValidation;
    }
}

namespace Mivotor.Torrerix.DDK.V2.Symbols.Client
{
    public partial interface INumericProperty
    {
        /// <summary>The property's type (its <see cref="INumericProperty.DataType"/>).</summary>
        ITypeNumeric ValueType { get; }
    }
}

namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor
{
    using System;
    using Mivotor.Torrerix.DDK.V2.Symbols;

    public sealed partial class EditMethod
    {
        private partial class SymbolValue : IStringSymbolValue
        {
            public event EventHandler<ValidationEventArgs> OnValidation;

            string IStringSymbolValue.Value
            {
                get { return BindingValue; }
                set { BindingValue = value; }
            }

            private void RaiseValidation()
            {
                EventHandler<ValidationEventArgs> handler = OnValidation;
                if (handler != null)
                    handler(this, new ValidationEventArgs());
            }
        }
    }
}
