/*
 * Describes a fixed list of measurement units, giving each a non-localized symbol, a localized
 * name from Resource, a base unit and a factor to that base, and converts values between units
 * that share a base. Each Unit value is used as an index into s_Descriptions, so the enum and the
 * table must stay in the same order; values outside the table fall back to the Unknown row. An
 * absolute conversion goes from the source unit to the base (multiply by the factor, or apply the
 * offset formula for Celsius and Fahrenheit) and then from the base to the target (divide).
 * Convert throws on units with different bases and TryConvert returns false, while the string
 * overload first turns names into units by trying localized text, then symbols. The Diff methods
 * apply factors only and are meant for intervals rather than absolute readings.
 */
using System;
using System.Collections.Generic;

namespace Mivotor.Common
{
    /// <summary>
    /// Enumerates different physical units and provides conversion functions.
    /// </summary>
    /// <remarks>Use this class as infrastructure for setting/getting quantities with
    /// measurements units in a type safe manner.</remarks>
    public class PhysicalUnits
    {
        /// <summary>
        /// Enumerates the different physical units.
        /// </summary>
        public enum Unit
        {
            /// <summary>
            /// Members without an initializer are numbered from 0 in the order they are declared,
            /// and that number is the row index in s_Descriptions. Inserting, removing or
            /// reordering a member before Last without doing the same in the table makes every
            /// later unit read another row's names, base and factor. Unknown is 0, and its row is
            /// the fallback for any value outside the table. Its base is itself, so it converts
            /// only to units whose base is also Unknown.
            /// </summary>
            Unknown,
            /// <summary>
            /// Kelvin is the base of Kelvin, Celsius and Fahrenheit. Of these, only Celsius and
            /// Fahrenheit take an offset in ConvertToBase and ConvertFromBase. Kelvin takes the
            /// plain factor of 1.
            /// </summary>
            Kelvin,
            Celsius,
            Fahrenheit,
            Meter3,
            Liter,
            MilliLiter,
            MicroLiter,
            Meter3PerSec,
            MicroLiterPerMin,
            MicroLiterPerSec,
            MilliLiterPerMin,
            Hour,
            Minute,
            Second,
            MilliSecond,
            MicroSecond,
            MeterPerSec,
            MilliMeterPerSec,
            Ampere,
            MilliAmpere,
            MicroAmpere,
            NanoAmpere,
            PicoAmpere,
            Siemens,
            MilliSiemens,
            MicroSiemens,
            NanoSiemens,
            Coulomb,
            MicroCoulomb,
            NanoCoulomb,
            PerKelvin,
            PercentPerCelsius,
            Meter,
            MilliMeter,
            MicroMeter,
            NanoMeter,
            Angstroem,
            Counts,
            CountsPerSec,
            RIU,
            MicroRIU,
            NanoRIU,
            RIUPerVolt,
            MicroRIUPerVolt,
            Pascal,
            KiloPascal,
            Bar,
            MegaPascal,
            Psi,
            /// <summary>
            /// None is the dimensionless base and has empty names. Percent converts to it with
            /// factor 0.01, so 50 % becomes 0.5 and percentFullScale, which shares Percent's value,
            /// behaves the same way.
            /// </summary>
            None,
            Percent,
            PerPascal,
            PerMegaBar,
            Hertz,
            KiloHertz,
            MegaHertz,
            Volt,
            MilliVolt,
            MicroVolt,
            Watt,
            AU,
            MilliAU,
            MicroAU,
            KiloGram,
            Gram,
            AtomicMass,
            MolPerMeter3,
            MilliMolar,
            RIUPerSec,
            NanoRIUPerHour,
            KiloGramPerMeter3,
            GramPerMilliLiter,
            Meter3PerSec2,
            MilliLiterPerMin2,
            RevolutionsPerMin,
            MilliLiterPerHour,
            Inch,
            CentiMeter,
            FU,
            LU,
            Ohm,
            CentiMeterPerSec,
            NanoLiter,
            NanoLiterPerMin,
            NanoLiterPerSec,
            /// <summary>
            /// Each Alt member repeats an earlier unit with an upper-case "L" in its symbol and has
            /// the same base and factor. The case-sensitive name lookups can therefore tell "ml"
            /// from "mL", and converting between the two returns the value unchanged.
            /// </summary>
            LiterAlt,
            MilliLiterAlt,
            MicroLiterAlt,
            MicroLiterAltPerMin,
            MicroLiterAltPerSec,
            MilliLiterAltPerMin,
            GramPerMilliLiterAlt,
            MilliLiterAltPerMin2,
            MilliLiterAltPerHour,
            NanoLiterAlt,
            NanoLiterAltPerMin,
            NanoLiterAltPerSec,
            /// <summary>
            /// The m° row uses Degrees as its base with factor 1/1000, so 500 m° converts to 0.5 °.
            /// Degrees is declared later in the enum, and its row names itself as base.
            /// </summary>
            M_Degrees,
            Nano_U,
            Micro_U,
            Micro_U_PerSec,
            mpz,
            dc_signal,
            dc_slope,
            dc_curve,
            MilliVoltPerpH,
            MicroLiterPerMin2,
            MicroLiterAltPerMin2,
            MilliAUPerVolt,
            Day,
            Week,
            Degrees,
            MilliNormal,
            MicroSteps,
            CountsPerMicroSeconds,
            /// <summary> Milliliter per stroke </summary>
            MilliLiterPerStroke,
            MilliLiterAltPerStroke,
            PerGigaPascal,
            MilliJoule,
            Joule,
            KiloJoule,
            MegaJoule,
            //please always the same order for Symbol and Nonlocalized string
            RevolutionsPerSec,
            /// <summary>
            /// These temperature rates use KelvinPerMinute as their base, not Kelvin, so they
            /// convert by factor alone and never take the Celsius offset. DegreesPerHour uses 1/60
            /// and DegreesPerSec uses 60, so 2 °C/s converts to 120 K/min.
            /// </summary>
            DegreesPerHour,
            DegreesPerSec,
            Micro_S_PerHour,
            Micro_S_PerSec,
            Micro_M_PerSec,
            PerHour,
            PerSec,
            Log_LU,
            Log_AU,
            DropsPerHour,
            KelvinMinute,
            LU_PerSec,
            // Bar/Min is the factory/firmware setting. Some pumps
            // support psi/min setting as well. Bar/Min is base unit.
            PsiPerSec,
            TR,
            WattMinute,
            WattPerKelvinSec,
            WattPerKelvin,
            /// <summary>
            /// BarPerMinute is the base for every pressure-ramp rate in the table. BarPerSec uses
            /// factor 60 and MPaPerMinute uses factor 10, so 0.5 MPa/min converts to 5 bar/min, and
            /// 5 bar/min back to psi/min is 5 / 0.0689475729 ≈ 72.5.
            /// </summary>
            BarPerMinute,
            BarPerSec,
            CountsPerHour,
            Cts,
            CtsPerMicrosec,
            MilliAuPerHour,
            MilliAuPerSec,
            MeqPerCol,
            NanoRiuPerSec,
            NanoLiterPerBar,
            MilliCoulomb,
            DegreesPerMinute,
            Atm,
            KiloOhm,
            PerCentimeter,
            MilliSiemensPerCentimeter,
            Steps,
            PsiPerMinute,
            // Kelvin Per Minute. SI unit is K/s. We use K/min, which is the factory/firmware
            // setting.
            KelvinPerMinute,
            MillimeterMercury,
            Centimeter3,
            LiterPerMin,
            LiterAltPerMin,
            SecondAlt,
            MicroNormal,
            Normal,
            Equivalents,
            MilliEquivalents,
            MicroEquivalents,
            KiloCountsPerSecond,
            MegaCountsPerSecond,
            PartsPerMillion,
            /// <summary>
            /// Dalton, AtomicMass and mpz all use KiloGram as base with the same factor
            /// 1.67377e-27. NeedsConversion sees equal base and factor, so converting among them
            /// returns the input unchanged.
            /// </summary>
            Dalton,
            NanoMeterPerSec,
            MPaPerMinute,
            // amounts of substance (the eluent consumption of the DDK's flow ramp handler)
            MicroMole,
            MicroMolePerMin,
            /// <summary>
            /// MicroMolePerSec converts to MicroMolePerMin with factor 60, so 0.5 µmol/s becomes 30
            /// µmol/min. MicroMole has no other unit on its base in this table.
            /// </summary>
            MicroMolePerSec,
            //List of physical units with its symbols and non localized strings.
            //This list is given by firmware team and only firmware team has right to update it.
            Last, //Last physical unit
            // other names of units above, as the detector drivers (025, 056) write them
            cpuHZ = Hertz, Ms = Hertz, cpuPSI = Psi, cpuV = Volt,
            cpuUA = MicroAmpere, MicroAmp = MicroAmpere, Microamperes = MicroAmpere, Pico_Ampere = PicoAmpere,
            cpuDEGC = Celsius, DegC = Celsius, Seconds = Second, Microlitersperminute = MicroLiterPerMin,
            percentFullScale = Percent,
            // as the fraction-collector driver (061) writes it
            mm = MilliMeter
        };

