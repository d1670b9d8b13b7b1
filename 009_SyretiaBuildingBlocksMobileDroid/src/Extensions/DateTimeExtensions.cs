/*
 * Expands a date into the seven dates of its Monday-to-Sunday week, keeping the input's time of
 * day.
 */
using System;

namespace Syretia.BuildingBlocks.Mobile.Droid.Extensions
{
    public static class DateTimeExtensions
    {
        public static DateTime[] GetWeekDates(this DateTime date)
        {
            DateTime[] dates = new DateTime[7];
            // Steps back one day at a time to the Monday on or before the date; a Sunday walks
            // back six days.
            while (date.DayOfWeek != DayOfWeek.Monday)
            {
                date = date.AddDays(-1);
            }
            dates[0] = date;
            for (int i = 1; i < 7; i++)
            {
                date = date.AddDays(1);
                dates[i] = date;
            }

            return dates;
        }
    }
}
