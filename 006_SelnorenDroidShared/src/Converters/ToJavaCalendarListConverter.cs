/*
 * Converts a list of DateTime values into a list of Java Calendars, one per entry in the same
 * order, keeping only year, month and day.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Java.Util;
using Calendar = Java.Util.Calendar;

using Microsoft.Extensions.Logging;

using MvvmCross.Converters;

using Serilog;
using Microsoft.Extensions.Logging.Abstractions;

namespace Selnoren.Droid.Shared.Converters
{
    public class ToJavaCalendarListConverter : MvxValueConverter<List<DateTime>, List<Calendar>>
    {
        protected override List<Calendar> Convert(List<DateTime> value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or empty input gives an empty list rather than null.
            var list = new List<Calendar>();

            if (value != null && value.Any())
            {
                foreach (var v in value)
                {
                    // A fresh Calendar for each item keeps the entries independent. The month
                    // shifts down by one because Java counts months from zero.
                    var c = Calendar.Instance;
                    c.Set(v.Year, v.Month - 1, v.Day);
                    list.Add(c);
                }
            }

            return list;
        }
    }
}
