using System;
using System.Collections.Generic;
using System.Globalization;
using Mivotor.Torrerix.Symbols;

using System.Resources;
using System.Windows.Forms;
using Brimerel.Vanquish.Utils.Properties;
using Brimerel.Vanquish.Utils.PropertyHandling;

namespace Brimerel.Vanquish.Utils
{
    public class VanquishUtilities
    {
        

        public enum FirmwareDownloadFailReason
        {
            IsAcquiring,
            IsDownloadingAlready
        }


        public enum DialogState
        {
            DialogOk,
            ThreadsRunning,
            VirtualFileNoLongerAvailable,
            ModuleAddressEmpty,
            FirmwareDownload,
            VirtualFileListEmpty,
            VirtualFileListError,
            PortNotSelected
        }



        /// <summary>
        /// Needed to know in the extraction which encoding to set.
        /// </summary>
        public enum StringEncodingMode
        {
            None, //raw format
            EscapeOnly, //encode only escape sequences
            EscapeAndEncodeUtf8 //encode escape sequences and UTF-8
        }

        /// <summary>
        /// Reads exactly four characters from startIdx as hexadecimal: "00FF" gives 255 and "7fff"
        /// gives 32767. A null array, fewer than four characters left, or non-hex text gives null.
        /// </summary>
        public static int? ConvertToInteger(char[] field, int startIdx)
        {
            if (field == null || field.Length < startIdx + 4)
                return null;
            String strFromCharArray = new string(field, startIdx, 4);
            if (!String.IsNullOrEmpty(strFromCharArray))
            {
                try
                {
                    return Convert.ToInt32(strFromCharArray, 16);
                }
                catch { return null; }
            }

            return null;
        }


        /// <summary>
        /// Converts byte array to integer array (4 bytes = 1 int) - byteArray.Length must be dividable by 4 - Big endian
        /// </summary>
        /// <param name="byArray"></param>
        /// <returns></returns>
        public static Int32[] ConvertByteArrayToIntArray(byte[] byArray)
        {
            // Big endian: bytes 01 02 03 04 become 0x01020304. A length that is not a multiple of
            // four gives null rather than a partial result.
            if (byArray.Length % 4 == 0)
            {
                Int32[] retVal = new Int32[byArray.Length / 4];
                for (int i = 0; i < byArray.Length; i += 4)
                {
                    retVal[i / 4] = byArray[i] * 0x1000000 + byArray[i + 1] * 0x10000 + byArray[i + 2] * 0x100 + byArray[i + 3];
                }
                return retVal;
            }
            return null;
        }



        #region Parsing Vanquish responses
        /// <summary>
        /// Retrieves the substring after "="
        /// </summary>
        public static string GetParametersFromResponse(string response)
        {
            string parameter;
            if (!String.IsNullOrEmpty(response) && response.Contains("="))
            {
                // Only the first '=' splits, so "A=B=C" yields "B=C". "A=" yields an empty string,
                // which the typed getters treat as missing.
                int index = 1 + response.IndexOf('=');
                try
                {
                    parameter = response.Substring(index);
                }
                catch { parameter = null; }

            }
            else
            {
                return null;
            }
            return parameter;
        }

        /// <summary>
        /// Returns the int value following the delimeter "="
        /// </summary>
        public static int? GetIntParameterFromResponse(string response)
        {
            string param = GetParametersFromResponse(response);
            if (String.IsNullOrEmpty(param))
                return null;
            try
            {
                // A sign and leading or trailing white space are accepted, so "X=-5\n" gives -5.
                // Non-numeric or out-of-range text gives null.
                return Convert.ToInt32(param, CultureInfo.InvariantCulture);
            }
            catch { return null; }

        }
        /// <summary>
        /// Retrieves an integer from the Vanquish device response. The index is zero based
        /// e.g. FWDGET=File1,File2: index 0 results in File1, index 1 results speaking for itself in File2
        /// </summary>
        public static int? GetIntParameterFromResponse(string response, int index)
        {
            // Index -1 selects the whole value after '=' instead of one comma-separated element.
            if (index == -1)
                return GetIntParameterFromResponse(response);

            if (!String.IsNullOrEmpty(response) && response.Contains("="))
            {
                // Surrounding quotes are still stripped in None mode, so an element "\"12\""
                // parses as 12.
                string param = GetStringParameterFromResponse(response, index, StringEncodingMode.None);
                if (!String.IsNullOrEmpty(param))
                {
                    try
                    {
                        return Convert.ToInt32(param);
                    }
                    catch { return null; }
                }
            }
            return null;
        }