        /// <summary>
        /// Describes a physical unit: Contains base unit and corresponding factor.
        /// </summary>
        private struct PhysicalUnitDescription
        {
            /// <summary>
            /// The fixed symbol that FindForNonLocalizedName compares case-sensitively and
            /// GetNonLocalizedName returns, for example "µl/min".
            /// </summary>
            public readonly string   m_nonLocalizedName;
            /// <summary>
            /// The text taken from Resource, with an empty string for None. FindForLocalizedName
            /// matches on it, and ResolveUnit tries it before the symbol.
            /// </summary>
            public readonly string   m_localizedName;
            /// <summary>
            /// The unit this row describes. Only the Find methods read it, because every other
            /// lookup reaches the row by casting the enum value to an index.
            /// </summary>
            public readonly Unit     m_id;
            /// <summary>
            /// Two units are convertible exactly when their rows hold the same m_base. A base
            /// unit's row names itself, for example Pascal for Pascal.
            /// </summary>
            public readonly Unit     m_base;
            /// <summary>
            /// The base value equals the unit value times m_factor; for example, bar has 1.0e5, so
            /// 2 bar becomes 200000 Pa. For Celsius (1) and Fahrenheit (1/1.8), the factor serves
            /// the Diff methods and the comparison in NeedsConversion. Absolute conversions of
            /// those two use offsets instead.
            /// </summary>
            public readonly double   m_factor;

            /// <summary>
            /// Initializes the struct.
            /// </summary>
            /// <param name="nonLocalizedName">The non localized unit string.</param>
            /// <param name="localizedName">The localized unit string.</param>
            /// <param name="id">The unitId.</param>
            /// <param name="baseUnit">The unitId of the base unit.</param>
            /// <param name="factor">The factor corresponding to the base unit.</param>
            public PhysicalUnitDescription(string nonLocalizedName, string localizedName, Unit id, Unit baseUnit, double factor)
            {
                m_nonLocalizedName = nonLocalizedName;
                m_localizedName    = localizedName;
                m_id               = id;
                m_base             = baseUnit;
                m_factor           = factor;
            }
        }

        // ------------ Constants -----------------------

