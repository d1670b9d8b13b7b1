/*
 * Shows one chat thread as day-grouped sections and sends new messages into it. Prepare stores the
 * navigation parameter, which is also written to and read back from the state bundle as JSON.
 * Initialize takes one of three paths: load the messages of a given chat, load the topics of a
 * service type so a topic must be picked before the first send, or reuse a chat that has neither
 * session nor topic. StartChatCommand starts or extends a chat and then reloads the thread from
 * the service. Every load wraps the fetched messages in ApiMessageObjectModel and rebuilds
 * Sections through ToSections, which reads MagnifyActive and the parameter's IsFeedback flag;
 * ChatRefreshModel is published through the messenger after loads and sends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Selnoren.Core.Enums;
using Selnoren.Core.Extensions;
using Selnoren.Core.Messages;
using Selnoren.Core.Helpers;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.ViewModels.Main.Settings.Parameter;
using Selnoren.Apps.Domain.Extensions;
using Selnoren.Core.Models.List;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Apps.Domain.API;
using Selnoren.Core.Services.Interfaces.API;

namespace Selnoren.Core.ViewModels.Main.Settings
{
    public class ChatViewModel : BaseViewModel<ChatParameter>
    {
        private readonly IMessagingService _messagingService;
        /// <summary>
        /// Taken from the IoC container when the object is built rather than from the constructor;
        /// it is used only to publish ChatRefreshModel with this view model as payload.
        /// </summary>
        private IMvxMessenger _messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();

        public ChatViewModel(IMessagingService messagingService)
        {
            _messagingService = messagingService;
        }

        /// <summary>
        /// Kept whole because it is serialized into the bundle, ToSections reads its IsFeedback
        /// flag, and StartChatCommand clears that flag.
        /// </summary>
        private ChatParameter _parameter;

        /// <summary>
        /// Initialize branches on the Chat, ServiceType and SessionId copied here; ReloadFromBundle
        /// also calls this method to restore them.
        /// </summary>
        public override void Prepare(ChatParameter parameter)
        {
            _parameter = parameter;
            Chat = parameter.Chat;
            ServiceType = parameter.ServiceType;
            SessionId = parameter.SessionId;
        }

        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);
            // The key "parameter" must match the one ReloadFromBundle reads back.
            bundle.Data["parameter"] = JsonConvert.SerializeObject(_parameter);
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);
            // Restoring reruns Prepare, so the properties come back as they were in the saved
            // parameter.
            Prepare(JsonConvert.DeserializeObject<ChatParameter>(state.Data["parameter"]));
        }


        public override async Task Initialize()
        {
            await base.Initialize();
            // The work runs inside a notify task: failures go to HandleExceptionAsync, and the
            // last delegate publishes ChatRefreshModel.
            TaskNotifier = SyterelNotifyTask.Create(async () =>
            {
                if (Chat != null)
                {
                    // Input is turned off only when NotificationTopic is exactly true; a missing
                    // topic or a null flag leaves it on.
                    InputEnabled = Chat.Topic?.NotificationTopic != true;
                    var chats = await _messagingService.GetChatById(Chat.ChatId);
                    chats.Reverse();
                    _apiMessageObjects = chats.Select(x => new ApiMessageObjectModel(x)).ToList();
                    Sections = ToSections(_apiMessageObjects);
                    if (!string.IsNullOrEmpty(Chat?.Topic?.Name))
                    {
                        TopicName = Chat.Topic.Name;
                    }

                    // With this flag set and HasTopics false, StartChatCommand appends through
                    // AddMessage to this chat instead of starting a new one.
                    IsExistingChatWithTitle = true;
                }
                else
                {
                    InputEnabled = true;
                    if (!string.IsNullOrEmpty(ServiceType))
                    {
                        // Setting HasTopics makes StartChatCommand require a Topic and start a new
                        // chat with that topic's id and SessionId.
                        Topics = await _messagingService.GetTopics(ServiceType);
                        HasTopics = true;
                    }
                    else
                    {
                        var chatsWithoutService = await _messagingService.GetChats();
                        // Only the first chat that has neither a session nor a topic is reused;
                        // later messages are appended to it.
                        var chatWithoutService = chatsWithoutService.FirstOrDefault(p => p.SessionId == null && p.Topic == null);
                        if (chatWithoutService == null)
                        {
                            // No such chat: Chat stays null and the list is empty, apart from the
                            // feedback entry when IsFeedback is set. The first send then starts a
                            // chat without a topic.
                            Sections = ToSections(new List<ApiMessageObjectModel>());
                            _messenger.Publish(new ChatRefreshModel(this));
                        }
                        else
                        {
                            Chat = chatWithoutService;
                            // Both flags route StartChatCommand to AddMessage with this chat's id.
                            ExistingChatWithoutTitle = true;
                            IsExistingChatWithTitle = true;
                            var chats = await _messagingService.GetChatById(chatWithoutService.ChatId);
                            chats.Reverse();
                            _apiMessageObjects = chats.Select(x => new ApiMessageObjectModel(x)).ToList();
                            Sections = ToSections(_apiMessageObjects);
                            _messenger.Publish(new ChatRefreshModel(this));
                        }
                    }
                }
            }, HandleExceptionAsync, () =>
            {
                _messenger.Publish(new ChatRefreshModel(this));
            });
        }

        public string CancelLabel => "Cancel".Localize();

        public string SelectTopicLabel => "SelectTopic".Localize();

        public string MessageLabel => "Message".Localize();

        public string NoContentMessages => "NoContenMessage".Localize();

        public string ServiceType { get; set; }

        public string SessionId { get; set; }

        /// <summary>
        /// Private and not bound to the view; marks a chat that was found or started without a
        /// topic.
        /// </summary>
        private bool ExistingChatWithoutTitle { get; set; }

        private bool _isExistingChatWithTitle;

        public bool IsExistingChatWithTitle
        {
            get => _isExistingChatWithTitle;
            set
            {
                _isExistingChatWithTitle = value;
                RaisePropertyChanged(() => IsExistingChatWithTitle);
            }
        }

        public bool HasTopics
        {
            get => _hasTopics;
            set
            {
                _hasTopics = value;
                RaisePropertyChanged(() => HasTopics);
            }
        }

        private bool _hasTopics;

        public string Message
        {
            get => _message;
            set
            {
                _message = value;
                RaisePropertyChanged(() => Message);
            }
        }

        private string _message;

        public ChatObject Chat
        {
            get => _chat;
            set
            {
                _chat = value;
                RaisePropertyChanged(() => Chat);
            }
        }

        private ChatObject _chat;

        public List<Section> Sections
        {
            get => _sections;
            set
            {
                _sections = value;
                RaisePropertyChanged(() => Sections);
            }
        }

        private List<Section> _sections;

        public List<TopicObject> Topics
        {
            get => _topics;
            set
            {
                _topics = value;
                RaisePropertyChanged(() => Topics);
            }
        }

        private List<TopicObject> _topics;

        public TopicObject Topic
        {
            get => _topic;
            set
            {
                _topic = value;
                RaisePropertyChanged(() => Topic);
            }
        }

        private TopicObject _topic;

        public string TopicName
        {
            get => _topicName;
            set
            {
                _topicName = value;
                RaisePropertyChanged(() => TopicName);
            }
        }

        private string _topicName;

        /// <summary>
        /// The command parameter is ignored; the picker lists Topics, and only a TopicObject result
        /// changes Topic and TopicName.
        /// </summary>
        public IMvxCommand SelectTopicCommand => new MvxCommand<TopicObject>(model =>
        {
            DialogService.ShowPickerDialogTopic(Topics, obj =>
            {
                if (obj is TopicObject topicObject)
                {
                    Topic = topicObject;
                    TopicName = topicObject.Name;
                }
            });
        });

        private bool _magnifyActive;

        public IMvxCommand MagnifyCommand => new MvxCommand(() =>
        {
            MagnifyActive = !MagnifyActive;
            // The flag is flipped first because ToSections reads it for each item's MagnifyEnabled
            // and for the section Data (15 when on, 10 when off). The empty list covers the case
            // where nothing has been loaded yet.
            Sections = ToSections(_apiMessageObjects ?? new List<ApiMessageObjectModel>());
        });

        public bool MagnifyActive
        {
            get => _magnifyActive;
            set
            {
                _magnifyActive = value;
                RaisePropertyChanged(() => MagnifyActive);
            }
        }

        private bool _translateActive;

        public IMvxCommand TranslateCommand => new MvxCommand(() =>
        {
            TaskNotifier = SyterelNotifyTask.Create(async () =>
            {
                // The service is asked with the inverted flag, and TranslateActive flips only
                // after the reload succeeds. For example, false requests with true and then
                // becomes true; if the fetch throws, the flag keeps its old value.
                var chats = await _messagingService.GetChatById(Chat.ChatId, !_translateActive);
                chats.Reverse();
                _apiMessageObjects = chats.Select(x => new ApiMessageObjectModel(x)).ToList();
                Sections = ToSections(_apiMessageObjects);
                TranslateActive = !_translateActive;
            }, HandleExceptionAsync);
        });

        public bool TranslateActive
        {
            get => _translateActive;
            set
            {
                _translateActive = value;
                RaisePropertyChanged(() => TranslateActive);
            }
        }

        /// <summary>
        /// Unlike SelectTopicCommand, this command takes the topic directly from its parameter,
        /// with no type check.
        /// </summary>
        public IMvxCommand TopicSelectedCommand => new MvxCommand<TopicObject>(model =>
        {
            Topic = model;
            TopicName = model.Name;
        });

        /// <summary>
        /// The guards run in order: disabled input does nothing; a required but missing topic sets
        /// ShowTopicError and alerts; a blank or whitespace message returns silently after the
        /// error flag is cleared.
        /// </summary>
        public IMvxCommand StartChatCommand => new MvxCommand<ChatObject>(model =>
        {
            if (!InputEnabled)
            {
                return;
            }

            if (HasTopics && Topic == null)
            {
                ShowTopicError = true;
                DialogService.Alert("SelectTopic".Localize());
                return;
            }

            ShowTopicError = false;

            if (string.IsNullOrWhiteSpace(Message))
            {
                return;
            }

            TaskNotifier = SyterelNotifyTask.Create(async () =>
            {
                // The message text is HTML-encoded before it is sent, for example "<b>" becomes
                // "&lt;b&gt;".
                var encodedMessage = HtmlEncoder.Default.Encode(Message);

                // A topic chat is created with the topic and session ids. Clearing HasTopics sends
                // later messages down the else branch, where IsExistingChatWithTitle (set below)
                // selects AddMessage.
                if (HasTopics)
                {
                    var chat = await _messagingService.StartChat(new StartChat() { TopicId = Topic.TopicId, ContentMessage = encodedMessage,  SessionId = SessionId});
                    Chat = chat;

                    TopicName = Chat.Topic.Name;
                    HasTopics = false;
                }
                else
                {
                    // Appends to a known chat; otherwise starts a chat without topic or session
                    // and marks it, so the next send appends.
                    if (IsExistingChatWithTitle || ExistingChatWithoutTitle)
                    {
                        await _messagingService.AddMessage(Chat.ChatId, encodedMessage);
                    }
                    else
                    {
                        var chat = await _messagingService.StartChat(new StartChat() { ContentMessage = encodedMessage });
                        Chat = chat;
                        ExistingChatWithoutTitle = true;
                    }
                }

                // After either path the whole thread is fetched again by Chat.ChatId, so the list
                // shows the sent message as the service returns it.
                IsExistingChatWithTitle = true;
                var chats = await _messagingService.GetChatById(Chat.ChatId);
                chats.Reverse();
                _apiMessageObjects = chats.Select(x => new ApiMessageObjectModel(x)).ToList();
                // Cleared before ToSections so the feedback entry disappears after the first
                // successful send, both now and in any state saved later.
                _parameter.IsFeedback = false;
                Sections = ToSections(_apiMessageObjects);
                // The input is emptied only on success; if a call throws, the typed text stays.
                Message = string.Empty;
            }, HandleExceptionAsync, () =>
            {
                _messenger.Publish(new ChatRefreshModel(this));
            });
        });

        /// <summary>
        /// Groups messages by the day string formatted from their Unix TimeStamp. Sections follow
        /// the order in which each day first appears in the input. For example, two messages on one
        /// day and one on the next give two sections of two and one items. Every item's
        /// MagnifyEnabled and the section Data are set from MagnifyActive.
        /// </summary>
        private List<Section> ToSections(List<ApiMessageObjectModel> chats)
        {
            var sections = new List<Section>();

            foreach (var section in chats.GroupBy(x => x.TimeStamp.UnixToDateTime().FormatDayMonthYear()))
            {
                var items = section.ToList();
                items.ForEach(x => x.MagnifyEnabled = MagnifyActive);

                sections.Add(new Section
                {
                    Title = section.Key,
                    Items = items,
                    Data = MagnifyActive ? 15 : 10
                });
            }

            // In feedback mode a localized entry goes at the end of the last section. If there are
            // no messages, a section titled with today's date is created to hold it.
            if (_parameter.IsFeedback)
            {
                var lastSection = sections.LastOrDefault();
                if (lastSection == null)
                {
                    lastSection = new Section
                    {
                        Title = DateTime.Now.FormatDayMonthYear(),
                        Items = new List<ApiMessageObjectModel>()
                        {
                            new ApiMessageObjectModel("FeedBackMessageLabelNegative".Localize())
                            {
                                MagnifyEnabled = MagnifyActive
                            }
                        },
                        Data = MagnifyActive ? 15 : 10
                    };
                    sections.Add(lastSection);
                }
                else
                {
                    // Builds a new list from the existing items plus the feedback entry and
                    // assigns it back to Items.
                    var list = lastSection.Items.ToList();
                    
                    list.Add(new ApiMessageObjectModel("FeedBackMessageLabelNegative".Localize())
                    {
                        MagnifyEnabled = MagnifyActive
                    });

                    lastSection.Items = list;
                }
            }

            return sections;
        }

        /// <summary>
        /// A single menu entry closes the screen, placed on the left on iOS.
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

        public override string GetTitle()
        {
            return "Chat".Localize();
        }

        private bool _showTopicError;

        public bool ShowTopicError
        {
            get => _showTopicError;
            set
            {
                _showTopicError = value;
                RaisePropertyChanged(() => ShowTopicError);
            }
        }

        public bool InputEnabled
        {
            get => _inputEnabled;
            set
            {
                _inputEnabled = value;
                RaisePropertyChanged(() => InputEnabled);
            }
        }

        private List<ApiMessageObjectModel> _apiMessageObjects;
        private bool _inputEnabled;
    }
}
