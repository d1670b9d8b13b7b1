/*
 * Edit screen for subscription info, shown as a vertical list bound one-way to the view model's
 * Sections. On resume it turns on the up arrow and registers itself as the activity's back-press
 * listener. OnBackPressed then hands the press to the view model's CloseCommand. Because
 * registration happens in OnResume, it is repeated whenever the fragment becomes active again.
 */
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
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
    [BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]
    public class SubscriptionInfoEditFragment : BaseFragment<SubscriptionInfoEditViewModel>
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_mvxrecycler;

        public override void OnResume()
        {
            base.OnResume();
            // The cast on the following line throws InvalidCastException if the host activity is
            // not a BuildingBlockActivity.
            ActivityToolbar?.SetDisplayHomeAsUpEnabled(true);
            ((BuildingBlockActivity)this.Activity).OnBackPressedListener = this;
        }

        /// <summary>
        /// Every back press is reported as handled by returning true, and closing the screen is
        /// left to CloseCommand on the view model.
        /// </summary>
        public override bool OnBackPressed()
        {
            this.ViewModel.CloseCommand.Execute();
            return true;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var mvxRecycler = view.FindViewById<MvxRecyclerView>(Resource.Id.mvxRecycler);
            mvxRecycler.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false));
            var adapter = new SettingsDefinitionAdapter((IMvxAndroidBindingContext)BindingContext);
            mvxRecycler.Adapter = adapter;
            var set = this.CreateBindingSet<BaseFragment<SubscriptionInfoEditViewModel>, SubscriptionInfoEditViewModel>();
            // Sections feeds the adapter one-way, so edits made in the list are not written back
            // through this binding.
            set.Bind(adapter).For(x => x.ItemsSource).To(vm => vm.Sections).OneWay();
            set.Apply();
        }
    }
}
