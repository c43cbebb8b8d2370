/*
 * Maps one instrument-side value onto a Chromeleon property by holding its type, range, display
 * digits, help text, enum members and a pair of units. SetUnit picks the instrument unit and the
 * Chromeleon unit. ConvertToChromeleon, ConvertToBonanza and AdjustDigitsForChromeleonUnit all
 * read that pair, so UpdateUnit calls SetUnit before it rescales Max, Min and Digits.
 * AddEnumValues turns raw instrument strings into enum members with distinct integer values.
 */
using System;
using System.Collections.Generic;
using CmHelpers;
using Norrato.ThermalDesorber.Properties;

namespace Norrato.ThermalDesorber.Symbols
{
	[Serializable]
	public class BonanzaPropertyEntry : PropertyEntry
	{
		public string BonanzaName { get; set; }

		public PropertyType Type { get; set; }

		public List<EnumValue> EnumValues { get; set; }

		public UnitConversion.PhysUnitEnum ChromeleonUnit { get; set; }

		public UnitConversion.PhysUnitEnum BonanzaUnit { get; set; }

		public string UnitName { get; set; }

		public double Max { get; set; }

		public double Min { get; set; }

		public int Digits { get; set; }

		public string HelpText { get; set; }

		/// <summary>
		/// The empty prefix before the colon matches the key that
		/// PropertyCollection.GetByBonanzaName builds when its method mode is null.
		/// </summary>
		internal virtual string BonanzaKey => ":" + BonanzaName;

		internal void AddEnumValues(List<string> values)
		{
			EnumValues = new List<EnumValue>();
			foreach (var bonString in values)
			{
				// The trimmed text is kept as the member's BonanzaName, and CleanupName of it
				// becomes the ChromeleonName.
				var cleanedValueName = bonString.TrimStart(new[] { '\r', '\n', ' ' }).TrimEnd(new[] { '\r', '\n', ' ' });
				var cleanedBonanzaName = CleanupName(cleanedValueName, enumValue: true);
				var newval = new EnumValue(cleanedBonanzaName, cleanedValueName);
				var exists = false;
				// Duplicates are found by comparing the trimmed text, so the first occurrence wins
				// and later copies are dropped.
				foreach (var enumValue in EnumValues)
				{
					if (enumValue.BonanzaName == newval.BonanzaName)
					{
						exists = true;
					}
				}
				if (!exists)
				{
					EnumValues.Add(newval);
				}
			}

			// First, keep the existing number values
			var existingValues = new HashSet<int>();            
			foreach (var value in EnumValues)
			{
				value.ChromeleonValue = null;
				// A name that parses as an integer keeps that number as its value, unless an
				// earlier member already took it. That later member stays null and is numbered in
				// the second pass.
				if (int.TryParse(value.ChromeleonName, System.Globalization.NumberStyles.Integer,
					System.Globalization.CultureInfo.InvariantCulture, out var result) == false)
				{
					continue;
				}

				if (existingValues.Contains(result))
				{
					continue;
				}

				existingValues.Add(result);
				value.ChromeleonValue = result;
			}

			// Then, integrate strings as number values
			var index = 0;
			foreach (var value in EnumValues)
			{
				if (value.ChromeleonValue != null) 
					continue;

				// Unnumbered members get the smallest free non-negative integers in list order.
				// For names "2", "Off", "On", "2" keeps 2, "Off" gets 0 and "On" gets 1.
				while (existingValues.Contains(index))
				{
					++index;
				}
				value.ChromeleonValue = index++;
			}
		}

		internal virtual void UpdateUnit(string unit, UnitConversion.PhysUnitEnum pressureUnit)
		{
			SetUnit(unit, pressureUnit);

			Max = ConvertToChromeleon(Max);
			Min = ConvertToChromeleon(Min);

			Digits = AdjustDigitsForChromeleonUnit(Digits);
		}

		internal void SetUnit(string unit, UnitConversion.PhysUnitEnum pressureUnit)
		{
			 //unit contains the units known by the Bonanza TD and is not localized

			var bonanzaUnit = CmHelpers.UnitConversionEx.PhysUnitFindName(unit);
			// An unrecognised unit text sets both units to the same default value and keeps the
			// raw text as the display name.
			if (bonanzaUnit == default(UnitConversion.PhysUnitEnum))
			{
				// unknow unit, return as bonanza unit name
				BonanzaUnit = ChromeleonUnit = bonanzaUnit;
				UnitName = unit;
				return;
			}
			// bonanza unit is known

			// check if unit needs to be adapted to chromeleon
			if (CmHelpers.UnitConversionEx.PhysUnitIsConvertible(bonanzaUnit, pressureUnit))
			{
				// The instrument unit converts to the configured pressure unit, so the Chromeleon
				// side is shown in the pressure unit.
				BonanzaUnit = bonanzaUnit;
				ChromeleonUnit = pressureUnit;
				UnitName = CmHelpers.UnitConversionEx.PhysUnitName(pressureUnit);
			}
			else
			{
				// keep Bonanza unit name
				BonanzaUnit = ChromeleonUnit = bonanzaUnit;
				UnitName = CmHelpers.UnitConversionEx.PhysUnitName(bonanzaUnit);
			}
		}

		internal double ConvertToChromeleon(double value)
		{
			return UnitConversionEx.PhysUnitConvert(BonanzaUnit, ChromeleonUnit, value);
		}

		internal double ConvertToBonanza(double value)
		{
			return UnitConversionEx.PhysUnitConvert(ChromeleonUnit, BonanzaUnit, value);
		}

		protected int AdjustDigitsForChromeleonUnit(int digits)
		{
			// Converts one step of the last digit and takes its decimal exponent. For example, 2
			// digits with a conversion factor of 0.5 gives 0.005. Floor(log10) is -3, so adjust is
			// 3. Then 0.005*1000 = 5 is at least 5, so adjust drops to 2. The result never goes
			// below 0.
			var mindigit = Math.Pow(10, -digits);

			// Test the lowest digit to determine the 
			var mintest =
				UnitConversionEx.PhysUnitConvert(BonanzaUnit, ChromeleonUnit, mindigit);
			var adjust = (int) Math.Floor(Math.Log10(mintest)) * -1;
			if ((mintest * Math.Pow(10, adjust)) >= 5)
			{
				adjust--;
			}

			return Math.Max(adjust, 0);
		}

		protected PropertyType GetPropertyType(Type type)
		{
			// Only bool, string, List<string> (used as an enum) and double are accepted. Any other
			// type, including null, throws.
			if (type == typeof(bool))
			{
				return PropertyType.Bool;
			}
			if (type == typeof(String))
			{
				return PropertyType.String;
			}
			if (type == typeof(List<string>))
			{
				return PropertyType.Enum;
			}
			if (type == typeof(double))
			{
				return PropertyType.Double;
			}

			throw new Exception("Unupported type");
		}
	}
}
