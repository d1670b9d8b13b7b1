/*
 * Shows the view model's Models collection as a vertical list in a fragment presented within
 * MainViewModel and added to the back stack. After the recycler view is found, it gets a layout
 * manager and a DefaultModelsDefinitionAdapter. That adapter shares the fragment's binding
 * context. Only then is the adapter's ItemsSource bound to Models, so the list refreshes from the
 * view model.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.Settings;
using Selnoren.Droid.Shared.Adapters;
using Selnoren.Droid.Shared.Adapters.DefinitionV2;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;
using Xamarin.Essentials;
using AndroidX.RecyclerView.Widget;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.Settings
{
    [BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]
    public class QuestionsSettingsFragment : BaseFragment<QuestionsSettingsViewModel>
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_mvxrecycler;

        public override void OnResume()
        {
            base.OnResume();
            ActivityToolbar?.SetDisplayHomeAsUpEnabled(true);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var mvxRecycler = view.FindViewById<MvxRecyclerView>(Resource.Id.mvxRecycler);
            // The false argument keeps normal order, so the first item sits at the top.
            mvxRecycler.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false));

            // The cast throws InvalidCastException if BindingContext is not an
            // IMvxAndroidBindingContext.
            var adapter = new DefaultModelsDefinitionAdapter((IMvxAndroidBindingContext)BindingContext);
            mvxRecycler.Adapter = adapter;

            var set = this.CreateBindingSet<QuestionsSettingsFragment, QuestionsSettingsViewModel>();
            // One-way, so new values of Models reach the adapter but the adapter never writes
            // back.
            set.Bind(adapter).For(x => x.ItemsSource).To(vm => vm.Models).OneWay();
            set.Apply();
        }
    }
}
