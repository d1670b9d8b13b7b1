/*
 * Lets the user choose a day and a quarter-hour start time for a reservation, then hands the
 * choice on to the confirmation screen. Initialize builds seven day models starting today, selects
 * the first and runs DaySelectedCommand for it. That command loads reserved slots from the service
 * and builds the time list, disabling past and reserved slots. The account subscription is also
 * fetched in the background. TimeSelectedCommand keeps NextEnabled in step with the chosen slot.
 * NextCommand writes the chosen day and time into the same parameter object it received and
 * navigates with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selnoren.Apps.Domain.API;
using Selnoren.Core.Extensions;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.Services.Interfaces.API;
using Selnoren.Core.ViewModels.Main.StartStop.Parameters;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Newtonsoft.Json;

namespace Selnoren.Core.ViewModels.Main.StartStop
{
    public class ReservationPeriodViewModel : BaseViewModel<ServiceReservationParameter>
    {
        private ReservationPeriodDayModel _selectedDayModel;
        private ReservationPeriodTimeModel _selectedTimeModel;
        private bool _nextEnabled;

        private readonly IAccountService _accountService;
        private readonly IReservationService _reservationService;

        /// <summary>
        /// Filled asynchronously in Initialize; it can still be null when NextCommand runs.
        /// </summary>
        private Subscription _subscription;
        /// <summary>
        /// Shared with the next screen: NextCommand mutates this object and passes the same
        /// instance on.
        /// </summary>
        private ServiceReservationParameter _parameter;

        public List<ReservationPeriodDayModel> DayModels
        {
            get => _dayModels;
            set
            {
                _dayModels = value;
                RaisePropertyChanged(nameof(DayModels));
            }
        }
        public List<ReservationPeriodTimeModel> TimeModels
        {
            get => _timeModels;
            set
            {
                _timeModels = value;
                RaisePropertyChanged(nameof(TimeModels));
            }
        }

        public ReservationPeriodDayModel SelectedDayModel
        {
            get => _selectedDayModel;
            set
            {
                _selectedDayModel = value;
                RaisePropertyChanged(nameof(SelectedDayModel));
            }
        }

        public ReservationPeriodTimeModel SelectedTimeModel
        {
            get => _selectedTimeModel;
            set
            {

                _selectedTimeModel = value;
                RaisePropertyChanged(nameof(SelectedTimeModel));
            }
        }

        public bool NextEnabled
        {
            get => _nextEnabled;
            set
            {
                _nextEnabled = value;
                RaisePropertyChanged(nameof(NextEnabled));
            }
        }

        private List<ReservationPeriodDayModel> _dayModels = new List<ReservationPeriodDayModel>();
        private List<ReservationPeriodTimeModel> _timeModels = new List<ReservationPeriodTimeModel>();

        public ReservationPeriodViewModel(IAccountService accountService, IReservationService reservationService)
        {
            _accountService = accountService;
            _reservationService = reservationService;
        }

        public override void Prepare(ServiceReservationParameter parameter)
        {
            _parameter = parameter;
        }

        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);
            bundle.Data["parameter"] = JsonConvert.SerializeObject(_parameter);
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);
            Prepare(JsonConvert.DeserializeObject<ServiceReservationParameter>(state.Data["parameter"]));
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // Midnight today, so each day model's Date starts at 00:00.
            var dayStart = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0, 0);

            var days = new List<ReservationPeriodDayModel>
            {
                new ReservationPeriodDayModel(dayStart),
            };

            // Today plus six following days, seven entries in all.
            for (int i = 1; i < 7; i++)
            {
                days.Add(new ReservationPeriodDayModel(dayStart.AddDays(i)));
            }

            DayModels = days;
            SelectedDayModel = DayModels.FirstOrDefault();
            // Loads the time slots for today right away, so the list is filled without user input.
            DaySelectedCommand.Execute(SelectedDayModel);

            // Assigning TaskNotifier again while the day's slots are loading means the view's task
            // state follows this subscription call.
            TaskNotifier = SyterelNotifyTask.Create(async () =>
            {
                _subscription = await _accountService.GetSubscriptionAsync();
            }, HandleExceptionAsync);
        }

        public string SelectDayLabel => "SelectDay".Localize();

        public string SelectTimeLabel => "SelectTime".Localize();

        public string NextLabel => "Next".Localize();

        public IMvxCommand<ReservationPeriodDayModel> DaySelectedCommand => new MvxCommand<ReservationPeriodDayModel>(s =>
        {
            SelectedDayModel = s;

            TaskNotifier = SyterelNotifyTask.Create(async () =>
            {
                var reservedTimes = await _reservationService.GetReservedTimeSlotsAsync(s.Date, _parameter.Location.ExternalId, _parameter.ServiceTypeObject.ServiceTypeEnum);

                var times = new List<ReservationPeriodTimeModel>();
                var dayStartTime = s.Date;
                // Strips hour, minute and second from the date; for the midnight dates built above
                // this changes nothing and the loop below covers all 24 hours.
                dayStartTime = dayStartTime.AddHours(-dayStartTime.Hour).AddMinutes(-dayStartTime.Minute).AddSeconds(-dayStartTime.Second);

                // Each hour yields four rows starting at :00, :15, :30 and :45, so a full day
                // gives 96 time models.
                for (int i = 0; i < 24 - dayStartTime.Hour; i++)
                {
                    var hour = dayStartTime.AddHours(i);

                    // The end of each slot is its start plus this length in minutes, derived from
                    // the service type's ReservationTimeSlotLength divided by 60.
                    var reservationTimeSlotLength = _parameter.ServiceTypeObject.ReservationTimeSlotLength / 60;

                    for (int j = 0; j < 4; j++)
                    {
                        var quarterFrom = hour.AddMinutes(j * 15);
                        var quarterTo = hour.AddMinutes((j * 15) + reservationTimeSlotLength);
                        // Only today is restricted: a slot is selectable if it starts at or after
                        // the current hour and minute. At 14:07 the 14:00 slot is disabled while
                        // 14:15 stays selectable; on other days every slot starts selectable.
                        var selectable = DateTime.Now.Date != dayStartTime.Date || (quarterFrom.Hour > DateTime.Now.Hour || (quarterFrom.Hour == DateTime.Now.Hour && quarterFrom.Minute >= DateTime.Now.Minute));

                        times.Add(new ReservationPeriodTimeModel(quarterFrom, quarterTo, selectable));
                    }
                }

                if (reservedTimes.Any())
                {
                    times.ForEach(x =>
                    {
                        // A slot is disabled when its start or end lies inside a reserved range,
                        // bounds included, so a slot ending exactly at a reservation's start is
                        // also blocked.
                        if (reservedTimes.Any(r => (x.From >= r.ReservationStart && x.From <= r.ReservationEnd) || (x.To >= r.ReservationStart && x.To <= r.ReservationEnd)))
                        {
                            x.Selectable = false;
                        }
                    });
                }

                TimeModels = times;

                // After a day change the same clock time is picked again if one was chosen before;
                // that slot may be disabled on the new day, which leaves NextEnabled false.
                if (SelectedTimeModel == null)
                {
                    SelectedTimeModel = TimeModels.FirstOrDefault(x => x.Selectable);
                }
                else
                {
                    SelectedTimeModel = TimeModels.FirstOrDefault(x => x.From.Hour == SelectedTimeModel.From.Hour && x.From.Minute == SelectedTimeModel.From.Minute);
                }

                NextEnabled = SelectedTimeModel != null && SelectedTimeModel.Selectable;
            }, exception =>
            {
                TimeModels = null;
                SelectedTimeModel = null;
                NextEnabled = false;
                HandleExceptionAsync(exception);
            });
        });

        /// <summary>
        /// Choosing a disabled slot still selects it but keeps Next disabled.
        /// </summary>
        public IMvxCommand<ReservationPeriodTimeModel> TimeSelectedCommand => new MvxCommand<ReservationPeriodTimeModel>(s =>
        {
            SelectedTimeModel = s;
            NextEnabled = SelectedTimeModel != null && SelectedTimeModel.Selectable;
        });

        public IMvxCommand NextCommand => new MvxCommand(async () =>
        {
            // Guards against running before a day and time have been chosen.
            if (SelectedTimeModel == null || SelectedDayModel == null)
            {
                return;
            }

            var questions = new List<SessionQuestion>();

            if (questions.Any())
            {
                await NavigateAsync<TransactionParameterViewModel, TransactionStartParameters>(new TransactionStartParameters
                {
                    Location = _parameter.Location,
                    Questions = questions,
                    Subscription = _subscription,
                });
            }
            else
            {
                // Writing into the shared parameter is how the confirmation screen learns the
                // chosen period.
                _parameter.ReservationDay = SelectedDayModel;
                _parameter.ReservationTime = SelectedTimeModel;

                await NavigateAsync<ReservationConfirmationViewModel, ServiceReservationParameter>(_parameter);
            }
        });

        /// <summary>
        /// A single back-style close button, placed on the left on iOS.
        /// </summary>
        public override IList<MenuItem> GetMenuItems()
        {
            return new List<MenuItem>
            {
                new MenuItem
                {
                    Command = CloseCommand,
                    TranslationKey = "Close",
                    Icon = MenuItemIcon.Back,
                    IOSPosition = IOSPosition.Left,
                    AccessibilityIdentifier = "Nav_Btn_Back"
                },
            };
        }

        public override string GetTitle()
        {
            return "Reserve".Localize();
        }
    }
}
