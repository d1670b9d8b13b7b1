/*
 * Shows the history tab as a list of sections, sends item clicks to the view model, and loads more
 * rows as the user scrolls. OnResume resets the activity each time the tab returns: it hides the
 * up arrow and shows the toolbar, and on API 23 or higher it sets fits-system-windows and clears
 * translucent status. It also sets resize input mode. OnViewCreated sets up the adapter and
 * bindings, then attaches a ScrollListener that shares the same adapter and view model. That
 * listener requests one LoadMoreAsync at a time when a loader row comes fully into view.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.History;
using Selnoren.Droid.Shared.Adapters;
using Selnoren.Droid.Shared.Adapters.DefinitionV2;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding;
using Android.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;
using Syretia.BuildingBlocks.Mobile.Droid.Views;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.History
{
    /// <summary>
    /// Registers this fragment as the "TabHistory" bottom-navigation tab, shown in the "cntContent"
    /// container and kept off the back stack.
    /// </summary>
    [BottomNavigationPresentation("TabHistory", "tab_history", typeof(MainViewModel), "cntContent", AddToBackStack = false)]
    public class HistoryFragment: BaseFragment<HistoryViewModel>
    {
        protected override int FragmentLayoutId => Resource.Layout.fragment_history;

      

        public override void OnResume()
        {
            base.OnResume();
            ActivityToolbar?.SetDisplayHomeAsUpEnabled(false);

            ((BuildingBlockActivity)Activity).Toolbar.Visibility = ViewStates.Visible;

            // 23 is the Android 6.0 (Marshmallow) API level.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 23)
            {
                Activity.FindViewById(Resource.Id.cntContainer)?.SetFitsSystemWindows(true);
                Activity.Window?.ClearFlags(WindowManagerFlags.TranslucentStatus);
            }
            // AdjustResize makes the window resize when the soft keyboard opens.
            Activity.Window?.SetSoftInputMode(SoftInput.AdjustResize);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var mvxNotificationListNotifications = view.FindViewById<MvxRecyclerView>(Resource.Id.MvxRecycler);
            mvxNotificationListNotifications.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false));

            var adapter = new HistoryAdapter(BindingContext, ViewModel, mvxNotificationListNotifications);
            mvxNotificationListNotifications.Adapter = adapter;

            var set = this.CreateBindingSet<HistoryFragment, HistoryViewModel>();

            // No binding mode is given here, so the binding's default mode applies.
            set.Bind(adapter)
                .For(x => x.ItemsSource)
                .To(vm => vm.Sections);

        

            set.Bind(mvxNotificationListNotifications)
                .For(x => x.ItemClick)
                .To(vm => vm.ClickCommand);

            set.Apply();

            // This looks up the same MvxRecycler id as above, so it returns the same list.
            var mvxRecyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.MvxRecycler);
            mvxRecyclerView.AddOnScrollListener(new ScrollListener(adapter, ViewModel));
        }

        private class ScrollListener : RecyclerView.OnScrollListener
        {
            private readonly HistoryAdapter _adapter;
            private readonly HistoryViewModel _historyViewModel;
            /// <summary>
            /// True while a LoadMoreAsync call is running. Further scroll events skip loading until
            /// it is reset.
            /// </summary>
            private bool _isLoading;

            public ScrollListener(HistoryAdapter adapter, HistoryViewModel historyViewModel)
            {
                _adapter = adapter;
                _historyViewModel = historyViewModel;
            }

            public override async void OnScrolled(RecyclerView recyclerView, int dx, int dy)
            {
                base.OnScrolled(recyclerView, dx, dy);

                var layoutManager = (LinearLayoutManager)recyclerView.GetLayoutManager();
                // If there is no layout manager, or no item is fully visible, the position is 0 or
                // -1. Either value fails the > 0 check below.
                var lastVisibleItemPosition = layoutManager?.FindLastCompletelyVisibleItemPosition() ?? 0;

                // Loading starts only when the last fully visible row is a view type 29 row. For
                // example, if the last fully visible row is at position 40 and has that type, one
                // load begins.
                if (lastVisibleItemPosition > 0 &&
                    !_isLoading &&
                    layoutManager != null &&
                    _adapter.Definitions[lastVisibleItemPosition].ViewType == 29)
                {
                    // Set before the await, so scroll events that arrive during the load return
                    // early.
                    _isLoading = true;

                    try
                    {
                        await _historyViewModel.LoadMoreAsync();
                    }
                    catch (Exception)
                    {
                        // On failure the loader row is removed in a queued call with Post, not
                        // inside the scroll callback itself.
                        recyclerView.Post(() =>
                        {
                            _adapter.RemoveMoreItemsLoader();
                        });
                    }
                    finally
                    {
                        // Reset in finally, so a failed load does not stop later loads.
                        _isLoading = false;
                    }
                }
            }
        }
      

    }
}
