using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Selnoren.Core.Messages;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.Location;
using Selnoren.Droid.Shared.Adapters.Recycler;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Plugin.Messenger;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.Location
{
    /// <summary>
    /// Full-screen photo pager on the back stack of the main activity. It uses the same swiping
    /// list and BigPhotoAdapter as the photo viewer inside LocationMapFragment, and publishes the
    /// visible index so the view model's counter label follows the swipes.
    /// </summary>
    [BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]
    public class FullscreenPhotoFragment : BaseFragment<FullscreenPhotoViewModel>
    {
        private RecyclerView _mvxBigPhoto;
        private BigPhotoAdapter _bigPhotoAdapter;
        private int _publishedIndex = -1;

        protected override int FragmentLayoutId => Resource.Layout.fragment_fullscreenphoto;

        public override void OnResume()
        {
            base.OnResume();
            // Set on every resume because the activity toolbar is shared between screens.
            ActivityToolbar?.SetDisplayHomeAsUpEnabled(true);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            _mvxBigPhoto = view.FindViewById<RecyclerView>(Resource.Id.mvxBigPhoto);
            // The adapter only stores the LocationMapViewModel it is given and never reads it, so
            // none is passed here. The photos come from the view model, prepared before the view.
            _bigPhotoAdapter = new BigPhotoAdapter(null)
            {
                Items = ViewModel.DataSource,
                IsSingle = false
            };
            _mvxBigPhoto.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Horizontal, false));
            new PagerSnapHelper().AttachToRecyclerView(_mvxBigPhoto);
            _mvxBigPhoto.SetAdapter(_bigPhotoAdapter);

            var count = ViewModel.DataSource.Count;
            // A single photo is one page. Otherwise the adapter repeats the photos endlessly, so
            // the list starts on a multiple of the photo count near the middle, plus the index of
            // the chosen photo, leaving room to swipe both ways.
            if (count > 1)
            {
                var middle = int.MaxValue / 2;
                _mvxBigPhoto.ScrollToPosition(middle - middle % count + ViewModel.SelectedIndex);
            }

            _mvxBigPhoto.ScrollChange += (sender, args) =>
            {
                var topPosition = ((LinearLayoutManager)_mvxBigPhoto.GetLayoutManager()).FindFirstCompletelyVisibleItemPosition();
                // -1 while a swipe leaves no page fully shown; the label keeps its value until the
                // snap settles.
                if (topPosition == -1)
                {
                    return;
                }

                var index = topPosition % count;
                if (index == _publishedIndex)
                {
                    return;
                }

                _publishedIndex = index;
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new PhotoIndexMessageModel(this) { SelectedIndex = index });
            };

            var set = CreateBindingSet();
            set.Bind(view.FindViewById<TextView>(Resource.Id.tvBigPhotoCount)).For(x => x.Text).To(vm => vm.SelectedIndexLabel).OneWay();
            set.Bind(view.FindViewById(Resource.Id.ivClosePhoto)).For(x => x.BindClick()).To(vm => vm.CloseCommand);
            set.Apply();
        }
    }
}
