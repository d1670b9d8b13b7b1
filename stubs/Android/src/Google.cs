// Plain stand-in of the Android host (Google: Material, Flexbox, Play services, Firebase): compile-only, never runs here.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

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
    public static class FlexDirection { public const int Row = 0; public const int Column = 2; }
    public static class FlexWrap { public const int Nowrap = 0; public const int Wrap = 1; }
    public static class JustifyContent { public const int FlexStart = 0; public const int Center = 2; public const int SpaceBetween = 3; }
    public static class AlignSelf { public const int Auto = -1; public const int Center = 2; }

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

namespace Android.Gms.Maps.Model
{
    public sealed class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; }
        public double Longitude { get; }
    }
}
