using System;
using System.Diagnostics;

namespace Brimerel.Vanquish.Utils
{
    public class FirmwareVersionUtils
    {
        const int Undefined = 0;

        /// <summary>
        /// Compares current version and minumum required version.
        /// Valid firmware versions are in the format 1.1.789.0 or similar(the number of version listings may vary).
        /// Invalid firmware versions could be 1.1.win or similar(these are returned by dummy instruments).
        /// </summary>
        /// <param name="currentVersion">Valid firmware version</param>
        /// <param name="minimumRequiredVersion">Minimum required firmware version</param>
        public static bool CheckCurrentVersionFulfillsMinimumRequiredVersion(string currentVersion, string minimumRequiredVersion)
        {
            bool bUpToDate = false;

            try
            {
                var numberDigits = currentVersion.Split('.');
                int major = numberDigits.Length > 0 ? RemoveNonDigitCharacters(numberDigits[0]) : Undefined;
                int minor = numberDigits.Length > 1 ? RemoveNonDigitCharacters(numberDigits[1]) : Undefined;
                int build = numberDigits.Length > 2 ? RemoveNonDigitCharacters(numberDigits[2]) : Undefined;
                int revision = numberDigits.Length > 3 ? RemoveNonDigitCharacters(numberDigits[3]) : Undefined;
                var current = new Version(major, minor, build, revision);
                var required = new Version(minimumRequiredVersion);
                bUpToDate = current.CompareTo(required) >= 0;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Message = " + ex.Message + "\n StackTrace = " + ex.StackTrace);
            }

            return bUpToDate;
        }

        /// <summary>
        /// Returns 0 when the part has no digit.
        /// </summary>
        static int RemoveNonDigitCharacters(string input)
        {
            var digitsStr = string.Empty;

            foreach (var a in input)
            {
                if (char.IsDigit(a)) { digitsStr = digitsStr + a.ToString(); }
                else if (!string.IsNullOrEmpty(digitsStr)) { break; }
            }

            return (string.IsNullOrEmpty(digitsStr) ? Undefined : int.Parse(digitsStr));
        }
    }
}
