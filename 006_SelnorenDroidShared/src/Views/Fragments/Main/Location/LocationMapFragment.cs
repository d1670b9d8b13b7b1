/*
 * Shows a Google map of locations with a bottom sheet that holds a search field, filter tabs, a
 * result list, a sliding detail view and a fullscreen photo viewer. Most view-model state reaches
 * the screen through MvvmCross bindings to write-only bool properties, whose setters run
 * animations, page switches or adapter refreshes. Map actions arrive as MapDelegateMessageModel
 * messages, subscribed in OnResume and handled only once OnMapReady has stored the GoogleMap.
 * OnMapReady also makes the cluster manager the map's camera, marker and info-window listener.
 * Marker items are kept in a dictionary keyed by ExternalId so later messages can find a
 * location's marker, and MapView lifecycle calls are forwarded from the fragment's own lifecycle
 * methods.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Animation;
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Gms.Maps.Utils.Clustering;
using Android.Gms.Maps.Utils.Clustering.View;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Widget;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager2.Widget;
using Selnoren.Droid.Shared.Adapters;
using Selnoren.Droid.Shared.Adapters.DefinitionV2;
using Selnoren.Droid.Shared.Adapters.Recycler;
using Selnoren.Droid.Shared.Converters;
using Selnoren.Droid.Shared.Extensions;
using Selnoren.Droid.Shared.Models;
using Selnoren.Core.Enums;
using Selnoren.Core.Messages;
using Selnoren.Core.Models;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.Location;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using Syretia.BuildingBlocks.Mobile.Droid.Keyboard;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;
using Syretia.BuildingBlocks.Mobile.Droid.Recyclerview.ItemDecorations;
using Syretia.BuildingBlocks.Mobile.Droid.Views;
using Xamarin.Essentials;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using Fragment = AndroidX.Fragment.App.Fragment;
using Math = System.Math;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.IoC;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Plugin.Messenger;
using Google.Android.Material.BottomSheet;
using Google.Android.Material.Button;
using Google.Android.Material.TextField;
using Google.Android.Material.Tabs;
using ExpandableFrameLayout = Syretia.BuildingBlocks.Mobile.Droid.Views.ExpandableFrameLayout;
using ClusterManager = Android.Gms.Maps.Utils.Clustering.ClusterManager;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.Location
{
    /// <summary>
    /// Registers the fragment as the TabLocations bottom-navigation tab, hosted by MainViewModel in
    /// the cntContent container.
    /// </summary>
    [BottomNavigationPresentationAttribute("TabLocations", "tab_locations", typeof(MainViewModel), "cntContent", false)]
    public class LocationMapFragment : BaseFragment<LocationMapViewModel>, IOnMapReadyCallback,
        ClusterManager.IOnClusterClickListener, ClusterManager.IOnClusterItemInfoWindowClickListener,
        ClusterManager.IOnClusterItemClickListener, IObserver
    {
        /// <summary>
        /// Expanded without animation each time the detail view is shown.
        /// </summary>
        private ExpandableFrameLayout _cntHideable;
        private View _cntDetail;
        private ViewPager2 _vp2Detail;
        /// <summary>
        /// Kept so show-more messages can ask it to recalculate the detail page height.
        /// </summary>
        private LocationDetailTabPageTransformer _vp2DetailPageTransformer;
        private LocationDetailPagerAdapter _locationDetailPagerAdapter;
        private MapView _mapView;
        /// <summary>
        /// Null until OnMapReady runs; the search-area handler and the message handler return early
        /// while it is null.
        /// </summary>
        private GoogleMap _googleMap;
        /// <summary>
        /// Disposed and replaced on every OnResume, so repeated resumes leave only one map
        /// subscription active.
        /// </summary>
        private MvxSubscriptionToken _mapMvxSubscriptionToken;

        // PhotoViewer
        private MvxSubscriptionToken _showMoreTextSubscriptionToken;

        private View _cntFilters;
        private View _standardBottomSheet;
        private View _cntPhoto;

        private MvxRecyclerView _mvxLocations;
        private RecyclerView _mvxBigPhoto;
        private BigPhotoAdapter _bigPhotoAdapter;

        private BottomSheetBehavior _behavior;
        /// <summary>
        /// Set from the top of the window's visible frame on API 23 and above, and 0 otherwise; the
        /// GPS zoom subtracts it from the map height.
        /// </summary>
        private float _statusBarHeight;
        private NestedScrollView _nsvScrollView;
        private KeyboardTrigger _keyboardTrigger;
        private TextInputEditText _tietSearch;
        private ClusterManager _clusterManager;
        private MarkerClusterRenderer _markerClusterRenderer;
        /// <summary>
        /// Filled only by InitializeAnnotations. Add throws on a duplicate ExternalId; the outer
        /// catch then stops the loop, so later locations get no marker and Cluster is not called.
        /// </summary>
        private readonly Dictionary<string, MarkerClusterItem> _markers = new Dictionary<string, MarkerClusterItem>();

        /// <summary>
        /// The getter always returns false; the property only serves as a binding target, and every
        /// value pushed to it runs AnimateDetailView.
        /// </summary>
        public bool LocationDetailVisible
        {
            get => false;
            set => AnimateDetailView(value);
        }

        /// <summary>
        /// True switches the detail pager to page index 1; false is ignored, so the current page
        /// stays.
        /// </summary>
        public bool FacilitiesVisible
        {
            get => false;
            set
            {
                if (!value)
                    return;

                _vp2Detail.SetCurrentItem(1, true);
            }
        }

        /// <summary>
        /// Page index 2 exists only when AnimateDetailView set the adapter to 3 pages, which
        /// happens when IsLocationWithServices is true.
        /// </summary>
        public bool ServicesViewVisible
        {
            get => false;
            set
            {
                if (!value)
                    return;

                _vp2Detail.SetCurrentItem(2, true);
            }
        }

        /// <summary>
        /// Called from OnViewCreated before set.Apply, so the detail bindings added here are
        /// applied together with the fragment's other bindings.
        /// </summary>
        private void SetupDetailView(View view,
            MvxFluentBindingDescriptionSet<IMvxFragmentView<LocationMapViewModel>, LocationMapViewModel> set)
        {
            _cntDetail = view.FindViewById(Resource.Id.cntDetail);
            _nsvScrollView = view.FindViewById<NestedScrollView>(Resource.Id.nsvScrollView);
            _cntHideable = view.FindViewById<ExpandableFrameLayout>(Resource.Id.cntHideable);
            _vp2Detail = view.FindViewById<ViewPager2>(Resource.Id.vp2Detail);
            _vp2Detail.RegisterOnPageChangeCallback(new LocationDetailPageChange(view));

            // A limit of 3 keeps every detail page created while the pager is showing.
            _vp2Detail.OffscreenPageLimit = 3;
            _vp2DetailPageTransformer = new LocationDetailTabPageTransformer(_vp2Detail);
            _vp2Detail.SetPageTransformer(_vp2DetailPageTransformer);

            _locationDetailPagerAdapter = new LocationDetailPagerAdapter((IMvxAndroidBindingContext)BindingContext, ViewModel);
            _vp2Detail.Adapter = _locationDetailPagerAdapter;
            var tabStrategy = new LocationTabDetailMediatorStrategy(ViewModel);
            var mediator = new TabLayoutMediator(view.FindViewById<TabLayout>(Resource.Id.tlDetailTabs), _vp2Detail,
                tabStrategy);
            mediator.Attach();

            // The first child of a ViewPager2 is its internal RecyclerView; turning off its nested
            // scrolling leaves vertical scrolling to the outer NestedScrollView.
            _vp2Detail.GetChildAt(0).NestedScrollingEnabled = false;

            // LocationPhotos
            var mvxPictures = view.FindViewById<MvxRecyclerView>(Resource.Id.mvxSmallPictures);
            mvxPictures.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Horizontal, false));
            // 15 dp is converted to pixels, the unit the spacing decoration uses.
            mvxPictures.AddItemDecoration(new SpaceBetweenItemDecoration((int)Context.ConvertToPx(15f, ComplexUnitType.Dip)));
            var smallLocationPhotoAdapter = new SmallLocationPhotoAdapter((IMvxAndroidBindingContext)BindingContext);
            mvxPictures.Adapter = smallLocationPhotoAdapter;

            // These properties are only written by the binding, so the view model's values drive
            // the pager and photo viewer.
            set.Bind(this).For(x => x.LocationDetailVisible).To(x => x.LocationDetailVisible);
            set.Bind(this).For(x => x.FacilitiesVisible).To(x => x.FacilitiesVisible);
            set.Bind(this).For(x => x.PhotoViewerVisible).To(x => x.PhotosVisible);
            set.Bind(this).For(x => x.ServicesViewVisible).To(x => x.ServicesViewVisible);
            set.Bind(view.FindViewById(Resource.Id.ivLogo)).For(x => x.BindVisible())
                .To(x => x.IsLocationWithServices);
            set.Bind(smallLocationPhotoAdapter).For(x => x.ItemsSource).To(x => x.PhotoModels);
            var btnRoute = view.FindViewById<MaterialButton>(Resource.Id.btnRoute);
            set.Bind(btnRoute).For(x => x.Text).To(x => x.RouteLabel);
            set.Bind((TextView)btnRoute).For(x => x.BindClick()).To(x => x.RouteCommand);

            var btnBook = view.FindViewById<MaterialButton>(Resource.Id.btnBook);
            set.Bind((TextView)btnBook).For(x => x.Text).To(x => x.BookingLabel);
            set.Bind((TextView)btnBook).For(x => x.BindClick()).To(x => x.BookingCommand);
            set.Bind(btnBook).For(x => x.BindVisible()).To(x => x.BookingButtonVisible);
        }

        /// <summary>
        /// Show path: hides the keyboard, moves nested scrolling from the list to the detail,
        /// resets scroll and page, sets the page count and slides the detail scroll view in. Hide
        /// path: reverses the nested scrolling and slides it out. Any exception is printed and the
        /// view is left as it was.
        /// </summary>
        private void AnimateDetailView(bool show)
        {
            try
            {
                // The screen width in pixels is used as the off-screen x position for the slide.
                var width = (float)DeviceDisplay.MainDisplayInfo.Width;
                if (show)
                {
                    KeyboardHelper.HideKeyboard();
                    _mvxLocations.NestedScrollingEnabled = false;
                    _cntDetail.NestedScrollingEnabled = true;
                    _nsvScrollView.ScrollTo(0, 0);
                    _vp2Detail.SetCurrentItem(0, true);
                    _cntHideable.Expand(false);
                    // Three pages when the location has services, otherwise two;
                    // NotifyDataSetChanged makes the pager pick up the new count.
                    _locationDetailPagerAdapter.TotalItems = ViewModel.IsLocationWithServices ? 3 : 2;
                    _locationDetailPagerAdapter.NotifyDataSetChanged();
                    // Start and end handlers are attached before Start, so the detail becomes
                    // visible when the slide begins and the list is hidden only after it ends.
                    var animator = _nsvScrollView.SetXPosition(width, 0f);
                    animator.AnimationStart += (s, e) => { _nsvScrollView.Visibility = ViewStates.Visible; };
                    animator.AnimationEnd += (s, e) => {
                        _mvxLocations.Visibility = ViewStates.Gone;
                        _standardBottomSheet?.RequestLayout();
                        // A collapsed sheet is raised to half height so the detail that just slid
                        // in can be seen.
                        if (_behavior.State == BottomSheetBehavior.StateCollapsed)
                        {
                            _behavior.State = BottomSheetBehavior.StateHalfExpanded;
                        }
                    };

                    animator.Start();
                    return;
                }

                // Hide path: the list is shown as soon as the slide starts, and the detail is
                // hidden when it finishes.
                _mvxLocations.NestedScrollingEnabled = true;
                _cntDetail.NestedScrollingEnabled = false;
                var animator2 = _nsvScrollView.SetXPosition(0f, width);
                animator2.AnimationStart += (s, e) => { _mvxLocations.Visibility = ViewStates.Visible; };
                animator2.AnimationEnd += (s, e) => {
                    _nsvScrollView.Visibility = ViewStates.Gone;
                    _standardBottomSheet?.RequestLayout();
                };
                animator2.Start();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// When the first child of the detail pager is its RecyclerView, the height is taken from
        /// that list's first child; otherwise the pager's first child is passed as is.
        /// </summary>
        private void OnShowMoreTextDelegateMessageAsync(ShowMoreTextViewMessageModel message)
        {
            if (_vp2Detail?.GetChildAt(0) is RecyclerView recyclerView)
            {
                _vp2DetailPageTransformer?.CalculateHeight(recyclerView.GetChildAt(0));
                return;
            }

            _vp2DetailPageTransformer?.CalculateHeight(_vp2Detail?.GetChildAt(0));
        }

        protected override int FragmentLayoutId => Resource.Layout.fragment_location;

        /// <summary>
        /// True slides the filter panel up and false slides it down; the getter always returns
        /// false.
        /// </summary>
        public bool FilterVisible
        {
            get => false;

            set
            {
                if (value)
                {
                    _cntFilters.SlideUp();
                    return;
                }

                _cntFilters.SlideDown();
            }
        }

        /// <summary>
        /// False hides the photo container. True is ignored until OnViewCreated has created the
        /// adapter, and otherwise loads every photo into a repeating scroller.
        /// </summary>
        public bool PhotoViewerVisible
        {
            get => false;
            set
            {
                if (!value)
                {
                    _cntPhoto.Visibility = ViewStates.Gone;
                    return;
                }

                if (_bigPhotoAdapter == null)
                {
                    return;
                }

                _bigPhotoAdapter.Items = ViewModel.PhotoModels;
                _bigPhotoAdapter.IsSingle = false;
                _bigPhotoAdapter.NotifyDataSetChanged();
                _cntPhoto.Visibility = ViewStates.Visible;
                _mvxBigPhoto.Post(() =>
                {
                    // The adapter appears to repeat its items so the list can scroll both ways;
                    // starting near int.MaxValue / 2 leaves room on each side, and adding
                    // SelectedPhotoIndex lands on the chosen photo because that midpoint is rounded
                    // down to a multiple of the photo count. Posting waits until the new items are laid out.
                    var start = int.MaxValue / 2;
                    // With no photos the rounding is skipped. With 4 photos: 1073741823 % 4 = 3,
                    // so start becomes 1073741820, and SelectedPhotoIndex 2 scrolls to 1073741822.
                    var count = ViewModel.PhotoModels?.Count ?? 0;
                    if (count > 0)
                    {
                        start -= start % count;
                    }
                    _mvxBigPhoto.ScrollToPosition(start + ViewModel.SelectedPhotoIndex);
                });
            }
        }

        /// <summary>
        /// Shows the view model's single map photo with IsSingle set to true. Unlike the gallery,
        /// it sets no scroll position.
        /// </summary>
        public bool MapPhotoViewerVisible
        {
            get => false;
            set
            {
                if (!value)
                {
                    _cntPhoto.Visibility = ViewStates.Gone;
                    return;
                }

                if (_bigPhotoAdapter == null)
                {
                    return;
                }

                _bigPhotoAdapter.Items = new List<PhotoModel>() { ViewModel.MapPhotoModel };
                _bigPhotoAdapter.IsSingle = true;
                _bigPhotoAdapter.NotifyDataSetChanged();
                _cntPhoto.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Fullscreen is applied here and again in OnResume.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Activity?.SetFullscreen();
        }

        /// <summary>
        /// A new KeyboardTrigger is created on each resume, with this fragment as both lifecycle
        /// owner and observer; OnPause removes the observer.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            _keyboardTrigger = new KeyboardTrigger(Activity);
            _keyboardTrigger.Observe(this, this);
            // Each existing token is disposed before subscribing again, so repeated resumes do not
            // stack handlers.
            var messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
            _mapMvxSubscriptionToken?.Dispose();
            _mapMvxSubscriptionToken =
                messenger.Subscribe<MapDelegateMessageModel>(OnMapDelegateMessageAsync);

            // PhotoViewer
            _showMoreTextSubscriptionToken?.Dispose();
            _showMoreTextSubscriptionToken =
                messenger.Subscribe<ShowMoreTextViewMessageModel>(OnShowMoreTextDelegateMessageAsync);

            // AdjustPan pans the window for the keyboard instead of resizing the map layout.
            Activity.Window?.SetSoftInputMode(SoftInput.AdjustPan);
            _mapView?.OnResume();
            Activity?.SetFullscreen();
        }

        public override void OnPause()
        {
            _mapView?.OnPause();
            _keyboardTrigger?.RemoveObserver(this);
            base.OnPause();
        }

        /// <summary>
        /// The message tokens are disposed only here, not in OnPause, so map and show-more messages
        /// are still handled while the fragment is paused.
        /// </summary>
        public override void OnDestroy()
        {
            _mapView?.OnDestroy();
            _mapMvxSubscriptionToken?.Dispose();
            _showMoreTextSubscriptionToken?.Dispose(); // PhotoViewer
            base.OnDestroy();
        }

        public override void OnLowMemory()
        {
            _mapView?.OnLowMemory();
            base.OnLowMemory();
        }

        /// <summary>
        /// Any MapView from an earlier view is destroyed before the new one is found. GetMapAsync
        /// later calls OnMapReady, which is what enables all map features.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            _mapView?.OnDestroy();
            _mapView = view.FindViewById<MapView>(Resource.Id.mapView);
            _mapView.OnCreate(savedInstanceState);
            _mapView.GetMapAsync(this);
            return view;
        }

        /// <summary>
        /// Finds the views, configures the bottom sheet, search, filters, location list and photo
        /// viewer, and creates the binding set. SetupDetailView adds to that set before it is
        /// applied.
        /// </summary>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            _cntFilters = view.FindViewById(Resource.Id.cntFilters);
            _standardBottomSheet = view.FindViewById(Resource.Id.standardBottomSheet);
            _behavior = BottomSheetBehavior.From(_standardBottomSheet);
            // With FitToContents false the sheet uses its half-expanded state, here half the
            // height. The 30 dp expanded offset is replaced on API 23+ by the status bar height
            // plus 10 dp.
            _behavior.HalfExpandedRatio = 0.5f;
            _behavior.ExpandedOffset = (int)Context.ConvertToPx(30f, ComplexUnitType.Dip);
            _behavior.FitToContents = false;

            // Search
            _tietSearch = view.FindViewById<TextInputEditText>(Resource.Id.tietSearch);
            // Runs on both gaining and losing focus and expands the sheet if it is not already
            // expanded.
            _tietSearch.FocusChange += (s, e) => {
                if (_behavior.State == BottomSheetBehavior.StateExpanded)
                {
                    return;
                }
                _behavior.State = BottomSheetBehavior.StateExpanded;
            };

            // Filters
            var vp2Filters = view.FindViewById<ViewPager2>(Resource.Id.vp2Filters);
            // A limit of 3 keeps every filter page created.
            vp2Filters.OffscreenPageLimit = 3;
            vp2Filters.Adapter = new LocationFilterPagerAdapter((IMvxAndroidBindingContext)BindingContext, ViewModel);
            var tabStrategy = new LocationTabFilterMediatorStrategy(ViewModel);
            var mediator = new TabLayoutMediator(view.FindViewById<TabLayout>(Resource.Id.tlTabs), vp2Filters,
                tabStrategy);
            mediator.Attach();

            // Locations
            _mvxLocations = view.FindViewById<MvxRecyclerView>(Resource.Id.mvxLocations);
            _mvxLocations.AddItemDecoration(new DividerItemDecoration(Context, DividerItemDecoration.Vertical));
            var searchLocationsDefinitionAdapter =
                new SearchLocationsDefinitionAdapter((IMvxAndroidBindingContext)BindingContext, ViewModel);
            _mvxLocations.Adapter = searchLocationsDefinitionAdapter;

            // PhotoViewer
            var tvBigPhotoCount = view.FindViewById<TextView>(Resource.Id.tvBigPhotoCount);
            _cntPhoto = view.FindViewById(Resource.Id.cntPhoto);
            _mvxBigPhoto = view.FindViewById<RecyclerView>(Resource.Id.mvxBigPhoto);
            _bigPhotoAdapter = new BigPhotoAdapter(ViewModel);
            _mvxBigPhoto.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Horizontal, false));
            // The snap helper stops scrolling on one whole photo per swipe.
            new PagerSnapHelper().AttachToRecyclerView(_mvxBigPhoto);
            _mvxBigPhoto.SetAdapter(_bigPhotoAdapter);
            // Updates the counter text after each scroll; the map photo viewer shows no counter.
            _mvxBigPhoto.ScrollChange += (sender, args) => {
                if (ViewModel.MapPhotoViewerVisible)
                {
                    tvBigPhotoCount.Text = null;
                    return;
                }
                // Returns -1 while no photo is fully visible, for example mid-swipe, and the
                // previous text is then kept.
                var topPosition = ((LinearLayoutManager)_mvxBigPhoto.GetLayoutManager()).FindFirstCompletelyVisibleItemPosition();
                if (topPosition == -1)
                {
                    return;
                }
                // Positions repeat every PhotoModels.Count items. With 4 photos, position
                // 1073741822 gives 1073741822 % 4 + 1 = 3, shown as "3/4".
                tvBigPhotoCount.Text = $"{topPosition % ViewModel.PhotoModels.Count + 1}/{ViewModel.PhotoModels.Count}";
            };

            // Bindings added to this set take effect only when Apply runs after SetupDetailView.
            var set = CreateBindingSet();
            set.Bind(this).For(x => x.FilterVisible).To(x => x.FilterVisible);
            set.Bind(this).For(x => x.PhotoViewerVisible).To(x => x.PhotoViewerVisible);
            set.Bind(this).For(x => x.MapPhotoViewerVisible).To(x => x.MapPhotoViewerVisible);
            set.Bind(_tietSearch).For(x => x.Text).To(x => x.SearchTerm);
            set.Bind(_tietSearch).For(x => x.Hint).To(x => x.SearchPlaceHolder);
            set.Bind(searchLocationsDefinitionAdapter).For(x => x.ItemsSource).To(x => x.SearchLocations);

            var btnMyLocation = view.FindViewById<MaterialButton>(Resource.Id.btnMyLocation);
            set.Bind(btnMyLocation).For(x => x.BindClick()).To(x => x.GoOwnLocationCommand);
            var btnSearchArea = view.FindViewById<MaterialButton>(Resource.Id.btnSearchArea);
            btnSearchArea.Click += BtnSearchAreaOnClick;
            set.Bind(btnSearchArea).For(x => x.Text).To(x => x.SearchInAreaLabel);
            set.Bind(view.FindViewById<TextView>(Resource.Id.tvFilterLabel)).For(x => x.Text).To(x => x.FilterLabel);
            set.Bind(view.FindViewById(Resource.Id.cntFilterHeader)).For(x => x.BindClick())
                .To(x => x.OpenCloseFilterCommand);
            set.Bind(view.FindViewById(Resource.Id.ivBackArrow)).For(x => x.BindClick()).To(x => x.BackCommand);
            set.Bind(view.FindViewById<TextView>(Resource.Id.tvLocationName)).For(x => x.Text)
                .To(x => x.LocationDetail.Name);
            set.Bind(view.FindViewById<TextView>(Resource.Id.tvCity)).For(x => x.Text).To(x => x.CityCountry);

            // DetailHeader
            set.Bind(view.FindViewById(Resource.Id.cntDetailHeader)).For(x => x.BindVisible())
                .To(x => x.LocationDetailVisible);
            // The search field is hidden while the detail view is shown, through the inverted
            // boolean.
            set.Bind(view.FindViewById(Resource.Id.tilSearch)).For(x => x.BindVisible()).To(x => x.LocationDetailVisible)
                .WithConversion<InvertBoolConverter>();

            // PhotoViewerHeader
            set.Bind(view.FindViewById(Resource.Id.ivClosePhoto)).For(x => x.BindClick())
                .To(x => x.HideFullscreenPhotoCommand);

            // Must run before Apply so that the detail bindings take effect with the rest.
            SetupDetailView(view, set);
            set.Apply();

            // On API 23 and above the status bar height is measured after layout; Post delays the
            // work until the window's visible frame is known.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                view.Post(() => {
                    try
                    {
                        var rectangle = new Rect();
                        Window window = Activity.Window;
                        window?.DecorView.GetWindowVisibleDisplayFrame(rectangle);

                        // The top of the visible frame is the status bar height in pixels. It
                        // sizes both spacers, lowers the expanded sheet and pushes the location
                        // button down.
                        _statusBarHeight = rectangle.Top;
                        _behavior.ExpandedOffset =
                            (int)(_statusBarHeight + Context.ConvertToPx(10f, ComplexUnitType.Dip));
                        var vStatusBarSpacer = view.FindViewById(Resource.Id.vStatusBarSpacer);
                        if (vStatusBarSpacer != null && vStatusBarSpacer.LayoutParameters != null)
                        {
                            vStatusBarSpacer.LayoutParameters.Height = rectangle.Top;
                            vStatusBarSpacer.RequestLayout();
                        }

                        var vPhotoStatusBarSpacer = view.FindViewById(Resource.Id.vPhotoStatusBarSpacer);
                        if (vPhotoStatusBarSpacer != null && vPhotoStatusBarSpacer.LayoutParameters != null)
                        {
                            vPhotoStatusBarSpacer.LayoutParameters.Height = rectangle.Top;
                            vPhotoStatusBarSpacer.RequestLayout();
                        }

                        // Adds the status bar height to the button's current top margin.
                        btnMyLocation.UpdateMargins(top: btnMyLocation.GetTopMargin() + rectangle.Top);
                    }
                    catch (Exception exception)
                    {
                        Console.WriteLine(exception);
                    }
                });
            }
        }

        /// <summary>
        /// Passes the center, north-east and south-west corners of the visible map bounds to
        /// SearchInAreaCommand. It does nothing before the map is ready, and the SearchArea message
        /// calls it with null arguments.
        /// </summary>
        private void BtnSearchAreaOnClick(object sender, EventArgs e)
        {
            if (_googleMap == null) return;
            ViewModel.SearchInAreaCommand.Execute(new SearchInAreaParam(
                new SearchInAreaParam.LatLng(_googleMap.Projection.VisibleRegion.LatLngBounds.Center.Latitude, _googleMap.Projection.VisibleRegion.LatLngBounds.Center.Longitude),
                new SearchInAreaParam.LatLng(_googleMap.Projection.VisibleRegion.LatLngBounds.Northeast.Latitude, _googleMap.Projection.VisibleRegion.LatLngBounds.Northeast.Longitude),
                new SearchInAreaParam.LatLng(_googleMap.Projection.VisibleRegion.LatLngBounds.Southwest.Latitude, _googleMap.Projection.VisibleRegion.LatLngBounds.Southwest.Longitude)
            ));
        }

        /// <summary>
        /// The map is stored first so message handlers can use it, and rotation gestures are turned
        /// off. The published MapInitMessageModel carries this fragment.
        /// </summary>
        public void OnMapReady(GoogleMap googleMap)
        {
            _googleMap = googleMap;
            _googleMap.UiSettings.RotateGesturesEnabled = false;
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new MapInitMessageModel(this));

            _clusterManager = new ClusterManager(Context, googleMap);
            _markerClusterRenderer = new MarkerClusterRenderer(Context, googleMap, _clusterManager);
            _clusterManager.Renderer = _markerClusterRenderer;

            // The cluster manager receives camera-idle and marker events, re-clusters when the
            // camera stops, and forwards clicks to the listeners registered below.
            _googleMap.SetOnCameraIdleListener(_clusterManager);
            _googleMap.SetOnMarkerClickListener(_clusterManager);
            _googleMap.SetOnInfoWindowClickListener(_clusterManager);
            _clusterManager.SetOnClusterClickListener(this);
            _clusterManager.SetOnClusterItemClickListener(this);
            _clusterManager.SetOnClusterItemInfoWindowClickListener(this);
        }

        /// <summary>
        /// Handles each map message type. It returns early until both the map and the map view
        /// exist, and prints any exception so none escapes this async void method.
        /// </summary>
        protected virtual async void OnMapDelegateMessageAsync(MapDelegateMessageModel message)
        {
            try
            {
                if (_googleMap == null || _mapView == null)
                {
                    return;
                }

                switch (message.Type)
                {
                    case MapDelegateType.ZoomInToLocationWithGps:
                        // The zoom is set to 16 first so the projection reflects the final zoom.
                        // The camera is then centered a third of a height below the location,
                        // placing the location above the bottom sheet. With a 1600 px usable
                        // height the shift is 1600 / 3.2 = 500 px.
                        var height = (int)(_mapView.Height - _statusBarHeight);
                        _googleMap.MoveCamera(CameraUpdateFactory.ZoomTo(16));
                        var projection = _googleMap.Projection;
                        var maxLatLongLocation = new LatLng(message.Latitude, message.Longitude);
                        var point = projection.ToScreenLocation(maxLatLongLocation);

                        var newPoint = new Point(point.X, point.Y + (int)(height / 3.2));
                        LatLng latLng = projection.FromScreenLocation(newPoint);
                        _googleMap?.MoveCamera(CameraUpdateFactory.NewLatLng(latLng));
                        // Opens the location's info window if its marker is currently drawn and
                        // the window is not already open; unknown ids are ignored.
                        if (_markers.TryGetValue(message.LocationModel.SimpleLocation.ExternalId,
                            out var item))
                        {
                            var marker = _markerClusterRenderer?.GetMarker(item);
                            if (marker != null && !marker.IsInfoWindowShown)
                            {
                                marker.ShowInfoWindow();
                            }
                        }

                        break;
                    case MapDelegateType.CenterUserLocation:
                        // With no last known location the camera is left unchanged.
                        var location = await Geolocation.GetLastKnownLocationAsync();
                        if (location == null)
                        {
                            return;
                        }

                        var update = CameraUpdateFactory.NewLatLngZoom(
                            new LatLng(location.Latitude, location.Longitude),
                            (float)message.AndroidZoomLevel);
                        // Either animate or jump to the zoom level given in the message, as it
                        // requests.
                        if (message.AnimateZoom)
                        {
                            _googleMap.AnimateCamera(update);
                            return;
                        }

                        _googleMap.MoveCamera(update);
                        break;
                    case MapDelegateType.InitializeAnnotations:
                        // Removes every marker and the old cluster items, waits 100 ms, then
                        // builds one cluster item per location that has coordinates.
                        _googleMap?.Clear();
                        _markers.Clear();
                        _clusterManager?.ClearItems();
                        await Task.Delay(100);
                        foreach (var locationModel in ViewModel.Locations)
                        {
                            // Locations without coordinates get no marker and no dictionary entry,
                            // so ZoomInToLocationWithGps for them finds no info window to open.
                            if (locationModel.Location == null)
                            {
                                continue;
                            }

                            var clusterItem = new MarkerClusterItem(locationModel);
                            _clusterManager?.AddItem(clusterItem);
                            _markers.Add(locationModel.SimpleLocation.ExternalId, clusterItem);
                        }

                        // Re-clusters once after all items are added, so markers are drawn in a
                        // single pass.
                        _clusterManager?.Cluster();
                        break;
                    case MapDelegateType.SearchArea:
                        BtnSearchAreaOnClick(null, null);
                        break;
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
            }
        }

        /// <summary>
        /// Back first closes any fullscreen photo viewer and then the detail view. Returning false
        /// leaves back handling to the caller when neither is open.
        /// </summary>
        public override bool OnBackPressed()
        {
            if (ViewModel.MapPhotoViewerVisible || ViewModel.PhotoViewerVisible)
            {
                ViewModel.HideFullscreenPhotoCommand.Execute();
                return true;
            }

            if (ViewModel.LocationDetailVisible)
            {
                ViewModel.BackCommand.Execute();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Any keyboard status other than the initial one clears the search field's focus.
        /// </summary>
        public void OnChanged(Java.Lang.Object p0)
        {
            if (p0 is KeyboardTrigger.KeyboardTriggerValue value &&
                value.Status != KeyboardTrigger.StatusEnum.InitialKeyboardStatus)
            {
                _tietSearch?.ClearFocus();
            }
        }

        /// <summary>
        /// Animates the camera to fit every item of the tapped cluster with 100 px padding.
        /// Returning true marks the click as handled, and a failing camera update is printed
        /// instead of thrown.
        /// </summary>
        public bool OnClusterClick(ICluster p0)
        {
            var builder = new LatLngBounds.Builder();
            foreach (IClusterItem item in p0.Items)
            {
                builder.Include(item.Position);
            }

            var bounds = builder.Build();

            try
            {
                _googleMap?.AnimateCamera(CameraUpdateFactory.NewLatLngBounds(bounds, 100));
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            return true;
        }

        /// <summary>
        /// A collapsed sheet is fully expanded before the location detail opens for the tapped
        /// marker's model.
        /// </summary>
        public void OnClusterItemInfoWindowClick(Java.Lang.Object p0)
        {
            if (p0 is MarkerClusterItem item)
            {
                if (_behavior.State == BottomSheetBehavior.StateCollapsed)
                {
                    _behavior.State = BottomSheetBehavior.StateExpanded;
                }

                ViewModel.GoLocationDetailCommand?.Execute(item.Model);
            }
        }

        /// <summary>
        /// Shows the tapped marker's info window if the renderer has one. It returns false in both
        /// cases, so the click is never marked as consumed.
        /// </summary>
        public bool OnClusterItemClick(Java.Lang.Object p0)
        {
            var marker = _markerClusterRenderer?.GetMarker(p0);
            if (marker == null)
            {
                return false;
            }

            marker.ShowInfoWindow();

            return false;
        }
    }
}