        /// <summary>
        /// Retrieves an time from the Vanquish device response
        /// </summary>
        public static TimeSpan? GetTimeFromResponse(string response)
        {
            if (response.Contains("="))
            {
                try
                {
                    string resp = response.TrimEnd('\n');//remove trailing "\n"
                    int index = 1 + resp.IndexOf('=');
                    // Missing minute and second parts count as zero. GetTimeSpanFromString shows
                    // how hours above 23 are handled.
                    return GetTimeSpanFromString(resp.Substring(index));
                }
                catch { return null; }
            }
            return null;

        }
        /// <summary>
        /// Retrieves a time from the Vanquish device response. The index is zero based
        /// e.g. FWDGET=File1,File2: index 0 results in File1, index 1 results speaking for itself in File2
        /// </summary>
        public static TimeSpan? GetTimeFromResponse(string response, int index)
        {
            if (!String.IsNullOrEmpty(response) && response.Contains("="))
            {
                string param = GetStringParameterFromResponse(response, index, StringEncodingMode.None);
                if (!String.IsNullOrEmpty(param))
                {
                    try
                    {
                        return GetTimeSpanFromString(param);
                    }
                    catch { return null; }
                }
            }
            return null;

        }
        /// <summary>
        /// Returns the string value following the delimeter "="
        /// </summary>
        public static string GetStringParameterFromResponse(string response)
        {
            return GetStringParameterFromResponse(response, StringEncodingMode.EscapeOnly);
        }

        /// <summary>
        /// Returns the string value following the delimeter "="
        /// </summary>
        public static string GetStringParameterFromResponse(string response, StringEncodingMode encodingMode)
        {
            try
            {
                return DecodeResponseString(GetParametersFromResponse(response), encodingMode);
            }
            catch { return null; }
        }


        /// <summary>
        /// Helper method to get a string value from the Vanquish device response. The index is zero based
        /// e.g. FWDGET=File1,File2: index 0 results in File1, index 1 results speaking for itself in File2
        /// </summary>
        public static string GetStringParameterFromResponse(string response, int index)
        {
            return GetStringParameterFromResponse(response, index, StringEncodingMode.EscapeOnly);
        }
        /// <summary>
        /// Helper method to get a string value from the Vanquish device response. The index is zero based
        /// e.g. FWDGET=File1,File2: index 0 results in File1, index 1 results speaking for itself in File2
        /// </summary>
        public static string GetStringParameterFromResponse(string response, int index, StringEncodingMode encodingMode)
        {
            // Index -1 selects the whole value after '=', as in the int overload.
            if (index == -1)
                return GetStringParameterFromResponse(response, encodingMode);

            try
            {
                // Splitting happens before decoding. Commas inside values travel escaped as "&2C",
                // so only real separators split, and the escape is restored afterwards. A missing
                // '=' or an index past the last element throws inside the try and gives null.
                string[] elements = GetParametersFromResponse(response).Split(',');
                // An empty element gives null rather than "", e.g. index 1 of "A=1,,3".
                if (String.IsNullOrEmpty(elements[index]))
                    return null;

                return DecodeResponseString(elements[index], encodingMode);
            }
            catch { return null; }
        }

        /// <summary>
        /// Divide Vanquish response into separate strings where they are delimited by a comma
        /// </summary>
        public static string[] GetStringParametersFromResponse(string response)
        {
           return GetStringParametersFromResponse(response, StringEncodingMode.EscapeOnly);
        }

        /// <summary>
        /// Divide Vanquish response into separate strings where they are delimited by a comma
        /// </summary>
        public static string[] GetStringParametersFromResponse(string response, StringEncodingMode encodingMode)
        {            
            try
            {
                // Unlike the indexed overload, empty elements stay in the array as empty strings,
                // so positions keep matching the device list.
                string[] elements = GetParametersFromResponse(response).Split(',');
                string[] retVal = new string[elements.Length];
                for (int i = 0; i < elements.Length; i++)
                {
                    retVal[i] = DecodeResponseString(elements[i], encodingMode);
                }
                return retVal;
            }
            catch { return null; }
        }

        /// <summary>
        /// Quotes are removed only when both ends carry one and the length is at least two.
        /// "\"ab\"" gives ab, while "\"ab" and a lone quote stay as they are.
        /// </summary>
        internal static string DecodeResponseString(string response, StringEncodingMode encodingMode)
        {
            // the device send "*" in some cases, because of naming restrictions the quote around device responses woun't
            // be sent, if the response is "*", no stripping should occur
            if ("\"*\"".Equals(response))
                return DecodeString(response, encodingMode);

            // now the passed in response is for sure a string, but it may be empty or not start/end with a double quote
            string toDecode = (response.Length > 1) && (response[0] == '"') && (response[response.Length - 1] == '"') ?
                response.Substring(1, response.Length - 2) : response;

            return DecodeString(toDecode, encodingMode);
        }
		