        // NOTE: Here we assume that the enum definition and the array s_Descriptions
        // are in the same order. That means, that it is no longer possible to
        // find corresponding unit in configuration settings.
        //
        // NOTE: If you change anything here, make sure to update class 'Unit' in
        // the PhysicalUnitsHelper
        private static readonly PhysicalUnitDescription[] s_Descriptions = new PhysicalUnitDescription[]
        {
            new PhysicalUnitDescription("???",      Resource.Unknown      , Unit.Unknown        , Unit.Unknown       , 1),
            new PhysicalUnitDescription("K",        Resource.Kelvin       , Unit.Kelvin         , Unit.Kelvin        , 1),
            new PhysicalUnitDescription("°C",       Resource.Celsius      , Unit.Celsius        , Unit.Kelvin        , 1),
            new PhysicalUnitDescription("°F",       Resource.FahrenHeit   , Unit.Fahrenheit     , Unit.Kelvin        , 1.0/1.8),
            new PhysicalUnitDescription("m³",       Resource.Meter3       , Unit.Meter3         , Unit.Meter3        , 1),
            new PhysicalUnitDescription("l",        Resource.Liter        , Unit.Liter          , Unit.Meter3        , 1.0/1.0e3),
            new PhysicalUnitDescription("ml",       Resource.MilliLiter   , Unit.MilliLiter     , Unit.Meter3        , 1.0/1.0e6),
            new PhysicalUnitDescription("µl",       Resource.MicroLiter   , Unit.MicroLiter     , Unit.Meter3        , 1.0/1.0e9),
            new PhysicalUnitDescription("m³/s",     Resource.Meter3PerSec , Unit.Meter3PerSec   , Unit.Meter3PerSec  , 1),
            new PhysicalUnitDescription("µl/min",   Resource.MicroLiterPerMin, Unit.MicroLiterPerMin, Unit.Meter3PerSec, 1.0/1.0e9/60),
            new PhysicalUnitDescription("µl/s",     Resource.MicroLiterPerSec, Unit.MicroLiterPerSec, Unit.Meter3PerSec, 1.0/1.0e9),
            new PhysicalUnitDescription("ml/min",   Resource.MilliLiterPerMin, Unit.MilliLiterPerMin, Unit.Meter3PerSec, 1.0/1.0e6/60),
            new PhysicalUnitDescription("hours",    Resource.Hour         , Unit.Hour           , Unit.Second        , 60*60),
            new PhysicalUnitDescription("min",      Resource.Minute       , Unit.Minute         , Unit.Second        , 60),
            new PhysicalUnitDescription("s",        Resource.Second       , Unit.Second         , Unit.Second        , 1),
            new PhysicalUnitDescription("ms",       Resource.MilliSecond  , Unit.MilliSecond    , Unit.Second        , 1.0/1000),
            new PhysicalUnitDescription("µs",       Resource.MicroSecond  , Unit.MicroSecond    , Unit.Second        , 1.0/1e6),
            new PhysicalUnitDescription("m/s",      Resource.MeterPerSec  , Unit.MeterPerSec    , Unit.MeterPerSec   , 1),
            new PhysicalUnitDescription("mm/s",     Resource.MilliMeterPerSec, Unit.MilliMeterPerSec, Unit.MeterPerSec, 1.0/1000),
            new PhysicalUnitDescription("A",        Resource.Ampere       , Unit.Ampere         , Unit.Ampere        , 1),
            new PhysicalUnitDescription("mA",       Resource.MilliAmpere  , Unit.MilliAmpere    , Unit.Ampere        , 1.0/1000),
            new PhysicalUnitDescription("µA",       Resource.MicroAmpere  , Unit.MicroAmpere    , Unit.Ampere        , 1.0/1e6),
            new PhysicalUnitDescription("nA",       Resource.NanoAmpere   , Unit.NanoAmpere     , Unit.Ampere        , 1.0/1e9),
            new PhysicalUnitDescription("pA",       Resource.PicoAmpere   , Unit.PicoAmpere     , Unit.Ampere        , 1.0/1e12),
            new PhysicalUnitDescription("S",        Resource.Siemens      , Unit.Siemens        , Unit.Siemens       , 1),
            new PhysicalUnitDescription("mS",       Resource.MilliSiemens , Unit.MilliSiemens   , Unit.Siemens       , 1.0/1000),
            new PhysicalUnitDescription("µS",       Resource.MicroSiemens , Unit.MicroSiemens   , Unit.Siemens       , 1.0/1e6),
            new PhysicalUnitDescription("nS",       Resource.NanoSiemens  , Unit.NanoSiemens    , Unit.Siemens       , 1.0/1e9),
            new PhysicalUnitDescription("C",        Resource.Coulomb      , Unit.Coulomb        , Unit.Coulomb       , 1),
            new PhysicalUnitDescription("µC",       Resource.MicroCoulomb , Unit.MicroCoulomb   , Unit.Coulomb       , 1.0/1e6),
            new PhysicalUnitDescription("nC",       Resource.NanoCoulomb  , Unit.NanoCoulomb    , Unit.Coulomb       , 1.0/1e9),
            new PhysicalUnitDescription("1/K",      Resource.PerKelvin    , Unit.PerKelvin      , Unit.PerKelvin     , 1),
            new PhysicalUnitDescription("%/°C",     Resource.PercentPerCelsius,Unit.PercentPerCelsius, Unit.PerKelvin , 0.01),
            new PhysicalUnitDescription("m",        Resource.Meter        , Unit.Meter          , Unit.Meter         , 1),
            new PhysicalUnitDescription("mm",       Resource.MilliMeter   , Unit.MilliMeter     , Unit.Meter         , 1.0/1000),
            new PhysicalUnitDescription("µm",       Resource.MicroMeter   , Unit.MicroMeter     , Unit.Meter         , 1.0/1e6),
            new PhysicalUnitDescription("nm",       Resource.NanoMeter    , Unit.NanoMeter      , Unit.Meter         , 1.0/1e9),
            new PhysicalUnitDescription("Å",        Resource.Angstroem    , Unit.Angstroem      , Unit.Meter         , 1.0/1e10),
            new PhysicalUnitDescription("counts",   Resource.Counts       , Unit.Counts         , Unit.Counts        , 1),
            new PhysicalUnitDescription("counts/s", Resource.CountsPerSec , Unit.CountsPerSec   , Unit.CountsPerSec  , 1),
            new PhysicalUnitDescription("RIU",      Resource.RIU          , Unit.RIU            , Unit.RIU           , 1),
            new PhysicalUnitDescription("µRIU",     Resource.MicroRIU     , Unit.MicroRIU       , Unit.RIU           , 1.0/1e6),
            new PhysicalUnitDescription("nRIU",     Resource.NanoRIU      , Unit.NanoRIU        , Unit.RIU           , 1.0/1e9),
            new PhysicalUnitDescription("RIU/V",    Resource.RIUPerVolt   , Unit.RIUPerVolt     , Unit.RIUPerVolt    , 1),
            new PhysicalUnitDescription("µRIU/V",   Resource.MicroRIUPerVolt, Unit.MicroRIUPerVolt, Unit.RIUPerVolt  , 1.0/1e6),
            new PhysicalUnitDescription("Pa",       Resource.Pascal       , Unit.Pascal         , Unit.Pascal        , 1),
            new PhysicalUnitDescription("kPa",      Resource.KiloPascal   , Unit.KiloPascal     , Unit.Pascal        , 1000),
            new PhysicalUnitDescription("bar",      Resource.Bar          , Unit.Bar            , Unit.Pascal        , 1.0e5),
            new PhysicalUnitDescription("MPa",      Resource.MegaPascal   , Unit.MegaPascal     , Unit.Pascal        , 1.0e6),
            new PhysicalUnitDescription("psi",      Resource.Psi          , Unit.Psi            , Unit.Pascal        , 6894.757),
            new PhysicalUnitDescription("",         ""                    , Unit.None           , Unit.None          , 1),
            new PhysicalUnitDescription("%",        Resource.Percent      , Unit.Percent        , Unit.None          , 0.01),
            new PhysicalUnitDescription("1/Pa",     Resource.PerPascal    , Unit.PerPascal      , Unit.PerPascal     , 1),
            new PhysicalUnitDescription("1/Mbar",   Resource.PerMegaBar   , Unit.PerMegaBar     , Unit.PerPascal     , 1e-11),
            new PhysicalUnitDescription("Hz",       Resource.Hertz        , Unit.Hertz          , Unit.Hertz         , 1),
            new PhysicalUnitDescription("kHz",      Resource.KiloHertz    , Unit.KiloHertz      , Unit.Hertz         , 1e3),
            new PhysicalUnitDescription("MHz",      Resource.MegaHertz    , Unit.MegaHertz      , Unit.Hertz         , 1e6),
            new PhysicalUnitDescription("V",        Resource.Volt         , Unit.Volt           , Unit.Volt          , 1),
            new PhysicalUnitDescription("mV",       Resource.MilliVolt    , Unit.MilliVolt      , Unit.Volt          , 1e-3),
            new PhysicalUnitDescription("µV",       Resource.MicroVolt    , Unit.MicroVolt      , Unit.Volt          , 1e-6),
            new PhysicalUnitDescription("W",        Resource.Watt         , Unit.Watt           , Unit.Watt          , 1),
            new PhysicalUnitDescription("AU",       Resource.AU           , Unit.AU             , Unit.AU            , 1),
            new PhysicalUnitDescription("mAU",      Resource.MilliAU      , Unit.MilliAU        , Unit.AU            , 1.0/1e3),
            new PhysicalUnitDescription("µAU",      Resource.MicroAU      , Unit.MicroAU        , Unit.AU            , 1.0/1e6),
            new PhysicalUnitDescription("kg",       Resource.KiloGram     , Unit.KiloGram       , Unit.KiloGram      , 1),
            new PhysicalUnitDescription("g",        Resource.Gram         , Unit.Gram           , Unit.KiloGram      , 1.0/1e3),
            new PhysicalUnitDescription("amu",      Resource.AtomicMass   , Unit.AtomicMass     , Unit.KiloGram      , 1.67377e-27),
            new PhysicalUnitDescription("mol/m³",   Resource.MolPerMeter3 , Unit.MolPerMeter3   , Unit.MolPerMeter3  , 1),
            new PhysicalUnitDescription("mM",       Resource.MilliMolar   , Unit.MilliMolar     , Unit.MolPerMeter3  , 1),
            new PhysicalUnitDescription("RIU/s",    Resource.RIUPerSec    , Unit.RIUPerSec      , Unit.RIUPerSec     , 1),
            new PhysicalUnitDescription("nRIU/h",   Resource.NanoRIUPerHour, Unit.NanoRIUPerHour, Unit.RIUPerSec     , 1.0/1e9/3600),
            new PhysicalUnitDescription("kg/m³",    Resource.KiloGramPerMeter3, Unit.KiloGramPerMeter3, Unit.KiloGramPerMeter3 , 1),
            new PhysicalUnitDescription("g/ml",     Resource.GramPerMilliLiter, Unit.GramPerMilliLiter, Unit.KiloGramPerMeter3 , 1e3),
            new PhysicalUnitDescription("m³/s²",    Resource.Meter3PerSec2, Unit.Meter3PerSec2, Unit.Meter3PerSec2, 1),
            new PhysicalUnitDescription("ml/min²",  Resource.MilliLiterPerMin2, Unit.MilliLiterPerMin2, Unit.Meter3PerSec2, 1.0/1.0e6/3600),
            new PhysicalUnitDescription("rpm",      Resource.RevolutionsPerMin, Unit.RevolutionsPerMin, Unit.Hertz, 0.01666667),
            new PhysicalUnitDescription("ml/h",     Resource.MilliLiterPerHour, Unit.MilliLiterPerHour, Unit.Meter3PerSec, 1.0/1.0e6/3600),
            new PhysicalUnitDescription("\"",       Resource.Inch         , Unit.Inch           , Unit.Meter         , 0.0254),
            new PhysicalUnitDescription("cm",       Resource.CentiMeter   , Unit.CentiMeter     , Unit.Meter         , 0.01),
            new PhysicalUnitDescription("FU",       Resource.FU           , Unit.FU             , Unit.FU            , 1),
            new PhysicalUnitDescription("LU",       Resource.LU           , Unit.LU             , Unit.LU            , 1),
            new PhysicalUnitDescription("ohm",      Resource.OHM          , Unit.Ohm            , Unit.Ohm           , 1),
            new PhysicalUnitDescription("cm/s",     Resource.CMPerSec     , Unit.CentiMeterPerSec,Unit.MeterPerSec , 0.01),
            new PhysicalUnitDescription("nl", Resource.NanoLiter, Unit.NanoLiter, Unit.Meter3, 1.0 / 1e12),
            new PhysicalUnitDescription("nl/min", Resource.NanoLiterPerMin, Unit.NanoLiterPerMin, Unit.Meter3PerSec, 1.0 / 1e12/60),
            new PhysicalUnitDescription("nl/s", Resource.NanoLiterPerSec, Unit.NanoLiterPerSec, Unit.Meter3PerSec, 1.0 / 1e12),
            new PhysicalUnitDescription("L", Resource.LiterAlt, Unit.LiterAlt, Unit.Meter3, 1.0 / 1.0e3),
            new PhysicalUnitDescription("mL", Resource.MilliLiterAlt, Unit.MilliLiterAlt, Unit.Meter3, 1.0 / 1.0e6),
            new PhysicalUnitDescription("µL", Resource.MicroLiterAlt, Unit.MicroLiterAlt, Unit.Meter3, 1.0 / 1.0e9),
            new PhysicalUnitDescription("µL/min", Resource.MicroLiterAltPerMin, Unit.MicroLiterAltPerMin, Unit.Meter3PerSec, 1.0 / 1.0e9 / 60),
            new PhysicalUnitDescription("µL/s", Resource.MicroLiterAltPerSec, Unit.MicroLiterAltPerSec, Unit.Meter3PerSec, 1.0 / 1.0e9),
            new PhysicalUnitDescription("mL/min", Resource.MilliLiterAltPerMin, Unit.MilliLiterAltPerMin, Unit.Meter3PerSec, 1.0 / 1.0e6 / 60),
            new PhysicalUnitDescription("g/mL", Resource.GramPerMilliLiterAlt, Unit.GramPerMilliLiterAlt, Unit.KiloGramPerMeter3, 1.0e3),
            new PhysicalUnitDescription("mL/min²", Resource.MilliLiterAltPerMin2, Unit.MilliLiterAltPerMin2, Unit.Meter3PerSec2, 1.0 / 1.0e6 / 3600),
            new PhysicalUnitDescription("mL/h", Resource.MilliLiterAltPerHour, Unit.MilliLiterAltPerHour, Unit.Meter3PerSec, 1.0 / 1.0e6 / 3600),
            new PhysicalUnitDescription("nL", Resource.NanoLiterAlt, Unit.NanoLiterAlt, Unit.Meter3, 1.0 / 1.0e12),
            new PhysicalUnitDescription("nL/min", Resource.NanoLiterAltPerMin, Unit.NanoLiterAltPerMin, Unit.Meter3PerSec, 1.0 / 1.0e12 / 60),
            new PhysicalUnitDescription("nL/s", Resource.NanoLiterAltPerSec, Unit.NanoLiterAltPerSec, Unit.Meter3PerSec, 1.0 / 1.0e12),
            
            // This is 1/1000 °, internally used for characetrizing noise at the detector. 
            new PhysicalUnitDescription("m°", Resource.M_Degrees, Unit.M_Degrees, Unit.Degrees, 1.0/1.0e3),
            new PhysicalUnitDescription("nU", Resource.Nano_U, Unit.Nano_U, Unit.Micro_U, 1.0/1.0e3),
            new PhysicalUnitDescription("µU" , Resource.Micro_U, Unit.Micro_U, Unit.Micro_U, 1.0),
            new PhysicalUnitDescription("µU/s", Resource.Micro_U_PerSec, Unit.Micro_U_PerSec, Unit.Micro_U_PerSec, 1),
            new PhysicalUnitDescription("m/z",       Resource.MpZ       , Unit.mpz         , Unit.KiloGram       , 1.67377e-27),
            new PhysicalUnitDescription("signal", Resource.DC_Signal, Unit.dc_signal, Unit.dc_signal, 1),
            new PhysicalUnitDescription("signal/s", Resource.DC_Slope, Unit.dc_slope, Unit.dc_slope, 1),
            new PhysicalUnitDescription("signal/s²", Resource.DC_Curve, Unit.dc_curve, Unit.dc_curve, 1),
            new PhysicalUnitDescription("mV/pH", Resource.MilliVoltPerpH, Unit.MilliVoltPerpH, Unit.MilliVoltPerpH, 1),
            new PhysicalUnitDescription("µl/min²", Resource.MicroLiterPerMin2, Unit.MicroLiterPerMin2, Unit.Meter3PerSec2, 1.0/1.0e9/3600),
            new PhysicalUnitDescription("µL/min²", Resource.MicroLiterAltPerMin2, Unit.MicroLiterAltPerMin2, Unit.Meter3PerSec2, 1.0/1.0e9/3600),
            new PhysicalUnitDescription("mAU/V", Resource.MilliAUPerVolt, Unit.MilliAUPerVolt, Unit.MilliAUPerVolt, 1),

            new PhysicalUnitDescription("d", Resource.Day, Unit.Day, Unit.Second, 86400),
            new PhysicalUnitDescription("week", Resource.Week, Unit.Week, Unit.Second, 86400*7),

            new PhysicalUnitDescription("°", Resource.Degrees, Unit.Degrees, Unit.Degrees, 1),
            new PhysicalUnitDescription("mN", Resource.MilliNormal, Unit.MilliNormal, Unit.MilliNormal, 1),
            new PhysicalUnitDescription("µsteps", Resource.MicroSteps, Unit.MicroSteps, Unit.Steps, 1.0/1000),
            new PhysicalUnitDescription("counts/µs", Resource.CountsPerMicroSeconds, Unit.CountsPerMicroSeconds, Unit.CountsPerMicroSeconds, 1),
            new PhysicalUnitDescription("ml/stroke", Resource.MilliLiterPerStroke, Unit.MilliLiterPerStroke, Unit.MilliLiterPerStroke, 1),
            new PhysicalUnitDescription("mL/stroke", Resource.MilliLiterAltPerStroke, Unit.MilliLiterAltPerStroke, Unit.MilliLiterPerStroke, 1),
            new PhysicalUnitDescription("1/GPa", Resource.PerGigaPascal, Unit.PerGigaPascal, Unit.PerGigaPascal, 1),
            new PhysicalUnitDescription("mJ", Resource.MilliJoule, Unit.MilliJoule, Unit.Joule, 1.0/1e3),
            new PhysicalUnitDescription("J", Resource.Joule, Unit.Joule, Unit.Joule, 1),
            new PhysicalUnitDescription("kJ", Resource.KiloJoule, Unit.KiloJoule, Unit.Joule, 1e3),
            new PhysicalUnitDescription("MJ", Resource.MegaJoule, Unit.MegaJoule, Unit.Joule, 1e6),

            new PhysicalUnitDescription("rps",  Resource.RevolutionsPerSec  , Unit.RevolutionsPerSec, Unit.Hertz, 1),
            new PhysicalUnitDescription("°C/hour", Resource.DegreesPerHour  , Unit.DegreesPerHour   , Unit.KelvinPerMinute   , 1.0/60.0),
            new PhysicalUnitDescription("°C/s"  ,  Resource.DegreesPerSec   , Unit.DegreesPerSec    , Unit.KelvinPerMinute   , 60),
            new PhysicalUnitDescription("µS/hour", Resource.Micro_S_PerHour , Unit.Micro_S_PerHour  , Unit.Micro_S_PerHour , 1),
            new PhysicalUnitDescription("µS/s"  ,  Resource.Micro_S_PerSec  , Unit.Micro_S_PerSec   , Unit.Micro_S_PerSec  , 1),
            new PhysicalUnitDescription("µm/s"  ,  Resource.Micro_M_PerSec  , Unit.Micro_M_PerSec   , Unit.Micro_M_PerSec  , 1),
            new PhysicalUnitDescription("/hour"  ,  Resource.PerHour        , Unit.PerHour   , Unit.PerHour        , 1),
            new PhysicalUnitDescription("/s"  ,  Resource.PerSec            , Unit.PerSec   , Unit.PerSec          , 1),
            new PhysicalUnitDescription("2^x * 200 LU", Resource.Log_LU     , Unit.Log_LU   , Unit.Log_LU          , 1),
            new PhysicalUnitDescription("2^x AU"      , Resource.Log_AU     , Unit.Log_AU   , Unit.Log_AU          , 1),

            new PhysicalUnitDescription("drops/hour", Resource.DropsPerHour , Unit.DropsPerHour, Unit.DropsPerHour, 1),
            new PhysicalUnitDescription("K*min", Resource.KelvinMinute      , Unit.KelvinMinute, Unit.KelvinMinute, 1),
            new PhysicalUnitDescription("LU/s", Resource.LU_PerSec          , Unit.LU_PerSec   , Unit.LU_PerSec, 1),
            new PhysicalUnitDescription("psi/s", Resource.PsiPerSec         , Unit.PsiPerSec   , Unit.BarPerMinute, 4.136854374),
            new PhysicalUnitDescription("TR", Resource.TR                   , Unit.TR          , Unit.TR, 1),
            new PhysicalUnitDescription("W*min", Resource.WattMinute        , Unit.WattMinute  , Unit.WattMinute, 1),
            new PhysicalUnitDescription("W/(K*s)", Resource.WattPerKelvinSec, Unit.WattPerKelvinSec, Unit.WattPerKelvinSec, 1),
            new PhysicalUnitDescription("W/K", Resource.WattPerKelvin       , Unit.WattPerKelvin, Unit.WattPerKelvin, 1),

            new PhysicalUnitDescription("bar/min", Resource.BarPerMinute, Unit.BarPerMinute, Unit.BarPerMinute, 1), // Bar/Min is the firmware base unit
            new PhysicalUnitDescription("bar/s", Resource.BarPerSec, Unit.BarPerSec, Unit.BarPerMinute, 60),
            new PhysicalUnitDescription("counts/hour", Resource.CountsPerHour, Unit.CountsPerHour, Unit.CountsPerHour, 1),
            new PhysicalUnitDescription("cts", Resource.Cts, Unit.Cts, Unit.Cts, 1),
            new PhysicalUnitDescription("cts/µs", Resource.CtsPerMicrosec, Unit.CtsPerMicrosec, Unit.CtsPerMicrosec, 1),
            new PhysicalUnitDescription("mAU/hour", Resource.MilliAuPerHour, Unit.MilliAuPerHour, Unit.MilliAuPerHour, 1),
            new PhysicalUnitDescription("mAU/s", Resource.MilliAuPerSec, Unit.MilliAuPerSec, Unit.MilliAuPerSec, 1),
            new PhysicalUnitDescription("meq/col", Resource.MeqPerCol, Unit.MeqPerCol, Unit.MeqPerCol, 1),
            new PhysicalUnitDescription("nRIU/s", Resource.NanoRiuPerSec, Unit.NanoRiuPerSec, Unit.NanoRiuPerSec, 1),
            new PhysicalUnitDescription("nl/bar", Resource.NanoLiterPerBar, Unit.NanoLiterPerBar, Unit.NanoLiterPerBar, 1),
            new PhysicalUnitDescription("mC", Resource.MilliCoulomb, Unit.MilliCoulomb, Unit.Coulomb, 1.0/1e3),
            new PhysicalUnitDescription("°C/min", Resource.DegreesPerMinute, Unit.DegreesPerMinute, Unit.KelvinPerMinute, 1),
            new PhysicalUnitDescription("atm", Resource.Atm, Unit.Atm, Unit.Pascal, 101325),
            new PhysicalUnitDescription("kOhm", Resource.KiloOhm, Unit.KiloOhm, Unit.Ohm, 1e3),
            new PhysicalUnitDescription("1/cm", Resource.PerCentimeter, Unit.PerCentimeter, Unit.PerCentimeter, 1),
            new PhysicalUnitDescription("mS/cm", Resource.MilliSiemensPerCentimeter, Unit.MilliSiemensPerCentimeter, Unit.MilliSiemensPerCentimeter, 1),
            new PhysicalUnitDescription("steps", Resource.Steps, Unit.Steps, Unit.Steps, 1),
            new PhysicalUnitDescription("psi/min", Resource.PsiPerMin, Unit.PsiPerMinute, Unit.BarPerMinute, 0.0689475729), // bar/min = 0.0689475729 psi/min
            new PhysicalUnitDescription("K/min", Resource.KelvinPerMinute, Unit.KelvinPerMinute, Unit.KelvinPerMinute, 1),
            new PhysicalUnitDescription("mmHg", Resource.MillimeterMercury, Unit.MillimeterMercury, Unit.Pascal, 133.322368),
            new PhysicalUnitDescription("cm³", Resource.Centimeter3, Unit.Centimeter3, Unit.Meter3, 1 / 1.0e6),
            new PhysicalUnitDescription("l/min", Resource.LiterPerMin, Unit.LiterPerMin, Unit.Meter3PerSec, 1.0 / 1.0e3 / 60),
            new PhysicalUnitDescription("L/min", Resource.LiterAltPerMin, Unit.LiterAltPerMin, Unit.Meter3PerSec, 1.0 / 1.0e3 / 60),
            new PhysicalUnitDescription("sec", Resource.SecondAlt, Unit.SecondAlt, Unit.Second, 1),
            new PhysicalUnitDescription("µN", Resource.MicroNormal, Unit.MicroNormal, Unit.MilliNormal, 1.0/1.0e3),
            new PhysicalUnitDescription("N", Resource.Normal, Unit.Normal, Unit.MilliNormal, 1.0e3), 
            new PhysicalUnitDescription("eq", Resource.Equivalents, Unit.Equivalents, Unit.MilliEquivalents, 1.0e3),
            new PhysicalUnitDescription("meq", Resource.MilliEquivalents, Unit.MilliEquivalents, Unit.MilliEquivalents, 1),
            new PhysicalUnitDescription("µeq", Resource.MicroEquivalents, Unit.MicroEquivalents, Unit.MilliEquivalents, 1.0/1.0e3),
            new PhysicalUnitDescription("kcounts/s", Resource.KiloCountsPerSecond, Unit.KiloCountsPerSecond, Unit.CountsPerSec, 1.0e3),
            new PhysicalUnitDescription("Mcounts/s", Resource.MegaCountsPerSecond, Unit.MegaCountsPerSecond, Unit.CountsPerSec, 1.0e6),
            new PhysicalUnitDescription("ppm", Resource.PartsPerMillion, Unit.PartsPerMillion, Unit.PartsPerMillion, 1),
            new PhysicalUnitDescription("Da", Resource.Dalton, Unit.Dalton, Unit.KiloGram, 1.67377e-27),
            new PhysicalUnitDescription("nm/s", Resource.NanoMeterPerSec, Unit.NanoMeterPerSec, Unit.MeterPerSec, 1.0e-9),
            new PhysicalUnitDescription("MPa/min", Resource.MegaPascalPerMinute, Unit.MPaPerMinute, Unit.BarPerMinute, 10),
            new PhysicalUnitDescription("µmol", Resource.MicroMole, Unit.MicroMole, Unit.MicroMole, 1),
            new PhysicalUnitDescription("µmol/min", Resource.MicroMolePerMin, Unit.MicroMolePerMin, Unit.MicroMolePerMin, 1),
            new PhysicalUnitDescription("µmol/s", Resource.MicroMolePerSec, Unit.MicroMolePerSec, Unit.MicroMolePerMin, 60),
        };


