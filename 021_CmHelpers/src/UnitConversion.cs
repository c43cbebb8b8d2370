/*
 * Maps every PhysUnitEnum value to a row of g_theUnitDesc holding a symbol, a localized name, a
 * base unit and a multiplier to that base, and converts numbers between units by passing them
 * through the base. Absolute conversions multiply into the base and divide out to the target, with
 * Celsius and Fahrenheit handled by offset formulas. The Diff methods use the multipliers alone,
 * for intervals and rates. Name and symbol lookups scan rows 0 to 179 and give PhysUnit_Unknown
 * when nothing matches. Every method indexes the table by the enum's numeric value, so rows and
 * the enum members before PhysUnit_Last must stay in the same order.
 */
using System.Linq;

namespace CmHelpers
{
    public class UnitConversion
    {
		/// <summary>
		/// Returns the localized name stored in the row for eDim. Any value at or above
		/// PhysUnit_Last falls back to row 0, the unknown-unit row, so
		/// PhysUnitName((PhysUnitEnum)500) gives the same text as PhysUnit_Unknown. Aliases such as
		/// DegC share the value of PhysUnit_Celsius and therefore return its name. A negative value
		/// passes the check and makes the array access throw IndexOutOfRangeException.
		/// </summary>
		public string PhysUnitName(PhysUnitEnum eDim)
		{
			return (int)eDim >= (int)PhysUnitEnum.PhysUnit_Last ? this.g_theUnitDesc[0].m_strRes : this.g_theUnitDesc[(int)eDim].m_strRes;
		}

		/// <summary>
		/// Returns the symbol column for eDim, clamped like PhysUnitName, so out-of-range values
		/// yield row 0's symbol. PhysUnit_Liter gives "l" and PhysUnit_LiterAlt gives "L". Those
		/// two rows differ only in symbol text and resource and convert identically.
		/// </summary>
		public string PhysUnitLatin(PhysUnitEnum eDim)
		{
			return (int)eDim >= (int)PhysUnitEnum.PhysUnit_Last ? this.g_theUnitDesc[0].m_latin : this.g_theUnitDesc[(int)eDim].m_latin;
		}

		/// <summary>
		/// Returns the unit that eDim converts into. For example, PhysUnit_Psi gives
		/// PhysUnit_Pascal and PhysUnit_Fahrenheit gives PhysUnit_Kelvin. Base rows point to
		/// themselves, so PhysUnitBase(PhysUnit_Pascal) is PhysUnit_Pascal. An out-of-range value
		/// gives row 0's base, PhysUnit_Unknown.
		/// </summary>
		public PhysUnitEnum PhysUnitBase(PhysUnitEnum eDim)
		{
			return (int)eDim >= (int)PhysUnitEnum.PhysUnit_Last ? this.g_theUnitDesc[0].m_base : this.g_theUnitDesc[(int)eDim].m_base;
		}

		/// <summary>
		/// Finds the unit whose localized resource name equals name, comparing with string ==,
		/// which is ordinal and case-sensitive. Null or empty input returns PhysUnit_Unknown at
		/// once, without scanning. The scan runs from row 0 upward and returns the first hit, so if
		/// two rows hold the same resource text, the smaller enum value wins. No hit also yields
		/// PhysUnit_Unknown, which a caller cannot tell apart from a match on row 0.
		/// </summary>
		public PhysUnitEnum PhysUnitFindName(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return PhysUnitEnum.PhysUnit_Unknown;
			}
			// The bound 180 equals the numeric value of PhysUnit_Last, the count of rows. The loop
			// reads rows 0 through 179 and needs the array to have at least that many. A unit
			// appended to the enum and table without raising this number is never found here or in
			// PhysUnitFindLatin.
			for (int i = 0; i < 180; i++)
			{
				if (this.g_theUnitDesc[i].m_strRes == name)
				{
					// The row index is cast straight to the enum value. This holds only because
					// row i describes the unit whose value is i.
					return (PhysUnitEnum)i;
				}
			}
			return PhysUnitEnum.PhysUnit_Unknown;
		}

