/*
 * Shows the Sections of TransactionBookingConfirmationViewModel as a vertical list through
 * HistoryDetailAdapter, with the up arrow enabled whenever the fragment resumes.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Selnoren.Core;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.StartStop;
using Selnoren.Droid.Shared.Adapters.DefinitionV2;
using MvvmCross.DroidX.RecyclerView;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;
using Syretia.BuildingBlocks.Mobile.Droid.Views;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.StartStop.Transaction
{
    /// <summary>
    /// The fragment is presented inside the MainViewModel host and added to the back stack, so Back
    /// returns to the previous screen.
    /// </summary>
    [BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]
    public class TransactionBookingConfirmationFragment : BaseFragment<TransactionBookingConfirmationViewModel>
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_transactionbookingdetail;

        #region LifeCycle

        /// <summary>
        /// Fires when this fragment is visible to the user.
        /// </summary>

        public override void OnResume()
        {
            base.OnResume();
            // Runs on every resume, so the arrow is restored after another screen has hidden it.
            ActivityToolbar?.SetDisplayHomeAsUpEnabled(true);
        }
     
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var mvxRecycler = view.FindViewById<MvxRecyclerView>(Resource.Id.mvxRecycler);
            // Vertical and not reversed, so sections appear top to bottom in list order.
            mvxRecycler.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false));

            var definitionAdapter = new HistoryDetailAdapter(BindingContext);
            mvxRecycler.Adapter = definitionAdapter;

            var set = CreateBindingSet();
            // ItemsSource is bound on the adapter, not on the recycler, so the adapter must
            // already be attached before Apply.
            set.Bind(definitionAdapter).For(x => x.ItemsSource).To(vm => vm.Sections).OneWay();
            set.Apply();
        }

        #endregion
    }
}
