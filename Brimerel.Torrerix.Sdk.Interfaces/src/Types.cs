using System;

namespace Brimerel.Torrerix.Sdk.Interfaces.Types
{
    /// <summary>SDK enumeration FieldDefinitionContext.</summary>
    public enum FieldDefinitionContext
    {
        AuditTrail,
        Both,
        Component,
        /// <summary>The fields of a component list: those of its components.</summary>
        ComponentList = Component,
        Injection,
        /// <summary>The fields of an injection list: those of its injections.</summary>
        InjectionContext = Injection,
        NoContext,
        /// <summary>The global fields of a data vault: no item kind of their own.</summary>
        DataVault = NoContext,
        Sequence,
        /// <summary>The fields of a sequence itself.</summary>
        SequenceContext = Sequence,
        Unknown
    }

    /// <summary>SDK interface IConcentrationLevel.</summary>
    public interface IConcentrationLevel
    {
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IConcentrationLevelDefinition Definition { get; }
        double? Value { get; set; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IValidationResult Validate(double? value);
        /// <summary>Occurs when a property value has been changed.</summary>
        event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>Occurs when a property value is changing.</summary>
        event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
    }

    /// <summary>SDK interface IConcentrationLevelDefinition.</summary>
    public interface IConcentrationLevelDefinition : IFieldDefinition
    {
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeNumeric CmType { get; }
    }

    /// <summary>SDK interface ICustomField.</summary>
    public interface ICustomField
    {
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IFieldDefinition Definition { get; }
        /// <summary>Occurs when a property value has been changed.</summary>
        event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>Occurs when a property value is changing.</summary>
        event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
    }

    /// <summary>SDK interface IDateTimeCustomField.</summary>
    public interface IDateTimeCustomField : ICustomField
    {
        global::System.DateTime? Value { get; set; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IValidationResult Validate(global::System.DateTime? value);
    }

    /// <summary>SDK interface IDateTimeFieldDefinition.</summary>
    public interface IDateTimeFieldDefinition : IFieldDefinition
    {
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeDateTime CmType { get; }
    }

