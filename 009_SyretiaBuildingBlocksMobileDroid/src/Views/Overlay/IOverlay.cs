using Android.Views;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views.Overlay
{
    /// <summary>
    /// Content that a BuildingBlockActivity shows in one of its overlay containers.
    /// </summary>
    public interface IOverlay
    {
        /// <summary>
        /// Adds the overlay's view to the container.
        /// </summary>
        void Show(ViewGroup container);

        /// <summary>
        /// An animation not yet started, or null to hide at once.
        /// </summary>
        ViewPropertyAnimator GetHideAnimation();
    }
}
