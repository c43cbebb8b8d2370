using System;
using System.Collections.Generic;
using Mivotor.Torrerix.Data.Server;
using Brimerel.Torrerix.Sdk.Addins.Dependency;
using Brimerel.Torrerix.Sdk.Annotations;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Types;

namespace Brimerel.Torrerix.Sdk.Types
{
	/// <summary>
	/// An adapter to CM's type factory
	/// </summary>
	[Singleton(typeof(ITypeFactory))]
	[UsedImplicitly]
	internal class TypeFactory : ITypeFactory
	{
		#region Members

		/// <summary>
		/// Mirrors the maximum length of the database column that stores custom values as strings.
		/// Being static readonly, it is read once when the class is first touched and stays fixed
		/// for the life of the process.
		/// </summary>
		public static readonly int CustomVariableMaxStringLength = DatabaseSchema.CustomValueStringValueColumn.MaxLength;

		private static readonly log4net.ILog s_Logger = log4net.LogManager.GetLogger(typeof(TypeFactory));

		#endregion Members

		#region Methods

		#region Public methods

		/// <summary>
		/// Creates an instance of <see cref="ITypeString"/>.
		/// </summary>
		/// <param name="maxLength">The maximum length of the string type.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <param name="discreteValues">Possible discrete values.</param>
		/// <returns>A <see cref="ITypeString"/> with the given parameters.</returns>
		public global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeString CreateStringType(int maxLength, string defaultValue, global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Types.IDiscreteValue<string>> discreteValues)
		{
			// The constructor does the checks. A null discreteValues throws ArgumentNullException,
			// and a non-null defaultValue longer than maxLength throws ArgumentException before
			// the CM type is built. For example, maxLength 5 with default "abcdef" throws, while a
			// null default is accepted.
			return new TypeString(maxLength, defaultValue, discreteValues);
		}

		/// <summary>
		/// Creates an instance of <see cref="ITypeString"/>.
		/// </summary>
		/// <param name="maxLength">The maximum length of the string type.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <returns>A <see cref="ITypeString"/> with the given parameters.</returns>
		public global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeString CreateStringType(int maxLength, string defaultValue)
		{
			// Same as the overload above but with an empty discrete-value collection, so the only
			// check left is the default length against maxLength.
			return new TypeString(maxLength, defaultValue);
		}

		/// <summary>
		/// Creates an instance of <see cref="IRange{Double}"/>.
		/// </summary>
		/// <param name="minimum">The minumum value.</param>
		/// <param name="maximum">The maximum value.</param>
		/// <returns>An instance of <see cref="IRange{Double}"/> with the given parameters.</returns>
		public global::Brimerel.Torrerix.Sdk.Interfaces.Types.IRange<double> CreateRange(double minimum, double maximum)
		{
			// Minimum and maximum are passed on as given; this method does not compare them.
			return new Range<double>(minimum, maximum);
		}

		/// <summary>
		/// Creates an instance of <see cref="ITypeNumeric"/>.
		/// </summary>
		/// <param name="digits">The number of decimal digits after the decimal point.</param>
		/// <param name="unit">The default unit.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <param name="min">The minimum value.</param>
		/// <param name="max">The maximum value.</param>
		/// <returns>A <see cref="ITypeNumeric"/> with the given parameters.</returns>
		public global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeNumeric CreateNumericType(int digits, string unit, double? defaultValue, double min, double max)
		{
			// Always yields a non-null range, so the null guard of the range overload never fires
			// on this path.
			var range = new Range<double>(min, max);
			return CreateNumericType(digits, unit, defaultValue, range);
		}

