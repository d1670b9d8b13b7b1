/*
 * Shows a two-column grid of service items from StartStopViewModel under a title and subtitle, all
 * bound one way, and sends item taps to the view model's ConnectorListCommand. On resume it
 * adjusts the host activity's toolbar, window flags and keyboard behaviour. The view model's
 * LocationFromParameter flag drives two choices: whether the up arrow is shown, and whether
 * navigation pushes this fragment onto the back stack or shows it as a bottom-navigation tab.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Selnoren.Core;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.StartStop;
using Selnoren.Droid.Shared.Adapters.Recycler;
using Selnoren.Droid.Shared.Services;
using Selnoren.Droid.Shared.Views.Decorations;
using MvvmCross;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.ViewModels;
using Syretia.BuildingBlocks.Mobile.Droid.Views;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.StartStop
{
    using Droid = Android;

    public class StartStopFragment : BaseFragment<StartStopViewModel>, MvvmCross.Presenters.IMvxOverridePresentationAttribute
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_startstop;

        #region LifeCycle

        public override void OnResume()
        {
            base.OnResume();

            ((BuildingBlockActivity)Activity).Toolbar.Visibility = ViewStates.Visible;

            // SdkInt 23 is Android 6.0; on older versions the container and status bar flags are
            // left as the activity set them.
            if ((int)Droid.OS.Build.VERSION.SdkInt >= 23)
            {
                // With translucent status cleared, fitting system windows pads the container for
                // the system bars rather than letting content draw under them.
                Activity.FindViewById(Resource.Id.cntContainer)?.SetFitsSystemWindows(true);
                Activity.Window?.ClearFlags(WindowManagerFlags.TranslucentStatus);
            }

            // AdjustResize shrinks the window when the soft keyboard opens instead of panning the
            // content.
            Activity.Window?.SetSoftInputMode(SoftInput.AdjustResize);

            // The up arrow appears only when the screen was reached with the location flag set,
            // matching the back-stack presentation chosen below.
            ActivityToolbar?.SetDisplayHomeAsUpEnabled(ViewModel.LocationFromParameter);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var text = view.FindViewById<TextView>(Resource.Id.lbl_maintitle);
            var subtitle = view.FindViewById<TextView>(Resource.Id.lbl_subtitle);

            var mvxRecycler = view.FindViewById<MvxRecyclerView>(Resource.Id.mvx_recycler);
            // The layout manager and the item decoration both use a column count of 2, so changing
            // one means changing the other.
            mvxRecycler.SetLayoutManager(new GridLayoutManager(Context, 2));
            mvxRecycler.Adapter = new StartStopRecyclerAdapter(BindingContext);
            mvxRecycler.AddItemDecoration(new GridSpacingItemDecoration(2, 25, false));


            var set = CreateBindingSet();

            set.Bind(text).For(x => x.Text).To(vm => vm.MainTitle).OneWay();
            set.Bind(subtitle).For(x => x.Text).To(vm => vm.SubTitle).OneWay();

            set.Bind(subtitle).For(x => x.Text).To(vm => vm.SubTitle).OneWay();

            set.Bind(mvxRecycler).For(x => x.ItemClick).To(vm => vm.ConnectorListCommand);
            set.Bind(mvxRecycler).For(x => x.ItemsSource).To(vm => vm.ServiceModels).OneWay();

            set.Apply();
        }
        #endregion

        /// <summary>
        /// MvvmCross asks for this attribute at navigation time, so the presentation can depend on
        /// the view model instance's state.
        /// </summary>
        public MvvmCross.Presenters.Attributes.MvxBasePresentationAttribute PresentationAttribute(MvxViewModelRequest request)
        {


            // The request must carry a StartStopViewModel instance; a request of another kind
            // fails the cast.
            if (((StartStopViewModel)((MvxViewModelInstanceRequest)request).ViewModelInstance).LocationFromParameter)
            {
                return new Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes.BuildingBlockFragmentPresentationAttribute(typeof(MainViewModel)) { AddToBackStack = true };

            }
            else
            {
                // Shows the fragment as the "TabStartStop" tab inside the cntContent container of
                // the MainViewModel host.
                return new Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes.BottomNavigationPresentationAttribute("TabStartStop", "tab_startstop", typeof(MainViewModel), "cntContent", false);
            }
        }

    }
}
