/*
 * Declares chat operations: topics for a service type, starting a chat, listing chats either all
 * or by session id, reading one chat's messages with translate defaulting to false, and adding a
 * message.
 */
using Selnoren.Apps.Domain.API;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Selnoren.Core.Services.Interfaces.API
{
    public interface IMessagingService
    {
        Task AddMessage(string chatId, string message);
        Task<ChatObject> StartChat(StartChat startChat);
        Task<List<TopicObject>> GetTopics(string serviceType);
        Task<List<ChatObject>> GetChats();
        Task<List<ChatObject>> GetChatsWithQuery(string sessionId);
        Task<List<ApiMessageObject>> GetChatById(string chatId, bool translate = false);
    }
}
