/*
 * The five ways calendar dates can be selected; None is the default value.
 */
namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar
{
    public enum SelectionMode
    {
        None,
        Single,
        Multiple,
        Range,
        FixedRangeStart
    }
}
