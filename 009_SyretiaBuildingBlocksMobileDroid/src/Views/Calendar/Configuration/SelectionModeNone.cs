/*
 * Marks that nothing can be selected; the adapter ignores selection callbacks while this mode is
 * configured.
 */
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Configuration
{
    public sealed class SelectionModeNone : ISelectionMode
    {
        public SelectionMode SelectionMode { get; }

        public SelectionModeNone()
        {
            SelectionMode = SelectionMode.None;
        }
    }
}
