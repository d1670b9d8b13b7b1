/*
 * Shows a list of nearby locations and a button to search other locations on top of the base map
 * fragment, using bindings to the view model. OnViewCreated wires the bindings once the view
 * exists. OnResume and PresentationAttribute both branch on whether PreloadedLocations is null:
 * preloaded data gives a plain fragment under MainViewModel, otherwise the screen sits in the
 * locations bottom-navigation tab.
 */
#nullable disable
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.Location.OldFlow.Map;
using Selnoren.Droid.Shared.Adapters.Recycler;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Plugin.Visibility;
using MvvmCross.Presenters;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.Location.OldFlow.Map
{
    public class NearbySearchMapFragment : BaseMapFragment<NearbySearchMapViewModel>, IMvxOverridePresentationAttribute
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_nearbysearchmap;

        public override void OnResume()
        {
            base.OnResume();

            // Null PreloadedLocations matches the tab presentation chosen in
            // PresentationAttribute, so the up arrow is turned off; ?. skips this when no toolbar
            // exists.
            if (ViewModel.PreloadedLocations == null)
                ActivityToolbar?.SetDisplayHomeAsUpEnabled(false);
        }

        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var cntLocations = view.FindViewById<ViewGroup>(Resource.Id.cnt_locations);
            var tvDescription = view.FindViewById<Android.Widget.TextView>(Resource.Id.tv_description);
            var btnSearchLocations = view.FindViewById<Android.Widget.Button>(Resource.Id.btn_searchlocation);
            var mvxRecyclerLocations = view.FindViewById<MvvmCross.DroidX.RecyclerView.MvxRecyclerView>(Resource.Id.mvx_recycler);
            // Draws a vertical divider between list rows.
            mvxRecyclerLocations.AddItemDecoration(new DividerItemDecoration(Context, DividerItemDecoration.Vertical));

            // The fragment's BindingContext is passed so each row can bind to its item.
            var adapter = new SearchLocationsListAdapter(BindingContext);
            mvxRecyclerLocations.Adapter = adapter;

            var set = CreateBindingSet();

            // MvxVisibilityValueConverter turns the bool into a View visibility, with false hiding
            // the container.
            set.Bind(cntLocations)
               .For(x => x.Visibility)
               .To(vm => vm.IsSearchOtherVisible)
               .WithConversion<MvxVisibilityValueConverter>()
               .OneWay();

            set.Bind(tvDescription)
               .For(x => x.Visibility)
               .To(vm => vm.IsNearbyLocationsVisible)
               .WithConversion<MvxVisibilityValueConverter>()
               .OneWay();

            // Shares IsNearbyLocationsVisible with the description so the list and its label show
            // and hide together.
            set.Bind(mvxRecyclerLocations)
               .For(x => x.Visibility)
               .To(vm => vm.IsNearbyLocationsVisible)
               .WithConversion<MvxVisibilityValueConverter>()
               .OneWay();

            set.Bind(tvDescription)
               .For(x => x.Text)
               .To(vm => vm.NearbyLocationsLabel)
               .OneWay();

            set.Bind(btnSearchLocations)
               .For(x => x.Text)
               .To(vm => vm.SearchOtherLocationLabel)
               .OneWay();

            set.Bind(btnSearchLocations)
               .For(x => x.BindClick())
               .To(vm => vm.GoSearchLocationCommand)
               .OneWay();

            // ItemTemplateId is set to a fixed layout id, not bound to a view model property.
            mvxRecyclerLocations.ItemTemplateId = Resource.Layout.item_locationsearch;

            // ItemsSource is bound on the adapter itself, in the default binding mode.
            set.Bind(adapter)
                .For(x => x.ItemsSource)
                .To(vm => vm.NearbyLocations);

            // A row tap runs NearbyLocationsCommand with that row's item.
            set.Bind(mvxRecyclerLocations)
               .For(x => x.ItemClick)
               .To(vm => vm.NearbyLocationsCommand);

            // No binding takes effect until Apply is called.
            set.Apply();
        }

        public MvvmCross.Presenters.Attributes.MvxBasePresentationAttribute PresentationAttribute(MvvmCross.ViewModels.MvxViewModelRequest request)
        {
            // Only an instance request carries a view model object, so other request kinds fall
            // through to the tab presentation.
            if (request is MvvmCross.ViewModels.MvxViewModelInstanceRequest instanceRequest && instanceRequest.ViewModelInstance is NearbySearchMapViewModel viewModel)
                if (viewModel.PreloadedLocations != null)
                    return new BuildingBlockFragmentPresentationAttribute(typeof(MainViewModel));

            return new BottomNavigationPresentationAttribute("TabLocations", "tab_locations", typeof(MainViewModel), "cntContent", false);
        }
    }
}
