/*
 * Declares chat operations: listing topics for a service type, starting a chat, and listing chats
 * overall or for a session. It also reads a chat's messages with a translate flag and adds a
 * message to a chat by its id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Selnoren.Apps.Domain.API.Responses;

namespace Selnoren.Apps.Domain.API.Repositories
{
    public interface IMessagingRepository
    {
        Task<ApiBaseResult> AddMessage(string chatId, string message);
        Task<ApiDataResult<ChatObject>> StartChat(StartChat startChat);
        Task<ApiDataResult<List<TopicObject>>> GetTopics(string serviceType);
        Task<ApiDataResult<List<ChatObject>>> GetChats();
        Task<ApiDataResult<List<ChatObject>>> GetChatsWithQuery(string sessionId);
        Task<ApiDataResult<List<ApiMessageObject>>> GetChatById(string chatId, bool translate);
    }
}
