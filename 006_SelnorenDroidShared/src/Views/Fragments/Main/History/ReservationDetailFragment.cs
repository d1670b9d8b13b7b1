/*
 * Shows one reservation's details: on resume it turns on the toolbar's up arrow, and once the view
 * exists it wires a list and a cancel button to the view model. The list is laid out vertically by
 * a linear layout manager and filled by an adapter whose Sections come from the view model. The
 * button's visibility, text and click all follow view model members, and every binding is one-way
 * and starts only when the set is applied.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Plugin.Visibility;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.Reservation;
using Selnoren.Droid.Shared.Adapters.Definition;
using MvvmCross.Platforms.Android.Binding;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.History
{
    [BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]
    public class ReservationDetailFragment : BaseFragment<ReservationDetailViewModel>
    {
        public override void OnResume()
        {
            base.OnResume();
            // ActivityToolbar may be null, in which case the up arrow is simply left as it was.
            ActivityToolbar?.SetDisplayHomeAsUpEnabled(true);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            var cancelButton = view.FindViewById<Button>(Resource.Id.btn_cancelreservation);
            var mvxRecycler = view.FindViewById<MvxRecyclerView>(Resource.Id.mvx_recycler);
            // A RecyclerView lays out no items without a layout manager, so this must be set
            // before the adapter's rows can appear.
            mvxRecycler.SetLayoutManager(new LinearLayoutManager(Context));

            // The adapter receives the fragment's binding context, which it uses for binding its
            // item views.
            var connectorDetailsAdapter = new ConnectorDetailAdapter(BindingContext);
            mvxRecycler.Adapter = connectorDetailsAdapter;


            var bindingSet = CreateBindingSet();

            bindingSet.Bind(connectorDetailsAdapter).For(x => x.Sections)
                .To(vm => vm.Sections).OneWay();

            // CanCancel is a boolean mapped to view visibility: true shows the button, false hides
            // it.
            bindingSet.Bind(cancelButton).For(x => x.Visibility)
                .To(vm => vm.CanCancel).WithConversion<MvxVisibilityValueConverter>().OneWay();

            bindingSet.Bind(cancelButton).For(x => x.Text)
                .To(vm => vm.CancelLabel).OneWay();

            bindingSet.Bind(cancelButton).For(x => x.BindClick())
                .To(vm => vm.CancelCommand).OneWay();

            // None of the bindings above affect the views until Apply runs.
            bindingSet.Apply();
        }

        protected override int FragmentLayoutId => Resource.Layout.fragment_reservationdetail;
    }
}