        // ------------------- Static Methods -------------------------------

        /// <summary>
        /// Gets the base unit of a non base unit.
        /// </summary>
        /// <param name="physicalUnit">The non base unit.</param>
        /// <returns>The corresponding base unit.</returns>
        public static Unit GetBase(Unit physicalUnit)
        {
            // Reads the row at the enum's index, so a base unit returns itself and an alias
            // returns its target's base. An out-of-range value returns Unknown from the fallback
            // row.
            return s_Descriptions[GetPositionInDescriptions(physicalUnit)].m_base;
        }
        /// <summary>
        /// Gets the localized name of a physical unit.
        /// </summary>
        /// <param name="physicalUnit">The unit.</param>
        /// <returns>The unit string of the unit.</returns>
        public static string GetLocalizedName(Unit physicalUnit)
        {
            // Returns the Resource text of the unit's row, an empty string for None, and the
            // Unknown row's text for an out-of-range value.
            return s_Descriptions[GetPositionInDescriptions(physicalUnit)].m_localizedName;
        }

        /// <summary>
        /// Returns the fixed symbol of the unit's row, for example "psi" for Psi or cpuPSI. An
        /// out-of-range value yields the Unknown row's "???".
        /// </summary>
        public static string GetNonLocalizedName(Unit physicalUnit)
        {
            return s_Descriptions[GetPositionInDescriptions(physicalUnit)].m_nonLocalizedName;
        }


