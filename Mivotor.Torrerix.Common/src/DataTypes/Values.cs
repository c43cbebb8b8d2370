/*
 * Binds a value to its type and writes and checks it through helpers for each kind. ValueBase
 * holds the value, refuses user writes when the type marks values read-only, and raises
 * ValueChanged only on a real change. It builds BindingValue from an invariant copy of its default
 * format, so the text parses back in the type's Validate. The helpers hold the checks that
 * Validate calls, in a fixed order: format kind, null, then invalid numbers, then discrete values,
 * then range. They write values either as invariant round-trip text or as culture text.
 */
using System;
using System.Globalization;

// Typed values (a value bound to its type) and the helpers that check and write values of a type.
namespace Mivotor.Torrerix.Common.DataTypes
{
    public interface IValue
    {
        /// <summary>The type the value belongs to.</summary>
        IType TorrerixType { get; }

        FormatInfo DefaultFormatInfo { get; }

        /// <summary>The value as culture-invariant text; empty when there is none.</summary>
        string BindingValue { get; }

        string ToString(FormatInfo formatInfo);
    }

    public interface INumericValue : IValue
    {
        double? Value { get; set; }
    }

    public interface IStringValue : IValue
    {
        string Value { get; set; }
    }

    public interface IDateTimeValue : IValue
    {
        DateTime? Value { get; set; }
    }

    public interface IDateTimeOffsetValue : IValue
    {
        DateTimeOffset? Value { get; set; }
    }

    /// <summary>Common part of the values: the type, read-only guard and the change event.</summary>
    public abstract class ValueBase<T> : IValue
    {
        private T m_Value;

        /// <summary>
        /// A null type is accepted: the Value setter then never refuses, and numeric text falls
        /// back to 3 digits.
        /// </summary>
        protected ValueBase(IType type, T value, FormatInfo defaultFormatInfo)
        {
            TorrerixType = type;
            m_Value = value;
            DefaultFormatInfo = defaultFormatInfo;
        }

        public event EventHandler ValueChanged;

        public IType TorrerixType { get; }

        public FormatInfo DefaultFormatInfo { get; }

        /// <summary>Set by the user: refused when the type's values are read-only.</summary>
        public T Value
        {
            get { return m_Value; }
            set
            {
                // Only this guard differs from UncheckedValue; the change check and the event
                // happen there.
                if (TorrerixType != null && TorrerixType.IsValueReadOnly)
                    throw new InvalidOperationException("The value is read-only.");
                UncheckedValue = value;
            }
        }

