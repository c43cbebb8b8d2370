namespace Mivotor.Torrerix.DDK.IC.Common
{
    using System;
    using System.Globalization;
    using System.Linq;

    using Mivotor.Torrerix.DDK.IC.Common.Properties;

    /// <summary>
    /// Date/time related helper functions.
    /// </summary>
    public static class DateTimeHelper
    {
        /// <summary>
        /// Defines default date/time format.
        /// </summary>
        public const string DefaultDateTimeFormat = "g";

        /// <summary>
        /// Defines number of seconds per minute.
        /// </summary>
        public const int SecondsPerMinute = 60;

        /// <summary>
        /// Defines capillary expendable goods total usage days (548 = 18 months in terms of 30.4 days).
        /// </summary>
        private static readonly uint s_CapillaryEGCTotalDays = 548;

        /// <summary>
        /// Defines minimum capillary EGC date/time.
        /// </summary>
        private static readonly uint s_MinCapillaryEGCDate = 1;

        /// <summary>
        /// Defines default time display.
        /// </summary>
        private static readonly string m_DefaultTimeDisplay = "0:00";

        /// <summary>
        /// Defines initial module release DATE in UTC.
        /// </summary>
        private static DateTime s_InitialModuleReleaseDateUtc = new DateTime(1990, 1, 1, 12, 0, 0, DateTimeKind.Utc); // Use 1990, 1, 1, 12, 0, 0 due to timezone diff.

        private static readonly int s_TestBoxEgcYear = 88;

        private static readonly int s_TestBoxEgcMonth = 8;

        private static readonly int s_TestBoxEgcDate = 8;

        /// <summary>
        /// Defines date/time string format.
        /// </summary>
        public static readonly string DateTimeDateFormat = "d";

        /// <summary>
        /// Defines default dashes.
        /// </summary>
        public static readonly string Dashes = "---";

        /// <summary>
        /// Defines default EGC length.
        /// </summary>
        private static readonly int s_EgcNumberLength = 12;

        /// <summary>
        /// Defines EGC date info length.
        /// </summary>
        private static readonly int s_EgcDateInfoLength = 2;

        /// <summary>
        /// Defines analytical EGC year index.
        /// </summary>
        private static readonly int s_EgcYearIndex = 0;

        /// <summary>
        /// Defines analytical EGC month index.
        /// </summary>
        private static readonly int s_EgcMonthIndex = 2;

        /// <summary>
        /// Defines analytical EGC date index.
        /// </summary>
        private static readonly int s_EgcDateIndex = 5;

        /// <summary>
        /// Defines 100 factor.
        /// </summary>
        private static readonly int s_YearFactor = 100;

        /// <summary>
        /// Defines 2 because of firmware's implementation for EGC expiration date.
        /// </summary>
        private static readonly int s_EgcExpiredYear = 2;

        /// <summary>
        /// Defines firmware's error when unable to get the OLE automation release date.
        /// </summary>
        private static readonly uint s_WrongInitialDate = uint.MaxValue;

        /// <summary>
        /// Defines firmware date/time part separator.
        /// </summary>
        private static readonly char s_FirmwareDateTimePartSprt = ',';

        /// <summary>
        /// Sets initial date/time to zero.
        /// </summary>
        public static void SetInitialDateTimeToZero()
        {
            // This moves the base to midnight UTC. Every minute offset converted after this call
            // shifts by 12 hours compared with the noon base.
            s_InitialModuleReleaseDateUtc = new DateTime(1990, 1, 1, 0, 0, 0, DateTimeKind.Utc); // Use 1990, 1, 1, 0, 0, 0 due to current system time would be affected by timezone.
        }

        /// <summary>
        /// Displays time in minute second (integer value = 60 to mm:ss).
        /// </summary>
        /// <param name="timeInSeconds">Specifies the time in seconds.</param>
        /// <returns>Returns minute second.</returns>
        public static string DisplayTimeInMinuteSecond(int timeInSeconds)
        {
            // Zero or negative input displays "0:00".
            string result = m_DefaultTimeDisplay;
            if (timeInSeconds > 0)
            {
                int minute = timeInSeconds / 60;
                int second = timeInSeconds % 60;
                // Seconds are zero-padded and minutes are not, so 125 seconds displays as "2:05".
                result = string.Format(
                    CultureInfo.CurrentCulture,
                    "{0}:{1}",
                    minute.ToString(),
                    second.ToString().PadLeft(2, '0'));
            }

            return result;
        }

        /// <summary>
        /// Returns the time in seconds based on the displayed time (mm:ss)
        /// </summary>
        /// <param name="displayTimeInMinuteSecond">Specifies the time in second display format (mm:ss).</param>
        /// <returns>Returns the time in seconds.</returns>
        public static int TimeInSeconds(string displayTimeInMinuteSecond)
        {
            if (string.IsNullOrEmpty(displayTimeInMinuteSecond))
            {
                throw new ArgumentNullException("displayTimeInMinuteSecond");
            }

            int result = -1;
            string[] minuteSecondArray = displayTimeInMinuteSecond.Split(':');
            // Any text that is not exactly two colon-separated parts returns -1. int.Parse throws
            // if either part is not a number.
            if (minuteSecondArray.Length == 2)
            {
                result = (int.Parse(minuteSecondArray[0]) * 60) + int.Parse(minuteSecondArray[1]);
            }

            return result;
        }

        /// <summary>
        /// Converts the specified date/time from string to an uint value representing minutes.
        /// </summary>
        /// <param name="dateTimeText">Specified date/time value.</param>
        /// <returns>Returns the specified date/time as an uint (minutes).</returns>
        public static uint GetFirmwareDateTimeOffsetMinutes(string dateTimeText)
        {
            if (string.IsNullOrEmpty(dateTimeText))
            {
                throw new ArgumentNullException("dateTimeText");
            }

            DateTime dateTime;
            bool isGoodDateTime = DateTime.TryParse(dateTimeText, CultureInfo.CurrentCulture, DateTimeStyles.None, out dateTime);
            uint result = 0;
            if (isGoodDateTime)
            {
                // The minutes are counted from the module base date in UTC. A date before the base
                // gives a negative span, and casting that to uint does not yield a meaningful
                // value. Unparsable text yields 0.
                result = (uint)(dateTime.ToUniversalTime() - s_InitialModuleReleaseDateUtc).TotalMinutes;
            }

            return result;
        }

        /// <summary>
        /// Converts the uint (minutes) value to string date/time.
        /// </summary>
        /// <param name="minutesUtc">Specifies the uint date/time value (minutes).</param>
        /// <param name="format">Specifies the date/time format to return</param>
        /// <returns>Returns the string representation of the date/time.</returns>
        public static string GetFirmwareDateTimeString(uint minutesUtc, string format = "g")
        {
            string result = Dashes;
            // Zero and uint.MaxValue are firmware sentinels for "no date", so they show dashes
            // instead of the base date.
            if (minutesUtc > 0 && minutesUtc != s_WrongInitialDate)
            {
                DateTime finalDate = s_InitialModuleReleaseDateUtc.AddMinutes(minutesUtc);
                result = finalDate.ToLocalTime().ToString(format);
            }

            return result;
        }

        /// <summary>
        /// Converts the uint (minutes) value to string date date (number of days since ole automation release date).
        /// </summary>
        /// <param name="minutesUtc">Specifies the uint date/time value (minutes).</param>
        /// <returns>Returns the string representation of the date/time.</returns>
        public static string GetFirmwareDateString(uint minutesUtc)
        {
            return GetFirmwareDateTimeString(minutesUtc, DateTimeDateFormat);
        }

        /// <summary>
        /// Converts the specified date (string or Dashes) to an uint value representing minutes.
        /// </summary>
        /// <param name="date">Specifies the date.</param>
        /// <returns>Returns the uint date value.</returns>
        public static uint GetFirmwareDateTimeOffsetMinutesAcceptDefaultDate(string date)
        {
            if (string.IsNullOrEmpty(date))
            {
                throw new ArgumentNullException("date");
            }

            if (!date.Equals(Dashes))
            {
                return GetFirmwareDateTimeOffsetMinutes(date);
            }

            // Dashes stand for "no date entered" and are replaced by the current time in minutes.
            return GetFirmwareDateTimeNowOffsetMinutes;
        }

        /// <summary>
        /// Gets current date/time since module's first release date.
        /// </summary>
        public static uint GetFirmwareDateTimeNowOffsetMinutes
        {
            get
            {
                return (uint)(DateTime.UtcNow - s_InitialModuleReleaseDateUtc).TotalMinutes;
            }
        }

        /// <summary>
        /// Gets current date/time in string format with firmware part seperator.
        /// </summary>
        /// <returns>Returns current UTC date/time in string format.</returns>
        public static string GetDateTimeUtcNowText()
        {
            DateTimeOffset utc = DateTimeOffset.UtcNow;
            string result = GetDateTimeUtcText(utc);

            return result;
        }

        /// <summary>
        /// Gets date/time UTC string value.
        /// </summary>
        /// <param name="dateTimeUtcText">Specifies date/time in UTC in string format.</param>
        /// <returns>Returns date/time UTC text.</returns>
        public static string GetDateTimeUtcText(string dateTimeUtcText)
        {
            if (string.IsNullOrEmpty(dateTimeUtcText))
            {
                throw new ArgumentNullException("dateTimeUtcText");
            }

            DateTimeOffset dateUtc = GetDateTimeUtc(dateTimeUtcText);
            string result = GetDateTimeUtcText(dateUtc);

            return result;
        }

        /// <summary>
        /// Gets UTC date/time string value.
        /// </summary>
        /// <param name="dateTimeUtc">Specifies UTC date/time.</param>
        /// <returns>Returns UTC date/time string value.</returns>
        private static string GetDateTimeUtcText(DateTimeOffset dateTimeUtc)
        {
            // The firmware format is year,month,day,hour,minute,second in invariant digits, for
            // example "2024,03,07,09,05,00". GetDateTimeUtc parses this back.
            string result = dateTimeUtc.Year.ToString(CultureInfo.InvariantCulture) + s_FirmwareDateTimePartSprt.ToString() +
                          dateTimeUtc.Month.ToString("00", CultureInfo.InvariantCulture) + s_FirmwareDateTimePartSprt.ToString() +
                          dateTimeUtc.Day.ToString("00", CultureInfo.InvariantCulture) + s_FirmwareDateTimePartSprt.ToString() +
                          dateTimeUtc.Hour.ToString("00", CultureInfo.InvariantCulture) + s_FirmwareDateTimePartSprt.ToString() +
                          dateTimeUtc.Minute.ToString("00", CultureInfo.InvariantCulture) + s_FirmwareDateTimePartSprt.ToString() +
                          dateTimeUtc.Second.ToString("00", CultureInfo.InvariantCulture);

            return result;
        }

        /// <summary>
        /// Gets Date local time by specified UTC time.
        /// </summary>
        /// <param name="dateTimeUtcText">Specifies Date UTC info.</param>
        /// <returns>Returns date/time local time.</returns>
        public static DateTimeOffset GetDateTime(string dateTimeUtcText)
        {
            DateTimeOffset dateUtc = GetDateTimeUtc(dateTimeUtcText);
            DateTimeOffset result = dateUtc.ToLocalTime();

            return result;
        }

        /// <summary>
        /// Gets date/time UTC.
        /// </summary>
        /// <param name="dateTimeUtcText">Specifies date/time UTC in text format.</param>
        /// <returns>Returns date/time UTC.</returns>
        public static DateTimeOffset GetDateTimeUtc(string dateTimeUtcText)
        {
            if (string.IsNullOrEmpty(dateTimeUtcText))
            {
                // The exception reports a name that differs from the actual parameter name.
                throw new ArgumentNullException("realTimeText");
            }

            string[] dateTimeParts = dateTimeUtcText.Split(s_FirmwareDateTimePartSprt);
            int index = -1;
            index++;
            int year = GetDateTimePart(dateTimeParts, index);
            index++;
            int month = GetDateTimePart(dateTimeParts, index);
            index++;
            int day = GetDateTimePart(dateTimeParts, index);
            index++;
            int hour = GetDateTimePart(dateTimeParts, index);
            index++;
            int minute = GetDateTimePart(dateTimeParts, index);
            index++;
            int second = GetDateTimePart(dateTimeParts, index);

            // Missing or empty parts parse as 0, so a text with only the year gives month 0 and
            // day 0. The constructor then throws ArgumentOutOfRangeException.
            return new DateTimeOffset(year, month, day, hour, minute, second, TimeSpan.Zero);
        }

        /// <summary>
        /// Gets specified index as integer from specified date/time parts.
        /// </summary>
        /// <param name="dateTimeParts">Specifies date/time parts.</param>
        /// <param name="index">Specifies index.</param>
        /// <returns>Returns index as integer.</returns>
        private static int GetDateTimePart(string[] dateTimeParts, int index)
        {
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            int result = 0;
            // Indexes past the end of the parts yield 0 rather than throwing.
            if (index >= dateTimeParts.Length)
            {
                return result;
            }

            string value = dateTimeParts[index];
            if (string.IsNullOrEmpty(value))
            {
                return result;
            }

            result = int.Parse(value);
            return result;
        }

        /// <summary>
        /// Computes total number of days from 1899-12-30 to specified date/time.
        /// </summary>
        /// <param name="dateTime">Specifies date/time value.</param>
        /// <returns>Returns total number of days from 1899-12-30 to specified date/time.</returns>
        public static uint GetOleAutomationDate(DateTime dateTime)
        {
            double date = s_MinCapillaryEGCDate;
            try
            {
                // ToOADate throws OverflowException for dates it cannot represent. In that case
                // the minimum value of 1 is used.
                date = dateTime.ToOADate();
            }
            catch (OverflowException)
            {
                date = s_MinCapillaryEGCDate;
            }

            // Rounding means any time at noon or later counts as the next day number.
            return (uint)Math.Round(date, 0);
        }

        /// <summary>
        /// Computes total number of days from 1899-12-30 to current system time.
        /// </summary>
        /// <returns>Returns total number of days from 1899-12-30 to current system time.</returns>
        public static uint GetOneWiredTodayDate()
        {
            return GetOleAutomationDate(DateTime.Now);
        }

        /// <summary>
        /// Gets capillary EGC days passed.
        /// </summary>
        /// <param name="activationDate">Specifies activation date.</param>
        /// <returns>Returns capillary EGC days passed.</returns>
        private static uint GetCapillaryEGCDaysPassed(uint activationDate)
        {
            activationDate = CheckToConvertActivationDate(activationDate);
            if (activationDate.Equals(0))
            {
                return 0;
            }

            // Unsigned subtraction: an activation date later than today (for example after the
            // system clock is set back) wraps to a very large value rather than going negative.
            // The caller's "more than total days" check then sends it to the fixed end date.
            uint result = GetOneWiredTodayDate() - activationDate;

            return result;
        }

        /// <summary>
        /// Gets capillary EGC expiration date string value.
        /// </summary>
        /// <param name="remainingPercentage">Specifies capillary EGC remaining percentage.</param>
        /// <param name="activationDate">Activation date value referring from firmware.</param>
        /// <returns>Returns capillary EGC expiration date string value.</returns>
        public static string GetCapillaryEGCExpirationDateString(uint activationDate, double remainingPercentage)
        {
            activationDate = CheckToConvertActivationDate(activationDate);
            // Percentages above 100 are clamped so that the usage formula never divides by a
            // negative number.
            remainingPercentage = Math.Min(100, remainingPercentage);
            try
            {
                return GetOneWiredDateString(GetCapillaryEGCExpirationDate(activationDate, remainingPercentage));
            }
            catch (ArgumentException)
            {
                // Ignore the exception and return the default value of not applicable
            }

            return Resources.NotApplicable;
        }

        /// <summary>
        /// Computes analytical EGC expiration date.
        /// </summary>
        /// <param name="egcNumber">Specifies EGC number.</param>
        /// <returns>Returns EGC expiration date.</returns>
        public static DateTime? GetAnalyticalEgcExpirationDate(string egcNumber)
        {
            if (string.IsNullOrEmpty(egcNumber))
            {
                throw new ArgumentOutOfRangeException("egcNumber");
            }

            bool notApplicable = string.Equals(egcNumber, Resources.NotApplicable, StringComparison.CurrentCultureIgnoreCase);
            // A serial shorter than 12 characters is rejected unless it is the not-applicable
            // text, which is compared case-insensitively in the current culture.
            if (egcNumber.Length < s_EgcNumberLength && !notApplicable)
            {
                throw new InvalidOperationException("egcNumber");
            }

            string formatedString = egcNumber.TrimEnd(' ');
            // An all-space serial or the not-applicable text yields null, which callers report as
            // not applicable.
            if (string.IsNullOrEmpty(formatedString) | notApplicable)
            {
                return null;
            }

            // The fixed positions used here are year at 0–1, month at 2–3 and day at 5–6, each two
            // characters long. Convert.ToInt32 throws if these characters are not digits.
            int year = Convert.ToInt32(egcNumber.Substring(s_EgcYearIndex, s_EgcDateInfoLength));
            int month = Convert.ToInt32(egcNumber.Substring(s_EgcMonthIndex, s_EgcDateInfoLength));
            int date = Convert.ToInt32(egcNumber.Substring(s_EgcDateIndex, s_EgcDateInfoLength));
            DateTime dateTimeNow = DateTime.Now;
            // The serial holds only a two-digit year, so it is joined to the current century. For
            // example, in 2024 with "23" this gives 2023.
            int yearResult = (dateTimeNow.Year / s_YearFactor * s_YearFactor) + year;
            var isTestMode = year.Equals(s_TestBoxEgcYear) && month.Equals(s_TestBoxEgcMonth) && date.Equals(s_TestBoxEgcDate);
            // A year that would land in the future is moved back one century, so in 2024 "95"
            // becomes 1995. The test-box serial date 88/08/08 is kept in the current century,
            // which puts it in the future.
            year = (yearResult > dateTimeNow.Year && !isTestMode) ? yearResult - s_YearFactor : yearResult;
            year += s_EgcExpiredYear; // Analytical EGC Expiration date equals (EGC Date + 2 years)
            // This throws ArgumentOutOfRangeException when the month or day from the serial is out
            // of range.
            DateTime expirationDate = new DateTime(year, month, date);

            return expirationDate;
        }

        /// <summary>
        /// Computes analytical EGC expiration date.
        /// </summary>
        /// <param name="egcNumber">Specifies EGC number.</param>
        /// <returns>Returns EGC expiration date.</returns>
        public static string GetAnalyticalEgcExpirationDateString(string egcNumber)
        {
            DateTime? date = GetAnalyticalEgcExpirationDate(egcNumber);
            if (!date.HasValue)
            {
                return Resources.NotApplicable;
            }

            return date.Value.ToString(DateTimeDateFormat);
        }

        /// <summary>
        /// Gets analytical EGC remaining days.
        /// </summary>
        /// <param name="egcNumber">Specifies analytical EGC number.</param>
        /// <returns>Returns analytical EGC remaining days.</returns>
        public static int GetAnalyticalEGCRemainingDays(string egcNumber)
        {
            DateTime? expirationDate = GetAnalyticalEgcExpirationDate(egcNumber);
            if (!expirationDate.HasValue)
            {
                // int.MinValue marks "no expiration date" so that callers can tell it apart from
                // any real day count.
                return int.MinValue;
            }

            TimeSpan totalTimeSpan = expirationDate.Value - DateTime.Now;

            return (int)totalTimeSpan.TotalDays;
        }

        /// <summary>
        /// Converts IOneWireAPI GetReleaseDate as from firmare to OLE Automation date string format.
        /// </summary>
        /// <param name="date">IOneWireAPI GetReleaseDate as date to be converted.</param>
        /// <returns>Returns date as formatted for UI display.</returns>
        public static string GetOneWiredDateString(uint date)
        {
            return GetOneWiredDateString(date, DateTimeDateFormat);
        }

        /// <summary>
        /// Converts IOneWireAPI GetReleaseDate as from firmware to OLE automation date string format then converts to date string with specified date format.
        /// </summary>
        /// <param name="date">IOneWireAPI GetReleaseDate as date to be converted.</param>
        /// <param name="format">Specifies date string format.</param>
        /// <returns>Returns date as formatted for UI display.</returns>
        public static string GetOneWiredDateString(uint date, string format)
        {
            string result = Resources.NotApplicable;
            // The same 0 and uint.MaxValue sentinels apply here and give the not-applicable text.
            if (date > 0 && date != s_WrongInitialDate)
            {
                try
                {
                    // FromOADate throws ArgumentException for day counts out of its range, and
                    // that case falls back to not applicable.
                    result = DateTime.FromOADate(date).ToString(format);
                }
                catch (ArgumentException)
                {
                    // Ignore the exception and return the default value of not applicable
                }
            }

            return result;
        }

        /// <summary>
        /// Converts activation date (IOneWireAPI expirationDate) value as from capillary EGC to OLE automation date style (total days) date.
        /// </summary>
        /// <param name="activationDate">Capillary EGC activation date.</param>
        /// <returns>Returns converted capillary EGC activation date (in days).</returns>
        private static uint CheckToConvertActivationDate(uint activationDate)
        {
            return activationDate;
        }

        /// <summary>
        /// Get default expiration date.
        /// </summary>
        /// <returns>Returns expiration date.</returns>
        private static uint GetDefaultExpirationDate()
        {
            return GetOneWiredTodayDate() + s_CapillaryEGCTotalDays;
        }

        /// <summary>
        /// Gets capillary expendable good expiration date.
        /// </summary>
        /// <param name="remainingPercentage">Specifies remaining usage percentage.</param>
        /// <param name="activationDate">Capillary EGC activation date referring from firmware.</param>
        /// <returns>Returns capillary expendable expiration date.</returns>
        private static uint GetCapillaryEGCExpirationDate(uint activationDate, double remainingPercentage)
        {
            activationDate = CheckToConvertActivationDate(activationDate);

            bool hasSameDate = activationDate.Equals(GetOneWiredTodayDate());
            // A zero activation date or one activated today has no usage history to extrapolate
            // from, so the full 548 days from today is returned.
            if (activationDate.Equals(0) || hasSameDate)
            {
                return GetDefaultExpirationDate();
            }

            remainingPercentage = Math.Min(100, remainingPercentage);

            // Then calculates capillary EGC expiration days left (totalUsed = totalDays x percentUsed and percentUsed = 100 - percent Remaining)
            uint daysPassed = GetCapillaryEGCDaysPassed(activationDate);

            // Evaluates in case user changes system time for some purposes.
            bool neverWayThroughDate = daysPassed > s_CapillaryEGCTotalDays;
            // More than 548 days since activation means the full period is over, so the fixed end
            // date is returned without the usage extrapolation.
            if (neverWayThroughDate)
            {
                return activationDate + s_CapillaryEGCTotalDays;
            }

            uint maxEGCExpirationDate = activationDate + s_CapillaryEGCTotalDays;
            // Usage days are extrapolated from the share used so far: daysPassed / (percent used /
            // 100). For example, 100 days passed with 60% remaining gives 100 * 100 / 40 = 250
            // days. At exactly 100% remaining the full 548 days is used instead, so the division
            // by zero is never reached.
            uint capillaryEGCUsageDays = (uint)((100 == remainingPercentage || activationDate.Equals(0)) ? s_CapillaryEGCTotalDays : Math.Round(100.0 * daysPassed / (100.0 - remainingPercentage), 0));
            uint realExpiredDate = activationDate + capillaryEGCUsageDays;
            // The result is capped at activation + 548 days, so heavy early usage can only bring
            // the expiry earlier, never later than the full period.
            uint expirationDate = Math.Min(maxEGCExpirationDate, realExpiredDate);

            return expirationDate;
        }

        /// <summary>
        /// Gets capillary EGC remaing days.
        /// </summary>
        /// <param name="remainingPercentage">Specifies remaining usage percentage.</param>
        /// <param name="activationDate">Capillary EGC activation date referring from firmware.</param>
        /// <returns>Returns capillary EGC remaing days.</returns>
        public static int GetCapillaryEGCRemainingDays(uint activationDate, double remainingPercentage)
        {
            activationDate = CheckToConvertActivationDate(activationDate);
            remainingPercentage = Math.Min(100, remainingPercentage);
            uint dateEGCExpiration = GetCapillaryEGCExpirationDate(activationDate, remainingPercentage);
            uint dateTimeNow = GetOneWiredTodayDate();
            bool isPastDate = dateEGCExpiration <= dateTimeNow;
            if (isPastDate)
            {
                // Both values are uint. When expiration is before today the difference wraps, and
                // the cast to int turns it back into the negative day count (for example 5 days
                // ago gives -5). An expiration of exactly today gives 0.
                return (int)(dateEGCExpiration - dateTimeNow);
            }

            // The expiration is recomputed here, and casting each side to int first makes the
            // difference signed.
            int remainingDays = (int)GetCapillaryEGCExpirationDate(activationDate, remainingPercentage) - (int)GetOneWiredTodayDate();

            // Remaining days are never reported above the full 548-day period.
            return (int)Math.Min(remainingDays, s_CapillaryEGCTotalDays);
        }
    }
}