        /// <summary>
        /// Find the unit associated with a give non localized unit string
        /// </summary>
        /// <param name="nonLocalizedName">The unit string.</param>
        /// <returns>The unit. <c>PhysicalUnits.Unit.Unknown</c> if not found.</returns>
        public static PhysicalUnits.Unit FindForNonLocalizedName(string nonLocalizedName)
        {
            // Scans the table in enum order and returns the first row whose symbol matches. If two
            // rows ever shared a symbol, the one with the lower enum value would win.
            foreach (PhysicalUnitDescription pud in s_Descriptions)
            {
                // String == is ordinal and case-sensitive, so "ml" finds MilliLiter, "mL" finds
                // MilliLiterAlt and "ML" finds nothing. A null argument matches none of the
                // literal symbols and ends in Unknown. An empty string finds the None row. "???"
                // finds the Unknown row, which gives the same result as not found.
                if (nonLocalizedName == pud.m_nonLocalizedName)
                {
                    return pud.m_id;
                }
            }
            return PhysicalUnits.Unit.Unknown;
        }

        /// <summary>
        /// Find the unit associated with a given localized unit string
        /// </summary>
        /// <param name="localizedName">The unit string.</param>
        /// <returns>The unit. <c>PhysicalUnits.Unit.Unknown</c> if not found.</returns>
        public static PhysicalUnits.Unit FindForLocalizedName(string localizedName)
        {
            // Scans the Resource texts in table order and returns the first match. If two rows
            // carry the same localized text, only the earlier row's unit can ever be found this
            // way.
            foreach (PhysicalUnitDescription pud in s_Descriptions)
            {
                if (localizedName == pud.m_localizedName)
                {
                    return pud.m_id;
                }
            }
            return PhysicalUnits.Unit.Unknown;
        }

