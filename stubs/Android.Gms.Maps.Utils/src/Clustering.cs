// Plain stand-in of the Android host (maps-utils: ClusterManager, DefaultClusterRenderer, IconGenerator): compile-only, never runs here.
using System;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;

namespace Android.Gms.Maps.Utils.Clustering
{
    public class ClusterManager : Java.Lang.Object, GoogleMap.IOnCameraIdleListener, GoogleMap.IOnMarkerClickListener, GoogleMap.IOnInfoWindowClickListener
    {
        public ClusterManager(Context context, GoogleMap map) { }
        public View.IClusterRenderer Renderer { get; set; }
        /// <summary>
        /// Always returns true and keeps nothing in this stub, while the maps-utils ClusterManager
        /// stores the item for clustering.
        /// </summary>
        public bool AddItem(IClusterItem item) => true;
        public void ClearItems() { }
        public void Cluster() { }
        public void SetOnClusterClickListener(IOnClusterClickListener listener) { }
        public void SetOnClusterItemClickListener(IOnClusterItemClickListener listener) { }
        public void SetOnClusterItemInfoWindowClickListener(IOnClusterItemInfoWindowClickListener listener) { }
        public void OnCameraIdle() { }
        public bool OnMarkerClick(Marker marker) => false;
        public void OnInfoWindowClick(Marker marker) { }

        public interface IOnClusterClickListener : IJavaObject { bool OnClusterClick(ICluster p0); }
        public interface IOnClusterItemClickListener : IJavaObject { bool OnClusterItemClick(Java.Lang.Object p0); }
        public interface IOnClusterItemInfoWindowClickListener : IJavaObject { void OnClusterItemInfoWindowClick(Java.Lang.Object p0); }
    }
}

namespace Android.Gms.Maps.Utils.Clustering.View
{
    public interface IClusterRenderer : IJavaObject { }

    public class DefaultClusterRenderer : Java.Lang.Object, IClusterRenderer
    {
        public DefaultClusterRenderer(Context context, GoogleMap map, ClusterManager clusterManager) { }
        protected DefaultClusterRenderer(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        /// <summary>
        /// Null for every item here, while the maps-utils renderer returns the marker shown for a
        /// rendered item.
        /// </summary>
        public Marker GetMarker(Java.Lang.Object clusterItem) => null;
        protected virtual bool ShouldRenderAsCluster(ICluster cluster) => false;
        protected virtual void OnBeforeClusterItemRendered(Java.Lang.Object item, MarkerOptions markerOptions) { }
        protected virtual void OnClusterItemRendered(Java.Lang.Object clusterItem, Marker marker) { }
        protected virtual void OnBeforeClusterRendered(ICluster cluster, MarkerOptions markerOptions) { }
        protected virtual void OnClusterUpdated(ICluster cluster, Marker marker) { }
    }
}

namespace Android.Gms.Maps.Utils.UI
{
    public class SquareTextView : Android.Widget.TextView { public SquareTextView(Context context) : base(context) { } }

    public class IconGenerator : Java.Lang.Object
    {
        public IconGenerator(Context context) { }
        public void SetContentView(Android.Views.View contentView) { }
        public void SetBackground(Drawable background) { }
        /// <summary>
        /// Returns null in this stub, while the maps-utils IconGenerator renders its content view
        /// into a bitmap.
        /// </summary>
        public Bitmap MakeIcon(string text) => null;
    }
}
