/*
 * Hides the soft keyboard on the activity tracked by Xamarin.Essentials and then clears the
 * focused view, swallowing any exception.
 */
using Android.App;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using Xamarin.Essentials;

namespace Syretia.BuildingBlocks.Mobile.Droid.Keyboard
{
    public static class KeyboardHelper
    {
        public static void HideKeyboard()
        {
            try
            {
                Activity currentActivity = Platform.CurrentActivity;
                if (currentActivity != null)
                {
                    currentActivity.HideKeyboard();
                }
                // The activity is read from Platform again here, and both null-conditionals skip
                // the call when there is no activity or no focused view.
                Platform.CurrentActivity?.CurrentFocus?.ClearFocus();
            }
            catch (System.Exception)
            {
            }
        }
    }
}
