/*
 * Adapts a data-layer date-time-offset type to the SDK, working the same way as the plain
 * date-time adapter. It wraps an existing type, or builds one from an optional default, an
 * optional range and a required list of discrete values. Range and discrete-value adapters are
 * made lazily and kept. The ITypeAdapter members expose the wrapped type and pass Update on only
 * when that type is updatable. No AllowNullValue property is exposed here.
 */
namespace Brimerel.Torrerix.Sdk.Types
{
  using System;
  using System.Collections.Generic;
  using Mivotor.Torrerix.Common.DataTypes;
  using Brimerel.Torrerix.Sdk.Common;
  using Brimerel.Torrerix.Sdk.Interfaces.Types;
  using Brimerel.Torrerix.Sdk.Types.Collections;
  using Brimerel.Torrerix.Sdk.Utilities;

  internal class
    TypeDateTimeOffset : AdapterItem<Mivotor.Torrerix.Common.DataTypes.ITypeDateTimeOffset>, Interfaces.Types.ITypeDateTimeOffset, ITypeAdapter
  {
    /// <summary>
    /// Null until Range or DiscreteValues is first read; then kept for every later read.
    /// </summary>
    private Range<DateTimeOffset> m_RangeAdapter;
    private Collections.DiscreteValueCollection<DateTimeOffset> m_DiscreteValueAdapter;

    public TypeDateTimeOffset(Mivotor.Torrerix.Common.DataTypes.ITypeDateTimeOffset adaptee)
      : base(adaptee)
    {
    }


    public TypeDateTimeOffset(DateTimeOffset? defaultValue, Interfaces.Types.IRange<DateTimeOffset> range, IEnumerable<Interfaces.Types.IDiscreteValue<DateTimeOffset>> discreteValues)
    {
      // Throws on a null list, but an empty one is fine; the shorter constructor supplies an empty
      // collection.
      if (discreteValues == null)
      {
        throw new ArgumentNullException("discreteValues");
      }
      var values = new Mivotor.Torrerix.Common.DataTypes.DiscreteValueCollection<DateTimeOffset>();
      // Copies each value and name into a fresh data-layer discrete value in input order, so the
      // new type owns its own entries.
      foreach (Interfaces.Types.IDiscreteValue<DateTimeOffset> discreteValueItem in discreteValues)
      {
        var value = new Mivotor.Torrerix.Common.DataTypes.DiscreteValue<DateTimeOffset>(discreteValueItem.Value, discreteValueItem.Name);
        values.Add(value);
      }

      // Stays null when no range is given, producing a type without a range.
      Mivotor.Torrerix.Common.DataTypes.Range<DateTimeOffset> internalrange = null;
      if (range != null)
      {
        internalrange = new Mivotor.Torrerix.Common.DataTypes.Range<DateTimeOffset>(range.Minimum, range.Maximum);
      }
      Adaptee = new Mivotor.Torrerix.Common.DataTypes.TypeDateTimeOffset(internalrange, defaultValue, values);
    }


    /// <summary>
    /// Passes an empty SDK collection, so the type is built with no discrete values.
    /// </summary>
    public TypeDateTimeOffset(DateTimeOffset? defaultValue, Interfaces.Types.IRange<DateTimeOffset> range) : this(defaultValue, range, new Collections.DiscreteValueCollection<DateTimeOffset>())
    {
    }


    public override string ToString()
    {
      return Adaptee.ToString();
    }


    public DateTimeOffset? Default
    {
      get { return Adaptee.Default; }
    }


    public IEnumerable<Interfaces.Types.IDiscreteValue<DateTimeOffset>> DiscreteValues
    {
      get
      {
        if (m_DiscreteValueAdapter == null)
        {
          // Made once around the adaptee's discrete values and returned unchanged afterwards.
          m_DiscreteValueAdapter = new Collections.DiscreteValueCollection<DateTimeOffset>(Adaptee.DiscreteValues);
        }
        return m_DiscreteValueAdapter;
      }
    }


    public Interfaces.Types.IRange<DateTimeOffset> Range
    {
      get
      {
        // Checked on every read ahead of the kept adapter, so a missing range always yields null.
        if (Adaptee.Range == null)
          return null;

        if (m_RangeAdapter == null)
        {
          // Wraps the adaptee's range as seen on the first read; later reads return this same
          // adapter.
          m_RangeAdapter = new Range<DateTimeOffset>(Adaptee.Range);
        }
        return m_RangeAdapter;
      }
    }


    public IValidationResult Validate(DateTimeOffset? value)
    {
      // Shares the date-time helper with TypeDateTime. An incompatible-format-info result is
      // mapped to a scaling-factor error, and every other result is kept as is.
      var parseResult = TypeDateTimeHelper.CheckValue(Adaptee, value);
      if (parseResult.Error == Mivotor.Torrerix.Common.DataTypes.ParseError.ErrorIncompatibleFormatInfo)
      {
        parseResult = ParseResult.FromError(ParseError.ErrorScalingFactor);
      }

      return new ValidationResult(parseResult);
    }


    /// <summary>
    /// Lets code holding only an ITypeAdapter reach the data-layer type.
    /// </summary>
    IType ITypeAdapter.Adaptee
    {
      get { return Adaptee; }
    }


    void ITypeAdapter.Update(IType otherType)
    {
      // The update is passed on only when the adaptee implements IUpdatableType; otherwise the
      // call does nothing.
      var updatableType = Adaptee as IUpdatableType;
      if (updatableType != null)
      {
        updatableType.Update(otherType);
      }
    }
  }
}
