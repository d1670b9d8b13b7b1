/*
 * Shows two cards that let the user search locations either as a list or on a map. The fragment is
 * presented inside the MainViewModel host and added to the back stack. OnViewCreated finds each
 * card and its title and description text views. It then binds them one way to the
 * SearchLocationViewModel's commands and text properties.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.Location.OldFlow;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.Location.OldFlow
{
    [BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]
    public class SearchLocationFragment : BaseFragment<SearchLocationViewModel>
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_searchlocation;

        public override void OnResume()
        {
            base.OnResume();
            // Done in OnResume so the up arrow is turned on each time the fragment becomes visible
            // again; nothing happens when there is no toolbar.
            ActivityToolbar?.SetDisplayHomeAsUpEnabled(true);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            #region VIEWS
            CardView cvSearchList = view.FindViewById<CardView>(Resource.Id.cv_searchlist);
            TextView txtListMain = view.FindViewById<TextView>(Resource.Id.txt_list_main);
            TextView txtListDescription = view.FindViewById<TextView>(Resource.Id.txt_list_description);

            CardView cvSearchMap = view.FindViewById<CardView>(Resource.Id.cv_searchmap);
            TextView txtMapMain = view.FindViewById<TextView>(Resource.Id.txt_map_main);
            TextView txtMapDescription = view.FindViewById<TextView>(Resource.Id.txt_map_description);
            #endregion

            #region BINDINGS
            var BindingSet = CreateBindingSet();
            // BindClick sends a tap anywhere on the card to GoListCommand.
            BindingSet?.Bind(cvSearchList).For(x => x.BindClick()).To(vm => vm.GoListCommand).OneWay();
            BindingSet?.Bind(txtListMain).For(x => x.Text).To(vm => vm.SearchListTitle).OneWay();
            BindingSet?.Bind(txtListDescription).For(x => x.Text).To(vm => vm.SearchListSubTitle).OneWay();
            
            BindingSet?.Bind(cvSearchMap).For(x => x.BindClick()).To(vm => vm.GoMapCommand).OneWay();
            BindingSet?.Bind(txtMapMain).For(x => x.Text).To(vm => vm.SearchMapTitle).OneWay();
            BindingSet?.Bind(txtMapDescription).For(x => x.Text).To(vm => vm.SearchMapSubTitle).OneWay();
            // Apply turns on all the bindings declared above; none of them take effect before this
            // call.
            BindingSet.Apply();
            #endregion
        }
    }
}
