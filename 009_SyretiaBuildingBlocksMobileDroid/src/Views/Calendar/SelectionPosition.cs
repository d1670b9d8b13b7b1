namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar
{
    /// <summary>
    /// Where a day sits in the selection, which decides how its highlight is drawn.
    /// </summary>
    public enum SelectionPosition
    {
        None,
        Single,
        Start,
        Middle,
        End
    }
}