		/// <summary>
		/// Creates an instance of <see cref="ITypeNumeric"/>.
		/// </summary>
		/// <param name="digits">The number of decimal digits after the decimal point.</param>
		/// <param name="unit">The default unit.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <param name="min">The minimum value.</param>
		/// <param name="max">The maximum value.</param>
		/// <param name="discreteValues">Possible discrete values.</param>
		/// <returns>A <see cref="ITypeNumeric"/> with the given parameters.</returns>
		public global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeNumeric CreateNumericType(int digits, string unit, double? defaultValue, double min, double max, global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Types.IDiscreteValue<double>> discreteValues)
		{
			// The range built here is never null. The call goes to the overload with discrete
			// values, which has no range guard of its own, and a null discreteValues throws
			// ArgumentNullException in the TypeNumeric constructor.
			var range = new Range<double>(min, max);
			return CreateNumericType(digits, unit, defaultValue, range, discreteValues);
		}

		/// <summary>
		/// Creates an instance of <see cref="ITypeNumeric"/>.
		/// </summary>
		/// <param name="digits">The number of decimal digits after the decimal point.</param>
		/// <param name="unit">The default unit.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <param name="range">The possible value range.</param>
		/// <returns>A <see cref="ITypeNumeric"/> with the given parameters.</returns>
		public global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeNumeric CreateNumericType(int digits, string unit, double? defaultValue, global::Brimerel.Torrerix.Sdk.Interfaces.Types.IRange<double> range)
		{
			// This overload refuses a null range, although TypeNumeric itself accepts one and
			// builds the CM type without a range. The discrete-value overload below passes null
			// through, so through this factory an unlimited numeric type is only reachable there.
			if (range == null)
				throw new ArgumentNullException("range");

			return new TypeNumeric(digits, unit, defaultValue, range);
		}

		/// <summary>
		/// Creates an instance of <see cref="ITypeNumeric"/>.
		/// </summary>
		/// <param name="digits">The number of decimal digits after the decimal point.</param>
		/// <param name="unit">The default unit.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <param name="range">The possible value range.</param>
		/// <param name="discreteValues">Possible discrete values.</param>
		/// <returns>A <see cref="ITypeNumeric"/> with the given parameters.</returns>
		public global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeNumeric CreateNumericType(int digits, string unit, double? defaultValue, global::Brimerel.Torrerix.Sdk.Interfaces.Types.IRange<double> range, global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Types.IDiscreteValue<double>> discreteValues)
		{
			// range is not checked here; a null range reaches TypeNumeric and the CM type is built
			// without one. discreteValues must not be null.
			return new TypeNumeric(digits, unit, defaultValue, range, discreteValues);
		}

		/// <summary>
		/// Creates an instance of <see cref="IDiscreteValue{Double}"/>.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="name">The display name for the value.</param>
		/// <returns>A <see cref="IDiscreteValue{Double}"/> with the given parameters.</returns>
		public global::Brimerel.Torrerix.Sdk.Interfaces.Types.IDiscreteValue<double> CreateDiscreteValue(double value, string name)
		{
			return new DiscreteValue<double>(value, name);
		}

		/// <summary>
		/// Creates an instance of <see cref="IDiscreteValue{DateTimeOffset}"/>.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="name">The display name for the value.</param>
		/// <returns>A <see cref="IDiscreteValue{DateTimeOffset}"/> with the given parameters.</returns>
		public global::Brimerel.Torrerix.Sdk.Interfaces.Types.IDiscreteValue<global::System.DateTimeOffset> CreateDiscreteValue(DateTimeOffset value, string name)
		{
			return new DiscreteValue<DateTimeOffset>(value, name);
		}

		/// <summary>
		/// Creates an instance of <see cref="IRange{DateTimeOffset}"/>.
		/// </summary>
		/// <param name="minimum">The minimum value.</param>
		/// <param name="maximum">The maximum value.</param>
		/// <returns>An instance of <see cref="IRange{DateTimeOffset}"/> with the given parameters.</returns>
		public global::Brimerel.Torrerix.Sdk.Interfaces.Types.IRange<global::System.DateTimeOffset> CreateRange(DateTimeOffset minimum, DateTimeOffset maximum)
		{
			return new Range<DateTimeOffset>(minimum, maximum);
		}

