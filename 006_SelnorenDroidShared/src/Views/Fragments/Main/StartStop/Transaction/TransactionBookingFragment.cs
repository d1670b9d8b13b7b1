/*
 * Shows a horizontal calendar for picking an arrival date, or a departure date once an arrival
 * exists, and binds the surrounding labels, date fields and confirm button to
 * TransactionBookingViewModel. The calendar is styled and filled from the view model's min, max
 * and blocked dates when the view is created. It is filled again whenever a
 * CalendarRefreshMessageModel arrives while the fragment is resumed. Calendar picks reach the view
 * model only as CalendarDateSelectionMessageModel messages sent through the MvvmCross messenger,
 * which is resolved in OnResume. The refresh subscription is disposed in OnPause and replaced on
 * each resume, so at most one handler is live.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Commands;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Plugin.Multilingual;
using Syretia.BuildingBlocks.Mobile.Droid.Extensions;
using Syretia.BuildingBlocks.Mobile.Droid.PresentationAttributes;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Configuration;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Interfaces;
using Syretia.BuildingBlocks.Mobile.Droid.Views.Calendar.Views;
using Selnoren.Core.ViewModels.Main;
using Selnoren.Core.ViewModels.Main.StartStop;
using Selnoren.Droid.Shared.Views.Components;
using System.Collections.Generic;
using Selnoren.Core.Messages;
using MvvmCross.Plugin.Messenger;
using Java.Lang;

namespace Selnoren.Droid.Shared.Views.Fragments.Main.StartStop.Transaction
{
    [BuildingBlockFragmentPresentation(typeof(MainViewModel), AddToBackStack = true)]

    public class TransactionBookingFragment : BaseFragment<TransactionBookingViewModel>, IOnDateSelected
    {
        #region variables
        private CalendarView _calendar;

        /// <summary>
        /// Holds the refresh subscription; disposing it ends the subscription, and the handler only
        /// stays registered while this token is kept.
        /// </summary>
        private MvxSubscriptionToken _refreshMessageToken;
        /// <summary>
        /// Assigned in OnResume and also used by OnDateSelected to publish picks.
        /// </summary>
        private IMvxMessenger _mvxMessenger;
        #endregion

        #region life-cycle

        protected override int FragmentLayoutId => Resource.Layout.fragment_transactionbooking;

        public override void OnResume()
        {
            base.OnResume();

            ActivityToolbar?.SetDisplayHomeAsUpEnabled(true);

            _mvxMessenger = MvvmCross.Mvx.IoCProvider.Resolve<IMvxMessenger>();

            // Disposing any earlier token before subscribing keeps repeated resumes from stacking
            // handlers that would rebuild the calendar more than once per message.
            _refreshMessageToken?.Dispose();

            _refreshMessageToken = _mvxMessenger.Subscribe<CalendarRefreshMessageModel>(async (obj) =>
            {
                // A refresh that asks to clear the selection leaves the calendar untouched; any
                // other refresh rebuilds it from the view model.
                if (obj.ClearSelection)
                {
                    return;
                }

                SetCalendar();
            });

        }

        /// <summary>
        /// Rebuilds the calendar from the current view model state and is called once on view
        /// creation and again for each refresh message.
        /// </summary>
        private void SetCalendar()
        {
            try
            {
                // Limits are copied on every call, so a refresh picks up changed min, max or
                // blocked dates.
                _calendar.MinDate = ViewModel.MinDate;
                _calendar.MaxDate = ViewModel.MaxDate;
                _calendar.BlockedDates = ViewModel.BlockedDates;
                // With an arrival set and the departure field active, the calendar shows a range
                // anchored at the arrival and scrolls there. For example, arrival on the 10th and
                // departure on the 12th show 10 to 12. Otherwise it allows a single pick,
                // preselecting the arrival if there is one.
                if (ViewModel.ArrivalDate != null && ViewModel.DepartureSelected)
                {
                    _calendar.Init(CalendarOrientation.Horizontal,
                        new SelectionModeFixedRangeStart((System.DateTime)ViewModel.ArrivalDate, ViewModel.DepartureDate));

                    _calendar.ScrollToDate((System.DateTime)ViewModel.ArrivalDate);
                }
                else
                {
                    _calendar.Init(CalendarOrientation.Horizontal, new SelectionModeSingle(ViewModel.ArrivalDate));
                }

            }
            catch (System.Exception e)
            {
                // Errors are written to the console and swallowed, so a failed rebuild does not
                // escape the message handler or OnViewCreated.
                System.Console.WriteLine(e);
            }
        }

        public override void OnPause()
        {

            _refreshMessageToken?.Dispose();

            base.OnPause();
        }

        #endregion

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Styling is set once here before the first SetCalendar call, so the initial fill
            // already uses these settings.
            _calendar = view.FindViewById<CalendarView>(Resource.Id.ncv_calendar);
            _calendar.HasHeaderPerDay = false;
            _calendar.IncludeMonthHeader = true;
            // Routes calendar picks to this fragment's OnDateSelected.
            _calendar.OnDateSelected = this;
            _calendar.Culture = CrossMultilingual.Current.CurrentCultureInfo;
            _calendar.StyleSettings.DefaultTextColor = Android.Graphics.Color.Black;
            _calendar.StyleSettings.TodayTextColor = Android.Graphics.Color.Black;
            _calendar.StyleSettings.OutsideMonthTextColor = Android.Graphics.Color.Black;
            _calendar.StyleSettings.DisabledTextColor = "#9E9E9E".ToColor();
            _calendar.StyleSettings.DefaultBackgroundColor = Android.Graphics.Color.White;
            _calendar.StyleSettings.OutsideMonthBackgroundColor = Android.Graphics.Color.White;
            _calendar.StyleSettings.SelectedBackgroundColor = this.Context.GetColorCompat(Resource.Color.primaryColor);
            _calendar.StyleSettings.SelectedRangeMiddleBackgroundColor = this.Context.GetColorCompat(Resource.Color.primaryColor);

            SetCalendar();

            var bindings = CreateBindingSet();
            bindings.Bind(view.FindViewById<TextView>(Resource.Id.tvDescription)).For(x => x.Text).To(vm => vm.DescriptionHeaderLabel).OneWay();

            bindings.Bind(view.FindViewById<TextView>(Resource.Id.tvStartHeader)).For(x => x.Text).To(vm => vm.ArrivalLabel).OneWay();
            bindings.Bind(view.FindViewById<TextView>(Resource.Id.tvEndHeader)).For(x => x.Text).To(vm => vm.DepartureLabel).OneWay();

            bindings.Bind(view.FindViewById<TextView>(Resource.Id.tvStartTime)).For(x => x.Text).To(vm => vm.ArrivalTimeTxt).OneWay();
            bindings.Bind(view.FindViewById<TextView>(Resource.Id.tvEndTime)).For(x => x.Text).To(vm => vm.DepartureTimeTxt).OneWay();


            bindings.Bind(view.FindViewById<TextView>(Resource.Id.tvInstructionalCalendar)).For(x => x.Text).To(vm => vm.InstructionalCalendarLabel).OneWay();

            // Each date field shows its formatted date, marks itself active when the view model is
            // picking that date, and runs its command on click.
            var arrivalEditText = view.FindViewById<BookingBorderEditText>(Resource.Id.etStartDate);

            bindings.Bind(arrivalEditText).For(x => x.Text).To(vm => vm.ArrivalDateTxt).OneWay();
            bindings.Bind(arrivalEditText).For(x => x.IsActive).To(vm => vm.ArrivalSelected).OneWay();
            bindings.Bind(arrivalEditText).For(x => x.Enabled).To(vm => vm.ArrivalDateEnabled).OneWay();
            bindings.Bind(arrivalEditText).For(x => x.BindClick()).To(vm => vm.ArrivalCommand);

            var departureEditText = view.FindViewById<BookingBorderEditText>(Resource.Id.etEndDate);

            bindings.Bind(departureEditText).For(x => x.Text).To(vm => vm.DepartureDateTxt).OneWay();
            bindings.Bind(departureEditText).For(x => x.IsActive).To(vm => vm.DepartureSelected).OneWay();
            bindings.Bind(departureEditText).For(x => x.Enabled).To(vm => vm.DepartureDateEnabled).OneWay();
            bindings.Bind(departureEditText).For(x => x.BindClick()).To(vm => vm.DepartureCommand);

            var confirmButton = view.FindViewById<Button>(Resource.Id.btnConfirm);

            bindings.Bind(confirmButton).For(x => x.Text).To(vm => vm.ConfirmLabel).OneWay();
            bindings.Bind(confirmButton).For(x => x.Enabled).To(vm => vm.ConfirmEnabled).OneWay();
            bindings.Bind(confirmButton).For(x => x.BindClick()).To(vm => vm.ConfirmCommand);

            bindings.Apply();
        }

        /// <summary>
        /// Publishes the picked date: a single date is sent as is, and with two dates only the
        /// second, the range end, is sent. For example, [10th, 12th] publishes the 12th. Any other
        /// count publishes nothing.
        /// </summary>
        public void OnDateSelected(List<System.DateTime> date)
        {
            if (date.Count == 1)
            {
                _mvxMessenger.Publish<CalendarDateSelectionMessageModel>(new CalendarDateSelectionMessageModel(this)
                {
                    DateTime = date[0],
                });
                return;
            }

            if (date.Count == 2)
            {
                _mvxMessenger.Publish<CalendarDateSelectionMessageModel>(new CalendarDateSelectionMessageModel(this)
                {

                    DateTime = date[1],
                });
                return;

            }

        }
    }
}
