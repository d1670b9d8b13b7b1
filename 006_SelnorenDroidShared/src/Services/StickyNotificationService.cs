/*
 * Keeps one ongoing, silent notification with an app badge count, and clears it. Show drops
 * repeats of the last message, creates a low-importance channel on first use, sets the badge and
 * posts notification 9999. Tapping that notification opens SplashScreen with the title and message
 * as extras. ClearAll cancels all of the app's notifications, clears the badge and forgets the
 * remembered message. Both methods swallow every exception.
 */
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using AndroidX.Core.App;
using Selnoren.Core.Helpers;
using Selnoren.Core.Services.Interfaces;
using Plugin.Badge;
using Plugin.CurrentActivity;
using System;
using System.Text.RegularExpressions;
using Xamarin.Essentials;
using NotificationManager = Android.App.NotificationManager;

namespace Selnoren.Droid.Shared.Services
{
    public class StickyNotificationService : IStickyNotificationService
    {
        private const string DefaultChannelId = "{0}_Channel_Transactions";
        private const string DefaultChannelName = "Running Transactions";

        /// <summary>
        /// Static, so it is shared by all instances: a Show with the same text as the last one does
        /// nothing, even with a new title or badge count, until ClearAll resets it.
        /// </summary>
        private static string _message = null;

        public void Show(string title, string message, int badgeCount)
        {
            try
            {
                // Each lowercase 's' is removed from the app name, so 'Boats' gives
                // 'Boat_Channel_Transactions'.
                string channelId = string.Format(DefaultChannelId, Regex.Replace(AppInfo.Name, "s", ""));
                
                if (CrossCurrentActivity.Current.Activity == null || _message == message)
                {
                    return;
                }
                _message = message;

                NotificationManager notificationManager = NotificationManager.FromContext(CrossCurrentActivity.Current.Activity);
                // Channels exist from API 26 on. Android keeps a channel's settings once it is
                // created, so changing the settings below only affects devices that do not have
                // the channel yet.
                if ((int)Build.VERSION.SdkInt >= 26 && notificationManager.GetNotificationChannel(channelId) == null)
                {
                    NotificationChannel notificationChannel = new NotificationChannel(channelId, DefaultChannelName, NotificationImportance.Low);
                    notificationChannel.SetVibrationPattern(new long[] { 0L });
                    notificationChannel.EnableVibration(true);
                    notificationChannel.EnableLights(false);
                    notificationChannel.SetSound(null, null);
                    notificationChannel.SetShowBadge(true);
                    notificationManager.CreateNotificationChannel(notificationChannel);
                }
                CrossBadge.Current.SetBadge(badgeCount);

                Intent intent = new Intent(global::Android.App.Application.Context, typeof(SplashScreen));
                intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask | ActivityFlags.ClearTop);
                intent.PutExtra("title", title);
                intent.PutExtra("message", message);
                intent.SetAction("IVT9999");
                // A fixed request code with UpdateCurrent reuses one pending intent and replaces
                // its extras on each call.
                PendingIntent pendingIntent = PendingIntent.GetActivity(global::Android.App.Application.Context, 9999, intent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);

                var builder = new NotificationCompat.Builder(global::Android.App.Application.Context, channelId)
                    .SetSmallIcon(Resource.Mipmap.ic_launcher)
                    .SetContentIntent(pendingIntent)
                    .SetOngoing(true)
                    .SetContentTitle(title)
                    .SetVibrate(new long[] { 0L })
                    .SetWhen(Java.Lang.JavaSystem.CurrentTimeMillis())
                    .SetContentText(message);
                // The fixed id 9999 makes each call update the same notification in place.
                notificationManager.Notify(9999, builder.Build());
            }
            catch (Exception)
            {
            }
        }

        public void ClearAll()
        {
            try
            {
                if (CrossCurrentActivity.Current.Activity == null)
                {
                    return;
                }
                NotificationManager.FromContext(CrossCurrentActivity.Current.Activity).CancelAll();
                // Reset so the next Show posts even if the message is the same.
                _message = null;
                CrossBadge.Current.ClearBadge();
            }
            catch (Exception)
            {
            }
        }
    }
}