        /// <summary>Set by the program (e.g. when a type is redefined), without the read-only guard.</summary>
        public T UncheckedValue
        {
            get { return m_Value; }
            set
            {
                // object.Equals on the boxed values, so setting the same value, or null over null,
                // raises no event.
                if (Equals(m_Value, value))
                    return;
                m_Value = value;
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public string BindingValue
        {
            get
            {
                // The clone leaves the shared DefaultFormatInfo's culture setting alone and keeps
                // the subclass, so numeric options survive.
                var format = (FormatInfo)DefaultFormatInfo.Clone();
                format.CultureInvariant = true;
                return ToString(format);
            }
        }

        public abstract string ToString(FormatInfo formatInfo);

        public override string ToString()
        {
            return ToString(DefaultFormatInfo);
        }
    }

    public class NumericValue : ValueBase<double?>, INumericValue
    {
        /// <summary>
        /// Each value gets its own default format, because DefaultFormat returns a new instance.
        /// </summary>
        public NumericValue(ITypeNumeric type, double? value)
            : base(type, value, NumericFormatInfo.DefaultFormat)
        {
        }

        /// <summary>
        /// Starts from the type's default; a null type gives a null value.
        /// </summary>
        public NumericValue(ITypeNumeric type) : this(type, type?.Default)
        {
        }

        public override string ToString(FormatInfo formatInfo)
        {
            // When TorrerixType is not an ITypeNumeric, the helper receives null and uses its
            // fallbacks.
            return TypeNumericHelper.ToString(TorrerixType as ITypeNumeric, Value, formatInfo);
        }
    }

    public class StringValue : ValueBase<string>, IStringValue
    {
        public StringValue(ITypeString type, string value)
            : base(type, value, StringFormatInfo.DefaultFormat)
        {
        }

        public StringValue(ITypeString type) : this(type, type?.Default)
        {
        }

        public override string ToString(FormatInfo formatInfo)
        {
            return TypeStringHelper.ToString(TorrerixType as ITypeString, Value, formatInfo);
        }
    }

    public class DateTimeValue : ValueBase<DateTime?>, IDateTimeValue
    {
        public DateTimeValue(ITypeDateTime type, DateTime? value)
            : base(type, value, DateFormatInfo.DefaultFormat)
        {
        }

        public DateTimeValue(ITypeDateTime type) : this(type, type?.Default)
        {
        }

        public override string ToString(FormatInfo formatInfo)
        {
            return TypeDateTimeHelper.ToString(TorrerixType as ITypeDateTime, Value, formatInfo);
        }
    }

    public class DateTimeOffsetValue : ValueBase<DateTimeOffset?>, IDateTimeOffsetValue
    {
        public DateTimeOffsetValue(ITypeDateTimeOffset type, DateTimeOffset? value)
            : base(type, value, DateFormatInfo.DefaultFormat)
        {
        }

        public DateTimeOffsetValue(ITypeDateTimeOffset type) : this(type, type?.Default)
        {
        }

        public override string ToString(FormatInfo formatInfo)
        {
            if (Value == null)
                return string.Empty;
            // Invariant text is the round-trip "o" form with its offset; otherwise culture text is
            // written, and a null format falls back to DefaultFormatInfo.
            return formatInfo != null && formatInfo.CultureInvariant
                       ? Value.Value.ToString("o", CultureInfo.InvariantCulture)
                       : Value.Value.ToString((formatInfo ?? DefaultFormatInfo).Culture);
        }
    }

    public static class TypeNumericHelper
    {
        /// <summary>
        /// Checks a number against the type: a named discrete value is always allowed, otherwise the
        /// range decides; a type with discrete values only and no range allows those values only.
        /// </summary>
        public static ParseResult CheckValue(ITypeNumeric type, double? value, FormatInfo formatInfo)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));
            // A format of another kind is refused before anything else, even for a null value.
            if (formatInfo != null && !(formatInfo is NumericFormatInfo))
                return ParseResult.FromError(ParseError.ErrorIncompatibleFormatInfo);
            if (value == null)
                return type.AllowNullValue ? ParseResult.Ok : ParseResult.FromError(ParseError.NotValidated);
            // NaN and infinities are refused before the discrete and range checks, so no discrete
            // entry can admit them.
            if (double.IsNaN(value.Value) || double.IsInfinity(value.Value))
                return ParseResult.FromError(ParseError.InvalidValue);
            // A discrete value passes even outside the range: with a range of 0 to 10 and an entry
            // 100, 100 is accepted while 11 is AboveMaximum.
            if (type.DiscreteValues != null && type.DiscreteValues.Find(value.Value) != null)
                return ParseResult.Ok;
            if (type.Range != null)
            {
                if (value.Value < type.Range.Minimum)
                    return ParseResult.FromError(ParseError.BelowMinimum);
                if (value.Value > type.Range.Maximum)
                    return ParseResult.FromError(ParseError.AboveMaximum);
            }
            else if (type.DiscreteValues != null && type.DiscreteValues.Count > 0)
            {
                // Reached only with no range and at least one discrete value, none of which
                // matched: entries {1, 2} refuse 3.
                return ParseResult.FromError(ParseError.NoDiscreteValue);
            }
            // With no range and no discrete values, every finite number passes.
            return ParseResult.Ok;
        }

