/*
 * Selection of at most one date; a null SelectedDate reaches listeners as a null list rather than
 * an empty one.
 */
using System;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Configuration
{
    public sealed class SelectionModeSingle : ISelectionMode
    {
        public DateTime? SelectedDate { get; set; }

        public SelectionMode SelectionMode { get; }

        public SelectionModeSingle(DateTime? selectedDate)
        {
            SelectedDate = selectedDate;
            SelectionMode = SelectionMode.Single;
        }
    }
}
