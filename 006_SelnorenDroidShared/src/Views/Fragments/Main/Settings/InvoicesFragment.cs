/*
 * Builds the invoices settings screen: it shows the toolbar's up arrow on resume and, once the
 * view exists, wires a search field, three filter chips and a vertical invoice list to
 * InvoicesViewModel. All bindings are collected in one binding set and take effect together when
 * it is applied at the end of OnViewCreated.
 */
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.TextField;
using Selnoren.Droid.Shared.Adapters.DefinitionV2;
using Selnoren.Droid.Shared.Bindings;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.Settings;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.Settings
{
    [BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]
    public class InvoicesFragment : BaseFragment<InvoicesViewModel>
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_invoices;
        public override void OnResume()
        {
            base.OnResume();
            // ActivityToolbar can be null, so the up arrow is only enabled when a toolbar is
            // present.
            if (ActivityToolbar != null)
                ActivityToolbar.SetDisplayHomeAsUpEnabled(true);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            var tietSearch = view.FindViewById<TextInputEditText>(Resource.Id.tietSearch);
            var mvxRecycler = view.FindViewById<MvxRecyclerView>(Resource.Id.mvxRecycler);
            mvxRecycler.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false));
            // The adapter is given the fragment's binding context; the cast throws if that context
            // is not an IMvxAndroidBindingContext.
            var adapter = new DefaultModelsDefinitionAdapter((IMvxAndroidBindingContext)BindingContext);
            mvxRecycler.Adapter = adapter;

            var set = this.CreateBindingSet<InvoicesFragment, InvoicesViewModel>();
            set.Bind(tietSearch).For(x => x.Text).To(vm => vm.SearchTerm);
            set.Bind(tietSearch).For(x => x.Hint).To(vm => vm.SearchPlaceHolder);

            // Each chip is bound one way through the BindFilterType extension to its own filter
            // model, so changes on the chip are not written back to the view model.
            set.Bind(view.FindViewById<Google.Android.Material.Chip.Chip>(Resource.Id.chipAll)).For(x => x.BindFilterType()).To(vm => vm.AllFilterTypeModel).OneWay();
            set.Bind(view.FindViewById<Google.Android.Material.Chip.Chip>(Resource.Id.chipPaid)).For(x => x.BindFilterType()).To(vm => vm.PaidFilterTypeModel).OneWay();
            set.Bind(view.FindViewById<Google.Android.Material.Chip.Chip>(Resource.Id.chipNotPaid)).For(x => x.BindFilterType()).To(vm => vm.NotPaidFilterTypeModel).OneWay();

            // The list is filled from Invoices one way, so replacing that collection on the view
            // model refreshes the adapter.
            set.Bind(adapter).For(v => v.ItemsSource).To(vm => vm.Invoices).OneWay();

            // None of the bindings above take effect until Apply is called.
            set.Apply();
        }
    }
}
