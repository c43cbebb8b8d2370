/*
 * Static helpers for a debug-only resource check, reading values under a fixed HKLM driver key,
 * boolean and product-type tests, demo file paths, tolerant double comparison, and pressure and
 * flow unit conversion and naming. Pressure conversions pivot through psi and flow conversions
 * through ml/min, with the arithmetic delegated to UnitConversionEx and results narrowed to float.
 * The enum-based overloads index two readonly lookup tables by the enum's numeric value, so the
 * order of each table is what ties an enum value to a physical unit. No method changes shared
 * state.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Mivotor.Torrerix.DDK;
using CmHelpers;
using Microsoft.Win32;
using Mivotor.Torrerix.DDK.IC.Common.Properties;

namespace Mivotor.Torrerix.DDK.IC.Common
{
    /// <summary>
    /// The Shared Helper to include common definitions
    /// </summary>
    public static class SharedHelper
    {
        #region ResourceFiles
        /// <summary>
        /// Because of the Conditional attribute, calls to this method are dropped unless DEBUG is
        /// defined where the call is compiled. It reads one entry from each of Error, HelpId,
        /// Resources and WellnessHelpId so that every lookup runs at least once, joining them with
        /// semicolons.
        /// </summary>
        [Conditional("DEBUG")]
        public static void CheckResourceFiles()
        {
            // Error
            string formMessageText = Error.AllocatedBufferShort;
            // HelpId          
            formMessageText += ";" + HelpId.ActivationDate;
            // Resources
            formMessageText += ";" + Resources.DownloadOK;
            // WellnessHelp
            formMessageText += ";" + WellnessHelpId.Calibration;

            // The text only goes to trace listeners; nothing is returned and no content is
            // checked.
            Trace.WriteLine("CheckResourceFiles text: " + formMessageText);
        }
        #endregion

        #region Registry

        /// <summary>
        /// The trailing backslash lets callers append a bare sub-key name directly.
        /// </summary>
        public static readonly string RegistryKeyPath = @"Software\Mivotor\Chromeleon\Drivers\";

        /// <summary>
        /// Returns true only when the key HKLM\RegistryKeyPath+subKey exists and holds a non-null
        /// value named valueName. value is assigned only when the key opens, so false can come back
        /// with value set to null; otherwise the caller's value is left as passed.
        /// </summary>
        public static bool TryGetRegistryKeyValue(string subKey, string valueName, ref object value)
        {
            // Empty strings are rejected as well as null, both with ArgumentNullException; these
            // checks sit outside the try, so they reach the caller.
            if (string.IsNullOrEmpty(subKey))
                throw new ArgumentNullException("subKey");

            if(string.IsNullOrEmpty(valueName))
                throw new ArgumentNullException("valueName");

            // Any failure opening or reading the key, such as missing access rights, is swallowed
            // and reported as false.
            try
            {
                RegistryKey localMachine = Registry.LocalMachine;
                // OpenSubKey opens the key read-only and returns null when the path does not
                // exist.
                var driver = localMachine.OpenSubKey(RegistryKeyPath + subKey);
                if (driver != null)
                {
                    value = driver.GetValue(valueName);
                    return value != null;
                }
            }
            catch (Exception)
            {
                //do nothing
            }
            
            return false;

        }
        #endregion Registry

        #region device specific

        /// <summary>
        /// Only text that Boolean.TryParse reads as true, such as "true" or "TRUE", gives true;
        /// null, empty, "1" or "yes" give false instead of throwing.
        /// </summary>
        public static bool IsTrue(string value)
        {
            bool bValue;
            bool success = Boolean.TryParse(value, out bValue);

            return success && bValue;
        }

        /// <summary>
        /// The family code searched for, and the position it must start at.
        /// </summary>
        private static readonly string s_AndromedaFamily = "003";
        private static readonly int s_AndromedaFamilyIndex = 2;

        public static bool IsAndromedaSuppressor(string productType)
        {
            // Matches only when the first occurrence of the code starts at index 2, meaning
            // characters 2 to 4 are the code and it appears nowhere earlier. A string containing
            // the code only later, or null or empty, gives false.
            return (!string.IsNullOrEmpty(productType)) && (productType.IndexOf(s_AndromedaFamily) == s_AndromedaFamilyIndex);
        }

        #endregion device specific

        #region common to multiple form

        public static readonly string NoLinkFormat = "<{0}>";

        public static string GetNoLinkString()
        {
            // Puts the localized None text inside angle brackets, formatted with the current
            // culture.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, NoLinkFormat, Resources.None);
        }
        #endregion common to multiple form

        #region Demo mode
        /// <summary>
        /// Get the full name for specified file under demo mode folder
        /// </summary>
        /// <param name="demoFileName">Demo file name</param>
        /// <returns>Full name</returns>
        public static string GetDemoFileFullName(string demoFileName)
        {
            // Uses the folder of the assembly holding this class, so demo files are looked for
            // beside the driver DLL rather than in the host's working directory.
            string driverDllPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // If demoFileName is already an absolute path, Path.Combine returns it unchanged.
            return Path.Combine(driverDllPath, demoFileName);
        }
        #endregion

        #region Unit Conversion: pressure, flowrate

        /// <summary>
        /// A position in this table is the FlowrateUnitType numeric value used by the flow
        /// overloads below: 0 is ml/min, 1 is µl/min. Reordering it changes every conversion.
        /// </summary>
        public static readonly UnitConversion.PhysUnitEnum[] FlowPhysicalUnitTable =
        {UnitConversion.PhysUnitEnum.millilitre_per_minute, UnitConversion.PhysUnitEnum.microlitre_per_minute};

        /// <summary>
        /// The same scheme for PressureUnitType: 0 is psi, 1 megapascals, 2 bar. With three
        /// entries, the table-based overloads reject any ordinal of 3 or more.
        /// </summary>
        public static readonly UnitConversion.PhysUnitEnum[] PressurePhysicalUnitTable =
        {
            UnitConversion.PhysUnitEnum.pounds_per_square_inch, UnitConversion.PhysUnitEnum.megapascals,
            UnitConversion.PhysUnitEnum.bar
        };

        /// <summary>
        /// Maps by case label rather than table position, so ATM and mmHg are covered here; psi and
        /// any unlisted value fall through to psi.
        /// </summary>
        public static UnitConversion.PhysUnitEnum GetPhysicalPressureUnitType(PressureUnitType pressureUnitType)
        {
            UnitConversion.PhysUnitEnum pressureUnits ;
            switch(pressureUnitType)
            {
                case PressureUnitType.MPa:
                    pressureUnits = UnitConversion.PhysUnitEnum.megapascals;
                    break;
                case PressureUnitType.bar:
                    pressureUnits = UnitConversion.PhysUnitEnum.bar;
                    break;
                case PressureUnitType.ATM:
                    pressureUnits = UnitConversion.PhysUnitEnum.atmosphere;
                    break;
                case PressureUnitType.mmHg:
                    pressureUnits = UnitConversion.PhysUnitEnum.millimetres_of_mercury_column;
                    break;
                case PressureUnitType.psi:
                default:
                    pressureUnits = UnitConversion.PhysUnitEnum.pounds_per_square_inch;
                    break;
            }
            return pressureUnits;
        }

        /// <summary>
        /// Get the physical flowrate unit to convert the current flowrate from ml/min to different unit
        /// </summary>
        /// <param name="unitType"></param>
        /// <returns></returns>
        public static UnitConversion.PhysUnitEnum GetPhysicalFlowRateUnit(FlowrateUnitType unitType)
        {
            // Only the microlitre case differs; every other value, including unknown ones, yields
            // ml/min.
            switch(unitType)
            {
                case FlowrateUnitType.MicroLitersPerMin:
                    return UnitConversion.PhysUnitEnum.microlitre_per_minute;
                case FlowrateUnitType.MilliLitersPerMin:
                default:
                    return UnitConversion.PhysUnitEnum.millilitre_per_minute;
            }
        }
        #endregion

        #region Compare Double Value
        /// <summary>
        /// Default epsilon value is 5/10^5 when digits value is 4.
        /// </summary>
        /// <param name="digits"></param>
        /// <returns>compare error range</returns>
        public static double GetEpsilonFromDigits(int digits)
        {
            // Negative digit counts throw; zero gives a tolerance of 0.5.
            if (digits < 0)
                throw new ArgumentException("digits");
            // Half a unit in the next decimal place: digits 4 gives 5/10^5 = 0.00005, digits 2
            // gives 0.005.
            return 5/(Math.Pow(10, (digits+1)));
        }

        /// <summary>
        /// Returns 0 when the values differ by less than the tolerance, 1 when fromValue is larger
        /// by more than it, otherwise -1. With digits 4, 1.23451 vs 1.2345 differ by 0.00001,
        /// giving 0; 1.2346 vs 1.2345 differ by 0.0001 and 1.2346 &gt; 1.23455, giving 1.
        /// </summary>
        public static int Compare(double fromValue, double toValue, int digits)
        {
            var epsilon = GetEpsilonFromDigits(digits);
            if(Math.Abs(fromValue - toValue) < epsilon)
                return 0;
            if(fromValue > toValue+epsilon)
                return 1;

            return -1;
        }
        #endregion

        #region Unit Conversion: Psi

        /// <summary>
        /// Convert the pressure from specified unit to unit psi
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="pressure"></param>
        /// <returns></returns>
        public static float ConvertPressureToPsi(UnitConversion.PhysUnitEnum unit, double pressure)
        {
            // The double result is narrowed to float, which keeps about seven significant digits.
            return (float)UnitConversionEx.PhysUnitConvert(unit, UnitConversion.PhysUnitEnum.pounds_per_square_inch, pressure);
        }

        /// <summary>
        /// Convert the pressure from psi to the specified unit 
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="pressure"></param>
        /// <returns></returns>
        public static float ConvertPressureFromPsi(UnitConversion.PhysUnitEnum unit, double pressure)
        {
            // The inverse of ConvertPressureToPsi, with psi as the fixed source unit.
            return (float)UnitConversionEx.PhysUnitConvert(UnitConversion.PhysUnitEnum.pounds_per_square_inch, unit, pressure);
        }
        #endregion

        #region Unit Conversion: pressure, use PressureUnitType
        
        /// <summary>
        /// Convert the pressure from specified unit to unit psi
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="pressure"></param>
        /// <returns></returns>
        public static float ConvertPressureToPsi( PressureUnitType unit, double pressure)
        {
            int intUnit = (int)unit;
            // Only the upper bound is checked, against the table length; ordinal 3 or more throws
            // InvalidOperationException before indexing.
            if (intUnit >= PressurePhysicalUnitTable.Length)
                throw new InvalidOperationException("invalid unit.");
            return ConvertPressureToPsi(PressurePhysicalUnitTable[(int) unit], pressure);
        }

        /// <summary>
        /// Convert the pressure from psi to the specified unit 
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="pressure"></param>
        /// <returns></returns>
        public static float ConvertPressureFromPsi(PressureUnitType unit, double pressure)
        {
            int intUnit = (int)unit;
            if(intUnit >= PressurePhysicalUnitTable.Length)
                throw new InvalidOperationException("invalid unit.");
            // Same table lookup as the psi-bound overload, so a unit converts to and from psi
            // through one physical unit.
            return ConvertPressureFromPsi(PressurePhysicalUnitTable[(int)unit], pressure);
        }

        /// <summary>
        /// Get the pressure unit for display purpose 
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public static string GetPressureUnitName(PressureUnitType unit)
        {
            int intUnit = (int) unit;
            if(intUnit >= PressurePhysicalUnitTable.Length)
                throw new InvalidOperationException("invalid unit.");
            // The display name comes from UnitConversionEx for the table entry, not from the
            // enum's own name.
            return UnitConversionEx.PhysUnitName(PressurePhysicalUnitTable[(int)unit]);
        }

        /// <summary>
        /// Get the pressure unit for display purpose 
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public static string GetPressureUnitName( UnitConversion.PhysUnitEnum unit)
        {
            // For callers that already hold a physical unit; this path has no table, so units such
            // as atmosphere are accepted.
            return UnitConversionEx.PhysUnitName(unit);
        }
        #endregion

        #region Unit Conversion: flowrate, use FlowrateUnitType

        /// <summary>
        /// Convert the flowrate in milliliter to specified unit 
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="flowrate"></param>
        /// <returns></returns>
        public static float ConvertFlowFromMilliLiter(FlowrateUnitType unit, double flowrate)
        {
            int intUnit = (int)unit;
            if(intUnit >= FlowPhysicalUnitTable.Length)
                throw new InvalidOperationException("invalid unit.");
            // The source is fixed at ml/min; for example, ordinal 1 converts into µl/min.
            return (float)UnitConversionEx.PhysUnitConvert(UnitConversion.PhysUnitEnum.millilitre_per_minute, FlowPhysicalUnitTable[(int)unit], flowrate);
        }

        /// <summary>
        /// Convert the flowrate in specified unit to ml /min
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="flowrate"></param>
        /// <returns></returns>
        public static float ConvertFlowToMilliLiter(FlowrateUnitType unit, double flowrate)
        {
            int intUnit = (int)unit;
            if(intUnit >= FlowPhysicalUnitTable.Length)
                throw new InvalidOperationException("invalid unit.");
            // Inverse of ConvertFlowFromMilliLiter, with ml/min as the fixed target.
            return (float)UnitConversionEx.PhysUnitConvert(FlowPhysicalUnitTable[(int)unit], UnitConversion.PhysUnitEnum.millilitre_per_minute, flowrate);
        }

        /// <summary>
        /// Get the flowrate unit for display purpose 
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public static string GetFlowUnitName(FlowrateUnitType unit)
        {
            int intUnit = (int) unit;
            if (intUnit >= FlowPhysicalUnitTable.Length)
                throw new InvalidOperationException("invalid unit.");
            // Uses the same table as the conversions, so the name shown matches the unit values
            // are converted into.
            return UnitConversionEx.PhysUnitName(FlowPhysicalUnitTable[intUnit]);
        }

        #endregion
    }
}
