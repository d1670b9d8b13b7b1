/*
 * Lists the view model's Models in one MvxRecyclerView through a DefaultModelsDefinitionAdapter.
 * It also shows the up arrow in the activity toolbar when one is present.
 */
using AndroidX.AppCompat.App;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.StartStop;
using Selnoren.Droid.Shared.Adapters.DefinitionV2;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Views;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.StartStop.Connector
{
    [BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]
    public class TransactionParameterFragment : BaseFragment<TransactionParameterViewModel>
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_mvxrecycler;

        public override void OnResume()
        {
            base.OnResume();
            // ActivityToolbar may be null, hence the null-conditional call below.
            ActionBar actionBar = this.ActivityToolbar;

            actionBar?.SetDisplayHomeAsUpEnabled(true);
        }

        public override void OnViewCreated(Android.Views.View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.mvxRecycler);
            // Built with the fragment's BindingContext so the adapter can bind its item views.
            var adapter = new DefaultModelsDefinitionAdapter(BindingContext);
            recyclerView.Adapter = adapter;

            var set = this.CreateBindingSet<TransactionParameterFragment, TransactionParameterViewModel>();
            // One-way, so the view model's Models replace the adapter's items, and nothing flows
            // back.
            set.Bind(adapter).For(x => x.ItemsSource).To(vm => vm.Models).OneWay();
            set.Apply();
        }
    }
}
