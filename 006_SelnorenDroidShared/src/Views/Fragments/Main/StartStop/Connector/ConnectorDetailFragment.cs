/*
 * Shows a connector's detail screen: a vertical list of sections plus three buttons whose labels,
 * click commands and visibility come from ConnectorDetailViewModel through one-way bindings.
 * OnViewCreated wires the list and bindings once the layout exists, and OnResume adjusts the
 * hosting activity's toolbar, window and keyboard mode each time the fragment resumes.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.StartStop;
using Selnoren.Droid.Shared.Adapters.Definition;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Plugin.Visibility;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;
using Syretia.BuildingBlocks.Mobile.Droid.Views;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.StartStop.Connector
{
    /// <summary>
    /// Shown in the MainViewModel host and added to the back stack, so Back returns to the previous
    /// screen.
    /// </summary>
    [BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]
    public class ConnectorDetailFragment : BaseFragment<ConnectorDetailViewModel>
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_connectordetail;

        public override void OnResume()
        {
            base.OnResume();

            ((BuildingBlockActivity)Activity).Toolbar.Visibility = ViewStates.Visible;

            // From API 23 on, the container fits system windows and translucent status is cleared,
            // so content sits below the status bar; older versions keep their current window
            // setup.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 23)
            {
                Activity.FindViewById(Resource.Id.cntContainer)?.SetFitsSystemWindows(true);
                Activity.Window?.ClearFlags(Android.Views.WindowManagerFlags.TranslucentStatus);
            }
            // The window resizes, rather than pans, when the soft keyboard opens.
            Activity.Window?.SetSoftInputMode(SoftInput.AdjustResize);
            // Shows the toolbar's up arrow for leaving this detail screen.
            ActivityToolbar?.SetDisplayHomeAsUpEnabled(true);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var txtMessage = view.FindViewById<TextView>(Resource.Id.txt_message);
            var startButton = view.FindViewById<Button>(Resource.Id.btn_startservice);
            var terminateButton = view.FindViewById<Button>(Resource.Id.btn_terminateservice);
            var blockButton = view.FindViewById<Button>(Resource.Id.btn_blockservice);
            var recycler = view.FindViewById<MvxRecyclerView>(Resource.Id.mvx_recycler);
            recycler.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false));
            // The adapter shares this fragment's BindingContext, so its rows bind against the same
            // view model context.
            var adapter = new ConnectorDetailAdapter(BindingContext);
            recycler.Adapter = adapter;



            var set = this.CreateBindingSet<ConnectorDetailFragment, ConnectorDetailViewModel>();

            // One-way: Sections changes in the view model reach the list, and nothing flows back.
            set.Bind(adapter).For(x => x.Sections).To(vm => vm.Sections).OneWay();

            set.Bind(startButton).For(x => x.Text).To(vm => vm.StartButtonLabel).OneWay();
            set.Bind(startButton).For(x => x.BindClick()).To(vm => vm.StartCommand).OneWay();
            // The converter maps ShowStartButton true to Visible and false to Gone.
            set.Bind(startButton).For(x => x.Visibility).To(vm => vm.ShowStartButton).WithConversion<MvxVisibilityValueConverter>().OneWay();

            set.Bind(terminateButton).For(x => x.Text).To(vm => vm.TerminateButtonLabel).OneWay();
            set.Bind(terminateButton).For(x => x.BindClick()).To(vm => vm.TerminateServiceCommand).OneWay();
            set.Bind(terminateButton).For(x => x.Visibility).To(vm => vm.ShowTerminateButton).WithConversion<MvxVisibilityValueConverter>().OneWay();

            // The block button is driven by the view model's reserve label, command and flag.
            set.Bind(blockButton).For(x => x.Text).To(vm => vm.ReserveButtonLabel).OneWay();
            set.Bind(blockButton).For(x => x.BindClick()).To(vm => vm.ReserveCommand).OneWay();
            set.Bind(blockButton).For(x => x.Visibility).To(vm => vm.ShowReserveButton).WithConversion<MvxVisibilityValueConverter>().OneWay();
            // Bindings declared on the set do nothing until Apply runs.
            set.Apply();
        }
    }
}
