using Brimerel.Torrerix.Sdk.Interfaces.Types;
using Brimerel.Torrerix.Sdk.Utilities;

namespace Brimerel.Torrerix.Sdk.Types
{
	/// <summary>
	/// Implementation of the unit converter
	/// </summary>
	internal class UnitConverter : IUnitConverter
	{
		#region Constructors

		/// <summary>
		/// Holds no state, so one instance can serve any number of conversions.
		/// </summary>
		public UnitConverter()
		{
			//for injection purposes
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Tries to convert the value from a source unit to a target unit.
		/// </summary>
		/// <param name="sourceUnit">The source unit type.</param>
		/// <param name="targetUnit">The target unit type.</param>
		/// <param name="value">The value to be converted.</param>
		/// <param name="result">The converted.</param>
		/// <returns>
		/// <see langword="True" /> if the value could be converted, <see langword="false" /> if not.
		/// </returns>
		/// <remarks>This method returns <see langword="false" /> if the source unit does not exist or cannot be converted to
		/// the target unit.</remarks>
		public bool TryConvert(string sourceUnit, Unit targetUnit, double value, out double result)
		{
			// Preset so that on every false return, result equals the unconverted input value.
			result = value;

			// A null or empty name returns false before any lookup.
			if (string.IsNullOrEmpty(sourceUnit))
				return false;

			// The localized name is tried first, and the non-localized name is the fallback only
			// when that lookup yields Unknown. If both fail, Unknown is passed on and IsConvertible
			// decides.
			var srcUnit = Mivotor.Common.PhysicalUnits.FindForLocalizedName(sourceUnit);

			if (srcUnit == Mivotor.Common.PhysicalUnits.Unit.Unknown)
			{
				srcUnit = Mivotor.Common.PhysicalUnits.FindForNonLocalizedName(sourceUnit);
			}

			// check convertibility!
			if (!Mivotor.Common.PhysicalUnits.IsConvertible(srcUnit, targetUnit.GetAdaptee()))
				return false;

			result = Mivotor.Common.PhysicalUnits.Convert(srcUnit, targetUnit.GetAdaptee(), value);
			return true;
		}

		/// <summary>
		/// Tries to convert the value from a source unit to a target unit.
		/// </summary>
		/// <param name="sourceUnit">The source unit type.</param>
		/// <param name="targetUnit">The target unit type.</param>
		/// <param name="value">The value to be converted.</param>
		/// <param name="result">The converted.</param>
		/// <returns>
		/// <see langword="True" /> if the value could be converted, <see langword="false" /> if not.
		/// </returns>
		/// <remarks>This method returns <see langword="false" /> if the source unit does not exist or cannot be converted to
		/// the target unit.</remarks>
		public bool TryConvert(Unit sourceUnit, string targetUnit, double value, out double result)
		{
			result = value;

			// Only the string side is checked for emptiness; the Unit argument goes to GetAdaptee
			// as given.
			if (string.IsNullOrEmpty(targetUnit))
				return false;

			var tgtUnit = Mivotor.Common.PhysicalUnits.FindForLocalizedName(targetUnit);

			if (tgtUnit == Mivotor.Common.PhysicalUnits.Unit.Unknown)
			{
				tgtUnit = Mivotor.Common.PhysicalUnits.FindForNonLocalizedName(targetUnit);
			}

			// check convertibility!
			if (!Mivotor.Common.PhysicalUnits.IsConvertible(sourceUnit.GetAdaptee(), tgtUnit))
				return false;

			result = Mivotor.Common.PhysicalUnits.Convert(sourceUnit.GetAdaptee(), tgtUnit, value);
			return true;
		}

		/// <summary>
		/// Tries to convert the value from a source unit to a target unit.
		/// </summary>
		/// <param name="sourceUnit">The source unit type.</param>
		/// <param name="targetUnit">The target unit type.</param>
		/// <param name="value">The value to be converted.</param>
		/// <param name="result">The converted.</param>
		/// <returns>
		/// <see langword="True" /> if the value could be converted, <see langword="false" /> if not.
		/// </returns>
		/// <remarks>This method returns <see langword="false" /> if the source unit does not exist or cannot be converted to
		/// the target unit.</remarks>
		public bool TryConvert(Unit sourceUnit, Unit targetUnit, double value, out double result)
		{
			// With both units already wrapped, convertibility is the only thing that can cause a
			// false return.
			result = value;

			// check convertibility!
			if (!Mivotor.Common.PhysicalUnits.IsConvertible(sourceUnit.GetAdaptee(), targetUnit.GetAdaptee()))
				return false;

			result = Mivotor.Common.PhysicalUnits.Convert(sourceUnit.GetAdaptee(), targetUnit.GetAdaptee(), value);
			return true;
		}

		/// <summary>
		/// Tries to convert the value from a source unit to a target unit.
		/// </summary>
		/// <param name="sourceUnit">The source unit type.</param>
		/// <param name="targetUnit">The target unit type.</param>
		/// <param name="value">The value to be converted.</param>
		/// <param name="result">The converted.</param>
		/// <returns>
		/// <see langword="True" /> if the value could be converted, <see langword="false" /> if not.
		/// </returns>
		/// <remarks>This method returns <see langword="false" /> if the source unit does not exist or cannot be converted to
		/// the target unit.</remarks>
		public bool TryConvert(string sourceUnit, string targetUnit, double value, out double result)
		{
			result = value;

			// Both names must be non-empty; if either is missing, false is returned with result
			// equal to value.
			if (string.IsNullOrEmpty(sourceUnit) || string.IsNullOrEmpty(targetUnit))
				return false;

			// Each name is resolved the same way: localized name first, with the non-localized
			// name as fallback.
			var tgtUnit = Mivotor.Common.PhysicalUnits.FindForLocalizedName(targetUnit);
			if (tgtUnit == Mivotor.Common.PhysicalUnits.Unit.Unknown)
			{
				tgtUnit = Mivotor.Common.PhysicalUnits.FindForNonLocalizedName(targetUnit);
			}

			var srcUnit = Mivotor.Common.PhysicalUnits.FindForLocalizedName(sourceUnit);
			if (srcUnit == Mivotor.Common.PhysicalUnits.Unit.Unknown)
			{
				srcUnit = Mivotor.Common.PhysicalUnits.FindForNonLocalizedName(sourceUnit);
			}

			// check convertibility!
			if (!Mivotor.Common.PhysicalUnits.IsConvertible(srcUnit, tgtUnit))
				return false;

			result = Mivotor.Common.PhysicalUnits.Convert(srcUnit, tgtUnit, value);
			return true;
		}

		/// <summary>
		/// Gets the unit.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <returns></returns>
		public Unit GetUnit(string source)
		{
			// Unlike TryConvert, null or empty input is not screened here and goes straight to the
			// lookups.
			var unit = Mivotor.Common.PhysicalUnits.FindForLocalizedName(source);
			if (unit == Mivotor.Common.PhysicalUnits.Unit.Unknown)
			{
				unit = Mivotor.Common.PhysicalUnits.FindForNonLocalizedName(source);
			}

			// A name found by neither lookup returns the wrapper of Unknown.
			return unit.GetSdkWrapper();
		}

		#endregion Methods
	}
}
