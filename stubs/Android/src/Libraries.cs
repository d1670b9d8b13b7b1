// Plain stand-in of the Android host (Glide, Xamarin.Essentials' Android platform, Syncfusion, Spanny, PhotoView, Plugins, Serilog's AndroidLog sink, Play Core): compile-only, never runs here.
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Bumptech.Glide
{
    public class Glide : Java.Lang.Object
    {
        /// <summary>
        /// Null here, unlike Glide, which returns a RequestManager, so chained Load calls would
        /// throw.
        /// </summary>
        public static RequestManager With(View view) => null;
        public static RequestManager With(Android.Content.Context context) => null;
    }

    public class RequestManager : Java.Lang.Object
    {
        public RequestBuilder Load(string url) => null;
        public RequestBuilder Load(Java.Lang.Object model) => null;
        public RequestBuilder AsBitmap() => null;
    }

    public class RequestBuilder : Java.Lang.Object
    {
        public RequestBuilder Load(byte[] model) => this;
        public RequestBuilder Placeholder(int resourceId) => this;
        public RequestBuilder Placeholder(Android.Graphics.Drawables.Drawable drawable) => this;
        public RequestBuilder Error(int resourceId) => this;
        /// <summary>
        /// Loads nothing and returns null, unlike Glide, which loads into the view and returns its
        /// target.
        /// </summary>
        public Request.Target.ViewTarget Into(ImageView view) => null;
    }
}

namespace Bumptech.Glide.Request
{
    public interface IRequestListener : Android.Runtime.IJavaObject
    {
        bool OnLoadFailed(Load.Engine.GlideException p0, Java.Lang.Object p1, Target.ITarget p2, bool p3);
        bool OnResourceReady(Java.Lang.Object p0, Java.Lang.Object p1, Target.ITarget p2, Load.DataSource p3, bool p4);
    }
}

namespace Bumptech.Glide.Request.Target
{
    public interface ITarget : Android.Runtime.IJavaObject { }
    public class ViewTarget : Java.Lang.Object, ITarget { }
}

namespace Bumptech.Glide.Load
{
    public sealed class DataSource : Java.Lang.Object { }
}

namespace Bumptech.Glide.Load.Engine
{
    public sealed class GlideException : Java.Lang.Exception { }
}

namespace Bumptech.Glide.Load.Model
{
    public class GlideUrl : Java.Lang.Object { public GlideUrl(string url) { } }
}

namespace Xamarin.Essentials
{
    public static class Platform
    {
        /// <summary>
        /// Always null and Init stores nothing, unlike Xamarin.Essentials, which returns the
        /// activity tracked after Init.
        /// </summary>
        public static Activity CurrentActivity => null;
        public static void Init(Activity activity, Bundle bundle) { }
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
    }
}

namespace Bumptech.Glide.Load.Resource.Drawable
{
    public class DrawableTransitionOptions : Java.Lang.Object { }
}

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider { public static void RegisterLicense(string licenseKey) { } }
}

namespace Syncfusion.SfPdfViewer.Android
{
    public enum AnnotationMode { None, Ink }
    public class TextSelectionSettings { public bool ShowContextMenu { get; set; } }
    public class PdfViewerToolbar { public bool Enabled { get; set; } }

    public class SfPdfViewer : FrameLayout
    {
        public SfPdfViewer(global::Android.Content.Context context) : base(context) { }
        public AnnotationMode AnnotationMode { get; set; }
        public bool BookmarkNavigationEnabled { get; set; }
        public bool AllowHyperlinkNavigation { get; set; }
        public bool IsTextSearchEnabled { get; set; }
        public bool IsPageFlipEnabled { get; set; }
        public PdfViewerToolbar Toolbar { get; } = new PdfViewerToolbar();
        public TextSelectionSettings TextSelectionSettings { get; set; }
        public void LoadDocument(System.IO.Stream stream) { }
        public void Print() { }
    }
}

namespace GitHub.ChrisBanes.PhotoViewLib
{
    public class PhotoView : AndroidX.AppCompat.Widget.AppCompatImageView { public PhotoView(Android.Content.Context context) : base(context) { } }
}

namespace Xamarin.Spanny
{
    public class Spanny : Android.Text.SpannableStringBuilder
    {
        public Spanny() { }
        public Spanny(string text, params Java.Lang.Object[] spans) { }
        /// <summary>
        /// Adds nothing and the constructor keeps no text, unlike Spanny, which appends the text
        /// with its spans.
        /// </summary>
        public Spanny Append(string text, params Java.Lang.Object[] spans) => this;
    }
}

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity { Activity Activity { get; set; } void Init(Application application); }
    public static class CrossCurrentActivity { public static ICurrentActivity Current => null; }
}

namespace Plugin.Badge
{
    public interface IBadge { void SetBadge(int badgeNumber, string title = null); void ClearBadge(); }
    public static class CrossBadge { public static IBadge Current => null; }
}

namespace Serilog
{
    public static class LoggerConfigurationAndroidExtensions
    {
        /// <summary>
        /// The sink drops every event and the template is ignored, unlike the real sink, which
        /// writes to the Android log.
        /// </summary>
        public static LoggerConfiguration AndroidLog(this Configuration.LoggerSinkConfiguration sinkConfiguration,
            Events.LogEventLevel restrictedToMinimumLevel = Events.LogEventLevel.Verbose, string outputTemplate = null) => sinkConfiguration.Sink(new NullSink(), restrictedToMinimumLevel);

        private sealed class NullSink : Core.ILogEventSink { public void Emit(Events.LogEvent logEvent) { } }
    }
}

namespace Xamarin.Google.Android.Play.Core.Tasks
{
    public interface IOnCompleteListener : global::Android.Runtime.IJavaObject { void OnComplete(Task p0); }

    public abstract class Task : Java.Lang.Object
    {
        public abstract bool IsSuccessful { get; }
        public abstract Java.Lang.Object Result { get; }
        public abstract Task AddOnCompleteListener(IOnCompleteListener listener);
    }
}

namespace Xamarin.Google.Android.Play.Core.Review
{
    public sealed class ReviewInfo : Java.Lang.Object { }

    public interface IReviewManager : global::Android.Runtime.IJavaObject
    {
        Tasks.Task RequestReviewFlow();
        Tasks.Task LaunchReviewFlow(global::Android.App.Activity activity, ReviewInfo reviewInfo);
    }

    public static class ReviewManagerFactory { public static IReviewManager Create(global::Android.Content.Context context) => null; }
}
