/*
 * Shows the details of one Transaction and lets the user start, stop or cancel its session, view
 * its pin codes and open its chats. The Transaction arrives through Prepare or is restored from
 * JSON in the state bundle. Each time the view appears, the saved account and, when permitted, the
 * session's chats are loaded, and the rows are rebuilt as one Section. While the view is visible,
 * a 30-second timer rechecks the stop/cancel deadline and refetches the transaction. Commands and
 * refreshes replace _transaction, the state every row builder and command reads, and a successful
 * stop switches the screen to the terminated layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.Database;
using Selnoren.Apps.Domain.Enumeration;
using Selnoren.Apps.Domain.Extensions;
using Selnoren.Core.Extensions;
using Selnoren.Core.Models;
using Selnoren.Core.Models.List;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Core.PresentationHints;
using Selnoren.Core.Services.Interfaces;
using Selnoren.Core.Services.Interfaces.API;
using Selnoren.Core.ViewModels.Main.Settings;
using Selnoren.Core.ViewModels.Main.Settings.Parameter;
using Selnoren.Core.ViewModels.Main.StartStop.Parameters;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Timer = System.Timers.Timer;

namespace Selnoren.Core.ViewModels.Main.StartStop
{
    /// <summary>
    /// MvvmCross calls Prepare with the navigation parameter, so _transaction is set before the
    /// view's lifecycle methods run.
    /// </summary>
    public class TransactionDetailViewModel : BaseViewModel, IMvxViewModel<Transaction>
    {
        private readonly IConnectorService _connectorService;
        private readonly IMessagingService _messagingService;
        private readonly IAccountService _accountService;
        
        /// <summary>
        /// The transaction on display. Refreshes, the stop flow and the deadline check reassign it,
        /// and the row builders dereference it without null checks, so it must be set before
        /// ViewAppearing.
        /// </summary>
        private Transaction _transaction;
        /// <summary>
        /// Loaded in ViewAppearing. The row builders read its SubscriptionId to decide whether a
        /// chat's last message counts as read.
        /// </summary>
        private SavedAccount _savedAccount;
        /// <summary>
        /// Created in the constructor and started and stopped with the view's visibility. Each tick
        /// calls CheckStoppability.
        /// </summary>
        private Timer _stoppabilityRefreshTimer;
        private List<Section> _sections;
        private bool _canStartChat;
        /// <summary>
        /// Stays null when the account lacks message permission, which both builders treat as
        /// having no chats.
        /// </summary>
        private List<ChatObject> _chatObjects;

        public TransactionDetailViewModel(IConnectorService connectorService, IMessagingService messagingService, IAccountService accountService)
        {
            _connectorService = connectorService;
            _messagingService = messagingService;
            _accountService = accountService;

            // 30000 ms is 30 seconds. System.Timers.Timer repeats by default, so CheckStoppability
            // runs every 30 seconds while started.
            _stoppabilityRefreshTimer = new Timer(30000);
            _stoppabilityRefreshTimer.Elapsed += (s,e) => { CheckStoppability(); };
        }


        /// <summary>
        /// Only stores the parameter; all loading waits until the view appears.
        /// </summary>
        public void Prepare(Transaction parameter)
        {
            _transaction = parameter;
        }

        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);
            // The transaction is saved as JSON under "parameter". This key must match the one
            // ReloadFromBundle reads.
            bundle.Data["parameter"] = JsonConvert.SerializeObject(_transaction);
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);
            // Routes the restored transaction through Prepare, so a recreated view model ends up
            // in the same state as a freshly navigated one.
            Prepare(JsonConvert.DeserializeObject<Transaction>(state.Data["parameter"]));
        }

        #region UI Labels
        public string TerminateServiceMessage => "StopSupplyDescription".Localize();
        public string BackToStartStopLabel => "BackToStartStop".Localize();
        public string StartChatLabel => "StartChat".Localize();

        #endregion

        #region Public Fields
        /// <summary>
        /// The setter raises change notification. Both builders assign a whole new list rather than
        /// editing the current one, so the bound view refreshes.
        /// </summary>
        public List<Section> Sections
        {
            get => _sections;
            set
            {
                _sections = value;
                RaisePropertyChanged(() => Sections);
            }
        }

        /// <summary>
        /// Set by CreateActiveTransactionSections on every rebuild. The terminated layout leaves it
        /// unchanged.
        /// </summary>
        public bool CanStartChat
        {
            get => _canStartChat;
            set
            {
                _canStartChat = value;
                RaisePropertyChanged(() => CanStartChat);
            }
        }

        public List<ChatObject> ChatObjects
        {
            get => _chatObjects;
            set
            {
                _chatObjects = value;
                RaisePropertyChanged(() => ChatObjects);
            }
        }

        #endregion

        /// <summary>
        /// Runs on every appearance, so the account and chats are reloaded each time the screen
        /// returns. CreateActiveTransactionSections is given to the task helper as its last
        /// argument because the rows need the _savedAccount and ChatObjects loaded inside the task.
        /// </summary>
        public override void ViewAppearing()
        {
            base.ViewAppearing();

            TaskNotifier = SyterelNotifyTask.Create(async () =>
            {
                _savedAccount = await LocalStorage.GetSavedAccountAsync();

                // Without permission, ChatObjects keeps its previous value and no chat request is
                // made.
                if (_savedAccount.ApiMessagePermission)
                {
                    ChatObjects = await _messagingService.GetChatsWithQuery(_transaction.SessionId);
                }

                // Same formula as GetTitle. For example, connector 7 with no optional name gives
                // the localized "Connector" plus " 7"; with the optional name "Gate" it gives
                // "Gate (7)".
                ViewTitle = string.IsNullOrEmpty(_transaction?.ConnectorOptionalName)
                            ? "Connector".Localize() + " " + _transaction?.ConnectorId
                            : _transaction?.ConnectorOptionalName + " (" + _transaction?.ConnectorId + ")";
                
            }, HandleExceptionAsync, CreateActiveTransactionSections);

            // The timer begins only after the load is started, and it is stopped again in
            // ViewDisappearing so hidden screens do not poll.
            _stoppabilityRefreshTimer?.Start();
        }

        public override void ViewDisappearing()
        {
            _stoppabilityRefreshTimer?.Stop();
            base.ViewDisappearing();
        }

        /// <summary>
        /// Builds the active layout in a fixed order: type, location, start date, then usage or
        /// paid-to, costs, status, pin codes, action buttons and chat messages. A divider row
        /// separates the entries.
        /// </summary>
        private void CreateActiveTransactionSections()
        {
            var items = new List<BaseModel>
            {
                new KeyValueRowModel { TranslatedKey = "Type".Localize(), TranslatedValue = _transaction.ServiceObject.GetServiceName()},
                new DeviderRowModel(),
                new KeyValueRowModel { TranslatedKey = "Location".Localize(), TranslatedValue = _transaction.LocationName},
            };

            // FormatDateTime reports through isSet whether a date exists. When it does not, the
            // localized "Later" is shown instead of a formatted value.
            var startedOn = _transaction.StartDate.FormatDateTime(out var isSet);

            items.Add(new DeviderRowModel());
            items.Add(new KeyValueRowModel { TranslatedKey = "StartedOn".Localize(), TranslatedValue = isSet ? startedOn : "Later".Localize()});
            
            // Electricity and water show usage as value plus unit, for example "12 kWh". Parking
            // instead shows a paid-to date, but only when the Unix end date is non-zero and the
            // formatted date is reported as set.
            if (_transaction.ServiceObject.ServiceTypeEnum == EServiceType.ELECTRICITY ||
                _transaction.ServiceObject.ServiceTypeEnum == EServiceType.WATER)
            {
                items.Add(new DeviderRowModel());
                items.Add(new KeyValueRowModel { TranslatedKey = "Used".Localize(), TranslatedValue = $"{_transaction.Usage} {_transaction.Unit}"});
            }
            else if(_transaction.ServiceObject.ServiceTypeEnum == EServiceType.Parking)
            {
                if (_transaction.UnixEndDate != 0)
                {
                    var date = _transaction.EndDate.FormatDateTime(out var set);
                    {
                        if (set)
                        {
                            items.Add(new DeviderRowModel());
                            items.Add(new KeyValueRowModel { TranslatedKey = "PaidTo".Localize(), TranslatedValue = date });
                        }
                    }
                }
            }
            
            // Costs are hidden when the session state is Error.
            if (_transaction.StateTranslation.TypeEnum != ESessionState.Error)
            {
                items.Add(new DeviderRowModel());
                items.Add(new KeyValueRowModel { TranslatedKey = "Costs".Localize(), TranslatedValue = _transaction.TotalCost});
            }
            
            items.Add(new DeviderRowModel());
            items.Add(new KeyValueRowModel { TranslatedKey = "Status".Localize(), TranslatedValue = _transaction.StateTranslation.Name});
            items.Add(new DeviderRowModel());
            
            // The pin codes row appears only for a non-null, non-empty list. Tapping it opens the
            // pin codes screen.
            if (_transaction.PinCodes != null && _transaction.PinCodes.Any())
            {
                items.Add(new ClickableRowModel("Pincodes".Localize(), PinCodesCommand));
                items.Add(new DeviderRowModel());
            }

            // A start button is added only when the session state is Error, and it runs
            // StartServiceCommand.
            if (_transaction.StateTranslation.TypeEnum == ESessionState.Error)
                items.Add(new ButtonActionRowModel(_transaction.StateTranslation.TypeEnum == ESessionState.Stopped &&
                    _transaction.ServiceObject.ServiceTypeEnum == EServiceType.Parking

                    ? "ContinueSupply".Localize()
                    : "StartSupply".Localize(), StartServiceCommand));


            // STOPPABLE and CANCELLABLE are separate enum values, so at most one of these two
            // buttons is added; both use the same command, which picks the dialog.
            if (_transaction.Stoppability.ValueEnum == ESessionStoppability.STOPPABLE)
                items.Add(new ButtonActionRowModel("StopSupply".Localize(), TerminateOrCancelServiceCommand));

            if (_transaction.Stoppability.ValueEnum == ESessionStoppability.CANCELLABLE)
                items.Add(new ButtonActionRowModel("Cancel".Localize(), TerminateOrCancelServiceCommand));

            
            // Reset first so a rebuild with changed chats never keeps a value computed from
            // earlier data.
            CanStartChat = false;
            
            if (ChatObjects?.Any() == true)
            {
                var isApiMessage = false;
                var list = new List<LastMessageModel>();

                items.Add(new ChatLastMessageHeaderRow { TranslatedKey = "LastMessage".Localize()});
                
                foreach (var chatObject in ChatObjects)
                {
                    // A message counts as read when its topic is a notification topic, when this
                    // account's subscription sent it, or when it has a retrieve timestamp above
                    // zero. A null Topic counts as false.
                    var x = new LastMessageModel(chatObject)
                    {
                        ClickCommand = OpenChatCommand,
                        HasRead = (chatObject.Topic == null ? false : chatObject.Topic.NotificationTopic)
                                  || chatObject.LastMessage.Sender == _savedAccount.SubscriptionId
                                  || chatObject.LastMessage.RetrieveTs > 0,
                    };

                    list.Add(x);

                    // The flag is raised by any model whose IsApiMessage is false. For example,
                    // with two chats where one has IsApiMessage false, the flag becomes true and
                    // CanStartChat ends false. CanStartChat stays true only when every model
                    // reports IsApiMessage.
                    if (!x.IsApiMessage)
                    {
                        isApiMessage = true;
                    }
                }
                
                // Ordering by a bool descending puts true before false. The LINQ sort is stable,
                // so chats keep their original order within each group.
                items.AddRange(list.OrderByDescending(x=>x.IsApiMessage));

                CanStartChat = !isApiMessage;
            }
            else
            {
                // With no chats loaded, starting a new chat is always offered.
                CanStartChat = true;
            }

            Sections = new List<Section> { new Section { Items = items } };
        }

        /// <summary>
        /// Builds the layout shown after a stop. Compared with the active layout, it has no status
        /// row, no action buttons and no CanStartChat update. It shows paid-to for any service type
        /// with an end date and costs for every type except parking. Chats keep their original
        /// order, and read state ignores the topic.
        /// </summary>
        private void CreateTerminatedTransactionSections()
        {
            var items = new List<BaseModel>
            {
                new KeyValueRowModel { TranslatedKey = "Type".Localize(), TranslatedValue = _transaction.ServiceObject.GetServiceName()},
                new DeviderRowModel(),

                new KeyValueRowModel { TranslatedKey = "Location".Localize(), TranslatedValue = _transaction.LocationName},
            };
           
            var startedOn = _transaction.StartDate.FormatDateTime(out var isSet);

            items.Add(new DeviderRowModel());
            items.Add(new KeyValueRowModel { TranslatedKey = "StartedOn".Localize(), TranslatedValue = isSet ? startedOn : "Later".Localize()});
          
            // Unlike the active layout, this check is not limited to parking.
            if (_transaction.UnixEndDate != 0)
            {
                var date = _transaction.EndDate.FormatDateTime(out var set);
                {
                    if (set)
                    {
                        items.Add(new DeviderRowModel());
                        items.Add(new KeyValueRowModel {TranslatedKey = "PaidTo".Localize(), TranslatedValue = date});
                    }
                }
            }

            if (_transaction.ServiceObject.ServiceTypeEnum == EServiceType.ELECTRICITY ||
                _transaction.ServiceObject.ServiceTypeEnum == EServiceType.WATER)
            {
                items.Add(new DeviderRowModel());
                items.Add(new KeyValueRowModel { TranslatedKey = "Used".Localize(), TranslatedValue = $"{_transaction.Usage} {_transaction.Unit}"});
            }
            
            if (_transaction.ServiceObject.ServiceTypeEnum != EServiceType.Parking)
            {
                items.Add(new DeviderRowModel());
                items.Add(new KeyValueRowModel { TranslatedKey = "Costs".Localize(), TranslatedValue = _transaction.TotalCost});
            }
            
            items.Add(new DeviderRowModel());
            
            if (_transaction.PinCodes != null && _transaction.PinCodes.Any())
            {
                items.Add(new ClickableRowModel("Pincodes".Localize(), PinCodesCommand));
                items.Add(new DeviderRowModel());
            }

            if (ChatObjects?.Any() == true)
            {
                items.Add(new ChatLastMessageHeaderRow { TranslatedKey = "LastMessage".Localize()});
                
                foreach (var chatObject in ChatObjects)
                {
                    items.Add(new LastMessageModel (chatObject)
                    { 
                        ClickCommand = OpenChatCommand,
                        HasRead = chatObject.LastMessage.Sender == _savedAccount.SubscriptionId || chatObject.LastMessage.RetrieveTs > 0
                    });
                }
            }

            Sections = new List<Section> { new Section { Items = items } };
        }

        /// <summary>
        /// Runs on each timer tick. Only STOPPABLE or CANCELLABLE sessions with a non-zero Unix
        /// deadline that lies before the current local time are refreshed. For example, with a
        /// deadline of 10:00 and a tick at 10:00:30, the active transaction is refetched and the
        /// rows rebuilt. This repeats every tick while the fetched stoppability remains the same
        /// and past its deadline.
        /// </summary>
        private void CheckStoppability()
        {
            switch(_transaction.Stoppability.ValueEnum)
            {
                case ESessionStoppability.STOPPABLE:
                case ESessionStoppability.CANCELLABLE:
                    if(_transaction.Stoppability.ApplicableUntilUnix > 0 && _transaction.Stoppability.ApplicableUntilDate < DateTime.Now)
                    {
                        TaskNotifier = SyterelNotifyTask.Create(async () => {
                            
                            var x = await AccountService.GetSubscriptionTransactionsAsync(transactionId: _transaction.SessionId, active:true);
                            // If the active query returns nothing, the current transaction is
                            // kept, so the rows are rebuilt from unchanged data.
                            _transaction = x.FirstOrDefault() ?? _transaction;

                        }, HandleExceptionAsync, CreateActiveTransactionSections);
                    }
                    break;
            }
        }

        #region Command   

        /// <summary>
        /// Every read of this property creates a new command, and the button row keeps the instance
        /// it received when built. A parking connector with a reservation whose session questions
        /// list is non-empty goes to the parameter screen instead of the confirmation dialog.
        /// </summary>
        public IMvxCommand StartServiceCommand => new MvxCommand(async () =>
        {               
            TaskNotifier = SyterelNotifyTask.Create(async () =>
            {
                var connector = await _connectorService.GetConnectorAsync(_transaction);
                
                if(connector.ServiceTypeEnum == EServiceType.Parking && connector.Reservation != null)
                {
                    var transactionQuestions = _connectorService.GetConnectorSessionQuestions(connector, null, connector.Reservation);

                    if(transactionQuestions?.Any() == true)
                    {
                        TaskNotifier = SyterelNotifyTask.Create(async () =>
                        {
                            await NavigateAsync<TransactionParameterViewModel, TransactionStartParameters>(new TransactionStartParameters 
                            {
                                IsReservationStart = true,
                                Connector = connector,
                                Transaction = _transaction,
                                Questions = transactionQuestions
                            });
                        }, HandleExceptionAsync);

                        // Leaves the outer task, so the confirmation dialog is never shown when
                        // questions exist.
                        return;
                    }
                }

                // The message is filled with the connector's external id and location. The
                // callback receives true only for the confirm button.
                DialogService.Alert(
                    "StartSupply".Localize(), 
                    "StartSupplyConfirmationDescription".Localize(connector.ExternalId, connector.Location), 
                    "StartSupply".Localize(),
                    "Cancel".Localize(),
                    
                    (b) => {

                        if (!b)
                            return;

                        TaskNotifier = SyterelNotifyTask.Create(async () =>{

                            // The review flag is read after the session starts and before
                            // navigation. The connector id is stored afterwards, only when that
                            // flag is true.
                            await _connectorService.StartBlockedSessionAsync(_transaction);

                            var showReview = await LocalStorage.GetSecureAsync<bool>(Keys.TimeForReview);

                            // Same navigation as BackToStartStopCommand. On iOS the main tab is
                            // closed before the start/stop page is shown.
                            if (DeviceInfo.Platform == DevicePlatform.iOS)
                            {
                                await ChangePresentationAsync(new CloseMainTillTabPresentationHint());
                            }

                            await ChangePresentationAsync(new MvxPagePresentationHint(typeof(StartStopViewModel)));

                            if(showReview)
                            {
                                await LocalStorage.SetSecureAsync<string>(Keys.ConnectorForReview, connector.ExternalId);
                            }

                        }, HandleExceptionAsync);
                    });
            }, HandleExceptionAsync);
        });

        /// <summary>
        /// When the deadline is non-zero and already past, the transaction is refetched without the
        /// active filter before any dialog is shown. If the fetched copy is still past its
        /// deadline, only the rows are rebuilt so the buttons reflect the new state. An empty
        /// result does nothing. Otherwise, or when no deadline applies, the dialog opens directly.
        /// </summary>
        public IMvxCommand TerminateOrCancelServiceCommand => new MvxCommand(() => {
            
            if(_transaction.Stoppability.ApplicableUntilUnix > 0 && _transaction.Stoppability.ApplicableUntilDate < DateTime.Now)
            {                                
                TaskNotifier = SyterelNotifyTask.Create(async () => {
                    
                    var x = await _accountService.GetSubscriptionTransactionsAsync(transactionId: _transaction.SessionId);

                    if(x.Any())
                    {
                        var newTransaction = x.First();
                        _transaction = newTransaction;

                        // After the assignment above, _transaction and newTransaction are the same
                        // object.
                        if(_transaction.Stoppability.ApplicableUntilUnix > 0 && newTransaction.Stoppability.ApplicableUntilDate < DateTime.Now)
                        {
                            CreateActiveTransactionSections();
                        }
                        else
                        {
                            StopOrCancel();
                        }
                    }

                }, HandleExceptionAsync);
            }
            else
            {
                StopOrCancel();
            }
        });

        /// <summary>
        /// Picks the stop or cancel wording from the current stoppability, and any other value
        /// shows no dialog. Both dialogs pass the answer to TerminateService, which ignores a No.
        /// </summary>
        private void StopOrCancel()
        {
            if (_transaction.Stoppability.ValueEnum == ESessionStoppability.STOPPABLE)
            {
                DialogService.Alert("StopSupply".Localize(), "StopSupplyConfirmationDescription".Localize(_transaction.ConnectorId), "Yes".Localize(), "No".Localize(), (b) => TerminateService(b));
            }
            else if (_transaction.Stoppability.ValueEnum == ESessionStoppability.CANCELLABLE)
            {
                DialogService.Alert("Cancel".Localize(), "AreYouSureYouWantToCancel".Localize(_transaction.ConnectorId), "Yes".Localize(), "No".Localize(), (b) => TerminateService(b));
            }
        }

        public IMvxCommand BackToStartStopCommand => new MvxCommand(async () =>
        {
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                await ChangePresentationAsync(new CloseMainTillTabPresentationHint());
            }

            await ChangePresentationAsync(new MvxPagePresentationHint(typeof(StartStopViewModel)));
        });

        /// <summary>
        /// Starts a new chat from the session id and service type, whereas OpenChatCommand reopens
        /// an existing chat.
        /// </summary>
        public IMvxCommand StartChartCommmand => new MvxCommand(async () =>
        {
            await NavigateAsync<ChatViewModel, ChatParameter>(new ChatParameter
            {
                ServiceType = _transaction.ServiceObject.ServiceType,
                SessionId = _transaction.SessionId,
            });
        });

        /// <summary>
        /// Takes the tapped LastMessageModel as its parameter and passes its Chat to the chat
        /// screen.
        /// </summary>
        public IMvxCommand OpenChatCommand => new MvxCommand<LastMessageModel>(async (model) =>
        {
            await NavigateAsync<ChatViewModel, ChatParameter>(new ChatParameter { Chat = model.Chat });
        });

        public IMvxCommand PinCodesCommand => new MvxCommand(async () =>
        {
            await NavigateAsync<TransactionPincodesViewModel, Transaction>(_transaction);
        });
        #endregion

        /// <summary>
        /// The stop request uses the connector id, but the refetch uses the session id.
        /// </summary>
        private void TerminateService(bool value)
        {
            if (!value)
                return;

            TaskNotifier = SyterelNotifyTask.Create(async () =>
            {
                await _connectorService.StopSessionAsync(_transaction.ConnectorId);

                var list = await AccountService.GetSubscriptionTransactionsAsync(transactionId: _transaction.SessionId);

                // Picks the fetched entry for the same connector, keeping the old transaction when
                // none matches. The terminated layout is then built from it.
                _transaction = list.FirstOrDefault(x=>x.ConnectorId == _transaction.ConnectorId) ?? _transaction;
                CreateTerminatedTransactionSections();

                // Only Android shows the sticky notification, which reflects how many sessions the
                // account has active, as on the start/stop tab. For example, 2 entries give the
                // plural text with the first entry's location, 1 gives the singular text, and 0
                // clears it.
                if (DeviceInfo.Platform == DevicePlatform.Android)
                {
                    list = await AccountService.GetSubscriptionTransactionsAsync(active: true);
                    // Resolved from the IoC container at the moment of use rather than injected.
                    var stickyNotificationService = Mvx.IoCProvider.Resolve<IStickyNotificationService>();

                    if (list.Count > 1)
                        stickyNotificationService.Show(
                            AppSettings.ApplicationFullNameWithSpace,
                            "ActiveTransactionsIn".Localize(list.Count, list.First().LocationName),
                            list.Count);
                    else if (list.Count == 1)
                        stickyNotificationService.Show(
                            AppSettings.ApplicationFullNameWithSpace,
                            "ActiveTransactionIn".Localize(list.First().LocationName),
                            list.Count);
                    else
                        stickyNotificationService.ClearAll();
                }

            }, HandleExceptionAsync);
        }

        /// <summary>
        /// The null-conditionals let a missing transaction give the localized "Connector" followed
        /// by a space and no id, rather than throwing.
        /// </summary>
        public override string GetTitle()
        {
            return string.IsNullOrEmpty(_transaction?.ConnectorOptionalName)
                ? "Connector".Localize() + " " + _transaction?.ConnectorId
                : _transaction?.ConnectorOptionalName + " (" + _transaction?.ConnectorId + ")";
        }
    }
}
