/*
 * Selection whose start date is always present while the end may be unset; the adapter reports the
 * start first, then the end once set.
 */
using System;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Configuration
{
    public sealed class SelectionModeFixedRangeStart : ISelectionMode
    {
        public DateTime StartDate { get; }

        public DateTime? EndDate { get; set; }

        public SelectionMode SelectionMode { get; }

        public SelectionModeFixedRangeStart(DateTime startDate, DateTime? endDate)
        {
            StartDate = startDate;
            EndDate = endDate;
            SelectionMode = SelectionMode.FixedRangeStart;
        }
    }
}