        /// <summary>
        /// Converts a value from the specified unit to the base unit.
        /// </summary>
        /// <param name="physicalUnit">The unit.</param>
        /// <param name="value">The value in that unit.</param>
        /// <returns>The value in the base unit.</returns>
        public static double ConvertToBase(Unit physicalUnit, double value)
        {
            // The index is taken before the switch and used only by the default branch. An
            // out-of-range value gets the Unknown row's factor 1, so the value comes back
            // unchanged.
            int pos          = GetPositionInDescriptions(physicalUnit);
            switch (physicalUnit)
            {
                // Celsius takes an offset instead of its factor; for example, 25 °C becomes 298.15
                // K.
                case Unit.Celsius:
                    return value + 273.15;
                // Fahrenheit is shifted to absolute zero and then scaled: 212 °F becomes (212 +
                // 459.67) / 1.8 = 671.67 / 1.8 = 373.15 K.
                case Unit.Fahrenheit:
                    return (value + 459.67) / 1.8;
                default:
                    // Every other unit, Kelvin included, is scaled by its row's factor. For
                    // example, 3 ml/min × (1/1e6/60) = 5e-8 m³/s.
                    return value * s_Descriptions[pos].m_factor;
            }
        }

        /// <summary>
        /// Converts a value from the base unit to the specified unit.
        /// </summary>
        /// <param name="physicalUnit">The unit.</param>
        /// <param name="value">The value in the base unit.</param>
        /// <returns>The value in the specified unit.</returns>
        public static double ConvertFromBase(Unit physicalUnit, double value)
        {
            // Each branch inverts the matching branch of ConvertToBase, so ConvertFromBase(u,
            // ConvertToBase(u, x)) gives back x up to floating-point rounding.
            int pos = GetPositionInDescriptions(physicalUnit);
            switch (physicalUnit)
            {
                case Unit.Celsius:
                    // The Celsius offset is removed; for example, 300 K becomes 26.85 °C.
                    return value - 273.15;
                case Unit.Fahrenheit:
                    // 273.15 K becomes 1.8 × 273.15 − 459.67 = 491.67 − 459.67 = 32 °F.
                    return 1.8 * value - 459.67;
                default:
                    // Division undoes the factor. For example, 0.001 m³ to MilliLiter is 0.001 /
                    // 1e-6 = 1000 ml. An out-of-range unit divides by the fallback factor 1.
                    return value / s_Descriptions[pos].m_factor;
            }
        }

