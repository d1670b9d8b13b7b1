/*
 * Extension that makes a building-block activity fullscreen: it hides the toolbar and, on API 23
 * or later, lets the container run under a translucent status bar.
 */
using Android.App;
using Android.OS;
using Android.Views;
using AndroidX.CoordinatorLayout.Widget;
using MvvmCross.Plugin.Messenger;
using Syretia.BuildingBlocks.Mobile.Droid.Views;

namespace Selnoren.Droid.Shared.Extensions
{
    public static class ActivityExtensions
    {
        /// <summary>
        /// The activity must be a BuildingBlockActivity, or the casts throw.
        /// </summary>
        public static void SetFullscreen(this Activity activity)
        {
            //Remove toolbar
            if (((BuildingBlockActivity)activity).Toolbar != null)
            {
                ((BuildingBlockActivity)activity).Toolbar.Visibility = ViewStates.Gone;
            }

            if ((int)Build.VERSION.SdkInt >= 23)
            {
                activity?.FindViewById(Resource.Id.cntContainer)?.SetFitsSystemWindows(false);
                activity?.Window?.AddFlags(WindowManagerFlags.TranslucentStatus);
            }
        }
    }
}
