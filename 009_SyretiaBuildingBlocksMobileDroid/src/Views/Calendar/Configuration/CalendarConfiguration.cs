/*
 * Bundles the settings every calendar piece reads: styling, culture, scroll orientation, header
 * options, date limits, blocked dates and the current selection. Only SelectionMode can change
 * after construction. The adapter replaces it each time a date is picked, and the same instance is
 * shared by the adapter, CalendarUtility and each MonthRecyclerView.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Configuration
{
    public class CalendarConfiguration
    {
        public StyleSettings StyleSettings { get; }

        public CalendarOrientation CalendarOrientation { get; }

        public bool IncludeMonthHeader { get; }

        public ISelectionMode SelectionMode { get; set; }

        public bool HasHeaderPerDay { get; }

        public DateTime? MinDate { get; }

        public DateTime? MaxDate { get; }

        public List<DateTime> BlockedDates { get; }

        public CultureInfo Culture { get; }

        public CalendarConfiguration(StyleSettings styleSettings, CultureInfo culture,
            CalendarOrientation calendarOrientation, bool includeMonthHeader, ISelectionMode selectionMode,
            bool hasHeaderPerDay, DateTime? minDate, DateTime? maxDate, List<DateTime> blockedDates)
        {
            StyleSettings = styleSettings;
            Culture = culture;
            CalendarOrientation = calendarOrientation;
            IncludeMonthHeader = includeMonthHeader;
            SelectionMode = selectionMode;
            HasHeaderPerDay = hasHeaderPerDay;
            MinDate = minDate;
            MaxDate = maxDate;
            // A null list becomes empty, so readers can enumerate BlockedDates without a null
            // check.
            BlockedDates = blockedDates ?? new List<DateTime>();
        }
    }
}
