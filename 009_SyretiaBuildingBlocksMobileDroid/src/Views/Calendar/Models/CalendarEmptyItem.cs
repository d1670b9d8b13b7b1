/*
 * Has no members beyond a parameterless constructor; SpanLookUp gives such items one span.
 */
namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Models
{
    public class CalendarEmptyItem
    {
        public CalendarEmptyItem()
        {
        }
    }
}
