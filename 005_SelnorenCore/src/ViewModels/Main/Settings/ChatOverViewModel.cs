/*
 * Lists the user's chats in sections, rebuilt each time the view appears. Chats whose topic is a
 * notification topic are dropped. Chats without a session id go under a general heading; the rest
 * follow a transaction heading and are grouped by the month and year of their timestamp. Tapping a
 * row opens that chat through OpenChatCommand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnoren.Core.Models.List;
using Selnoren.Core.Models.List.Rows;
using Selnoren.Core.Models.UI.Menu;
using Selnoren.Core.Services.Interfaces.API;
using Selnoren.Core.Extensions;
using Selnoren.Core.ViewModels.Main.Settings.Parameter;
using Selnoren.Apps.Domain.Extensions;
using MvvmCross.Commands;

namespace Selnoren.Core.ViewModels.Main.Settings
{
    public class ChatOverViewModel : BaseViewModel
    {
        readonly IMessagingService _messagingService;
        List<Section> _sections;

        public ChatOverViewModel(IMessagingService messagingService)
        {
            _messagingService = messagingService;
        }

        public override void ViewAppearing()
        {
            base.ViewAppearing();
            // Chats are fetched again on every appearance, so the list reflects changes made while
            // the user was in a chat.
            TaskNotifier = NaltaNotifyTask.Create(async () =>
            {
                var account = await LocalStorage.GetSavedAccountAsync();
                var sections = new List<Section>();

                // A chat counts as read when the user sent its last message or when that message
                // has a retrieve timestamp above 0, so LastMessage must be non-null for every
                // chat. The query is deferred and enumerated more than once below, and each
                // enumeration builds new ChatObjectModel instances from the single fetched result.
                var chats = (await _messagingService.GetChats()).Where(x => x.Topic == null || x.Topic != null && !x.Topic.NotificationTopic).Select(x => new ChatObjectModel(x)
                {
                    ClickCommand = OpenChatCommand,
                    HasRead = x.LastMessage.Sender == account.SubscriptionId || x.LastMessage.RetrieveTs > 0,
                });

                //General Chat
                var generalChat = chats.Where(x => string.IsNullOrEmpty(x.Chat.SessionId));

                // The general section is added only when at least one chat has no session id. The
                // transaction heading below is always added, even when there are no transaction
                // chats.
                if (generalChat.Any())
                {
                    sections.Add(new Section
                    {
                        Title = "GeneralChat".Localize(),
                        Items = generalChat.ToList()
                    });
                }

                //Transaction chats
                sections.Add(new Section
                {
                    Title = "TransactionChat".Localize()
                });
                
                // The heading section carries only a title. GroupBy keeps the order in which each
                // month first appears in the service's result, and no sorting is done here.
                foreach (var section in chats.Where(x => !string.IsNullOrEmpty(x.Chat.SessionId)).GroupBy(x => DateTimeExtensions.UnixToDateTime(x.TimeStamp).FormatMonthYear()))
                {
                    sections.Add(new Section { Title = section.Key, Items = section.ToList() });
                }

                Sections = sections;
            }, HandleExceptionAsync);
        }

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
        /// A new command is built on each get, and the tapped row's Chat is handed to
        /// ChatViewModel.
        /// </summary>
        public IMvxCommand OpenChatCommand => new MvxCommand<ChatObjectModel>(async model =>
        {
            await NavigateAsync<ChatViewModel, ChatParameter>(new ChatParameter
            {
                Chat = model.Chat
            });
        });

        public override IList<MenuItem> GetMenuItems()
        {
            return new List<MenuItem>
            {
                new MenuItem()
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
            return "Chats".Localize();
        }
    }
}