        /// <summary>
        /// Performs unit conversions from one unit to another.
        /// </summary>
        /// <param name="from">The "from" unit.</param>
        /// <param name="to">The "to" unit.</param>
        /// <param name="value">The value in the "from" unit.</param>
        /// <returns>The converted value.</returns>
        /// <exception cref="ArgumentException">Thrown when the units are not convertible.</exception>
        public static double Convert(Unit from, Unit to, double value)
        {
            // Equal enum values return before any table check. That covers an alias and the unit
            // it names, such as DegC and Celsius, and it also covers Unknown to Unknown.
            if (from == to)
            {
                return value;
            }
            // Units with different bases, such as Bar and Volt, throw ArgumentException. So do
            // Unknown or an out-of-range value paired with any unit whose base is not Unknown.
            if (!IsConvertible(from, to))
            {
                throw new System.ArgumentException("Arguments aren't convertible.");
            }

            // With the same base and an identical factor, for example Liter and LiterAlt, or
            // MilliMolar and MolPerMeter3, the input is returned exactly and the multiply-divide
            // round trip is skipped.
            if (!NeedsConversion(from, to))
            {
                return value;
            }
            // Goes through the shared base. For example, Convert(Bar, Psi, 1) gives 1 × 1.0e5 =
            // 100000 Pa, then 100000 / 6894.757 ≈ 14.504 psi. Convert(Celsius, Fahrenheit, 100)
            // gives 373.15 K, then 212 °F.
            return ConvertFromBase(to, ConvertToBase(from, value));
        }

        // NOTE: This is to be used internally, only.
        private static bool NeedsConversion(Unit from, Unit to)
        {
            // Kelvin, Celsius and Fahrenheit are the only rows whose base is Kelvin. Because both
            // callers check IsConvertible first, a temperature target means a temperature source,
            // so testing the source alone is enough. These units always convert, because Kelvin
            // and Celsius share factor 1 yet differ by an offset.
            if (from == Unit.Celsius || from == Unit.Fahrenheit || from == Unit.Kelvin)
            {
                return true;
            }
            // Both units are mapped to rows the same way as elsewhere, so an out-of-range value
            // compares as Unknown.
            int pos = GetPositionInDescriptions(from);
            int positionInDescrip = GetPositionInDescriptions(to);
            // Conversion is needed when the bases differ or the factors differ. The callers have
            // already required equal bases, so in practice this reduces to comparing factors, and
            // that comparison is exact, so only identically computed factors such as 1.0/1.0e3 for
            // "l" and "L" count as equal.
            return ( s_Descriptions[positionInDescrip].m_base != s_Descriptions[pos].m_base || 
                   !(s_Descriptions[positionInDescrip].m_factor == s_Descriptions[pos].m_factor));
        }

