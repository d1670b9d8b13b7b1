// Plain stand-in of the Android host (Google: Material, Flexbox, Play services, Firebase): compile-only, never runs here.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Google.Android.Material.ImageView
{
    public class ShapeableImageView : AndroidX.AppCompat.Widget.AppCompatImageView
    {
        public ShapeableImageView(Context context) : base(context) { }
        public ShapeableImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ShapeableImageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected ShapeableImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}

namespace Google.Android.Flexbox
{
    public static class FlexDirection { public const int Row = 0; }
    public static class FlexWrap { public const int Wrap = 1; }
    public static class JustifyContent { public const int FlexStart = 0; public const int Center = 2; public const int SpaceBetween = 3; }
    public static class AlignSelf { public const int Center = 2; }

    public class FlexboxLayoutManager : AndroidX.RecyclerView.Widget.RecyclerView.LayoutManager
    {
        public FlexboxLayoutManager(Context context) { }
        public virtual int FlexDirection { get; set; }
        public virtual int JustifyContent { get; set; }
    }

    public class FlexboxLayout : ViewGroup
    {
        public FlexboxLayout(Context context) : base(context) { }
        public FlexboxLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public virtual int FlexDirection { get; set; }
        public virtual int FlexWrap { get; set; }
        public virtual int JustifyContent { get; set; }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public int AlignSelf { get; set; }
            public float FlexGrow { get; set; }
        }
    }
}


namespace Google.Android.Material.TextField
{
    public class TextInputLayout : LinearLayout
    {
        public TextInputLayout(Context context) : base(context) { }
        public virtual string Error { get; set; }
        public virtual bool ErrorEnabled { get; set; }
        public virtual void SetEndIconOnClickListener(View.IOnClickListener listener) { }
    }

    public class TextInputEditText : AndroidX.AppCompat.Widget.AppCompatEditText
    {
        public TextInputEditText(Context context) : base(context) { }
        public TextInputEditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public TextInputEditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected TextInputEditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}

namespace Google.Android.Material.Button
{
    public class MaterialButton : AndroidX.AppCompat.Widget.AppCompatButton
    {
        public MaterialButton(Context context) : base(context) { }
    }
}

namespace Google.Android.Material.Chip
{
    public class Chip : CheckBox
    {
        public Chip(Context context) : base(context) { }
    }
}

namespace Google.Android.Material.Tabs
{
    public class TabLayout : HorizontalScrollView
    {
        public TabLayout(Context context) : base(context) { }

        public class Tab : Java.Lang.Object
        {
            /// <summary>
            /// Drops the text in this stub; the real Tab stores it as the tab's label.
            /// </summary>
            public Tab SetText(string text) => this;
        }
    }

    public sealed class TabLayoutMediator : Java.Lang.Object
    {
        public TabLayoutMediator(TabLayout tabLayout, AndroidX.ViewPager2.Widget.ViewPager2 viewPager, ITabConfigurationStrategy tabConfigurationStrategy) { }
        /// <summary>
        /// Does nothing in this stub, so no tabs are created and the strategy is never called; the
        /// Material Attach builds one tab per ViewPager2 page through OnConfigureTab.
        /// </summary>
        public void Attach() { }

        public interface ITabConfigurationStrategy : IJavaObject { void OnConfigureTab(TabLayout.Tab p0, int p1); }
    }
}

namespace Google.Android.Material.BottomSheet
{
    public class BottomSheetBehavior : AndroidX.CoordinatorLayout.Widget.CoordinatorLayout.Behavior
    {
        public const int StateExpanded = 3;
        public const int StateCollapsed = 4;
        public const int StateHalfExpanded = 6;
        /// <summary>
        /// Always gives null here, whereas the Material library returns the behavior attached to
        /// the view and throws if the view is not a CoordinatorLayout child holding a
        /// BottomSheetBehavior.
        /// </summary>
        public static BottomSheetBehavior From(View view) => null;
        public virtual int State { get; set; }
        public virtual int ExpandedOffset { get; set; }
        public virtual float HalfExpandedRatio { get; set; }
        public virtual bool FitToContents { get; set; }
    }
}

namespace Android.Gms.Maps.Model
{
    public sealed class LatLng : Java.Lang.Object
    {
        /// <summary>
        /// Stores both values as given, while the Play services LatLng clamps latitude to -90..90
        /// and wraps longitude into -180..180.
        /// </summary>
        public LatLng(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; }
        public double Longitude { get; }
    }

    public sealed class LatLngBounds : Java.Lang.Object
    {
        public LatLng Center => null;
        public LatLng Northeast => null;
        public LatLng Southwest => null;

        public sealed class Builder : Java.Lang.Object
        {
            public Builder Include(LatLng point) => this;
            /// <summary>
            /// Returns null in this stub; the real Build returns bounds covering every included
            /// point and throws when no point was included.
            /// </summary>
            public LatLngBounds Build() => null;
        }
    }

    public sealed class VisibleRegion : Java.Lang.Object { public LatLngBounds LatLngBounds => null; }
    public sealed class BitmapDescriptor : Java.Lang.Object { }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromBitmap(global::Android.Graphics.Bitmap image) => null;
        public static BitmapDescriptor FromResource(int resourceId) => null;
    }

    public sealed class MarkerOptions : Java.Lang.Object
    {
        public MarkerOptions SetPosition(LatLng latlng) => this;
        public MarkerOptions SetTitle(string title) => this;
        public MarkerOptions SetSnippet(string snippet) => this;
        public MarkerOptions SetIcon(BitmapDescriptor iconDescriptor) => this;
        public MarkerOptions Visible(bool visible) => this;
    }