        /// <summary>Binding (culture-invariant) text in full precision; else rounded to the type's digits, with the unit if the format asks for it.</summary>
        public static string ToString(ITypeNumeric type, double? value, FormatInfo formatInfo)
        {
            if (value == null)
                return string.Empty;
            var format = formatInfo ?? NumericFormatInfo.DefaultFormat;
            // "R" keeps full precision, so the text parses back to the same double; no unit is
            // added.
            if (format.CultureInvariant)
                return value.Value.ToString("R", CultureInfo.InvariantCulture);
            // Negative digits count as 0 and a missing type uses 3: with Digits 2, 3.14159 is
            // written "3.14", or "3,14" in a culture with a decimal comma.
            var digits = type == null ? 3 : Math.Max(0, type.Digits);
            var text = value.Value.ToString("F" + digits, format.Culture);
            var numericFormat = format as NumericFormatInfo;
            // The unit is appended only through a NumericFormatInfo: ShowUnit with unit "mg" gives
            // "3.14 mg".
            if (numericFormat != null && numericFormat.ShowUnit && type != null && !string.IsNullOrEmpty(type.DefaultUnit))
                text += " " + type.DefaultUnit;
            return text;
        }
    }

    public static class TypeStringHelper
    {
        /// <summary>Checks text against the type: maximum length and, if the type has any, its discrete values.</summary>
        public static ParseResult TryParse(ITypeString type, string value, out string result, FormatInfo formatInfo)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));
            // result is always the input text unchanged, including on errors.
            result = value;
            if (formatInfo != null && !(formatInfo is StringFormatInfo))
                return ParseResult.FromError(ParseError.ErrorIncompatibleFormatInfo);
            // Empty text counts the same as null.
            if (string.IsNullOrEmpty(value))
                return type.AllowNullValue ? ParseResult.Ok : ParseResult.FromError(ParseError.NullNotAllowed);
            // A negative MaxLength means no limit; with MaxLength 5, "abcdef" (6 characters) is
            // AboveMaximum.
            if (type.MaxLength >= 0 && value.Length > type.MaxLength)
                return ParseResult.FromError(ParseError.AboveMaximum);
            // Strings have no range, so when discrete values exist the text must equal one of
            // their values exactly; names are not looked up.
            if (type.DiscreteValues != null && type.DiscreteValues.Count > 0 && type.DiscreteValues.Find(value) == null)
                return ParseResult.FromError(ParseError.NoDiscreteValue);
            return ParseResult.Ok;
        }

        public static string ToString(ITypeString type, string value, FormatInfo formatInfo)
        {
            // Type and format are not used; null is written as empty text.
            return value ?? string.Empty;
        }
    }

    public static class TypeDateTimeHelper
    {
        public static ParseResult CheckValue(ITypeDateTime type, DateTime? value)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));
            return Check(type.AllowNullValue, value, type.Range, type.DiscreteValues);
        }

        public static ParseResult CheckValue(ITypeDateTimeOffset type, DateTimeOffset? value)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));
            return Check(type.AllowNullValue, value, type.Range, type.DiscreteValues);
        }

        /// <summary>
        /// Shared by DateTime and DateTimeOffset: null, then discrete values, then the inclusive
        /// range, in the same order as the numeric check but without the format and NaN steps.
        /// </summary>
        private static ParseResult Check<T>(bool allowNull, T? value, IRange<T> range, IDiscreteValueCollection<T> discreteValues)
            where T : struct, IComparable<T>
        {
            if (value == null)
                return allowNull ? ParseResult.Ok : ParseResult.FromError(ParseError.NullNotAllowed);
            if (discreteValues != null && discreteValues.Find(value.Value) != null)
                return ParseResult.Ok;
            if (range != null)
            {
                // CompareTo on DateTimeOffset compares instants, so 10:00+02:00 and 08:00+00:00
                // sit at the same point in the range.
                if (value.Value.CompareTo(range.Minimum) < 0)
                    return ParseResult.FromError(ParseError.BelowMinimum);
                if (value.Value.CompareTo(range.Maximum) > 0)
                    return ParseResult.FromError(ParseError.AboveMaximum);
            }
            else if (discreteValues != null && discreteValues.Count > 0)
            {
                // Reached only with no range and at least one discrete value, none of which
                // matched.
                return ParseResult.FromError(ParseError.NoDiscreteValue);
            }
            return ParseResult.Ok;
        }

        /// <summary>Round-trip text when culture-invariant, else the culture's general date and time.</summary>
        public static string ToString(ITypeDateTime type, DateTime? value, FormatInfo formatInfo)
        {
            if (value == null)
                return string.Empty;
            var format = formatInfo ?? DateFormatInfo.DefaultFormat;
            // "o" keeps ticks and Kind, so TypeDateTime.Validate reads the same value back;
            // otherwise the culture's general format is used, which drops fractions of a second.
            return format.CultureInvariant ? value.Value.ToString("o", CultureInfo.InvariantCulture) : value.Value.ToString(format.Culture);
        }
    }
}
