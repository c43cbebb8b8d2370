/*
 * Checks the unit table and the conversions built on it. Each enum value maps to a row whose
 * symbol and localized name lead back to the value, and a row's factor and offset take a value to
 * its base unit and back. Pairs of units with different bases are refused. Out-of-range enum
 * values and unmatched names resolve to the Unknown row, and the string form of TryConvert then
 * either passes the value through or fails, depending on which side is unknown. The difference
 * conversions use the same factors without the temperature offsets.
 */
using System;
using Mivotor.Common;
using Xunit;
using Unit = Mivotor.Common.PhysicalUnits.Unit;

namespace Parts.Tests
{
    // Part 079: the physical-unit table, conversions through the base unit and unit names.
    public class PhysicalUnitsTests
    {
        [Fact]
        public void Table_HasOneRowPerUnitInEnumOrder()
        {
            // a row at the wrong index, or a missing row (read as the "???" fallback), breaks the round trip
            foreach (Unit unit in Enum.GetValues(typeof(Unit)))
            {
                // Last has no row of its own, so its name is the Unknown row's symbol and looking
                // it up would give Unknown, not Last.
                if (unit != Unit.Last)
                    Assert.Equal(unit, PhysicalUnits.FindForNonLocalizedName(PhysicalUnits.GetNonLocalizedName(unit)));
            }
            // no row beyond the enum: Last already falls back to the Unknown row
            Assert.Equal("???", PhysicalUnits.GetNonLocalizedName(Unit.Last));
        }

        [Fact]
        public void LocalizedNames_ComeFromTheResourcesAndIdentifyEachUnit()
        {
            foreach (Unit unit in Enum.GetValues(typeof(Unit)))
            {
                // None is left out as well, so nothing here requires it to have a non-empty or
                // unique localized name.
                if (unit == Unit.Last || unit == Unit.None)
                    continue;
                // Passing the unit's name as the message identifies which row failed.
                Assert.False(string.IsNullOrEmpty(PhysicalUnits.GetLocalizedName(unit)), unit.ToString());
                Assert.Equal(unit, PhysicalUnits.FindForLocalizedName(PhysicalUnits.GetLocalizedName(unit)));
            }
        }

        [Fact]
        public void Convert_GoesThroughTheBaseUnit()
        {
            // 1 ml/min is 1e-6 m³ per 60 s in the base unit, and 1e-6 / 60 read back in µl/min is
            // 1000.
            Assert.Equal(1000, PhysicalUnits.Convert(Unit.MilliLiterPerMin, Unit.MicroLiterPerMin, 1), 9);
            Assert.Equal(Unit.Meter3PerSec, PhysicalUnits.GetBase(Unit.MilliLiterPerMin));
            // 3 ml/min is 3e-6 m³ / 60 s, which is 5e-8 m³/s. A precision of 9 decimals would pass
            // any value below 5e-10, so this check uses an absolute tolerance instead.
            Assert.Equal(5e-8, PhysicalUnits.ConvertToBase(Unit.MilliLiterPerMin, 3), 1e-20);
            Assert.Equal(3, PhysicalUnits.ConvertFromBase(Unit.MilliLiterPerMin, 5e-8), 9);
        }

        [Fact]
        public void Convert_AppliesTemperatureOffsetsInBothDirections()
        {
            // 100 °C goes to 373.15 K in the base unit and from there to 212 °F.
            Assert.Equal(212, PhysicalUnits.Convert(Unit.Celsius, Unit.Fahrenheit, 100), 9);
            Assert.Equal(100, PhysicalUnits.Convert(Unit.Fahrenheit, Unit.Celsius, 212), 9);
            // The Celsius row's offset of 273.15 takes 25 to 298.15 in Kelvin.
            Assert.Equal(298.15, PhysicalUnits.ConvertToBase(Unit.Celsius, 25), 9);
            // Kelvin shares base and factor with Celsius, so only the offset tells them apart
            Assert.Equal(-273.15, PhysicalUnits.Convert(Unit.Kelvin, Unit.Celsius, 0), 9);
            Assert.True(PhysicalUnits.TryConvert(Unit.Kelvin, Unit.Fahrenheit, 373.15, out double f));
            Assert.Equal(212, f, 9);
        }

