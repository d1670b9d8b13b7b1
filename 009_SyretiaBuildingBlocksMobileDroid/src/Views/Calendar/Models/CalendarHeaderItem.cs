/*
 * Holds the date for a header cell; SpanLookUp gives it a span size of 7.
 */
using System;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Models
{
    public class CalendarHeaderItem
    {
        public DateTime Date { get; }

        public CalendarHeaderItem(DateTime date)
        {
            Date = date;
        }
    }
}
