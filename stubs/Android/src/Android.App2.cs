// Plain stand-in of the Android host (Mono.Android: Android.App components and notifications, Android.Content, Android.Provider, Android.Text spans): compile-only, never runs here.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool Exported { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute { public bool Exported { get; set; } }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Exported { get; set; }
        public string Permission { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
    }

    public enum NotificationImportance { Default = 3, High = 4, Low = 2 }
    [Flags] public enum PendingIntentFlags { UpdateCurrent = 134217728, OneShot = 1073741824, Immutable = 67108864 }

    public sealed class Notification : Java.Lang.Object { }

    public sealed class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { }
        public void SetShowBadge(bool showBadge) { }
        public void EnableLights(bool lights) { }
        public void EnableVibration(bool vibration) { }
        public void SetVibrationPattern(long[] vibrationPattern) { }
        public void SetSound(Android.Net.Uri sound, Android.Media.AudioAttributes audioAttributes) { }
    }

    public class NotificationManager : Java.Lang.Object
    {
        /// <summary>
        /// Null in this stub, while Android returns the notification manager for the context.
        /// </summary>
        public static NotificationManager FromContext(Context context) => null;
        public void Notify(int id, Notification notification) { }
        public void CancelAll() { }
        public void CreateNotificationChannel(NotificationChannel channel) { }
        public NotificationChannel GetNotificationChannel(string channelId) => null;
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        /// <summary>
        /// Null here, while Android returns a PendingIntent that launches the given intent.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => null;
    }

    public class DownloadManager : Java.Lang.Object
    {
        /// <summary>
        /// Returns 0 and records nothing in this stub, while Android returns the id of the new
        /// download.
        /// </summary>
        public long AddCompletedDownload(string title, string description, bool isMediaScannerScannable, string mimeType, string path, long length, bool showNotification) => 0;
    }

    public abstract class Service : ContextWrapper
    {
        protected Service() { }
        protected Service(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }
}

namespace Android.Content
{
    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class IntentFilter : Java.Lang.Object { public IntentFilter(string action) { } }
    public sealed class ContentValues : Java.Lang.Object { public void Put(string key, string value) { } }

    public abstract class ContentResolver : Java.Lang.Object
    {
        public Android.Net.Uri Insert(Android.Net.Uri url, ContentValues values) => null;
        /// <summary>
        /// Null in this stub, while Android opens a stream that writes to the given content Uri.
        /// </summary>
        public System.IO.Stream OpenOutputStream(Android.Net.Uri uri) => null;
    }
}

namespace Android.Content.PM
{
    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission { public const string PostNotifications = "android.permission.POST_NOTIFICATIONS"; }
    }
}

namespace Android.Provider
{
    public static class MediaStore
    {
        public static class IMediaColumns
        {
            public const string DisplayName = "_display_name";
            public const string MimeType = "mime_type";
            public const string RelativePath = "relative_path";
        }

        public static class Downloads { public static Android.Net.Uri ExternalContentUri => null; }
    }
}

namespace Android.Media
{
    public sealed class AudioAttributes : Java.Lang.Object { }
}

namespace Android.Telephony
{
    public sealed class SmsMessage : Java.Lang.Object { }
}

namespace Android.Icu.Text
{
    public class SimpleDateFormat : Java.Lang.Object { }
}
