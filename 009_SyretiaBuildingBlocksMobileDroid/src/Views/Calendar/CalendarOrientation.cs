/*
 * Names the two orientations a calendar can take: horizontal or vertical.
 */
namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar
{
    public enum CalendarOrientation
    {
        Horizontal,
        Vertical
    }
}