		/// <summary>
		/// Finds the unit whose symbol (m_latin) equals name, with the same null/empty shortcut,
		/// ascending scan and first-match rule as PhysUnitFindName. Case matters: "l" gives
		/// PhysUnit_Liter and "L" gives PhysUnit_LiterAlt, while "counts" gives PhysUnit_Counts and
		/// "Counts" gives PhysUnit_Counts2. The symbol "hours" sits in rows 12 and 149, so
		/// PhysUnitFindLatin("hours") returns PhysUnit_Hour (base second, factor 3600) and never
		/// PhysUnit_Hours (its own base, factor 1).
		/// </summary>
		public PhysUnitEnum PhysUnitFindLatin(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return PhysUnitEnum.PhysUnit_Unknown;
			}
			for (int i = 0; i < 180; i++)
			{
				if (this.g_theUnitDesc[i].m_latin == name)
				{
					return (PhysUnitEnum)i;
				}
			}
			return PhysUnitEnum.PhysUnit_Unknown;
		}

		/// <summary>
		/// Turns a value in unit eDim into the base unit named by its m_base. For most units this
		/// is one multiply: 2.5 bar × 100000 = 250000 Pa, or 3 min × 60 = 180 s. An out-of-range
		/// eDim is multiplied by row 0's factor of 1.0 and comes back unchanged. Celsius and
		/// Fahrenheit need a zero offset that a factor cannot express, so they bypass the table and
		/// use the switch cases below.
		/// </summary>
		public double PhysUnitConvertToBase(PhysUnitEnum eDim, double value)
		{
			if ((int)eDim >= (int)PhysUnitEnum.PhysUnit_Last)
			{
				return value * this.g_theUnitDesc[0].m_factor;
			}
			switch (eDim)
			{
				case PhysUnitEnum.PhysUnit_Celsius:
					// Celsius to kelvin adds the offset, so 25 °C becomes 298.15 K. The row's
					// m_factor of 1.0 is not read on this path.
					return value + 273.15;
				case PhysUnitEnum.PhysUnit_Fahrenheit:
					// Fahrenheit to kelvin shifts to absolute zero on the Rankine scale and
					// divides by 1.8. For 32 °F: (32 + 459.67) / 1.8 = 491.67 / 1.8 = 273.15 K.
					// The row's 5/9 factor is the same scale, but only the Diff methods read it.
					return (value + 459.67) / 1.8;
				default:
					// Every other unit is a plain multiple of its base. This includes temperature
					// rates such as °C/min, whose rows scale into K/min with no offset.
					return value * this.g_theUnitDesc[(int)eDim].m_factor;
			}
		}

		/// <summary>
		/// Inverse of PhysUnitConvertToBase: takes a value already expressed in eDim's base and
		/// divides it by eDim's factor, so 250000 Pa into PhysUnit_Bar gives 2.5. Nothing here
		/// checks that the value really is in that base. An out-of-range eDim divides by row 0's
		/// 1.0 and returns the value unchanged. Every factor in the table is positive, so the
		/// division never divides by zero.
		/// </summary>
		public double PhysUnitConvertFromBase(PhysUnitEnum eDim, double value)
		{
			if ((int)eDim >= (int)PhysUnitEnum.PhysUnit_Last)
			{
				return value / this.g_theUnitDesc[0].m_factor;
			}
			switch (eDim)
			{
				case PhysUnitEnum.PhysUnit_Celsius:
					// Kelvin to Celsius subtracts the same offset that PhysUnitConvertToBase adds,
					// so the pair round-trips: 298.15 K becomes 25 °C.
					return value - 273.15;
				case PhysUnitEnum.PhysUnit_Fahrenheit:
					// Kelvin to Fahrenheit reverses the formula above: 298.15 × 1.8 − 459.67 =
					// 536.67 − 459.67 = 77 °F.
					return value * 1.8 - 459.67;
				default:
					// Rows with non-decimal factors convert back the same way. For example, 101325
					// Pa into PhysUnit_Atm gives 1, and 6894.757 Pa into PhysUnit_Psi gives 1.
					return value / this.g_theUnitDesc[(int)eDim].m_factor;
			}
		}

		/// <summary>
		/// Converts an absolute value by going into from's base and then out of that base as though
		/// it were to's base. For 25 °C to °F, PhysUnitConvertToBase gives 298.15 K and
		/// PhysUnitConvertFromBase gives 77 °F. The method does not consult PhysUnitIsConvertible,
		/// so units with different bases still yield a number: 2 l to seconds gives 0.002 and then
		/// 0.002 s. Callers therefore check convertibility first. Equal units return value
		/// untouched, with no rounding from a multiply and divide.
		/// </summary>
		public double PhysUnitConvert(PhysUnitEnum from, PhysUnitEnum to, double value)
		{
			return (from != to) ? this.PhysUnitConvertFromBase(to, this.PhysUnitConvertToBase(from, value)) : value;
		}

		/// <summary>
		/// Converts a difference or rate into eDim's base using only the factor, with no offset,
		/// which is what temperature steps need. A 9 °F interval becomes 9 × 5/9 = 5 K, and a 10 °C
		/// interval stays 10 K. Unlike the absolute methods, there is no PhysUnit_Last check. An
		/// eDim at or above PhysUnit_Last, or a negative one, indexes outside the array and throws
		/// IndexOutOfRangeException.
		/// </summary>
		public double PhysUnitConvertToBaseDiff(PhysUnitEnum eDim, double value)
		{
			return value * this.g_theUnitDesc[(int)eDim].m_factor;
		}

		/// <summary>
		/// Inverse of PhysUnitConvertToBaseDiff, dividing a base-unit difference by eDim's factor:
		/// 5 K into PhysUnit_Fahrenheit gives 5 / (5/9) = 9. Values outside 0 to PhysUnit_Last − 1
		/// throw here rather than fall back to row 0.
		/// </summary>
		public double PhysUnitConvertFromBaseDiff(PhysUnitEnum eDim, double value)
		{
			return value / this.g_theUnitDesc[(int)eDim].m_factor;
		}

		/// <summary>
		/// Converts a difference or rate through the shared base without temperature offsets. For 2
		/// bar/s to kPa/min: bar/s has factor 60 into bar/min, giving 120, and kPa/min has factor
		/// 0.01, so 120 / 0.01 = 12000 kPa/min. Equal units skip the arithmetic, so when from ==
		/// to, even an out-of-range value returns without touching the array.
		/// </summary>
		public double PhysUnitConvertDiff(PhysUnitEnum from, PhysUnitEnum to, double value)
		{
			return (from != to) ? this.PhysUnitConvertFromBaseDiff(to, this.PhysUnitConvertToBaseDiff(from, value)) : value;
		}

		/// <summary>
		/// Reports whether two units share a base unit, the condition under which the Convert
		/// methods move a value between comparable quantities. Liter and MilliLiter share Meter3,
		/// and Celsius and Fahrenheit share Kelvin, so both pairs give true. PhysUnit_Hour (base
		/// Second) and PhysUnit_Hours (its own base) give false even though their symbols match.
		/// Neither argument is range-checked, so a value outside the table throws
		/// IndexOutOfRangeException.
		/// </summary>
		public bool PhysUnitIsConvertible(PhysUnitEnum from, PhysUnitEnum to)
		{
			return this.g_theUnitDesc[(int)from].m_base == this.g_theUnitDesc[(int)to].m_base;
		}

		/// <summary>
		/// The unit table, with one row per PhysUnitEnum value before PhysUnit_Last, in enum order.
		/// Row i must describe unit i because every method indexes by (int)eDim. Each row gives the
		/// symbol, the resource name, the unit's own value, its base unit and the multiplier to
		/// that base. The resource strings are read once, when a UnitConversion instance is built,
		/// and each instance gets its own array. The field is public and writable, and since rows
		/// are structs in an array, assigning g_theUnitDesc[i].m_factor changes that instance's
		/// conversions in place.
		/// </summary>
		public UnitConversion.physUnitDescST[] g_theUnitDesc = new UnitConversion.physUnitDescST[]
		{
			new UnitConversion.physUnitDescST("???", CmHelpers.Properties.Resources.PhysUnit_Unknown, PhysUnitEnum.PhysUnit_Unknown, PhysUnitEnum.PhysUnit_Unknown, 1.0),
			new UnitConversion.physUnitDescST("K", CmHelpers.Properties.Resources.PhysUnit_Kelvin, PhysUnitEnum.PhysUnit_Kelvin, PhysUnitEnum.PhysUnit_Kelvin, 1.0),
			new UnitConversion.physUnitDescST("°C", CmHelpers.Properties.Resources.PhysUnit_Celsius, PhysUnitEnum.PhysUnit_Celsius, PhysUnitEnum.PhysUnit_Kelvin, 1.0),
			new UnitConversion.physUnitDescST("°F", CmHelpers.Properties.Resources.PhysUnit_Fahrenheit, PhysUnitEnum.PhysUnit_Fahrenheit, PhysUnitEnum.PhysUnit_Kelvin, 5.0 / 9.0),
			new UnitConversion.physUnitDescST("m³", CmHelpers.Properties.Resources.PhysUnit_Meter3, PhysUnitEnum.PhysUnit_Meter3, PhysUnitEnum.PhysUnit_Meter3, 1.0),
			new UnitConversion.physUnitDescST("l", CmHelpers.Properties.Resources.PhysUnit_Liter, PhysUnitEnum.PhysUnit_Liter, PhysUnitEnum.PhysUnit_Meter3, 0.001),
			new UnitConversion.physUnitDescST("ml", CmHelpers.Properties.Resources.PhysUnit_MilliLiter, PhysUnitEnum.PhysUnit_MilliLiter, PhysUnitEnum.PhysUnit_Meter3, 0.001 * 0.001),
			new UnitConversion.physUnitDescST("µl", CmHelpers.Properties.Resources.PhysUnit_MicroLiter, PhysUnitEnum.PhysUnit_MicroLiter, PhysUnitEnum.PhysUnit_Meter3, 0.001 * 0.001 * 0.001),
			new UnitConversion.physUnitDescST("m³/s", CmHelpers.Properties.Resources.PhysUnit_Meter3PerSec, PhysUnitEnum.PhysUnit_Meter3PerSec, PhysUnitEnum.PhysUnit_Meter3PerSec, 1.0),
			new UnitConversion.physUnitDescST("µl/min", CmHelpers.Properties.Resources.PhysUnit_MicroLiterPerMin, PhysUnitEnum.PhysUnit_MicroLiterPerMin, PhysUnitEnum.PhysUnit_Meter3PerSec, 0.001 * 0.001 * 0.001 / 60.0),
			new UnitConversion.physUnitDescST("µl/s", CmHelpers.Properties.Resources.PhysUnit_MicroLiterPerSec, PhysUnitEnum.PhysUnit_MicroLiterPerSec, PhysUnitEnum.PhysUnit_Meter3PerSec, 0.001 * 0.001 * 0.001),
			new UnitConversion.physUnitDescST("ml/min", CmHelpers.Properties.Resources.PhysUnit_MilliLiterPerMin, PhysUnitEnum.PhysUnit_MilliLiterPerMin, PhysUnitEnum.PhysUnit_Meter3PerSec, 0.001 * 0.001 / 60.0),
			new UnitConversion.physUnitDescST("hours", CmHelpers.Properties.Resources.PhysUnit_Hour, PhysUnitEnum.PhysUnit_Hour, PhysUnitEnum.PhysUnit_Second, 3600.0),
			new UnitConversion.physUnitDescST("min", CmHelpers.Properties.Resources.PhysUnit_Minute, PhysUnitEnum.PhysUnit_Minute, PhysUnitEnum.PhysUnit_Second, 60.0),
			new UnitConversion.physUnitDescST("s", CmHelpers.Properties.Resources.PhysUnit_Second, PhysUnitEnum.PhysUnit_Second, PhysUnitEnum.PhysUnit_Second, 1.0),
			new UnitConversion.physUnitDescST("ms", CmHelpers.Properties.Resources.PhysUnit_MilliSecond, PhysUnitEnum.PhysUnit_MilliSecond, PhysUnitEnum.PhysUnit_Second, 0.001),
			new UnitConversion.physUnitDescST("µs", CmHelpers.Properties.Resources.PhysUnit_MicroSecond, PhysUnitEnum.PhysUnit_MicroSecond, PhysUnitEnum.PhysUnit_Second, 0.001 * 0.001),
			new UnitConversion.physUnitDescST("m/s", CmHelpers.Properties.Resources.PhysUnit_MeterPerSec, PhysUnitEnum.PhysUnit_MeterPerSec, PhysUnitEnum.PhysUnit_MeterPerSec, 1.0),
			new UnitConversion.physUnitDescST("mm/s", CmHelpers.Properties.Resources.PhysUnit_MilliMeterPerSec, PhysUnitEnum.PhysUnit_MilliMeterPerSec, PhysUnitEnum.PhysUnit_MeterPerSec, 0.001),
			new UnitConversion.physUnitDescST("A", CmHelpers.Properties.Resources.PhysUnit_Ampere, PhysUnitEnum.PhysUnit_Ampere, PhysUnitEnum.PhysUnit_Ampere, 1.0),
			new UnitConversion.physUnitDescST("mA", CmHelpers.Properties.Resources.PhysUnit_MilliAmpere, PhysUnitEnum.PhysUnit_MilliAmpere, PhysUnitEnum.PhysUnit_Ampere, 0.001),
			new UnitConversion.physUnitDescST("µA", CmHelpers.Properties.Resources.PhysUnit_MicroAmpere, PhysUnitEnum.PhysUnit_MicroAmpere, PhysUnitEnum.PhysUnit_Ampere, 0.001 * 0.001),
			new UnitConversion.physUnitDescST("nA", CmHelpers.Properties.Resources.PhysUnit_NanoAmpere, PhysUnitEnum.PhysUnit_NanoAmpere, PhysUnitEnum.PhysUnit_Ampere, 0.001 * 0.001 * 0.001),
			new UnitConversion.physUnitDescST("pA", CmHelpers.Properties.Resources.PhysUnit_PicoAmpere, PhysUnitEnum.PhysUnit_PicoAmpere, PhysUnitEnum.PhysUnit_Ampere, 0.001 * 0.001 * 0.001 * 0.001),
			new UnitConversion.physUnitDescST("S", CmHelpers.Properties.Resources.PhysUnit_Siemens, PhysUnitEnum.PhysUnit_Siemens, PhysUnitEnum.PhysUnit_Siemens, 1.0),
			new UnitConversion.physUnitDescST("mS", CmHelpers.Properties.Resources.PhysUnit_MilliSiemens, PhysUnitEnum.PhysUnit_MilliSiemens, PhysUnitEnum.PhysUnit_Siemens, 0.001),
			new UnitConversion.physUnitDescST("µS", CmHelpers.Properties.Resources.PhysUnit_MicroSiemens, PhysUnitEnum.PhysUnit_MicroSiemens, PhysUnitEnum.PhysUnit_Siemens, 0.001 * 0.001),
			new UnitConversion.physUnitDescST("nS", CmHelpers.Properties.Resources.PhysUnit_NanoSiemens, PhysUnitEnum.PhysUnit_NanoSiemens, PhysUnitEnum.PhysUnit_Siemens, 0.001 * 0.001 * 0.001),
			new UnitConversion.physUnitDescST("C", CmHelpers.Properties.Resources.PhysUnit_Coulomb, PhysUnitEnum.PhysUnit_Coulomb, PhysUnitEnum.PhysUnit_Coulomb, 1.0),
			new UnitConversion.physUnitDescST("µC", CmHelpers.Properties.Resources.PhysUnit_MicroCoulomb, PhysUnitEnum.PhysUnit_MicroCoulomb, PhysUnitEnum.PhysUnit_Coulomb, 0.001 * 0.001),
			new UnitConversion.physUnitDescST("nC", CmHelpers.Properties.Resources.PhysUnit_NanoCoulomb, PhysUnitEnum.PhysUnit_NanoCoulomb, PhysUnitEnum.PhysUnit_Coulomb, 0.001 * 0.001 * 0.001),
			new UnitConversion.physUnitDescST("1/K", CmHelpers.Properties.Resources.PhysUnit_PerKelvin, PhysUnitEnum.PhysUnit_PerKelvin, PhysUnitEnum.PhysUnit_PerKelvin, 1.0),
			new UnitConversion.physUnitDescST("%/°C", CmHelpers.Properties.Resources.PhysUnit_PercentPerCelsius, PhysUnitEnum.PhysUnit_PercentPerCelsius, PhysUnitEnum.PhysUnit_PerKelvin, 0.01),
			new UnitConversion.physUnitDescST("m", CmHelpers.Properties.Resources.PhysUnit_Meter, PhysUnitEnum.PhysUnit_Meter, PhysUnitEnum.PhysUnit_Meter, 1.0),
			new UnitConversion.physUnitDescST("mm", CmHelpers.Properties.Resources.PhysUnit_MilliMeter, PhysUnitEnum.PhysUnit_MilliMeter, PhysUnitEnum.PhysUnit_Meter, 0.001),
			new UnitConversion.physUnitDescST("µm", CmHelpers.Properties.Resources.PhysUnit_MicroMeter, PhysUnitEnum.PhysUnit_MicroMeter, PhysUnitEnum.PhysUnit_Meter, 0.001 * 0.001),
			new UnitConversion.physUnitDescST("nm", CmHelpers.Properties.Resources.PhysUnit_NanoMeter, PhysUnitEnum.PhysUnit_NanoMeter, PhysUnitEnum.PhysUnit_Meter, 0.001 * 0.001 * 0.001),
			new UnitConversion.physUnitDescST("Å", CmHelpers.Properties.Resources.PhysUnit_Angstroem, PhysUnitEnum.PhysUnit_Angstroem, PhysUnitEnum.PhysUnit_Meter, 1e-10),
			new UnitConversion.physUnitDescST("counts", CmHelpers.Properties.Resources.PhysUnit_Counts, PhysUnitEnum.PhysUnit_Counts, PhysUnitEnum.PhysUnit_Counts, 1.0),
			new UnitConversion.physUnitDescST("counts/s", CmHelpers.Properties.Resources.PhysUnit_CountsPerSec, PhysUnitEnum.PhysUnit_CountsPerSec, PhysUnitEnum.PhysUnit_CountsPerSec, 1.0),
			new UnitConversion.physUnitDescST("RIU", CmHelpers.Properties.Resources.PhysUnit_RIU, PhysUnitEnum.PhysUnit_RIU, PhysUnitEnum.PhysUnit_RIU, 1.0),
			new UnitConversion.physUnitDescST("µRIU", CmHelpers.Properties.Resources.PhysUnit_MicroRIU, PhysUnitEnum.PhysUnit_MicroRIU, PhysUnitEnum.PhysUnit_RIU, 0.001 * 0.001),
			new UnitConversion.physUnitDescST("nRIU", CmHelpers.Properties.Resources.PhysUnit_NanoRIU, PhysUnitEnum.PhysUnit_NanoRIU, PhysUnitEnum.PhysUnit_RIU, 0.001 * 0.001 * 0.001),
			new UnitConversion.physUnitDescST("RIU/V", CmHelpers.Properties.Resources.PhysUnit_RIUPerVolt, PhysUnitEnum.PhysUnit_RIUPerVolt, PhysUnitEnum.PhysUnit_RIUPerVolt, 1.0),
			new UnitConversion.physUnitDescST("µRIU/V", CmHelpers.Properties.Resources.PhysUnit_MicroRIUPerVolt, PhysUnitEnum.PhysUnit_MicroRIUPerVolt, PhysUnitEnum.PhysUnit_RIUPerVolt, 0.001 * 0.001),
			new UnitConversion.physUnitDescST("Pa", CmHelpers.Properties.Resources.PhysUnit_Pascal, PhysUnitEnum.PhysUnit_Pascal, PhysUnitEnum.PhysUnit_Pascal, 1.0),
			new UnitConversion.physUnitDescST("kPa", CmHelpers.Properties.Resources.PhysUnit_KiloPascal, PhysUnitEnum.PhysUnit_KiloPascal, PhysUnitEnum.PhysUnit_Pascal, 1000),
			new UnitConversion.physUnitDescST("bar", CmHelpers.Properties.Resources.PhysUnit_Bar, PhysUnitEnum.PhysUnit_Bar, PhysUnitEnum.PhysUnit_Pascal, 100000),
			new UnitConversion.physUnitDescST("MPa", CmHelpers.Properties.Resources.PhysUnit_MegaPascal, PhysUnitEnum.PhysUnit_MegaPascal, PhysUnitEnum.PhysUnit_Pascal, 1000 * 1000),
			new UnitConversion.physUnitDescST("psi", CmHelpers.Properties.Resources.PhysUnit_Psi, PhysUnitEnum.PhysUnit_Psi, PhysUnitEnum.PhysUnit_Pascal, 6894.757),
			new UnitConversion.physUnitDescST("", CmHelpers.Properties.Resources.PhysUnit_None, PhysUnitEnum.PhysUnit_None, PhysUnitEnum.PhysUnit_None, 1.0),
			new UnitConversion.physUnitDescST("%", CmHelpers.Properties.Resources.PhysUnit_Percent, PhysUnitEnum.PhysUnit_Percent, PhysUnitEnum.PhysUnit_None, 0.01),
			new UnitConversion.physUnitDescST("1/Pa", CmHelpers.Properties.Resources.PhysUnit_PerPascal, PhysUnitEnum.PhysUnit_PerPascal, PhysUnitEnum.PhysUnit_PerPascal, 1.0),
			new UnitConversion.physUnitDescST("1/Mbar", CmHelpers.Properties.Resources.PhysUnit_PerMegaBar, PhysUnitEnum.PhysUnit_PerMegaBar, PhysUnitEnum.PhysUnit_PerPascal, 1e-11),
			new UnitConversion.physUnitDescST("Hz", CmHelpers.Properties.Resources.PhysUnit_Hertz, PhysUnitEnum.PhysUnit_Hertz, PhysUnitEnum.PhysUnit_Hertz, 1.0),
			new UnitConversion.physUnitDescST("kHz", CmHelpers.Properties.Resources.PhysUnit_KiloHertz, PhysUnitEnum.PhysUnit_KiloHertz, PhysUnitEnum.PhysUnit_Hertz, 1000.0),
			new UnitConversion.physUnitDescST("MHz", CmHelpers.Properties.Resources.PhysUnit_MegaHertz, PhysUnitEnum.PhysUnit_MegaHertz, PhysUnitEnum.PhysUnit_Hertz, 1000 * 1000.0),
			new UnitConversion.physUnitDescST("V", CmHelpers.Properties.Resources.PhysUnit_Volt, PhysUnitEnum.PhysUnit_Volt, PhysUnitEnum.PhysUnit_Volt, 1.0),
			new UnitConversion.physUnitDescST("mV", CmHelpers.Properties.Resources.PhysUnit_MilliVolt, PhysUnitEnum.PhysUnit_MilliVolt, PhysUnitEnum.PhysUnit_Volt, 0.001),
			new UnitConversion.physUnitDescST("µV", CmHelpers.Properties.Resources.PhysUnit_MicroVolt, PhysUnitEnum.PhysUnit_MicroVolt, PhysUnitEnum.PhysUnit_Volt, 0.001 * 0.001),
			new UnitConversion.physUnitDescST("W", CmHelpers.Properties.Resources.PhysUnit_Watt, PhysUnitEnum.PhysUnit_Watt, PhysUnitEnum.PhysUnit_Watt, 1.0),
			new UnitConversion.physUnitDescST("AU", CmHelpers.Properties.Resources.PhysUnit_AU, PhysUnitEnum.PhysUnit_AU, PhysUnitEnum.PhysUnit_AU, 1.0),
			new UnitConversion.physUnitDescST("mAU", CmHelpers.Properties.Resources.PhysUnit_MilliAU, PhysUnitEnum.PhysUnit_MilliAU, PhysUnitEnum.PhysUnit_AU, 0.001),
			new UnitConversion.physUnitDescST("µAU", CmHelpers.Properties.Resources.PhysUnit_MicroAU, PhysUnitEnum.PhysUnit_MicroAU, PhysUnitEnum.PhysUnit_AU, 0.001 * 0.001),
			new UnitConversion.physUnitDescST("kg", CmHelpers.Properties.Resources.PhysUnit_KiloGram, PhysUnitEnum.PhysUnit_KiloGram, PhysUnitEnum.PhysUnit_KiloGram, 1.0),
			new UnitConversion.physUnitDescST("g", CmHelpers.Properties.Resources.PhysUnit_Gram, PhysUnitEnum.PhysUnit_Gram, PhysUnitEnum.PhysUnit_KiloGram, 0.001),
			new UnitConversion.physUnitDescST("amu", CmHelpers.Properties.Resources.PhysUnit_AtomicMass, PhysUnitEnum.PhysUnit_AtomicMass, PhysUnitEnum.PhysUnit_KiloGram, 1.67377e-27),
			new UnitConversion.physUnitDescST("mol/m³", CmHelpers.Properties.Resources.PhysUnit_MolPerMeter3, PhysUnitEnum.PhysUnit_MolPerMeter3, PhysUnitEnum.PhysUnit_MolPerMeter3, 1.0),
			new UnitConversion.physUnitDescST("mM", CmHelpers.Properties.Resources.PhysUnit_MilliMolar, PhysUnitEnum.PhysUnit_MilliMolar, PhysUnitEnum.PhysUnit_MolPerMeter3, 1.0),
			new UnitConversion.physUnitDescST("RIU/s", CmHelpers.Properties.Resources.PhysUnit_RIUPerSec, PhysUnitEnum.PhysUnit_RIUPerSec, PhysUnitEnum.PhysUnit_RIUPerSec, 1.0),
			new UnitConversion.physUnitDescST("nRIU/h", CmHelpers.Properties.Resources.PhysUnit_NanoRIUPerHour, PhysUnitEnum.PhysUnit_NanoRIUPerHour, PhysUnitEnum.PhysUnit_RIUPerSec, 0.001 * 0.001 * 0.001 / 3600.0),
			new UnitConversion.physUnitDescST("kg/m³", CmHelpers.Properties.Resources.PhysUnit_KiloGramPerMeter3, PhysUnitEnum.PhysUnit_KiloGramPerMeter3, PhysUnitEnum.PhysUnit_KiloGramPerMeter3, 1.0),
			new UnitConversion.physUnitDescST("g/ml", CmHelpers.Properties.Resources.PhysUnit_GramPerMilliLiter, PhysUnitEnum.PhysUnit_GramPerMilliLiter, PhysUnitEnum.PhysUnit_KiloGramPerMeter3, 1000.0),
			new UnitConversion.physUnitDescST("m³/s²", CmHelpers.Properties.Resources.PhysUnit_Meter3PerSec2, PhysUnitEnum.PhysUnit_Meter3PerSec2, PhysUnitEnum.PhysUnit_Meter3PerSec2, 1.0),
			new UnitConversion.physUnitDescST("ml/min²", CmHelpers.Properties.Resources.PhysUnit_MilliLiterPerMin2, PhysUnitEnum.PhysUnit_MilliLiterPerMin2, PhysUnitEnum.PhysUnit_Meter3PerSec2, 0.001 * 0.001 / 3600.0),
			new UnitConversion.physUnitDescST("rpm", CmHelpers.Properties.Resources.PhysUnit_RevolutionsPerMin, PhysUnitEnum.PhysUnit_RevolutionsPerMin, PhysUnitEnum.PhysUnit_Hertz, 0.01666667),
			new UnitConversion.physUnitDescST("ml/h", CmHelpers.Properties.Resources.PhysUnit_MilliLiterPerHour, PhysUnitEnum.PhysUnit_MilliLiterPerHour, PhysUnitEnum.PhysUnit_Meter3PerSec, 0.001 * 0.001 / 3600.0),
			new UnitConversion.physUnitDescST("\"", CmHelpers.Properties.Resources.PhysUnit_Inch, PhysUnitEnum.PhysUnit_Inch, PhysUnitEnum.PhysUnit_Meter, 0.0254),
			new UnitConversion.physUnitDescST("cm", CmHelpers.Properties.Resources.PhysUnit_CentiMeter, PhysUnitEnum.PhysUnit_CentiMeter, PhysUnitEnum.PhysUnit_Meter, 1.0 / 100),
			new UnitConversion.physUnitDescST("FU", CmHelpers.Properties.Resources.PhysUnit_FU, PhysUnitEnum.PhysUnit_FU, PhysUnitEnum.PhysUnit_FU, 1.0),
			new UnitConversion.physUnitDescST("LU", CmHelpers.Properties.Resources.PhysUnit_LU, PhysUnitEnum.PhysUnit_LU, PhysUnitEnum.PhysUnit_LU, 1.0),
			new UnitConversion.physUnitDescST("ohm", CmHelpers.Properties.Resources.PhysUnit_Ohm, PhysUnitEnum.PhysUnit_Ohm, PhysUnitEnum.PhysUnit_Ohm, 1.0),
			new UnitConversion.physUnitDescST("cm/s", CmHelpers.Properties.Resources.PhysUnit_CentiMeterPerSec, PhysUnitEnum.PhysUnit_CentiMeterPerSec, PhysUnitEnum.PhysUnit_MeterPerSec, 1.0 / 100),
			new UnitConversion.physUnitDescST("nl", CmHelpers.Properties.Resources.PhysUnit_NanoLiter, PhysUnitEnum.PhysUnit_NanoLiter, PhysUnitEnum.PhysUnit_Meter3, 1E-12),
			new UnitConversion.physUnitDescST("nl/min", CmHelpers.Properties.Resources.PhysUnit_NanoLiterPerMin, PhysUnitEnum.PhysUnit_NanoLiterPerMin, PhysUnitEnum.PhysUnit_Meter3PerSec, 0.001 * 0.001 * 0.001 * 0.001 / 60.0),
			new UnitConversion.physUnitDescST("nl/s", CmHelpers.Properties.Resources.PhysUnit_NanoLiterPerSec, PhysUnitEnum.PhysUnit_NanoLiterPerSec, PhysUnitEnum.PhysUnit_Meter3PerSec, 0.001 * 0.001 * 0.001 * 0.001),
			new UnitConversion.physUnitDescST("L", CmHelpers.Properties.Resources.PhysUnit_LiterAlt, PhysUnitEnum.PhysUnit_LiterAlt, PhysUnitEnum.PhysUnit_Meter3, 0.001),
			new UnitConversion.physUnitDescST("mL", CmHelpers.Properties.Resources.PhysUnit_MilliLiterAlt, PhysUnitEnum.PhysUnit_MilliLiterAlt, PhysUnitEnum.PhysUnit_Meter3, 0.001 * 0.001),
			new UnitConversion.physUnitDescST("µL", CmHelpers.Properties.Resources.PhysUnit_MicroLiterAlt, PhysUnitEnum.PhysUnit_MicroLiterAlt, PhysUnitEnum.PhysUnit_Meter3, 0.001 * 0.001 * 0.001),
			new UnitConversion.physUnitDescST("µL/min", CmHelpers.Properties.Resources.PhysUnit_MicroLiterAltPerMin, PhysUnitEnum.PhysUnit_MicroLiterAltPerMin, PhysUnitEnum.PhysUnit_Meter3PerSec, 0.001 * 0.001 * 0.001 / 60.0),
			new UnitConversion.physUnitDescST("µL/s", CmHelpers.Properties.Resources.PhysUnit_MicroLiterAltPerSec, PhysUnitEnum.PhysUnit_MicroLiterAltPerSec, PhysUnitEnum.PhysUnit_Meter3PerSec, 0.001 * 0.001 * 0.001),
			new UnitConversion.physUnitDescST("mL/min", CmHelpers.Properties.Resources.PhysUnit_MilliLiterAltPerMin, PhysUnitEnum.PhysUnit_MilliLiterAltPerMin, PhysUnitEnum.PhysUnit_Meter3PerSec, 0.001 * 0.001 / 60),
			new UnitConversion.physUnitDescST("g/mL", CmHelpers.Properties.Resources.PhysUnit_GramPerMilliLiterAlt, PhysUnitEnum.PhysUnit_GramPerMilliLiterAlt, PhysUnitEnum.PhysUnit_KiloGramPerMeter3, 1000.0),
			new UnitConversion.physUnitDescST("mL/min²", CmHelpers.Properties.Resources.PhysUnit_MilliLiterAltPerMin2, PhysUnitEnum.PhysUnit_MilliLiterAltPerMin2, PhysUnitEnum.PhysUnit_Meter3PerSec2, 0.001 * 0.001 / 3600.0),
			new UnitConversion.physUnitDescST("mL/h", CmHelpers.Properties.Resources.PhysUnit_MilliLiterAltPerHour, PhysUnitEnum.PhysUnit_MilliLiterAltPerHour, PhysUnitEnum.PhysUnit_Meter3PerSec, 0.001 * 0.001 / 3600),
			new UnitConversion.physUnitDescST("nL", CmHelpers.Properties.Resources.PhysUnit_NanoLiterAlt, PhysUnitEnum.PhysUnit_NanoLiterAlt, PhysUnitEnum.PhysUnit_Meter3, 1E-12),
			new UnitConversion.physUnitDescST("nL/min", CmHelpers.Properties.Resources.PhysUnit_NanoLiterAltPerMin, PhysUnitEnum.PhysUnit_NanoLiterAltPerMin, PhysUnitEnum.PhysUnit_Meter3PerSec, 0.001 * 0.001 * 0.001 * 0.001 / 60),
			new UnitConversion.physUnitDescST("nL/s", CmHelpers.Properties.Resources.PhysUnit_NanoLiterAltPerSec, PhysUnitEnum.PhysUnit_NanoLiterAltPerSec, PhysUnitEnum.PhysUnit_Meter3PerSec, 0.001 * 0.001 * 0.001 * 0.001),
			new UnitConversion.physUnitDescST("m°", CmHelpers.Properties.Resources.PhysUnit_M_Degrees, PhysUnitEnum.PhysUnit_M_Degrees, PhysUnitEnum.PhysUnit_Degrees, 0.001),
			new UnitConversion.physUnitDescST("nU", CmHelpers.Properties.Resources.PhysUnit_Nano_U, PhysUnitEnum.PhysUnit_Nano_U, PhysUnitEnum.PhysUnit_Micro_U, 0.001),
			new UnitConversion.physUnitDescST("µU", CmHelpers.Properties.Resources.PhysUnit_Micro_U, PhysUnitEnum.PhysUnit_Micro_U, PhysUnitEnum.PhysUnit_Micro_U, 1),
			new UnitConversion.physUnitDescST("µU/s", CmHelpers.Properties.Resources.PhysUnit_Micro_U_PerSec, PhysUnitEnum.PhysUnit_Micro_U_PerSec, PhysUnitEnum.PhysUnit_Micro_U_PerSec, 1),
			new UnitConversion.physUnitDescST("m/z", CmHelpers.Properties.Resources.PhysUnit_mpz, PhysUnitEnum.PhysUnit_mpz, PhysUnitEnum.PhysUnit_KiloGram, 1.67377e-27),
			new UnitConversion.physUnitDescST("signal", CmHelpers.Properties.Resources.PhysUnit_dc_signal, PhysUnitEnum.PhysUnit_dc_signal, PhysUnitEnum.PhysUnit_dc_signal, 1),
			new UnitConversion.physUnitDescST("signal/s", CmHelpers.Properties.Resources.PhysUnit_dc_slope, PhysUnitEnum.PhysUnit_dc_slope, PhysUnitEnum.PhysUnit_dc_slope, 1),
			new UnitConversion.physUnitDescST("signal/s²", CmHelpers.Properties.Resources.PhysUnit_dc_curve, PhysUnitEnum.PhysUnit_dc_curve, PhysUnitEnum.PhysUnit_dc_curve, 1),
			new UnitConversion.physUnitDescST("mV/pH", CmHelpers.Properties.Resources.PhysUnit_MilliVoltPerpH, PhysUnitEnum.PhysUnit_MilliVoltPerpH, PhysUnitEnum.PhysUnit_MilliVoltPerpH, 1),
			new UnitConversion.physUnitDescST("µl/min²", CmHelpers.Properties.Resources.PhysUnit_MicroLiterPerMin2, PhysUnitEnum.PhysUnit_MicroLiterPerMin2, PhysUnitEnum.PhysUnit_Meter3PerSec2, 0.001 * 0.001 * 0.001 / 3600.0),
			new UnitConversion.physUnitDescST("µL/min²", CmHelpers.Properties.Resources.PhysUnit_MicroLiterAltPerMin2, PhysUnitEnum.PhysUnit_MicroLiterAltPerMin2, PhysUnitEnum.PhysUnit_Meter3PerSec2, 0.001 * 0.001 * 0.001 / 3600.0),
			new UnitConversion.physUnitDescST("mAU/V", CmHelpers.Properties.Resources.PhysUnit_MilliAUPerVolt, PhysUnitEnum.PhysUnit_MilliAUPerVolt, PhysUnitEnum.PhysUnit_MilliAUPerVolt, 1),
			new UnitConversion.physUnitDescST("d", CmHelpers.Properties.Resources.PhysUnit_Day, PhysUnitEnum.PhysUnit_Day, PhysUnitEnum.PhysUnit_Second, 24 * 60.0 * 60),
			new UnitConversion.physUnitDescST("week", CmHelpers.Properties.Resources.PhysUnit_Week, PhysUnitEnum.PhysUnit_Week, PhysUnitEnum.PhysUnit_Second, 7 * 24 * 60.0 * 60),
			new UnitConversion.physUnitDescST("°", CmHelpers.Properties.Resources.PhysUnit_Degrees, PhysUnitEnum.PhysUnit_Degrees, PhysUnitEnum.PhysUnit_Degrees, 1),
			new UnitConversion.physUnitDescST("steps", CmHelpers.Properties.Resources.PhysUnit_Steps, PhysUnitEnum.PhysUnit_Steps, PhysUnitEnum.PhysUnit_Steps, 1),
			new UnitConversion.physUnitDescST("µsteps", CmHelpers.Properties.Resources.PhysUnit_MicroSteps, PhysUnitEnum.PhysUnit_MicroSteps, PhysUnitEnum.PhysUnit_Steps, 0.001),
			new UnitConversion.physUnitDescST("counts/µs", CmHelpers.Properties.Resources.PhysUnit_CountsPerMicroSeconds, PhysUnitEnum.PhysUnit_CountsPerMicroSeconds, PhysUnitEnum.PhysUnit_CountsPerMicroSeconds, 1),
			new UnitConversion.physUnitDescST("ml/stroke", CmHelpers.Properties.Resources.PhysUnit_MilliLiterPerStroke, PhysUnitEnum.PhysUnit_MilliLiterPerStroke, PhysUnitEnum.PhysUnit_MilliLiterPerStroke, 1),
			new UnitConversion.physUnitDescST("mL/stroke", CmHelpers.Properties.Resources.PhysUnit_MilliLiterAltPerStroke, PhysUnitEnum.PhysUnit_MilliLiterAltPerStroke, PhysUnitEnum.PhysUnit_MilliLiterPerStroke, 1),
			new UnitConversion.physUnitDescST("1/GPa", CmHelpers.Properties.Resources.PhysUnit_PerGigaPascal, PhysUnitEnum.PhysUnit_PerGigaPascal, PhysUnitEnum.PhysUnit_PerGigaPascal, 1),
			new UnitConversion.physUnitDescST("mJ", CmHelpers.Properties.Resources.PhysUnit_MilliJoule, PhysUnitEnum.PhysUnit_MilliJoule, PhysUnitEnum.PhysUnit_Joule, 0.001),
			new UnitConversion.physUnitDescST("J", CmHelpers.Properties.Resources.PhysUnit_Joule, PhysUnitEnum.PhysUnit_Joule, PhysUnitEnum.PhysUnit_Joule, 1),
			new UnitConversion.physUnitDescST("kJ", CmHelpers.Properties.Resources.PhysUnit_KiloJoule, PhysUnitEnum.PhysUnit_KiloJoule, PhysUnitEnum.PhysUnit_Joule, 1000),
			new UnitConversion.physUnitDescST("MJ", CmHelpers.Properties.Resources.PhysUnit_MegaJoule, PhysUnitEnum.PhysUnit_MegaJoule, PhysUnitEnum.PhysUnit_Joule, 1000 * 1000),
			new UnitConversion.physUnitDescST("rps", CmHelpers.Properties.Resources.PhysUnit_RevolutionsPerSec, PhysUnitEnum.PhysUnit_RevolutionsPerSec, PhysUnitEnum.PhysUnit_Hertz, 1),
			new UnitConversion.physUnitDescST("°C/hour", CmHelpers.Properties.Resources.PhysUnit_DegreesPerHour, PhysUnitEnum.PhysUnit_DegreesPerHour, PhysUnitEnum.PhysUnit_KelvinPerMinute, 1.0 / 60),
			new UnitConversion.physUnitDescST("°C/s", CmHelpers.Properties.Resources.PhysUnit_DegreesPerSec, PhysUnitEnum.PhysUnit_DegreesPerSec, PhysUnitEnum.PhysUnit_KelvinPerMinute, 60),
			new UnitConversion.physUnitDescST("µS/hour", CmHelpers.Properties.Resources.PhysUnit_Micro_S_PerHour, PhysUnitEnum.PhysUnit_Micro_S_PerHour, PhysUnitEnum.PhysUnit_Micro_S_PerHour, 1.0),
			new UnitConversion.physUnitDescST("µS/s", CmHelpers.Properties.Resources.PhysUnit_Micro_S_PerSec, PhysUnitEnum.PhysUnit_Micro_S_PerSec, PhysUnitEnum.PhysUnit_Micro_S_PerSec, 1.0),
			new UnitConversion.physUnitDescST("µm/s", CmHelpers.Properties.Resources.PhysUnit_Micro_M_PerSec, PhysUnitEnum.PhysUnit_Micro_M_PerSec, PhysUnitEnum.PhysUnit_Micro_M_PerSec, 1.0),
			new UnitConversion.physUnitDescST("/hour", CmHelpers.Properties.Resources.PhysUnit_PerHour, PhysUnitEnum.PhysUnit_PerHour, PhysUnitEnum.PhysUnit_PerHour, 1.0),
			new UnitConversion.physUnitDescST("/s", CmHelpers.Properties.Resources.PhysUnit_PerSec, PhysUnitEnum.PhysUnit_PerSec, PhysUnitEnum.PhysUnit_PerSec, 1.0),
			new UnitConversion.physUnitDescST("2^x * 200 LU", CmHelpers.Properties.Resources.PhysUnit_Log_LU, PhysUnitEnum.PhysUnit_Log_LU, PhysUnitEnum.PhysUnit_Log_LU, 1.0),
			new UnitConversion.physUnitDescST("2^x AU", CmHelpers.Properties.Resources.PhysUnit_Log_AU, PhysUnitEnum.PhysUnit_Log_AU, PhysUnitEnum.PhysUnit_Log_AU, 1.0),
			new UnitConversion.physUnitDescST("Counts", CmHelpers.Properties.Resources.PhysUnit_Counts2, PhysUnitEnum.PhysUnit_Counts2, PhysUnitEnum.PhysUnit_Counts, 1),
			new UnitConversion.physUnitDescST("Drops/h", CmHelpers.Properties.Resources.PhysUnit_DropsPerHour, PhysUnitEnum.PhysUnit_DropsPerHour, PhysUnitEnum.PhysUnit_DropsPerHour, 1),
			new UnitConversion.physUnitDescST("K*min", CmHelpers.Properties.Resources.PhysUnit_KelvinMinute, PhysUnitEnum.PhysUnit_KelvinMinute, PhysUnitEnum.PhysUnit_KelvinMinute, 1),
			new UnitConversion.physUnitDescST("LU/s", CmHelpers.Properties.Resources.PhysUnit_LU_PerSec, PhysUnitEnum.PhysUnit_LU_PerSec, PhysUnitEnum.PhysUnit_LU_PerSec, 1),
			new UnitConversion.physUnitDescST("psi/s", CmHelpers.Properties.Resources.PhysUnit_PsiPerSec, PhysUnitEnum.PhysUnit_PsiPerSec, PhysUnitEnum.PhysUnit_BarPerMinute, 4.136854374),
			new UnitConversion.physUnitDescST("TR", CmHelpers.Properties.Resources.PhysUnit_TR, PhysUnitEnum.PhysUnit_TR, PhysUnitEnum.PhysUnit_TR, 1.0),
			new UnitConversion.physUnitDescST("W*min", CmHelpers.Properties.Resources.PhysUnit_WattMinute, PhysUnitEnum.PhysUnit_WattMinute, PhysUnitEnum.PhysUnit_WattMinute, 1.0),
			new UnitConversion.physUnitDescST("W/(K*s)", CmHelpers.Properties.Resources.PhysUnit_WattPerKelvinSec, PhysUnitEnum.PhysUnit_WattPerKelvinSec, PhysUnitEnum.PhysUnit_WattPerKelvinSec, 1.0),
			new UnitConversion.physUnitDescST("W/K", CmHelpers.Properties.Resources.PhysUnit_WattPerKelvin, PhysUnitEnum.PhysUnit_WattPerKelvin, PhysUnitEnum.PhysUnit_WattPerKelvin, 1.0),
			new UnitConversion.physUnitDescST("bar/min", CmHelpers.Properties.Resources.PhysUnit_BarPerMinute, PhysUnitEnum.PhysUnit_BarPerMinute, PhysUnitEnum.PhysUnit_BarPerMinute, 1.0),
			new UnitConversion.physUnitDescST("bar/s", CmHelpers.Properties.Resources.PhysUnit_BarPerSec, PhysUnitEnum.PhysUnit_BarPerSec, PhysUnitEnum.PhysUnit_BarPerMinute, 60),
			new UnitConversion.physUnitDescST("counts/hour", CmHelpers.Properties.Resources.PhysUnit_CountsPerHour, PhysUnitEnum.PhysUnit_CountsPerHour, PhysUnitEnum.PhysUnit_CountsPerHour, 1),
			new UnitConversion.physUnitDescST("cts", CmHelpers.Properties.Resources.PhysUnit_Cts, PhysUnitEnum.PhysUnit_Cts, PhysUnitEnum.PhysUnit_Cts, 1),
			new UnitConversion.physUnitDescST("cts/µs", CmHelpers.Properties.Resources.PhysUnit_CtsPerMicrosec, PhysUnitEnum.PhysUnit_CtsPerMicrosec, PhysUnitEnum.PhysUnit_CtsPerMicrosec, 1),
			new UnitConversion.physUnitDescST("days", CmHelpers.Properties.Resources.PhysUnit_Days, PhysUnitEnum.PhysUnit_Days, PhysUnitEnum.PhysUnit_Second, 24 * 60.0 * 60),
			new UnitConversion.physUnitDescST("drops/hour", CmHelpers.Properties.Resources.PhysUnit_DropsPerHour2, PhysUnitEnum.PhysUnit_DropsPerHour2, PhysUnitEnum.PhysUnit_DropsPerHour, 1),
			new UnitConversion.physUnitDescST("hours", CmHelpers.Properties.Resources.PhysUnit_Hours, PhysUnitEnum.PhysUnit_Hours, PhysUnitEnum.PhysUnit_Hours, 1),
			new UnitConversion.physUnitDescST("mAU/hour", CmHelpers.Properties.Resources.PhysUnit_MilliAuPerHour, PhysUnitEnum.PhysUnit_MilliAuPerHour, PhysUnitEnum.PhysUnit_MilliAuPerHour, 1),
			new UnitConversion.physUnitDescST("mAU/s", CmHelpers.Properties.Resources.PhysUnit_MilliAuPerSec, PhysUnitEnum.PhysUnit_MilliAuPerSec, PhysUnitEnum.PhysUnit_MilliAuPerSec, 1),
			new UnitConversion.physUnitDescST("mN", CmHelpers.Properties.Resources.PhysUnit_MilliNewton, PhysUnitEnum.PhysUnit_MilliNewton, PhysUnitEnum.PhysUnit_MilliNewton, 1.0),
			new UnitConversion.physUnitDescST("meq/col", CmHelpers.Properties.Resources.PhysUnit_MeqPerCol, PhysUnitEnum.PhysUnit_MeqPerCol, PhysUnitEnum.PhysUnit_MeqPerCol, 1.0),
			new UnitConversion.physUnitDescST("nRIU/s", CmHelpers.Properties.Resources.PhysUnit_NanoRiuPerSec, PhysUnitEnum.PhysUnit_NanoRiuPerSec, PhysUnitEnum.PhysUnit_NanoRiuPerSec, 1.0),
			new UnitConversion.physUnitDescST("nl/bar", CmHelpers.Properties.Resources.PhysUnit_NanoLiterPerBar, PhysUnitEnum.PhysUnit_NanoLiterPerBar, PhysUnitEnum.PhysUnit_NanoLiterPerBar, 1.0),
			new UnitConversion.physUnitDescST("mC", CmHelpers.Properties.Resources.PhysUnit_MilliCoulomb, PhysUnitEnum.PhysUnit_MilliCoulomb, PhysUnitEnum.PhysUnit_Coulomb, 0.001),
			new UnitConversion.physUnitDescST("°C/min", CmHelpers.Properties.Resources.PhysUnit_DegreesPerMinute, PhysUnitEnum.PhysUnit_DegreesPerMinute, PhysUnitEnum.PhysUnit_KelvinPerMinute, 1),
			new UnitConversion.physUnitDescST("atm", CmHelpers.Properties.Resources.PhysUnit_Atm, PhysUnitEnum.PhysUnit_Atm, PhysUnitEnum.PhysUnit_Pascal, 101325),
			new UnitConversion.physUnitDescST("kohm", CmHelpers.Properties.Resources.PhysUnit_KiloOhm, PhysUnitEnum.PhysUnit_KiloOhm, PhysUnitEnum.PhysUnit_Ohm, 1000.0),
			new UnitConversion.physUnitDescST("1/cm", CmHelpers.Properties.Resources.PhysUnit_PerCentimeter, PhysUnitEnum.PhysUnit_PerCentimeter, PhysUnitEnum.PhysUnit_PerCentimeter, 1.0),
			new UnitConversion.physUnitDescST("mS/cm", CmHelpers.Properties.Resources.PhysUnit_MilliSiemensPerCentimeter, PhysUnitEnum.PhysUnit_MilliSiemensPerCentimeter, PhysUnitEnum.PhysUnit_MilliSiemensPerCentimeter, 1.0),
			new UnitConversion.physUnitDescST("kPa/min", CmHelpers.Properties.Resources.PhysUnit_KiloPascalPerMinute, PhysUnitEnum.PhysUnit_KiloPascalPerMinute, PhysUnitEnum.PhysUnit_BarPerMinute, 0.01),
			new UnitConversion.physUnitDescST("fA", CmHelpers.Properties.Resources.PhysUnit_FemtoAmpere, PhysUnitEnum.PhysUnit_FemtoAmpere, PhysUnitEnum.PhysUnit_Ampere, 0.001 * 0.001 * 0.001 * 0.001 * 0.001),
			new UnitConversion.physUnitDescST("K/min", CmHelpers.Properties.Resources.PhysUnit_KelvinPerMinute, PhysUnitEnum.PhysUnit_KelvinPerMinute, PhysUnitEnum.PhysUnit_KelvinPerMinute, 1),
			new UnitConversion.physUnitDescST("mW", CmHelpers.Properties.Resources.PhysUnit_MilliWatt, PhysUnitEnum.PhysUnit_MilliWatt, PhysUnitEnum.PhysUnit_Watt, 0.001),
			new UnitConversion.physUnitDescST("psi/min", CmHelpers.Properties.Resources.PhysUnit_PsiPerMinute, PhysUnitEnum.PhysUnit_PsiPerMinute, PhysUnitEnum.PhysUnit_BarPerMinute, 0.0689475729),
			new UnitConversion.physUnitDescST("mmHg", CmHelpers.Properties.Resources.PhysUnit_mmHg, PhysUnitEnum.PhysUnit_mmHg, PhysUnitEnum.PhysUnit_Pascal, 133.322368),
			new UnitConversion.physUnitDescST("kV", CmHelpers.Properties.Resources.PhysUnit_KiloVolt, PhysUnitEnum.PhysUnit_KiloVolt, PhysUnitEnum.PhysUnit_Volt, 1000.0),
			new UnitConversion.physUnitDescST("cm³", CmHelpers.Properties.Resources.PhysUnit_Centimeter3, PhysUnitEnum.PhysUnit_Centimeter3, PhysUnitEnum.PhysUnit_Meter3, 0.001 * 0.001),
			new UnitConversion.physUnitDescST("l/min", CmHelpers.Properties.Resources.PhysUnit_LiterPerMin, PhysUnitEnum.PhysUnit_LiterPerMin, PhysUnitEnum.PhysUnit_Meter3PerSec, 0.001 / 60.0),
			new UnitConversion.physUnitDescST("L/min", CmHelpers.Properties.Resources.PhysUnit_LiterAltPerMin, PhysUnitEnum.PhysUnit_LiterAltPerMin, PhysUnitEnum.PhysUnit_Meter3PerSec, 0.001 / 60.0),
			new UnitConversion.physUnitDescST("mbar", CmHelpers.Properties.Resources.PhysUnit_MilliBar, PhysUnitEnum.PhysUnit_MilliBar, PhysUnitEnum.PhysUnit_Pascal, 100),
			new UnitConversion.physUnitDescST("eq", CmHelpers.Properties.Resources.PhysUnit_Equivalents, PhysUnitEnum.PhysUnit_Equivalents, PhysUnitEnum.PhysUnit_MilliEquivalents, 1000.0),
			new UnitConversion.physUnitDescST("meq", CmHelpers.Properties.Resources.PhysUnit_MilliEquivalents, PhysUnitEnum.PhysUnit_MilliEquivalents, PhysUnitEnum.PhysUnit_MilliEquivalents, 1),
			new UnitConversion.physUnitDescST("µeq", CmHelpers.Properties.Resources.PhysUnit_MicroEquivalents, PhysUnitEnum.PhysUnit_MicroEquivalents, PhysUnitEnum.PhysUnit_MilliEquivalents, 0.001),
			new UnitConversion.physUnitDescST("kcounts/s", CmHelpers.Properties.Resources.PhysUnit_KiloCountsPerSecond, PhysUnitEnum.PhysUnit_KiloCountsPerSecond, PhysUnitEnum.PhysUnit_CountsPerSec, 1000.0),
			new UnitConversion.physUnitDescST("Mcounts/s", CmHelpers.Properties.Resources.PhysUnit_MegaCountsPerSecond, PhysUnitEnum.PhysUnit_MegaCountsPerSecond, PhysUnitEnum.PhysUnit_CountsPerSec, 1000.0 * 1000.0),
			new UnitConversion.physUnitDescST("nm/s", CmHelpers.Properties.Resources.PhysUnit_NanoMeterPerSecond, PhysUnitEnum.PhysUnit_NanoMeterPerSecond, PhysUnitEnum.PhysUnit_MeterPerSec, 0.001 * 0.001 * 0.001),
			new UnitConversion.physUnitDescST("MPa/min", CmHelpers.Properties.Resources.PhysUnit_MegaPascalPerMinute, PhysUnitEnum.PhysUnit_MPaPerMinute, PhysUnitEnum.PhysUnit_BarPerMinute, 10.0)
		};

		/// <summary>
		/// One row of the unit table. It is a mutable value type with public fields, so copying a
		/// row out of the array gives an independent copy, while writing through the array index
		/// edits the stored row.
		/// </summary>
		public struct physUnitDescST
		{
			/// <summary>
			/// The argument order is symbol first, localized name second, then the unit, its base
			/// and the factor. Swapping the first two would make PhysUnitName return symbols and
			/// PhysUnitFindLatin match localized text.
			/// </summary>
			public physUnitDescST(string latin, string strRes, UnitConversion.PhysUnitEnum id, UnitConversion.PhysUnitEnum bse, double factor)
			{
				this.m_latin = latin;
				this.m_strRes = strRes;
				this.m_id = id;
				this.m_base = bse;
				this.m_factor = factor;
			}

			/// <summary>
			/// Short symbol such as "mL/min", returned by PhysUnitLatin and matched exactly by
			/// PhysUnitFindLatin. Several rows differ only by letter case, such as "ml/min" and
			/// "mL/min", and each keeps its own enum value.
			/// </summary>
			public string m_latin;
			/// <summary>
			/// Localized display name taken from the resources, returned by PhysUnitName and
			/// matched by PhysUnitFindName.
			/// </summary>
			public string m_strRes;
			/// <summary>
			/// The unit this row describes. It equals the row's position in g_theUnitDesc, which
			/// the index-based lookups depend on.
			/// </summary>
			public UnitConversion.PhysUnitEnum m_id;
			/// <summary>
			/// Unit this row converts into. In this table each base row points to itself with
			/// factor 1 (Pascal, Second, Kelvin and the rest), so a value already in a base passes
			/// through unchanged. PhysUnitIsConvertible compares this field only.
			/// </summary>
			public UnitConversion.PhysUnitEnum m_base;
			/// <summary>
			/// Multiplier from this unit into m_base, so value × m_factor gives the value in the
			/// base. For bar it is 100000, so 2.5 bar is 250000 Pa. For °C/hour it is 1/60, so 60
			/// °C/hour is 1 K/min.
			/// </summary>
			public double m_factor;
		}

		/// <summary>
		/// Unit identifiers. Members up to PhysUnit_Last take consecutive values from 0, one per
		/// table row. Every member after it is given an explicit value equal to an earlier member,
		/// so the aliases add names without adding rows or moving PhysUnit_Last.
		/// </summary>
		public enum PhysUnitEnum
		{
			/// <summary>
			/// Value 0. Row 0 is the fallback for out-of-range input in the name, symbol, base and
			/// absolute conversion methods. It is also default(PhysUnitEnum), the value of an
			/// unassigned field of this type.
			/// </summary>
			PhysUnit_Unknown,
			PhysUnit_Kelvin,
			/// <summary>
			/// Celsius and Fahrenheit are the only units special-cased by value in the absolute
			/// conversion switches. Both use Kelvin as their base.
			/// </summary>
			PhysUnit_Celsius,
			PhysUnit_Fahrenheit,
			PhysUnit_Meter3,
			PhysUnit_Liter,
			PhysUnit_MilliLiter,
			PhysUnit_MicroLiter,
			PhysUnit_Meter3PerSec,
			PhysUnit_MicroLiterPerMin,
			PhysUnit_MicroLiterPerSec,
			PhysUnit_MilliLiterPerMin,
			/// <summary>
			/// Row 12, symbol "hours", 3600 s. PhysUnit_Hours further down carries the same symbol
			/// but is its own base with factor 1, so the two do not convert into each other.
			/// </summary>
			PhysUnit_Hour,
			PhysUnit_Minute,
			PhysUnit_Second,
			PhysUnit_MilliSecond,
			PhysUnit_MicroSecond,
			PhysUnit_MeterPerSec,
			PhysUnit_MilliMeterPerSec,
			PhysUnit_Ampere,
			PhysUnit_MilliAmpere,
			PhysUnit_MicroAmpere,
			PhysUnit_NanoAmpere,
			PhysUnit_PicoAmpere,
			PhysUnit_Siemens,
			PhysUnit_MilliSiemens,
			PhysUnit_MicroSiemens,
			PhysUnit_NanoSiemens,
			PhysUnit_Coulomb,
			PhysUnit_MicroCoulomb,
			PhysUnit_NanoCoulomb,
			PhysUnit_PerKelvin,
			PhysUnit_PercentPerCelsius,
			PhysUnit_Meter,
			PhysUnit_MilliMeter,
			PhysUnit_MicroMeter,
			PhysUnit_NanoMeter,
			PhysUnit_Angstroem,
			PhysUnit_Counts,
			PhysUnit_CountsPerSec,
			PhysUnit_RIU,
			PhysUnit_MicroRIU,
			PhysUnit_NanoRIU,
			PhysUnit_RIUPerVolt,
			PhysUnit_MicroRIUPerVolt,
			PhysUnit_Pascal,
			PhysUnit_KiloPascal,
			PhysUnit_Bar,
			PhysUnit_MegaPascal,
			PhysUnit_Psi,
			/// <summary>
			/// Dimensionless base. PhysUnit_Percent converts into it with factor 0.01, so 50 %
			/// becomes 0.5, and aliases such as Efficiency and ArbitraryUnit share this value.
			/// </summary>
			PhysUnit_None,
			PhysUnit_Percent,
			PhysUnit_PerPascal,
			PhysUnit_PerMegaBar,
			PhysUnit_Hertz,
			PhysUnit_KiloHertz,
			PhysUnit_MegaHertz,
			PhysUnit_Volt,
			PhysUnit_MilliVolt,
			PhysUnit_MicroVolt,
			PhysUnit_Watt,
			PhysUnit_AU,
			PhysUnit_MilliAU,
			PhysUnit_MicroAU,
			PhysUnit_KiloGram,
			PhysUnit_Gram,
			PhysUnit_AtomicMass,
			PhysUnit_MolPerMeter3,
			/// <summary>
			/// Converts into mol/m³ with factor 1.0, since one millimolar equals one mole per cubic
			/// metre.
			/// </summary>
			PhysUnit_MilliMolar,
			PhysUnit_RIUPerSec,
			PhysUnit_NanoRIUPerHour,
			PhysUnit_KiloGramPerMeter3,
			PhysUnit_GramPerMilliLiter,
			PhysUnit_Meter3PerSec2,
			PhysUnit_MilliLiterPerMin2,
			PhysUnit_RevolutionsPerMin,
			PhysUnit_MilliLiterPerHour,
			PhysUnit_Inch,
			PhysUnit_CentiMeter,
			PhysUnit_FU,
			PhysUnit_LU,
			PhysUnit_Ohm,
			PhysUnit_CentiMeterPerSec,
			PhysUnit_NanoLiter,
			PhysUnit_NanoLiterPerMin,
			PhysUnit_NanoLiterPerSec,
			PhysUnit_LiterAlt,
			PhysUnit_MilliLiterAlt,
			PhysUnit_MicroLiterAlt,
			PhysUnit_MicroLiterAltPerMin,
			PhysUnit_MicroLiterAltPerSec,
			PhysUnit_MilliLiterAltPerMin,
			PhysUnit_GramPerMilliLiterAlt,
			PhysUnit_MilliLiterAltPerMin2,
			PhysUnit_MilliLiterAltPerHour,
			PhysUnit_NanoLiterAlt,
			PhysUnit_NanoLiterAltPerMin,
			PhysUnit_NanoLiterAltPerSec,
			PhysUnit_M_Degrees,
			PhysUnit_Nano_U,
			PhysUnit_Micro_U,
			PhysUnit_Micro_U_PerSec,
			PhysUnit_mpz,
			PhysUnit_dc_signal,
			PhysUnit_dc_slope,
			PhysUnit_dc_curve,
			PhysUnit_MilliVoltPerpH,
			PhysUnit_MicroLiterPerMin2,
			PhysUnit_MicroLiterAltPerMin2,
			PhysUnit_MilliAUPerVolt,
			PhysUnit_Day,
			PhysUnit_Week,
			PhysUnit_Degrees,
			PhysUnit_Steps,
			PhysUnit_MicroSteps,
			PhysUnit_CountsPerMicroSeconds,
			PhysUnit_MilliLiterPerStroke,
			PhysUnit_MilliLiterAltPerStroke,
			PhysUnit_PerGigaPascal,
			PhysUnit_MilliJoule,
			PhysUnit_Joule,
			PhysUnit_KiloJoule,
			PhysUnit_MegaJoule,
			PhysUnit_RevolutionsPerSec,
			PhysUnit_DegreesPerHour,
			PhysUnit_DegreesPerSec,
			PhysUnit_Micro_S_PerHour,
			PhysUnit_Micro_S_PerSec,
			PhysUnit_Micro_M_PerSec,
			PhysUnit_PerHour,
			PhysUnit_PerSec,
			PhysUnit_Log_LU,
			PhysUnit_Log_AU,
			/// <summary>
			/// Shares base PhysUnit_Counts with factor 1 and differs from it only by its
			/// capitalized symbol "Counts".
			/// </summary>
			PhysUnit_Counts2,
			PhysUnit_DropsPerHour,
			PhysUnit_KelvinMinute,
			PhysUnit_LU_PerSec,
			/// <summary>
			/// Its factor into bar/min follows from 0.0689475729 bar per psi × 60 s per minute ≈
			/// 4.1369. So 1 psi/s becomes about 4.14 bar/min.
			/// </summary>
			PhysUnit_PsiPerSec,
			PhysUnit_TR,
			PhysUnit_WattMinute,
			PhysUnit_WattPerKelvinSec,
			PhysUnit_WattPerKelvin,
			PhysUnit_BarPerMinute,
			PhysUnit_BarPerSec,
			PhysUnit_CountsPerHour,
			PhysUnit_Cts,
			PhysUnit_CtsPerMicrosec,
			PhysUnit_Days,
			PhysUnit_DropsPerHour2,
			PhysUnit_Hours,
			PhysUnit_MilliAuPerHour,
			PhysUnit_MilliAuPerSec,
			PhysUnit_MilliNewton,
			PhysUnit_MeqPerCol,
			PhysUnit_NanoRiuPerSec,
			PhysUnit_NanoLiterPerBar,
			PhysUnit_MilliCoulomb,
			PhysUnit_DegreesPerMinute,
			PhysUnit_Atm,
			PhysUnit_KiloOhm,
			PhysUnit_PerCentimeter,
			PhysUnit_MilliSiemensPerCentimeter,
			PhysUnit_KiloPascalPerMinute,
			PhysUnit_FemtoAmpere,
			/// <summary>
			/// Base for °C/hour (factor 1/60), °C/s (factor 60) and °C/min (factor 1). Temperature
			/// rates carry no offset, so both the absolute and the Diff conversions treat them the
			/// same.
			/// </summary>
			PhysUnit_KelvinPerMinute,
			PhysUnit_MilliWatt,
			PhysUnit_PsiPerMinute,
			PhysUnit_mmHg,
			PhysUnit_KiloVolt,
			PhysUnit_Centimeter3,
			PhysUnit_LiterPerMin,
			PhysUnit_LiterAltPerMin,
			PhysUnit_MilliBar,
			/// <summary>
			/// Converts into PhysUnit_MilliEquivalents with factor 1000, so 0.5 eq becomes 500 meq,
			/// and PhysUnit_MicroEquivalents uses 0.001 into the same base.
			/// </summary>
			PhysUnit_Equivalents,
			PhysUnit_MilliEquivalents,
			PhysUnit_MicroEquivalents,
			PhysUnit_KiloCountsPerSecond,
			PhysUnit_MegaCountsPerSecond,
			PhysUnit_NanoMeterPerSecond,
			/// <summary>
			/// Last real unit, value 179, matching the final table row, which converts MPa/min into
			/// bar/min with factor 10.
			/// </summary>
			PhysUnit_MPaPerMinute,
			/// <summary>
			/// Sentinel equal to 180, the number of units and of table rows. The range checks
			/// compare against it, and the lookup loops use the same count.
			/// </summary>
			PhysUnit_Last,
			// other names of units above, as some parts call them
			puMilliVolt = PhysUnit_MilliVolt,
			// the IC driver and configuration parts (024, 098) name these units so
			NotDefined = PhysUnit_Unknown,
			pounds_per_square_inch = PhysUnit_Psi,
			megapascals = PhysUnit_MegaPascal,
			bar = PhysUnit_Bar,
			atmosphere = PhysUnit_Atm,
			millimetres_of_mercury_column = PhysUnit_mmHg,
			millilitre_per_minute = PhysUnit_MilliLiterPerMin,
			microlitre_per_minute = PhysUnit_MicroLiterPerMin,
			MicroSiemens = PhysUnit_MicroSiemens,
			NanoAmpere = PhysUnit_NanoAmpere,
			MicroAmpere = PhysUnit_MicroAmpere,
			PicoAmpere = PhysUnit_PicoAmpere,
			ArbitraryUnit = PhysUnit_None,
			Hertz = PhysUnit_Hertz,
			PC = PhysUnit_Percent,
			Micromho_cm = PhysUnit_MicroSiemens,
			Minutes = PhysUnit_Minute,
			MinutesShort = PhysUnit_Minute,
			Volume = PhysUnit_MilliLiter,
			Capacity = PhysUnit_MicroEquivalents,
			Length = PhysUnit_MilliMeter,
			ParticleSize = PhysUnit_MicroMeter,
			Efficiency = PhysUnit_None,
			mLperMin = PhysUnit_MilliLiterPerMin,
			barAbs = PhysUnit_Bar,
			microLiter = PhysUnit_MicroLiter,
			DegC = PhysUnit_Celsius,
			// names the extraction-module driver (091) uses
			PHYS_UNIT_ID_PSI = PhysUnit_Psi,
			PSI = PhysUnit_Psi,
			psi = PhysUnit_Psi,
			PHYS_UNIT_ID_MPA = PhysUnit_MegaPascal,
			MPA = PhysUnit_MegaPascal,
			PHYS_UNIT_ID_BAR = PhysUnit_Bar,
			PHYS_UNIT_ID_kPa = PhysUnit_KiloPascal,
			Temperature = PhysUnit_Celsius,
			pu_Celsius = PhysUnit_Celsius,
			TIME_MS = PhysUnit_MilliSecond,
			pu_Second = PhysUnit_Second,
			pu_Minute = PhysUnit_Minute,
			MicroLiter = PhysUnit_MicroLiter,
			UL = PhysUnit_MicroLiter,
			VolumeSmall = PhysUnit_MilliLiter,
			pu_Milliliter = PhysUnit_MilliLiter,
			microLitersPerMinute = PhysUnit_MicroLiterPerMin,
			pu_MilliliterPerMinute = PhysUnit_MilliLiterPerMin,
			// names the pump driver (071) uses; its pump unit (Default) is bar
			Default = PhysUnit_Bar,
			PhysUnitMin = PhysUnit_Minute,
			PhysUnitMl = PhysUnit_MilliLiter,
			PhysUnitSec = PhysUnit_Second,
			compat_PhysUnitCompressibility = PhysUnit_None,
			// names the GC driver (040) uses
			Celsius = PhysUnit_Celsius,
			Second = PhysUnit_Second,
			Time = PhysUnit_Second,
			V = PhysUnit_Volt,
			PU_MV = PhysUnit_MilliVolt,
			mlPermin = PhysUnit_MilliLiterPerMin,
			RotationalSpeed = PhysUnit_RevolutionsPerMin,
			DriverBits = PhysUnit_Counts,
			PHYSUNITS_MICROLITER = PhysUnit_MicroLiter,
			PHYSUNITS_TENTHS_OF_MICROLITER = PhysUnit_MicroLiter,
			PHYSUNITS_SECONDS = PhysUnit_Second,
			// names the pump configuration controls (010) use: FindLatin's "not found", and gauge bar
			NoUnit = PhysUnit_Unknown,
			BarG = PhysUnit_Bar,
			// names the diode-array detector driver (073) uses
			UnitUnknown = PhysUnit_Unknown,
			Nm = PhysUnit_NanoMeter,
			nanometer = PhysUnit_NanoMeter,
			UC_NM = PhysUnit_NanoMeter,
			PU_NANOMETERS = PhysUnit_NanoMeter,
			UC_PhysUnitSeconds = PhysUnit_Second,
			PHYSUNIT_seconds = PhysUnit_Second,
			Seconds = PhysUnit_Second,
			peUnitSeconds = PhysUnit_Second,
			Millisecond = PhysUnit_MilliSecond,
			PU_MINUTES = PhysUnit_Minute,
			UC_PhysUnitDays = PhysUnit_Day,
			mV = PhysUnit_MilliVolt,
			UC_PhysUnitVolt = PhysUnit_Volt,
			PHYSUNIT_PERCENT = PhysUnit_Percent,
			Percent = PhysUnit_Percent,
			PU_PERCENTSCALE = PhysUnit_Percent,
			UC_PhysUnitAU = PhysUnit_AU,
			AbsorbanceUnit = PhysUnit_AU,
			PU_ABSORBANCE = PhysUnit_AU,
			PU = PhysUnit_AU,
			ACTID_AU = PhysUnit_AU, // the fluorescence detector's configuration (008)
			// names the library of the Vanquish driver family (042) uses
			PU_BRIGHTNESS = PhysUnit_Percent,
			time_s = PhysUnit_Second,
			psec = PhysUnit_Second,
			count = PhysUnit_Counts,
			p_orel = PhysUnit_None,
			degC = PhysUnit_Celsius,
			TEMP_C = PhysUnit_Celsius,
			kCentigrade = PhysUnit_Celsius,
			PHYSUNIT_degulcelsius = PhysUnit_Celsius,
			PhysUnit_Temperature_DegreeCelsius = PhysUnit_Celsius,
			PhysUnit_Temperature_Kelvin = PhysUnit_Kelvin,
			PHYSUNIT_degulcels_1 = PhysUnit_PercentPerCelsius,
			PHYSUNIT_ohm = PhysUnit_Ohm,
			PhysUnit_Resistance_Ohm = PhysUnit_Ohm,
			PhysUnit_Resistance_KiloOhm = PhysUnit_KiloOhm,
			PHYSUNIT_microS = PhysUnit_MicroSiemens,
			PHYSUNIT_microSPERcm = PhysUnit_MicroSiemens,
			PHYSUNIT_milliSPERcm = PhysUnit_MilliSiemensPerCentimeter,
			PHYSUNIT_conductivity = PhysUnit_MilliSiemensPerCentimeter,
			/// <summary>
			/// A new real unit goes before PhysUnit_Last, which raises the sentinel. Its row goes
			/// at the same position in g_theUnitDesc, and the 180 bound in the two lookup loops
			/// must match the new count.
			/// </summary>
			PHYSUNIT_uL = PhysUnit_MicroLiter
		}
	}
}
