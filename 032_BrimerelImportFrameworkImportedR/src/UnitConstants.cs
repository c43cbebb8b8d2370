namespace Brimerel.ImportFramework.ImportedResultsFramework
{
    /// <summary>
    /// Predefined unit headers to simplify the setting of those values
    /// </summary>
    public static class UnitConstants
    {
        /// <summary>
        /// A header unit that should never be used. By specifying the "\"_ \"" expression, fields marked with 
        /// this unit will not be visible in any of our applications.
        /// </summary>
        public const string UnusedHeader = "\"_ \"";

        /// <summary>
        /// A header unit that should be used when no default unit exists AND is not unused. 
        /// By specifying the "\"\"" expression, fields marked with this unit will not have a unit specified 
        /// but should have one specfied in amount_unit inside the data parser.
        /// </summary>
        public const string NoDefaultHeader = "\"\"";

        /// <summary>
        /// Units for injection volume
        /// </summary>
        public const string InjectVolumeUnit = "\"μL\"";

        /// <summary>
        /// Units for Concentration
        /// </summary>
        public const string ConcentrationUnit = "component.amount_unit+\"/μL\"";

        /// <summary>
        /// Units for Amount
        /// </summary>
        public const string AmountUnit = "component.amount_unit";

        /// <summary>
        /// Units for percentage (%)
        /// </summary>
        public const string PercentageUnit = "\"%\"";

        /// <summary>
        /// Units for Signal
        /// </summary>
        public const string SignalUnit = "chm.signalUnit";

        /// <summary>
        /// Units for Signal Slope
        /// </summary>
        public const string SignalSlopeUnit = "chm.signalUnit+\"/min\"";

        /// <summary>
        /// Units for Signal Curvature
        /// </summary>
        public const string SignalCurvatureUnit = "chm.signalUnit + \"/min²\"";

        /// <summary>
        /// Units for Area
        /// </summary>
        public const string AreaUnit = "chm.signalUnit+\"*min\"";

        /// <summary>
        /// Units for Minutes (time)
        /// </summary>
        public const string MinutesUnit = "\"min\"";

        /// <summary>
        /// Units for Minutes²
        /// </summary>
        public const string MinutesSquaredUnit = "\"min²\"";

        /// <summary>
        /// Units for Seconds (time)
        /// </summary>
        public const string SecondsUnit = "\"s\"";

        /// <summary>
        /// Units for frequency
        /// </summary>
        public const string HertzUnit = "\"Hz\"";

        /// <summary>
        /// Units indicating no unit
        /// </summary>
        public const string NoUnit = "\"\"";

        /// <summary>
        /// The NoDefaultUnit (an empty string "") is assigned when there is a header pattern specified that should not have a unit AND not have a header testing for the value of that header.
        /// </summary>
        public const string NoDefaultUnit = "\"\"";

        /// <summary>
        /// Units for Ultra Violet wavelength (nm)
        /// </summary>
        public const string UVWavelengthUnit = "\"nm\"";

        /// <summary>
        /// Units for Mass/Charge ratio
        /// </summary>
        public const string MsMassUnit = "\"m/z\"";

        /// <summary>
        /// Units for MS Intensity
        /// </summary>
        public const string MsIntensityUnit = "\"counts\"";
    }
}