        [Fact]
        public void Convert_PassesUnitsWithTheSameBaseAndFactorUnchanged()
        {
            // 7.7 * 1e-6 / 1e-6 is not 7.7 in doubles, so only the shortcut returns it exactly
            Assert.Equal(7.7, PhysicalUnits.Convert(Unit.MilliLiter, Unit.MilliLiterAlt, 7.7));
            // TryConvert takes the same shortcut and reports success.
            Assert.True(PhysicalUnits.TryConvert(Unit.MilliLiter, Unit.MilliLiterAlt, 7.7, out double result));
            Assert.Equal(7.7, result);
        }

        [Fact]
        public void DerivedUnits_HaveTheFactorsOfTheirDefinitions()
        {
            // 1 cm³ and 1 ml have the same factor to m³.
            Assert.Equal(1, PhysicalUnits.Convert(Unit.Centimeter3, Unit.MilliLiter, 1), 9);
            // This check is compared to only 4 decimals.
            Assert.Equal(60, PhysicalUnits.Convert(Unit.RevolutionsPerSec, Unit.RevolutionsPerMin, 1), 4);
            // 1 g/ml is 1e-3 kg per 1e-6 m³, which is 1000 kg/m³.
            Assert.Equal(1000, PhysicalUnits.Convert(Unit.GramPerMilliLiter, Unit.KiloGramPerMeter3, 1), 9);
            // per hour or per minute squared is a division by 3600
            Assert.Equal(1, PhysicalUnits.ConvertToBase(Unit.MilliLiterPerMin2, 3.6e9), 9);
            // 3.6e12 µl/min² is 3.6e12 × 1e-9 m³ / 3600 s², which is 1. The nano-per-hour row
            // below uses the same arithmetic.
            Assert.Equal(1, PhysicalUnits.ConvertToBase(Unit.MicroLiterPerMin2, 3.6e12), 9);
            Assert.Equal(1, PhysicalUnits.ConvertToBase(Unit.NanoRIUPerHour, 3.6e12), 9);
        }

        [Fact]
        public void UnitsWithDifferentBases_AreRejected()
        {
            // Litres and seconds have different bases, so every conversion call below refuses
            // them.
            Assert.False(PhysicalUnits.IsConvertible(Unit.MilliLiter, Unit.Second));
            Assert.Throws<ArgumentException>(() => PhysicalUnits.Convert(Unit.MilliLiter, Unit.Second, 5));
            Assert.Throws<ArgumentException>(() => PhysicalUnits.PhysUnitConvertDiff(Unit.MilliLiter, Unit.Second, 5));
            Assert.False(PhysicalUnits.TryConvert(Unit.MilliLiter, Unit.Second, 5, out double result));
            // A failed TryConvert hands back the input value unchanged, not zero.
            Assert.Equal(5, result);
            // Unknown is refused by TryConvert even though it is "convertible" to itself
            Assert.True(PhysicalUnits.IsConvertible(Unit.Unknown, Unit.Unknown));
            Assert.False(PhysicalUnits.TryConvert(Unit.Unknown, Unit.Unknown, 5, out result));
        }

        [Fact]
        public void OutOfRangeUnits_FallBackToTheUnknownRow()
        {
            // Both -1 and 999 read the Unknown row. Its factor must be 1 with no offset, since 5
            // comes back unchanged.
            Assert.Equal(Unit.Unknown, PhysicalUnits.GetBase((Unit)(-1)));
            Assert.Equal(5, PhysicalUnits.ConvertToBase((Unit)999, 5));
            // Last resolves to the Unknown row, so it shares Unknown's base.
            Assert.True(PhysicalUnits.IsConvertible(Unit.Unknown, Unit.Last));
        }

