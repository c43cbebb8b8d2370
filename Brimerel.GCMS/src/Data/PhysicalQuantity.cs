/*
 * Value types for physical quantities, each storing one double in a fixed base unit and computing
 * other units on read. Factory methods such as FromCelsius convert into that base unit, so values
 * built from different units compare by the stored number alone. Temperature, Pressure and
 * VolumeFlow add ordering, arithmetic, equality and one-decimal display. The rate types hold a
 * change per minute and return it as the matching span or quantity, and a TemperatureSpan divided
 * by a TemperatureRate gives a TimeSpan.
 */
using System;
using System.Globalization;

namespace Brimerel.GCMS.Data.PhysicalQuantity
{
    /// <summary>A temperature, kept in kelvin.</summary>
    [Serializable]
    public struct Temperature : IComparable<Temperature>
    {
        /// <summary>
        /// Offset between the scales: Celsius = Kelvin - 273.15, so 450 °C is stored as 723.15 K
        /// and 0 K reads as -273.15 °C.
        /// </summary>
        private const double ZeroCelsius = 273.15;

        /// <summary>
        /// The only stored value, which Celsius reads and writes through. With [Serializable] and
        /// an auto-property, serialized data records the generated backing field, so renaming this
        /// property changes that name.
        /// </summary>
        public double Kelvin { get; set; }

        public double Celsius
        {
            get { return KelvinToCelsius(Kelvin); }
            // Setting Celsius overwrites Kelvin; for example, Celsius = 25 stores 298.15.
            set { Kelvin = CelsiusToKelvin(value); }
        }

        public static Temperature FromKelvin(double kelvin) { return new Temperature { Kelvin = kelvin }; }

        public static Temperature FromCelsius(double celsius) { return new Temperature { Celsius = celsius }; }

        public static double CelsiusToKelvin(double celsius) { return celsius + ZeroCelsius; }

        public static double KelvinToCelsius(double kelvin) { return kelvin - ZeroCelsius; }

        public int CompareTo(Temperature other) { return Kelvin.CompareTo(other.Kelvin); }

        public static Temperature operator +(Temperature a, TemperatureSpan b) { return FromKelvin(a.Kelvin + b.Kelvin); }
        public static Temperature operator -(Temperature a, TemperatureSpan b) { return FromKelvin(a.Kelvin - b.Kelvin); }
        /// <summary>
        /// The difference of two temperatures is a span, not a temperature. FromCelsius(100) -
        /// FromCelsius(20) gives 80 K, and adding that span back to FromCelsius(20) returns 100 °C.
        /// </summary>
        public static TemperatureSpan operator -(Temperature a, Temperature b) { return TemperatureSpan.FromKelvin(a.Kelvin - b.Kelvin); }

        public static bool operator <(Temperature a, Temperature b) { return a.Kelvin < b.Kelvin; }
        public static bool operator >(Temperature a, Temperature b) { return a.Kelvin > b.Kelvin; }
        public static bool operator <=(Temperature a, Temperature b) { return a.Kelvin <= b.Kelvin; }
        public static bool operator >=(Temperature a, Temperature b) { return a.Kelvin >= b.Kelvin; }
        public static bool operator ==(Temperature a, Temperature b) { return a.Kelvin == b.Kelvin; }
        public static bool operator !=(Temperature a, Temperature b) { return a.Kelvin != b.Kelvin; }

        /// <summary>
        /// Equality is an exact double comparison on kelvin. Values reached by different
        /// conversions, such as one from Celsius and one from kelvin, can differ in the last bit
        /// and then compare unequal.
        /// </summary>
        public override bool Equals(object obj) { return obj is Temperature && this == (Temperature)obj; }
        public override int GetHashCode() { return Kelvin.GetHashCode(); }
        /// <summary>
        /// Shown in Celsius with one decimal in the current culture: 298.15 K gives "25.0 °C", or
        /// "25,0 °C" in a culture that uses a decimal comma.
        /// </summary>
        public override string ToString() { return Celsius.ToString("F1", CultureInfo.CurrentCulture) + " °C"; }
    }