    public sealed class Marker : Java.Lang.Object
    {
        public string Title { get; set; }
        public LatLng Position { get; set; }
        public void SetIcon(BitmapDescriptor iconDescriptor) { }
        public bool IsInfoWindowShown => false;
        public string Id => null;
        public void ShowInfoWindow() { }
    }

    public sealed class CameraPosition : Java.Lang.Object
    {
        public static Builder InvokeBuilder() => new Builder();
        public sealed class Builder : Java.Lang.Object
        {
            public Builder Target(LatLng location) => this;
            public Builder Zoom(float zoom) => this;
            public CameraPosition Build() => null;
        }
    }
}

namespace Android.Gms.Maps
{
    using Android.Gms.Maps.Model;

    public interface IOnMapReadyCallback : IJavaObject { void OnMapReady(GoogleMap googleMap); }

    public sealed class CameraUpdate : Java.Lang.Object { }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewCameraPosition(CameraPosition cameraPosition) => null;
        public static CameraUpdate NewLatLng(LatLng latLng) => null;
        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) => null;
        public static CameraUpdate NewLatLngBounds(LatLngBounds bounds, int padding) => null;
        public static CameraUpdate ZoomTo(float zoom) => null;
    }

    public sealed class UiSettings : Java.Lang.Object
    {
        public bool MyLocationButtonEnabled { get; set; }
        public bool RotateGesturesEnabled { get; set; }
    }

    public sealed class Projection : Java.Lang.Object
    {
        public VisibleRegion VisibleRegion => null;
        public global::Android.Graphics.Point ToScreenLocation(LatLng location) => null;
        public LatLng FromScreenLocation(global::Android.Graphics.Point point) => null;
    }

    public sealed class GoogleMap : Java.Lang.Object
    {
        public UiSettings UiSettings => null;
        public Projection Projection => null;
        public bool MyLocationEnabled { get; set; }
        public event EventHandler<MarkerClickEventArgs> MarkerClick;
        public event EventHandler<InfoWindowClickEventArgs> InfoWindowClick;
        /// <summary>
        /// Returns null here instead of the added marker, and neither marker event is ever raised
        /// in this stub.
        /// </summary>
        public Marker AddMarker(MarkerOptions options) => null;
        public void Clear() { }
        public void MoveCamera(CameraUpdate update) { }
        public void AnimateCamera(CameraUpdate update) { }
        public void SetOnMarkerClickListener(IOnMarkerClickListener listener) { }
        public void SetOnInfoWindowClickListener(IOnInfoWindowClickListener listener) { }
        public void SetOnCameraIdleListener(IOnCameraIdleListener listener) { }

        public interface IOnMarkerClickListener : IJavaObject { bool OnMarkerClick(Marker marker); }
        public interface IOnInfoWindowClickListener : IJavaObject { void OnInfoWindowClick(Marker marker); }
        public interface IOnCameraIdleListener : IJavaObject { void OnCameraIdle(); }

        public class MarkerClickEventArgs : EventArgs { public Marker Marker => null; public bool Handled { get; set; } }
        public class InfoWindowClickEventArgs : EventArgs { public Marker Marker => null; }
    }

    public class MapView : FrameLayout
    {
        public MapView(Context context) : base(context) { }
        /// <summary>
        /// Never calls the callback here; the real MapView hands the GoogleMap to OnMapReady on the
        /// main thread once the map is ready.
        /// </summary>
        public void GetMapAsync(IOnMapReadyCallback callback) { }
        public void OnCreate(global::Android.OS.Bundle savedInstanceState) { }
        public void OnResume() { }
        public void OnPause() { }
        public void OnDestroy() { }
        public void OnLowMemory() { }
    }
}

namespace Android.Gms.Tasks
{
    public interface IOnSuccessListener : IJavaObject { void OnSuccess(Java.Lang.Object result); }

    public abstract class Task : Java.Lang.Object
    {
        public abstract Task AddOnSuccessListener(IOnSuccessListener listener);
    }
}

namespace Android.Gms.Common.Apis
{
    public static class CommonStatusCodes { public const int Success = 0; }
    public sealed class Statuses : Java.Lang.Object { public int StatusCode => 0; }
}

namespace Android.Gms.Auth.Api.Phone
{
    public abstract class SmsRetrieverClient : Java.Lang.Object { public abstract Android.Gms.Tasks.Task StartSmsRetriever(); }
    public static class SmsRetriever { public static SmsRetrieverClient GetClient(Context context) => null; }
}

namespace Android.Gms.SafetyNet
{
    public static class SafetyNetClass { public static SafetyNetClient GetClient(Context context) => null; }

    public class SafetyNetClient : Java.Lang.Object
    {
        public System.Threading.Tasks.Task<SafetyNetApiRecaptchaTokenResponse> VerifyWithRecaptchaAsync(string siteKey) => null;
    }

    public class SafetyNetApiRecaptchaTokenResponse : Java.Lang.Object { public string TokenResult => null; }
}

namespace Firebase.Messaging
{
    public class FirebaseMessaging : Java.Lang.Object
    {
        public static FirebaseMessaging Instance => null;
        public Android.Gms.Tasks.Task GetToken() => null;
    }

    public class FirebaseMessagingService : global::Android.App.Service
    {
        public virtual void OnNewToken(string token) { }
        public virtual void OnMessageReceived(RemoteMessage message) { }
    }

    public sealed class RemoteMessage : Java.Lang.Object
    {
        public string From => null;
        public System.Collections.Generic.IDictionary<string, string> Data => null;
    }
}

namespace Firebase.Analytics
{
    public sealed class FirebaseAnalytics : Java.Lang.Object
    {
        public static FirebaseAnalytics GetInstance(Context context) => null;
        public void SetAnalyticsCollectionEnabled(bool enabled) { }
        public void LogEvent(string name, Android.OS.Bundle parameters) { }
    }
}
