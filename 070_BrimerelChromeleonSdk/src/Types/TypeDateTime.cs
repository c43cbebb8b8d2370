/*
 * Adapts a data-layer date-time type to the SDK, either by wrapping an existing type or by
 * building a new one from a default, an optional range and discrete values. Range and discrete
 * values are exposed through adapters that are created on first read and then kept. Through
 * ITypeAdapter, TypeCache and other SDK code can reach the wrapped type and ask it to update from
 * another type. That update only happens when the wrapped type is updatable.
 */
namespace Brimerel.Torrerix.Sdk.Types
{
  using System;
  using System.Collections.Generic;
  using Mivotor.Torrerix.Common.DataTypes;
  using Brimerel.Torrerix.Sdk.Common;
  using Brimerel.Torrerix.Sdk.Interfaces.Types;
  using Brimerel.Torrerix.Sdk.Types.Collections;

  internal class TypeDateTime : AdapterItem<Mivotor.Torrerix.Common.DataTypes.ITypeDateTime>, Interfaces.Types.ITypeDateTime, ITypeAdapter
  {
    /// <summary>
    /// Both adapters start null and are filled on first access to Range and DiscreteValues.
    /// </summary>
    private Range<DateTime> m_RangeAdapter;
    private Collections.DiscreteValueCollection<DateTime> m_DiscreteValueAdapter;

    public TypeDateTime(Mivotor.Torrerix.Common.DataTypes.ITypeDateTime adaptee)
      : base(adaptee)
    {
    }


    public TypeDateTime(DateTime? defaultValue, Interfaces.Types.IRange<DateTime> range, IEnumerable<Interfaces.Types.IDiscreteValue<DateTime>> discreteValues)
    {
      // A discrete value list is required but may be empty; the two-argument constructor passes an
      // empty collection.
      if(discreteValues == null)
      {
        throw new ArgumentNullException("discreteValues");
      }
      var values = new Mivotor.Torrerix.Common.DataTypes.DiscreteValueCollection<DateTime>();
      // Each SDK discrete value is copied into a new data-layer value with the same value and
      // name, so the built type holds its own objects, not the caller's.
      foreach (Interfaces.Types.IDiscreteValue<DateTime> discreteValueItem in discreteValues)
      {
        var value = new Mivotor.Torrerix.Common.DataTypes.DiscreteValue<DateTime>(discreteValueItem.Value, discreteValueItem.Name);
        values.Add(value);
      }

      // A null SDK range leaves the built type without a range, and Range will then return null.
      Mivotor.Torrerix.Common.DataTypes.Range<DateTime> internalrange = null;
      if(range != null)
      {
        internalrange = new Mivotor.Torrerix.Common.DataTypes.Range<DateTime>(range.Minimum, range.Maximum);
      }
      Adaptee = new Mivotor.Torrerix.Common.DataTypes.TypeDateTime(internalrange, defaultValue, values);
    }


    /// <summary>
    /// Delegates with an empty SDK collection, so the built type has no discrete values.
    /// </summary>
    public TypeDateTime(DateTime? defaultValue, Interfaces.Types.IRange<DateTime> range) : this(defaultValue, range, new Collections.DiscreteValueCollection<DateTime>())
    {
    }


    public override string ToString()
    {
      return Adaptee.ToString();
    }


    public DateTime? Default
    {
      get { return Adaptee.Default; }
    }


    public IEnumerable<Interfaces.Types.IDiscreteValue<DateTime>> DiscreteValues
    {
      get
      {
        // Built once over the adaptee's discrete values and returned on every later read.
        if (m_DiscreteValueAdapter == null)
        {
          m_DiscreteValueAdapter = new Collections.DiscreteValueCollection<DateTime>(Adaptee.DiscreteValues);
        }
        return m_DiscreteValueAdapter;
      }
    }


    public Interfaces.Types.IRange<DateTime> Range
    {
      get
      {
        // Tested before the kept adapter, so a type whose range is null returns null even if an
        // adapter was made earlier.
        if (Adaptee.Range == null)
          return null;

        if (m_RangeAdapter == null)
        {
          // Wraps the range object present at the first read and is reused afterwards.
          m_RangeAdapter = new Range<DateTime>(Adaptee.Range);
        }
        return m_RangeAdapter;
      }
    }
    
    public IValidationResult Validate(DateTime? value)
    {
      // Only the wrapped type is checked; no format info is involved. An incompatible-format-info
      // result is reported as a scaling-factor error.
      var parseResult = TypeDateTimeHelper.CheckValue(Adaptee, value);
      if (parseResult.Error == Mivotor.Torrerix.Common.DataTypes.ParseError.ErrorIncompatibleFormatInfo)
      {
        parseResult = ParseResult.FromError(ParseError.ErrorScalingFactor);
      }

      return new ValidationResult(parseResult);
    }


    public bool AllowNullValue
    {
      get
      {
        return Adaptee.AllowNullValue;
      }
    }


    /// <summary>
    /// Explicit implementation handing out the data-layer type, so code holding only an
    /// ITypeAdapter can reach it.
    /// </summary>
    IType ITypeAdapter.Adaptee
    {
      get { return Adaptee; }
    }


    void ITypeAdapter.Update(IType otherType)
    {
      // Adaptees that do not implement IUpdatable are left unchanged without any error.
      var updatableType = Adaptee as IUpdatableType;
      if(updatableType != null)
      {
        updatableType.Update(otherType);
      }
    }

  }
}
