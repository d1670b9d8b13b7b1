/*
 * Immutable description of one day cell: its date plus flags for showing a day name, lying outside
 * the displayed month, being disabled and being today. ToString prints every field except
 * HasDayName.
 */
using System;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Models
{
    public class CalendarDateItem
    {
        public DateTime Date { get; }

        public bool HasDayName { get; }
        
        public bool IsOutsideMonth { get; }

        public bool IsDisabled { get; }

        public bool IsToday { get; }

        public CalendarDateItem(DateTime date, bool hasDayName, bool isOutsideMonth, bool isDisabled, bool isToday)
        {
            Date = date;
            HasDayName = hasDayName;
            IsOutsideMonth = isOutsideMonth;
            IsDisabled = isDisabled;
            IsToday = isToday;
        }

        public override string ToString() =>
            $"date:{Date} isOutsideMonth:{IsOutsideMonth} isDisabled:{IsDisabled} isToday:{IsToday}";
    }
}
