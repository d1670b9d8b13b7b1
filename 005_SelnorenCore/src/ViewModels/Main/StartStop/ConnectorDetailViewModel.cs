/*
 * Shows one connector's details and lets the user start, stop or reserve it. Prepare stores the
 * navigation parameters, and ViewAppeared derives which buttons are visible and builds the rows
 * through CreateSections. For lockers, washing machines and reserved connectors, a one-second
 * timer calls CreateSections again so countdowns and run times keep updating, and ViewDisappeared
 * stops it. Each command calls the connector or account service, re-fetches the connector into
 * DefaultConnector where it changes state, and reruns ViewAppeared to refresh the screen. The
 * parameters are kept in the bundle as JSON, so the view can be rebuilt after its state is
 * restored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.Enumeration;
using Selnoren.Core.Extensions;
using Selnoren.Core.Models;
using Selnoren.Core.Models.List;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.PresentationHints;
using Selnoren.Core.Services.Interfaces.API;
using Selnoren.Core.ViewModels.Main.StartStop.Parameters;
using MvvmCross.Commands;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace Selnoren.Core.ViewModels.Main.StartStop
{
    public class ConnectorDetailViewModel : BaseViewModel, IMvxViewModel<ConnectorDetailParameters>
    {
        #region Private Fields

        private ConnectorDetailParameters _parameter;
        private readonly IConnectorService _connectorService;
        private readonly IAccountService _accountService;
        private System.Timers.Timer _runtimeTimer;
        /// <summary>
        /// Set by ReserveCommand to the account's transaction for this connector. StartCommand uses
        /// it to continue a session that is waiting for confirmation rather than open a new one.
        /// </summary>
        private Transaction _transaction;
        private List<Section> _sections;
        private Selnoren.Apps.Domain.API.Connector _connector;
        private bool _showStartButton;
        private bool _showTerminateButton;
        private bool _showReserveButton;
        private bool _countdownReservation;
        private string _startButtonLabel;
        private string _reserveButtonLabel;
        private string _blockText;
        /// <summary>
        /// Guards the start confirmation callback so it acts once per dialog. StartCommand resets
        /// it before each dialog is shown.
        /// </summary>
        private bool _pressedStart = false;

        #endregion

        #region Constructors

        public ConnectorDetailViewModel(IConnectorService connectorService, IAccountService accountService)
        {
            _connectorService = connectorService;
            _accountService = accountService;
        }

        public void Prepare(ConnectorDetailParameters parameter)
        {
            _parameter = parameter;
            // DefaultConnector is the source every state check reads. CreateSections copies it
            // into the bindable Connector.
            DefaultConnector = parameter.Connector;
        }

        #endregion

        #region Protected Methods

        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);
            // The parameters go into the bundle as a JSON string, because the bundle data holds
            // strings and the parameters hold nested objects.
            bundle.Data["parameter"] = JsonConvert.SerializeObject(_parameter);
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);
            // Routes through Prepare so a restored instance sets DefaultConnector exactly as a
            // freshly navigated one does.
            Prepare(JsonConvert.DeserializeObject<ConnectorDetailParameters>(state.Data["parameter"]));
        }

        #endregion

        #region Public Methods

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            TaskNotifier = SyterelNotifyTask.Create(async () =>
            {
                // Only these cases show a value that changes with time: a reservation countdown,
                // or the run time of a washing machine or locker.
                if (DefaultConnector.ServiceTypeEnum == EServiceType.Lockers ||
                    DefaultConnector.ServiceTypeEnum == EServiceType.WASHING_MACHINE ||
                    DefaultConnector.StateEnum == EConnectorState.Reserved)
                {
                    // Stops any earlier timer before making a new one. ViewAppeared is also called
                    // after stop and reserve, so without this, several timers could rebuild the
                    // rows at once.
                    _runtimeTimer?.Stop();
                    _runtimeTimer = new System.Timers.Timer(1000);
                    _runtimeTimer.Elapsed += (s, e) =>
                    {
                        CreateSections();
                    };
                    _runtimeTimer?.Start();
                }
            });

            // A reserved connector still shows Start, so the user who holds the reservation can
            // begin the session from it.
            ShowStartButton = DefaultConnector.StateEnum == EConnectorState.AVAILABLE ||
                              DefaultConnector.StateEnum == EConnectorState.Reserved;
            ShowTerminateButton = DefaultConnector.StateEnum == EConnectorState.OCCUPIED;
            // Reserving is offered only for non-parking connectors that are available and marked
            // reservable.
            ShowReserveButton = DefaultConnector.ServiceTypeEnum != EServiceType.Parking &&
                                DefaultConnector.StateEnum == EConnectorState.AVAILABLE &&
                                DefaultConnector.EReservedStateEnum == EReserved.RESERVABLE;

            // Builds the rows once straight away, so the screen is filled before the first timer
            // tick one second later.
            CreateSections();
        }

        public override void ViewDisappeared()
        {
            base.ViewDisappeared();
            _runtimeTimer?.Stop();
        }

        #endregion

        #region Properties

        public List<Section> Sections
        {
            get => _sections;
            set
            {
                _sections = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The connector as last received from the parameters or the service, kept private.
        /// Commands replace it after they change the connector's state on the server.
        /// </summary>
        private Selnoren.Apps.Domain.API.Connector DefaultConnector { get; set; }

        public Selnoren.Apps.Domain.API.Connector Connector
        {
            get => _connector;
            set
            {
                _connector = value;
                RaisePropertyChanged();
            }
        }

        public bool ShowStartButton
        {
            get => _showStartButton;
            set
            {
                _showStartButton = value;
                RaisePropertyChanged();
            }
        }

        public bool ShowTerminateButton
        {
            get => _showTerminateButton;
            set
            {
                _showTerminateButton = value;
                RaisePropertyChanged();
            }
        }

        public bool ShowReserveButton
        {
            get => _showReserveButton;
            set
            {
                _showReserveButton = value;
                RaisePropertyChanged();
            }
        }

        public bool CountdownReservation
        {
            get => _countdownReservation;
            set
            {
                _countdownReservation = value;
                RaisePropertyChanged();
            }
        }

        public string StartButtonLabel
        {
            get => _startButtonLabel;
            set
            {
                _startButtonLabel = value;
                RaisePropertyChanged();
            }
        }

        public string TerminateButtonLabel => "StopSupply".Localize();

        public string ReserveButtonLabel
        {
            get => _reserveButtonLabel;
            set
            {
                _reserveButtonLabel = value;
                RaisePropertyChanged();
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Rebuilds all labels and the single section of rows from DefaultConnector. It runs on
        /// each appearance and on each timer tick. Any exception is passed to HandleExceptionAsync,
        /// so one failed tick does not escape the timer callback.
        /// </summary>
        private void CreateSections()
        {
            try
            {
                StartButtonLabel = DefaultConnector.ServiceTypeEnum == EServiceType.Parking
                                        ? "StartStay".Localize()
                                        : "StartSupply".Localize();

                // Connector is set before the labels below that read Connector.ServiceName and
                // Connector.ExternalId, and before GetReserveMinutes, which falls back to 15 while
                // Connector is null.
                Connector = DefaultConnector;

                // These are the default texts. The pricing loop below may replace them when
                // reservation tariffs are present.
                ReserveButtonLabel = "BlockConnector".Localize(GetReserveMinutes());

                _blockText = "BlockText".Localize(Connector.ServiceName, GetReserveMinutes(), Connector.ExternalId);

                var items = new List<BaseModel>
                {
                    new KeyValueRowModel
                    {
                        TranslatedKey = "Type".Localize(),
                        TranslatedValue = Connector.GetServiceName()
                    }
                };

                var keyValueRowModel = new KeyValueRowModel
                {
                    TranslatedKey = "Status".Localize(),
                    TranslatedValue = Connector.StateDescription,
                    ValueTextColor = Connector.StateEnum == EConnectorState.AVAILABLE ? AppSettings.OverridePrimaryTxt : System.Drawing.Color.Red,
                };

                if (Connector.StateEnum == EConnectorState.Reserved && Connector.Reservation != null)
                {
                    TimeSpan span = Connector.Reservation.EndDateTime - DateTime.Now;;
                    // When the reservation has run out, the reservation is cleared, the Connector
                    // property is raised again so bindings see the change, and the timer stops. It
                    // returns before Sections is rebuilt on this pass.
                    if (span.Ticks <= 0)
                    {
                        Connector.Reservation = null;
                        Connector = Connector;
                        _runtimeTimer?.Stop();
                        keyValueRowModel.TranslatedValue = $"{Connector.StateDescription} 00:00";
                        return;
                    }

                    // Keeps only hours, minutes and whole seconds, so days and fractions are
                    // dropped. For example, 1 day 02:03:04.7 becomes 02:03:04, and 00:04:59.3
                    // becomes 00:04:59.
                    span = new TimeSpan(span.Hours, span.Minutes, span.Seconds);
                    keyValueRowModel.TranslatedValue = $"{Connector.StateDescription} {span:hh\\:mm\\:ss}";
                    // Five minutes or less remaining turns the countdown red. For example,
                    // 00:04:59 is red and 00:05:01 keeps its earlier colour.
                    if (span.TotalMinutes <= 5)
                    {
                        keyValueRowModel.ValueTextColor = System.Drawing.Color.Red;
                    }
                }
                else if (Connector.StateEnum == EConnectorState.InUse)
                {
                    // The run time is appended only for washing machines and lockers that have a
                    // recorded session start. Other in-use connectors show the plain state
                    // description.
                    if (Connector.LastSessionStartDateTime.HasValue)
                    {
                        if (Connector.ServiceTypeEnum == EServiceType.WASHING_MACHINE ||
                            Connector.ServiceTypeEnum == EServiceType.Lockers)
                        {
                            keyValueRowModel.TranslatedValue = $"{Connector.StateDescription} {Connector.RunTimeText}";
                        }
                    }
                }

                items.Add(keyValueRowModel);
                items.Add(new KeyValueRowModel
                {
                    TranslatedKey = "Location".Localize(),
                    TranslatedValue = Connector.Location
                });
                // Each component price of each tariff becomes one row. Tariffs with no components
                // are skipped.
                if (Connector.Pricing != null)
                {
                    var costRows = new List<KeyValueRowModel>();
                    for (int i = 0; i < Connector.Pricing.Count(); i++)
                    {
                        var tariff = Connector.Pricing.ElementAt(i);
                        if (tariff.ComponentPriceObjects == null || !tariff.ComponentPriceObjects.Any())
                        {
                            continue;
                        }
                        
                        for (int j = 0; j < tariff.ComponentPriceObjects.Count(); j++)
                        {
                            var priceObject = tariff.ComponentPriceObjects.ElementAt(j);
                            costRows.Add(new KeyValueRowModel
                            {
                                TranslatedValue = priceObject.FullPriceString
                            });

                            // A reservation tariff appends its price to the reserve button text,
                            // for example "…\n(+ price)". If several exist, the last one wins.
                            if (priceObject.TypeEnum == ETariffType.RESERVATION)
                            {
                                ReserveButtonLabel = "BlockConnector".Localize(GetReserveMinutes()) + "\n(+ " +
                                                     priceObject.PriceString + ")";
                            }

                            // An expiry fee replaces the block text with the fee version, but only
                            // when it actually costs something.
                            if (priceObject.TypeEnum == ETariffType.TIME_OUT_RESERVATION && priceObject.CostCents > 0)
                            {
                                _blockText = "BlockTextExpirationFee".Localize(Connector.ServiceName, GetReserveMinutes(), Connector.ExternalId, priceObject.PriceString);
                            }
                        }
                    }

                    if (costRows.Any())
                    {
                        // Only the first cost row carries the "Costs" key, so the prices read as
                        // one labelled group. The rows are added only when at least one price
                        // exists.
                        costRows.FirstOrDefault().TranslatedKey = "Costs".Localize();
                        items.AddRange(costRows);
                    }
                }

                Sections = new List<Section>
                {
                    new Section
                    {
                        Items = items
                    }
                };
            }
            catch (Exception exception)
            {
                HandleExceptionAsync(exception);
            }
        }

        /// <summary>
        /// Converts the connector's block time from seconds to whole minutes using integer
        /// division, so 900 gives 15 and 950 gives 15. Zero or negative values are returned
        /// unchanged. It returns 15 while Connector is still null.
        /// </summary>
        private int GetReserveMinutes()
        {
            if (Connector == null)
            {
                return 15;
            }

            return Connector.BlockTimeSeconds > 0 ? Connector.BlockTimeSeconds / 60 : Connector.BlockTimeSeconds;
        }

        #endregion

        #region Commands

        /// <summary>
        /// Start follows one of three paths, checked in order. With required fields, it loads the
        /// session questions and opens the parameter screen. With predetermined usage, it opens the
        /// booking screen. Otherwise it asks for confirmation and starts directly.
        /// </summary>
        public IMvxCommand StartCommand => new MvxCommand(() =>
        {
            if (DefaultConnector.RequiredFieldsEnum != null && DefaultConnector.RequiredFieldsEnum.Any())
            {
                TaskNotifier = SyterelNotifyTask.Create(async () =>
                {
                    var subscription = await _accountService.GetSubscriptionAsync();
                    // The current reservation is passed along so the questions can take it into
                    // account. An empty or null list is treated as an error, and navigation does
                    // not happen.
                    var questions = _connectorService.GetConnectorSessionQuestions(DefaultConnector, subscription, DefaultConnector.Reservation);
                    if (questions == null || !questions.Any())
                    {
                        DialogService.Alert("UnknownError".Localize());
                        return;
                    }

                    await NavigateAsync<TransactionParameterViewModel, TransactionStartParameters>(
                        new TransactionStartParameters
                        {
                            Connector = DefaultConnector,
                            Location = _parameter.Location,
                            Questions = questions,
                            Subscription = subscription,
                            Transaction = _transaction
                        });
                }, HandleExceptionAsync);
                return;
            }

            if (DefaultConnector.StartWithPredeterminedUsage)
            {
                TaskNotifier = SyterelNotifyTask.Create(async () =>
                {
                    await NavigateAsync<TransactionBookingViewModel, TransactionBookingParameters>(
                        new TransactionBookingParameters
                        {
                            Connector = DefaultConnector,
                            ServiceObject = _parameter.Location.Services.FirstOrDefault(x =>
                                x.ServiceTypeEnum == DefaultConnector.ServiceTypeEnum),
                            Location = _parameter.Location,
                            Questions = new List<SessionQuestion>()
                        });
                }, HandleExceptionAsync);
                return;
            }
            
            _pressedStart = false;
            DialogService.Alert(
                "StartSupply".Localize(),
                "StartSupplyConfirmationDescription".Localize(DefaultConnector.ExternalId, DefaultConnector.Location),
                "StartSupply".Localize(),
                "Cancel".Localize(),
                b =>
                {
                    // Ignores any further invocation of the callback after the first one, whatever
                    // its answer.
                    if (_pressedStart)
                    {
                        return;
                    }

                    _pressedStart = true;
                    if (!b)
                    {
                        return;
                    }

                    TaskNotifier = SyterelNotifyTask.Create(async () =>
                    {
                        // A transaction waiting for confirmation, found by ReserveCommand, is
                        // started through the blocked-session call. Any other case opens a new
                        // session on the connector.
                        if (_transaction != null &&
                            _transaction.StateTranslation.TypeEnum == ESessionState.WaitConfirmation)
                        {
                            await _connectorService.StartBlockedSessionAsync(_transaction);
                        }
                        else
                        {

                            await _connectorService.StartSessionAsync(Connector);
                        }

                        // The review flag is read before the view navigates away. When the flag is
                        // set, the connector id is then saved for the review prompt.
                        var showReview = await LocalStorage.GetSecureAsync<bool>(Keys.TimeForReview);
                        if (DeviceInfo.Platform == DevicePlatform.iOS)
                        {
                            // On iOS an extra presentation hint is sent before the page change.
                            await ChangePresentationAsync(new CloseMainTillTabPresentationHint());
                        }

                        await ChangePresentationAsync(new MvxPagePresentationHint(typeof(StartStopViewModel)));
                        if (showReview)
                        {
                            await LocalStorage.SetSecureAsync(Keys.ConnectorForReview, Connector.ExternalId);
                        }
                    }, HandleExceptionAsync);
                });
        });

        /// <summary>
        /// After a confirmed stop, the connector is re-fetched and ViewAppeared reruns. This
        /// recomputes the button visibility and the rows from the new state, for example showing
        /// Start again once the connector is available.
        /// </summary>
        public IMvxCommand TerminateServiceCommand => new MvxCommand(() =>
        {
            DialogService.Alert(
                "StopSupply".Localize(),
                "StopSupplyConfirmationDescription".Localize(DefaultConnector.ExternalId),
                "Yes".Localize(),
                "No".Localize(),
                s =>
                {
                    if (!s)
                    {
                        return;
                    }

                    TaskNotifier = SyterelNotifyTask.Create(async () =>
                    {
                        await _connectorService.StopSessionAsync(Connector.ExternalId);
                        DefaultConnector = await _connectorService.GetConnectorAsync(Connector.ExternalId);
                        ViewAppeared();
                    }, HandleExceptionAsync);
                });
        });

        public IMvxCommand ReserveCommand => new MvxCommand(() =>
        {
            // Checks the visibility flag again here, so the command does nothing when the
            // connector is not reservable, even if it is invoked anyway.
            if (!ShowReserveButton)
            {
                return;
            }

            DialogService.Alert(
                "BlockConnector".Localize(DefaultConnector.GetServiceName()),
                "BlockText".Localize(
                       DefaultConnector.ServiceName,
                       DefaultConnector.BlockTimeSeconds > 0 ? DefaultConnector.BlockTimeSeconds / 60 : DefaultConnector.BlockTimeSeconds,
                       DefaultConnector.ExternalId),
                "Yes".Localize(),
                "No".Localize(),
                b =>
                {
                    if (!b)
                    {
                        return;
                    }

                    TaskNotifier = SyterelNotifyTask.Create(async () =>
                    {
                        await _connectorService.ReserveConnectorAsync(Connector);
                        DefaultConnector = await _connectorService.GetConnectorAsync(Connector.ExternalId);

                        // Picks the first returned transaction for this connector and keeps it for
                        // StartCommand. The value is null when none matches.
                        var transactions =
                            await _accountService.GetSubscriptionTransactionsAsync(null, null, true);
                        _transaction = transactions.FirstOrDefault(x =>
                            x.ConnectorId == DefaultConnector.ExternalId);

                        ViewAppeared();
                    }, HandleExceptionAsync);
                });
        });

        /// <summary>
        /// The only menu entry is a back button that runs CloseCommand. It sits on the left on iOS.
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
                }
            };
        }
        #endregion

        /// <summary>
        /// Uses "Connector &lt;id&gt;" when there is no optional name, and otherwise "&lt;name&gt;
        /// (&lt;id&gt;)". For example, a name "Bay" with id "A1" gives "Bay (A1)".
        /// </summary>
        public override string GetTitle()
        {
            return string.IsNullOrEmpty(DefaultConnector?.OptionalName)
                       ? "Connector".Localize() + " " + DefaultConnector?.ExternalId
                       : DefaultConnector?.OptionalName + " (" + DefaultConnector?.ExternalId + ")";
        }
    }
}
