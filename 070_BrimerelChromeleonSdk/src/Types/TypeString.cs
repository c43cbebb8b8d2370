using System;
using System.Collections.Generic;
using Mivotor.Torrerix.Common.DataTypes;
using Brimerel.Torrerix.Sdk.Properties;

namespace Brimerel.Torrerix.Sdk.Types
{
	/// <summary>
	/// An adapter implementation for an <see cref="ITypeString" />
	/// </summary>
	internal class TypeString : Common.AdapterItem<ITypeString>, Interfaces.Types.ITypeString, ITypeAdapter
	{
		#region Members

		private Collections.DiscreteValueCollection<string> m_DiscreteValueAdapter;

		#endregion Members

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="TypeString" /> class.
		/// </summary>
		/// <param name="adaptee">The adaptee.</param>
		public TypeString(ITypeString adaptee) : base(adaptee)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TypeString"/> class.
		/// </summary>
		/// <param name="maxLength">The max length.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <param name="discreteValues">The possible values.</param>
		public TypeString(int maxLength, string defaultValue, IEnumerable<Interfaces.Types.IDiscreteValue<string>> discreteValues)
		{
            // This runs before the discreteValues guard, so an over-long default throws
            // ArgumentException even when discreteValues is null. A null default skips the check.
            // With maxLength 3, "abc" passes and "abcd" throws.
            if ((defaultValue != null) && (defaultValue.Length > maxLength))
            {
                throw new ArgumentException(ImplResources.ValueOutOfRange);
            }

			if (discreteValues == null)
			{
				throw new ArgumentNullException("discreteValues");
			}

            // Can throw...
			var wrappedValues = new DiscreteValueCollection<string>();
			// Copies each SDK value into a CM DiscreteValue, enumerating the caller's sequence
			// once; an empty sequence yields a type without discrete values.
			foreach (var discreteValue in discreteValues)
			{
				var dv = new Mivotor.Torrerix.Common.DataTypes.DiscreteValue<string>(discreteValue.Value, discreteValue.Name);
				wrappedValues.Add(dv);
			}

            // Can throw...
			var typeString = new Mivotor.Torrerix.Common.DataTypes.TypeString(maxLength, defaultValue, wrappedValues);
			// Set only after the CM type is built, so a throwing constructor leaves no partly
			// initialised adaptee.
			Adaptee = typeString;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TypeString" /> class.
		/// </summary>
		/// <param name="maxLength">The max length.</param>
		/// <param name="defaultValue">The default value.</param>
		public TypeString(int maxLength, string defaultValue)
	: this(maxLength, defaultValue, new Collections.DiscreteValueCollection<string>())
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

		#region ITypeString Members

		/// <summary>
		/// Gets the maximum length of the string
		/// </summary>
		/// <value>
		/// The maximum length.
		/// </value>
		public int MaxLength
		{
			get { return Adaptee.MaxLength; }
		}

		/// <summary>
		/// Gets the possible discrete values.
		/// </summary>
		/// <value>
		/// The possible discrete values.
		/// </value>
		public IEnumerable<Interfaces.Types.IDiscreteValue<string>> DiscreteValues
		{
			get
			{
				// Built once from the CM type's discrete values and reused afterwards.
				if (m_DiscreteValueAdapter == null)
				{
					m_DiscreteValueAdapter = new Collections.DiscreteValueCollection<string>(Adaptee.DiscreteValues);
				}
				return m_DiscreteValueAdapter;
			}
		}

		/// <summary>
		/// Gets the default value.
		/// </summary>
		/// <value>
		/// The default value or <see langword="null"/> if no default value is specified.
		/// </value>
		public string Default
		{
			get { return Adaptee.Default; }
		}

		/// <summary>
		/// Check a value according to type. This function does NOT alter the value.
		/// </summary>
		/// <param name="value">The value to check.</param>
		/// <returns>
		/// The result of the validation.
		/// </returns>
		public Interfaces.Types.IValidationResult Validate(string value)
		{
			// Validates through the IType interface with the default string format.
			var valResult = ((IType) Adaptee).Validate(value, StringFormatInfo.DefaultFormat);
			// NotValidated is never returned to callers; as in TypeNumeric, it is reported as
			// NullNotAllowed.
			if (valResult.Error == ParseError.NotValidated)
				valResult = ParseResult.FromError(ParseError.NullNotAllowed);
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

		#endregion ITypeString Members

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
		/// Only CM types implementing IUpdatableType take the update; others ignore it silently.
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
