/*
 * Wraps one string name, stored unchanged by the constructor and read-only afterwards.
 */
namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Models
{
    public class CalendarDayNameItem
    {
        public CalendarDayNameItem(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
