/*
 * Lets the user pick arrival and departure days on a calendar before handing the booking to the
 * confirmation screen. In reservation mode the calendar limits and blocked days come from the
 * reservation service, and both days can be chosen. In session mode arrival is fixed to today, and
 * only departure can be picked. Calendar taps arrive as CalendarDateSelectionMessageModel through
 * the messenger while the view is visible. Depending on which end is active, a tap is routed to
 * SetArrivalDate or SetDepartureDate. ArrivalCommand and DepartureCommand switch the bound
 * MinDate, MaxDate, BlockedDates and SelectedDates between the two modes. Calendar refreshes are
 * pushed as CalendarRefreshMessageModel. ConfirmCommand adds times of day and navigates on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selnoren.Apps.Domain.Extensions;
using Selnoren.Core.Extensions;
using Selnoren.Core.Messages;
using Selnoren.Core.Services.Interfaces.API;
using Selnoren.Core.ViewModels.Main.StartStop.Parameters;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using PhoneNumbers;
using Plugin.Multilingual;
using Xamarin.Essentials;

namespace Selnoren.Core.ViewModels.Main.StartStop
{
    public class TransactionBookingViewModel : BaseViewModel<TransactionBookingParameters>
    {
        private TransactionBookingParameters _parameter;
        
        private readonly IReservationService _reservationService;
        private readonly IConnectorService _connectorService;
        
        /// <summary>
        /// The messenger is resolved from the IoC container when the instance is created, not
        /// injected through the constructor.
        /// </summary>
        private IMvxMessenger _messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
        private MvxSubscriptionToken _mvxSubscriptionToken;
        
        /// <summary>
        /// Limits and blocked days for choosing arrival, filled once in reservation mode.
        /// ArrivalCommand copies them back into the bound calendar properties.
        /// </summary>
        private DateTime _arrivalMinDate;
        private DateTime _arrivalMaxDate;
        private TimeSpan _arrivalTime;
        private DateTime? _arrivalDate;
        private string _arrivalTimeTxt;
        private string _arrivalDateTxt;
        private bool _arrivalDateEnabled;
        private bool _arrivalSelected;
        private List<DateTime> _arrivalBlockedDates = new List<DateTime>();
        
        /// <summary>
        /// Limits for choosing departure, recomputed by each SetArrivalDate. A null maximum leaves
        /// the calendar unbounded.
        /// </summary>
        private DateTime _departureMinDate;
        private DateTime? _departureMaxDate;
        private TimeSpan _checkoutTime;
        private DateTime? _departureDate;
        private string _departureTimeTxt;
        private string _departureDateTxt;
        private bool _departureDateEnabled;
        private bool _departureSelected;
        
        private bool _confirmEnabled;

        /// <summary>
        /// Bound to the calendar. They hold either the arrival or the departure limits, depending
        /// on the last command run.
        /// </summary>
        private DateTime _minDate;
        private DateTime? _maxDate;

        private List<DateTime> _selectedDates = new List<DateTime>();
        private List<DateTime> _blockedDates = new List<DateTime>();
        
        public TransactionBookingViewModel(IReservationService reservationService, IConnectorService connectorService)
        {
            _reservationService = reservationService;
            _connectorService = connectorService;
        }

        public override void Prepare(TransactionBookingParameters parameter)
        {
            _parameter = parameter;


            // Arrival can be changed only for reservations; sessions keep today as arrival.
            ArrivalDateEnabled = _parameter.IsReservation;
        }
        
        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);
            
            bundle.Data["parameter"] = JsonConvert.SerializeObject(_parameter);
        }
        
        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);

            Prepare(JsonConvert.DeserializeObject<TransactionBookingParameters>(state.Data["parameter"]));
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // In reservation mode the calendar starts in arrival mode, with fixed times of 22:00
            // arrival and 02:00 checkout applied at confirm.
            if (_parameter.IsReservation)
            {
                TaskNotifier = SyterelNotifyTask.Create(async () =>
                {
                    ArrivalSelected = true;
                    _checkoutTime = TimeSpan.FromHours(2);
                    _arrivalTime = TimeSpan.FromHours(22);
                    
                    var items = await _reservationService.GetNotAvailableStartDaysAsync(_parameter.Location.ExternalId, _parameter.ServiceObject.ServiceTypeEnum);

                    foreach (var timeSlot in items)
                    {
                        // A slot with a zero start Unix value is open at the start, and its end
                        // becomes the earliest arrival. A slot with a zero end value makes its
                        // start the latest arrival. When several slots match, the last one wins.
                        if (timeSlot.ReservationStartUnix == 0)
                            _arrivalMinDate = timeSlot.ReservationEnd;
                        
                        if (timeSlot.ReservationEndUnix == 0)
                            _arrivalMaxDate = timeSlot.ReservationStart;

                        if (timeSlot.ReservationStartUnix > 0 && timeSlot.ReservationEndUnix > 0)
                        {
                            var dates = new List<DateTime>();
                            
                            var sd = timeSlot.ReservationStart.Date;
                            var ed = timeSlot.ReservationEnd.Date;
                            
                            // Blocked days run from the start day up to, but not including, the
                            // end day. A slot from day 10 to day 13 blocks days 10, 11 and 12, and
                            // one that starts and ends on the same day blocks none.
                            dates.AddRange(Enumerable.Range(0, ed.Subtract(sd).Days).Select(offset => sd.AddDays(offset)).ToList());    
                            
                            _arrivalBlockedDates.AddRange(dates);
                        }
                    }

                    if (DeviceInfo.Platform == DevicePlatform.iOS)
                    {
                        // On iOS the arrival minimum is moved one day earlier; SetSelectedDates
                        // clamps to this shifted value.
                        _arrivalMinDate = _arrivalMinDate.AddDays(-1);
                    }
                    
                    MinDate = _arrivalMinDate;
                    MaxDate = _arrivalMaxDate;
                    BlockedDates = _arrivalBlockedDates;

                    _messenger.Publish(new CalendarRefreshMessageModel(this, false));

                    if (DeviceInfo.Platform == DevicePlatform.iOS)
                    {                        
                        await RaisePropertyChanged(() => SelectedDates);
                    }
                }, HandleExceptionAsync);
            }
            else
            {
                // Session times come from the connector in seconds. For example, 9000 seconds
                // becomes 02:30, which is what the "hh\\:mm" format below prints.
                _checkoutTime = TimeSpan.FromSeconds(_parameter.Connector.CheckoutTimeSeconds);
                _arrivalTime = TimeSpan.FromSeconds(_parameter.Connector.TimeOfArrivalSeconds);

                // Sessions always arrive today; SetArrivalDate also enables departure and switches
                // the calendar to it.
                SetArrivalDate(DateTime.Now);
                
                ArrivalTimeTxt = _arrivalTime.ToString("hh\\:mm");
                DepartureTimeTxt = _checkoutTime.ToString("hh\\:mm");
            }
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            
            // The subscription lasts while the view is visible, and the token is kept so
            // ViewDisappeared can remove it. In arrival mode a tap sets the arrival. In departure
            // mode, tapping the arrival day again only redraws the selection, and any other day
            // becomes the departure.
            _mvxSubscriptionToken = _messenger.Subscribe<CalendarDateSelectionMessageModel>(async (obj) =>
            {
                if (ArrivalSelected)
                {
                    SetArrivalDate(obj.DateTime);
                }
                else
                {
                    // checking if selecting the same day
                    if (_arrivalDate.Value.Date == obj.DateTime.Date) 
                        SetSelectedDates();
                    else
                        SetDepartureDate(obj.DateTime.Date);
                }
            });
        }

        public override void ViewDisappeared()
        {
            base.ViewDisappeared();

            // Without this, a later appearance would add a second handler, and each tap would be
            // handled twice.
            if (_mvxSubscriptionToken != null)
                _messenger.Unsubscribe<CalendarDateSelectionMessageModel>(_mvxSubscriptionToken);
        }

        public string DescriptionHeaderLabel
        {
            get
            {
                // The header tells session users to pick only a departure, and reservation users
                // to pick both days.
                if (!_parameter.IsReservation)
                    return "SelectDepartureDate".Localize();

                return "SelectArrivalDepartureDate".Localize();
            }
        }

        public string ConfirmLabel
        {
            get
            {
                return "Confirm".Localize();
            }
        }

        public string EndPlaceHolder
        {
            get
            {
                return "SelectDate".Localize();
            }
        }

        public string StartPlaceHolder
        {
            get
            {
                return "SelectDate".Localize();
            }
        }

        public string ArrivalLabel
        {
            get
            {
                return "Arrival".Localize();
            }
        }
        
        public string DepartureLabel
        {
            get
            {
                return "Departure".Localize();
            }
        }

        public string InstructionalCalendarLabel
        {
            get
            {
                return "InstructionalCalendar".Localize();
            }
        }
        
        public string ArrivalTimeTxt
        {
            get => _arrivalTimeTxt;
            set
            {
                _arrivalTimeTxt = value;
                RaisePropertyChanged(() => ArrivalTimeTxt);
            }
        }

        public string ArrivalDateTxt
        {
            get => _arrivalDateTxt;
            set
            {
                _arrivalDateTxt = value;
                RaisePropertyChanged(() => ArrivalDateTxt);
            }
        }

        public bool ArrivalDateEnabled
        {
            get => _arrivalDateEnabled;
            set
            {
                _arrivalDateEnabled = value;
                RaisePropertyChanged(() => ArrivalDateEnabled);
            }
        }

        public bool ArrivalSelected
        {
            get => _arrivalSelected;
            set
            {
                _arrivalSelected = value;
                RaisePropertyChanged(() => ArrivalSelected);
            }
        }

        public DateTime? ArrivalDate
        {
            get { return _arrivalDate; }
        }

        public string DepartureTimeTxt
        {
            get => _departureTimeTxt;
            set
            {
                _departureTimeTxt = value;
                RaisePropertyChanged(() => DepartureTimeTxt);
            }
        }
        
        public string DepartureDateTxt
        {
            get => _departureDateTxt;
            set
            {
                _departureDateTxt = value;
                RaisePropertyChanged(() => DepartureDateTxt);
            }
        }
        
        public bool DepartureDateEnabled
        {
            get => _departureDateEnabled;
            set
            {
                _departureDateEnabled = value;
                RaisePropertyChanged(() => DepartureDateEnabled);
            }
        }

        public bool DepartureSelected
        {
            get => _departureSelected;
            set
            {
                _departureSelected = value;
                RaisePropertyChanged(() => DepartureSelected);
            }
        }

        public DateTime? DepartureDate
        {
            get { return _departureDate; }
        }
        
        public bool ConfirmEnabled
        {
            get => _confirmEnabled;
            set
            {
                _confirmEnabled = value;
                RaisePropertyChanged(() => ConfirmEnabled);
            }
        }

        public DateTime MinDate
        {
            get => _minDate;
            set
            {
                _minDate = value;
                RaisePropertyChanged(() => MinDate);
            }
        }

        public DateTime? MaxDate
        {
            get => _maxDate;
            set
            {
                _maxDate = value;
                RaisePropertyChanged(() => MaxDate);
            }
        }
        
        public List<DateTime> SelectedDates
        {
            get => _selectedDates;
            set
            {
                _selectedDates = value;
                RaisePropertyChanged(() => SelectedDates);
            }
        }

        public List<DateTime> BlockedDates
        {
            get => _blockedDates;
            set
            {
                _blockedDates = value;
                RaisePropertyChanged(() => BlockedDates);
            }
        }

        /// <summary>
        /// The condition reads as ArrivalSelected || (DepartureSelected &amp;&amp; no departure
        /// yet). In both cases only the arrival day is highlighted, and the method returns early.
        /// </summary>
        private void SetSelectedDates()
        {
            if(ArrivalSelected || DepartureSelected && _departureDate == null)
            {
                if (_arrivalDate != null && _arrivalDate != DateTime.MinValue)
                {
                    // Each call on iOS moves MinDate back a day but never below the stored arrival
                    // minimum, so repeated calls stop at that floor.
                    if (DeviceInfo.Platform == DevicePlatform.iOS)
                    {
                        MinDate = MinDate.AddDays(-1);

                        if (MinDate <= _arrivalMinDate)
                        {
                            MinDate = _arrivalMinDate;
                        }
                    }
                    
                    SelectedDates = new List<DateTime> { _arrivalDate.Value };
                    return;
                }
            }

            // With both days known in departure mode, every day is selected inclusively. Arrival
            // on day 10 and departure on day 12 gives 1 + 2 = 3 entries: days 10, 11 and 12.
            if (DepartureSelected && _departureDate != null && _departureDate != DateTime.MinValue && _arrivalDate != null)
            {
                SelectedDates = Enumerable.Range(0, 1 + _departureDate.Value.Date.Subtract(_arrivalDate.Value.Date).Days).Select(offset => _arrivalDate.Value.Date.AddDays(offset)).ToList();    
            }
        }

        private void SetArrivalDate(DateTime date)
        {
            TaskNotifier = SyterelNotifyTask.Create(async () =>
            {
                // The picked day is combined with the arrival time of day, and seconds are
                // dropped. For example, day 10 with 22:00 gives day 10 at 22:00.
                _arrivalDate = new DateTime(date.Year, date.Month, date.Day, _arrivalTime.Hours, _arrivalTime.Minutes, 0);

                DateTime? departureMaxDateTmp = null;
                
                if (_parameter.IsReservation)
                {
                    // The first item bounds departure: a positive start Unix value becomes the
                    // maximum, and zero leaves it open. First() throws on an empty list, which
                    // then goes to HandleExceptionAsync.
                    var items = await _reservationService.GetNotAvailableEndDaysAsync(_parameter.Location.ExternalId, _parameter.ServiceObject.ServiceTypeEnum, _arrivalDate.Value.ToUniversalTime().ToUnix());

                    var item = items.First();
                    
                    departureMaxDateTmp = item.ReservationStartUnix > 0 ? item.ReservationStart : (DateTime?) null;
                }
                else
                {
                    // For sessions, the connector's first unavailable day caps departure, and a
                    // zero Unix value means no cap.
                    var firstUnavailableDay = await _connectorService.GetFirstUnavailableEndDayAsync(_parameter.Connector.ExternalId);

                    departureMaxDateTmp = firstUnavailableDay.FirstUnavailableDayUnix > 0 ? firstUnavailableDay.FirstUnavailableDay : (DateTime?) null;
                }

                ArrivalDateTxt = _arrivalDate.Value.ToString("dd-MM-yyyy");
                DepartureDateEnabled = true;
                ConfirmEnabled = false;

                // The departure limits must be reset and DepartureDateEnabled set to true before
                // DepartureCommand runs. Otherwise its guard returns early, and the calendar would
                // keep the old limits.
                _departureDate = null;
                _departureMinDate = _arrivalDate.Value;
                _departureMaxDate = departureMaxDateTmp;

                DepartureCommand.Execute();

                // The refresh is published after the switch, so the calendar redraws with the
                // departure limits.
                _messenger.Publish(new CalendarRefreshMessageModel(this, true));
                
                if (DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    DepartureDateTxt = "";
                    await RaisePropertyChanged(() => SelectedDates);
                }
            }, HandleExceptionAsync);
        }

        private void SetDepartureDate(DateTime date)
        {
            // Only the day is stored here. The checkout time is added in ConfirmCommand, and a
            // departure is what makes confirming possible.
            _departureDate = date;

            ConfirmEnabled = true;
                
            DepartureDateTxt = _departureDate.Value.ToString("dd-MM-yyyy");
            
            SetSelectedDates();
        }
        
        public IMvxCommand ArrivalCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    // The guard is what keeps arrival fixed in session mode, where Prepare left
                    // ArrivalDateEnabled false.
                    if (!ArrivalDateEnabled)
                        return;

                    ArrivalSelected = true;
                    DepartureSelected = false;
                    MinDate = _arrivalMinDate;
                    MaxDate = _arrivalMaxDate;
                    BlockedDates = _arrivalBlockedDates;
                    
                    SetSelectedDates();

                    if (DeviceInfo.Platform == DevicePlatform.iOS)
                    {
                        // On iOS, going back to arrival after departure was enabled clears both
                        // picks and disables departure and confirm, so the user chooses again from
                        // scratch.
                        if (ArrivalDateEnabled && DepartureDateEnabled)
                        {
                            _messenger.Publish(new CalendarRefreshMessageModel(this, true));
                            SelectedDates = null;
                            ArrivalDateTxt = "";
                            DepartureDateTxt = "";
                            ConfirmEnabled = false;
                            DepartureDateEnabled = false;

                            RaisePropertyChanged(() => SelectedDates);
                        }
                    }
                    else
                    {
                        _messenger.Publish(new CalendarRefreshMessageModel(this, false));                        
                    }
                });
            }
        }
        
        public IMvxCommand DepartureCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    // The guard does nothing until an arrival has been set, because only
                    // SetArrivalDate enables departure.
                    if (!DepartureDateEnabled)
                        return;
                    
                    DepartureSelected = true;
                    ArrivalSelected = false;
                    MinDate = _departureMinDate;
                    MaxDate = _departureMaxDate;
                    // Departure mode has no blocked days; its range is limited only by the arrival
                    // day and the departure maximum.
                    BlockedDates = new List<DateTime>();
                    DepartureDateTxt = _departureDate?.ToString("dd-MM-yyyy");

                    SetSelectedDates();

                    _messenger.Publish(new CalendarRefreshMessageModel(this, false));

                    if (DeviceInfo.Platform == DevicePlatform.iOS)
                    {
                        RaisePropertyChanged(() => SelectedDates);
                    }
                });
            }
        }
        
        public IMvxCommand ConfirmCommand
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    // Confirming needs both days, and a default value counts as unset.
                    if (_arrivalDate == null
                            || _arrivalDate == DateTime.MinValue
                            || _departureDate == null
                            || _departureDate == DateTime.MinValue)
                                return;

                    // The days get their times of day here. For example, arrival on day 10 with
                    // 22:00 and departure on day 12 with 02:00 give a start of day 10 at 22:00 and
                    // an end of day 12 at 02:00. The changed parameter is then passed on.
                    _parameter.StartDate = new DateTime(_arrivalDate.Value.Year, _arrivalDate.Value.Month, _arrivalDate.Value.Day, _arrivalTime.Hours, _arrivalTime.Minutes, 0);
                    _parameter.EndDate = new DateTime(_departureDate.Value.Year, _departureDate.Value.Month, _departureDate.Value.Day, _checkoutTime.Hours, _checkoutTime.Minutes, 0);
                    
                    await NavigateAsync<TransactionBookingConfirmationViewModel, TransactionBookingParameters>(_parameter);
                });
            }
        }

        public override string GetTitle()
        {
            // Sessions show the connector's external id in the title, and reservations show a
            // localized "Reserve".
            if (!_parameter.IsReservation)
                return $"{"Connector".Localize()} {_parameter.Connector.ExternalId}";

            return "Reserve".Localize();
        }
        
        public override IList<Models.UI.Menu.MenuItem> GetMenuItems()
        {
           return new List<Models.UI.Menu.MenuItem>
            {
                new Models.UI.Menu.MenuItem()
                {
                    Command = CloseCommand,
                    TranslationKey = "Close",
                    Icon = Models.UI.Menu.MenuItemIcon.Back,
                    IOSPosition = Models.UI.Menu.IOSPosition.Left,
                    AccessibilityIdentifier = "Nav_Btn_Back"
                }
               
            };
        }
    }
}