		/// <summary>
		/// Creates an instance of <see cref="ITypeDateTimeOffset"/>.
		/// </summary>
		/// <param name="defaultValue">The default value.</param>
		/// <param name="min">The minimum value.</param>
		/// <param name="max">The maximum value.</param>
		/// <returns>A <see cref="ITypeDateTimeOffset"/> with the given parameters.</returns>
		public global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeDateTimeOffset CreateDateTimeOffsetType(DateTimeOffset? defaultValue, DateTimeOffset min, DateTimeOffset max)
		{
			// The range is built inline from min and max, so the type always has one and no guard
			// is needed.
			return new TypeDateTimeOffset(defaultValue, new Range<DateTimeOffset>(min, max));
		}

		/// <summary>
		/// Creates an instance of <see cref="ITypeDateTimeOffset"/>.
		/// </summary>
		/// <param name="defaultValue">The default value.</param>
		/// <param name="range">The possible value range.</param>
		/// <returns>A <see cref="ITypeDateTimeOffset"/> with the given parameters.</returns>
		public global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeDateTimeOffset CreateDateTimeOffsetType(DateTimeOffset? defaultValue, global::Brimerel.Torrerix.Sdk.Interfaces.Types.IRange<DateTimeOffset> range)
		{
			// Null is rejected here, but the overload with discrete values passes range on to
			// TypeDateTimeOffset unchecked.
			if (range == null)
				throw new ArgumentNullException("range");

			return new TypeDateTimeOffset(defaultValue, range);
		}

		/// <summary>
		/// Creates an instance of <see cref="ITypeDateTimeOffset"/>.
		/// </summary>
		/// <param name="defaultValue">The default value.</param>
		/// <param name="range">The possible value range.</param>
		/// <param name="discreteValues">Possible discrete values.</param>
		/// <returns>A <see cref="ITypeDateTimeOffset"/> with the given parameters.</returns>
		public global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeDateTimeOffset CreateDateTimeOffsetType(DateTimeOffset? defaultValue, global::Brimerel.Torrerix.Sdk.Interfaces.Types.IRange<DateTimeOffset> range, global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Types.IDiscreteValue<DateTimeOffset>> discreteValues)
		{
			// Neither range nor discreteValues is checked in this method; whatever
			// TypeDateTimeOffset does with them applies.
			return new TypeDateTimeOffset(defaultValue, range, discreteValues);
		}

		/// <summary>
		/// Creates an instance of <see cref="ITypeDateTimeOffset"/>.
		/// </summary>
		/// <param name="defaultValue">The default value.</param>
		/// <param name="min">The minimum value.</param>
		/// <param name="max">The maximum value.</param>
		/// <param name="discreteValues">Possible discrete values.</param>
		/// <returns>A <see cref="ITypeDateTimeOffset"/> with the given parameters.</returns>
		public global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeDateTimeOffset CreateDateTimeOffsetType(DateTimeOffset? defaultValue, DateTimeOffset min, DateTimeOffset max, global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Types.IDiscreteValue<DateTimeOffset>> discreteValues)
		{
			// Equivalent to the range-plus-discrete-values overload, except that the range here is
			// never null.
			var range = new Range<DateTimeOffset>(min, max);
			return new TypeDateTimeOffset(defaultValue, range, discreteValues);
		}

		/// <summary>
		/// Creates an instance of <see cref="IDiscreteValue{DateTime}"/>.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="name">The display name for the value.</param>
		/// <returns>A <see cref="IDiscreteValue{DateTime}"/> with the given parameters.</returns>
		public global::Brimerel.Torrerix.Sdk.Interfaces.Types.IDiscreteValue<global::System.DateTime> CreateDiscreteValue(DateTime value, string name)
		{
			return new DiscreteValue<DateTime>(value, name);
		}

