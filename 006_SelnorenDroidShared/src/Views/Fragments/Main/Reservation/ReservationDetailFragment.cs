/*
 * Shows a reservation's detail sections in a fragment added to the back stack. Once the view
 * exists, the recycler list gets a layout manager and an adapter, and the view model's Sections
 * are bound into that adapter; each resume turns on the toolbar's up arrow.
 */
using Syretia.BuildingBlocks.Mobile.Droid.BaseClasses.BuildingBlocks;
using Syretia.BuildingBlocks.Mobile.Droid.BaseClasses.Views.ContentViews;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;
using Android.Views;
using Android.OS;
using AndroidX.RecyclerView.Widget;
using Selnoren.Core.ViewModels.Main.Reservation;
using MvvmCross;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.Business;
using Selnoren.Core.Business.Definitions;
using Selnoren.Core.Business.Lanterns;
using Selnoren.Apps.Domain.Dtos.Definition;
using Selnoren.Apps.Domain.Dtos.Lantern;
using Selnoren.Core;
using Selnoren.Droid.Shared.Adapters.Definition;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.Reservation
{
    [BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]
    public class ReservationDetailFragment : BaseFragment<ReservationDetailViewModel>
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_reservationdetail;

        public override void OnResume()
        {
            base.OnResume();
            // The null-conditional call skips this when no toolbar is present.
            ActivityToolbar?.SetDisplayHomeAsUpEnabled(true);      
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var rv = view.FindViewById<MvxRecyclerView>(Resource.Id.mvx_recycler);
            // A RecyclerView lays out no rows until it has a layout manager.
            rv.SetLayoutManager(new LinearLayoutManager(Context));

            // The adapter gets the fragment's binding context so its item views can be inflated
            // and bound.
            var adapter = new ReservationDetailAdapter(((IMvxAndroidBindingContext)BindingContext));
            rv.Adapter = adapter;

            var set = CreateBindingSet();
            // OneWay pushes changes in Sections to the adapter and never writes back.
            set.Bind(adapter).For(x => x.Sections).To(vm => vm.Sections).OneWay();
            // The bindings stay inactive until Apply runs.
            set.Apply();
        }
    }
}
