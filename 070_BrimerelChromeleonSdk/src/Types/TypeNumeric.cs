using System;
using System.Collections.Generic;
using Mivotor.Torrerix.Common.DataTypes;

namespace Brimerel.Torrerix.Sdk.Types
{
	/// <summary>
	/// An adapter implementation for an <see cref="ITypeNumeric" />
	/// </summary>
	internal class TypeNumeric : Common.AdapterItem<ITypeNumeric>, Interfaces.Types.ITypeNumeric, ITypeAdapter
	{
		#region Members

		/// <summary>
		/// Both adapters are built lazily on the first read of Range or DiscreteValues, then reused
		/// for the life of this instance.
		/// </summary>
		private Range<double> m_RangeAdapter;
		private Collections.DiscreteValueCollection<double> m_DiscreteValueAdapter;

		#endregion Members

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="TypeNumeric" /> class.
		/// </summary>
		/// <param name="adaptee">The adaptee.</param>
		public TypeNumeric(ITypeNumeric adaptee) : base(adaptee)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TypeNumeric" /> class.
		/// </summary>
		/// <param name="digits">The digits.</param>
		/// <param name="unit">The unit.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <param name="range">The range.</param>
		/// <param name="discreteValues">The discrete values.</param>
		public TypeNumeric(int digits, string unit, double? defaultValue, Interfaces.Types.IRange<double> range, IEnumerable<Interfaces.Types.IDiscreteValue<double>> discreteValues)
		{
			// Checked before anything is built, so a null sequence fails fast and no CM type is
			// created.
			if (discreteValues == null)
			{
				throw new ArgumentNullException("discreteValues");
			}

            // Can throw...
			var wrappedValues = new DiscreteValueCollection<double>();
			// Each SDK discrete value is copied into a CM DiscreteValue. The caller's sequence is
			// enumerated once, and an empty one gives a type with no discrete values.
			foreach (var discreteValue in discreteValues)
			{
				var dv = new Mivotor.Torrerix.Common.DataTypes.DiscreteValue<double>(discreteValue.Value, discreteValue.Name);
				wrappedValues.Add(dv);
			}

            // A null range is allowed and is passed to the CM type as null.
            Mivotor.Torrerix.Common.DataTypes.Range<double> wrappedRange = null;
            if (range != null)
			{
                // Can throw...
				wrappedRange = new Mivotor.Torrerix.Common.DataTypes.Range<double>(range.Minimum, range.Maximum);
			}

            // Can throw...
			var typeNumeric = new Mivotor.Torrerix.Common.DataTypes.TypeNumeric(wrappedRange, defaultValue, digits, unit, wrappedValues);
			// Assigned last, so if any wrapped construction throws, the constructor fails without
			// leaving a half-set adaptee.
			Adaptee = typeNumeric;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TypeNumeric" /> class.
		/// </summary>
		/// <param name="digits">The digits.</param>
		/// <param name="unit">The unit.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <param name="range">The range.</param>
		public TypeNumeric(int digits, string unit, double? defaultValue, Interfaces.Types.IRange<double> range)
			: this(digits, unit, defaultValue, range, new Collections.DiscreteValueCollection<double>())
		{
		}

		#endregion Constructor

		#region Methods

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String" /> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			return Adaptee.ToString();
		}

		#endregion Methods

		#region ITypeNumeric Members

		/// <summary>
		/// Gets the number of decimal digits after the decimal separator.
		/// </summary>
		/// <value>
		/// The number of decimal digits after the dot/comma
		/// </value>
		public int Digits
		{
			get { return Adaptee.Digits; }
		}

		/// <summary>
		/// The physical or virtual unit of this numeric value type
		/// </summary>
		/// <value>
		/// The Unit.
		/// </value>
		public string Unit
		{
			get { return Adaptee.DefaultUnit; }
		}

		/// <summary>
		/// Gets the default value.
		/// </summary>
		/// <value>
		/// The default value.
		/// </value>
		public double? Default
		{
			get { return Adaptee.Default; }
		}

		/// <summary>
		/// Gets the defined range or <see langword="null" /> if unlimited.
		/// </summary>
		/// <value>
		/// The defined range or <see langword="null" /> if unlimited.
		/// </value>
		public Interfaces.Types.IRange<double> Range
		{
			get
			{
				// When the CM type has no range, null is returned and nothing is cached, so a
				// range that appears later is still picked up.
				if (Adaptee.Range == null)
					return null;

				if (m_RangeAdapter == null)
				{
					m_RangeAdapter = new Range<double>(Adaptee.Range);
				}
				return m_RangeAdapter;
			}
		}

		/// <summary>
		/// Gets the possible discrete values.
		/// </summary>
		/// <value>
		/// The possible discrete values.
		/// </value>
		public IEnumerable<Interfaces.Types.IDiscreteValue<double>> DiscreteValues
		{
			get
			{
				if (m_DiscreteValueAdapter == null)
				{
					m_DiscreteValueAdapter = new Collections.DiscreteValueCollection<double>(Adaptee.DiscreteValues);
				}
				return m_DiscreteValueAdapter;
			}
		}

		/// <summary>
		/// Check a value according to type. This function does NOT alter the value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>
		/// The result of the validation.
		/// </returns>
		public Interfaces.Types.IValidationResult Validate(double? value)
		{
			var valResult = TypeNumericHelper.CheckValue(Adaptee, value, NumericFormatInfo.DefaultFormat);
			// Callers never receive NotValidated from this method.
			if (valResult.Error == ParseError.NotValidated)
				valResult = ParseResult.FromError(ParseError.NullNotAllowed); // set error type to null not allowed, as we handle that in the outside.

            // Success is true only when the mapped error is NoError.
            return new ValidationResult(valResult);
		}

	    /// <summary>
	    /// Gets a value indicating whether a null value is allowed.
	    /// </summary>
	    /// <value>
	    /// <see langword="true" /> if null value is allowed; otherwise, <see langword="false" />.
	    /// </value>
	    public bool AllowNullValue
	    {
	        get { return ((IType) Adaptee).AllowNullValue; }
	    }

		#endregion ITypeNumeric Members

		#region ITypeAdapter Members

		/// <summary>
		/// Gets the adaptee.
		/// </summary>
		/// <value>
		/// The adaptee.
		/// </value>
		IType ITypeAdapter.Adaptee
		{
			get { return Adaptee; }
		}

		/// <summary>
		/// Forwarded only when the CM type implements IUpdatableType; otherwise the call does
		/// nothing.
		/// </summary>
		void ITypeAdapter.Update(IType otherType)
		{
			var updatableType = Adaptee as IUpdatableType;
			if (updatableType != null)
				updatableType.Update(otherType);
		}

		#endregion
	}
}
