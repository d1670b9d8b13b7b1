/*
 * Shows a reservation confirmation screen: a vertical list of connector detail sections and a
 * confirm button, both driven by ReservationConfirmationViewModel through MvvmCross bindings set
 * up once the view exists. OnResume enables the toolbar up arrow each time the fragment returns to
 * the foreground.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using Selnoren.Core.ViewModels.Main;
using Fragment = AndroidX.Fragment.App.Fragment;
using Selnoren.Core.ViewModels.Main.StartStop;
using Selnoren.Droid.Shared.Adapters.Definition;
using Selnoren.Droid.Shared.Extensions;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;


namespace Selnoren.Droid.Shared.Views.Fragments.Main.StartStop.Connector
{
    [BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]
    public class ReservationConfirmationFragment : BaseFragment<ReservationConfirmationViewModel>
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_reservationconfirmation;

        public override void OnResume()
        {
            base.OnResume();
            // This runs on every resume, not only the first, so the up arrow is set again whenever
            // the fragment comes back; the ?. skips the call when ActivityToolbar is null.
            ActivityToolbar?.SetDisplayHomeAsUpEnabled(true);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var confirmBtn = view.FindViewById<Button>(Resource.Id.btn_confirmreservation);
            var sections = view.FindViewById<MvxRecyclerView>(Resource.Id.mvx_recycler);

            // A RecyclerView lays out no rows without a layout manager; here rows stack top to
            // bottom, not reversed.
            sections.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false));

            // The adapter is attached before the bindings are applied, so the first Sections value
            // pushed by Apply lands in a list already on screen.
            var sectionsAdapter = new ConnectorDetailAdapter(BindingContext);
            sections.Adapter = sectionsAdapter;

            var bindingSetCheckout = this.CreateBindingSet<ReservationConfirmationFragment, ReservationConfirmationViewModel>();

            // OneWay means each change to vm.Sections replaces the adapter's Sections, and the
            // adapter never writes back to the view model.
            bindingSetCheckout.Bind(sectionsAdapter).For(x => x.Sections).To(vm => vm.Sections).OneWay();
            
            bindingSetCheckout.Bind(confirmBtn).For(x => x.Text).To(vm => vm.ConfirmLabel).OneWay();
            // A tap runs ConfirmCommand, while the button text follows ConfirmLabel from the
            // previous binding.
            bindingSetCheckout.Bind(confirmBtn).For(x => x.BindClick()).To(vm => vm.ConfirmCommand).OneWay();

            // None of the bindings above take effect until Apply is called, so any new Bind call
            // must come before this line.
            bindingSetCheckout.Apply();
        }
    }
}
