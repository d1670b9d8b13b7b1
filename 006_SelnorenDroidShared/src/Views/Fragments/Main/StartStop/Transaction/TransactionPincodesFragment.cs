/*
 * Lists a transaction's pincode sections in the shared recycler layout, reusing
 * HistoryDetailAdapter with Sections from TransactionPincodesViewModel bound one way. Its OnResume
 * changes no window flags and only enables the toolbar up arrow.
 */
using Android.App;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.StartStop;
using Selnoren.Droid.Shared.Adapters.DefinitionV2;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;


namespace Selnoren.Droid.Shared.Views.Fragments.Main.StartStop.Transaction
{
    [BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]
    public class TransactionPincodesFragment : BaseFragment<TransactionPincodesViewModel>
    {
        /// <summary>
        /// The shared fragment_mvxrecycler layout must hold an MvxRecyclerView with id mvxRecycler,
        /// or FindViewById returns null and SetLayoutManager throws.
        /// </summary>
        protected override int FragmentLayoutId => Resource.Layout.fragment_mvxrecycler;

        public override void OnResume()
        {
            base.OnResume();

            ActivityToolbar?.SetDisplayHomeAsUpEnabled(true);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var sections = view.FindViewById<MvxRecyclerView>(Resource.Id.mvxRecycler);
            // The layout manager stacks the rows vertically in normal order.
            sections.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false));

            var sectionsAdapter = new HistoryDetailAdapter(BindingContext);
            sections.Adapter = sectionsAdapter;

            var bindingSetCheckout = this.CreateBindingSet<TransactionPincodesFragment, TransactionPincodesViewModel>();

            // Each new Sections value replaces the adapter's ItemsSource, and the list never
            // writes back to the view model.
            bindingSetCheckout.Bind(sectionsAdapter).For(x => x.ItemsSource).To(vm => vm.Sections).OneWay();

            bindingSetCheckout.Apply();
        }
    }
}
