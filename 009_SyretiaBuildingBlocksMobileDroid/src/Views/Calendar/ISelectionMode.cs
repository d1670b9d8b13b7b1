/*
 * Lets an object report its SelectionMode, as IDateViewSelected receives it.
 */
namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar
{
    public interface ISelectionMode
    {
        SelectionMode SelectionMode { get; }
    }
}
