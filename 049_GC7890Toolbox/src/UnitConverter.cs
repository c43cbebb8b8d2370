using System;

namespace GC7890Toolbox
{
    public class UnitConverter
    {
        /// <summary>
        /// Unit type
        /// </summary>
        public enum Unit_Type
        {
            UnitNotFoundError = -1,
            NoUnit            =  0,
            Pressure          =  1,
            Temperature       =  2,
            Flow              =  3,
            Volume            =  4,
            Distance          =  5,
            Time              =  6,
            Voltage           =  7,
            // the names the GC driver (040) uses
            NOT_A_VALID_UNIT  = UnitNotFoundError,
            PRESSURE          = Pressure,
            TEMPERATURE       = Temperature,
            FLOW              = Flow,
            VOLUME            = Volume,
            DISTANCE          = Distance,
            TIME              = Time
        }

        /// <summary>
        /// Unit Sub type
        /// </summary>
        public enum Unit_SubType
        {
            UnitNotFoundError = -1,
            NoUnit            =  0,
            Psi               =  1,
            Bar               =  2,
            Pa                =  3,
            kPa               =  4,
            DynePerSquareCm   =  5,
            Celcius           =  6,
            Kelvin            =  7,
            Fahrenheit        =  8,
            LiterPerS         =  9,
            MilliLiterPerMin  = 10,
            MicroLiterPerMin  = 11,
            MilliLiter        = 12,
            MicroLiter        = 13,
            Micron            = 14,
            TenthMilliMeter   = 15,
            MilliMeter        = 16,
            Meter             = 17,
            HundredthMinute   = 18,
            Second            = 19,
            Minute            = 20,
            MilliVolt         = 21,
            Volt              = 22,
            // the units the GC's web service reports values in, and the driver's names for psi and mm
            GC_Base_PressureUnit    = DynePerSquareCm,
            GC_Base_TemperatureUnit = Celcius,
            GC_Base_FlowUnit        = MilliLiterPerMin,
            GC_Base_VolumeUnit      = MicroLiter,
            GC_Base_DistanceUnit    = Micron,
            GC_Base_TimeUnit        = Minute,
            UnitPsi                 = Psi,
            UnitMillimeter          = MilliMeter
        }

        /// <summary>
        /// Get unit type from string, returns unit type = Unit_Type.NoUnit if unknown
        /// </summary>
        public static Unit_Type GetUnitType(string sUnit)
        {
            if (sUnit == null)
                return Unit_Type.NoUnit;

            foreach (UnitTypeTableElement unitTypeTableElement in m_UnitTypeTable)
            {
                // The match is exact and case-sensitive, which matters because both "m" and "min",
                // and "K" and "kPa", are in the table.
                if (string.Compare(sUnit, unitTypeTableElement.m_sUnit, false) == 0)
                    return unitTypeTableElement.m_UnitType;
            }

            return Unit_Type.NoUnit;
        }

        /// <summary>
        /// Get unit sub type from string, returns unit sub type = Unit_SubType.NoUnit if unknown
        /// </summary>
        public static Unit_SubType GetUnitSubType(string sUnit)
        {
            if (sUnit == null)
                return Unit_SubType.NoUnit;

            foreach (UnitTypeTableElement unitTypeTableElement in m_UnitTypeTable)
            {
                if (string.Compare(sUnit, unitTypeTableElement.m_sUnit, false) == 0)
                    return unitTypeTableElement.m_UnitSubType;
            }

            return Unit_SubType.NoUnit;
        }

        public static string GetUnitSubTypeAsString(Unit_SubType UnitSubType)
        {
            foreach (UnitTypeTableElement unitTypeTableElement in m_UnitTypeTable)
            {
                // find enum
                if (unitTypeTableElement.m_UnitSubType == UnitSubType)
                    return unitTypeTableElement.m_sUnit;
            }

            // An unknown subtype returns the enum name "UnitNotFoundError" as the text.
            return Unit_SubType.UnitNotFoundError.ToString();
        }

        /// <summary>
        /// Get factor from unit sub type to the base unit (see table for description)
        /// </summary>
        private static double GetFactorToBaseUnit(Unit_SubType UnitSubType)
        {
            // Indexes by the enum's numeric value, so the rows of m_UnitConversionTable must stay
            // in Unit_SubType order starting at NoUnit. UnitNotFoundError (-1) would fail the
            // array bounds check.
            return m_UnitConversionTable[(int)UnitSubType, 0];
        }

        /// <summary>
        /// Get offset from unit sub type to the base unit (see table for description)
        /// </summary>
        private static double GetOffsetToBaseUnit(Unit_SubType UnitSubType)
        {
            return m_UnitConversionTable[(int)UnitSubType, 1];
        }

        /// <summary>
        /// Converts a value from a specific source unit to the base unit
        /// </summary>
        public static double ConvertToBaseUnit(double SourceValue, string sSourceUnit)
        {
            Unit_SubType UnitSubType = GetUnitSubType(sSourceUnit);
            double factor = GetFactorToBaseUnit(UnitSubType);
            double offset = GetOffsetToBaseUnit(UnitSubType);

            // Inverts value = base * factor + offset. For example 212 F gives (212 - 32) / 1.8 =
            // 100 °C.
            return (SourceValue - offset) / factor;
        }

        /// <summary>
        /// Converts a value from the base unit to the value destination unit
        /// </summary>
        public static double ConvertFromBaseUnit(double SourceValue, string sDestinationUnit)
        {
            Unit_SubType UnitSubType = GetUnitSubType(sDestinationUnit);
            double factor = GetFactorToBaseUnit(UnitSubType);
            double offset = GetOffsetToBaseUnit(UnitSubType);

            // For example 2 bar to psi gives 2 * 14.5037738 = 29.0075476.
            return SourceValue * factor + offset;
        }