        private static TimeSpan? GetTimeSpanFromString(string timeStr)
        {
            try
            {
                string[] Elements = timeStr.Split(':');
                int hour = Convert.ToInt32(Elements[0], CultureInfo.InvariantCulture);
                int min = Elements.Length > 1 ? Convert.ToInt32(Elements[1], CultureInfo.InvariantCulture) : 0;
                int sec = Elements.Length > 2 ? Convert.ToInt32(Elements[2], CultureInfo.InvariantCulture) : 0;
                // Hours above 23 roll into days: "25:30:05" gives 1.01:30:05. Any part that is not
                // a plain integer gives null.
                return new TimeSpan(hour / 24, hour % 24, min, sec);
            }
            catch { return null; }
        }

        /// <summary>
        /// Converts a number of seconds since 1970-01-01 (UTC), given as string, to a date string "yyyy-MM-dd"
        /// </summary>
        public static string GetDateFormatFromString(string value)
        {
            try
            {
                // Text outside the Int32 range fails conversion and gives null.
                return GetDateFormatFromReferenceSeconds(Convert.ToInt32(value, CultureInfo.InvariantCulture));
            }
            catch { return null; }
        }

        /// <summary>
        /// Converts a number of seconds since 1970-01-01 (UTC) to a date string "yyyy-MM-dd"; 0 results in null
        /// </summary>
        public static string GetDateFormatFromReferenceSeconds(int sec)
        {
            try
            {
                // Zero means "no date" and gives null. 86400 gives "1970-01-02", and negative
                // values give dates before 1970. The result is the UTC calendar day.
                if (sec != 0)
                {
                    DateTime reference = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    TimeSpan offset = new TimeSpan(0, 0, sec);
                    DateTime date = reference + offset;
                    return String.Format("{0:d4}-{1:d2}-{2:d2}", date.Date.Year, date.Date.Month, date.Date.Day);
                }
                return null;
            }
            catch { return null; }
        }

        /// <summary>
        /// Seconds elapsed since 1970-01-01 (UTC)
        /// </summary>
        public static int SecondsSinceTimeReference
        {
            get
            {
                DateTime reference = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                // The elapsed seconds are rounded to the nearest integer. Convert.ToInt32 throws
                // OverflowException once the count exceeds Int32.MaxValue.
                return Convert.ToInt32((DateTime.UtcNow - reference).TotalSeconds);
            }
        }

        public static int GetUTCOffsetInSeconds()
        {
            DateTime now = new DateTime(DateTime.Now.Ticks, DateTimeKind.Local);
            // The offset includes daylight saving for the current moment, e.g. 3600 for UTC+1.
            return (int)TimeZone.CurrentTimeZone.GetUtcOffset(now).TotalSeconds;
        }

        /// <summary>
        /// Converts seconds since 1970-01-01 (UTC) and a time zone offset in seconds to an ISO 8601 string
        /// </summary>
        public static string ParseTimeT(string timeInTicksUtc1970, string timeZoneInformationInSeconds)
        {
            if (String.IsNullOrEmpty(timeInTicksUtc1970))
                return "";

            // Text other than "*", "." and valid integers makes ParseInt32 throw, and the
            // exception reaches the caller.
            int? seconds = ParseInt32(timeInTicksUtc1970);
            if (!seconds.HasValue)
                return "";

            int? zoneOffset = 0;
            // A missing or placeholder zone is treated as UTC.
            if (!String.IsNullOrEmpty(timeZoneInformationInSeconds))
            {
                zoneOffset = ParseInt32(timeZoneInformationInSeconds);
                if (!zoneOffset.HasValue)
                    zoneOffset = 0;
            }

            DateTime reference = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // The zone offset is added to the ticks so that the DateTimeOffset shows local clock
            // time. Seconds "0" and zone "3600" give "1970-01-01T01:00:00+01:00". The offset must
            // be whole minutes within ±14 hours, otherwise the DateTimeOffset constructor throws.
            long ticks = reference.Ticks + 10000000L * (seconds.Value + zoneOffset.Value);
            DateTimeOffset localTime = new DateTimeOffset(ticks, TimeSpan.FromSeconds(zoneOffset.Value));
            return String.Format("{0:yyyy-MM-ddTHH:mm:sszzz}", localTime);
        }

