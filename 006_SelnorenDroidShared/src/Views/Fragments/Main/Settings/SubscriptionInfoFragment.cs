/*
 * Shows subscription info as a vertical list. After the view is created, a
 * SettingsDefinitionAdapter is attached to the shared recycler and its ItemsSource is bound
 * one-way to the view model's Sections. Each resume turns on the toolbar's up arrow, and unlike
 * SubscriptionInfoEditFragment, back presses are not intercepted.
 */
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.Settings;
using Selnoren.Droid.Shared.Adapters.DefinitionV2;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.Settings
{
    [BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]
    public class SubscriptionInfoFragment : BaseFragment<SubscriptionInfoViewModel>
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_mvxrecycler;

        public override void OnResume()
        {
            base.OnResume();
            // If ActivityToolbar is null, the up-arrow setting is skipped.
            ActivityToolbar?.SetDisplayHomeAsUpEnabled(true);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // This is the same recycler setup as the other settings fragments: vertical and not
            // reversed.
            var mvxRecycler = view.FindViewById<MvxRecyclerView>(Resource.Id.mvxRecycler);
            mvxRecycler.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false));
            var adapter = new SettingsDefinitionAdapter((IMvxAndroidBindingContext)BindingContext);
            mvxRecycler.Adapter = adapter;
            var set = this.CreateBindingSet<BaseFragment<SubscriptionInfoViewModel>, SubscriptionInfoViewModel>();
            // The bindings in the set only start when Apply runs, after the adapter is already
            // attached to the recycler.
            set.Bind(adapter).For(x => x.ItemsSource).To(vm => vm.Sections).OneWay();
            set.Apply();
        }
    }
}
