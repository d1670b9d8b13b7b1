/*
 * Activity helpers that tint the status bar and choose its icon contrast, show or hide the soft
 * keyboard through the AndroidX window insets controller, and test whether an activity can still
 * host UI. Each window helper returns without doing anything when the activity has no window.
 */
using AndroidX.Core.View;

namespace Syretia.BuildingBlocks.Mobile.Droid.Extensions
{
    public static class ActivityExtensions
    {
        public static void SetStatusBarColor(this Android.App.Activity activity, Android.Graphics.Color color, bool statusBarTextWhite)
        {
            // Below API 23, or without a window, the status bar is left unchanged.
            if (activity?.Window == null || (int)Android.OS.Build.VERSION.SdkInt < 23)
            {
                return;
            }

            activity.Window.SetStatusBarColor(color);

            // The current visibility flags are read and written back whole, so flags other than
            // LightStatusBar keep their values.
            int flags = (int)activity.Window.DecorView.SystemUiVisibility;
            // LightStatusBar asks for dark status bar icons, so it is set when white text is not
            // wanted and cleared when it is.
            if (!statusBarTextWhite)
            {
                flags |= (int)Android.Views.SystemUiFlags.LightStatusBar;
            }
            else
            {
                flags &= ~(int)Android.Views.SystemUiFlags.LightStatusBar;
            }
            activity.Window.DecorView.SystemUiVisibility = (Android.Views.StatusBarVisibility)flags;
        }

        public static void ShowKeyboard(this Android.App.Activity activity)
        {
            if (activity?.Window == null)
            {
                return;
            }
            // A new controller is built for each call over the window and its decor view; the IME
            // inset type targets the soft keyboard.
            var windowInsetsControllerCompat = new WindowInsetsControllerCompat(activity.Window, activity.Window.DecorView);
            windowInsetsControllerCompat.Show(WindowInsetsCompat.Type.Ime());
        }

        public static void HideKeyboard(this Android.App.Activity activity)
        {
            if (activity.Window?.DecorView == null)
            {
                return;
            }
            var windowInsetsControllerCompat = new WindowInsetsControllerCompat(activity.Window, activity.Window.DecorView);
            windowInsetsControllerCompat.Hide(WindowInsetsCompat.Type.Ime());
        }

        /// <summary>
        /// True when there is no activity or it is finishing or destroyed, so no dialog may be
        /// shown on it.
        /// </summary>
        public static bool IsActivityDead(this Android.App.Activity activity)
        {
            return activity == null || activity.IsFinishing || activity.IsDestroyed;
        }
    }
}