        /// <summary>
        /// "*" and "." are placeholders and give null. A "0x" prefix selects hexadecimal, so "0x1F"
        /// gives 31. Otherwise only an optional leading sign is allowed, with no white space or
        /// group separators.
        /// </summary>
        private static int? ParseInt32(string newValue)
        {
            if (String.IsNullOrEmpty(newValue))
                return null;
            if (newValue == "*")
                return null;
            if (newValue == ".")
                return null;
            if (newValue.StartsWith("0x"))
                return int.Parse(newValue.Remove(0, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return int.Parse(newValue, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
        }

        public static void LogTimeInDateTimeLocalFormat(IStringProperty time, IDevice device)
        {
            string localTime = ParseTimeStringToDateTimeLocalFormat(time.Value);
            string message = String.Format("Log {0}: {1}", time.Name, localTime);
            device.AuditMessage(AuditLevel.Message, message);
        }

        private static string ParseTimeStringToDateTimeLocalFormat(string time)
        {
            if (String.IsNullOrEmpty(time))
                return String.Empty;
            // A string without an offset is taken as local time, and the output follows the
            // current culture. Unparsable text throws to the caller.
            return DateTimeOffset.Parse(time, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal).ToString(CultureInfo.CurrentCulture);
        }

        public static string EncodeString(string toEncode, StringEncodingMode encodingMode)
        {
            string encoded = toEncode;
            // Encoding escapes first and then maps to UTF-8 bytes, and DecodeString undoes the two
            // steps in reverse order. None returns the input unchanged.
            if (encodingMode == StringEncodingMode.EscapeAndEncodeUtf8)
            {
                encoded = StringEncoding.EscapeSpecialCharacters(toEncode);
                encoded = StringEncoding.EncodeStringUtf8(encoded);
            }
            else if (encodingMode == StringEncodingMode.EscapeOnly)
            {
                encoded = StringEncoding.EscapeSpecialCharacters(toEncode);
            }
            return encoded;
        }

        public static string DecodeString(string toDecode, StringEncodingMode encodingMode)
        {
            string decoded = toDecode;
            if (encodingMode == StringEncodingMode.EscapeAndEncodeUtf8)
            {
                decoded = StringEncoding.DecodeUtf8String(toDecode);
                decoded = StringEncoding.RestoreSpecialCharacters(decoded);
            }
            else if (encodingMode == StringEncodingMode.EscapeOnly)
            {
                decoded = StringEncoding.RestoreSpecialCharacters(toDecode);
            }
            return decoded;
        }

        /// <summary>
        /// Retrieves the composition values of the Vanquish device response. The response contains several values separated by a semicolon.
        /// Note that the device returns "normalized" fractions e.g. 10 20 30 => 1.0/6, 2.0/6, 3.0/6. Since the instrument is using
        /// fractions, these values are multiplied by a constant 600 (=6000/10) where 6000 = (100.0% * 60 sec).
        /// Note however that the instrument maxes out at 999.9 so as to fit in the 4 digit string that it sends.
        /// </summary>       
        public static double[] GetCompositionFromResponse(string response, double gradFactor)
        {
            // A zero factor returns null before any division takes place.
            if (gradFactor == 0.0)
                return null;
            if (!String.IsNullOrEmpty(response) && response.Contains(".GradBCD="))
            {
                try
                {
                    //param is something like "1000;0;0;0;0;0;0;0"
                    string[] values = GetStringParametersFromResponse(response, StringEncodingMode.None);

                    // The device does not send slot 0; it is 100 minus the sum of the others. With
                    // gradFactor 60, values 600 and 1200 give [70, 10, 20], one element more than
                    // the response holds.
                    double[] returnVal = new double[values.Length + 1];
                    returnVal[0] = 100;
                    for (int i = 1; i <= values.Length; i++) // skip first value, since we have calculated it via 100% - rest!
                    {
                        // An empty value makes the whole composition null, as does a parse failure
                        // caught below.
                        if (String.IsNullOrEmpty(values[i - 1]))
                            return null;
                        returnVal[i] = Convert.ToDouble(values[i - 1], CultureInfo.InvariantCulture) / gradFactor;
                        returnVal[0] -= returnVal[i];
                    }
                    return returnVal;
                }
                catch (Exception) { }
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Builds the dotted path from the top owner down, e.g. "Device.Child.Name". A null symbol
        /// gives an empty string.
        /// </summary>
        public static string GetSymbolPathAndName(ISymbol symbol)
        {
            string symbolPath = string.Empty;
            if (symbol != null)
            {
                if (symbol.Owner == null)
                {
                    //This is the device
                    return symbol.Name;
                }
                else
                {
                    symbolPath = GetSymbolPathAndName(symbol.Owner) + "." + symbol.Name;
                }
            }
            return symbolPath;

        }

        public static bool ContainsNumber(string stringWithPossibleNumber)
        {
            if (String.IsNullOrEmpty(stringWithPossibleNumber))
                return false;
            for (int i = 0; i < stringWithPossibleNumber.Length; i++)
            {
                // Char.IsDigit also accepts Unicode decimal digits from other scripts, not just
                // 0-9.
                if (Char.IsDigit(stringWithPossibleNumber[i])) return true;
            }

            return false;
        }
    }



}
