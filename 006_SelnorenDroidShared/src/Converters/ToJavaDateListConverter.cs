/*
 * Converts a list of DateTime values into Java Date objects in the same order, carrying over year,
 * month and day.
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
    public class ToJavaDateListConverter : MvxValueConverter<List<DateTime>, List<Date>>
    {
        protected override List<Date> Convert(List<DateTime> value, Type targetType, object parameter, CultureInfo culture)
        {


            // A null or empty input yields an empty list rather than null.
            var dates = new List<Date>();


            if (value != null && value.Any())
            {
                // One Calendar is reused. Each Date is read from it right after its Set, before
                // the next item changes it.
                var c = Calendar.Instance;
                foreach (var v in value)
                {
                    // The month is lowered by one because Java counts months from zero.
                    c.Set(v.Year, v.Month - 1, v.Day);
                    dates.Add(c.Time);
                }
            }

            return dates;
        }
    }
}
