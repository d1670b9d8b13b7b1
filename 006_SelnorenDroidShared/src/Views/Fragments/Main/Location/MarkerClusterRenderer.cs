/*
 * Draws map markers and clusters for MarkerClusterItem entries. A single item gets one of two
 * preloaded icons, depending on whether its location offers services. Groups of more than ten are
 * drawn as cluster markers. One shared IconGenerator, whose text view is set up once in the
 * constructor, draws every cluster icon. Each cluster render gives it a ClusterMarkerDrawable
 * background built from the total item count and the number of items without services, then draws
 * the cluster size as the text.
 */
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Gms.Maps.Utils.Clustering;
using Android.Gms.Maps.Utils.Clustering.View;
using Android.Gms.Maps.Utils.UI;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using System;
using System.Linq;
using Selnoren.Droid.Shared.Models;
using Selnoren.Droid.Shared.Views.Components;
using MvvmCross.Binding.Extensions;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.Location
{
    public class MarkerClusterRenderer : DefaultClusterRenderer
    {
        /// <summary>
        /// Icon for items whose location has services; items without services get the informational
        /// icon.
        /// </summary>
        private BitmapDescriptor _markerDefault;
        private BitmapDescriptor _markerInformational;
        private IconGenerator _iconGenerator;

        /// <summary>
        /// Used when the runtime wraps an existing Java object; this path leaves the icon fields
        /// and the generator unset.
        /// </summary>
        public MarkerClusterRenderer(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public MarkerClusterRenderer(Context context, GoogleMap map, ClusterManager clusterManager) : base(context, map, clusterManager)
        {
            _markerDefault = BitmapDescriptorFactory.FromBitmap(context.GetBitmapFromDrawable(Resource.Drawable.ic_marker_default));
            _markerInformational = BitmapDescriptorFactory.FromBitmap(context.GetBitmapFromDrawable(Resource.Drawable.ic_marker_informational));

            // The same generator is reused for every cluster icon, so its background is set again
            // before each MakeIcon call.
            _iconGenerator = new IconGenerator(Application.Context);
            SquareTextView squareTextView = new SquareTextView(context);
            squareTextView.SetTextAppearance(Resource.Style.amu_Bubble_TextAppearance_Light);
            // The amu_text id lets IconGenerator find this view and put the icon text into it.
            squareTextView.Id = Resource.Id.amu_text;
            squareTextView.Gravity = GravityFlags.CenterHorizontal;
            squareTextView.SetTextColor(Color.Black);
            squareTextView.SetTypeface(context.GetTypeface(Resource.Font.poppins_medium), TypefaceStyle.Normal);
            squareTextView.SetIncludeFontPadding(false);
            var padding = (int)context.ConvertToPx(10, ComplexUnitType.Dip);
            squareTextView.SetPadding(padding, padding, padding, padding);
            _iconGenerator.SetContentView(squareTextView);
        }

        protected override bool ShouldRenderAsCluster(ICluster cluster)
        {
            // Only groups of 11 or more become a cluster; a group of exactly 10 is drawn as ten
            // separate markers.
            return cluster.Size > 10;
        }

        protected override void OnBeforeClusterItemRendered(Java.Lang.Object item, MarkerOptions markerOptions)
        {
            if (!(item is MarkerClusterItem markerItem))
                return;

            markerOptions.SetTitle(markerItem.Title);
            markerOptions.SetSnippet(markerItem.Snippet);

            markerOptions.SetIcon(markerItem.Model.SimpleLocation.IsLocationWithServices ? _markerDefault : _markerInformational);
        }

        protected override void OnClusterItemRendered(Java.Lang.Object clusterItem, Marker marker)
        {
            if (!(clusterItem is MarkerClusterItem markerItem))
                return;
            // Repeats the icon choice on the placed marker so that it matches the item's current
            // service flag.
            marker.SetIcon(markerItem.Model.SimpleLocation.IsLocationWithServices ? _markerDefault : _markerInformational);
        }

        protected override void OnBeforeClusterRendered(ICluster cluster, MarkerOptions markerOptions)
        {
            // The cast expects every cluster item to be a MarkerClusterItem; 15 items with 4
            // lacking services give ClusterMarkerDrawable(15, 4).
            int count = cluster.Items.Cast<MarkerClusterItem>().Count(x => !x.Model.SimpleLocation.IsLocationWithServices);
            _iconGenerator.SetBackground(new ClusterMarkerDrawable(cluster.Items.Count, count));
            markerOptions.SetIcon(BitmapDescriptorFactory.FromBitmap(_iconGenerator.MakeIcon(cluster.Size.ToString())));
        }

        protected override void OnClusterUpdated(ICluster cluster, Marker marker)
        {
            // Same calculation as for a new cluster, applied when an existing cluster marker's
            // contents change.
            int count = cluster.Items.Cast<MarkerClusterItem>().Count(x => !x.Model.SimpleLocation.IsLocationWithServices);
            _iconGenerator.SetBackground(new ClusterMarkerDrawable(cluster.Items.Count, count));
            marker.SetIcon(BitmapDescriptorFactory.FromBitmap(_iconGenerator.MakeIcon(cluster.Size.ToString())));
        }
    }
}