    /// <summary>SDK interface IDateTimeOffsetValue.</summary>
    public interface IDateTimeOffsetValue
    {
        global::System.DateTimeOffset? Value { get; set; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeDateTimeOffset CmType { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IValidationResult Validate(global::System.DateTimeOffset? value);
        /// <summary>Occurs when a property value has been changed.</summary>
        event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>Occurs when a property value is changing.</summary>
        event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
    }

    /// <summary>SDK interface IDateTimeValue.</summary>
    public interface IDateTimeValue
    {
        global::System.DateTime? Value { get; set; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeDateTime CmType { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IValidationResult Validate(global::System.DateTime? value);
        /// <summary>Occurs when a property value has been changed.</summary>
        event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>Occurs when a property value is changing.</summary>
        event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
    }

    /// <summary>SDK interface IDiscreteValue.</summary>
    public interface IDiscreteValue<T>
    {
        T Value { get; }
        string Name { get; }
        bool ReadOnly { get; }
    }

    /// <summary>SDK interface IFieldDefinition.</summary>
    public interface IFieldDefinition
    {
        string Description { get; }
        string Name { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.FieldDefinitionContext Context { get; set; }
        bool Hidden { get; }
    }

    /// <summary>SDK interface INumericCustomField.</summary>
    public interface INumericCustomField : ICustomField
    {
        double? Value { get; set; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IValidationResult Validate(double? value);
    }

    /// <summary>SDK interface INumericFieldDefinition.</summary>
    public interface INumericFieldDefinition : IFieldDefinition
    {
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeNumeric CmType { get; }
    }

    /// <summary>SDK interface INumericValue.</summary>
    public interface INumericValue
    {
        double? Value { get; set; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeNumeric CmType { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IValidationResult Validate(double? value);
        /// <summary>Occurs when a property value has been changed.</summary>
        event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>Occurs when a property value is changing.</summary>
        event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
    }

    /// <summary>SDK interface IRange.</summary>
    public interface IRange<T>
    {
        T Minimum { get; }
        T Maximum { get; }
    }

    /// <summary>SDK interface IStringCustomField.</summary>
    public interface IStringCustomField : ICustomField
    {
        string Value { get; set; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IValidationResult Validate(string value);
    }

    /// <summary>SDK interface IStringFieldDefinition.</summary>
    public interface IStringFieldDefinition : IFieldDefinition
    {
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeString CmType { get; }
    }

    /// <summary>SDK interface IStringValue.</summary>
    public interface IStringValue
    {
        string Value { get; set; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeString CmType { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IValidationResult Validate(string value);
        /// <summary>Occurs when a property value has been changed.</summary>
        event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>Occurs when a property value is changing.</summary>
        event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
    }

    /// <summary>SDK interface ITypeDateTime.</summary>
    public interface ITypeDateTime
    {
        global::System.DateTime? Default { get; }
        global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Types.IDiscreteValue<global::System.DateTime>> DiscreteValues { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IRange<global::System.DateTime> Range { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IValidationResult Validate(global::System.DateTime? value);
        bool AllowNullValue { get; }
    }

    /// <summary>SDK interface ITypeDateTimeOffset.</summary>
    public interface ITypeDateTimeOffset
    {
        global::System.DateTimeOffset? Default { get; }
        global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Types.IDiscreteValue<global::System.DateTimeOffset>> DiscreteValues { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IRange<global::System.DateTimeOffset> Range { get; }
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IValidationResult Validate(global::System.DateTimeOffset? value);
    }

    /// <summary>SDK interface ITypeFactory.</summary>
    public interface ITypeFactory
    {
        /// <summary>Creates an instance of ITypeString.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeString CreateStringType(int maxLength, string defaultValue, global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Types.IDiscreteValue<string>> discreteValues);
        /// <summary>Creates an instance of ITypeString.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeString CreateStringType(int maxLength, string defaultValue);
        /// <summary>Creates an instance of IRange{Double}.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IRange<double> CreateRange(double minimum, double maximum);
        /// <summary>Creates an instance of ITypeNumeric.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeNumeric CreateNumericType(int digits, string unit, double? defaultValue, double min, double max);
        /// <summary>Creates an instance of ITypeNumeric.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeNumeric CreateNumericType(int digits, string unit, double? defaultValue, double min, double max, global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Types.IDiscreteValue<double>> discreteValues);
        /// <summary>Creates an instance of ITypeNumeric.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeNumeric CreateNumericType(int digits, string unit, double? defaultValue, global::Brimerel.Torrerix.Sdk.Interfaces.Types.IRange<double> range);
        /// <summary>Creates an instance of ITypeNumeric.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeNumeric CreateNumericType(int digits, string unit, double? defaultValue, global::Brimerel.Torrerix.Sdk.Interfaces.Types.IRange<double> range, global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Types.IDiscreteValue<double>> discreteValues);
        /// <summary>Creates an instance of IDiscreteValue{Double}.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IDiscreteValue<double> CreateDiscreteValue(double value, string name);
        /// <summary>Creates an instance of IDiscreteValue{DateTimeOffset}.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IDiscreteValue<global::System.DateTimeOffset> CreateDiscreteValue(global::System.DateTimeOffset value, string name);
        /// <summary>Creates an instance of IRange{DateTimeOffset}.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IRange<global::System.DateTimeOffset> CreateRange(global::System.DateTimeOffset minimum, global::System.DateTimeOffset maximum);
        /// <summary>Creates an instance of ITypeDateTimeOffset.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeDateTimeOffset CreateDateTimeOffsetType(global::System.DateTimeOffset? defaultValue, global::System.DateTimeOffset min, global::System.DateTimeOffset max);
        /// <summary>Creates an instance of ITypeDateTimeOffset.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeDateTimeOffset CreateDateTimeOffsetType(global::System.DateTimeOffset? defaultValue, global::Brimerel.Torrerix.Sdk.Interfaces.Types.IRange<global::System.DateTimeOffset> range);
        /// <summary>Creates an instance of ITypeDateTimeOffset.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeDateTimeOffset CreateDateTimeOffsetType(global::System.DateTimeOffset? defaultValue, global::Brimerel.Torrerix.Sdk.Interfaces.Types.IRange<global::System.DateTimeOffset> range, global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Types.IDiscreteValue<global::System.DateTimeOffset>> discreteValues);
        /// <summary>Creates an instance of ITypeDateTimeOffset.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeDateTimeOffset CreateDateTimeOffsetType(global::System.DateTimeOffset? defaultValue, global::System.DateTimeOffset min, global::System.DateTimeOffset max, global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Types.IDiscreteValue<global::System.DateTimeOffset>> discreteValues);
        /// <summary>Creates an instance of IDiscreteValue{DateTime}.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IDiscreteValue<global::System.DateTime> CreateDiscreteValue(global::System.DateTime value, string name);
        /// <summary>Creates an instance of IDiscreteValue{String}.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IDiscreteValue<string> CreateDiscreteValue(string value, string name);
        /// <summary>Creates an instance of IRange{DateTime}.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IRange<global::System.DateTime> CreateRange(global::System.DateTime minimum, global::System.DateTime maximum);
        /// <summary>Creates an instance of ITypeDateTime.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeDateTime CreateDateTimeType(global::System.DateTime? defaultValue, global::Brimerel.Torrerix.Sdk.Interfaces.Types.IRange<global::System.DateTime> range);
        /// <summary>Creates an instance of ITypeDateTime.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeDateTime CreateDateTimeType(global::System.DateTime? defaultValue, global::System.DateTime min, global::System.DateTime max);
        /// <summary>Creates an instance of ITypeDateTime.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeDateTime CreateDateTimeType(global::System.DateTime? defaultValue, global::System.DateTime min, global::System.DateTime max, global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Types.IDiscreteValue<global::System.DateTime>> discreteValues);
        /// <summary>Creates an instance of ITypeDateTime.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.ITypeDateTime CreateDateTimeType(global::System.DateTime? defaultValue, global::Brimerel.Torrerix.Sdk.Interfaces.Types.IRange<global::System.DateTime> range, global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Types.IDiscreteValue<global::System.DateTime>> discreteValues);
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IUnitConverter GetUnitConverter();
    }

    /// <summary>SDK interface ITypeNumeric.</summary>
    public interface ITypeNumeric
    {
        /// <summary>Gets the number of decimal digits after the decimal separator.</summary>
        int Digits { get; }
        string Unit { get; }
        /// <summary>Gets the default value.</summary>
        double? Default { get; }
        /// <summary>Gets the defined range or null if unlimited.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IRange<double> Range { get; }
        /// <summary>Gets the possible discrete values.</summary>
        global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Types.IDiscreteValue<double>> DiscreteValues { get; }
        /// <summary>Check a value according to type.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IValidationResult Validate(double? value);
        /// <summary>Gets a value indicating whether a null value is allowed.</summary>
        bool AllowNullValue { get; }
    }

    /// <summary>SDK interface ITypeString.</summary>
    public interface ITypeString
    {
        /// <summary>Gets the maximum length of the string</summary>
        int MaxLength { get; }
        /// <summary>Gets the possible discrete values.</summary>
        global::System.Collections.Generic.IEnumerable<global::Brimerel.Torrerix.Sdk.Interfaces.Types.IDiscreteValue<string>> DiscreteValues { get; }
        /// <summary>Gets the default value.</summary>
        string Default { get; }
        /// <summary>Check a value according to type.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.IValidationResult Validate(string value);
        /// <summary>Gets a value indicating whether a null value is allowed.</summary>
        bool AllowNullValue { get; }
    }

    /// <summary>SDK interface IUnitConverter.</summary>
    public interface IUnitConverter
    {
        /// <summary>Tries to convert the value from a source unit to a target unit.</summary>
        bool TryConvert(string sourceUnit, global::Brimerel.Torrerix.Sdk.Interfaces.Types.Unit targetUnit, double value, out double result);
        /// <summary>Tries to convert the value from a source unit to a target unit.</summary>
        bool TryConvert(global::Brimerel.Torrerix.Sdk.Interfaces.Types.Unit sourceUnit, string targetUnit, double value, out double result);
        /// <summary>Tries to convert the value from a source unit to a target unit.</summary>
        bool TryConvert(global::Brimerel.Torrerix.Sdk.Interfaces.Types.Unit sourceUnit, global::Brimerel.Torrerix.Sdk.Interfaces.Types.Unit targetUnit, double value, out double result);
        /// <summary>Tries to convert the value from a source unit to a target unit.</summary>
        bool TryConvert(string sourceUnit, string targetUnit, double value, out double result);
        /// <summary>Gets the unit.</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.Unit GetUnit(string source);
    }

    /// <summary>SDK interface IUpdateFieldDefinitionResult.</summary>
    public interface IUpdateFieldDefinitionResult
    {
        /// <summary>Sets the error message and prevents the field from being changed.</summary>
        void SetError(string errorMessage);
        bool Successful { get; }
        string ErrorMessage { get; }
    }

    /// <summary>SDK interface IValidationResult.</summary>
    public interface IValidationResult
    {
        /// <summary>Gets a user readable error message.</summary>
        string ErrorMessage { get; }
        /// <summary>Gets the kind of error (NoError when the value is valid).</summary>
        global::Brimerel.Torrerix.Sdk.Interfaces.Types.ValidationError Error { get; }
        /// <summary>Gets whether the value is valid.</summary>
        bool Success { get; }
    }

    /// <summary>Physical units; each code equals the client's unit code (UnitConverter casts between them).</summary>
    public enum Unit
    {
        Unknown = 0,
        Kelvin = 1,
        Celsius = 2,
        cpuDEGC = 2,
        DegC = 2,
        Fahrenheit = 3,
        Meter3 = 4,
        Liter = 5,
        MilliLiter = 6,
        MicroLiter = 7,
        Meter3PerSec = 8,
        MicroLiterPerMin = 9,
        Microlitersperminute = 9,
        MicroLiterPerSec = 10,
        MilliLiterPerMin = 11,
        Hour = 12,
        Minute = 13,
        Second = 14,
        Seconds = 14,
        MilliSecond = 15,
        MicroSecond = 16,
        MeterPerSec = 17,
        MilliMeterPerSec = 18,
        Ampere = 19,
        MilliAmpere = 20,
        MicroAmpere = 21,
        cpuUA = 21,
        MicroAmp = 21,
        Microamperes = 21,
        NanoAmpere = 22,
        PicoAmpere = 23,
        Pico_Ampere = 23,
        Siemens = 24,
        MilliSiemens = 25,
        MicroSiemens = 26,
        NanoSiemens = 27,
        Coulomb = 28,
        MicroCoulomb = 29,
        NanoCoulomb = 30,
        PerKelvin = 31,
        PercentPerCelsius = 32,
        Meter = 33,
        MilliMeter = 34,
        mm = 34,
        MicroMeter = 35,
        NanoMeter = 36,
        Angstroem = 37,
        Counts = 38,
        CountsPerSec = 39,
        RIU = 40,
        MicroRIU = 41,
        NanoRIU = 42,
        RIUPerVolt = 43,
        MicroRIUPerVolt = 44,
        Pascal = 45,
        KiloPascal = 46,
        Bar = 47,
        MegaPascal = 48,
        Psi = 49,
        cpuPSI = 49,
        None = 50,
        Percent = 51,
        percentFullScale = 51,
        PerPascal = 52,
        PerMegaBar = 53,
        Hertz = 54,
        cpuHZ = 54,
        Ms = 54,
        KiloHertz = 55,
        MegaHertz = 56,
        Volt = 57,
        cpuV = 57,
        MilliVolt = 58,
        MicroVolt = 59,
        Watt = 60,
        AU = 61,
        MilliAU = 62,
        MicroAU = 63,
        KiloGram = 64,
        Gram = 65,
        AtomicMass = 66,
        MolPerMeter3 = 67,
        MilliMolar = 68,
        RIUPerSec = 69,
        NanoRIUPerHour = 70,
        KiloGramPerMeter3 = 71,
        GramPerMilliLiter = 72,
        Meter3PerSec2 = 73,
        MilliLiterPerMin2 = 74,
        RevolutionsPerMin = 75,
        MilliLiterPerHour = 76,
        Inch = 77,
        CentiMeter = 78,
        FU = 79,
        LU = 80,
        Ohm = 81,
        CentiMeterPerSec = 82,
        NanoLiter = 83,
        NanoLiterPerMin = 84,
        NanoLiterPerSec = 85,
        LiterAlt = 86,
        MilliLiterAlt = 87,
        MicroLiterAlt = 88,
        MicroLiterAltPerMin = 89,
        MicroLiterAltPerSec = 90,
        MilliLiterAltPerMin = 91,
        GramPerMilliLiterAlt = 92,
        MilliLiterAltPerMin2 = 93,
        MilliLiterAltPerHour = 94,
        NanoLiterAlt = 95,
        NanoLiterAltPerMin = 96,
        NanoLiterAltPerSec = 97,
        M_Degrees = 98,
        Nano_U = 99,
        Micro_U = 100,
        Micro_U_PerSec = 101,
        mpz = 102,
        dc_signal = 103,
        dc_slope = 104,
        dc_curve = 105,
        MilliVoltPerpH = 106,
        MicroLiterPerMin2 = 107,
        MicroLiterAltPerMin2 = 108,
        MilliAUPerVolt = 109,
        Day = 110,
        Week = 111,
        Degrees = 112,
        MilliNormal = 113,
        MicroSteps = 114,
        CountsPerMicroSeconds = 115,
        MilliLiterPerStroke = 116,
        MilliLiterAltPerStroke = 117,
        PerGigaPascal = 118,
        MilliJoule = 119,
        Joule = 120,
        KiloJoule = 121,
        MegaJoule = 122,
        RevolutionsPerSec = 123,
        DegreesPerHour = 124,
        DegreesPerSec = 125,
        Micro_S_PerHour = 126,
        Micro_S_PerSec = 127,
        Micro_M_PerSec = 128,
        PerHour = 129,
        PerSec = 130,
        Log_LU = 131,
        Log_AU = 132,
        DropsPerHour = 133,
        KelvinMinute = 134,
        LU_PerSec = 135,
        PsiPerSec = 136,
        TR = 137,
        WattMinute = 138,
        WattPerKelvinSec = 139,
        WattPerKelvin = 140,
        BarPerMinute = 141,
        BarPerSec = 142,
        CountsPerHour = 143,
        Cts = 144,
        CtsPerMicrosec = 145,
        MilliAuPerHour = 146,
        MilliAuPerSec = 147,
        MeqPerCol = 148,
        NanoRiuPerSec = 149,
        NanoLiterPerBar = 150,
        MilliCoulomb = 151,
        DegreesPerMinute = 152,
        Atm = 153,
        KiloOhm = 154,
        PerCentimeter = 155,
        MilliSiemensPerCentimeter = 156,
        Steps = 157,
        PsiPerMinute = 158,
        KelvinPerMinute = 159,
        MillimeterMercury = 160,
        Centimeter3 = 161,
        LiterPerMin = 162,
        LiterAltPerMin = 163,
        SecondAlt = 164,
        MicroNormal = 165,
        Normal = 166,
        Equivalents = 167,
        MilliEquivalents = 168,
        MicroEquivalents = 169,
        KiloCountsPerSecond = 170,
        MegaCountsPerSecond = 171,
        PartsPerMillion = 172,
        Dalton = 173,
        NanoMeterPerSec = 174,
        MPaPerMinute = 175,
        MicroMole = 176,
        MicroMolePerMin = 177,
        MicroMolePerSec = 178
    }

    /// <summary>SDK enumeration ValidationError.</summary>
    public enum ValidationError
    {
        AboveMaximum,
        BelowMinimum,
        InvalidCode,
        NoDiscreteValue,
        NoError,
        None,
        ParsingError,
        UnknownError,
        Unparsable,
        Unspecified
    }
}
