using Android.OS;
using Android.Views;
using Android.Widget;
using Selnoren.Core.ViewModels;
using Selnoren.Droid.Shared.Views.Activities.ActivityViewModels;
using MvvmCross.Binding.BindingContext;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;

namespace Selnoren.Droid.Shared.Views.Fragments.Login
{
    /// <summary>
    /// Maintenance notice that the login screen opens at app start. It replaces the login in the
    /// login container without a back stack entry; the view model returns to the login itself once
    /// maintenance is over.
    /// </summary>
    [BuildingBlockFragmentPresentation(typeof(LoginContainerViewModel))]
    public class MaintenanceFragment : BaseFragment<MaintenanceViewModel>
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_maintenance;

        public override void OnResume()
        {
            base.OnResume();
            // Runs on every resume, so the up arrow stays hidden while the notice is shown.
            ActivityToolbar?.SetDisplayHomeAsUpEnabled(false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var set = CreateBindingSet();
            // The whole response is replaced on every status check, so both texts follow the
            // latest notice.
            set.Bind(view.FindViewById<TextView>(Resource.Id.tvTitle)).For(x => x.Text).To(vm => vm.MaintenanceResponse.Title).OneWay();
            set.Bind(view.FindViewById<TextView>(Resource.Id.tvMessage)).For(x => x.Text).To(vm => vm.MaintenanceResponse.Message).OneWay();
            set.Apply();
        }
    }
}