    /// <summary>A temperature difference, in kelvin (the same number of degrees Celsius).</summary>
    [Serializable]
    public struct TemperatureSpan
    {
        public double Kelvin { get; set; }
        /// <summary>
        /// A difference has the same size on both scales, so Celsius returns Kelvin unchanged and
        /// no 273.15 offset applies.
        /// </summary>
        public double Celsius { get { return Kelvin; } }

        public static TemperatureSpan FromKelvin(double kelvin) { return new TemperatureSpan { Kelvin = kelvin }; }
        public static TemperatureSpan FromCelsius(double degrees) { return FromKelvin(degrees); }

        public static TemperatureSpan operator *(double a, TemperatureSpan b) { return FromKelvin(a * b.Kelvin); }
        public static TemperatureSpan operator *(TemperatureSpan a, double b) { return FromKelvin(a.Kelvin * b); }
        /// <summary>
        /// The ratio of two spans is a plain number. The time operator below divides by the rate's
        /// per-minute value, so 80 K at 10 °C/min gives 8 minutes. A zero rate yields an infinite
        /// or NaN number of minutes, which TimeSpan.FromMinutes rejects by throwing.
        /// </summary>
        public static double operator /(TemperatureSpan a, TemperatureSpan b) { return a.Kelvin / b.Kelvin; }

        /// <summary>The time a change of temperature takes at a rate.</summary>
        public static TimeSpan operator /(TemperatureSpan a, TemperatureRate b) { return TimeSpan.FromMinutes(a.Kelvin / b.CelsiusPerMinute); }
    }

    /// <summary>A pressure, kept in kPa.</summary>
    [Serializable]
    public struct Pressure : IComparable<Pressure>
    {
        /// <summary>
        /// Bar = kPa / 100, so Atmosphere.Bar is 1.01325.
        /// </summary>
        private const double KpaPerBar = 100.0;
        /// <summary>
        /// PSI is kPa divided by this value, so Atmosphere.PSI is about 14.696.
        /// </summary>
        private const double KpaPerPsi = 6.894757293168361;

        /// <summary>Standard atmosphere, 101.325 kPa.</summary>
        public static readonly Pressure Atmosphere = FromKPA(101.325);
        /// <summary>
        /// Equals default(Pressure), since both hold 0 kPa.
        /// </summary>
        public static readonly Pressure Zero = FromKPA(0);

        public double KPA { get; set; }

        public double Bar { get { return KPA / KpaPerBar; } }
        public double PSI { get { return KPA / KpaPerPsi; } }
        /// <summary>CGS unit: 1 kPa = 10000 dyn/cm².</summary>
        public double DynesPerCm2 { get { return KPA * 10000.0; } }

        public static Pressure FromKPA(double kpa) { return new Pressure { KPA = kpa }; }
        public static Pressure FromBar(double bar) { return FromKPA(bar * KpaPerBar); }
        public static Pressure FromPSI(double psi) { return FromKPA(psi * KpaPerPsi); }

        public int CompareTo(Pressure other) { return KPA.CompareTo(other.KPA); }

        public static Pressure operator +(Pressure a, Pressure b) { return FromKPA(a.KPA + b.KPA); }
        public static Pressure operator -(Pressure a, Pressure b) { return FromKPA(a.KPA - b.KPA); }
        public static bool operator <(Pressure a, Pressure b) { return a.KPA < b.KPA; }
        public static bool operator >(Pressure a, Pressure b) { return a.KPA > b.KPA; }
        public static bool operator <=(Pressure a, Pressure b) { return a.KPA <= b.KPA; }
        public static bool operator >=(Pressure a, Pressure b) { return a.KPA >= b.KPA; }
        public static bool operator ==(Pressure a, Pressure b) { return a.KPA == b.KPA; }
        public static bool operator !=(Pressure a, Pressure b) { return a.KPA != b.KPA; }

