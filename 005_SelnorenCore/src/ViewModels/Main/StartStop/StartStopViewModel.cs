/*
 * Shows the services of one location together with the account's subscription transactions, and
 * sends taps on to the connector list, connector detail or transaction detail screens. Prepare, or
 * a restored bundle, decides whether the location comes from a navigation parameter.
 * RefreshCommand then loads the saved account and its transactions, picks the location, rebuilds
 * ServiceModels and the header, updates the Android sticky notification and may ask for a review.
 * After a refresh, two timers share the work: a one-second timer re-renders each ServiceModel and
 * a fifteen-second timer runs RefreshCommand again. Both timers are stopped when a refresh starts
 * and on ViewDisappeared, and are started again only while the view is visible.
 */
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.Database;
using Selnoren.Apps.Domain.Enumeration;
using Selnoren.Core.Enums;
using Selnoren.Core.Extensions;
using Selnoren.Core.Messages;
using Selnoren.Core.Models.Dialog;
using Selnoren.Core.Models.Overlays;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.Models.View;
using Selnoren.Core.Services.Interfaces;
using Selnoren.Core.Services.Interfaces.API;
using Selnoren.Core.ViewModels.Login;
using Selnoren.Core.ViewModels.Main.Location;
using Selnoren.Core.ViewModels.Main.Location.OldFlow.Map;
using Selnoren.Core.ViewModels.Main.StartStop.Parameters;
using Selnoren.Core.ViewModels.Main.Settings;
using Selnoren.Core.ViewModels.Main.Settings.Parameter;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Selnoren.Core.ViewModels.Main.StartStop
{
    /// <summary>
    /// Takes an optional location external id as its navigation parameter; a null or empty one
    /// means the location is worked out from the account and its transactions.
    /// </summary>
    public class StartStopViewModel : BaseViewModel, IMvxViewModel<string>
    {
        private readonly ILocationService _locationService;
        private readonly IConnectorService _connectorService;
        private readonly IAccountService _accountService;
        /// <summary>
        /// System.Timers timers repeat by default and raise Elapsed on a thread-pool thread, so the
        /// periodic refresh and re-render run off the UI thread.
        /// </summary>
        private System.Timers.Timer _apiRefreshTimer;
        private System.Timers.Timer _serviceModelRefreshTimer;
        private string _locationParameterId;
        /// <summary>
        /// True when Prepare got a non-empty parameter. The parameter id then takes priority over
        /// the saved preferred location and the transactions, and the refresh menu item is replaced
        /// by a back button.
        /// </summary>
        public bool LocationFromParameter;
        private SavedAccount _savedAccount;
        private List<ServiceModel> _serviceModels;
        private string _mainTitle;
        private string _subTitle;
        /// <summary>
        /// Starts as an empty list, so StickyNotification clears the notification instead of
        /// counting when it runs before the first load, as in the no-account path.
        /// </summary>
        private List<Transaction> _transactions = new List<Transaction>();
        /// <summary>
        /// Kept across refreshes; each refresh either fetches it again by its ExternalId or clears
        /// it and resolves it from scratch.
        /// </summary>
        private SplitLocation _currentLocation;
        /// <summary>
        /// Limits the known-communication-issues dialog to one showing per Prepare or per view
        /// appearance.
        /// </summary>
        private bool _knownCommunicationIssueShowed;
        /// <summary>
        /// Read by the last delegate of a refresh, so timers are not started again after the view
        /// has gone.
        /// </summary>
        private bool _isViewVisible;

        #region Constructor and lifecycle methods

        public StartStopViewModel(ILocationService locationService, IConnectorService connectorService, IAccountService accountService)
        {
            _locationService = locationService;
            _connectorService = connectorService;
            _accountService = accountService;

            // Every 1000 ms this only calls Refresh on the models that already exist; it does not
            // rebuild the list.
            _serviceModelRefreshTimer = new System.Timers.Timer(1000);
            _serviceModelRefreshTimer.Elapsed += (s, e) =>
            {
                RefreshTimeServiceModels();
            };

            // Every 15 s the whole refresh runs again. RefreshCommand stops both timers when it
            // starts and decides whether to restart them when it ends.
            _apiRefreshTimer = new System.Timers.Timer(15000);
            _apiRefreshTimer.Elapsed += (s, e) =>
            {
                // RefreshCommand builds a new MvxCommand on every access, so each tick executes a
                // fresh command instance.
                RefreshCommand?.Execute();
            };
        }

        /// <summary>
        /// A null or empty parameter gives LocationFromParameter false. Resetting the dialog flag
        /// lets a newly prepared screen show the communication-issue warning again.
        /// </summary>
        public void Prepare(string parameter)
        {
            LocationFromParameter = !string.IsNullOrEmpty(parameter);
            _locationParameterId = parameter;
            _knownCommunicationIssueShowed = false;
        }

        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);
            // Stored so that ReloadFromBundle can pass the same id to Prepare when the view model
            // is recreated.
            bundle.Data["parameter"] = _locationParameterId;
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);
            Prepare(state.Data["parameter"]);
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            // Set before the refresh so that this refresh's last delegate is allowed to start the
            // timers.
            _isViewVisible = true;
            RefreshCommand?.Execute();
            // Reset on every appearance so the known-communication-issues dialog can show again.
            _knownCommunicationIssueShowed = false;
        }

        public override void ViewDisappeared()
        {
            base.ViewDisappeared();

            _isViewVisible = false;

            // Stops the periodic refresh and re-render while the screen is hidden. A refresh
            // already running will not restart them, because _isViewVisible is now false.
            _apiRefreshTimer?.Stop();
            _serviceModelRefreshTimer?.Stop();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Each refresh replaces the whole list and so raises one change notification; the
        /// per-second updates go through ServiceModel.Refresh instead.
        /// </summary>
        public List<ServiceModel> ServiceModels
        {
            get
            {
                return _serviceModels;
            }
            set
            {
                _serviceModels = value;
                RaisePropertyChanged(() => ServiceModels);
            }
        }

        public string MainTitle
        {
            get { return _mainTitle; }
            set
            {
                _mainTitle = value;
                RaisePropertyChanged(() => MainTitle);
            }
        }

        public string SubTitle
        {
            get { return _subTitle; }
            set
            {
                _subTitle = value;
                RaisePropertyChanged(() => SubTitle);
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// The switch to the settings page is awaited first, so LocationViewModel is navigated to
        /// only after that change of presentation.
        /// </summary>
        public IMvxCommand GoToPreferredLocationsCommand => new MvxCommand(async () =>
        {
            await ChangePresentationAsync(new MvxPagePresentationHint(typeof(SettingsViewModel)));
            await NavigateAsync<LocationViewModel>();
        });

        /// <summary>
        /// AppSettings.HasNewLocationFlow chooses which of the two map screens the presentation
        /// hint switches to.
        /// </summary>
        public IMvxCommand GoToLocationsCommand => new MvxCommand(async () =>
        {
            if (AppSettings.HasNewLocationFlow)
            {
                await ChangePresentationAsync(new MvxPagePresentationHint(typeof(LocationMapViewModel)));
            }
            else
            {
                await ChangePresentationAsync(new MvxPagePresentationHint(typeof(NearbySearchMapViewModel)));
            }
        });

        /// <summary>
        /// Each access returns a new command. Its body goes through NaltaNotifyTask.Create together
        /// with an exception handler and a last delegate, and the result is assigned to
        /// TaskNotifier.
        /// </summary>
        public IMvxCommand RefreshCommand => new MvxCommand(() =>
        {
            TaskNotifier = NaltaNotifyTask.Create(async () =>
            {
                // The timers stay stopped while the refresh runs; the last delegate below decides
                // whether to start them again.
                _apiRefreshTimer?.Stop();
                _serviceModelRefreshTimer?.Stop();
                _savedAccount = await LocalStorage.GetSavedAccountAsync();
                // Without a saved account only a login overlay is shown. The early return skips
                // loading transactions and the location, so the earlier ServiceModels stay as they
                // were.
                if (_savedAccount == null)
                {
                    OverlayInteraction.Raise(new ClearOverlays());
                    StickyNotification();
                    OverlayInteraction.Raise(new StartStopSelectLocationOverlay
                    {
                        ButtonText = "LoginMessageBoxLogin".Localize(),
                        Message = "LoginMessageBoxContent".Localize(),
                        Command = new MvxCommand(async () =>
                        {
                            await NavigateAsync<LoginViewModel, LoginType>(LoginType.Back);
                        })
                    });
                    return;
                }
                OverlayInteraction.Raise(new ClearOverlays());
                _transactions = await AccountService.GetSubscriptionTransactionsAsync(null, null, true, null);
                // Because && binds tighter than ||, the location is cleared in any of three cases:
                // there is no parameter, no transaction and no saved preferred id; the current
                // location has no ExternalId, which always holds on the first refresh when it is
                // null; or a saved preferred id differs from the current one. Example: saved "A"
                // and current "B" clears the location, and without a parameter it is loaded from
                // "A" below.
                if (!LocationFromParameter && _transactions.Any() == false && string.IsNullOrEmpty(_savedAccount.LocationExternalId) ||
                string.IsNullOrEmpty(_currentLocation?.ExternalId) ||
                (!string.IsNullOrEmpty(_savedAccount.LocationExternalId) && !string.IsNullOrEmpty(_currentLocation?.ExternalId) && _savedAccount.LocationExternalId != _currentLocation.ExternalId))
                    _currentLocation = null;

                // Resolution order: the parameter id first, then the saved preferred location,
                // then the LocationId of the first transaction. If none of these applies, an
                // overlay asks the user to pick a location and the refresh ends.
                if (_currentLocation == null)
                {
                    if (LocationFromParameter)
                    {
                        _currentLocation = await _locationService.GetSplitLocationAsync(_locationParameterId);
                    }
                    else if (!string.IsNullOrEmpty(_savedAccount?.LocationExternalId))
                    {
                        _currentLocation = await _locationService.GetSplitLocationAsync(_savedAccount.LocationExternalId);
                    }
                    else if (_transactions != null && _transactions.Any())
                    {
                        _currentLocation = await _locationService.GetSplitLocationAsync(_transactions.First().LocationId);
                    }
                    else
                    {
                        StickyNotification();
                        OverlayInteraction.Raise(new ClearOverlays());
                        // The preferred-location prompt appears only when the app allows changing
                        // the location external id and the account has none; otherwise the
                        // location search prompt is shown.
                        if (AppSettings.CanChangeLocationExternalId && string.IsNullOrEmpty(_savedAccount.LocationExternalId))
                        {
                            OverlayInteraction.Raise(new StartStopSelectLocationOverlay
                            {
                                ButtonText = "OK".Localize(),
                                Message = "SelectPreferredLocationPrompt".Localize(),
                                Command = GoToPreferredLocationsCommand
                            });
                        }
                        else
                        {
                            OverlayInteraction.Raise(new StartStopSelectLocationOverlay
                            {
                                ButtonText = "SearchLocation".Localize(),
                                Message = "YouDontHaveAnyActiveTransactions".Localize(),
                                Command = GoToLocationsCommand
                            });
                        }
                        return;
                    }
                }
                else
                    _currentLocation = await _locationService.GetSplitLocationAsync(_currentLocation.ExternalId);

                // Services other than OTHER are listed in enum order, and each is paired with the
                // transactions of the same service type.
                var models = new List<ServiceModel>();
                foreach (var service in _currentLocation.Services.Where(x => x.ServiceTypeEnum != EServiceType.OTHER).OrderBy(x => x.ServiceTypeEnum))
                {
                    models.Add(new ServiceModel(service, _currentLocation.LocationTypeEnum, _transactions.Where(x => x.ServiceObject.ServiceTypeEnum == service.ServiceTypeEnum).ToList()));
                }

                // All OTHER services merge into one synthetic "Other" entry placed after the rest.
                // For example, two OTHER services at a location still give one entry, which holds
                // every OTHER transaction.
                if (_currentLocation.Services.Any(x => x.ServiceTypeEnum == EServiceType.OTHER))
                {
                    models.Add(new ServiceModel(new ServiceObject
                    {
                        ServiceType = EServiceType.OTHER.ToString(),
                        Name = "Other".Localize()
                    }, _currentLocation.LocationTypeEnum, _transactions.Where(x => x.ServiceObject.ServiceTypeEnum == EServiceType.OTHER).ToList()));
                }
                ServiceModels = models;

                SetHeaderText();
                StickyNotification();

                // Shown once per appearance, even though the 15 s timer keeps running new
                // refreshes.
                if (_currentLocation.KnownCommunicationIssues && !_knownCommunicationIssueShowed)
                {
                    _knownCommunicationIssueShowed = true;
                    DialogService.KnownCommunicationIssuesDialog(new DialogKnownCommunicationIssues
                    {
                        Message = "KnownCommunicationIssue".Localize(),
                    });
                }
            }, ex => HandleExceptionAsync(ex), async () =>
                {
                    // Runs after the body and starts the timers again only while the view is
                    // visible, then checks whether a review prompt is due.
                    if (_isViewVisible)
                    {
                        _apiRefreshTimer?.Start();
                        _serviceModelRefreshTimer?.Start();
                    }

                    try
                    {
                        // A review is asked for only when TimeForReview is set and
                        // ConnectorForReview names a connector that has a loaded transaction in
                        // the SESSION_FINISHED state.
                        var showReview = await LocalStorage.GetSecureAsync<bool>(Keys.TimeForReview);
                        var connectorIdReview = await LocalStorage.GetSecureAsync<string>(Keys.ConnectorForReview);

                        if (!showReview || string.IsNullOrWhiteSpace(connectorIdReview))
                            return;
                        var transaction = _transactions.FirstOrDefault(x => x.ConnectorId.Equals(connectorIdReview));
                        if (transaction == null)
                            return;
                        if (transaction.StateTranslation.TypeEnum == ESessionState.SESSION_FINISHED)
                        {
                            // Both keys are cleared before the dialog opens, so later refreshes do
                            // not ask again about the same session.
                            await LocalStorage.SetSecureAsync(Keys.TimeForReview, false);
                            await LocalStorage.SetSecureAsync(Keys.ConnectorForReview, string.Empty);

                            await Task.Delay(2000);
                            // Each answer sends its own review value: NEGATIVE, POSITIVE or
                            // ASK_LATER. Failures of that call are caught and dropped, so a
                            // POSITIVE answer still opens ReviewDialog.
                            DialogService.AskReviewDialog(new DialogFeedback
                            {
                                ActionNo = async () =>
                                {
                                    try
                                    {
                                        await Task.Delay(500);
                                        await _accountService.PutSubscriptionReviewAsync(ESubscriptionReviewAnswer.NEGATIVE);
                                        // A negative answer opens the feedback chat only for
                                        // accounts with ApiMessagePermission.
                                        if (_savedAccount.ApiMessagePermission)
                                            await NavigateAsync<ChatViewModel, ChatParameter>(new ChatParameter
                                            {
                                                IsFeedback = true
                                            });
                                    }
                                    catch (Exception) { }
                                },
                                ActionYes = async () =>
                                {
                                    try
                                    {
                                        await _accountService.PutSubscriptionReviewAsync(ESubscriptionReviewAnswer.POSITIVE);
                                    }
                                    catch (Exception) { }
                                    DialogService.ReviewDialog();
                                },
                                ActionCancel = async () =>
                                {
                                    try
                                    {
                                        await _accountService.PutSubscriptionReviewAsync(ESubscriptionReviewAnswer.ASK_LATER);
                                    }
                                    catch (Exception) { }
                                }
                            });
                        }
                    }
                    catch (Exception) { }
                });
        });

        /// <summary>
        /// Runs on Android only and resolves the notification service from the MvvmCross container
        /// on each call. Example: three transactions show the plural text with 3 and the first
        /// transaction's location name, one shows the singular text with 1, and none calls
        /// ClearAll.
        /// </summary>
        private void StickyNotification()
        {
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                var s = MvvmCross.Mvx.IoCProvider.Resolve<IStickyNotificationService>();
                if (_transactions.Count > 1)
                {
                    s.Show(AppSettings.ApplicationFullNameWithSpace, "ActiveTransactionsIn".Localize(_transactions.Count, _transactions.First().LocationName), _transactions.Count);
                }
                else if (_transactions.Count == 1)
                {
                    s.Show(AppSettings.ApplicationFullNameWithSpace, "ActiveTransactionIn".Localize(_transactions.First().LocationName), 1);
                }
                else
                {
                    s.ClearAll();
                }
            }
        }

        /// <summary>
        /// A null service model is ignored. Otherwise the command fetches connectors for the
        /// current location and the tapped service type, and chooses a screen based on the
        /// transactions at this location and on reservability.
        /// </summary>
        public IMvxCommand<ServiceModel> ConnectorListCommand => new MvxCommand<ServiceModel>(s =>
        {
            if (s == null) return;

            TaskNotifier = NaltaNotifyTask.Create(async () =>
            {
                // Uses the _currentLocation set by an earlier refresh; the tapped model came from
                // that same refresh.
                var connectors = await _connectorService.GetLocationConnectorsV2Async(_currentLocation.ExternalId, s.ServiceObject.ServiceTypeEnum);
                // For the merged "Other" entry, only connectors whose own type is OTHER are kept.
                if (s.ServiceObject.ServiceTypeEnum == EServiceType.OTHER)
                    connectors = connectors.Where(x => x.ServiceTypeEnum == EServiceType.OTHER).ToList();

                // Only transactions at the current location select this branch; transactions at
                // other locations lead to the branch below.
                if (_transactions != null && _transactions.Any(x => x.LocationId == _currentLocation.ExternalId))
                {
                    // The account is read again from storage here to check whether multiple
                    // transactions are supported.
                    var account = await LocalStorage.GetSavedAccountAsync();
                    if (account.IsMultipleTransactionsSupported)
                    {
                        // A single connector goes straight to the session or connector detail
                        // unless its service type is marked RESERVABLE. RESERVABLE, or several
                        // connectors, opens the list instead.
                        if (connectors.Count() == 1 && _currentLocation.ServiceTypes.FirstOrDefault(x => x.ServiceTypeEnum == connectors[0].ServiceTypeEnum)?.ReservedTypeEnum != EReserved.RESERVABLE)
                        {
                            if (_transactions.Any(x => x.ServiceObject.ServiceTypeEnum == s.ServiceObject.ServiceTypeEnum)) // Already in transaction use same service
                                await NavigateAsync<TransactionDetailViewModel, Transaction>(_transactions.First(x => x.ServiceObject.ServiceTypeEnum == s.ServiceObject.ServiceTypeEnum));
                            else // Not in transaction service, use new service - we found connector
                                await NavigateAsync<ConnectorDetailViewModel, ConnectorDetailParameters>(new ConnectorDetailParameters
                                {
                                    Connector = connectors.First(),
                                    Location = _currentLocation
                                });
                        }
                        else // We either have multiple connectors of this type, or only one, but it's a reserved one - go to the connector list.
                        {
                            await NavigateAsync<ConnectorListViewModel, ConnectorListParameters>(new ConnectorListParameters
                            {
                                ServiceType = s.ServiceObject.ServiceTypeEnum,
                                ServiceName = s.ServiceObject.Name,
                                LocationId = _currentLocation.ExternalId,
                                Location = _currentLocation
                            });
                        }
                    }
                    else // User have transactions but backend doesn't support multiple transactions -> show user the transaction detail
                    {
                        // Without multiple-transaction support, a service that already has a
                        // transaction opens that transaction, and any other service opens the list
                        // whatever the number of connectors.
                        if (_transactions.Any(x => x.ServiceObject.ServiceTypeEnum == s.ServiceObject.ServiceTypeEnum)) // Already in transaction use same service
                            await NavigateAsync<TransactionDetailViewModel, Transaction>(_transactions.FirstOrDefault(x => x.ServiceObject.ServiceTypeEnum == s.ServiceObject.ServiceTypeEnum));
                        else
                            await NavigateAsync<ConnectorListViewModel, ConnectorListParameters>(new ConnectorListParameters
                            {
                                ServiceType = s.ServiceObject.ServiceTypeEnum,
                                ServiceName = s.ServiceObject.Name,
                                LocationId = _currentLocation.ExternalId,
                                Location = _currentLocation
                            });
                    }
                }
                else
                {
                    // With no session here, the single connector itself must also not be RESERVABLE
                    // before skipping the list.
                    if (connectors.Count() == 1 && _currentLocation.ServiceTypes.FirstOrDefault(x => x.ServiceTypeEnum == connectors[0].ServiceTypeEnum)?.ReservedTypeEnum != EReserved.RESERVABLE
                    && connectors[0].EReservedStateEnum != EReserved.RESERVABLE)

                    {
                        // Reached only with exactly one connector; zero connectors also opens the
                        // list below, because Count() is then not 1.
                        await NavigateAsync<ConnectorDetailViewModel, ConnectorDetailParameters>(new ConnectorDetailParameters
                        {
                            Connector = connectors.First(),
                            Location = _currentLocation
                        });
                    }
                    else
                    {
                        await NavigateAsync<ConnectorListViewModel, ConnectorListParameters>(new ConnectorListParameters
                        {
                            ServiceType = s.ServiceObject.ServiceTypeEnum,
                            ServiceName = s.ServiceObject.Name,
                            LocationId = _currentLocation.ExternalId,
                            Location = _currentLocation
                        });
                    }
                }
            }, ex => HandleExceptionAsync(ex));
        });

        #endregion

        /// <summary>
        /// The subtitle uses the first transaction's location name whenever any transaction exists,
        /// without comparing it to _currentLocation; otherwise it falls back to the shown
        /// location's name.
        /// </summary>
        private void SetHeaderText()
        {
            MainTitle = "ClickServiceToStartStopDelivery".Localize();
            if (_transactions.Any())
            {
                var transaction = _transactions.First();
                SubTitle = transaction.LocationName;
            }
            else
            {
                SubTitle = _currentLocation.Name;
            }
        }

        /// <summary>
        /// Called on the 1 s timer's thread; a null or empty ServiceModels does nothing.
        /// </summary>
        private void RefreshTimeServiceModels()
        {
            if (ServiceModels != null && ServiceModels.Any())
            {
                foreach (var s in ServiceModels)
                {
                    s.Refresh();
                }
            }
        }

        /// <summary>
        /// A screen opened with a location parameter gets only a back button bound to CloseCommand;
        /// otherwise it gets only a refresh button bound to RefreshCommand.
        /// </summary>
        public override IList<MenuItem> GetMenuItems()
        {
            if (LocationFromParameter)
            {
                return new List<MenuItem>
                {
                    new MenuItem
                    {
                        IOSPosition = IOSPosition.Left,
                        Icon = MenuItemIcon.Back,
                        Command = CloseCommand,
                        AccessibilityIdentifier = "Nav_Btn_Back"
                    }
                };
            }
            return new List<MenuItem>
            {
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
            return "TabStartStop".Localize();
        }
    }
}
