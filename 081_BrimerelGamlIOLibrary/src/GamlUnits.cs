namespace Brimerel.GamlIO.Library
{
    /// <summary>
    /// Values are separate from spcXType and spcYType numbering, so conversion needs an explicit
    /// map, not a cast.
    /// </summary>
    public enum GamlUnits 
    {
        /// <summary>
        /// Default 0 means unknown, so an unset field never claims a unit.
        /// </summary>
        UnitUnknown             = 0,       // Units unknown
        UnitAbsorbance          = 1,       // Absorbance
        UnitAmperes             = 2,       // Amps
        UnitAngstroms           = 3,       // Angstroms
        UnitCalories            = 4,       // Calories
        UnitCentimeters         = 5,       // Centimeters
        UnitDays                = 6,       // Days
        UnitDecibels            = 7,       // Decibels
        UnitDegrees             = 8,       // Degrees
        UnitCelsius             = 9,       // Degrees-Celsius
        UnitFahrenheit          = 10,      // Degrees-Fahrenheit
        UnitKelvin              = 11,       // Degrees-Kelvin
        UnitEmission            = 12,      // Emission
        UnitElectronvolts       = 13,      // Electron Volts
        UnitGigahertz           = 14,      // Gigahertz
        UnitGrams               = 15,      // Grams
        UnitHertz               = 16,       // Hertz
        UnitHours               = 17,       // Hours 
        UnitJoules              = 18,      // Joules
        UnitKilocalories        = 19,      // Kilocalories
        UnitKilohertz           = 20,      // Kilohertz
        UnitKilograms           = 21,      // Kilograms
        UnitKilometers          = 22,      // Kilometers 
        UnitKilowatts           = 23,      // Kilowatts
        UnitKubelkamunk         = 24,      // Kubelka-Munk
        UnitLiters              = 25,      // Liters
        UnitLogreflectance      = 26,      // Log (1/Reflectance)
        /// <summary>
        /// The member name is spelled as written; any reflection or string lookup must use that
        /// exact spelling.
        /// </summary>
        UnitMiilliabsorbance    = 27,      // Milli-Absorbance
        UnitAtomicmassunits     = 28,       // Atomic Mass Units
        UnitMasschargeratio     = 29,      // Mass/Charge Ratio (M/Z)
        UnitMegawatts           = 30,      // Megawatts
        UnitMeters              = 31,      // Meters
        UnitMegahertz           = 32,      // Megahertz
        UnitMicrograms          = 33,      // Micrograms
        UnitMicrons             = 34,      // Microns
        UnitMicroseconds        = 35,      // Microseconds
        UnitMilliamps           = 36,      // Milliamps
        UnitMilligrams          = 37,      // Milligrams
        UnitMilliliters         = 38,      // Milliliters
        UnitMillimeters         = 39,      // Millimeters
        UnitMilliseconds        = 40,      // Milliseconds
        UnitMillivolts          = 41,      // Millivolts
        UnitMilliwatts          = 42,      // Milliwatts
        UnitMinutes             = 43,      // Minutes
        UnitMillimolar          = 44,      // Millimolar
        UnitMolar               = 45,      // Molar
        UnitMoles               = 46,      // Moles
        UnitNanograms           = 47,      // Nanograms
        UnitNanometers          = 48,      // Nanometers
        UnitNanoseconds         = 49,      // Nanoseconds
        UnitPpb                 = 50,      // Parts Per Billion (PPB)
        UnitPpm                 = 51,      // Parts Per Million (PPM)
        UnitPpt                 = 52,      // Parts Per Trillion (PPT)
        UnitRadians             = 53,      // Radians
        UnitRamanshift          = 54,      // Raman Shift
        UnitReflectance         = 55,      // Reflectance
        UnitSeconds             = 56,      // Seconds
        UnitTransmittance       = 57,      // Transmittance
        UnitTransmissionpercent = 58,      // Transmission (Percent)
        UnitVolts               = 59,      // Volts
        UnitWatts               = 60,      // Watts
        UnitWavenumber          = 61,      // Wavenumber
        UnitYears               = 62,      // Years
        UnitInches              = 63,      // Inches
        UnitMicroabsorbance     = 64,      // Micro-Absorbance
        UnitMicrovolts          = 65,      // Microvolts
        UnitPercent             = 66,      // Percent
        UnitPsi                 = 67,      // Psi
        UnitTesla               = 68,      // Tesla
        // Names used by the converter (part 045) for the same units
        Minutes                 = UnitMinutes,
        nm                      = UnitNanometers
    }
}
