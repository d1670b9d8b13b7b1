using Android.App;
using Android.Content.PM;
using Android.OS;
using MvvmCross.Platforms.Android.Views;
using Xamarin.Essentials;

namespace Selnoren.Droid.Shared
{
    /// <summary>
    /// The launcher. MvvmCross runs the app's setup (the one the app registers) while this screen
    /// shows, then starts the app; NoHistory keeps it out of the back stack.
    /// </summary>
    [Activity(MainLauncher = true, NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class SplashScreen : MvxSplashScreenActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            // Opened from a push notification: the message waits under "push" until MainActivity
            // resumes and shows it.
            if (Intent?.Action == "IVT9999" && Intent.HasExtra("push"))
            {
                Preferences.Set("push", Intent.GetStringExtra("push"));
            }

            base.OnCreate(bundle);
        }
    }
}
