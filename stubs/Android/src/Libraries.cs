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
        public static RequestManager With(View view) => null;
        public static RequestManager With(Android.Content.Context context) => null;
    }

    public class RequestManager : Java.Lang.Object
    {
        public RequestBuilder Load(string url) => null;
        public RequestBuilder AsBitmap() => null;
    }

    public class RequestBuilder : Java.Lang.Object
    {
        public RequestBuilder Load(string url) => this;
        public RequestBuilder Load(byte[] model) => this;
        public RequestBuilder Placeholder(int resourceId) => this;
        public RequestBuilder Error(int resourceId) => this;
        public Request.Target.ViewTarget Into(ImageView view) => null;
    }
}

namespace Bumptech.Glide.Request.Target
{
    public class ViewTarget : Java.Lang.Object { }
}

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static Activity CurrentActivity => null;
        public static void Init(Activity activity, Bundle bundle) { }
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
    }
}
