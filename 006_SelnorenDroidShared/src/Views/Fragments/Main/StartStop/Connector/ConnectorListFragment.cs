/*
 * Shows the connector list for ConnectorListViewModel. OnViewCreated attaches a vertical
 * RecyclerView with a ConnectorListAdapter and binds the title, the adapter's Sections and the
 * reservation button to the view model; OnResume shows the toolbar and up arrow and adjusts the
 * window.
 */
using Android.OS;
using Android.Views;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;
using Syretia.BuildingBlocks.Mobile.Droid.Views;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.StartStop;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Plugin.Visibility;
using AndroidX.RecyclerView.Widget;
using Selnoren.Droid.Shared.Adapters.Definition;
using Android.Widget;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.StartStop.Connector
{
    [BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]
    public class ConnectorListFragment : BaseFragment<ConnectorListViewModel>
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_connectorlist;

        public override void OnResume()
        {
            base.OnResume();
            ((BuildingBlockActivity)Activity).Toolbar.Visibility = ViewStates.Visible;

            // On API 23 and later the container fits the system windows and translucent status is
            // cleared, so content sits below the status bar instead of under it.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 23)
            {
                Activity.FindViewById(Resource.Id.cntContainer)?.SetFitsSystemWindows(true);
                Activity.Window?.ClearFlags(WindowManagerFlags.TranslucentStatus);
            }
            // AdjustResize shrinks the window when the soft keyboard opens instead of panning it.
            Activity.Window?.SetSoftInputMode(SoftInput.AdjustResize);
            ActivityToolbar?.SetDisplayHomeAsUpEnabled(true);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var lblTitle = view.FindViewById<TextView>(Resource.Id.lbl_maintitle);
            var recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.mvx_recycler);
            var btnReservation = view.FindViewById<Button>(Resource.Id.btn_makereservation);

            // The RecyclerView needs a layout manager before it can lay out any rows.
            recyclerView.SetLayoutManager(new LinearLayoutManager(this.Context, LinearLayoutManager.Vertical, false));

            var adapter = new ConnectorListAdapter(BindingContext);
            recyclerView.Adapter = adapter;

            var bindingset = this.CreateBindingSet<ConnectorListFragment, ConnectorListViewModel>();
            bindingset.Bind(lblTitle).For(x => x.Text).To(vm => vm.MainTitle).OneWay();
            // One-way: each new Sections value flows from the view model to the adapter, never
            // back.
            bindingset.Bind(adapter).For(x => x.Sections).To(vm => vm.Sections).OneWay();

            bindingset.Bind(btnReservation).For(x => x.Text).To(vm => vm.MakeReservationLabel).OneWay();
            bindingset.Bind(btnReservation).For(v => v.BindClick()).To(vm => vm.MakeReservationCommand);
            // The converter maps the boolean to Visible or Gone.
            bindingset.Bind(btnReservation).For(v => v.Visibility).To(vm => vm.MakeReservationVisible).WithConversion(new MvxVisibilityValueConverter());

            // No binding is active until Apply runs.
            bindingset.Apply();
        }

    }
}
