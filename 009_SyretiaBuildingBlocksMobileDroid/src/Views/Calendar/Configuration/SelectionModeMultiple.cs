/*
 * Selection of any number of dates stored under string keys; the adapter reports the values, and a
 * null dictionary becomes an empty one.
 */
using System;
using System.Collections.Generic;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Configuration
{
    public sealed class SelectionModeMultiple : ISelectionMode
    {
        public Dictionary<string, DateTime> Dates { get; set; }

        public SelectionMode SelectionMode { get; }

        public SelectionModeMultiple(Dictionary<string, DateTime> dates)
        {
            Dates = dates ?? new Dictionary<string, DateTime>();
            SelectionMode = SelectionMode.Multiple;
        }
    }
}
