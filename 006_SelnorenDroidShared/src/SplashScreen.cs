using Android.App;
using Android.Content.PM;
using MvvmCross.Platforms.Android.Views;

namespace Selnoren.Droid.Shared
{
    /// <summary>
    /// The launcher. MvvmCross runs the app's setup (the one the app registers) while this screen
    /// shows, then starts the app; NoHistory keeps it out of the back stack.
    /// </summary>
    [Activity(MainLauncher = true, NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class SplashScreen : MvxSplashScreenActivity
    {
    }
}
