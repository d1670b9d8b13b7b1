/*
 * Tracks whether any activity is in the foreground, stores the Firebase messaging token once it
 * arrives, and listens for local broadcasts carrying push payloads. Activity resume and pause
 * callbacks flip one static flag, which MyFirebaseMessagingService reads through IsActivityVisible
 * to choose between an in-app dialog and a system notification. When the app is in the foreground,
 * the service sends a local broadcast that Receiver picks up and passes to the resolved
 * IDialogService.
 */
using System;
using AndroidX.LocalBroadcastManager.Content;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Content.PM;
using Android.Gms.Tasks;
using Android.Runtime;
using AndroidX.Core.App;
using Firebase.Messaging;
using Selnoren.Core.Services.Interfaces;
using MvvmCross;
using Newtonsoft.Json;
using Log = Android.Util.Log;
using Application = Android.App.Application;

namespace Selnoren.Droid.Shared
{
    public class BaseApp : Application, Application.IActivityLifecycleCallbacks, IOnSuccessListener
    {
        /// <summary>
        /// Starts false, so until the first activity resumes the app counts as not visible. A
        /// single flag is shared by all activities.
        /// </summary>
        private static bool _isActive = false;

        public Receiver NotificationReceiver { get; set; }
        /// <summary>
        /// The Android runtime calls this JNI-handle constructor. The token request is
        /// asynchronous, and its result arrives later in OnSuccess.
        /// </summary>
        public BaseApp(IntPtr intPtr, JniHandleOwnership transfer) : base(intPtr, transfer)
        {
            FirebaseMessaging.Instance.GetToken().AddOnSuccessListener(this);
        }

        public static bool IsActivityVisible()
        {
            return _isActive;
        }

        public override void OnCreate()
        {
            base.OnCreate();
            RegisterActivityLifecycleCallbacks(this);

            NotificationReceiver = new Receiver();

            // Only broadcasts sent through LocalBroadcastManager with this exact action reach the
            // receiver. MyFirebaseMessagingService sends them while an activity is visible.
            LocalBroadcastManager.GetInstance(this).RegisterReceiver(NotificationReceiver, new IntentFilter("IVT9999"));
        }

        public override void OnTerminate()
        {
            // Undoes both registrations made in OnCreate.
            UnregisterActivityLifecycleCallbacks(this);

            LocalBroadcastManager.GetInstance(this).UnregisterReceiver(NotificationReceiver);

            base.OnTerminate();
        }

        public void OnActivityCreated(Activity activity, Bundle savedInstanceState) { }

        public void OnActivityDestroyed(Activity activity) { }

        public void OnActivityPaused(Activity activity)
        {
            _isActive = false;
        }

        public void OnActivityResumed(Activity activity)
        {
            _isActive = true;
        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState) { }

        public void OnActivityStarted(Activity activity) { }

        public void OnActivityStopped(Activity activity) { }

        /// <summary>
        /// The result is the token. It is saved under the same key and shared name that
        /// MyFirebaseMessagingService.OnNewToken uses, so whichever runs last leaves the stored
        /// value.
        /// </summary>
        public void OnSuccess(Java.Lang.Object result)
        {
            var instanceIdToken = result.ToString();

            Xamarin.Essentials.Preferences.Set("FireBaseToken", instanceIdToken, "INVFBM");
        }

        public class Receiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {

                try
                {
                    // Missing action or data extras become empty strings. Title and message are
                    // read without that fallback.
                    string action = intent.HasExtra("action") ? intent.GetStringExtra("action") : "";
                    string data = intent.HasExtra("data") ? intent.GetStringExtra("data") : "";

                    Mvx.IoCProvider.Resolve<IDialogService>()
                        .PushNotification(intent.GetStringExtra("title"), intent.GetStringExtra("message"), action, data);
                }
                catch (Exception)
                {
                    //ignore due unhandeled exception if containter is disposed
                }
            }
        }
    }
}