        [Fact]
        public void TryConvert_Strings_ResolvesSymbolsAndLocalizedNames()
        {
            // Both texts are symbols: 2 ml/min is 2000 µl/min.
            Assert.True(PhysicalUnits.TryConvert("ml/min", "µl/min", 2, out double result));
            Assert.Equal(2000, result, 9);
            // One text is a localized name and the other a symbol, so the string overload looks
            // each text up both ways.
            Assert.True(PhysicalUnits.TryConvert("degree Celsius", "K", 0, out result));
            Assert.Equal(273.15, result, 9);
        }

        [Fact]
        public void TryConvert_Strings_KeepsTheValueWhenAUnitTextIsEmptyOrUnknown()
        {
            double result;
            // An empty or null unit text counts as success and leaves the value as it was.
            Assert.True(PhysicalUnits.TryConvert("", "ml", 5, out result));
            Assert.Equal(5, result);
            Assert.True(PhysicalUnits.TryConvert("ml", null, 5, out result));
            Assert.Equal(5, result);
            // Two unresolved texts are also accepted unchanged.
            Assert.True(PhysicalUnits.TryConvert("furlong", "furlong", 5, out result));
            Assert.Equal(5, result);
            // an unknown target is accepted unconverted, an unknown source is a failure
            Assert.True(PhysicalUnits.TryConvert("ml", "furlong", 5, out result));
            Assert.Equal(5, result);
            Assert.False(PhysicalUnits.TryConvert("furlong", "ml", 5, out result));
            Assert.Equal(5, result);
            // units that resolve but do not share a base
            Assert.False(PhysicalUnits.TryConvert("ml", "s", 5, out result));
        }

        [Fact]
        public void DifferenceConversion_IgnoresTemperatureOffsets()
        {
            // A 100-degree difference has no offset to add, so only the factor 9/5 applies: 180
            // °F.
            Assert.Equal(180, PhysicalUnits.PhysUnitConvertDiff(Unit.Celsius, Unit.Fahrenheit, 100), 9);
            // A 9 °F difference is 9 × 5/9, which is 5 in Kelvin.
            Assert.Equal(5, PhysicalUnits.ConvertToBaseDiff(Unit.Fahrenheit, 9), 9);
            Assert.Equal(10, PhysicalUnits.ConvertToBaseDiff(Unit.Celsius, 10), 9);
            // A 100 K difference is 180 in Fahrenheit.
            Assert.Equal(180, PhysicalUnits.ConvertFromBaseDiff(Unit.Fahrenheit, 100), 9);
        }

        [Fact]
        public void Names_MapUnitsToSymbolsAndLocalizedNames()
        {
            Assert.Equal("K", PhysicalUnits.GetNonLocalizedName(Unit.Kelvin));
            Assert.Equal("°C", PhysicalUnits.GetNonLocalizedName(Unit.Celsius));
            Assert.Equal("degree Celsius", PhysicalUnits.GetLocalizedName(Unit.Celsius));
            Assert.Equal(Unit.MilliLiterPerMin, PhysicalUnits.FindForNonLocalizedName("ml/min"));
            Assert.Equal(Unit.Fahrenheit, PhysicalUnits.FindForLocalizedName("degree Fahrenheit"));
        }

        [Fact]
        public void FindByName_IsExactAndCaseSensitive()
        {
            // "mL" is the symbol of a separate row from "ml", so the lookup must tell case apart.
            Assert.Equal(Unit.MilliLiterAlt, PhysicalUnits.FindForNonLocalizedName("mL"));
            Assert.Equal(Unit.Unknown, PhysicalUnits.FindForNonLocalizedName("ML"));
            // Names are not trimmed: a leading space matches nothing.
            Assert.Equal(Unit.Unknown, PhysicalUnits.FindForNonLocalizedName(" ml"));
            Assert.Equal(Unit.Unknown, PhysicalUnits.FindForLocalizedName("Degree Celsius"));
        }
    }
}
