/*
 * Chat calls. Each method awaits a GET or POST from the base repository and returns its result
 * unchanged. Ids and the service type go into the paths through interpolation exactly as given, so
 * they must already be URL-safe. A null value becomes an empty segment.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Selnoren.Apps.Domain;
using Selnoren.Apps.Domain.API;
using Selnoren.Apps.Domain.API.Repositories;
using Selnoren.Apps.Domain.API.Responses;
using Selnoren.Apps.Domain.Services;

namespace Selnoren.Apps.Infrastructure.Api
{
    public class MessagingRepository : BaseRepository, IMessagingRepository
    {
        public MessagingRepository(IApiSettings settings, ILocalStorageService localStorageService) : base(settings, localStorageService)
        {
        }

        /// <summary>
        /// The message is sent as the body {"contentMessage": message}.
        /// </summary>
        public async Task<ApiBaseResult> AddMessage(string chatId, string message)
        {
            // The body type argument is object because an anonymous type has no name that could be
            // passed.
            return await PostAsync<ApiBaseResult, object>($"/api-rest/chat/{chatId}/message", new { contentMessage = message });
        }

        public async Task<ApiDataResult<ChatObject>> StartChat(StartChat startChat)
        {
            return await PostAsync<ApiDataResult<ChatObject>, StartChat>("/api-rest/chat", startChat);
        }

        public async Task<ApiDataResult<List<TopicObject>>> GetTopics(string serviceType)
        {
            return await GetAsync<ApiDataResult<List<TopicObject>>>($"/api-rest/chat/topics/{serviceType}");
        }

        public async Task<ApiDataResult<List<ChatObject>>> GetChats()
        {
            return await GetAsync<ApiDataResult<List<ChatObject>>>("/api-rest/chats");
        }

        public async Task<ApiDataResult<List<ChatObject>>> GetChatsWithQuery(string sessionId)
        {
            // Narrows the list to the chats of one session. A null sessionId gives the query
            // sessionId= with no value.
            return await GetAsync<ApiDataResult<List<ChatObject>>>($"/api-rest/chats?sessionId={sessionId}");
        }

        public async Task<ApiDataResult<List<ApiMessageObject>>> GetChatById(string chatId, bool translate)
        {
            // bool.ToString gives True or False, and ToLower turns that into true or false, for
            // example translate=true.
            return await GetAsync<ApiDataResult<List<ApiMessageObject>>>($"/api-rest/chat/{chatId}?translate={translate.ToString().ToLower()}");
        }
    }
}
