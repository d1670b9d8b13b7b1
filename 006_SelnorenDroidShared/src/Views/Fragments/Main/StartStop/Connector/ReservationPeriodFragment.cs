/*
 * Shows two vertical sliders, one for days and one for times, and keeps them in step with the view
 * model through MvvmCross bindings. The view model pushes its day and time lists into the list
 * properties, and their setters hand each list to its adapter. The bound selected time goes the
 * other way and scrolls the time slider to that entry. When a slider reports a selected index, the
 * matching view model item is passed to the day or time command. Tapping an item smooth-scrolls
 * its list to it.
 */
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;
using Syretia.BuildingBlocks.Mobile.Droid;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;

using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using AndroidX.RecyclerView.Widget;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.StartStop;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Droid.Shared.Adapters.Recycler;
using Selnoren.Droid.Shared.Views.LayoutManagers;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Views;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.StartStop.Connector
{
    [BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]
    public class ReservationPeriodFragment : BaseFragment<ReservationPeriodViewModel>
    {
        /// <summary>
        /// Created in OnViewCreated; until then the setters only store the lists.
        /// </summary>
        ReservationPeriodDayAdapter _dayAdapter;
        ReservationPeriodTimeAdapter _timeAdapter;
        SliderLayoutManager _timeSlideManager;

        List<ReservationPeriodDayModel> _dayModels = new List<ReservationPeriodDayModel>();
        public List<ReservationPeriodDayModel> DayModels
        {
            get
            {
                return _dayModels;
            }
            set
            {
                _dayModels = value;
                // Skips the adapter while it is not yet created or when the list is null, but the
                // null list is still stored and returned by the getter.
                if(_dayAdapter != null && _dayModels != null)
                    _dayAdapter.SetData(_dayModels);
            }
        }


        List<ReservationPeriodTimeModel> _timeModels = new List<ReservationPeriodTimeModel>();
        public List<ReservationPeriodTimeModel> TimeModels
        {
            get
            {
                return _timeModels;
            }
            set
            {
                _timeModels = value;
                if (_timeAdapter != null && _timeModels != null)
                    _timeAdapter.SetData(_timeModels);
            }
        }
        ReservationPeriodTimeModel _timeModel;
        public ReservationPeriodTimeModel TimeModel
        {
            get
            {
                return _timeModel;
            }
            set
            {
                // Returning early stops a second scroll when the binding sends the model that is
                // already current.
                if (_timeModel == value)
                    return;
                _timeModel = value;
                if (_timeAdapter != null && _timeModel != null && _timeSlideManager != null)
                {
                    // The position is looked up in this fragment's TimeModels, so it matches the
                    // adapter only while that list is the one last passed to SetData. A model that
                    // is not in the list gives -1, which is passed on unchanged.
                    var index = TimeModels.IndexOf(_timeModel);
                    _timeSlideManager.ScrollToPosition(index);
                }
            }
        }
        protected override int FragmentLayoutId
        {
            get
            {
                return Resource.Layout.fragment_selectreservationperiod;
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            AndroidX.AppCompat.App.ActionBar actionBar = ActivityToolbar;

            actionBar?.SetDisplayHomeAsUpEnabled(true);
        }

        public override void OnViewCreated(Android.Views.View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var tv_day = view.FindViewById<Android.Widget.TextView>(Resource.Id.tv_day);
            var rv_day = view.FindViewById<RecyclerView>(Resource.Id.rv_day);
            var tv_time = view.FindViewById<Android.Widget.TextView>(Resource.Id.tv_time);
            var rv_time = view.FindViewById<RecyclerView>(Resource.Id.rv_time);
            var btn_next = view.FindViewById<Android.Widget.Button>(Resource.Id.btn_next);

             
            // The day manager stays local, while the time manager is kept in a field because the
            // TimeModel setter scrolls it.
            var dayManager = new SliderLayoutManager(Context, SliderLayoutManager.Vertical, false);
             _timeSlideManager = new SliderLayoutManager(Context, SliderLayoutManager.Vertical, false);
            _dayAdapter = new ReservationPeriodDayAdapter();
            // The adapter passes the tapped item view, and GetChildLayoutPosition turns it into
            // its adapter position.
            _dayAdapter.ClickAction = s => rv_day.SmoothScrollToPosition(rv_day.GetChildLayoutPosition(s));

            // Posting defers padding, the layout manager and the adapter until the list runs its
            // queued work. The bindings below are applied before then, so the adapter already
            // holds its data when it is attached.
            rv_day.Post(() =>
            {
                // 50 dp becomes device pixels, e.g. 100 px at density 2.0, and is used as top and
                // bottom padding around the list items.
                var pixels = (int)ContextExtensions.ConvertToPx(Context, 50, ComplexUnitType.Dip);
                int w = pixels;
                 
                rv_day.SetPadding(0, w, 0, w);

                dayManager.ItemIndexSelected += p =>
                {
                    // Count - 1 >= p means p < Count, so with 3 days index 3 is ignored. The list
                    // is read from the view model when the event fires.
                    if (ViewModel.DayModels != null && ViewModel.DayModels.Count - 1 >= p)
                    {
                        ViewModel.DaySelectedCommand?.Execute(ViewModel.DayModels[p]);
                    }
                };
                rv_day.SetLayoutManager(dayManager);
                rv_day.SetAdapter(_dayAdapter);
            });
             
            _timeAdapter = new ReservationPeriodTimeAdapter();
            _timeAdapter.ClickAction = s => rv_time.SmoothScrollToPosition(rv_time.GetChildLayoutPosition(s));
            rv_time.Post(() =>
            {
                var pixels = (int)ContextExtensions.ConvertToPx(Context, 50, ComplexUnitType.Dip);
                int y = pixels;
                rv_time.SetPadding(0, y, 0, y);

                _timeSlideManager.ItemIndexSelected += p =>
                {
                    // Same range check as for days, against the view model's time list.
                    if (ViewModel.TimeModels != null && ViewModel.TimeModels.Count - 1 >= p)
                    {
                        ViewModel.TimeSelectedCommand?.Execute(ViewModel.TimeModels[p]);
                    }
                };
                rv_time.SetLayoutManager(_timeSlideManager);
                rv_time.SetAdapter(_timeAdapter);
            });

            // Applied after both adapters exist, so the first values from the view model reach
            // them through the setters.
            var set = this.CreateBindingSet<ReservationPeriodFragment, ReservationPeriodViewModel>();
            set.Bind(this).For(x => x.DayModels).To(vm => vm.DayModels);
            set.Bind(this).For(x => x.TimeModels).To(vm => vm.TimeModels);
            // Lets the view model move the time slider by changing SelectedTimeModel.
            set.Bind(this).For(x => x.TimeModel).To(vm => vm.SelectedTimeModel);
            set.Bind(tv_day).For(x => x.Text).To(vm => vm.SelectDayLabel);
            set.Bind(tv_time).For(x => x.Text).To(vm => vm.SelectTimeLabel);
            set.Bind(btn_next).For(x => x.BindClick()).To(vm => vm.NextCommand);
            // The button's enabled state and its text both follow the view model.
            set.Bind(btn_next).For(x => x.Enabled).To(vm => vm.NextEnabled);
            set.Bind(btn_next).For(x=> x.Text).To(vm => vm.NextLabel);

            set.Apply();
        }
    }
}
