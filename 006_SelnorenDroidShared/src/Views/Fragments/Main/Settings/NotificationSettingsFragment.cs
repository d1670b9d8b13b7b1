/*
 * Shows notification settings as a vertical list. Once the view exists, a
 * SettingsDefinitionAdapter fills the shared recycler from the view model's Sections, and taps on
 * rows go to SelectedCommand. Every resume turns the toolbar's up arrow back on.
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
    public class NotificationSettingsFragment : BaseFragment<NotificationSettingsViewModel>
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_mvxrecycler;

        public override void OnResume()
        {
            base.OnResume();
            // This runs on every resume, not only the first, so the up arrow comes back after
            // SettingsFragment has turned it off.
            ActivityToolbar?.SetDisplayHomeAsUpEnabled(true);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);


            var mvxRecycler = view.FindViewById<MvxRecyclerView>(Resource.Id.mvxRecycler);
            mvxRecycler.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false));
            // The cast throws InvalidCastException if BindingContext is not an
            // IMvxAndroidBindingContext.
            var adapter = new SettingsDefinitionAdapter((IMvxAndroidBindingContext)BindingContext);
            mvxRecycler.Adapter = adapter;
            var set = this.CreateBindingSet<BaseFragment<NotificationSettingsViewModel>, NotificationSettingsViewModel>();
            set.Bind(adapter).For(x => x.ItemsSource).To(vm => vm.Sections).OneWay();
            // Of the settings fragments, only this one binds ItemClick. MvvmCross runs
            // SelectedCommand with the tapped item.
            set.Bind(mvxRecycler).For(x => x.ItemClick).To(vm => vm.SelectedCommand).OneWay();
            // Nothing in the set takes effect until Apply runs, and by then the adapter is already
            // attached.
            set.Apply();
        }
    }
}
