/*
 * Shows the service points of one location as two list sections: the account's active transactions
 * at this location, then the remaining connectors. Prepare stores the navigation parameters, and
 * ReloadFromBundle restores them from JSON through the same path. RefreshCommand reloads
 * transactions and connectors, rebuilds Sections and updates the reservation button. Once the view
 * appears, a one-second timer updates the runtime of every listed item. A one-minute timer reruns
 * the refresh when a transaction's stoppability window has passed. MakeReservationCommand picks
 * its navigation target from the service type and from whether reservation questions exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnoren.Core.Models;
using Selnoren.Core.Models.List;
using Selnoren.Core.Services.Interfaces.API;
using Selnoren.Core.ViewModels.Main.StartStop.Parameters;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Apps.Domain.API;
using Selnoren.Core.Extensions;
using System.Timers;

namespace Selnoren.Core.ViewModels.Main.StartStop
{
    public class ConnectorListViewModel : BaseViewModel, IMvxViewModel<ConnectorListParameters>
    {
        private readonly IAccountService _accountService;
        private readonly IConnectorService _connectorService;
        private readonly IPlatformService _platformService;

        /// <summary>
        /// Set by Prepare before any refresh, since RefreshCommand and MakeReservationCommand
        /// dereference it without a null check.
        /// </summary>
        private ConnectorListParameters _parameter;
        /// <summary>
        /// Replaced on every refresh, then changed in place by CreateSections, which removes the
        /// connectors it shows as transactions.
        /// </summary>
        private List<Connector> _connectors;
        /// <summary>
        /// Holds all active transactions of the subscription, not only those at this location;
        /// CreateSections does the location filtering.
        /// </summary>
        private List<Transaction> _transactions;
        /// <summary>
        /// Copied from the parameter only on the first refresh and never reassigned afterwards.
        /// </summary>
        private SplitLocation _location;
        private Timer _stoppabilityRefreshTimer;
        private Timer _modelRefreshTimer;
        private bool _isFirstShow = true;

        private string _makeReservationLabel;
        private bool _makeReservationVisible;
        private List<Section> _sections;

        public ConnectorListViewModel(IAccountService accountService, IConnectorService connectorService, IPlatformService platformService)
        {
            _accountService = accountService;
            _connectorService = connectorService;
            _platformService = platformService;

            // System.Timers.Timer raises Elapsed on a thread-pool thread, so RefreshModels runs
            // off the UI thread every 1000 ms.
            _modelRefreshTimer = new Timer(1000);
            _modelRefreshTimer.Elapsed += (s, e) =>
            {
                RefreshModels();
            };

            // Fires every 60000 ms, i.e. once a minute.
            _stoppabilityRefreshTimer = new Timer(60000);
            _stoppabilityRefreshTimer.Elapsed += (s, e) =>
            {
                CheckStoppability();
            };
        }

        public void Prepare(ConnectorListParameters parameter)
        {
            _parameter = parameter;
        }
        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);
            // Stored as JSON under the key "parameter", the same key ReloadFromBundle reads back.
            bundle.Data["parameter"] = JsonConvert.SerializeObject(_parameter);
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);
            // Going through Prepare keeps restored state on the same path as a normal navigation.
            Prepare(JsonConvert.DeserializeObject<ConnectorListParameters>(state.Data["parameter"]));
        }


        public string MainTitle => "ClickServiceToStartStopDelivery".Localize();

        public string MakeReservationLabel
        {
            get
            {
                return _makeReservationLabel;
            }

            set
            {
                _makeReservationLabel = value;
                RaisePropertyChanged(nameof(MakeReservationLabel));
            }
        }

        public bool MakeReservationVisible
        {
            get
            {
                return _makeReservationVisible;
            }

            set
            {
                _makeReservationVisible = value;
                RaisePropertyChanged(nameof(MakeReservationVisible));
            }
        }

        public List<Section> Sections
        {
            get
            {
                return _sections;
            }

            set
            {
                _sections = value;
                RaisePropertyChanged(nameof(Sections));
            }
        }

        public override void ViewAppeared()
        {
            base.ViewAppearing();
            // The refresh below is asynchronous, so the first ticks can still find Sections null;
            // RefreshModels then returns early.
            _modelRefreshTimer?.Start();
            _stoppabilityRefreshTimer?.Start();

            RefreshCommand.Execute();
        }

        public override void ViewDisappeared()
        {
            // The timers are only stopped, not disposed, so ViewAppeared can start them again.
            _modelRefreshTimer?.Stop();
            _stoppabilityRefreshTimer?.Stop();
            base.ViewDisappeared();
        }

        /// <summary>
        /// Example: connectors A (free), B (busy, with a transaction) and C (Preparing, with a
        /// Started transaction), plus a transaction on a connector elsewhere. B is removed, C
        /// becomes a transaction item, and the active section lists both transactions while the
        /// connectors section lists only A.
        /// </summary>
        private void CreateSections()
        {
            var sections = new List<Section>();

            // The null-lifted comparison is false when _transactions is null, so only the
            // connectors section can be built.
            if (_transactions?.Count > 0)
            {
                // Drops transactions whose ConnectorId matches no connector returned for this
                // location.
                var transactionsForLocation = _transactions.Where(x => _connectors.Any(c => c.ExternalId == x.ConnectorId)).ToList();
                // A connector with a transaction is listed as that transaction instead; Preparing
                // connectors stay for the check below.
                _connectors.RemoveAll(x => transactionsForLocation.Any(t => t.ConnectorId == x.ExternalId) && x.StateEnum != EConnectorState.Preparing);

                if (transactionsForLocation.Any())
                {
                    // The count is taken before the Preparing removals below, so it includes every
                    // transaction at this location.
                    Section section = new Section { Title = $"{"ActivePoints".Localize()} ( {transactionsForLocation.Count} )" };

                    var itemsOfSection = new List<BaseModel>();

                    if (_connectors.Any(x => transactionsForLocation.Any(t => t.ConnectorId == x.ExternalId) && x.StateEnum == EConnectorState.Preparing))
                    {
                        // Only connectors still in the list qualify. Busy ones were removed above,
                        // so this picks Started sessions on Preparing connectors, plus any Started
                        // transaction on a connector that stayed for another reason.
                        var startingConnectorTransaction = transactionsForLocation.Where(x => _connectors.Any(t => t.ExternalId == x.ConnectorId) && x.StateTranslation.TypeEnum == ESessionState.Started).ToList();

                        foreach (var transaction in startingConnectorTransaction)
                        {
                            itemsOfSection.Add(new ConnectorModel(transaction, _location.LocationTypeEnum) { ClickCommand = ShowDetailCommand });
                        }

                        // These connectors are removed from the connector list so they are not
                        // shown a second time in the lower section.
                        _connectors.RemoveAll(x => startingConnectorTransaction.Any(t => t.ConnectorId == x.ExternalId));
                        // These are removed from the transaction list so the loop below does not
                        // add them twice.
                        transactionsForLocation.RemoveAll(x => startingConnectorTransaction.Any(s => s.ConnectorId == x.ConnectorId));
                    }

                    //add rest as transactions
                    foreach (var transaction in transactionsForLocation)
                    {
                        itemsOfSection.Add(new ConnectorModel(transaction, _location.LocationTypeEnum) { ClickCommand = ShowDetailCommand });
                    }

                    section.Items = itemsOfSection;
                    sections.Add(section);
                }
            }

            if (_connectors.Any())
            {
                Section connectors = new Section { Title = $"{"PointsInLocation".Localize()} {_location.Name} ( {_connectors.Count} )" };

                var itemsOfSection = new List<BaseModel>();

                // Sorted by display label: "Connector <id>" when there is no optional name, else
                // "<name> (<id>)". This is string order, so "Connector 10" sorts before "Connector
                // 2".
                foreach (var connector in _connectors.OrderBy(x => string.IsNullOrEmpty(x.OptionalName) ? "Connector".Localize() + " " + x.ExternalId : x.OptionalName + " (" + x.ExternalId + ")").ToList())
                {
                    itemsOfSection.Add(new ConnectorModel(connector, _location.LocationTypeEnum) { ClickCommand = ShowDetailCommand });
                }

                connectors.Items = itemsOfSection;
                sections.Add(connectors);
            }

            // The whole list is assigned at once, so bound views get a single change notification
            // per rebuild.
            Sections = sections;
        }

        /// <summary>
        /// Every item is cast to ConnectorModel, which holds because CreateSections only creates
        /// ConnectorModel items.
        /// </summary>
        private void RefreshModels()
        {
            if (Sections == null || !Sections.Any())
            {
                return;
            }

            foreach (var section in Sections)
            {
                if (section.Items != null && section.Items.Any())
                {
                    foreach (var item in section.Items)
                    {
                        ((ConnectorModel)item).UpdateRuntime();
                    }
                }
            }
        }

        /// <summary>
        /// Returns after the first expired transaction, so a tick triggers at most one refresh.
        /// </summary>
        private void CheckStoppability()
        {
            if (_transactions == null || !_transactions.Any())
            {
                return;
            }

            foreach (var connectorState in _transactions)
            {
                // Both Interruptible and Blocked sessions count here. An ApplicableUntilUnix of 0
                // or less means no deadline and is skipped.
                var isInterruptible = connectorState.Stoppability.ValueEnum == ESessionStoppability.Interruptible || connectorState.Stoppability.ValueEnum == ESessionStoppability.Blocked;
                if (isInterruptible && connectorState.Stoppability.ApplicableUntilUnix > 0 && connectorState.Stoppability.ApplicableUntilDate < DateTime.Now)
                {
                    // get updated location and show
                    RefreshCommand.Execute();
                    return;
                }
            }
        }

        /// <summary>
        /// The getter builds a new command on each access, so every ConnectorModel gets its own
        /// instance. An item with no Connector comes from a transaction and opens the transaction
        /// detail.
        /// </summary>
        public IMvxCommand<ConnectorModel> ShowDetailCommand => new MvxCommand<ConnectorModel>(async (s) =>
        {
            if (s.Connector == null)
            {
                await NavigateAsync<TransactionDetailViewModel, Transaction>(s.Transaction);
            }
            else
            {
                await NavigateAsync<ConnectorDetailViewModel, ConnectorDetailParameters>(new ConnectorDetailParameters { Connector = s.Connector, Location = _location });
            }
        });

        public IMvxCommand MakeReservationCommand => new MvxCommand(() =>
        {
            TaskNotifier = SyterelNotifyTask.Create(async () =>
            {
                if (_parameter.ServiceType == EServiceType.ELECTRICITY)
                {
                    // Only the ELECTRICITY path fetches the subscription; the questions depend on
                    // it.
                    var subscription = (await _accountService.GetSubscriptionAsync());


                    var questions = _connectorService.GetReservationSessionQuestions(_location, _parameter.ServiceType, subscription);
                    if (questions.Any())
                    {
                        // The questions are requested from the connector service a second time
                        // here instead of reusing the list above.
                        await NavigateAsync<TransactionParameterViewModel, TransactionStartParameters>(new TransactionStartParameters
                        {
                            IsReservation = true,
                            Location = _parameter.Location,
                            Questions = _connectorService.GetReservationSessionQuestions(_location, _parameter.ServiceType, subscription),
                            Subscription = subscription
                        });
                    }
                    else
                    {
                        // With no questions, the booking view gets the location's service entry
                        // for this type, or null if none matches, and an empty question list.
                        await NavigateAsync<TransactionBookingViewModel, TransactionBookingParameters>(new TransactionBookingParameters
                        {
                            IsReservation = true,
                            ServiceObject = _parameter.Location.Services.FirstOrDefault(x => x.ServiceTypeEnum == _parameter.ServiceType),
                            Location = _parameter.Location,
                            Questions = new List<SessionQuestion>(),
                        });
                    }
                }
                else
                {
                    // show booking view for all types but charging
                    await NavigateAsync<ReservationPeriodViewModel, ServiceReservationParameter>(new ServiceReservationParameter
                    {
                        Location = _location,
                        ServiceTypeObject = _location.ServiceTypes.FirstOrDefault(x => x.ServiceTypeEnum == _parameter.ServiceType)
                    });
                }
            }, HandleExceptionAsync);
        });

        /// <summary>
        /// Each execution replaces TaskNotifier with a new task that runs through
        /// HandleExceptionAsync on failure. The menu's Refresh item, ViewAppeared and
        /// CheckStoppability all call this.
        /// </summary>
        public IMvxCommand RefreshCommand => new MvxCommand(() =>
        {
            TaskNotifier = SyterelNotifyTask.Create(async () =>
            {
                if (_isFirstShow)
                {
                    _location = _parameter.Location;
                    _isFirstShow = false;
                }

                _transactions = await _accountService.GetSubscriptionTransactionsAsync(active: true);

                // Connectors are requested by LocationId and service type, while the section
                // titles use _location, which was taken from the parameter.
                _connectors = await _connectorService.GetLocationConnectorsV2Async(_parameter.LocationId, _parameter.ServiceType);

                // For Parking the service can also return charge connectors, so only Parking
                // connectors are kept.
                if(_parameter.ServiceType == EServiceType.Parking)
                {
                    //remove charge connectors
                    _connectors = _connectors.Where(x => x.ServiceTypeEnum == EServiceType.Parking).ToList();
                }

                CreateSections();

                // The cache key is the enum name plus the value, e.g. "EServiceType.Parking". If
                // no cached text exists, the parameter's ServiceName is passed to the localized
                // label.
                var platformText = _platformService.GetCachedText($"{nameof(EServiceType)}.{_parameter.ServiceType.ToString()}");
                MakeReservationLabel = "MakeReservation".Localize(platformText?.Text ?? _parameter.ServiceName);
                // The reservation button is shown only when this location's entry for the service
                // type is marked RESERVABLE. A missing entry hides it.
                MakeReservationVisible = _location.ServiceTypes.FirstOrDefault(x => x.ServiceTypeEnum == _parameter.ServiceType)?.ReservedTypeEnum == EReserved.RESERVABLE;
            },
            HandleExceptionAsync);
        });


        /// <summary>
        /// Close is placed on the left on iOS and Refresh on the right. Refresh reuses
        /// RefreshCommand, the same reload as the view appearing.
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
                new MenuItem
                {
                    AndroidPosition = AndroidPosition.Default,
                    IOSPosition = IOSPosition.Right,
                    TranslationKey = "Refresh",
                    Command = RefreshCommand,
                    AccessibilityIdentifier = "Nav_Btn_Refresh"
                }
            };
        }

        public override string GetTitle()
        {
            return "ActiveTransactions".Localize();
        }
    }
}