        /// <summary>
        /// Converts a value of a source unit to a destination unit
        /// </summary>
        public static double ConvertValue(double SourceValue,
                                          string sSourceUnit, string sDestinationUnit)
        {
            // Unknown unit strings map to NoUnit, with factor 1 and offset 0, so the value passes
            // through unchanged. The type is not checked, so mixing, say, bar and °C still yields
            // a number.
            return ConvertFromBaseUnit(ConvertToBaseUnit(SourceValue, sSourceUnit), sDestinationUnit);
        }

        protected struct UnitTypeTableElement
        {
            public string m_sUnit;
            public Unit_Type m_UnitType;
            public Unit_SubType m_UnitSubType;

            public UnitTypeTableElement(string sUnit, Unit_Type unitType, Unit_SubType unitSubType)
            {
                m_sUnit = sUnit;
                m_UnitType = unitType;
                m_UnitSubType = unitSubType;
            }

        }
        // Array for m_UnitSubString, UnitType and UnitSubType mapping
        protected static UnitTypeTableElement[] m_UnitTypeTable = new UnitTypeTableElement[] {
          new UnitTypeTableElement("",              Unit_Type.NoUnit,     Unit_SubType.NoUnit        ),
          new UnitTypeTableElement("psi",           Unit_Type.Pressure,   Unit_SubType.Psi           ),
          new UnitTypeTableElement("bar",           Unit_Type.Pressure,   Unit_SubType.Bar           ),
          new UnitTypeTableElement("Pa",            Unit_Type.Pressure,   Unit_SubType.Pa            ),
          new UnitTypeTableElement("kPa",           Unit_Type.Pressure,   Unit_SubType.kPa           ),
          new UnitTypeTableElement("dyn/cm^2",      Unit_Type.Pressure,   Unit_SubType.DynePerSquareCm),
          new UnitTypeTableElement("°C",            Unit_Type.Temperature,Unit_SubType.Celcius       ),
          new UnitTypeTableElement("K",             Unit_Type.Temperature,Unit_SubType.Kelvin        ),
          new UnitTypeTableElement("F",             Unit_Type.Temperature,Unit_SubType.Fahrenheit    ),
          new UnitTypeTableElement("l/s",           Unit_Type.Flow,       Unit_SubType.LiterPerS     ),
          new UnitTypeTableElement("ml/min",        Unit_Type.Flow,       Unit_SubType.MilliLiterPerMin),
          new UnitTypeTableElement("µl/min",        Unit_Type.Flow,       Unit_SubType.MicroLiterPerMin),
          new UnitTypeTableElement("ml",            Unit_Type.Volume,     Unit_SubType.MilliLiter    ),
          new UnitTypeTableElement("µl",            Unit_Type.Volume,     Unit_SubType.MicroLiter    ),
          new UnitTypeTableElement("µm",            Unit_Type.Distance,   Unit_SubType.Micron        ),
          new UnitTypeTableElement("(1/10)mm",      Unit_Type.Distance,   Unit_SubType.TenthMilliMeter),
          new UnitTypeTableElement("mm",            Unit_Type.Distance,   Unit_SubType.MilliMeter    ),
          new UnitTypeTableElement("m",             Unit_Type.Distance,   Unit_SubType.Meter         ),
          new UnitTypeTableElement("(1/100)min",    Unit_Type.Time,       Unit_SubType.HundredthMinute     ),
          new UnitTypeTableElement("s",             Unit_Type.Time,       Unit_SubType.Second     ),
          new UnitTypeTableElement("min",           Unit_Type.Time,       Unit_SubType.Minute     ),
          new UnitTypeTableElement("mV",            Unit_Type.Voltage,    Unit_SubType.MilliVolt  ),
          new UnitTypeTableElement("V",             Unit_Type.Voltage,    Unit_SubType.Volt       )
        };

        // Array to convert between unit subtypes
        // value in unit = value in base unit * factor + offset
        // Reference for all requires units: base unit
        //                                   Pressure    = bar
        //                                   Temperature = °C
        //                                   Flow        = ml/min
        //                                   Volume      = ml
        //                                   Distance    = m
        //                                   Time        = min
        //                                   Voltage     = V
        protected static double[,] m_UnitConversionTable = new double[,] {
      // factor offset
      {      1.0,     0.0},  // no unit
      {      14.5037738, 0.0}, // psi
      {      1.0,     0.0}, // bar
      {      100000.0,0.0}, // Pa
      {      100.0,   0.0}, // kPa
      {      1000.0*1000.0,   0.0}, // dyn/cm^2
      {      1.0,     0.0}, // °C
      {      1.0,     273.15}, // K
      {      1.8,     32.0}, // F
      {      1.0/60000.0, 0.0}, // l/s
      {      1.0,     0.0}, // ml/min
      {      1000.0,  0.0}, // µl/min
      {      1.0,     0.0}, // ml
      {      1000.0,  0.0}, // µl
      {      1000.0*1000.0, 0.0}, // µm
      {      1.0e4,   0.0}, // (1/10)mm
      {      1.0e3,   0.0}, // mm
      {      1.0,     0.0}, // m
      {      100.0,   0.0}, // (1/100)min
      {      60.0,    0.0}, // s
      {      1.0,     0.0}, // min
      {      1000.0,  0.0},  // mV
      {      1.0,     0.0}  // V
    };
    }
}