        public override bool Equals(object obj) { return obj is Pressure && this == (Pressure)obj; }
        public override int GetHashCode() { return KPA.GetHashCode(); }
        /// <summary>
        /// Always shown in kPa with one decimal, whatever unit the value was built from: FromBar(2)
        /// shows "200.0 kPa".
        /// </summary>
        public override string ToString() { return KPA.ToString("F1", CultureInfo.CurrentCulture) + " kPa"; }
    }

    /// <summary>A volume flow, kept in ml/min.</summary>
    [Serializable]
    public struct VolumeFlow : IComparable<VolumeFlow>
    {
        /// <summary>
        /// Equals default(VolumeFlow), since both hold 0 ml/min.
        /// </summary>
        public static readonly VolumeFlow Zero = FromMilPerMinute(0);

        public double MilPerMinute { get; set; }

        public static VolumeFlow FromMilPerMinute(double mlPerMinute) { return new VolumeFlow { MilPerMinute = mlPerMinute }; }

        public int CompareTo(VolumeFlow other) { return MilPerMinute.CompareTo(other.MilPerMinute); }

        public static VolumeFlow operator +(VolumeFlow a, VolumeFlow b) { return FromMilPerMinute(a.MilPerMinute + b.MilPerMinute); }
        public static VolumeFlow operator -(VolumeFlow a, VolumeFlow b) { return FromMilPerMinute(a.MilPerMinute - b.MilPerMinute); }
        public static VolumeFlow operator *(VolumeFlow a, double b) { return FromMilPerMinute(a.MilPerMinute * b); }
        public static VolumeFlow operator *(double a, VolumeFlow b) { return FromMilPerMinute(a * b.MilPerMinute); }
        /// <summary>
        /// Dividing two flows gives a plain ratio, so 1.2 ml/min over 0.5 ml/min is 2.4. A zero
        /// divisor gives infinity or NaN rather than an exception.
        /// </summary>
        public static double operator /(VolumeFlow a, VolumeFlow b) { return a.MilPerMinute / b.MilPerMinute; }
        public static bool operator <(VolumeFlow a, VolumeFlow b) { return a.MilPerMinute < b.MilPerMinute; }
        public static bool operator >(VolumeFlow a, VolumeFlow b) { return a.MilPerMinute > b.MilPerMinute; }
        public static bool operator <=(VolumeFlow a, VolumeFlow b) { return a.MilPerMinute <= b.MilPerMinute; }
        public static bool operator >=(VolumeFlow a, VolumeFlow b) { return a.MilPerMinute >= b.MilPerMinute; }
        public static bool operator ==(VolumeFlow a, VolumeFlow b) { return a.MilPerMinute == b.MilPerMinute; }
        public static bool operator !=(VolumeFlow a, VolumeFlow b) { return a.MilPerMinute != b.MilPerMinute; }

        public override bool Equals(object obj) { return obj is VolumeFlow && this == (VolumeFlow)obj; }
        public override int GetHashCode() { return MilPerMinute.GetHashCode(); }
        public override string ToString() { return MilPerMinute.ToString("F1", CultureInfo.CurrentCulture) + " ml/min"; }
    }

    /// <summary>A length, kept in metres.</summary>
    [Serializable]
    public struct Length
    {
        /// <summary>
        /// Only Meters is stored, and the other units are computed on each read:
        /// FromMillimeters(250) holds 0.25 m and reports 250000 micrometres.
        /// </summary>
        public double Meters { get; set; }
        public double Centimeters { get { return Meters * 100.0; } }
        public double Millimeters { get { return Meters * 1000.0; } }
        public double Micrometers { get { return Meters * 1e6; } }

        public static Length FromMeters(double meters) { return new Length { Meters = meters }; }
        public static Length FromMillimeters(double mm) { return FromMeters(mm / 1000.0); }
        public static Length FromMicrometers(double um) { return FromMeters(um / 1e6); }

        /// <summary>
        /// Prints the raw metres in the default number format, with no rounding or change of unit,
        /// for example "0.25 m".
        /// </summary>
        public override string ToString() { return Meters.ToString(CultureInfo.CurrentCulture) + " m"; }
    }

