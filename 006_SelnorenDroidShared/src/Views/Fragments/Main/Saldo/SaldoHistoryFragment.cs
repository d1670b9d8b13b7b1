/*
 * Shows SaldoHistoryViewModel's Sections as a vertical list in an MvvmCross recycler view. The
 * fragment is presented in MainViewModel's host, added to the back stack, and shows the up arrow
 * on resume. Once the view exists, OnViewCreated attaches a layout manager and a
 * SaldoHistoryAdapter to the recycler. It then binds the adapter's Sections one-way to the view
 * model, so each new Sections value flows into the adapter.
 */
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.Saldo;
using Selnoren.Droid.Shared.Adapters.Definition;
using Selnoren.Droid.Shared.Views;
using Selnoren.Droid.Shared.Views.Fragments;
using Selnoren.Droid.Shared.Views.Fragments.Main;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;
using MvvmCross;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.Saldo
{
    [BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]
    public class SaldoHistoryFragment : BaseFragment<SaldoHistoryViewModel>
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_saldohistory;

        public override void OnResume()
        {
            base.OnResume();

            ActivityToolbar?.SetDisplayHomeAsUpEnabled(true);
        }

        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.MvxRecycler);
            // Passing false for reverseLayout lists items from the top down.
            recyclerView.SetLayoutManager(new LinearLayoutManager(this.Context, LinearLayoutManager.Vertical, false));
            // The cast throws InvalidCastException if the fragment's BindingContext is not an
            // IMvxAndroidBindingContext.
            var adapter = new SaldoHistoryAdapter((IMvxAndroidBindingContext)this.BindingContext);
            recyclerView.Adapter = adapter;

            var set = this.CreateBindingSet<SaldoHistoryFragment, SaldoHistoryViewModel>();
            set.Bind(adapter).For(x => x.Sections).To(vm => vm.Sections).OneWay();
            set.Apply();
        }
    }
}
