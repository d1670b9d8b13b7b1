/*
 * Root settings tab that binds the view model's Sections one-way to a vertical recycler. On every
 * resume it resets toolbar and window state. Unlike the other settings fragments, it hides the up
 * arrow, forces the toolbar visible and binds no item click.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;
using Syretia.BuildingBlocks.Mobile.Droid.Views;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.Settings;
using Selnoren.Droid.Shared.Adapters.DefinitionV2;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.Settings
{
    [BottomNavigationPresentation("TabSettings", "tab_settings", typeof(MainViewModel), "cntContent", false, AddToBackStack = false)]
    public class SettingsFragment : BaseFragment<SettingsViewModel>
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_mvxrecycler;

        public override void OnResume()
        {
            base.OnResume();
            // There is no up arrow here, unlike the other settings screens that enable it. The
            // cast on the next line throws if the host activity is not a BuildingBlockActivity.
            ActivityToolbar?.SetDisplayHomeAsUpEnabled(false);
            ((BuildingBlockActivity)Activity).Toolbar.Visibility = ViewStates.Visible;

            // Fitting system windows and clearing TranslucentStatus happen only on API 23 and
            // above. On older devices the container and status bar keep whatever state they
            // already had.
            if ((int)Build.VERSION.SdkInt >= 23) 
            { 
                // FindViewById on the activity returns null when there is no cntContainer, hence
                // the null-conditional call.
                Activity.FindViewById(Resource.Id.cntContainer)?.SetFitsSystemWindows(true);
                Activity.Window?.ClearFlags(WindowManagerFlags.TranslucentStatus);
            }

            // This applies on every API level, so the window resizes for the soft keyboard instead
            // of panning.
            Activity.Window?.SetSoftInputMode(SoftInput.AdjustResize);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            
            var mvxRecycler = view.FindViewById<MvxRecyclerView>(Resource.Id.mvxRecycler);
            mvxRecycler.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false));
            var adapter = new SettingsDefinitionAdapter((IMvxAndroidBindingContext)BindingContext);
            mvxRecycler.Adapter = adapter;
            var set = this.CreateBindingSet<BaseFragment<SettingsViewModel>, SettingsViewModel>();
            // The binding is one-way: changes to Sections refresh the list, and the adapter never
            // writes back.
            set.Bind(adapter).For(x => x.ItemsSource).To(vm => vm.Sections).OneWay();
            set.Apply();
        }
    }
}
