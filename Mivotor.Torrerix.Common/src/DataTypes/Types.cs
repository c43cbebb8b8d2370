/*
 * Defines value types that state which numbers, strings, dates and date-offsets are allowed. Each
 * type holds null and read-only flags, a default, an optional inclusive range and a collection of
 * named discrete values. Validate reads culture-invariant text and passes the parsed value to the
 * matching helper in Values.cs, which returns a ParseResult. Types compare by their whole
 * definition. Update copies the definition of another type of the same runtime class into an
 * existing instance, and refills the instance's own discrete-value collection so that subscribers
 * to its change event stay attached. FormatInfo picks invariant or current-culture text, and
 * MethodTime orders the initial time before all times in minutes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

// The client's value types (numeric, string, date-time) with range, default and discrete values,
// as the SDK adapters (part 070), the symbols and the custom fields use them.
namespace Mivotor.Torrerix.Common.DataTypes
{
    /// <summary>Outcome codes of parsing or checking a value against its type.</summary>
    public enum ParseError
    {
        None = 0,
        NotValidated,
        NullNotAllowed,
        Unparsable,
        ParsingError,
        BelowMinimum,
        AboveMaximum,
        NoDiscreteValue,
        InvalidCode,
        InvalidValue,
        ValueOutOfBoundary,
        ErrorIncompatibleFormatInfo,
        ErrorScalingFactor
    }

    /// <summary>The result of parsing or checking a value: an error code and its message.</summary>
    public sealed class ParseResult
    {
        /// <summary>
        /// Private, so results come only from Ok and the FromError methods.
        /// </summary>
        private ParseResult(ParseError error, string errorMessage)
        {
            Error = error;
            ErrorMessage = errorMessage;
        }

        /// <summary>
        /// This single shared instance is returned for every success from the one-argument
        /// FromError; it has no setters, so one instance serves all callers.
        /// </summary>
        public static readonly ParseResult Ok = new ParseResult(ParseError.None, string.Empty);

        public ParseError Error { get; }

        public string ErrorMessage { get; }

        /// <summary>
        /// Depends only on the code, so a result made by FromError(None, message) also counts as
        /// success.
        /// </summary>
        public bool Success => Error == ParseError.None;

        /// <summary>
        /// None maps to the shared Ok; any other code gets a new result with its standard message
        /// from Describe.
        /// </summary>
        public static ParseResult FromError(ParseError error)
        {
            return error == ParseError.None ? Ok : new ParseResult(error, Describe(error));
        }

        /// <summary>
        /// Always builds a new result; a null message falls back to Describe's text for the code.
        /// </summary>
        public static ParseResult FromError(ParseError error, string errorMessage)
        {
            return new ParseResult(error, errorMessage ?? Describe(error));
        }

        /// <summary>
        /// Unparsable and ParsingError share one message, and the default branch gives
        /// ErrorScalingFactor's text to any code not listed.
        /// </summary>
        private static string Describe(ParseError error)
        {
            switch (error)
            {
                case ParseError.None: return string.Empty;
                case ParseError.NotValidated: return "The value was not validated.";
                case ParseError.NullNotAllowed: return "A value is required.";
                case ParseError.Unparsable:
                case ParseError.ParsingError: return "The text cannot be read as a value of this type.";
                case ParseError.BelowMinimum: return "The value is below the minimum.";
                case ParseError.AboveMaximum: return "The value is above the maximum.";
                case ParseError.NoDiscreteValue: return "The value is not one of the allowed values.";
                case ParseError.InvalidCode: return "The code is not valid.";
                case ParseError.InvalidValue: return "The value is not valid.";
                case ParseError.ValueOutOfBoundary: return "The value is out of bounds.";
                case ParseError.ErrorIncompatibleFormatInfo: return "The format does not suit this type.";
                default: return "The scaling factor is not valid.";
            }
        }
    }

    /// <summary>How a value is written as text; a copy is changed, never the value's own format.</summary>
    public class FormatInfo : ICloneable
    {
        public FormatInfo()
        {
        }

        public FormatInfo(bool cultureInvariant)
        {
            CultureInvariant = cultureInvariant;
        }

        /// <summary>True: culture-invariant text (data binding); false: the current culture.</summary>
        public bool CultureInvariant { get; set; }

        /// <summary>
        /// Read on each access, so a change of the thread's current culture shows up in later
        /// formatting.
        /// </summary>
        public CultureInfo Culture => CultureInvariant ? CultureInfo.InvariantCulture : CultureInfo.CurrentCulture;

        /// <summary>
        /// MemberwiseClone keeps the runtime subclass and its flags, so a cloned NumericFormatInfo
        /// still carries ShowUnit; ValueBase.BindingValue relies on this when it switches a copy to
        /// invariant text.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>
    /// TypeNumericHelper.CheckValue refuses any FormatInfo that is not this class or a subclass,
    /// and only this class can ask for the unit.
    /// </summary>
    public class NumericFormatInfo : FormatInfo
    {
        /// <summary>Written with the unit after the number.</summary>
        public bool ShowUnit { get; set; }

        /// <summary>
        /// A new instance on every read, so a caller that changes it does not affect the defaults
        /// of other values.
        /// </summary>
        public static NumericFormatInfo DefaultFormat => new NumericFormatInfo();
    }

    public class StringFormatInfo : FormatInfo
    {
        public static StringFormatInfo DefaultFormat => new StringFormatInfo();
    }

    public class DateFormatInfo : FormatInfo
    {
        public static DateFormatInfo DefaultFormat => new DateFormatInfo();
    }

    /// <summary>A value type: which values are allowed and how they are read.</summary>
    public interface IType
    {
        bool AllowNullValue { get; }

        /// <summary>
        /// When true, ValueBase.Value refuses writes, while UncheckedValue still changes the value.
        /// </summary>
        bool IsValueReadOnly { get; }

        /// <summary>Checks a value given as binding (culture-invariant) text.</summary>
        ParseResult Validate(string bindingValue, FormatInfo formatInfo);
    }

    /// <summary>A type that takes over the definition of another type of its kind.</summary>
    public interface IUpdatableType
    {
        void Update(IType otherType);
    }

    public interface IRange<T>
    {
        T Minimum { get; }
        T Maximum { get; }
    }

    public class Range<T> : IRange<T> where T : IComparable<T>
    {
        public Range(T minimum, T maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        public T Minimum { get; }

        public T Maximum { get; }

        /// <summary>
        /// Both bounds are inclusive: with Minimum 0 and Maximum 10, both 0 and 10 are contained
        /// and 10.5 is not.
        /// </summary>
        public bool Contains(T value)
        {
            return value.CompareTo(Minimum) >= 0 && value.CompareTo(Maximum) <= 0;
        }

        /// <summary>
        /// Accepts any IRange&lt;T&gt; and compares the bounds with object.Equals; GetHashCode
        /// combines both bounds, so equal ranges hash alike.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as IRange<T>;
            return other != null && Equals(Minimum, other.Minimum) && Equals(Maximum, other.Maximum);
        }

        public override int GetHashCode()
        {
            return Minimum.GetHashCode() ^ (Maximum.GetHashCode() * 31);
        }
    }

    public interface IDiscreteValue<T>
    {
        T Value { get; }
        string Name { get; }
        bool ReadOnly { get; }
    }

    /// <summary>A named value of a type, e.g. "High" = 10.</summary>
    public class DiscreteValue<T> : IDiscreteValue<T>
    {
        public DiscreteValue(T value, string name)
        {
            Value = value;
            Name = name;
        }

        public T Value { get; }

        public string Name { get; }

        /// <summary>
        /// Settable, unlike the value and the name; CopyValues carries it over, but SameValues
        /// ignores it.
        /// </summary>
        public bool ReadOnly { get; set; }
    }

    public enum DiscreteValueCollectionChangedType
    {
        Added,
        Removed
    }

    public class DiscreteValueChangedArgs<T> : EventArgs
    {
        public DiscreteValueChangedArgs(DiscreteValueCollectionChangedType changeType, IDiscreteValue<T> discreteValue)
        {
            ChangeType = changeType;
            DiscreteValue = discreteValue;
        }

        public DiscreteValueCollectionChangedType ChangeType { get; }

        public IDiscreteValue<T> DiscreteValue { get; }
    }

    public interface IDiscreteValueCollection<T> : IEnumerable<IDiscreteValue<T>>
    {
        int Count { get; }

        /// <summary>The entry holding this value, or null.</summary>
        IDiscreteValue<T> Find(T value);

        /// <summary>The entry of this name, or null.</summary>
        IDiscreteValue<T> FindByName(string name);

        event EventHandler<DiscreteValueChangedArgs<T>> DiscreteValueCollectionChanged;
    }

    public class DiscreteValueCollection<T> : IDiscreteValueCollection<T>
    {
        /// <summary>
        /// Keeps insertion order and allows duplicates; Find and FindByName return the first match.
        /// </summary>
        private readonly List<IDiscreteValue<T>> m_Values = new List<IDiscreteValue<T>>();

        public DiscreteValueCollection()
        {
        }

        /// <summary>
        /// Copies the entries into the list without raising DiscreteValueCollectionChanged.
        /// </summary>
        public DiscreteValueCollection(IEnumerable<IDiscreteValue<T>> values)
        {
            m_Values.AddRange(values);
        }

        public event EventHandler<DiscreteValueChangedArgs<T>> DiscreteValueCollectionChanged;

        public int Count => m_Values.Count;

        public void Add(IDiscreteValue<T> value)
        {
            m_Values.Add(value);
            // Raised after the entry is in the list, so handlers already see it in Count and in
            // enumeration.
            DiscreteValueCollectionChanged?.Invoke(this, new DiscreteValueChangedArgs<T>(DiscreteValueCollectionChangedType.Added, value));
        }

        /// <summary>
        /// Removes by the entry's own Equals, which is reference equality for DiscreteValue; when
        /// nothing is removed it returns false and raises no event.
        /// </summary>
        public bool Remove(IDiscreteValue<T> value)
        {
            if (!m_Values.Remove(value))
                return false;
            DiscreteValueCollectionChanged?.Invoke(this, new DiscreteValueChangedArgs<T>(DiscreteValueCollectionChangedType.Removed, value));
            return true;
        }

        public void Clear()
        {
            // Iterates a snapshot because Remove changes the list; each entry raises its own
            // Removed event.
            foreach (var value in m_Values.ToList())
                Remove(value);
        }

        public IDiscreteValue<T> Find(T value)
        {
            // Uses the default equality of T, which for double is exact: 0.1 + 0.2 does not find
            // an entry of 0.3.
            return m_Values.FirstOrDefault(dv => EqualityComparer<T>.Default.Equals(dv.Value, value));
        }

        public IDiscreteValue<T> FindByName(string name)
        {
            // Names match ordinally and case-sensitively: "high" does not find "High".
            return m_Values.FirstOrDefault(dv => string.Equals(dv.Name, name, StringComparison.Ordinal));
        }

        /// <summary>Same values under the same names in the same order.</summary>
        public bool SameValues(IDiscreteValueCollection<T> other)
        {
            // Order matters and ReadOnly is ignored: {1 "A", 2 "B"} and {2 "B", 1 "A"} are not the
            // same, and a null other gives false.
            return other != null && m_Values.Select(dv => Tuple.Create(dv.Value, dv.Name))
                       .SequenceEqual(other.Select(dv => Tuple.Create(dv.Value, dv.Name)));
        }

        public IEnumerator<IDiscreteValue<T>> GetEnumerator()
        {
            return m_Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public interface ITypeNumeric : IType
    {
        int Digits { get; }
        string DefaultUnit { get; }
        double? Default { get; }
        IRange<double> Range { get; }
        IDiscreteValueCollection<double> DiscreteValues { get; }
    }

    public interface ITypeString : IType
    {
        int MaxLength { get; }
        string Default { get; }
        IDiscreteValueCollection<string> DiscreteValues { get; }
    }

    public interface ITypeDateTime : IType
    {
        DateTime? Default { get; }
        IRange<DateTime> Range { get; }
        IDiscreteValueCollection<DateTime> DiscreteValues { get; }
    }

    public interface ITypeDateTimeOffset : IType
    {
        DateTimeOffset? Default { get; }
        IRange<DateTimeOffset> Range { get; }
        IDiscreteValueCollection<DateTimeOffset> DiscreteValues { get; }
    }

    /// <summary>Base of the types: null and read-only flags; equality is by definition.</summary>
    public abstract class TypeBase : IType, IUpdatableType
    {
        /// <summary>
        /// Both flags have protected setters, so only constructors and Update change them.
        /// </summary>
        public bool AllowNullValue { get; protected set; }

        public bool IsValueReadOnly { get; protected set; }

        public abstract ParseResult Validate(string bindingValue, FormatInfo formatInfo);

        /// <summary>
        /// Requires the exact same runtime class, so even a subclass instance is refused with
        /// ArgumentException; the flags are copied here and the kind-specific fields in UpdateFrom.
        /// </summary>
        public void Update(IType otherType)
        {
            if (otherType == null || otherType.GetType() != GetType())
                throw new ArgumentException("The type must be of the same kind.", nameof(otherType));
            AllowNullValue = otherType.AllowNullValue;
            IsValueReadOnly = otherType.IsValueReadOnly;
            UpdateFrom(otherType);
        }

        /// <summary>
        /// Called only by Update after its class check, so implementations can cast otherType
        /// directly to their interface.
        /// </summary>
        protected abstract void UpdateFrom(IType otherType);

        /// <summary>
        /// Clears the target, which raises one Removed event per old entry, then adds a fresh copy
        /// of each source entry, which raises Added; the target object is reused, not replaced.
        /// </summary>
        protected static IDiscreteValueCollection<T> CopyValues<T>(IDiscreteValueCollection<T> source, DiscreteValueCollection<T> target)
        {
            target.Clear();
            foreach (var value in source)
                target.Add(new DiscreteValue<T>(value.Value, value.Name) { ReadOnly = value.ReadOnly });
            return target;
        }

        /// <summary>
        /// Hashes the runtime class only. This agrees with the subclasses' Equals, since equal
        /// types share a class, but all types of one kind share one hash value.
        /// </summary>
        public override int GetHashCode()
        {
            return GetType().GetHashCode();
        }
    }

    public class TypeNumeric : TypeBase, ITypeNumeric
    {
        /// <summary>
        /// Assigned from the constructor argument as given, so a collection passed in stays shared
        /// with the caller; Update refills it in place.
        /// </summary>
        private readonly DiscreteValueCollection<double> m_DiscreteValues;

        /// <summary>
        /// A null unit becomes empty text and null discrete values an empty collection; null values
        /// are allowed unless the other constructor says otherwise.
        /// </summary>
        public TypeNumeric(IRange<double> range, double? defaultValue, int digits, string unit, DiscreteValueCollection<double> discreteValues)
        {
            Range = range;
            Default = defaultValue;
            Digits = digits;
            DefaultUnit = unit ?? string.Empty;
            m_DiscreteValues = discreteValues ?? new DiscreteValueCollection<double>();
            AllowNullValue = true;
        }

        /// <summary>
        /// Chains to the first constructor with no discrete values, then overrides its null flag
        /// and sets the read-only flag.
        /// </summary>
        public TypeNumeric(IRange<double> range, double? defaultValue, int digits, string unit, bool allowNullValue, bool isValueReadOnly)
            : this(range, defaultValue, digits, unit, null)
        {
            AllowNullValue = allowNullValue;
            IsValueReadOnly = isValueReadOnly;
        }

        public int Digits { get; private set; }

        public string DefaultUnit { get; private set; }

        public double? Default { get; private set; }

        public IRange<double> Range { get; private set; }

        public IDiscreteValueCollection<double> DiscreteValues => m_DiscreteValues;

        public override ParseResult Validate(string bindingValue, FormatInfo formatInfo)
        {
            // Empty text counts as null, but CheckValue still checks the format first, so a
            // non-numeric FormatInfo fails even here.
            if (string.IsNullOrEmpty(bindingValue))
                return TypeNumericHelper.CheckValue(this, null, formatInfo);
            // Names are tried before number parsing: with a discrete value "High" = 10, the text
            // "High" is checked as 10.
            var named = m_DiscreteValues.FindByName(bindingValue);
            if (named != null)
                return TypeNumericHelper.CheckValue(this, named.Value, formatInfo);
            double value;
            // Uses the invariant culture only, so "1.5" parses and "1,5" does not; BindingValue
            // writes text in this form.
            if (!double.TryParse(bindingValue, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return ParseResult.FromError(ParseError.Unparsable);
            return TypeNumericHelper.CheckValue(this, value, formatInfo);
        }

        protected override void UpdateFrom(IType otherType)
        {
            var other = (ITypeNumeric)otherType;
            Digits = other.Digits;
            DefaultUnit = other.DefaultUnit;
            Default = other.Default;
            // Builds a new Range, so this type does not share the other type's range object.
            Range = other.Range == null ? null : new Range<double>(other.Range.Minimum, other.Range.Maximum);
            CopyValues(other.DiscreteValues, m_DiscreteValues);
        }

        public override bool Equals(object obj)
        {
            var other = obj as ITypeNumeric;
            // Requires the exact same runtime class and compares every part of the definition,
            // including both flags and the discrete values in order; Range goes through
            // object.Equals, so two null ranges match.
            return other != null && other.GetType() == GetType() && Digits == other.Digits && DefaultUnit == other.DefaultUnit
                   && Default == other.Default && Equals(Range, other.Range) && AllowNullValue == other.AllowNullValue
                   && IsValueReadOnly == other.IsValueReadOnly && m_DiscreteValues.SameValues(other.DiscreteValues);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Example: Digits 2, unit "mg" and a range of 0 to 100 give "Numeric(2 digits mg [0 ..
            // 100])".
            var range = Range == null ? string.Empty : string.Format(CultureInfo.InvariantCulture, " [{0} .. {1}]", Range.Minimum, Range.Maximum);
            return string.Format(CultureInfo.InvariantCulture, "Numeric({0} digits{1}{2})", Digits,
                                 string.IsNullOrEmpty(DefaultUnit) ? string.Empty : " " + DefaultUnit, range);
        }
    }

    public class TypeString : TypeBase, ITypeString
    {
        private readonly DiscreteValueCollection<string> m_DiscreteValues;

        public TypeString(int maxLength, string defaultValue, DiscreteValueCollection<string> discreteValues)
        {
            MaxLength = maxLength;
            Default = defaultValue;
            m_DiscreteValues = discreteValues ?? new DiscreteValueCollection<string>();
            AllowNullValue = true;
        }

        public int MaxLength { get; private set; }

        public string Default { get; private set; }

        public IDiscreteValueCollection<string> DiscreteValues => m_DiscreteValues;

        public override ParseResult Validate(string bindingValue, FormatInfo formatInfo)
        {
            string parsed;
            // All checks run in TypeStringHelper.TryParse; the parsed string is discarded because
            // the text already is the value.
            return TypeStringHelper.TryParse(this, bindingValue, out parsed, formatInfo);
        }

        protected override void UpdateFrom(IType otherType)
        {
            var other = (ITypeString)otherType;
            MaxLength = other.MaxLength;
            Default = other.Default;
            CopyValues(other.DiscreteValues, m_DiscreteValues);
        }

        public override bool Equals(object obj)
        {
            var other = obj as ITypeString;
            return other != null && other.GetType() == GetType() && MaxLength == other.MaxLength && Default == other.Default
                   && AllowNullValue == other.AllowNullValue && IsValueReadOnly == other.IsValueReadOnly
                   && m_DiscreteValues.SameValues(other.DiscreteValues);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "String({0})", MaxLength);
        }
    }

    public class TypeDateTime : TypeBase, ITypeDateTime
    {
        private readonly DiscreteValueCollection<DateTime> m_DiscreteValues;

        public TypeDateTime(IRange<DateTime> range, DateTime? defaultValue, DiscreteValueCollection<DateTime> discreteValues)
        {
            Range = range;
            Default = defaultValue;
            m_DiscreteValues = discreteValues ?? new DiscreteValueCollection<DateTime>();
            AllowNullValue = true;
        }

        public DateTime? Default { get; private set; }

        public IRange<DateTime> Range { get; private set; }

        public IDiscreteValueCollection<DateTime> DiscreteValues => m_DiscreteValues;

        public override ParseResult Validate(string bindingValue, FormatInfo formatInfo)
        {
            // Empty text counts as null; formatInfo plays no part in the date-time checks.
            if (string.IsNullOrEmpty(bindingValue))
                return TypeDateTimeHelper.CheckValue(this, (DateTime?)null);
            DateTime value;
            // RoundtripKind keeps the Kind written in "o" text, so a UTC value that is read back
            // stays UTC.
            if (!DateTime.TryParse(bindingValue, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out value))
                return ParseResult.FromError(ParseError.Unparsable);
            return TypeDateTimeHelper.CheckValue(this, value);
        }

        protected override void UpdateFrom(IType otherType)
        {
            var other = (ITypeDateTime)otherType;
            Default = other.Default;
            Range = other.Range == null ? null : new Range<DateTime>(other.Range.Minimum, other.Range.Maximum);
            CopyValues(other.DiscreteValues, m_DiscreteValues);
        }

        public override bool Equals(object obj)
        {
            var other = obj as ITypeDateTime;
            return other != null && other.GetType() == GetType() && Default == other.Default && Equals(Range, other.Range)
                   && AllowNullValue == other.AllowNullValue && IsValueReadOnly == other.IsValueReadOnly
                   && m_DiscreteValues.SameValues(other.DiscreteValues);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return "DateTime";
        }
    }

    public class TypeDateTimeOffset : TypeBase, ITypeDateTimeOffset
    {
        private readonly DiscreteValueCollection<DateTimeOffset> m_DiscreteValues;

        public TypeDateTimeOffset(IRange<DateTimeOffset> range, DateTimeOffset? defaultValue, DiscreteValueCollection<DateTimeOffset> discreteValues)
        {
            Range = range;
            Default = defaultValue;
            m_DiscreteValues = discreteValues ?? new DiscreteValueCollection<DateTimeOffset>();
            AllowNullValue = true;
        }

        public DateTimeOffset? Default { get; private set; }

        public IRange<DateTimeOffset> Range { get; private set; }

        public IDiscreteValueCollection<DateTimeOffset> DiscreteValues => m_DiscreteValues;

        public override ParseResult Validate(string bindingValue, FormatInfo formatInfo)
        {
            if (string.IsNullOrEmpty(bindingValue))
                return TypeDateTimeHelper.CheckValue(this, (DateTimeOffset?)null);
            DateTimeOffset value;
            // Text that carries no offset is given the local time zone's offset.
            if (!DateTimeOffset.TryParse(bindingValue, CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
                return ParseResult.FromError(ParseError.Unparsable);
            return TypeDateTimeHelper.CheckValue(this, value);
        }

        protected override void UpdateFrom(IType otherType)
        {
            var other = (ITypeDateTimeOffset)otherType;
            Default = other.Default;
            Range = other.Range == null ? null : new Range<DateTimeOffset>(other.Range.Minimum, other.Range.Maximum);
            CopyValues(other.DiscreteValues, m_DiscreteValues);
        }

        public override bool Equals(object obj)
        {
            var other = obj as ITypeDateTimeOffset;
            return other != null && other.GetType() == GetType() && Default == other.Default && Equals(Range, other.Range)
                   && AllowNullValue == other.AllowNullValue && IsValueReadOnly == other.IsValueReadOnly
                   && m_DiscreteValues.SameValues(other.DiscreteValues);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return "DateTimeOffset";
        }
    }

    /// <summary>A time in an instrument method: minutes from the start, or the initial (pre-run) time.</summary>
    public struct MethodTime : IEquatable<MethodTime>, IComparable<MethodTime>
    {
        /// <summary>
        /// Ignored when m_IsInitial is set: Initial stores 0, but equality and hashing skip it.
        /// </summary>
        private readonly double m_Minutes;
        private readonly bool m_IsInitial;

        /// <summary>
        /// Private, so instances come only from Initial and FromMinutes; default(MethodTime) is 0
        /// minutes and not initial.
        /// </summary>
        private MethodTime(double minutes, bool isInitial)
        {
            m_Minutes = minutes;
            m_IsInitial = isInitial;
        }

        public static MethodTime Initial => new MethodTime(0, true);

        public static MethodTime FromMinutes(double minutes)
        {
            return new MethodTime(minutes, false);
        }

        public bool IsInitial => m_IsInitial;

        public double Minutes => m_Minutes;

        public bool Equals(MethodTime other)
        {
            // Two initial times are equal whatever their minutes, and an initial time never equals
            // a time in minutes, even 0.
            return m_IsInitial == other.m_IsInitial && (m_IsInitial || m_Minutes.Equals(other.m_Minutes));
        }

        public override bool Equals(object obj)
        {
            return obj is MethodTime && Equals((MethodTime)obj);
        }

        public override int GetHashCode()
        {
            // Initial hashes to a fixed -1, matching Equals, which ignores its minutes.
            return m_IsInitial ? -1 : m_Minutes.GetHashCode();
        }

        /// <summary>The initial time comes before every time in minutes.</summary>
        public int CompareTo(MethodTime other)
        {
            // If either side is initial, the flags are compared in reverse: this initial and other
            // not gives false.CompareTo(true) = -1, and both initial gives 0.
            if (m_IsInitial || other.m_IsInitial)
                return other.m_IsInitial.CompareTo(m_IsInitial);
            return m_Minutes.CompareTo(other.m_Minutes);
        }

        public override string ToString()
        {
            // Three decimals, invariant: 1.5 minutes prints "1.500".
            return m_IsInitial ? "Initial" : m_Minutes.ToString("0.000", CultureInfo.InvariantCulture);
        }
    }
}