    /// <summary>An electric current, kept in amperes.</summary>
    [Serializable]
    public struct Current
    {
        /// <summary>
        /// Stored in amperes, so small currents become tiny numbers: FromNanoAmps(0.5) holds 5E-10,
        /// and NanoAmps reads back 0.5 up to rounding.
        /// </summary>
        public double Amps { get; set; }
        public double NanoAmps { get { return Amps * 1e9; } }
        public double PicoAmps { get { return Amps * 1e12; } }

        public static Current FromAmps(double amps) { return new Current { Amps = amps }; }
        public static Current FromNanoAmps(double nA) { return FromAmps(nA / 1e9); }
        public static Current FromPicoAmps(double pA) { return FromAmps(pA / 1e12); }

        /// <summary>
        /// Prints amperes in the default number format, so 0.5 nA shows as "5E-10 A".
        /// </summary>
        public override string ToString() { return Amps.ToString(CultureInfo.CurrentCulture) + " A"; }
    }

    /// <summary>A voltage, kept in volts.</summary>
    [Serializable]
    public struct Voltage
    {
        public double Volts { get; set; }

        public static Voltage FromVolts(double volts) { return new Voltage { Volts = volts }; }

        public override string ToString() { return Volts.ToString(CultureInfo.CurrentCulture) + " V"; }
    }

    /// <summary>A temperature change per time, kept as the change per minute.</summary>
    [Serializable]
    public struct TemperatureRate
    {
        /// <summary>
        /// The per-minute rate is the one stored value. PerMinute and PerSecond return it as a
        /// TemperatureSpan, the change over that interval: a stored 870 gives 870 K and 14.5 K.
        /// </summary>
        public double CelsiusPerMinute { get; set; }

        /// <summary>The temperature change in one minute.</summary>
        public TemperatureSpan PerMinute { get { return TemperatureSpan.FromKelvin(CelsiusPerMinute); } }

        /// <summary>The temperature change in one second.</summary>
        public TemperatureSpan PerSecond { get { return TemperatureSpan.FromKelvin(CelsiusPerMinute / 60.0); } }

        public static TemperatureRate FromCelsiusPerMinute(double rate) { return new TemperatureRate { CelsiusPerMinute = rate }; }
        /// <summary>
        /// Multiplies by 60 before storing, so 14.5 °C/s is kept as 870.
        /// </summary>
        public static TemperatureRate FromCelsiusPerSecond(double rate) { return FromCelsiusPerMinute(rate * 60.0); }

        /// <summary>
        /// Always shown per minute in the default number format, so a rate built from 14.5 °C/s
        /// prints "870 °C/min".
        /// </summary>
        public override string ToString() { return CelsiusPerMinute.ToString(CultureInfo.CurrentCulture) + " °C/min"; }
    }

    /// <summary>A pressure change per time, kept as the change per minute.</summary>
    [Serializable]
    public struct PressureRate
    {
        public double KPAperMinute { get; set; }

        /// <summary>
        /// Returns the change in one minute as a Pressure: 10 kPa/min gives 10 kPa.
        /// </summary>
        public Pressure PerMinute { get { return Pressure.FromKPA(KPAperMinute); } }

        public static PressureRate FromKPAperMinute(double rate) { return new PressureRate { KPAperMinute = rate }; }
    }

    /// <summary>A flow change per time, kept as the change per minute.</summary>
    [Serializable]
    public struct VolumeFlowRate
    {
        public double MilPerMinutePerMinute { get; set; }

        /// <summary>
        /// Returns the change in one minute as a VolumeFlow: 1 ml/min per minute gives 1 ml/min.
        /// </summary>
        public VolumeFlow PerMinute { get { return VolumeFlow.FromMilPerMinute(MilPerMinutePerMinute); } }

        public static VolumeFlowRate FromMilPerMinutePerMinute(double rate) { return new VolumeFlowRate { MilPerMinutePerMinute = rate }; }
    }
}
