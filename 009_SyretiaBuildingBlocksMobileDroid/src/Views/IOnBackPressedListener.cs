namespace Syretia.BuildingBlocks.Mobile.Droid.Views
{
    public interface IOnBackPressedListener
    {
        /// <summary>
        /// Returns true when the back press is consumed.
        /// </summary>
        bool OnBackPressed();
    }
}
