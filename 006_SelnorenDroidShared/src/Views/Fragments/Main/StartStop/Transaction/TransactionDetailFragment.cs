/*
 * Shows a transaction's details as a vertical list of sections plus an optional start-chat button,
 * all bound one way to TransactionDetailViewModel. OnResume reshapes the host window each time the
 * fragment returns: it makes the activity toolbar visible, on API 23 and later stops content
 * drawing under a translucent status bar, makes the window resize for the soft keyboard, and
 * enables the up arrow. For the toolbar step the hosting activity must be a BuildingBlockActivity,
 * or the cast throws. OnViewCreated then connects the list adapter and the button to the view
 * model.
 */
using Android.App;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.StartStop;
using Selnoren.Droid.Shared.Adapters.DefinitionV2;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;
using Syretia.BuildingBlocks.Mobile.Droid.Views;


namespace Selnoren.Droid.Shared.Views.Fragments.Main.StartStop.Transaction
{
    [BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]
    public class TransactionDetailFragment : BaseFragment<TransactionDetailViewModel>
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_transactiondetail;

        public override void OnResume()
        {
            base.OnResume();

            ((BuildingBlockActivity)Activity).Toolbar.Visibility = ViewStates.Visible;

            // Both steps run only on API 23 (M) and later: the container fits system windows, so
            // it gets padding for the status bar, and clearing TranslucentStatus stops content
            // from drawing behind it.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                Activity?.FindViewById(Resource.Id.cntContainer)?.SetFitsSystemWindows(true);
                Activity?.Window?.ClearFlags(WindowManagerFlags.TranslucentStatus);
            }

            // AdjustResize shrinks the window when the soft keyboard opens, so content is resized
            // rather than covered.
            Activity?.Window?.SetSoftInputMode(SoftInput.AdjustResize);

            ActivityToolbar?.SetDisplayHomeAsUpEnabled(true);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var sections = view.FindViewById<MvxRecyclerView>(Resource.Id.mvxRecycler);
            sections.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false));

            var sectionsAdapter = new HistoryDetailAdapter(BindingContext);
            sections.Adapter = sectionsAdapter;

            var bindingSetCheckout = this.CreateBindingSet<TransactionDetailFragment, TransactionDetailViewModel>();

            // HistoryDetailAdapter takes its rows through ItemsSource, so Sections is bound there
            // rather than to a Sections property.
            bindingSetCheckout.Bind(sectionsAdapter).For(x => x.ItemsSource).To(vm => vm.Sections).OneWay();

            var startChatBtn = view.FindViewById<Google.Android.Material.Button.MaterialButton>(Resource.Id.btnStartChat);

            bindingSetCheckout.Bind(startChatBtn).For(x => x.Text).To(vm => vm.StartChatLabel).OneWay();
            // BindVisible shows the button only while CanStartChat is true.
            bindingSetCheckout.Bind(startChatBtn).For(x => x.BindVisible()).To(vm => vm.CanStartChat).OneWay();
            // A tap runs StartChartCommmand.
            bindingSetCheckout.Bind(startChatBtn).For(x => x.BindClick()).To(vm => vm.StartChartCommmand).OneWay();

            // Bindings declared after Apply would not be active.
            bindingSetCheckout.Apply();
        }
    }
}
