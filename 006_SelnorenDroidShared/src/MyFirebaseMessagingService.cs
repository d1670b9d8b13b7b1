/*
 * Handles Firebase Cloud Messaging events: it stores refreshed tokens and turns data messages into
 * an ApiNotification. If BaseApp reports a visible activity, the payload goes out as a local
 * broadcast that BaseApp.Receiver shows in-app. Otherwise a system notification is posted that
 * opens SplashScreen with the payload attached as JSON. A static counter supplies each
 * notification's id and pending-intent request code.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using AndroidX.Core.App;
using Android.Media;
using Firebase.Messaging;
using Selnoren.Apps.Domain;
using Selnoren.Core.Services.Interfaces;
using MvvmCross;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Debug = System.Diagnostics.Debug;
using Exception = Java.Lang.Exception;
using Log = Android.Util.Log;

namespace Selnoren.Droid.Shared
{
    /// <summary>
    /// Exporting the service and filtering on the messaging event action lets the Firebase library
    /// deliver messages and token updates to it.
    /// </summary>
    [Service(Exported = true)]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService
    {
        const string DefaultChannelId = "Selnoren_Channel_Push";
        const string DefaultChannelName = "Push notifications";
        const string Tag = "IVT";

        // Used as both the notification id and the PendingIntent request code. It is static, so it
        // restarts at zero in a new process.
        private static int _count = 0;

        public override void OnNewToken(string p0)
        {
            base.OnNewToken(p0);
            // Uses the same key and shared name as BaseApp.OnSuccess, so both token paths update
            // one stored value.
            Preferences.Set("FireBaseToken", p0, "INVFBM");
        }

        public override void OnMessageReceived(RemoteMessage message)
        {
            Log.Debug(Tag, "Notification received from: " + message.From);

            // Only messages with a data payload are handled; others produce nothing here.
            if (message.Data != null && message.Data.Count > 0)
            {
                IDictionary<string, string> dict = message.Data;

                // A missing title falls back to the app's full name from IAppSettings, and other
                // missing keys become empty strings. Example: data {"body":"Hi"} gives Title = app
                // name, Body = "Hi", Action = "", ChatId = "".
                ApiNotification data = new ApiNotification{  
                        Title = dict.ContainsKey("title") ? dict["title"] : Mvx.IoCProvider.Resolve<IAppSettings>().ApplicationFullNameWithSpace,
                        Body = dict.ContainsKey("body") ? dict["body"] : "",
                        Action = dict.ContainsKey("action") ? dict["action"] : "",
                        ChatId = dict.ContainsKey("chatId") ? dict["chatId"] : "",
                };

                SendNotification(data);
            }
        }
        

        private void SendNotification(ApiNotification notif)
        {
            // The extra keys match the ones Receiver reads, with ChatId sent under "data", and the
            // early return skips the system notification.
            if (BaseApp.IsActivityVisible())
            {
                Intent data = new Intent("IVT9999");
                data.PutExtra("title", notif.Title);
                data.PutExtra("message", notif.Body);
                data.PutExtra("action", notif.Action);
                data.PutExtra("data", notif.ChatId);

                AndroidX.LocalBroadcastManager.Content.LocalBroadcastManager.GetInstance(Android.App.Application.Context).SendBroadcast(data);
                return;
            }

            // On Android 13 and later, posting needs the runtime notification permission; without
            // it the message is dropped silently.
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Tiramisu)
            {
                var hasPermission = this.CheckSelfPermission(Android.Manifest.Permission.PostNotifications) == Android.Content.PM.Permission.Granted;
                if (!hasPermission) return;
            }

            var notificationManager = NotificationManager.FromContext(this);

            // Android 8 and later require a channel before notifying. Creating an existing channel
            // again does not duplicate it.
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.O)
            {
                var channel = new NotificationChannel(DefaultChannelId, DefaultChannelName, NotificationImportance.Default);
                channel.EnableVibration(true);
                channel.SetShowBadge(true);
                notificationManager.CreateNotificationChannel(channel);
            }

            var intent = new Intent(this, typeof(SplashScreen));
            intent.AddFlags(ActivityFlags.ClearTop);
            intent.PutExtra("title", notif.Title);
            intent.PutExtra("message", notif.Body);
            // The whole record is serialized to JSON under "push" so SplashScreen can restore
            // every field, not just title and message.
            intent.PutExtra("push", JsonConvert.SerializeObject(notif));
            intent.SetAction("IVT9999");
            
            // Using _count as the request code keeps each pending intent distinct. Immutable is
            // required on newer Android versions, and OneShot allows the intent to fire only once.
            var pendingIntent = PendingIntent.GetActivity(this, _count,  intent, PendingIntentFlags.Immutable | PendingIntentFlags.OneShot | PendingIntentFlags.UpdateCurrent);

            var notificationBuilder = new NotificationCompat.Builder(this, DefaultChannelId)
                .SetSmallIcon(Resource.Mipmap.ic_launcher)
                .SetContentTitle(notif.Title)
                .SetStyle(new NotificationCompat.BigTextStyle()
                    .BigText(notif.Body))
                .SetContentIntent(pendingIntent)
                .SetAutoCancel(true);

            // The id and the counter are then advanced, so the first notification is 0 and the
            // next is 1, and neither replaces the other.
            notificationManager.Notify(_count, notificationBuilder.Build());
            _count++;
        }

        public class ApiNotification
        {
            public string Title { get; set; }
            public string Body { get; set; }
            public string Action { get; set; }
            public string ChatId { get; set; }
        }

    }
}
