/*
 * Shows the details of a single transaction as one list section of label/value rows separated by
 * divider rows, and offers to start a chat or open existing chats about it. Prepare stores the
 * transaction, or ReloadFromBundle restores it from JSON. ViewAppearing loads the saved account
 * and, if the account has API message permission, the chats for the session. CreateSections then
 * builds the rows from the transaction and those chats, and sets CanStartChat. The commands
 * navigate to the chat and pin-code screens using the same stored transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.Database;
using Selnoren.Apps.Domain.Extensions;
using Selnoren.Core.Extensions;
using Selnoren.Core.Models;
using Selnoren.Core.Models.List;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Core.Models.UI;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.Services.Interfaces.API;
using Selnoren.Core.ViewModels.Main.Settings;
using Selnoren.Core.ViewModels.Main.Settings.Parameter;
using Selnoren.Core.ViewModels.Main.StartStop;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Newtonsoft.Json;

namespace Selnoren.Core.ViewModels.Main.History
{
    public class HistoryDetailViewModel : BaseViewModel<Transaction>
    {
        /// <summary>
        /// Set by Prepare or by ReloadFromBundle. Every row, command and the title read it.
        /// </summary>
        private Transaction _transaction;
        private readonly IMessagingService _messagingService;
        /// <summary>
        /// Loaded in ViewAppearing. CreateSections compares its SubscriptionId with each chat's
        /// last sender when deciding whether a chat counts as read.
        /// </summary>
        private SavedAccount _savedAccount;

        private List<Section> _sections;

        private bool _canStartChat;
        
        private List<ChatObject> _chatObjects;

        public HistoryDetailViewModel(IMessagingService messagingService)
        {
            _messagingService = messagingService;
        }

        public override void Prepare(Transaction parameter)
        {
            _transaction = parameter;
        }
        
        public override void ViewAppearing()
        {
            base.ViewAppearing();
            // Chats are requested only when ApiMessagePermission is set. Otherwise ChatObjects
            // keeps its previous value, which is null on first appearance, and CreateSections
            // treats that as having no chats.
            TaskNotifier = SyterelNotifyTask.Create(async () =>
                {
                    _savedAccount = await LocalStorage.GetSavedAccountAsync();

                    if (_savedAccount.ApiMessagePermission)
                    {
                        ChatObjects = await _messagingService.GetChatsWithQuery(_transaction.SessionId);
                    }
                },
                HandleExceptionAsync,
                CreateSections
            );
        }

        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);
            // Stored as JSON under "parameter" so ReloadFromBundle can rebuild the transaction
            // after state restoration. The key must match the one read back there.
            bundle.Data["parameter"] = JsonConvert.SerializeObject(_transaction);
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);
            _transaction = JsonConvert.DeserializeObject<Transaction>(state.Data["parameter"]);
        }

        /// <summary>
        /// Rows are added in a fixed order: type, location, start, optional end, optional usage,
        /// cost, status, optional pin codes, then chats. Each row is preceded by a divider row.
        /// </summary>
        private void CreateSections()
        {
            List<BaseModel> items = new List<BaseModel>
            {
                new KeyValueRowModel
                {
                    TranslatedKey = "Type".Localize(),
                    TranslatedValue = _transaction.ServiceObject.GetServiceName()
                },
                new DeviderRowModel(),
                new KeyValueRowModel
                {
                    TranslatedKey = "Location".Localize(),
                    TranslatedValue = _transaction.LocationName
                }
            };

            // FormatDateTime reports through its out flag whether the date could be formatted.
            // When it can't, the localized "Later" text is shown instead.
            string startDateString = _transaction.StartDate.FormatDateTime(out bool validStartDate);
            if (!validStartDate)
            {
                startDateString = "Later".Localize();
            }

            items.Add(new DeviderRowModel());
            items.Add(new KeyValueRowModel
            {
                TranslatedKey = "StartedOn".Localize(),
                TranslatedValue = startDateString
            });

            // A UnixEndDate of 0 means there is no end, so no end row is added. The row is also
            // skipped when the end date fails to format.
            if (_transaction.UnixEndDate != 0)
            {
                string endDateString = _transaction.EndDate.FormatDateTime(out bool valid);

                if (valid)
                {
                    items.Add(new DeviderRowModel());
                    // The Error, FullyBilled, FullyBilledPartially and Terminated states label the
                    // end date "TerminatedOn". Every other state labels it "PaidTo".
                    if (_transaction.StateTranslation.TypeEnum == ESessionState.Error
                        || _transaction.StateTranslation.TypeEnum == ESessionState.FullyBilled
                        || _transaction.StateTranslation.TypeEnum == ESessionState.FullyBilledPartially
                        || _transaction.StateTranslation.TypeEnum == ESessionState.Terminated)
                    {
                        items.Add(new KeyValueRowModel
                        {
                            TranslatedKey = "TerminatedOn".Localize(),
                            TranslatedValue = endDateString
                        });
                    }
                    else
                    {
                        items.Add(new KeyValueRowModel
                        {
                            TranslatedKey = "PaidTo".Localize(),
                            TranslatedValue = endDateString
                        });
                    }
                }
            }

            // Usage is shown only for ELECTRICITY and TIME services. It joins the number and unit
            // with a space, so Usage "12" and Unit "h" give "12 h".
            if (_transaction.ServiceObject.ServiceTypeEnum == EServiceType.ELECTRICITY
                || _transaction.ServiceObject.ServiceTypeEnum == EServiceType.TIME)
            {
                items.Add(new DeviderRowModel());
                items.Add(new KeyValueRowModel
                {
                    TranslatedKey = "Used".Localize(),
                    TranslatedValue = _transaction.Usage + " " + _transaction.Unit
                });
            }

            items.Add(new DeviderRowModel());
            items.Add(new KeyValueRowModel
            {
                TranslatedKey = "Costs".Localize(),
                TranslatedValue = _transaction.TotalCost
            });

            items.Add(new DeviderRowModel());
            items.Add(new KeyValueRowModel
            {
                TranslatedKey = "Status".Localize(),
                TranslatedValue = _transaction.StateTranslation.Name
            });
            
            // This divider always follows the status row. The pin-code row, with its own trailing
            // divider, appears only when the list exists and has entries.
            items.Add(new DeviderRowModel());
            if (_transaction.PinCodes != null && _transaction.PinCodes.Any())
            {
                items.Add(new ClickableRowModel("Pincodes".Localize(), PinCodesCommand));
                items.Add(new DeviderRowModel());
            }
            
            // Chat
            CanStartChat = false;

            // A null ChatObjects is treated like an empty one, which leaves chatting open through
            // the else branch.
            if (ChatObjects?.Any() == true)
            {
                items.Add(new ChatLastMessageHeaderRow
                {
                    TranslatedKey = "LastMessage".Localize()
                });

                var containsBlockingMessage = false;
                
                var resorted = new List<LastMessageModel>();
                //if there are chat objects, display them as "last message"
                foreach (var obj in ChatObjects)
                {
                    // && binds tighter than ||, so a chat counts as read in three cases: its topic
                    // exists and is a notification topic, its last message was sent by this
                    // account's subscription, or that message has a RetrieveTs above 0.
                    var lastMessagemodel = new LastMessageModel(obj)
                    {
                        ClickCommand = OpenChatCommand,
                        HasRead = obj.Topic != null && obj.Topic.NotificationTopic || 
                                  obj.LastMessage.Sender == _savedAccount.SubscriptionId || 
                                  obj.LastMessage.RetrieveTs > 0,
                    };
                    
                    resorted.Add(lastMessagemodel);

                    // One non-API message anywhere in the list is enough to block starting a new
                    // chat.
                    if (lastMessagemodel.IsApiMessage == false)
                    {
                        //don't let him start a new chat if there already is a non-API message
                        containsBlockingMessage = true;
                    }
                }
                
                
                // Sorting on a bool in descending order puts API messages (true) before the rest.
                // Within each group the original order is kept, because LINQ ordering is stable.
                items.AddRange(resorted.OrderByDescending(x=> x.IsApiMessage));



                // CanStartChat ends up true only when every chat is an API message.
                CanStartChat = !containsBlockingMessage;
            }
            else
            {
                CanStartChat = true;
            }
 
            // Assigning a new list goes through the setter, which raises the change notification
            // so the view rebinds.
            Sections = new List<Section>
            {
                new Section
                {
                    Items = items
                }
            };
        }

        public string StartChatLabel => "StartChat".Localize();

        public List<Section> Sections
        {
            get => _sections;
            set
            {
                _sections = value;
                RaisePropertyChanged("Sections");
            }
        }

        public bool CanStartChat
        {
            get => _canStartChat;
            set
            {
                _canStartChat = value;
                RaisePropertyChanged("CanStartChat");
            }
        }

        public List<ChatObject> ChatObjects
        {
            get => _chatObjects;
            set
            {
                _chatObjects = value;
                RaisePropertyChanged("ChatObjects");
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
                    Icon = MenuItemIcon.Back,
                    IOSPosition = IOSPosition.Left,
                    AccessibilityIdentifier = "Nav_Btn_Back"
                }
            };
        }
        
        /// <summary>
        /// Starts a new chat tied to this session's service type and session id. Each read of a
        /// command property creates a new command instance.
        /// </summary>
        public IMvxCommand StartChartCommmand => new MvxCommand(async () => 
            await NavigateAsync<ChatViewModel, ChatParameter>(new ChatParameter
            {
                ServiceType = _transaction.ServiceObject.ServiceType,
                SessionId = _transaction.SessionId
            })
        );  
        
        /// <summary>
        /// Opens the existing chat behind a clicked last-message row. Only the Chat field of the
        /// parameter is filled.
        /// </summary>
        public IMvxCommand OpenChatCommand => new MvxCommand<LastMessageModel>(async (model) => 
            await NavigateAsync<ChatViewModel, ChatParameter>(new ChatParameter
            {
                Chat = model.Chat
            })
        );

        public IMvxCommand PinCodesCommand => new MvxCommand(
            async () => await NavigateAsync<TransactionPincodesViewModel, Transaction>(_transaction));

        /// <summary>
        /// With an optional connector name and id 2, a name "Left" gives "Left (2)". Without a name
        /// the result is the localized "Connector" followed by the id.
        /// </summary>
        public override string GetTitle()
        {
            if (!string.IsNullOrEmpty(_transaction?.ConnectorOptionalName))
            {
                return _transaction?.ConnectorOptionalName + " (" + _transaction?.ConnectorId + ")";
            }

            return "Connector".Localize() + " " + _transaction?.ConnectorId;
        }
    }
}
