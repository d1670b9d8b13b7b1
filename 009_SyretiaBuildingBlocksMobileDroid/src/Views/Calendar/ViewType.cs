namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar
{
    /// <summary>
    /// Row kinds of a month page.
    /// </summary>
    public enum ViewType
    {
        Day,
        DayNames,
        Empty,
        Header
    }
}
