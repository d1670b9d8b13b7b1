/*
 * Base activity for screens built on one shared layout that holds containers for the toolbar,
 * content fragments, a loader and two overlay layers, plus a bottom navigation bar. OnCreate
 * inflates that layout and calls PopulateView. PopulateView fills the containers through the
 * overridable CreateToolbar and CreateLoader factories and styles the navigation bar from
 * resource-id properties, treating 0 as unset. Selecting a tab clears the fragment back stack and
 * swaps in a fragment built from the tab item, together with its view model. Overlays and the
 * loader are shown and hidden on the UI thread with cancellable animations. Back presses go first
 * to an open overlay, then to the registered listener, then to default handling.
 */
using System;

using Android.Animation;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

using MvvmCross.Platforms.Android.Presenters.Attributes;

using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using Syretia.BuildingBlocks.Mobile.Droid.Helpers;
using Syretia.BuildingBlocks.Mobile.Droid.Keyboard;
using Syretia.BuildingBlocks.Mobile.Droid.Views.BottomNavigation;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Overlay;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Toolbars;

using Toolbar = AndroidX.AppCompat.Widget.Toolbar;
using View = Android.Views.View;

namespace Syretia.BuildingBlocks.Mobile.Droid.Views
{
    public abstract class BuildingBlockActivity
        : MvvmCross.Platforms.Android.Views.MvxActivity,
            BottomNavigationView.IOnTabSelectedListener
    {
        /// <summary>
        /// The overlay showing in either overlay container. While it is set, Back hides it instead
        /// of navigating. Both containers share this single slot.
        /// </summary>
        protected Overlay.IOverlay CurrentOverlay;
        /// <summary>
        /// Hide animation of the last overlay. It is cancelled before any new show or hide, so its
        /// end action, which runs only when the animation finishes normally, cannot hide the
        /// containers a newer overlay is using.
        /// </summary>
        private ViewPropertyAnimator _overlayAnimator;

        protected abstract bool HasToolbar { get; }

        public abstract bool HasBottomNavigation { get; }

        /// <summary>
        /// Durations handed to LoaderView when the loader is shown or hidden.
        /// </summary>
        protected virtual int LoaderAnimationShowDuration => 50;
        protected virtual int LoaderAnimationHideDuration => 500;
        /// <summary>
        /// Animator returned by the last LoaderView show or hide; it is cancelled before the next
        /// one so the two never run at once.
        /// </summary>
        protected ValueAnimator LoaderAnimator;
        protected virtual bool HasTransparentStatusBar { get; }

        protected virtual bool ToolbarTitleCentered { get; }
        /// <summary>
        /// These resource-id hooks default to 0. The checks below treat any value not above 0 as
        /// unset and skip that styling.
        /// </summary>
        protected virtual int ToolbarTitleFontResourceId { get; }
        protected virtual int ToolbarTitleColorResourceId { get; }
        protected virtual int ToolbarBackgroundColorResourceId { get; }
        /// <summary>
        /// Unlike the other hooks, the loader background and navigation colours have library
        /// defaults, so an override must return 0 to turn them off.
        /// </summary>
        protected virtual int LoaderViewBackgroundColorResourceId { get; } = Resource.Color.loaderViewBackground;
        protected virtual int BottomNavigationTitleTypeFaceResourceId { get; }
        protected virtual int BottomNavigationActiveColorResourceId { get; } = Resource.Color.bottomNavigationActive;
        protected virtual int BottomNavigationInactiveColorResourceId { get; } = Resource.Color.bottomNavigationInactive;
        protected virtual int FocusCatcherResourceId { get; }
        public Toolbar Toolbar { get; protected set; }
        public ViewGroup ContentOverlayContainer { get; protected set; }
        public ViewGroup ActivityOverlayContainer { get; protected set; }
        public LoaderView LoaderView { get; protected set; }
        public ViewGroup ContentView { get; protected set; }
        public BottomNavigationView BottomNavigation { get; protected set; }
        /// <summary>
        /// Usually the resumed BuildingBlockFragment, which registers itself on resume and clears
        /// this on pause.
        /// </summary>
        public IOnBackPressedListener OnBackPressedListener { get; set; }

        /// <summary>
        /// Reads and writes the toolbar title; without a toolbar the getter returns null and
        /// assignments are dropped.
        /// </summary>
        public string Title
        {
            get => Toolbar?.Title;
            set
            {
                if (Toolbar == null)
                {
                    return;
                }

                Toolbar.Title = value;
            }
        }

        protected BuildingBlockActivity()
        {
        }

        protected BuildingBlockActivity(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            
            // XOR toggles the two layout flags, so from a cleared value both end up set. Content
            // can then be laid out behind the status bar, and the window takes over drawing the
            // system bar backgrounds.
            if (HasTransparentStatusBar)
            {
                var flags = (int)Window.DecorView.SystemUiVisibility;
                flags ^= (int) SystemUiFlags.LayoutStable;
                flags ^= (int) SystemUiFlags.LayoutFullscreen;
                Window.DecorView.SystemUiVisibility = (StatusBarVisibility)flags;
                Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            }

            // Xamarin.Essentials is initialised with this activity before the layout is set;
            // OnRequestPermissionsResult forwards permission results to it.
            Xamarin.Essentials.Platform.Init(this, bundle);
            SetContentView(Resource.Layout.buildingblock_activity);

            // Must follow SetContentView, since PopulateView looks up the layout's containers by
            // id.
            PopulateView();

            if (FocusCatcherResourceId > 0)
            {
                var focusCatcher = FindViewById(FocusCatcherResourceId);

                if (focusCatcher != null)
                {
                    // Removing the handler before adding it keeps exactly one handler attached.
                    focusCatcher.Click -= FocusCatcherClick;
                    focusCatcher.Click += FocusCatcherClick;
                }
            }
        }

        public override void OnBackPressed()
        {
            // An open overlay is closed first. Otherwise the listener can consume the press by
            // returning true; only when there is no listener, or it returns false, does the
            // activity handle the press itself.
            if (CurrentOverlay != null)
            {
                HideCurrentContentOverlay();
            }
            else if (OnBackPressedListener == null || !OnBackPressedListener.OnBackPressed())
            {
                base.OnBackPressed();
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            // Essentials receives the result before the base activity does.
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected virtual void PopulateView()
        {
            // With a transparent status bar the root container does not reserve system window
            // insets, so content extends under the bar.
            FindViewById(Resource.Id.cntContainer).SetFitsSystemWindows(!HasTransparentStatusBar);
            ContentView = FindViewById<ViewGroup>(Resource.Id.cntContent);
            ContentOverlayContainer = FindViewById<ViewGroup>(Resource.Id.cntContentOverlay);
            ActivityOverlayContainer = FindViewById<ViewGroup>(Resource.Id.cntActivityOverlay);

            if (HasToolbar)
            {
                // The height comes from the theme's actionBarSize, converted to pixels. If the
                // attribute does not resolve, the height stays 0 and the toolbar gets zero height.
                float toolbarHeight = 0;
                var outValue = new TypedValue();

                if (Theme.ResolveAttribute(Resource.Attribute.actionBarSize, outValue, true))
                {
                    toolbarHeight = TypedValue.ComplexToDimension(outValue.Data, Resources.DisplayMetrics);
                }

                Toolbar = CreateToolbar();

                // A CreateToolbar override that returns null stops activity creation here.
                if (Toolbar == null)
                {
                    throw new NullReferenceException();
                }

                // -1 is MATCH_PARENT, so the toolbar spans the full width of its container.
                Toolbar.LayoutParameters = new FrameLayout.LayoutParams(-1, (int) toolbarHeight);
                var toolbarContainer = FindViewById<ViewGroup>(Resource.Id.cntToolbar);
                toolbarContainer.AddView(Toolbar);
                toolbarContainer.Visibility = ViewStates.Visible;
                // Registers the toolbar as the support action bar, which fragments later read
                // through SupportActionBar.
                SetSupportActionBar(Toolbar);
            }

            // CreateLoader must return a view; the loader starts hidden and fills its container.
            LoaderView = CreateLoader();
            LoaderView.Visibility = ViewStates.Gone;
            LoaderView.LayoutParameters = new FrameLayout.LayoutParams(-1, -1);
            FindViewById<ViewGroup>(Resource.Id.cntLoader).AddView(LoaderView);

            if (HasBottomNavigation)
            {
                // The bar is taken from the layout; when HasBottomNavigation is false this
                // property stays null.
                BottomNavigation = FindViewById<BottomNavigationView>(Resource.Id.bnView);
                BottomNavigation.Visibility = ViewStates.Visible;
                // Routes tab taps to OnTabSelected.
                BottomNavigation.TabSelectedListener = this;

                if (BottomNavigationTitleTypeFaceResourceId > 0)
                {
                    BottomNavigation.SetTitleTypeface(this.GetTypeface(BottomNavigationTitleTypeFaceResourceId));
                }

                if (BottomNavigationActiveColorResourceId > 0)
                {
                    BottomNavigation.SetActiveColor(this.GetColorCompat(BottomNavigationActiveColorResourceId));
                }

                if (BottomNavigationInactiveColorResourceId > 0)
                {
                    BottomNavigation.SetInactiveColor(this.GetColorCompat(BottomNavigationInactiveColorResourceId));
                }
            }
        }

        protected virtual Toolbar CreateToolbar()
        {
            var toolbar = new CustomTitleToolbar(new ContextThemeWrapper(this, Resource.Style.CustomTitleToolbar)) {
                TitleCentered         = ToolbarTitleCentered,
                ToolbarTitleColor     = ToolbarTitleColorResourceId,
                ToolbarTitleFontResource = ToolbarTitleFontResourceId
            };

            toolbar.SetBackgroundColor(this.GetColorCompat(
                ToolbarBackgroundColorResourceId > 0
                    ? ToolbarBackgroundColorResourceId
                    : Resource.Color.toolbarColor));

            toolbar.Id = View.GenerateViewId();

            return toolbar;
        }

        protected virtual LoaderView CreateLoader()
        {
            var loader = new LoaderView(this);

            if (LoaderViewBackgroundColorResourceId > 0)
            {
                loader.SetBackgroundResource(LoaderViewBackgroundColorResourceId);
            }

            loader.Id = View.GenerateViewId();

            return loader;
        }

        /// <summary>
        /// Only usable when HasBottomNavigation is true, since BottomNavigation is otherwise null.
        /// </summary>
        public virtual void UpdateBottomNavigation()
        {
            BottomNavigation.Refresh();
        }

        public virtual bool OnTabSelected(int position, bool wasAlreadySelected)
        {
            try
            {
                // Any overlay and the loader are dismissed before the content changes.
                HideCurrentContentOverlay();
                HideLoader(true);
                // A null name with the inclusive flag pops every entry, so each tab starts from an
                // empty back stack.
                SupportFragmentManager.PopBackStackImmediate(null, AndroidX.Fragment.App.FragmentManager.PopBackStackInclusive);

                var item = BottomNavigation.GetItem(position);
                var fragment = InstantiateFragment(item);

                // The tab's fragment replaces the content with no back stack entry. The method
                // returns true once the transaction is committed; any exception is logged and
                // false is returned.
                SupportFragmentManager
                    .BeginTransaction()
                    .Replace(ContentView.Id, fragment)
                    .DisallowAddToBackStack()
                    .Commit();

                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                BuildingBlockExceptionHandler.Instance.LogException(this, ex);
            }

            return false;
        }

        protected virtual AndroidX.Fragment.App.Fragment InstantiateFragment(BottomNavigationItem item)
        {
            // The fragment is created through the fragment factory, from the Java class of the
            // item's .NET fragment type.
            var contentFragmentClass = Java.Lang.Class.FromType(item.FragmentType);
            var fragment = SupportFragmentManager.FragmentFactory.Instantiate(contentFragmentClass.ClassLoader,
                contentFragmentClass.Name);

            // Fragments that are not MvvmCross views, and types the extension reports as cacheable
            // for this activity, are returned without a view model.
            if (!(fragment is MvvmCross.Platforms.Android.Views.IMvxFragmentView fragmentView))
            {
                return fragment;
            }

            if (fragmentView.GetType().IsFragmentCacheable(GetType()))
            {
                return fragment;
            }

            // With reuse on, the item's stored instance is used when there is one. Otherwise a
            // fresh view model of the stored instance's type is built, falling back to
            // ViewModelType. For example, with no stored instance CreateViewModel(null) gives
            // null, so ViewModelType is used.
            if (item.ReUseViewModelInstance)
            {
                fragmentView.ViewModel = item.ViewModelInstance ?? CreateViewModel(item.ViewModelType);
            }
            else
            {
                fragmentView.ViewModel = CreateViewModel(item.ViewModelInstance?.GetType()) ?? CreateViewModel(item.ViewModelType);
            }

            return fragment;
        }

        protected virtual MvvmCross.ViewModels.IMvxViewModel CreateViewModel(Type viewModelType)
        {
            // A null type gives null, which InstantiateFragment relies on for its fallback.
            if (viewModelType == null)
            {
                return null;
            }
                
            // The request carries no bundles, and the view model is loaded with no saved state and
            // no navigation arguments.
            var request = new MvvmCross.ViewModels.MvxViewModelRequest(viewModelType, null, null);
            return MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.ViewModels.IMvxViewModelLoader>().LoadViewModel(request, null, null);
        }

        public virtual void ShowContentOverlay(IOverlay overlay)
        {
            try
            {
                // The work runs on the UI thread. The catch sees only exceptions raised while
                // posting, or raised when the action runs inline because the caller is already on
                // the UI thread.
                RunOnUiThread(() =>
                {
                    if (ContentOverlayContainer == null)
                    {
                        return;
                    }

                    _overlayAnimator?.Cancel();

                    // The container is cleared so it holds only the new overlay's views.
                    // CurrentOverlay is set after Show, so it keeps its old value if Show throws.
                    ContentOverlayContainer.RemoveAllViews();
                    ContentOverlayContainer.Visibility = ViewStates.Visible;
                    
                    overlay.Show(ContentOverlayContainer);
                    CurrentOverlay = overlay;
                });
            }
            catch (Exception ex)
            {
                CurrentOverlay = null;
                Console.WriteLine(ex);
                BuildingBlockExceptionHandler.Instance.LogException(this, ex);
            }
        }

        public virtual void ShowFullScreenOverlay(IOverlay overlay)
        {
            try
            {
                RunOnUiThread(() =>
                {
                    // Same steps as ShowContentOverlay, but using ActivityOverlayContainer.
                    if (ActivityOverlayContainer == null)
                    {
                        return;
                    }

                    _overlayAnimator?.Cancel();

                    ActivityOverlayContainer.RemoveAllViews();
                    ActivityOverlayContainer.Visibility = ViewStates.Visible;

                    overlay.Show(ActivityOverlayContainer);
                    CurrentOverlay = overlay;
                });
            }
            catch (Exception ex)
            {
                CurrentOverlay = null;
                Console.WriteLine(ex);
                BuildingBlockExceptionHandler.Instance.LogException(this, ex);
            }
        }

        public virtual void HideCurrentContentOverlay()
        {
            try
            {
                RunOnUiThread(() =>
                {
                    // Both containers are needed, since the current overlay is hidden by hiding
                    // both of them.
                    if (ContentOverlayContainer == null || ActivityOverlayContainer == null)
                    {
                        return;
                    }

                    // With no overlay tracked, both containers are hidden at once without
                    // animation.
                    if (CurrentOverlay == null)
                    {
                        ContentOverlayContainer.Visibility = ViewStates.Gone;
                        ActivityOverlayContainer.Visibility = ViewStates.Gone;
                        return;
                    }

                    _overlayAnimator?.Cancel();
                    // The hide animation is taken before CurrentOverlay is cleared. Clearing it
                    // straight away means a second Back during the animation navigates instead of
                    // hiding again.
                    _overlayAnimator = CurrentOverlay.GetHideAnimation();

                    CurrentOverlay = null;

                    if (_overlayAnimator == null)
                    {
                        ContentOverlayContainer.Visibility = ViewStates.Gone;
                        ActivityOverlayContainer.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        // The containers are hidden only when the animation ends normally; a later
                        // show cancels it, so its container stays visible.
                        _overlayAnimator.WithEndAction(new Java.Lang.Runnable(() => {
                            ContentOverlayContainer.Visibility = ViewStates.Gone;
                            ActivityOverlayContainer.Visibility = ViewStates.Gone;
                        }));
                        _overlayAnimator.Start();
                    }
                });
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                BuildingBlockExceptionHandler.Instance.LogException(this, ex);
            }
        }

        public bool LoaderVisible
        {
            // Reflects the loader view's visibility; false when there is no loader.
            get =>
                LoaderView?.Visibility == ViewStates.Visible;
            set
            {
                if (value)
                {
                    ShowLoader();
                }
                else
                {
                    HideLoader();
                }
            }
        }

        public string LoaderMessage
        {
            // Forwards to the loader view; null when there is none.
            get => LoaderView?.GetLoadingMessage();
            set => LoaderView?.SetLoadingMessage(value);
        }

        public virtual void ShowLoader()
        {
            try
            {
                RunOnUiThread(() =>
                {
                    LoaderAnimator?.Cancel();
                    // Any running show or hide is cancelled first, so the last call wins.
                    LoaderAnimator = LoaderView?.SetVisible(LoaderAnimationShowDuration, true);
                });
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                BuildingBlockExceptionHandler.Instance.LogException(this, ex);
            }
        }

        public virtual void HideLoader(bool tabSelection = false)
        {
            try
            {
                RunOnUiThread(() =>
                {
                    LoaderAnimator?.Cancel();
                    // Cancels any running show, like ShowLoader, before starting the hide
                    // animation.
                    LoaderAnimator = LoaderView?.SetVisibilityGone(LoaderAnimationHideDuration, true);
                });
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                BuildingBlockExceptionHandler.Instance.LogException(this, ex);
            }
        }

        protected virtual void FocusCatcherClick(object sender, EventArgs e)
        {
            // Tapping the focus catcher view hides the soft keyboard.
            KeyboardHelper.HideKeyboard();
        }
    }
}
