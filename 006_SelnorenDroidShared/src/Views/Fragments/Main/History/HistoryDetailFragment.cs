/*
 * Shows one history entry's details as a vertical list of sections with a start-chat button, all
 * driven by HistoryDetailViewModel. OnViewCreated builds the RecyclerView and its adapter first,
 * because the bindings target that adapter. It then gathers every binding in one set and applies
 * them together. OnResume turns the toolbar's up arrow on each time the fragment comes back to the
 * front.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.History;
using Selnoren.Droid.Shared.Adapters;
using Selnoren.Droid.Shared.Adapters.DefinitionV2;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding;
using Android.Widget;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;
using Google.Android.Material.Button;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.History
{
    /// <summary>
    /// Hosted under MainViewModel, with AddToBackStack set so the fragment is placed on the back
    /// stack.
    /// </summary>
    [BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]
    public class HistoryDetailFragment: BaseFragment<HistoryDetailViewModel>
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_historydetail;

        public override void OnResume()
        {
            base.OnResume();
            // The null-conditional call skips this when there is no toolbar.
            ActivityToolbar?.SetDisplayHomeAsUpEnabled(true);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            

            var mvxNotificationListNotifications = view.FindViewById<MvxRecyclerView>(Resource.Id.mvxRecycler);
            mvxNotificationListNotifications.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false));
            // The adapter gets the fragment's BindingContext so its item views can bind.
            var adapter = new HistoryDetailAdapter(BindingContext);
         
            mvxNotificationListNotifications.Adapter = adapter;
            
            var set = this.CreateBindingSet<HistoryDetailFragment, HistoryDetailViewModel>();

            // OneWay means changes to Sections flow to the adapter, and nothing flows back.
            set.Bind(adapter)
                .For(x => x.ItemsSource)
                .To(vm => vm.Sections)
                .OneWay();

            var btn = view.FindViewById<MaterialButton>(Resource.Id.btnStartChat);
            set.Bind(btn).For(x => x.Text).To(vm => vm.StartChatLabel).OneWay();
          
            // The button is shown or hidden as CanStartChat changes.
            set.Bind(btn).For(v => v.BindVisible()).To(vm => vm.CanStartChat).OneWay();

            set.Bind(btn).For(v => v.BindClick())
                .To(vm => vm.StartChartCommmand).OneWay();

            // None of the bindings above take effect until Apply runs.
            set.Apply();
        }
    }
}
