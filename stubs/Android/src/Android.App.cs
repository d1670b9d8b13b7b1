// Plain stand-in of the Android host (Mono.Android: Android.App, Android.Content, Android.OS): compile-only, never runs here.
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Java.Lang;

namespace Android
{
    public static class Resource
    {
        public static class Attribute
        {
            public const int StateFocused = 16842908;
            public const int StatePressed = 16842919;
        }

        public static class Id
        {
            public const int Content = 16908290;
            public const int Home = 16908332;
            public const int Paste = 16908322;
        }

        public static class Layout { public const int SimpleListItem1 = 17367043; }

        public static class String
        {
            public const int Cancel = 17039360;
            public const int Ok = 17039370;
        }
    }
}

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string LayoutInflaterService = "layout_inflater";
        public const string ClipboardService = "clipboard";
        public const string DownloadService = "download";
        protected Context() { }
        protected Context(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
        public virtual Resources Resources => null;
        public virtual Resources.Theme Theme => null;
        public virtual string PackageName => null;
        /// <summary>
        /// Returns null for every service name in this stub, while Android returns the system
        /// service for a known name such as the clipboard or the layout inflater.
        /// </summary>
        public virtual Java.Lang.Object GetSystemService(string name) => null;
        public string GetText(int resId) => null;
        public TypedArray ObtainStyledAttributes(Util.IAttributeSet set, int[] attrs) => null;
        public TypedArray ObtainStyledAttributes(Util.IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => null;
        public TypedArray ObtainStyledAttributes(int[] attrs) => null;
        public virtual void StartActivity(Intent intent) { }
        public virtual PM.PackageManager PackageManager => null;
        public virtual ContentResolver ContentResolver => null;
        /// <summary>
        /// Always reports Granted in this stub, while Android returns the permission's actual
        /// state, which can be Denied.
        /// </summary>
        public virtual Permission CheckSelfPermission(string permission) => Permission.Granted;
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper() { }
        /// <summary>
        /// The wrapped context is ignored here, while Android's ContextWrapper passes its calls on
        /// to it.
        /// </summary>
        public ContextWrapper(Context context) { }
        protected ContextWrapper(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    public interface IDialogInterface : IJavaObject { void Dismiss(); void Cancel(); }
    public interface IDialogInterfaceOnClickListener : IJavaObject { void OnClick(IDialogInterface dialog, int which); }
    public enum DialogButtonType { Negative = -2, Neutral = -3, Positive = -1 }
    public class DialogClickEventArgs : EventArgs { public int Which => 0; }

    public class ClipboardManager : Java.Lang.Object { public ClipData PrimaryClip { get; set; } }

    public class ClipData : Java.Lang.Object
    {
        public Item GetItemAt(int index) => null;

        public class Item : Java.Lang.Object { public string CoerceToText(Context context) => null; }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public Intent() { }
        public Intent(Context packageContext, Type type) { }
        public Intent(string action) { }
        public Intent(string action, Android.Net.Uri uri) { }
        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public Bundle Extras => null;
        public Intent AddFlags(ActivityFlags flags) => this;
        public Intent SetFlags(ActivityFlags flags) => this;
        public Intent SetAction(string action) => this;
        public Intent SetPackage(string packageName) => this;
        public Intent PutExtra(string name, string value) => this;
        public Intent PutExtra(string name, int value) => this;
        public Intent PutExtra(string name, bool value) => this;
        public string GetStringExtra(string name) => null;
        public bool HasExtra(string name) => false;
        /// <summary>
        /// Always null in this stub, so no activity ever appears to handle an intent, while Android
        /// returns the matching component when one exists.
        /// </summary>
        public ComponentName ResolveActivity(PM.PackageManager pm) => null;
    }

    [Flags] public enum ActivityFlags { ClearTop = 67108864, NewTask = 268435456, SingleTop = 536870912, ClearTask = 32768 }
    public sealed class ComponentName : Java.Lang.Object { }
    public class ActivityNotFoundException : Java.Lang.RuntimeException { public ActivityNotFoundException() : base(null) { } }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }
    public abstract class PackageManager : Java.Lang.Object { public abstract PackageInfo GetPackageInfo(string packageName, int flags); }
    public class PackageInfo : Java.Lang.Object { public long LongVersionCode => 0; }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public virtual Util.DisplayMetrics DisplayMetrics => null;
        public virtual int GetIdentifier(string name, string defType, string defPackage) => 0;
        public virtual string GetString(int id) => null;
        public virtual float GetDimension(int id) => 0;

        public class Theme : Java.Lang.Object
        {
            public TypedArray ObtainStyledAttributes(Util.IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => null;
            public bool ResolveAttribute(int resid, Util.TypedValue outValue, bool resolveRefs) => false;
        }
    }

    public class TypedArray : Java.Lang.Object
    {
        /// <summary>
        /// These getters ignore defValue and return zero, false or null in this stub, while Android
        /// returns defValue when the attribute is absent.
        /// </summary>
        public Graphics.Color GetColor(int index, int defValue) => default;
        public ColorStateList GetColorStateList(int index) => null;
        public float GetDimension(int index, float defValue) => 0;
        public bool GetBoolean(int index, bool defValue) => false;
        public int GetInteger(int index, int defValue) => 0;
        public int GetResourceId(int index, int defValue) => 0;
        public string GetString(int index) => null;
        public Graphics.Drawables.Drawable GetDrawable(int index) => null;
        public Graphics.Typeface GetFont(int index) => null;
        public bool HasValue(int index) => false;
        public void Recycle() { }
    }

    public class ColorStateList : Java.Lang.Object
    {
        public ColorStateList(int[][] states, int[] colors) { }
        public static ColorStateList ValueOf(Graphics.Color color) => null;
    }
}

namespace Android.App
{
    public class Activity : ContextThemeWrapper
    {
        public Activity() { }
        protected Activity(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
        public virtual Window Window => null;
        public virtual Content.Intent Intent { get; set; }
        public virtual View CurrentFocus => null;
        public string Title { get; set; }
        public virtual bool IsFinishing => false;
        public virtual bool IsDestroyed => false;
        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnDestroy() { }
        public virtual bool OnCreateOptionsMenu(IMenu menu) => false;
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual void Finish() { }
        public virtual LayoutInflater LayoutInflater => null;
        public bool MoveTaskToBack(bool nonRoot) => false;
        public virtual void InvalidateOptionsMenu() { }
        public virtual void OnBackPressed() { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
        public virtual void SetContentView(int layoutResID) { }
        public virtual View FindViewById(int id) => null;
        public T FindViewById<T>(int id) where T : View => null;
        /// <summary>
        /// The action is dropped in this stub, while Android runs it on the UI thread, and runs it
        /// at once when called from that thread.
        /// </summary>
        public void RunOnUiThread(Action action) { }
    }

    public class Application : Content.ContextWrapper
    {
        public Application() { }
        protected Application(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
        /// <summary>
        /// Null here, unlike Mono.Android, where it returns the application context.
        /// </summary>
        public static Content.Context Context => null;
        public virtual void OnCreate() { }
        public virtual void OnTerminate() { }
        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) { }
        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) { }

        public interface IActivityLifecycleCallbacks : IJavaObject
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityDestroyed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityStarted(Activity activity);
            void OnActivityStopped(Activity activity);
        }
    }

    public class Dialog : Java.Lang.Object, Content.IDialogInterface
    {
        public Dialog(Content.Context context) { }
        public Dialog(Content.Context context, int themeResId) { }
        protected Dialog(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
        public LayoutInflater LayoutInflater => null;
        public virtual void SetTitle(string title) { }
        public virtual void SetCancelable(bool flag) { }
        public virtual void SetCanceledOnTouchOutside(bool cancel) { }
        public virtual void Show() { }
        public virtual void Dismiss() { }
        public virtual void Cancel() { }
    }
}

namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object
    {
        /// <summary>
        /// Returns null for any string in this stub, while Android parses the string into a Uri.
        /// </summary>
        public static Uri Parse(string uriString) => null;
        public abstract string Host { get; }
    }
}

namespace Android.OS
{
    public enum BuildVersionCodes { Lollipop = 21, M = 23, O = 26, Q = 29, Tiramisu = 33 }

    public static class Build
    {
        /// <summary>
        /// Fixed at Tiramisu in this stub, so every check against API 33 or lower passes, while on
        /// a device it is that device's API level.
        /// </summary>
        public static class VERSION { public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu; }
    }

    public enum ParcelableWriteFlags { None = 0, ReturnValue = 1 }
    public interface IParcelable : IJavaObject, Java.Interop.IJavaPeerable
    {
        int DescribeContents();
        void WriteToParcel(Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags);
    }

    public interface IParcelableCreator : IJavaObject
    {
        Java.Lang.Object CreateFromParcel(Parcel source);
        Java.Lang.Object[] NewArray(int size);
    }

    public sealed class Parcel : Java.Lang.Object
    {
        public string ReadString() => null;
        public int ReadInt() => 0;
        public void WriteString(string val) { }
        public void WriteInt(int val) { }
    }

    public class BaseBundle : Java.Lang.Object
    {
        public int GetInt(string key) => 0;
        public void PutInt(string key, int value) { }
        public void PutString(string key, string value) { }
        public Java.Lang.Object Get(string key) => null;
    }

    public sealed class Bundle : BaseBundle, IParcelable
    {
        public void PutParcelable(string key, IParcelable value) { }
        public Java.Lang.Object GetParcelable(string key) => null;
        public void PutParcelableArrayList(string key, IList<IParcelable> value) { }
        public IList GetParcelableArrayList(string key) => null;
        public int DescribeContents() => 0;
        public void WriteToParcel(Parcel dest, ParcelableWriteFlags flags) { }
    }

    public interface IBinder : IJavaObject { }

    public static class Environment
    {
        public static string DirectoryDownloads => "Download";
        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => null;
    }

    public class Looper : Java.Lang.Object { public static Looper MainLooper => null; }

    public class Handler : Java.Lang.Object
    {
        public Handler(Looper looper) { }
        /// <summary>
        /// Drops the runnable and returns false here, while Android queues it on the looper's
        /// thread and returns true once it is queued.
        /// </summary>
        public bool Post(IRunnable r) => false;
    }

    public class HandlerThread : Java.Lang.Thread
    {
        public HandlerThread(string name) { }
        protected HandlerThread(IntPtr handle, JniHandleOwnership transfer) { }
    }
}