        /// <summary>
        /// Performs unit conversions from one unit to another.
        /// </summary>
        /// <param name="sourceUnit">The "from" unit.</param>
        /// <param name="targetUnit">The "to" unit.</param>
        /// <param name="value">The value in the "from" unit.</param>
        /// <param name="result">(out) The converted value.</param>
        /// <returns>False if conversion failed</returns>
        public static bool TryConvert(string sourceUnit, string targetUnit, double value, out double result)
        {
            // The result is preset to the input, so every early return of true hands back the
            // unconverted value.
            result = value;

            // A null or empty name on either side is treated as having no unit, and the call
            // reports success with the value unchanged.
            if (string.IsNullOrEmpty(sourceUnit) || string.IsNullOrEmpty(targetUnit) )
            {
                return true;
            }

            // The comparison is case-sensitive, so "ml" and "mL" are not equal here. They go on to
            // resolution, where their identical factors still leave the value unchanged.
            if (sourceUnit.Equals(targetUnit, StringComparison.InvariantCulture))
            {
                return true;
            }
 
            // Each name is resolved on its own, first as localized text and then as a symbol. A
            // name found in neither way becomes Unknown.
            Unit targetUnitEnum = ResolveUnit(targetUnit);
            Unit sourceUnitEnum = ResolveUnit(sourceUnit);

            // An unresolvable source name is not caught at this point. It reaches the enum
            // overload as Unknown, and that overload returns false with the value unchanged.
            if (targetUnitEnum == Unit.Unknown) // It's not very beautiful that a conversion function uncovers that units are checked against GUIL somewhere else.
            {
                return true; // then we just take the given value, do not convert it...
            }

            // Returns false when the source name was not resolved or when the two units have
            // different bases. In both cases, result keeps the input value.
            return TryConvert(sourceUnitEnum, targetUnitEnum, value, out result);
        }

        /// <summary>
        /// Searches the PhysicalUnits enum for a matching unit, could be in SI or non-Si unit base
        /// </summary>
        static private Unit ResolveUnit(string unitString)
        {
            // Localized text is tried first, so a string that is one row's localized text and
            // another row's symbol resolves to the localized row.
            Unit unitEnum = FindForLocalizedName(unitString);
            if (unitEnum == Unit.Unknown)
            {
                // Falls back to the fixed symbols. "???" also resolves to Unknown, so the caller
                // sees it the same as a name that was not found.
                unitEnum = FindForNonLocalizedName(unitString);
            }
            return unitEnum;
        }

        /// <summary>
        /// Performs unit conversions from one unit to another.
        /// </summary>
        /// <param name="from">The "from" unit.</param>
        /// <param name="to">The "to" unit.</param>
        /// <param name="value">The value in the "from" unit.</param>
        /// <param name="result">The converted value ( out )</param>
        /// <returns>True if conversion succeeded</returns>
        public static bool TryConvert(Unit from, Unit to, double value, out double result)
        {
            // The result is preset so that a false return leaves the caller holding the input
            // value.
            result = value;			
            // Unknown is rejected on either side here, whereas Convert would accept Unknown to
            // Unknown. There is no shortcut for from equal to to, so a temperature unit converted
            // to itself still passes through Kelvin.
            if (from != Unit.Unknown && to != Unit.Unknown && IsConvertible(from, to) )
            {
                // Follows the same path as Convert, but without throwing. Units with the same base
                // and factor return the value exactly; all others go to the base and back out.
                result = NeedsConversion(from, to) ? ConvertFromBase(to, ConvertToBase(from, value)) : value;

                return true;
            }
            return false;
        }

        /// <summary>
        /// Turns a unit into a row index. Aliases give their target's number. Any number outside 0
        /// to s_Descriptions.Length − 1, for example one cast from an int or read from
        /// configuration, becomes row 0, the Unknown row.
        /// </summary>
        private static int GetPositionInDescriptions(Unit physicalUnit)
        {
            int pos = (int)physicalUnit;
            // This range check is what lets every public lookup accept any Unit value without an
            // IndexOutOfRangeException.
            if ((pos < 0)  || (pos >= s_Descriptions.Length))
            {
                pos = (int)Unit.Unknown;
            }
            return pos;
        }

        ///<summary> 
        /// Convert from one unit to the base without regard of offset for offset dependent SI units like [degree celsius] or [degree fahrenheit]
        /// </summary>
        /// <remarks>
        /// Offsets only come into play for absolute values. All differences are independent of offsets. <br />
        ///
        ///
        /// For differences the equation simplifies to <br />
        /// 
        /// value dependent_unit  =: dependent( offset1 + value independent_unit  )  <br />    
        /// value dependent_unit  - offset1 =: value independent_unit			    <br />
        /// value dependent_unit  diff =: value independent unit diff			    <br />
        /// or normaly...		  factor1 * value independent_unit = value dependent_unit 	       	 
        /// </remarks>  
        ///  <param name="from">The "from" unit.</param>
        ///  <param name="value">The "from" unit difference value.</param>
        public static double ConvertToBaseDiff(Unit from, double value) // value is attached to the unit...
        {
            // Applies the factor only and never the offset, so it treats the value as an interval.
            // Celsius has factor 1 and Fahrenheit 1/1.8, so a 9 °F difference becomes 9 / 1.8 = 5
            // K.
            int pos          = GetPositionInDescriptions(from);
            return value * s_Descriptions[pos].m_factor;
        }



        ///<summary>  
        /// Convert from base to unit without regard of offset for offset dependent SI units like [degree celsius] or [degree fahrenheit] 
        /// </summary>
        /// <param name="to">The target unit.</param>
        /// <param name="value">The value difference which just got a new unit.</param>
        public static double ConvertFromBaseDiff(Unit to, double value) //  value is attached to the unit...
        {
            // Inverse of ConvertToBaseDiff: a 5 K difference in Fahrenheit is 5 / (1/1.8) = 9 °F.
            // An out-of-range unit divides by 1.
            int pos = GetPositionInDescriptions(to);
            return value / s_Descriptions[pos].m_factor;
        }



        /// <summary>
        /// Converts a difference value from one unit to another without regard of offsets.
        /// </summary>
        public static double PhysUnitConvertDiff(Unit from, Unit to, double value) // converts [100°C] to [180°F] and back, but it is on a differental basis...
        {
            // Equal enum values, including an alias and the unit it names, return unchanged.
            if (from == to)
            {
                return value;
            }
            // Uses the same base rule as Convert, so units with different bases throw
            // ArgumentException.
            if (!IsConvertible(from, to))
            {
                throw new System.ArgumentException("Arguments aren't convertible.");
            }

            // Uses factors only for every unit, so a 10 K rise becomes a 10 °C rise or an 18 °F
            // rise. For units without an offset this gives the same number as Convert, though it
            // always goes through the base.
            return ConvertFromBaseDiff(to, ConvertToBaseDiff(from, value));
        }
    
        /// <summary>
        /// Indicates whether two units are convertible.
        /// </summary>
        /// <param name="from">The "from" unit.</param>
        /// <param name="to">The "to" unit.</param>
        /// <returns>True, if the units are convertible.</returns>
        public static bool IsConvertible(Unit from, Unit to)
        {
            // Both units are mapped to rows with the same fallback, so out-of-range values are
            // compared as Unknown.
            int pos          = GetPositionInDescriptions(from);
            int posTo        = GetPositionInDescriptions(to);
            // The test is symmetric and depends only on the base. For example, MicroSteps (factor
            // 1/1000) and Steps share base Steps, so 2000 µsteps converts to 2 steps.
            return s_Descriptions[pos].m_base == s_Descriptions[posTo].m_base; 
        }
    }
}
