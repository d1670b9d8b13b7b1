using System;
using Android.App;
using Android.Runtime;
using MvvmCross.Core;
using Plugin.CurrentActivity;
using Selnoren.Droid.Shared;

namespace Selnoren.Walstroom.Android
{
    /// <summary>
    /// The app's Application: BaseApp (push token, activity-visible flag, in-app push receiver)
    /// with this app's Setup, which the SplashScreen launcher runs.
    /// </summary>
    [Application]
    public class MainApplication : BaseApp
    {
        public MainApplication(IntPtr intPtr, JniHandleOwnership transfer) : base(intPtr, transfer)
        {
            this.RegisterSetupType<Setup>();
        }

        public override void OnCreate()
        {
            base.OnCreate();

            // StickyNotificationService posts through the current activity.
            CrossCurrentActivity.Current.Init(this);
        }
    }
}
