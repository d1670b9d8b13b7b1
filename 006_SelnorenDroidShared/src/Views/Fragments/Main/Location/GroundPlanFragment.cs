using Android.OS;
using Android.Views;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.Location;
using MvvmCross.Binding.BindingContext;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;
using Syretia.BuildingBlocks.Mobile.Droid.Views.ImageViews;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.Location
{
    /// <summary>
    /// Shows the ground plan of a location as one image, on the back stack of the main activity.
    /// </summary>
    [BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]
    public class GroundPlanFragment : BaseFragment<GroundPlanViewModel>
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_groundplan;

        public override void OnResume()
        {
            base.OnResume();
            // Set on every resume because the activity toolbar is shared between screens.
            ActivityToolbar?.SetDisplayHomeAsUpEnabled(true);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var set = CreateBindingSet();
            // ImagePath is the thumbnail's download URL, so it goes to Url, which loads it at once.
            set.Bind(view.FindViewById<UrlImageView>(Resource.Id.uivPhoto)).For(x => x.Url).To(vm => vm.ImagePath).OneWay();
            set.Apply();
        }
    }
}
