/*
 * Adds a search box over the map screen and a results list that takes the map's place.
 * IsSearchResultVisible drives both views through opposite visibility converters, so the map and
 * the list swap when it changes. The list uses the same divider, adapter and row layout as the
 * location list screens, and typed text goes straight to the view model's SearchTerm.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.Location.OldFlow.List;
using Selnoren.Core.ViewModels.Main.Location.OldFlow.Map;
using Selnoren.Droid.Shared.Adapters.Recycler;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.Location.OldFlow.Map
{
    /// <summary>
    /// MapView, bound below, is taken from BaseMapFragment.
    /// </summary>
    [BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]
    public class SearchMapFragment : BaseMapFragment<SearchMapViewModel>
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_searchmap;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            var svSearch = view.FindViewById<SearchView>(Resource.Id.sv_search);
            svSearch.QueryTextChange += Sv_search_QueryTextChange; ;

            var mvxRecycler = view.FindViewById<MvxRecyclerView>(Resource.Id.mvx_recycler);
            mvxRecycler.AddItemDecoration(new DividerItemDecoration(Context, DividerItemDecoration.Vertical));
            var rvAdapter = new SearchLocationsListAdapter(BindingContext as IMvxAndroidBindingContext);
            mvxRecycler.Adapter = rvAdapter;

            var set = this.CreateBindingSet<SearchMapFragment, SearchMapViewModel>();

            set.Bind(svSearch).For(x => x.QueryHint).To(vm => vm.PlaceHolderSearch);

            // The inverted converter hides the map when IsSearchResultVisible is true and shows it
            // when it is false.
            set.Bind(MapView).For(x => x.Visibility).To(vm => vm.IsSearchResultVisible)
                .WithConversion<MvvmCross.Plugin.Visibility.MvxInvertedVisibilityValueConverter>();

            // The plain converter does the opposite, showing the list when IsSearchResultVisible
            // is true, so the list and the map take turns on screen.
            set.Bind(mvxRecycler).For(x => x.Visibility).To(vm => vm.IsSearchResultVisible)
              .WithConversion<MvvmCross.Plugin.Visibility.MvxVisibilityValueConverter>();

            //Bind the search list
            set.Bind(mvxRecycler).For(x => x.ItemClick).To(vm => vm.ListItemSelectedCommand).OneWay();
            // The template id is a fixed layout id, not a view model property, so every row uses
            // the same location search layout.
            mvxRecycler.ItemTemplateId = Resource.Layout.item_locationsearch;
            // The rows come from SearchItems, not from the Locations property used on the list
            // screens.
            set.Bind(rvAdapter).For(x => x.ItemsSource).To(vm => vm.SearchItems);
            set.Apply();
        }

        private void Sv_search_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            // SearchTerm is set on every change, clearing included; SearchItems and
            // IsSearchResultVisible are left to the view model.
            ViewModel.SearchTerm = e.NewText;
        }
    }
}
