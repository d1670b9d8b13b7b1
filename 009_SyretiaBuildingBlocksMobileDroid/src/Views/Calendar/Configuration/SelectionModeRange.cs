/*
 * Two-ended selection with both dates optional; StartSet sits beside them and is copied by the
 * adapter, since the constructor does not take it.
 */
using System;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Configuration
{
    public sealed class SelectionModeRange : ISelectionMode
    {
        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public bool StartSet { get; set; }

        public SelectionMode SelectionMode { get; }

        public SelectionModeRange(DateTime? startDate, DateTime? endDate)
        {
            StartDate = startDate;
            EndDate = endDate;
            SelectionMode = SelectionMode.Range;
        }
    }
}
