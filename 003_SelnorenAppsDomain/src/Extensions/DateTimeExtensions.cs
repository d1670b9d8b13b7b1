using System;
using System.Globalization;

namespace Selnoren.Apps.Domain.Extensions
{
    /// <summary>
    /// Unix timestamps here are whole seconds; callers holding milliseconds divide by 1000 first.
    /// Dates read from the server are shown in the device's local time.
    /// </summary>
    public static class DateTimeExtensions
    {
        public static DateTime UnixToDateTime(this long unixTimeStamp)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(unixTimeStamp).ToLocalTime();
        }

        /// <summary>
        /// Respects the Kind of the date: a local or unspecified date is converted to UTC first.
        /// </summary>
        public static long ToUnix(this DateTime dateTime)
        {
            return new DateTimeOffset(dateTime).ToUnixTimeSeconds();
        }

        /// <summary>
        /// A date in or before 1970 (including MinValue) is not set: valid is false and the text
        /// is empty.
        /// </summary>
        public static string FormatDateTime(this DateTime dateTime, out bool valid)
        {
            valid = dateTime.Year > 1970;
            return valid ? dateTime.ToString("dd-MM-yyyy HH:mm", CultureInfo.CurrentCulture) : string.Empty;
        }

        public static string FormatDate(this DateTime dateTime, out bool valid)
        {
            valid = dateTime.Year > 1970;
            return valid ? dateTime.ToString("dd-MM-yyyy", CultureInfo.CurrentCulture) : string.Empty;
        }

        public static string FormatDayMonthYear(this DateTime dateTime)
        {
            return dateTime.ToString("d MMMM yyyy", CultureInfo.CurrentCulture);
        }

        public static string FormatMonthYear(this DateTime dateTime)
        {
            return dateTime.ToString("MMMM yyyy", CultureInfo.CurrentCulture);
        }
    }
}
