/*
 * Hosts a Google map inside an MvvmCross fragment, passes the fragment's lifecycle on to the
 * embedded MapView, and draws markers from the view model's MapItems. When the map is ready, it
 * turns on the my-location layer if location permission is granted, wires the marker click
 * handlers and publishes a message carrying this fragment. After that, camera moves and marker
 * refreshes happen only in response to MapDelegateMessageModel messages received through the
 * subscription taken in OnResume. The markers and the map from marker id to LocationModel are
 * rebuilt together, so an info-window tap can find the model behind its marker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Views;
using Android.Widget;
using Google.Android.Material.BottomSheet;
using Selnoren.Core.Messages;
using Selnoren.Core.Models;
using Selnoren.Core.ViewModels.Main.Location.OldFlow.Map;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Plugin.Messenger;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using Xamarin.Essentials;
using Location = Xamarin.Essentials.Location;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.Location.OldFlow.Map
{
    public abstract class BaseMapFragment<T> : BaseFragment<T>, IOnMapReadyCallback where T : BaseMapViewModel
    {
        #region Properties

        protected MapView MapView;
        protected GoogleMap GoogleMap;
        private MvxSubscriptionToken _token;

        public List<LocationModel> MapItems { get; set; }

        #endregion

        #region Events

        public override void OnResume()
        {
            MapView.OnResume();

            // Disposing any earlier token before subscribing again keeps repeated resumes from
            // stacking handlers; the token is also disposed in OnDestroy, while OnPause leaves the
            // subscription in place.
            _token?.Dispose();
            _token = Mvx.IoCProvider.Resolve<IMvxMessenger>().Subscribe<MapDelegateMessageModel>(OnMapDelegateMessageAsync, MvxReference.Weak);

            base.OnResume();
        }

        public override void OnPause()
        {
            MapView.OnPause();

            base.OnPause();
        }

        public override void OnDestroy()
        {
            MapView.OnDestroy();

            _token?.Dispose();

            base.OnDestroy();
        }

        public override void OnLowMemory()
        {
            MapView.OnLowMemory();

            base.OnLowMemory();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            // If the fragment instance outlives its view, the previous MapView is destroyed before
            // being replaced by the one in the new layout.
            MapView?.OnDestroy();

            MapView = view.FindViewById<MapView>(Resource.Id.mv_map);
            MapView.OnCreate(savedInstanceState);
            // OnMapReady is called back later, so GoogleMap stays null until then; the message
            // handlers guard every camera move with a null-conditional call.
            MapView.GetMapAsync(this);

            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var set = CreateBindingSet();

            // The one-way binding only assigns MapItems; markers are redrawn solely when an
            // UpdateMarkers message arrives.
            set.Bind(this).For(x => x.MapItems).To(vm => vm.MapItems).OneWay();

            set.Apply();
        }

        public async void OnMapReady(GoogleMap googleMap)
        {
            GoogleMap = googleMap;

            // Everything after this await, including the click handlers and the init message, runs
            // only after the permission check completes.
            if (await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>() == PermissionStatus.Granted)
            {
                GoogleMap.UiSettings.MyLocationButtonEnabled = true;
                GoogleMap.MyLocationEnabled = true;
            }

            AddMarkerClickEvents();

            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new MapInitMessageModel(this));
        }

        protected virtual async void OnMapDelegateMessageAsync(MapDelegateMessageModel message)
        {
            switch (message.Type)
            {
                case Core.Enums.MapDelegateType.Pan:
                    var location = new LatLng(message.Latitude, message.Longitude);

                    var build = CameraPosition.InvokeBuilder();
                    build.Target(location);
                    // Pan and CurrentLocation both centre the camera at a fixed zoom of 12.
                    build.Zoom(12);

                    var camera = CameraUpdateFactory.NewCameraPosition(build.Build());

                    GoogleMap?.MoveCamera(camera);

                    break;

                case Core.Enums.MapDelegateType.Zoom:
                    try
                    {
                        // The bounds builder needs at least one point, so an empty marker list
                        // leaves the camera as it is; a single marker gives bounds of one point.
                        if (Markers.Any())
                        {
                            var builder = new LatLngBounds.Builder();

                            Markers.ForEach(x => builder.Include(x.Position));

                            // The padding is 100 converted by ConvertToPx; an exception from this
                            // call, such as the map not yet being laid out, is swallowed and the
                            // camera does not move.
                            var boundsCamera = CameraUpdateFactory.NewLatLngBounds(builder.Build(), (int)Context.ConvertToPx(100));

                            GoogleMap?.MoveCamera(boundsCamera);
                        }
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                    break;

                case Core.Enums.MapDelegateType.UpdateMarkers:
                    SetMarkers();
                    break;

                case Core.Enums.MapDelegateType.CurrentLocation:
                    try
                    {
                        // If no last location is known, the property access on the next line
                        // throws, the catch swallows it, and the camera stays put.
                        var lastLocation = await Geolocation.GetLastKnownLocationAsync();

                        var mapsLocation = new LatLng(lastLocation.Latitude, lastLocation.Longitude);

                        var locationBuild = CameraPosition.InvokeBuilder();
                        locationBuild.Target(mapsLocation);
                        locationBuild.Zoom(12);

                        var locationCamera = CameraUpdateFactory.NewCameraPosition(locationBuild.Build());

                        GoogleMap?.MoveCamera(locationCamera);
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                    break;
            }
        }

        #endregion

        #region Support

        /// <summary>
        /// Keyed by the map's marker Id, so info-window clicks can be mapped back to the item that
        /// produced the marker.
        /// </summary>
        private readonly Dictionary<string, LocationModel> MarkerIDs = new();

        private readonly List<Marker> Markers = new();

        private void AddMarkerClickEvents()
        {
            GoogleMap.MarkerClick += (sender, e) =>
            {
                // Marking the click handled stops the map's default handling, so only the info
                // window is shown.
                e.Handled = true;
                e.Marker.ShowInfoWindow();
            };

            GoogleMap.InfoWindowClick += (sender, e) =>
            {
                // An id with no entry is ignored, so a tap on an unknown marker does nothing.
                if (MarkerIDs.TryGetValue(e.Marker.Id, out var locationModel))
                    ViewModel.LocationSelectedCommand?.Execute(locationModel);
            };
        }

        private void SetMarkers()
        {
            if (GoogleMap != null && MapItems != null)
            {
                // One descriptor is shared by every marker in this pass.
                var bitmap = BitmapDescriptorFactory.FromResource(Resource.Drawable.map_marker);

                MarkerIDs.Clear();
                Markers.Clear();
                // The map and both collections are cleared together, so no stale marker id can
                // resolve to an old model.
                GoogleMap.Clear();

                MapItems.ForEach(x =>
                {
                    // Items without a location get no marker, so Markers can hold fewer entries
                    // than MapItems.
                    if (x.Location != null)
                    {
                        var markerOptions = new MarkerOptions();
                        markerOptions.SetPosition(new LatLng(x.Location.Latitude, x.Location.Longitude));
                        markerOptions.SetTitle(x.TopLevelName);
                        markerOptions.SetSnippet(x.Name);
                        markerOptions.Visible(true);
                        markerOptions.SetIcon(bitmap);

                        var marker = GoogleMap.AddMarker(markerOptions);

                        MarkerIDs.Add(marker.Id, x);
                        Markers.Add(marker);
                    }
                });
            }
        }

        #endregion
    }
}