		/// <summary>
		/// Creates an instance of <see cref="IDiscreteValue{String}"/>.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="name">The display name for the value.</param>
		/// <returns>A <see cref="IDiscreteValue{String}"/> with the given parameters.</returns>
		public global::Brimerel.Torrerix.Sdk.Interfaces.Types.IDiscreteValue<string> CreateDiscreteValue(string value, string name)
		{
			return new DiscreteValue<string>(value, name);
		}

		/// <summary>
		/// Creates an instance of <see cref="IRange{DateTime}"/>.
		/// </summary>
		/// <param name="minimum">The minimum value.</param>
		/// <param name="maximum">The maximum value.</param>
		/// <returns>An instance of <see cref="IRange{DateTime}"/> with the given parameters.</returns>
		public global::Brimerel.Torrerix.Sdk.Interfaces.Types.IRange<global::System.DateTime> CreateRange(DateTime minimum, DateTime maximum)
		{
			return new Range<DateTime>(minimum, maximum);
		}

		/// <summary>
		/// Creates an instance of <see cref="ITypeDateTime"/>.
		/// </summary>
		/// <param name="defaultValue">The default value.</param>
		/// <param name="range">The possible value range.</param>
		/// <returns>A <see cref="ITypeDateTime"/> with the given parameters.</returns>
		public ITypeDateTime CreateDateTimeType(DateTime? defaultValue, IRange<DateTime> range)
		{
			// Same guard as the DateTimeOffset counterpart; the overload with discrete values
			// below passes range through unchecked.
			if (range == null)
				throw new ArgumentNullException("range");

			return new TypeDateTime(defaultValue, range);
		}

		/// <summary>
		/// Creates an instance of <see cref="ITypeDateTime"/>.
		/// </summary>
		/// <param name="defaultValue">The default value.</param>
		/// <param name="min">The minimum value.</param>
		/// <param name="max">The maximum value.</param>
		/// <returns>A <see cref="ITypeDateTime"/> with the given parameters.</returns>
		public ITypeDateTime CreateDateTimeType(DateTime? defaultValue, DateTime min, DateTime max)
		{
			// The inline range is never null, so this path needs no guard.
			return new TypeDateTime(defaultValue, new Range<DateTime>(min, max));
		}

		/// <summary>
		/// Creates an instance of <see cref="ITypeDateTime"/>.
		/// </summary>
		/// <param name="defaultValue">The default value.</param>
		/// <param name="min">The minimum value.</param>
		/// <param name="max">The maximum value.</param>
		/// <param name="discreteValues">Possible discrete values.</param>
		/// <returns>A <see cref="ITypeDateTime"/> with the given parameters.</returns>
		public ITypeDateTime CreateDateTimeType(DateTime? defaultValue, DateTime min, DateTime max, IEnumerable<IDiscreteValue<DateTime>> discreteValues)
		{
			return new TypeDateTime(defaultValue, new Range<DateTime>(min, max), discreteValues);
		}

		/// <summary>
		/// Creates an instance of <see cref="ITypeDateTime"/>.
		/// </summary>
		/// <param name="defaultValue">The default value.</param>
		/// <param name="range">The possible value range.</param>
		/// <param name="discreteValues">Possible discrete values.</param>
		/// <returns>A <see cref="ITypeDateTime"/> with the given parameters.</returns>
		public ITypeDateTime CreateDateTimeType(DateTime? defaultValue, IRange<DateTime> range, IEnumerable<IDiscreteValue<DateTime>> discreteValues)
		{
			// range and discreteValues go to TypeDateTime without any check in this method.
			return new TypeDateTime(defaultValue, range, discreteValues);
		}

		/// <summary>
		/// Delegates to CmSdk on every call; the factory holds no converter of its own.
		/// </summary>
		public IUnitConverter GetUnitConverter()
		{
			return CmSdk.GetUnitConverter();
		}

		#endregion Public methods

		#endregion Methods
	}
}
