namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Interfaces
{
    /// <summary>
    /// Told by a month page which selection it now holds.
    /// </summary>
    public interface IDateViewSelected
    {
        void OnDateViewSelected(ISelectionMode selectionMode, int position);
    }
}
