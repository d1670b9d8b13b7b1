/*
 * Converts a nullable DateTime into a Java Calendar for Android date controls, carrying over only
 * the year, month and day.
 */
using System;
using System.Globalization;

using Java.Util;
using Calendar = Java.Util.Calendar;

using Microsoft.Extensions.Logging;

using MvvmCross.Converters;

using Serilog;
using Microsoft.Extensions.Logging.Abstractions;

namespace Selnoren.Droid.Shared.Converters
{
    public class ToJavaCalendarConverter : MvxValueConverter<DateTime?, Calendar>
    {
        protected override Calendar Convert(DateTime? value, Type targetType, object parameter, CultureInfo culture)
        {

            // DateTime.MinValue is treated like null, as an unset date.
            if (value is null || value == DateTime.MinValue)
                return null;

            var c = Calendar.Instance;
            // Java months count from zero, so March (Month 3) is set as 2. The time of day stays
            // as the current time from Calendar.Instance.
            c.Set(value.Value.Year, value.Value.Month - 1, value.Value.Day);

            return c;
        }
    }
}
