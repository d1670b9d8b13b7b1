/*
 * Drives the last screen of a booking, which shows a summary of the chosen stay and then submits
 * it. Prepare settles the start and end times from the navigation parameter. Initialize builds the
 * rows of one list section, fetching a cost quote from the connector service on the way.
 * ConfirmCommand sends either a day reservation or a session start, then moves to history or the
 * start/stop screen. Prepare must run before Initialize, because both the rows and the requests
 * read the parameter and the two dates it sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selnoren.Apps.Domain.Extensions;
using Selnoren.Core.Extensions;
using Selnoren.Core.Messages;
using Selnoren.Core.PresentationHints;
using Selnoren.Core.Services.Interfaces.API;
using Selnoren.Core.ViewModels.Main.History;
using Selnoren.Core.ViewModels.Main.StartStop.Parameters;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using PhoneNumbers;
using Xamarin.Essentials;
using MenuItem = Selnoren.Core.Models.UI.Menu.MenuItem;

namespace Selnoren.Core.ViewModels.Main.StartStop
{
    public class TransactionBookingConfirmationViewModel : BaseViewModel<TransactionBookingParameters>
    {
        private TransactionBookingParameters _parameter;
        
        private readonly IConnectorService _connectorService;
        private readonly IReservationService _reservationService;

        /// <summary>
        /// Start and end of the booking window, set only in Prepare; the cost quote and the final
        /// request are both built from these values, not from the parameter directly.
        /// </summary>
        private DateTime _startDate;
        private DateTime _endDate;

        private List<Models.List.Section> _sections;
        
        public TransactionBookingConfirmationViewModel(IConnectorService connectorService, IReservationService reservationService)
        {
            _connectorService = connectorService;
            _reservationService = reservationService;
        }

        public override void Prepare(TransactionBookingParameters parameter)
        {
            _parameter = parameter;


            // A session on a connector that already carries a reservation takes its window from
            // that reservation, and the dates picked on the previous screen are ignored; every
            // other case uses the parameter's StartDate and EndDate.
            if (!_parameter.IsReservation && _parameter.Connector.Reservation != null)
            {
                _startDate = _parameter.Connector.Reservation.TimeOfArrival;
                _endDate = _parameter.Connector.Reservation.CheckoutTime;
            }
            else
            {
                _startDate = _parameter.StartDate;
                _endDate = _parameter.EndDate;
            }
        }
        
        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);
            
            // The whole parameter is stored as JSON under the key "parameter", so every field the
            // later steps read must survive serialization.
            bundle.Data["parameter"] = JsonConvert.SerializeObject(_parameter);
        }
        
        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);

            // Routing the restored parameter through Prepare recomputes the two dates instead of
            // saving them separately.
            Prepare(JsonConvert.DeserializeObject<TransactionBookingParameters>(state.Data["parameter"]));
        }
        
        public override async Task Initialize()
        {
            await base.Initialize();
            
            // Rows are built inside SyterelNotifyTask, so any failure in a service call goes to
            // HandleExceptionAsync and Sections is then never assigned.
            TaskNotifier = SyterelNotifyTask.Create(async () =>
            {
                var rows = new List<Models.BaseModel>();

                // The service type row appears only for sessions, where a connector is known; a
                // reservation is booked against a location.
                if (!_parameter.IsReservation)
                {
                    rows.Add(new Models.List.KeyValueRowModel
                    {
                        TranslatedKey = "Type".Localize(),
                        TranslatedValue = _parameter.Connector.ServiceName
                    });
                }
                
                // The location name prefers the parameter's Location and falls back to the
                // connector's location text. Reservations show whole days, for example "10-05-2024
                // - 12-05-2024", while sessions show only the end moment with hours and minutes.
                rows.AddRange(new List<Models.BaseModel>
                {
                    new Models.List.Rows.DeviderRowModel(),

                    new Models.List.KeyValueRowModel
                    {
                        TranslatedKey = "Location".Localize(),
                        TranslatedValue = _parameter.Location?.Name ?? _parameter.Connector.Location
                    },
                    new Models.List.Rows.DeviderRowModel(),
                    
                    new Models.List.KeyValueRowModel
                    {
                        TranslatedKey = _parameter.IsReservation ? "ReservationPeriod".Localize() : "StayUntil".Localize(),
                        TranslatedValue = _parameter.IsReservation ? $"{_startDate:dd-MM-yyyy} - {_endDate:dd-MM-yyyy}" : $"{_endDate:dd-MM-yyyy HH:mm}"
                    },
                });

                if (!_parameter.IsReservation)
                {
                    // Both times are converted to UTC Unix seconds before the request. Cents
                    // become currency units with N2, so 12345 cents shows as 123.45, with
                    // separators taken from the current culture.
                    var costsResult = await _connectorService.RequestCostsAsync(_parameter.Questions, _startDate.ToUniversalTime().ToUnix(), _endDate.ToUniversalTime().ToUnix(), _parameter.Connector.ExternalId, Apps.Domain.API.ERequestCostsType.SESSION);

                    rows.Add(new Models.List.Rows.DeviderRowModel());

                    rows.Add(new Models.List.KeyValueRowModel
                    {
                        TranslatedKey = "Costs".Localize(),
                        TranslatedValue = $"{Convert.ToDecimal(costsResult.CostsCents) / 100:N2}"
                    });
                }
                    
                else
                {
                    // A reservation has no connector of its own, so the quote uses the first
                    // connector listed for the location and service type. If the list is empty, a
                    // null id is sent.
                    var items = await _connectorService.GetLocationConnectorsV2Async(_parameter.Location.ExternalId, _parameter.ServiceObject.ServiceTypeEnum);

                    var costsResult = await _connectorService.RequestCostsAsync(_parameter.Questions, _startDate.ToUniversalTime().ToUnix(), _endDate.ToUniversalTime().ToUnix(), items.FirstOrDefault()?.ExternalId, Apps.Domain.API.ERequestCostsType.RESERVATION);

                    rows.Add(new Models.List.Rows.DeviderRowModel());

                    rows.Add(new Models.List.KeyValueRowModel
                    {
                        TranslatedKey = "Costs".Localize(),
                        TranslatedValue = $"{Convert.ToDecimal(costsResult.CostsCents) / 100:N2}"
                    });

                    rows.Add(new Models.List.Rows.DeviderRowModel());
                    
                    // Only reservations show a deposit, which comes from the same quote and is
                    // formatted the same way as the costs.
                    rows.Add(new Models.List.KeyValueRowModel
                    {
                        TranslatedKey = "CostsCentsDeposit".Localize(),
                        TranslatedValue = $"{Convert.ToDecimal(costsResult.CostsCentsDeposit) / 100:N2}"
                    });
                }

                rows.Add(new Models.List.Rows.DeviderRowModel());
                
                // The button row holds the label and the command instance read at this moment; it
                // is always the last row.
                rows.Add(new Models.List.Rows.ButtonActionRowModel(ConfirmLabel, ConfirmCommand));
                    
                
                Sections = new List<Models.List.Section>
                {
                    new Models.List.Section
                    {
                        Items = rows
                    },
                };
                
            }, HandleExceptionAsync);
        }

        public string ConfirmLabel
        {
            get { return "Confirm".Localize(); }
        }

        public List<Models.List.Section> Sections
        {
            get => _sections;
            set
            {
                _sections = value;
                RaisePropertyChanged(() => Sections);
            }
        }
        
        /// <summary>
        /// Each read of this property creates a new command. The request runs inside
        /// SyterelNotifyTask, so a failed call reaches HandleExceptionAsync and navigation is
        /// skipped.
        /// </summary>
        public IMvxCommand ConfirmCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    TaskNotifier = SyterelNotifyTask.Create(async () =>
                    {
                        if (_parameter.IsReservation)
                        {
                            // A reservation is booked for the location, with both ends of the
                            // window in UTC Unix seconds.
                            await _reservationService.ReserveDaysAsync(_parameter.Questions, _startDate.ToUniversalTime().ToUnix(), _endDate.ToUniversalTime().ToUnix(), _parameter.Location.ExternalId);
                            
                            // On iOS the navigation stack is first closed back to the main tab,
                            // and only then is the target page presented.
                            if (DeviceInfo.Platform == DevicePlatform.iOS)
                            {
                                await ChangePresentationAsync(new CloseMainTillTabPresentationHint());
                            }

                            await ChangePresentationAsync(new MvxPagePresentationHint(typeof(HistoryViewModel)));
                        }
                        else
                        {
                            // A transaction in the SESSION_BLOCKED state is resumed with its own
                            // call. Any other case, including no transaction at all, starts a new
                            // session on the connector. Only the end time is sent.
                            if (_parameter.Transaction != null && _parameter.Transaction.StateTranslation.TypeEnum ==
                                Apps.Domain.API.ESessionState.SESSION_BLOCKED)
                                await _connectorService.StartBlockedSessionAsync(_parameter.Transaction,
                                    _parameter.Questions, _endDate.ToUniversalTime().ToUnix());
                            else
                                await _connectorService.StartSessionAsync(_parameter.Connector, _parameter.Questions,
                                    _endDate.ToUniversalTime().ToUnix());

                            // The review flag is read from secure storage before navigating. It
                            // decides whether this connector is remembered for a later review
                            // prompt.
                            var showReview = await LocalStorage.GetSecureAsync<bool>(Apps.Domain.Enumeration.Keys.TimeForReview);
                            
                            if (DeviceInfo.Platform == DevicePlatform.iOS)
                            {
                                await ChangePresentationAsync(new CloseMainTillTabPresentationHint());
                            }

                            await ChangePresentationAsync(new MvxPagePresentationHint(typeof(StartStopViewModel)));

                            if (showReview)
                                await LocalStorage.SetSecureAsync(Apps.Domain.Enumeration.Keys.ConnectorForReview, _parameter.Connector.ExternalId);
                        }
                    }, HandleExceptionAsync);
                });
            }
        }
        
        public override IList<MenuItem> GetMenuItems()
        {
            return new List<MenuItem>
            {
                new MenuItem
                {
                    Command = CloseCommand,
                    TranslationKey = "Close",
                    Icon = Models.UI.Menu.MenuItemIcon.Back,
                    IOSPosition = Models.UI.Menu.IOSPosition.Left,
                    AccessibilityIdentifier = "Nav_Btn_Back"
                }
            };
        }

        public override string GetTitle()
        {
            // Sessions are titled with the connector's external id, and reservations get a fixed
            // localized title.
            if (!_parameter.IsReservation)
                return $"{"Connector".Localize()} {_parameter.Connector.ExternalId}";

            return "ReservationOverview".Localize();
        }
    }
}
