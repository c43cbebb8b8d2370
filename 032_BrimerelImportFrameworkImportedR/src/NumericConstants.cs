using Mivotor.Torrerix.Evaluation.ReportCategories.Utilities;

namespace Brimerel.ImportFramework.ImportedResultsFramework
{
    /// <summary>
    /// Frequently used definitions for formating number display and importing numeric constants
    /// </summary>
    public static class NumericConstants
    {
        /// <summary>
        /// Format string for numbers with no places after the decimal point
        /// </summary>
        public const string Numeric0Format = "0";

        /// <summary>
        /// Format string for numbers with 1 place after the decimal point
        /// </summary>
        public const string Numeric1Format = "0.0";

        /// <summary>
        /// Format string for numbers with 2 places after the decimal point
        /// </summary>
        public const string Numeric2Format = "0.00";

        /// <summary>
        /// Format string for numbers with 3 places after the decimal point
        /// </summary>
        public const string Numeric3Format = "0.000";

        /// <summary>
        /// Format string for numbers with 4 places after the decimal point
        /// </summary>
        public const string Numeric4Format = "0.0000";

        /// <summary>
        /// A datetime format that can be used in the ToString method to convert a DateTime object into string format for report data elements.
        /// </summary>
        public static readonly string DateTimeFormat = Constants.DateTimeFormat;

        /// <summary>
        /// A string format that can be used in the ToString method to convert a data object into string format for report data elements
        /// </summary>
        public static readonly string GeneralFormat = Constants.GeneralFormat;
    }
}
