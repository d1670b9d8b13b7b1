/*
 * Gives a search box and a tappable list of locations, shared by two location-search screens that
 * differ only in their view model type. When the view is created, the fragment finds the search
 * box and recycler in its layout, attaches a divider and a location adapter, and binds the hint,
 * item taps and items to the view model. Each text change in the box is written straight to the
 * view model's SearchTerm.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.Location.OldFlow.List;
using Selnoren.Droid.Shared.Adapters.Recycler;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using System.Collections.Generic;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.Location.OldFlow.List
{
    /// <summary>
    /// The constraint on T lets these bindings use SearchLabel, SelectedCommand, Locations and
    /// SearchTerm for every subclass.
    /// </summary>
    public class BaseSearchLocationsListFragment<T> : BaseFragment<T> where T : BaseSearchLocationsListViewModel
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_searchlocationslist;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            SearchView svSearch = view.FindViewById<SearchView>(Resource.Id.sv_search);
            MvxRecyclerView mvxRecycler = view.FindViewById<MvxRecyclerView>(Resource.Id.mvx_recycler);
            mvxRecycler.AddItemDecoration(new DividerItemDecoration(Context, DividerItemDecoration.Vertical));
            svSearch.QueryTextChange += Sv_search_QueryTextChange;
            // The `as` cast gives the adapter null if the binding context isn't an
            // IMvxAndroidBindingContext.
            var rvAdapter = new SearchLocationsListAdapter(BindingContext as IMvxAndroidBindingContext);
            mvxRecycler.Adapter = rvAdapter;

            var set = this.CreateBindingSet<BaseSearchLocationsListFragment<T>, T>();
            set.Bind(svSearch).For(x => x.QueryHint).To(vm => vm.SearchLabel);
            // OneWay carries the command from the view model to the recycler, so a tap runs
            // SelectedCommand with the tapped item.
            set.Bind(mvxRecycler).For(x => x.ItemClick).To(vm => vm.SelectedCommand).OneWay();
            mvxRecycler.ItemTemplateId = Resource.Layout.item_locationsearch;
            // ItemsSource is bound on the adapter created above, because that adapter has replaced
            // the recycler's own.
            set.Bind(rvAdapter).For(x => x.ItemsSource).To(vm => vm.Locations);
            set.Apply();

        }

        private void Sv_search_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            // The whole current text is written on each change, so clearing the box sets
            // SearchTerm to an empty string.
            ViewModel.SearchTerm = e.NewText;
        }
    }

    /// <summary>
    /// The attribute sets AddToBackStack to true for this fragment and for
    /// SearchSubLocationsListFragment below.
    /// </summary>
    [BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]
    public class SearchLocationsListFragment : BaseSearchLocationsListFragment<SearchLocationsListViewModel>
    {

    }

    [BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]
    public class SearchSubLocationsListFragment : BaseSearchLocationsListFragment<SearchSubLocationsListViewModel>
    {

    }
}
