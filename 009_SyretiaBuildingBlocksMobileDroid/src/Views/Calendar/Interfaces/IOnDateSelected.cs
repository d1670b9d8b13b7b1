using System;
using System.Collections.Generic;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Interfaces
{
    /// <summary>
    /// Told the selected dates after each change; null when a single selection is cleared.
    /// </summary>
    public interface IOnDateSelected
    {
        void OnDateSelected(List<DateTime> dates);
    }
}
